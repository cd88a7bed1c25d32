using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Fenrorex.Sel.SelFunctionBlock;

using Fenrorex.Sel.Property.Properties;

namespace Fenrorex.Sel.Property
{
    /// <summary>
    ///                 EDIF用プロパティデータ制御クラス
    ///                 Property data control class for EDIF
    /// </summary>
    public sealed class EDIFPropertyDataManagement : BasePropertyDataManagement
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="typeController">コントローラの種類</param>
        public EDIFPropertyDataManagement(byte typeController)
            : base(typeController)
        {
            // This block has no property data, so nothing is left for the user to set and the
            // setting counts as complete from the start.
            m_isCompletedSetting = true;
            // Breakpoints are switched off for this block.
            m_isEnabledBreakPoint = false;
        }

        #endregion

        #region プロパティプログラム生成

        /// <summary>
        /// プロパティデータをプログラムに変換
        /// Convert property data into a program
        /// </summary>
        /// <returns>true：正常終了、false：異常終了</returns>
        /// <returns>true: Normal termination, false: Abnormal termination</returns>
        internal override bool PropertyToProgram()
        {
            // プログラムを一度リセットする。
            // Reset the program once.
            m_stepData = new List<StepData>();
            // プロパティデータからプログラム生成
            // Program generation from property data
            m_stepData.Add(new StepData("", "", "", "EDIF", "", "", "", ""));

            // 正常終了
            // Terminate normally
            return true;
        }

        #endregion

        /// <summary>
        /// This passes straight through to the base behaviour, and this block adds no output-port
        /// state of its own.
        /// </summary>
        internal override bool GenerateStateUseOutPortVariable()
        {
            return base.GenerateStateUseOutPortVariable();
        }

        #region プロパティデータチェック処理

        /// <summary>
        /// プロパティデータエラーチェック
        /// Property data error check
        /// </summary>
        /// <param name="propertyData">チェック対象プロパティデータ\r\nCheck target property data</param>
        /// <returns>エラー情報（キー：プロパティ位置、値：エラーメッセージ）\r\nError information (key: property index, value: error message)</returns>

        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            // There are no block-specific rules here, and since no property data format is
            // defined, every check is left to the base class.
            return base.CheckError(propertyData);
        }

        #endregion

        #region 読込み/保存処理

        /// <summary>
        /// プロパティデータ形式部作成
        /// Create property data format
        /// </summary>
        protected override void GeneratePropertyData()
        {
            // EDIFはプロパティデータを作成しない
            // EDIF does not create property data
        }

        #endregion
    }
}
