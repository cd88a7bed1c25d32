/*
 * Compiles one infix arithmetic formula into a sequence of SEL steps: LET, ADD, SUB, MULT, DIV,
 * MOD and SQR. GenerateStepData first rewrites sqr(...) terms into work variables. CheckFormula
 * then splits the text into a number list and an operator list, where operator k sits between
 * numbers k and k+1, plus bracket spans given as number indexes. GenerateSelCommand folds these
 * lists: the most recently opened bracket first, then multiply, divide and modulo, then add and
 * subtract; each fold merges two numbers into one. Intermediate results live in work variables
 * 1100 to 1199, tracked in m_usedNoVariable, and the last remaining number is copied into the
 * result variable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Fenrorex.Sel.SelFunctionBlock;
using System.Linq;

namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// クラス：計算式をSELプログラム化処理、計算式をSELプログラム化処理クラス
    /// </summary>
    /// <remarks>
    /// 
    /// $R$\n
    /// ・Ver.1.0 新規作成\n
    /// </remarks>
    internal class FormulaToSELProgram
    {
        /// <summary>
        /// メンバ変数：数値リスト
        /// </summary>
        List<string> m_number = new List<string>();

        /// <summary>
        /// メンバ変数：演算子リスト
        /// </summary>
        List<string> m_operator = new List<string>();

        /// <summary>
        /// メンバ変数：丸括弧リスト
        /// </summary>
        List<ArithmeticBracket> m_bracket = new List<ArithmeticBracket>();

        /// <summary>
        /// メンバ変数：使用済み変数NOリスト
        /// 変数範囲：1100～1199使用
        /// </summary>
        List<int> m_usedNoVariable = new List<int>();

        /// <summary>
        /// 計算式の有効演算子
        /// </summary>
        /// <param name="formula">計算式</param>
        /// <param name="noVariable">演算結果の変数NOを格納する変数</param>
        /// <param name="nameVariable">演算結果の変数を格納する変数名</param>
        /// <returns>STEPデータ</returns>
        /// <remarks>
        /// 説明\n
        /// ＋：加算\n
        /// －：減算\n
        /// ＊：乗算\n
        /// ／：除算\n
        /// ％：割り算の余り\n
        /// 
        /// $R$\n
        /// ・Ver.1.0 新規作成\n
        /// </remarks>
        public Collection<StepData> GenerateStepData(string formula, int noVariable, string nameVariable)
        {
            // An empty formula or a result variable number of 0 gives an empty collection, not an
            // error. The sqr terms are rewritten before splitting because the splitter would
            // otherwise break them apart at their brackets.
            Collection<StepData> result = new Collection<StepData>();

            //引数にNullチェック
            if (String.IsNullOrEmpty(formula))
            {
                return result;
            }

            //結果変数
            if (noVariable == 0)
            {
                return result;
            }

            //計算式のルート記号の処理
            formula = SquareRootToSelCommand(formula, ref result);

            //計算式のチェック
            CheckFormula(formula);

            //Selプログラムを生成する
            GenerateSelCommand(noVariable, nameVariable, ref result);

            return result;
        }

        /// <summary>
        /// 計算式のルート記号の処理
        /// ルート記号処理後の計算式と作成したSELプログラムを返す
        /// </summary>
        /// <param name="formula">計算式</param>
        /// <param name="stepData">生成したSELプログラム</param>
        /// <returns>ルート記号処理後計算式</returns>
        /// <remarks>
        /// ・Ver.1.0 新規作成\n
        /// </remarks>
        private String SquareRootToSelCommand(String formula, ref Collection<StepData> stepData)
        {
            // Runs two passes, first sqr of a variable and then sqr of a numeric constant. Each
            // match gets the lowest free work variable, emits an SQR step into it, and is replaced
            // in the formula by V plus that number. For example, 2+sqr(V12) becomes 2+V1100.
            String result = formula;
            //VのルートXを1100～1199番目の変数を利用して、SELプログラムに変更する
            System.Text.RegularExpressions.Regex rSquareRoot = new System.Text.RegularExpressions.Regex(@"sqr\(V[0-9]+\)");
            String str;
            String srcNoVariable;
            String dstNoVariable;
            StepData stepDataEntity;
            foreach (System.Text.RegularExpressions.Match m in rSquareRoot.Matches(formula))
            {
                str = m.Value; //sqr(V10081)
                srcNoVariable = str.Replace(Properties.Resources.CalculatorMain_SquareRootDisplay, "").Replace(")", "");

                dstNoVariable = String.Empty;
                // The lowest number from 1100 not yet in m_usedNoVariable is claimed, so later
                // steps will not overwrite the root value.
                for (Int32 i = 1100; i < 1200; i++)
                {
                    if (!m_usedNoVariable.Contains(i))   //未使用の場合
                    {
                        m_usedNoVariable.Add(i);
                        dstNoVariable = i.ToString();
                        break;
                    }
                }

                //プログラム生成
                stepDataEntity = new StepData("","", "",
                    "SQR",
                    dstNoVariable, "*"+srcNoVariable.Replace("V", ""), "", "");
                // The source is written as * plus the variable number, which is how this class
                // writes variable operands; literal constants are written without the *.
                stepData.Add(stepDataEntity);

                //ルート記号を処理済みマークに修正
                result = result.Replace(str, "V"+dstNoVariable);
            }
            //定数のルートXプログラムを作成する
            System.Text.RegularExpressions.Regex rValue = new System.Text.RegularExpressions.Regex(@"sqr\([0-9]+\.?[0-9]*\)");
            foreach (System.Text.RegularExpressions.Match m in rValue.Matches(formula))
            {
                str = m.Value; //sqr(60)
                srcNoVariable = str.Replace(Properties.Resources.CalculatorMain_SquareRootDisplay, "").Replace(")", "");

                dstNoVariable = String.Empty;
                for (Int32 i = 1100; i < 1200; i++)
                {
                    if (!m_usedNoVariable.Contains(i))   //未使用の場合
                    {
                        m_usedNoVariable.Add(i);
                        dstNoVariable = i.ToString();
                        break;
                    }
                }

                // Constants longer than 8 characters are cut to their first 8, so 123.456789
                // becomes 123.4567. The same limit is applied to literal operands in the methods
                // below.
                if (srcNoVariable.Length > 8)
                {
                    srcNoVariable = srcNoVariable.Substring(0, 8);
                }

                //プログラム生成
                stepDataEntity = new StepData("","", "",
                    "SQR",
                    dstNoVariable, srcNoVariable, "", "");
                stepData.Add(stepDataEntity);

                //ルート記号を処理済みマークに修正
                result = result.Replace(m.Value, "V" + dstNoVariable);
            }

            return result;
        }

        /// <summary>
        /// チェック計算式
        /// 演算子を取得し、演算子に演算記述の数値を取得する
        /// </summary>
        /// <param name="formula">計算式</param>
        /// <remarks>
        /// ・Ver.1.0 新規作成\n
        /// </remarks>
        private void CheckFormula(String formula)
        {
            //初期化
            m_number = new List<string>();
            // The lists are reset so each call starts from the current formula only.
            // m_usedNoVariable is not reset, so work variables claimed during sqr rewriting stay
            // claimed.
            m_operator = new List<string>();
            m_bracket = new List<ArithmeticBracket>();

            // Each pass removes the text up to and including the first operator or bracket. The
            // loop ends when the formula is used up or no such character is left.
            while (!formula.Equals(String.Empty))
            {
                //演算子のインデックスを取得
                int indexOfOperator = formula.IndexOfAny(new Char[] { Properties.Resources.CalculatorMain_Add[0],
                                                                      Properties.Resources.CalculatorMain_Subtraction[0],
                                                                      Properties.Resources.CalculatorMain_Multiply[0],
                                                                      Properties.Resources.CalculatorMain_Divide[0],
                                                                      Properties.Resources.CalculatorMain_Modulo[0],
                                                                      Properties.Resources.CalculatorMain_StartBracket[0],
                                                                      Properties.Resources.CalculatorMain_EndBracket[0] });
                //演算記号がない場合
                if (indexOfOperator == -1)
                {
                    // The text after the last operator is the final number; this return is the
                    // normal exit for a formula that ends in a number.
                    m_number.Add(formula);
                    formula = String.Empty;
                    return;
                }

                //左丸括弧場合
                if (formula[indexOfOperator].Equals(Properties.Resources.CalculatorMain_StartBracket[0]))
                {
                    // An opening bracket records the index the next number will have; in 2*(3+4)
                    // the bracket starts at number 1. Any text before the bracket is kept and
                    // joined to what follows.
                    ArithmeticBracket arithmeticBracket = new ArithmeticBracket();
                    arithmeticBracket.StartIndex = m_number.Count;
                    m_bracket.Add(arithmeticBracket);
                    formula = formula.Substring(0, indexOfOperator).Replace(Properties.Resources.CalculatorMain_StartBracket, String.Empty) + formula.Substring(indexOfOperator + 1);
                }
                //右丸括弧場合
                else if (formula[indexOfOperator].Equals(Properties.Resources.CalculatorMain_EndBracket[0]))
                {
                    // A closing bracket closes the most recently opened bracket whose EndIndex is
                    // still 0. It records the index of the number just before it, which is the
                    // number still to be added. So 2*(3+4) gives numbers 2, 3, 4, operators * and
                    // +, and one bracket spanning numbers 1 to 2.
                    m_bracket[LastEndBracketPosition(m_bracket)].EndIndex = m_number.Count;
                    formula = formula.Substring(0, indexOfOperator).Replace(Properties.Resources.CalculatorMain_EndBracket, String.Empty) + formula.Substring(indexOfOperator + 1);
                }
                else    //演算子の場合
                {
                    // An operator splits off the text before it as a number. That number may be
                    // empty for a leading minus: -5 gives an empty number and 5, with operator -.
                    m_number.Add(formula.Substring(0, indexOfOperator));
                    m_operator.Add(formula[indexOfOperator].ToString());
                    formula = formula.Substring(indexOfOperator + 1);
                }
            }
        }

        /// <summary>
        /// Selプログラムを生成する
        /// 演算子と数値を持って、Selプログラムを生成する
        /// </summary>
        /// <param name="noResultVariable">演算結果を格納する変数のNO</param>
        /// <param name="nameResultVariable">演算結果を格納する変数名</param>
        /// <param name="stepData">生成したSELプログラム</param>
        /// <remarks>
        /// 計算処理順番：\n
        /// 丸括弧→＊／％→＋ー\n
        /// 
        /// $R$\n
        /// ・Ver.1.0 新規作成\n
        /// </remarks>
        private void GenerateSelCommand(int noResultVariable, String nameResultVariable, ref Collection<StepData> stepData)
        {
            // Worked example for 2*(3+4): the bracket gives LET 1100, 3 and ADD 1100, 4. Next come
            // LET 1101, 2 and MULT 1101, *1100. Finally LET result, *1101 copies the value out.
            if (m_number.Count >= 1)
            {
                //丸括弧を取得して、丸括弧内の計算式を計算する
                while (m_bracket.Count > 0)
                {
                    // The last bracket in the list is folded first. Brackets are listed in opening
                    // order, so an inner bracket comes after the one enclosing it and is folded
                    // earlier. The span length counts numbers, so start 1 and end 2 give 2.
                    int indexStartBrancket = m_bracket[m_bracket.Count - 1].StartIndex;
                    int indexEndBrancket = m_bracket[m_bracket.Count - 1].EndIndex;
                    int resultCount = GenerateSelCommandWithinBracket(indexStartBrancket, indexEndBrancket - indexStartBrancket + 1, ref stepData);
                    if (resultCount < 0)
                    {
                        throw new InvalidOperationException("Not expected error.");
                    }
                    // Each fold inside the bracket removed one number, so any bracket ending after
                    // the folded bracket's start is pulled back by that count. In (1+(2+3)) the
                    // outer end moves from 2 to 1.
                    for (int i = 0; i < m_bracket.Count; i++)
                    {
                        if (m_bracket[i].EndIndex > m_bracket[m_bracket.Count - 1].StartIndex)
                        {
                            m_bracket[i].EndIndex = m_bracket[i].EndIndex - resultCount;
                        }
                    }
                    m_bracket.RemoveAt(m_bracket.Count - 1);
                }

                //乗算＊　除算／　除余％演算
                string[] operatorArray = { Properties.Resources.CalculatorMain_Multiply, Properties.Resources.CalculatorMain_Divide, Properties.Resources.CalculatorMain_Modulo };
                int indexOfOperator;
                // Multiply, divide and modulo are folded before add and subtract, always taking
                // the leftmost one left. So 8-2*3 folds 2*3 first, and a/b*c folds a/b first.
                while ((indexOfOperator = IndexOfOperatorData(operatorArray, 0, m_operator.Count)) != -1)
                {
                    ComputeMultDivMod(m_operator[indexOfOperator], indexOfOperator, ref stepData);
                }
                //加算＋　減算ー演算
                operatorArray = new string[] { Properties.Resources.CalculatorMain_Add, Properties.Resources.CalculatorMain_Subtraction };
                while ((indexOfOperator = IndexOfOperatorData(operatorArray, 0, m_operator.Count)) != -1)
                {
                    ComputeAddSub(m_operator[indexOfOperator], indexOfOperator, ref stepData);
                }

                // After folding, one number remains. A name containing V is a variable, written as
                // * plus its number; otherwise a constant, such as 5 for the formula 5, is copied
                // directly. The result name goes in the last operand.
                if (m_number[0].Contains('V') == true)
                {
                    stepData.Add(new StepData("","", "",
                        "LET",
                        System.Convert.ToString(noResultVariable), "*" + m_number[0].Replace("V", ""), "", nameResultVariable));
                }
                else
                {
                    stepData.Add(new StepData("","", "",
                        "LET",
                        System.Convert.ToString(noResultVariable), m_number[0], "", nameResultVariable));
                }
            }
        }

        /// <summary>
        /// Selプログラムを生成する
        /// 丸括弧内の演算子と数値を持って、Selプログラムを生成する
        /// </summary>
        /// <param name="startBracketIndex">丸括弧左の演算のインデックス値</param>
        /// <param name="qntOperatorWithinBracket">丸括弧内の演算式内の演算子数</param>
        /// <param name="stepData">生成したSELプログラム</param>
        /// <returns>生成したプログラムステップ数</returns>
        /// <remarks>
        /// $R$\n
        /// ・Ver.1.0 新規作成\n
        /// </remarks>
        private int GenerateSelCommandWithinBracket(int startBracketIndex, int qntOperatorWithinBracket, ref Collection<StepData> stepData)
        {
            //変数初期化
            int result = -1;    //戻値
            // Finds the lowest free work variable without claiming it yet; it is marked used only
            // if the bracket's first number has to be copied into it.
            int noVariable = -1;    //数値代入用変数 
            StepData stepDataEntity;   //ステップデータEntity

            //数値代入用変数を取得する。変数範囲1100～1199、この範囲内の番号は計算処理用
            for (Int32 i = 1100; i < 1200; i++)
            {
                if (!m_usedNoVariable.Contains(i))   //未使用の場合
                {
                    noVariable = i;
                    break;
                }
            }
            // If every work variable is taken, -1 is returned and GenerateSelCommand throws.
            if (noVariable != -1)
            {
                result = 0;

                //計算式の丸括弧内演算式の開始インデックス値の数値が空きの場合
                if (m_number[startBracketIndex].Equals(String.Empty))
                {
                    // An empty first number, as in (-5), is treated as 0.
                    m_number[startBracketIndex] = "0";
                }
                //数値が8文字を超えるため、8文字まで取る
                if (m_number[startBracketIndex].Length > 8)
                {
                    m_number[startBracketIndex] = m_number[startBracketIndex].Substring(0, 8);
                }

                // If the bracket's first number is not already a work variable, it is copied into
                // one. The folds below then build up in that variable instead of in a user
                // variable or a constant.
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^V11[0-9][0-9]$");
                //計算処理用変数でない場合
                if (!regex.IsMatch(m_number[startBracketIndex]))
                {
                    if (m_number[startBracketIndex][0].Equals('V'))
                    {
                        stepDataEntity = new StepData("","", "",
                            "LET",
                            noVariable.ToString(), "*" + m_number[startBracketIndex].Replace("V", ""), "", "");
                    }
                    else
                    {
                        stepDataEntity = new StepData("","", "",
                            "LET",
                            noVariable.ToString(), m_number[startBracketIndex], "", "");
                    }
                    m_usedNoVariable.Add(noVariable);
                    stepData.Add(stepDataEntity);
                    m_number[startBracketIndex] = "V" + noVariable.ToString();
                }

                //丸括弧内の演算式の演算子より、処理を行い
                string[] operatorArray = { Properties.Resources.CalculatorMain_Multiply, Properties.Resources.CalculatorMain_Divide, Properties.Resources.CalculatorMain_Modulo }; //演算子
                int indexOfOperator;    //演算子インデックス
                // Only operators between the bracket's numbers are searched, from
                // startBracketIndex for qntOperatorWithinBracket - 1 entries. Each fold removes
                // one operator and one number, so the span shrinks by one and result counts the
                // folds. For example, 3+4*5 inside a bracket gives 2.
                while ((indexOfOperator = IndexOfOperatorData(operatorArray, startBracketIndex, qntOperatorWithinBracket - 1)) != -1)
                {
                    ComputeMultDivMod(m_operator[indexOfOperator], indexOfOperator, ref stepData);
                    qntOperatorWithinBracket--;
                    result++;
                }
                //丸括弧内の演算式の演算子より、処理を行う
                operatorArray = new string[] { Properties.Resources.CalculatorMain_Add, Properties.Resources.CalculatorMain_Subtraction }; //演算子
                while ((indexOfOperator = IndexOfOperatorData(operatorArray, startBracketIndex, qntOperatorWithinBracket - 1)) != -1)
                {
                    ComputeAddSub(m_operator[indexOfOperator], indexOfOperator, ref stepData);
                    qntOperatorWithinBracket--;
                    result++;
                }
            }

            // The fold count is returned so the caller can pull back the ends of enclosing
            // brackets.
            return result;
        }

        /// <summary>
        /// 　加算＋　減算ー演算 Selプログラム生成
        /// </summary>
        /// <param name="operatorData">演算子</param>
        /// <param name="index">演算子インデックス</param>
        /// <param name="stepData">生成したSELプログラム</param>
        /// <remarks>
        /// 加算＋　減算ー演算 Sel プログラム生成
        /// 先に乗除数字を作成して、演算する
        /// 例えば:1+2＊4、使用変数1100以降、　→　1100=(2＊4)、1=1+1100
        /// 演算処理時、演算子の前後は、計算処理用変数は利用しないとのチェックがあるので、
        /// 例えば:1+2＊4＋3、使用変数1100以降、　→　1100=(2＊4)、　1＝1＋1100＋3
        /// となるので、演算子＋の前の２つの数字を取る
        /// 
        /// 計算式作成規則：
        /// ・加算＋コマンドと減算ーコマンドの数値パラメーターが演算子の前後数値とする
        /// ・演算子の前の数値が計算用変数でない場合、＊１を追加する
        /// 　計算用変数の場合、計算処理用変数を使用しないとのチェックで、計算処理用変数の進化をする。
        /// 　例８＋２
        /// 　LET    変数1101←８＊１
        /// 　ADD    変数1156←変数1101＋２
        /// ・演算子の後の数値が計算用変数でない場合、＊１を追加する
        /// 　計算用変数の場合、計算処理用変数を使用しないとのチェックで、計算処理用変数の進化をする。
        /// 　例: ８＋１＊２
        /// 　LET    変数1101←１＊２
        /// 　ADD    変数1156←８＋変数1101
        /// </remarks>
        private void ComputeAddSub(string operatorData, int index, ref Collection<StepData> stepData)
        {
            StepData stepDataEntity = new StepData();

            // Only the add and subtract symbols are handled; any other operator returns without
            // changing the lists.
            if (operatorData.Equals(Properties.Resources.CalculatorMain_Add))
            {
                stepDataEntity.Command = "ADD";
            }
            else if (operatorData.Equals(Properties.Resources.CalculatorMain_Subtraction))
            {
                stepDataEntity.Command = "SUB";
            }
            else
            {
                return;
            }

            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^V11[0-9][0-9]$");
            //演算子の前の数値が空きの場合
            if (m_number[index].Equals(String.Empty))
            {
                m_number[index] = "0";
            }
            //演算子の前の数値が計算用変数でない場合
            if (!regex.IsMatch(m_number[index]))
            {
                /*
                 * LET		変数1101←８＊１
                 * ADD		変数1156←変数1101＋２
                 */
                StepData stepDataForConvert = new StepData("","", "", "LET", "", "", "", "");

                //使用変数1100～1199に対して、検索
                Int32 i = 1100;
                for (i = 1100; i < 1200; i++)
                {
                    if (!m_usedNoVariable.Contains(i))
                    {
                        m_usedNoVariable.Add(i);
                        stepDataForConvert.Operand1 = i.ToString();
                        break;
                    }
                }
                // i reaches 1200 only when no work variable is free.
                if (i == 1200)
                {
                    throw new InvalidOperationException("Not expected error.");
                }

                //数値が8文字を超えるため、8文字まで取る
                if (m_number[index].Length > 8)
                {
                    m_number[index] = m_number[index].Substring(0, 8);
                }
                if (m_number[index][0].Equals('V'))
                {
                    stepDataForConvert.Operand2 = "*" + m_number[index].Replace("V", "");
                }
                else
                {
                    stepDataForConvert.Operand2 = m_number[index];
                }
                m_number[index] = "V" + stepDataForConvert.Operand1;
                stepData.Add(stepDataForConvert);
            }
            // Operand1 is the bare work-variable number, without the *.
            stepDataEntity.Operand1 = m_number[index].Replace("V", "");

            //数値が8文字を超えるため、8文字まで取る
            if (m_number[index + 1].Length > 8)
            {
                m_number[index + 1] = m_number[index + 1].Substring(0, 8);
            }
            // The right operand is checked only for a leading V. A right work variable is used up
            // by this step, so its number is released for reuse; removing a number that is not in
            // the list has no effect.
            if (m_number[index + 1][0] == 'V')
            {
                stepDataEntity.Operand2 = "*" + m_number[index + 1].Replace("V", "");
                m_usedNoVariable.Remove(System.Convert.ToInt32(m_number[index + 1].Replace("V", "")));
            }
            else
            {
                stepDataEntity.Operand2 = m_number[index + 1];
            }
            stepData.Add(stepDataEntity);

            //引き続き計算するため、数値リストから演算式の1つを消す
            m_number.RemoveAt(index + 1);
            // Removing number index+1 and operator index leaves the result in number index and
            // keeps operator k between numbers k and k+1.
            m_operator.RemoveAt(index);
        }

        /// <summary>
        /// 　乗算＊　除算／　除余％演算 Selプログラム生成
        /// </summary>
        /// <param name="operatorData">演算子</param>
        /// <param name="index">演算子インデックス</param>
        /// <param name="stepData">生成したSELプログラム</param>
        /// <remarks>
        /// 　乗算＊　除算／　除余％演算 Selプログラムを生成する
        /// 先に乗除数字を作成して、演算する
        /// 例えば:1+2＊4、使用変数1100以降、　→　1100=(2＊4)、1=1+1100
        /// 
        /// 計算式作成規則：
        /// ・乗算＊コマンド、除算／コマンド、余＋演算％コマンドの数値パラメーターが演算子の前後数値とする
        /// ・演算子の前の数値が計算用変数でない場合、＊１を追加する
        /// 　計算用変数の場合、計算処理用変数を使用しないとのチェックで、計算処理用変数の進化をする。
        /// 　例８＊２
        /// 　LET    変数1101←８＊１
        /// 　MULT   変数1156←変数1101＊２
        /// ・演算子の後の数値が計算用変数でない場合、＊１を追加する
        /// 　計算用変数の場合、計算処理用変数を使用しないとのチェックで、計算処理用変数の進化をする。
        /// 　例: ８＊１＊２
        /// 　LET    変数1101←１＊２
        /// 　MULT    変数1156←８＊変数1101
        /// </remarks>
        private void ComputeMultDivMod(string operatorData, int index, ref Collection<StepData> stepData)
        {
            StepData stepDataEntity = new StepData();

            // Uses the same scheme as ComputeAddSub, but emits MULT, DIV or MOD.
            if (operatorData.Equals(Properties.Resources.CalculatorMain_Multiply))
            {
                stepDataEntity.Command = "MULT";
            }
            else if (operatorData.Equals(Properties.Resources.CalculatorMain_Divide))
            {
                stepDataEntity.Command = "DIV";
            }
            else if (operatorData.Equals(Properties.Resources.CalculatorMain_Modulo))
            {
                stepDataEntity.Command = "MOD";
            }
            else
            {
                return;
            }

            //演算子の前の数値が計算用変数でない場合
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^V11[0-9][0-9]$");
            // For example, 8*2 gives LET 1100, 8 then MULT 1100, 2, leaving V1100 in place of both
            // numbers.
            if (!regex.IsMatch(m_number[index]))
            {
                /*
                 * LET		変数1101←８＊１
                 * MULT		変数1156←変数1101＊２
                 */
                StepData stepDataForConvert = new StepData("","", "", "LET", "", "", "", "");

                //使用変数1100～1199に対して、検索
                Int32 i;
                for (i = 1100; i < 1200; i++)
                {
                    if (!m_usedNoVariable.Contains(i))
                    {
                        m_usedNoVariable.Add(i);
                        stepDataForConvert.Operand1 = i.ToString();
                        break;
                    }
                }
                // i reaches 1200 only when no work variable is free.
                if (i == 1200)
                {
                    throw new InvalidOperationException("Not expected error.");
                }

                //数値が8文字を超えるため、8文字まで取る
                if (m_number[index].Length > 8)
                {
                    m_number[index] = m_number[index].Substring(0, 8);
                }
                if (m_number[index][0].Equals('V'))
                {
                    stepDataForConvert.Operand2 = "*" + m_number[index].Replace("V", "");
                }
                else
                {
                    stepDataForConvert.Operand2 = m_number[index];
                }
                m_number[index] = "V" + stepDataForConvert.Operand1;
                stepData.Add(stepDataForConvert);
            }
            stepDataEntity.Operand1 = m_number[index].Replace("V", "");

            //数値が8文字を超えるため、8文字まで取る
            if (m_number[index + 1].Length > 8)
            {
                m_number[index + 1] = m_number[index + 1].Substring(0, 8);
            }

            //演算子の後の数値が計算用変数の場合
            if (m_number[index + 1][0].Equals('V'))
            {
                stepDataEntity.Operand2 = "*" + m_number[index + 1].Replace("V", "");
                // The right work variable is used up here and released, as in ComputeAddSub.
                m_usedNoVariable.Remove(System.Convert.ToInt32(m_number[index + 1].Replace("V", "")));
            }
            else
            {
                stepDataEntity.Operand2 = m_number[index + 1];
            }
            stepData.Add(stepDataEntity);

            //引き続き計算するため、数値リストから演算式の1つを消す
            m_number.RemoveAt(index + 1);
            // Same list update as in ComputeAddSub: the result stays in number index.
            m_operator.RemoveAt(index);
        }

        /// <summary>
        /// 演算子リストから演算子のインデックス値を返す
        /// </summary>
        /// <param name="operatorList">演算子リスト</param>
        /// <param name="startIndex">検索の開始場所</param>
        /// <param name="count">検索する演算子数</param>
        /// <returns>演算子インデックス値（見つからない場合　-1）</returns>
        /// <remarks>
        /// ・Ver.1.0 新規作成\n
        /// </remarks>
        private int IndexOfOperatorData(string[] operatorList, int startIndex, int count)
        {
            //戻値初期化
            int result = -1;

            // Each operator of the tier is searched in the given range, and the smallest index
            // found wins, which gives left-to-right order within a tier. For operators +, -, *
            // searched for + and - from 0 with count 3, the result is 0.
            foreach (String operatorData in operatorList)
            {
                // List.IndexOf with a count of 0 finds nothing, which ends the caller's loop once
                // a bracket has no operators left.
                int index = m_operator.IndexOf(operatorData, startIndex, count);
                if (index != -1)
                {
                    if (result == -1 || index < result)
                    {
                        result = System.Convert.ToInt32(index);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 丸括弧リストから、最後丸括弧右の位置を返す
        /// </summary>
        /// <param name="arithmeticBracket">丸括弧リスト</param>
        /// <returns>丸括弧右の位置</returns>
        /// <remarks>
        /// ・Ver.1.0 新規作成\n
        /// </remarks>
        private int LastEndBracketPosition(List<ArithmeticBracket> arithmeticBracket)
        {
            int result = -1;
            // Searches from the end for the latest bracket whose EndIndex is still 0, the default
            // value for a bracket not yet closed; -1 means no bracket is open.
            for (int i = arithmeticBracket.Count - 1; i >= 0; i--)
            {
                if (arithmeticBracket[i].EndIndex == 0)
                {
                    result = i;
                    break;
                }
            }
            return result;
        }
    }
}
