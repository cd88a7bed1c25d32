/*
 * Holds the property settings for the arch-move step and turns them into program steps.
 * GeneratePropertyData fills m_propertyDataFormat with four numeric positions, one Z-axis
 * selection and then the AVD common rows, and that order fixes the index each identifier maps to.
 * CheckError compares a dialog's data with that layout and returns out-of-range messages keyed by
 * those indices. PropertyToProgram reads the stored values back through m_identifierIndexer to
 * build title, AVD, ACHZ, ATRG and ARCH steps. The properties at the end read and write the same
 * stored values as text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Fenrorex.Sel.SelFunctionBlock;



namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// アーチ移動機能
    /// </summary>
    public sealed class ARCHPropertyDataManagement : SAVDPropertyDataManagement
    {
        /// <summary>
        /// コントローラの種別
        /// </summary>
        /// <param name="typeController">0…FC/PC, 9…CON, 12…Mark-ⅢSeries</param>
        public ARCHPropertyDataManagement(byte typeController) : base(typeController)
        {
        }

        ///<summary>
        ///ステップデータ生成メソッド
        ///</summary>
        internal override bool PropertyToProgram()
        {
            // Stays false when setting is not complete, and in that case m_stepData is left
            // exactly as it was rather than cleared.
            bool ret = false;

            if (m_isCompletedSetting)
            {
                // A new list replaces the previous one, so calling this twice rebuilds the steps
                // instead of appending duplicates.
                m_stepData = new List<StepData>();

                m_stepData.Add(new StepData(Properties.Resources.ARCHTitle));
                // ACHZ goes in at index 1 and is filled straight away; the fixed indices 1 to 3
                // used below are only right because the AVD steps are inserted afterwards.
                m_stepData.Add(new StepData("", "", "", "ACHZ", "", "", "", ""));
                // The stored Z-axis value is an index into the eight combo candidates, so the
                // operand is the candidate text, not the number: a stored "3" yields the fourth
                // candidate. A value that is not an integer, or lies outside 0 to 7, throws here.
                m_stepData[1].Operand1 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoZAxisIdentifier)].PropertyCandidate[(Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoZAxisIdentifier)].PropertyValue))]);
                m_stepData.Add(new StepData("", "", "", "ATRG", "", "", "", ""));
                // ATRG carries the two trigger positions as the raw stored text, so a blank entry
                // gives an empty operand.
                m_stepData[2].Operand1 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoTrigger1PositionIdentifier)].PropertyValue);
                m_stepData[2].Operand2 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoTrigger2PositionIdentifier)].PropertyValue);
                m_stepData.Add(new StepData("", "", "", "ARCH", "", "", "", ""));
                // ARCH takes the destination position as its first operand and the top position as
                // its second.
                m_stepData[3].Operand1 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoDestPositionIdentifier)].PropertyValue);
                m_stepData[3].Operand2 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoTopPositionIdentifier)].PropertyValue);

                // The AVD common steps go in right after the title and push the three motion steps
                // back. If PropertyToAVDProgram yields two steps, the final order is title, AVD,
                // AVD, ACHZ, ATRG, ARCH. Doing this last keeps the fixed indices above valid.
                m_stepData.InsertRange(1, PropertyToAVDProgram());

                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// 出力変数があるか生成
        /// </summary>
        internal override bool GenerateStateUseOutPortVariable()
        {
            // Adds nothing of its own and returns whatever the base implementation decides.
            return base.GenerateStateUseOutPortVariable();
        }

        /// <summary>
        /// エラーチェック
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            // Keys are row indices in m_propertyDataFormat and values are messages; an empty
            // dictionary means every value passed.
            Dictionary<int, string> errorMessages = new Dictionary<int, string>();

            try
            {
                // エラーチェック用データを検証
                if (propertyData == null)
                {
                    throw new ArgumentNullException();
                }
                // The incoming data must have exactly the same rows, in the same order, as the
                // format list. Every later check reads the value and its limits at one shared
                // index from both collections, so a mismatch throws instead of being reported as a
                // message.
                if (propertyData.Count != m_propertyDataFormat.Count)
                {
                    throw new ArgumentException();
                }
                for (int i = 0; i < propertyData.Count; i++)
                {
                    // Identifiers are compared position by position, so the same rows in a
                    // different order are rejected too.
                    if (propertyData[i].PropertyIdentifier != m_propertyDataFormat[i].PropertyIdentifier)
                    {
                        throw new ArgumentException();
                    }
                }
                Collection<PropertyData> propertyDataChecked = propertyData;

                // アイテム毎にエラーチェック
                string errorMessage = string.Empty;

                // 目標高さ
                errorMessage = CheckNoDestPosition(propertyDataChecked);
                // An empty string from a check means the value is valid; any other text is
                // recorded under that row's index.
                if (errorMessage != string.Empty)
                {
                    errorMessages.Add(m_identifierIndexer.IndexOf(Properties.Resources.NoDestPositionIdentifier), errorMessage);
                    errorMessage = string.Empty;
                }

                // 上昇高さ（トップポジション）
                errorMessage = CheckNoTopPosition(propertyDataChecked);
                if (errorMessage != string.Empty)
                {
                    errorMessages.Add(m_identifierIndexer.IndexOf(Properties.Resources.NoTopPositionIdentifier), errorMessage);
                    errorMessage = string.Empty;
                }

                // 横移動開始位置
                errorMessage = CheckNoTrigger1Position(propertyDataChecked);
                if (errorMessage != string.Empty)
                {
                    errorMessages.Add(m_identifierIndexer.IndexOf(Properties.Resources.NoTrigger1PositionIdentifier), errorMessage);
                    errorMessage = string.Empty;
                }

                // 下降開始位置
                errorMessage = CheckNoTrigger2Position(propertyDataChecked);
                if (errorMessage != string.Empty)
                {
                    errorMessages.Add(m_identifierIndexer.IndexOf(Properties.Resources.NoTrigger2PositionIdentifier), errorMessage);
                    errorMessage = string.Empty;
                }

                // 格納アドレス（AVD-Ⅴ用共通）
                Dictionary<int, string> errorMessagesAvd = new Dictionary<int, string>();
                // The AVD common checks return their own index-to-message map, which is merged in.
                // Dictionary.Add throws ArgumentException if that map reports an index already
                // used above.
                errorMessagesAvd = CheckSetAvdData(propertyDataChecked);
                foreach (int errorMessageAvdKey in errorMessagesAvd.Keys)
                {
                    errorMessages.Add(errorMessageAvdKey, errorMessagesAvd[errorMessageAvdKey]);
                }

            }
            catch
            {
                throw;
            }

            return errorMessages;
        }

        /// <summary>
        /// エラーチェック（目標高さ）
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        internal string CheckNoDestPosition(Collection<PropertyData> propertyData)
        {
            // エラーチェック用データを取得
            int targetIndex;
            // PreparateValidationData returns the collection to check and, through targetIndex,
            // the row of this identifier. The same index is then used for the limits in
            // m_propertyDataFormat, so both collections must share one row order.
            Collection<PropertyData> propertyDataChecked = PreparateValidationData(propertyData, Properties.Resources.NoDestPositionIdentifier, out targetIndex);

            string errorMessage = string.Empty;

            // A blank entry is not range-checked and yields no message here.
            if (!string.IsNullOrEmpty(Convert.ToString(propertyDataChecked[targetIndex].PropertyValue)))
            {
                // プロパティの範囲外チェック
                if (Convert.ToDouble(propertyDataChecked[targetIndex].PropertyValue) < m_propertyDataFormat[targetIndex].PropertyMinValue ||
                    m_propertyDataFormat[targetIndex].PropertyMaxValue < Convert.ToDouble(propertyDataChecked[targetIndex].PropertyValue))
                {
                    errorMessage = Properties.Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[targetIndex].PropertyMinValue.ToString() + "-" + m_propertyDataFormat[targetIndex].PropertyMaxValue.ToString();
                }
            }

            return errorMessage;
        }

        /// <summary>
        /// エラーチェック（上昇高さ（トップポジション））
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        internal string CheckNoTopPosition(Collection<PropertyData> propertyData)
        {
            // エラーチェック用データを取得
            int targetIndex;
            // Same rules as CheckNoDestPosition, applied to the top-position row: blank is
            // accepted and limits are inclusive.
            Collection<PropertyData> propertyDataChecked = PreparateValidationData(propertyData, Properties.Resources.NoTopPositionIdentifier, out targetIndex);

            string errorMessage = string.Empty;

            if (!string.IsNullOrEmpty(Convert.ToString(propertyDataChecked[targetIndex].PropertyValue)))
            {
                // プロパティの範囲外チェック
                if (Convert.ToDouble(propertyDataChecked[targetIndex].PropertyValue) < m_propertyDataFormat[targetIndex].PropertyMinValue ||
                    m_propertyDataFormat[targetIndex].PropertyMaxValue < Convert.ToDouble(propertyDataChecked[targetIndex].PropertyValue))
                {
                    errorMessage = Properties.Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[targetIndex].PropertyMinValue.ToString() + "-" + m_propertyDataFormat[targetIndex].PropertyMaxValue.ToString();
                }
            }

            return errorMessage;
        }

        /// <summary>
        /// エラーチェック（横移動開始位置）
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        internal string CheckNoTrigger1Position(Collection<PropertyData> propertyData)
        {
            // エラーチェック用データを取得
            int targetIndex;
            // Same rules as CheckNoDestPosition, applied to the first trigger row.
            Collection<PropertyData> propertyDataChecked = PreparateValidationData(propertyData, Properties.Resources.NoTrigger1PositionIdentifier, out targetIndex);

            string errorMessage = string.Empty;

            if (!string.IsNullOrEmpty(Convert.ToString(propertyDataChecked[targetIndex].PropertyValue)))
            {
                // プロパティの範囲外チェック
                if (Convert.ToDouble(propertyDataChecked[targetIndex].PropertyValue) < m_propertyDataFormat[targetIndex].PropertyMinValue ||
                    m_propertyDataFormat[targetIndex].PropertyMaxValue < Convert.ToDouble(propertyDataChecked[targetIndex].PropertyValue))
                {
                    errorMessage = Properties.Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[targetIndex].PropertyMinValue.ToString() + "-" + m_propertyDataFormat[targetIndex].PropertyMaxValue.ToString();
                }
            }

            return errorMessage;
        }

        /// <summary>
        /// エラーチェック（下降開始位置）
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        internal string CheckNoTrigger2Position(Collection<PropertyData> propertyData)
        {
            // エラーチェック用データを取得
            int targetIndex;
            // Same rules as CheckNoDestPosition, applied to the second trigger row.
            Collection<PropertyData> propertyDataChecked = PreparateValidationData(propertyData, Properties.Resources.NoTrigger2PositionIdentifier, out targetIndex);

            string errorMessage = string.Empty;

            if (!string.IsNullOrEmpty(Convert.ToString(propertyDataChecked[targetIndex].PropertyValue)))
            {
                // プロパティの範囲外チェック
                if (Convert.ToDouble(propertyDataChecked[targetIndex].PropertyValue) < m_propertyDataFormat[targetIndex].PropertyMinValue ||
                    m_propertyDataFormat[targetIndex].PropertyMaxValue < Convert.ToDouble(propertyDataChecked[targetIndex].PropertyValue))
                {
                    errorMessage = Properties.Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[targetIndex].PropertyMinValue.ToString() + "-" + m_propertyDataFormat[targetIndex].PropertyMaxValue.ToString();
                }
            }

            return errorMessage;
        }

        /// <summary>
        /// プロパティデータ生成メソッド
        /// </summary>
        protected override void GeneratePropertyData()
        {
            // Rows are added in this order, and CheckError requires dialog data to come back in
            // the same order. Inserting or reordering rows changes every index the checks and
            // PropertyToProgram look up.
            m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.NoDestPositionIdentifier, null, Properties.Resources.NoDestPositionName, 18000, 1, 0, null, PropertyDataFormat.EditType.Num, true, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));
            m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.NoTopPositionIdentifier, null, Properties.Resources.NoTopPositionName, 18000, 1, 0, null, PropertyDataFormat.EditType.Num, true, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));
            m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.NoTrigger1PositionIdentifier, null, Properties.Resources.NoTrigger1PositionName, 18000, 1, 0, null, PropertyDataFormat.EditType.Num, true, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));
            m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.NoTrigger2PositionIdentifier, null, Properties.Resources.NoTrigger2PositionName, 18000, 1, 0, null, PropertyDataFormat.EditType.Num, true, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));
            // The Z-axis row is a combo whose stored value is an index into these eight
            // candidates; PropertyToProgram turns that index back into candidate text.
            m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.NoZAxisIdentifier, 2, Properties.Resources.NoZAxisName, 0, 0, 0, new List<string>() { Properties.Resources.NoZAxis001, Properties.Resources.NoZAxis002, Properties.Resources.NoZAxis003, Properties.Resources.NoZAxis004, Properties.Resources.NoZAxis005, Properties.Resources.NoZAxis006, Properties.Resources.NoZAxis007, Properties.Resources.NoZAxis008 }, PropertyDataFormat.EditType.Combo, true, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));

            // AVD-Ⅴ用共通データ生成メソッド
            GenerateAVDPropertyData();
        }

        /// <summary>
        /// 目標高さ
        /// </summary>
        internal string NoDestPosition
        {
            // Each property finds its row by identifier on every access, so it does not depend on
            // row position, and it returns the stored value as text.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoDestPositionIdentifier)].PropertyValue); }
            // The setter stores the string without any check; range checks happen only in
            // CheckError.
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoDestPositionIdentifier)].PropertyValue = value; }
        }

        /// <summary>
        /// 上昇高さ（トップポジション）
        /// </summary>
        internal string NoTopPosition
        {
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoTopPositionIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoTopPositionIdentifier)].PropertyValue = value; }
        }

        /// <summary>
        /// 横移動開始位置
        /// </summary>
        internal string NoTrigger1Position
        {
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoTrigger1PositionIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoTrigger1PositionIdentifier)].PropertyValue = value; }
        }

        /// <summary>
        /// 下降開始位置
        /// </summary>
        internal string NoTrigger2Position
        {
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoTrigger2PositionIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoTrigger2PositionIdentifier)].PropertyValue = value; }
        }

        /// <summary>
        /// Zバキューム制御用使用軸
        /// </summary>
        internal string NoZAxis
        {
            // This value is the selected index as text, not the candidate string. Set it to a
            // number from 0 to 7, or PropertyToProgram will throw.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoZAxisIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoZAxisIdentifier)].PropertyValue = value; }
        }
    }
}
