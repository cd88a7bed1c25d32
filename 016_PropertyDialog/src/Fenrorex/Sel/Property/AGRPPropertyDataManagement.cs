/*
 * Describes the three editable settings of an AGRP step, checks entered values against them, and
 * turns the stored values into a two-entry step list. GeneratePropertyData fills
 * m_propertyDataFormat in a fixed order: group 1, group 2, then the reference-group combo. Their
 * ranges and enabled flags depend on the controller type. CheckError and the CheckNoAxisGroup
 * methods compare incoming data against that list position by position. PropertyToProgram reads
 * the same list to build a title step and a step whose first operand is a bit mask of the chosen
 * groups, and the string properties read and write the rows by identifier through
 * m_identifierIndexer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using Fenrorex.Sel.SelFunctionBlock;

namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// AGRPのプロパティデータ管理のクラスです。
    /// </summary>
    public sealed class AGRPPropertyDataManagement : BasePropertyDataManagement
    {
        /// <summary>
        /// プロパティデータ管理のコンストラクタです。
        /// </summary>
        /// <param name="typeController">コントローラー種別</param>
        public AGRPPropertyDataManagement(byte typeController)
            : base(typeController)
        {
        }

        /// <summary>
        /// Sel言語に変換するメソッドです。
        /// </summary>
        /// <returns>
        /// 終了状態です。
        /// </returns>
        internal override bool PropertyToProgram()
        {
            // Nothing is generated until the settings are marked complete; m_stepData is left as
            // it was and false is returned.
            if (!this.m_isCompletedSetting)
            {
                return false;
            }

            int result = 0;

            // A fresh list replaces any earlier output, so repeated calls do not append. Entry 0
            // is the title and entry 1 is the step the rest of this method edits.
            this.m_stepData = new List<StepData>();

            this.m_stepData.Add(new StepData(Properties.Resources.AGRPTitle));
            this.m_stepData.Add(new StepData("", "", "", "AGRN", "", "", "", ""));

            // Group 1 is read without an emptiness check, so it must already hold a number by now,
            // even though CheckNoAxisGroup1 accepts empty. Group n sets bit n-1: group 3 gives 1
            // << 2 = 4.
            result = (1 << (Convert.ToInt32(this.m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.NoAxisGroupIdentifier_AGRP1)].PropertyValue) - 1));

            // Group 2 is optional; when it is empty the mask holds only the group 1 bit and
            // Operand2 is not touched. Example: groups 3 and 5 give 4 + 16 = 20. The two bits
            // differ as long as the groups differ, which CheckNoAxisGroup2 enforces.
            if (!string.IsNullOrEmpty(Convert.ToString(this.m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.NoAxisGroupIdentifier_AGRP2)].PropertyValue)))
            {
                result += (1 << (Convert.ToInt32(this.m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.NoAxisGroupIdentifier_AGRP2)].PropertyValue) - 1));
                // The reference-group combo is created enabled only for controller type 22 in
                // GeneratePropertyData, so for other types Operand2 keeps the value the StepData
                // constructor gave it.
                if (this.m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.SelectPositionMinNoAxisGroupIdentifier)].IsEnabled)
                {
                    // Combo index 0 (the first candidate) writes "1", and any other index writes
                    // "0".
                    if (Convert.ToInt32(this.m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.SelectPositionMinNoAxisGroupIdentifier)].PropertyValue).Equals(0))
                    {
                        this.m_stepData[1].Operand2 = "1";
                    }
                    else
                    {
                        this.m_stepData[1].Operand2 = "0";
                    }
                }
            }

            // The mask is written as upper-case hexadecimal behind "&H", so 20 becomes "&H14".
            // Group 32 sets bit 31, which makes the int negative, and Convert.ToString(int, 16)
            // then yields the two's-complement text "80000000".
            this.m_stepData[1].Operand1 = "&H" + Convert.ToString(result, 16).ToUpper();

            return true;
        }

        /// <summary>
        /// メソッドです。
        /// </summary>
        /// <returns>
        /// 結果です。
        /// </returns>
        internal override bool GenerateStateUseOutPortVariable()
        {
            // Adds nothing to the base implementation; the override only forwards the call.
            return base.GenerateStateUseOutPortVariable();
        }

        /// <summary>
        /// エラー確認処理です。
        /// </summary>
        /// <param name="propertyData"></param>
        /// <returns>
        /// エラー結果です。
        /// </returns>
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            // Keys are positions in m_propertyDataFormat and values are messages for that row; an
            // empty dictionary means no row produced a message.
            Dictionary<int, string> checkResult = new Dictionary<int, string>();

            try
            {
                // The argument must match the format list exactly: same count and the same
                // identifier at every position, otherwise an exception is thrown instead of a
                // result. The per-field checks below rely on this to use format indexes in the
                // incoming data.
                if (propertyData == null) { throw new ArgumentNullException(); }

                if (propertyData.Count != this.m_propertyDataFormat.Count) { throw new ArgumentException(); }

                for (int cnt = 0; cnt < propertyData.Count; cnt++)
                { 
                    if (propertyData[cnt].PropertyIdentifier != this.m_propertyDataFormat[cnt].PropertyIdentifier) { throw new ArgumentException(); }
                }

                string tmpResult;

                // Group 1 and group 2 are checked independently, so both rows can be reported at
                // once; each row key is added at most once.
                tmpResult = CheckNoAxisGroup1(propertyData);
                if (!tmpResult.Equals(string.Empty)) { checkResult.Add(this.m_identifierIndexer.IndexOf(Properties.Resources.NoAxisGroupIdentifier_AGRP1), tmpResult); }

                tmpResult = CheckNoAxisGroup2(propertyData);
                if (!tmpResult.Equals(string.Empty)) { checkResult.Add(this.m_identifierIndexer.IndexOf(Properties.Resources.NoAxisGroupIdentifier_AGRP2), tmpResult); }
            }
            catch
            {
                // The bare rethrow keeps the original exception and stack trace; no exception is
                // turned into a message here.
                throw;
            }
            return checkResult;
        }

        /// <summary>
        /// グループ1をチェックするメソッドです。
        /// </summary>
        /// <param name="propertyData"></param>
        /// <returns>
        /// 結果です。
        /// </returns>
        internal string CheckNoAxisGroup1(Collection<PropertyData> propertyData)
        {
            int currentItemIndex;
            // The index returned through currentItemIndex is used both in the data being checked
            // and in m_propertyDataFormat, so the two lists must share the same order.
            var tmpPropertyData = PreparateValidationData(propertyData, Properties.Resources.NoAxisGroupIdentifier_AGRP1, out currentItemIndex);

            string returnValue = string.Empty;

            try
            {
                // 空じゃないかをチェック
                if (!string.IsNullOrEmpty(Convert.ToString(tmpPropertyData[currentItemIndex].PropertyValue)))
                {
                    // 範囲チェック
                    if (Convert.ToInt32(tmpPropertyData[currentItemIndex].PropertyValue) < m_propertyDataFormat[currentItemIndex].PropertyMinValue || this.m_propertyDataFormat[currentItemIndex].PropertyMaxValue < Convert.ToInt32(tmpPropertyData[currentItemIndex].PropertyValue))
                    {
                        // The limits come from GeneratePropertyData: 1-32, or 1-2 for controller
                        // type 23, so the message ends in "1-32" on its own line. An empty value
                        // is not an error here, and a non-numeric value throws from
                        // Convert.ToInt32.
                        returnValue = Properties.Resources.ErrorString001 + "\r\n" +
                        this.m_propertyDataFormat[currentItemIndex].PropertyMinValue + "-" + this.m_propertyDataFormat[currentItemIndex].PropertyMaxValue;
                    }
                }
            }
            catch 
            {
                throw;
            }
            // An empty string means the value is acceptable; CheckError records only non-empty
            // results.
            return returnValue;
        }

        /// <summary>
        /// グループ2のチェックをするメソッドです。
        /// </summary>
        /// <param name="propertyData"></param>
        /// <returns>
        /// 結果です。
        /// </returns>
        internal string CheckNoAxisGroup2(Collection<PropertyData> propertyData)
        {
            int currentItemIndex;
            // Same preparation as for group 1, but the index now points at the group 2 row.
            var tmpPropertyData = PreparateValidationData(propertyData, Properties.Resources.NoAxisGroupIdentifier_AGRP2, out currentItemIndex);

            string returnValue = string.Empty;

            try
            {
                // 空じゃないかをチェック
                if (!string.IsNullOrEmpty(Convert.ToString(tmpPropertyData[currentItemIndex].PropertyValue)))
                {
                    // 範囲チェック
                    if (Convert.ToInt32(tmpPropertyData[currentItemIndex].PropertyValue) < m_propertyDataFormat[currentItemIndex].PropertyMinValue || this.m_propertyDataFormat[currentItemIndex].PropertyMaxValue < Convert.ToInt32(tmpPropertyData[currentItemIndex].PropertyValue))
                    {
                        // Same range message as for group 1.
                        returnValue = Properties.Resources.ErrorString001 + "\r\n" +
                        this.m_propertyDataFormat[currentItemIndex].PropertyMinValue + "-" + this.m_propertyDataFormat[currentItemIndex].PropertyMaxValue;
                    }

                    // グループ1と同じ軸グループ番号チェック
                    if (Convert.ToString(tmpPropertyData[currentItemIndex].PropertyValue).Equals(Convert.ToString(tmpPropertyData[this.m_identifierIndexer.IndexOf(Properties.Resources.NoAxisGroupIdentifier_AGRP1)].PropertyValue)))
                    {
                        // The group 1 row is found in the data being checked, and the two values
                        // are compared as text. When they match, this message replaces any range
                        // message set just above, so the row still gets a single message.
                        returnValue = Properties.Resources.NoAxisGroup_ErrorString1;
                    }
                }
            }
            catch
            {
                throw;
            }
            return returnValue;
        }


        /// <summary>
        /// プロパティデータを作成するメソッドです。
        /// </summary>
        protected override void GeneratePropertyData()
        {
            // Controller type 22 enables all three rows with range 1-32. Type 23 narrows the
            // groups to 1-2 and disables group 2 and the combo. Any other type keeps 1-32 but
            // disables all three rows. The add order must stay group 1, group 2, combo, because
            // CheckError compares incoming data by position.
            if (22 == m_typeController)
            {
                // 軸グループ
                this.m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.NoAxisGroupIdentifier_AGRP1,
                                                                     null,
                                                                     Properties.Resources.NoAxisGroupName_AGRP1,
                                                                     32,
                                                                     1,
                                                                     0,
                                                                     null,
                                                                     PropertyDataFormat.EditType.Num,
                                                                     true,
                                                                     null,
                                                                     PropertyDataFormat.LinkOpeType.Equal,
                                                                     null,
                                                                     true,
                                                                     ""));
                // The arguments are, in order: identifier, default value, name, maximum, minimum,
                // decimal digits, candidates, edit type, required, link identifier, link
                // operation, link value, enabled and explanation. Group 2 differs from group 1
                // only in not being required, and both start with a null value.
                this.m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.NoAxisGroupIdentifier_AGRP2,
                                                                     null,
                                                                     Properties.Resources.NoAxisGroupName_AGRP2,
                                                                     32,
                                                                     1,
                                                                     0,
                                                                     null,
                                                                     PropertyDataFormat.EditType.Num,
                                                                     false,
                                                                     null,
                                                                     PropertyDataFormat.LinkOpeType.Equal,
                                                                     null,
                                                                     true,
                                                                     ""));

                // 目標位置基準軸グループ
                this.m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.SelectPositionMinNoAxisGroupIdentifier,
                                                                     0,
                                                                     Properties.Resources.SelectPositionMinNoAxisGroupName,
                                                                     0, 0,
                                                                     0,
                                                                     new List<string>() { Properties.Resources.SelectPositionMinNoAxisGroup001, Properties.Resources.SelectPositionMinNoAxisGroup002 },
                                                                     PropertyDataFormat.EditType.Combo,
                                                                     true,
                                                                     null,
                                                                     PropertyDataFormat.LinkOpeType.Equal,
                                                                     null,
                                                                     true,
                                                                     ""));
            }
            else if (23 == m_typeController)
            {
                // 軸グループ
                this.m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.NoAxisGroupIdentifier_AGRP1,
                                                                     null,
                                                                     Properties.Resources.NoAxisGroupName_AGRP1,
                                                                     2,
                                                                     1,
                                                                     0,
                                                                     null,
                                                                     PropertyDataFormat.EditType.Num,
                                                                     true,
                                                                     null,
                                                                     PropertyDataFormat.LinkOpeType.Equal,
                                                                     null,
                                                                     true,
                                                                     ""));
                // For type 23, group 2 is disabled as well as optional, and the combo that follows
                // is disabled too, so PropertyToProgram never writes Operand2 for this type.
                this.m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.NoAxisGroupIdentifier_AGRP2,
                                                                     null,
                                                                     Properties.Resources.NoAxisGroupName_AGRP2,
                                                                     2,
                                                                     1,
                                                                     0,
                                                                     null,
                                                                     PropertyDataFormat.EditType.Num,
                                                                     false,
                                                                     null,
                                                                     PropertyDataFormat.LinkOpeType.Equal,
                                                                     null,
                                                                     false,
                                                                     ""));

                // 目標位置基準軸グループ
                this.m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.SelectPositionMinNoAxisGroupIdentifier,
                                                                     0,
                                                                     Properties.Resources.SelectPositionMinNoAxisGroupName,
                                                                     0, 0,
                                                                     0,
                                                                     new List<string>() { Properties.Resources.SelectPositionMinNoAxisGroup001, Properties.Resources.SelectPositionMinNoAxisGroup002 },
                                                                     PropertyDataFormat.EditType.Combo,
                                                                     false,
                                                                     null,
                                                                     PropertyDataFormat.LinkOpeType.Equal,
                                                                     null,
                                                                     false,
                                                                     ""));
            }
            else
            {
                // 軸グループ
                this.m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.NoAxisGroupIdentifier_AGRP1,
                                                                     null,
                                                                     Properties.Resources.NoAxisGroupName_AGRP1,
                                                                     32,
                                                                     1,
                                                                     0,
                                                                     null,
                                                                     PropertyDataFormat.EditType.Num,
                                                                     true,
                                                                     null,
                                                                     PropertyDataFormat.LinkOpeType.Equal,
                                                                     null,
                                                                     false,
                                                                     ""));
                // Unlike the other branches, group 1 here is created with isEnabled false as well.
                this.m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.NoAxisGroupIdentifier_AGRP2,
                                                                     null,
                                                                     Properties.Resources.NoAxisGroupName_AGRP2,
                                                                     32,
                                                                     1,
                                                                     0,
                                                                     null,
                                                                     PropertyDataFormat.EditType.Num,
                                                                     false,
                                                                     null,
                                                                     PropertyDataFormat.LinkOpeType.Equal,
                                                                     null,
                                                                     false,
                                                                     ""));

                // 目標位置基準軸グループ
                this.m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.SelectPositionMinNoAxisGroupIdentifier,
                                                                     0,
                                                                     Properties.Resources.SelectPositionMinNoAxisGroupName,
                                                                     0, 0,
                                                                     0,
                                                                     new List<string>() { Properties.Resources.SelectPositionMinNoAxisGroup001, Properties.Resources.SelectPositionMinNoAxisGroup002 },
                                                                     PropertyDataFormat.EditType.Combo,
                                                                     true,
                                                                     null,
                                                                     PropertyDataFormat.LinkOpeType.Equal,
                                                                     null,
                                                                     false,
                                                                     ""));
            }
        }
        #region Propertie用宣言

        /// <summary>
        /// 軸グループ番号１プロパティです。
        /// </summary>
        /// <returns>
        /// 軸グループ番号１
        /// </returns>
        internal string NoAxisGroup1
        {
            get
            {
                // Convert.ToString turns a null value into an empty string, so a row that was
                // never filled reads as "".
                return Convert.ToString(this.m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.NoAxisGroupIdentifier_AGRP1)].PropertyValue);
            }

            set
            {
                // Stores the string as given; this setter does not call CheckPropertyData, so
                // range checks are left to CheckError.
                this.m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.NoAxisGroupIdentifier_AGRP1)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 軸グループ番号２プロパティです。
        /// </summary>
        /// <returns>
        /// 軸グループ番号２
        /// </returns>
        internal string NoAxisGroup2
        {
            get
            {
                // Empty when group 2 is unset, which PropertyToProgram treats as a single-group
                // mask.
                return Convert.ToString(this.m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.NoAxisGroupIdentifier_AGRP2)].PropertyValue);
            }

            set
            {
                // Stored without validation, like the group 1 setter.
                this.m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.NoAxisGroupIdentifier_AGRP2)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 目標位置基準軸グループ番号プロパティです。
        /// </summary>
        /// <returns>
        /// 目標位置基準軸グループ番号
        /// </returns>
        internal string SelectPositionMinNoAxisGroup
        {
            get
            {
                // Holds the combo index as text; PropertyToProgram treats index 0 as the first
                // candidate.
                return Convert.ToString(this.m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.SelectPositionMinNoAxisGroupIdentifier)].PropertyValue);
            }

            set
            {
                // Any string is stored, and only the index parsed later by PropertyToProgram
                // decides the operand.
                this.m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.SelectPositionMinNoAxisGroupIdentifier)].PropertyValue = value;
            }
        }
        #endregion
    }
}
