/*
 * Manages the properties for an MVPS sequence of up to MaxMovements moves on top of the SAVD base.
 * GeneratePropertyData lays out a move-count combo, then a move-type combo and a position number
 * for each of the five moves, then the AVD properties. That layout is also the order CheckError
 * demands of submitted data. The count combo's selected candidate, parsed as an integer, decides
 * how many moves are validated and emitted. PropertyToProgram emits a MOVP or MOVL step per move
 * after a title and the AVD steps, and SetPropertyDialogData and GetPropertyDialogData reach
 * single values by identifier.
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
    /// MVPSPropertyDataManagement A PropertyDataManagement class for MVPS transfer resources that inherit the SAVD transfer resource.
    /// </summary>
    public sealed class MVPSPropertyDataManagement : SAVDPropertyDataManagement
    {
        /// <summary>
        /// Max movements
        /// </summary>
        public static readonly int MaxMovements = 5;
        /// <summary>
        /// Initializes a new instance of the MVPSPropertyDataManagement class for the specified type of controller.
        /// </summary>
        /// <param name="typeController">Type of solenoid valve mode</param>
        public MVPSPropertyDataManagement(byte typeController) : base(typeController)
        {
        }
        /// <summary>
        /// Returns false without touching m_stepData until settings are complete.
        /// </summary>
        internal override bool PropertyToProgram()
        {
            bool isComplete = false;

            if (m_isCompletedSetting)
            {
                int countMove = m_identifierIndexer.IndexOf(Resources.CountMoveIdentifier);
                // The stored value is the combo index, not the count: the candidate string at that
                // index is parsed as the number of moves, so index 2 uses the third candidate.
                int count = Convert.ToInt32(m_propertyDataFormat[countMove].PropertyCandidate[Convert.ToInt32(m_propertyDataFormat[countMove].PropertyValue)]);

                m_stepData = new List<StepData>();

                // Only the first count moves produce steps, and moves above the count are ignored
                // even if they hold values; with count 3 and types 0, 1, 0 the result is MOVP,
                // MOVL, MOVP.
                for (int i = 1; i <= count; ++i)
                {
                    // Type index 0 gives MOVP and any other index gives MOVL.
                    if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeMoveIdentifier + i.ToString())].PropertyValue).Equals(0))
                    {
                        m_stepData.Add(new StepData("", "", "", "MOVP", "", "", "", ""));
                    }
                    else
                    {
                        m_stepData.Add(new StepData("", "", "", "MOVL", "", "", "", ""));
                    }
                    // m_stepData[i - 1] is the step just added, because the list holds only move
                    // steps until the AVD steps are inserted below.
                    m_stepData[i - 1].Operand1 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoPositionIdentifier + i.ToString())].PropertyValue);
                }

                // The AVD steps and then the title go in front, so the final order is title, AVD
                // steps, then the moves in order.
                m_stepData.InsertRange(0, this.PropertyToAVDProgram());
                m_stepData.Insert(0, new StepData(Resources.MVPSTitle));

                isComplete = true;
            }

            return isComplete;
        }

        /// <summary>
        /// Adds nothing to the base behavior; the moves define no output ports of their own.
        /// </summary>
        internal override bool GenerateStateUseOutPortVariable()
        {
            return base.GenerateStateUseOutPortVariable();
        }

        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            Dictionary<int, string> error = new Dictionary<int, string>();

            try
            {
                // A null collection, a count mismatch or any identifier out of order throws, so
                // indices from m_identifierIndexer also address propertyData.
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
                int countMove = m_identifierIndexer.IndexOf(Resources.CountMoveIdentifier);
                // Unlike PropertyToProgram, the count here comes from the submitted value rather
                // than the stored one, so validation follows the data being checked.
                int count = Convert.ToInt32(m_propertyDataFormat[countMove].PropertyCandidate[Convert.ToInt32(propertyData[countMove].PropertyValue)]);

                // Positions of moves beyond the count are not checked, and each failing position
                // is keyed by its own index.
                for (int i = 1; i <= count; ++i)
                {
                    localError = CheckNoPosition(propertyData, i.ToString());
                    if (localError != string.Empty)
                    {
                        error.Add(m_identifierIndexer.IndexOf(Resources.NoPositionIdentifier + i.ToString()), localError);
                        localError = string.Empty;
                    }
                }

                // AVD errors are added to the same map after the position errors.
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
        /// Invalidate the indicated value. Internal Processing
        /// </summary>
        /// <param name="propertyData">Property data</param>
        /// <param name="index">Position index</param>
        /// <returns>string:It is "string.Empty" when there is no error.
        ///Otherwise, the error character string.</returns>
        internal string CheckNoPosition(Collection<PropertyData> propertyData, string index)
        {
            int localIndex;
            // The move number is appended to the identifier, so index "3" checks the third move's
            // position.
            Collection<PropertyData> data = PreparateValidationData(propertyData, Resources.NoPositionIdentifier + index, out localIndex);
            string error = string.Empty;

            // emptyならエラーなし
            if (!string.IsNullOrEmpty(Convert.ToString(data[localIndex].PropertyValue)))
            {
                if (Convert.ToDouble(data[localIndex].PropertyValue) < m_propertyDataFormat[localIndex].PropertyMinValue || m_propertyDataFormat[localIndex].PropertyMaxValue < Convert.ToDouble(data[localIndex].PropertyValue))
                {
                    error = Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[localIndex].PropertyMinValue + "-" + m_propertyDataFormat[localIndex].PropertyMaxValue;
                }
            }
            return error;
        }
        /// <summary>
        /// CountMove Number of movements
        /// </summary>
        internal string CountMove
        {
            get
            {
                // Returns the combo index as a string, not the number of moves.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.CountMoveIdentifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.CountMoveIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// SetPropertyDialogData Training data settings
        /// </summary>
        /// <param name="propertyIdentifier">Property identifier</param>
        /// <param name="value">設定する値</param>
        internal void SetPropertyDialogData(string propertyIdentifier, string value)
        {
            // An unknown identifier makes the call return without effect rather than throwing.
            if (m_identifierIndexer.IndexOf(propertyIdentifier) < 0)
            {
                return;         // プロパティ識別子不正
            }

            try
            {
                PropertyData propertyData = new PropertyData(propertyIdentifier, value);
                // The value is stored only when the format's CheckPropertyData accepts it; any
                // exception is swallowed, which leaves the old value in place.
                if (m_propertyDataFormat[m_identifierIndexer.IndexOf(propertyIdentifier)].CheckPropertyData(propertyData))
                {
                    m_propertyDataFormat[m_identifierIndexer.IndexOf(propertyIdentifier)].PropertyValue = value;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// GetPropertyDataData Training data acquisition
        /// </summary>
        /// <param name="propertyIdentifier">Property identifier</param>
        internal string GetPropertyDialogData(string propertyIdentifier)
        {
            string returnValue = string.Empty;

            // An unknown identifier yields an empty string.
            if (m_identifierIndexer.IndexOf(propertyIdentifier) < 0)
            {
                return returnValue;         // プロパティ識別子不正
            }

            // A null value also comes back as an empty string.
            return Convert.ToString( m_propertyDataFormat[m_identifierIndexer.IndexOf(propertyIdentifier)].PropertyValue);
        }
        /// <summary>
        /// GeneratePropertyData Create property data.
        /// </summary>
        protected override void GeneratePropertyData()
        {
            // Defaults to index 0, the first count candidate.
            m_propertyDataFormat.Add(new PropertyDataFormat(
                        Resources.CountMoveIdentifier,              // 識別子
                        0,                                          // 属性値
                        Resources.CountMoveName,                    // 名称
                        0,                                          // Max値
                        0,                                          // Min値
                        0,                                          // 小数点桁
                        new List<string> {Resources.CountMove001, Resources.CountMove002,
                        Resources.CountMove003,Resources.CountMove004,Resources.CountMove005},
                                                                    // 要素リスト
                        PropertyDataFormat.EditType.Combo,          // 編集タイプ
                        true,                                       // 編集可否
                        null,                                       // 連係識別子
                        PropertyDataFormat.LinkOpeType.Equal,       // 演算子
                        null,                                       // 制御値
                        true,                                       // 出力フラグ
                        ""));                                       // 学習フォーマット

            // Entries are added as type then position for each move, so move i's type sits at
            // index 2i-1 and its position at 2i, counting from the count combo at 0.
            for (int i = 1; i <= MaxMovements; i++)
            {
                // Each type and position is linked to the count combo with GreaterThan and control
                // value i-2, which is -1 for the first move and 3 for the fifth, so the threshold
                // rises by one per move.
                m_propertyDataFormat.Add(new PropertyDataFormat(
                            Resources.TypeMoveIdentifier + i,             // 識別子
                            0,                                          // 属性値
                            string.Format(Resources.TypeMoveName, i),                  // 名称
                            0,                                          // Max値
                            0,                                          // Min値
                            0,                                          // 小数点桁
                            new List<string>{Resources.TypeMove001, Resources.TypeMove002},
                                                                        // 要素リスト
                            PropertyDataFormat.EditType.Combo,          // 編集タイプ
                            true,                                       // 編集可否
                            Resources.CountMoveIdentifier,              // 連係識別子
                            PropertyDataFormat.LinkOpeType.GreaterThan, // 演算子
                            i-2,                                        // 制御値
                            true,                                       // 出力フラグ
                            ""));                                       // 学習フォーマット
                // Positions start null, which CheckNoPosition treats as no error and
                // PropertyToProgram emits as an empty operand.
                m_propertyDataFormat.Add(new PropertyDataFormat(
                            Resources.NoPositionIdentifier+i,             // 識別子
                            null,                                       // 属性値
                            string.Format(Resources.NoPositionName, i),               // 名称
                            18000,                                      // Max値
                            1,                                          // Min値
                            0,                                          // 小数点桁
                            null,                                       // 要素リスト
                            PropertyDataFormat.EditType.Num,            // 編集タイプ
                            true,                                       // 編集可否
                            Resources.CountMoveIdentifier,              // 連係識別子
                            PropertyDataFormat.LinkOpeType.GreaterThan, // 演算子
                            i - 2,                                      // 制御値
                            true,                                       // 出力フラグ
                            ""));                                       // 学習フォーマット
            }

            // SAVD
            this.GenerateAVDPropertyData();
        }
    }
}
