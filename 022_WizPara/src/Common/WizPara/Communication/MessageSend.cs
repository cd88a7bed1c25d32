/*
 * Bundles the settings for sending one frame: a message text, whether to retry, the receive
 * timeout and the callback for the command's result. As a struct it is copied on assignment and
 * when passed by value, so setting a property on a copy leaves the original unchanged. The
 * properties only read and write their backing fields with no checks, and a default instance has
 * retry off, a zero timeout and a null message.
 */
namespace Fenrorex.Common.WizPara.Communication
{
    using Fenrorex.Common.WizPara.Data;

    /// <summary>
    /// フレーム送信情報構造体
    /// </summary>
    public struct MessageSend
    {
        /// <summary>
        /// 送信メッセージ（通信プログラム内では未使用）
        /// </summary>
        private string message;

        /// <summary>
        /// リトライ有無（TRUE:有、FALSE無)
        /// </summary>
        private bool flgEnableRetry;

        /// <summary>
        /// 受信のタイムアウト値[mS]
        /// </summary>
        private int timeoutRecieve;

        /// <summary>
        /// コマンド実行結果が返ったときのコールバック関数
        /// </summary>
        private FuncCallBackCompleteCommand funcCallBackComplete;

        /// <summary>
        /// 送信メッセージ（通信プログラム内では未使用）を取得・設定します。
        /// </summary>
        public string Message
        {
            get { return this.message; }
            set { this.message = value; }
        }

        /// <summary>
        /// リトライ有無（TRUE:有、FALSE無)を取得・設定します。
        /// </summary>
        public bool FlgEnableRetry
        {
            get { return this.flgEnableRetry; }
            set { this.flgEnableRetry = value; }
        }

        /// <summary>
        /// 受信のタイムアウト値[mS]を取得・設定します。
        /// </summary>
        public int TimeoutRecieve
        {
            // No range check is made, so zero or negative timeouts are stored as given and their
            // meaning rests with the caller.
            get { return this.timeoutRecieve; }
            set { this.timeoutRecieve = value; }
        }

        /// <summary>
        /// コマンド実行結果が返ったときのコールバック関数を取得・設定します。
        /// </summary>
        public FuncCallBackCompleteCommand FuncCallBackComplete
        {
            get { return this.funcCallBackComplete; }
            set { this.funcCallBackComplete = value; }
        }
    }
}
