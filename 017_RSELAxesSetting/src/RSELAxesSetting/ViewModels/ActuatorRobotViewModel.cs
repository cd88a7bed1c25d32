/*
 * Specializes ActuatorViewModel for combination robot axes. Every axis gets pair number 1, and its
 * place in the pair comes from the robot axis number. A drop outside group 1 is refused before the
 * base checks run, and the release command is never available for these axes.
 */
using System.Collections.ObjectModel;
using RselAxesSetting.Communication;
using RselAxesSetting.Definition;

namespace RselAxesSetting.ViewModels
{
    /// <summary>
    /// アクチュエータ用のViewModel(コンビネーションロボット用)。
    /// ロボットの全軸が1つのペアになり、軸番号順にグループ1へだけ割り付ける。
    /// </summary>
    public class ActuatorRobotViewModel : ActuatorViewModel
    {
        public override ActuatorKind Kind => ActuatorKind.Robot;

        // ロボットタイプ。
        public NamedPipeClient.CombiRobotType CombiRobotType => this.ActuatorModel.RobotType;

        // ペア内の順序(ロボット軸番号順)。
        public override int? OrderInPair => this.ActuatorModel.RobotAxisNo - 1;

        public ActuatorRobotViewModel(Actuator actuatorModel, MainViewModel mainViewModel) : base(actuatorModel, mainViewModel) { }
        public ActuatorRobotViewModel(Actuator actuatorModel, ObservableCollection<DriverUnitViewModel> driverUnitsSource, ObservableCollection<ActuatorViewModel> actuatorsSource) : base(actuatorModel, driverUnitsSource, actuatorsSource) { }

        internal override void ResetPairNo()
        {
            // ロボットの軸は全て同じペア
            this.PairNo = 1;
        }

        /// <summary>
        /// dropGroupNo is zero-based: only 0, which is group 1, goes on to the base checks, and any
        /// other value returns DisableAssignToGroup2.
        /// </summary>
        protected override AssignSwapResult IsEnableAssign(ActuatorViewModel dropTargetViewModel, int dropGroupNo, int dropActuatorNo, ref ActuatorViewModel[][] assignedStatus)
        {
            // ロボットはグループ1のみ
            if (dropGroupNo != 0)
            {
                return AssignSwapResult.DisableAssignToGroup2;
            }
            return base.IsEnableAssign(dropTargetViewModel, dropGroupNo, dropActuatorNo, ref assignedStatus);
        }

        // ロボットの軸は単独で解除・上書きできない
        protected override bool CanExecuteReleaseActuatorCommand()
        {
            return false;
        }
    }
}
