/*
 * Builds the text commands this client sends over the inherited pipeControl channel, and turns
 * each text reply into typed results plus an ErrorData. Every public operation follows one
 * pattern. It checks the argument ranges first and returns ParameterError without sending anything
 * if they fail. Otherwise it assembles a space-separated command in a StringBuilder and calls
 * SendAndReceiveData. A reply of exactly OK, or of the expected data shape, counts as success. Any
 * other reply goes to GetErrorResponseData, and a failed exchange goes to SetErrorData. Reads that
 * can span several replies loop in pages of 16 entries, and single-parameter reads and writes
 * share GetParameterData and SetParameterData. The only per-instance state is the logger.
 */
using System;
using System.Text;
using FENROREX.TransferValueToName;
using System.Globalization;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NamedPipeClient
{
    /// <summary>
    /// システムで利用するコマンドの定義を行います。
    /// </summary>
    /// <subclass>Command</subclass>
    public partial class Command : MessageBase
    {
        /// <summary>PSEL/SSELの１コマンドの最大文字数</summary>
        public const int MaxCommandLength = 1024;
        #region --- SYMBOL ---
        /// <remarks>
        /// SYMBOL CHG <EDIT-NO> <symbolname> <n1> <n2> <n3>
        /// </remarks>
        /// <summary>シンボルの編集を行います（変更・新規作成）</summary>	
        public const string SymbolChangeCommand = "SYMBOL CHG";
        /// <remarks>
        /// SYMBOL DSP <EDIT-NO> <n1> <n2> <n3>
        /// 
        /// <出力フォーマット>
        /// symbolname,n1 symbolname,n1 symbolname,n1 symbolname,n1
        /// <末尾をOKで終了>
        /// </remarks>
        /// <summary>シンボルの表示を行います</summary>	
        public const string SymbolDisplayCommand = "SYMBOL DSP";
        /// <remarks>
        /// SYMBOL DEL <EDIT-NO> <symbol> <n1> <n2> <n3>
        /// 
        /// <出力フォーマット>
        /// {OK|ERROR-xxxx/中身}
        /// </remarks>
        /// <summary>指定したシンボルの削除を行います</summary>	
        public const string SymbolDeleteCommand = "SYMBOL DEL";
        /// <remarks>
        /// SYMBOL REST
        /// 
        /// <出力フォーマット>
        /// 登録可能残エリアの個数
        /// <末尾を>
        /// </remarks>
        /// <summary>登録可能な残エリア数を返します</summary>	
        public const string SymbolRestCommand = "SYMBOL REST";
        #endregion
        #region --- FROM WRT ---
        /// <remarks>
        /// FROM WRT <Select>
        /// 
        /// <出力フォーマット>
        /// {OK|ERROR-xxxx/中身}
        /// </remarks>
        /// <summary>各メモリの書込みを行います</summary>	
        public const string FromWrtCommand = "FROM WRT";
        #endregion
        #region --- MEM CLR ---
        /// <remarks>
        /// MEM CLR <Select> <GroupNo>
        /// 
        /// <出力フォーマット>
        /// {OK|ERROR-xxxx/中身}
        /// </remarks>
        /// <summary>指定された軸グループのティーチングデータのクリアを行います</summary>	
        public const string MemClrCommand = "MEM CLR";
        #endregion
        #region --- CONTROLLER ---
        /// <remarks>
        /// CONTROLLER RSET
        /// 
        /// <出力フォーマット>
        /// {OK|ERROR-xxxx/中身}
        /// </remarks>
        /// <summary>コントローラのソフトリセットを行います</summary>	
        public const string ControllerRsetCommand = "CONTROLLER RSET";
        /// <remarks>
        /// CONTROLLER ERST
        /// 
        /// <出力フォーマット>
        /// {OK|ERROR-xxxx/中身}
        /// </remarks>
        /// <summary>異常リセットを行います</summary>	
        public const string ControllerErstCommand = "CONTROLLER ERST";
        #endregion
        #region --- PC WINDOW ---
        /// <remarks>
        /// PC OPEN <type> 1: <parameter1> 
        /// PC OPEN <type> 3: <parameter1>[ <parameter2>]
        /// 
        /// <出力フォーマット>
        /// {OK|ERROR-xxxx/中身}
        /// </remarks>
        /// <summary>指定した画面を開きます</summary>	
        public const string PcWindowOpenCommand = "PC OPEN";
        #endregion
        #region --- SYSTEM ---
        /// <remarks>
        /// SYSTEM IMSC
        /// 
        /// <出力フォーマット>
        /// xx
        /// <末尾を>
        /// </remarks>
        /// <summary>マスタのコントローラ構成を読み出します</summary>	
        public const string SystemImscCommand = "SYSTEM IMSC";
        /// <remarks>
        /// SYSTEM ISLC
        /// 
        /// <出力フォーマット>
        /// xx
        /// <末尾を>
        /// </remarks>
        /// <summary>スレーブのコントローラ構成を返します</summary>	
        public const string SystemIslcCommand = "SYSTEM ISLC";
        /// <remarks>
        /// SYSTEM IACT <NO>
        /// 
        /// <出力フォーマット>
        /// Controller-Code,Sensor-Information,Actuator-Type-Axis1 ,Actuator-Type-Axis2 ,..,Actuator-Type-Axis8 
        /// 
        /// Controller-Code = Slaveのコントローラコード8bit (16進数4桁)
        /// Sensor-Information = 各軸有効・無効データ8bit (0〜255の10進数)
        /// Actuator-Type-AxisX = 軸Xの条件データ 各軸20bit(16進数5桁固定)
        /// 
        /// Actuator-Type-Axis1 = 軸1 4バイト Type-Code 4バイト Book 1バイト Max-Load 1バイト も連結したもの
        /// Type-Code = アクチュエータの型コード 16bit (16進数4桁)
        /// </remarks>
        /// <summary>スレーブに接続されているアクチュエータの情報を返します</summary>	
        public const string SystemIactCommand = "SYSTEM IACT";
        /// <remarks>
        /// SYSTEM IBCM
        /// 
        /// <出力フォーマット>
        /// sendable_Byte,receivable_Byte
        /// 
        /// sendable_Byte   = IATCP送信データ、FENROREX BusのWRITE byte数
        /// receivable_Byte = IATCP受信データ、FENROREX BusのREAD byte数
        /// </remarks>
        /// <summary>IAIプロトコルの予約領域のサイズを返します</summary>	
        public const string SystemIbcmCommand = "SYSTEM IBCM";
        #endregion
        #region --- PARA ---
        /// <remarks>
        /// PARA CHG <parameter-type> <n1> <n2> [<n3>]
        /// 
        /// <出力フォーマット>
        /// {OK|ERROR-xxxx/中身}
        /// </remarks>
        /// <summary>指定したパラメータの書き込みを行います</summary>	
        public const string ParameterChangeCommand = "PARA CHG";
        /// <remarks>
        /// PARA DSP <parameter-type> <n1> <n2> <n3> <n4>
        /// 
        /// <出力フォーマット>
        /// n1,n1,n1
        /// <末尾をOKで終了>
        /// </remarks>
        /// <summary>指定したパラメータの表示を行います</summary>	
        public const string ParameterDisplayCommand = "PARA DSP";
        /// <remarks>
        /// PARA SSVE
        /// 
        /// <出力フォーマット>
        /// {OK|ERROR-xxxx/中身}
        /// </remarks>
        /// <summary>スレーブユニットのパラメータの不揮発保存を行います</summary>	
        public const string ParameterSlaveSaveCommand = "PARA SSVE";
        #endregion

        /// <summary>マスタコントローラの場合は "0" を設定 </summary>
        private const string MasterControllerType = "0";

        /// <summary>NamedPipeServer側からの応答(OK)</summary>
        public const string OKResponse = "OK";
        /// <summary>NamedPipeServer側からの応答(異常)</summary>
        public const string ErrorResponse = "ERROR-";
        /// <summary>アクチュエータ名が不明です</summary>
        public const string UnknownActuatorTypeName = "----";
        /// <summary>ログ出力用</summary>
        private log4net.ILog _log = Logger.GetLogger();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Command()
            : base()
        {
        }

        /// <summary>
        /// メッセージクラスの初期化
        /// </summary>
        public override bool Initialize()
        {
            // Adds no setup of its own, so the value returned is whatever the base initialization
            // reports.
            return base.Initialize();
        }

        /// <summary>
        /// コントローラコードからコントローラ名を取得
        /// </summary>
        /// <param name="code">コントローラコード</param>
        /// <returns>コントローラ名</returns>
        public string GetControllerName(ushort code)
        {
            // Pure table lookup with no pipe traffic; GetActuatorImplementation and
            // GetActuatorImplementation2 use the same table to fill ControllerType from the
            // hexadecimal code they parse out of an IACT reply.
            return TransferCodeToControllerName.GetControllerName(code);
        }
        
        /// <summary>
        /// シンボルの編集（変更・新規作成）：マスタコントローラ(PSEL/SSEL)
        /// </summary>
        /// <param name="symbolName">シンボル名</param>
        /// <param name="masterNo">マスタ番号</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool SetMasterControllerSymbol(string symbolName, int masterNo, out ErrorData errData)
        {
            // Unlike most of the other setters, this one logs its inputs on entry, the OK reply on
            // success and an error line on failure.
            _log.Info($"symbolName={symbolName} masterNo={masterNo}");
            // The result starts true and is cleared only on a failure path, so on success errData
            // stays null and the caller can rely on that.
            bool result = true;
            errData = null;
            // The command type is stored in every ErrorData built below, so a caller can tell
            // which operation failed even when errors from several calls are collected together.
            CommandType comType = CommandType.SymbolChgControllerCommand;

            // Preconditions are a non-empty name and masterNo from 0 to 3; anything else returns
            // ParameterError before any text is built or sent.
            if ((symbolName.Length > 0) && (0 <= masterNo && masterNo <= 3))
            {
                // MaxCommandLength is only the builder's starting capacity; the builder grows past
                // it, and nothing here limits the length of the finished command.
                StringBuilder strCmd = new StringBuilder(MaxCommandLength);

                #region 送信コマンド作成
                // For name AX1 and masterNo 2 the finished text is SYMBOL CHG t AX1 0 2, where t
                // is the numeric value of SymbolTypeController and the literal 0 marks a master
                // target; fields are separated by single spaces with none at the end.
                strCmd.Append(SymbolChangeCommand).Append(" ");
                strCmd.Append((int)SymbolType.SymbolTypeController).Append(" ");
                strCmd.Append(symbolName).Append(" ");
                strCmd.Append(MasterControllerType).Append(" ");//マスタコントローラの場合は "0" を設定
                strCmd.Append(masterNo);
                #endregion

                string receiveData;
                bool isFatal;
                // Every exchange in this class passes "1" as the first argument; a false return
                // means the exchange itself did not complete, and isFatal then says how serious
                // the channel fault was.
                if (pipeControl.SendAndReceiveData("1", strCmd.ToString(), out receiveData, out isFatal))
                {
                    // Success requires the reply to equal OK exactly, using ordinal,
                    // case-sensitive comparison; OK with any extra characters falls into the error
                    // branch.
                    if (receiveData == OKResponse)
                    {
                        _log.Info(OKResponse);
                    }
                    else
                    {
                        result = false;
                        // The reply text is handed over unchanged so that an ERROR- reply keeps
                        // its code and detail in the returned ErrorData.
                        errData = GetErrorResponseData(comType, receiveData);
                        _log.Error("${errData.errType.ToString()}");
                    }
                }
                else
                {
                    result = false;
                    // A failed exchange is reported as CommunicationError, or as FatalError when
                    // the channel flagged the fault as fatal.
                    errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
                }
            }
            else
            {
                // The parameter branch returns at once, so the final debug log below is written
                // only for calls that reached the channel.
                errData = new ErrorData(comType, ErrorType.ParameterError);
                _log.Error("ParameterError");
                return false;
            }

            _log.Debug($"return {result}");
            return result;
        }

        /// <summary>
        /// エラー応答のエラー情報の取得
        /// </summary>
        /// <param name="comType">コマンド種別</param>
        /// <param name="receiveData">エラー応答</param>
        /// <returns>エラー情報</returns>
        private ErrorData GetErrorResponseData(CommandType comType, string receiveData)
        {
            ErrorData retErrData = null;
            // The first space is located before the prefix test, because both the prefix and a
            // space are required to split the reply.
            int firstIndex = receiveData.IndexOf(' ');            
            // A reply must start with ERROR- and contain a space to be split; for ERROR-12 detail,
            // the code part starts right after the prefix and errData becomes the text detail. A
            // reply such as ERROR-12 with no space, or any unexpected text, becomes WrongData with
            // no code.
            if (receiveData.StartsWith(ErrorResponse) && firstIndex >= 0)
            {
                // The prefix itself holds no space, so a reply that passed the test has its first
                // space at index 6 or later, and the length given here is at least 1.
                string errCode = receiveData.Substring(ErrorResponse.Length, firstIndex - ErrorResponse.Length + 1);
                string errData = receiveData.Substring(firstIndex + 1);
                retErrData = new ErrorData(comType, ErrorType.ErrorResponse, errCode, errData);
            }
            else
            {
                // WrongData marks a reply that was neither the expected data nor a well-formed
                // error reply.
                retErrData = new ErrorData(comType, ErrorType.WrongData);
            }

            return retErrData;
        }

        /// <summary>
        /// エラー情報の取得
        /// </summary>
        /// <param name="isFatal">重度の障害の有無</param>
        /// <param name="comType">コマンド種別</param>
        /// <param name="errType">エラー種別</param>
        /// <returns>エラー情報</returns>
        private ErrorData SetErrorData(bool isFatal, CommandType comType, ErrorType errType)
        {
            ErrorData retErrData = null;
            // A fatal fault overrides the error type passed in: errType is used only when isFatal
            // is false.
            if (isFatal)
            {
                retErrData = new ErrorData(comType, ErrorType.FatalError);
                _log.Error("FatalError");
            }
            else
            {
                retErrData = new ErrorData(comType, errType);
                _log.Error(errType.ToString());
            }

            return retErrData;
        }

        /// <summary>
        /// シンボルの編集（変更・新規作成）：スレーブコントローラ(PCON/XSEL/ERC2/AXISUNIT)
        /// </summary>
        /// <param name="symbolName">シンボル名</param>
        /// <param name="slaveNo">スレーブ番号</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool SetSlaveControllerSymbol(string symbolName, int slaveNo, out ErrorData errData)
        {
            bool result = true;
            errData = null;
            CommandType comType = CommandType.SymbolChgControllerCommand;            

            // Slave numbers are 1-based up to Constants.MaxSlaveNum, while master numbers
            // elsewhere run from 0 to 3; an empty name or an out-of-range number returns
            // ParameterError without sending.
            if ((symbolName.Length > 0) && (1 <= slaveNo && slaveNo <= Constants.MaxSlaveNum))
            {
                StringBuilder strCmd = new StringBuilder(MaxCommandLength);

                #region 送信コマンド作成
                // Slave targets carry no master-type field, so for name AX1 and slaveNo 5 the text
                // is SYMBOL CHG t AX1 5, one field shorter than the master form.
                strCmd.Append(SymbolChangeCommand).Append(" ");
                strCmd.Append((int)SymbolType.SymbolTypeController).Append(" ");
                strCmd.Append(symbolName).Append(" ");
                strCmd.Append(slaveNo);
                #endregion

                string receiveData;
                bool isFatal;
                if (pipeControl.SendAndReceiveData("1", strCmd.ToString(), out receiveData, out isFatal))
                {
                    // The empty OK branch is deliberate: success leaves result true and errData
                    // null, and only the else branch records a failure.
                    if (receiveData == OKResponse)
                    {
                    }
                    else
                    {
                        result = false;
                        errData = GetErrorResponseData(comType, receiveData);
                    }
                }
                else
                {
                    result = false;
                    errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
                }
            }
            else
            {
                errData = new ErrorData(comType, ErrorType.ParameterError);                
                result = false;
            }

            return result;
        }

        /// <summary>
        /// シンボルの編集（変更・新規作成）：軸グループ
        /// </summary>
        /// <param name="symbolName">シンボル名</param>
        /// <param name="groupNo">軸グループ番号</param>
        /// <param name="masterControllerNo">マスタ番号</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool SetAxisGroupSymbol(string symbolName, int groupNo, int masterControllerNo, out ErrorData errData)
        {
            bool result = true;
            errData = null;
            CommandType comType = CommandType.SymbolChgAxisGroupCommand;

            // Three ranges must hold together: a non-empty name, groupNo from 1 to
            // Constants.MaxGroupNum, and a master from 0 to 3.
            if ((symbolName.Length > 0) && (1 <= groupNo && groupNo <= Constants.MaxGroupNum) && (0 <= masterControllerNo && masterControllerNo <= 3))
            {
                StringBuilder strCmd = new StringBuilder(MaxCommandLength);

                #region 送信コマンド作成
                // For name G1, group 4 and master 0 the text is SYMBOL CHG g G1 4 0, with g the
                // numeric value of SymbolTypeAxisGroup.
                strCmd.Append(SymbolChangeCommand).Append(" ");
                strCmd.Append((int)SymbolType.SymbolTypeAxisGroup).Append(" ");
                strCmd.Append(symbolName).Append(" ");
                strCmd.Append(groupNo).Append(" ");
                strCmd.Append(masterControllerNo);
                #endregion

                string receiveData;
                bool isFatal;
                if (pipeControl.SendAndReceiveData("1", strCmd.ToString(), out receiveData, out isFatal))
                {
                    if (receiveData == OKResponse)
                    {
                    }
                    else
                    {
                        result = false;
                        errData = GetErrorResponseData(comType, receiveData);
                    }
                }
                else
                {
                    result = false;
                    errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
                }
            }
            else
            {
                errData = new ErrorData(comType, ErrorType.ParameterError);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 軸グループパターンシンボルの編集（変更・新規作成）
        /// </summary>
        /// <param name="symbolName">シンボル名</param>
        /// <param name="groupPattern">軸グループパターン</param>
        /// <param name="masterControllerNo">マスタ番号</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool SetAxisGroupPatternSymbol(string symbolName, string groupPattern, int masterControllerNo, out ErrorData errData)
        {
            bool result = true;
            errData = null;
            CommandType comType = CommandType.SymbolChgAxisGroupPatternCommand;

            // The pattern must parse as an unsigned integer; this is checked before the name and
            // master checks, so a bad pattern is reported even when those are also wrong.
            uint pattern = 0;
            if (!uint.TryParse(groupPattern, out pattern))
            {
                _log.Error($"TryParse error groupPattern={groupPattern}");
                errData = new ErrorData(comType, ErrorType.ParameterError);
                return false;
            }

            // Both failures here return ParameterError, so the caller cannot tell a bad name from
            // a bad master number by the error type alone.
            if ((symbolName.Length <= 0) || (masterControllerNo < 0 || 3 < masterControllerNo))
            {
                _log.Error("ParameterError");
                errData = new ErrorData(comType, ErrorType.ParameterError);
                return false;
            }

            StringBuilder strCmd = new StringBuilder(MaxCommandLength);

            #region 送信コマンド作成
            strCmd.Append(SymbolChangeCommand).Append(" ");
            strCmd.Append((int)SymbolType.SymbolTypeAxisGroupPattern).Append(" ");
            strCmd.Append(symbolName).Append(" ");
            // The pattern text is sent as the caller gave it, not the parsed number, so a value
            // such as 0012 travels with its leading zeros.
            strCmd.Append(groupPattern).Append(" ");
            strCmd.Append(masterControllerNo);
            #endregion

            string receiveData;
            bool isFatal;
            if (pipeControl.SendAndReceiveData("1", strCmd.ToString(), out receiveData, out isFatal))
            {
                if (receiveData == OKResponse)
                {
                }
                else
                {
                    result = false;
                    errData = GetErrorResponseData(comType, receiveData);
                }
            }
            else
            {
                result = false;
                errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
            }

            return result;
        }

        /// <summary>
        /// マスタコントローラ(PSEL/SSEL)の指定したシンボルの読み出し
        /// </summary>
        /// <param name="masterNo">マスタ番号</param>
        /// <param name="symbolName">シンボル名</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool GetMasterControllerSymbol(int masterNo, out string symbolName, out ErrorData errData)
        {
            bool result = true;
            symbolName = "";
            errData = null;
            CommandType comType = CommandType.SymbolDspControllerCommand;

            // Master numbers 0 to 3 are accepted; the check comes first so no command is built for
            // a bad number.
            if (masterNo < 0 || 3 < masterNo)
            {
                errData = new ErrorData(comType, ErrorType.ParameterError);
                _log.Error($"ParameterError: masterNo={masterNo}");
                return false;
            }

            StringBuilder strCmd = new StringBuilder(MaxCommandLength);

            #region 送信コマンド作成
            // Only masterNo varies in this request; the literal 0 and 1 fields are fixed, giving
            // for master 1 the text SYMBOL DSP t 0 1 1.
            strCmd.Append(SymbolDisplayCommand).Append(" ");
            strCmd.Append((int)SymbolType.SymbolTypeController).Append(" ");
            strCmd.Append("0").Append(" ");
            strCmd.Append("1").Append(" ");
            strCmd.Append(masterNo);
            #endregion

            string receiveData;
            bool isFatal;
            if (pipeControl.SendAndReceiveData("1", strCmd.ToString(), out receiveData, out isFatal))
            {
                // A data reply is name,number, so exactly two comma-separated fields yield the
                // name from the first field.
                string[] receiveStrings = receiveData.Split(new Char[] { ',' });
                if (receiveStrings.Length == 2)
                {
                    symbolName = receiveStrings[0];
                }
                else
                {
                    // A bare OK means no symbol is registered: the call succeeds with symbolName
                    // left as an empty string. Any other shape is decoded as an error reply.
                    if (receiveData == OKResponse)
                    {
                    }
                    else
                    {
                        result = false;
                        errData = GetErrorResponseData(comType, receiveData);
                    }
                }
            }
            else
            {
                result = false;
                errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
            }

            return result;
        }

        /// <summary>
        /// スレーブコントローラ(PSEL/SSEL)の指定したシンボルの読み出し
        /// </summary>
        /// <param name="slaveNo">スレーブ番号</param>
        /// <param name="symbolName">シンボル名</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool GetSlaveControllerSymbol(int slaveNo, out string symbolName, out ErrorData errData)
        {
            bool result = true;
            symbolName = string.Empty;
            errData = null;
            CommandType comType = CommandType.SymbolDspControllerCommand;            

            // Slave numbers run from 1 to Constants.MaxSlaveNum; outside that range the call
            // returns false with symbolName empty.
            if ( 1 <= slaveNo && slaveNo <= Constants.MaxSlaveNum)
            {
                StringBuilder strCmd = new StringBuilder(MaxCommandLength);

                #region 送信コマンド作成
                // The slave form has no master field: slave 5 gives SYMBOL DSP t 5 1.
                strCmd.Append(SymbolDisplayCommand).Append(" ");
                strCmd.Append((int)SymbolType.SymbolTypeController).Append(" ");
                strCmd.Append(slaveNo).Append(" ");
                strCmd.Append("1");
                #endregion

                string receiveData;
                bool isFatal;
                if (pipeControl.SendAndReceiveData("1", strCmd.ToString(), out receiveData, out isFatal))
                {
                    string[] receiveStrings = receiveData.Split(new Char[] { ',' });
                    if (receiveStrings.Length == 2)
                    {
                        // The second field must equal slaveNo written in decimal, so slave 5
                        // accepts AX1,5 but not AX1,6. On a mismatch symbolName stays empty while
                        // the result remains true.
                        string checkStr = String.Format($"{slaveNo}");
                        if (checkStr == receiveStrings[1])
                        {
                            symbolName = receiveStrings[0];
                        }
                    }
                    else
                    {
                        if (receiveData == OKResponse)
                        {
                        }
                        else
                        {
                            result = false;
                            errData = GetErrorResponseData(comType, receiveData);
                        }
                    }
                }
                else
                {
                    result = false;
                    errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
                }
            }
            else
            {
                errData = new ErrorData(comType, ErrorType.ParameterError);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 軸グループの指定したシンボルの読み出し
        /// </summary>
        /// <param name="masterNo">マスタ番号</param>
        /// <param name="symbolNames">指定したグループに含まれるシンボル名</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool GetAxisGroupSymbol(int masterNo, out string[] symbolNames, out ErrorData errData)
        {
            bool result = true;
            // The array has 32 slots filled by the 1-based index in each reply pair: a pair ending
            // in 3 lands in slot 2. Groups the reply does not mention stay null.
            symbolNames = new string[32];
            errData = null;
            CommandType comType = CommandType.SymbolDspAxisGroupCommand;            

            if (masterNo < 0 || 3 < masterNo)
            {
                errData = new ErrorData(comType, ErrorType.ParameterError);
                return false;
            }

            // Groups are requested in pages of 16 starting at 1, 17, 33 and so on, while the start
            // number is at most Constants.MaxGroupNum.
            for (int groupNo = 1; groupNo <= Constants.MaxGroupNum; groupNo += 16)
            {
                StringBuilder strCmd = new StringBuilder(MaxCommandLength);

                #region 送信コマンド作成
                // A page request looks like SYMBOL DSP g 17 16 m: the start group, the page size
                // 16 and the master number.
                strCmd.Append(SymbolDisplayCommand).Append(" ");
                strCmd.Append((int)SymbolType.SymbolTypeAxisGroup).Append(" ");
                strCmd.Append(groupNo).Append(" ");
                strCmd.Append("16").Append(" ");
                strCmd.Append(masterNo);
                #endregion

                string receiveData;
                bool isFatal;
                if (pipeControl.SendAndReceiveData("1", strCmd.ToString(), out receiveData, out isFatal))
                {
                    string[] receiveStrings = receiveData.Split(new Char[] { ',' });
                    // A data reply is a flat list of name,index pairs, so it must have an even
                    // field count of at least 2.
                    if (receiveStrings.Length >= 2 && (receiveStrings.Length % 2) == 0)
                    {
                        for (int i = 0; i < receiveStrings.Length; i += 2)
                        {
                            int index;
                            // An index that does not parse stops reading the current page, but the
                            // page loop itself continues with the length check below.
                            if (!int.TryParse(receiveStrings[i + 1], out index))
                            {
                                break;
                            }
                            // Reply indexes are 1-based, so the slot is index minus one.
                            symbolNames[index - 1] = receiveStrings[i];
                        }

                        // A full page of 16 pairs has 32 fields; fewer means this was the last
                        // page. For example, a reply of 5 pairs (10 fields) ends the loop after
                        // the first request.
                        if (receiveStrings.Length < 32)
                        {
                            break;
                        }
                    }
                    else
                    {
                        // An odd-length reply ends the paging. A bare OK means no more symbols and
                        // keeps the result true; other text is decoded as an error reply.
                        if (receiveData == OKResponse)
                        {
                        }
                        else
                        {
                            result = false;
                            errData = GetErrorResponseData(comType, receiveData);
                        }
                        break;
                    }
                }
                else
                {
                    // On a failed exchange the names stored from earlier pages stay in symbolNames
                    // even though the call returns false.
                    result = false;
                    errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 軸グループパターンの指定したシンボルの読み出し
        /// </summary>
        /// <param name="masterNo">マスタ番号</param>
        /// <param name="patterns">指定したパターンに含まれるシンボル名</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool GetAxisGroupPatternSymbol(int masterNo, out GroupPattern[] patterns, out ErrorData errData)
        {
            bool result = true;
            errData = null;
            CommandType comType = CommandType.SymbolDspAxisGroupPatternCommand;            
            // patterns stays null unless every page succeeds, so callers must check the result
            // before using it.
            patterns = null;

            if (masterNo < 0 || 3 < masterNo)
            {
                errData = new ErrorData(comType, ErrorType.ParameterError);
                return false;
            }

            List<GroupPattern> groupPatterns = new List<GroupPattern>();
            int patternNo = 1;
            // There is no fixed upper bound on the page count. The loop ends only on a short page,
            // a non-pair reply or a failed exchange.
            while (true)
            {
                StringBuilder strCmd = new StringBuilder(MaxCommandLength);

                #region 送信コマンド作成
                strCmd.Append(SymbolDisplayCommand).Append(" ");
                strCmd.Append((int)SymbolType.SymbolTypeAxisGroupPattern).Append(" ");
                // Page starts advance by 16: 1, 17, 33 and so on, matching the page size requested
                // below.
                strCmd.Append(patternNo).Append(" ");
                strCmd.Append("16").Append(" ");
                strCmd.Append(masterNo);
                #endregion

                string receiveData;
                bool isFatal;
                if (pipeControl.SendAndReceiveData("1", strCmd.ToString(), out receiveData, out isFatal))
                {
                    string[] receiveStrings = receiveData.Split(new Char[] { ',' });
                    if (receiveStrings.Length >= 2 && (receiveStrings.Length % 2) == 0)
                    {
                        for (int i = 0; i < receiveStrings.Length; i += 2)
                        {
                            // Each pair becomes one GroupPattern built from the two raw fields; no
                            // parsing or range check happens here.
                            GroupPattern groupPattern = new GroupPattern(receiveStrings[i], receiveStrings[i + 1]);
                            groupPatterns.Add(groupPattern);
                        }

                        // A page with fewer than 32 fields holds fewer than 16 pairs and is
                        // therefore the last one.
                        if (receiveStrings.Length < 32)
                        {
                            break;
                        }
                    }
                    else
                    {
                        if (receiveData == OKResponse)
                        {
                        }
                        else
                        {
                            result = false;
                            errData = GetErrorResponseData(comType, receiveData);
                        }
                        break;
                    }
                }
                else
                {
                    result = false;
                    errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
                    break;
                }

                patternNo += 16;
            }

            // Pages collected before a failure are discarded: the array is published only when the
            // whole read succeeded.
            if (result)
            {
                patterns = groupPatterns.ToArray();
            }

            return result;
        }

        /// <summary>
        /// コントローラに登録されているシンボルで，マスタコントローラの指定したシンボル名が一致するものを削除
        /// </summary>
        /// <param name="symbolName">シンボル名</param>
        /// <param name="masterNo">マスタ番号</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool DelMasterControllerSymbol(string symbolName, int masterNo, out ErrorData errData)
        {
            bool result = true;
            errData = null;
            CommandType comType = CommandType.SymbolDelControllerCommand;

            // The same checks as the master setter apply: a non-empty name and a master from 0 to
            // 3.
            if ((symbolName.Length > 0) && (masterNo >= 0 && masterNo <= 3))
            {
                StringBuilder strCmd = new StringBuilder(MaxCommandLength);

                #region 送信コマンド作成
                // For name AX1 and master 2 the text is SYMBOL DEL t AX1 0 2, the delete form of
                // the master setter with the same fixed 0 field.
                strCmd.Append(SymbolDeleteCommand).Append(" ");
                strCmd.Append((int)SymbolType.SymbolTypeController).Append(" ");
                strCmd.Append(symbolName).Append(" ");
                strCmd.Append(MasterControllerType).Append(" ");//マスタコントローラの場合は "0" を設定
                strCmd.Append(masterNo);
                #endregion

                string receiveData;
                bool isFatal;
                if (pipeControl.SendAndReceiveData("1", strCmd.ToString(), out receiveData, out isFatal))
                {
                    if (receiveData == OKResponse)
                    {
                    }
                    else
                    {
                        result = false;
                        errData = GetErrorResponseData(comType, receiveData);
                    }
                }
                else
                {
                    result = false;
                    errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
                }
            }
            else
            {
                errData = new ErrorData(comType, ErrorType.ParameterError);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// コントローラに登録されているシンボルで，スレーブコントローラの指定したシンボル名が一致するものを削除
        /// </summary>
        /// <param name="symbolName">シンボル名</param>
        /// <param name="slaveNo">スレーブ番号</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool DelSlaveControllerSymbol(string symbolName, int slaveNo, out ErrorData errData)
        {
            bool result = true;
            errData = null;
            CommandType comType = CommandType.SymbolDelControllerCommand;            

            // Slave deletes use the 1-to-MaxSlaveNum range and send no master-type field.
            if ((symbolName.Length > 0) && (1 <= slaveNo && slaveNo <= Constants.MaxSlaveNum))
            {
                StringBuilder strCmd = new StringBuilder(MaxCommandLength);

                #region 送信コマンド作成
                // For name AX1 and slave 5 the text is SYMBOL DEL t AX1 5.
                strCmd.Append(SymbolDeleteCommand).Append(" ");
                strCmd.Append((int)SymbolType.SymbolTypeController).Append(" ");
                strCmd.Append(symbolName).Append(" ");
                strCmd.Append(slaveNo);
                #endregion

                string receiveData;
                bool isFatal;
                if (pipeControl.SendAndReceiveData("1", strCmd.ToString(), out receiveData, out isFatal))
                {
                    if (receiveData == OKResponse)
                    {
                    }
                    else
                    {
                        result = false;
                        errData = GetErrorResponseData(comType, receiveData);
                    }
                }
                else
                {
                    result = false;
                    errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
                }
            }
            else
            {
                errData = new ErrorData(comType, ErrorType.ParameterError);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 軸グループパターンの指定したシンボルの削除
        /// </summary>
        /// <param name="symbolName">シンボル名</param>
        /// <param name="groupPattern">軸グループパターン</param>
        /// <param name="masterControllerNo">マスタ番号</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool DelAxisGroupPatternSymbol(string symbolName, string groupPattern, int masterControllerNo, out ErrorData errData)
        {
            bool result = true;
            errData = null;
            CommandType comType = CommandType.SymbolDelAxisGroupPatternCommand;

            uint pattern = 0;
            // As in SetAxisGroupPatternSymbol, the pattern must parse as an unsigned integer
            // before the other checks run, but the original text is what gets sent.
            if (!uint.TryParse(groupPattern, out pattern))
            {
                _log.Error($"TryParse error groupPattern={groupPattern}");
                errData = new ErrorData(comType, ErrorType.ParameterError);
                return false;
            }

            if ((symbolName.Length <= 0) || (masterControllerNo < 0 || 3 < masterControllerNo))
            {
                _log.Error("ParameterError");
                errData = new ErrorData(comType, ErrorType.ParameterError);
                return false;
            }

            StringBuilder strCmd = new StringBuilder(MaxCommandLength);

            #region 送信コマンド作成
            // For name P1, pattern 3 and master 0 the text is SYMBOL DEL p P1 3 0, with p the
            // numeric value of SymbolTypeAxisGroupPattern.
            strCmd.Append(SymbolDeleteCommand).Append(" ");
            strCmd.Append((int)SymbolType.SymbolTypeAxisGroupPattern).Append(" ");
            strCmd.Append(symbolName).Append(" ");
            strCmd.Append(groupPattern).Append(" ");
            strCmd.Append(masterControllerNo);
            #endregion

            string receiveData;
            bool isFatal;
            if (pipeControl.SendAndReceiveData("1", strCmd.ToString(), out receiveData, out isFatal))
            {
                if (receiveData == OKResponse)
                {
                }
                else
                {
                    result = false;
                    errData = GetErrorResponseData(comType, receiveData);
                }
            }
            else
            {
                result = false;
                errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
            }

            return result;
        }

        /// <summary>
        /// シンボル情報のリマニング数を取得
        /// </summary>
        /// <param name="symbolRest">未使用のシンボル数</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool GetSymbolRest(out int symbolRest, out ErrorData errData)
        {
            bool result = true;
            errData = null;
            CommandType comType = CommandType.SymbolRestCommand;
            symbolRest = 0;

            // The request has no arguments; the constant is sent as the whole command.
            string strCmd = SymbolRestCommand;

            #region 送信コマンド作成
            //なし
            #endregion

            string receiveData;
            bool isFatal;
            if (pipeControl.SendAndReceiveData("1", strCmd, out receiveData, out isFatal))
            {
                // The count reply must be exactly four ASCII digits, so 0123 yields 123. A
                // shorter, longer or non-digit reply is passed on as an error reply.
                if (IsValidSymbolRest(receiveData))
                {
                    // int.Parse cannot fail here, because the check above already guaranteed four
                    // digits.
                    symbolRest = int.Parse(receiveData);
                }
                else
                {
                    result = false;
                    errData = GetErrorResponseData(comType, receiveData);
                }
            }
            else
            {
                result = false;
                errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
            }

            return result;
        }

        /// <summary>
        /// シンボル情報のリマニング数か判定
        /// </summary>
        /// <param name="symbolRest"></param>
        /// <returns>true: シンボル情報のリマニング数</returns>
        bool IsValidSymbolRest(string symbolRest)
        {
            // Accepts exactly four characters, each in the range 0 to 9 by character code.
            // Examples: 0042 passes, 42 fails on length, and 12a4 fails on the third character.
            // The length test runs first, so the indexed loop never reads past the end.
            bool result = true;

            //4文字おかしい
            if (symbolRest.Length != 4)
            {
                return false;
            }

            //4文字の内数字以外が入っているのはおかしい
            for (int i = 0; i < 4; i++)
            {
                if (symbolRest[i] < '0' || '9' < symbolRest[i])
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 指定した対象を書き込み
        /// </summary>
        /// <param name="program">プログラムメモリ</param>
        /// <param name="symbol">シンボルメモリ</param>
        /// <param name="position">位置決めメモリ</param>
        /// <param name="parameter">パラメータメモリ</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool FlushRomWrite(bool program, bool symbol, bool position, bool parameter, out ErrorData errData)
        {
            bool result = true;
            errData = null;

            // With no target selected the method returns true at once without sending anything,
            // and errData stays null.
            if (!program && !symbol && !position && !parameter)
            {
                return result;
            }

            CommandType comType = CommandType.FromWrtCommand;
            // Each target sets one bit: program 1, symbol 2, position 4 and parameter 8. The
            // combined value therefore ranges from 1 to 15.
            int romWriteSelect = 0;
            if (program)
            {
                romWriteSelect |= 1;
            }
            if (symbol)
            {
                romWriteSelect |= 2;
            }
            if (position)
            {
                romWriteSelect |= 4;
            }
            if (parameter)
            {
                romWriteSelect |= 8;
            }

            StringBuilder strCmd = new StringBuilder(MaxCommandLength);

            #region 送信コマンド作成
            strCmd.Append(FromWrtCommand).Append(" ");
            // The mask is written as one hexadecimal digit. Program plus parameter gives 9, so the
            // command is FROM WRT 9; symbol plus position gives 6; all four give 15, written as F.
            strCmd.Append(string.Format("{0:X1}", romWriteSelect));
            #endregion

            string receiveData;
            bool isFatal;
            if (pipeControl.SendAndReceiveData("1", strCmd.ToString(), out receiveData, out isFatal))
            {
                if (receiveData == OKResponse)
                {
                }
                else
                {
                    result = false;
                    errData = GetErrorResponseData(comType, receiveData);
                }
            }
            else
            {
                result = false;
                errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
            }

            return result;
        }

        /// <summary>
        /// 指定した軸グループのティーチングデータのクリアを行います
        /// </summary>
        /// <param name="groupNo">クリアする軸グループNo.</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool MemoryClearAxisGroupPosition(int groupNo, out ErrorData errData)
        {
            bool result = true;
            errData = null;
            CommandType comType = CommandType.MemClrPositionCommand;

            // Group 0 is accepted here as well as 1 to 32, a wider range than the group checks in
            // the parameter methods.
            if (groupNo < 0 || 32 < groupNo)
            {
                errData = new ErrorData(comType, ErrorType.ParameterError);
                return false;
            }

            StringBuilder strCmd = new StringBuilder(MaxCommandLength);

            #region 送信コマンド作成
            // For group 3 the text is MEM CLR s 3, where s is the numeric value of
            // MemClrSelectPosition.
            strCmd.Append(MemClrCommand).Append(" ");
            strCmd.Append((int)MemClrSelect.MemClrSelectPosition).Append(" ");
            strCmd.Append(groupNo);
            #endregion

            string receiveData;
            bool isFatal;
            if (pipeControl.SendAndReceiveData("1", strCmd.ToString(), out receiveData, out isFatal))
            {
                if (receiveData == OKResponse)
                {
                }
                else
                {
                    result = false;
                    errData = GetErrorResponseData(comType, receiveData);
                }
            }
            else
            {
                result = false;
                errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
            }

            return result;
        }

        /// <summary>
        /// コントローラのソフトウェアリセット処理
        /// </summary>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool ControllerSoftwareReset(out ErrorData errData)
        {
            bool result = true;
            errData = null;
            CommandType comType = CommandType.ControllerRsetCommand;

            // The request has no arguments.
            string strCmd = ControllerRsetCommand;

            #region 送信コマンド作成
            //なし
            #endregion

            string receiveData;
            bool isFatal;
            // This is the only exchange in the class that passes an explicit timeout; it uses the
            // channel's long fatal-error timeout, while every other call relies on the overload
            // without a timeout.
            int timeout = pipeControl.FatalErrTimeoutLong;
            if (pipeControl.SendAndReceiveData("1", strCmd, timeout, out receiveData, out isFatal))
            {
                if (receiveData == OKResponse)
                {
                }
                else
                {
                    result = false;
                    errData = GetErrorResponseData(comType, receiveData);
                }
            }
            else
            {
                result = false;
                errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
            }

            return result;
        }

        /// <summary>
        /// コントローラの異常リセット処理
        /// </summary>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool ControllerErrorReset(out ErrorData errData)
        {
            bool result = true;
            errData = null;
            CommandType comType = CommandType.ControllerErstCommand;
            
            // The request has no arguments, and it uses the default timeout, unlike the software
            // reset above.
            string strCmd = ControllerErstCommand;

            #region 送信コマンド作成
            //なし
            #endregion

            string receiveData;
            bool isFatal;
            if (pipeControl.SendAndReceiveData("1", strCmd, out receiveData, out isFatal))
            {
                if (receiveData == OKResponse)
                {
                }
                else
                {
                    result = false;
                    errData = GetErrorResponseData(comType, receiveData);
                }
            }
            else
            {
                result = false;
                errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
            }

            return result;
        }

        /// <summary>
        /// 指定した画面の表示処理
        /// </summary>
        /// <param name="type">画面の種類</param>
        /// <param name="parameter1">引数1</param>
        /// <param name="parameter2">引数2</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool PCWindowOpen(int type, int parameter1, int parameter2, out ErrorData errData)
        {
            bool result = true;
            errData = null;
            // Rejected inputs are a type outside Dialog..EmptyHome or equal to Instruction; a
            // Cursor parameter1 outside 1 to 32; a ClassicMain parameter1 outside
            // Teaching..Maintenance; and, for ClassicMain codes from Teaching to Remote, a
            // parameter2 outside 1 to 32.
            CommandType comType = CommandType.PcWindowOpenCommand;

            // 不正なパラメータ
            if (type < (int)PcWindowType.Dialog
                || (int)PcWindowType.EmptyHome < type || type == (int)PcWindowType.Instruction
                || (type == (int)PcWindowType.Cursor && (parameter1 < 1 || 32 < parameter1))
                || (type == (int)PcWindowType.ClassicMain && (parameter1 < (int)ClassicMainCode.ClassicMainCodeTeaching || (int)ClassicMainCode.ClassicMainCodeMaintenance < parameter1)
                || (type == (int)PcWindowType.ClassicMain && (int)ClassicMainCode.ClassicMainCodeTeaching <= parameter1 && parameter1 <= (int)ClassicMainCode.ClassicMainCodeRemote && (parameter2 < 1 || 32 < parameter2))
                )
            )
            {
                errData = new ErrorData(comType, ErrorType.ParameterError);
                return false;
            }

            StringBuilder strCmd = new StringBuilder(MaxCommandLength);

            #region 送信コマンド作成
            strCmd.Append(PcWindowOpenCommand).Append(" ");
            strCmd.Append(type).Append(" ");
            // The number of fields depends on the type. Cursor and ClassicMain maintenance send
            // one parameter, other ClassicMain codes send two, and every other type sends only the
            // type number followed by the separator space.
            if (type == (int)PcWindowType.Cursor || (type == (int)PcWindowType.ClassicMain && parameter1 == (int)ClassicMainCode.ClassicMainCodeMaintenance))
            {
                // A Cursor window with parameter1 5 produces PC OPEN c 5, where c is the numeric
                // value of Cursor; parameter2 is ignored.
                strCmd.Append(parameter1);
            }
            else if (type == (int)PcWindowType.ClassicMain)
            {
                // A ClassicMain code between Teaching and Remote sends both parameters, for
                // example PC OPEN m t 7 with m the ClassicMain value and t the code.
                strCmd.Append(parameter1).Append(" ");
                strCmd.Append(parameter2);
            }
            #endregion

            string receiveData;
            bool isFatal;
            if (pipeControl.SendAndReceiveData("1", strCmd.ToString(), out receiveData, out isFatal))
            {
                if (receiveData == OKResponse)
                {
                }
                else
                {
                    result = false;
                    errData = GetErrorResponseData(comType, receiveData);
                }
            }
            else
            {
                result = false;
                errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
            }

            return result;
        }

        /// <summary>
        /// マスタのコントローラ構成のバージョンを返す
        /// </summary>
        /// <param name="masterNum">マスタ番号</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool GetMasterControllerInfo(out int masterNum, out ErrorData errData)
        {
            bool result = true;
            errData = null;
            CommandType comType = CommandType.SystemImscCommand;
            masterNum = 0;

            // The request has no arguments.
            string strCmd = SystemImscCommand;

            #region 送信コマンド作成
            #endregion

            string receiveData;
            bool isFatal;
            if (pipeControl.SendAndReceiveData("1", strCmd, out receiveData, out isFatal))
            {
                // The reply must be a single character from 1 to 4, so 3 yields masterNum 3.
                // Anything else, including 0 or two digits, is decoded as an error reply.
                if (receiveData.Length == 1 && ('1' <= receiveData[0]) && (receiveData[0] <= '4'))
                {
                    masterNum = int.Parse(receiveData);
                }
                else
                {
                    result = false;
                    errData = GetErrorResponseData(comType, receiveData);
                    // Only the first character of the rejected reply is logged.
                    _log.Error($"receiveData={receiveData[0]}");
                }
            }
            else
            {
                result = false;
                errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
            }

            return result;
        }

        /// <summary>
        /// スレーブのコントローラ構成のバージョンを返す
        /// </summary>
        /// <param name="slaveImplementation">スレーブ実装</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool GetSlaveControllerInfo(out string slaveImplementation, out ErrorData errData)
        {
            bool result = true;
            errData = null;
            CommandType comType = CommandType.SystemIslcCommand;
            slaveImplementation = null;

            string strCmd = SystemIslcCommand;

            #region 送信コマンド作成
            #endregion

            string receiveData;
            bool isFatal;
            if (pipeControl.SendAndReceiveData("1", strCmd, out receiveData, out isFatal))
            {
                // The reply is kept as text when every character is a digit, so any leading zeros
                // survive; it is not converted to a number.
                if (IsValidSlaveImplementation(receiveData))
                {
                    slaveImplementation = receiveData;
                }
                else
                {
                    result = false;
                    errData = GetErrorResponseData(comType, receiveData);
                }
            }
            else
            {
                result = false;
                errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
            }

            return result;
        }

        /// <summary>
        /// スレーブのコントローラ構成か判定
        /// </summary>
        /// <param name="slaveImplementation"></param>
        /// <returns>true: スレーブのコントローラ構成</returns>
        bool IsValidSlaveImplementation(string slaveImplementation)
        {
            // Scans every character and stops at the first one outside 0 to 9.
            bool result = true;

            for (int i = 0; i < slaveImplementation.Length; i++)
            {
                if (slaveImplementation[i] < '0' || '9' < slaveImplementation[i])
                {
                    result = false;
                    break;
                }
            }

            return result;
        }
        
        /// <summary>
        /// スレーブに接続されているアクチュエータの情報を返す
        /// </summary>
        /// <param name="slaveNo">スレーブ番号</param>
        /// <param name="slaveInfo">スレーブコントローラ情報</param>
        /// <param name="actuatorList">軸に接続したアクチュエータ情報のリスト</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool GetActuatorImplementation(int slaveNo, out SlaveControllerData slaveInfo, out List<ActuatorData> actuatorList, out ErrorData errData)
        {
            bool result = true;
            errData = null;
            CommandType comType = CommandType.SystemIactCommand;
            // Both outputs are created before validation, so even a ParameterError return gives
            // the caller non-null objects.
            slaveInfo = new SlaveControllerData(slaveNo);
            actuatorList = new List<ActuatorData>();

            // The slave range here is a fixed 1 to 99, not Constants.MaxSlaveNum as in the symbol
            // methods.
            if (slaveNo < 1 || 99 < slaveNo)
            {
                errData = new ErrorData(comType, ErrorType.ParameterError);
                return false;
            }

            StringBuilder strCmd = new StringBuilder(MaxCommandLength);

            #region 送信コマンド作成
            strCmd.Append(SystemIactCommand).Append(" ");
            // The slave number is padded to two digits, so slave 5 is sent as SYSTEM IACT 05.
            strCmd.Append($"{slaveNo:D2}");
            #endregion

            string receiveData;
            bool isFatal;
            if (pipeControl.SendAndReceiveData("1", strCmd.ToString(), out receiveData, out isFatal))
            {
                string[] receiveStrings = receiveData.Split(new Char[] { ',' });
                // At least 7 fields are needed: the controller code, the sensor mask and the five
                // fields of one axis. A shorter reply is decoded as an error reply.
                if (receiveStrings.Length >= 7)
                {
                    // SYSTEM_IACT_[xx] <Controller-Code>,<Sensor-Information>,<Actuator-Type-Axis1>,<Actuator-Type-Axis2>,..,<Actuator-Type-Axis8> EOT
                    // <Controller-Code>:16進数4桁 <Sensor-Information>:10進数1〜3バイト
                    // <Controller-Code>:Xb型以外の場合は下２桁に00が付き、n型の場合は下２桁にnがつく
                    // <Actuator-Type-AxisX> = 軸Xの条件データ 各軸20bit(16進数)
                    //                       = 軸X 4バイト Type-Code 4バイト Book 1バイト Max-Load 1バイト も連結したもの
                    // <Type-Code> = アクチュエータの型コード 16bit (16進数4桁)
                    // <Book> = Book種別のコード（1bit）（10進数1桁）
                    // <Max-Load> = 加速度-最大積載量の組み合わせ番号（8bit）（10進数2桁）

                    try
                    {
                        // index walks the comma-separated fields in order: field 0 is the
                        // controller code, field 1 the sensor mask, and the axis blocks start at
                        // field 2.
                        int index = 0;

                        // コントローラ番号
                        string controllerCode = receiveStrings[index++];
                        // Codes of five or more characters lose their last four, so 12340000
                        // becomes 1234; a four-character code is parsed whole.
                        if (controllerCode.Length >= 5)
                        {
                            // 型コード（n型の場合は末尾２桁が「nかN」）を除いたコードを返す
                            controllerCode = controllerCode.Substring(0, controllerCode.Length - 4);
                        }

                        ushort slaveControllerCode;
                        // The remaining code is parsed as a hexadecimal ushort, and a value that
                        // does not parse gives WrongData. The sensor mask below is also read as
                        // hexadecimal, and a bad mask throws into the catch below.
                        if (ushort.TryParse(controllerCode, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out slaveControllerCode))
                        {
                            //スレーブ内のコントローラタイプ
                            slaveInfo.ControllerCode = slaveControllerCode;
                            slaveInfo.ControllerType = TransferCodeToControllerName.GetControllerName((ushort)slaveInfo.ControllerCode);
                            _log.DebugFormat("SlaveControllerType: {0} ({1:X4}h)", slaveInfo.ControllerType, slaveInfo.ControllerCode);

                            // センサー情報
                            uint sensorData = uint.Parse(receiveStrings[index++], NumberStyles.AllowHexSpecifier);

                            // スレーブに接続したアクチュエータを格納する
                            for (int i = 0; i < 8; i++)
                            {
                                // Bit i of the mask selects axis i, so a mask of A (10) enables
                                // axes 1 and 3. Axis i's fields start at 2 + 5i, so at least 7 +
                                // 5i fields must exist for the axis to be read.
                                if (((sensorData >> i) & 0x01) == 0x01 && receiveStrings.Length >= (index + 5))
                                {
                                    ActuatorData actData = new ActuatorData(slaveNo);
                                    // SlaveAxisNo is the 0-based loop position, 0 to 7, inside the
                                    // slave.
                                    actData.SlaveAxisNo = i; // スレーブ内の軸No 保持しているデータがスレーブ側の軸なので詰めて格納されている
                                    // スレーブに接続したアクチュエータ情報からアクチュエータ型式名
                                    string actuatorTypeName;
                                    ushort std1;
                                    string driverType;
                                    // The five fields at index are decoded into a type name, the
                                    // std1 value and a driver type; see GetActuatorTypeName for
                                    // the field layout.
                                    if (GetActuatorTypeName(receiveStrings, index, out actuatorTypeName, out std1, out driverType))
                                    {
                                        _log.Debug($"actuatorTypeName: {actuatorTypeName} driverType: {driverType}");
                                        actData.ActuatorTypeName = actuatorTypeName;
                                        actData.std1 = std1;
                                        actData.DriverType = driverType;
                                        actuatorList.Add(actData);
                                    }
                                    else
                                    {
                                        actData.ActuatorTypeName = string.Empty;
                                    }
                                }
                                else
                                {
                                    // A cleared mask bit, or a reply too short to hold this axis,
                                    // adds null so that the caller can see the axis had no data.
                                    actuatorList.Add(null); // コントローラに軸が接続されていなければ Nullをいれる
                                }

                                // The index advances by 5 for every axis whether or not its bit is
                                // set, so each axis has a fixed position: axis 3's fields start at
                                // 2 + 15 = 17.
                                index += 5;
                            }
                        }
                        else
                        {
                            result = false;
                            errData = new ErrorData(comType, ErrorType.WrongData);
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception while parsing, such as a bad sensor mask, becomes
                        // WrongData; entries already added stay in actuatorList.
                        result = false;
                        errData = new ErrorData(comType, ErrorType.WrongData);
                    }                    
                }
                else
                {
                    result = false;
                    errData = GetErrorResponseData(comType, receiveData);
                }
            }
            else
            {
                result = false;
                errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
            }

            return result;
        }

        /// <summary>
        /// スレーブに接続されているアクチュエータの情報を返す
        /// </summary>
        /// <param name="slaveNo">スレーブ番号</param>
        /// <param name="slaveInfo">スレーブコントローラ情報</param>
        /// <param name="actuatorList">軸に接続したアクチュエータ情報のリスト</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool GetActuatorImplementation2(int slaveNo, out SlaveControllerData slaveInfo, out List<ActuatorData2> actuatorList, out ErrorData errData)
        {
            bool result = true;
            errData = null;
            CommandType comType = CommandType.SystemIactCommand;
            slaveInfo = new SlaveControllerData(slaveNo);
            // As in the first version, the outputs exist before validation; this version uses
            // ActuatorData2, which holds the extra fields read by GetSpecialActuatorData.
            actuatorList = new List<ActuatorData2>();

            if (slaveNo < 1 || 99 < slaveNo)
            {
                errData = new ErrorData(comType, ErrorType.ParameterError);
                return false;
            }

            StringBuilder strCmd = new StringBuilder(MaxCommandLength);

            #region 送信コマンド作成
            strCmd.Append(SystemIactCommand).Append(" ");
            strCmd.Append($"{slaveNo:D2}");
            #endregion

            string receiveData;
            bool isFatal;
            if (pipeControl.SendAndReceiveData("1", strCmd.ToString(), out receiveData, out isFatal))
            {
                string[] receiveStrings = receiveData.Split(new Char[] { ',' });
                // This reply format uses 15 fields per axis, so the minimum is 17: the code, the
                // mask and one full axis block.
                if (receiveStrings.Length >= 17)
                {
                    // SYSTEM_IACT_[xx] <Controller-Code>,<Sensor-Information>,<Actuator-Type-Axis1>,<Actuator-Type-Axis2>,..,<Actuator-Type-Axis8> EOT
                    // <Controller-Code>:16進数4桁 <Sensor-Information>:10進数1〜3バイト
                    // <Controller-Code>:Xb型以外の場合は下２桁に00が付き、n型の場合は下２桁にnがつく
                    // <Actuator-Type-AxisX> = 軸Xの条件データ 各軸20bit(16進数)
                    //                       = 軸X 4バイト Type-Code 4バイト Book 1バイト Max-Load 1バイト も連結したもの
                    // <Type-Code> = アクチュエータの型コード 16bit (16進数4桁)
                    // <Book> = Book種別のコード（1bit）（10進数1桁）
                    // <Max-Load> = 加速度-最大積載量の組み合わせ番号（8bit）（10進数2桁）

                    try
                    {
                        int index = 0;

                        // コントローラ番号
                        string controllerCode = receiveStrings[index++];
                        if (controllerCode.Length >= 5)
                        {
                            // 型コード（n型の場合は末尾２桁が「nかN」）を除いたコードを返す
                            controllerCode = controllerCode.Substring(0, controllerCode.Length - 4);
                        }

                        ushort slaveControllerCode;
                        if (ushort.TryParse(controllerCode, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out slaveControllerCode))
                        {
                            //スレーブ内のコントローラタイプ
                            slaveInfo.ControllerCode = slaveControllerCode;
                            slaveInfo.ControllerType = TransferCodeToControllerName.GetControllerName((ushort)slaveInfo.ControllerCode);
                            _log.DebugFormat("SlaveControllerType: {0} ({1:X4}h)", slaveInfo.ControllerType, slaveInfo.ControllerCode);

                            // センサー情報
                            uint sensorData = uint.Parse(receiveStrings[index++], NumberStyles.AllowHexSpecifier);

                            // スレーブに接続したアクチュエータを格納する
                            for (int i = 0; i < 8; i++)
                            {
                                // Axis i's block starts at 2 + 15i and needs 15 fields, so for
                                // example axis 1 requires at least 32 fields in the reply.
                                if (((sensorData >> i) & 0x01) == 0x01 && receiveStrings.Length >= (index + 15))
                                {
                                    ActuatorData2 actData = new ActuatorData2(slaveNo);
                                    actData.SlaveAxisNo = i; // スレーブ内の軸No 保持しているデータがスレーブ側の軸なので詰めて格納されている
                                    // スレーブに接続したアクチュエータ情報からアクチュエータ型式名
                                    string actuatorTypeName;
                                    ushort std1;
                                    string driverType;
                                    if (GetActuatorTypeName(receiveStrings, index, out actuatorTypeName, out std1, out driverType))
                                    {
                                        _log.Debug($"actuatorTypeName: {actuatorTypeName} driverType: {driverType}");
                                        actData.ActuatorTypeName = actuatorTypeName;
                                        actData.std1 = std1;
                                        actData.DriverType = driverType;
                                    }
                                    else
                                    {
                                        // Unlike the first version, an axis whose type fields do
                                        // not decode is still added, with an empty type name, so
                                        // its extra data is kept.
                                        actData.ActuatorTypeName = string.Empty;
                                    }
                                    // The ten fields after the five type fields fill the unit,
                                    // robot, synchro, multi-slider and serial properties.
                                    GetSpecialActuatorData(receiveStrings, index, ref actData);
                                    actuatorList.Add(actData);
                                }
                                else
                                {
                                    actuatorList.Add(null); // コントローラに軸が接続されていなければ Nullをいれる
                                }

                                // A 15-field stride for every axis keeps positions fixed: axis 2
                                // starts at 2 + 30 = 32.
                                index += 15;
                            }
                        }
                        else
                        {
                            result = false;
                            errData = new ErrorData(comType, ErrorType.WrongData);
                        }
                    }
                    catch (Exception)
                    {
                        result = false;
                        errData = new ErrorData(comType, ErrorType.WrongData);
                    }
                }
                else
                {
                    result = false;
                    errData = GetErrorResponseData(comType, receiveData);
                }
            }
            else
            {
                result = false;
                errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
            }

            return result;
        }

        /// <summary>
        /// 変地われたIACT応答からstd1を判断してアクチュエータ型式を出力する
        /// </summary>
        /// <param name="receiveStrings">受け取ったIACT応答を分割した配列</param>
        /// <param name="index">std1の最初の要素番号</param>
        /// <param name="actuatorTypeName">アクチュエータ型式名</param>
        /// <param name="std1">std1</param>
        /// <param name="typeofDriver">アクチュエータのドライバタイプ</param>
        /// <returns>真偽値</returns>
        private bool GetActuatorTypeName(string[] receiveStrings, int index, out string actuatorTypeName, out ushort std1, out string typeofDriver)
        {
            // All outputs get defaults first, so any false return leaves an empty name, a std1 of
            // 0 and an empty driver type.
            actuatorTypeName = string.Empty;
            std1 = 0;
            typeofDriver = string.Empty;

            // std1 + book で8バイト
            string str = receiveStrings[index++];
            // The first field must be exactly 8 characters; it is read twice, once for std1 and
            // once for the whole type code.
            if(str.Length != 8)
            {
                return false;
            }

            // std1 is the last four hexadecimal characters: 0012ABCD gives 0xABCD.
            string strStd1 = str.Substring(4);
            ushort valueStd1;
            if (!ushort.TryParse(strStd1, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out valueStd1))
            {
                _log.Error($"parse error {strStd1}");
                return false;
            }
            std1 = valueStd1;

            uint typeCode;
            // The whole 8-character field is also parsed as a uint type code: 0012ABCD gives
            // 0x0012ABCD.
            if (!uint.TryParse(str, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out typeCode))
            {
                _log.Error($"parse error {str}");
                return false;
            }

            // The second field is read only to move the index forward; its value is not used.
            str = receiveStrings[index++];

            // maxload + 何か
            str = receiveStrings[index++];
            // An 8-character third field contributes its first four characters, so 00340000 gives
            // std2 0x0034. A field of any other length must parse whole as a hexadecimal ushort.
            if (str.Length == 8)
            {
                str = str.Substring(0,4);
            }
            ushort std2;
            if (!ushort.TryParse(str, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out std2))
            {
                _log.Error($"parse error");
                return false;
            }

            // book
            str = receiveStrings[index++];
            // The fourth field must be a single character, and only 0 or 1 are accepted as the
            // book value.
            if (str.Length != 1)
            {
                return false;
            }

            uint book;
            if(str == "0")
            {
                book = 0x00;
            }
            else if(str == "1")
            {
                book = 0x01;
            }
            else
            {
                return false;
            }


             // max load
             str = receiveStrings[index++];
            // The fifth field must be two characters parsed as hexadecimal, and the value must not
            // exceed 100. So 64 (100) passes, 65 (101) fails, and FF (255) fails.
            if (str.Length != 2)
            {
                return false;
            }

            uint maxload;
            if (!uint.TryParse(str, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out maxload))
            {
                return false;
            }
            if(maxload > 100)
            {
                return false;
            }

            TransferStnToTypeName.TypeOfDriver type = default(TransferStnToTypeName.TypeOfDriver);
            // The lookup also reports the driver type through the ref argument, which starts at
            // the enum default.
            actuatorTypeName = TransferStnToTypeName.GetActuatorTypeName(typeCode, std2, book, maxload, ref type);
            if (actuatorTypeName == string.Empty)
            {
                // An unknown combination still returns true, with the name ---- stored, so the
                // caller cannot tell it from a decoded name by the return value alone.
                actuatorTypeName = UnknownActuatorTypeName;
            }
            // The driver type is returned as its enum member name in text.
            typeofDriver = type.ToString();

            _log.DebugFormat("GetActuatorTypeName: {0:X}h {1:X}h {2:X}h {3:X}h {4}", typeCode, std2, book, maxload, typeofDriver);

            return true;
        }

        /// <summary>
        /// 通常アクチュエータでは返事が来ないメンテを含む様々な値を返す
        /// </summary>
        /// <param name="receiveStrings">受け取ったIACT応答を分割した配列</param>
        /// <param name="index">std1の最初の要素番号</param>
        /// <param name="actData">アクチュエータ情報</param>
        /// <returns>真偽値</returns>
        private bool GetSpecialActuatorData(string[] receiveStrings, int index, ref ActuatorData2 actData)
        {
            //数値でないアクチュエータ型式名は5データ分進める
            index += 5;

            // 内部位置ユニット種別
            int unitType;
            // The first five fields of the block belong to the type name, so reading starts at
            // index + 5. The nine values that follow are decimal, and each one that fails to parse
            // leaves its property at the value it already had.
            if (int.TryParse(receiveStrings[index++], out unitType))
            {
                // Enum.ToObject does not check that the number is a defined member, so an
                // unexpected code is stored as a raw enum value.
                actData.UnitType = (UnitPairType)Enum.ToObject(typeof(UnitPairType), unitType);
            }

            // 内部位置ユニット軸薄
            int unitAxisNo;
            if (int.TryParse(receiveStrings[index++], out unitAxisNo))
            {
                actData.UnitAxisNo = unitAxisNo;
            }

            // 内部位置ユニットロボットタイプ（位相???）
            int robotType;
            if (int.TryParse(receiveStrings[index++], out robotType))
            {
                actData.RobotType = (CombiRobotType)Enum.ToObject(typeof(CombiRobotType), robotType);
            }

            // 内部位置ユニットアブソ・インクリ（位相軸コード???）
            int robotAxisNo;
            if (int.TryParse(receiveStrings[index++], out robotAxisNo))
            {
                actData.RobotAxisNo = robotAxisNo;
            }

            // 外部駆動ユニット種別
            int syncroAxisType;
            if (int.TryParse(receiveStrings[index++], out syncroAxisType))
            {
                actData.SyncroAxisType = (SynchroAxisType)Enum.ToObject(typeof(SynchroAxisType), syncroAxisType);
            }

            // multislider搬送台使用数
            int multiSliderTotal;
            if (int.TryParse(receiveStrings[index++], out multiSliderTotal))
            {
                actData.MultiSliderTotal = multiSliderTotal;
            }

            // multisliderスレーブ内軸番号
            int multiSliderNo;
            if (int.TryParse(receiveStrings[index++], out multiSliderNo))
            {
                actData.MultiSliderNo = multiSliderNo;
            }

            // multisliderオーバーアプローチ 上限（プラス方向）
            int mSOverApproachPlus;
            if (int.TryParse(receiveStrings[index++], out mSOverApproachPlus))
            {
                actData.MSOverApproachPlus = mSOverApproachPlus;
            }

            // multisliderオーバーアプローチ 下限（マイナス方向）
            int mSOverApproachMinus;
            if (int.TryParse(receiveStrings[index++], out mSOverApproachMinus))
            {
                actData.MSOverApproachMinus = mSOverApproachMinus;
            }

            // アクチュエータの製造番号
            string serial = receiveStrings[index++];
            // The tenth field, the fifteenth of the block, is the serial text, reformatted before
            // it is stored.
            actData.ActuatorSerial = ConvertSerialString(serial);

            // The method always returns true, and GetActuatorImplementation2 ignores the value.
            return true;
        }

        /// <summary>
        /// アクチュエータの製造番号をありめてかけるような形式に変換する
        /// </summary>
        /// <param name="serial">製造番号</param>
        /// <returns></returns>
        private string ConvertSerialString(string serial)
        {
            // Only a 16-character serial is reformatted; a serial of any other length is returned
            // unchanged.
            if(serial.Length != 16)
            {
                return serial;
            }

            string retString = string.Empty;

            // Each 4-character group is reversed in place while the group order is kept, so
            // ABCDEFGHIJKLMNOP becomes DCBAHGFELKJIPONM.
            for (int i = 0; i < serial.Length; i += 4)
            {
                char[] ch = serial.Substring(i, 4).ToCharArray();
                Array.Reverse(ch);
                retString = $"{retString}{new string(ch)}";
            }

            return retString;
        }

        /// <summary>
        /// PC側バッファメモリ上にあるライトデータならりードエリアの格納期間の空き容量（＝送信可能残バイト数）
        /// と，PC側バッファメモリ上にあるリードデータの格納エリアの使用容量（＝受信可能バイト数）を返す
        /// </summary>
        /// <param name="sendableByte">PC側バッファメモリ上にあるライトデータならりードエリアの格納期間の空き容量</param>
        /// <param name="receivableByte">リードデータの格納エリアの使用容量</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool GetFENROREXProtocolReceivableByteNum(out uint sendableByte, out uint receivableByte, out ErrorData errData)
        {
            bool result = true;
            errData = null;
            CommandType comType = CommandType.SystemIbcmCommand;
            sendableByte = 0;
            receivableByte = 0;

            // The request has no arguments.
            string strCmd = SystemIbcmCommand;            

            #region 送信コマンド作成
            #endregion

            string receiveData;
            bool isFatal;
            if (pipeControl.SendAndReceiveData("1", strCmd, out receiveData, out isFatal))
            {
                string[] receiveStrings = receiveData.Split(new Char[] { ',' });
                // The reply must be two comma-separated fields, such as 256,128, giving sendable
                // 256 and receivable 128.
                if (receiveStrings.Length == 2)
                {
                    // Both fields are parsed as decimal. If the first field fails, the second is
                    // not parsed and both outputs stay 0. If only the second fails, sendableByte
                    // keeps its parsed value while WrongData is returned.
                    if (!uint.TryParse(receiveStrings[0], out sendableByte) || !uint.TryParse(receiveStrings[1], out receivableByte))
                    {
                        result = false;
                        errData = new ErrorData(comType, ErrorType.WrongData);
                    }
                }
                else
                {
                    result = false;
                    errData = GetErrorResponseData(comType, receiveData);
                }
            }
            else
            {
                result = false;
                errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
            }

            return result;
        }

        /// <summary>
        /// 軸グループの構成を設定
        /// </summary>
        /// <param name="groupNo">グループ番号</param>
        /// <param name="groupUnitNo">グループ内の軸番号</param>
        /// <param name="axisAvailable">対象軸の有効(1)/無効(0)</param>
        /// <param name="slaveUnitNo">対象軸を有するユニット番号</param>
        /// <param name="slaveAxisNo">対象軸を有するユニット内の軸番号</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool SetAxisGroupParameter(int groupNo, int groupUnitNo, uint axisAvailable, uint slaveUnitNo, uint slaveAxisNo, out ErrorData errData)
        {
            bool result = true;
            errData = null;
            CommandType comType = CommandType.ParaChgAxisGroupCommand;

            // Accepted ranges are group 1 to 32, slot 1 to 8, flag 0 or 1, unit 0 to 99 and unit
            // axis 0 to 7. Out-of-range values return ParameterError before packing.
            if (groupNo < 1 || 32 < groupNo || groupUnitNo < 1 || 8 < groupUnitNo || axisAvailable < 0 || 1 < axisAvailable || slaveUnitNo < 0 || 99 < slaveUnitNo || slaveAxisNo < 0 || 7 < slaveAxisNo)
            {
                errData = new ErrorData(comType, ErrorType.ParameterError);
                return false;
            }

            // The value is packed as flag in bits 0 to 7, unit in bits 8 to 15 and unit axis in
            // bits 16 to 23. Flag 1, unit 5 and axis 3 give 0x00030501.
            uint paramData = axisAvailable;
            paramData |= (slaveUnitNo << 8);
            paramData |= (slaveAxisNo << 16);

            StringBuilder strCmd = new StringBuilder(MaxCommandLength);

            #region 送信コマンド作成
            strCmd.Append(ParameterChangeCommand).Append(" ");
            // The command uses parameter type 3, the group, a fixed 0 and the slot. For example,
            // group 4, slot 2 and the value above give PARA CHG 3 4 0 2 00030501.
            strCmd.Append(3).Append(" ");
            strCmd.Append(groupNo).Append(" ");
            strCmd.Append("0").Append(" ");
            strCmd.Append(groupUnitNo).Append(" ");
            strCmd.Append(string.Format("{0:X8}", paramData));
            #endregion

            string receiveData;
            bool isFatal;
            if (pipeControl.SendAndReceiveData("1", strCmd.ToString(), out receiveData, out isFatal))
            {
                if (receiveData == OKResponse)
                {
                }
                else
                {
                    result = false;
                    errData = GetErrorResponseData(comType, receiveData);
                }
            }
            else
            {
                result = false;
                errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
            }

            return result;
        }

        /// <summary>
        /// グループ軸数を設定
        /// </summary>
        /// <param name="groupNo">グループ番号</param>
        /// <param name="maxAxisNo">最大軸数</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool SetGroupMaxParameter(int groupNo, int maxAxisNo, out ErrorData errData)
        {
            bool result = true;
            errData = null;
            CommandType comType = CommandType.ParaChgAxisGroupCommand;

            // Groups are 1 to 32 and the axis count is 0 to 8.
            if (groupNo < 1 || 32 < groupNo || maxAxisNo < 0 || 8 < maxAxisNo)
            {
                errData = new ErrorData(comType, ErrorType.ParameterError);
                return false;
            }

            StringBuilder strCmd = new StringBuilder(MaxCommandLength);

            #region 送信コマンド作成
            strCmd.Append(ParameterChangeCommand).Append(" ");
            strCmd.Append(3).Append(" ");
            strCmd.Append(groupNo).Append(" ");
            strCmd.Append("0").Append(" ");
            // Slot 9 holds the axis count, next to slots 1 to 8 that SetAxisGroupParameter fills
            // with members; a count of 4 is sent as 00000004.
            strCmd.Append(9).Append(" ");
            strCmd.Append(string.Format("{0:X8}", maxAxisNo));
            #endregion

            string receiveData;
            bool isFatal;
            if (pipeControl.SendAndReceiveData("1", strCmd.ToString(), out receiveData, out isFatal))
            {
                if (receiveData == OKResponse)
                {
                }
                else
                {
                    result = false;
                    errData = GetErrorResponseData(comType, receiveData);
                }
            }
            else
            {
                result = false;
                errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
            }

            return result;
        }

        /// <summary>
        /// 軸グループの構成を返す
        /// </summary>
        /// <param name="groupNo">グループ番号</param>
        /// <param name="groupAxisList">実際に軸グループを構成しているユニット情報</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool GetAxisGroupParameter(int groupNo, out List<ActuatorData> groupAxisList, out ErrorData errData)
        {
            bool result = true;
            errData = null;
            // The list is created before validation, and on success it always holds exactly 8
            // entries in slot order.
            groupAxisList = new List<ActuatorData>();
            CommandType comType = CommandType.ParaDspAxisGroupCommand;

            if (groupNo < 1 || 32 < groupNo)
            {
                errData = new ErrorData(comType, ErrorType.ParameterError);
                return false;
            }

            StringBuilder strCmd = new StringBuilder(MaxCommandLength);

            #region 送信コマンド作成
            // The request reads 8 values starting at slot 1 of group g, with axis field 0: PARA
            // DSP 3 g 0 1 8.
            strCmd.Append(ParameterDisplayCommand).Append(" ");
            strCmd.Append(3).Append(" ");
            strCmd.Append(groupNo).Append(" ");
            strCmd.Append("0").Append(" ");
            strCmd.Append("1").Append(" ");
            strCmd.Append("8");
            #endregion

            string receiveData;
            bool isFatal;
            if (pipeControl.SendAndReceiveData("1", strCmd.ToString(), out receiveData, out isFatal))
            {
                string[] receiveStrings = receiveData.Split(new Char[] { ',' });
                // The reply must hold exactly 8 fields. Any other count, including an ERROR-
                // reply, gives WrongData without decoding an error code.
                if (receiveStrings.Length == 8)
                {
                    foreach (string str in receiveStrings)
                    {
                        uint value;
                        if (uint.TryParse(str, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
                        {
                            // Bit 0 marks the slot as used, which is the same flag that
                            // SetAxisGroupParameter packs.
                            if ((value & 0x00_00_00_01) == 0x00_00_00_01)
                            {
                                //最終bitが1の場合はグループで軸番号設定されているので
                                //ユニット番号と軸番号を取得する
                                uint unitNo = (value & 0x00_00_FF_00) >> 8;
                                // Unpacking reverses SetAxisGroupParameter: 00030501 gives unit 5
                                // and unit axis 3.
                                uint axisNo = (value & 0x00_FF_00_00) >> 16;
                                // The unit number goes into the constructor argument that
                                // GetActuatorImplementation fills with the slave number.
                                ActuatorData act1 = new ActuatorData((int)unitNo);
                                act1.SlaveAxisNo = (int)axisNo;
                                groupAxisList.Add(act1);
                            }
                            else
                            {
                                // Unused slots and values that do not parse both add null, so list
                                // positions always match slots 1 to 8.
                                groupAxisList.Add(null);
                            }
                        }
                        else
                        {
                            groupAxisList.Add(null);
                        }
                    }
                }
                else
                {
                    // A reply with the wrong field count returns WrongData, and the list keeps no
                    // entries.
                    result = false;
                    errData = new ErrorData(comType, ErrorType.WrongData);
                }
            }
            else
            {
                result = false;
                errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
            }

            return result;
        }
        /// <summary>
        /// グループ軸数を返す
        /// </summary>
        /// <param name="groupNo">グループ番号</param>
        /// <param name="maxAxisNo">最大軸数</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool GetGroupMaxParameter(int groupNo, out int maxAxisNo, out ErrorData errData)
        {
            bool result = true;
            errData = null;
            maxAxisNo = 0;
            CommandType comType = CommandType.ParaDspAxisGroupCommand;

            if (groupNo < 1 || 32 < groupNo)
            {
                errData = new ErrorData(comType, ErrorType.ParameterError);
                return false;
            }

            StringBuilder strCmd = new StringBuilder(MaxCommandLength);

            #region 送信コマンド作成
            strCmd.Append(ParameterDisplayCommand).Append(" ");
            strCmd.Append(3).Append(" ");
            strCmd.Append(groupNo).Append(" ");
            strCmd.Append("0").Append(" ");
            strCmd.Append(9).Append(" ");
            // The request reads one value from slot 9: PARA DSP 3 g 0 9 1.
            strCmd.Append("1");
            #endregion

            string receiveData;
            bool isFatal;
            if (pipeControl.SendAndReceiveData("1", strCmd.ToString(), out receiveData, out isFatal))
            {
                string[] receiveStrings = receiveData.Split(new Char[] { ',' });
                // A reply without commas always splits into one field, so an error reply reaches
                // the hexadecimal parse and becomes WrongData. A valid reply such as 00000004
                // yields 4.
                if (receiveStrings.Length == 1)
                {
                    uint value;
                    if (uint.TryParse(receiveStrings[0], NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
                    {
                        maxAxisNo = (int)value;
                    }
                    else
                    {
                        result = false;
                        errData = new ErrorData(comType, ErrorType.WrongData);
                    }
                }
                else
                {
                    result = false;
                    errData = new ErrorData(comType, ErrorType.WrongData);
                }
            }
            else
            {
                result = false;
                errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
            }

            return result;
        }

        /// <summary>
        /// 軸毎の出荷後移動回数，起動中軌跡長，起動時間長，励振時間長の設定値を返す
        /// </summary>
        /// <param name="groupNo">グループ番号</param>
        /// <param name="groupAxisNo">軸グループ内軸番号</param>
        /// <param name="moveCount">出荷後移動回数</param>
        /// <param name="mileage">起動中軌跡長</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool GetAlarmTimingParameter(int groupNo, int groupAxisNo, out int moveCount, out int mileage, out ErrorData errData)
        {
            bool result = true;
            errData = null;
            moveCount = 0;
            mileage = 0;
            CommandType comType = CommandType.ParaDspMaintenanceCommand;

            // Groups are 1 to 32 and axes within the group are 1 to 8. The axis is sent 0-based
            // below.
            if (groupNo < 1 || 32 < groupNo || groupAxisNo < 1 || 8 < groupAxisNo)
            {
                errData = new ErrorData(comType, ErrorType.ParameterError);
                return false;
            }

            StringBuilder strCmd = new StringBuilder(MaxCommandLength);

            #region 送信コマンド作成
            strCmd.Append(ParameterDisplayCommand).Append(" ");
            // The request names the axis parameter type, the group, the axis minus one, the
            // move-count parameter number in hexadecimal and a count of 2, so that two consecutive
            // values come back.
            strCmd.Append((int)ParameterType.ParamTypeAxis).Append(" ");
            strCmd.Append(groupNo).Append(" ");
            strCmd.Append(groupAxisNo - 1).Append(" ");
            strCmd.Append(string.Format("{0:X}", (int)ParaNo.ParaNoAlarmMoveCount));
            strCmd.Append(" ");
            strCmd.Append("2");
            #endregion

            string receiveData;
            bool isFatal;
            if (pipeControl.SendAndReceiveData("1", strCmd.ToString(), out receiveData, out isFatal))
            {
                string[] receiveStrings = receiveData.Split(new Char[] { ',' });
                if (receiveStrings.Length == 2)
                {
                    // Both hexadecimal fields are parsed before either output is set, so a failure
                    // on the second field leaves both outputs at 0.
                    uint[] values = new uint[2];
                    for (int i = 0; i < receiveStrings.Length; i++)
                    {
                        if (!uint.TryParse(receiveStrings[i], NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out values[i]))
                        {
                            result = false;
                            errData = new ErrorData(comType, ErrorType.WrongData);
                            break;
                        }
                    }

                    if (result)
                    {
                        // The first value is the move count and the second is the mileage, in the
                        // order the reply lists them.
                        moveCount = (int)values[0];
                        mileage = (int)values[1];
                    }
                }
                else
                {
                    result = false;
                    errData = new ErrorData(comType, ErrorType.WrongData);
                }
            }
            else
            {
                result = false;
                errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
            }

            return result;
        }

        /// <summary>
        /// スレーブパラメータの不揮発メモリ保存
        /// </summary>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool SlaveUnitParameterSave(out ErrorData errData)
        {
            bool result = true;
            errData = null;
            CommandType comType = CommandType.ParaSlaveSaveCommand;

            // The request has no arguments, and the reply must be exactly OK.
            string strCmd = ParameterSlaveSaveCommand;

            #region 送信コマンド作成
            //なし
            #endregion

            string receiveData;
            bool isFatal;
            if (pipeControl.SendAndReceiveData("1", strCmd, out receiveData, out isFatal))
            {
                if (receiveData == OKResponse)
                {
                }
                else
                {
                    result = false;
                    errData = GetErrorResponseData(comType, receiveData);
                }
            }
            else
            {
                result = false;
                errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
            }

            return result;
        }

        /// <summary>
        /// シンクロ指定軸パラメータの読み出し
        /// </summary>
        /// <param name="groupNo">グループ番号</param>
        /// <param name="axisNo">軸番号</param>
        /// <param name="synchroNo">シンクロ番号</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool GetSynchroNoParameter(int groupNo, int axisNo, out int synchroNo, out ErrorData errData)
        {
            errData = null;
            synchroNo = 0;
            Collection<int> parameterLst = null;
            CommandType comType = CommandType.ParaDspSynchroNoCommand;

            // These axis-parameter wrappers accept only groups 1 and 2, narrower than the 0 to 32
            // that GetParameterData allows, and axes 1 to 8.
            if (groupNo < 1 || 2 < groupNo || axisNo < 1 || 8 < axisNo)
            {
                errData = new ErrorData(comType, ErrorType.ParameterError);
                return false;
            }

            // The axis is converted to 0-based before the shared reader builds the command, so
            // axis 1 is sent as 0.
            bool result = GetParameterData(comType, ParameterType.ParamTypeAxis, groupNo, axisNo-1, (int)ParaNo.ParaNoSynchroTarget, (int)ParaCnt.ParaCntDataOne, out parameterLst, out errData);
            if (result)
            {
                // One value is requested, and GetParameterData succeeds only when exactly one
                // value came back, so index 0 is always present here.
                synchroNo = parameterLst[0];
            }

            return result;
        }

        /// <summary>
        /// ユニット組み合わせ番号パラメータの読み出し
        /// </summary>
        /// <param name="groupNo">グループ番号</param>
        /// <param name="axisNo">軸番号</param>
        /// <param name="unitCombiNo">ユニットの組み合わせ番号</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool GetUnitCombinationNoParameter(int groupNo, int axisNo, out int unitCombiNo, out ErrorData errData)
        {
            errData = null;
            unitCombiNo = 0;
            Collection<int> parameterLst = null;
            CommandType comType = CommandType.ParaDspUnitCombiNoCommand;

            // The same group 1-2 and axis 1-8 limits apply as for the synchro read.
            if (groupNo < 1 || 2 < groupNo || axisNo < 1 || 8 < axisNo)
            {
                errData = new ErrorData(comType, ErrorType.ParameterError);
                return false;
            }

            // The same 0-based axis conversion as in GetSynchroNoParameter applies, with only the
            // parameter number changed.
            bool result = GetParameterData(comType, ParameterType.ParamTypeAxis, groupNo, axisNo-1, (int)ParaNo.ParaNoUnitCombinationNo, (int)ParaCnt.ParaCntDataOne, out parameterLst, out errData);
            if (result)
            {
                unitCombiNo = parameterLst[0];
            }

            return result;
        }

        /// <summary>
        /// マルチスライダのオーバーアプローチ設定値パラメータの読み出し
        /// </summary>
        /// <param name="groupNo">グループ番号</param>
        /// <param name="axisNo">軸番号</param>
        /// <param name="overAppPlus">マルチスライダ過進量（プラス方向）(mm)</param>
        /// <param name="overAppMinus">マルチスライダ過信量（マイナス方向）(mm)</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool GetMSOverApproachParameter(int groupNo, int axisNo, out int overAppPlus, out int overAppMinus, out ErrorData errData)
        {
            errData = null;
            overAppPlus = 0;
            overAppMinus = 0;
            Collection<int> parameterLst = null;
            CommandType comType = CommandType.ParaDspMSOverApproachCommand;

            // The same group 1-2 and axis 1-8 limits apply.
            if (groupNo < 1 || 2 < groupNo || axisNo < 1 || 8 < axisNo)
            {
                errData = new ErrorData(comType, ErrorType.ParameterError);
                return false;
            }

            bool result = GetParameterData(comType, ParameterType.ParamTypeAxis, groupNo, axisNo-1, (int)ParaNo.ParaNoMSOverApproach, (int)ParaCnt.ParaCntDataOne, out parameterLst, out errData);
            if (result)
            {
                // One byte holds both limits: the low nibble is the plus side and the high nibble
                // the minus side. So 0x53 gives plus 3 and minus 5, and any bits above the low
                // byte are ignored.
                overAppPlus  = parameterLst[0] & 0x0F;
                overAppMinus = (parameterLst[0] & 0xF0) >> 4;
            }

            return result;
        }

        /// <summary>
        /// ロボットタイプパラメータを設定
        /// </summary>
        /// <param name="groupNo">グループ番号</param>
        /// <param name="axisNo">軸番号</param>
        /// <param name="robotType">コンビロボットのロボットタイプ</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool SetRobotTypeParameter(int groupNo, int axisNo, int robotType, out ErrorData errData)
        {
            errData = null;
            Collection<int> paramList = new Collection<int>();
            CommandType comType = CommandType.ParaChgRobotTypeCommand;

            // Groups 1 and 2 and axes 1 to 8 are accepted; robotType itself is not range-checked.
            if (groupNo < 1 || 2 < groupNo || axisNo < 1 || 8 < axisNo)
            {
                errData = new ErrorData(comType, ErrorType.ParameterError);
                return false;
            }

            paramList.Add(robotType);

            // Unlike the other setters, this call uses the axis-group parameter type and passes
            // axisNo as given rather than minus one.
            return SetParameterData(comType, ParameterType.ParamTypeAxisGroup, groupNo, axisNo, (int)ParaNo.ParaNoRobotType, (int)ParaCnt.ParaCntDataOne, paramList, out errData);
        }

        /// <summary>
        /// シンクロ指定軸パラメータのシンクロ番号を設定
        /// </summary>
        /// <param name="groupNo">グループ番号</param>
        /// <param name="axisNo">軸番号</param>
        /// <param name="synchroNo">シンクロ番号</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool SetSynchroNoParameter(int groupNo, int axisNo, int synchroNo, out ErrorData errData)
        {
            errData = null;
            Collection<int> paramList = new Collection<int>();
            CommandType comType = CommandType.ParaChgSynchroNoCommand;

            if (groupNo < 1 || 2 < groupNo || axisNo < 1 || 8 < axisNo)
            {
                errData = new ErrorData(comType, ErrorType.ParameterError);
                return false;
            }

            paramList.Add(synchroNo);

            // The axis is converted to 0-based before writing, matching the read in
            // GetSynchroNoParameter.
            return SetParameterData(comType, ParameterType.ParamTypeAxis, groupNo, axisNo-1, (int)ParaNo.ParaNoSynchroTarget, (int)ParaCnt.ParaCntDataOne, paramList, out errData);
        }

        /// <summary>
        /// ユニット組み合わせ番号パラメータを設定
        /// </summary>
        /// <param name="groupNo">グループ番号</param>
        /// <param name="axisNo">軸番号</param>
        /// <param name="unitCombiNo">ユニットの組み合わせ番号</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool SetUnitCombinationNoParameter(int groupNo, int axisNo, int unitCombiNo, out ErrorData errData)
        {
            errData = null;
            Collection<int> paramList = new Collection<int>();
            CommandType comType = CommandType.ParaChgUnitCombiNoCommand;

            if (groupNo < 1 || 2 < groupNo || axisNo < 1 || 8 < axisNo)
            {
                errData = new ErrorData(comType, ErrorType.ParameterError);
                return false;
            }

            paramList.Add(unitCombiNo);

            // The axis is converted to 0-based before writing, matching the read in
            // GetUnitCombinationNoParameter.
            return SetParameterData(comType, ParameterType.ParamTypeAxis, groupNo, axisNo - 1, (int)ParaNo.ParaNoUnitCombinationNo, (int)ParaCnt.ParaCntDataOne, paramList, out errData);
        }

        /// <summary>
        /// マルチスライダのオーバーアプローチ設定値パラメータを設定
        /// </summary>
        /// <param name="groupNo">グループ番号</param>
        /// <param name="axisNo">軸番号</param>
        /// <param name="overAppPlus">マルチスライダ過進量（プラス方向）(mm)</param>
        /// <param name="overAppMinus">マルチスライダ過信量（マイナス方向）(mm)</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        public bool SetMSOverApproachParameter(int groupNo, int axisNo, int overAppPlus, int overAppMinus, out ErrorData errData)
        {
            errData = null;
            Collection<int> paramList = new Collection<int>();
            CommandType comType = CommandType.ParaChgMSOverApproachCommand;

            // Each limit must fit in four bits, 0 to 15, because both limits share one byte.
            if (groupNo < 1 || 2 < groupNo || axisNo < 1 || 8 < axisNo
                || overAppPlus < 0 || 15 < overAppPlus || overAppMinus < 0 || 15 < overAppMinus)
            {
                errData = new ErrorData(comType, ErrorType.ParameterError);
                return false;
            }

            // Minus goes in the high nibble and plus in the low nibble: plus 3 and minus 5 give
            // 0x53 (83), which SetParameterData sends as 53.
            int overAppValue = (overAppMinus << 4) | overAppPlus;
            paramList.Add(overAppValue);

            return SetParameterData(comType, ParameterType.ParamTypeAxis, groupNo, axisNo-1, (int)ParaNo.ParaNoMSOverApproach, (int)ParaCnt.ParaCntDataOne, paramList, out errData);
        }

        /// <summary>
        /// パラメータデータの指定分だけ読み出しを行う
        /// </summary>
        /// <param name="comType">コマンド種別</param>
        /// <param name="paramType">パラメータタイプ</param>
        /// <param name="groupNo">グループ番号</param>
        /// <param name="axisNo">軸番号</param>
        /// <param name="paramNo">パラメータ番号</param>
        /// <param name="paramCnt">パラメータ数</param>
        /// <param name="paramList">取得した指定パラメータ数分の結果リスト（0xAABBOOCCDDのBB。８や９の番号は16進数ではなく10進数のままを格納する</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        private bool GetParameterData(CommandType comType, ParameterType paramType, int groupNo, int axisNo, int paramNo, int paramCnt, out Collection<int> paramList, out ErrorData errData)
        {
            bool result = true;
            errData = null;
            // The list is created before validation, so callers always receive a non-null
            // collection.
            paramList = new Collection<int>();
            
            // 不正なパラメータ
            if (groupNo < 0 || 32 < groupNo || axisNo < 0 || 8 < axisNo)
            {
                // The shared reader allows groups 0 to 32 and axes 0 to 8 in the sent, 0-based
                // form; the public wrappers apply tighter limits before calling it.
                errData = new ErrorData(comType, ErrorType.ParameterError);
                _log.Error($"ParameterError: groupNo={groupNo} axisNo={axisNo}");
                return false;
            }

            StringBuilder strCmd = new StringBuilder(MaxCommandLength);

            #region 送信コマンド作成
            strCmd.Append(ParameterDisplayCommand).Append(" ");
            strCmd.Append((int)paramType).Append(" ");
            strCmd.Append(groupNo).Append(" ");
            strCmd.Append(axisNo).Append(" ");
            // The parameter number and the count are written in hexadecimal without padding:
            // number 26 and count 2 become 1A 2.
            strCmd.Append(string.Format("{0:X}", paramNo)).Append(" ");
            strCmd.Append(string.Format("{0:X}", paramCnt));
            #endregion

            string receiveData;
            bool isFatal;
            if (pipeControl.SendAndReceiveData("1", strCmd.ToString(), out receiveData, out isFatal))
            {
                string[] receiveStrings = receiveData.Split(new Char[] { ',' });
                // The reply must hold exactly paramCnt comma-separated values; any other count,
                // including an error reply, gives WrongData.
                if (receiveStrings.Length == paramCnt)
                {
                    foreach (string str in receiveStrings)
                    {
                        int value;
                        // Values are parsed as hexadecimal into int, so FF gives 255, and an
                        // 8-digit value with the top bit set, such as 80000000, comes back
                        // negative.
                        if (int.TryParse(str, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
                        {
                            paramList.Add(value);
                        }
                        else
                        {
                            result = false;
                            errData = new ErrorData(comType, ErrorType.WrongData);
                            _log.Error($"paramType={paramType} receiveString={str} groupNo={groupNo} axisNo={axisNo} paramNo={paramNo}");
                            // A value that fails to parse stops the loop, and the values parsed
                            // before it remain in paramList even though the call returns false.
                            break;
                        }
                    }
                }
                else
                {
                    result = false;
                    errData = new ErrorData(comType, ErrorType.WrongData);
                    _log.Error($"paramType={paramType} groupNo={groupNo} axisNo={axisNo} paramNo={paramNo}: receiveCnt={receiveStrings.Length}");
                }
            }
            else
            {
                result = false;
                errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
            }

            return result;
        }

        /// <summary>
        /// パラメータデータの指定分だけ設定を行う
        /// </summary>
        /// <param name="comType">コマンド種別</param>
        /// <param name="paramType">パラメータタイプ</param>
        /// <param name="groupNo">グループ番号</param>
        /// <param name="axisNo">軸番号</param>
        /// <param name="paramNo">パラメータ番号</param>
        /// <param name="paramCnt">パラメータ数</param>
        /// <param name="paramList">設定する指定パラメータ数分のデータリスト（0xAABBOOCCDDのBB。８や９の番号は16進数ではなく10進数のままを格納する</param>
        /// <param name="errData">エラー情報</param>
        /// <returns>真偽値</returns>
        private bool SetParameterData(CommandType comType, ParameterType paramType, int groupNo, int axisNo, int paramNo, int paramCnt, Collection<int> paramList, out ErrorData errData)
        {
            bool result = true;
            errData = null;

            // 不正なパラメータ
            if (groupNo < 0 || 32 < groupNo || axisNo < 0 || 8 < axisNo || paramList.Count < paramCnt)
            {
                // The limits are the same as for the reader, and the list must hold at least
                // paramCnt values; values beyond paramCnt are ignored.
                errData = new ErrorData(comType, ErrorType.ParameterError);
                _log.Error($"ParameterError: groupNo={groupNo} axisNo={axisNo} paramNo={paramNo} paramCnt={paramCnt}");
                return false;
            }

            StringBuilder strCmd = new StringBuilder(MaxCommandLength);

            #region 送信コマンド作成
            strCmd.Append(ParameterChangeCommand).Append(" ");
            strCmd.Append((int)paramType).Append(" ");
            strCmd.Append(groupNo).Append(" ");
            strCmd.Append(axisNo).Append(" ");
            // Unlike the read command, no count field is sent: the values simply follow the
            // parameter number. For example, type t, group 1, axis 0, number 26 and value 83 give
            // PARA CHG t 1 0 1A 53.
            strCmd.Append(string.Format("{0:X}", paramNo));
            for (int i = 0; i < paramCnt; i++)
            {
                strCmd.Append(" ");
                // Each value is written in unpadded hexadecimal; a negative int prints as its
                // 8-digit two's-complement form, so -1 becomes FFFFFFFF.
                strCmd.Append(string.Format("{0:X}", paramList[i]));
            }
            #endregion

            string receiveData;
            bool isFatal;
            if (pipeControl.SendAndReceiveData("1", strCmd.ToString(), out receiveData, out isFatal))
            {
                if (receiveData == OKResponse)
                {
                }
                else
                {
                    result = false;
                    errData = GetErrorResponseData(comType, receiveData);
                }
            }
            else
            {
                result = false;
                errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
            }

            return result;
        }
    }
}
