/*
 * Base for the integer and real variable cells. It keeps the display symbol of one variable and
 * reads symbols from the controller through SelCommand in two ways: one stores the symbol of this
 * cell's own number, the other returns an array for a range the caller gives. Subclasses choose
 * the symbol type by overriding the abstract GetSymbol pair.
 */
using Microsoft.Practices.Unity;
using SelCommand;
using Monitor.Models.Base;

namespace Monitor.Models.BaseVariable
{
    /// <summary>
    /// 変数モデルクラス
    /// </summary>
    public abstract class BaseVariableModel : BasePortFlagVariableModel
    {
        /// <summary>
        /// シンボル
        /// </summary>
        private string symbol;
        public string Symbol
        {
            get { return symbol; }
            private set
            {
                symbol = value;
                // Change notification is raised on every assignment, even when the value is
                // unchanged.
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">DIコンテナ</param>
        /// <param name="programNo">プログラム番号</param>
        /// <param name="no">番号</param>
        public BaseVariableModel(IUnityContainer container, int programNo, int no) : base(container, programNo, no)
        {

        }

        /// <summary>
        /// 必要ならシンボルを取得
        /// </summary>
        internal abstract void GetSymbol();

        /// <summary>
        /// シンボルを取得する
        /// </summary>
        /// <param name="startNo">開始番号</param>
        /// <param name="getCount">取得する数</param>
        /// <param name="programNo">プログラム番号</param>
        /// <returns>シンボル配列</returns>
        internal abstract string[] GetSymbol(int startNo, int getCount, int programNo);

        /// <summary>
        /// 指定したシンボルを取得する
        /// </summary>
        /// <param name="symbolType">シンボルの種類</param>
        protected void GetSymbol(SymbolType symbolType)
        {
            SelCommand.SelCommand protocol = new SelCommand.SelCommand();
            string[] symbol = new string[1];
            ErrorData errorData;

            // Only one symbol is requested, at this cell's own number and program. On failure
            // Symbol keeps its previous value and the error data is dropped.
            if (protocol.GetVariableSymbol(symbolType, No, 1, ProgramNo, out symbol, out errorData))
            {
                Symbol = symbol[0];
            }
        }

        /// <summary>
        /// シンボルを取得する
        /// </summary>
        /// <param name="symbolType">シンボルの種類</param>
        /// <param name="startNo">開始番号</param>
        /// <param name="getCount">取得する数</param>
        /// <param name="programNo">プログラム番号</param>
        /// <returns>シンボル配列</returns>
        protected string[] GetSymbol(SymbolType symbolType, int startNo, int getCount, int programNo)
        {
            string[] symbol;
            ErrorData errorData;

            // The array from the out parameter is returned as is, and the error data is not passed
            // on.
            new SelCommand.SelCommand().GetVariableSymbol(symbolType, startNo, getCount, programNo, out symbol, out errorData);

            return symbol;
        }
    }
}
