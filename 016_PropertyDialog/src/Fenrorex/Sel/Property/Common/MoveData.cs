/*
 * Holds one move entry: the column number, the move form and the position number, all stored as
 * strings. Built on Prism's BindableBase, each setter writes its field and then raises
 * PropertyChanged under its own property name, so views bound to the entry see edits.
 */
using System.Windows;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;

namespace Fenrorex.Sel.Property.Common
{
    //==================================================
    /// <summary>
    /// 移動情報データクラス
    /// </summary>
    internal class MoveData : BindableBase
    {
        //--------------------------------------------------
        #region メンバ

        /// <summary>カラム番号</summary>
        private string m_noColumn;
        /// <summary>移動形式</summary>
        private string m_typeMove;
        /// <summary>位置番号</summary>
        private string m_noPosition;
        #endregion

        //--------------------------------------------------
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="noColumn">カラム番号</param>
        /// <param name="typeMove">移動タイプ</param>
        /// <param name="noPosition">位置番号</param>
        public MoveData(string noColumn, string typeMove, string noPosition)
        {
            // The constructor takes column, move type and then position, while the properties
            // declare position before move type; the initial values raise no notification.
            m_noColumn = noColumn;
            m_typeMove = typeMove;
            m_noPosition = noPosition;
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
            // The notification fires on every set, whether or not the value differs.
            set { m_noColumn = value;  RaisePropertyChanged(); }
        }

        /// <summary>
        /// 位置番号プロパティ
        /// </summary>
        public string NoPosition
        {
            get { return m_noPosition; }
            set { m_noPosition = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// 移動形式プロパティ
        /// </summary>
        public string TypeMove
        {
            get { return m_typeMove; }
            set { m_typeMove = value; RaisePropertyChanged(); }
        }
        #endregion
    }
}
