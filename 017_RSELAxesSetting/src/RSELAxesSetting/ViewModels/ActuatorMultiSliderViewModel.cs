/*
 * Extends the actuator view model for multi-slider actuators. The display name carries the pair
 * and slider numbers, and each slider is grouped with its siblings by a shared serial. Pair
 * selection works in a loop. SetHightlightedActuator highlights every unpaired, changeable slider
 * that shares the first serial found, and marks the serial-less sliders that could fill the lowest
 * missing slider number. SelectPair copies that serial to the chosen slider, completes the pair
 * once all sliders are present, and runs the highlighting again. The highlighting step closes the
 * selection view when no candidate remains.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
// using INFRAG = Infragistics.Windows.DragDrop;   (未使用: Infragistics の代替に無い名前空間)
// using INFRAP = Infragistics.Windows.Primitives;  (未使用)
using Prism.Interactivity.InteractionRequest;
using RselAxesSetting.Communication;
using RselAxesSetting.Definition;

namespace RselAxesSetting.ViewModels
{
    /// <summary>
    /// アクチュエータ用のViewModel(マルチスライダ用)。
    /// アクチュエータの設定情報を持つ。
    /// </summary>
    public class ActuatorMultiSliderViewModel : ActuatorViewModel
    {
        #region プロパティ

        #region メンバ変数

        /// <summary>
        /// Fallback serial. It is read only while the model's own serial is null or empty.
        /// </summary>
        private string _actuatorSerial = string.Empty;

        #endregion

        // アクチュエータ名。
        public override string Name
        {
            // Example: a base name "X" with slider 1 gives "X2-1" when PairNo is 2, and "X-1" when
            // there is no pair.
            get
            {
                // マルチスライダの場合、アクチュエータ名にペア番号とスライダ番号を付加して表示する。
                return this.PairNo.HasValue
                    ? $"{base.Name}{this.PairNo.Value}-{this.MultiSliderNo}"
                    : $"{base.Name}-{this.MultiSliderNo}";
            }
            protected set
            {
                base.Name = value;
            }
        }

        // アクチュエータ種別。
        public override ActuatorKind Kind => ActuatorKind.MultiSlider;

        // マルチの場合。マルチスライダのスライダ個数。
        public int MultiSliderTotal => this.ActuatorModel.MultiSliderTotal;

        // マルチの場合。個々のスライダの番号。
        public int MultiSliderNo => this.ActuatorModel.MultiSliderNo;

        // マルチスライダのシリアル。
        public string ActuatorSerial
        {
            // A non-empty model serial always wins, so setting this property changes the result
            // only when the model has no serial.
            get
            {
                return string.IsNullOrEmpty(this.ActuatorModel.ActuatorSerial)
                    ? this._actuatorSerial
                    : this.ActuatorModel.ActuatorSerial;
            }
            protected set
            {
                this._actuatorSerial = value;
            }
        }

        #endregion // プロパティ

        /// <summary>
        /// One constructor takes the main view model; the other takes the driver unit and actuator
        /// collections. Both pass straight to the base.
        /// </summary>
        public ActuatorMultiSliderViewModel(Actuator actuatorModel, MainViewModel mainViewModel) : base(actuatorModel, mainViewModel) { }
        public ActuatorMultiSliderViewModel(Actuator actuatorModel, ObservableCollection<DriverUnitViewModel> driverUnitsSource, ObservableCollection<ActuatorViewModel> actuatorsSource) : base(actuatorModel, driverUnitsSource, actuatorsSource) { }

        #region ペア解除および編集機能用メソッド

        /// <summary>
        /// ペア情報を初期化します
        /// </summary>
        internal override void ResetPairNo()
        {
            // A model pair number of 0 means unpaired and maps to null. Any other value becomes
            // the pair number.
            this.PairNo = this.ActuatorModel.MultiSliderPairNo == 0
                ? default(int?)
                : this.ActuatorModel.MultiSliderPairNo;
        }

        /// <summary>
        /// 自分のアクチュエータと　ペア解除の設定を行います
        /// ペア変更可能な場合は　シリアルをクリア
        /// </summary>
        internal override void ReleasePair()
        {
            base.ReleasePair();

            // Only a slider whose pairing can change loses its fallback serial, which makes it
            // eligible again as a candidate in SetHightlightedActuator.
            if (this.IsPairChangeable)
            {
                this.ActuatorSerial = null;
            }
        }

        #endregion // ペア解除および編集機能用メソッド

        #region D&D用オーバーライドメソッド

        // 「ドロップで来た先とドラッグ元のアクチュエータが同じグループ」かどうか(スワップ可能)。
        protected override AssignSwapResult IsEnableSwapInSameGroup(int dropGroupNo, int dropActuatorNo)
        {
            // Swapping within the same group is always allowed for multi-sliders.
            return AssignSwapResult.OK;
        }

        protected override void ExecuteDragStartCommand(bool? isLogialActuator)
        {
            base.ExecuteDragStartCommand(isLogialActuator);

            // **プリミティブグループD&D時。プライマリリストから選択した場合
            if (isLogialActuator == false)
            {
                // This slider and its pair partners get OrderInPair 0, 1, 2… in the order they
                // appear in the primary list. The cast expects every partner to be a multi-slider
                // view model. When isLogialActuator is null, neither branch runs.
                var pairActuators = this._actuatorsSource
                    .Where(actuator => actuator == this || this.PairActuators.Contains(actuator))
                    .Cast<ActuatorMultiSliderViewModel>()
                    .ToList();
                for (int index = 0; index < pairActuators.Count; index++)
                {
                    pairActuators[index].OrderInPair = index;
                }
            }
            // **ロジカルグループD&D時。ロジカルリストから選択した場合
            else if (isLogialActuator == true)
            {
                // Same numbering, but the order comes from the list of the group this slider is
                // assigned to. AssignedGroupNo must therefore have a value here.
                var pairActuators = this._actuatorGroupsSource[(int)this.AssignedGroupNo].ActuatorsSource
                    .Where(actuator => actuator == this || this.PairActuators.Contains(actuator))
                    .Cast<ActuatorMultiSliderViewModel>()
                    .ToList();
                for (int index = 0; index < pairActuators.Count; index++)
                {
                    pairActuators[index].OrderInPair = index;
                }
            }
        }

        #endregion // D&D用オーバーライドメソッド

        /// <summary>
        /// Sliders of the same kind whose pairing can change and that have no pair number. The
        /// query runs again on each enumeration, so the later calls see the current IsHighlight and
        /// serial values.
        /// </summary>
        protected IEnumerable<ActuatorMultiSliderViewModel> _targetActuators
            => this._sameKindActuators.Where(actuator => actuator.IsPairChangeable && !actuator.PairNo.HasValue)
                                        .Cast<ActuatorMultiSliderViewModel>();

        internal override void SetHightlightedActuator()
        {
            // Clears the previous highlight and candidate marks before the new set is computed.
            this.ResetHighlight();

            // ハイライトするアクチュエータ。
            var highlightActuator = this._targetActuators
                                        .FirstOrDefault(actuator => !string.IsNullOrEmpty(actuator.ActuatorSerial));

            // With no slider holding a serial there is nothing to build around, and control falls
            // through to closing the view.
            if (highlightActuator != null)
            {
                // Every target with the same serial is treated as a slider of one physical unit.
                var highlightedActuators = this._targetActuators.Where(actuator => actuator.ActuatorSerial == highlightActuator.ActuatorSerial);
                highlightedActuators.ToList().ForEach(actuator => actuator.IsHighlight = true);

                // 候補となるアクチュエータ。
                var candidateMultiSliderNo = Enumerable.Range(1, highlightActuator.MultiSliderTotal)
                                                        .Except(highlightedActuators.Select(actuator => actuator.MultiSliderNo))
                                                        .Min();
                // Example: with 3 sliders in total and sliders 1 and 3 highlighted, the candidate
                // number is 2. Only serial-less sliders with slider number 2 and the same total
                // qualify.
                var candidateActuators = this._targetActuators
                                            .Where(actuator => string.IsNullOrEmpty(actuator.ActuatorSerial)
                                                                && actuator.MultiSliderTotal == highlightActuator.MultiSliderTotal
                                                                && actuator.MultiSliderNo == candidateMultiSliderNo);
                // Returning here keeps the view open for the user to pick among the candidates.
                if (candidateActuators.Any())
                {
                    candidateActuators.ToList().ForEach(actuator => actuator.IsCandidate = true);
                    return;
                }
            }
            // 候補となるアクチュエータがない場合、選択画面を閉じる。
            this.PairSelectViewCloseRequest.Raise(new Notification());
        }

        protected override void SelectPair(ActuatorViewModel selectedActuator)
        {
            // Relies on SetHightlightedActuator having highlighted at least one slider, because
            // First below needs one.
            var highlightedActuator = this._targetActuators
                                    .Where(actuator => actuator.IsHighlight)
                                    .ToList();

            // The chosen slider joins the highlighted unit by taking its serial.
            var actuatorSerial = highlightedActuator.First().ActuatorSerial;
            (selectedActuator as ActuatorMultiSliderViewModel).ActuatorSerial = actuatorSerial;
            // Example: with 2 sliders in total and 1 highlighted, the selected slider makes 2, so
            // the pair is completed.
            if (highlightedActuator.Count() + 1 == highlightedActuator.First().MultiSliderTotal)
            {
                this.CompletePair(selectedActuator);
            }
            // Runs the highlighting again for the next unit or slot. That step closes the view
            // when no candidates are left.
            this.SetHightlightedActuator();
        }
    }
}
