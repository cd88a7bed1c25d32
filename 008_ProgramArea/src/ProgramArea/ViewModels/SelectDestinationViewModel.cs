/*
 * Backs the dialog that picks the parent folder and name for a project. The folder setter keeps
 * IsValidOK in step by testing for an absolute path without spaces. On OK, OkCmd checks for
 * blanks, a sample-project folder and invalid characters, then handles an existing project folder.
 * In save-as mode, overwriting the open project saves it at once and closes. Otherwise it sets
 * FileIO.TmpPrjFilePath, creates the folder if needed and sets the static
 * ProgramAreaViewModel.IsOK before closing. Every failed check shows an alert and leaves the
 * dialog open.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Input;

using log4net;
using Prism.Commands;
using Common;
using Common.Globalization;
using Common.DialogWindow.ViewModels;
using ProgramArea.Models;

namespace ProgramArea.ViewModels
{
    /// <summary>
    /// Select Destination画面のデータバインディング用クラスです。
    /// </summary>
    public class SelectDestinationViewModel : DialogWindowBaseViewModel
    {
        #region --Private Field--

        /// <summary>
        /// Select Destinationのタイトルフィールド
        /// </summary>
        private string _selectDestinationWindowTitle = string.Empty;
        /// <summary>
        /// プロジェクト名フィールド
        /// </summary>
        private string _projectName = string.Empty;
        /// <summary>
        /// フォルダパスフィールド
        /// </summary>
        private string _projectFolderPath = FileIO.PrjSavePath;
        /// <summary>
        /// OKボタンが有効かをセットする
        /// </summary>
        private bool _isValidOK = true;

        #endregion --Private Field--

        #region --Constructor--

        /// <summary>
        /// 選択画面のコンストラクタ
        /// </summary>
        public SelectDestinationViewModel(Models.SelectDestinationItem Item)
        {
            this._item = Item;
        }
        #endregion --Constructor--

        #region --Private Property--

        /// <summary>
        /// Projectの種類を表すプロパティ
        /// </summary>
        private Models.SelectDestinationItem _item { get; set; }

        #endregion --Private Property--

        #region --Public Property--

        /// <summary>
        /// Select Destinationのタイトル文字列を提供するプロパティです。Get/Setアクセッサを備えます。
        /// </summary>
        public string SelectDestinationWindowTitle
        {
            get
            {
                return this._selectDestinationWindowTitle;
            }
            set
            {
                // SetProperty raises a change notification only when the new value differs from
                // the stored one.
                SetProperty(ref this._selectDestinationWindowTitle, value);
            }
        }
        /// <summary>
        /// プロジェクト名を提供するプロパティです。Get/Setアクセッサを備えます。
        /// </summary>
        public string ProjectName
        {
            get
            {
                return this._projectName;
            }
            set
            {
                SetProperty(ref this._projectName, value);
            }
        }
        /// <summary>
        /// プロジェクト作成先フォルダパスを提供するプロパティです。Get/Setアクセッサを備えます。
        /// </summary>
        public string ProjectFolderPath
        {
            get
            {
                return this._projectFolderPath;
            }
            set
            {
                SetProperty(ref this._projectFolderPath, value);
                // IsValidOK is recomputed on each assignment; the initial folder value is set on
                // the field directly, so IsValidOK starts true without this test.
                if (IsAbsolutePath(ProjectFolderPath))
                {
                    IsValidOK = true;
                }
                else
                {
                    IsValidOK = false;
                }
            }
        }
        /// <summary>
        /// OKボタンを押せることを通知するプロパティです。Get/Setアクセッサを備えます。
        /// </summary>
        public bool IsValidOK
        {
            get
            {
                return this._isValidOK;
            }
            set
            {
                SetProperty(ref this._isValidOK, value);
            }
        }


        /// <summary>
        /// Browseボタン押下時の処理
        /// </summary>
        public ICommand BrowseCommand
        {
            get
            {
                // A new command is built on every read, and its can-execute check always returns
                // true.
                return new DelegateCommand(BrowseCmd, () => true);
            }
        }
        /// <summary>
        /// OKボタン押下時の処理
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new DelegateCommand(OkCmd, () => true);
            }
        }

        #endregion --Public Property--

        #region --Public Method--

        /// <summary>
        /// Browseボタン押下時の処理
        /// </summary>
        private void BrowseCmd()
        {
            // ログ収集
            _log.Info("Click Browse button.");

            using (System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                // The dialog opens at the current folder; a confirmed choice goes through the
                // setter, so IsValidOK is recomputed for it.
                folderBrowserDialog.SelectedPath = ProjectFolderPath;

                if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    ProjectFolderPath = folderBrowserDialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// OKボタン押下時の処理です。
        /// </summary>
        private void OkCmd()
        {
            // ログ収集
            _log.Info("Click OK button.");

            // Filled by each CheckValidFilePath call below, with each call overwriting the
            // previous value.
            string errMsgResourceId;

            // プロジェクト作成先フォルダパスのチェック
            if (string.IsNullOrWhiteSpace(ProjectFolderPath) || string.IsNullOrWhiteSpace(ProjectName))
            {
                // プロジェクト作成先のメッセージエリアの文言を変更（パス未入力エラー）
                int idx = 15;
                // A blank folder and a blank name lead to the same alert, with this number as its
                // first message parameter.
                string[] param = { idx.ToString() };

                ShowDialogWindow(MessageType.Alert, DefaultFocus.None, "SelectPathErrTitle", "Message5", "OkButton", param);

                return;
            }

            // The sample-project folder check runs before the character checks, so such a folder
            // is rejected even if its characters are valid.
            if (SelCommon.Models.StartupData.ExistUnderSampleProjectDir(ProjectFolderPath))
            {
                // インストールフォルダ内のサンプルプロジェクトが格納されているフォルダではないことをチェック

                ShowDialogWindow(MessageType.Alert, DefaultFocus.None, "SelectPathErrTitle", "ErrorSampleProjectDir", "OkButton");

                return;
            }

            // The resource id from FileIO is turned into text; a missing resource becomes an empty
            // string, so the alert still shows.
            if (!FileIO.CheckValidFilePath(ProjectFolderPath, out errMsgResourceId))
            {
                // 取得したメッセージ置き換え用文字列をリソースから取得する。
                string errMsgReplaceStr = ResourceService.GetString(errMsgResourceId) ?? string.Empty;

                // プロジェクト作成先のメッセージエリアの文言を変更（使用不可文字エラー）
                int idx = 16;
                string[] param = { idx.ToString(), errMsgReplaceStr };

                ShowDialogWindow(MessageType.Alert, DefaultFocus.None, "SelectPathErrTitle", "Message18", "OkButton", param);

                return;
            }

            // ログ収集
            _log.Info(string.Format("Input the save destination. Path:{0}", ProjectFolderPath));

            // プロジェクト名のチェック
            if (!FileIO.CheckValidFilePath(ProjectName, out errMsgResourceId))
            {
                // 取得したメッセージ置き換え用文字列をリソースから取得する。
                string errMsgReplaceStr = ResourceService.GetString(errMsgResourceId) ?? string.Empty;

                // The name goes through the same validity routine as the folder but gets its own
                // message and number.
                int idx = 17;
                string[] param = { idx.ToString(), errMsgReplaceStr };

                ShowDialogWindow(MessageType.Alert, DefaultFocus.None, "SelectPathErrTitle", "Message19", "OkButton", param);

                return;
            }

            // ログ収集
            _log.Info(string.Format("Input the save project name. [{0}]", ProjectName));

            // プロジェクトの保存先とファイル名のフルパス
            string path = Path.Combine(
                ProjectFolderPath.Trim(), //パスに空白が含まれている場合削除して保存
                ProjectName.Trim() //ファイル名に空白が含まれている場合削除して保存
            );

            // Example: " C:\Work " and " Demo " become "C:\Work\Demo", the project's own folder.
            // The open-project branch below uses ordinal, case-sensitive Equals, so the same
            // folder written in another case or with a trailing separator takes the general
            // overwrite branch.
            if (Directory.Exists(path))
            {
                // 上書き確認をする

                // 名前を付けて保存を使用して上書きが行われるケースを想定したため、
                // NameSaveFlagに応じた確認メッセージが表示されるようにしています。

                if (FileIO.IsNameSave && FileIO.PrjFolderPath != null && FileIO.PrjFolderPath.Equals(path))
                {
                    // 開いているプロジェクトと比較して、開いているプロジェクトに上書きを実施するため、
                    // プロジェクトを上書きする際に処理を分ける

                    // プロジェクトを開いた状態で上書きしようとしています。\n上書きしてもよろしいですか？
                    ReturnConfirmation resultConfirm = ShowDialogWindow(MessageType.Inquiry, DefaultFocus.No, "WarnFileOverWriteTitle", "WarnFileOverWrite", "YesButton", "NoButton");

                    // Answering No returns with nothing changed and the dialog still open.
                    if (resultConfirm == ReturnConfirmation.No)
                    {
                        return;
                    }

                    // SavePrj fills this with the failing file path, which is only used for the
                    // error message.
                    string errFilePath = null;

                    // 開いているプロジェクトを上書きしても必ずタスク編集画面は更新する必要があるため
                    // 最初に保存するかしないか関係なくファイル名を付けて保存にしています。
                    FileIO.IsNameSave = false;

                    // プロジェクトを保存する
                    if (!FileIO.SavePrj(out errFilePath))
                    {
                        // エラーが発生した場合はエラーメッセージを表示
                        ShowSaveErrorMessage(errFilePath);
                    }

                    // The dialog closes whether or not the save succeeded, and neither
                    // TmpPrjFilePath nor ProgramAreaViewModel.IsOK is set on this path.
                    OnExitCommand();
                    return;
                }
                else
                {
                    // 既に保存されているファイルと同名のファイルが存在した場合の確認メッセージです。
                    ReturnConfirmation resultConfirm = ShowDialogWindow(MessageType.Inquiry, DefaultFocus.No, "InitializeProjectTitle", "Message4", "YesButton", "NoButton");
                    // Yes falls through and reuses the existing folder; nothing inside it is
                    // deleted here.
                    if (resultConfirm == ReturnConfirmation.No) //★上書きしない場合★
                    {
                        return;
                    }
                }
            }

            // プロジェクトのパスを設定する
            FileIO.TmpPrjFilePath = Path.Combine(path, FileIO.ProjectFileName);

            //  プロジェクトを作成するフォルダがない場合、フォルダを作る
            if (!Directory.Exists(Path.GetDirectoryName(FileIO.TmpPrjFilePath)))
            {
                // The directory part of TmpPrjFilePath is the combined project path, and
                // CreateDirectory also creates any missing parent folders.
                try
                {
                    System.IO.Directory.CreateDirectory(Path.GetDirectoryName(FileIO.TmpPrjFilePath));
                }
                catch (System.Exception ex)     // ディレクトリ作成時のExceptionは、予測不能エラーとして、このメソッド内でここだけ例外捕捉とする
                {
                    // Exceptionをログに収集
                    _log.Error(String.Format("Exception CreateDirectory. ({0})", ex));

                    // エラーメッセージ(プロジェクトパスが作成できない旨)の表示
                    int idx = 16;   // ※Message18のみ表示しているが、メッセージID的には16固定ではない
                    // The exception text is passed in place of a resource string as the second
                    // message parameter.
                    string[] param = { idx.ToString(), ex.Message };
                    base.ShowDialogWindow(MessageType.Alert, DefaultFocus.None, "SelectPathErrTitle", "Message18", "OkButton", param);

                    return;
                }
            }

            // プロジェクト初期化フラグを立てる
            ProgramAreaViewModel.IsOK = true;

            // Reached only once the project folder exists; ProgramAreaViewModel.IsOK is static, so
            // it stays set after this dialog closes.
            OnExitCommand();
        }

        #endregion --Public Method--

        #region --Private Method--

        /// <summary>
        /// ファイルパスが絶対パスかを判断する
        /// </summary>
        private bool IsAbsolutePath(string folderPath)
        {
            // Example: "C:\Work" returns true; "Work" expands against the current directory and
            // "C:/Work" is normalized to backslashes, so both differ from the input and return
            // false.
            try
            {
                // 空白を含むパスをNGにする
                if (string.IsNullOrEmpty(folderPath) || folderPath.Contains(" "))
                {
                    return false;
                }

                // A path counts as absolute only if GetFullPath returns exactly the same string.
                if (Path.GetFullPath(folderPath).Equals(folderPath))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (System.ArgumentNullException exception)
            {
                // Each catch logs the message with the path and returns false, so a malformed path
                // disables OK instead of throwing from the property setter.
                _log.Error(exception.Message + folderPath);
                return false;
            }
            catch (System.ArgumentException exception)
            {
                _log.Error(exception.Message + folderPath);
                return false;
            }
            catch (System.Security.SecurityException exception)
            {
                _log.Error(exception.Message + folderPath);
                return false;
            }
            catch (System.NotSupportedException exception)
            {
                _log.Error(exception.Message + folderPath);
                return false;
            }
            catch (System.IO.PathTooLongException exception)
            {
                _log.Error(exception.Message + folderPath);
                return false;
            }
        }
        /// <summary>
        /// 保存時のエラーメッセージを表示します。
        /// </summary>
        private void ShowSaveErrorMessage(string errFilePath)
        {
            // Passes this number and the failing file path as the message parameters.
            int idx = 10;
            string[] param = { idx.ToString(), errFilePath };

            ShowDialogWindow(MessageType.Alert, DefaultFocus.None, "ShowSaveErrorTitle", "Message14", "OkButton", param);
        }
        #endregion --Private Method--
    }
}
