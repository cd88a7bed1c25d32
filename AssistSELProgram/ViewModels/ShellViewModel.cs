using Common.DialogWindow.ViewModels;
using EventAggregator;
using Monitor.Interfaces;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using SelCommon.Models;

namespace AssistSELProgram.ViewModels
{
    /// <summary>
    /// The main window's view model: the monitors (part 006) raise their write-error summary through it;
    /// the title shows the opened project and its unsaved state, the busy indicator the registered manager.
    /// </summary>
    public class ShellViewModel : BindableBase, IShowValueUpdateError
    {
        private string _projectName;
        private bool _isModified;

        public ShellViewModel(IEventAggregator ea, BusyIndicatorManager busyIndicatorManager)
        {
            BusyIndicatorManager = busyIndicatorManager;
            ea.GetEvent<ChangeOpenedProjectEvent>().Subscribe(ChangeOpenedProject);
            ea.GetEvent<ChangeIsModifiedEvent>().Subscribe(ChangeIsModified);
        }

        public InteractionRequest<DialogWindowConfirmation> ShowValueUpadateErrorDialogRequest { get; } = new InteractionRequest<DialogWindowConfirmation>();

        public BusyIndicatorManager BusyIndicatorManager { get; }

        /// <summary>"AssistSELProgram - project", with " *" while it has unsaved changes.</summary>
        public string Title => "AssistSELProgram" + (string.IsNullOrEmpty(_projectName) ? "" : " - " + _projectName) + (_isModified ? " *" : "");

        private void ChangeOpenedProject(string projectName)
        {
            _projectName = projectName;
            RaisePropertyChanged(nameof(Title));
        }

        private void ChangeIsModified(bool isModified)
        {
            _isModified = isModified;
            RaisePropertyChanged(nameof(Title));
        }
    }
}
