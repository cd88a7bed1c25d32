using System;
using System.Text;
using System.Globalization;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NamedPipeClient
{
    /// <summary>
    /// IoOutputSetting(014) が使うコマンド(元の定義が欠けていたもの)。
    /// パラメータの読み書きは SelCommand と同じ PARA DSP / PARA CHG &lt;type&gt; &lt;group&gt; &lt;axis&gt; &lt;No(16進)&gt; ... で送る。
    /// </summary>
    public partial class Command
    {
        /// <remarks>PARA WRT : 編集したパラメータをコントローラへ転送 {OK|ERROR-xxxx/中身}</remarks>
        public const string ParameterWriteCommand = "PARA WRT";
        /// <remarks>SYSTEM IPSU : 電源ユニット数(10進数)</remarks>
        public const string SystemIpsuCommand = "SYSTEM IPSU";
        /// <remarks>SYSTEM IRSV &lt;軸ビット(16進16桁)&gt; : 予約済みポート番号(10進数のカンマ区切り、無ければ OK)</remarks>
        public const string SystemIrsvCommand = "SYSTEM IRSV";

        /// <summary>I/Oパラメータ番号(タイプ1)</summary>
        private const int ParaNoIoFieldBus = 1;           // I/Oポート配分から
        /// <summary>
        /// The I/O numbers form blocks of 16. For example, 30+16=46, 283+16=299, 299+16=315 and
        /// 315+16=331, so the input select entries run 30-45.
        /// </summary>
        private const int ParaNoInputSelect = 30;         // 入力機能選択 000～015
        private const int ParaNoOutputSelect = 46;        // 出力機能選択 300～315
        private const int ParaNoInputPort = 283;          // 入力機能ポート
        private const int ParaNoOutputPort = 299;         // 出力機能ポート
        private const int ParaNoOutputArea2Port = 315;    // 出力機能ポート(第2領域)
        private const int ParaNoOutputArea2Select = 331;  // 出力機能選択(第2領域)
        /// <summary>
        /// 851 to 868 is 18 entries.
        /// </summary>
        private const int ParaNoMonitorData = 851;        // モニタデータ設定 851～868
        /// <summary>
        /// This is the first parameter number read for an axis group. The count then runs onward
        /// from axis 1.
        /// </summary>
        private const int ParaNoAxisGroupAxis = 1;        // 軸グループ(タイプ3) 1軸目～

        /// <summary>
        /// data must have room for every value returned, or Collection.CopyTo throws. Slots past
        /// the returned values keep their old contents.
        /// </summary>
        public bool GetMonitorDataSettingParameter(int[] data, int count, out ErrorData errData)
        {
            return GetIoParameter(ParaNoMonitorData, data, count, out errData);
        }

        public bool GetOutputFunctionSelectSetting(int[] data, int count, out ErrorData errData)
        {
            return GetIoParameter(ParaNoOutputSelect, data, count, out errData);
        }

        public bool GetOutputFunctionPortSetting(int[] data, int count, out ErrorData errData)
        {
            return GetIoParameter(ParaNoOutputPort, data, count, out errData);
        }

        public bool GetOutputFunctionArea2SelectSetting(int[] data, int count, out ErrorData errData)
        {
            return GetIoParameter(ParaNoOutputArea2Select, data, count, out errData);
        }

        public bool GetOutputFunctionArea2PortSetting(int[] data, int count, out ErrorData errData)
        {
            return GetIoParameter(ParaNoOutputArea2Port, data, count, out errData);
        }

        public bool GetInputFunctionSelectSetting(int[] data, int count, out ErrorData errData)
        {
            return GetIoParameter(ParaNoInputSelect, data, count, out errData);
        }

        public bool GetInputFunctionPortSetting(int[] data, int count, out ErrorData errData)
        {
            return GetIoParameter(ParaNoInputPort, data, count, out errData);
        }

        public bool GetIoOutputSettingIoFieldBusParameter(int[] data, int count, out ErrorData errData)
        {
            return GetIoParameter(ParaNoIoFieldBus, data, count, out errData);
        }

        public bool GetIoOutputSettingAxisGroupParameter(int groupNo, int[] data, int count, out ErrorData errData)
        {
            Collection<int> paramList;
            // Axis-group reads use axis 0, and groupNo selects the group.
            if (!GetParameterData(CommandType.ParaDspAxisGroupCommand, ParameterType.ParamTypeAxisGroup, groupNo, 0, ParaNoAxisGroupAxis, count, out paramList, out errData))
            {
                return false;
            }
            paramList.CopyTo(data, 0);
            return true;
        }

        public bool SetParameterEditWindowIoParameter(int paramNo, int value, out ErrorData errData)
        {
            // This sends one value with PARA CHG. Per the PARA WRT remark, edits reach the
            // controller only when WriteParameter runs.
            return SetParameterData(CommandType.ParaChgIoCommand, ParameterType.ParamTypeIO, 0, 0, paramNo, 1, new Collection<int> { value }, out errData);
        }

        public bool WriteParameter(out ErrorData errData)
        {
            return SendOkCommand(CommandType.ParaWrtCommand, ParameterWriteCommand, out errData);
        }

        public bool GetPowerSupplyUnits(out int units, out ErrorData errData)
        {
            // units stays 0 on every failure path.
            units = 0;
            string receiveData;
            if (!SendDataCommand(CommandType.SystemIpsuCommand, SystemIpsuCommand, out receiveData, out errData))
            {
                return false;
            }
            // A reply that is not a decimal number is reported as an error response carrying the
            // raw text.
            if (!int.TryParse(receiveData, out units))
            {
                errData = GetErrorResponseData(CommandType.SystemIpsuCommand, receiveData);
                return false;
            }
            return true;
        }

        public bool GetIoOutputSettingReservedPortNumber(out List<int> ports, ulong axisBits, out ErrorData errData)
        {
            // If a later field fails to parse, ports keeps the values already added. Callers must
            // check the return value.
            ports = new List<int>();
            string receiveData;
            // The axis bits are sent as 16 uppercase hex digits. For example, 0x5 is sent as
            // "0000000000000005".
            if (!SendDataCommand(CommandType.SystemIrsvCommand, SystemIrsvCommand + " " + string.Format("{0:X16}", axisBits), out receiveData, out errData))
            {
                return false;
            }
            // An OK reply means no ports are reserved, and the list stays empty.
            if (receiveData == OKResponse)
            {
                return true;
            }
            foreach (string str in receiveData.Split(ReceiveDelimiter))
            {
                int port;
                if (!int.TryParse(str, out port))
                {
                    errData = GetErrorResponseData(CommandType.SystemIrsvCommand, receiveData);
                    return false;
                }
                ports.Add(port);
            }
            return true;
        }

        public bool GetOutputPortSymbols(int portNumber, out int[] ports, out string[] symbols, out ErrorData errData)
        {
            return GetPortSymbols(SymbolType.SymbolTypeOutputPort, portNumber, out ports, out symbols, out errData);
        }

        public bool GetInputPortSymbols(int portNumber, out int[] ports, out string[] symbols, out ErrorData errData)
        {
            return GetPortSymbols(SymbolType.SymbolTypeInputPort, portNumber, out ports, out symbols, out errData);
        }

        /// <summary>
        /// 指定ポート以降のポートシンボル16個分(SYMBOL DSP &lt;type&gt; &lt;port&gt; 16 0 : symbolname,port,...、無ければ OK)。
        /// 無い分はポート番号 -1。
        /// </summary>
        private bool GetPortSymbols(SymbolType type, int portNumber, out int[] ports, out string[] symbols, out ErrorData errData)
        {
            // Slots the reply does not fill stay at port -1 with an empty symbol.
            ports = new int[16];
            symbols = new string[16];
            for (int i = 0; i < 16; i++)
            {
                ports[i] = -1;
                symbols[i] = string.Empty;
            }

            string receiveData;
            // This requests 16 entries starting at portNumber.
            if (!SendDataCommand(CommandType.SymbolDspIoPortCommand, string.Format("{0} {1} {2} 16 0", SymbolDisplayCommand, (int)type, portNumber), out receiveData, out errData))
            {
                return false;
            }
            if (receiveData == OKResponse)
            {
                return true;
            }
            string[] receiveStrings = receiveData.Split(ReceiveDelimiter);
            // The reply is name,port pairs. An odd field count or more than 32 fields (16 pairs)
            // is rejected.
            if (receiveStrings.Length % 2 != 0 || receiveStrings.Length > 32)
            {
                errData = GetErrorResponseData(CommandType.SymbolDspIoPortCommand, receiveData);
                return false;
            }
            for (int i = 0; i < receiveStrings.Length / 2; i++)
            {
                // Even fields are names and odd fields are ports. For example, "A,5,B,6" gives
                // symbols[0]="A", ports[0]=5, symbols[1]="B" and ports[1]=6.
                if (!int.TryParse(receiveStrings[i * 2 + 1], out ports[i]))
                {
                    // A bad port field reports WrongData, not an error response. Slots already
                    // filled keep their values.
                    errData = new ErrorData(CommandType.SymbolDspIoPortCommand, ErrorType.WrongData);
                    return false;
                }
                symbols[i] = receiveStrings[i * 2];
            }
            return true;
        }

        private bool GetIoParameter(int paramNo, int[] data, int count, out ErrorData errData)
        {
            Collection<int> paramList;
            if (!GetParameterData(CommandType.ParaDspIoCommand, ParameterType.ParamTypeIO, 0, 0, paramNo, count, out paramList, out errData))
            {
                return false;
            }
            paramList.CopyTo(data, 0);
            return true;
        }

        private bool SendOkCommand(CommandType comType, string command, out ErrorData errData)
        {
            string receiveData;
            if (!SendDataCommand(comType, command, out receiveData, out errData))
            {
                return false;
            }
            // Any reply other than exactly OK is treated as an error.
            if (receiveData != OKResponse)
            {
                errData = GetErrorResponseData(comType, receiveData);
                return false;
            }
            return true;
        }

        private bool SendDataCommand(CommandType comType, string command, out string receiveData, out ErrorData errData)
        {
            // errData stays null only when the call succeeds.
            errData = null;
            bool isFatal;
            // isFatal is set by the pipe layer on a send or receive timeout, and it decides how
            // the error is classified.
            if (!pipeControl.SendAndReceiveData(CommandFormat, command, out receiveData, out isFatal))
            {
                errData = SetErrorData(isFatal, comType, ErrorType.CommunicationError);
                return false;
            }
            // The error prefix is checked here, so callers never parse an error reply as data.
            if (receiveData.StartsWith(ErrorResponse))
            {
                errData = GetErrorResponseData(comType, receiveData);
                return false;
            }
            return true;
        }
    }
}
