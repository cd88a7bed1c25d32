/*
 * Holds working copies of calculation formulas, together with each formula's variable count and
 * variable name, and lets a keypad-style calculator edit them one token at a time. The constructor
 * reads these three parallel lists from CALCPropertyDataManagement by property identifier. Each
 * Append method adds its token only when a regex on the end of the formula allows that token to
 * follow. A per-formula square-root flag makes the editor wait for the sqr( argument and its
 * closing bracket before anything else can be typed. CheckFormula validates one formula through
 * the data manager, and TransferFormula validates all of them and writes the results back in
 * groups of three property slots.
 */
using Fenrorex.Common.SelFunctionBlock.Management.CommonDefine;
using Fenrorex.Sel.Property.Properties;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace Fenrorex.Sel.Property.SubDialog
{
    /// <summary>
    /// 特殊入出力設定のCALC用サービスクラス
    /// </summary>
    public class CALCService : BindableBase
    {
        /// <summary>生成した数式</summary>
        private Collection<string> m_formula;
        /// <summary>入力変数名</summary>
        private Collection<string> m_nameVariable;
        /// <summary>入力変数の数</summary>
        private Collection<int> m_noVariable = new Collection<int>();
        /// <summary>プロパティのデータ管理サービス</summary>
        private CALCPropertyDataManagement m_propertyDataManagement;
        /// <summary>管理対象全体の要素からなるクラス</summary>
        private Fenrorex.Common.SelFunctionBlock.DataManagement m_dataManagement;
        /// <summary>平方根を変更中かを示す値</summary>
        private Collection<bool> m_isEditSquareRoot;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="calcPropertyDataManagement">プロパティのデータ管理サービス</param>
        /// <param name="dataManagemnt">管理対象全体の要素からなるクラス</param>
        public CALCService(CALCPropertyDataManagement calcPropertyDataManagement, Fenrorex.Common.SelFunctionBlock.DataManagement dataManagemnt)
        {
            // The data manager is kept for CheckFormula and TransferFormula, which fetch the
            // property list from it again.
            m_propertyDataManagement = calcPropertyDataManagement;
            m_dataManagement = dataManagemnt;
            Collection<PropertyData> propertyData = m_propertyDataManagement.GetPropertyData();
            // Collects the values of properties whose identifier contains FormulaIdentifier, in
            // property-list order. The position in this list is the formula index used by every
            // other method, so it must line up with the count and name lists built the same way
            // below.
            m_formula = new Collection<string>((from data in propertyData where Convert.ToString(data.PropertyIdentifier).Contains(Resources.FormulaIdentifier) select Convert.ToString(data.PropertyValue)).ToList<string>());
            foreach (var item in new Collection<string>((from data in propertyData where Convert.ToString(data.PropertyIdentifier).Contains(Resources.NoVariableIdentifier) select Convert.ToString(data.PropertyValue)).ToList<string>()))
            {
                // An empty or null stored count becomes 0; a non-numeric string makes
                // Convert.ToInt32 throw a FormatException, which aborts construction.
                if (!string.IsNullOrEmpty(item))
                {
                    m_noVariable.Add(Convert.ToInt32(item));
                }
                else
                {
                    m_noVariable.Add(0);
                }
            }
            m_nameVariable = new Collection<string>((from data in propertyData where Convert.ToString(data.PropertyIdentifier).Contains(Resources.NameVariableIdentifier) select Convert.ToString(data.PropertyValue)).ToList<string>());
            // Five flags, all false, so no formula starts in the middle of a square root; methods
            // that read the flag throw for an index above 4.
            m_isEditSquareRoot = new Collection<bool>() { false, false, false, false, false };
        }

        /// <summary>プロパティデータ管理オブジェクト</summary>
        public BasePropertyDataManagement PropertyDataManagement { get { return m_propertyDataManagement; } }

        /// <summary>入力変数の数コレクション</summary>
        public Collection<int> NoVariableList { get { return m_noVariable; } }

        /// <summary>
        /// 数式の数値を追加する
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <param name="appendData">追加データ</param>
        public void AppendNumeric(int index, string appendData)
        {
            // Inside an open square root, digits go straight into its argument with no check.
            if (!m_isEditSquareRoot[index])
            {
                // Outside a square root, a digit is refused after a variable or after ')', e.g.
                // "2*V1" and "(2+3)" stay unchanged, so digits cannot be glued onto a variable
                // name.
                Regex regex = new Regex(@"V[0-9]+$|\)$");
                if (regex.IsMatch(m_formula[index]))
                {
                    return;
                }
                else
                {
                    m_formula[index] = m_formula[index] + appendData;
                }
            }
            else
            {
                m_formula[index] = m_formula[index] + appendData;
            }
        }

        /// <summary>
        /// 数式の演算子を追加する
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <param name="appendData">追加データ</param>
        public void AppendOperator(int index, string appendData)
        {
            // Operators are ignored while a square root is open, so its argument cannot contain
            // one.
            if (!m_isEditSquareRoot[index])
            {
                // The pattern needs at least one character that is not an operator, '(' or '.'. An
                // empty formula therefore rejects an operator, "2+" rejects "*", and "2" accepts
                // it.
                Regex regex = new Regex(@"[^\+\-\/\*%(.]$");
                if (regex.IsMatch(m_formula[index]))
                {
                    m_formula[index] = m_formula[index] + appendData;
                }
            }
        }

        /// <summary>
        /// 数式のピリオドを追加する
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <param name="appendData">追加データ</param>
        public void AppendPeriod(int index, string appendData)
        {
            if (!m_isEditSquareRoot[index])
            {
                // A period is accepted only after a run of digits that starts the formula or
                // follows an operator or '('. "3+12" accepts it, but "3.5", "V12" and "(2)" do
                // not, so a number gets at most one period. Inside a square root the period is
                // ignored.
                Regex regex = new Regex(@"[\+\-\/\*%\(][0-9]+$|^[0-9]+$");
                if (regex.IsMatch(m_formula[index]))
                {
                    m_formula[index] = m_formula[index] + appendData;
                }
            }
        }

        /// <summary>
        /// 左括弧を追加する
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <param name="appendData">追加データ</param>
        public void AppendStartBracket(int index, string appendData)
        {
            if (!m_isEditSquareRoot[index])
            {
                // '(' is allowed right after an operator; otherwise only an empty formula accepts
                // it, so "((" and "2(" are never produced.
                Regex regex = new Regex(@"[\+\-\/\*%]$");
                if (regex.IsMatch(m_formula[index]))
                {
                    m_formula[index] = m_formula[index] + appendData;
                }
                else
                {
                    if (m_formula[index].Equals(string.Empty))
                    {
                        m_formula[index] = m_formula[index] + appendData;
                    }
                }
            }
        }

        /// <summary>
        /// 数式の変数を追加する
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <param name="appendData">追加データ</param>
        public void AppendVariable(int index, string appendData)
        {
            if (!m_isEditSquareRoot[index])
            {
                // A variable is allowed after an operator or '(', or as the first token of an
                // empty formula; after a digit, ')' or another variable it is ignored.
                Regex regex = new Regex(@"[\+\-\/\*%\(]$");
                if (regex.IsMatch(m_formula[index]))
                {
                    m_formula[index] = m_formula[index] + appendData;
                }
                else
                {
                    if (m_formula[index].Equals(string.Empty))
                    {
                        m_formula[index] = m_formula[index] + appendData;
                    }
                }
            }
            else
            {
                // Inside a square root, a variable is accepted only as the whole argument directly
                // after "sqr(". The end-bracket resource is then added at once and square-root
                // mode ends, so "2+sqr(" with V1 becomes "2+sqr(V1" followed by that bracket.
                Regex regexSQR = new Regex(@"sqr\($");
                if (regexSQR.IsMatch(m_formula[index]))
                {
                    m_formula[index] = m_formula[index] + appendData + Resources.CalculatorMain_EndBracket;
                    m_isEditSquareRoot[index] = false;
                }
            }
        }

        /// <summary>
        /// 右括弧を追加する
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <param name="appendData">追加データ</param>
        public void AppendEndBracket(int index, string appendData)
        {
            if (!m_isEditSquareRoot[index])
            {
                // No ')' is added directly after an operator, '(' or '.', so empty brackets and
                // dangling periods cannot be closed.
                Regex regexOperator = new Regex(@"[\+\-\/\*%\(.]$");
                if (regexOperator.IsMatch(m_formula[index]))
                {
                    return;
                }
                // Each bracket count is the length lost when that bracket resource is stripped
                // out. ')' is added only while more are open than closed, e.g. "(2+(3" has 2
                // against 0 and accepts it.
                int no_StartBracket = m_formula[index].Length - m_formula[index].Replace(Resources.CalculatorMain_StartBracket, "").Length;
                int no_EndBracket = m_formula[index].Length - m_formula[index].Replace(Resources.CalculatorMain_EndBracket, "").Length;
                if (no_StartBracket > no_EndBracket)
                {
                    m_formula[index] = m_formula[index] + appendData;
                }
            }
            else
            {
                // In square-root mode, ')' closes the argument and ends the mode, unless nothing
                // has been typed after "sqr(" yet; this blocks an empty argument.
                Regex regexSQR = new Regex(@"sqr\($");
                if (regexSQR.IsMatch(m_formula[index]))
                {
                    return;
                }
                m_formula[index] = m_formula[index] + appendData;
                m_isEditSquareRoot[index] = false;
            }
        }

        /// <summary>
        /// 平方根を追加する
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <param name="appendData">追加データ</param>
        public void AppendSquareRoot(int index, string appendData)
        {
            // A square root can only start outside square-root mode, so roots never nest.
            if (!m_isEditSquareRoot[index])
            {
                // It may start after an operator or '(', or on an empty formula. Setting the flag
                // then routes later digits, variables and ')' through the square-root branches.
                Regex regex = new Regex(@"[\+\-\/\*%\(]$");
                if (regex.IsMatch(m_formula[index]))
                {
                    m_formula[index] = m_formula[index] + appendData;
                    m_isEditSquareRoot[index] = true;
                }
                else
                {
                    if (m_formula[index].Equals(string.Empty))
                    {
                        m_formula[index] = m_formula[index] + appendData;
                        m_isEditSquareRoot[index] = true;
                    }
                }
            }
        }

        /// <summary>
        /// 数値、演算子、変数部分を1つ戻す
        /// </summary>
        /// <param name="index">インデックス</param>
        public void BackOneData(int index)
        {
            // An empty formula is left as is, so repeated back presses are harmless.
            if (m_formula[index].Equals(string.Empty))
            {
                return;
            }
            // In square-root mode, removing when the formula ends in the start bracket cuts from
            // the last square-root display text to the end and leaves the mode. For example,
            // "2+sqr(" becomes "2+". Otherwise only the last argument character is dropped.
            if (m_isEditSquareRoot[index])
            {
                var lastChar = m_formula[index].LastOrDefault();
                if (lastChar.ToString().Equals(Resources.CalculatorMain_StartBracket))
                {
                    m_formula[index] = m_formula[index].Remove(m_formula[index].LastIndexOf(Resources.CalculatorMain_SquareRootDisplay));
                    m_isEditSquareRoot[index] = false;
                }
                else
                {
                    m_formula[index] = m_formula[index].Remove(m_formula[index].Length - 1);
                }
            }
            else
            {
                // Outside square-root mode, a finished root whose argument is a number or a single
                // variable is removed whole, e.g. "1+sqr(2.5)" becomes "1+".
                Regex regexSQR = new Regex(@"sqr\(([0-9]+\.?[0-9]*|V[0-9]+)\)$");
                // A trailing variable is also removed whole, e.g. "2*V12" becomes "2*"; this
                // pattern matches a lone trailing "V" as well.
                Regex v = new Regex(@"V[0-9]*$");
                if (regexSQR.IsMatch(m_formula[index]))
                {
                    m_formula[index] = regexSQR.Replace(m_formula[index], "");
                    return;
                }
                if (v.IsMatch(m_formula[index]))
                {
                    m_formula[index] = v.Replace(m_formula[index], "");
                    return;
                }
                // Any other ending, such as a digit, operator or bracket, loses just its last
                // character.
                m_formula[index] = m_formula[index].Remove(m_formula[index].Length - 1);
            }
        }

        /// <summary>
        /// 数式のデータを削除する
        /// </summary>
        /// <param name="index">インデックス</param>
        public void DeleteFormula(int index)
        {
            // Resets all four parallel values for the index, including leaving square-root mode,
            // so the next token starts a fresh formula.
            m_formula[index] = string.Empty;
            m_noVariable[index] = 0;
            m_nameVariable[index] = string.Empty;
            m_isEditSquareRoot[index] = false;
        }

        /// <summary>
        /// 数値データのみの場合、符号を反転する
        /// </summary>
        /// <param name="index">インデックス</param>
        public void FlipNumericData(int index)
        {
            // Sign flipping is ignored while a square root is open.
            if (m_isEditSquareRoot[index])
            {
                return;
            }
            // The patterns below are tried in order and the first match wins; each one changes
            // only the number at the end of the formula. A trailing variable or ')' that none of
            // them matches leaves the formula unchanged.
            Regex regexAnotherBlock = new Regex(@"[(*/%][0-9]+\.?[0-9]*$");
            Regex regexCurrntBlockMinus = new Regex(@"\(-[0-9]+\.?[0-9]*\)$"); // 20+(-2)
            Regex regexCurrntBlockPlus = new Regex(@"\+[0-9]+\.?[0-9]*$"); // 20+2
            Regex regexMinus = new Regex(@"-[0-9]+\.?[0-9]*$"); // -20-2
            string filpedString = string.Empty;
            Regex regexNumber = new Regex(@"^[0-9]+\.?[0-9]*$"); // 20
            if (regexAnotherBlock.IsMatch(m_formula[index]))
            {
                // For example, "3*12" matches "*12"; inserting "(-" after the operator and
                // appending ")" gives "3*(-12)".
                filpedString = regexAnotherBlock.Match(m_formula[index]).Value.Insert(1, "(-") + ")";
                m_formula[index] = regexAnotherBlock.Replace(m_formula[index], filpedString);
                return;
            }
            if (regexCurrntBlockMinus.IsMatch(m_formula[index]))
            {
                // An already negated bracketed number is unwrapped, e.g. "20+(-2)" becomes "20+2".
                filpedString = regexCurrntBlockMinus.Match(m_formula[index]).Value.Replace("(-", string.Empty).Replace(")", string.Empty);
                m_formula[index] = regexCurrntBlockMinus.Replace(m_formula[index], filpedString);
                return;
            }
            if (regexCurrntBlockPlus.IsMatch(m_formula[index]))
            {
                // A number after '+' gets the subtraction resource in place of the '+', e.g.
                // "20+2" becomes "20-2".
                filpedString = regexCurrntBlockPlus.Match(m_formula[index]).Value.Remove(0, 1).Insert(0, Resources.CalculatorMain_Subtraction);
                m_formula[index] = regexCurrntBlockPlus.Replace(m_formula[index], filpedString);
                return;
            }
            if (regexMinus.IsMatch(m_formula[index]))
            {
                // A number after '-' gets the add resource in place of the '-', e.g. "-20-2"
                // becomes "-20+2".
                filpedString = regexMinus.Match(m_formula[index]).Value.Remove(0, 1).Insert(0, Resources.CalculatorMain_Add);
                m_formula[index] = regexMinus.Replace(m_formula[index], filpedString);
                return;
            }
            if (regexNumber.IsMatch(m_formula[index]))
            {
                // A formula that is only a number, e.g. "20", is wrapped as start bracket,
                // subtraction, number and end bracket.
                filpedString = Resources.CalculatorMain_StartBracket + Resources.CalculatorMain_Subtraction + regexNumber.Match(m_formula[index]).Value + Resources.CalculatorMain_EndBracket;
                m_formula[index] = filpedString;
            }
        }

        /// <summary>
        /// 数式をチェックする
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <returns>エラーメッセージ</returns>
        public string CheckFormula(int index)
        {
            Collection<PropertyData> propertyData = m_propertyDataManagement.GetPropertyData();
            // Finds the property whose identifier is FormulaIdentifier followed by "1" (string
            // concatenation). Every formula index is checked through that first formula's slot.
            var formula1 = propertyData.Select((value, propertyIndex) => new { Value = value, Index = propertyIndex }).FirstOrDefault(onePropeerty => Convert.ToString(onePropeerty.Value.PropertyIdentifier).Equals(Resources.FormulaIdentifier + 1));
            // The formula under test is written into the list fetched above before the manager
            // checks the entry with that identifier.
            propertyData[formula1.Index].PropertyValue = m_formula[index];
            return m_propertyDataManagement.CheckError(propertyData, Resources.FormulaIdentifier + 1);
        }

        /// <summary>
        /// プロパティデータ管理オブジェクトへ数式データを返す
        /// </summary>
        /// <returns>エラーメッセージ</returns>
        public string TransferFormula()
        {
            string errorMessage = string.Empty;
            // Checks non-empty formulas in index order and stops at the first failure. The message
            // is prefixed with the 1-based formula number, so index 2 is reported as 3.
            for (int index = 0; index < CALCPropertyDataManagement.MaxNoFormula; index++)
            {
                if (!string.IsNullOrEmpty(m_formula[index]))
                {
                    string checkResult = CheckFormula(index);
                    if (!checkResult.Equals(string.Empty))
                    {
                        errorMessage = string.Format(Resources.CalclatorMain_Error001, index + 1) + checkResult;
                        break;
                    }
                    // A formula that passes the check but has a variable count of 0 is also
                    // rejected.
                    if (m_noVariable[index] == 0)
                    {
                        errorMessage = string.Format(Resources.CalclatorMain_Error001, index + 1) + Resources.CalclatorMain_Error006;
                        break;
                    }
                }
            }
            // Nothing is written back unless every formula passed, so one bad formula leaves all
            // stored properties unchanged.
            if (errorMessage.Equals(string.Empty))
            {
                Collection<PropertyData> propertyData = m_propertyDataManagement.GetPropertyData();
                for (int Index = 0; Index < CALCPropertyDataManagement.MaxNoFormula; Index++)
                {
                    // The property list is read as triples per formula: the formula at Index*3,
                    // its count at +1 and its name at +2. Formula 2, for example, uses slots 6, 7
                    // and 8.
                    propertyData[Index * 3].PropertyValue = m_formula[Index];
                    if (string.IsNullOrEmpty(m_formula[Index]))
                    {
                        // An empty formula clears its count and name, whatever the working lists
                        // still hold.
                        propertyData[Index * 3 + 1].PropertyValue = string.Empty;
                        propertyData[Index * 3 + 2].PropertyValue = string.Empty;
                    }
                    else
                    {
                        // A count of 0 is stored as "", which the constructor reads back as 0.
                        propertyData[Index * 3 + 1].PropertyValue = (m_noVariable[Index] == 0) ? "" : Convert.ToString(m_noVariable[Index]);
                        propertyData[Index * 3 + 2].PropertyValue = m_nameVariable[Index];
                    }

                }
                m_propertyDataManagement.SetPropertyData(propertyData);
            }
            return errorMessage;
        }

        /// <summary>
        /// インデックスで数式を返すインデクサ
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <returns>数式</returns>
        public string this[int index] { get { return m_formula[index]; } }


        /// <summary>
        /// 入力区間数を設定する
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <param name="noVariable">入力区間数</param>
        public void SetNoVariable(int index, int noVariable)
        {
            // There is no range check; this count must be non-zero for TransferFormula to accept a
            // non-empty formula.
            m_noVariable[index] = noVariable;
        }

        /// <summary>
        /// 入力区間数を取得する
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <returns>入力区間数</returns>
        public int GetNoVariable(int index)
        {
            return m_noVariable[index];
        }

        /// <summary>
        /// 変数名を設定する
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <param name="nameVariable">変数名</param>
        public void SetNameVariable(int index, string nameVariable)
        {
            // The name is written back only when its formula is non-empty.
            m_nameVariable[index] = nameVariable;
        }

        /// <summary>
        /// 変数名を取得する
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <returns>変数名</returns>
        public string GetNameVariable(int index)
        {
            return m_nameVariable[index];
        }
    }
}
