/*
 * Backs a dialog that collects a file path and a program number for importing program data.
 * Setting FilePath or ProgramNumber recomputes IsValidOK through ValidData, and Browse fills
 * FilePath from a file chooser after storing the chosen folder. The OK command validates again,
 * then sets IsOK, raises the close request and disposes the view model. Cancel leaves IsOK false
 * and goes through the base exit command.
 */
using Common.DialogWindow.ViewModels;
using Common.Interface;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Input;

namespace ProgramArea.ViewModels
{
    /// <summary>
    /// IsOK starts false and becomes true only inside Exit, after validation passes.
    /// </summary>
    public class ProgramImportDialogViewModel : DialogWindowBaseViewModel
    {
        /// <summary>
        /// The instruction text.
        /// </summary>
        private string _instructionText;

        public string InstructionText
        {
            get { return this._instructionText; }
            set { this.SetProperty(ref this._instructionText, value); }
        }

        /// <summary>
        /// The title text.
        /// </summary>
        private string _titleText;

        public string TitleText
        {
            get { return this._titleText; }
            set { this.SetProperty(ref this._titleText, value); }
        }

        /// <summary>
        /// The file path.
        /// </summary>
        private string _filepath;

        public string FilePath
        {
            get { return this._filepath; }
            set
            {
                this.SetProperty(ref this._filepath, value);
                // Validation runs after the new value is stored, so IsValidOK reflects both
                // current fields; an existing file with ProgramNumber still null gives false.
                this.IsValidOK = ValidData();
            }
        }

        /// <summary>
        /// The program number.
        /// </summary>
        private string _programNumber;

        public string ProgramNumber
        {
            get { return this._programNumber; }
            set
            {
                this.SetProperty(ref this._programNumber, value);
                // Same recomputation as FilePath, so editing either field can flip IsValidOK.
                this.IsValidOK = ValidData();
            }
        }

        /// <summary>
        /// Gets a value indicating whether OK was accepted.
        /// </summary>
        public bool IsOK { get; private set; }

        /// <summary>
        /// The is valid ok.
        /// </summary>
        private bool _isValidOk;

        /// <summary>
        /// Gets or sets a value indicating whether is valid ok.
        /// </summary>
        public bool IsValidOK
        {
            get { return this._isValidOk; }
            set { this.SetProperty(ref this._isValidOk, value); }
        }

        /// <summary>
        /// The texts go through the properties, so change notifications fire; FilePath and
        /// ProgramNumber stay null and IsValidOK false until one is set.
        /// </summary>
        public ProgramImportDialogViewModel(string instruction, string title)
        {
            this.SetContent(instruction, title);
        }

        /// <summary>
        /// ブラウズボタンのハンドラ
        /// </summary>
        public ICommand BrowseCommand
        {
            get
            {
                // Each get builds a new command whose CanExecute returns true, so the command
                // itself never disables; the OK and Cancel commands below follow the same pattern.
                return new DelegateCommand(this.Browse, () =>
                {
                    return true;
                });
            }
        }

        /// <summary>
        /// OKボタンのハンドラ
        /// </summary>
        public ICommand OKYesCommand
        {
            get
            {
                return new DelegateCommand(this.Exit, () =>
                {
                    return true;
                });
            }
        }

        /// <summary>
        /// キャンセルボタンのハンドラ
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new DelegateCommand(this.CancelCmd, () =>
                {
                    return true;
                });
            }
        }

        /// <summary>
        /// Sets the content.
        /// </summary>
        /// <param name="instruction">The instruction.</param>
        /// <param name="title">The title.</param>
        private void SetContent(string instruction, string title)
        {
            this.InstructionText = instruction;
            this.TitleText = title;
        }

        protected virtual void CancelCmd()
        {
            // Closes through the base exit path without touching IsOK, so it stays false.
            base.OnExitCommand();
        }

        /// <summary>
        /// Exits this instance.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", MessageId = "ProgramArea.ViewModels.ProgramImportDialogViewModel.Exit()")]
        private void Exit()
        {
            // Checked again because OKYesCommand can execute even while IsValidOK is false, and
            // the file may have been removed since the last property change.
            if(!this.ValidData())
            {
                return;
            }

            this.IsOK = true;
            this.CloseViewRequest.Raise(new Notification());

            // Disposal follows the close request, so the instance should not be used for further
            // input after OK.
            this.Dispose();
        }

        /// <summary>
        /// Lets the user choose the file to import.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", MessageId = "1#")]
        [SuppressMessage("Microsoft.Validity", "CA1062:Validate arguments of public methods", MessageId = "1#")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object")]
        private void Browse()
        {
            string selectedString = null;
            // ReadFileChooseLogic fills selectedString by ref; on a false return neither the
            // stored folder nor FilePath changes.
            if(!choosers.ReadFileChooseLogic(ref selectedString, choosers.ShowZipFileReadChooser,
                windowTitle: "TitleProgramDataImport", defaultExtention: SelCommon.Constants.StaticConstants.ProgramExportFileExtention))
            {
                return;
            }
            // The folder is stored in FileChoosers.InitialProgramFileDir before FilePath is set,
            // which in turn triggers validation.
            FileChoosers.InitialProgramFileDir = Path.GetDirectoryName(selectedString);

            this.FilePath = selectedString;
        }

        private bool ValidData()
        {
            // Only text that int.TryParse accepts passes; null, empty or non-numeric input gives
            // false.
            if(!int.TryParse(this.ProgramNumber, out int number))
            {
                return false;
            }

            // With ProgramCount equal to N, the numbers 1 through N pass, so "0" or N+1 is
            // rejected.
            if(number < 1
                || SelCommon.Constants.StaticConstants.ProgramCount < number)
            {
                return false;
            }

            // File.Exists returns false for null, empty or missing paths and for directories, so a
            // folder path is rejected.
            if(!File.Exists(this.FilePath))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Static, so one chooser instance is shared by every dialog instance.
        /// </summary>
        private static FileChoosers choosers = new FileChoosers();
    }
}
