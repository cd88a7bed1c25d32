/*
 * Defines the seven properties of an INPS function block, checks values edited in the dialog
 * against them, and turns the stored values into step data. GeneratePropertyData adds the formats
 * to m_propertyDataFormat in a fixed order, and every method and property finds an entry by
 * passing its resource identifier to m_identifierIndexer.IndexOf. CheckError takes an edited
 * collection in that same order and returns error strings keyed by index. PropertyToProgram runs
 * only when m_isCompletedSetting is set. It emits a header followed by IN or INB, LET, DIV and
 * PPUT steps. GenerateStateUseOutPortVariable records 99 and 199, the numbers those LET and DIV
 * steps use.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using Fenrorex.Sel.Property.ErrorCheck;

namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// INPSのプロパティウィンドウ用のプロパティ管理クラス
    /// </summary>
    public sealed class INPSPropertyDataManagement : BasePropertyDataManagement
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="typeController">コントローラーのタイプ</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:RemoveUnusedParameters", MessageId = "typeController", Justification = "未使用")]
        public INPSPropertyDataManagement(byte typeController)
            : base(typeController)
        {
        }

        /// <summary>
        /// ステップデータに変換
        /// </summary>
        /// <returns>true：成功 false：失敗</returns>
        internal override bool PropertyToProgram()
        {
            // flag stays false when the setting is incomplete, so the method returns false and
            // leaves m_stepData as it was.
            bool flag = false;

            if (m_isCompletedSetting)
            {
                int work1 = 0;
                int work2 = 0;

                // A new list replaces the step data from any earlier call, so repeated conversions
                // don't pile up steps. The Adds below fix the indexes that later lines write into:
                // 0 for the input step, 1 for LET, 2 for DIV and 3 for PPUT. The header is
                // inserted only after these writes.
                m_stepData = new List<Fenrorex.Sel.SelFunctionBlock.StepData>();

                // The input type holds a combo index. A value of 0 takes the IN branch, which is
                // driven by UseSignal. Any other value takes the INB branch, which is driven by
                // DigitInPort. CheckError splits its checks on the same value.
                if (Convert.ToInt32(this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.TypeInDataIdentifier)].PropertyValue).Equals(0))
                {
                    // 入力タイプが「使用I/O入力」の場合
                    // IN P1 P2
                    this.m_stepData.Add(new SelFunctionBlock.StepData(string.Empty, string.Empty, string.Empty, "IN", string.Empty, string.Empty, string.Empty, string.Empty));

                    // P1
                    this.m_stepData[0].Operand1 = Convert.ToString(this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.StartInPortIdentifier)].PropertyValue);
                    // P2
                    if (int.TryParse(Convert.ToString(this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.UseSignalIdentifier)].PropertyValue), out work1))
                    {
                        // TryParse only decides whether this branch runs. If UseSignal is empty or
                        // not numeric, Operand2 stays empty. If it parses, the parsed value is
                        // thrown away and the end port is worked out again from the stored values.
                        work1 = Convert.ToInt32(this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.StartInPortIdentifier)].PropertyValue);
                        // The last port is start + count - 1. A start of 100 with 8 signals gives
                        // 107, the inclusive end of the range that CheckUseSignal checks.
                        work1 = work1 + Convert.ToInt32(this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.UseSignalIdentifier)].PropertyValue) - 1;

                        this.m_stepData[0].Operand2 = Convert.ToString(work1);
                    }
                }
                else
                {
                    // 入力タイプが「デジット選択」の場合
                    // INB P1 P2
                    this.m_stepData.Add(new SelFunctionBlock.StepData(string.Empty, string.Empty, string.Empty, "INB", string.Empty, string.Empty, string.Empty, string.Empty));
                    // INB uses the same start port as Operand1. Its Operand2 is not computed here;
                    // it is the candidate text of the chosen digit option.
                    this.m_stepData[0].Operand1 = Convert.ToString(this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.StartInPortIdentifier)].PropertyValue);
                    // DigitInPort stores the combo index, which picks the candidate string. An
                    // index outside the candidate list makes the indexer throw
                    // ArgumentOutOfRangeException.
                    work1 = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.DigitInPortIdentifier)].PropertyValue);
                    this.m_stepData[0].Operand2 = m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.DigitInPortIdentifier)].PropertyCandidate[work1];
                }

                // 入力値の小数部を計算するための除数を作る
                work2 = Convert.ToInt32(this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.DecimalInPortIdentifier)].PropertyValue);
                // DecimalInPort also holds a combo index, so the divisor is 10 raised to that
                // index. Index 0 gives 1, index 2 gives 100 and index 3 gives 1000. Math.Pow
                // returns a double, which the cast turns back into an int.
                work2 = (int)Math.Pow(10, work2);

                // LET 199 =99  (99番のレジスタを示す199という変数に99を代入)
                this.m_stepData.Add(new SelFunctionBlock.StepData(string.Empty, string.Empty, string.Empty, "LET", "199", "*99", string.Empty, string.Empty));
                // DIV 199 P3 (199に入力した値を入力した値の小数部の桁数が反映される)
                this.m_stepData.Add(new SelFunctionBlock.StepData(string.Empty, string.Empty, string.Empty, "DIV", "199", Convert.ToString(work2), string.Empty, string.Empty));

                // PPUT X, P+n  (X軸+データ損軸を用意した指定番地にストア)
                this.m_stepData.Add(new SelFunctionBlock.StepData(string.Empty, string.Empty, string.Empty, "PPUT", string.Empty, string.Empty, string.Empty, string.Empty));
                // X
                this.m_stepData[3].Operand1 = Convert.ToString(Convert.ToInt32(this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.InNoAxisIdentifier)].PropertyValue) + 1);
                // P+n
                this.m_stepData[3].Operand2 = Convert.ToString(this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoPositionIdentifier)].PropertyValue);

                // INPSファンクションブロックのプロパティであることを示す値を挿入
                this.m_stepData.Insert(0, new SelFunctionBlock.StepData(Properties.Resources.INPSTitle));

                // The header Insert has moved every step down by one, so the list now holds five
                // entries in order: header, IN or INB, LET, DIV and PPUT.
                flag = true;
            }

            return flag;
        }

        /// <summary>
        /// Outポート99, 199を記録
        /// </summary>
        /// <returns>true：成功 false：失敗</returns>
        internal override bool GenerateStateUseOutPortVariable()
        {
            // A new list replaces any earlier contents, so after each call only the two numbers
            // below are recorded.
            this.m_noUseVariable = new List<int>();

            // 99 and 199 are the operands of the LET step that PropertyToProgram emits (199 and
            // *99), and 199 is also the target of its DIV step.
            this.m_noUseVariable.Add(99);
            this.m_noUseVariable.Add(199);

            // Nothing here can fail, so the method returns true on every call.
            return true;
        }

        /// <summary>
        /// 入力チェック
        /// </summary>
        /// <param name="propertyData">プロパティ値</param>
        /// <returns>エラーを起こしているプロパティのインデックス（Key）とエラーメッセージ（Value）のペアのコレクション</returns>
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            // Keys are indexes into the property list and values are messages. An empty dictionary
            // means every check passed.
            Dictionary<int, string> errorData = new Dictionary<int, string>();

            try
            {
                // Structural problems throw instead of being reported. These are null input, a
                // different count, or any entry whose identifier differs from m_propertyDataFormat
                // at the same position. Passing these checks means an index from
                // m_identifierIndexer points to the same property in propertyData.
                if (propertyData == null)
                {
                    throw new ArgumentNullException();
                }

                if (propertyData.Count != this.m_propertyDataFormat.Count)
                {
                    throw new ArgumentException();
                }

                for (int i = 0; i < propertyData.Count; i++)
                {
                    if (propertyData[i].PropertyIdentifier != this.m_propertyDataFormat[i].PropertyIdentifier)
                    {
                        throw new ArgumentException();
                    }
                }

                // Each check returns string.Empty when it finds no error, so only non-empty
                // results are added. The keys can't collide because each one is the index of a
                // different identifier.
                string errorString = string.Empty;

                // The start port is checked for both input types.
                errorString = CheckStartInPort(propertyData);

                if (!errorString.Equals(string.Empty))
                {
                    errorData.Add(m_identifierIndexer.IndexOf(Properties.Resources.StartInPortIdentifier), errorString);
                    errorString = string.Empty;
                }

                // This branch reads the input type from the edited propertyData, not from the
                // stored format. The checks therefore follow the value currently being edited, and
                // only the property that type uses is checked.
                if (Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Properties.Resources.TypeInDataIdentifier)].PropertyValue).Equals(0))
                {
                    // 使用I/O入力の場合
                    errorString = CheckUseSignal(propertyData);

                    if (!errorString.Equals(string.Empty))
                    {
                        errorData.Add(m_identifierIndexer.IndexOf(Properties.Resources.UseSignalIdentifier), errorString);
                        errorString = string.Empty;
                    }
                }
                else
                {
                    // デジット選択の場合
                    errorString = CheckDigitInPort(propertyData);

                    if (!errorString.Equals(string.Empty))
                    {
                        errorData.Add(m_identifierIndexer.IndexOf(Properties.Resources.DigitInPortIdentifier), errorString);
                        errorString = string.Empty;
                    }
                }

                // NoPosition is checked for both input types, after the type-specific check.
                errorString = CheckNoPosition(propertyData);

                if (errorString != string.Empty)
                {
                    errorData.Add(m_identifierIndexer.IndexOf(Properties.Resources.NoPositionIdentifier), errorString);
                    errorString = string.Empty;
                }
            }
            catch
            {
                // Every exception, including the ArgumentException and ArgumentNullException
                // thrown above, reaches the caller unchanged.
                throw;
            }

            return errorData;
        }

        /// <summary>
        /// 入力開始Inポートのエラーチェックを行う
        /// </summary>
        /// <param name="propertyData">プロパティ値</param>
        /// <returns>エラー文字列</returns>
        internal string CheckStartInPort(Collection<PropertyData> propertyData)
        {
            int ownerIndex = 0;
            // PreparateValidationData supplies the collection to inspect and, through ownerIndex,
            // the position of the checked property in that collection.
            Collection<PropertyData> checkedPropertyData = this.PreparateValidationData(propertyData, Properties.Resources.StartInPortIdentifier, out ownerIndex);
            string errorString = string.Empty;

            // 検査対象のプロパティに値が記入されているかどうかを確認
            if (!string.IsNullOrEmpty(Convert.ToString(checkedPropertyData[ownerIndex].PropertyValue)))
            {
                // An empty start port gives no error. Otherwise the number is checked as an input
                // port for m_typeController, and the result is either a message or an empty
                // string. If the stored value is non-numeric text, Convert.ToInt32 throws
                // FormatException.
                InOutPortFlagErrorCheck errorCheck = new InOutPortFlagErrorCheck(m_typeController, InOutPortFlagErrorCheck.TypeInOutFlag.InPort);
                errorString = errorCheck.ValidateData(Convert.ToInt32(checkedPropertyData[ownerIndex].PropertyValue));
            }

            return errorString;
        }

        /// <summary>
        /// デジット選択IDチェック
        /// </summary>
        /// <param name="propertyData">プロパティ値</param>
        /// <returns>エラー文字列</returns>
        internal string CheckDigitInPort(Collection<PropertyData> propertyData)
        {
            int ownerIndex = 0;
            Collection<PropertyData> checkedPropertyData = this.PreparateValidationData(propertyData, Properties.Resources.DigitInPortIdentifier, out ownerIndex);
            string errorString = string.Empty;
            // The start port is found by its position from m_identifierIndexer. This relies on
            // checkedPropertyData following the same order as m_propertyDataFormat.
            int startInport = m_identifierIndexer.IndexOf(Properties.Resources.StartInPortIdentifier);

            // 検査対象のプロパティに値が記入されているかどうかを確認
            if (!string.IsNullOrEmpty(Convert.ToString(checkedPropertyData[startInport].PropertyValue)))
            {
                // The whole check is skipped when the start port is empty, even if a digit option
                // is selected.
                InOutPortFlagErrorCheck errorCheck = new InOutPortFlagErrorCheck(m_typeController, InOutPortFlagErrorCheck.TypeInOutFlag.InPort);
                int baseStartInPortValue = Convert.ToInt32(checkedPropertyData[startInport].PropertyValue);
                // The port count is the chosen option's candidate text, converted to int. The
                // option is picked by the edited index, from the candidate list of the stored
                // format, so that candidate must be numeric text.
                int portCount = Convert.ToInt32(this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.DigitInPortIdentifier)].PropertyCandidate[Convert.ToInt32(checkedPropertyData[ownerIndex].PropertyValue)]);

                // Each digit takes four ports in a row. A candidate of 2 with a start of 100
                // checks ports 100 through 107.
                for (int i = baseStartInPortValue; i < baseStartInPortValue + portCount * 4; i++)
                {
                    errorString = errorCheck.ValidateData(i);

                    if (errorString != string.Empty)
                    {
                        // The loop stops at the first failing port and returns only that port's
                        // message. A range with no errors leaves errorString empty.
                        break;
                    }
                }
            }

            return errorString;
        }

        /// <summary>
        /// 使用I/O入力IDチェック
        /// </summary>
        /// <param name="propertyData">プロパティ値</param>
        /// <returns>エラー文字列</returns>
        internal string CheckUseSignal(Collection<PropertyData> propertyData)
        {
            int ownerIndex = 0;
            Collection<PropertyData> checkedPropertyData = this.PreparateValidationData(propertyData, Properties.Resources.UseSignalIdentifier, out ownerIndex);
            string errorString = string.Empty;
            int startInport = m_identifierIndexer.IndexOf(Properties.Resources.StartInPortIdentifier);

            // 検査対象のプロパティに値が記入されているかどうかを確認
            if (!string.IsNullOrEmpty(Convert.ToString(checkedPropertyData[startInport].PropertyValue)) &&
                !string.IsNullOrEmpty(Convert.ToString(checkedPropertyData[ownerIndex].PropertyValue)))
            {
                // 起点のINポートが入力済みかどうか、入出力方向が正しいかをチェック
                InOutPortFlagErrorCheck errorCheck = new InOutPortFlagErrorCheck(m_typeController, InOutPortFlagErrorCheck.TypeInOutFlag.InPort);
                // Nothing is checked unless both the start port and the count have been entered.
                int baseStartInPortValue = Convert.ToInt32(checkedPropertyData[startInport].PropertyValue);
                int portCount = Convert.ToInt32(checkedPropertyData[ownerIndex].PropertyValue);

                // This checks ports start through start + count - 1, the same span
                // PropertyToProgram writes as IN operands. A start of 100 with a count of 8 checks
                // ports 100 to 107.
                for (int i = baseStartInPortValue; i < baseStartInPortValue + portCount; i++)
                {
                    errorString = errorCheck.ValidateData(i);

                    if (errorString != string.Empty)
                    {
                        // An early break only shortens the port loop. The range check below still
                        // runs.
                        break;
                    }
                }

                // 有効範囲を超えているかどうかをチェック
                if (Convert.ToInt32(checkedPropertyData[ownerIndex].PropertyValue) < this.m_propertyDataFormat[ownerIndex].PropertyMinValue ||
                    this.m_propertyDataFormat[ownerIndex].PropertyMaxValue < Convert.ToInt32(checkedPropertyData[ownerIndex].PropertyValue))
                {
                    // The range check runs after the port loop and overwrites any port error. A
                    // count outside the format's minimum and maximum therefore reports only the
                    // range message: the error text, a line break, then "min-max". ownerIndex is
                    // used on m_propertyDataFormat as well, which relies on the two collections
                    // sharing one order.
                    errorString = Properties.Resources.ErrorString001 + "\r\n" + this.m_propertyDataFormat[ownerIndex].PropertyMinValue + "-" + this.m_propertyDataFormat[ownerIndex].PropertyMaxValue;
                }
            }

            return errorString;
        }

        /// <summary>
        /// NOポジションチェック
        /// </summary>
        /// <param name="propertyData">プロパティ値</param>
        /// <returns>エラー文字列</returns>
        internal string CheckNoPosition(Collection<PropertyData> propertyData)
        {
            int ownerIndex = 0;
            Collection<PropertyData> checkedPropertyData = this.PreparateValidationData(propertyData, Properties.Resources.NoPositionIdentifier, out ownerIndex);
            string errorString = string.Empty;

            // 検査対象のプロパティに値が記入されているかどうかを確認
            if (!string.IsNullOrEmpty(Convert.ToString(checkedPropertyData[ownerIndex].PropertyValue)))
            {
                // The value is compared as a double, so a fractional entry within the limits
                // passes. An empty value skips the check and returns string.Empty.
                if (Convert.ToDouble(checkedPropertyData[ownerIndex].PropertyValue) < this.m_propertyDataFormat[ownerIndex].PropertyMinValue ||
                   this.m_propertyDataFormat[ownerIndex].PropertyMaxValue < Convert.ToDouble(checkedPropertyData[ownerIndex].PropertyValue))
                {
                    // The message has the same form as the UseSignal range message: the error
                    // text, a line break, then the format's minimum and maximum joined by a
                    // hyphen.
                    errorString = Properties.Resources.ErrorString001 + "\r\n" + this.m_propertyDataFormat[ownerIndex].PropertyMinValue + "-" + this.m_propertyDataFormat[ownerIndex].PropertyMaxValue;
                }
            }

            return errorString;
        }

        /// <summary>
        /// プロパティデータ生成
        /// </summary>
        protected override void GeneratePropertyData()
        {
            // 入力タイプ
            this.m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.TypeInDataIdentifier, 0, Properties.Resources.TypeInDataName, 0, 0, 0, new List<string>() { Properties.Resources.TypeInData001, Properties.Resources.TypeInData002 }, PropertyDataFormat.EditType.Combo, true, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));
            // デジット選択
            this.m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.DigitInPortIdentifier, 0, Properties.Resources.DigitInPortName, 0, 0, 0, new List<string>() { Properties.Resources.DigitInPort001, Properties.Resources.DigitInPort002, Properties.Resources.DigitInPort003, Properties.Resources.DigitInPort004, Properties.Resources.DigitInPort005, Properties.Resources.DigitInPort006, Properties.Resources.DigitInPort007, Properties.Resources.DigitInPort008 }, PropertyDataFormat.EditType.Combo, true, Properties.Resources.TypeInDataIdentifier, PropertyDataFormat.LinkOpeType.Equal, 1, true, ""));
            // 入力開始Inポート
            this.m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.StartInPortIdentifier, null, Properties.Resources.StartInPortName, 3999, 0, 0, null, PropertyDataFormat.EditType.Num, true, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));
            // 使用I/O入力番号
            this.m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.UseSignalIdentifier, null, Properties.Resources.UseSignalName, 32, 1, 0, null, PropertyDataFormat.EditType.Num, true, Properties.Resources.TypeInDataIdentifier, PropertyDataFormat.LinkOpeType.Equal, 0, true, ""));
            // 小数部桁数
            this.m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.DecimalInPortIdentifier, 0, Properties.Resources.DecimalInPortName, 0, 0, 0, new List<string>() { Properties.Resources.DecimalInPort001, Properties.Resources.DecimalInPort002, Properties.Resources.DecimalInPort003, Properties.Resources.DecimalInPort004 }, PropertyDataFormat.EditType.Combo, true, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));
            // NOポジション
            this.m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.NoPositionIdentifier, null, Properties.Resources.NoPositionName, 18000, 1, 0, null, PropertyDataFormat.EditType.Num, true, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));
            // IN X軸番号
            this.m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.InNoAxisIdentifier, 0, Properties.Resources.InNoAxisName, 0, 0, 0, new List<string>() { Properties.Resources.InNoAxis001, Properties.Resources.InNoAxis002, Properties.Resources.InNoAxis003, Properties.Resources.InNoAxis004, Properties.Resources.InNoAxis005, Properties.Resources.InNoAxis006, Properties.Resources.InNoAxis007, Properties.Resources.InNoAxis008 }, PropertyDataFormat.EditType.Combo, true, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));
        }

        #region プロパティ宣言

        /// <summary>
        /// 入力タイプの値を取得
        /// </summary>
        internal string TypeInData
        {
            get
            {
                // Combo entries hold an index, so this returns text such as "0" or "1". A null
                // value comes back as an empty string.
                return Convert.ToString(this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.TypeInDataIdentifier)].PropertyValue);
            }

            set
            {
                // The setter stores a string. The Convert.ToInt32 calls in PropertyToProgram parse
                // it later, so non-numeric text makes them throw.
                this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.TypeInDataIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// デジット選択の値を取得
        /// </summary>
        internal string DigitInPort
        {
            get
            {
                // This is the selected option's index as text, not the candidate string that
                // PropertyToProgram writes into INB.
                return Convert.ToString(this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.DigitInPortIdentifier)].PropertyValue);
            }

            set
            {
                this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.DigitInPortIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 小数部桁数の候補を取得
        /// </summary>
        internal IEnumerable<string> DecimalPortList
        {
            // The candidates are in combo order, so the index stored in DecimalInPort picks the
            // entry at that position.
            get { return this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.DecimalInPortIdentifier)].PropertyCandidate; }
        }

        /// <summary>
        /// デジット選択の候補を取得
        /// </summary>
        internal IEnumerable<string> DigitInPortList
        {
            // The index stored in DigitInPort picks an entry from this list. That entry becomes
            // the INB operand and, in CheckDigitInPort, the digit count that is multiplied by
            // four.
            get { return this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.DigitInPortIdentifier)].PropertyCandidate; }
        }

        /// <summary>
        /// 入力開始Inポートの値を取得
        /// </summary>
        internal string StartInPort
        {
            get
            {
                // An empty result means no start port has been entered. Every check that depends
                // on the start port treats that as nothing to check.
                return Convert.ToString(this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.StartInPortIdentifier)].PropertyValue);
            }

            set
            {
                this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.StartInPortIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 小数部桁数の値を取得
        /// </summary>
        internal string DecimalInPort
        {
            get
            {
                // This index is the exponent PropertyToProgram uses to build the DIV divisor, so
                // "3" means dividing by 1000.
                return Convert.ToString(this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.DecimalInPortIdentifier)].PropertyValue);
            }

            set
            {
                this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.DecimalInPortIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 使用I/O入力番号の値を取得
        /// </summary>
        internal string UseSignal
        {
            get
            {
                // This is the number of inputs, counted from the start port. It applies only when
                // the input type is 0.
                return Convert.ToString(this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.UseSignalIdentifier)].PropertyValue);
            }

            set
            {
                this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.UseSignalIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 書き先データ格納タイプの値を取得
        /// </summary>
        internal string TypeDestInData
        {
            get
            {
                return Convert.ToString(this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.TypeDestInDataIdentifier)].PropertyValue);
            }

            set
            {
                this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.TypeDestInDataIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// NOポジションの値を取得
        /// </summary>
        internal string NoPosition
        {
            get
            {
                // This is written unchanged as PPUT's second operand. CheckNoPosition compares it
                // as a double against the format's limits.
                return Convert.ToString(this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoPositionIdentifier)].PropertyValue);
            }

            set
            {
                this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoPositionIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// IN X軸番号の値を取得
        /// </summary>
        internal string InNoAxis
        {
            get
            {
                // This is an index. PropertyToProgram writes index + 1 as PPUT's first operand, so
                // index 0 becomes "1".
                return Convert.ToString(this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.InNoAxisIdentifier)].PropertyValue);
            }

            set
            {
                this.m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.InNoAxisIdentifier)].PropertyValue = value;
            }
        }
        #endregion
    }
}
