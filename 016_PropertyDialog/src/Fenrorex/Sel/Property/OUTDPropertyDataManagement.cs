/*
 * Turns OUTD settings into an ECMD step and an OUT or OUTB step over a block of output ports,
 * working directly on BasePropertyDataManagement. Five properties are kept in a fixed order: axis
 * combo, output-type combo, digit-count combo, start port number (300 to 6999) and signal count (1
 * to 32). The output type chooses between OUT, over a counted range of ports, and OUTB, over a
 * block sized by a digit count. That choice steers program generation, the ports recorded by
 * GenerateStateUseOutPortVariable and which check CheckError runs. Port checks go through
 * InOutPortFlagErrorCheck for the controller type given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrorex.Sel.SelFunctionBlock;
using Fenrorex.Sel.Property.ErrorCheck;
using Fenrorex.Sel.Property.Properties;
using System.Collections.ObjectModel;

namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// A PropertyDataManagement class for OUTD transfer resources that inherit the BasePropertyDataManagement transfer resource.
    /// </summary>
    public sealed class OUTDPropertyDataManagement : BasePropertyDataManagement
    {
        /// <summary>
        /// Initializes a new instance of the OUTDPropertyDataManagement class for the specified type of controller.
        /// </summary>
        /// <param name="typeController">Type of solenoid valve mode</param>
        public OUTDPropertyDataManagement(byte typeController) : base(typeController)
        {
        }
        /// <summary>
        /// Returns false until settings are complete, and m_stepData then keeps its previous
        /// contents.
        /// </summary>
        internal override bool PropertyToProgram()
        {
            if (!m_isCompletedSetting)
            {
                return false;
            }

            m_stepData = new List<StepData>();

            m_stepData.Add(new StepData());     // placeholder. Index is fixed.
            m_stepData.Add(new StepData());     // placeholder. Index is fixed.

            // Operand1 is the fixed value "9", and Operand2 is the axis combo index plus one, so
            // index 0 gives "1" and index 7 gives "8".
            m_stepData[0].Command = "ECMD";
            m_stepData[0].Operand1 = "9";
            m_stepData[0].Operand2 = Convert.ToString(Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoAxisIdentifier002)].PropertyValue) + 1);

            // Type index 0 produces OUT with the first and last port of the range; any other index
            // produces OUTB.
            if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeOutDataIdentifier)].PropertyValue).Equals(0))
            {
                m_stepData[1].Command = "OUT";
                int dataStartOutPort = m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier);
                int dataUseSignal = m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier);
                m_stepData[1].Operand1 = Convert.ToString(m_propertyDataFormat[dataStartOutPort].PropertyValue);
                int andNumber;
                // When the signal count parses, the last port is start + count - 1, so start 300
                // with 8 signals gives operands 300 and 307; when it does not parse, Operand2
                // stays as the parameterless StepData created it.
                if (int.TryParse(Convert.ToString(m_propertyDataFormat[dataUseSignal].PropertyValue), out andNumber))
                {
                    andNumber = Convert.ToInt32(m_propertyDataFormat[dataStartOutPort].PropertyValue);
                    andNumber = andNumber + Convert.ToInt32(m_propertyDataFormat[dataUseSignal].PropertyValue) - 1;
                    m_stepData[1].Operand2 = Convert.ToString(andNumber);
                }
            }
            else
            {
                // OUTB takes the start port and the digit candidate string at the selected index,
                // not the index itself.
                m_stepData[1].Command = "OUTB";
                m_stepData[1].Operand1 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier)].PropertyValue);
                int numberDigit = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitOutPortIdentifier)].PropertyValue);
                m_stepData[1].Operand2 = m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitOutPortIdentifier)].PropertyCandidate[numberDigit];
            }
            // The title is inserted last, so the ECMD and output steps that were set by index
            // above end up at positions 1 and 2.
            m_stepData.Insert(0, new StepData(Resources.OUTDTitle));
            return true;
        }
        /// <summary>
        /// GenerateStateUseInPortVariable Generate information of out port and used variable.
        /// </summary>
        /// <returns>bool:true Success, false Failure</returns>
        internal override bool GenerateStateUseOutPortVariable()
        {
            // Incomplete settings return false before the lists are replaced, so the previous
            // lists remain.
            if (!m_isCompletedSetting)
            {
                return false;
            }

            // Only m_noUseOutPort receives entries here; the variable list and the comment map
            // stay empty.
            m_noUseOutPort = new List<int>();
            m_noUseVariable = new List<int>();
            m_commentUseVariable = new Dictionary<int, string>();

            // A range of one port is used when OUT is selected but no signal count is set.
            int range = 1;
            int dataStartOutPort = m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier);
            int dataUseSignal = m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier);

            // An empty start port returns false after the lists were reset, which leaves them
            // empty.
            if (string.IsNullOrEmpty(Convert.ToString(m_propertyDataFormat[dataStartOutPort].PropertyValue)))
            {
                return false;
            }

            int startOutPort = Convert.ToInt32(m_propertyDataFormat[dataStartOutPort].PropertyValue);

            // OUTBの場合
            if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeOutDataIdentifier)].PropertyValue).Equals(1))
            {
                // For OUTB a digit candidate of "2" gives a range of 8 ports, so start 300 records
                // 300 through 307.
                int countDigit = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer
                                                        .IndexOf(Resources.DigitOutPortIdentifier)].PropertyValue);
                // 提示されているポート数は桁数なので*4する。
                range = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer
                    .IndexOf(Resources.DigitOutPortIdentifier)].PropertyCandidate[countDigit]) * 4;
            }
            else if (!string.IsNullOrEmpty(Convert.ToString(m_propertyDataFormat[dataUseSignal].PropertyValue)))
            {
                 // For OUT the range equals the signal count, so 5 signals from port 300 record
                 // 300 through 304.
                 range = Convert.ToInt32(m_propertyDataFormat[dataUseSignal].PropertyValue);
            }

            // Ports are recorded as consecutive numbers from the start port, one entry per port in
            // the range.
            for (int i = startOutPort; i < (startOutPort + range); ++i)
            {
                m_noUseOutPort.Add(i);
            }

            return true;
        }
        /// <summary>
        /// Returns a map from property index to error text; an empty map means the data passed.
        /// </summary>
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            Dictionary<int, string> error = new Dictionary<int, string>();

            try
            {
                // A null collection, a count mismatch or any identifier out of order throws, so
                // indices from m_identifierIndexer also address propertyData.
                if (propertyData == null)
                {
                    throw new ArgumentNullException();
                }

                if (propertyData.Count != m_propertyDataFormat.Count)
                {
                    throw new ArgumentException();
                }

                for (int i = 0; i < propertyData.Count; ++i)
                {
                    if (propertyData[i].PropertyIdentifier != m_propertyDataFormat[i].PropertyIdentifier)
                    {
                        throw new ArgumentException();
                    }
                }

                string localError;

                // A start port error returns at once, so it is the only message reported and the
                // type-specific check is skipped.
                localError = CheckStartOutPortFlag(propertyData);
                if (!localError.Equals(string.Empty))
                {
                    error.Add(m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier), localError);
                    return error;
                }
                // The type is read from the submitted data: 0 checks the signal count, and any
                // other value checks the digit block.
                if (Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Resources.TypeOutDataIdentifier)].PropertyValue).Equals(0))
                {
                    localError = CheckUseSignal(propertyData);
                    if (!localError.Equals(string.Empty))
                    {
                        error.Add(m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier), localError);
                        localError = string.Empty;
                    }
                }
                else
                {
                    // Errors from the digit block are recorded against the start port's index, not
                    // the digit combo's.
                    localError = CheckDigitOutPort(propertyData);
                    if (!localError.Equals(string.Empty))
                    {
                        error.Add(m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier), localError);
                        localError = string.Empty;
                    }
                }
            }
            catch
            {
                throw;
            }

            return error;
        }
        /// <summary>
        /// Invalidate the indicated value.
        /// </summary>
        /// <param name="propertyData">Property data</param>
        /// <returns>string:It is "string.Empty" when there is no error.
        ///Otherwise, the error character string.</returns>
        internal string CheckStartOutPortFlag(Collection<PropertyData> propertyData)
        {
            int index;
            // The data to check and the start port's index within it come from
            // PreparateValidationData.
            Collection<PropertyData> data = PreparateValidationData(propertyData, Resources.StartNoOutPortIdentifier, out index);
            string error = string.Empty;

            // emptyならエラーなし
            if (!string.IsNullOrEmpty(Convert.ToString(data[index].PropertyValue)))
            {
                //「OUTポートチェック」
                InOutPortFlagErrorCheck portCheck = new InOutPortFlagErrorCheck(m_typeController, InOutPortFlagErrorCheck.TypeInOutFlag.OutPort);
                // ValidateData returns empty text for an accepted port; a non-numeric value makes
                // Convert.ToInt32 throw first.
                error = portCheck.ValidateData(Convert.ToInt32(data[index].PropertyValue));
            }

            return error;
        }
        /// <summary>
        /// Invalidate the indicated value.ConboPort
        /// </summary>
        /// <param name="propertyData">Property data</param>
        /// <returns>string:It is "string.Empty" when there is no error.
        ///Otherwise, the error character string.</returns>
        internal string CheckDigitOutPort(Collection<PropertyData> propertyData)
        {
            int index;
            Collection<PropertyData> data = PreparateValidationData(propertyData, Resources.DigitOutPortIdentifier, out index);
            string error = string.Empty;
            // The check runs only when a start port is given; the digit value itself is not tested
            // for emptiness.
            int indexStartOutPort = m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier);

            // emptyならエラーなし
            if (!string.IsNullOrEmpty(Convert.ToString(data[indexStartOutPort].PropertyValue)))
            {
                InOutPortFlagErrorCheck portCheck = new InOutPortFlagErrorCheck(m_typeController, InOutPortFlagErrorCheck.TypeInOutFlag.OutPort);
                int startOutPort = Convert.ToInt32(data[indexStartOutPort].PropertyValue);
                // The digit count is the candidate at the submitted index, read from the stored
                // format's list.
                int digitOutPort = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitOutPortIdentifier)]
                                                                                .PropertyCandidate[Convert.ToInt32(data[index].PropertyValue)]);

                // Each port of the block, four per digit, is validated in turn and the loop stops
                // at the first failure: start 300 with candidate "2" checks 300 through 307.
                for (int i=0; i < digitOutPort * 4; ++i)
                {
                    error = portCheck.ValidateData(startOutPort + i);
                    if(error != string.Empty){ break; }    // エラーありなら終了
                }
            }
            return error;
        }
        /// <summary>
        /// Invalidate the indicated value.
        /// </summary>
        /// <param name="propertyData">Property data</param>
        /// <returns>string:It is "string.Empty" when there is no error.
        ///Otherwise, the error character string.</returns>
        internal string CheckUseSignal(Collection<PropertyData> propertyData)
        {
            int index;
            Collection<PropertyData> data = PreparateValidationData(propertyData, Resources.UseSignalIdentifier, out index);
            string error = string.Empty;
            // Both the start port and the signal count must be non-empty; otherwise no error is
            // reported.
            int indexStartOutPort = m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier);

            // emptyならエラーなし
            if (!string.IsNullOrEmpty(Convert.ToString(data[indexStartOutPort].PropertyValue))
                && !string.IsNullOrEmpty(Convert.ToString(data[index].PropertyValue)))
            {
                InOutPortFlagErrorCheck portCheck = new InOutPortFlagErrorCheck(m_typeController, InOutPortFlagErrorCheck.TypeInOutFlag.OutPort);
                int startOutPort = Convert.ToInt32(data[indexStartOutPort].PropertyValue);
                int digitOutPort = Convert.ToInt32(data[index].PropertyValue);

                // Validates ports from start through start + count - 1, stopping at the first
                // failure.
                for (int i = 0; i < digitOutPort; ++i)
                {
                    error = portCheck.ValidateData(startOutPort + i);
                    if (error != string.Empty) { break; }    // エラーありなら終了
                }
                // When the count is outside the format's 1 to 32 range, the range message,
                // ErrorString001, a line break and "1-32", replaces whatever the port loop
                // returned.
                if (Convert.ToInt32(data[index].PropertyValue) < m_propertyDataFormat[index].PropertyMinValue || m_propertyDataFormat[index].PropertyMaxValue < Convert.ToInt32(data[index].PropertyValue))
                {
                    error = Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[index].PropertyMinValue + "-" + m_propertyDataFormat[index].PropertyMaxValue;
                }
            }
            return error;
        }
        /// <summary>
        /// Digit out port settings List
        /// </summary>
        internal Collection<string> DigitOutPortList
        {
            get
            {
                // Exposes the digit candidates in combo order, so a DigitOutPort index selects
                // from this list.
                return new Collection<string>(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitOutPortIdentifier)].PropertyCandidate);
            }
        }
        /// <summary>
        /// NoAxis Axis number
        /// </summary>
        internal string NoAxis
        {
            get
            {
                // Holds the axis combo index; PropertyToProgram adds one to it for the ECMD
                // operand.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoAxisIdentifier002)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoAxisIdentifier002)].PropertyValue = value;
            }
        }
        /// <summary>
        /// Type of out port kind
        /// </summary>
        internal string TypeOutData
        {
            get
            {
                // Holds the output type index: "0" selects OUT and "1" selects OUTB.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeOutDataIdentifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeOutDataIdentifier)].PropertyValue = value;
            }
        }
        /// <summary>
        /// Digit out port Index
        /// </summary>
        internal string DigitOutPort
        {
            get
            {
                // Holds the digit combo index, not the digit count; the count is the matching
                // DigitOutPortList entry.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitOutPortIdentifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitOutPortIdentifier)].PropertyValue = value;
            }
        }
        /// <summary>
        /// NoStartOutPort Out port number
        /// </summary>
        internal string NoStartOutPort
        {
            get
            {
                // Holds the start port as entered and reads back empty until set, since the format
                // starts at null.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier)].PropertyValue = value;
            }
        }
        /// <summary>
        /// Use number of the signal
        /// </summary>
        internal string UseSignal
        {
            get
            {
                // Holds the signal count as entered; it is used only when OUT is selected.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier)].PropertyValue = value;
            }
        }
        /// <summary>
        /// GeneratePropertyData Create property data.
        /// </summary>
        protected override void GeneratePropertyData()
        {
            // The add order fixes each property's index and the order CheckError requires: axis,
            // type, digit, start port, signal count.
            m_propertyDataFormat.Add(new PropertyDataFormat(
                        Resources.NoAxisIdentifier002,              // 識別子
                        0,                                          // 属性値
                        Resources.NoAxisName002,                    // 名称
                        0,                                          // Max値
                        0,                                          // Min値
                        0,                                          // 小数点桁
                        new List<string> {Resources.NoAxis001, Resources.NoAxis002, Resources.NoAxis003,Resources.NoAxis004,
                                            Resources.NoAxis005, Resources.NoAxis006, Resources.NoAxis007, Resources.NoAxis008},
                                                                    // 要素リスト
                        PropertyDataFormat.EditType.Combo,          // 編集タイプ
                        true,                                       // 編集可否
                        null,                                       // 連係識別子
                        PropertyDataFormat.LinkOpeType.Equal,       // 演算子
                        null,                                       // 制御値
                        true,                                       // 出力フラグ
                        ""));                                       // 学習フォーマット

            m_propertyDataFormat.Add(new PropertyDataFormat(
                        Resources.TypeOutDataIdentifier,              // 識別子
                        0,                                          // 属性値
                        Resources.TypeOutDataName,                    // 名称
                        0,                                          // Max値
                        0,                                          // Min値
                        0,                                          // 小数点桁
                        new List<string> {Resources.TypeOutData001, Resources.TypeOutData002},
                                                                    // 要素リスト
                        PropertyDataFormat.EditType.Combo,          // 編集タイプ
                        true,                                       // 編集可否
                        null,                                       // 連係識別子
                        PropertyDataFormat.LinkOpeType.Equal,       // 演算子
                        null,                                       // 制御値
                        true,                                       // 出力フラグ
                        ""));                                       // 学習フォーマット

            // The digit combo is linked to the output type with Equal and control value 1, the
            // type index that selects OUTB.
            m_propertyDataFormat.Add(new PropertyDataFormat(
                        Resources.DigitOutPortIdentifier,              // 識別子
                        0,                                          // 属性値
                        Resources.DigitOutPortName,                    // 名称
                        0,                                          // Max値
                        0,                                          // Min値
                        0,                                          // 小数点桁
                        new List<string> {Resources.DigitOutPort001, Resources.DigitOutPort002,
                            Resources.DigitOutPort003,Resources.DigitOutPort004,Resources.DigitOutPort005,Resources.DigitOutPort006,
                            Resources.DigitOutPort007,Resources.DigitOutPort008},
                                                                    // 要素リスト
                        PropertyDataFormat.EditType.Combo,          // 編集タイプ
                        true,                                       // 編集可否
                        Resources.TypeOutDataIdentifier,            // 連係識別子
                        PropertyDataFormat.LinkOpeType.Equal,       // 演算子
                        1,                                          // 制御値
                        true,                                       // 出力フラグ
                        ""));                                       // 学習フォーマット

            // The start port has no link and starts null; while it is empty,
            // GenerateStateUseOutPortVariable returns false.
            m_propertyDataFormat.Add(new PropertyDataFormat(
                        Resources.StartNoOutPortIdentifier,              // 識別子
                        null,                                          // 属性値
                        Resources.StartNoOutPortName,                    // 名称
                        6999,                                          // Max値
                        300,                                          // Min値
                        0,                                          // 小数点桁
                        null,// 要素リスト
                        PropertyDataFormat.EditType.Num,          // 編集タイプ
                        true,                                       // 編集可否
                        null,            // 連係識別子
                        PropertyDataFormat.LinkOpeType.Equal,       // 演算子
                        null,                                          // 制御値
                        true,                                       // 出力フラグ
                        ""));                                       // 学習フォーマット

            // The signal count is linked to the output type with Equal and control value 0, the
            // type index that selects OUT, and is limited to 1 through 32.
            m_propertyDataFormat.Add(new PropertyDataFormat(
                        Resources.UseSignalIdentifier,              // 識別子
                        null,                                        // 属性値
                        Resources.UseSignalName,                    // 名称
                        32,                                          // Max値
                        1,                                          // Min値
                        0,                                          // 小数点桁
                        null,                                       // 要素リスト
                        PropertyDataFormat.EditType.Num,            // 編集タイプ
                        true,                                       // 編集可否
                        Resources.TypeOutDataIdentifier,            // 連係識別子
                        PropertyDataFormat.LinkOpeType.Equal,       // 演算子
                        0,                                          // 制御値
                        true,                                       // 出力フラグ
                        ""));                                       // 学習フォーマット
        }
    }
}
