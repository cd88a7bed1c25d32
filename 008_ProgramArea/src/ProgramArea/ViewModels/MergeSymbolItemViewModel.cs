/*
 * Presents one symbol merge row to the view. The program number and the two symbol names are
 * copied from a MergeSymbolItemModel once, while Direction is kept in step with the model.
 * ChangeDirectionCommand calls the model's ChangeDirection, and the model's PropertyChanged then
 * feeds the new value back into Direction, which raises this object's own change notification.
 * Dispose removes that handler.
 */
using log4net;
using Prism.Commands;
using Prism.Mvvm;
using ProgramArea.Models;
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace ProgramArea.ViewModels
{
    internal class MergeSymbolItemViewModel : BindableBase, IDisposable
    {
        private static ILog _log = Common.Logger.GetLogger();
        private MergeSymbolItemModel _model = null;
        private DirectionEnums _direction;

        public string ProgNo { get; private set; }
        public string ProjectSymbol { get; private set; }
        public string ControllerSymbol { get; private set; }
        public DirectionEnums Direction 
        {
            get => _direction;
            private set => SetProperty(ref _direction, value);
        }

        public ICommand ChangeDirectionCommand { get; private set; }

        internal MergeSymbolItemViewModel( MergeSymbolItemModel model)
        {
            _model = model;
            // With a null model, every property and the command stay unset.
            if (model == null) return;
            this.ProgNo = model.ProgNo;
            this.ProjectSymbol = model.ProjectSymbol;
            this.ControllerSymbol = model.ControllerSymbol;
            this.Direction = model.Direction;
            this.ChangeDirectionCommand = new DelegateCommand(() => model.ChangeDirection(), () => true);
            model.PropertyChanged += Model_PropertyChanged;
            return;
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The match is on the name text only, so it depends on the model raising its change
            // under the name 'Direction'.
            if(e.PropertyName == nameof(Direction))
            {
                var model = sender as MergeSymbolItemModel;
                if(model == null)
                {
                    _log.Fatal("Merge symbol model is null.");
                    return;
                }
                // SetProperty raises PropertyChanged only when the value actually changes, and the
                // parent dialog listens for that notification.
                this.Direction = model.Direction;
            }
            return;
        }

        public void Dispose()
        {
            if(_model != null)
            {
                _model.PropertyChanged -= Model_PropertyChanged;
            }
            return;
        }
    }

}
