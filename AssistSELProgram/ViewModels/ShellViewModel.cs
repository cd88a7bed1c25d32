using Common.DialogWindow.ViewModels;
using Monitor.Interfaces;
using Prism.Interactivity.InteractionRequest;

namespace AssistSELProgram.ViewModels
{
    /// <summary>
    /// The main window's view model: the monitors (part 006) raise their write-error summary through it.
    /// </summary>
    public class ShellViewModel : IShowValueUpdateError
    {
        public InteractionRequest<DialogWindowConfirmation> ShowValueUpadateErrorDialogRequest { get; } = new InteractionRequest<DialogWindowConfirmation>();
    }
}
