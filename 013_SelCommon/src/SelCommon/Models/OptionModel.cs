/*
 * Keeps the user's option settings in static properties and persists them as XML through the
 * OptionFileFormat data class. loadXMLfile deserializes the file into an OptionFileFormat, and
 * SetOptions copies each field into the static properties, falling back to built-in defaults when
 * the file is absent. WriteXMLFile does the reverse: it snapshots the current properties into a
 * new OptionFileFormat and serializes it, mapping I/O failures to an XMLOperationResult. The
 * GetExist helpers choose a usable folder, in order, from a caller's folder, the saved setting and
 * a sample directory.
 */
using Common;
using Common.FileIO;
using log4net;
using SelCommon;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using SelCommon.Constants;
using static SelCommon.Models.OptionModel;

namespace SelCommon.Models
{
    public static class OptionModel
    {
        /// Default value
        private static readonly string defaultExportImportFolderPathString = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        /// <summary>
        /// The default project folder is a subfolder of the current user's Documents folder. Both
        /// defaults are computed once, when the class is first used, and are reused by the reset
        /// methods and SetOptions.
        /// </summary>
        private static readonly string defaultProjectFolderPathString = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), StaticConstants.FENROREX_SELPRG_PrjPath);
        /// <summary>
        /// Project Folder Path
        /// </summary>
        public static string ProjectFolderPathString { get; set; } = defaultProjectFolderPathString;
        /// <summary>
        /// Export/import Folder Path
        /// </summary>
        public static string ExportImportFolderPathString { get; set; } = defaultExportImportFolderPathString;
        private static readonly ILog _log = Logger.GetLogger();
        /// <summary>
        /// No separator is inserted between AppDataPath and SelPrgDir, so AppDataPath must supply
        /// its own trailing one. Only a backslash separates the directory from the file name.
        /// </summary>
        private static readonly string AppSettingFilePath = string.Format("{0}{1}\\{2}", RunTimeConstants.GetInstance.AppDataPath, StaticConstants.SelPrgDir, StaticConstants.ApplicationOptionSettingFileName);

        /// <summary>
        /// テストランの右ペインの表示項目
        /// </summary>
        public enum RunStateOptionStatus
        {
            Undefined,
            ShowAll,
            AllowPartial
        }
        /// <summary>
        /// ShowAll is both the start value and the default SetOptions applies when no file exists.
        /// Undefined is never assigned here and can only arrive from a deserialized file.
        /// </summary>
        public static RunStateOptionStatus TestRunTabOption { get; set; } = RunStateOptionStatus.ShowAll;

        /// <summary>
        /// 設計シートのプロパティ説明を表示するか
        /// </summary>
        public static bool ShowUserDefinitionExplanation { get; set; } = true;

        /// <summary>
        /// スタート画面を表示するか
        /// </summary>
        public static bool ShowStartScreen { get; set; } = true;

        /// <summary>
        /// プロパティダイアログ自動表示
        /// </summary>
        public static bool AutoShowPropertyDialog { get; set; } = true;

        /// <summary>
        /// プロジェクトフォルダをデフォルトに設定
        /// </summary>
        public static void ResetProjectFolderToDefault()
        {
            ProjectFolderPathString = defaultProjectFolderPathString;
        }

        /// <summary>
        /// 外部取込・書出しフォルダをデフォルトに設定
        /// </summary>
        public static void ResetImportExportFolderToDefault()
        {
            ExportImportFolderPathString = defaultExportImportFolderPathString;
        }

        /// <summary>
        /// 設計シート表示説明を表示する設定にする
        /// </summary>
        public static void ResetExplanation()
        {
            ShowUserDefinitionExplanation = true;
        }

        /// <summary>
        /// Read setting file and apply setting
        /// </summary>
        public static void loadXMLfile()
        {
            // The parameterless overloads always use the fixed per-user settings path, while the
            // path overloads let a caller read or write any other file.
            loadXMLfile(AppSettingFilePath);
        }

        /// <summary>
        /// Read setting file and apply setting
        /// </summary>
        /// <param name="filePath">file path</param>
        public static void loadXMLfile(string filePath)
        {
            OptionFileFormat off = null;
            // A missing file is not an error. The else branch applies defaults equal to the
            // property initializers, so a first run behaves like a fresh install.
            if (File.Exists(filePath))
            {
                //Deserialize setting file
                XmlSerializer serializer = OptionFileFormat.GetSerializer();
                try
                {
                    // The reader decodes UTF-8, the same encoding WriteXMLFile uses, where it
                    // writes without a byte order mark.
                    using (StreamReader sr = new StreamReader(filePath, new UTF8Encoding(false)))
                    {
                        off = (OptionFileFormat)serializer.Deserialize(sr);
                    }
                }
                catch (Exception ex)
                {
                    string msg = "XML file read error";
                    _log.Error(msg);
                    // Any read or parse failure is logged and rethrown, so SetOptions is skipped,
                    // the current option values stay unchanged, and the caller must handle the
                    // exception.
                    throw;
                }

                //Apply setting information
                SetOptions(off);
            }
            else
            {
                SetOptions(null);
            }
        }

        /// <summary>
        /// Apply setting Information
        /// </summary>
        /// <param name="off">OptionFileFormat object</param>
        private static void SetOptions(OptionFileFormat off)
        {
            // A null object means the file was absent. Building a default object here lets the
            // copy below run through a single path.
            if (off == null)
            {
                 // Initialize default value
                off = new OptionFileFormat(defaultProjectFolderPathString, defaultExportImportFolderPathString, OptionModel.RunStateOptionStatus.ShowAll, true, true, true);
            }

            //Apply value
            ProjectFolderPathString = off.ProjectPath;
            ExportImportFolderPathString = off.ImportExportPath;
            TestRunTabOption = off.TestRunTabSetting;
            ShowUserDefinitionExplanation = off.ShowUserDefinitionExplanation;
            ShowStartScreen = off.ShowStartScreen;
            AutoShowPropertyDialog = off.AutoShowPropertyDialog;

        }

        /// <summary>
        /// Export setting information with XML format
        /// </summary>
        /// <returns>XML output result</returns>
        public static XMLOperationResult WriteXMLFile()
        {
            return WriteXMLFile(AppSettingFilePath);
        }

        /// <summary>
        /// Export setting information with XML format
        /// </summary>
        /// <param name="filePath">File path</param>
        /// <returns>XML output result</returns>
        public static XMLOperationResult WriteXMLFile(string filePath)
        {
            // The written file reflects the static properties at this moment, including changes
            // made since the last load.
            OptionFileFormat off = new OptionFileFormat(ProjectFolderPathString, ExportImportFolderPathString, TestRunTabOption, ShowUserDefinitionExplanation, ShowStartScreen, AutoShowPropertyDialog);

            XmlSerializer serializer = OptionFileFormat.GetSerializer();
            try
            {
                // Passing false for append overwrites an existing settings file completely.
                // UTF8Encoding(false) omits the byte order mark.
                using (StreamWriter streamWriter = new StreamWriter(filePath, false, new System.Text.UTF8Encoding(false)))
                {
                    serializer.Serialize(streamWriter, off);
                }
                // Success is returned only after the using block has disposed, and so flushed, the
                // writer.
                return XMLOperationResult.Success;
            }
            catch (UnauthorizedAccessException ex)
            {
                // Failures are turned into result codes instead of being rethrown, unlike in
                // loadXMLfile. The catches run from specific to general, so
                // DirectoryNotFoundException and PathTooLongException reach their own cases before
                // the IOException one, and a SecurityException shares the access-denied result.
                // Exception types not listed, such as a serializer failure, still propagate to the
                // caller.
                _log.Error(ex.Message + filePath);
                return XMLOperationResult.UnauthorizedAccessError;
            }
            catch (System.ArgumentNullException ex)
            {
                _log.Error(ex.Message + filePath);
                return XMLOperationResult.PathNameError;
            }
            catch (System.ArgumentException ex)
            {
                _log.Error(ex.Message + filePath);
                return XMLOperationResult.PathNameError;
            }
            catch (System.IO.DirectoryNotFoundException ex)
            {
                _log.Error(ex.Message + filePath);
                return XMLOperationResult.DirectoryNotFoundError;
            }
            catch (System.IO.PathTooLongException ex)
            {
                _log.Error(ex.Message + filePath);
                return XMLOperationResult.PathTooLongError;
            }
            catch (IOException ex)
            {
                _log.Error(ex.Message + filePath);
                return XMLOperationResult.UnknownIOError;
            }
            catch (System.Security.SecurityException ex)
            {
                _log.Error(ex.Message + filePath);
                return XMLOperationResult.UnauthorizedAccessError;
            }
        }

        /// <summary>
        /// Return an appropriate project folder from default project folder and passed folder.
        /// </summary>
        /// <param name="initialDir"> Alternative folder path before falling back to common setting </param>
        /// <returns>Selected setting</returns>
        public static string GetExistProjectFolderPath(string initialDir)
        {
            // Falls back in three steps: the caller's folder if it exists, then the saved project
            // folder if it exists, otherwise the sample project directory, which is returned
            // without any existence check. For example, a deleted initialDir with a valid saved
            // folder returns the saved folder, and a null initialDir simply fails the first check.
            if (System.IO.Directory.Exists(initialDir))
            {
                return initialDir;
            }

            if (System.IO.Directory.Exists(ProjectFolderPathString))
            {
                return ProjectFolderPathString;
            }

            return StaticConstants.SampleProjectDir;
        }

        /// <summary>
        /// Return an appropriate e/i folder from default e/i folder and passed folder.
        /// </summary>
        /// <param name="initialDir"> Alternative folder path before falling back to common setting </param>
        /// <returns>Selected setting</returns>
        public static string GetExistExportImportFolderPath(string initialDir)
        {
            // Uses the same three-step fallback as GetExistProjectFolderPath, with the saved
            // export/import folder in the middle step. The last step here also returns the sample
            // project directory.
            if (System.IO.Directory.Exists(initialDir))
            {
                return initialDir;
            }

            if (System.IO.Directory.Exists(ExportImportFolderPathString))
            {
                return ExportImportFolderPathString;
            }

            return StaticConstants.SampleProjectDir;
        }
    }

    /// <summary>
    /// XML write format of setting information
    /// </summary>
    public class OptionFileFormat
    {
        public string ProjectPath;
        public string ImportExportPath;
        public OptionModel.RunStateOptionStatus TestRunTabSetting;
        public bool ShowUserDefinitionExplanation;
        public bool ShowStartScreen;
        public bool AutoShowPropertyDialog;
        /// <summary>
        /// The argument order is project path, import/export path, test-run tab option, then the
        /// explanation, start-screen and property-dialog flags, and the callers above pass them in
        /// this order.
        /// </summary>
        public OptionFileFormat(string ProjectPath, string ImportExportPath, RunStateOptionStatus state, bool ShowUserDefinitionExplanation, bool showStartScreen, bool autoShowPropertyDialog)
        {
            this.ProjectPath = ProjectPath;
            this.ImportExportPath = ImportExportPath;
            this.TestRunTabSetting = state;
            this.ShowUserDefinitionExplanation = ShowUserDefinitionExplanation;
            this.ShowStartScreen = showStartScreen;
            this.AutoShowPropertyDialog = autoShowPropertyDialog;
        }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor. It leaves every field at its
        /// default, so an element missing from the file reads back as null, false or Undefined, and
        /// SetOptions applies that value as is.
        /// </summary>
        public OptionFileFormat()
        {
        }
        public static XmlSerializer GetSerializer()
        {
            // Reading and writing both build their serializer here, so the XML shape lives in one
            // place: each public field of OptionFileFormat becomes an element.
            return new XmlSerializer(typeof(OptionFileFormat), new[] { typeof(OptionModel.RunStateOptionStatus) });
        }
    }

}
