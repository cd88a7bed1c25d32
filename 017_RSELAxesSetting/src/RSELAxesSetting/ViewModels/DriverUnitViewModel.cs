/*
 * Holds a drive unit's number, its type and ActuatorNumPerDriverUnit actuator view model slots.
 */
using System.Collections.ObjectModel;
using Prism.Mvvm;
using RselAxesSetting.Definition;

namespace RselAxesSetting.ViewModels
{
    /// <summary>
    /// ドライブユニット用のViewModel。
    /// ユニットの軸ごとに物理アクチュエータのViewModelを持つ。
    /// </summary>
    public class DriverUnitViewModel : BindableBase
    {
        // ドライブユニット番号(0始まり)。
        public int No { get; }

        // ドライブユニットタイプ。
        public DriverUnitType Type { get; }

        // ユニットの軸(ドライブユニット軸番号順)。
        public ObservableCollection<ActuatorViewModel> ActuatorsSource { get; } = new ObservableCollection<ActuatorViewModel>(new ActuatorViewModel[StaticConstants.ActuatorNumPerDriverUnit]);

        /// <summary>
        /// The slots start null; replacing one by index keeps the count fixed and notifies bindings
        /// with a Replace change.
        /// </summary>
        public DriverUnitViewModel(int no, DriverUnitType type)
        {
            this.No = no;
            this.Type = type;
        }
    }
}
