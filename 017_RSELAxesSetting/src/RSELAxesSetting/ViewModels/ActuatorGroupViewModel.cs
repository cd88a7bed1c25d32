/*
 * Holds one actuator group: its number, a list of eight actuator slots that start out null, and a
 * multi-group flag read from the main view model. The constructor subscribes to the main view
 * model's PropertyChanged event. It re-raises IsMultiGroup on this object, so bindings to the
 * group refresh when the main setting changes.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Mvvm;

namespace RselAxesSetting.ViewModels
{
    /// <summary>
    /// アクチュエータグループ用のViewModel。
    /// アクチュエータグループの中に各アクチュエータのViewModelを持つ。
    /// </summary>
    public class ActuatorGroupViewModel : BindableBase
    {
        #region プロパティ

        #region メンバ変数
        private int _no;
        private MainViewModel _mainViewModel;
        #endregion // メンバ変数

        // グループ番号。
        public int No
        {
            get { return this._no; }
            private set
            {
                this.SetProperty(ref this._no, value);
            }
        }

        // マルチグループ設定中かどうか(判定用)
        public bool IsMultiGroup => this._mainViewModel?.IsMultiGroup ?? false;

        // アクチュエータリスト
        public ObservableCollection<ActuatorViewModel> ActuatorsSource { get; } = new ObservableCollection<ActuatorViewModel>(Enumerable.Repeat(default(ActuatorViewModel), 8));


        #endregion // プロパティ

        public ActuatorGroupViewModel(MainViewModel mainViewModel, int no)
        {
            this._mainViewModel = mainViewModel;
            // The main view model is used here without a null check, so it must be non-null. The
            // main view model's event keeps a reference to this handler, and through it to this
            // group.
            this._mainViewModel.PropertyChanged += (sender, e) =>
            {
                // マルチグループ設定中かどうか。
                if (e.PropertyName == nameof(MainViewModel.IsMultiGroup))
                {
                    this.RaisePropertyChanged(nameof(IsMultiGroup));
                }
            };
            this.No = no;
        }
    }
}
