/*
 * Real-number counterpart of the integer variable group: the base builds rows of
 * RealNumberVariableViewModel from the monitor model and program number. This constructor only
 * picks a global or local caption, and SetActiveProgram passes active-program changes on to the
 * base.
 */
using Common.Globalization;
using Microsoft.Practices.Unity;
using Monitor.Models.RealNumberVariableMonitor;
using Monitor.ViewModels.Base;
using Monitor.ViewModels.BaseVariable;
using System.ComponentModel;

namespace Monitor.ViewModels.RealNumberVariableMonitor
{
    /// <summary>
    /// 実数変数グループビューモデル
    /// </summary>
    public class RealNumberVariableGroupViewModel : BaseVariableGroupViewModel
    {
        #region Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">カンテイナー</param>
        /// <param name="monitorModel">モニターモデル</param>
        /// <param name="programNo">プログラム番号</param>
        public RealNumberVariableGroupViewModel(IUnityContainer container, RealNumberVariableMonitorModel monitorModel,
            int? programNo)
            : base(container, monitorModel, programNo, typeof(RealNumberVariableViewModel))
        {
            // 本来はBaseVariableGroupViewModelコンストラクタで行うべきだが、抽象クラスのため、ここで行っている。
            if (this.ProgramNo == 0)
            {
                // Program number 0 gets the global caption; every other value, null included, gets
                // the local one.
                GroupName = ResourceService.GetString("RealNumberVariableGlobalGroup");
            }
            else
            {
                GroupName = ResourceService.GetString("RealNumberVariableLocalGroup");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// アクティブプログラムの設定を行う。
        /// </summary>
        /// <param name="programNo">プログラム番号</param>
        /// <param name="activeProgramModel">アクティブプログラムモデル</param>
        public void SetActiveProgram(int? programNo, INotifyPropertyChanged activeProgramModel)
        {
            // Hands the program number and the notifying model to the base's active-program
            // monitoring unchanged.
            StartMonitorActiveProgram(programNo, activeProgramModel);
        }
        #endregion
    }
}
