/*
 * Builds the real variable monitor from the controller's global and local real variable limits. It
 * delivers each monitored value to the cell with the matching program and number.
 */
using Microsoft.Practices.Unity;
using Monitor.Models.BaseVariable;
using Monitor.Models.RealNumberVariableMonitor;
using SelCommand;
using System.Linq;

namespace Monitor.Models.RealNumberVariableMonitor
{
    /// <summary>
    /// 実数型変数監視モデルクラス
    /// </summary>
    public class RealNumberVariableMonitorModel : BaseVariableMonitorModel
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">DIコンテナ</param>
        public RealNumberVariableMonitorModel(IUnityContainer container) : base(container)
        {
            var globalmin = SelCommon.Constants.StaticConstants.ControllerData.MinNoGlobalRealVariable;
            var globalmax = SelCommon.Constants.StaticConstants.ControllerData.MaxNoGlobalRealVariable;
            var localmin = SelCommon.Constants.StaticConstants.ControllerData.MinNoLocalRealVariable;
            var localmax = SelCommon.Constants.StaticConstants.ControllerData.MaxNoLocalRealVariable;

            // RealNumberVariableModel is passed as the cell type, along with global and local
            // ranges that carry program number 0.
            Initialize(container, typeof(RealNumberVariableModel), GetNumberRanges(globalmin, globalmax), GetNumberRanges(localmin, localmax));
        }

        /// <summary>
        /// 監視値を設定する
        /// </summary>
        /// <param name="programNo">プログラム番号</param>
        /// <param name="no">番号</param>
        /// <param name="value">値</param>
        public void SetMonitoringValue(int programNo, int no, double value)
        {
            // Single throws when no cell or more than one cell has this program and number. The
            // cast throws if the match is not a RealNumberVariableModel.
            var Model = (RealNumberVariableModel)VariableModels.Single(m => m.ProgramNo == programNo && m.No == no);
            Model.SetValue(value);
        }
    }
}
