/*
 * Manages the dialog data for a push output, which consists of three numeric entries: a position,
 * a distance and a velocity. GeneratePropertyData creates these entries, and the NoPushPosition,
 * PushDistance and PushVelocity properties read and write them as text. CheckError verifies that
 * an edited list matches m_propertyDataFormat in length and identifier order, then range-checks
 * each value separately, so one call can report up to three errors. PropertyToProgram runs only
 * when m_isCompletedSetting is true and produces a title step, a PAPR step carrying distance and
 * velocity, and a PUSH step carrying the position.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Fenrorex.Sel.SelFunctionBlock;
using Fenrorex.Sel.Property.Properties;

namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// 押当て出力データ操作クラス。
    /// </summary>
    public sealed class PUSHPropertyDataManagement : BasePropertyDataManagement
    {
        /// <summary>
        /// 押当て出力データ操作クラスのコンストラクタ。
        /// </summary>
        /// <param name="typeController">コントローラーの種類を表す番号。</param>
        public PUSHPropertyDataManagement(byte typeController)
            : base(typeController)
        {
        }

        #region privateメソッド
        #region ステップデータ作成
        /// <summary>
        /// SEL-EDITステップデータを作成する。
        /// </summary>
        /// <returns>成功か失敗か。</returns>
        internal override bool PropertyToProgram()
        {
            // プロパティを元に編集内容をSEL言語に反映
            bool ret = false;

            // If setting is incomplete, the method returns false and leaves m_stepData untouched.
            if (m_isCompletedSetting == true)
            {
                // A new list replaces any earlier steps. Both steps are filled through indices 0
                // and 1 before the title is inserted, so the final order is title, PAPR, PUSH.
                m_stepData = new List<StepData>();
                // 押当のDOT移動距離
                m_stepData.Add(new StepData("", "", "", "PAPR", "", "", "", ""));
                // Distance and velocity become the PAPR step's first and second operands, and
                // Convert.ToString turns a null value into an empty operand.
                m_stepData[0].Operand1 = Convert.ToString(
                    m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(
                        Resources.PushDistanceIdentifier)].PropertyValue);
                m_stepData[0].Operand2 = Convert.ToString(
                    m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(
                        Resources.PushVelocityIdentifier)].PropertyValue);

                // 押当でない位置
                m_stepData.Add(new StepData("", "", "", "PUSH", "", "", "", ""));
                // The position is the PUSH step's only operand. This step sits at index 1 until
                // the title insert shifts it to index 2.
                m_stepData[1].Operand1 = Convert.ToString(
                    m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(
                        Resources.NoPushPositionIdentifier)].PropertyValue);

                //タイトルデータの生成
                m_stepData.Insert(0, new StepData(Resources.PUSHTitle));

                // Returns true without checking the values; range checks happen only in
                // CheckError.
                ret = true;

            }

            return ret;
        }
        #endregion
        #region SELコード（ファンクション変数為）設定領域搾取
        /// <summary>
        /// 入力ポート条件式内のファンクション変数のエリア番号有効フラグ設定
        /// </summary>
        /// <returns>設定結果（成功or失敗）を返す。</returns>
        internal override bool GenerateStateUseOutPortVariable()
        {
            // 搾取不要のため、basingで実施
            return base.GenerateStateUseOutPortVariable();
        }
        #endregion
        #region エラーチェック
        /// <summary>
        /// 入力されたデータのチェックを行う
        /// </summary>
        /// <param name="propertyData">プロパティデータリスト</param>
        /// <returns>エラー項目のインデックスとエラーメッセージ、エラーでない場合は空</returns>
        internal override Dictionary<int, string> CheckError(
            Collection<PropertyData> propertyData)
        {
            // Keys are entry positions and values are messages; an empty dictionary means all
            // three values passed.
            Dictionary<int, string> dicErrorData = new Dictionary<int, string>();

            try
            {
                // Structural mismatches are thrown rather than reported: null input, a different
                // entry count, or any identifier at a different position.
                if (propertyData == null)
                {
                    throw new ArgumentNullException();
                }
                if (propertyData.Count != m_propertyDataFormat.Count)
                {
                    throw new ArgumentException();
                }
                for (int iPropertyIndex = 0;
                   iPropertyIndex < propertyData.Count;
                   iPropertyIndex++)
                {
                    if (propertyData[iPropertyIndex].PropertyIdentifier
                         != m_propertyDataFormat[iPropertyIndex].PropertyIdentifier)
                    {
                        throw new ArgumentException();
                    }
                }

                string strErrorData = string.Empty;

                // 押当でない位置のチェック
                strErrorData = CheckNoPushPosition(propertyData);
                // The checks run independently, so a bad position does not stop the distance and
                // velocity checks. Each failure is stored under its own entry's position, giving
                // at most three keys.
                if (!strErrorData.Equals(string.Empty))
                {
                    dicErrorData.Add(m_identifierIndexer.IndexOf(
                                Resources.NoPushPositionIdentifier), strErrorData);
                    strErrorData = string.Empty;
                }

                // 押当のDOT移動距離のチェック
                strErrorData = CheckPushDistance(propertyData);
                if (!strErrorData.Equals(string.Empty))
                {
                    dicErrorData.Add(m_identifierIndexer.IndexOf(
                                Resources.PushDistanceIdentifier), strErrorData);
                    strErrorData = string.Empty;
                }

                // 速度のチェック
                strErrorData = CheckPushVelocity(propertyData);
                if (!strErrorData.Equals(string.Empty))
                {
                    dicErrorData.Add(m_identifierIndexer.IndexOf(
                                Resources.PushVelocityIdentifier), strErrorData);
                    strErrorData = string.Empty;
                }

            }
            catch
            {
                // The bare throw rethrows with the original stack trace, so a FormatException from
                // non-numeric text in any of the three values reaches the caller and no partial
                // dictionary is returned.
                throw;
            }
            return dicErrorData;

        }
        /// <summary>
        /// 押当でない位置(NoPushPosition)の値をチェックする
        /// </summary>
        /// <param name="propertyData">入力データ</param>
        /// <returns>文字列</returns>
        internal string CheckNoPushPosition(Collection<PropertyData> propertyData)
        {
            int iPropertyIndex = 0;

            // The position returned here is reused to read the limits from m_propertyDataFormat.
            // This is valid only while both lists share an order, which CheckError requires and a
            // direct caller must also keep.
            Collection<PropertyData> targetPropertyData =
                    PreparateValidationData(propertyData,
                    Resources.NoPushPositionIdentifier,
                    out iPropertyIndex);

            string sErrorMessage = string.Empty;

            // Blank or null text is accepted without a range check and yields an empty message.
            if (!string.IsNullOrEmpty(Convert.ToString(
                  targetPropertyData[iPropertyIndex].PropertyValue)))
            {
                if (Convert.ToDouble(targetPropertyData[iPropertyIndex].PropertyValue) <
                    m_propertyDataFormat[iPropertyIndex].PropertyMinValue ||
                    m_propertyDataFormat[iPropertyIndex].PropertyMaxValue <
                        Convert.ToDouble(targetPropertyData[iPropertyIndex].PropertyValue))
                {
                    // The message is the resource text, a line break and the range as min-max,
                    // such as "1-100" for limits of 1 and 100.
                    sErrorMessage = Resources.ErrorString001 + "\r\n" +
                                    m_propertyDataFormat[iPropertyIndex].PropertyMinValue + "-" +
                                    m_propertyDataFormat[iPropertyIndex].PropertyMaxValue;
                }
            }
            return sErrorMessage;
        }
        /// <summary>
        /// 押当のDOT移動距離(PushDistance)の値をチェックする
        /// </summary>
        /// <param name="propertyData">入力データ</param>
        /// <returns>文字列</returns>
        internal string CheckPushDistance(Collection<PropertyData> propertyData)
        {
            int iPropertyIndex = 0;

            // Same lookup as the position check, but for the distance identifier, so the limits
            // come from the distance entry.
            Collection<PropertyData> targetPropertyData =
                    PreparateValidationData(propertyData,
                    Resources.PushDistanceIdentifier,
                    out iPropertyIndex);

            string sErrorMessage = string.Empty;

            if (!string.IsNullOrEmpty(Convert.ToString(
                  targetPropertyData[iPropertyIndex].PropertyValue)))
            {
                // Same inclusive test, applied with the distance entry's own minimum and maximum.
                if (Convert.ToDouble(targetPropertyData[iPropertyIndex].PropertyValue) <
                    m_propertyDataFormat[iPropertyIndex].PropertyMinValue ||
                    m_propertyDataFormat[iPropertyIndex].PropertyMaxValue <
                        Convert.ToDouble(targetPropertyData[iPropertyIndex].PropertyValue))
                {
                    sErrorMessage = Resources.ErrorString001 + "\r\n" +
                                    m_propertyDataFormat[iPropertyIndex].PropertyMinValue + "-" +
                                    m_propertyDataFormat[iPropertyIndex].PropertyMaxValue;
                }
            }
            return sErrorMessage;

        }
        /// <summary>
        /// 速度(PushVelocity)の値をチェックする
        /// </summary>
        /// <param name="propertyData">入力データ</param>
        /// <returns>文字列</returns>
        internal string CheckPushVelocity(Collection<PropertyData> propertyData)
        {
            int iPropertyIndex = 0;

            // Same lookup again, this time for the velocity identifier.
            Collection<PropertyData> targetPropertyData =
                    PreparateValidationData(propertyData,
                    Resources.PushVelocityIdentifier,
                    out iPropertyIndex);

            string sErrorMessage = string.Empty;

            if (!string.IsNullOrEmpty(Convert.ToString(
                  targetPropertyData[iPropertyIndex].PropertyValue)))
            {
                // Inclusive range test against the velocity entry's limits; text that is not
                // numeric throws instead of producing a message.
                if (Convert.ToDouble(targetPropertyData[iPropertyIndex].PropertyValue) <
                    m_propertyDataFormat[iPropertyIndex].PropertyMinValue ||
                    m_propertyDataFormat[iPropertyIndex].PropertyMaxValue <
                        Convert.ToDouble(targetPropertyData[iPropertyIndex].PropertyValue))
                {
                    sErrorMessage = Resources.ErrorString001 + "\r\n" +
                                    m_propertyDataFormat[iPropertyIndex].PropertyMinValue + "-" +
                                    m_propertyDataFormat[iPropertyIndex].PropertyMaxValue;
                }

            }
            return sErrorMessage;
        }
        #endregion
        #endregion

        #region protected メソッド
        /// <summary>
        /// 押当て出力変数用データフォーマットを作る
        /// </summary>
        protected override void GeneratePropertyData()
        {
            // 押当でない位置
            m_propertyDataFormat.Add(new
                PropertyDataFormat(Resources.NoPushPositionIdentifier,
                                   null,
                                   Resources.NoPushPositionName,
                                   18000,
                                   1,
                                   0,
                                   null,
                                   PropertyDataFormat.EditType.Num,
                                   true,
                                   null,
                                   PropertyDataFormat.LinkOpeType.Equal,
                                   null,
                                   true
                                  ));

            // 押当のDOT移動距離
            m_propertyDataFormat.Add(new
                PropertyDataFormat(Resources.PushDistanceIdentifier,
                                   null,
                                   Resources.PushDistanceName,
                                   999.999,
                                   0.001,
                                   3,
                                   null,
                                   PropertyDataFormat.EditType.Num,
                                   true,
                                   null,
                                   PropertyDataFormat.LinkOpeType.Equal,
                                   null,
                                   true
                                  ));
            // 速度
            m_propertyDataFormat.Add(new
                PropertyDataFormat(Resources.PushVelocityIdentifier,
                                   null,
                                   Resources.PushVelocityName,
                                   9999,
                                   1,
                                   0,
                                   null,
                                   PropertyDataFormat.EditType.Num,
                                   true,
                                   null,
                                   PropertyDataFormat.LinkOpeType.Equal,
                                   null,
                                   true
                                  ));

        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 押当でない位置を取得・設定する。
        /// </summary>
        internal string NoPushPosition
        {
            get
            {
                // A null value reads as an empty string, which the range check treats as valid.
                return Convert.ToString(
                                m_propertyDataFormat[
                                    m_identifierIndexer.IndexOf(
                                        Resources.NoPushPositionIdentifier)
                                        ].PropertyValue);
            }
            set
            {
                // Stores the text as given; it is parsed only when CheckNoPushPosition runs.
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(
                        Resources.NoPushPositionIdentifier)
                        ].PropertyValue = value;
            }
        }
        /// <summary>
        /// 押当のDOT移動距離を取得・設定する。
        /// </summary>
        internal string PushDistance
        {
            get
            {
                // The value is returned as text; PropertyToProgram copies the same text into the
                // PAPR step's first operand.
                return Convert.ToString(
                                m_propertyDataFormat[
                                    m_identifierIndexer.IndexOf(
                                        Resources.PushDistanceIdentifier)
                                        ].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(
                        Resources.PushDistanceIdentifier)
                        ].PropertyValue = value;
            }
        }
        /// <summary>
        /// 速度を取得・設定する。
        /// </summary>
        internal string PushVelocity
        {
            get
            {
                // The value is returned as text; PropertyToProgram copies the same text into the
                // PAPR step's second operand.
                return Convert.ToString(
                                m_propertyDataFormat[
                                    m_identifierIndexer.IndexOf(
                                        Resources.PushVelocityIdentifier)
                                        ].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(
                        Resources.PushVelocityIdentifier)
                        ].PropertyValue = value;
            }
        }




        #endregion

    }
}
