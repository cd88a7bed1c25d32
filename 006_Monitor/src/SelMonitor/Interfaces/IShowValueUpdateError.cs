/*
 * Exposes an interaction request that lets views show a value-update error dialog.
 */
using Common.DialogWindow.ViewModels;
using Prism.Interactivity.InteractionRequest;

namespace Monitor.Interfaces
{
    public interface IShowValueUpdateError
    {
        InteractionRequest<DialogWindowConfirmation> ShowValueUpadateErrorDialogRequest { get; }
    }
}
