/*
 * Wraps a named-pipe command client and a protocol client so the program can read and write
 * monitor-data, output-function and input-function parameters of a controller. The constructor
 * gives both clients the same pipe name and timeout. Initialize must then succeed first, because
 * it initializes the command client and stores the sendable and receivable byte sizes on the
 * protocol type. The Get methods fetch raw int arrays and unpack their bit fields into setting
 * objects, dropping or clamping values they cannot interpret. The Set methods pack the same fields
 * back one parameter index at a time, and WriteSettingDataForFROM commits the edits, flushes ROM
 * and restarts the controller software.
 */
using System.Collections.Generic;
using IoOutputSetting.Common.Enum;
using IoOutputSetting.Models;
using NamedPipeClient;
using IFRegProtocol;
using ErrorData = NamedPipeClient.ErrorData;

namespace IoOutputSetting.Communication
{
    /// <summary>
    /// Each instance owns its own command and protocol clients. The only shared state is the byte
    /// sizes that Initialize stores on FENROREXProtocol through its type name.
    /// </summary>
    public class PipeCommunication
    {
        /// <summary>
        /// Codes for the 4-bit data-size field in bits 28–31 of the first monitor parameter. Code 1
        /// (2 bytes) pairs with a DataSize of 16 and code 2 (4 bytes) with 32.
        /// </summary>
        private enum DataSize
        {
            Byte_1 = 0,
            Byte_2,
            Byte_4,
        }

        /// <summary>
        /// Codes for the 4-bit byte-order field in bits 24–27. SetMonitorDataSetting builds this
        /// code from the byteSwap and wordSwap flags and GetAdvancedSetting decodes it back: 1
        /// means byte swap only, 2 word swap only, and 3 both.
        /// </summary>
        private enum ByteOrder
        {
            BigEndian = 0,
            MiddleEndian1,
            MiddleEndian2,
            LittleEndian,
        }

        /// <summary>
        /// Codes for the output data type in the low bits of the first monitor parameter. The
        /// reader masks two bits (0x03) and the writer masks four (0x0f); the two masks agree for
        /// these three values. Entries of type None are skipped on read.
        /// </summary>
        private enum OutputDataType
        {
            None = 0,

            /// <summary>
            /// 指令電源部状態
            /// </summary>
            PowerSupplyStatus,

            /// <summary>
            /// 軸（①～⑧）毎の現在状態
            /// </summary>
            AxisStatus,
        }

        /// <summary>
        /// Function numbers in bits 8–15 that apply when the type is PowerSupplyStatus. Their
        /// implicit values 0–6 overlap those of OutputData2, so the type field decides which enum a
        /// number belongs to.
        /// </summary>
        private enum OutputData1
        {
            /// <summary>
            /// メイン主回路の直流電圧(V)。0～65535:0～65535[V]
            /// </summary>
            OutputVoltage,

            /// <summary>
            /// 補助巻線の直流電圧(V)。0～65535:0～65535[V]。回生アンプは0[V]固定
            /// </summary>
            AuxiliaryWindingVoltage,     // 補助巻線

            /// <summary>
            /// 出力電流(A)。-32768～32767:-327.68～32767[A]
            /// </summary>
            OutputCurrent,

            /// <summary>
            /// 出力最大電流(A)。-32768～32767:-327.68～32767[A]
            /// </summary>
            PeakHoldCurrent,

            /// <summary>
            /// 負荷率(%)。-32768～32767:-3276.8～32767[%]
            /// </summary>
            LoadFactor,

            /// <summary>
            /// 冷却ファンの回転数(rpm)。100の単位[rpm]
            /// 例）回転数が1500rpmの場合は15が送信
            /// </summary>
            FanRotationalSpeed,

            /// <summary>
            /// アンプ基板上の温度(℃)。-32768～32767:-3276.8～32767[○℃]
            /// </summary>
            PcbTemperature,
        }

        /// <summary>
        /// Function numbers 0–9 that apply when the type is AxisStatus. For example, AlarmCode is 2
        /// here, and OutputCurrent is also 2 in OutputData1.
        /// </summary>
        private enum OutputData2
        {
            /// <summary>
            /// 現在位置(mm)。-8388608～8388607:-8388.608～8388.607[mm]
            /// </summary>
            PresentLocation,

            /// <summary>
            /// 速度(mm/s)。0～65535:0～65535[mm/s]
            /// </summary>
            CurrentSpeed,

            /// <summary>
            /// アラームコード。指令では表⑦のアラームを適用する。ｺﾝﾄﾛｰﾗで発生しているｱﾗ ｰﾑを送信。アラームが無いときは0。
            /// </summary>
            AlarmCode,

            /// <summary>
            /// 軸動作状態。0000 0000 0000 0000:0000 0000 0000 0000
            /// b0: DONE b1: HEND b2: PEND b3: ALMH
            /// b4: SV b5: EMG b6: SON b7: ALML
            /// b13: RMDS_R
            /// b14: PWR
            /// </summary>
            AxisMoveStatus,

            /// <summary>
            /// モータ電流指令値(%)。-32768～32767:-3276.8～32767[%]
            /// </summary>
            MotorCurrenCommand_Per,

            /// <summary>
            /// モータ電流指令値(mA)。-32768～32767:-32768～32767[mA]
            /// </summary>
            MotorCurrenCommand_mA,

            /// <summary>
            /// 位置偏差(pulse)。 -2147483648 ～ 2147483647
            /// </summary>
            PositionDeviation,

            /// <summary>
            /// 過負荷レベル(%)。0～16383:0～163.83[%] 過負荷判定対象ではない場合は65535
            /// </summary>
            OverloadLevel,

            /// <summary>
            /// モータ電流フィードバック値(%)。-32768～32767:-3276.8～32767[%]
            /// </summary>
            MotorFeedbackCurrent_Per,

            /// <summary>
            /// モータ電流フィードバック値(mA)。-30000mA～30000mA-32768 ～ 32767[mA]
            /// </summary>
            MotorFeedbackCurrent_mA,
        }

        /// <summary>
        /// Codes for the 4-bit resolution field in bits 16–19, which the reader stores in the
        /// variable selectDevice. The values run x1 = 3, x01 = 4, x001 = 5, x0001 = 6, so
        /// CurrentPosition_001mm2w carries resolution code 5.
        /// </summary>
        private enum Resolution
        {
            x1000 = 0,
            x100,
            x10,
            x1,
            x01,
            x001,
            x0001,
        }

        /// <summary>
        /// These bounds apply only to axis-status entries read back in GetMonitorDataSetting: axis
        /// group must be 1–4 and axis 1–8. Power-supply entries skip this check.
        /// </summary>
        public const int MinAxisGrouptNumber =  1;
        public const int MaxAxisGrouptNumber =  4;
        public const int MinAxisNumber       =  1;
        public const int MaxAxisNumber       =  8;

        // パイプクライアントコマンドのインスタンス作成
        private Command PipeClientCommandInstance = new Command();

        // 通信プロトコルのインスタンス作成
        private FENROREXProtocol IaiprotocolInstance = new FENROREXProtocol();

        /// <summary>
        /// Both clients receive the same pipe name and fatal-error timeout, so they share one pipe
        /// configuration.
        /// </summary>
        public PipeCommunication(string name, int time)
        {
            PipeClientCommandInstance.PipeName        = name;
            PipeClientCommandInstance.FatalErrTimeout = time;
            IaiprotocolInstance.PipeName              = name;
            IaiprotocolInstance.FatalErrTimeout       = time;
        }

        /// <summary>
        /// Returns false, leaving the byte sizes unchanged, if either the client initialization or
        /// the size query fails. The errorData from the size query is discarded, so callers get
        /// only the bool.
        /// </summary>
        public bool Initialize()
        {
            if (!PipeClientCommandInstance.Initialize())
            {
                return false;
            }

            uint sendableByteSize = 0;
            uint receivableByteSize = 0;
            ErrorData errorData;

            if (!PipeClientCommandInstance.GetFENROREXProtocolReceivableByteNum(out sendableByteSize, out receivableByteSize, out errorData))
            {
                return false;
            }

            // These are assigned through the type name, so every FENROREXProtocol instance shares
            // them, and the most recent successful Initialize sets them for all.
            FENROREXProtocol.SendableByteSize = sendableByteSize;
            FENROREXProtocol.ReceivableByteSize = receivableByteSize;

            return true;
        }

        /// <summary>
        /// Returns the command client's result as is; the protocol client gets no separate shutdown
        /// here.
        /// </summary>
        public bool Termination()
        {
            return PipeClientCommandInstance.Termination();
        }

        /// <summary>
        /// Reads arraySize monitor entries, each two ints wide, and keeps only those whose fields
        /// decode to a supported combination. Rejected entries are dropped silently, so settingList
        /// can be shorter than arraySize and its positions no longer match the parameter slots.
        /// Returns false only when the pipe read fails. powerSupplyUnits sets the DataSize of
        /// power-supply entries.
        /// </summary>
        public bool GetMonitorDataSetting(out List<MonitorDataSetting> settingList, int arraySize, int powerSupplyUnits, out ErrorData errorData)
        {
            // The list is created before the read, so a failed read still hands the caller an
            // empty list rather than null.
            settingList = new List<MonitorDataSetting>();

            // Each entry takes two ints. parameter1 holds the type, function, resolution, byte
            // order and size; parameter2 holds the axis group in bits 0–7, the axis in bits 8–15
            // and the port in bits 16–31.
            int[] arrayData = new int[arraySize * 2];

            if (!PipeClientCommandInstance.GetMonitorDataSettingParameter(arrayData, arraySize * 2, out errorData))
            {
                return false;
            }

            for (int i = 0; i < arraySize; i++)
            {
                // Worked example: 0x10030202 decodes to type 2 (AxisStatus), function 2
                // (AlarmCode), resolution 3 (x1), byte order 0 and size 1 (2 bytes). The entry
                // becomes AlarmCode_1w with a DataSize of 16.
                int parameter1 = arrayData[i * 2 + 0];

                int functionNumber = (parameter1 >> 8) & 0xff;
                int selectDevice = (parameter1 >> 16) & 0x0f;
                // byteOrder is only range-checked here and is never copied into the setting. The
                // swap state is read separately through GetAdvancedSetting.
                int byteOrder = (parameter1 >> 24) & 0x0f;
                int dataSize = (parameter1 >> 28) & 0x0f;

                // A new setting is built for each entry; any continue below discards it before it
                // reaches the list.
                MonitorDataSetting setting = new MonitorDataSetting();

                // バイトオーダーと出力データタイプが解釈不能値ならば、スキップして対象外とする。
                if ((byteOrder < (int)ByteOrder.BigEndian) || (byteOrder > (int)ByteOrder.LittleEndian) || ((parameter1 & 0x03) == (int)OutputDataType.None))
                {
                    continue;
                }

                int parameter2;

                // A continue inside the switch statements below applies to the enclosing for loop.
                // An unsupported case therefore skips the whole entry instead of just leaving the
                // switch.
                if ((parameter1 & 0x03) == (int)OutputDataType.PowerSupplyStatus)
                {
                    // 指令電源数でデータサイズを分岐させる。
                    switch (powerSupplyUnits)
                    {
                        // DataSize is 16 bits per power-supply unit, so 3 units give 48. A unit
                        // count of zero, a negative count or more than five drops every
                        // power-supply entry.
                        case 1:
                            setting.DataSize = 16;
                            break;
                        case 2:
                            setting.DataSize = 32;
                            break;
                        case 3:
                            setting.DataSize = 48;
                            break;
                        case 4:
                            setting.DataSize = 64;
                            break;
                        case 5:
                            setting.DataSize = 80;
                            break;
                        default:
                            continue;
                    }

                    // 出力データによって、分解能、データサイズにフィルターをかける
                    switch (functionNumber)
                    {
                        // Each power-supply function is accepted with exactly one resolution and
                        // only as a 2-byte value: x1 for the voltages, load factor and
                        // temperature, x01 for the two currents, and x100 for fan speed.
                        case (int)OutputData1.OutputVoltage:
                            if ((selectDevice != (int)Resolution.x1) || (dataSize != (int)DataSize.Byte_2))
                            {
                                continue;
                            }

                            setting.FunctionNumber = (int)MonitorFunction.OutputVoltage_1v1w;
                            break;
                        case (int)OutputData1.AuxiliaryWindingVoltage:
                            if ((selectDevice != (int)Resolution.x1) || (dataSize != (int)DataSize.Byte_2))
                            {
                                continue;
                            }

                            setting.FunctionNumber = (int)MonitorFunction.AuxiliaryWindingVoltage_1v1w;
                            break;
                        case (int)OutputData1.OutputCurrent:
                            if ((selectDevice != (int)Resolution.x01) || (dataSize != (int)DataSize.Byte_2))
                            {
                                continue;
                            }

                            setting.FunctionNumber = (int)MonitorFunction.OutputCurrent_01a1w;
                            break;
                        case (int)OutputData1.PeakHoldCurrent:
                            if ((selectDevice != (int)Resolution.x01) || (dataSize != (int)DataSize.Byte_2))
                            {
                                continue;
                            }

                            setting.FunctionNumber = (int)MonitorFunction.PeakHoldCurrent_01a1w;
                            break;
                        case (int)OutputData1.LoadFactor:
                            if ((selectDevice != (int)Resolution.x1) || (dataSize != (int)DataSize.Byte_2))
                            {
                                continue;
                            }

                            setting.FunctionNumber = (int)MonitorFunction.LoadFactor_1per1w;
                            break;
                        case (int)OutputData1.FanRotationalSpeed:
                            if ((selectDevice != (int)Resolution.x100) || (dataSize != (int)DataSize.Byte_2))
                            {
                                continue;
                            }

                            setting.FunctionNumber = (int)MonitorFunction.FanRotationalSpeed_100rpm1w;
                            break;
                        case (int)OutputData1.PcbTemperature:
                            if ((selectDevice != (int)Resolution.x1) || (dataSize != (int)DataSize.Byte_2))
                            {
                                continue;
                            }

                            setting.FunctionNumber = (int)MonitorFunction.PcbTemperature_1tmp1w;
                            break;
                        default:
                            continue;
                    }

                    // The second int is read only after the first has passed its filters, so
                    // nothing in it can rescue a rejected entry.
                    parameter2 = arrayData[i * 2 + 1];

                    // For power-supply entries only the port is validated. The axis group and axis
                    // are copied as stored, and SetMonitorDataSetting writes them as zero for
                    // these functions.
                    setting.AxisGroupNumber = (parameter2 >> 0) & 0xff;
                    setting.AxisNumber      = (parameter2 >> 8) & 0xff;
                    setting.PortNumber      = (parameter2 >> 16) & 0xffff;

                    // Accepted ports are 300–599 and 4000–6999 inclusive; a port of 600 or 3999,
                    // for example, drops the entry.
                    if (!(((setting.PortNumber >= 300) && (setting.PortNumber <= 599)) ||
                          ((setting.PortNumber >= 4000) && (setting.PortNumber <= 6999))))
                    {
                        continue;
                    }
                }
                else if ((parameter1 & 0x03) == (int)OutputDataType.AxisStatus)
                {
                    // 出力データによって、分解能、データサイズにフィルターをかける
                    switch (functionNumber)
                    {
                        // Position accepts five resolution and size pairs: x1 or x001 in 2 or 4
                        // bytes, and x0001 in 4 bytes only. A 4-byte value sets DataSize 32 and a
                        // 2-byte value sets 16.
                        case (int)OutputData2.PresentLocation:
                            if ((selectDevice == (int)Resolution.x1) && (dataSize == (int)DataSize.Byte_4))
                            {
                                setting.FunctionNumber = (int)MonitorFunction.CurrentPosition_1mm2w;
                                setting.DataSize       = 32;
                            }
                            else if ((selectDevice == (int)Resolution.x1) && (dataSize == (int)DataSize.Byte_2))
                            {
                                setting.FunctionNumber = (int)MonitorFunction.CurrentPosition_1mm1w;
                                setting.DataSize       = 16;
                            }
                            else if ((selectDevice == (int)Resolution.x001) && (dataSize == (int)DataSize.Byte_4))
                            {
                                setting.FunctionNumber = (int)MonitorFunction.CurrentPosition_001mm2w;
                                setting.DataSize       = 32;
                            }
                            else if ((selectDevice == (int)Resolution.x001) && (dataSize == (int)DataSize.Byte_2))
                            {
                                setting.FunctionNumber = (int)MonitorFunction.CurrentPosition_001mm1w;
                                setting.DataSize       = 16;
                            }
                            else if ((selectDevice == (int)Resolution.x0001) && (dataSize == (int)DataSize.Byte_4))
                            {
                                setting.FunctionNumber = (int)MonitorFunction.CurrentPosition_0001mm2w;
                                setting.DataSize       = 32;
                            }
                            else
                            {
                                continue;
                            }
                            break;
                        // Speed is accepted only as a 2-byte value, at x1 or x01.
                        case (int)OutputData2.CurrentSpeed:
                            if ((selectDevice == (int)Resolution.x1) && (dataSize == (int)DataSize.Byte_2))
                            {
                                setting.FunctionNumber = (int)MonitorFunction.CurrentSpeed_1mm1w;
                                setting.DataSize       = 16;
                            }
                            else if ((selectDevice == (int)Resolution.x01) && (dataSize == (int)DataSize.Byte_2))
                            {
                                setting.FunctionNumber = (int)MonitorFunction.CurrentSpeed_01mm1w;
                                setting.DataSize       = 16;
                            }
                            else
                            {
                                continue;
                            }
                            break;
                        // Alarm code, and axis status below it, accept only x1 in 2 bytes.
                        case (int)OutputData2.AlarmCode:
                            if ((selectDevice != (int)Resolution.x1) || (dataSize != (int)DataSize.Byte_2))
                            {
                                continue;
                            }

                            setting.FunctionNumber = (int)MonitorFunction.AlarmCode_1w;
                            setting.DataSize       = 16;
                            break;
                        case (int)OutputData2.AxisMoveStatus:
                            if ((selectDevice != (int)Resolution.x1) || (dataSize != (int)DataSize.Byte_2))
                            {
                                continue;
                            }

                            setting.FunctionNumber = (int)MonitorFunction.AxisMoveStatus_1w;
                            setting.DataSize       = 16;
                            break;
                        // Percent current commands are 2-byte values at x1 or x01. The mA variant
                        // below branches on size instead and keeps the resolution fixed at x1.
                        case (int)OutputData2.MotorCurrenCommand_Per:
                            if ((selectDevice == (int)Resolution.x1) && (dataSize == (int)DataSize.Byte_2))
                            {
                                setting.FunctionNumber = (int)MonitorFunction.MotorCurrenCommand_1per1w;
                                setting.DataSize       = 16;
                            }
                            else if ((selectDevice == (int)Resolution.x01) && (dataSize == (int)DataSize.Byte_2))
                            {
                                setting.FunctionNumber = (int)MonitorFunction.MotorCurrenCommand_01per1w;
                                setting.DataSize       = 16;
                            }
                            else
                            {
                                continue;
                            }
                            break;
                        case (int)OutputData2.MotorCurrenCommand_mA:
                            if ((selectDevice == (int)Resolution.x1) && (dataSize == (int)DataSize.Byte_4))
                            {
                                setting.FunctionNumber = (int)MonitorFunction.MotorCurrenCommand_1ma2w;
                                setting.DataSize       = 32;
                            }
                            else if ((selectDevice == (int)Resolution.x1) && (dataSize == (int)DataSize.Byte_2))
                            {
                                setting.FunctionNumber = (int)MonitorFunction.MotorCurrenCommand_1ma1w;
                                setting.DataSize       = 16;
                            }
                            else
                            {
                                continue;
                            }
                            break;
                        // Position deviation, like the mA currents, accepts x1 either in 4 bytes
                        // (DataSize 32) or in 2 bytes (16).
                        case (int)OutputData2.PositionDeviation:
                            if ((selectDevice == (int)Resolution.x1) && (dataSize == (int)DataSize.Byte_4))
                            {
                                setting.FunctionNumber = (int)MonitorFunction.PositionDeviation_Pulse2w;
                                setting.DataSize       = 32;
                            }
                            else if ((selectDevice == (int)Resolution.x1) && (dataSize == (int)DataSize.Byte_2))
                            {
                                setting.FunctionNumber = (int)MonitorFunction.PositionDeviation_Pulse1w;
                                setting.DataSize       = 16;
                            }
                            else
                            {
                                continue;
                            }
                            break;
                        // Overload level is accepted only at x01 in 2 bytes.
                        case (int)OutputData2.OverloadLevel:
                            if ((selectDevice != (int)Resolution.x01) || (dataSize != (int)DataSize.Byte_2))
                            {
                                continue;
                            }

                            setting.FunctionNumber = (int)MonitorFunction.OverloadLevel_01per1w;
                            setting.DataSize       = 16;
                            break;
                        case (int)OutputData2.MotorFeedbackCurrent_Per:
                            if ((selectDevice == (int)Resolution.x1) && (dataSize == (int)DataSize.Byte_2))
                            {
                                setting.FunctionNumber = (int)MonitorFunction.MotorFeedbackCurrent_1per1w;
                                setting.DataSize       = 16;
                            }
                            else if ((selectDevice == (int)Resolution.x01) && (dataSize == (int)DataSize.Byte_2))
                            {
                                setting.FunctionNumber = (int)MonitorFunction.MotorFeedbackCurrent_01per1w;
                                setting.DataSize       = 16;
                            }
                            else
                            {
                                continue;
                            }
                            break;
                        case (int)OutputData2.MotorFeedbackCurrent_mA:
                            if ((selectDevice == (int)Resolution.x1) && (dataSize == (int)DataSize.Byte_4))
                            {
                                setting.FunctionNumber = (int)MonitorFunction.MotorFeedbackCurrent_1ma2w;
                                setting.DataSize       = 32;
                            }
                            else if ((selectDevice == (int)Resolution.x1) && (dataSize == (int)DataSize.Byte_2))
                            {
                                setting.FunctionNumber = (int)MonitorFunction.MotorFeedbackCurrent_1ma1w;
                                setting.DataSize       = 16;
                            }
                            else
                            {
                                continue;
                            }
                            break;
                        // Any function number without a case here drops the entry, including 10
                        // and above.
                        default:
                            continue;
                    }

                    parameter2 = arrayData[i * 2 + 1];

                    setting.AxisGroupNumber = (parameter2 >> 0) & 0xff;
                    setting.AxisNumber = (parameter2 >> 8) & 0xff;
                    setting.PortNumber = (parameter2 >> 16) & 0xffff;

                    // Unlike the power-supply branch, axis-status entries also need axis group 1–4
                    // and axis 1–8. The port rule is the same pair of ranges, written in negated
                    // form.
                    if ((setting.AxisGroupNumber < MinAxisGrouptNumber) || (setting.AxisGroupNumber > MaxAxisGrouptNumber) ||
                        (setting.AxisNumber < MinAxisNumber) || (setting.AxisNumber > MaxAxisNumber) ||
                        (((setting.PortNumber < 300) || (setting.PortNumber > 599)) &&
                         ((setting.PortNumber < 4000) || (setting.PortNumber > 6999))))
                    {
                        continue;
                    }
                }
                else
                {
                    // Type 3, with both low bits set, has no meaning here, so the entry is
                    // dropped.
                    continue;
                }

                // Every entry that is kept starts with Pack cleared.
                setting.Pack = false;
                settingList.Add(setting);
            }

            return true;
        }

        /// <summary>
        /// Fills an existing array from two reads, matching each parameter slot to the element
        /// whose FunctionNumber equals the slot index. setting must therefore hold at least
        /// arraySize elements, but their order does not matter. If the first read fails nothing
        /// changes; if the second fails, the selections are already updated.
        /// </summary>
        public bool GetOutputFunctionSetting(OutputFunctionSetting[] setting, int arraySize, out ErrorData errorData)
        {
            int[] arrayData = new int[arraySize];

            // 機能選択設定
            if (!PipeClientCommandInstance.GetOutputFunctionSelectSetting(arrayData, arraySize, out errorData))
            {
                return false;
            }

            // For each slot the inner loop stops at the first matching element, so later elements
            // with a duplicate FunctionNumber stay unchanged. Elements that match no slot are
            // never touched.
            for (int arrayIndex = 0; arrayIndex < arraySize; arrayIndex++)
            {
                for (int j = 0; j < arraySize; j++)
                {
                    if (setting[j].FunctionNumber == arrayIndex)
                    {
                        // Slots 0–2 accept selections 0–20 and the other slots 0–5; anything
                        // outside falls back to 0. A stored 7 is kept in slot 1 but becomes 0 in
                        // slot 4.
                        if (arrayIndex < 3)
                        {
                            if ((arrayData[arrayIndex] >= 0) && (arrayData[arrayIndex] < 21))
                            {
                                setting[j].FunctionSelect = arrayData[arrayIndex];
                            }
                            else
                            {
                                setting[j].FunctionSelect = 0;
                            }
                        }
                        else
                        {
                            if (arrayData[arrayIndex] >= 0 && arrayData[arrayIndex] < 6)
                            {
                                setting[j].FunctionSelect = arrayData[arrayIndex];
                            }
                            else
                            {
                                setting[j].FunctionSelect = 0;
                            }
                        }
                        // Pack is cleared only on elements that matched a slot.
                        setting[j].Pack = false;
                        break;
                    }
                }
            }

            // 機能ポート設定
            if (!PipeClientCommandInstance.GetOutputFunctionPortSetting(arrayData, arraySize, out errorData))
            {
                return false;
            }

            // arrayData is reused for the port read. The selections were already copied out, so
            // overwriting them loses nothing.
            for (int arrayIndex = 0; arrayIndex < arraySize; arrayIndex++)
            {
                for (int j = 0; j < arraySize; j++)
                {
                    if (setting[j].FunctionNumber == arrayIndex)
                    {
                        // A stored 0 means the slot's own port, 300 plus the slot index, so slot 5
                        // gives 305. Values 1–6999 are taken as is, and any other value, including
                        // a negative one, becomes -1.
                        if (arrayData[arrayIndex] == 0)
                        {
                            setting[j].PortNumber = 300 + arrayIndex;
                        }
                        else if ((arrayData[arrayIndex] > 0) && (arrayData[arrayIndex] < 7000))
                        {
                            setting[j].PortNumber = arrayData[arrayIndex];
                        }
                        else
                        {
                            setting[j].PortNumber = -1;
                        }
                        break;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Follows the same pattern for the second area, but elements are matched by FunctionNumber
        /// = Number300_Area2 (16) + slot. Slot 0 therefore pairs with FunctionNumber 16 and slot 15
        /// with 31.
        /// </summary>
        public bool GetOutputFunctionArea2Setting(OutputFunctionSetting[] setting, int arraySize, out ErrorData errorData)
        {
            int[] arrayData = new int[arraySize];

            // 機能選択設定（第2領域）
            if (!PipeClientCommandInstance.GetOutputFunctionArea2SelectSetting(arrayData, arraySize, out errorData))
            {
                return false;
            }

            for (int arrayIndex = 0; arrayIndex < arraySize; arrayIndex++)
            {
                for (int j = 0; j < arraySize; j++)
                {
                    if (setting[j].FunctionNumber == ((int)OutputFunction.Number300_Area2 + arrayIndex))
                    {
                        // Selection limits by slot are the same as in the first area: 0–20 for
                        // slots 0–2 and 0–5 otherwise.
                        if (arrayIndex < 3)
                        {
                            if ((arrayData[arrayIndex] >= 0) && (arrayData[arrayIndex] < 21))
                            {
                                setting[j].FunctionSelect = arrayData[arrayIndex];
                            }
                            else
                            {
                                setting[j].FunctionSelect = 0;
                            }
                        }
                        else
                        {
                            if ((arrayData[arrayIndex] >= 0) && (arrayData[arrayIndex] < 6))
                            {
                                setting[j].FunctionSelect = arrayData[arrayIndex];
                            }
                            else
                            {
                                setting[j].FunctionSelect = 0;
                            }
                        }
                        setting[j].Pack = false;
                        break;
                    }
                }
            }

            // 機能ポート設定（第2領域）
            if (!PipeClientCommandInstance.GetOutputFunctionArea2PortSetting(arrayData, (int)OutputFunction.Number300_Area2, out errorData))
            {
                return false;
            }

            // In this area a stored 0 has no default port and becomes -1, like any value outside
            // 1–6999.
            for (int arrayIndex = 0; arrayIndex < arraySize; arrayIndex++)
            {
                for (int j = 0; j < arraySize; j++)
                {
                    if (setting[j].FunctionNumber == ((int)OutputFunction.Number300_Area2 + arrayIndex))
                    {
                        if ((arrayData[arrayIndex] > 0) && (arrayData[arrayIndex] < 7000))
                        {
                            setting[j].PortNumber = arrayData[arrayIndex];
                        }
                        else
                        {
                            setting[j].PortNumber = -1;
                        }
                        break;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Input counterpart of the output reader. It matches elements whose FunctionNumber equals
        /// the slot index and clamps every selection to 0–5, with the same reuse of arrayData and
        /// the same partial update if the second read fails.
        /// </summary>
        public bool GetInputFunctionSetting(InputFunctionSetting[] setting, int arraySize, out ErrorData errorData)
        {
            int[] arrayData = new int[arraySize];

            // 入力機能選択
            if (!PipeClientCommandInstance.GetInputFunctionSelectSetting(arrayData, arraySize, out errorData))
            {
                return false;
            }
            
            for (int arrayIndex = 0; arrayIndex < arraySize; arrayIndex++)
            {
                for (int j = 0; j < arraySize; j++)
                {
                    if (setting[j].FunctionNumber == arrayIndex)
                    {
                        if ((arrayData[arrayIndex] >= 0) && (arrayData[arrayIndex] < 6))
                        {
                            setting[j].FunctionSelect = arrayData[arrayIndex];
                        }
                        else
                        {
                            setting[j].FunctionSelect = 0;
                        }
                        setting[j].Pack = false;
                        break;
                    }
                }
            }

            // 入力機能ポート設定
            if (!PipeClientCommandInstance.GetInputFunctionPortSetting(arrayData, arraySize, out errorData))
            {
                return false;
            }
            
            for (int arrayIndex = 0; arrayIndex < arraySize; arrayIndex++)
            {
                for (int j = 0; j < arraySize; j++)
                {
                    if (setting[j].FunctionNumber == arrayIndex)
                    {
                        // A stored -1 means the slot's own port, equal to the slot index, so slot
                        // 7 gives 7. Values 0–3999 are kept and anything else becomes -1, so -1 in
                        // the result marks an unusable port, not the default.
                        if (arrayData[arrayIndex] == -1)
                        {
                            setting[j].PortNumber = arrayIndex;
                        }
                        else if ((arrayData[arrayIndex] >= 0) && (arrayData[arrayIndex] < 4000))
                        {
                            setting[j].PortNumber = arrayData[arrayIndex];
                        }
                        else
                        {
                            setting[j].PortNumber = -1;
                        }
                        break;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The swap flags come from the byte-order field of monitor entry 0 alone.
        /// </summary>
        public bool GetAdvancedSetting(out bool byteSwap, out bool wordSwap, out ErrorData errorData)
        {
            // The out flags are assigned before the read, so they have defined values even when it
            // fails.
            byteSwap = false;
            wordSwap = false;

            int[] arrayData = new int[2];

            if (!PipeClientCommandInstance.GetMonitorDataSettingParameter(arrayData, 1, out errorData))
            {
                return false;
            }
            
            // This is the inverse of the orderValue mapping in SetMonitorDataSetting: 1 is byte
            // swap, 2 word swap and 3 both. Codes 4–15 leave both flags false, the same as 0.
            switch ((arrayData[0] >> 24) & 0x0f)
            {
                case 0:
                    byteSwap = false;
                    wordSwap = false;
                    break;
                case 1:
                    byteSwap = true;
                    wordSwap = false;
                    break;
                case 2:
                    byteSwap = false;
                    wordSwap = true;
                    break;
                case 3:
                    byteSwap = true;
                    wordSwap = true;
                    break;
                default:
                    break;
            }

            return true;
        }

        /// <summary>
        /// These methods forward straight to the command client; arrays are filled or returned by
        /// that client and its errorData comes back unchanged.
        /// </summary>
        public bool GetAxisGroupInfo(int axisGroupNumber, int[] arrayData, int arraySize, out ErrorData errorData)
        {
            return PipeClientCommandInstance.GetIoOutputSettingAxisGroupParameter(axisGroupNumber, arrayData, arraySize, out errorData);
        }

        public bool GetIoFieldBusInfo(int[] arrayData, int paramNum, out ErrorData errorData)
        {
            return PipeClientCommandInstance.GetIoOutputSettingIoFieldBusParameter(arrayData, paramNum, out errorData);
        }

        public bool GetOutputPortSymbols(int portNumber, out int[] arrayPort, out string[] arraySymbol, out ErrorData errorData)
        {
            return PipeClientCommandInstance.GetOutputPortSymbols(portNumber, out arrayPort, out arraySymbol, out errorData);
        }

        public bool GetInputPortSymbols(int portNumber, out int[] arrayPort, out string[] arraySymbol, out ErrorData errorData)
        {
            return PipeClientCommandInstance.GetInputPortSymbols(portNumber, out arrayPort, out arraySymbol, out errorData);
        }

        /// <summary>
        /// axisBitData is forwarded unchanged, and arrayPort is the list the client returns.
        /// </summary>
        public bool GetReservedPortNumber(out List<int> arrayPort, ulong axisBitData, out ErrorData errorData)
        {
            return PipeClientCommandInstance.GetIoOutputSettingReservedPortNumber(out arrayPort, axisBitData, out errorData);
        }

        /// <summary>
        /// Packs one monitor setting into two parameters and writes them to index 851 + 2×index and
        /// the index after it. index must be 0–8, otherwise the method returns false with errorData
        /// null. setting is read but not modified, and the byte-order code comes from the swap
        /// flags rather than from the setting.
        /// </summary>
        public bool SetMonitorDataSetting(int index, ref MonitorDataSetting setting, bool byteSwap, bool wordSwap, out ErrorData errorData)
        {
            int wrkParameter1 = 0;
            int dataSize = (int)DataSize.Byte_1;
            int outputData = (int)OutputData1.OutputVoltage;
            int resolution = (int)Resolution.x1000;
            int outputDataType = (int)OutputDataType.None;
            int wrkParameter2 = 0;

            errorData = null;

            if (index < 0 || index > 8)
            {
                return false;
            }

            // Maps each MonitorFunction to the size, function, resolution and type codes that
            // GetMonitorDataSetting accepts, so a written value reads back as the same function if
            // its port and axis fields pass those checks. An unlisted FunctionNumber keeps the
            // initial zeros (1 byte, function 0, x1000, None) and is still written.
            // GetMonitorDataSetting later skips it as type None.
            switch (setting.FunctionNumber)
            {
                case (int)MonitorFunction.CurrentPosition_1mm2w:
                    dataSize = (int)DataSize.Byte_4;
                    outputData = (int)OutputData2.PresentLocation;
                    resolution = (int)Resolution.x1;
                    outputDataType = (int)OutputDataType.AxisStatus;
                    break;
                case (int)MonitorFunction.CurrentPosition_001mm2w:
                    dataSize = (int)DataSize.Byte_4;
                    outputData = (int)OutputData2.PresentLocation;
                    resolution = (int)Resolution.x001;
                    outputDataType = (int)OutputDataType.AxisStatus;
                    break;
                case (int)MonitorFunction.CurrentPosition_0001mm2w:
                    dataSize = (int)DataSize.Byte_4;
                    outputData = (int)OutputData2.PresentLocation;
                    resolution = (int)Resolution.x0001;
                    outputDataType = (int)OutputDataType.AxisStatus;
                    break;
                case (int)MonitorFunction.CurrentPosition_1mm1w:
                    dataSize = (int)DataSize.Byte_2;
                    outputData = (int)OutputData2.PresentLocation;
                    resolution = (int)Resolution.x1;
                    outputDataType = (int)OutputDataType.AxisStatus;
                    break;
                case (int)MonitorFunction.CurrentPosition_001mm1w:
                    dataSize = (int)DataSize.Byte_2;
                    outputData = (int)OutputData2.PresentLocation;
                    resolution = (int)Resolution.x001;
                    outputDataType = (int)OutputDataType.AxisStatus;
                    break;
                case (int)MonitorFunction.CurrentSpeed_1mm1w:
                    dataSize = (int)DataSize.Byte_2;
                    outputData = (int)OutputData2.CurrentSpeed;
                    resolution = (int)Resolution.x1;
                    outputDataType = (int)OutputDataType.AxisStatus;
                    break;
                case (int)MonitorFunction.CurrentSpeed_01mm1w:
                    dataSize = (int)DataSize.Byte_2;
                    outputData = (int)OutputData2.CurrentSpeed;
                    resolution = (int)Resolution.x01;
                    outputDataType = (int)OutputDataType.AxisStatus;
                    break;
                case (int)MonitorFunction.AlarmCode_1w:
                    dataSize = (int)DataSize.Byte_2;
                    outputData = (int)OutputData2.AlarmCode;
                    resolution = (int)Resolution.x1;
                    outputDataType = (int)OutputDataType.AxisStatus;
                    break;
                case (int)MonitorFunction.AxisMoveStatus_1w:
                    dataSize = (int)DataSize.Byte_2;
                    outputData = (int)OutputData2.AxisMoveStatus;
                    resolution = (int)Resolution.x1;
                    outputDataType = (int)OutputDataType.AxisStatus;
                    break;
                case (int)MonitorFunction.MotorCurrenCommand_1per1w:
                    dataSize = (int)DataSize.Byte_2;
                    outputData = (int)OutputData2.MotorCurrenCommand_Per;
                    resolution = (int)Resolution.x1;
                    outputDataType = (int)OutputDataType.AxisStatus;
                    break;
                case (int)MonitorFunction.MotorCurrenCommand_01per1w:
                    dataSize = (int)DataSize.Byte_2;
                    outputData = (int)OutputData2.MotorCurrenCommand_Per;
                    resolution = (int)Resolution.x01;
                    outputDataType = (int)OutputDataType.AxisStatus;
                    break;
                case (int)MonitorFunction.MotorCurrenCommand_1ma2w:
                    dataSize = (int)DataSize.Byte_4;
                    outputData = (int)OutputData2.MotorCurrenCommand_mA;
                    resolution = (int)Resolution.x1;
                    outputDataType = (int)OutputDataType.AxisStatus;
                    break;
                case (int)MonitorFunction.MotorCurrenCommand_1ma1w:
                    dataSize = (int)DataSize.Byte_2;
                    outputData = (int)OutputData2.MotorCurrenCommand_mA;
                    resolution = (int)Resolution.x1;
                    outputDataType = (int)OutputDataType.AxisStatus;
                    break;
                case (int)MonitorFunction.PositionDeviation_Pulse2w:
                    dataSize = (int)DataSize.Byte_4;
                    outputData = (int)OutputData2.PositionDeviation;
                    resolution = (int)Resolution.x1;
                    outputDataType = (int)OutputDataType.AxisStatus;
                    break;
                case (int)MonitorFunction.PositionDeviation_Pulse1w:
                    dataSize = (int)DataSize.Byte_2;
                    outputData = (int)OutputData2.PositionDeviation;
                    resolution = (int)Resolution.x1;
                    outputDataType = (int)OutputDataType.AxisStatus;
                    break;
                case (int)MonitorFunction.OverloadLevel_01per1w:
                    dataSize = (int)DataSize.Byte_2;
                    outputData = (int)OutputData2.OverloadLevel;
                    resolution = (int)Resolution.x01;
                    outputDataType = (int)OutputDataType.AxisStatus;
                    break;
                case (int)MonitorFunction.MotorFeedbackCurrent_1per1w:
                    dataSize = (int)DataSize.Byte_2;
                    outputData = (int)OutputData2.MotorFeedbackCurrent_Per;
                    resolution = (int)Resolution.x1;
                    outputDataType = (int)OutputDataType.AxisStatus;
                    break;
                case (int)MonitorFunction.MotorFeedbackCurrent_01per1w:
                    dataSize = (int)DataSize.Byte_2;
                    outputData = (int)OutputData2.MotorFeedbackCurrent_Per;
                    resolution = (int)Resolution.x01;
                    outputDataType = (int)OutputDataType.AxisStatus;
                    break;
                case (int)MonitorFunction.MotorFeedbackCurrent_1ma2w:
                    dataSize = (int)DataSize.Byte_4;
                    outputData = (int)OutputData2.MotorFeedbackCurrent_mA;
                    resolution = (int)Resolution.x1;
                    outputDataType = (int)OutputDataType.AxisStatus;
                    break;
                case (int)MonitorFunction.MotorFeedbackCurrent_1ma1w:
                    dataSize = (int)DataSize.Byte_2;
                    outputData = (int)OutputData2.MotorFeedbackCurrent_mA;
                    resolution = (int)Resolution.x1;
                    outputDataType = (int)OutputDataType.AxisStatus;
                    break;
                case (int)MonitorFunction.OutputVoltage_1v1w:
                    dataSize = (int)DataSize.Byte_2;
                    outputData = (int)OutputData1.OutputVoltage;
                    resolution = (int)Resolution.x1;
                    outputDataType = (int)OutputDataType.PowerSupplyStatus;
                    break;
                case (int)MonitorFunction.AuxiliaryWindingVoltage_1v1w:
                    dataSize = (int)DataSize.Byte_2;
                    outputData = (int)OutputData1.AuxiliaryWindingVoltage;
                    resolution = (int)Resolution.x1;
                    outputDataType = (int)OutputDataType.PowerSupplyStatus;
                    break;
                case (int)MonitorFunction.OutputCurrent_01a1w:
                    dataSize = (int)DataSize.Byte_2;
                    outputData = (int)OutputData1.OutputCurrent;
                    resolution = (int)Resolution.x01;
                    outputDataType = (int)OutputDataType.PowerSupplyStatus;
                    break;
                case (int)MonitorFunction.PeakHoldCurrent_01a1w:
                    dataSize = (int)DataSize.Byte_2;
                    outputData = (int)OutputData1.PeakHoldCurrent;
                    resolution = (int)Resolution.x01;
                    outputDataType = (int)OutputDataType.PowerSupplyStatus;
                    break;
                case (int)MonitorFunction.LoadFactor_1per1w:
                    dataSize = (int)DataSize.Byte_2;
                    outputData = (int)OutputData1.LoadFactor;
                    resolution = (int)Resolution.x1;
                    outputDataType = (int)OutputDataType.PowerSupplyStatus;
                    break;
                case (int)MonitorFunction.FanRotationalSpeed_100rpm1w:
                    dataSize = (int)DataSize.Byte_2;
                    outputData = (int)OutputData1.FanRotationalSpeed;
                    resolution = (int)Resolution.x100;
                    outputDataType = (int)OutputDataType.PowerSupplyStatus;
                    break;
                case (int)MonitorFunction.PcbTemperature_1tmp1w:
                    dataSize = (int)DataSize.Byte_2;
                    outputData = (int)OutputData1.PcbTemperature;
                    resolution = (int)Resolution.x1;
                    outputDataType = (int)OutputDataType.PowerSupplyStatus;
                    break;
                default:
                    break;
            }

            // Example: byteSwap true with wordSwap false gives MiddleEndian1 (1), and both true
            // gives LittleEndian (3).
            int orderValue;

            if (!byteSwap)
            {
                if (!wordSwap)
                {
                    orderValue = (int)ByteOrder.BigEndian;
                }
                else
                {
                    orderValue = (int)ByteOrder.MiddleEndian2;
                }
            }
            else
            {
                if (!wordSwap)
                {
                    orderValue = (int)ByteOrder.MiddleEndian1;
                }
                else
                {
                    orderValue = (int)ByteOrder.LittleEndian;
                }
            }

            // The layout mirrors the read side: type in bits 0–3, function 8–15, resolution 16–19,
            // order 24–27 and size 28–31. AlarmCode_1w with no swaps, for example, packs to
            // 0x10030202.
            wrkParameter1  = ((int)outputDataType << 0) & 0x0000000f;
            wrkParameter1 |= ((int)outputData << 8) & 0x0000ff00;
            wrkParameter1 |= ((int)resolution << 16) & 0x000f0000;
            wrkParameter1 |= ((int)orderValue << 24) & 0x0f000000;
            // Masking an int with 0xf0000000 widens the expression to long, hence the cast back to
            // int.
            wrkParameter1 |= (int)(((int)dataSize << 28) & 0xf0000000);

            // The port goes in the upper 16 bits, so port 300 gives 0x012C0000. Adding axis group
            // 1 and axis 2 makes the full value 0x012C0201.
            wrkParameter2  = (int)((setting.PortNumber << 16) & 0xffff0000);
            // Axis fields are written only for functions ordered before OutputVoltage_1v1w, which
            // are the axis-status ones. Power-supply entries keep zero in the low 16 bits.
            if (setting.FunctionNumber < (int)MonitorFunction.OutputVoltage_1v1w)
            {
                wrkParameter2 |= ((setting.AxisGroupNumber << 0) & 0x000000ff);
                wrkParameter2 |= ((setting.AxisNumber << 8) & 0x0000ff00);
            }

            // index 0 writes 851 and 852, and index 8 writes 867 and 868.
            int writeIndex = (851 + index * 2);     // 851-868

            // The two writes are separate calls; if the second fails, the first is not undone.
            if (!PipeClientCommandInstance.SetParameterEditWindowIoParameter(writeIndex, wrkParameter1, out errorData))
            {
                return false;
            }

            if (!PipeClientCommandInstance.SetParameterEditWindowIoParameter(writeIndex + 1, wrkParameter2, out errorData))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes one output function's selection and port. Indexes 0–15 cover the first area and
        /// 16–31 the second, following the order of the OutputFunction enum. An index out of range
        /// returns false with errorData null.
        /// </summary>
        public bool SetOutputFunctionSetting(int index, ref OutputFunctionSetting setting, out ErrorData errorData)
        {
            errorData = null;

            if (index < 0 || index > 31)
            {
                return false;
            }

            int selectIndex; // 機能選択設定
            int portIndex;   // 機能ポート設定

            // Example: index 3 writes the selection to 49 and the port to 302, while index 17
            // writes 332 and 316.
            if (index <= 15)
            {
                selectIndex = 46 + (index - 0);
                portIndex   = 299 + (index - 0);
            }
            else
            {
                selectIndex = 331 + (index - 16);
                portIndex   = 315 + (index - 16); 
            }

            int selectFuncParameter = setting.FunctionSelect;

            // 機能選択設定
            if (!PipeClientCommandInstance.SetParameterEditWindowIoParameter(selectIndex, selectFuncParameter, out errorData))
            {
                return false;
            }

            // A port of 0 or less, including -1 from the readers, is written as 0.
            // GetOutputFunctionSetting reads that 0 back as 300 + slot, while
            // GetOutputFunctionArea2Setting reads it as -1.
            int functionPortParameter = 0;

            // 機能ポート設定
            if (setting.PortNumber > 0)
            {
                functionPortParameter = setting.PortNumber;        
            }

            // If this port write fails, the selection written above stays in place.
            if (!PipeClientCommandInstance.SetParameterEditWindowIoParameter(portIndex, functionPortParameter, out errorData))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Input counterpart for indexes 0–15: the selection goes to 30 + index and the port to 283
        /// + index, so index 2 writes 32 and 285. An index out of range returns false with
        /// errorData null.
        /// </summary>
        public bool SetInputFunctionSetting(int index, ref InputFunctionSetting setting, out ErrorData errorData)
        {
            errorData = null;

            if (index < 0 || index > 15)
            {
                return false;
            }

            int selectIndex = 30 + (index - 0);    // 入力機能選択
            int portIndex   = 283 + (index - 0);   // 入力機能ポート設定

            int inputFunctionParameter = setting.FunctionSelect;

            // 入力機能選択
            if (!PipeClientCommandInstance.SetParameterEditWindowIoParameter(selectIndex, inputFunctionParameter, out errorData))
            {
                return false;
            }

            // A negative port is written as -1, which GetInputFunctionSetting reads back as the
            // slot's own port number. Unlike on the output side, 0 is kept as a real port here.
            int inputFunctionPortParameter = -1;
            
            if (setting.PortNumber >= 0)
            {
                inputFunctionPortParameter = setting.PortNumber;        
            }

            // 入力機能ポート設定
            if (!PipeClientCommandInstance.SetParameterEditWindowIoParameter(portIndex, inputFunctionPortParameter, out errorData))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Commits edits in a fixed order: write the parameters, flush ROM, then restart the
        /// controller software. Any failure stops the sequence, so a failed flush also skips the
        /// restart. Because the restart follows at once, every Set call has to be made before this
        /// one.
        /// </summary>
        public bool WriteSettingDataForFROM(out ErrorData errorData)
        {
            errorData = null;

            if (!PipeClientCommandInstance.WriteParameter(out errorData))
            {
                return false;
            }

            if (!PipeClientCommandInstance.FlushRomWrite(false, false, false, true, out errorData))
            {
                return false;
            }

            // 本コントローラソフトウェアをソフトウェアで停止・再起動する。
            if (!PipeClientCommandInstance.ControllerSoftwareReset(out errorData))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The returned count is what GetMonitorDataSetting takes as powerSupplyUnits, where only
        /// 1–5 produce power-supply entries.
        /// </summary>
        public bool GetPowerSupplyUnits(out int units, out ErrorData errorData)
        {
            bool ret = PipeClientCommandInstance.GetPowerSupplyUnits(out units, out errorData);

            return ret;
        }

        /// <summary>
        /// Reads one live value through the protocol client rather than the command client. Any
        /// nonzero result code becomes false, and monitorData then holds whatever the call left in
        /// it.
        /// </summary>
        public bool GetMonitorData(int portNumber, int dataSize, ref uint monitorData)
        {
            int ret = IaiprotocolInstance.GetMonitorData(portNumber, dataSize, ref monitorData);

            if (ret != 0)
            {
                return false;
            }

            return true;
        }
    }
}
