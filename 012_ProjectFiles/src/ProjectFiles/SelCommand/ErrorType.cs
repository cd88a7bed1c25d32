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
        FileNotFound
    }
}
