/*
 * Builds the integer variable monitor from the controller's global and local integer variable
 * limits. It delivers each monitored value to the cell with the matching program and number.
 */
using Microsoft.Practices.Unity;
using Monitor.Models.BaseVariable;
using SelCommand;
using System.Linq;

namespace Monitor.Models.IntegerVariableMonitor
{
    /// <summary>
    /// 整数型変数監視モデルクラス
    /// </summary>
    public class IntegerVariableMonitorModel : BaseVariableMonitorModel
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">DIコンテナ</param>
        public IntegerVariableMonitorModel(IUnityContainer container) : base(container)
        {
            var globalmin = SelCommon.Constants.StaticConstants.ControllerData.MinNoGlobalIntegerVariable;
            var globalmax = SelCommon.Constants.StaticConstants.ControllerData.MaxNoGlobalIntegerVariable;
            var localmin = SelCommon.Constants.StaticConstants.ControllerData.MinNoLocalIntegerVariable;
            var localmax = SelCommon.Constants.StaticConstants.ControllerData.MaxNoLocalIntegerVariable;

            // IntegerVariableModel is passed as the cell type, along with global and local ranges
            // that carry program number 0.
            Initialize(container, typeof(IntegerVariableModel), GetNumberRanges(globalmin, globalmax), GetNumberRanges(localmin, localmax));
        }

        /// <summary>
        /// 監視値を設定する
        /// </summary>
        /// <param name="programNo">プログラム番号</param>
        /// <param name="no">番号</param>
        /// <param name="value">値</param>
        public void SetMonitoringValue(int programNo, int no, int value)
        {
            // Single throws when no cell or more than one cell has this program and number. The
            // cast throws if the match is not an IntegerVariableModel.
            var Model = (IntegerVariableModel)VariableModels.Single(m => m.ProgramNo == programNo && m.No == no);
            Model.SetValue(value);
        }
    }
}
