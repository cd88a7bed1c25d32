/*
 * Manages the dialog data for a PBND step, which is a fixed list of eight axis check boxes
 * followed by one numeric band value. GeneratePropertyData builds this list in an order that the
 * other methods index into directly. The dialog reads and writes the entries through the Axis,
 * IsEnableAxis and PEndBand properties, and each property finds its entry's position through
 * m_identifierIndexer. CheckError first confirms that an edited copy of the list matches
 * m_propertyDataFormat in length and identifier order, then range-checks the band value.
 * PropertyToProgram runs only when m_isCompletedSetting is true and produces a title step plus one
 * PBND step whose first operand is an axis bit pattern.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Fenrorex.Common.SelFunctionBlock.Management;
using Fenrorex.Sel.Property.Properties;
using Fenrorex.Sel.SelFunctionBlock;

namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// 出解せん範囲データ操作クラス。
    /// </summary>
    public sealed class PBNDPropertyDataManagement : BasePropertyDataManagement
    {
        /// <summary>
        /// ファンクション変数設定ダイアログデータマネージャクラスのコンストラクタ。
        /// </summary>
        /// <param name="typeController">コントローラーの種類を表す番号。</param>
        public PBNDPropertyDataManagement(byte typeController) : base(typeController)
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

            // When setting is not complete, the method returns false and leaves m_stepData as it
            // was, so callers must check the result before reading the steps.
            if (m_isCompletedSetting == true)
            {
                // Bit mask of the selected axes, where bit n stands for the entry at index n. Only
                // indices 0 to 7 can contribute, so the result stays between 0 and 255.
                int iBits = 0;
                // A fresh list replaces any earlier result, so repeated calls never accumulate
                // steps.
                m_stepData = new List<StepData>();
                m_stepData.Add(new
                    StepData("", "", "", "PBND", "", "", "", ""));
                // 第一オペランド(ビットの立ちをビット演算で算出)
                for (int iPropertyIndex = 0;
                   iPropertyIndex < 8;
                   iPropertyIndex++)
                {
                    // Entries 0 to 7 must be the eight axis check boxes in the order
                    // GeneratePropertyData adds them. The IsEnabled test comes first, so the cast
                    // to bool is reached only for enabled entries, and for those PropertyValue
                    // must hold a boxed bool or the cast throws. Example: with axes 1 and 3
                    // checked and enabled, the mask is 1 + 4 = 5.
                    if (m_propertyDataFormat[iPropertyIndex].IsEnabled &&
                       (bool)m_propertyDataFormat[iPropertyIndex].PropertyValue)
                    {
                        // 2 の iPropertyIndex 乗 を足しこんでいく
                        iBits = iBits + (1 << iPropertyIndex);
                    }
                }
                // The mask is written as a base-2 string with no leading zeros: 5 becomes "101",
                // axis 8 alone gives "10000000", and no axis selected gives "0".
                m_stepData[0].Operand1 = Convert.ToString(iBits, 2);
                // The band value is copied as text, and Convert.ToString turns a null value into
                // an empty operand instead of throwing.
                m_stepData[0].Operand2 = Convert.ToString(
                    m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(Resources.PendBandIdentifier)].PropertyValue);

                //タイトルデータの生成
                m_stepData.Insert(0, new StepData(Resources.PBNDTitle));

                // The title step has been inserted in front by now, so the result holds the title
                // at index 0 and the PBND step at index 1. The operands had to be set through
                // index 0 before that insert, because afterwards index 0 is the title.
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
            // Keys are entry positions in m_propertyDataFormat and values are messages; an empty
            // dictionary means the input passed.
            Dictionary<int, string> dicErrorData = new Dictionary<int, string>();

            try
            {
                // Null input, a different entry count, or any identifier at a different position
                // is thrown as a caller error rather than reported in the dictionary.
                if (propertyData == null)
                {
                    throw new ArgumentNullException();
                }
                if (propertyData.Count != m_propertyDataFormat.Count)
                {
                    throw new ArgumentException();
                }
                // Comparing identifiers position by position ensures that one index names the same
                // entry in both propertyData and m_propertyDataFormat, which the later lookups in
                // CheckPEndBand rely on.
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

                // 出解範囲(PEndBand)のチェック
                strErrorData = CheckPEndBand(propertyData);
                // Only the band value is range-checked; the axis check boxes get no validation
                // here.
                if (!strErrorData.Equals(string.Empty))
                {
                    // The error is keyed by the position that m_identifierIndexer returns for the
                    // band identifier, so the caller can tell which entry failed.
                    dicErrorData.Add(m_identifierIndexer.IndexOf(
                                Resources.PendBandIdentifier), strErrorData);
                }
            }
            catch
            {
                throw;
            }
            return dicErrorData;

        }
        /// <summary>
        /// 出解範囲(PEndBand)の値をチェックする
        /// </summary>
        /// <param name="propertyData">入力データ</param>
        /// <returns>文字列</returns>
        internal string CheckPEndBand(Collection<PropertyData> propertyData = null)
        {
            // PreparateValidationData supplies both the collection to test and the band entry's
            // position in it. The same position is then used to read the limits from
            // m_propertyDataFormat, which is valid only if both lists share an order, as
            // CheckError enforces. A direct caller must keep that order too.
            int iPropertyIndex = 0;

            Collection<PropertyData> targetPropertyData =
                    PreparateValidationData(propertyData,
                    Resources.PendBandIdentifier,
                    out iPropertyIndex);

            string sErrorMessage = string.Empty;

            // A null or empty value is not an error and returns an empty message; only non-empty
            // text is parsed and range-checked.
            if (!string.IsNullOrEmpty(Convert.ToString(
                  targetPropertyData[iPropertyIndex].PropertyValue)))
            {
                if (Convert.ToDouble(targetPropertyData[iPropertyIndex].PropertyValue) <
                    m_propertyDataFormat[iPropertyIndex].PropertyMinValue ||
                    m_propertyDataFormat[iPropertyIndex].PropertyMaxValue <
                        Convert.ToDouble(targetPropertyData[iPropertyIndex].PropertyValue))
                {
                    // The message is the resource text, a line break, then the allowed range as
                    // min-max. For example, limits of 0.5 and 10 append "0.5-10". The numbers are
                    // formatted with the current culture.
                    sErrorMessage = Resources.ErrorString001 + "\r\n" +
                                    m_propertyDataFormat[iPropertyIndex].PropertyMinValue + "-" +
                                    m_propertyDataFormat[iPropertyIndex].PropertyMaxValue;
                }
            }
            // An empty string means the value is in range or blank.
            return sErrorMessage;
        }

        #endregion
        #endregion

        #region protected メソッド
        /// <summary>
        /// 出解せん範囲変数用データフォーマットを作る
        /// </summary>
        protected override void GeneratePropertyData()
        {
            // Axes 1 to 4 always pass true as their last constructor argument, while axes 5 to 8
            // pass this flag, so it changes only those four entries.
            bool isLinear = true;
            // The byte given to the constructor is reinterpreted as the controller enum. Any value
            // that matches neither compared member leaves isLinear true.
            CommonDefine.TypeController type = (CommonDefine.TypeController)m_typeController;

            // 特定のコントローラならリニアとロータリーの混在を認めない
            if ((type == CommonDefine.TypeController.IA_101_X_MWAQ) ||
                (type == CommonDefine.TypeController.IA_101_X_MWAP))
            {
                // For these two controller types, axes 5 to 8 are created with false as their last
                // argument, unlike axes 1 to 4. The append order of all nine entries is fixed:
                // indices 0 to 7 are the axes and the band follows. PropertyToProgram's loop and
                // CheckError's order check depend on this.
                isLinear = false;
            }

            //リスト積込み
            //軸1
            m_propertyDataFormat.Add(new
                PropertyDataFormat(Resources.Axis01Identifier,
                                   true,
                                   Resources.Axis01Name,
                                   0,//対象外のため不要
                                   0,//対象外のため不要
                                   0,//対象外のため不要
                                   null,
                                   PropertyDataFormat.EditType.Check,
                                   true,
                                   null,
                                   PropertyDataFormat.LinkOpeType.Equal,
                                   null,
                                   true
                                  ));
            //軸2
            m_propertyDataFormat.Add(new
                PropertyDataFormat(Resources.Axis02Identifier,
                                   true,
                                   Resources.Axis02Name,
                                   0,//対象外のため不要
                                   0,//対象外のため不要
                                   0,//対象外のため不要
                                   null,
                                   PropertyDataFormat.EditType.Check,
                                   true,
                                   null,
                                   PropertyDataFormat.LinkOpeType.Equal,
                                   null,
                                   true
                                  ));
            //軸3
            m_propertyDataFormat.Add(new
                PropertyDataFormat(Resources.Axis03Identifier,
                                   true,
                                   Resources.Axis03Name,
                                   0,//対象外のため不要
                                   0,//対象外のため不要
                                   0,//対象外のため不要
                                   null,
                                   PropertyDataFormat.EditType.Check,
                                   true,
                                   null,
                                   PropertyDataFormat.LinkOpeType.Equal,
                                   null,
                                   true
                                  ));
            //軸4
            m_propertyDataFormat.Add(new
                PropertyDataFormat(Resources.Axis04Identifier,
                                   true,
                                   Resources.Axis04Name,
                                   0,//対象外のため不要
                                   0,//対象外のため不要
                                   0,//対象外のため不要
                                   null,
                                   PropertyDataFormat.EditType.Check,
                                   true,
                                   null,
                                   PropertyDataFormat.LinkOpeType.Equal,
                                   null,
                                   true
                                  ));
            //軸5
            m_propertyDataFormat.Add(new
                PropertyDataFormat(Resources.Axis05Identifier,
                                   true,
                                   Resources.Axis05Name,
                                   0,//対象外のため不要
                                   0,//対象外のため不要
                                   0,//対象外のため不要
                                   null,
                                   PropertyDataFormat.EditType.Check,
                                   true,
                                   null,
                                   PropertyDataFormat.LinkOpeType.Equal,
                                   null,
                                   isLinear
                                  ));
            //軸6
            m_propertyDataFormat.Add(new
                PropertyDataFormat(Resources.Axis06Identifier,
                                   true,
                                   Resources.Axis06Name,
                                   0,//対象外のため不要
                                   0,//対象外のため不要
                                   0,//対象外のため不要
                                   null,
                                   PropertyDataFormat.EditType.Check,
                                   true,
                                   null,
                                   PropertyDataFormat.LinkOpeType.Equal,
                                   null,
                                   isLinear
                                  ));
            //軸7
            m_propertyDataFormat.Add(new
                PropertyDataFormat(Resources.Axis07Identifier,
                                   true,
                                   Resources.Axis07Name,
                                   0,//対象外のため不要
                                   0,//対象外のため不要
                                   0,//対象外のため不要
                                   null,
                                   PropertyDataFormat.EditType.Check,
                                   true,
                                   null,
                                   PropertyDataFormat.LinkOpeType.Equal,
                                   null,
                                   isLinear
                                  ));
            //軸8
            m_propertyDataFormat.Add(new
                PropertyDataFormat(Resources.Axis08Identifier,
                                   true,
                                   Resources.Axis08Name,
                                   0,//対象外のため不要
                                   0,//対象外のため不要
                                   0,//対象外のため不要
                                   null,
                                   PropertyDataFormat.EditType.Check,
                                   true,
                                   null,
                                   PropertyDataFormat.LinkOpeType.Equal,
                                   null,
                                   isLinear
                                  ));
            // 出解範囲
            m_propertyDataFormat.Add(new
                PropertyDataFormat(Resources.PendBandIdentifier,
                                   null,
                                   Resources.PendBandName,
                                   9999.999,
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

        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 軸1の選択状態を取得・設定する。
        /// </summary>
        internal bool Axis1
        {
            get
            {
                // Finds the axis entry by identifier rather than by a fixed index.
                // Convert.ToBoolean gives false for a null value, so an unset box reads as
                // unchecked.
                return Convert.ToBoolean(
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(Resources.Axis01Identifier)].PropertyValue);
            }

            set
            {
                // Stores a boxed bool, which is the type PropertyToProgram's cast expects for an
                // enabled axis.
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(Resources.Axis01Identifier)].PropertyValue = value;
            }
        }


        /// <summary>
        /// 軸2の選択状態を取得・設定する。
        /// </summary>
        internal bool Axis2
        {
            get
            {
                return Convert.ToBoolean(
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(Resources.Axis02Identifier)].PropertyValue);
            }

            set
            {
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(Resources.Axis02Identifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 軸3の選択状態を取得・設定する。
        /// </summary>
        internal bool Axis3
        {
            get
            {
                return Convert.ToBoolean(
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(Resources.Axis03Identifier)].PropertyValue);
            }

            set
            {
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(Resources.Axis03Identifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 軸4の選択状態を取得・設定する。
        /// </summary>
        internal bool Axis4
        {
            get
            {
                return Convert.ToBoolean(
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(Resources.Axis04Identifier)].PropertyValue);
            }

            set
            {
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(Resources.Axis04Identifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 軸5の選択状態を取得・設定する。
        /// </summary>
        internal bool Axis5
        {
            get
            {
                // Axis 5 is the first entry built with isLinear, so its last constructor argument
                // depends on the controller type. Reading and writing work the same as for axes 1
                // to 4.
                return Convert.ToBoolean(
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(Resources.Axis05Identifier)].PropertyValue);
            }

            set
            {
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(Resources.Axis05Identifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 軸6の選択状態を取得・設定する。
        /// </summary>
        internal bool Axis6
        {
            get
            {
                return Convert.ToBoolean(
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(Resources.Axis06Identifier)].PropertyValue);
            }

            set
            {
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(Resources.Axis06Identifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 軸7の選択状態を取得・設定する。
        /// </summary>
        internal bool Axis7
        {
            get
            {
                return Convert.ToBoolean(
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(Resources.Axis07Identifier)].PropertyValue);
            }

            set
            {
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(Resources.Axis07Identifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 軸8の選択状態を取得・設定する。
        /// </summary>
        internal bool Axis8
        {
            get
            {
                return Convert.ToBoolean(
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(Resources.Axis08Identifier)].PropertyValue);
            }

            set
            {
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(Resources.Axis08Identifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 軸1が有効かを取得する。
        /// </summary>
        internal bool IsEnableAxis1
        {
            get
            {
                // Reports the entry's IsEnabled flag. PropertyToProgram leaves out any axis whose
                // flag is false, even when its box is checked.
                return Convert.ToBoolean(
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(Resources.Axis01Identifier)].IsEnabled);
            }
        }


        /// <summary>
        /// 軸2が有効かを取得する。
        /// </summary>
        internal bool IsEnableAxis2
        {
            get
            {
                return Convert.ToBoolean(
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(Resources.Axis02Identifier)].IsEnabled);
            }

        }

        /// <summary>
        /// 軸3が有効かを取得する。
        /// </summary>
        internal bool IsEnableAxis3
        {
            get
            {
                return Convert.ToBoolean(
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(Resources.Axis03Identifier)].IsEnabled);
            }

        }

        /// <summary>
        /// 軸4が有効かを取得する。
        /// </summary>
        internal bool IsEnableAxis4
        {
            get
            {
                return Convert.ToBoolean(
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(Resources.Axis04Identifier)].IsEnabled);
            }

        }

        /// <summary>
        /// 軸5が有効かを取得する。
        /// </summary>
        internal bool IsEnableAxis5
        {
            get
            {
                return Convert.ToBoolean(
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(Resources.Axis05Identifier)].IsEnabled);
            }

        }

        /// <summary>
        /// 軸6が有効かを取得する。
        /// </summary>
        internal bool IsEnableAxis6
        {
            get
            {
                return Convert.ToBoolean(
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(Resources.Axis06Identifier)].IsEnabled);
            }

        }

        /// <summary>
        /// 軸7が有効かを取得する。
        /// </summary>
        internal bool IsEnableAxis7
        {
            get
            {
                return Convert.ToBoolean(
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(Resources.Axis07Identifier)].IsEnabled);
            }

        }

        /// <summary>
        /// 軸8が有効かを取得する。
        /// </summary>
        internal bool IsEnableAxis8
        {
            get
            {
                return Convert.ToBoolean(
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(Resources.Axis08Identifier)].IsEnabled);
            }
        }


        /// <summary>
        /// 出解範囲を取得・設定する。
        /// </summary>
        internal string PEndBand
        {
            get
            {
                // Returns the band value as text. A null value reads as an empty string, which
                // CheckPEndBand accepts without an error.
                return Convert.ToString(
                        m_propertyDataFormat[
                        m_identifierIndexer.IndexOf(
                            Resources.PendBandIdentifier)].PropertyValue);
            }
            set
            {
                // Stores the text as given. It is parsed and range-checked only when CheckPEndBand
                // runs, and PropertyToProgram copies it into Operand2 unchanged.
                m_propertyDataFormat[
                    m_identifierIndexer.IndexOf(
                        Resources.PendBandIdentifier)].PropertyValue = value;
            }
        }
        #endregion
    }
}
