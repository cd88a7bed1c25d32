/*
 * Records which command failed and how, with an optional error number and error name kept as
 * strings.
 */
namespace NamedPipeClient
{
    public class ErrorData
    {
        public CommandType command;
        public ErrorType   errType;
        public string      errorNo;
        public string      errorName;

        /// <summary>
        /// This overload leaves errorNo and errorName null.
        /// </summary>
        public ErrorData(CommandType com, ErrorType type)
        {
            this.command   = com;
            this.errType   = type;
        }
        public ErrorData(CommandType com, ErrorType type, string no, string name)
        {
            this.command   = com;
            this.errType   = type;
            this.errorNo   = no;
            this.errorName = name;
        }
    }


}
