/*
 * View model of the dialog that edits a user definition's name and explanation. Both properties
 * read and write straight through to a UserSettingDialogModel built in the constructor, which also
 * holds the names already in use. Pressing OK validates the name. A valid name closes the dialog
 * with IsOK true, and an empty or too-long name shows an error and keeps it open. A duplicate asks
 * for confirmation and closes only on Yes. The caller reads IsOK, UserName and Explanation
 * afterwards.
 */
using System;
using System.Collections.Generic;
using EditArea.Constants;
using UserDefinitionView.Models;
using Common.Globalization;
using Common.DialogWindow.ViewModels;
using Prism.Commands;
using Common.Helper;
using System.Windows.Input;

namespace UserDefinitionView.ViewModels
{
    internal class UserSettingDialogViewModel : DialogWindowBaseViewModel
    {
        #region Properties
        /// <summary>
        /// Setting the value also raises the change here, so bindings see it.
        /// </summary>
        public String UserName
        {
            get { return Model.UserName; }
            set
            {
                Model.UserName = value;
                this.RaisePropertyChanged(() => UserName);
            }
        }

        public String Explanation
        {
            get { return Model.Explanation; }
            set
            {
                Model.Explanation = value;
                this.RaisePropertyChanged(() => Explanation);
            }
        }

        /// <summary>
        /// Stays false unless OKYesCmd accepts the name; the caller applies nothing when it is
        /// false.
        /// </summary>
        public Boolean IsOK { get; private set; }

        public Boolean IsReadOnly { get; private set; }

        public Boolean IsOKButtonEnabled
        {
            get { return !IsReadOnly; }
        }
        
        public ICommand OKYesCommand
        {
            get
            {
                // A new command is created on every get, and it can always execute.
                return new DelegateCommand(OKYesCmd, () => true);
            }
        }
        #endregion

        #region Constructors
        internal UserSettingDialogModel Model
        {
            get;
            set;
        }

        internal UserSettingDialogViewModel(String name, String explanation, IEnumerable<String> definedNames, bool isReadOnly)
        {
            this.IsReadOnly = isReadOnly;
            this.Model = new UserSettingDialogModel(name, explanation, definedNames);
        }
        #endregion

        #region Methods

        private void OKYesCmd()
        {
            ReturnConfirmation confirmResult;

            // Every result except OK or an accepted duplicate leaves IsOK false and the dialog
            // open for another try.
            switch (Model.GetSettingError())
            {
                case SettingNameErrors.OK:

                    this.IsOK = true;
                    this.OnExitCommand();

                    break;

                case SettingNameErrors.Empty:

                    confirmResult = this.ShowDialogWindow
                        (MessageType.Error, DefaultFocus.Ok, "UserDefNameErrorTitle", "UserDefNameEmptyError", "OkButton");
                    break;

                case SettingNameErrors.OverBytes:

                    confirmResult = this.ShowDialogWindow
                        (MessageType.Error, DefaultFocus.Ok, "UserDefNameErrorTitle", 
                        "UserDefNameOverBytesError", "OkButton");
                    break;

                case SettingNameErrors.Duplication:

                    // A duplicate is a warning, not an error; answering Yes keeps the name and
                    // closes the dialog.
                    confirmResult = this.ShowDialogWindow
                        (MessageType.Question, DefaultFocus.No, "UserDefNameWarningTitle", "UserDefNameDuplicationWarning", "OkButton", "NoButton");

                    if (confirmResult == ReturnConfirmation.Yes)
                    {
                        this.IsOK = true;
                        this.OnExitCommand();
                    }
                    break;
            }
        }
        #endregion
    }
}
