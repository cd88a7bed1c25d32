/*
 * Holds the settings of an ITER loop block and turns them into step data, a list of used output
 * ports and a one-line summary of the loop condition. GeneratePropertyData adds ten fields in a
 * fixed order. The string properties read and write those fields by identifier, and CheckError
 * validates a candidate collection that must match that order field for field. PropertyToProgram
 * and GenerateStateUseOutPortVariable do nothing until m_isCompletedSetting is true, while
 * GenerateSupplementData runs without that check and GetSupplementData only reads what it last
 * produced. All of them branch the same way: first on whether a loop condition is used, then on
 * whether it compares a variable or tests an in/out flag, then on whether the right side is a
 * variable or direct data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Fenrorex.Sel.Property.Properties;
using Fenrorex.Sel.Property.ErrorCheck;
using Fenrorex.Sel.SelFunctionBlock;


namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// SEL IterデータManagementクラス
    /// </summary>
    public sealed class ITERPropertyDataManagement : BasePropertyDataManagement
    {
        #region コンストラクタ

        /// <summary>
        /// 基本コンストラクタ
        /// </summary>
        /// <param name="typeController">コントローラータイプ</param>
        public ITERPropertyDataManagement(byte typeController)
            : base(typeController)
        {
        }

        #endregion

        #region メソッド

        /// <summary>
        /// プロパティデータを機能ブロックデータに変換する
        /// </summary>
        /// <returns>[true:正常終了, false:異常終了]</returns>
        internal override bool PropertyToProgram()
        {
            // データ整合性チェック
            if (m_isCompletedSetting == false)
            {
                // Settings are not confirmed yet, so no step list is built and m_stepData keeps
                // whatever it held before this call.
                return false;
            }

            // 機能ブロックデータを生成
            m_stepData = new List<StepData>();

            // **************************************************
            // 条件指定の使用有無
            if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectUseLoopConditionIdentifier)].PropertyValue).Equals(1) == true)
            {
                // 条件指定の使用なし
                m_stepData.Add(new StepData("", "", "", "ITER", "", "", "", ""));
            }
            else
            {
                // The loop condition is in use (value 0). TypeData 0 builds a comparison step
                // followed by an ITER step gated by the result flag, and TypeData 1 builds one
                // ITER step conditioned on an in/out flag. Any other TypeData value adds no step,
                // so only the title step inserted at the end remains.
                if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue).Equals(0) == true)
                {
                    // **************************************************
                    // 演算子選択
                    int indexSelectTypeOperand = m_identifierIndexer.IndexOf(Resources.SelectTypeOperandIdentifier);

                    // 演算子選択=条件演算子選択
                    m_stepData.Add(new StepData("", "", "", "", "", "", "", ""));
                    // The operator index follows the order of the six candidates in
                    // GeneratePropertyData, so 0 gives CPEQ and 2 gives CPLE. A value outside 0 to
                    // 5 matches no case and leaves Command as the constructor set it.
                    switch (Convert.ToInt32(m_propertyDataFormat[indexSelectTypeOperand].PropertyValue))
                    {
                        case 0:
                            m_stepData[0].Command = "CPEQ";
                            break;
                        case 1:
                            m_stepData[0].Command = "CPNE";
                            break;
                        case 2:
                            m_stepData[0].Command = "CPLE";
                            break;
                        case 3:
                            m_stepData[0].Command = "CPGE";
                            break;
                        case 4:
                            m_stepData[0].Command = "CPLT";
                            break;
                        case 5:
                            m_stepData[0].Command = "CPGT";
                            break;
                    }
                    // **************************************************
                    // 左辺値選択
                    m_stepData[0].Operand1 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier)].PropertyValue);

                    // **************************************************
                    // 右辺値選択
                    if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeRightValueIdentifier)].PropertyValue).Equals(0) == true)
                    {
                        // A right-side variable number is written with a leading '*', so variable
                        // 34 becomes "*34". Direct data in the next branch is copied exactly as
                        // typed.
                        m_stepData[0].Operand2 = "*" + Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoRightVariableIdentifier)].PropertyValue);
                    }
                    else if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeRightValueIdentifier)].PropertyValue).Equals(1) == true)
                    {
                        m_stepData[0].Operand2 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DirectDataIdentifier)].PropertyValue);
                    }
                    // **************************************************
                    // 結果格納フラグ
                    string pst = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoFlagIdentifier)].PropertyValue);
                    // m_stepData[0] is still the comparison step here because the title step is
                    // inserted only at the end. The same flag text is then passed as the third
                    // argument of the ITER step, so both steps refer to one flag.
                    m_stepData[0].Pst = pst;

                    // 制御命令ステップ
                    m_stepData.Add(new StepData("", "", pst, "ITER", "", "", "", ""));
                }
                else if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue).Equals(1) == true)
                {
                    // 制御命令ステップ
                    m_stepData.Add(new StepData("", "", "", "ITER", "", "", "", ""));

                    // **************************************************
                    // N選択
                    if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectCndOnOffIdentifier)].PropertyValue).Equals(0) == true)
                    {
                        // SelectCndOnOff 0 leaves Not empty. Any other value sets "N" on the ITER
                        // step, which is index 0 until the title is inserted.
                        m_stepData[0].Not = "";
                    }
                    else
                    {
                        m_stepData[0].Not = "N";
                    }
                    // **************************************************
                    // 入出力フラグ
                    m_stepData[0].Condition = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier)].PropertyValue);
                }
            }
            // 先頭に機能ブロックタイトルのSTEPを挿入
            m_stepData.Insert(0, new StepData(Resources.ITERTitle));

            // The title is inserted only after every write to m_stepData[0]; inserting it earlier
            // would make those writes land on the title step. The final order is title, compare
            // step, ITER step, or title and a single ITER step.
            return true;
        }

        /// <summary>
        /// 使用出力ポート一覧、使用変数一覧を作成
        /// </summary>
        /// <returns>[true:正常終了, false:異常終了]</returns>
        internal override bool GenerateStateUseOutPortVariable()
        {
            // データ整合性チェック
            if (m_isCompletedSetting == false)
            {
                // The settings are not confirmed, so the three usage collections are left
                // untouched.
                return false;
            }

            // Each call starts from fresh collections, so results from an earlier call never pile
            // up. m_noUseVariable and m_commentUseVariable stay empty in every branch of this
            // method.
            m_noUseOutPort = new List<int>();
            m_noUseVariable = new List<int>();
            m_commentUseVariable = new Dictionary<int, string>();

            // 条件指定の使用あり
            if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectUseLoopConditionIdentifier)].PropertyValue).Equals(0) == true)
            {
                // Only the comparison form writes a result flag, so only it reports an output
                // port. The in/out flag read by TypeData 1 is not added.
                if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue).Equals(0) == true)
                {
                    if (String.IsNullOrEmpty(Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoFlagIdentifier)].PropertyValue)) == false)
                    {
                        // The flag text is parsed with Convert.ToInt32, so "612" adds 612 and
                        // non-numeric text throws FormatException. An empty flag was skipped by
                        // the test above.
                        m_noUseOutPort.Add(Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoFlagIdentifier)].PropertyValue));
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// プログラム登録時に付加するデータを生成
        /// </summary>
        internal void GenerateSupplementData()
        {
            // There is always exactly one slot, replaced below. If the loop condition is used but
            // TypeData is neither 0 nor 1, the slot stays an empty string.
            m_supplementData = new List<string>() { "" };

            // Unlike PropertyToProgram, this method does not check m_isCompletedSetting. It reads
            // the current field values in whatever state they are.
            if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectUseLoopConditionIdentifier)].PropertyValue).Equals(1) == true)
            {
                // With no loop condition the summary is a fixed resource text, and the return
                // skips all the condition building below.
                m_supplementData[0] = Resources.SupplementData05;
                return;
            }

            int indexSelectTypeOperand = m_identifierIndexer.IndexOf(Resources.SelectTypeOperandIdentifier);
            // tmpCond collects the summary piece by piece: left variable, operator text, then the
            // right side.
            string tmpCond = "";

            if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue).Equals(0) == true)
            {
                // An empty left variable adds nothing, so the summary can begin directly with the
                // operator text.
                if (string.IsNullOrEmpty(Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier)].PropertyValue)) == false)
                {
                    tmpCond = Resources.SupplementData06 + Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier)].PropertyValue);
                }
                // The operator index maps to the same SelectTypeOperand00n resources listed as the
                // combo candidates, so index 0 appends SelectTypeOperand001. An index outside 0 to
                // 5 appends nothing.
                switch (Convert.ToInt32(m_propertyDataFormat[indexSelectTypeOperand].PropertyValue))
                {
                    case 0:
                        tmpCond += Resources.SelectTypeOperand001;
                        break;
                    case 1:
                        tmpCond += Resources.SelectTypeOperand002;
                        break;
                    case 2:
                        tmpCond += Resources.SelectTypeOperand003;
                        break;
                    case 3:
                        tmpCond += Resources.SelectTypeOperand004;
                        break;
                    case 4:
                        tmpCond += Resources.SelectTypeOperand005;
                        break;
                    case 5:
                        tmpCond += Resources.SelectTypeOperand006;
                        break;
                }
                if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeRightValueIdentifier)].PropertyValue).Equals(0) == true)
                {
                    if (string.IsNullOrEmpty(Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoRightVariableIdentifier)].PropertyValue)) == false)
                    {
                        // A right-side variable gets the same prefix as the left side. For
                        // example, left 12, operator 0 and right variable 34 give SupplementData06
                        // + "12" + SelectTypeOperand001 + SupplementData06 + "34".
                        tmpCond += Resources.SupplementData06 + Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoRightVariableIdentifier)].PropertyValue);
                    }
                }
                else if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeRightValueIdentifier)].PropertyValue).Equals(1) == true)
                {
                    if (string.IsNullOrEmpty(Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DirectDataIdentifier)].PropertyValue)) == false)
                    {
                        // Direct data is appended with no prefix. A right-value type other than 0
                        // or 1 leaves the summary without a right side.
                        tmpCond += Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DirectDataIdentifier)].PropertyValue);
                    }
                }
                m_supplementData[0] = tmpCond;
            }
            else if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue).Equals(1) == true)
            {
                // In the flag-test form, SelectCndOnOff 0 chooses SupplementData03 and any other
                // value chooses SupplementData04. Each is followed by a space and the in/out flag
                // value, which is appended even when it is empty.
                if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectCndOnOffIdentifier)].PropertyValue).Equals(0) == true)
                {
                    m_supplementData[0] = Resources.SupplementData03 + @" " + m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier)].PropertyValue;
                }
                else
                {
                    m_supplementData[0] = Resources.SupplementData04 + @" " + m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier)].PropertyValue;
                }
            }
        }

        /// <summary>
        /// プログラム登録時に付加するデータを取得
        /// </summary>
        /// <param name="index">データインデックス</param>
        /// <returns>プログラム登録時に付加するデータ</returns>
        internal string GetSupplementData(int index)
        {
            string supplementData = "";
            try
            {
                // The index is not range-checked. Before GenerateSupplementData runs the list is
                // empty, and afterwards it holds exactly one entry, so only index 0 can succeed.
                // Any other index raises ArgumentOutOfRangeException, which the catch rethrows
                // unchanged.
                supplementData = m_supplementData[index];
            }
            catch
            {
                throw;
            }
            return supplementData;
        }

        /// <summary>
        /// エラーチェック
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        /// <returns>エラー情報</returns>
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            // Keys are field positions taken from m_identifierIndexer, and values are error
            // messages. An empty dictionary means the input passed every check that applied.
            Dictionary<int, string> errorInfo = new Dictionary<int, string>();

            try
            {
                // NULLチェック
                if (propertyData == null)
                {
                    // Structural problems are thrown rather than added to the dictionary, and the
                    // outer catch rethrows them unchanged.
                    throw new ArgumentNullException();
                }

                // 数のチェック
                if (propertyData.Count != m_propertyDataFormat.Count)
                {
                    // The input must hold exactly one entry for each field defined in the format
                    // list.
                    throw new ArgumentException();
                }

                // 名前チェック
                for (int i = 0; i < propertyData.Count; i++)
                {
                    // Identifiers must match position by position. That is what lets indexes from
                    // m_identifierIndexer, which describe m_propertyDataFormat, be applied
                    // directly to propertyData below.
                    if (propertyData[i].PropertyIdentifier != m_propertyDataFormat[i].PropertyIdentifier)
                    {
                        throw new ArgumentException();
                    }
                }

                string tmpString = string.Empty;

                // **************************************************
                // 条件指定の使用有無
                if (Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Resources.SelectUseLoopConditionIdentifier)].PropertyValue).Equals(0) == true)
                {
                    // Values are read from the candidate propertyData, not from the stored fields.
                    // When the loop condition is not used (value 1), no field is checked and the
                    // dictionary comes back empty.
                    if (Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue).Equals(0) == true)
                    {
                        // **************************************************
                        // 左辺値
                        tmpString = CheckNoLeftVariable(propertyData);
                        // Each check returns string.Empty when there is no error. A non-empty
                        // message is stored under the checked field's index.
                        if (tmpString.Equals(string.Empty) == false)
                        {
                            errorInfo.Add(m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier), tmpString);
                            tmpString = string.Empty;
                        }
                        // **************************************************
                        // 右辺値
                        if (Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Resources.TypeRightValueIdentifier)].PropertyValue).Equals(0) == true)
                        {
                            // Only the right-side field chosen by TypeRightValue is checked, which
                            // is the same field PropertyToProgram reads.
                            tmpString = CheckNoRightVariable(propertyData);
                            if (tmpString.Equals(string.Empty) == false)
                            {
                                errorInfo.Add(m_identifierIndexer.IndexOf(Resources.NoRightVariableIdentifier), tmpString);
                                tmpString = string.Empty;
                            }
                        }
                        else if (Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Resources.TypeRightValueIdentifier)].PropertyValue).Equals(1) == true)
                        {
                            tmpString = CheckDirectData(propertyData);
                            if (tmpString.Equals(string.Empty) == false)
                            {
                                errorInfo.Add(m_identifierIndexer.IndexOf(Resources.DirectDataIdentifier), tmpString);
                                tmpString = string.Empty;
                            }
                        }
                        // **************************************************
                        // 結果格納フラグ
                        tmpString = CheckNoFlag(propertyData);
                        if (tmpString.Equals(string.Empty) == false)
                        {
                            errorInfo.Add(m_identifierIndexer.IndexOf(Resources.NoFlagIdentifier), tmpString);
                            tmpString = string.Empty;
                        }
                    }
                    else if (Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue).Equals(1) == true)
                    {
                        // **************************************************
                        // 入出力フラグ
                        tmpString = CheckInOutPortFlag(propertyData);
                        // The flag-test form validates only the in/out flag. SelectCndOnOff is a
                        // combo choice and is not checked.
                        if (tmpString.Equals(string.Empty) == false)
                        {
                            errorInfo.Add(m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier), tmpString);
                            tmpString = string.Empty;
                        }
                    }
                }
            }
            catch
            {
                throw;
            }

            return errorInfo;
        }

        /// <summary>
        /// エラーチェック
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        /// <returns>エラー情報</returns>
        internal string CheckNoLeftVariable(Collection<PropertyData> propertyData)
        {
            Collection<PropertyData> tmpPropertyData;
            string errorInfo = string.Empty;

            // 入力値の格納
            if (propertyData != null)
            {
                tmpPropertyData = propertyData;
            }
            else
            {
                // With null input the check falls back to the stored values, copied into a new
                // collection through GetPropertyData in format order. This lets the method
                // validate the current settings when called on its own.
                tmpPropertyData = new Collection<PropertyData>();
                for (int i = 0; i < m_propertyDataFormat.Count; i++)
                {
                    tmpPropertyData.Add(m_propertyDataFormat[i].GetPropertyData());
                }
            }

            // 左辺値
            if (string.IsNullOrEmpty(Convert.ToString(tmpPropertyData[m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier)].PropertyValue)) == false)
            {
                // An empty value is not an error here. Only a non-empty value is parsed with
                // Convert.ToInt32, which throws FormatException on non-numeric text, and passed to
                // VariableErrorCheck built with the controller type and the Undefine variable
                // type. Its message is returned as it is.
                VariableErrorCheck.TypeVariable typeDataType = VariableErrorCheck.TypeVariable.Undefine;
                VariableErrorCheck varErrorCheck = new VariableErrorCheck(m_typeController, typeDataType);
                errorInfo = varErrorCheck.ValidateData(Convert.ToInt32(tmpPropertyData[m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier)].PropertyValue));
            }

            return errorInfo;
        }

        /// <summary>
        /// エラーチェック
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        /// <returns>エラー情報</returns>
        internal string CheckNoRightVariable(Collection<PropertyData> propertyData)
        {
            Collection<PropertyData> tmpPropertyData;
            string errorInfo = string.Empty;

            // 入力値の格納
            if (propertyData != null)
            {
                tmpPropertyData = propertyData;
            }
            else
            {
                // Same null fallback as the left-side check: the stored field values in format
                // order.
                tmpPropertyData = new Collection<PropertyData>();
                for (int i = 0; i < m_propertyDataFormat.Count; i++)
                {
                    tmpPropertyData.Add(m_propertyDataFormat[i].GetPropertyData());
                }
            }

            // 右辺値
            if (string.IsNullOrEmpty(Convert.ToString(tmpPropertyData[m_identifierIndexer.IndexOf(Resources.NoRightVariableIdentifier)].PropertyValue)) == false)
            {
                // Same rule as the left variable, applied to the right variable number. In
                // GeneratePropertyData that field has the same numeric arguments, 2599 and 1, as
                // the left variable.
                VariableErrorCheck.TypeVariable typeDataType = VariableErrorCheck.TypeVariable.Undefine;
                VariableErrorCheck varErrorCheck = new VariableErrorCheck(m_typeController, typeDataType);
                errorInfo = varErrorCheck.ValidateData(Convert.ToInt32(tmpPropertyData[m_identifierIndexer.IndexOf(Resources.NoRightVariableIdentifier)].PropertyValue));
            }

            return errorInfo;
        }

        /// <summary>
        /// エラーチェック
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        /// <returns>エラー情報</returns>
        internal string CheckDirectData(Collection<PropertyData> propertyData)
        {
            Collection<PropertyData> tmpPropertyData;
            string errorInfo = string.Empty;
            int targetIndex;

            // 入力値の格納
            if (propertyData != null)
            {
                tmpPropertyData = propertyData;
            }
            else
            {
                tmpPropertyData = new Collection<PropertyData>();
                // The foreach builds the same format-order collection as the for loops in the
                // neighbouring checks.
                foreach (PropertyDataFormat pdFormat in m_propertyDataFormat)
                {
                    tmpPropertyData.Add(pdFormat.GetPropertyData());
                }
            }

            // The index is looked up once and used for both the input value and the format's
            // bounds. This relies on the identical ordering that CheckError enforces.
            targetIndex = m_identifierIndexer.IndexOf(Resources.DirectDataIdentifier);

            // 直接データ
            if (string.IsNullOrEmpty(Convert.ToString(tmpPropertyData[targetIndex].PropertyValue)) == false)
            {
                if ((Convert.ToDouble(tmpPropertyData[targetIndex].PropertyValue) < m_propertyDataFormat[targetIndex].PropertyMinValue)
                    || (m_propertyDataFormat[targetIndex].PropertyMaxValue < Convert.ToDouble(tmpPropertyData[targetIndex].PropertyValue)))
                {
                    // The message is ErrorString001, a CRLF line break, then the range written as
                    // min, a hyphen and max. For example, bounds 1 and 5 give a second line of
                    // "1-5".
                    errorInfo = Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[targetIndex].PropertyMinValue + "-" + m_propertyDataFormat[targetIndex].PropertyMaxValue;
                }
            }
            return errorInfo;
        }

        /// <summary>
        /// エラーチェック
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        /// <returns>エラー情報</returns>
        internal string CheckNoFlag(Collection<PropertyData> propertyData)
        {
            Collection<PropertyData> tmpPropertyData;
            string errorInfo = string.Empty;

            // 入力値の格納
            if (propertyData != null)
            {
                tmpPropertyData = propertyData;
            }
            else
            {
                // Null input again falls back to the stored values through GetPropertyData.
                tmpPropertyData = new Collection<PropertyData>();
                foreach (PropertyDataFormat pdFormat in m_propertyDataFormat)
                {
                    tmpPropertyData.Add(pdFormat.GetPropertyData());
                }
            }

            // 結果格納フラグ
            if (string.IsNullOrEmpty(Convert.ToString(tmpPropertyData[m_identifierIndexer.IndexOf(Resources.NoFlagIdentifier)].PropertyValue)) == false)
            {
                // The result flag is validated with TypeInOutFlag.Flag, while the in/out flag
                // check uses Undefine. In GeneratePropertyData this field has the numeric
                // arguments 949 and 600.
                InOutPortFlagErrorCheck.TypeInOutFlag inOutDataType = InOutPortFlagErrorCheck.TypeInOutFlag.Flag;
                InOutPortFlagErrorCheck iopfErrorCheck = new InOutPortFlagErrorCheck(m_typeController, inOutDataType);
                errorInfo = iopfErrorCheck.ValidateData(Convert.ToInt32(tmpPropertyData[m_identifierIndexer.IndexOf(Resources.NoFlagIdentifier)].PropertyValue));
            }
            return errorInfo;
        }

        /// <summary>
        /// エラーチェック
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        /// <returns>エラー情報</returns>
        internal string CheckInOutPortFlag(Collection<PropertyData> propertyData)
        {
            int targetIndex;
            // The collection and target index come from the base helper PreparateValidationData
            // with the in/out flag identifier, instead of the inline null fallback the other
            // checks use.
            Collection<PropertyData> tmpPropertyData = PreparateValidationData(propertyData, Resources.NoInOutFlagIdentifier, out targetIndex);
            string errorInfo = string.Empty;

            // 入力出力
            if (string.IsNullOrEmpty(Convert.ToString(tmpPropertyData[m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier)].PropertyValue)) == false)
            {
                // The emptiness test looks the field up through m_identifierIndexer, while the
                // value passed on uses targetIndex from the helper. The value is parsed with
                // Convert.ToInt32, so non-numeric text throws FormatException.
                InOutPortFlagErrorCheck.TypeInOutFlag typeInOutFlag = InOutPortFlagErrorCheck.TypeInOutFlag.Undefine;
                InOutPortFlagErrorCheck ioErrorCheck = new InOutPortFlagErrorCheck(m_typeController, typeInOutFlag);
                errorInfo = ioErrorCheck.ValidateData(Convert.ToInt32(tmpPropertyData[targetIndex].PropertyValue));
            }

            return errorInfo;
        }

        #region プロパティ

        // ********************
        // 条件指定の使用有無
        internal string SelectUseLoopCondition
        {
            // Each accessor looks its field up by identifier on every call, so it does not depend
            // on the field's position. Setters write PropertyValue directly, and nothing here runs
            // the Check methods.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectUseLoopConditionIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectUseLoopConditionIdentifier)].PropertyValue = value; }
        }
        // ********************
        // データ
        internal string TypeData
        {
            // "0" selects the comparison form and "1" the in/out flag form in every builder and
            // check above.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue = value; }
        }
        // ********************
        // 左辺値
        internal string NoVariable
        {
            // The left variable number is copied verbatim into Operand1, and the checks and
            // summary read it as an integer.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier)].PropertyValue = value; }
        }
        // ********************
        // オペレータ
        internal string SelectTypeOperand
        {
            // The operator index is held as text: "0" to "5" select CPEQ, CPNE, CPLE, CPGE, CPLT
            // and CPGT in PropertyToProgram.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectTypeOperandIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectTypeOperandIdentifier)].PropertyValue = value; }
        }
        // ********************
        // 右辺値
        internal string TypeRightValue
        {
            // "0" makes NoVariable2 the right side, and "1" makes DirectData the right side.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeRightValueIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeRightValueIdentifier)].PropertyValue = value; }
        }
        internal string NoVariable2
        {
            // The right variable number gets a '*' prefix when PropertyToProgram writes it into
            // Operand2.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoRightVariableIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoRightVariableIdentifier)].PropertyValue = value; }
        }
        internal string DirectData
        {
            // Direct data text is copied into Operand2 unchanged. CheckDirectData is what compares
            // it against the numeric bounds.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DirectDataIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DirectDataIdentifier)].PropertyValue = value; }
        }
        // ********************
        // 結果格納フラグ
        internal string NoFlag
        {
            // The result flag number is shared by the comparison step's Pst and the ITER step, and
            // GenerateStateUseOutPortVariable reports it as the used output port.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoFlagIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoFlagIdentifier)].PropertyValue = value; }
        }
        // ********************
        // 入出力フラグ
        internal string NoInOutPortFlag
        {
            // The in/out flag is tested when TypeData is "1" and becomes the ITER step's
            // Condition.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier)].PropertyValue = value; }
        }
        // ********************
        // ONかOFFか選択
        internal string SelectedCondOnOff
        {
            // "0" leaves the ITER step's Not empty, and any other value sets "N".
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectCndOnOffIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectCndOnOffIdentifier)].PropertyValue = value; }
        }


        // 演算子の選択肢
        internal ReadOnlyCollection<string> SelectTypeOperandList
        {
            // ReadOnlyCollection wraps the candidate list rather than copying it. The list order
            // is the index order that the operator switches rely on.
            get { return new ReadOnlyCollection<string>(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectTypeOperandIdentifier)].PropertyCandidate); }
        }
        // ONかOFFかの選択肢
        internal ReadOnlyCollection<string> SelectedCondOnOffList
        {
            // The wrapped candidate list's order gives index 0 and 1 for SelectedCondOnOff.
            get { return new ReadOnlyCollection<string>(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectCndOnOffIdentifier)].PropertyCandidate); }
        }


        #endregion

        #endregion

        #region 定義

        #region フィールド

        // プログラム登録時に付加するデータ
        private List<string> m_supplementData = new List<string>();

        #endregion

        #endregion

        #region protectedメソッド

        /// <summary>
        /// プロパティ情報の作成
        /// </summary>
        protected override void GeneratePropertyData()
        {
            // ***** 条件指定の使用有無
            m_propertyDataFormat.Add(new PropertyDataFormat(
                      Resources.SelectUseLoopConditionIdentifier
                    , 0
                    , Resources.SelectUseLoopConditionName_ITER
                    , 0
                    , 0
                    , 0
                    , new List<string>() { Resources.SelectUseLoopCondition001, Resources.SelectUseLoopCondition002 }
                    , PropertyDataFormat.EditType.Combo
                    , true
                    , (string)null
                    , PropertyDataFormat.LinkOpeType.Equal
                    , null
                    , true
                    , ""));

            // ***** データ
            m_propertyDataFormat.Add(new PropertyDataFormat(
                      Resources.TypeDataIdentifier
                    , 0
                    , Resources.TypeDataName
                    , 0
                    , 0
                    , 0
                    , new List<string>() { Resources.TypeData001, Resources.TypeData002 }
                    , PropertyDataFormat.EditType.Combo
                    , true
                    , Resources.SelectUseLoopConditionIdentifier
                    , PropertyDataFormat.LinkOpeType.Equal
                    , 0
                    , true
                    , ""));


            // ***** 左辺値
            m_propertyDataFormat.Add(new PropertyDataFormat(
                      Resources.NoVariableIdentifier
                    , null
                    , Resources.NoVariableName
                    , 2599
                    , 1
                    , 0
                    , null
                    , PropertyDataFormat.EditType.Num
                    , true
                    , Resources.TypeDataIdentifier
                    , PropertyDataFormat.LinkOpeType.Equal
                    , 0
                    , true
                    , ""));

            // ***** オペレータ
            m_propertyDataFormat.Add(new PropertyDataFormat(
                      Resources.SelectTypeOperandIdentifier
                    , 0
                    , Resources.SelectTypeOperandName
                    , 0
                    , 0
                    , 0
                    , new List<string>() { 
                          Resources.SelectTypeOperand001
                        , Resources.SelectTypeOperand002
                        , Resources.SelectTypeOperand003
                        , Resources.SelectTypeOperand004
                        , Resources.SelectTypeOperand005
                        , Resources.SelectTypeOperand006
                    }
                    , PropertyDataFormat.EditType.Combo
                    , true
                    , Resources.TypeDataIdentifier
                    , PropertyDataFormat.LinkOpeType.Equal
                    , 0
                    , true
                    , ""));

            // ***** 右辺値
            m_propertyDataFormat.Add(new PropertyDataFormat(
                      Resources.TypeRightValueIdentifier
                    , 0
                    , Resources.TypeRightValueName
                    , 0
                    , 0
                    , 0
                    , new List<string>() { Resources.TypeRightValue001, Resources.TypeRightValue002 }
                    , PropertyDataFormat.EditType.Combo
                    , true
                    , Resources.TypeDataIdentifier
                    , PropertyDataFormat.LinkOpeType.Equal
                    , 0
                    , true
                    , ""));
            // This is the right variable field, linked to TypeRightValue with Equal and 0, the
            // value under which PropertyToProgram and CheckError use it. Its place between
            // TypeRightValue and DirectData is part of the order CheckError requires of every
            // input collection.
            m_propertyDataFormat.Add(new PropertyDataFormat(
                      Resources.NoRightVariableIdentifier
                    , null
                    , Resources.NoRightVariableName
                    , 2599
                    , 1
                    , 0
                    , null
                    , PropertyDataFormat.EditType.Num
                    , true
                    , Resources.TypeRightValueIdentifier
                    , PropertyDataFormat.LinkOpeType.Equal
                    , 0
                    , true
                    , ""));
            // This is the direct data field, linked to TypeRightValue with 1. It is the only field
            // with fractional numeric arguments (99999998.999999 and -9999998.999999), which
            // CheckDirectData compares as doubles, and the only one with 6 as its sixth argument.
            m_propertyDataFormat.Add(new PropertyDataFormat(
                      Resources.DirectDataIdentifier
                    , null
                    , Resources.DirectDataName
                    , 99999998.999999
                    , -9999998.999999
                    , 6
                    , null
                    , PropertyDataFormat.EditType.Num
                    , true
                    , Resources.TypeRightValueIdentifier
                    , PropertyDataFormat.LinkOpeType.Equal
                    , 1
                    , true
                    , ""));


            // ***** 結果格納フラグ
            m_propertyDataFormat.Add(new PropertyDataFormat(
                      Resources.NoFlagIdentifier
                    , null
                    , Resources.NoFlagName
                    , 949
                    , 600
                    , 0
                    , null
                    , PropertyDataFormat.EditType.Num
                    , true
                    , Resources.TypeDataIdentifier
                    , PropertyDataFormat.LinkOpeType.Equal
                    , 0
                    , true
                    , ""));

            // ***** 入出力フラグ
            m_propertyDataFormat.Add(new PropertyDataFormat(
                      Resources.NoInOutFlagIdentifier
                    , null
                    , Resources.NoInOutFlagName
                    , 6999
                    , 0
                    , 0
                    , null
                    , PropertyDataFormat.EditType.Num
                    , true
                    , Resources.TypeDataIdentifier
                    , PropertyDataFormat.LinkOpeType.Equal
                    , 1
                    , true
                    , ""));
            // ***** ONかOFFか選択
            m_propertyDataFormat.Add(new PropertyDataFormat(
                      Resources.SelectCndOnOffIdentifier
                    , 0
                    , Resources.SelectCndOnOffName
                    , 0
                    , 0
                    , 0
                    , new List<string>() { Resources.SelectCndOnOff001_ITER, Resources.SelectCndOnOff002_ITER }
                    , PropertyDataFormat.EditType.Combo
                    , true
                    , Resources.TypeDataIdentifier
                    , PropertyDataFormat.LinkOpeType.Equal
                    , 1
                    , true
                    , ""));

        }

        #endregion
    }
}
