/*
 * Represents one group of integer variable rows, which the base variable group builds from a
 * monitor model and a program number with IntegerVariableViewModel as the row type. The working
 * constructor only picks a localized caption, global or local, from the program number the base
 * holds. The parameterless constructor fills sample rows only under a XAML designer and otherwise
 * leaves the object empty. SetActiveProgram passes an active-program change on to the base.
 */
using Common.Globalization;
using Microsoft.Practices.Unity;
using Monitor.Models.IntegerVariableMonitor;
using Monitor.ViewModels.Base;
using Monitor.ViewModels.BaseVariable;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace Monitor.ViewModels.IntegerVariableMonitor
{
    /// <summary>
    /// 整数変数グループビューモデル
    /// </summary>
    public class IntegerVariableGroupViewModel : BaseVariableGroupViewModel
    {
        #region Constructor
        /// <summary>
        /// コンストラクタ(デザイン用)
        /// </summary>
        public IntegerVariableGroupViewModel()
        {
            // Reads the default of the designer-mode property as registered for DependencyObject,
            // which is true only inside a designer, so these sample rows never appear at run time.
            var isInDesignMode = (bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue;

            if (isInDesignMode)
            {
                GroupName = ResourceService.GetString("IntegerVariableGlobalGroup");
                VariableViewModels = new List<BaseVariableViewModel>()
                {
                    new IntegerVariableViewModel() { No = 1, Symbol = "", Value = 1000 },
                    new IntegerVariableViewModel() { No = 2, Symbol = "", Value = 2000 },
                };
                // Program number 0 is the value the working constructor treats as the global
                // group, matching the global caption set above.
                ProgramNo = 0;
                DisplayFormatVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">カンテイナー</param>
        /// <param name="monitorModel">モニターモデル</param>
        /// <param name="programNo">プログラム番号</param>
        public IntegerVariableGroupViewModel(IUnityContainer container, IntegerVariableMonitorModel monitorModel,
            int? programNo)
            : base(container, monitorModel, programNo, typeof(IntegerVariableViewModel))
        {
            // 本来はBaseVariableGroupViewModelコンストラクタで行うべきだが、抽象クラスのため、ここで行っている。
            if (this.ProgramNo == 0)
            {
                // Program number 0 selects the global caption; any other value, null included
                // since null == 0 is false, falls to the local caption.
                GroupName = ResourceService.GetString("IntegerVariableGlobalGroup");
            }
            else
            {
                GroupName = ResourceService.GetString("IntegerVariableLocalGroup");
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
