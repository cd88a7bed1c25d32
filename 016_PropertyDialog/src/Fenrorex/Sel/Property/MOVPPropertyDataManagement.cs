/*
 * Manages the properties for a single MOVP move step on top of the SAVD base, adding one numeric
 * position number (1 to 18000) ahead of the properties that GenerateAVDPropertyData creates.
 * CheckError first checks that the submitted data matches the stored format in count and in
 * identifier order. It then validates the position and merges in the errors from the base AVD
 * check. Once m_isCompletedSetting is set, PropertyToProgram turns the stored values into step
 * data: a title step, the AVD steps, then the MOVP step carrying the position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrorex.Sel.SelFunctionBlock;
using Fenrorex.Sel.Property.ErrorCheck;
using Fenrorex.Sel.Property.Properties;
using System.Collections.ObjectModel;

namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// A PropertyDataManagement class for MOVP transfer resources that inherit the SAVD transfer resource.
    /// </summary>
    public sealed class MOVPPropertyDataManagement : SAVDPropertyDataManagement
    {
        /// <summary>
        /// Initializes a new instance of the MOVPPropertyDataManagement class for the specified type of controller.
        /// </summary>
        /// <param name="typeController">Type of solenoid valve mode</param>
        public MOVPPropertyDataManagement(byte typeController) : base(typeController)
        {
        }
        /// <summary>
        /// Builds the step list only when settings are complete; otherwise it returns false and
        /// leaves m_stepData as it was.
        /// </summary>
        internal override bool PropertyToProgram()
        {
            bool isComplete = false;

            if (m_isCompletedSetting)
            {
                m_stepData = new List<StepData>();

                // The MOVP step is created first so it can be addressed as index 0; the insertions
                // below push it to the end of the list.
                m_stepData.Add(new StepData("", "", "", "MOVP", "", "", "", ""));
                // A null position, the format's default, becomes an empty operand, because
                // Convert.ToString of a null object yields an empty string.
                m_stepData[0].Operand1 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoPositionIdentifier)].PropertyValue);

                // AVD steps go in front of the move, and then the title goes in front of
                // everything, giving title, AVD steps, MOVP.
                m_stepData.InsertRange(0,this.PropertyToAVDProgram());

                m_stepData.Insert(0, new StepData(Resources.MOVPTitle));

                isComplete = true;
            }

            return isComplete;
        }
        /// <summary>
        /// Adds nothing to the base behavior, since the only property this class adds is the
        /// position number.
        /// </summary>
        internal override bool GenerateStateUseOutPortVariable()
        {
            return base.GenerateStateUseOutPortVariable();
        }
        /// <summary>
        /// Returns a map from property index to error text; an empty map means the data passed.
        /// </summary>
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            Dictionary<int, string> error = new Dictionary<int, string>();

            try
            {
                // A null collection, a count mismatch or any identifier out of order throws, so
                // every index taken from m_identifierIndexer below addresses the same entry in
                // propertyData.
                if (propertyData == null)
                {
                    throw new ArgumentNullException();
                }

                if (propertyData.Count != m_propertyDataFormat.Count)
                {
                    throw new ArgumentException();
                }

                for (int i = 0; i < propertyData.Count; ++i)
                {
                    if (propertyData[i].PropertyIdentifier != m_propertyDataFormat[i].PropertyIdentifier)
                    {
                        throw new ArgumentException();
                    }
                }

                string localError = string.Empty;

                // A position error is keyed by the position's index so the caller can tie the
                // message to that field.
                localError = CheckNoPosition(propertyData);
                if (localError != string.Empty)
                {
                    error.Add(m_identifierIndexer.IndexOf(Resources.NoPositionIdentifier), localError);
                    localError = string.Empty;
                }

                // AVD errors are merged after the position error; Dictionary.Add throws if the
                // base check reports an index already present.
                Dictionary<int, string> componentError = CheckSetAvdData(propertyData);
                foreach (int key in componentError.Keys)
                {
                    error.Add(key, componentError[key]);
                }
            }
            catch
            {
                throw;
            }

            return error;
        }
        /// <summary>
        /// Invalidate the indicated value.
        /// </summary>
        /// <param name="propertyData">Property data</param>
        /// <returns>string:It is "string.Empty" when there is no error.
        ///Otherwise, the error character string.</returns>
        internal string CheckNoPosition(Collection<PropertyData> propertyData)
        {
            int index;
            // The data to check and the position's index within it come from
            // PreparateValidationData.
            Collection<PropertyData> data = PreparateValidationData(propertyData, Resources.NoPositionIdentifier, out index);
            string error = string.Empty;

            // emptyならエラーなし
            if (!string.IsNullOrEmpty(Convert.ToString(data[index].PropertyValue)))
            {
                if (Convert.ToDouble(data[index].PropertyValue) < m_propertyDataFormat[index].PropertyMinValue || m_propertyDataFormat[index].PropertyMaxValue < Convert.ToDouble(data[index].PropertyValue))
                {
                    error = Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[index].PropertyMinValue + "-" + m_propertyDataFormat[index].PropertyMaxValue;
                }
            }
            return error;
        }
        /// <summary>
        /// GeneratePropertyData Create property data.
        /// </summary>
        protected override void GeneratePropertyData()
        {
            // The position is added before the AVD properties, so it is the first entry and
            // CheckError expects it first in the submitted data.
            m_propertyDataFormat.Add(new PropertyDataFormat(
                        Resources.NoPositionIdentifier,             // 識別子
                        null,                                       // 属性値
                        Resources.NoPositionName_MOVE,              // 名称
                        18000,                                      // Max値
                        1,                                          // Min値
                        0,                                          // 小数点桁
                        null,                                       // 要素リスト
                        PropertyDataFormat.EditType.Num,            // 編集タイプ
                        true,                                       // 編集可否
                        null,                                       // 連係識別子
                        PropertyDataFormat.LinkOpeType.Equal,       // 演算子
                        null,                                       // 制御値
                        true,                                       // 出力フラグ
                        ""));                                       // 学習フォーマット

            this.GenerateAVDPropertyData();
        }
        /// <summary>
        /// NoPosition Point number
        /// </summary>
        internal string NoPosition
        {
            get
            {
                // Reads back an empty string while the value is still null.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoPositionIdentifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoPositionIdentifier)].PropertyValue = value;
            }
        }
    }
}
