namespace Fenrorex.Common.WizPara
{
    /// <summary>
    /// 共通定義
    /// </summary>
    public sealed class CommonDefine
    {
        /// <summary>
        /// アクチュエータ軸数の最大値
        /// </summary>
        public const byte MaxQntAxis = 8;
        
        /// <summary>
        /// 受付可能なコマンドの最大値
        /// ※バッファサイズを示す
        /// </summary>
        public const int MaxQntCommandPipe = 8;

        /// <summary>
        /// 処理結果のリターンコード
        /// </summary>
        public const int RetOk = 0;

        /// <summary>
        /// 処理結果のリターンコード
        /// </summary>
        public const int RetErr1 = -1;

        /// <summary>
        /// 処理結果のリターンコード
        /// </summary>
        public const int RetErr2 = -2;

        /// <summary>
        /// 処理結果のリターンコード
        /// </summary>
        public const int RetErr3 = -3;

        /// <summary>
        /// インスタンス生成制御のため、コンストラクタをprivateに
        /// </summary>
        private CommonDefine()
        {
        }
    }
}
