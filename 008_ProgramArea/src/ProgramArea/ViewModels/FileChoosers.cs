/*
 * Shows Windows file dialogs for saving and opening program, XML and export files, and checks the
 * path the user picks. Each Show method builds one SaveFileDialog or OpenFileDialog, sets its
 * filter, start folder and localized title, and returns the chosen path, or null when the dialog
 * is not confirmed. SaveFileChooseLogic and ReadFileChooseLogic take one of those methods as a
 * delegate and keep reopening it until the path passes their checks or the user cancels. The start
 * folders are static fields, so every instance shares them, and InitialSELProgramSaveDir sets them
 * all at once.
 */
using Common.DialogWindow.ViewModels;
using Common.Globalization;
using Microsoft.Win32;
using SelCommon.Constants;
using SelCommon.Models;
using System;
using System.IO;
using System.Linq;

namespace ProgramArea.ViewModels
{
    /// <summary>
    /// ファイルダイアログ表示を集約するクラス
    /// </summary>
    internal class FileChoosers : DialogWindowBaseViewModel
    {
        /// <summary>
        /// Start folder for the export file dialogs; like the other static folders, it takes
        /// OptionModel.ExportImportFolderPathString when the type is initialized.
        /// </summary>
        public static string InitialProgramFileDir = OptionModel.ExportImportFolderPathString ;
        /// <summary>
        /// Start folder shared by the XML save dialog and the XML open dialog.
        /// </summary>
        public static string InitialUserDefinedItemDir = OptionModel.ExportImportFolderPathString ;
        /// <summary>
        /// Write-only: one assignment points all four start folders, the bitmap one included, at
        /// the same place, so the next dialog of any kind here opens there.
        /// </summary>
        public static string InitialSELProgramSaveDir
        {
            set {
                string valueStr = value;
                InitialSaveBitmapDir = valueStr ;
                InitialSelProgramFileDir = valueStr ;
                InitialUserDefinedItemDir = valueStr ;
                InitialProgramFileDir = valueStr;
            }
        }
        /// <summary>
        /// Start folder shared by both program save dialogs.
        /// </summary>
        public static string InitialSelProgramFileDir = OptionModel.ExportImportFolderPathString ;
        /// <summary>
        /// Bitmap save start folder, kept in step with the others by InitialSELProgramSaveDir.
        /// </summary>
        public static string InitialSaveBitmapDir = OptionModel.ExportImportFolderPathString ;

        /// <summary>
        /// SELプログラムの選択ファイル(保存処理)
        /// ファイル参照用ダイアログを開く
        /// </summary>
        /// <param name="filePathStr">選択したファイルパス</param>
        /// <param name="showSaveFileLogic">Func<iniFile, windowTitle/returns path> 通常はShowSaveSelFileChooser関数を指定</param>
        /// <param name="windowTitle"></param>
        /// <param name="iniFileName">ファイル名指定(任意)</param>
        /// <param name="defaultExtention">拡張子指定(任意)</param>
        /// <returns></returns>
        internal bool SaveFileChooseLogic( 
            ref string filePathStr, 
            Func<string, string, string> showSaveFileLogic, 
            string windowTitle,
            string iniFileName = null, 
            string defaultExtention = null)
        {
            // When no extension is passed, StartupData.SingleFileExtention is the one enforced on
            // the chosen path.
            if( defaultExtention == null ) defaultExtention = StartupData.SingleFileExtention ;

            string pathStr;

            //戻り値がnullでなければ無限ループ。チェック条件に問題なければループを抜けて
            //戻り値がnullの場合は関数を抜ける
            while(( pathStr = showSaveFileLogic(iniFileName, windowTitle)) != null )
            {
                // ファイルが名が空かどうかの確認
                if( pathStr.Count() == 0 || Path.GetFileNameWithoutExtension( pathStr).Count() == 0 )
                {
                    //エラーダイアログ表示
                    this.ShowDialogWindow( MessageType.OK, DefaultFocus.OK, 
                                           "ShowSaveProgramErrorTitle",
                                           "FileNameEmptyMessage",
                                           "OkButton");
                    // Reopens the dialog through the delegate; the loop ends only with a valid
                    // path or a cancel. For example, a path whose last part is only an extension,
                    // such as '.abc', has an empty name without extension and comes here.
                    continue;
                }

                //ファイルパスを分割する
                string directoryStr = Path.GetDirectoryName( pathStr);
                // The path is split before any extension is appended, so the folder check below
                // uses the folder the user chose. A bare name with no folder part gives an empty
                // directory string, and Directory.Exists rejects it.
                string fileNameStr = Path.GetFileName( pathStr);
                // GetExtension returns the text from the last dot, dot included, or an empty
                // string when there is no dot.
                string extentionStr = Path.GetExtension( pathStr);

                //入力した拡張子が指定のものでない場合は、末尾に指定拡張子を付与
                if( extentionStr == null || 
                    extentionStr.Count() == 0 || 
                    !extentionStr.ToLower().Equals( defaultExtention))
                {
                    // Example with a default of '.abc': 'C:\work\prog' becomes 'C:\work\prog.abc',
                    // 'C:\work\prog.ABC' stays as it is because the typed extension is lowercased
                    // first, and 'C:\work\prog.txt' becomes 'C:\work\prog.txt.abc'.
                    pathStr = $"{pathStr}{defaultExtention}";
                }

                // ディレクトリ（ファイル場所）が存在しない場合、
                // エラーを表示してファイルを選択し直す
                if( !Directory.Exists( directoryStr))
                {
                    //エラーダイアログ表示
                    this.ShowDialogWindow( MessageType.OK, DefaultFocus.OK, 
                                           "ShowSaveProgramErrorTitle",
                                           "IOErrMessage",
                                           "OkButton");
                    // If the folder does not exist, the user goes back to the dialog instead of
                    // getting a path inside that folder.
                    continue;
                }

                //OKの場合はtrueで関数を抜ける
                filePathStr = pathStr;
                // filePathStr is written only here, so on cancel the caller's value is left
                // unchanged.
                return true;
            }

            // キャンセル
            return false;
        }

        /// <summary>
        /// SELプログラムの選択ファイル(読込処理)
        /// ファイル参照用ダイアログを開く
        /// </summary>
        /// <param name="filePathStr">選択したファイルパス</param>
        /// <param name="showOpenFileLogic">Func<iniFile, windowTitle/returns path> 通常はShowSaveSelFileChooser関数を指定</param>
        /// <param name="windowTitle"></param>
        /// <param name="iniFileName">ファイル名指定(任意)</param>
        /// <param name="defaultExtention">拡張子指定(任意)</param>
        /// <returns></returns>
        internal bool ReadFileChooseLogic( 
            ref string filePathStr, 
            Func<string, string, string> showOpenFileLogic, 
            string windowTitle,
            string iniFileName = null, 
            string defaultExtention = null)
        {
            // The steps below repeat the save logic one for one; only the delegate passed in
            // differs.
            if( defaultExtention == null ) defaultExtention = StartupData.SingleFileExtention ;

            string pathStr;

            //戻り値がnullでなければ無限ループ。チェック条件に問題なければループを抜けて
            //戻り値がnullの場合は関数を抜ける
            while(( pathStr = showOpenFileLogic(iniFileName, windowTitle)) != null )
            {
                // ファイルが名が空かどうかの確認
                if( pathStr.Count() == 0 || Path.GetFileNameWithoutExtension( pathStr).Count() == 0 )
                {
                    //エラーダイアログ表示
                    this.ShowDialogWindow( MessageType.OK, DefaultFocus.OK, 
                                           "ShowSaveProgramErrorTitle",
                                           "FileNameEmptyMessage",
                                           "OkButton");
                    // An empty name reopens the open dialog, just as it does on save.
                    continue;
                }

                //ファイルパスを分割する
                string directoryStr = Path.GetDirectoryName( pathStr);
                string fileNameStr = Path.GetFileName( pathStr);
                string extentionStr = Path.GetExtension( pathStr);

                //入力した拡張子が指定のものでない場合は、末尾に指定拡張子を付与
                if( extentionStr == null || 
                    extentionStr.Count() == 0 || 
                    !extentionStr.ToLower().Equals( defaultExtention))
                {
                    // A picked file whose extension differs from the default comes back with the
                    // default extension added after its own, as in the save example.
                    pathStr = $"{pathStr}{defaultExtention}";
                }

                // ディレクトリ（ファイル場所）が存在しない場合、
                // エラーを表示してファイルを選択し直す
                if( !Directory.Exists( directoryStr))
                {
                    //エラーダイアログ表示
                    this.ShowDialogWindow( MessageType.OK, DefaultFocus.OK, 
                                           "ShowSaveProgramErrorTitle",
                                           "IOErrMessage",
                                           "OkButton");
                    // A missing folder sends the user back to the open dialog.
                    continue;
                }

                //OKの場合はtrueで関数を抜ける
                filePathStr = pathStr;
                // This method itself checks only that the folder exists, not the file.
                return true;
            }

            // キャンセル
            return false;
        }

        /// <summary>
        /// 選択プログラム保存用ダイアログ（通常用）
        /// </summary>
        /// <param name="iniFileName">保存先初期値</param>
        /// <param name="windowTitle">ダイアログ枠タイトル</param>
        /// <returns></returns>
        internal string ShowSaveAllSelFileChooser( string iniFileName, string windowTitle)
        {
            //ダイアログを作成する
            var dlg = new SaveFileDialog()
            {
                Filter = $"Program Files (*{StartupData.ALLSaveFileExtention})| *{StartupData.ALLSaveFileExtention}",
                InitialDirectory = OptionModel.GetExistExportImportFolderPath( InitialSelProgramFileDir),
                Title = ResourceService.GetString( windowTitle),
            };

            // OKの場合は戻り値、キャンセルの場合はnull
            return dlg.ShowDialog() != true ? null : dlg.FileName;
        }

        /// <summary>
        /// SELプログラムの選択ファイル(SAVE用)
        /// ファイル参照用ダイアログを開く
        /// </summary>
        /// <param name="iniFileName">保存先初期値</param>
        /// <param name="windowTitle">ダイアログ枠タイトル</param>
        /// <returns></returns>
        internal string ShowSaveSelFileChooser( string iniFileName, string windowTitle)
        {
            //ダイアログを作成する
            var dlg = new SaveFileDialog()
            {
                Filter = $"Program Files (*{StartupData.SingleFileExtention})| *{StartupData.SingleFileExtention}",
                InitialDirectory = OptionModel.GetExistExportImportFolderPath( InitialSelProgramFileDir),
                Title = ResourceService.GetString( windowTitle),
            };

            // OKの場合は戻り値、キャンセルの場合はnull
            return dlg.ShowDialog() != true ? null : dlg.FileName;
        }

        /// <summary>
        /// ユーザー定義アイテムファイルの選択ファイル(SAVE用)
        /// ファイル参照用ダイアログを開く
        /// </summary>
        /// <param name="iniFileName">保存先初期値</param>
        /// <param name="windowTitle">ダイアログ枠タイトル</param>
        /// <returns></returns>
        internal string ShowXMLSaveFileChooser( string iniFileName, string windowTitle)
        {
            //ダイアログを作成する
            var dlg = new SaveFileDialog();
            
            // The file name is preset only when one is given; null, empty or whitespace keeps the
            // dialog's own default.
            if(!string.IsNullOrWhiteSpace(iniFileName)) dlg.FileName = iniFileName;

            // The filter text is 'label|pattern', so only .xml files are listed.
            dlg.Filter = $"XML Files |*.xml";
            // The start folder comes from the shared static field, passed through
            // OptionModel.GetExistExportImportFolderPath.
            dlg.InitialDirectory = OptionModel.GetExistExportImportFolderPath( InitialUserDefinedItemDir);
            dlg.Title = ResourceService.GetString( windowTitle);

            // OKの場合は戻り値、キャンセルの場合はnull
            return dlg.ShowDialog() != true ? null : dlg.FileName;
        }

        /// <summary>
        /// ユーザー定義アイテムファイルの選択ファイル(OPEN用)
        /// ファイル参照用ダイアログを開く
        /// </summary>
        /// <param name="iniFileName">保存先初期値</param>
        /// <param name="windowTitle">ダイアログ枠タイトル</param>
        /// <returns></returns>
        internal string ShowXMLReadFileChooser( string iniFileName, string windowTitle)
        {
            //ダイアログを作成する
            var dlg = new OpenFileDialog();
            
            // Same preset rule as the XML save dialog.
            if(!string.IsNullOrWhiteSpace(iniFileName)) dlg.FileName = iniFileName;

            dlg.Filter = $"XML Files |*.xml";
            // Opens in the same shared folder as the XML save dialog.
            dlg.InitialDirectory = OptionModel.GetExistExportImportFolderPath( InitialUserDefinedItemDir);
            dlg.Title = ResourceService.GetString( windowTitle);
            //同時に複数ファイルを選択できるか
            dlg.Multiselect = false;

            // OKの場合は戻り値、キャンセルの場合はnull
            return dlg.ShowDialog() != true ? null : dlg.FileName;
        }

        /// <summary>
        /// SELプログラムのコンパイル出力ファイルの選択ファイル(SAVE用)
        /// ファイル参照用ダイアログを開く
        /// </summary>
        /// <param name="iniFileName">保存先初期値</param>
        /// <param name="windowTitle">ダイアログ枠タイトル</param>
        /// <returns></returns>
        internal string ShowZipFileSaveChooser( string iniFileName, string windowTitle)
        {
            //ダイアログを作成する
            var dlg = new SaveFileDialog();

            // Same preset rule as the XML dialogs.
            if(!string.IsNullOrWhiteSpace(iniFileName)) dlg.FileName = iniFileName;

            // Lists only files with StaticConstants.ProgramExportFileExtention.
            dlg.Filter = $"SAPA Files |*{StaticConstants.ProgramExportFileExtention}";
            dlg.InitialDirectory = OptionModel.GetExistExportImportFolderPath( InitialProgramFileDir);
            dlg.Title = ResourceService.GetString( windowTitle);

            // OKの場合は戻り値、キャンセルの場合はnull
            return dlg.ShowDialog() != true ? null : dlg.FileName;
        }

        /// <summary>
        /// SELプログラムのコンパイル出力ファイルの選択ファイル(OPEN用)
        /// ファイル参照用ダイアログを開く
        /// </summary>
        /// <param name="iniFileName">保存先初期値</param>
        /// <param name="windowTitle">ダイアログ枠タイトル</param>
        /// <returns></returns>
        internal string ShowZipFileReadChooser( string iniFileName, string windowTitle)
        {
            //ダイアログを作成する
            var dlg = new OpenFileDialog();

            if(!string.IsNullOrWhiteSpace(iniFileName)) dlg.FileName = iniFileName;

            dlg.Filter = $"SAPA Files |*{StaticConstants.ProgramExportFileExtention}";
            dlg.InitialDirectory = OptionModel.GetExistExportImportFolderPath( InitialProgramFileDir);
            dlg.Title = ResourceService.GetString( windowTitle);
            // Only one file can be picked, so FileName holds a single path.
            dlg.Multiselect = false;

            // OKの場合は戻り値、キャンセルの場合はnull
            return dlg.ShowDialog() != true ? null : dlg.FileName;
        }
    }
}
