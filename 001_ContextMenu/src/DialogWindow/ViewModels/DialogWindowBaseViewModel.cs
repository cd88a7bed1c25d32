/*
 * DialogWindowBaseViewModel gives derived view models a set of ShowDialogWindow overloads, all
 * funnelling into the eight-argument one. That method builds a DialogWindowViewModel, wraps it in
 * a DialogWindowConfirmation and raises the shared static interaction request. It then reads
 * EnumConfirmation back in the callback. The dialog view model receives the confirmation through
 * Notification; each button command writes its result into it and then calls OnExitCommand. The
 * result starts as CANCEL, so it stays CANCEL when no Application is running or when no button
 * wrote a value.
 */
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using System;
using System.Windows;
using System.Windows.Input;

namespace Common.DialogWindow.ViewModels
{
    public class DialogWindowBaseViewModel : BaseViewModel
    {
        /// <summary>
        /// Static, so every derived view model raises the same request, and any handler attached to
        /// it serves all of them.
        /// </summary>
        public static InteractionRequest<DialogWindowConfirmation> ShowSelectDialogWindowRequest { get; } = new InteractionRequest<DialogWindowConfirmation>();
        /// <summary>
        /// Each overload passes null for the arguments it lacks. A null button text leaves that
        /// button hidden whenever the resource lookup returns null for it.
        /// </summary>
        protected ReturnConfirmation ShowDialogWindow(MessageType type, DefaultFocus focus, string title, string message, string okYes, string[] param)
        {
            return ShowDialogWindow(type, focus, title, message, okYes, null, null, param);
        }

        protected ReturnConfirmation ShowDialogWindow(MessageType type, DefaultFocus focus, string title, string message, string okYes)
        {
            return ShowDialogWindow(type, focus, title, message, okYes, null, null, null);
        }

        protected ReturnConfirmation ShowDialogWindow(MessageType type, DefaultFocus focus, string title, string message, string okYes, string cancel)
        {
            return ShowDialogWindow(type, focus, title, message, okYes, null, cancel, null);
        }

        protected ReturnConfirmation ShowDialogWindow(MessageType type, DefaultFocus focus, string title, string message, string okYes, string cancel, string[] param)
        {
            return ShowDialogWindow(type, focus, title, message, okYes, null, cancel, param);
        }

        protected ReturnConfirmation ShowDialogWindow(MessageType type, DefaultFocus focus, string title, string message, string okYes, string no, string cancel)
        {
            return ShowDialogWindow(type, focus, title, message, okYes, no, cancel, null);
        }

        protected ReturnConfirmation ShowDialogWindow(MessageType type, DefaultFocus focus, string title, string message, string okYes, string no, string cancel, string[] param)
        {
            var returnRet = ReturnConfirmation.CANCEL;

            // With no running Application (for example under tests), no dialog is raised and
            // CANCEL is returned.
            if (!HasApplication()) return returnRet;

            // The dialog view model is disposed after Raise returns, so it must not be used by the
            // dialog afterwards.
            using (var dialogWindowVM = new DialogWindowViewModel(type, focus, title, message, okYes, no, cancel, param))
            {
                // returnRet is read after Raise returns, so it holds the user's choice only if the
                // callback ran during Raise, as with a modal dialog.
                ShowSelectDialogWindowRequest.Raise(new DialogWindowConfirmation { Content = dialogWindowVM }, n => { returnRet = n.EnumConfirmation; });
            }

            return returnRet;
        }

        // Application.Current in a method of its own: off Windows (tests) PresentationFramework cannot load, so no Application runs
        private static bool HasApplication()
        {
            // A FileNotFoundException here means the WPF assembly could not be loaded, which is
            // treated as no Application.
            try { return IsApplicationRunning(); }
            catch (System.IO.FileNotFoundException) { return false; }
        }

        /// <summary>
        /// NoInlining keeps the reference to Application inside a separate method. The assembly
        /// load then fails when this method is compiled, inside the caller's try, rather than when
        /// HasApplication itself is compiled.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool IsApplicationRunning() => Application.Current != null;
    }

    public class DialogWindowConfirmation : Confirmation
    {
        /// <summary>
        /// Defaults to CANCEL, so a dialog closed without any button command reports CANCEL.
        /// </summary>
        public ReturnConfirmation EnumConfirmation { get; set; } = ReturnConfirmation.CANCEL;
    }

    public class DialogWindowViewModel : BaseViewModel
    {
        private DialogWindowConfirmation _notification;
        public DialogWindowViewModel(MessageType type, DefaultFocus focus, string title, string message, string okYes, string no, string cancel, string[] param)
        {
            SetContent(type, focus, title, message, okYes, no, cancel, param);
        }

        public DialogWindowViewModel(MessageType type, DefaultFocus focus, string title, string message, string okYes)
            : this(type, focus, title, message, okYes, null, null, null) { }

        public DialogWindowViewModel(MessageType type, DefaultFocus focus, string title, string message, string okYes, string no, string cancel)
            : this(type, focus, title, message, okYes, no, cancel, null) { }

        public MessageType Type { get; set; }
        public bool OkButtonFocus { get; set; }
        public bool NoButtonFocus { get; set; }
        public bool CancelButtonFocus { get; set; }

        public string Title { get; set; }
        public string Message { get; set; }
        public string OKYesContent { get; set; }
        public string NoContent { get; set; }
        public string CancelContent { get; set; }
        public bool IsOKYesVisible { get; set; }
        public bool IsNoVisible { get; set; }
        public bool IsCancelVisible { get; set; }

        /// <summary>
        /// Each read creates a new DelegateCommand that can always execute.
        /// </summary>
        public ICommand OKYesCommand => new DelegateCommand(OKYesCmd, () => true);
        public ICommand NoCommand => new DelegateCommand(NoCmd, () => true);
        public ICommand CancelCommand => new DelegateCommand(CancelCmd, () => true);

        /// <summary>
        /// The setter ignores any notification that is not a DialogWindowConfirmation, leaving the
        /// previous value in place.
        /// </summary>
        public Prism.Interactivity.InteractionRequest.INotification Notification
        {
            get { return _notification; }
            set
            {
                if (value is DialogWindowConfirmation)
                {
                    _notification = value as DialogWindowConfirmation;
                }
            }
        }

        private void SetContent(MessageType type, DefaultFocus focus, string title, string message, string okYes, string no, string cancel, string[] param)
        {
            Type = type;
            // Exactly one focus flag is set. CancelButton and any other value fall to the default
            // and focus Cancel.
            switch (focus)
            {
                case DefaultFocus.OKYesButton:
                    OkButtonFocus = true;
                    break;
                case DefaultFocus.NoButton:
                    NoButtonFocus = true;
                    break;
                default:
                    CancelButtonFocus = true;
                    break;
            }

            // A failed lookup leaves Title empty, while Message falls back to the raw message text
            // itself. Button texts stay null, which hides those buttons.
            Title = Globalization.ResourceService.GetString(title) ?? string.Empty;
            Message = Globalization.ResourceService.GetString(message) ?? message;
            OKYesContent = Globalization.ResourceService.GetString(okYes);
            NoContent = Globalization.ResourceService.GetString(no);
            CancelContent = Globalization.ResourceService.GetString(cancel);
            IsOKYesVisible = OKYesContent != null;
            IsNoVisible = NoContent != null;
            IsCancelVisible = CancelContent != null;

            if (param != null)
            {
                // Placeholders are filled after lookup. For example, a resolved "Delete {0}?" with
                // param ["a.txt"] gives "Delete a.txt?". A placeholder index beyond param throws
                // FormatException.
                Message = string.Format(Message, param);
            }
        }

        /// <summary>
        /// Notification is set from outside; while it is null, the command just exits and the
        /// caller keeps its CANCEL default.
        /// </summary>
        protected virtual void OKYesCmd()
        {
            if (Notification != null)
            {
                _notification.EnumConfirmation = ReturnConfirmation.OKYES;
            }
            base.OnExitCommand();
        }

        protected virtual void NoCmd()
        {
            
            if (Notification != null)
            {
                _notification.EnumConfirmation = ReturnConfirmation.NO;
            }
            base.OnExitCommand();
        }

        protected virtual void CancelCmd()
        {
           
            if (Notification != null)
            {
                _notification.EnumConfirmation = ReturnConfirmation.CANCEL;
            }
            base.OnExitCommand();
        }
    }
}
