/*
 * Holds process-wide startup parameters in static members: language, pipe name, timeouts, sample
 * directory, controller identity, connection state and symbol counters. The controller number is
 * kept as a hex string and lazily converted to a cached byte. The Is helpers classify that byte
 * against ControllerEnum, and the file-extension properties build on those helpers. Changes to the
 * controller number and the connection flag are announced through a static PropertyChanged event.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SelCommon.Models
{
    /// <summary>
    /// 起動時に指定するパラメータとして使用するクラス
    /// </summary>
    public static class StartupData
    {
        /// <summary>
        /// 言語
        /// </summary>
        private static string _languageType = "en";
        public static string LanguageType
        {
            get { return _languageType; }
            set { _languageType = value; }
        }

        /// <summary>
        /// Named Pipe
        /// </summary>
        private static string _pipeName = "SELProgram";
        public static string PipeName
        {
            get { return _pipeName; }
            set { _pipeName = value; }
        }


        /// <summary>
        /// 通信タスクのタイムアウト時間(秒)
        /// </summary>
        public static int TaskStatusCheckTimeOut;

        /// <summary>
        /// FatalLog出力のしきい値(秒)
        /// </summary>
        public static int FatalTimeOut { get; set; } = 30;

        /// <summary>
        /// 長期FatalのFatalLog出力のしきい値(秒)
        /// </summary>
        public static int FatalTimeOutLong { get; set; } = 150;

        /// <summary>
        /// コントローラの監視周期(ms)
        /// </summary>
        public static int MonitorCycle { get; set; } = 500;

        /// <summary>
        /// コントローラのサンプルプロジェクトディレクトリのパス
        /// </summary>
        public static string SampleProjectDir { get; set; }

        /// <summary>
        /// 指定された文字列がSampleProjectDir以下のディレクトリであるかどうかのチェック
        /// </summary>
        /// <returns>SampleProjectDir以下ならtrue, SampleProjectDir自身または指定ディレクトリがnullならそれ以外false</returns>
        public static bool ExistUnderSampleProjectDir(string dir)
        {
            // A null or empty SampleProjectDir, or a null dir, returns false before any string
            // work.
            if (String.IsNullOrEmpty(SampleProjectDir) || dir == null)
            {
                return false;
            }

            // Appending a backslash to both sides forces a whole-folder match. With
            // SampleProjectDir "C:\S", the dir "C:\S\P" matches, but "C:\Sx" does not, since
            // "C:\Sx\" does not start with "C:\S\". The comparison is case-sensitive.
            return (dir + "\\").StartsWith(SampleProjectDir.TrimEnd('\\') + "\\");
        }

        /// <summary>
        /// マスターコントローラ番号(設定用)
        /// </summary>
        private static string _masterControllerNum = null;
        public static string MasterControllerNum
        {
            get { return _masterControllerNum; }
            set
            {
                // A different string clears the cached byte, so the next MasterControllerNumInByte
                // read reparses it. The notification names MasterControllerNumInByte, not this
                // property.
                if (_masterControllerNum != value)
                {
                    _masterControllerNum = value;
                    _masterControllerNumInByte = null;
                    RaisePropertyChanged("MasterControllerNumInByte");
                }
            }
        }

        /// <summary>
        /// マスターコントローラ番号(HEX)
        /// </summary>
        public static string[] SupportControllerHexStrings = { "17", "16" };
        /// <summary>
        /// Members without an initializer take the previous value plus one, so MSEL_HI is 0x12 and
        /// XSEL_LO is 0x13. This gives the ranges 0x11 to 0x12 for MSEL and 0x13 to 0x15 for XSEL.
        /// The hex strings "17" and "16" above parse to RSEL and IA_MOTION.
        /// </summary>
        public enum ControllerEnum
        {
            IA_MOTION = 0x16,
            MSEL_LO = 0x11,
            MSEL_HI,
            XSEL_LO,
            XSEL_HI = 0x15,
            RSEL = 0x17
        };

        /// <summary>
        /// 安全回路適用の有無(true:適用あり false:適用無し)
        /// </summary>
        private static bool _safety_circuit = false;
        public static bool IsSafetyCircuit
        {
            get { return _safety_circuit; }
            set { _safety_circuit = value; }
        }

        /// <summary>
        /// マスターコントローラ番号
        /// </summary>
        private static byte? _masterControllerNumInByte = null;

        /// <summary>
        /// IsIAMOTION()がtrueならIAプロジェクトファイル
        /// </summary>
        public static bool IsIAMOTION()
        {
            // With no controller number set, MasterControllerNumInByte is 0, so this check and the
            // three below all return false.
            return MasterControllerNumInByte == (int)ControllerEnum.IA_MOTION;
        }

        public static bool IsMSEL()
        {
            return MasterControllerNumInByte >= (int)ControllerEnum.MSEL_LO && MasterControllerNumInByte <= (int)ControllerEnum.MSEL_HI;
        }

        public static bool IsXSEL()
        {
            return MasterControllerNumInByte >= (int)ControllerEnum.XSEL_LO && MasterControllerNumInByte <= (int)ControllerEnum.XSEL_HI;
        }

        public static bool IsRSEL()
        {
            return MasterControllerNumInByte == (int)ControllerEnum.RSEL;
        }

        /// <summary>
        /// エラーコードのページを取得
        /// </summary>
        public static int GetUserErrorCodePage()
        {
            // Unlike EncoderUtils, this compares LanguageType exactly. Only lowercase "ja" and
            // "zh" select 932 and 936, and any other value, including "JA", gives 1252.
            if (LanguageType == "ja")
            {
                return 932;
            }
            else if (LanguageType == "zh")
            {
                return 936;
            }
            else
            {
                return 1252;
            }
        }





        /// <summary>
        /// 全保存ファイル名の拡張子取得
        /// </summary>
        public static string ALLSaveFileExtention
        {
            get
            {
                // Only IA_MOTION and RSEL controllers have an extension. MSEL, XSEL or no
                // controller give an empty string, and SingleFileExtention below follows the same
                // rule.
                if (IsIAMOTION())
                {
                    return Constants.StaticConstants.IAAllSaveFileExtention;
                }
                else if (IsRSEL())
                {
                    return Constants.StaticConstants.RSELAllSaveFileExtention;
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// 単機能保存ファイル名の拡張子取得
        /// </summary>
        public static string SingleFileExtention
        {
            get
            {
                if (IsIAMOTION())
                {
                    return Constants.StaticConstants.IASingleFileExtention;
                }
                else if (IsRSEL())
                {
                    return Constants.StaticConstants.RSELSingleFileExtention;
                }
                else
                {
                    return "";
                }
            }
        }


        /// <summary>
        /// マスターコントローラ番号(バイト変換)
        /// </summary>
        public static byte MasterControllerNumInByte
        {
            get
            {
                // A cached byte takes precedence over the string. The setter below can store a
                // byte directly without touching MasterControllerNum.
                if (_masterControllerNumInByte != null)
                {
                    return (byte)_masterControllerNumInByte;
                }
                else
                {
                    // With no string set, the getter returns 0 and caches nothing.
                    if (_masterControllerNum == null)
                    {
                        return 0;
                    }
                    else
                    {
                        // Parses the string as hex and caches the result. For example, "17"
                        // becomes "0x17", which Convert.ToByte with base 16 accepts and turns into
                        // 23. A non-hex string throws FormatException, and a value above FF throws
                        // OverflowException, at the first read.
                        return (byte)(_masterControllerNumInByte = Convert.ToByte("0x" + MasterControllerNum, 16));
                    }
                }
            }
            set
            {
                // Comparing byte? with byte is true when the cache is empty or holds another
                // value, so the event fires on the first assignment too.
                if (_masterControllerNumInByte != value)
                {
                    _masterControllerNumInByte = value;
                    RaisePropertyChanged("MasterControllerNumInByte");
                }
            }
        }

        /// <summary>
        /// PC-SEL接続フラグ
        /// </summary>
        private static bool isConnectController = false;
        public static bool IsConnectController
        {
            get { return isConnectController; }
            set
            {
                // Notification fires only on an actual change. CallerMemberName supplies
                // "IsConnectController" as the property name.
                if (isConnectController != value)
                {
                    isConnectController = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// シンボルリスト
        /// </summary>
        public static string[] Symbols { get; set; }

        /// <summary>
        /// シンボルの残り数（デフォルト値）
        /// </summary>
        private static int? defaultSymbolRest;
        public static int? DefaultSymbolRest
        {
            get { return defaultSymbolRest; }
            set
            {
                // Assigning a new default also resets the current remaining count to that same
                // value. A null clears both.
                int? intValue = value;
                CurrentSymbolRest = intValue;
                defaultSymbolRest = intValue;
            }
        }

        /// <summary>
        /// シンボルの残り数（現在）
        /// </summary>
        public static int? CurrentSymbolRest { get; set; }


        #region PropertyChanged

        public static event PropertyChangedEventHandler PropertyChanged;

        private static void RaisePropertyChanged([CallerMemberName] string propertyName = default(string))
        {
            // The sender is null because the event is static, so handlers must tell changes apart
            // by property name. The null-conditional call skips raising when nothing is
            // subscribed.
            PropertyChanged?.Invoke(null, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
