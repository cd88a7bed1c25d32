/*
 * Edits application options in a dialog, working on copies of the static OptionModel settings: the
 * constructor copies the two folder paths and the test-run display option, and the field
 * initializers copy the Show flags. The browse and reset-to-default commands change only these
 * copies. On OK, Exit runs CheckValues over both folders. Only if both pass does it write the
 * copies back to OptionModel, save them through OptionModel.WriteXMLFile and close. Otherwise it
 * shows one alert for the first failure found. Cancel closes without writing anything back.
 */
using Common;
using Common.DialogWindow.ViewModels;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using SelCommon.Constants;
using SelCommon.Models;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;

namespace ProgramArea.OptionDialog.ViewModels
{
    /// <summary>
    /// Option画面のデータバインディング用クラスです。
    /// </summary>
    public class OptionDialogViewModel : DialogWindowBaseViewModel
    {
        #region 意味のある情報を保持している主要素
        /// <summary>
        /// プロジェクト保存先
        /// </summary>
        public string DialogProjectFolderPathString
        {
            get
            {
                return _dialogProjectFolderPathString;
            }
            set
            {
                _dialogProjectFolderPathString = value;
                // The literal name must match the property name exactly, or bound controls will
                // not refresh; renaming a property means updating this string, and the same holds
                // for the other two setters below.
                RaisePropertyChanged("DialogProjectFolderPathString");
            }
        }
        /// <summary>
        /// Backing value for the project folder; the constructor assigns it through the public
        /// setter, turning a null OptionModel value into an empty string.
        /// </summary>
        private string _dialogProjectFolderPathString { get; set; }

        /// <summary>
        /// Export/Import先相対パス
        /// </summary>
        public string DialogExportImportFolderPathString
        {
            get
            {
                return _dialogExportImportFolderString;
            }
            set
            {
                _dialogExportImportFolderString = value;
                RaisePropertyChanged("DialogExportImportFolderPathString");
            }
        }
        private string _dialogExportImportFolderString { get; set; }

        /// <summary>
        /// 試運転画面　実行状態の表示仕様
        /// </summary>
        public OptionModel.RunStateOptionStatus DialogTestRunTabOption
        {
            get
            {
                return _testRunTabOption;
            }
            set
            {
                _testRunTabOption = value;
                RaisePropertyChanged("DialogTestRunTabOption");
            }
        }
        /// <summary>
        /// Undefined is only seen until the constructor overwrites it with
        /// OptionModel.TestRunTabOption.
        /// </summary>
        private OptionModel.RunStateOptionStatus _testRunTabOption = OptionModel.RunStateOptionStatus.Undefined;

        /// <summary>
        /// OKボタンが押されたかどうかを取得します。
        /// </summary>
        public bool IsOK { get; private set; }
        #endregion

        #region サブで扱う項目

        /// <summary>
        /// ユーザ定義画面の説明文の表示有無
        /// </summary>
        public bool ShowUserDefinitionExplanation { get; set; } = OptionModel.ShowUserDefinitionExplanation;

        /// <summary>
        /// ユーザ定義画面の説明文の表示無し
        /// </summary>
        public bool NoShowUserDefinitionExplanation { get; set; } = !OptionModel.ShowUserDefinitionExplanation;

        /// <summary>
        /// 起動時メインメニュー画面の表示有無
        /// </summary>
        public bool ShowStartScreen { get; set; } = OptionModel.ShowStartScreen;

        /// <summary>
        /// 起動時メインメニュー画面の表示無し
        /// </summary>
        public bool NotShowStartScreen { get; set; } = !OptionModel.ShowStartScreen;

        /// <summary>
        /// プロパティ自動表示の有無
        /// </summary>
        public bool AutoShowPropertyDialog { get; set; } = OptionModel.AutoShowPropertyDialog;

        /// <summary>
        /// プロパティ自動表示無し
        /// </summary>
        public bool NotShowPropertyDialog { get; set; } = !OptionModel.AutoShowPropertyDialog;

        /// <summary>
        /// データ保存先パスの初期値
        /// </summary>
        private static readonly string defaultProjectFolderPathString =
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), StaticConstants.FENROREX_SELPRG_PrjPath);

        /// <summary>
        /// Export/Import保存先パスの初期値
        /// </summary>
        private static readonly string defaultExportImportFolderPathString =
                Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        #endregion

        #region ボタンコマンド
        /// <summary>
        /// OKボタン押下時の処理です。
        /// </summary>
        public ICommand OkApplyCommand
        {
            get
            {
                // Each read of a command property builds a new DelegateCommand whose can-execute
                // check always returns true, so none of the dialog's buttons is ever disabled by
                // this view model.
                return new DelegateCommand(Exit, () => true);
            }
        }
        /// <summary>
        /// キャンセルボタン押下時の処理です。
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new DelegateCommand(CancelCmd, () => true);
            }
        }
        /// <summary>
        /// プロジェクト保存先パスのインストール時初期値ボタン押下時の処理です。
        /// </summary>
        public ICommand PJFolderInitCommand
        {
            get
            {
                return new DelegateCommand(PJFolderInit, () => true);
            }
        }

        /// <summary>
        /// Export/Import保存先パスのインストール時初期値ボタン押下時の処理です。
        /// </summary>
        public ICommand ImportExportFolderInitCommand
        {
            get
            {
                return new DelegateCommand(ImportExportFolderInit, () => true);
            }
        }
        /// <summary>
        /// プロジェクト保存先パスの参照ボタン押下時の処理です。
        /// </summary>
        public ICommand PJFolderBrowseCommand
        {
            get
            {
                return new DelegateCommand(PJFolderBrowse, () => true);
            }
        }
        /// <summary>
        /// Export/Import保存先パスの参照ボタン押下時の処理です。
        /// </summary>
        public ICommand ImportExportFolderBrowseCommand
        {
            get
            {
                return new DelegateCommand(ImportExportBrowse, () => true);
            }
        }
        /// <summary>
        /// 各説明表示を有効にするボタン押下時の処理です。
        /// </summary>
        public ICommand ResetDialogExplanationCommand
        {
            get
            {
                return new DelegateCommand(ResetExplanation, () => true);
            }
        }
        #endregion

        /// <summary>
        /// Optionダイアログのコンストラクタ
        /// </summary>
        public OptionDialogViewModel()
        {
            // A null path in OptionModel becomes an empty string, so an unset folder is reported
            // as NULLOREMPTY when OK is pressed instead of reaching the path checks as null.
            DialogProjectFolderPathString = OptionModel.ProjectFolderPathString ?? string.Empty;
            DialogExportImportFolderPathString = OptionModel.ExportImportFolderPathString ?? string.Empty;
            DialogTestRunTabOption = OptionModel.TestRunTabOption;
        }

        /// <summary>
        /// ボタンを押したときに起こす処理
        /// </summary>
        private void Exit()
        {
            // On success CheckValues sets retval to null before returning true; on failure retval
            // holds the first failing path and its error kind.
            DirectoryCheckRetval retval = null;
            if (CheckValues(ref retval))
            {
                // IsOK is set before the close request is raised, and the settings are copied back
                // and saved only after that request, followed by Dispose.
                IsOK = true;
                CloseViewRequest.Raise(new Notification());
                WriteXMLFile();
                Dispose();
            }

            // エラーがあった場合
            if (retval == null) { return; }
            // Reaching here means the check failed; a successful OK leaves retval null and returns
            // on the line above.
            string[] param = null;
            // NOTEXISTS passes the failing path as a message parameter, while NULLOREMPTY and
            // ILLEGALCHARACTERS share one message with no parameter.
            switch (retval.errType)
            {
                case DirectoryCheckErrors.NOTEXISTS:
                    param = new string[] { retval.path };
                    ShowDialogWindow(MessageType.Alert, DefaultFocus.None, "titleOptionError", "errFolderNotExists", "OkButton", param);
                    break;
                case DirectoryCheckErrors.NULLOREMPTY:
                    ShowDialogWindow(MessageType.Alert, DefaultFocus.None, "titleOptionError", "NotSupportedErrMessage", "OkButton");
                    break;
                case DirectoryCheckErrors.ILLEGALCHARACTERS:
                    ShowDialogWindow(MessageType.Alert, DefaultFocus.None, "titleOptionError", "NotSupportedErrMessage", "OkButton");
                    break;
                default:
                    // CheckValues creates only the three kinds handled above, so this branch only
                    // logs and shows nothing to the user.
                    _log.Error("Option Exit Check reports error, but no error indication in retval");
                    break;
            }
        }

        /// <summary>
        /// 設定ファイル書き出し
        /// </summary>
        private Common.FileIO.XMLOperationResult WriteXMLFile()
        {
            // Viewの内容を反映し直す
            OptionModel.ProjectFolderPathString = DialogProjectFolderPathString;
            // Only the positive flags ShowUserDefinitionExplanation, ShowStartScreen and
            // AutoShowPropertyDialog are copied back; their No/Not counterparts are not read here,
            // so a change counts only if the view updates the positive property.
            OptionModel.ExportImportFolderPathString = DialogExportImportFolderPathString;
            OptionModel.TestRunTabOption = DialogTestRunTabOption;
            OptionModel.ShowUserDefinitionExplanation = ShowUserDefinitionExplanation;
            OptionModel.ShowStartScreen = ShowStartScreen;
            OptionModel.AutoShowPropertyDialog = AutoShowPropertyDialog;

            // OptionModel already holds the new values before this write is attempted, whatever
            // result the write returns.
            return OptionModel.WriteXMLFile();
        }

        /// <summary>
        /// Cancel押下時処理
        /// </summary>
        private void CancelCmd()
        {
            // Closing here discards the edited copies, so OptionModel keeps its previous values;
            // ResetExplanation is the only command that changes OptionModel directly.
            OnExitCommand();
        }

        /// <summary>
        /// プロジェクト保存先パスの初期値を挿入します。
        /// </summary>
        private void PJFolderInit()
        {
            // インストール時展開先
            DialogProjectFolderPathString = defaultProjectFolderPathString;
        }

        /// <summary>
        /// Sets the copy to the user's Documents folder itself, whereas the project default appends
        /// a fixed folder name below Documents; either one reaches OptionModel only on OK.
        /// </summary>
        private void ImportExportFolderInit()
        {
            // インストール時展開先
            DialogExportImportFolderPathString = defaultExportImportFolderPathString;
        }

        /// <summary>
        /// The dialog opens at the current path, and the copy is replaced only when the user
        /// confirms with OK; the using block disposes the dialog either way.
        /// </summary>
        private void PJFolderBrowse()
        {
            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
            {
                folderBrowserDialog.SelectedPath = DialogProjectFolderPathString;

                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    DialogProjectFolderPathString = folderBrowserDialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Same flow as PJFolderBrowse, applied to the Export/Import folder copy.
        /// </summary>
        private void ImportExportBrowse()
        {
            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
            {
                folderBrowserDialog.SelectedPath = DialogExportImportFolderPathString;

                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    DialogExportImportFolderPathString = folderBrowserDialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// This goes straight to OptionModel rather than through the dialog's copies, so it does
        /// not wait for OK, and Cancel does not undo it here.
        /// </summary>
        private void ResetExplanation()
        {
            OptionModel.ResetExplanation();
        }

        /// <summary>
        /// Checks the project folder first, then the Export/Import folder, each in the order blank,
        /// illegal characters, existence, and stops at the first failure, so only one error is ever
        /// reported.
        /// </summary>
        private bool CheckValues(ref DirectoryCheckRetval retval)
        {
            string[] paths = new string[]{
                DialogProjectFolderPathString,
                DialogExportImportFolderPathString
            };

            // On Windows the invalid file-name set contains both the backslash and the colon;
            // removing the backslash lets folder separators pass, and the colon is handled by
            // stripping the root below.
            char[] invalidPathChars = Path.GetInvalidFileNameChars().Where(c => c != '\\').ToArray();    // フォルダ区切り文字を除いた使用不可文字
            foreach (var p in paths)
            {
                if (string.IsNullOrWhiteSpace(p))
                {
                    retval = new DirectoryCheckRetval(p, null, DirectoryCheckErrors.NULLOREMPTY);
                    return false;
                }

                // dirPath is the part scanned for illegal characters; it stays the whole path when
                // there is no root or GetPathRoot throws.
                var dirPath = p;

                // GetInvalidFileNameChars()がドライブ記号のコロンを使用可文字判定にするので、ドライブ文字以降の比較部分だけにする
                try
                {
                    var rootPath = Path.GetPathRoot(p);
                    if (!string.IsNullOrWhiteSpace(rootPath))
                    {
                        // Example: "C:\Data\Prj" has root "C:\", so only "Data\Prj" is scanned and
                        // passes. "C:\Data:Old" leaves "Data:Old", whose colon fails. A relative
                        // "Data\Prj" has an empty root and is scanned whole.
                        dirPath = p.Substring(rootPath.Length);
                    }
                }
                catch { }    // rootDirの判定失敗はそのままpなら、なにもしなくてよい

                foreach (char c in invalidPathChars)
                {
                    if (dirPath.IndexOf(c) >= 0)
                    {
                        retval = new DirectoryCheckRetval(p, null, DirectoryCheckErrors.ILLEGALCHARACTERS);
                        return false;
                    }
                }

                // Existence is tested on the full original path and no folder is created, so the
                // user must choose a folder that already exists.
                if (!Directory.Exists(p))
                {
                    retval = new DirectoryCheckRetval(p, null, DirectoryCheckErrors.NOTEXISTS);
                    return false;
                }
            }

            // Clearing retval lets Exit tell success from failure by a null check alone.
            retval = null;
            return true;
        }

        /// <summary>
        /// Carries the failing path and the kind of failure from CheckValues back to Exit.
        /// </summary>
        internal class DirectoryCheckRetval
        {
            internal string path;
            internal string message;
            internal DirectoryCheckErrors errType;

            internal DirectoryCheckRetval(string path, string message, DirectoryCheckErrors errType)
            {
                this.path = path;
                this.message = message;
                this.errType = errType;
            }
        }

        /// <summary>
        /// Exit switches on these values; a new value needs its own case there, or it falls into
        /// the default branch that only logs.
        /// </summary>
        internal enum DirectoryCheckErrors
        {
            NONE = 0,
            NOTEXISTS = 1,
            NULLOREMPTY = 2,
            ILLEGALCHARACTERS = 4,
        }
    }
}
