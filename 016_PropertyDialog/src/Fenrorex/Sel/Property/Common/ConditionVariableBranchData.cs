/*
 * Holds one row of a variable branch condition: a column number, an operator and a right-hand
 * value, all as unparsed strings. As a Prism BindableBase, the row lets each property setter
 * announce its change so bound views update; the name sent is that of the calling property,
 * supplied through the caller-name attribute.
 */
using System.Windows;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;

namespace Fenrorex.Sel.Property.Common
{
    //==================================================
    /// <summary>
    /// 条件分岐(変数条件)情報データクラス
    /// </summary>
    internal class ConditionVariableBranchData : BindableBase
    {
        //--------------------------------------------------
        #region メンバ

        /// <summary>カラム番号</summary>
        private string m_noColumn;
        /// <summary>演算子</summary>
        private string m_operator;
        /// <summary>右辺値</summary>
        private string m_rightValue;
        #endregion

        //--------------------------------------------------
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="noColumn">カラム番号</param>
        /// <param name="operate">演算子</param>
        /// <param name="rightValue">右辺値</param>
        public ConditionVariableBranchData(string noColumn, string operate, string rightValue)
        {
            // The constructor parameter for the operator is named operate, and the fields are set
            // without raising PropertyChanged.
            m_noColumn = noColumn;
            m_operator = operate;
            m_rightValue = rightValue;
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
            set { m_noColumn = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// 演算子プロパティ
        /// </summary>
        public string Operator
        {
            get { return m_operator; }
            // Change notification is raised unconditionally after the field is written, even if
            // the value did not change.
            set { m_operator = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// 右辺値プロパティ
        /// </summary>
        public string RightValue
        {
            get { return m_rightValue; }
            set { m_rightValue = value; RaisePropertyChanged(); }
        }
        #endregion
    }
}
