/*
 * View model for one variable. It holds the variable number and its displayed Symbol, and it can
 * be bound to a model whose PropertyChanged updates Symbol. Symbol is also written directly by the
 * group's batch fetch. Both GetSymbol calls go through the bound model, so
 * SetReceiveModelPropertyChanged must first have been given a non-null model.
 */
using Common;
using IFR;
using IFR.Models.DataAccess;
using Microsoft.Practices.Unity;
using Monitor.Models;
using Monitor.Models.BaseVariable;
using Monitor.ViewModels.Base;
using Monitor.Views.BaseVariable;
using Prism.Commands;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Monitor.ViewModels.BaseVariable
{
    public abstract class BaseVariableViewModel : BaseViewModel
    {
        protected BaseVariableModel receiveModel;

        internal abstract void SetIsProgramRunning(bool isProgramRunning);
        internal abstract void ExecuteValueDoubleClickCommand();

        public int No { get; internal set; }
        public string Symbol
        {
            get => symbol;
            internal set => SetProperty(ref symbol, value);
        }
        private string symbol = string.Empty;

        public InteractionRequest<Common.DialogWindow.ViewModels.DialogWindowConfirmation> ShowValueInputDialogRequest { get; }
            = new InteractionRequest<Common.DialogWindow.ViewModels.DialogWindowConfirmation>();

        /// <summary>
        /// Created only by the container constructor; the parameterless constructor leaves it null.
        /// </summary>
        public DelegateCommand ValueDoubleClickCommand { get; private set; }
        public bool IsProgramRunning { get; protected set; } = false;

        public BaseVariableViewModel() : base()
        {
            var isDesignMode = (bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue;
        }

        public BaseVariableViewModel(IUnityContainer container, int no)
        {
            No = no;
            ValueDoubleClickCommand = new DelegateCommand(ExecuteValueDoubleClickCommand);
        }

        /// <summary>
        /// The handler is removed from the old model before the swap, so that model no longer
        /// updates Symbol. Passing null leaves the view model unbound.
        /// </summary>
        internal void SetReceiveModelPropertyChanged(BaseVariableModel variableModel)
        {
            if (receiveModel != null)
            {
                receiveModel.PropertyChanged -= ReceiveModelPropertyChanged;
            }

            receiveModel = variableModel;

            if (receiveModel != null)
            {
                receiveModel.PropertyChanged += ReceiveModelPropertyChanged;
            }
        }

        protected virtual void ReceiveModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to a property named Symbol and copies the value from the model that
            // raised the event.
            if (e.PropertyName == nameof(Symbol))
            {
                Symbol = ((BaseVariableModel)sender).Symbol;
            }
        }

        internal void SetSymbol(string symbol)
        {
            Symbol = symbol;
        }

        internal void ClearSymbol()
        {
            Symbol = string.Empty;
        }

        internal void GetSymbol()
        {
            receiveModel.GetSymbol();
        }

        /// <summary>
        /// Reads getCount symbols starting at startNo for programNo. The group indexes the returned
        /// array by batch position.
        /// </summary>
        internal string[] GetSymbol(int startNo, int getCount, int programNo)
        {
            return receiveModel.GetSymbol(startNo, getCount, programNo);
        }
    }
}
