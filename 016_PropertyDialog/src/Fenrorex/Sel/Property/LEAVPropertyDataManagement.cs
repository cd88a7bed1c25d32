/*
 * Holds the settings of one LEAV step of a SEL program, turns them into program steps and checks
 * them. GeneratePropertyData declares ten property formats in a fixed order in
 * m_propertyDataFormat. Members find a value by passing its identifier to
 * m_identifierIndexer.IndexOf and reading PropertyValue at that position. PropertyToProgram fills
 * m_stepData, GenerateStateUseOutPortVariable fills the used-flag list, and GenerateSupplementData
 * fills m_supplementData, which GetSupplementData then reads; all three branch on the same
 * loop-condition and data-type combo indexes. CheckError validates an outside collection that must
 * match the format list in size and identifier order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;


using Fenrorex.Sel.Property.ErrorCheck;
using Fenrorex.Sel.Property.Properties;

namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// SELの命令"LEAV"のプロパティのデータ管理クラス
    /// </summary>
    public sealed class LEAVPropertyDataManagement : BasePropertyDataManagement
    {
        /// <summary>
        /// ステップ挿入確認時に出力する調整データ
        /// </summary>
        private List<string> m_supplementData = new List<string>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="typeController">対象コントローラ</param>
        public LEAVPropertyDataManagement(Byte typeController)
            : base(typeController)
        {
        }

        #region オーバーライドメソッド
        /// <summary>
        /// SEL命令生成;
        /// SELプログラムで当ステップを表現出来るように、プロパティ情報を変換する。
        /// </summary>
        /// <returns>成功/失敗</returns>
        internal override bool PropertyToProgram()
        {
            // 設定が完了していなかったらfalse
            if (m_isCompletedSetting == false)
            {
                // A false result means m_stepData was not rebuilt and still holds whatever a
                // previous call left in it.
                return false;
            }
            
            // A new list on each call keeps steps from an earlier conversion from piling up. Every
            // m_stepData[0] below refers to the first step added here, because the comment step is
            // only inserted in front at the very end.
            m_stepData = new List<SelFunctionBlock.StepData>();

            // Combo values are stored as objects and read as their zero-based choice index. Value
            // 1 is end of line and yields one bare LEAV step. Any other value falls into the else
            // branch, whose inner tests only produce steps for data types 0 and 1.
            int selectIndex = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectUseLoopConditionIdentifier)].PropertyValue);

            // ループ終了条件:行末
            if (selectIndex.Equals(1))
            {
                // 命令
                m_stepData.Add(new SelFunctionBlock.StepData("", "", "", "LEAV", "", "", "", "" ));
            }
            // ループ終了条件:密着指定
            else
            {
                // データの種類
                selectIndex = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue);

                // データ
                if (selectIndex.Equals(0))
                {
                    // Position of the comparison-operator combo, looked up before the blank
                    // compare step is added and read right after it.
                    int selectTypeOperandIndex = m_identifierIndexer.IndexOf(Resources.SelectTypeOperandIdentifier);

                    // 2ステップ目
                    m_stepData.Add(new SelFunctionBlock.StepData("", "", "", "", "", "", "", ""));

                    // <オペランド2種類選択>
                    selectIndex = Convert.ToInt32(m_propertyDataFormat[selectTypeOperandIndex].PropertyValue);
                    // Maps the combo index to a comparison command: 0 CPEQ, 1 CPNE, 2 CPLE, 3
                    // CPGE, 4 CPLT, 5 CPGT. This follows the order of the six SelectTypeOperand
                    // choices declared in GeneratePropertyData. For example, index 2 (≦) sets
                    // Command to CPLE.
                    switch (selectIndex)
                    {
                        // =
                        case 0:
                            m_stepData[0].Command = "CPEQ";
                            break;
                        // ≠
                        case 1:
                            m_stepData[0].Command = "CPNE";
                            break;
                        // ≦
                        case 2:
                            m_stepData[0].Command = "CPLE";
                            break;
                        // ≧
                        case 3:
                            m_stepData[0].Command = "CPGE";
                            break;
                        // ＜
                        case 4:
                            m_stepData[0].Command = "CPLT";
                            break;
                        // ＞
                        case 5:
                            m_stepData[0].Command = "CPGT";
                            break;
                        // An index outside 0 to 5 assigns no command, so the compare step keeps
                        // the Command the blank StepData was built with.
                        default:
                            break;
                    }

                    // <行番号変数n>
                    m_stepData[0].Operand1 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier)].PropertyValue);

                    // <右辺値選択>
                    selectIndex = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeRightValueIdentifier)].PropertyValue);

                    // 変数の場合
                    if (selectIndex.Equals(0))
                    {
                        // <行番号変数n>
                        m_stepData[0].Operand2 = "*" + Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoRightVariableIdentifier)].PropertyValue);
                    }
                    // 直値の場合
                    else if (selectIndex.Equals(1))
                    {
                        // <直値数値>
                        m_stepData[0].Operand2 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DirectDataIdentifier)].PropertyValue);
                    }

                    // ステータス格納FLAGn
                    string noFlag = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoFlagIdentifier)].PropertyValue);

                    // The flag number goes into the compare step's Pst, and the same string is
                    // passed to the LEAV step added next, so both steps carry it. Example:
                    // operator 2, left variable 5, right direct value 10 and flag 600 give a CPLE
                    // step with Operand1 "5", Operand2 "10" and Pst "600", followed by a LEAV step
                    // built with "600". With a right variable of 7 instead, Operand2 would be
                    // "*7".
                    m_stepData[0].Pst = noFlag;

                    // 3ステップ目
                    m_stepData.Add(new SelFunctionBlock.StepData("", "", noFlag, "LEAV", "", "", "", ""));
                }
                // 入力/出力ポート
                else
                {
                    // データ
                    selectIndex = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue);

                    // 入力/出力ポート
                    if (selectIndex.Equals(1))
                    {
                        // 命令
                        m_stepData.Add(new SelFunctionBlock.StepData("", "", "", "LEAV", "", "", "", "" ));

                        // 出力ポートON/OFF
                        selectIndex = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectCndOnOffIdentifier)].PropertyValue);

                        // ON
                        if (selectIndex.Equals(0))
                        {
                            m_stepData[0].Not = "";
                        }
                        // OFF
                        else
                        {
                            // Any ON/OFF index other than 0 puts "N" in Not. Condition then takes
                            // the port number as text, so port 12 with OFF gives a LEAV step with
                            // Not "N" and Condition "12".
                            m_stepData[0].Not = "N";
                        }

                        // 入力/出力ポートNo
                        m_stepData[0].Condition = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier)].PropertyValue);
                    }
                }
            }
            
            // コメント
            m_stepData.Insert(0, new Fenrorex.Sel.SelFunctionBlock.StepData(Resources.LEAVTitle));

            // The comment step built from Resources.LEAVTitle is now at index 0 and is followed by
            // zero, one or two steps. There is one LEAV step for end of line or the port form, a
            // compare step plus a LEAV step for the data form, and nothing after the comment if
            // the data type is neither 0 nor 1.
            return true;
        }

        /// <summary>
        /// ユーザー変数が使用している出力ポート変数を、データ領域の出力ライブラリが使用するかを判定する状態を作る
        /// </summary>
        /// <returns>成功/失敗</returns>
        internal override bool GenerateStateUseOutPortVariable()
        {
            // 未設定ならfalse
            if (m_isCompletedSetting == false)
            {
                // Same guard as PropertyToProgram: while the setting is incomplete, the three
                // usage collections are not reset and keep their previous contents.
                return false;
            }

            // All three collections are replaced on every successful call. Only m_noUseOutPort can
            // receive an entry below, so m_noUseVariable and m_commentUseVariable always end up
            // empty.
            m_noUseOutPort = new List<int>();
            m_noUseVariable = new List<int>();
            m_commentUseVariable = new Dictionary<int, string>();

            // Only loop condition 0 with data type 0 records anything: the status FLAGn of the
            // compare step. For example, flag "600" adds 600 to m_noUseOutPort. An empty flag adds
            // nothing, and the end-of-line and port settings leave the list empty.
            int index = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectUseLoopConditionIdentifier)].PropertyValue);

            // 密着指定
            if (index.Equals(0))
            {
                // データの種類
                index = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue);

                // データ
                if (index.Equals(0))
                {
                    // ステータス格納FLAGn
                    if (!String.IsNullOrEmpty(Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoFlagIdentifier)].PropertyValue)))
                    {
                        // The emptiness test above only keeps blank text out; the text itself is
                        // parsed here as an integer.
                        m_noUseOutPort.Add(Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoFlagIdentifier)].PropertyValue));
                    }
                }
            }

            // Returns true even when no flag was recorded.
            return true;
        }
        #endregion

        #region 公開メソッド
        /// <summary>
        /// ステップ挿入確認時に出力するメッセージを作る
        /// </summary>
        internal void GenerateSupplementData()
        {
            // 1つの調整データがあるので
            m_supplementData = new List<string>() { "" };

            // ループ終了条件"行末"のみ調整データあり
            int index = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectUseLoopConditionIdentifier)].PropertyValue);

            // 行末
            if (index.Equals(1))
            {
                // m_supplementData was just rebuilt as a one-entry list, so afterwards
                // GetSupplementData accepts only index 0. End of line (index 1) uses a fixed
                // resource text. The data form builds its text from the current values below, and
                // the port form joins SupplementData03 (ON) or SupplementData04 (OFF), a space and
                // the port number. A data type other than 0 or 1 leaves the entry as an empty
                // string.
                m_supplementData[0] = Resources.SupplementData05;
            }
            // 密着指定
            else
            {
                // Position of the comparison-operator combo, read after the left variable text has
                // been added.
                int supplementDataIndex = m_identifierIndexer.IndexOf(Resources.SelectTypeOperandIdentifier);
            
                // Tempワーク
                string data = "";

                // データの種類
                index = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue);

                // データ
                if (index.Equals(0))
                {
                    // <行番号変数n>
                    if (!String.IsNullOrEmpty(Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier)].PropertyValue)))
                    {
                        // The left operand text is SupplementData06 followed by the variable
                        // number. An empty variable adds nothing, so the text then starts with the
                        // operator.
                        data = Resources.SupplementData06 + Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier)].PropertyValue);
                    }

                    // 比較演算子
                    index = Convert.ToInt32(m_propertyDataFormat[supplementDataIndex].PropertyValue);

                    // Appends the operator's display text, using the same six resource strings
                    // offered as the combo's choices, so index 1 appends SelectTypeOperand002. An
                    // index outside 0 to 5 appends nothing.
                    switch (index)
                    {
                        // =
                        case 0:
                            data += Resources.SelectTypeOperand001;
                            break;
                        // ≠
                        case 1:
                            data += Resources.SelectTypeOperand002;
                            break;
                        // ≦
                        case 2:
                            data += Resources.SelectTypeOperand003;
                            break;
                        // ≧
                        case 3:
                            data += Resources.SelectTypeOperand004;
                            break;
                        // ＜
                        case 4:
                            data += Resources.SelectTypeOperand005;
                            break;
                        // ＞
                        case 5:
                            data += Resources.SelectTypeOperand006;
                            break;
                        default:
                            break;
                    }

                    // <右辺値選択>
                    index = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeRightValueIdentifier)].PropertyValue);

                    // 変数の場合
                    if (index.Equals(0))
                    {
                        // <行番号変数n>
                        if (!String.IsNullOrEmpty(Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoRightVariableIdentifier)].PropertyValue)))
                        {
                            // A right-hand variable repeats the SupplementData06 prefix before its
                            // number. Example: left 5, operator 0 and right variable 7 give
                            // SupplementData06 + "5" + SelectTypeOperand001 + SupplementData06 +
                            // "7".
                            data = data + Resources.SupplementData06 + Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoRightVariableIdentifier)].PropertyValue);
                        }
                    }
                    // 直値の場合
                    else if (index.Equals(1))
                    {
                        // <直値数値>
                        if (!String.IsNullOrEmpty(Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DirectDataIdentifier)].PropertyValue)))
                        {
                            // A direct value is appended as entered, with no prefix. An empty
                            // value leaves the text ending at the operator.
                            data += Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DirectDataIdentifier)].PropertyValue);
                        }
                    }

                    // 調整データ
                    m_supplementData[0] = data;
                }
                // 入力/出力ポート
                else
                {
                    // データ
                    index = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue);

                    // 入力/出力ポート
                    if (index.Equals(1))
                    {
                        // 出力ポートON/OFF
                        index = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectCndOnOffIdentifier)].PropertyValue);

                        // ON
                        if (index.Equals(0))
                        {
                            // 調整データ
                            m_supplementData[0] = Resources.SupplementData03 + " " + m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier)].PropertyValue;
                        }
                        // OFF
                        else
                        {
                            // 調整データ
                            m_supplementData[0] = Resources.SupplementData04 + " " + m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier)].PropertyValue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 調整データを取得する
        /// </summary>
        /// <param name="index">取得する調整データのインデックス</param>
        /// <returns>調整データ</returns>
        internal string GetSupplementData(int index)
        {
            // Returns the entry built by the last GenerateSupplementData call. The list starts
            // empty, so calling this before GenerateSupplementData, or with any index other than
            // 0, makes the list indexer throw ArgumentOutOfRangeException, which the catch block
            // passes on unchanged.
            string retVal = "";

            try
            {
                retVal = m_supplementData[index];
            }
            catch
            {
                throw;
            }

            return retVal;
        }

        /// <summary>
        /// エラーチェック
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        /// <returns>エラー概要文字列辞書</returns>
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            // Validates the given collection rather than the stored values. Returns a map from a
            // property's position in the format list to its error text. An empty map means no
            // error was found, and the end-of-line condition checks nothing at all.
            Dictionary<int, string> retVal = new Dictionary<int, string>();

            try
            {
                // チェック対象のプロパティが指定されていなかったらエラー
                if (propertyData == null)
                {
                    // A null collection is rejected here, while the Check helpers below treat null
                    // as a request to check the stored values.
                    throw new ArgumentNullException();
                }

                // プロパティデータの大きさが違ったら例外
                if (propertyData.Count != m_propertyDataFormat.Count)
                {
                    // Positions come from m_identifierIndexer and are used to index this
                    // collection, so it must have exactly as many entries as the format list.
                    throw new ArgumentException();
                }

                // プロパティの順も合わせておく
                for (int idx = 0; idx < propertyData.Count; idx++)
                {
                    // It must also have the same identifier at each position; otherwise a lookup
                    // such as the loop-condition index would read a different property. Any
                    // mismatch throws ArgumentException.
                    if (propertyData[idx].PropertyIdentifier != m_propertyDataFormat[idx].PropertyIdentifier)
                    {
                        throw new ArgumentException();
                    }
                }

                // エラーチェック
                string error = "";

                // Only loop condition 0 is checked. With data type 0, the left variable, the right
                // operand chosen by the right-value type and the status flag are checked; with
                // data type 1, only the port number is checked.
                int index = Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Resources.SelectUseLoopConditionIdentifier)].PropertyValue);

                // ループ終了条件:密着指定
                if (index.Equals(0))
                {
                    // データの種類
                    index = Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue);

                    // <行番号変数n>
                    if (index.Equals(0))
                    {
                        // Each helper returns an empty string when the value is empty or valid, so
                        // an empty field produces no entry here.
                        error = CheckNoLeftVariable(propertyData);

                        if (!error.Equals(""))
                        {
                            // Keys are positions in the format list, and each field is checked at
                            // most once, so Add never meets a duplicate key.
                            retVal.Add(m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier), error);
                            error = "";
                        }

                        // <右辺値選択>
                        index = Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Resources.TypeRightValueIdentifier)].PropertyValue);

                        // 右辺値:変数の場合
                        if (index.Equals(0))
                        {
                            // <行番号変数n>
                            error = CheckNoRightVariable(propertyData);
                            if (!error.Equals(""))
                            {
                                retVal.Add(m_identifierIndexer.IndexOf(Resources.NoRightVariableIdentifier), error);
                                error = "";
                            }
                        }
                        // 右辺値:直値の場合
                        else if (index.Equals(1))
                        {
                            // <直値数値>
                            error = CheckDirectData(propertyData);
                            if (!error.Equals(""))
                            {
                                retVal.Add(m_identifierIndexer.IndexOf(Resources.DirectDataIdentifier), error);
                                error = "";
                            }
                        }

                        // ステータス格納FLAGn
                        error = CheckNoFlag(propertyData);
                        // The flag is checked for every data-type-0 setting, whichever right-value
                        // type was chosen.
                        if (!error.Equals(""))
                        {
                            retVal.Add(m_identifierIndexer.IndexOf(Resources.NoFlagIdentifier), error);
                            error = "";
                        }
                    }
                    // 入力/出力ポート
                    else if (index.Equals(1))
                    {
                        // 入力/出力ポートNo
                        error = CheckInOutPortFlag(propertyData);
                        // The port form validates only the port number; the ON/OFF combo is not
                        // checked.
                        if (!error.Equals(""))
                        {
                            retVal.Add(m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier), error);
                            error = "";
                        }
                    }
                }
            }
            catch
            {
                // The catch block only rethrows, so ArgumentNullException, ArgumentException and
                // any parse exception from Convert reach the caller as thrown.
                throw;
            }

            return retVal;
        }
        #endregion

        #region 非公開メソッド
        /// <summary>
        /// 行番号変数nの変数を検証する
        /// </summary>
        /// <param name="propertyData">プロパティ管理クラスがエラーチェックするために持つ共通のプロパティデータクラス</param>
        /// <returns>エラー文字列</returns>
        internal string CheckNoLeftVariable(Collection<PropertyData> propertyData)
        {
            Collection<PropertyData> propertyValue;

            string retErr = string.Empty;

            // A null collection means checking the stored settings. A collection is then built
            // from each format's GetPropertyData in format order, so positions from
            // m_identifierIndexer still apply. A non-null collection is used as given and must
            // already be in that order.
            if (propertyData != null)
            {
                propertyValue = propertyData;
            }
            else
            {
                propertyValue = new Collection<PropertyData>();

                foreach (PropertyDataFormat pdf in m_propertyDataFormat)
                {
                    // プロパティ文字列を取得しListに追加する
                    propertyValue.Add(pdf.GetPropertyData());
                }
            }

            // An empty value passes with no error. Otherwise the number is parsed as an integer
            // and handed to VariableErrorCheck for this controller type, with Undefine as the
            // variable kind, and the checker's text is returned. The format declares 1 to 2599 for
            // this field.
            if (!String.IsNullOrEmpty(Convert.ToString(propertyValue[m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier)].PropertyValue)))
            {
                VariableErrorCheck.TypeVariable typeVariable = VariableErrorCheck.TypeVariable.Undefine;//どの変数でも良い
                VariableErrorCheck errCheck = new VariableErrorCheck(m_typeController, typeVariable);

                retErr = errCheck.ValidateData(Convert.ToInt32(propertyValue[m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier)].PropertyValue));
            }

            return retErr;
        }

        /// <summary>
        /// 行番号変数nの右辺値の変数を検証する
        /// </summary>
        /// <param name="propertyData">プロパティ管理クラスがエラーチェックするために持つ共通のプロパティデータクラス</param>
        /// <returns>エラー文字列</returns>
        internal string CheckNoRightVariable(Collection<PropertyData> propertyData)
        {
            Collection<PropertyData> propertyValue;

            string retErr = string.Empty;

            if (propertyData != null)
            {
                propertyValue = propertyData;
            }
            else
            {
                propertyValue = new Collection<PropertyData>();

                foreach (PropertyDataFormat pdf in m_propertyDataFormat)
                {
                    // プロパティ文字列を取得しListに追加する
                    propertyValue.Add(pdf.GetPropertyData());
                }
            }

            // Same steps as CheckNoLeftVariable, applied to the right-hand variable number.
            if (!String.IsNullOrEmpty(Convert.ToString(propertyValue[m_identifierIndexer.IndexOf(Resources.NoRightVariableIdentifier)].PropertyValue)))
            {
                VariableErrorCheck.TypeVariable typeVariable = VariableErrorCheck.TypeVariable.Undefine;//どの変数でも良い
                VariableErrorCheck errCheck = new VariableErrorCheck(m_typeController, typeVariable);

                retErr = errCheck.ValidateData(Convert.ToInt32(propertyValue[m_identifierIndexer.IndexOf(Resources.NoRightVariableIdentifier)].PropertyValue));
            }

            return retErr;
        }

        /// <summary>
        /// 直値数値を検証する
        /// </summary>
        /// <param name="propertyData">プロパティ管理クラスがエラーチェックするために持つ共通のプロパティデータクラス</param>
        /// <returns>エラー文字列</returns>
        internal string CheckDirectData(Collection<PropertyData> propertyData)
        {
            Collection<PropertyData> propertyValue;

            string retErr = string.Empty;

            if (propertyData != null)
            {
                propertyValue = propertyData;
            }
            else
            {
                propertyValue = new Collection<PropertyData>();

                foreach (PropertyDataFormat pdf in m_propertyDataFormat)
                {
                    // プロパティ文字列を取得しListに追加する
                    propertyValue.Add(pdf.GetPropertyData());
                }
            }

            // Unlike the other checks, this one takes its range from this class's own format
            // entry. The value is parsed as a double and compared with PropertyMinValue and
            // PropertyMaxValue, and both limits themselves are accepted.
            int index = m_identifierIndexer.IndexOf(Resources.DirectDataIdentifier);

            // 変数がNULLでなかったら
            if (!String.IsNullOrEmpty(Convert.ToString(propertyValue[index].PropertyValue)))
            {
                // 範囲外の場合
                if (Convert.ToDouble(propertyValue[index].PropertyValue) < m_propertyDataFormat[index].PropertyMinValue ||
                    (m_propertyDataFormat[index].PropertyMaxValue < Convert.ToDouble(propertyValue[index].PropertyValue)))
                {
                    // The message is ErrorString001, a line break, then min and max joined by a
                    // hyphen. With the declared limits -9999998.999999 and 99999998.999999, the
                    // value 100000000 fails, and both limits are written in the current culture's
                    // number format.
                    retErr = Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[index].PropertyMinValue + "-" + m_propertyDataFormat[index].PropertyMaxValue;
                }
            }

            return retErr;
        }

        /// <summary>
        /// ステータス格納FLAGnを検証する
        /// </summary>
        /// <param name="propertyData">プロパティ管理クラスがエラーチェックするために持つ共通のプロパティデータクラス</param>
        /// <returns>エラー文字列</returns>
        internal string CheckNoFlag(Collection<PropertyData> propertyData)
        {
            Collection<PropertyData> propertyValue;

            string retErr = string.Empty;

            if (propertyData != null)
            {
                propertyValue = propertyData;
            }
            else
            {
                propertyValue = new Collection<PropertyData>();

                foreach (PropertyDataFormat pdf in m_propertyDataFormat)
                {
                    // プロパティ文字列を取得しListに追加する
                    propertyValue.Add(pdf.GetPropertyData());
                }
            }

            // Flag numbers go to InOutPortFlagErrorCheck with the Flag kind and the controller
            // type; an empty value returns no error. The format declares 600 to 949 for this
            // field, but that range is not read here.
            if (!String.IsNullOrEmpty(Convert.ToString(propertyValue[m_identifierIndexer.IndexOf(Resources.NoFlagIdentifier)].PropertyValue)))
            {
                InOutPortFlagErrorCheck.TypeInOutFlag typeInOutFlag = InOutPortFlagErrorCheck.TypeInOutFlag.Flag;
                InOutPortFlagErrorCheck errCheck = new InOutPortFlagErrorCheck(m_typeController, typeInOutFlag);

                retErr = errCheck.ValidateData(Convert.ToInt32(propertyValue[m_identifierIndexer.IndexOf(Resources.NoFlagIdentifier)].PropertyValue));
            }

            return retErr;
        }

        /// <summary>
        /// 入力/出力ポートフラグを検証する
        /// </summary>
        /// <param name="propertyData">プロパティ管理クラスがエラーチェックするために持つ共通のプロパティデータクラス</param>
        /// <returns>エラー文字列</returns>
        internal string CheckInOutPortFlag(Collection<PropertyData> propertyData)
        {
            // propertyData.identifierのインデクス
            int index;
            // The collection to check and the position used to parse the port number both come
            // from PreparateValidationData, called with the port identifier.
            Collection<PropertyData> propertyValue = PreparateValidationData(propertyData, Resources.NoInOutFlagIdentifier, out index);

            string retErr = string.Empty;

            // The emptiness test reads its position from m_identifierIndexer, while the parse
            // below uses index. An empty value returns no error; otherwise the number goes to
            // InOutPortFlagErrorCheck with the Undefine kind.
            if (!String.IsNullOrEmpty(Convert.ToString(propertyValue[m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier)].PropertyValue)))
            {
                InOutPortFlagErrorCheck.TypeInOutFlag typeInOutFlag = InOutPortFlagErrorCheck.TypeInOutFlag.Undefine;//入力,出力,フラグどれでも良い
                InOutPortFlagErrorCheck errCheck = new InOutPortFlagErrorCheck(m_typeController, typeInOutFlag);

                retErr = errCheck.ValidateData(Convert.ToInt32(propertyValue[index].PropertyValue));
            }

            return retErr;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// ループ終了条件
        /// </summary>
        internal String SelectUseLoopCondition
        {
            // Each property below reads or writes one format entry by identifier. Getters return
            // the stored value as text, and a value never set, such as a numeric field with its
            // null default, reads as an empty string. Setters store the string as given and the
            // other methods later parse it with Convert.ToInt32, so combo values are written as
            // index text; here "1" selects end of line.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectUseLoopConditionIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectUseLoopConditionIdentifier)].PropertyValue = value; }
        }

        /// <summary>
        /// データ
        /// </summary>
        internal String TypeData
        {
            // Data type: 0 selects the compare form (left variable, operator, right value, flag)
            // and 1 the port form (port number and ON/OFF). It takes effect only when the loop
            // condition is not end of line.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue = value; }
        }

        /// <summary>
        /// 行番号変数n
        /// </summary>
        internal String NoVariable
        {
            // Left variable number, declared as an integer from 1 to 2599; it becomes Operand1 of
            // the compare step.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier)].PropertyValue = value; }
        }

        /// <summary>
        /// &lt;オペランド2種類選択&gt;
        /// </summary>
        internal String SelectTypeOperand
        {
            // Operator combo index from 0 to 5, which PropertyToProgram maps to CPEQ through CPGT.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectTypeOperandIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectTypeOperandIdentifier)].PropertyValue = value; }
        }

        /// <summary>
        /// 右辺値選択
        /// </summary>
        internal String TypeRightValue
        {
            // 0 selects a right-hand variable (NoVariable2) and 1 a direct value (DirectData). Any
            // other value leaves Operand2 unset and is checked by neither helper.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeRightValueIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeRightValueIdentifier)].PropertyValue = value; }
        }

        /// <summary>
        /// 行番号変数n
        /// </summary>
        internal String NoVariable2
        {
            // Reads the right-hand variable entry (NoRightVariableIdentifier), not the entry
            // behind NoVariable; PropertyToProgram writes it into Operand2 with a "*" prefix.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoRightVariableIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoRightVariableIdentifier)].PropertyValue = value; }
        }

        /// <summary>
        /// 直値数値
        /// </summary>
        internal String DirectData
        {
            // Direct value with up to six decimals, checked by CheckDirectData against
            // -9999998.999999 to 99999998.999999 and copied into Operand2 as text.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DirectDataIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DirectDataIdentifier)].PropertyValue = value; }
        }

        /// <summary>
        /// ステータス格納FLAGn
        /// </summary>
        internal String NoFlag
        {
            // Status flag number, declared 600 to 949. It becomes Pst of the compare step, the
            // flag passed to the following LEAV step, and the number
            // GenerateStateUseOutPortVariable records.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoFlagIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoFlagIdentifier)].PropertyValue = value; }
        }

        /// <summary>
        /// 入力/出力ポートNo
        /// </summary>
        internal String NoInOutPortFlag
        {
            // Port number, declared 0 to 6999; it becomes Condition of the LEAV step in the port
            // form.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier)].PropertyValue = value; }
        }

        /// <summary>
        /// 出力ポートON/OFF
        /// </summary>
        internal String SelectedCondOnOff
        {
            // 0 is ON and leaves Not empty; any other index writes "N".
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectCndOnOffIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectCndOnOffIdentifier)].PropertyValue = value; }
        }

        /// <summary>
        /// &lt;オペランド2種類選択&gt;を取得する
        /// </summary>
        internal ReadOnlyCollection<string> SelectTypeOperandList
        {
            // Wraps the stored choice list in a new ReadOnlyCollection on each read, so callers
            // cannot add or remove choices through it.
            get { return new ReadOnlyCollection<string>(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectTypeOperandIdentifier)].PropertyCandidate); }
        }

        /// <summary>
        /// 出力ポートON/OFFを取得する
        /// </summary>
        internal ReadOnlyCollection<string> SelectedCondOnOffList
        {
            // Same read-only wrapping, for the two ON/OFF choices.
            get { return new ReadOnlyCollection<string>(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectCndOnOffIdentifier)].PropertyCandidate); }
        }
        #endregion

        #region プロテクトメソッド
        /// <summary>
        /// プロパティデータを作成する
        /// </summary>
        protected override void GeneratePropertyData()
        {
            // ループ終了条件
            m_propertyDataFormat.Add(new PropertyDataFormat(
                                 Resources.SelectUseLoopConditionIdentifier,//プロパティ特定の為の識別名
                                 0,//デフォルト値
                                 Resources.SelectUseLoopConditionName_LEAV,//名前
                                 0,//上限値(指定しない場合は0)
                                 0,//下限値(指定しない場合は0)
                                 0,//小数点以下(指定しない場合は0)
                                 new List<string>(){ Resources.SelectUseLoopCondition001, Resources.SelectUseLoopCondition002 },//選択肢表記(EditTypeがComboの場合指定。指定しない場合はnull)
                                 PropertyDataFormat.EditType.Combo,//編集タイプ
                                 true,//有効無効
                                 (string)null,//リンク先のプロパティ特定の為の識別名
                                 PropertyDataFormat.LinkOpeType.Equal,//リンク演算子
                                 (object)null,//正しい値
                                 true,
                                 ""
                                 )
                            );

            // データ
            m_propertyDataFormat.Add(new PropertyDataFormat(
                                 Resources.TypeDataIdentifier,//プロパティ特定の為の識別名
                                 0,//デフォルト値
                                 Resources.TypeDataName,//名前
                                 0,//上限値(指定しない場合は0)
                                 0,//下限値(指定しない場合は0)
                                 0,//小数点以下(指定しない場合は0)
                                 new List<string>(){ Resources.TypeData001, Resources.TypeData002 },//選択肢表記(EditTypeがComboの場合指定。指定しない場合はnull)
                                 PropertyDataFormat.EditType.Combo,//編集タイプ
                                 true,//有効無効
                                 Resources.SelectUseLoopConditionIdentifier,//リンク先のプロパティ特定の為の識別名 (リンクしていない場合には、空文字を入力)
                                 PropertyDataFormat.LinkOpeType.Equal,//リンク演算子
                                 0,//正しい値(リンクしていない場合には、空文字を入力)
                                 true,
                                 ""
                                 )
                            );

            // 行番号変数n
            m_propertyDataFormat.Add(new PropertyDataFormat(
                                 Resources.NoVariableIdentifier,//プロパティ特定の為の識別名
                                 null,//デフォルト値
                                 Resources.NoVariableName,//名前
                                 2599,//上限値(指定しない場合は0)
                                 1,//下限値(指定しない場合は0)
                                 0,//小数点以下(指定しない場合は0)
                                 null,//選択肢表記(EditTypeがComboの場合指定。指定しない場合はnull)
                                 PropertyDataFormat.EditType.Num,//編集タイプ
                                 true,//有効無効
                                 Resources.TypeDataIdentifier,//リンク先のプロパティ特定の為の識別名 (リンクしていない場合には、空文字を入力)
                                 PropertyDataFormat.LinkOpeType.Equal,//リンク演算子
                                 0,//正しい値(リンクしていない場合には、空文字を入力)
                                 true,
                                 ""
                                 )
                            );

            // <オペランド2種類選択>
            m_propertyDataFormat.Add(new PropertyDataFormat(
                                 Resources.SelectTypeOperandIdentifier,//プロパティ特定の為の識別名
                                 0,//デフォルト値
                                 Resources.SelectTypeOperandName,//名前
                                 0,//上限値(指定しない場合は0)
                                 0,//下限値(指定しない場合は0)
                                 0,//小数点以下(指定しない場合は0)
                                 new List<string>(){ Resources.SelectTypeOperand001, Resources.SelectTypeOperand002, 
                                                     Resources.SelectTypeOperand003, Resources.SelectTypeOperand004, Resources.SelectTypeOperand005, Resources.SelectTypeOperand006 },//選択肢表記(EditTypeがComboの場合指定。指定しない場合はnull)
                                 PropertyDataFormat.EditType.Combo,//編集タイプ
                                 true,//有効無効
                                 Resources.TypeDataIdentifier,//リンク先のプロパティ特定の為の識別名 (リンクしていない場合には、空文字を入力)
                                 PropertyDataFormat.LinkOpeType.Equal,//リンク演算子
                                 0,//正しい値(リンクしていない場合には、空文字を入力)
                                 true,
                                 ""
                                 )
                            );

            // 右辺値選択
            m_propertyDataFormat.Add(new PropertyDataFormat(
                                 Resources.TypeRightValueIdentifier,//プロパティ特定の為の識別名
                                 0,//デフォルト値
                                 Resources.TypeRightValueName,//名前
                                 0,//上限値(指定しない場合は0)
                                 0,//下限値(指定しない場合は0)
                                 0,//小数点以下(指定しない場合は0)
                                 new List<string>(){ Resources.TypeRightValue001, Resources.TypeRightValue002 },//選択肢表記(EditTypeがComboの場合指定。指定しない場合はnull)
                                 PropertyDataFormat.EditType.Combo,//編集タイプ
                                 true,//有効無効
                                 Resources.TypeDataIdentifier,//リンク先のプロパティ特定の為の識別名 (リンクしていない場合には、空文字を入力)
                                 PropertyDataFormat.LinkOpeType.Equal,//リンク演算子
                                 0,//正しい値(リンクしていない場合には、空文字を入力)
                                 true,
                                 ""
                                 )
                            );

            // 行番号変数n
            m_propertyDataFormat.Add(new PropertyDataFormat(
                                 Resources.NoRightVariableIdentifier,//プロパティ特定の為の識別名
                                 null,//デフォルト値
                                 Resources.NoRightVariableName,//名前
                                 2599,//上限値(指定しない場合は0)
                                 1,//下限値(指定しない場合は0)
                                 0,//小数点以下(指定しない場合は0)
                                 null,//選択肢表記(EditTypeがComboの場合指定。指定しない場合はnull)
                                 PropertyDataFormat.EditType.Num,//編集タイプ
                                 true,//有効無効
                                 Resources.TypeRightValueIdentifier,//リンク先のプロパティ特定の為の識別名 (リンクしていない場合には、空文字を入力)
                                 PropertyDataFormat.LinkOpeType.Equal,//リンク演算子
                                 0,//正しい値(リンクしていない場合には、空文字を入力)
                                 true,
                                 ""
                                 )
                            );

            // 直値数値
            m_propertyDataFormat.Add(new PropertyDataFormat(
                                 Resources.DirectDataIdentifier,//プロパティ特定の為の識別名
                                 null,//デフォルト値
                                 Resources.DirectDataName,//名前
                                 99999998.999999,//上限値(指定しない場合は0)
                                 -9999998.999999,//下限値(指定しない場合は0)
                                 6,//小数点以下(指定しない場合は0)
                                 null,//選択肢表記(EditTypeがComboの場合指定。指定しない場合はnull)
                                 PropertyDataFormat.EditType.Num,//編集タイプ
                                 true,//有効無効
                                 Resources.TypeRightValueIdentifier,//リンク先のプロパティ特定の為の識別名 (リンクしていない場合には、空文字を入力)
                                 PropertyDataFormat.LinkOpeType.Equal,//リンク演算子
                                 1,//正しい値(リンクしていない場合には、空文字を入力)
                                 true,
                                 ""
                                 )
                            );

            // ステータス格納FLAGn
            m_propertyDataFormat.Add(new PropertyDataFormat(
                                 Resources.NoFlagIdentifier,//プロパティ特定の為の識別名
                                 null,//デフォルト値
                                 Resources.NoFlagName,//名前
                                 949,//上限値(指定しない場合は0)
                                 600,//下限値(指定しない場合は0)
                                 0,//小数点以下(指定しない場合は0)
                                 null,//選択肢表記(EditTypeがComboの場合指定。指定しない場合はnull)
                                 PropertyDataFormat.EditType.Num,//編集タイプ
                                 true,//有効無効
                                 Resources.TypeDataIdentifier,//リンク先のプロパティ特定の為の識別名 (リンクしていない場合には、空文字を入力)
                                 PropertyDataFormat.LinkOpeType.Equal,//リンク演算子
                                 0,//正しい値(リンクしていない場合には、空文字を入力)
                                 true,
                                 ""
                                 )
                            );

            // 入力/出力ポートNo
            m_propertyDataFormat.Add(new PropertyDataFormat(
                                 Resources.NoInOutFlagIdentifier,//プロパティ特定の為の識別名
                                 null,//デフォルト値
                                 Resources.NoInOutFlagName,//名前
                                 6999,//上限値(指定しない場合は0)
                                 0,//下限値(指定しない場合は0)
                                 0,//小数点以下(指定しない場合は0)
                                 null,//選択肢表記(EditTypeがComboの場合指定。指定しない場合はnull)
                                 PropertyDataFormat.EditType.Num,//編集タイプ
                                 true,//有効無効
                                 Resources.TypeDataIdentifier,//リンク先のプロパティ特定の為の識別名 (リンクしていない場合には、空文字を入力)
                                 PropertyDataFormat.LinkOpeType.Equal,//リンク演算子
                                 1,//正しい値(リンクしていない場合には、空文字を入力)
                                 true,
                                 ""
                                 )
                            );

            // 出力ポートON/OFF
            m_propertyDataFormat.Add(new PropertyDataFormat(
                                 Resources.SelectCndOnOffIdentifier,//プロパティ特定の為の識別名
                                 0,//デフォルト値
                                 Resources.SelectCndOnOffName,//名前
                                 0,//上限値(指定しない場合は0)
                                 0,//下限値(指定しない場合は0)
                                 0,//小数点以下(指定しない場合は0)
                                 new List<string>(){ Resources.SelectCndOnOff001_LEAV, Resources.SelectCndOnOff002_LEAV },//選択肢表記(EditTypeがComboの場合指定。指定しない場合はnull)
                                 PropertyDataFormat.EditType.Combo,//編集タイプ
                                 true,//有効無効
                                 Resources.TypeDataIdentifier,//リンク先のプロパティ特定の為の識別名 (リンクしていない場合には、空文字を入力)
                                 PropertyDataFormat.LinkOpeType.Equal,//リンク演算子
                                 1,//正しい値(リンクしていない場合には、空文字を入力)
                                 true,
                                 ""
                                 )
                            );
        }
        #endregion
    }
}
