/*
 * Builds the property rows for an eight-axis homing step and turns the user's choices into a step
 * list. GeneratePropertyData adds one checkbox row per axis into m_propertyDataFormat, and it
 * disables axes 5 to 8 for two driver types. PropertyToProgram runs only after
 * m_isCompletedSetting is set. It packs the checked, enabled rows into a bitmask and writes it as
 * a binary string into Operand1 of a new "HOME" step. Operand1 is set while that step is still at
 * index 0, before the title step is inserted ahead of it, so the final list is title first and
 * HOME second. The Axis and IsEnableAxis accessors read and write the same rows by looking up each
 * row's identifier.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Fenrorex.Common.SelFunctionBlock.Management;
using Fenrorex.Sel.SelFunctionBlock;

namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// 原点復帰固有のプロパティ管理クラス
    /// </summary>
    public sealed class HOMEPropertyDataManagement :BasePropertyDataManagement
    {
        /// <summary>
        /// コンストラクタ、親クラスへ値を渡す
        /// </summary>
        /// <param name="typeController">SEL実行ドライバ種別（軸構成識別用）</param>
        public HOMEPropertyDataManagement(byte typeController)
            : base(typeController)
        {
        }

        /// <summary>
        /// プロパティ値からステップ構造を生成する
        /// </summary>
        /// <returns>処理結果(TRUE:成功、FALSE:失敗)</returns>
        internal override bool PropertyToProgram()
        {
            // 処理結果の準備
            bool functionResults = false;

            // プロパティダイアログが正常に閉じられていたら処理実施
            if (m_isCompletedSetting)
            {
                // 原点復帰の子機設定値
                int setAxisValue = 0;

                // 軸の初期化
                m_stepData = new List<StepData>();

                // 追加固定
                m_stepData.Add(new StepData("", "", "", "HOME", "", "", "", ""));

                // チェックボックスを走査
                for (int loop = 0; loop < m_propertyDataFormat.Count; loop++)
                {
                    // A row counts only when it is both enabled and checked. The && stops before
                    // the unboxing cast for disabled rows, so a disabled axis adds nothing even if
                    // its value is true.
                    if ((m_propertyDataFormat[loop].IsEnabled == true) && ((bool)m_propertyDataFormat[loop].PropertyValue == true))
                    {
                        // The bit position is the row's index in m_propertyDataFormat, so the
                        // order of the Add calls in GeneratePropertyData fixes which bit each axis
                        // sets. For example, with axes 1 and 3 checked: index 0 gives 1 and index
                        // 2 gives 4, so the total is 5, and Convert.ToString(5, 2) writes "101".
                        // Axis 1 is the rightmost digit, and leading zeros are dropped. With
                        // nothing checked the operand is "0".
                        setAxisValue += 1 << loop;
                    }
                }
                // 子機設定値
                m_stepData[0].Operand1 = Convert.ToString(setAxisValue, 2);

                // 原点復帰手順をタイトルとして挿入
                m_stepData.Insert(0, new StepData(Fenrorex.Sel.Property.Properties.Resources.HOMETitle));

                // 処理結果を成功に設定
                functionResults = true;
            }

            // 処理結果を返す
            return functionResults;
        }

        /// <summary>
        /// 状態変数を使用する出力端子リスト作成処理
        /// </summary>
        /// <returns>出力端子リスト作成結果(TRUE:成功、FALSE:失敗)</returns>
        internal override bool GenerateStateUseOutPortVariable()
        {
            // SEL実行ドライバの子クラスの出力端子リストを作成する
            return base.GenerateStateUseOutPortVariable();
        }

        /// <summary>
        /// プロパティダイアログの現在表示しているプロパティ値のエラーチェックを行う
        /// </summary>
        /// <param name="propertyData">プロパティの値</param>
        /// <returns>エラーの有無（エラーがあった場合はエラー番号とエラーメッセージ文字列をKeyValue構造で返す）</returns>
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            // 親クラスのCheckErrorを動作させる。
            return base.CheckError(propertyData);
        }

        #region プロパティで使用するクラス、メソッド群

        /// <summary>
        /// プロパティの値を生成する。
        /// </summary>
        protected override void GeneratePropertyData()
        {
            // Axes 5 to 8 are enabled by default; only the driver check below can turn them off.
            bool isEnableEightAxesController = true;

            // SEL実行ドライバ種別に軸8のチェックボックスの有効設定の上書きが必要かを判定する
            CommonDefine.TypeController controllerType = (CommonDefine.TypeController)m_typeController;
            // m_typeController is the byte given to the constructor, cast to the enum. Any value
            // other than these two driver types leaves all eight rows enabled.
            if ((controllerType == CommonDefine.TypeController.SELDriver_6ANxCx) || (controllerType == CommonDefine.TypeController.SELDriver_8ANxCx))
            {
                // With this false, rows 5 to 8 are built with the flag that differs from rows 1 to
                // 4. The step conversion then ignores those axes.
                isEnableEightAxesController = false;
            }

            // Each row is a checkbox row (EditType.Check). Its index here becomes its bit number
            // in PropertyToProgram, so reordering or inserting rows changes the generated operand.
            m_propertyDataFormat.Add(new PropertyDataFormat(Fenrorex.Sel.Property.Properties.Resources.Axis01Identifier, true, Fenrorex.Sel.Property.Properties.Resources.Axis01Name, 0, 0, 0, null, PropertyDataFormat.EditType.Check, true, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));
            // Axis 2 is index 1, which is bit value 2.
            m_propertyDataFormat.Add(new PropertyDataFormat(Fenrorex.Sel.Property.Properties.Resources.Axis02Identifier, true, Fenrorex.Sel.Property.Properties.Resources.Axis02Name, 0, 0, 0, null, PropertyDataFormat.EditType.Check, true, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));
            // Axis 3 is index 2, which is bit value 4.
            m_propertyDataFormat.Add(new PropertyDataFormat(Fenrorex.Sel.Property.Properties.Resources.Axis03Identifier, true, Fenrorex.Sel.Property.Properties.Resources.Axis03Name, 0, 0, 0, null, PropertyDataFormat.EditType.Check, true, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));
            // Axis 4 is index 3, which is bit value 8. Rows 1 to 4 pass true where rows 5 to 8
            // pass isEnableEightAxesController.
            m_propertyDataFormat.Add(new PropertyDataFormat(Fenrorex.Sel.Property.Properties.Resources.Axis04Identifier, true, Fenrorex.Sel.Property.Properties.Resources.Axis04Name, 0, 0, 0, null, PropertyDataFormat.EditType.Check, true, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));
            // Axis 5 is index 4, which is bit value 16. From here on, the second-to-last argument
            // follows the driver check above.
            m_propertyDataFormat.Add(new PropertyDataFormat(Fenrorex.Sel.Property.Properties.Resources.Axis05Identifier, true, Fenrorex.Sel.Property.Properties.Resources.Axis05Name, 0, 0, 0, null, PropertyDataFormat.EditType.Check, true, null, PropertyDataFormat.LinkOpeType.Equal, null, isEnableEightAxesController, ""));
            // Axis 6 is index 5, which is bit value 32.
            m_propertyDataFormat.Add(new PropertyDataFormat(Fenrorex.Sel.Property.Properties.Resources.Axis06Identifier, true, Fenrorex.Sel.Property.Properties.Resources.Axis06Name, 0, 0, 0, null, PropertyDataFormat.EditType.Check, true, null, PropertyDataFormat.LinkOpeType.Equal, null, isEnableEightAxesController, ""));
            // Axis 7 is index 6, which is bit value 64.
            m_propertyDataFormat.Add(new PropertyDataFormat(Fenrorex.Sel.Property.Properties.Resources.Axis07Identifier, true, Fenrorex.Sel.Property.Properties.Resources.Axis07Name, 0, 0, 0, null, PropertyDataFormat.EditType.Check, true, null, PropertyDataFormat.LinkOpeType.Equal, null, isEnableEightAxesController, ""));
            // Axis 8 is index 7, which is bit value 128, so all eight axes checked gives
            // "11111111".
            m_propertyDataFormat.Add(new PropertyDataFormat(Fenrorex.Sel.Property.Properties.Resources.Axis08Identifier, true, Fenrorex.Sel.Property.Properties.Resources.Axis08Name, 0, 0, 0, null, PropertyDataFormat.EditType.Check, true, null, PropertyDataFormat.LinkOpeType.Equal, null, isEnableEightAxesController, ""));
        }

        /// <summary>
        /// プロパティ値を直接入出力するためのアクセサ（1軸目）
        /// </summary>
        internal bool Axis1
        {
            // The row is found by its identifier through m_identifierIndexer rather than by a
            // fixed index. Convert.ToBoolean turns the stored object value into a bool.
            get { return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.Axis01Identifier)].PropertyValue); }
            // The setter stores a boxed bool. This is the type that the unboxing cast in
            // PropertyToProgram expects.
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.Axis01Identifier)].PropertyValue = value; }
        }

        /// <summary>
        /// プロパティ値を直接入出力するためのアクセサ（2軸目）
        /// </summary>
        internal bool Axis2
        {
            // Reads axis 2 the same way as Axis1, looked up by its own identifier.
            get { return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.Axis02Identifier)].PropertyValue); }
            // Writes axis 2's checkbox value as a boxed bool.
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.Axis02Identifier)].PropertyValue = value; }
        }

        /// <summary>
        /// プロパティ値を直接入出力するためのアクセサ（3軸目）
        /// </summary>
        internal bool Axis3
        {
            // Reads axis 3's checkbox value by identifier lookup.
            get { return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.Axis03Identifier)].PropertyValue); }
            // Writes axis 3's checkbox value as a boxed bool.
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.Axis03Identifier)].PropertyValue = value; }
        }

        /// <summary>
        /// プロパティ値を直接入出力するためのアクセサ（4軸目）
        /// </summary>
        internal bool Axis4
        {
            // Reads axis 4's checkbox value by identifier lookup.
            get { return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.Axis04Identifier)].PropertyValue); }
            // Writes axis 4's checkbox value as a boxed bool.
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.Axis04Identifier)].PropertyValue = value; }
        }

        /// <summary>
        /// プロパティ値を直接入出力するためのアクセサ（5軸目）
        /// </summary>
        internal bool Axis5
        {
            // Reads axis 5's value. It can return true even when the row is disabled, which
            // PropertyToProgram ignores.
            get { return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.Axis05Identifier)].PropertyValue); }
            // Setting axis 5 does not change its enabled state. A disabled axis stays out of the
            // operand.
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.Axis05Identifier)].PropertyValue = value; }
        }

        /// <summary>
        /// プロパティ値を直接入出力するためのアクセサ（6軸目）
        /// </summary>
        internal bool Axis6
        {
            // Reads axis 6's checkbox value by identifier lookup.
            get { return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.Axis06Identifier)].PropertyValue); }
            // Writes axis 6's checkbox value; it is ignored while the row is disabled.
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.Axis06Identifier)].PropertyValue = value; }
        }

        /// <summary>
        /// プロパティ値を直接入出力するためのアクセサ（7軸目）
        /// </summary>
        internal bool Axis7
        {
            // Reads axis 7's checkbox value by identifier lookup.
            get { return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.Axis07Identifier)].PropertyValue); }
            // Writes axis 7's checkbox value; it is ignored while the row is disabled.
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.Axis07Identifier)].PropertyValue = value; }
        }

        /// <summary>
        /// プロパティ値を直接入出力するためのアクセサ（8軸目）
        /// </summary>
        internal bool Axis8
        {
            // Reads axis 8's checkbox value by identifier lookup.
            get { return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.Axis08Identifier)].PropertyValue); }
            // Writes axis 8's checkbox value; it is ignored while the row is disabled.
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.Axis08Identifier)].PropertyValue = value; }
        }

        /// <summary>
        /// チェックボックスの有効状態を取得するアクセサ（1軸目）
        /// </summary>
        internal bool IsEnableAxis1
        {
            // Read-only: reports the row's IsEnabled, the same flag PropertyToProgram tests before
            // counting an axis.
            get { return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.Axis01Identifier)].IsEnabled); }
        }

        /// <summary>
        /// チェックボックスの有効状態を取得するアクセサ（2軸目）
        /// </summary>
        internal bool IsEnableAxis2
        {
            // Axis 2's enabled state, passed as true when the row is built.
            get { return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.Axis02Identifier)].IsEnabled); }
        }

        /// <summary>
        /// チェックボックスの有効状態を取得するアクセサ（3軸目）
        /// </summary>
        internal bool IsEnableAxis3
        {
            // Axis 3's enabled state, passed as true when the row is built.
            get { return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.Axis03Identifier)].IsEnabled); }
        }

        /// <summary>
        /// チェックボックスの有効状態を取得するアクセサ（4軸目）
        /// </summary>
        internal bool IsEnableAxis4
        {
            // Axis 4's enabled state, passed as true when the row is built.
            get { return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.Axis04Identifier)].IsEnabled); }
        }

        /// <summary>
        /// チェックボックスの有効状態を取得するアクセサ（5軸目）
        /// </summary>
        internal bool IsEnableAxis5
        {
            // Axis 5's enabled state, which follows the driver check in GeneratePropertyData.
            get { return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.Axis05Identifier)].IsEnabled); }
        }

        /// <summary>
        /// チェックボックスの有効状態を取得するアクセサ（6軸目）
        /// </summary>
        internal bool IsEnableAxis6
        {
            // Axis 6's enabled state, which follows the same driver check as axis 5.
            get { return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.Axis06Identifier)].IsEnabled); }
        }

        /// <summary>
        /// チェックボックスの有効状態を取得するアクセサ（7軸目）
        /// </summary>
        internal bool IsEnableAxis7
        {
            // Axis 7's enabled state, which follows the same driver check as axis 5.
            get { return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.Axis07Identifier)].IsEnabled); }
        }

        /// <summary>
        /// チェックボックスの有効状態を取得するアクセサ（8軸目）
        /// </summary>
        internal bool IsEnableAxis8
        {
            // Axis 8's enabled state, which follows the same driver check as axis 5.
            get { return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.Axis08Identifier)].IsEnabled); }
        }
        #endregion
    }
}
