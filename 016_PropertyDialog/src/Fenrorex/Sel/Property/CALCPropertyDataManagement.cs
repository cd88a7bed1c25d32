/*
 * Turns up to five user-entered calculation formulas into SEL program steps and validates them for
 * the CALC property dialog. GeneratePropertyData lays out three entries per formula slot, in the
 * order formula, result variable number, result variable name. The other methods find a slot's
 * entry by its identifier plus the slot number and reach the rest of that slot's entries by fixed
 * offsets. PropertyToProgram hands each filled slot to a new FormulaToSELProgram and wraps the
 * resulting steps with a title and a header per formula. GenerateStateUseOutPortVariable gathers
 * the result variables and their names. The two CheckError overloads check edited property data
 * against the stored layout and return per-entry messages.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Fenrorex.Sel.SelFunctionBlock;

namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// クラス:CALC、専用プロパティ機能クラス
    /// </summary>
    /// <remarks>
    /// CALC専用プロパティ機能クラス
    /// 
    /// $R$\n
    /// ・Ver.1.0 新規作成\n
    /// </remarks>
    public sealed class CALCPropertyDataManagement : BasePropertyDataManagement
    {
        /// <summary>
        /// 計算式最大値
        /// </summary>
        internal static readonly int MaxNoFormula = 5;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="typeController">SELプログラミングコントローラー種類</param>
        /// <remarks>
        /// 
        /// $R$\n
        /// ・Ver.1.0 新規作成\n
        /// </remarks>
        public CALCPropertyDataManagement(byte typeController)
            :base(typeController)
        {
        }

        /// <summary>
        /// プロパティ情報をプログラミングデータにコンバートする
        /// </summary>
        /// <returns>プログラミングデータの生成成功：true、失敗：false</returns>
        /// <remarks>
        /// プロパティ情報をプログラミングデータにコンバートする
        /// 
        /// $R$\n
        /// ・Ver.1.0 新規作成\n
        /// </remarks>
        internal override bool PropertyToProgram()
        {
            bool result = false;
            FormulaToSELProgram formulaToSELProgram;
            string formula;
            int noVariable;
            string nameVariable;
            int stepDataIndex;

            // Nothing is generated until the base class marks the settings complete; otherwise
            // false is returned and m_stepData is left as it was.
            if (m_isCompletedSetting)
            {
                // m_stepData is rebuilt on each call, so repeated conversions do not pile up
                // steps.
                m_stepData = new List<StepData>();

                for (int i = 1; i <= MaxNoFormula; i++)
                {
                    // Relies on the layout from GeneratePropertyData: the formula entry is
                    // followed by the variable number (+1) and the variable name (+2) of the same
                    // slot.
                    stepDataIndex = m_identifierIndexer.IndexOf(Properties.Resources.FormulaIdentifier + i);

                    formula = Convert.ToString(m_propertyDataFormat[stepDataIndex].PropertyValue);
                    // A slot is converted only when both its formula and its result variable
                    // number are filled in; a slot with either one blank is skipped. For example,
                    // filling slots 1 and 3 gives header steps numbered 1 and 3.
                    if ((!String.IsNullOrEmpty(formula)) && (!String.IsNullOrEmpty(Convert.ToString(m_propertyDataFormat[stepDataIndex + 1].PropertyValue))))
                    {
                        noVariable = Convert.ToInt32(m_propertyDataFormat[stepDataIndex + 1].PropertyValue);
                        nameVariable = Convert.ToString(m_propertyDataFormat[stepDataIndex + 2].PropertyValue);

                        // A new converter per slot keeps each formula's work-variable bookkeeping
                        // (1100 to 1199) separate from the other formulas.
                        formulaToSELProgram = new FormulaToSELProgram();
                        // Each formula's steps are preceded by a header step built from the slot
                        // number.
                        m_stepData.Add(new StepData(String.Format(Properties.Resources.CalclatorMain_FormulaNo, i)));
                        m_stepData.AddRange(formulaToSELProgram.GenerateStepData(formula, noVariable, nameVariable));
                    }
                }
                // With no filled slot, false is returned and m_stepData stays an empty list with
                // no title step.
                if (m_stepData.Count == 0)
                {
                    return result;
                }
                // The title step goes at position 0, ahead of every formula header.
                m_stepData.Insert(0, new StepData(Properties.Resources.CALCTitle));
                result = true;
            }

            return result;
        }

        /// <summary>
        /// 状態== 出力/RESULT変数、使用変数リスト作成
        /// </summary>
        /// <returns>成功：True、失敗：False</returns>
        /// <remarks>
        /// ・Ver.1.0 新規作成\n
        /// </remarks>
        internal override bool GenerateStateUseOutPortVariable()
        {
            int indexData;

            // Both collections are recreated, so only the current slot values are reported.
            m_noUseVariable = new List<int>();
            m_commentUseVariable = new Dictionary<int, string>();

            for (int i = 1; i <= MaxNoFormula; i++)
            {
                indexData = m_identifierIndexer.IndexOf(Properties.Resources.NoVariableIdentifier + i);
                // Slots with an empty variable number are ignored; the name entry is read only
                // when a number is present.
                if (!String.IsNullOrEmpty(Convert.ToString(m_propertyDataFormat[indexData].PropertyValue)))
                {
                    m_noUseVariable.Add(Convert.ToInt32(m_propertyDataFormat[indexData].PropertyValue));
                    // The number is the key for the name. If two slots share a number, the list
                    // holds it twice and a later slot's non-empty name replaces the earlier one.
                    int key = Convert.ToInt32(m_propertyDataFormat[indexData].PropertyValue);
                    indexData = m_identifierIndexer.IndexOf(Properties.Resources.NameVariableIdentifier + i);
                    if (!String.IsNullOrEmpty(Convert.ToString(m_propertyDataFormat[indexData].PropertyValue)))
                    {
                        m_commentUseVariable[key] = Convert.ToString(m_propertyDataFormat[indexData].PropertyValue);
                    }
                }
            }

            // No check in this method can fail, so the result is always true.
            return true;
        }

        /// <summary>
        /// エラーチェック処理
        /// </summary>
        /// <param name="propertyData">プロパティ情報</param>
        /// <returns>エラーがある場合、エラー用ディクショナリ：（<インデックス> - <エラーメッセージ>）<br />ない場合、空のディクショナリ</returns>
        /// <exception cref="System.ArgumentNullException">
        /// プロパティ情報：Null参照
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// プロパティ情報：プロパティ識別子ないない
        /// プロパティ情報と構成しているプロパティ識別子が異なる
        /// </exception>
        /// <remarks>
        /// $R$\n
        /// ・Ver.1.0 新規作成\n
        /// </remarks>
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            Dictionary<int, string> result = new Dictionary<int, string>();

            try
            {
                // A null input or a different entry count throws instead of producing a message.
                if (propertyData == null)
                {
                    throw new ArgumentNullException();
                }
                if (propertyData.Count != m_propertyDataFormat.Count)
                {
                    throw new ArgumentException();
                }

                for (int i = 0; i < propertyData.Count; i++)
                {
                    // Entries must line up one-to-one with the stored layout by identifier; any
                    // mismatch throws.
                    if (propertyData[i].PropertyIdentifier != m_propertyDataFormat[i].PropertyIdentifier)
                    {
                        throw new ArgumentException();
                    }
                    // A value that differs from the value stored in m_propertyDataFormat ends the
                    // check at once with a single Error005 entry for that index. The per-slot
                    // checks below therefore run only when every value matches the stored one.
                    if (!Convert.ToString(propertyData[i].PropertyValue).Equals(Convert.ToString(m_propertyDataFormat[i].PropertyValue)))
                    {
                        result.Add(i, Properties.Resources.CalclatorMain_Error005);
                        return result;
                    }
                }

                int index;
                string errorMessage = String.Empty;
                // Every slot's formula and variable number are checked. Messages are keyed by the
                // entry's index in the layout, so the caller can tie each message to its row.
                for (int i = 1; i <= MaxNoFormula; i++)
                {
                    index = m_identifierIndexer.IndexOf(Properties.Resources.FormulaIdentifier + i);
                    errorMessage = CheckFormula(propertyData, index);
                    if (!errorMessage.Equals(String.Empty))
                    {
                        result.Add(index, errorMessage);
                        errorMessage = String.Empty;
                    }

                    index = m_identifierIndexer.IndexOf(Properties.Resources.NoVariableIdentifier + i);
                    errorMessage = CheckNoVariable(propertyData, index);
                    if (!errorMessage.Equals(String.Empty))
                    {
                        result.Add(index, errorMessage);
                        errorMessage = String.Empty;
                    }
                }
            }
            catch
            {
                // The catch only rethrows, so argument exceptions reach the caller unchanged.
                throw;
            }

            return result;
        }

        /// <summary>
        /// エラーチェック処理
        /// </summary>
        /// <param name="propertyData">プロパティ情報</param>
        /// <param name="propertyIdentifier">チェック対象プロパティ識別子</param>
        /// <returns>エラーがある場合、エラーメッセージ、ない場合、空の文字列</returns>
        /// <exception cref="System.ArgumentNullException">
        /// プロパティ情報：Null参照
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// プロパティ情報と構成しているプロパティ識別子が異なる
        /// </exception>
        /// <remarks>
        /// ・Ver.1.0 新規作成\n
        /// </remarks>
        internal override string CheckError(Collection<PropertyData> propertyData, string propertyIdentifier)
        {
            if (propertyData == null)
            {
                throw new ArgumentNullException();
            }
            if (propertyData.Count != m_propertyDataFormat.Count)
            {
                throw new ArgumentException();
            }

            // These are the same structural checks as in the other overload, but values are not
            // compared with the stored ones.
            for (int i = 0; i < propertyData.Count; i++)
            {
                if (propertyData[i].PropertyIdentifier != m_propertyDataFormat[i].PropertyIdentifier)
                {
                    throw new ArgumentException();
                }
            }

            string result = string.Empty;
            int index = m_identifierIndexer.IndexOf(propertyIdentifier);

            // An identifier that is not in the layout gives an empty result rather than an
            // exception.
            if (index < 0)
            {
                return result;
            }

            // The check is chosen by a substring match on the identifier, testing the formula
            // identifier first. An identifier matching neither gets no check and an empty result.
            if (propertyIdentifier.Contains(Properties.Resources.FormulaIdentifier))
            {
                result = CheckFormula(propertyData, index);
            }
            else if (propertyIdentifier.Contains(Properties.Resources.NoVariableIdentifier))
            {
                result = CheckNoVariable(propertyData, index);
            }

            return result;
        }

        #region private function
        /// <summary>
        /// エラーチェック処理
        /// 
        /// ・丸括弧数チェック\n
        /// ・演算記号数チェック\n
        /// ・演算式の最後チェック\n
        /// </summary>
        /// <param name="propertyData">プロパティ情報</param>
        /// <param name="propertyIndex">計算式インデックス値</param>
        /// <returns>エラーがある場合、エラーメッセージ、ない場合、空の文字列</returns>
        /// <remarks>
        /// ・Ver.1.0 新規作成\n
        /// </remarks>
        private string CheckFormula(Collection<PropertyData> propertyData, int propertyIndex)
        {
            // Each failing check overwrites result. The end-of-formula error therefore wins over
            // the doubled-operator error, which wins over the bracket-count error.
            string result = String.Empty;
            string formula = Convert.ToString(propertyData[propertyIndex].PropertyValue);
            //丸括弧数エラーチェック
            int startBracket = formula.Length - formula.Replace(Properties.Resources.CalculatorMain_StartBracket, "").Length;
            // Each count is how much the length shrinks when that bracket character is removed.
            // For ((1+2) the counts are 2 opening against 1 closing, which gives Error002.
            int endBracket = formula.Length - formula.Replace(Properties.Resources.CalculatorMain_EndBracket, "").Length;
            if (startBracket != endBracket)
            {
                result = Properties.Resources.CalclatorMain_Error002;
            }
            //演算記号2重回エラーチェック
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"[+/*\-%.][+/*\-%]");
            // Matches an operator or a decimal point followed directly by an operator, for example
            // 1+*2 or 1.+2.
            if (regex.IsMatch(formula))
            {
                result = Properties.Resources.CalclatorMain_Error003;
            }
            //計算式の最後エラーチェック
            regex = new System.Text.RegularExpressions.Regex(@"[+/*\-%.(]$");
            // Matches a formula ending in an operator, a decimal point or an opening bracket, for
            // example 1+2* or 3*(.
            if (regex.IsMatch(formula))
            {
                result = Properties.Resources.CalclatorMain_Error004;
            }


            return result;
        }

        /// <summary>
        /// エラーチェック処理
        /// </summary>
        /// <param name="propertyData">プロパティ情報</param>
        /// <param name="propertyIndex">出力/Result変数</param>
        /// <returns>エラーがある場合、エラーメッセージ、ない場合、空の文字列</returns>
        /// <remarks>
        /// ・Ver.1.0 新規作成\n
        /// </remarks>
        private string CheckNoVariable(Collection<PropertyData> propertyData, int propertyIndex)
        {
            string result = string.Empty;

            // A blank variable number is not an error in this method.
            if (String.IsNullOrEmpty(Convert.ToString(propertyData[propertyIndex].PropertyValue)))
            {
                return result;
            }

            // Checking the number is delegated to VariableErrorCheck for this controller type, and
            // its returned message becomes the result.
            Fenrorex.Sel.Property.ErrorCheck.VariableErrorCheck variableErrorCheck = new Fenrorex.Sel.Property.ErrorCheck.VariableErrorCheck(this.m_typeController, Fenrorex.Sel.Property.ErrorCheck.VariableErrorCheck.TypeVariable.Undefine);
            result = variableErrorCheck.ValidateData(Convert.ToInt32(propertyData[propertyIndex].PropertyValue));

            return result;
        }

        /// <summary>
        /// プロパティ情報集合を生成する
        /// </summary>
        /// <remarks>
        /// プロパティ情報集合を生成する
        /// 
        /// $R$\n
        /// ・Ver.1.0 新規作成\n
        /// </remarks>
        protected override void GeneratePropertyData()
        {
            //計算式1情報
            m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.FormulaIdentifier + Convert.ToString(1), null, Properties.Resources.FormulaName + Convert.ToString(1), 0, 0, 0, null, PropertyDataFormat.EditType.Text, true, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));
            // Slot 1 differs from slots 2 to 5 only in passing true as the ninth argument for its
            // formula and number entries.
            m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.NoVariableIdentifier + Convert.ToString(1), null, Properties.Resources.NoVariableName + Convert.ToString(1), 2799, 0, 0, null, PropertyDataFormat.EditType.Num, true, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));
            m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.NameVariableIdentifier + Convert.ToString(1), null, Properties.Resources.NameVariableName + Convert.ToString(1), 0, 0, 0, null, PropertyDataFormat.EditType.Text, false, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));
            // Slots 2 to MaxNoFormula repeat the formula, number, name triple. The order of these
            // Add calls fixes each entry's index, and so the +1 and +2 offsets used in
            // PropertyToProgram.
            for (int i = 2; i <= MaxNoFormula; i++)
            {
                m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.FormulaIdentifier + Convert.ToString(i), null, Properties.Resources.FormulaName + Convert.ToString(i), 0, 0, 0, null, PropertyDataFormat.EditType.Text, false, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));
                m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.NoVariableIdentifier + Convert.ToString(i), null, Properties.Resources.NoVariableName + Convert.ToString(i), 2799, 0, 0, null, PropertyDataFormat.EditType.Num, false, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));
                m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.NameVariableIdentifier + Convert.ToString(i), null, Properties.Resources.NameVariableName + Convert.ToString(i), 0, 0, 0, null, PropertyDataFormat.EditType.Text, false, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));
            }
        }
        #endregion
    }
}
