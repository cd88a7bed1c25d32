/*
 * Specializes ActuatorViewModel for wrist unit axes. The pair number comes from the model's
 * UnitPairNo, and the order in the pair comes from the unit axis number. Swap refusals within a
 * group are replaced by their _WristUnit variants, so callers receive results specific to wrist
 * units.
 */
using System.Collections.ObjectModel;
using RselAxesSetting.Communication;
using RselAxesSetting.Definition;

namespace RselAxesSetting.ViewModels
{
    /// <summary>
    /// アクチュエータ用のViewModel(ウリストユニット用)。
    /// B軸(ユニット軸1)とT軸(ユニット軸2)がペアになり、B軸→T軸の順で割り付ける。
    /// </summary>
    public class ActuatorWristUnitViewModel : ActuatorViewModel
    {
        public override ActuatorKind Kind => ActuatorKind.WristUnit;

        // ペア内の順序(B軸:0, T軸:1)。
        public override int? OrderInPair => this.ActuatorModel.UnitAxisNo - 1;

        public ActuatorWristUnitViewModel(Actuator actuatorModel, MainViewModel mainViewModel) : base(actuatorModel, mainViewModel) { }
        public ActuatorWristUnitViewModel(Actuator actuatorModel, ObservableCollection<DriverUnitViewModel> driverUnitsSource, ObservableCollection<ActuatorViewModel> actuatorsSource) : base(actuatorModel, driverUnitsSource, actuatorsSource) { }

        internal override void ResetPairNo()
        {
            // UnitPairNo 0 means the axis has no pair and gives null; any other number is used as
            // it is.
            this.PairNo = this.ActuatorModel.UnitPairNo == 0 ? default(int?) : this.ActuatorModel.UnitPairNo;
        }

        protected override AssignSwapResult GetSwapInGroupResult(AssignSwapResult result)
        {
            switch (result)
            {
                case AssignSwapResult.DisableSwapDragSourceLow: return AssignSwapResult.DisableSwapDragSourceLow_WristUnit;
                case AssignSwapResult.DisableSwapDragSourceHigh: return AssignSwapResult.DisableSwapDragSourceHigh_WristUnit;
                case AssignSwapResult.DisableSwapDropTargetLow: return AssignSwapResult.DisableSwapDropTargetLow_WristUnit;
                case AssignSwapResult.DisableSwapDropTargetHigh: return AssignSwapResult.DisableSwapDropTargetHight_WristUnit;
                // Every result other than the four swap refusals, including success, passes
                // through unchanged.
                default: return result;
            }
        }
    }
}
