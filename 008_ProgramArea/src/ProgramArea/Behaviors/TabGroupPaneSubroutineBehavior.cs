/*
 * Builds a numbered check menu for the tab group's files menu and reports the clicked number
 * through SelectedSubNo, which binds two-way by default. The items 1 to SubroutineNum are created
 * once, at attach. Each time the menu opens, it is refilled with those same items, checked by
 * index from the view model's UsageSubroutineList. A click parses the item's header back into an
 * int and writes it to SelectedSubNo.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Common;
using log4net;
using Infragistics.Windows.DockManager;
using Infragistics.Windows.DockManager.Events;
using ProgramArea.ViewModels;
using EditArea.Constants;
using System.Windows.Interactivity;

namespace ProgramArea.Behaviors
{
    /// <summary>
    /// サブルーチンタブグループのビヘイビア
    /// </summary>
    internal class TabGroupPaneSubroutineBehavior : Behavior<TabGroupPane>
    {
        #region member

        /// <summary>
        /// ロガー
        /// </summary>
        static readonly ILog _log = Logger.GetLogger();

        /// <summary>
        /// 選択サブルーチン番号
        /// </summary>
        public static readonly DependencyProperty SelectedSubNoProperty =
            DependencyProperty.Register("SelectedSubNo", typeof(int), typeof(TabGroupPaneSubroutineBehavior),
                new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// プロパティでバインド
        /// </summary>
        public int SelectedSubNo
        {
            // The default is -1 until an item is clicked. After a click the value is the one-based
            // menu number, so clicking "2" stores 2.
            get { return (int)GetValue(SelectedSubNoProperty); }
            set { SetValue(SelectedSubNoProperty, value); }
        }

        /// <summary>
        /// フォルダーメニューのアイテム
        /// </summary>
        private Collection<MenuItem> _menuItems;

        #endregion

        #region OnAttached / OnDetaching

        /// <summary>
        /// ビヘイビアを関連付けた際に呼ばれる
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            var tab = AssociatedObject;
            if(tab == null)
            {
                return;
            }

            // The item count is taken from RuntimeConstants only here, so a later change to
            // SubroutineNum does not change the menu.
            SetupMenuItems();

            tab.FilesMenuOpening += AssociatedObject_FilesMenuOpening;
        }

        /// <summary>
        /// ビヘイビアの関連付けを解除した際に呼ばれる
        /// </summary>
        protected override void OnDetaching()
        {
            var tab = AssociatedObject;
            if(tab == null)
            {
                return;
            }
            tab.FilesMenuOpening -= AssociatedObject_FilesMenuOpening;
        }

        /// <summary>
        /// フォルダーメニューの表示イベント
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">イベント引数</param>
        private void AssociatedObject_FilesMenuOpening(object sender, FilesMenuOpeningEventArgs e)
        {
            var element = sender as FrameworkElement;
            var routineVM = element?.DataContext as ProgramAreaViewModel;
            var folderList = routineVM?.UsageSubroutineList;

            // The same MenuItem instances are reused on every opening, so the list is cleared and
            // refilled rather than new items being built.
            e.Items.Clear();
            for (int i = 0; i < _menuItems.Count; i++)
            {
                // Items beyond the end of UsageSubroutineList, or all items when it is null, keep
                // their previous IsChecked. For example, with 3 items and the list [true, false],
                // the menu shows 1 checked, 2 unchecked, and 3 in whatever state it had before.
                if (folderList != null && folderList.Count > i)
                {
                    _menuItems[i].IsChecked = folderList[i];
                }
                e.Items.Add(_menuItems[i]);
            }
        }

        /// <summary>
        /// メニューの生成
        /// </summary>
        private void SetupMenuItems()
        {
            // FilesMenuに表示する選択肢を作成する
            _menuItems = new Collection<MenuItem>();
            // Headers run from "1" to SubroutineNum, one above the loop index, and MenuItem_Click
            // relies on parsing that text back.
            for (int i = 0; i < RuntimeConstants.GetInstance().SubroutineNum; i++)
            {
                var menuItem = new MenuItem();
                menuItem.Header = (i + 1).ToString();
                menuItem.Click += MenuItem_Click;

                _menuItems.Add(menuItem);
            }
        }

        /// <summary>
        /// メニュー選択イベント
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">イベント引数</param>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // 選択された値をバインドされたプロパティにセットする
            var menuItem = e.Source as MenuItem;
            if(menuItem == null)
            {
                return;
            }

            int subNo;
            // A header that does not parse as an int leaves SelectedSubNo unchanged.
            if (int.TryParse(menuItem.Header.ToString(), out subNo))
            {
                this.SelectedSubNo = subNo;
            }
        }

        #endregion
    }
}
