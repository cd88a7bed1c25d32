/*
 * One real variable cell. SetValue stores a value read from the controller for display, and
 * ExecuteUpdateValue writes a new value to the controller for this program and number. The
 * GetSymbol overrides read symbols with the real variable symbol type. A successful write does not
 * change Value here, since it changes only through SetValue.
 */
using Microsoft.Practices.Unity;
using Monitor.Models.BaseVariable;
using SelCommand;

namespace Monitor.Models.RealNumberVariableMonitor
{
    /// <summary>
    /// 実数型変数モデルクラス
    /// </summary>
    public class RealNumberVariableModel : BaseVariableModel
    {
        /// <summary>
        /// 値
        /// </summary>
        private double value;
        public double Value
        {
            get { return value; }
            private set
            {
                this.value = value;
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
        public RealNumberVariableModel(IUnityContainer container, int programNo, int no) : base(container, programNo, no)
        {
            
        }

        /// <summary>
        /// 値を設定する
        /// </summary>
        /// <param name="value">値</param>
        internal void SetValue(double value)
        {
            // Only the local copy changes, and nothing is sent to the controller.
            Value = value;
        }

        /// <summary>
        /// 値を更新する
        /// </summary>
        /// <param name="value">唯一の値</param>
        internal void ExecuteUpdateValue(double value)
        {
            Common.Logger.GetLogger().Info(string.Format("Update RealNumber Variable. PrgNo.{0} No.{1} Value:{2}", ProgramNo, No, value));

            // On failure the error is reported under the real number list kind, with the number as
            // four-digit text.
            IFRegProtocol.FENROREXProtocol protocol = new IFRegProtocol.FENROREXProtocol();
            IFRegProtocol.ErrorData result;

            // 値の更新
            if (!protocol.SetRealVarData((short)ProgramNo, (short)No, value, out result))
            {
                // エラーダイアログ表示要求
                ShowValueUpdateError(EventAggregator.MonitorKind.RealNumListValue, ProgramNo, No, result.errorNo);
            }
        }

        /// <summary>
        /// 必要ならシンボルを取得
        /// </summary>
        internal override void GetSymbol()
        {
            // Reads and stores the symbol for this cell's own number.
            GetSymbol(SymbolType.RealVariable);
        }

        /// <summary>
        /// シンボルを取得する
        /// </summary>
        /// <param name="startNo">開始番号</param>
        /// <param name="getCount">取得する数</param>
        /// <param name="programNo">プログラム番号</param>
        /// <returns>シンボル配列</returns>
        internal override string[] GetSymbol(int startNo, int getCount, int programNo)
        {
            // Returns the symbols for the given range without storing them.
            return GetSymbol(SymbolType.RealVariable, startNo, getCount, programNo);
        }
    }
}
