/*
 * Holds one row of an in/out-flag branch condition: a column number, an ON/OFF choice and the
 * flag, each kept as a string with no parsing or checking. Deriving from Prism's BindableBase lets
 * each setter raise PropertyChanged, with the property name filled in by the caller-name
 * attribute, so bound views refresh after an edit.
 */
using System.Windows;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;

namespace Fenrorex.Sel.Property.Common
{
    //==================================================
    /// <summary>
    /// 条件分岐(入出力フラグ条件)情報データクラス
    /// </summary>
    internal class ConditionInOutFlagBranchData : BindableBase
    {
        //--------------------------------------------------
        #region メンバ

        /// <summary>カラム番号</summary>
        private string m_noColumn;
        /// <summary>ON/OFF選択</summary>
        private string m_selectOnOff;
        /// <summary>入出力フラグ</summary>
        private string m_inOutFlag;
        #endregion

        //--------------------------------------------------
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="noColumn">カラム番号</param>
        /// <param name="selectOnOff">ON/OFF選択</param>
        /// <param name="inOutFlag">入出力フラグ</param>
        public ConditionInOutFlagBranchData(string noColumn, string selectOnOff, string inOutFlag)
        {
            // The constructor assigns the fields directly, so setting the initial values raises no
            // change notification.
            m_noColumn = noColumn;
            m_selectOnOff = selectOnOff;
            m_inOutFlag = inOutFlag;
        }
        #endregion

        //--------------------------------------------------
        #region プロパティ
        
        /// <summary>
        /// カラム番号プロパティ
        /// </summary>
        public string NoColumn
        {
            get { return m_noColumn; }
            // The setter notifies on every assignment, including one that stores the same value
            // again.
            set { m_noColumn = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// ON/OFF選択プロパティ
        /// </summary>
        public string SelectOnOff
        {
            get { return m_selectOnOff; }
            set { m_selectOnOff = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// フラグプロパティ
        /// </summary>
        public string InOutFlag
        {
            get { return m_inOutFlag; }
            set { m_inOutFlag = value; RaisePropertyChanged(); }
        }
        #endregion
    }
}
