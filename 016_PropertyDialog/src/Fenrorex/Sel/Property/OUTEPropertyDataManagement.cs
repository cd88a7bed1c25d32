/*
 * Builds and checks the property dialog data for an OUTE step. Five property entries are
 * registered in a fixed order, and the dialog reads and writes them through string properties.
 * CheckError validates edited values, and the two conversion methods turn the stored values into
 * program steps and a list of used output ports. Every lookup asks m_identifierIndexer for an
 * entry's position and uses that position in both m_propertyDataFormat and the checked collection.
 * The output type value picks between a run of single signals with a count (0) and a block sized
 * by the digit choice times four (1).
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Fenrorex.Sel.Property.ErrorCheck;
using Fenrorex.Sel.Property.Properties;
using Fenrorex.Sel.SelFunctionBlock;

namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// プロパティダイアログデータ操作クラス(OUTE命令用)
    /// </summary>
    public sealed class OUTEPropertyDataManagement : BasePropertyDataManagement
    {
        /// <summary>
        /// Passes the controller type to the base class; the checks below later hand it, as
        /// m_typeController, to InOutPortFlagErrorCheck.
        /// </summary>
        public OUTEPropertyDataManagement(byte typeController) : base(typeController) { }

        #region 変換関数

        /// <summary>
        /// PropertyDataFormatコレクションをSelCdaListに変換する関数
        /// </summary>
        internal override bool PropertyToProgram()
        {
            // Without completed settings the previous m_stepData is left as it was and false is
            // returned.
            if (!m_isCompletedSetting) { return false; }

            // Builds a fresh list on each call; the two entries added here become positions 1 and
            // 2 once the title is inserted at the end.
            m_stepData = new List<StepData>();
            m_stepData.Add(new StepData());
            m_stepData.Add(new StepData());
            m_stepData[0].Command = "ECMD";
            m_stepData[0].Operand1 = "1";
            // The axis value is a combo index from 0, so it is written one higher: index 0 gives
            // "1", index 7 gives "8".
            m_stepData[0].Operand2 = Convert.ToString(Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoAxisIdentifier002)].PropertyValue) + 1);

            // Output type 0 emits OUT with a first and last port; any other value emits OUTB with
            // a start port and the digit choice text.
            if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeOutDataIdentifier)].PropertyValue).Equals(0))
            {
                m_stepData[1].Command = "OUT";
                int noStartOutPortIndex = m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier);
                int useSignalIndex = m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier);
                m_stepData[1].Operand1 = Convert.ToString(m_propertyDataFormat[noStartOutPortIndex].PropertyValue);
                int checkInt;
                // When the signal count is empty or not a number, Operand2 is left unset and only
                // the start port is written.
                if (int.TryParse(Convert.ToString(m_propertyDataFormat[useSignalIndex].PropertyValue), out checkInt))
                {
                    checkInt = Convert.ToInt32(m_propertyDataFormat[noStartOutPortIndex].PropertyValue);
                    // Last port is start plus count minus one: start 300 with 8 signals gives 307.
                    checkInt = checkInt + Convert.ToInt32(m_propertyDataFormat[useSignalIndex].PropertyValue) - 1;
                    m_stepData[1].Operand2 = Convert.ToString(checkInt);
                }
            }
            else
            {
                m_stepData[1].Command = "OUTB";
                m_stepData[1].Operand1 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier)].PropertyValue);
                int candidatIndex = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitOutPortIdentifier)].PropertyValue);
                // Operand2 is the candidate text at the selected index, not the index itself.
                m_stepData[1].Operand2 = m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitOutPortIdentifier)].PropertyCandidate[candidatIndex];
            }
            // The title step goes in front last, so the final list holds the title, ECMD and then
            // OUT or OUTB.
            m_stepData.Insert(0, new StepData(Resources.OUTETitle));
            return true;
        }

        /// <summary>
        /// 使用出力変数状態作成関数
        /// </summary>
        internal override bool GenerateStateUseOutPortVariable()
        {
            if (!m_isCompletedSetting) { return false; }

            // Resets the three collections; only m_noUseOutPort is filled below, so the variable
            // list and comment map stay empty for this command.
            m_noUseOutPort = new List<int>();
            m_noUseVariable = new List<int>();
            m_commentUseVariable = new Dictionary<int, string>();
            // A single port is the default when the output type is 0 and the signal count is
            // empty.
            int range = 1;
            int noStartOutPortIndex = m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier);
            int useSignalIndex = m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier);

            // With no start port there is nothing to mark, so false is returned after the lists
            // have already been emptied.
            if (string.IsNullOrEmpty(Convert.ToString(m_propertyDataFormat[noStartOutPortIndex].PropertyValue)))
            {
                return false;
            }
            int startOutPort = Convert.ToInt32(m_propertyDataFormat[noStartOutPortIndex].PropertyValue);
            if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeOutDataIdentifier)].PropertyValue).Equals(1))
            {
                int candidatIndex = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitOutPortIdentifier)].PropertyValue);
                // For OUTB the chosen candidate is read as a number and multiplied by four: a
                // candidate of "2" gives 8 ports.
                range = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitOutPortIdentifier)].PropertyCandidate[candidatIndex]) * 4;
            }
            else if (!string.IsNullOrEmpty(Convert.ToString(m_propertyDataFormat[useSignalIndex].PropertyValue)))
            {
                range = Convert.ToInt32(m_propertyDataFormat[useSignalIndex].PropertyValue);
            }

            // Adds every port from start up to start plus range minus one; start 300 with range 8
            // adds 300 through 307.
            for (int i = startOutPort; i < (startOutPort + range); i++)
            {
                m_noUseOutPort.Add(i);
            }

            return true;
        }

        #endregion

        #region エラーチェック

        /// <summary>
        /// プロパティデータ有効性チェック関数
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        /// <returns>エラー一覧</returns>
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            // Holds at most one entry, keyed by the property's position, with its message; an
            // empty dictionary means no error.
            Dictionary<int, string> errorDictionary = new Dictionary<int, string>();
            try
            {
                // The incoming collection must match the registered entries one for one, in count
                // and in identifier order, because every later lookup uses positions from
                // m_identifierIndexer; a mismatch throws instead of reporting an error.
                if (propertyData == null) { throw new ArgumentNullException(); }
                if (propertyData.Count != m_propertyDataFormat.Count) { throw new ArgumentException(); }
                for (int dataIndex = 0; dataIndex < propertyData.Count; dataIndex++)
                {
                    if (propertyData[dataIndex].PropertyIdentifier != m_propertyDataFormat[dataIndex].PropertyIdentifier)
                    {
                        throw new ArgumentException();
                    }
                }
                // A bad start port stops the checks here, so the range checks below never run on
                // it.
                string errorMessage = CheckStartOutPortFlag(propertyData);
                if (!errorMessage.Equals(string.Empty))
                {
                    errorDictionary.Add(m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier), errorMessage);
                    return errorDictionary;
                }

                // Only the check for the active output type runs; the field used by the other type
                // is not validated.
                if (Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Resources.TypeOutDataIdentifier)].PropertyValue).Equals(0))
                {
                    errorMessage = CheckUseSignal(propertyData);
                    if (!errorMessage.Equals(string.Empty))
                    {
                        errorDictionary.Add(m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier), errorMessage);
                        errorMessage = string.Empty;
                    }
                }
                else
                {
                    errorMessage = CheckDigitOutPort(propertyData);
                    if (errorMessage != string.Empty)
                    {
                        // A digit-port error is reported against the start port entry, since it is
                        // the block starting there that fails.
                        errorDictionary.Add(m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier), errorMessage);
                        errorMessage = string.Empty;
                    }
                }
            }
            catch
            {
                throw;
            }
            return errorDictionary;
        }

        /// <summary>
        /// 先行OUT番号エラーチェック関数
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        /// <returns></returns>
        internal string CheckStartOutPortFlag(Collection<PropertyData> propertyData)
        {
            int index;
            // PreparateValidationData gives back the collection to check and, through index, the
            // position of the start port entry in it.
            var processData = PreparateValidationData(propertyData, Resources.StartNoOutPortIdentifier, out index);
            string errorString = string.Empty;

            // An empty start port is not an error here; an empty string is returned.
            if(!string.IsNullOrEmpty(Convert.ToString(processData[index].PropertyValue)))
            {
                InOutPortFlagErrorCheck portFlagErrorCheck = new InOutPortFlagErrorCheck(m_typeController, InOutPortFlagErrorCheck.TypeInOutFlag.OutPort);
                // Validates the single start port number against the output-port rules for this
                // controller type.
                errorString = portFlagErrorCheck.ValidateData(Convert.ToInt32(processData[index].PropertyValue));
            }

            return errorString;
        }

        /// <summary>
        /// 出力アドレスエラーチェック関数
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        /// <returns></returns>
        internal string CheckDigitOutPort(Collection<PropertyData> propertyData)
        {
            int index;
            var processData = PreparateValidationData(propertyData, Resources.DigitOutPortIdentifier, out index);
            string errorString = string.Empty;

            // The start port is read from the checked data, while the candidate list comes from
            // m_propertyDataFormat with the index taken from the checked data.
            int startPortIndex = m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier);
            // With no start port the block cannot be placed, so no error is returned.
            if (!string.IsNullOrEmpty(Convert.ToString(processData[startPortIndex].PropertyValue)))
            {
                InOutPortFlagErrorCheck portFlagErrorCheck = new InOutPortFlagErrorCheck(m_typeController, InOutPortFlagErrorCheck.TypeInOutFlag.OutPort);
                var startPortNum = Convert.ToInt32(processData[startPortIndex].PropertyValue);
                var lastPortNum = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitOutPortIdentifier)].PropertyCandidate[Convert.ToInt32(processData[index].PropertyValue)]);
                // Checks each port in the block, start through start plus candidate times four
                // minus one, stopping at the first message; start 300 with candidate "2" checks
                // 300 to 307.
                for (int portNum = startPortNum; portNum < (startPortNum + lastPortNum * 4); portNum++)
                {
                    errorString = portFlagErrorCheck.ValidateData(Convert.ToInt32(portNum));
                    if(errorString != string.Empty) break;
                }
            }

            return errorString;
        }

        /// <summary>
        /// OUT番号(使用出力信号)エラーチェック関数
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        /// <returns>エラー文</returns>
        internal string CheckUseSignal(Collection<PropertyData> propertyData)
        {
            int index;
            var processData = PreparateValidationData(propertyData, Resources.UseSignalIdentifier, out index);
            string errorString = string.Empty;

            int startPortIndex = m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier);
            // Both start port and signal count must be filled in; otherwise an empty string is
            // returned.
            if (!string.IsNullOrEmpty(Convert.ToString(processData[startPortIndex].PropertyValue))
                && !string.IsNullOrEmpty(Convert.ToString(processData[index].PropertyValue)))
            {
                InOutPortFlagErrorCheck portFlagErrorCheck = new InOutPortFlagErrorCheck(m_typeController, InOutPortFlagErrorCheck.TypeInOutFlag.OutPort);
                var startPortNum = Convert.ToInt32(processData[startPortIndex].PropertyValue);
                var lastPortNum = Convert.ToInt32(processData[index].PropertyValue);
                // Checks each of the counted ports from the start, stopping at the first message.
                for (int portNum = startPortNum; portNum < (startPortNum + lastPortNum); portNum++)
                {
                    errorString = portFlagErrorCheck.ValidateData(Convert.ToInt32(portNum));
                    if(errorString != string.Empty) break;
                }
                // The count range check runs after the port loop and, when it fails, replaces any
                // port message, so an out-of-range count is the error shown.
                if (Convert.ToInt32(processData[index].PropertyValue) < m_propertyDataFormat[index].PropertyMinValue
                    || m_propertyDataFormat[index].PropertyMaxValue < Convert.ToInt32(processData[index].PropertyValue))
                {
                    // The message is the base error text, a line break, then the allowed range
                    // written as min-max.
                    errorString = Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[index].PropertyMinValue + "-" + m_propertyDataFormat[index].PropertyMaxValue;
                }
            }

            return errorString;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 出力種別選択肢一覧より8ポートを取得
        /// </summary>
        internal Collection<string> DigitOutPortList
        {
            // Wraps the digit candidates of the registered entry in a new Collection each time it
            // is read.
            get
            { return new Collection<string>(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitOutPortIdentifier)].PropertyCandidate); }
        }

        /// <summary>
        /// 使用軸テキストボックスゲッター/セッター
        /// </summary>
        internal string NoAxis
        {
            // The stored value is a combo index as text; PropertyToProgram converts it to a number
            // and adds one.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoAxisIdentifier002)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoAxisIdentifier002)].PropertyValue = value; }
        }

        /// <summary>
        /// 出力種別テキストボックスゲッター/セッター
        /// </summary>
        internal string TypeOutData
        {
            // Read elsewhere as a number: 0 selects the OUT path, 1 selects OUTB in
            // GenerateStateUseOutPortVariable, and any non-zero value selects OUTB in
            // PropertyToProgram and CheckError.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeOutDataIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeOutDataIdentifier)].PropertyValue = value; }
        }

        /// <summary>
        /// デジタル出力ポートテキストボックスゲッター/セッター
        /// </summary>
        internal string DigitOutPort
        {
            // Holds the index into the digit candidates, not the candidate text.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitOutPortIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitOutPortIdentifier)].PropertyValue = value; }
        }

        /// <summary>
        /// 先行OUTポート番号テキストボックスゲッター/セッター
        /// </summary>
        internal string NoStartOutPort
        {
            // An empty value counts as unset: the checks skip it and
            // GenerateStateUseOutPortVariable returns false.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier)].PropertyValue = value; }
        }

        /// <summary>
        /// 使用OUT信号数テキストボックスゲッター/セッター
        /// </summary>
        internal string UseSignal
        {
            // An empty or non-numeric value leaves OUT without a last port in PropertyToProgram.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier)].PropertyValue = value; }
        }

        #endregion

        #region 初期化

        /// <summary>
        /// プロパティパラメータリスト(項目,項目初期値,軸,所属グループ名,状態番号(モーション状態変更仕様書参照))
        /// プロパティ情報を設定する関数
        /// </summary>
        protected override void GeneratePropertyData()
        {
            // Entries are added in this order, and CheckError rejects any incoming collection
            // whose identifiers are not in the same order; the axis entry offers eight candidates
            // and starts at index 0.
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.NoAxisIdentifier002, 0, Resources.NoAxisName002, 0.0, 0.0, 0
                                                            , new List<string> { Resources.NoAxis001, Resources.NoAxis002, Resources.NoAxis003, Resources.NoAxis004, Resources.NoAxis005, Resources.NoAxis006, Resources.NoAxis007, Resources.NoAxis008 }
                                                            , PropertyDataFormat.EditType.Combo, true, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));
            // Two output types, whose indexes 0 and 1 are the values the OUT and OUTB paths test
            // for.
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.TypeOutDataIdentifier, 0, Resources.TypeOutDataName, 0.0, 0.0, 0
                                                            , new List<string> { Resources.TypeOutData001, Resources.TypeOutData002 }
                                                            , PropertyDataFormat.EditType.Combo, true, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));
            // Its link arguments name the output type entry with Equal and 1, the type value under
            // which the digit choice is used.
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.DigitOutPortIdentifier, 0, Resources.DigitOutPortName, 0.0, 0.0, 0
                                                            , new List<string> { Resources.DigitOutPort001, Resources.DigitOutPort002, Resources.DigitOutPort003, Resources.DigitOutPort004, Resources.DigitOutPort005, Resources.DigitOutPort006, Resources.DigitOutPort007, Resources.DigitOutPort008 }
                                                            , PropertyDataFormat.EditType.Combo, true, Resources.TypeOutDataIdentifier, PropertyDataFormat.LinkOpeType.Equal, 1, true, ""));
            // The start port has no initial value, which the empty-string checks treat as unset;
            // its two numeric arguments are 6999 and 300.
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.StartNoOutPortIdentifier, null, Resources.StartNoOutPortName, 6999.0, 300.0, 0, null
                                                            , PropertyDataFormat.EditType.Num, true, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));
            // The signal count links to the output type with Equal and 0, the type value under
            // which the count is used; its numeric arguments are 32 and 1.
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.UseSignalIdentifier, null, Resources.UseSignalName, 32.0, 1.0, 0, null
                                                            , PropertyDataFormat.EditType.Num, true, Resources.TypeOutDataIdentifier, PropertyDataFormat.LinkOpeType.Equal, 0, true, ""));
        }

        #endregion
    }
}
