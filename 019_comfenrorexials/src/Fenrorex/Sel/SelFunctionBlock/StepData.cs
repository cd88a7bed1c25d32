namespace Fenrorex.Sel.SelFunctionBlock
{
    /// <summary>
    /// Class to hold step data.
    /// </summary>
    public class StepData
    {
        #region Class MemberVariables

        // Flag of line comment
        private bool m_isLineComment;

        // EXT
        private string m_ext = "";

        // NOT
        private string m_not = "";

        // CONST
        private string m_condition = "";

        // COMMAND
        private string m_command = "";

        // OPERAND 1
        private string m_operand1 = "";

        // OPERAND 2
        private string m_operand2 = "";

        // PST
        private string m_pst = "";

        // COMMENT
        private string m_comment = "";

        // LINE COMMENT
        private string m_lineComment = "";

        #endregion Class MemberVariables

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public StepData()
        { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="lineComment">Line comment</param>
        public StepData(string lineComment)
        {
            // Only the line comment is set. EXT, NOT, condition, command, operands, PST and
            // comment keep their empty-string defaults.
            this.m_lineComment = lineComment;

            this.m_isLineComment = true;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ext">EXT</param>
        /// <param name="not">NOT</param>
        /// <param name="condition">CONDITION</param>
        /// <param name="command">COMMAND</param>
        /// <param name="operand1">OPERAND 1</param>
        /// <param name="operand2">OPERAND 2</param>
        /// <param name="pst">PST</param>
        /// <param name="comment">COMMENT</param>
        public StepData(string ext, string not, string condition, string command, string operand1, string operand2, string pst, string comment)
        {
            // Any argument passed as null replaces the empty-string default with null, so readers
            // of these properties can see null.
            this.m_ext = ext;

            this.m_not = not;

            this.m_condition = condition;

            this.m_command = command;

            this.m_operand1 = operand1;

            this.m_operand2 = operand2;

            this.m_pst = pst;

            this.m_comment = comment;

            // A step built from fields is never a line comment, and its LineComment stays empty.
            this.m_isLineComment = false;
        }

        #endregion Constructor

        #region Class Property

        /// <summary>
        /// Property of ext.
        /// </summary>
        public string Ext
        {
            get { return this.m_ext; }
            set { this.m_ext = value; }
        }

        /// <summary>
        /// Property of not.
        /// </summary>
        public string Not
        {
            get { return this.m_not; }
            set { this.m_not = value; }
        }

        /// <summary>
        /// Property of condition.
        /// </summary>
        public string Condition
        {
            get { return this.m_condition; }
            set { this.m_condition = value; }
        }

        /// <summary>
        /// Property of command.
        /// </summary>
        public string Command
        {
            get { return this.m_command; }
            set { this.m_command = value; }
        }

        /// <summary>
        /// Property of operand1.
        /// </summary>
        public string Operand1
        {
            get { return this.m_operand1; }
            set { this.m_operand1 = value; }
        }

        /// <summary>
        /// Property of operand2.
        /// </summary>
        public string Operand2
        {
            get { return this.m_operand2; }
            set { this.m_operand2 = value; }
        }

        /// <summary>
        /// Property of pst.
        /// </summary>
        public string Pst
        {
            get { return this.m_pst; }
            set { this.m_pst = value; }
        }

        /// <summary>
        /// Property of comment.
        /// </summary>
        public string Comment
        {
            get { return this.m_comment; }
            set { this.m_comment = value; }
        }

        /// <summary>
        /// Property of Flag of line comment.
        /// </summary>
        public bool IsLineComment
        {
            // Because this can be set on its own, the flag can disagree with which strings are
            // filled. Code that reads it should not assume the two match.
            get { return this.m_isLineComment; }
            set { this.m_isLineComment = value; }
        }

        /// <summary>
        /// Property of line comment.
        /// </summary>
        public string LineComment
        {
            get { return this.m_lineComment; }
            set { this.m_lineComment = value; }
        }

        #endregion Class Property
    }
}
