namespace SelCommand
{
    /// <summary>
    /// エラータイプ
    /// </summary>
    public enum ErrorType
    {
        /// <summary>
        /// 正常
        /// </summary>
        Success,
        /// <summary>
        /// SELエラー
        /// </summary>
        ErrorResponse,
        /// <summary>
        /// パラメータエラー
        /// </summary>
        ParameterError,
        /// <summary>
        /// 通信エラー
        /// </summary>
        CommunicationError,
        /// <summary>
        /// 不正データ
        /// </summary>
        WrongData,
        /// <summary>
        /// 致命的な問題（ある瞬間はあり得てはいけない正常なケース、バグ）
        /// </summary>
        FatalError,
        /// <summary>
        /// ファイルがない
        /// </summary>
        FileNotFound,

        /// <summary>
        /// 呼び出し側の別名 (正常 / エラー応答 / 通信エラー / 重故障: タイムアウト後は通信不可 = オフライン)
        /// </summary>
        NML = Success,
        Normal = Success,
        ErrRsp = ErrorResponse,
        Communication = CommunicationError,
        /// <summary>
        /// TimeoutError and Offline share FatalError's value, and Normal and NML share Success's. A
        /// switch cannot list an alias beside its base member, and ToString may return either name.
        /// </summary>
        TimeoutError = FatalError,
        Offline = FatalError
    }
}
