/*
 * Extends the diagram node with an item-type value kept as an attached dependency property whose
 * default is Normal, so it can be set in XAML, bound or styled like any WPF property. The change
 * callback has no body, so setting the value only stores it.
 */
using Infragistics.Controls.Charts;
using SelCommon.Views;
using System.Windows;

namespace EditArea.Views
{
    /// <summary>
    /// ダイアグラム用ノードアイテム
    /// </summary>
    public class DiagramNodeItem : DiagramNode
    {
        /// <summary>
        /// ノードアイテム種別
        /// </summary>
        public DiagramItemType ItemType
        {
            // The cast holds because the property is registered with type DiagramItemType, and an
            // unset node returns Normal.
            get { return (DiagramItemType)GetValue(ItemTypeProperty); }
            set { SetValue(ItemTypeProperty, value); }
        }

        /// <summary>
        /// ノードアイテム種別の依存プロパティ
        /// </summary>
        public static readonly DependencyProperty ItemTypeProperty = DependencyProperty.RegisterAttached(
            "ItemType", typeof(DiagramItemType), typeof(DiagramNodeItem), new PropertyMetadata(DiagramItemType.Normal, ItemTypeChanged));

        /// <summary>
        /// ノードアイテム種別の変更イベント
        /// </summary>
        private static void ItemTypeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
