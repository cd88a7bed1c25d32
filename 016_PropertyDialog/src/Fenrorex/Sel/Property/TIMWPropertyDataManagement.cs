/*
 * Holds the property rows for a timer-interval step and turns them into step data.
 * GeneratePropertyData builds three rows in a fixed order: an input-type choice, a direct value
 * and a variable number. The last two rows are each tied to one value of the input type.
 * CheckError validates whichever of the two the input type selects, and PropertyToProgram writes
 * that same value into the step's first operand. All lookups go through m_identifierIndexer, so
 * they depend on the identifier order set up in GeneratePropertyData.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Fenrorex.Sel.Property
{
    //---------------------------
    // 説 明：タイマインターバル
    //---------------------------
    public sealed class TIMWPropertyDataManagement : BasePropertyDataManagement
    {
        #region [ 設定 ]
        /// <summary>
        /// Reads and writes the input-type row by finding its identifier's position. The getter
        /// returns text, but CheckError and PropertyToProgram read the stored value with
        /// Convert.ToInt32, so 0 means direct value and anything else means variable.
        /// </summary>
        internal string TypeInputData
        {
            get
            {
                return System.Convert.ToString(m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.TypeInputDataIdentifier)].PropertyValue);
            }
            set
            {
                this.m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.TypeInputDataIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// Direct-value row, found by identifier. Convert.ToString turns a null value into an empty
        /// string, which CheckDirectValue treats as blank and skips.
        /// </summary>
        internal string DirectValue
        {
            get
            {
                return System.Convert.ToString(m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.DirectValueIdentifier)].PropertyValue);
            }
            set
            {
                this.m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.DirectValueIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// Variable-number row, found by identifier. PropertyToProgram uses it only when the input
        /// type is not 0.
        /// </summary>
        internal string NoVariable
        {
            get
            {
                return System.Convert.ToString(m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.NoVariableIdentifier)].PropertyValue);
            }
            set
            {
                this.m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.NoVariableIdentifier)].PropertyValue = value;
            }
        }
        #endregion

        #region 初期化
        /// <summary>
        /// Passes the controller type to the base. CheckNoVariable later uses m_typeController to
        /// build its variable check.
        /// </summary>
        public TIMWPropertyDataManagement(byte typeController) : base(typeController) { }
        #endregion

        //---------------------------
        // 説 明：プロパティオブジェクトから一行の編集を行いステップデータを作成
        // 引 数：なし
        // 戻り値：編集結果(True[成功],False[失敗])
        //---------------------------
        internal override bool PropertyToProgram()
        {
            // Stays false, and m_stepData is left untouched, unless m_isCompletedSetting is true.
            bool result = false;

            if (m_isCompletedSetting == true)
            {
                // Replaces any earlier step list, so repeated calls never add to old output.
                m_stepData = new List<SelFunctionBlock.StepData>();

                //アイテムデータを一つ作成
                m_stepData.Add(new SelFunctionBlock.StepData(string.Empty, string.Empty, string.Empty, "TIMW", string.Empty, string.Empty, string.Empty, string.Empty));

                //入力データがオペランドの1個目になります。
                if (System.Convert.ToInt32(m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.TypeInputDataIdentifier)].PropertyValue).Equals(0))
                    //入力データタイプが「参照値」
                    m_stepData[0].Operand1 = System.Convert.ToString(m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.DirectValueIdentifier)].PropertyValue);
                else
                    //入力データタイプが「変数番号」
                    m_stepData[0].Operand1 = "*" + System.Convert.ToString(m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.NoVariableIdentifier)].PropertyValue);

                //見出しを先頭位置に作成
                m_stepData.Insert(0, new SelFunctionBlock.StepData(Properties.Resources.TIMWTitle));

                //作成完了フラグを立てる
                result = true;
            }

            // On success m_stepData holds two items: the title at index 0 and the TIMW item at
            // index 1. For example, input type 1 with variable 12 gives Operand1 "*12", while
            // input type 0 with direct value 1.5 gives Operand1 "1.5".
            return result;
        }

        #region [ タイマインターバルの略号 ]
        /// <summary>
        /// Adds no timer-specific logic and returns whatever the base result is.
        /// </summary>
        internal override bool GenerateStateUseOutPortVariable()
        {
            return base.GenerateStateUseOutPortVariable();
        }
        #endregion

        #region [ タイマインターバルのチェックロジック ]
        //---------------------------
        // 説 明：エラーチェック
        // 引 数：画面のプロパティリスト
        // 戻り値：エラーメッセージ表示コード
        //---------------------------
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            // Keys are row positions from m_identifierIndexer and values are messages. An empty
            // dictionary means no error was found.
            Dictionary<int, string> result = new Dictionary<int, string>();

            // A null list, a count mismatch or an identifier mismatch throws rather than returning
            // an error entry. The catch rethrows unchanged, so a FormatException from a
            // non-numeric value also reaches the caller.
            try
            {
                //ヌルチェック
                if (propertyData == null) { throw new ArgumentNullException(); }
                //入力データとプロパティデータの数が一致することを確認
                if (propertyData.Count != this.m_propertyDataFormat.Count) { throw new ArgumentException(); }

                //それぞれのIDが同一か確認
                for (int i = 0; i < propertyData.Count; i++)
                {
                    // Identifiers are compared position by position, so the dialog's rows must
                    // arrive in the same order GeneratePropertyData added them.
                    if (propertyData[i].PropertyIdentifier != this.m_propertyDataFormat[i].PropertyIdentifier)
                    { throw new ArgumentException(); }
                }

                // Only the field chosen by the input type is checked. A value left in the other,
                // inactive field is ignored.
                string typeMessage = string.Empty;

                //数値情報
                if (System.Convert.ToInt32(propertyData[this.m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.TypeInputDataIdentifier)].PropertyValue).Equals(0))
                {
                    //参照値系情報
                    typeMessage = this.CheckDirectValue(propertyData);
                    //エラーがあった場合はエラー記録
                    if (!typeMessage.Equals(string.Empty))
                        result.Add(this.m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.DirectValueIdentifier), typeMessage);
                }
                else
                {
                    //変数系情報
                    typeMessage = this.CheckNoVariable(propertyData);
                    //エラーがあった場合はエラー記録
                    if (!typeMessage.Equals(string.Empty))
                        result.Add(this.m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.NoVariableIdentifier), typeMessage);
                }
            }
            catch
            {
                throw;
            }

            return result;
        }

        //---------------------------
        // 説 明：入力情報が参照値のエラーチェック
        // 引 数：プロパティデータ
        // 戻り値：エラーメッセージ表示コード
        //---------------------------
        internal string CheckDirectValue(Collection<PropertyData> propertyData)
        {
            // An empty result means the value is blank or within range.
            string result = string.Empty;
            int index;

            // The helper supplies both the collection to read and the position of the direct-value
            // row through index. That same index is then used to read min and max from
            // m_propertyDataFormat.
            Collection<PropertyData> checkItemData = PreparateValidationData(propertyData, Properties.Resources.DirectValueIdentifier, out index);

            //空欄でない場合のみチェック
            if (!string.IsNullOrEmpty(System.Convert.ToString(checkItemData[index].PropertyValue)))
            {
                //数値範囲チェック
                if (System.Convert.ToDouble(checkItemData[index].PropertyValue) < m_propertyDataFormat[index].PropertyMinValue ||
                    m_propertyDataFormat[index].PropertyMaxValue < System.Convert.ToDouble(checkItemData[index].PropertyValue))
                {
                    // The message is the resource text, a line break, then the range as min-max,
                    // built from this row's own format rather than from fixed numbers.
                    result = Properties.Resources.ErrorString001 + "\r\n" +
                             m_propertyDataFormat[index].PropertyMinValue.ToString() + "-" +
                             m_propertyDataFormat[index].PropertyMaxValue.ToString();
                }
            }

            return result;
        }

        //---------------------------
        // 説 明：入力情報が変数系のときのエラーチェック
        // 引 数：プロパティデータ
        // 戻り値：エラーメッセージ表示コード
        //---------------------------
        internal string CheckNoVariable(Collection<PropertyData> propertyData)
        {
            // Filled by PreparateValidationData with the variable row's position and used to read
            // the value passed to ValidateData.
            int index;

            Collection<PropertyData> checkItemData = PreparateValidationData(propertyData, Properties.Resources.NoVariableIdentifier, out index);

            // Keeps the message from VariableErrorCheck.ValidateData, or stays empty when the
            // field is blank or the check returns nothing.
            string result = string.Empty;

            //明示的に使用する項目を変数に切り替え
            Property.ErrorCheck.VariableErrorCheck.TypeVariable checkTarget = Property.ErrorCheck.VariableErrorCheck.TypeVariable.Undefine;

            //空欄でない場合のみチェック
            if (!string.IsNullOrEmpty(System.Convert.ToString(checkItemData[this.m_identifierIndexer.IndexOf(Properties.Resources.NoVariableIdentifier)].PropertyValue)))
            {
                //入力データチェック
                Property.ErrorCheck.VariableErrorCheck variableCheck = new Property.ErrorCheck.VariableErrorCheck(this.m_typeController,checkTarget);
                // The value is converted with Convert.ToInt32, so text that is not a whole number
                // throws here instead of producing a message.
                string typeMessage = variableCheck.ValidateData(Convert.ToInt32(checkItemData[index].PropertyValue));

                //エラーがあった場合はエラー記録
                if (!typeMessage.Equals(string.Empty))
                    result = typeMessage;
            }

            // CheckError stores this under the variable row's position.
            return result;
        }
        #endregion

        #region [ プロパティ生成ロジック ]
        //---------------------------
        // 説 明：プロパティの作成
        // 引 数：なし
        // 戻り値：なし
        //---------------------------
        protected override void GeneratePropertyData()
        {
            //入力データ
            this.m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.TypeInputDataIdentifier, 0, Properties.Resources.TypeInputDataName, 0, 0, 0, new List<string>() { Properties.Resources.TypeInputData001, Properties.Resources.TypeInputData002 },
                                                             PropertyDataFormat.EditType.Combo, true, null, PropertyDataFormat.LinkOpeType.Equal, null,
                                                             true, ""));

            //入力データ参照値
            this.m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.DirectValueIdentifier, null, Properties.Resources.DirectValueName, 99, 0.01, 2, null,
                                                            PropertyDataFormat.EditType.Num, true, Properties.Resources.TypeInputDataIdentifier, PropertyDataFormat.LinkOpeType.Equal, 0,
                                                            true, ""));

            //入力データ変数
            this.m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.NoVariableIdentifier, null, Properties.Resources.NoVariableName, 2799, 1, 0, null,
                                                            PropertyDataFormat.EditType.Num, true, Properties.Resources.TypeInputDataIdentifier, PropertyDataFormat.LinkOpeType.Equal, 1,
                                                            true, ""));
        }
        #endregion
    }
}
