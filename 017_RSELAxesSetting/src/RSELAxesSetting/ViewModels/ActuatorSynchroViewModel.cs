/*
 * Specializes ActuatorViewModel for synchro axes. The pair number comes from the model's
 * SynchroPairNo, and the order in the pair comes from the synchro axis type. Swap refusals within
 * a group are replaced by their _Synchro variants, so callers receive results specific to synchro
 * axes.
 */
using System.Collections.ObjectModel;
using RselAxesSetting.Communication;
using RselAxesSetting.Definition;

namespace RselAxesSetting.ViewModels
{
    /// <summary>
    /// アクチュエータ用のViewModel(同期軸用)。
    /// マスター軸とスレーブ軸がペアになり、マスター→スレーブの順で割り付ける。
    /// </summary>
    public class ActuatorSynchroViewModel : ActuatorViewModel
    {
        public override ActuatorKind Kind => ActuatorKind.Synchro;

        // ペア内の順序(マスター:0, スレーブ:1)。
        public override int? OrderInPair => (int)this.ActuatorModel.SynchroAxisType - 1;

        public ActuatorSynchroViewModel(Actuator actuatorModel, MainViewModel mainViewModel) : base(actuatorModel, mainViewModel) { }
        public ActuatorSynchroViewModel(Actuator actuatorModel, ObservableCollection<DriverUnitViewModel> driverUnitsSource, ObservableCollection<ActuatorViewModel> actuatorsSource) : base(actuatorModel, driverUnitsSource, actuatorsSource) { }

        internal override void ResetPairNo()
        {
            // SynchroPairNo 0 means the axis has no pair and gives null; any other number is used
            // as it is.
            this.PairNo = this.ActuatorModel.SynchroPairNo == 0 ? default(int?) : this.ActuatorModel.SynchroPairNo;
        }

        protected override AssignSwapResult GetSwapInGroupResult(AssignSwapResult result)
        {
            switch (result)
            {
                case AssignSwapResult.DisableSwapDragSourceLow: return AssignSwapResult.DisableSwapDragSourceLow_Synchro;
                case AssignSwapResult.DisableSwapDragSourceHigh: return AssignSwapResult.DisableSwapDragSourceHigh_Synchro;
                case AssignSwapResult.DisableSwapDropTargetLow: return AssignSwapResult.DisableSwapDropTargetLow_Synchro;
                case AssignSwapResult.DisableSwapDropTargetHigh: return AssignSwapResult.DisableSwapDropTargetHight_Synchro;
                // Every result other than the four swap refusals, including success, passes
                // through unchanged.
                default: return result;
            }
        }
    }
}
