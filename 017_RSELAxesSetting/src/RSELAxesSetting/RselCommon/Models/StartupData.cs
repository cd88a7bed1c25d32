namespace RselAxesSetting.RselCommon.Models
{
    /// <summary>
    /// 起動の引数を格納します。
    /// </summary>
    public static class StartupData
    {
        /// <summary>
        /// 言語を設定します。
        /// </summary>
        public static string LanguageType
        {
            // The value is stored without checks, so null or an empty string set from the startup
            // arguments reaches readers as given.
            get { return _languageType; }
            set { _languageType = value; }
        }

        /// <summary>
        /// パイプ名を設定します。
        /// </summary>
        public static string PipeName
        {
            get { return _pipeName; }
            set { _pipeName = value; }
        }

        /// <summary>
        /// 初回起動の場合true
        /// </summary>
        public static bool IsFirstBoot { get; set; }

        /// <summary>
        /// RSEL通信リトライタイムアウト秒(デフォルト30秒) 通常
        /// </summary>
        public static int FatalTimeOut{ get; set; } = 30;

        /// <summary>
        /// RSEL通信リトライタイムアウト秒(デフォルト150秒) 長時間
        /// </summary>
        public static int FatalTimeOutLong{ get; set; } = 150;

        /// <summary>
        /// デバッグ用 テスト用
        /// 0:通常 1:出荷試験などのRS485通信テスト用
        /// </summary>
        public static int TestFlag{ get; set; } = 0;

        #region メンバ変数

        /// <summary>
        /// English and this pipe name are used until the startup arguments set other values. Being
        /// static, one value is shared by the whole process.
        /// </summary>
        private static string _languageType = "en";
        private static string _pipeName = "RselAxesSetting";

        #endregion
        
    }
}
