namespace SelCommand
{
    /// <summary>
    /// エラーデータクラス
    /// </summary>
    public class ErrorData
    {
        /// <summary>
        /// コマンド
        /// </summary>
        public CommandType command;
        /// <summary>
        /// エラーの種類
        /// </summary>
        public ErrorType errType;
        /// <summary>
        /// SELエラー番号
        /// </summary>
        public string errorNo;
        /// <summary>
        /// SELメッセージ
        /// </summary>
        public string errorName;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="com">コマンド</param>
        /// <param name="type">エラーの種類</param>
        public ErrorData(CommandType com, ErrorType type)
        {
            // errorNo and errorName have no initializer, so with this constructor they stay null.
            // Code reading them must allow for null rather than an empty string.
            command = com;
            errType = type;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="com">コマンド</param>
        /// <param name="type">エラーの種類</param>
        /// <param name="no">SELエラー番号</param>
        /// <param name="name">SELメッセージ</param>
        public ErrorData(CommandType com, ErrorType type, string no, string name)
        {
            // Both strings are stored as passed with no check, so null or empty values pass
            // through unchanged.
            command = com;
            errType = type;
            errorNo = no;
            errorName = name;
        }
    }
}
