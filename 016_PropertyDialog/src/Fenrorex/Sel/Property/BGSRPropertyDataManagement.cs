/*
 * Stores the subroutine number for a BGSR step and turns it into a single program step and one
 * line of supplement text. It defines no dialog rows, so the number lives only in m_noSubRoutine
 * and changes only through NoSubRoutine.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Fenrorex.Sel.SelFunctionBlock;



namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// BGSR処理装置用プロパティデータ管理情報
    /// </summary>
    public sealed class BGSRPropertyDataManagement : BasePropertyDataManagement
    {
        /// <summary>
        /// Empty until GenerateSupplementData runs, and rebuilt rather than updated when the number
        /// changes.
        /// </summary>
        private List<string> m_supplementData = new List<string>();     // 補足データ
        /// <summary>
        /// Starts at 1, so an untouched block produces a BGSR step with 1 as its operand.
        /// </summary>
        private int m_noSubRoutine = 1;             // サブルーチン番号

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="typeController">0…FC/PC, 9…CON, 12…Mark-ⅢSeries</param>
        public BGSRPropertyDataManagement(byte typeController) : base(typeController)
        {
        }

        /// <summary>
        /// ステップデータ生成メソッド
        /// </summary>
        internal override bool PropertyToProgram()
        {
            // This ignores the completed-setting flag and always returns true, with one step that
            // holds the number as text.
            m_stepData = new List<StepData>();
            m_stepData.Add(new StepData("", "", "", "BGSR", Convert.ToString(m_noSubRoutine), "", "", ""));

            return true;
        }

        /// <summary>
        /// 出力変数があるか生成
        /// </summary>
        internal override bool GenerateStateUseOutPortVariable()
        {
            return base.GenerateStateUseOutPortVariable();
        }

        /// <summary>
        /// 補足データ生成メソッド
        /// </summary>
        internal void GenerateSupplementData()
        {
            m_supplementData = new List<string>();
            // With the number 5, the single entry is the subroutine label text followed by "5".
            m_supplementData.Add(Properties.Resources.SupplementData_SubRoutine + Convert.ToString(m_noSubRoutine));
        }

        /// <summary>
        /// 補足データ取得メソッド
        /// </summary>
        /// <param name="index">クエリインデックス</param>
        internal string GetSupplementData(int index)
        {
            string supplementData = "";

            try
            {
                // Only index 0 exists after generation. Any other index, or any index before
                // generation, throws ArgumentOutOfRangeException.
                supplementData = m_supplementData[index];
            }
            catch
            {
                throw;
            }

            return supplementData;
        }

        /// <summary>
        /// エラーチェック
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            return base.CheckError(propertyData);
        }

        /// <summary>
        /// プロパティデータ生成メソッド
        /// </summary>
        protected override void GeneratePropertyData()
        {
        }

        /// <summary>
        /// サブルーチン番号
        /// </summary>
        public int NoSubRoutine
        {
            get { return m_noSubRoutine; }
            // There is no range check: zero or negative numbers go straight into the step text.
            set { m_noSubRoutine = value; }
        }
    }
}
