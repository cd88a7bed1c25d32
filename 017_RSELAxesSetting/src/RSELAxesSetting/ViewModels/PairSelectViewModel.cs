/*
 * Builds a separate copy of the main view model's driver units and actuators for a dialog that
 * edits pairing of one actuator kind. Title and explanation come from a table keyed by kind. The
 * explanation's placeholder gets the count of actuators of that kind that can change pair and have
 * no PairNo after copying. Start highlights the first actuator of that kind once the dialog is up.
 * Content, Title and Confirmed are the IConfirmation dialog fields.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Prism;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using RselAxesSetting.Definition;
using RselAxesSetting.Properties;

namespace RselAxesSetting.ViewModels
{
    public class PairSelectViewModel : BindableBase, IConfirmation
    {
        private ActuatorKind _actuatorKind;
        /// <summary>
        /// Eight fixed slots, each starting as null. A slot stays null where the main model has
        /// none, so the main collections need at least eight entries.
        /// </summary>
        public ObservableCollection<DriverUnitViewModel> DriverUnitsSource { get; } = new ObservableCollection<DriverUnitViewModel>(new DriverUnitViewModel[8]);
        public ObservableCollection<ActuatorViewModel> ActuatorsSource { get; } = new ObservableCollection<ActuatorViewModel>(new ActuatorViewModel[8]);

        /// <summary>
        /// Each row holds a kind, a title and an explanation format string. Single throws if the
        /// kind has no row.
        /// </summary>
        private readonly Tuple<ActuatorKind, string, string>[] strTable = new[]
        {
            Tuple.Create(ActuatorKind.WristUnit  , Resources.PairSelectionWristUnit,  Resources.PairSelectionWUText),
            Tuple.Create(ActuatorKind.Synchro    , Resources.PairSelectionSynchroAxis, Resources.PairSelectionSynchroText),
            Tuple.Create(ActuatorKind.MultiSlider, Resources.PairSelectionMultislider, Resources.PairSelectionMSText),
        };

        public PairSelectViewModel(MainViewModel mainViewModel, ActuatorKind actuatorKind)
        {
            _actuatorKind = actuatorKind;
            Title = strTable.Single(t => t.Item1 == actuatorKind).Item2;


            // 親の ViewModel コレクションを部分コピーする
            //  ・Driver ViewModel は No と Type をコピー
            //  ・Actuator ViewModel は DriverUnitModel の参照切り替え＆対象種別のみ PairNo を除外して コピー
            for (var index = 0; index < DriverUnitsSource.Count(); index++)
            {
                var original = mainViewModel.DriverUnitsSource[index];
                if (original != null)
                {
                    DriverUnitsSource[index] = new DriverUnitViewModel(original.No, original.Type);
                }
            }
            for (var index = 0; index < ActuatorsSource.Count(); index++)
            {
                var original = mainViewModel.ActuatorsSource[index];
                if (original != null)
                {
                    // Built against the local collections so pair links resolve inside the copy,
                    // not the main model.
                    var actuater = ActuatorViewModel.Create(original.ActuatorModel, DriverUnitsSource, ActuatorsSource);
                    // Only the edited kind starts unpaired; other kinds keep their original pair
                    // number.
                    if (actuater.Kind == actuatorKind)
                        actuater.ReleasePair();
                    else
                        actuater.SetPairNo(original.PairNo);
                    ActuatorsSource[index] = actuater;
                }
            }

            // Warning以下のArmの数を取得する処理
            Explanation = string.Format(strTable.Single(t => t.Item1 == actuatorKind).Item3,
                ActuatorsSource.Where(actuator => actuator != null && actuator.Kind == actuatorKind && actuator.IsPairChangeable && !actuator.PairNo.HasValue).Count());
        }

        /// <summary>
        /// First throws when no actuator of the kind exists; ?. skips empty slots.
        /// </summary>
        internal void Start()
        {
            // 選択窓が浮いたらフォーカスを当てておく。
            this.ActuatorsSource
                .First(actuator => actuator?.Kind == _actuatorKind)
                .SetHightlightedActuator();
        }

        #region プロパティ
        public object Content { get; set; }
        public string Title { get; set; }
        public bool Confirmed { get; set; }
        public string Explanation { get; }
        #endregion
    }
}
