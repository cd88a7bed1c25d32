/*
 * Backs the symbol merge dialog with a list of row view models built from a MergeSymbolModel, two
 * commands that call the model's ProjectToControllerSymbols and ControllerToProjectSymbols, and an
 * apply flag. The flag is written from two sources, each row's Direction change and the model's
 * own IsEnabledApply, and the last one to fire sets its value. Applying only closes the dialog
 * through OnExitCommand; the chosen directions stay in the item models, which GetSymbolCollection
 * returns.
 */
using Common;
using Common.Helper;
using Prism.Commands;
using ProgramArea.Models;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace ProgramArea.ViewModels
{
    internal class MergeSymbolViewModel : BaseViewModel
    {
        /// <summary>
        /// The list is built on the first read of SymbolList, so the row view models and their
        /// handlers do not exist until the view binds to it or OnDispose reads it.
        /// </summary>
        private readonly Lazy<ObservableCollection<MergeSymbolItemViewModel>> _symbolList;

        public ObservableCollection<MergeSymbolItemViewModel> SymbolList 
        {
            get => _symbolList.Value;
        }
        private bool _isEnabledApply = false;
        public bool IsEnabledApply
        {
            get => _isEnabledApply;
            set => SetProperty(ref _isEnabledApply, value);
        }
        public ICommand ProjectToControllerCommand { get; private set; }
        public ICommand ControllerToProjectCommand { get; private set; }
        public ICommand ApplyCommand
        {
            // Each read of this property creates a new command object.
            get => new DelegateCommand(() => ApplySymbols(), () => true);
        }
        private MergeSymbolModel _model = null;

		public MergeSymbolViewModel(MergeSymbolModel mergeModel)
		{
            _model = mergeModel;
            var converter = new Func<MergeSymbolItemModel, MergeSymbolItemViewModel>(model =>
            {
                // Each row created for the list is subscribed here, so its Direction changes reach
                // ItemVM_PropertyChanged.
                var itemVM = new MergeSymbolItemViewModel(model);
                itemVM.PropertyChanged += ItemVM_PropertyChanged;
                return itemVM;
            });

            var initSymbolList = new Func<ObservableCollection<MergeSymbolItemViewModel>>(
                () => new ObservableViewModelCollection<MergeSymbolItemViewModel, MergeSymbolItemModel>( mergeModel.SymbolList, converter) );
            this.ProjectToControllerCommand = new DelegateCommand(() => mergeModel.ProjectToControllerSymbols(), () => true);
            this.ControllerToProjectCommand = new DelegateCommand(() => mergeModel.ControllerToProjectSymbols(), () => true);
            _symbolList = new Lazy<ObservableCollection<MergeSymbolItemViewModel>>(initSymbolList);
            mergeModel.PropertyChanged += MergeModel_PropertyChanged;
		}

        internal ObservableCollection<MergeSymbolItemModel> GetSymbolCollection()
        {
            if (_model == null) return null;
            return _model.SymbolList;
        }

        private void ItemVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == nameof(MergeSymbolItemViewModel.Direction))
            {
                // Apply is enabled only when no row is left at None. For example, rows Project,
                // None, Controller give false, and changing the middle row gives true; an empty
                // list gives true because Any is false.
                this.IsEnabledApply = !this.SymbolList.Any( s => s.Direction == DirectionEnums.None );
            }
        }

        private void MergeModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == nameof(MergeSymbolModel.IsEnabledApply))
            {
                var model = sender as MergeSymbolModel;
                if(model == null)
                {
                    _log.Fatal("Merge symbol model is null.");
                    return;
                }
                // Copies the model's own flag and overwrites whatever the row check last set.
                this.IsEnabledApply = model.IsEnabledApply;
            }
        }

        private void ApplySymbols()
        {
            // Only closes the dialog; the directions are already held by the item models, because
            // each change went through ChangeDirection.
            base.OnExitCommand();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if(_model != null)
            {
                _model.PropertyChanged -= MergeModel_PropertyChanged;
            }

            // Reading SymbolList here builds the list if it was never read, so any rows are
            // created before they are released.
            if (this.SymbolList == null || this.SymbolList.Count == 0)
            {
                return;
            }

            foreach (var item in this.SymbolList)
            {
                // Each row first loses this view model's handler, and then Dispose removes the
                // row's own handler on its model.
                item.PropertyChanged -= ItemVM_PropertyChanged;
                item.Dispose();
            }
        }
    }
}
