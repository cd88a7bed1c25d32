/*
 * Keeps a XamDockManager's panes within layout rules: it blocks some drags, keeps the bound
 * TabItems list equal to the pane names in the "EditAreaTab" tab group, sets minimum sizes for the
 * tool box and program list panes, and brings the tool box forward on request. OnAttached hooks
 * the drag events and Loaded. Loaded then hooks the tab group's SelectionChanged and sizes the
 * tool box. After a drop, the tool box is sized again and TabItems is rebuilt. TabItems must be
 * set before any tab change or drop, because both handlers call Clear on it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Threading;

using Infragistics.Windows.DockManager;
using Infragistics.Windows.DockManager.Events;
using ProgramArea.Models;

namespace ProgramArea.Behaviors
{
    /// <summary>
    /// Behavior whose event handlers all work through AssociatedObject, so it does nothing until it
    /// is attached to a dock manager.
    /// </summary>
    internal class TabMoveBehavior : Behavior<XamDockManager>
    {
        #region Dependency proerty

        /// <summary>
        /// タブページのアイテム
        /// </summary>
        public static readonly DependencyProperty TabItemsProperty =
            DependencyProperty.Register("TabItems", typeof(Collection<string>), typeof(TabMoveBehavior));

        /// <summary>
        /// タブページのアイテム
        /// </summary>
        public Collection<string> TabItems
        {
            // The behavior never creates this collection; it only clears and refills the bound
            // instance in place, so whoever owns it sees the changes. If it is null, the handlers
            // throw NullReferenceException.
            get { return (Collection<string>)GetValue(TabItemsProperty); }
            set { SetValue(TabItemsProperty, value); }
        }

        /// <summary>
        /// Binds two-way by default with a default of false. FrontOfToolboxCallback sets it back to
        /// false after use, so each later assignment of true changes the value again and fires the
        /// callback again.
        /// </summary>
        public static readonly DependencyProperty IsFrontOfToolboxProperty =
            DependencyProperty.Register(
                "IsFrontOfToolbox",
                typeof(bool),
                typeof(TabMoveBehavior),
                new FrameworkPropertyMetadata(
                    false,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    FrontOfToolboxCallback));

        public bool IsFrontOfToolbox
        {
            get { return (bool)GetValue(IsFrontOfToolboxProperty); }
            set { SetValue(IsFrontOfToolboxProperty, value); }

        }
        #endregion

        /// <summary>
        /// ログ
        /// </summary>
        private static log4net.ILog _log = Common.Logger.GetLogger();

        /// <summary>
        /// プログラムリスト
        /// </summary>
        private static readonly string _programListName = "ProgramList";

        /// <summary>
        /// ツールボックス
        /// </summary>
        private static readonly string _toolBoxName = "ToolBox";

        /// <summary>
        /// ドッキング時のプログラムリスト最小幅
        /// </summary>
        private static readonly int _dockedPListMinWidth = 220;

        /// <summary>
        /// フロート時のプログラムリスト最小幅
        /// </summary>
        private static readonly int _floatedPListMinWidth = 225;

        /// <summary>
        /// フロート時のプログラムリスト最小高さ
        /// </summary>
        private static readonly int _floatedPListMinHeight = 270;

        #region Initialized

        #region Attach and Detaching

        /// <summary>
        /// アタッチ
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            var xamdock = this.AssociatedObject;
            if (xamdock == null)
            {
                return;
            }

            // タブ操作完了時の処理。
            xamdock.PaneDragEnded += XamDock_PaneDragEnded;
            // Work that needs FindName to resolve "EditAreaTab" is put off to Loaded instead of
            // being done here.
            xamdock.Loaded += XamDock_Loaded;
            xamdock.PaneDragOver += XamDock_PaneDragOver;
            xamdock.PaneDragStarting += XamDock_PaneDragStarting;
        }

        /// <summary>
        /// デタッチ
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            var xamdock = this.AssociatedObject;
            if (xamdock == null)
            {
                return;
            }

            // タブ操作完了時の処理。
            xamdock.PaneDragEnded -= XamDock_PaneDragEnded;
            xamdock.PaneDragOver -= XamDock_PaneDragOver;
            xamdock.PaneDragStarting -= XamDock_PaneDragStarting;

            // Finds the edit area tab group by name in the dock manager's name scope; if it is not
            // found, there is no SelectionChanged handler to remove.
            var TabGroup = (this.AssociatedObject as FrameworkElement).FindName("EditAreaTab") as TabGroupPane;
            if (TabGroup == null)
            {
                return;
            }

            TabGroup.SelectionChanged -= TabGroup_SelectionChanged;
        }

        #endregion

        #region イベント

        /// <summary>
        /// タブ移動開始時、サブルーチン画面の場合は移動をキャンセルする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void XamDock_PaneDragStarting(object sender, PaneDragStartingEventArgs e)
        {
            // Only single-pane drags are checked; drags of several panes at once go ahead.
            if (e.Panes == null || e.Panes.Count != 1)
            {
                return;
            }

            // The content is unwrapped one level, as a ContentControl whose Content is a
            // SubroutineView; such panes can never start a drag.
            ContentPane first = e.Panes.First() as ContentPane;
            if (first.Content is ContentControl
                && (first.Content as ContentControl).Content is EditArea.Views.SubroutineView)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// ツールボックスは常に最前面
        /// </summary>
        private static void FrontOfToolboxCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var value = e.NewValue;
            // Property values that are not bool are logged and ignored.
            if (!(value is bool))
            {
                _log.Error("Is Front of ToolBox value is invalid.");
                return;
            }

            // ツールボックスにフォーカスを当てる。
            if ((bool)value)
            {
                var behavior = obj as TabMoveBehavior;
                if (behavior == null)
                {
                    return;
                }

                var xamdock = behavior.AssociatedObject;
                if (xamdock == null)
                {
                    return;
                }

                // Does nothing when the dock manager has no visible panes.
                if (xamdock.GetPanes(PaneNavigationOrder.VisibleOrder) == null || xamdock.GetPanes(PaneNavigationOrder.VisibleOrder).Count() == 0)
                {
                    return;
                }

                // The tool box is found by Name among visible panes only, so a hidden tool box
                // ends up in the "not found" log.
                ContentPane pane = xamdock.GetPanes(PaneNavigationOrder.VisibleOrder).Where(p => p.Name == _toolBoxName).FirstOrDefault();
                if (pane == null)
                {
                    _log.Error("ToolBox is not found.");
                    return;
                }

                pane.Activate();
                // Setting the value back to false makes the property a one-shot trigger; through
                // the two-way binding the source also returns to false. That change re-enters this
                // callback, where the false branch does nothing.
                obj.SetValue(TabMoveBehavior.IsFrontOfToolboxProperty, false);
            }
        }

        /// <summary>
        /// Pane ドラッグ中、編集画面のグループ追加・分割ならカーソル変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void XamDock_PaneDragOver(object sender, PaneDragOverEventArgs e)
        {
            var action = e.DragAction;
            if (e.Panes == null || e.Panes.Count != 1)
            {
                return;
            }

            var first = e.Panes.First();
            // Unlike the check in PaneDragStarting, the pane's Content is tested directly for
            // EditAreaView, with no ContentControl wrapper.
            if (!(first.Content is EditArea.Views.EditAreaView))
            {
                return;
            }

            // Dropping an edit pane into another group or into a new split is refused and shows
            // the No cursor. Other drag actions stay valid, so edit views cannot leave or split
            // their tab group by dragging.
            if (action is Infragistics.Windows.DockManager.Dragging.AddToGroupAction)
            {
                e.IsValidDragAction = false;
                e.Cursor = System.Windows.Input.Cursors.No;
                return;
            }

            if (action is Infragistics.Windows.DockManager.Dragging.NewSplitPaneAction)
            {
                e.IsValidDragAction = false;
                e.Cursor = System.Windows.Input.Cursors.No;
            }
        }


        /// <summary>
        /// ロード処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void XamDock_Loaded(object sender, RoutedEventArgs e)
        {
            var TabGroup = (this.AssociatedObject as FrameworkElement).FindName("EditAreaTab") as TabGroupPane;
            if (TabGroup == null)
            {
                return;
            }

            // The tab group only exists once the dock manager has loaded, so SelectionChanged is
            // hooked here and not in OnAttached.
            TabGroup.SelectionChanged += TabGroup_SelectionChanged;

            var toolBox = this.AssociatedObject.GetPanes(PaneNavigationOrder.VisibleOrder).Where(pane => pane.Name == _toolBoxName);
            // Sizing runs only when exactly one visible pane is named as the tool box.
            if (toolBox == null || toolBox.Count() != 1)
            {
                return;
            }

            SetMinWidthAndHeight(toolBox.First());
        }

        /// <summary>
        /// タブが変更された場合
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void TabGroup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var TabPane = sender as TabGroupPane;
            if (TabPane == null
                || TabPane.Items == null
                || TabPane.Items.Count == 0)
            {
                // An empty group leaves TabItems unchanged, unlike PaneDragEnded, which clears the
                // list for an empty group.
                return;
            }

            // The list is rebuilt in tab order from each ContentPane's Name, skipping other items;
            // for example, tabs A, B, C give ["A", "B", "C"].
            TabItems.Clear();
            foreach (var item in TabPane.Items)
            {
                ContentPane pane = item as ContentPane;
                if (pane != null)
                {
                    TabItems.Add(pane.Name);
                }
            }
        }

        /// <summary>
        /// タブドラッグ作業完了時の動作を指示する。
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        void XamDock_PaneDragEnded(object sender, PaneDragEndedEventArgs e)
        {
            _log.Info("Pane Drag end Start.");

            if (e.Panes == null || e.Panes.Count < 1)
            {
                return;
            }

            // A dropped tool box gets its minimum sizes set again, because the drop may have moved
            // it to a new parent container.
            var toolBox = e.Panes.Where(pane => pane.Name == _toolBoxName);
            if (toolBox != null && toolBox.Count() == 1)
            {
                SetMinWidthAndHeight(toolBox.First());
            }

            // After the drop, the first dragged pane's parent is its target group. A pane that
            // does not land in a TabGroupPane is logged and nothing else happens.
            var TabPane = e.Panes[0].Parent as TabGroupPane;
            if (TabPane == null)
            {
                _log.Info(string.Format("Tab GroupPane is null. Pane:{0}", e.Panes[0].Name));
                return;
            }

            // Only drops into the edit area tab group affect TabItems.
            if (TabPane.Name != "EditAreaTab")
            {
                return;
            }
            // A drop that leaves the edit area group with no items clears TabItems.
            if (TabPane.Items == null
                || TabPane.Items.Count == 0)
            {
                TabItems.Clear();
                return;
            }

            TabItems.Clear();
            foreach (var item in TabPane.Items)
            {
                ContentPane pane = item as ContentPane;
                if (pane != null)
                {
                    TabItems.Add(pane.Name);
                }
            }
        }

        #endregion

        #region その他

        /// <summary>
        /// MinWidth及びMinheightを設定
        /// </summary>
        /// <param name="contentPane"></param>
        private void SetMinWidthAndHeight(ContentPane contentPane)
        {
            if (contentPane == null)
            {
                return;
            }

            // When the tool box is docked left or right straight under a SplitPane, that SplitPane
            // gets MinWidth 220.
            if (contentPane.Parent is SplitPane)
            {
                // ツールボックスがドック配置の場合、ツールボックス自体の幅を制御する。
                if (contentPane.PaneLocation == PaneLocation.DockedLeft || contentPane.PaneLocation == PaneLocation.DockedRight)
                {
                    if (contentPane.Name == _toolBoxName)
                    {
                        (contentPane.Parent as SplitPane).MinWidth = _dockedPListMinWidth;
                    }
                }
            }

            // When the tool box is docked inside a tab group, the chain walked is TabGroupPane,
            // then SplitPane, then the outer SplitPane, which gets MinWidth 220. Nothing is set
            // when the inner SplitPane sits in a DocumentContentHost.
            if (contentPane.Parent is TabGroupPane)
            {
                if (contentPane.PaneLocation == PaneLocation.DockedLeft || contentPane.PaneLocation == PaneLocation.DockedRight)
                {
                    // ツールボックスがドック配置の場合、ツールボックスを含んでいるTabGroupPaneの親のDocumentContenHost以外を想定して幅を制御する。
                    if (contentPane.Name == _toolBoxName && (contentPane.Parent as TabGroupPane).Parent is SplitPane)
                    {
                        if (!(((contentPane.Parent as TabGroupPane).Parent as SplitPane).Parent is DocumentContentHost))
                        {
                            if (((contentPane.Parent as TabGroupPane).Parent as SplitPane).Parent is SplitPane)
                            {
                                (((contentPane.Parent as TabGroupPane).Parent as SplitPane).Parent as SplitPane).MinWidth = _dockedPListMinWidth;
                            }
                        }
                    }
                }
            }

            // プログラムリスト及びツールボックスのフロート時の設定
            if (contentPane.Name == _programListName || contentPane.Name == _toolBoxName)
            {
                // The floating checks run for both the program list and the tool box, even after
                // the docked width above has been set. For a docked pane the parent chain does not
                // reach a PaneToolWindow, so this section changes nothing.
                var TabGroup = contentPane.Parent as TabGroupPane;
                var splitPane = contentPane.Parent as SplitPane;
                if (TabGroup == null && splitPane == null)
                {
                    return;
                }

                // A pane directly under a SplitPane that is hosted by a PaneToolWindow gives that
                // window a minimum of 225 by 270. The method then returns whether or not such a
                // window was found.
                if (TabGroup == null && splitPane != null)
                {
                    if (splitPane.Parent is PaneToolWindow)
                    {
                        (splitPane.Parent as PaneToolWindow).MinWidth = _floatedPListMinWidth;
                        (splitPane.Parent as PaneToolWindow).MinHeight = _floatedPListMinHeight;
                    }
                    return;
                }

                // A pane in a tab group follows the chain TabGroupPane, SplitPane, PaneToolWindow;
                // only when this full chain exists is the window limited to the same 225 by 270.
                if (TabGroup.Parent is SplitPane && (TabGroup.Parent as SplitPane).Parent is PaneToolWindow)
                {
                    PaneToolWindow window = (TabGroup.Parent as SplitPane).Parent as PaneToolWindow;
                    if (window == null)
                    {
                        return;
                    }

                    window.MinWidth = _floatedPListMinWidth;
                    window.MinHeight = _floatedPListMinHeight;
                }
            }
        }

        #endregion
        #endregion
    }
}
