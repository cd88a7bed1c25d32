/*
 * Holds eight settings for one program block, checks them, and turns them into a list of program
 * steps. GeneratePropertyData fills m_propertyDataFormat in a fixed order, and m_identifierIndexer
 * turns an identifier into a position in that list. CheckError checks a caller-supplied collection
 * that must match that order, and returns a map from position to message. PropertyToProgram runs
 * only when m_isCompletedSetting is set. It rebuilds m_stepData from the stored values as an input
 * step, a scaling of variable 199 by a power of ten, one or two speed steps, and a title row
 * placed first. The string properties read and write the stored values by identifier.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Fenrorex.Sel.Property.Properties;
using Fenrorex.Sel.Property.ErrorCheck;
using Fenrorex.Sel.SelFunctionBlock;

/// <summary>
/// Iai名前空間
/// </summary>
namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// パラメータ需アドレス更新
    /// </summary>
    public sealed class INADPropertyDataManagement : BasePropertyDataManagement
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <RefSpec>3.1.12.4 BasePropertyDataManagement</RefSpec>
        public INADPropertyDataManagement(byte typeController) : base(typeController) { }

        #region implement BasePropertyDataManagement

        /// <summary>
        /// シーケンスプログラムに展開すべき形式に変換
        /// </summary>
        /// <returns>処理成功の真偽値</returns>
        /// <RefSpec>2.1.5 No.34 ⑤ｙ</RefSpec>
        /// <RefSpec>3.1.12.4 BasePropertyDataManagement</RefSpec>
        internal override bool PropertyToProgram()
        {
            bool prop = false;
            // When the flag is set, m_stepData is replaced rather than appended to, so each
            // successful call discards the steps built by an earlier call. When the flag is unset,
            // m_stepData is left as it was.
            if (m_isCompletedSetting)
            {
                //テキストファイル出力用のステップ作成
                m_stepData = new List<StepData>();

                //@デジタル入力
                //ADR.1 （入力元データの種別 == 0）
                if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeInDataIdentifier)].PropertyValue).Equals(0))
                {
                    // Input type 0 emits an IN step. It is built at index 0 here and moves to
                    // index 1 once the title row is inserted at the end.
                    m_stepData.Add(new StepData("", "", "", "IN", "", "", "", ""));

                    //インポート元ポート = (スタート入力ポート)
                    int startInPortIndex = m_identifierIndexer.IndexOf(Resources.StartInPortIdentifier);
                    // The start port is copied as text, so an empty start port gives an empty
                    // first operand.
                    m_stepData[0].Operand1 = Convert.ToString(m_propertyDataFormat[startInPortIndex].PropertyValue);

                    //デジタル入力(最終入力ポート) = (スタート入力ポート) + (USEする信号数) - 1
                    int useSignalIndex = m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier);
                    int useTmp;
                    // The last port is written only when the signal count parses as an integer;
                    // otherwise Operand2 stays empty. Example: start port 16 and 8 signals give 16
                    // + 8 - 1 = 23, so the step covers ports 16 to 23.
                    if (int.TryParse(Convert.ToString(m_propertyDataFormat[useSignalIndex].PropertyValue), out useTmp))
                    {
                        // The parsed count is not reused. useTmp is rebuilt from the start port,
                        // and the count is converted again and added.
                        useTmp = Convert.ToInt32(m_propertyDataFormat[startInPortIndex].PropertyValue);
                        useTmp = useTmp + Convert.ToInt32(m_propertyDataFormat[useSignalIndex].PropertyValue) - 1;
                        m_stepData[0].Operand2 = Convert.ToString(useTmp);
                    }
                }
                //ADR.1 （入力元データの種別 == 1）
                else
                {
                    // Any input type other than 0 emits INB instead. Its second operand comes from
                    // the digit candidate list rather than from a signal count.
                    m_stepData.Add(new StepData("", "", "", "INB", "", "", "", ""));

                    //インポート元ポート = (スタート入力ポート)
                    m_stepData[0].Operand1 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.StartInPortIdentifier)].PropertyValue);

                    //インポート桁 = (デジタル入力)での表示値に対応する実数の値
                    int digitIndex = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitInPortIdentifier)].PropertyValue);
                    // The stored value is an index into the candidate list, and the candidate text
                    // itself becomes the operand. For example, a stored 1 writes the second
                    // candidate string.
                    m_stepData[0].Operand2 = m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitInPortIdentifier)].PropertyCandidate[digitIndex];
                }

                //小数部変換, LET 199 = *99 , DIV 199 = 10^(小数部)
                int dotPoint = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DecimalInPortIdentifier)].PropertyValue); 
                // The selected decimal index is used as a power of ten: index 0 gives divisor 1,
                // index 1 gives 10, index 2 gives 100.
                dotPoint = (int)Math.Pow(10, (double)dotPoint);
                // These two steps copy *99 into 199 and divide 199 by the divisor, and the speed
                // steps below then take *199 as their operand. A divisor of 1 still emits the DIV
                // step. Exactly three steps exist after this line, which is why the indices 3 and
                // 4 used below are correct; adding a step earlier would shift them.
                m_stepData.Add(new StepData("", "", "", "LET", "199", @"*99", "", ""));
                m_stepData.Add(new StepData("", "", "", "DIV", @"199", Convert.ToString(dotPoint), "", ""));

                //ADR.3 （目標位置指定 == 0）
                if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDestInDataIdentifier)].PropertyValue).Equals(0))
                {
                    // Target type 0 builds step 3 from *199 and gives it the stored
                    // target-position value as its second operand. Its command is chosen from the
                    // speed type below.
                    m_stepData.Add(new StepData("", "", "", "", @"*199", "", "", ""));
                    m_stepData[3].Operand2 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoPositionIdentifier)].PropertyValue);

                    //ADR.4 （速度指令種別 == 0）
                    if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectInputAccDclIdentifier)].PropertyValue).Equals(0))
                    {
                        // Speed type 0 emits only PACC.
                        m_stepData[3].Command = "PACC";
                    }
                    //ADR.4 （速度指令種別 == 2）
                    else if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectInputAccDclIdentifier)].PropertyValue).Equals(2))
                    {
                        // Speed type 2 emits only PDCL.
                        m_stepData[3].Command = "PDCL";
                    }
                    //ADR.4 （速度指令種別 == 1）
                    else
                    {
                        // Any other speed value, which is 1 in the candidate order, emits PACC at
                        // index 3. It also adds a step at index 4 with *199, the same
                        // target-position operand and PDCL, so both commands carry the same
                        // values.
                        m_stepData[3].Command = "PACC";
                        m_stepData.Add(new StepData("", "", "", "", @"*199", "", "", ""));
                        m_stepData[4].Operand2 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoPositionIdentifier)].PropertyValue);
                        m_stepData[4].Command = "PDCL";
                    }
                }
                //ADR.3 （目標位置指定 == 1）
                else
                {
                    // Target type 1 builds step 3 from *199 with no second operand, and uses
                    // ACC/DCL in place of PACC/PDCL.
                    m_stepData.Add(new StepData("", "", "", "", @"*199", "", "", ""));

                    //ADR.4 （速度指令種別 == 0）
                    if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectInputAccDclIdentifier)].PropertyValue).Equals(0))
                    {
                        m_stepData[3].Command = "ACC";
                    }
                    //ADR.4 （速度指令種別 == 2）
                    else if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectInputAccDclIdentifier)].PropertyValue).Equals(2))
                    {
                        m_stepData[3].Command = "DCL";
                    }
                    //ADR.4 （速度指令種別 == 1）
                    else
                    {
                        // As in the other branch, a speed value other than 0 or 2 adds a second
                        // step at index 4, so that both ACC and DCL are emitted.
                        m_stepData[3].Command = "ACC";
                        m_stepData.Add(new StepData("", "", "", "", @"*199", "", "", ""));
                        m_stepData[4].Command = "DCL";
                    }
                }

                //タイトル行は一番最初にして
                m_stepData.Insert(0, new StepData(Resources.INADTitle));
                // At this point m_stepData holds the title row followed by four or five steps. For
                // example, input type 0, target type 0 and speed type 1 give: title, IN, LET, DIV,
                // PACC, PDCL. The title is inserted last because it shifts every index used above.
                prop = true;
            }

            // A false result means this call built no steps.
            return prop;
        }

        /// <summary>
        /// 使用しない変数を列挙
        /// </summary>
        /// <returns>処理は成功したか</returns>
        internal override bool GenerateStateUseOutPortVariable()
        {
            // The list is rebuilt on each call, so it always ends up with exactly 99 and 199.
            // These are the two variables that the LET and DIV steps of PropertyToProgram use.
            m_noUseVariable = new List<int>();
            m_noUseVariable.Add(99);
            m_noUseVariable.Add(199);
            return true;
        }

        /// <summary>
        /// プロパティから情報を読みとりエラー検索
        /// </summary>
        /// <param name="propertyData">検証するプロパティデータ</param>
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            // Keys are positions from m_identifierIndexer and values are messages. An empty
            // dictionary means no check found a problem.
            Dictionary<int, string> errorData = new Dictionary<int,string>();
            try
            {
                // A null collection is reported by exception, not through the dictionary.
                if (propertyData == null)
                    throw new ArgumentNullException();

                // The collection must have the same number of entries as m_propertyDataFormat,
                // with the same identifiers in the same order. Every lookup below indexes
                // propertyData directly with positions from m_identifierIndexer.
                if (propertyData.Count != m_propertyDataFormat.Count)
                    throw new ArgumentException();

                for (int i = 0; i < propertyData.Count; i++)
                {
                    if (propertyData[i].PropertyIdentifier != m_propertyDataFormat[i].PropertyIdentifier)
                        throw new ArgumentException();
                }

                string tmp = string.Empty;

                //@スタート入力ポートエラーチェック
                tmp = CheckStartInPort(propertyData);
                // Each check returns an empty string when it finds nothing. Only non-empty results
                // are recorded, and tmp is cleared after each one.
                if (!tmp.Equals(string.Empty))
                {
                    errorData.Add(m_identifierIndexer.IndexOf(Resources.StartInPortIdentifier), tmp);
                    tmp = string.Empty;
                }

                //@デジタル入力(USE信号)エラーチェック
                if (Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Resources.TypeInDataIdentifier)].PropertyValue).Equals(0))
                {
                    // Input type 0 checks the signal count and its port span; any other input type
                    // checks the digit port span instead.
                    tmp = CheckUseSignal(propertyData);
                    if (!tmp.Equals(string.Empty))
                    {
                        errorData.Add(m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier), tmp);
                        tmp = string.Empty;
                    }
                }
                else
                {
                    //@デジタル入力(デジタルポートの値)エラーチェック
                    tmp = CheckDigitInPort(propertyData);
                    // A digit-port error is stored under the start-port key, and only if that key
                    // is still free, because Dictionary.Add throws on a duplicate key. When both
                    // checks fail, the start-port message is kept.
                    if (!tmp.Equals(string.Empty) && !errorData.ContainsKey(m_identifierIndexer.IndexOf(Resources.StartInPortIdentifier)))
                    {
                        errorData.Add(m_identifierIndexer.IndexOf(Resources.StartInPortIdentifier), tmp);
                        tmp = string.Empty;
                    }
                }

                //@目標位置エラーチェック
                if (Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Resources.TypeDestInDataIdentifier)].PropertyValue).Equals(0))
                {
                    // The target-position value is checked only for target type 0, the same
                    // condition that links this entry in GeneratePropertyData.
                    tmp = CheckNoPosition(propertyData);
                    if (!tmp.Equals(string.Empty))
                    {
                        errorData.Add(m_identifierIndexer.IndexOf(Resources.NoPositionIdentifier), tmp);
                        tmp = string.Empty;
                    }
                }
            }
            catch
            {
                // Exceptions are rethrown unchanged, so the caller never receives a partly filled
                // dictionary.
                throw;
            }
            return errorData;
        }

        #endregion

        #region ErrorCheckMethods

        /// <summary>
        /// スタート入力ポートのデータを検証
        /// </summary>
        /// <param name="propertyData">検証するプロパティ全体のデータ</param>
        internal string CheckStartInPort(Collection<PropertyData> propertyData)
        {
            int targetIndex;

            // PreparateValidationData supplies the collection to check and, through targetIndex,
            // the position of the start-port entry in it.
            Collection<PropertyData> preProperty = PreparateValidationData(propertyData,Resources.StartInPortIdentifier,out targetIndex);
            
            string error = string.Empty;
            
            // An empty start port is not treated as an error. Only a filled-in value is converted
            // and checked as an input port number, using m_typeController.
            if (!string.IsNullOrEmpty(Convert.ToString(preProperty[targetIndex].PropertyValue)))
            {
                InOutPortFlagErrorCheck errorCheck = new InOutPortFlagErrorCheck(m_typeController, InOutPortFlagErrorCheck.TypeInOutFlag.InPort);
                error = errorCheck.ValidateData(Convert.ToInt32(preProperty[targetIndex].PropertyValue));
            }

            return error;
        }

        /// <summary>
        /// デジタル入力(デジタルポートから取る場合)のデータを検証
        /// </summary>
        /// <param name="propertyData">検証するプロパティ全体のデータ</param>
        internal string CheckDigitInPort(Collection<PropertyData> propertyData)
        {
            int targetIndex;

            Collection<PropertyData> preProperty = PreparateValidationData(propertyData, Resources.DigitInPortIdentifier, out targetIndex);
            string error = string.Empty;
            // The start-port position comes from m_identifierIndexer rather than from targetIndex,
            // so preProperty must keep the same order as m_propertyDataFormat.
            int startInPortIndex = m_identifierIndexer.IndexOf(Resources.StartInPortIdentifier);

            // Nothing is checked while the start port is empty, and the result is then an empty
            // string.
            if (!string.IsNullOrEmpty(Convert.ToString(preProperty[startInPortIndex].PropertyValue)))
            {
                InOutPortFlagErrorCheck errorCheck = new InOutPortFlagErrorCheck(m_typeController, InOutPortFlagErrorCheck.TypeInOutFlag.InPort);
                int startPort = Convert.ToInt32(preProperty[startInPortIndex].PropertyValue);
                // The selected index picks a candidate string from the stored format, and that
                // string is converted to a digit count, so the candidates must be numeric text.
                int digitInPort = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitInPortIdentifier)].PropertyCandidate[Convert.ToInt32(preProperty[targetIndex].PropertyValue)]); 
                
                // Four ports are checked per digit. With start port 100 and a candidate of 2,
                // ports 100 to 107 are checked. The first failing port ends the loop, and its
                // message is returned.
                for (int i = startPort; i< startPort + digitInPort * 4; i++)
                {
                    error = errorCheck.ValidateData(i);
                    if (error != string.Empty)
                        break;
                }
            }

            return error;
        }


        /// <summary>
        /// デジタル入力(USE信号を指定する場合)のデータを検証
        /// </summary>
        /// <param name="propertyData">検証するプロパティ全体のデータ</param>
        internal string CheckUseSignal(Collection<PropertyData> propertyData)
        {
            int targetIndex;
            Collection<PropertyData> preProperty = PreparateValidationData(propertyData, Resources.UseSignalIdentifier, out targetIndex);
            
            string error = string.Empty;
            int startInPortIndex = m_identifierIndexer.IndexOf(Resources.StartInPortIdentifier);

            // The start port and the signal count must both be filled in; if either is empty, no
            // error is reported.
            if (!string.IsNullOrEmpty(Convert.ToString(preProperty[startInPortIndex].PropertyValue)) && !string.IsNullOrEmpty(Convert.ToString(preProperty[targetIndex].PropertyValue)))
            {
                InOutPortFlagErrorCheck errorCheck = new InOutPortFlagErrorCheck(m_typeController,InOutPortFlagErrorCheck.TypeInOutFlag.InPort);
                int startPort = Convert.ToInt32(preProperty[startInPortIndex].PropertyValue);
                //USEポートの予約用エラーチェックを行っておく
                int useSignal = Convert.ToInt32(preProperty[targetIndex].PropertyValue);
                // This checks ports from start to start + count - 1, the same span
                // PropertyToProgram writes into the IN step. For example, start 10 and count 4
                // checks ports 10 to 13.
                for (int i = startPort; i < startPort + useSignal; i++)
                {
                    error = errorCheck.ValidateData(i);
                    if (error != string.Empty)
                        break;
                }

               //変換された値である場合はそちらの範囲設定を基に判定を行うようにする
                if (Convert.ToInt32(preProperty[targetIndex].PropertyValue) < m_propertyDataFormat[targetIndex].PropertyMinValue || m_propertyDataFormat[targetIndex].PropertyMaxValue < Convert.ToInt32(preProperty[targetIndex].PropertyValue))
                    error = Resources.ErrorString001 + Environment.NewLine + m_propertyDataFormat[targetIndex].PropertyMinValue + "-" + m_propertyDataFormat[targetIndex].PropertyMaxValue;
            }
 
            // If the count lies outside the format's range, 1 to 32 as set in
            // GeneratePropertyData, the range message replaces any port message found above. For
            // example, a count of 40 yields the error text, a line break and "1-32".
            return error;
        }

        /// <summary>
        /// 目標位置のデータを検証
        /// </summary>
        /// <param name="propertyData">検証するプロパティ全体のデータ</param>
        internal string CheckNoPosition(Collection<PropertyData> propertyData)
        {
            int targetIndex;

            // targetIndex indexes both preProperty and m_propertyDataFormat, which again relies on
            // both having the same order.
            Collection<PropertyData> preProperty = PreparateValidationData(propertyData, Resources.NoPositionIdentifier,out targetIndex);
            
            string error = string.Empty;

            // An empty target position raises no error.
            if (!string.IsNullOrEmpty(Convert.ToString(preProperty[targetIndex].PropertyValue)))
            {
				// The value is compared as a double, so a fractional value passes if it lies
				// between 1 and 18000, the range set for this entry in GeneratePropertyData.
				if (Convert.ToDouble(preProperty[targetIndex].PropertyValue) < m_propertyDataFormat[targetIndex].PropertyMinValue || m_propertyDataFormat[targetIndex].PropertyMaxValue < Convert.ToDouble(preProperty[targetIndex].PropertyValue))
                    error = Resources.ErrorString001 + Environment.NewLine + m_propertyDataFormat[targetIndex].PropertyMinValue + "-" + m_propertyDataFormat[targetIndex].PropertyMaxValue;
            }

            return error;
        }

        #endregion ErrorCheckMethods

        /// <summary>
        /// プロパティデータを生成
        /// </summary>
        protected override void GeneratePropertyData()
        {
            /*** プロパティ名, 初期値, 表示名, 最大値, 最小値, 読み捨てバイト数, 選択リスト(enumの場合), コンボボックスか, 条件先, 条件文字列 ***/

            //@使用加減速種別
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.SelectInputAccDclIdentifier, 0, Resources.SelectInputAccDclName, 0.0, 0.0, 0,
                                                            new List<string>()
                                                            {
                                                                Resources.SelectInputAccDcl001,
                                                                Resources.SelectInputAccDcl003,
                                                                Resources.SelectInputAccDcl002
                                                            },
                                                            PropertyDataFormat.EditType.Combo, true, null));

            //@デジタル入力
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.TypeInDataIdentifier, 0, Resources.TypeInDataName, 0.0, 0.0, 0,
                                                            new List<string>()
                                                            {
                                                                Resources.TypeInData001,
                                                                Resources.TypeInData002
                                                            },
                                                            PropertyDataFormat.EditType.Combo, true, null));

            // The order of these Add calls fixes each entry's position, and the
            // m_identifierIndexer lookups and CheckError's identifier comparison depend on it.
            // This digit entry is linked to input type 1, the INB path. Its candidate text is used
            // both as the INB operand and as the digit count in CheckDigitInPort.
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.DigitInPortIdentifier, 0, Resources.DigitInPortName, 0.0, 0.0, 0,
                                                            new List<string>()
                                                            {
                                                                Resources.DigitInPort001,
                                                                Resources.DigitInPort002,
                                                                Resources.DigitInPort003
                                                            },
                                                            PropertyDataFormat.EditType.Combo, true, Resources.TypeInDataIdentifier, PropertyDataFormat.LinkOpeType.Equal, 1));

            // The start port has no default value (null) and accepts 0 to 3999.
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.StartInPortIdentifier, null, Resources.StartInPortName, 3999.0, 0.0, 0,
                                                            null, PropertyDataFormat.EditType.Num, true, null));

            // The signal count has no default value, accepts 1 to 32, and is linked to input type
            // 0, the IN path.
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.UseSignalIdentifier, null, Resources.UseSignalName, 32.0, 1.0, 0,
                                                            null, PropertyDataFormat.EditType.Num, true, Resources.TypeInDataIdentifier, PropertyDataFormat.LinkOpeType.Equal, 0));

            //デジタルポートの値予約のため
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.DecimalInPortIdentifier, 0, Resources.DecimalInPortName, 0.0, 0.0, 0,
                                                            new List<string>()
                                                            {
                                                                Resources.DecimalInPort001,
                                                                Resources.DecimalInPort002,
                                                                Resources.DecimalInPort003
                                                            },
                                                            PropertyDataFormat.EditType.Combo, true, null));


            //@目標位置
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.TypeDestInDataIdentifier, 0, Resources.TypeDestInDataName, 0.0, 0.0, 0,
                                                new List<string>()
                                                {
                                                    Resources.TypeDestInData001,
                                                    Resources.TypeDestInData002
                                                },
                                                PropertyDataFormat.EditType.Combo, true, null));

			//@目標位置データ
			m_propertyDataFormat.Add(new PropertyDataFormat(Resources.NoPositionIdentifier, null, Resources.NoPositionName_INXX, 1800.0 * 10, 1.0, 0,
                                                            null, PropertyDataFormat.EditType.Num, true, Resources.TypeDestInDataIdentifier, PropertyDataFormat.LinkOpeType.Equal, 0));

        }

        #region NotifyProperties

        /// <summary>
        /// 使用加減速種別プロパティ
        /// </summary>
        internal string SelectInputAccDcl
        {
            // Each property below reads or writes the PropertyValue of one format entry, found by
            // identifier. Getters return text through Convert.ToString, and setters pass the given
            // string straight to PropertyValue.
            get
            {
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectInputAccDclIdentifier)].PropertyValue); 
            }
            set
            {
                // PropertyToProgram reads this value with Convert.ToInt32, so it is expected to be
                // index text such as "0", "1" or "2".
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectInputAccDclIdentifier)].PropertyValue = value; 
            }
        }

        /// <summary>
        /// デジタル入力指定プロパティ
        /// </summary>
        internal string TypeInData
        {
            get
            {
                // Value 0 selects the IN path with a signal count; any other value selects INB
                // with the digit list.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeInDataIdentifier)].PropertyValue); 
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeInDataIdentifier)].PropertyValue = value; 
            }
        }

        /// <summary>
        /// デジタル入力桁指定プロパティ
        /// </summary>
        internal string DigitInPort
        {
            get
            {
                // Holds an index into DigitInPortList, not the digit text itself.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitInPortIdentifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitInPortIdentifier)].PropertyValue = value; 
            }
        }

        /// <summary>
        /// デジタル入力小数部指定プロパティ
        /// </summary>
        internal IEnumerable<string> DecimalPortList
        {
            get
            {
                // The list whose index, stored in DecimalInPort, becomes the power-of-ten divisor
                // in PropertyToProgram.
                return m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DecimalInPortIdentifier)].PropertyCandidate;
            }
        }
        /// <summary>
        /// デジタル入力桁候補指定プロパティ
        /// </summary>
        internal IEnumerable<string> DigitInPortList
        {
            get
            {
                // Exposes the candidate strings that DigitInPort indexes into, which also serve as
                // INB operands.
                return m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitInPortIdentifier)].PropertyCandidate;
            }
        }

        /// <summary>
        /// スタート入力ポートプロパティ
        /// </summary>
        internal string StartInPort
        {
            get
            {
                // Empty means the start port is not set yet, and the port checks are then skipped.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.StartInPortIdentifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.StartInPortIdentifier)].PropertyValue = value; 
            }
        }

        /// <summary>
        /// デジタル入力小数部プロパティ
        /// </summary>
        internal string DecimalInPort
        {
            get 
            {
                // Holds an index into DecimalPortList; for example, "2" makes PropertyToProgram
                // divide variable 199 by 100.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DecimalInPortIdentifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DecimalInPortIdentifier)].PropertyValue = value; 
            }
        }

        /// <summary>
        /// USEする信号数プロパティ
        /// </summary>
        internal string UseSignal
        {
            get
            {
                // The signal count is used only when TypeInData is 0, both when checking and when
                // building the IN step.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier)].PropertyValue = value; 
            }
        }

        /// <summary>
        /// 目標位置指定プロパティ
        /// </summary>
        internal string TypeDestInData
        {
            get
            {
                // Value 0 uses NoPosition with PACC/PDCL; any other value uses ACC/DCL without a
                // second operand.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDestInDataIdentifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDestInDataIdentifier)].PropertyValue = value; 
            }
        }

        /// <summary>
        /// 位置決めデータプロパティ
        /// </summary>
        internal string NoPosition
        {
            get
            {
                // The target position, written as the second operand of the PACC/PDCL steps and
                // checked against 1 to 18000.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoPositionIdentifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoPositionIdentifier)].PropertyValue = value; 
            }
        }
        #endregion NotifyProperties
    }

}
