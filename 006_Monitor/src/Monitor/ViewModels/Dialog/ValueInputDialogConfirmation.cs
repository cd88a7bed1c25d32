/*
 * Carries the parsed integer or real value back from the value input dialog.
 */
namespace Monitor.ViewModels.Dialog
{
    using Common.DialogWindow.ViewModels;

    internal class ValueInputDialogConfirmation : DialogWindowConfirmation
    {
        /// <summary>
        /// Public fields rather than properties, so the dialog can pass them straight to TryParse
        /// as out arguments.
        /// </summary>
        public int IntValue;
        public double DoubleValue;
    }
}
