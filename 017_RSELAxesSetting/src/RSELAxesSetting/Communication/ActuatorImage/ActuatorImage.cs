/*
 * Builds, from the img\Actuator folder under the process working directory, a shared static list
 * of driver types and their images, and resolves image paths from it. Read walks every file under
 * that folder. A file whose name without extension matches a subfolder name causes ImageFileRead
 * to parse the CSV beside that subfolder, one image per row. Results accumulate in DriverTypeList,
 * which GetImageFilePath searches by type name and row index, so Read must run before any lookup.
 * GetSpecialImageFilePath builds paths in the CRS and WU subfolders from enum values instead of
 * the list. Failures are logged and reported as null, empty or message return values rather than
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using log4net;
using RselAxesSetting.Common;
using NamedPipeClient;

namespace RselAxesSetting.Communication.ActuatorImage
{
    /// <summary>
    /// アクチュエータ画像情報ファイル。
    /// </summary>
    /// <remarks>INI形式</remarks>
    public class ImageData
    {
        // ロガー
        private static ILog _log = Common.Logger.GetLogger();

        /// <summary>
        /// Folder names: Actuator is joined onto img, and CRS and WU are joined onto the Actuator
        /// folder.
        /// </summary>
        private static readonly string Actuator = "Actuator";       // Actuator
        private static readonly string CRS = "CRS";                 // Robot
        private static readonly string WU = "WU";                   // WristUnit
        /// <summary>
        /// Indexed by the UnitPairType value minus one, so value 1 selects "WU-S" and the file
        /// WU-S.jpg; value 0 or any value above the array length throws, and the caller returns an
        /// empty path.
        /// </summary>
        private static readonly String[] WuNames = new [] {"WU-S"}; // WristUnitのファイル名，WUｒToolでの呼称と合わせるため省略名称で指定したものも存在している．

        // ファイル情報リスト
        public static List<DriverTypeInfo> DriverTypeList = new List<DriverTypeInfo>();

        /// <summary>
        /// Actuator画像フォルダパスの取得。
        /// </summary>
        /// <returns>
        /// Actuator画像フォルダパス
        /// </returns>
        private static string ActuatorImageFolderPath
        {
            get
            {
                // Recomputed on every access rather than cached, so it turns null as soon as the
                // folder is removed.
                return GetImageFolderPath(Actuator);
            }
        }

        /// <summary>
        /// Robot画像フォルダパスの取得。
        /// </summary>
        /// <returns>
        /// Robot画像フォルダパス
        /// </returns>
        private static string ActuatorRobotImageFolderPath
        {
            get
            {
                // A null base formats as an empty string, giving "\CRS" rooted at the drive
                // instead of a path under img.
                return GetSpecialImageFolderPath(ActuatorImageFolderPath, CRS);
            }
        }

        /// <summary>
        /// WristUnit画像フォルダパスの取得。
        /// </summary>
        /// <returns>
        /// WristUnit画像フォルダパス
        /// </returns>
        private static string ActuatorWristUnitImageFolderPath
        {
            get
            {
                return GetSpecialImageFolderPath(ActuatorImageFolderPath, WU);
            }
        }

        /// <summary>
        /// 画像フォルダパスの取得。
        /// </summary>
        /// <param name="getFolderType">フォルダのタイプ</param>
        /// <returns>
        /// 画像フォルダパス
        /// </returns>
        private static string GetImageFolderPath(string getFolderType)
        {
            // Relative to the working directory, not the executable's location; with working
            // directory C:\App and type "Actuator" the path is C:\App\img\Actuator.
            try
            {
                // アプリケーションのカレントディレクトリを指定
                string FolderPath = string.Format("{0}\\img\\{1}", System.IO.Directory.GetCurrentDirectory(), getFolderType);

                // データファイルのフォルダパスが存在していない場合はnullを返す
                if (!Directory.Exists(FolderPath))
                {
                    // Null tells callers the folder is missing; Read then loads nothing and still
                    // reports success.
                    return null;
                }

                return FolderPath;
            }
            catch (Exception er)
            {
                _log.Error("Failed to get current directory." + er.Message.ToString());
                return null;
            }
        }
     
        /// <summary>
        /// 特殊なアクチュエータフォルダパスを取得
        /// </summary>
        /// <param name="actuatorImgFolderPath"></param>
        /// <param name="type">
        /// 取得したいフォルダーのタイプ
        /// </param>
        /// <returns>
        /// タイプに応じた画像フォルダパス
        /// </returns>
        private static string GetSpecialImageFolderPath(string actuatorImgFolderPath, string type)
        {
            try
            {
                // 画像フォルダーのパスを指定
                string FolderPath = string.Format("{0}\\{1}", actuatorImgFolderPath, type);

                // 画像フォルダーのフォルダパスが存在していない場合はnullを返す
                if (!Directory.Exists(FolderPath))
                {
                    return null;
                }

                return FolderPath;
            }
            catch (Exception er)
            {
                _log.Error("Failed to get special image directory." + er.Message.ToString());
                return null;
            }
        }

        /// <summary>
        /// アクチュエータ画像情報ファイル
        /// </summary>
        /// <returns></returns>
        public static string Read()
        {
            // Returns null on success, including when the Actuator folder is absent, and the
            // exception message on failure, so a non-null result is error text.
            try
            {
                // データファイルのフォルダパスを指定
                string ActuatorFolderPath = ActuatorImageFolderPath;

                string[] folderPaths = null;
                string[] files;
             
                if (ActuatorFolderPath != null)
                {
                    // アクチュエータ画像フォルダーのフォルダパスを取得
                    folderPaths = Directory.GetDirectories(ActuatorFolderPath, "*", SearchOption.AllDirectories);

                    // アクチュエータ画像フォルダー内のファイルパスを取得
                    files = Directory.GetFiles(ActuatorFolderPath, "*", SearchOption.AllDirectories);

                    //特殊画像フォルダーパスと，アクチュエータ画像フォルダパスを読み込み、
                    //名称別に読み込む
                    if (folderPaths != null && files != null)
                    {
                        // Every file at any depth is tested, images included; each one whose stem
                        // equals a folder name triggers its own load, so two such files with the
                        // same stem add two entries for one type.
                        foreach (string file in files)
                        {
                            string folderPath = null;
                            // 拡張子抜きのファイルパス
                            string suject = Path.GetFileNameWithoutExtension(file);
                           
                            // For example Actuator\PC.csv beside folder Actuator\PC matches on
                            // "PC" and registers driver type "PC".
                            if (FilePathCheck(suject, folderPaths, out folderPath))
                            {
                                ImageFileRead(suject,folderPath);                      
                            }                          
                        }

                    }
                }
                
                // Entries are appended to DriverTypeList without clearing it, so each call adds to
                // what earlier calls loaded.
                return null;
            }
            catch (Exception er)
            {
                _log.Error(er.Message);
                return er.Message.ToString();
            }
        }

        /// <summary>
        /// ファイル名と一致するフォルダパスを検索する。
        /// </summary>
        /// <param name="typeName">ファイル</param>
        /// <param name="folderPaths">ファイルパスのフォルダ</param>
        /// <param name="folderPath">返すファイルパス</param>
        /// <returns>true：ファイルパスが存在した　false：ファイルパスが存在しなかった</returns>
        private static bool FilePathCheck(string typeName, string[] folderPaths, out string folderPath)
        {
            try
            {
                foreach (string folderPathInner in folderPaths)
                {
                    // Compares only the last path segment, case-sensitively, and takes the first
                    // match in GetDirectories order when folders of that name exist at several
                    // depths.
                    if (typeName == Path.GetFileName(folderPathInner))
                    {
                        folderPath = folderPathInner;
                        return true;
                    }
                }
                // An out parameter must be assigned on every return path, so the no-match and
                // error paths set null.
                folderPath = null;
                return false;
            }
            catch (Exception er)
            {
                _log.Error(er.Message);
                folderPath = null;
                return false;
            }
        }
     
        /// <summary>
        /// ファイルを読み込む
        /// </summary>
        /// <param name="typeName"></param>
        /// <param name="folderPath"></param>
        public static void ImageFileRead(string typeName, string folderPath)
        {
            // Every failure is only logged; the specific catches precede IOException and Exception
            // because C# rejects a catch clause placed after one for its base type.
            try
            {
                DriverTypeInfo DriverInfoInner = new DriverTypeInfo();
                DriverInfoInner.DriverTypeName = typeName;
             
                // The CSV sits beside the folder, not inside it: folder ...\Actuator\PC is read
                // from ...\Actuator\PC.csv.
                using (var sr = new StreamReader(folderPath + ".csv"))
                {
                    while (!sr.EndOfStream)
                    {
                        //一列読み込む
                        string[] values = sr.ReadLine().Split(',');

                        // 画像ファイル名と画像の情報を取得。
                        if (values.Count() >= 2)
                        {
                            // Reached only for rows with at least two comma-separated fields;
                            // blank lines give one field and are skipped, and fields after the
                            // second are ignored, so a remark containing a comma is cut at that
                            // comma.
                            ImageInfo info = new ImageInfo();

                            //ファイル名を作ってる
                            info.ImageFilePath = folderPath + "\\" + values[0];
                            // Row "a.jpg,front" gives ImageFilePath ...\PC\a.jpg and remark
                            // "front"; whether the image exists is not checked here.
                            info.ImageRemarks = values[1];

                            // Row order is kept, and GetImageFilePath's index refers to that
                            // order.
                            DriverInfoInner.ImageList.Add(info);
                        }
                    }
                }
                // Added only after the whole file is read, so a CSV that fails midway contributes
                // no entry, while an empty CSV still adds a type with an empty image list.
                DriverTypeList.Add(DriverInfoInner);
            }
            catch (PathTooLongException excelPathTooLongException)
            {
                _log.Error(excelPathTooLongException.Message.ToString());
            }
            catch (NotSupportedException excelPathNotSupportedException)
            {
                _log.Error(excelPathNotSupportedException.Message.ToString());
            }
            catch (System.Security.SecurityException excelPathSecurityException)
            {
                _log.Error(excelPathSecurityException.Message.ToString());
            }
            catch (DirectoryNotFoundException excelPathDirectoryNotFoundException)
            {
                _log.Error(excelPathDirectoryNotFoundException.Message.ToString());
            }
            catch (FileNotFoundException LangFileNotFoundException)
            {
                _log.Error(LangFileNotFoundException.Message.ToString());
            }
            catch (ArgumentException excelArgumentException)
            {
                _log.Error(excelArgumentException.Message.ToString());
            }
            catch (IOException excelPathIOException)
            {
                _log.Error(excelPathIOException.Message.ToString());
            }
            catch (InvalidOperationException LangInvalidOperationException)
            {
                _log.Error(LangInvalidOperationException.Message.ToString());
            }
            catch (Exception er)
            {
                _log.Error(er.Message.ToString());
            }
        }

        /// <summary>
        /// 画像のパスを取得
        /// </summary>
        /// <param name="type">ドライバータイプ</param>
        /// <param name="index">index</param>
        /// <returns>
        /// 画像のパス
        /// </returns>
        public static string GetImageFilePath(string type, int index)
        {
            try
            {
                string DriverTypeFilePath = string.Empty;

                // A negative index returns an empty string without searching.
                if (index >= 0)
                {
                    // ドライバータイプから該当する画像ファイルパスを取得
                    foreach (var driver in DriverTypeList)
                    {
                        // The loop does not stop at a match, so with duplicate type names the last
                        // entry wins.
                        if (driver.DriverTypeName == type)
                        {
                            // An index past the list end throws ArgumentOutOfRangeException,
                            // caught below as an empty string; a type with three rows accepts 0 to
                            // 2.
                            DriverTypeFilePath =  driver.ImageList[index].ImageFilePath;
                        }
                    }
                }
                // Also empty when no entry has the requested type name.
                return DriverTypeFilePath;
            }
            catch (Exception er)
            {
                _log.Error(er.Message.ToString());
                return string.Empty;
            }
        }

        /// <summary>
        /// 特殊な画像のパスを取得
        /// </summary>
        /// <param name="type">画像のタイプ</param>
        /// <returns>
        /// 特殊な画像のパス
        /// </returns>
        public static string GetSpecialImageFilePath(object type)
        {
            string imagePath = string.Empty;

            try
            {
                // タイプに応じた画像パスを構築
                if (type is CombiRobotType)
                {
                    // The boxed enum is cast to int, so CombiRobotType value 3 yields CRS3 and the
                    // path ...\img\Actuator\CRS\CRS3.jpg.
                    var robotName = string.Format("CRS{0}", (int)type);

                    imagePath = string.Format("{0}\\{1}.jpg", ActuatorRobotImageFolderPath, robotName);
                }
                else if (type is UnitPairType)
                {
                    // Value 1 maps to WuNames[0], i.e. "WU-S".
                    var unitName = WuNames[(int)type - 1];
                    imagePath = string.Format("{0}\\{1}.jpg", ActuatorWristUnitImageFolderPath, unitName);
                }

                // Also covers arguments that are neither enum, where imagePath is still empty, and
                // a missing CRS or WU folder, whose null folder path becomes a path rooted at the
                // drive.
                if (!File.Exists(imagePath))
                {
                    return string.Empty;
                }
            }
            catch (Exception er)
            {
                // An exception thrown while building the path leaves imagePath empty, so callers
                // receive the empty string.
                _log.Error($"{er.Message}");
            }
            return imagePath;
        }
    }

    /// <summary>
    /// ドライバータイプに対する画像情報。
    /// </summary>
    public class DriverTypeInfo
    {
        // アクチュエータのドライバータイプ名
        public string DriverTypeName { get; set; } = "";
        // イメージリストファイル情報リスト
        public List<ImageInfo> ImageList { get; set; } = new List<ImageInfo>();
    }

    /// <summary>
    /// 画像情報。
    /// </summary>
    public class ImageInfo
    {
        // 画像ファイルパス
        public string ImageFilePath { get; set; } = "";
        // 画像の情報
        public string ImageRemarks { get; set; } = "";
    }
}
