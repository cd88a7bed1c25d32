/*
 * Holds the property values of an IFXX conditional block and turns them into step data for program
 * code. GeneratePropertyData fills m_propertyDataFormat with eight entries in a fixed order: data
 * type, left variable, comparison operand, right-value type, right variable, direct value, in/out
 * port flag and on/off condition. Every other member reaches an entry through
 * m_identifierIndexer.IndexOf on its identifier. The data type value picks one of two layouts: 0
 * compares a variable with a variable or a direct value, and 1 tests an in/out port flag.
 * PropertyToProgram rebuilds m_stepData and m_branchesStepData from these values, and the indexer
 * hands out the branch steps. CheckError and its Check helpers report bad entries, keyed by the
 * same positions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using Fenrorex.Sel.Property.Properties;
using Fenrorex.Sel.SelFunctionBlock;
using Fenrorex.Sel.Property.ErrorCheck;

namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// ＩＦＸＸのプロパティデータ管理クラス
    /// </summary>
    public sealed class IFXXPropertyDataManagement : BasePropertyDataManagement
    {
        /// <summary>補足データ</summary>
        private List<string> m_supplementData = new List<string>();
        /// <summary>条件分岐命令ブロック文字列</summary>
        private List<StepData> m_branchesStepData = new List<StepData>();

        /// <summary>
        /// インスタンスの初期化を行います
        /// </summary>
        /// <param name="typeController">コントローラの種類</param>
        public IFXXPropertyDataManagement(byte typeController)
            : base(typeController)
        {
        }

        /// <summary>
        /// プロパティデータをプログラムコードに変換します
        /// </summary>
        /// <returns>変更完了したらtrue</returns>
        internal override bool PropertyToProgram()
        {
            // Returns false without touching either step list when the setting is not flagged
            // complete, so callers keep whatever steps the previous successful call built.
            if (!m_isCompletedSetting)
            {
                return false;
            }

            // Both lists are replaced rather than cleared on each call, so a repeat call never
            // keeps steps from an earlier data type; m_stepData ends up with the title plus any
            // setup steps, and m_branchesStepData with the branch lines.
            m_stepData = new List<StepData>();
            m_branchesStepData = new List<StepData>();

            // データ種別が数値のとき
            int dataTypeVariable = System.Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue);
            // Data type 0 is the numeric comparison layout: it produces one comparison step and
            // one ELSE step in m_branchesStepData, and no setup steps, so m_stepData holds only
            // the title.
            if (dataTypeVariable.Equals(0))
            {
                int cndVariable = m_identifierIndexer.IndexOf(Resources.SelectTypeOperandIdentifier);
                // The comparison step is added with empty fields first so the code below can fill
                // in Command, Operand1 and Operand2 at index 0.
                m_branchesStepData.Add(new StepData("", "", "", "", "",
                                        "", "", ""));

                // IFEQ/IFNE/IFLE/IFGE/IFLT/IFGT
                dataTypeVariable = System.Convert.ToInt32(m_propertyDataFormat[cndVariable].PropertyValue);
                // Maps the operand combo index to a command, in the same order as the six
                // candidates given to the operand entry; for example a stored 3 gives IFGE. A
                // value outside 0 to 5 matches no case, so Command is not assigned here.
                switch (dataTypeVariable)
                {
                    case 0: m_branchesStepData[0].Command = "IFEQ"; break;
                    case 1: m_branchesStepData[0].Command = "IFNE"; break;
                    case 2: m_branchesStepData[0].Command = "IFLE"; break;
                    case 3: m_branchesStepData[0].Command = "IFGE"; break;
                    case 4: m_branchesStepData[0].Command = "IFLT"; break;
                    case 5: m_branchesStepData[0].Command = "IFGT"; break;
                }

                // [左辺]変数No
                m_branchesStepData[0].Operand1 = System.Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier)].PropertyValue);

                // [右辺]
                dataTypeVariable = System.Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeRightValueIdentifier)].PropertyValue);
                // [変数数値]
                if (dataTypeVariable.Equals(0))
                {
                    // Right-value type 0 means a variable: its number gets a leading asterisk, so
                    // right variable number 12 becomes Operand2 "*12", unlike a direct value,
                    // which is written as plain text.
                    m_branchesStepData[0].Operand2 = "*" + System.Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoRightVariableIdentifier)].PropertyValue);
                }
                    // [直値数値]
                    else if (dataTypeVariable.Equals(1))
                {
                    // Right-value type 1 copies the direct value text unchanged; any other
                    // right-value type leaves Operand2 unassigned.
                    m_branchesStepData[0].Operand2 = System.Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DirectDataIdentifier)].PropertyValue);
                }

                // ELSE
                m_branchesStepData.Add(new StepData("", "", "",
                                        "ELSE", "", "",
                                        "", ""));
            }
            else
            {
                // データ種別が入出力ポート使用のとき
                dataTypeVariable = System.Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue);
                // Data type 1 is the port-flag layout, which adds two LET setup steps and two
                // branch steps; a data type other than 0 and 1 leaves both lists empty, and only
                // the title step is added below.
                if (dataTypeVariable.Equals(1))
                {
                    // LET
                    m_stepData.Add(new StepData("", "", "",
                                        "LET", "1091", "0",
                                        "", ""));

                    // LET
                    m_stepData.Add(new StepData("", "", "",
                                        "LET", "1091", "1",
                                        "", ""));

                    // [左辺]入出力ポートフラグNo.
                    m_stepData[1].Condition = System.Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier)].PropertyValue);

                    // [条件No] フラグON/OFF
                    if (System.Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectCndOnOffIdentifier)].PropertyValue).Equals(1))
                    {
                        // The second LET step is at index 1 only because the title is inserted at
                        // index 0 afterwards. Traced: flag number 5 with condition 1 gives
                        // m_stepData as title, LET 1091 0, and LET 1091 1 with Condition "5" and
                        // Not "N", plus the branch steps IFEQ 1091 1 and ELSE.
                        m_stepData[1].Not = "N";
                    }

                    // IF LET 1091 1
                    m_branchesStepData.Add(new StepData("", "", "",
                                        "IFEQ", "1091", "1",
                                        "", ""));

                    // ELSE
                    m_branchesStepData.Add(new StepData("", "", "",
                                        "ELSE", "", "",
                                        "", ""));
                }
            }

            // SEL_IF
            m_stepData.Insert(0, new StepData(Resources.IFXXTitle));

            // Returns true even when the data type matched neither layout, in which case
            // m_stepData holds just the title and the indexer has nothing to return.
            return true;
        }

        /// <summary>
        /// プロパティデータから状態使用出力ポート番号変数置き換え文字列を作ります
        /// </summary>
        /// <returns>変更完了したらtrue</returns>
        internal override bool GenerateStateUseOutPortVariable()
        {
            // Adds nothing to the base class behaviour; the override only forwards the call and
            // its result.
            return base.GenerateStateUseOutPortVariable();
        }

        /// <summary>
        /// 補足データを作成します
        /// </summary>
        internal void GenerateSupplementData()
        {
            // A new list replaces the old one, so calling this more than once still leaves exactly
            // two entries, at indexes 0 and 1.
            m_supplementData = new List<string>();

            // The two entries come from resources in this order, and GetSupplementData reads them
            // by that position.
            m_supplementData.Add(Resources.SupplementData01);
            m_supplementData.Add(Resources.SupplementData02);
        }

        /// <summary>
        /// 補足データを返します
        /// </summary>
        /// <param name="index">補足データのインデックス</param>
        /// <returns>補足データ</returns>
        internal string GetSupplementData(int index)
        {
            string data = "";
            try
            {

                // Until GenerateSupplementData has run the list is empty, so every index fails;
                // afterwards only 0 and 1 are valid, and any other index raises the
                // ArgumentOutOfRangeException of the List<T> indexer.
                data = m_supplementData[index];
            }
            catch
            {
                // The bare throw passes the original exception on with its stack trace; the catch
                // adds no handling.
                throw;
            }

            return data;
        }

        /// <summary>
        /// エラーチェック
        /// </summary>
        /// <param name="propertyData">プロパティデータのコレクション</param>
        /// <returns>異常なデータのインデックスキーとエラー内容文字列の辞書</returns>
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            // Keys are positions in the format list and values are error texts; an empty
            // dictionary means no error was found.
            Dictionary<int, string> abnormalProp = new Dictionary<int, string>();

            // The try/catch only rethrows, so every exception, including the argument exceptions
            // below, leaves the method as thrown.
            try
            {
                // 引数nullのチェック
                if (propertyData == null)
                {
                    // The three argument checks run before any value is read: a null collection, a
                    // count different from the format list, or any identifier out of order throws
                    // instead of returning errors.
                    throw new System.ArgumentNullException();
                }

                // 引数数不正
                if (propertyData.Count != m_propertyDataFormat.Count)
                {
                    throw new System.ArgumentException();
                }

                // 並び識別名一致確認
                for (int i = 0; i < propertyData.Count; i++)
                {
                    // Positions must match because every later lookup takes an index from
                    // m_identifierIndexer and uses it on propertyData, which is only correct when
                    // both lists line up entry by entry.
                    if (propertyData[i].PropertyIdentifier != m_propertyDataFormat[i].PropertyIdentifier)
                    {
                        throw new System.ArgumentException();
                    }
                }

                /*** エラーチェック開始 ***/

                string checkErrorString = string.Empty;

                // データ種別が数値[0]
                if (System.Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue).Equals(0))
                {
                    // [左辺]変数No
                    checkErrorString = CheckNoLeftVariable(propertyData);
                    // Only the entries used by the chosen data type are checked: type 0 checks the
                    // left variable and then one right-hand entry picked by the right-value type,
                    // type 1 checks only the port flag, and any other type returns no errors.
                    if (!checkErrorString.Equals(string.Empty))
                    {
                        // Each branch adds a different key, so Dictionary.Add cannot meet a
                        // duplicate within one call; the string is reset so the next check starts
                        // from empty.
                        abnormalProp.Add(m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier), checkErrorString);
                        checkErrorString = string.Empty;
                    }

                    // [右辺]
                    if (System.Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Resources.TypeRightValueIdentifier)].PropertyValue).Equals(0))
                    {
                        // [右辺]
                        // [変数数値]
                        checkErrorString = CheckNoRightVariable(propertyData);
                        // Right-value type 0 checks only the right variable number; the direct
                        // value is ignored, whatever it holds.
                        if (!checkErrorString.Equals(string.Empty))
                        {
                            abnormalProp.Add(m_identifierIndexer.IndexOf(Resources.NoRightVariableIdentifier), checkErrorString);
                            checkErrorString = string.Empty;
                        }
                    }
                        // [直値数値]
                        else if (System.Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Resources.TypeRightValueIdentifier)].PropertyValue).Equals(1))
                    {
                        // Right-value type 1 checks only the direct value; the right variable
                        // number is ignored.
                        checkErrorString = CheckDirectData(propertyData);
                        if (!checkErrorString.Equals(string.Empty))
                        {
                            abnormalProp.Add(m_identifierIndexer.IndexOf(Resources.DirectDataIdentifier), checkErrorString);
                            checkErrorString = string.Empty;
                        }
                    }
                }
                    // データ種別が入出力ポート使用[1]
                    else if (System.Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue).Equals(1))
                {
                    // [左辺]入出力ポートフラグNo.
                    checkErrorString = CheckInOutPortFlag(propertyData);
                    // Type 1 checks only the port flag number; the on/off condition is a combo
                    // entry and gets no check here.
                    if (!checkErrorString.Equals(string.Empty))
                    {
                        abnormalProp.Add(m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier), checkErrorString);
                        checkErrorString = string.Empty;
                    }
                }
            }
            catch
            {
                throw;
            }

            // The dictionary is returned even when empty; the checked values are never written
            // back to the format list.
            return abnormalProp;
        }

        /// <summary>
        /// [左辺]変数Noのエラーチェック
        /// </summary>
        /// <param name="propertyData">プロパティデータのコレクション</param>
        /// <returns>エラー内容文字列</returns>
        internal string CheckNoLeftVariable(Collection<PropertyData> propertyData)
        {
            Collection<PropertyData> temp;
            string errorString = string.Empty;

            // A given collection is used as is, without the count and order checks CheckError
            // makes, so it must be laid out like the format list.
            if (propertyData != null)
            {
                temp = propertyData;
            }
            else
            {
                // With a null argument the check runs on the stored values instead, built as one
                // PropertyData per format entry through GetPropertyData.
                temp = new Collection<PropertyData>();
                foreach (PropertyDataFormat format in m_propertyDataFormat)
                {
                    temp.Add(format.GetPropertyData());
                }
            }

            // 空白判定
            if (!string.IsNullOrEmpty(System.Convert.ToString(temp[m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier)].PropertyValue)))
            {
                // 変数エラーチェッククラス
                VariableErrorCheck.TypeVariable variable = VariableErrorCheck.TypeVariable.Undefine;
                // An empty value is not an error and returns an empty string; otherwise the number
                // goes through VariableErrorCheck with type Undefine, and its ValidateData text is
                // returned as is, empty meaning valid. A value Convert.ToInt32 cannot convert
                // raises its exception rather than giving an error text.
                VariableErrorCheck variable2 = new VariableErrorCheck(m_typeController, variable);

                // 下限と上限チェック
                errorString = variable2.ValidateData(System.Convert.ToInt32(temp[m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier)].PropertyValue));
            }

            return errorString;
        }

        /// <summary>
        /// [右辺]変数Noのエラーチェック
        /// </summary>
        /// <param name="propertyData">プロパティデータのコレクション</param>
        /// <returns>エラー内容文字列</returns>
        internal string CheckNoRightVariable(Collection<PropertyData> propertyData)
        {
            Collection<PropertyData> temp;
            string errorString = string.Empty;

            // Same steps as CheckNoLeftVariable, applied to the right variable entry, including
            // the null fallback to stored values and the pass for an empty value.
            if (propertyData != null)
            {
                temp = propertyData;
            }
            else
            {
                temp = new Collection<PropertyData>();
                foreach (PropertyDataFormat format in m_propertyDataFormat)
                {
                    temp.Add(format.GetPropertyData());
                }
            }

            // 空白判定
            if (!string.IsNullOrEmpty(System.Convert.ToString(temp[m_identifierIndexer.IndexOf(Resources.NoRightVariableIdentifier)].PropertyValue)))
            {
                // 変数エラーチェッククラス
                VariableErrorCheck.TypeVariable variable = VariableErrorCheck.TypeVariable.Undefine;
                // The same VariableErrorCheck with type Undefine is used as for the left side, so
                // both variable numbers get the same limits.
                VariableErrorCheck variable2 = new VariableErrorCheck(m_typeController, variable);

                // 下限と上限チェック
                errorString = variable2.ValidateData(System.Convert.ToInt32(temp[m_identifierIndexer.IndexOf(Resources.NoRightVariableIdentifier)].PropertyValue));
            }

            return errorString;
        }

        /// <summary>
        /// [左辺]入出力ポートフラグNoのエラーチェック
        /// </summary>
        /// <param name="propertyData">プロパティデータのコレクション</param>
        /// <returns>エラー内容文字列</returns>
        internal string CheckInOutPortFlag(Collection<PropertyData> propertyData)
        {
            Collection<PropertyData> temp;
            string error = string.Empty;

            // Same null fallback as the other checks: a null argument means the stored values are
            // validated.
            if (propertyData != null)
            {
                temp = propertyData;
            }
            else
            {
                temp = new Collection<PropertyData>();
                foreach (PropertyDataFormat format in m_propertyDataFormat)
                {
                    temp.Add(format.GetPropertyData());
                }
            }

            // 空白判定
            if (!string.IsNullOrEmpty(System.Convert.ToString(temp[m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier)].PropertyValue)))
            {
                // 入出力ポートフラグエラーチェッククラス
                InOutPortFlagErrorCheck.TypeInOutFlag inOutFlagType = InOutPortFlagErrorCheck.TypeInOutFlag.Undefine;
                // An empty flag number passes; otherwise InOutPortFlagErrorCheck with type
                // Undefine decides, and its ValidateData text is returned unchanged.
                InOutPortFlagErrorCheck inOutFlag = new InOutPortFlagErrorCheck(m_typeController, inOutFlagType);

                // 下限と上限チェック
                error = inOutFlag.ValidateData(System.Convert.ToInt32(temp[m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier)].PropertyValue));
            }

            return error;
        }

        /// <summary>
        /// [右辺]直値数値のエラーチェック
        /// </summary>
        /// <param name="propertyData">プロパティデータのコレクション</param>
        /// <returns>エラー内容文字列</returns>
        internal string CheckDirectData(Collection<PropertyData> propertyData)
        {
            Collection<PropertyData> temp;
            string errorString = string.Empty;

            if (propertyData != null)
            {
                temp = propertyData;
            }
            else
            {
                // As in the other checks, a null argument makes this validate the stored values
                // taken from each format entry.
                temp = new Collection<PropertyData>();
                foreach (PropertyDataFormat format in m_propertyDataFormat)
                {
                    temp.Add(format.GetPropertyData());
                }
            }

            // The index is taken once and used both on temp for the value and on
            // m_propertyDataFormat for the limits, which relies on the two lists sharing the same
            // order.
            int index = m_identifierIndexer.IndexOf(Resources.DirectDataIdentifier);

            // 空白判定
            if (!string.IsNullOrEmpty(System.Convert.ToString(temp[index].PropertyValue)))
            {
                // Unlike the variable checks, this one compares against the entry's own limits;
                // both bounds are inclusive and the value is compared as a double without
                // rounding, so with limits 1 and 10 a value of 10 passes and 10.5 fails.
                if (System.Convert.ToDouble(temp[index].PropertyValue) < m_propertyDataFormat[index].PropertyMinValue
                    || System.Convert.ToDouble(temp[index].PropertyValue) > m_propertyDataFormat[index].PropertyMaxValue)
                {
                    // The message is ErrorString001, a line break, then the range as
                    // minimum-maximum; with limits 1 and 10 the second line reads 1-10.
                    errorString = Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[index].PropertyMinValue + "-" + m_propertyDataFormat[index].PropertyMaxValue;
                }
            }

            // Returns an empty string for a blank or in-range value.
            return errorString;
        }

        /// <summary>
        /// Reads and writes the data type entry as text; the stored value picks the layout used by
        /// PropertyToProgram and CheckError, 0 for the numeric comparison and 1 for the port flag.
        /// </summary>
        internal string TypeData
        {
            get { return System.Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue = value; }
        }

        /// <summary>[左辺]数値の変数インデックスバインド用</summary>
        internal string NoVariable
        {
            get { return System.Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier)].PropertyValue); }
            // Setters here and below store the string as given; no range check happens until
            // CheckError or one of the Check helpers runs.
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier)].PropertyValue = value; }
        }
        /// <summary>[左辺]オペランド変数インデックスバインド用</summary>
        internal string SelectTypeOperand
        {
            // The stored value is the combo index that the switch in PropertyToProgram maps to
            // IFEQ through IFGT.
            get { return System.Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectTypeOperandIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectTypeOperandIdentifier)].PropertyValue = value; }
        }

        /// <summary>[右辺]数値取得種別変数インデックスバインド用</summary>
        internal string TypeRightValue
        {
            // 0 selects the right variable and 1 the direct value, both in PropertyToProgram and
            // in CheckError.
            get { return System.Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeRightValueIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeRightValueIdentifier)].PropertyValue = value; }
        }
        /// <summary>[右辺]数値の変数インデックスバインド用</summary>
        internal string NoVariable2
        {
            // Written into Operand2 with a leading asterisk when the right-value type is 0.
            get { return System.Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoRightVariableIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoRightVariableIdentifier)].PropertyValue = value; }
        }
        /// <summary>[右辺]直値数値の変数インデックスバインド用</summary>
        internal string DirectData
        {
            // Copied unchanged into Operand2 when the right-value type is 1, and checked against
            // the entry's own minimum and maximum.
            get { return System.Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DirectDataIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DirectDataIdentifier)].PropertyValue = value; }
        }

        /// <summary>入出力ポートフラグ変数インデックスバインド用</summary>
        internal string NoInOutFlag
        {
            // Becomes the Condition of the second LET step when the data type is 1.
            get { return System.Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier)].PropertyValue = value; }
        }

        /// <summary>条件[オン/オフ]変数インデックスバインド用</summary>
        internal string SelectCndOnOff
        {
            // A stored 1 adds the "N" marker to that LET step; any other value leaves it off.
            get { return System.Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectCndOnOffIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectCndOnOffIdentifier)].PropertyValue = value; }
        }

        /// <summary>SelectTypeOperandの内容のコンボ用</summary>
        internal ReadOnlyCollection<string> SelectTypeOperandList
        {
            // A new read-only wrapper is made on each get; the candidate order is the index order
            // that the switch in PropertyToProgram relies on.
            get { return new ReadOnlyCollection<string>(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectTypeOperandIdentifier)].PropertyCandidate); }
        }
        /// <summary>SelectCndOnOffの内容のコンボ用</summary>
        internal ReadOnlyCollection<string> SelectCndOnOffList
        {
            // The candidate at index 1 is the choice that makes PropertyToProgram set the "N"
            // marker.
            get { return new ReadOnlyCollection<string>(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectCndOnOffIdentifier)].PropertyCandidate); }
        }

        /// <summary>
        /// ステップブロックデータを返します
        /// </summary>
        /// <param name="index">返すステップブロックデータのインデックス</param>
        /// <returns>ステップブロックデータ</returns>
        internal StepData this[int index]
        {
            // Gives out branch steps by position: 0 is the comparison or IFEQ step and 1 the ELSE
            // step after PropertyToProgram has run for data type 0 or 1; otherwise the list is
            // empty and any index throws.
            get { return m_branchesStepData[index]; }
        }

        /// <summary>
        /// プロパティデータフォーマットを作成します
        /// </summary>
        protected override void GeneratePropertyData()
        {
            // データ種別
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.TypeDataIdentifier,
                                                            0,
                                                            Resources.TypeDataName, 0.0, 0.0, 0,
                                                            new List<string>()
                                                            {
                                                                Resources.TypeData001,
                                                                Resources.TypeData002
                                                            },
                                                            PropertyDataFormat.EditType.Combo,
                                                            true,
                                                            null,
                                                            PropertyDataFormat.LinkOpeType.Equal,
                                                            null,
                                                            true,
                                                            ""));

            // [左辺]数値の変数インデックス
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.NoVariableIdentifier,
                                                            null,
                                                            Resources.NoVariableName, 2599.0, 1.0, 0, null,
                                                            PropertyDataFormat.EditType.Num,
                                                            true,
                                                            Resources.TypeDataIdentifier,
                                                            PropertyDataFormat.LinkOpeType.Equal,
                                                            0,
                                                            true,
                                                            ""));

            // [左辺]オペランド
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.SelectTypeOperandIdentifier,
                                                            0,
                                                            Resources.SelectTypeOperandName, 0.0, 0.0, 0,
                                                            new List<string>()
                                                            {
                                                                Resources.SelectTypeOperand001,
                                                                Resources.SelectTypeOperand002,
                                                                Resources.SelectTypeOperand003,
                                                                Resources.SelectTypeOperand004,
                                                                Resources.SelectTypeOperand005,
                                                                Resources.SelectTypeOperand006
                                                            },
                                                            PropertyDataFormat.EditType.Combo,
                                                            true,
                                                            Resources.TypeDataIdentifier,
                                                            PropertyDataFormat.LinkOpeType.Equal,
                                                            0,
                                                            true,
                                                            ""));

            // [右辺]数値取得種別
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.TypeRightValueIdentifier,
                                                            0,
                                                            Resources.TypeRightValueName, 0.0, 0.0, 0,
                                                            new List<string>()
                                                            {
                                                                Resources.TypeRightValue001,
                                                                Resources.TypeRightValue002
                                                            },
                                                            PropertyDataFormat.EditType.Combo,
                                                            true,
                                                            Resources.TypeDataIdentifier,
                                                            PropertyDataFormat.LinkOpeType.Equal,
                                                            0,
                                                            true,
                                                            ""));

            // [右辺]数値の変数インデックス
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.NoRightVariableIdentifier,
                                                            null,
                                                            Resources.NoRightVariableName, 2599.0, 1.0, 0, null,
                                                            PropertyDataFormat.EditType.Num,
                                                            true,
                                                            Resources.TypeRightValueIdentifier,
                                                            PropertyDataFormat.LinkOpeType.Equal,
                                                            0,
                                                            true,
                                                            ""));

            // [右辺]直値数値
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.DirectDataIdentifier,
                                                            null,
                                                            Resources.DirectDataName, 99999998.999999, -9999998.999999, 6, null,
                                                            PropertyDataFormat.EditType.Num,
                                                            true,
                                                            Resources.TypeRightValueIdentifier,
                                                            PropertyDataFormat.LinkOpeType.Equal,
                                                            1,
                                                            true,
                                                            ""));

            // 入出力ポートフラグ
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.NoInOutFlagIdentifier,
                                                            null,
                                                            Resources.NoInOutFlagName, 6999.0, 0.0, 0, null,
                                                            PropertyDataFormat.EditType.Num,
                                                            true,
                                                            Resources.TypeDataIdentifier,
                                                            PropertyDataFormat.LinkOpeType.Equal,
                                                            1,
                                                            true,
                                                            ""));

            // 条件 オン/オフ
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.SelectCndOnOffIdentifier,
                                                            0,
                                                            Resources.SelectCndOnOffName, 0.0, 0.0, 0,
                                                            new List<string>()
                                                            {
                                                                Resources.SelectCndOnOff001_IFXX,
                                                                Resources.SelectCndOnOff002_IFXX
                                                            },
                                                            PropertyDataFormat.EditType.Combo,
                                                            true,
                                                            Resources.TypeDataIdentifier,
                                                            PropertyDataFormat.LinkOpeType.Equal,
                                                            1,
                                                            true,
                                                            ""));
        }
    }
}
