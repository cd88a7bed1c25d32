/*
 * Holds one error message, set once in the constructor, for an error dialog view to bind to as
 * read-only text.
 */
using System;
using Prism.Mvvm;

namespace Fenrorex.Sel.Property.ViewModel
{
    /// <summary>
    /// エラーダイアログビュー用VM
    /// </summary>
    class ErrorDialogViewModel : BindableBase
    {
        public ErrorDialogViewModel(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// エラーメッセージ(リードオンリー)
        /// </summary>
        public String ErrorMessage { get; }

    }
}
