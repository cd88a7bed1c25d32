/*
 * Base user control for a monitor pane: it stacks one MonitorGroupView per group view model in the
 * Root grid, with a splitter between neighbours, and ties the monitor view model's Visibility to
 * the enclosing docking ContentPane. Groups is bound to GroupViewModels of the inherited data
 * context, and each change runs OnGroupChanged to build the group views. On layout passes the
 * control searches its logical parents for the ContentPane. Once the pane is found, the control
 * binds the pane's visibility two-way and passes every Visibility change on to all group views.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Infragistics.Windows.DockManager;
using Microsoft.Practices.Unity;
using Monitor.ViewModels.Base;
using Prism.Events;

namespace Monitor.Views.Base
{
    /// <summary>
    /// モニタービュー
    /// </summary>
    public abstract partial class MonitorView : UserControl
    {
        #region DependencyProperty
        /// <summary>
        /// グループリスト
        /// </summary>
        public static readonly DependencyProperty GroupsProperty =
            DependencyProperty.Register("Groups", typeof(IEnumerable<BaseGroupViewModel>), typeof(MonitorView),
            new PropertyMetadata((obj, e) => ((MonitorView)obj).OnGroupChanged()));
        #endregion

        #region Properties
        /// <summary>
        /// グループリスト
        /// </summary>
        public IEnumerable<BaseGroupViewModel> Groups { get => (IEnumerable<BaseGroupViewModel>)GetValue(GroupsProperty); set => SetValue(GroupsProperty, value); }
        #endregion

        /// <summary>
        /// カンテイナー
        /// </summary>
        protected IUnityContainer container;

        /// <summary>
        /// イベントアグリゲーター
        /// </summary>
        protected IEventAggregator eventAggregator;
        #region Fields

        /// <summary>
        /// モニタービューモデル
        /// </summary>
        private BaseMonitorViewModel monitorViewModel;

        /// <summary>
        /// コンテントペイン
        /// </summary>
        protected ContentPane contentPane;

        /// <summary>
        /// モニター一覧
        /// </summary>
        private List<MonitorGroupView> groupViews = new List<MonitorGroupView>();
        #endregion

        #region Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">カンテイナー</param>
        /// <param name="monitorViewModel">モニタービューモデル</param>
        public MonitorView(IUnityContainer container, BaseMonitorViewModel monitorViewModel)
        {
            InitializeComponent();
            this.container = container;
            this.eventAggregator = container.Resolve<IEventAggregator>();
            this.monitorViewModel = monitorViewModel;

            // The ancestor ContentPane is looked for on layout passes rather than here, because
            // the control is not yet placed in the docking layout during construction.
            LayoutUpdated += MonitorView_LayoutUpdated;
            // The binding has no explicit source, so GroupViewModels is read from the inherited
            // DataContext; each new value fires OnGroupChanged through the property metadata
            // callback.
            this.SetBinding(GroupsProperty, new Binding("GroupViewModels"));
        }
        #endregion

        #region Events
        /// <summary>
        /// レイアウト更新時のプロパティ設定
        /// ※必ずここでデータコンテキストのプロパティの設定処理をすること
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void MonitorView_LayoutUpdated(object sender, System.EventArgs e)
        {
            FrameworkElement element = this;

            // Walks the logical Parent chain, not the visual tree; a parent that is not a
            // FrameworkElement ends the search.
            while (element != null)
            {
                if (element is ContentPane)
                {
                    // Unsubscribing here makes the setup below run only once; when no pane is
                    // found, the handler stays attached and retries on the next layout pass.
                    LayoutUpdated -= MonitorView_LayoutUpdated;
                    contentPane = (ContentPane)element;
                    break;
                }

                element = element.Parent as FrameworkElement;
            }

            if (contentPane != null)
            {
                // The pane's current visibility is copied into the view model before the two-way
                // binding is made, so the binding's first source-to-target transfer leaves the
                // pane as it is.
                monitorViewModel.Visibility = contentPane.Visibility;
                contentPane.DataContext = monitorViewModel;
                // Two-way: showing or hiding the pane in the dock manager writes back to the view
                // model's Visibility, whose setter in the derived monitor view models publishes
                // the change.
                contentPane.SetBinding(VisibilityProperty, new Binding("Visibility") { Mode = BindingMode.TwoWay });
                monitorViewModel.PropertyChanged += ViewModel_PropertyChanged;
                // Called once directly, so group views that already exist get the current
                // visibility at once.
                ViewModel_PropertyChanged(monitorViewModel, new PropertyChangedEventArgs("Visibility"));
            }
        }

        /// <summary>
        /// ビューモデルのプロパティ変更イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Visibility")
            {
                foreach (var groupView in groupViews)
                {
                    // Each group view gets a synthetic IsVisibleChanged with old value null and a
                    // new value that is true only for Visible; contentPane is still null when this
                    // runs from OnGroupChanged before the pane has been found.
                    groupView.ContentPane_IsVisibleChanged(contentPane, new DependencyPropertyChangedEventArgs(IsVisibleProperty, null,
                        (monitorViewModel.Visibility == Visibility.Visible)));
                }
            }
        }

        /// <summary>
        /// モニターグループビューモデルが、発生した時の処理
        /// </summary>
        private void OnGroupChanged()
        {
            if (Groups == null)
            {
                // A null group list builds nothing.
                return;
            }

            // グループを作成
            foreach (var group in Groups)
            {
                // Every group but the first, compared by reference with Groups.First(), gets an
                // Auto-height row with a 4-pixel splitter ahead of its own row; three groups give
                // the rows group, splitter, group, splitter, group.
                if (group != Groups.First())
                {
                    // 2グループ目
                    // グループを分けるため、スプリッターを追加

                    // 行定義追加
                    Root.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                    // スプリッター追加
                    var splitter = new GridSplitter()
                    {
                        Height = 4,
                        HorizontalAlignment = HorizontalAlignment.Stretch,
                    };
                    // Count - 1 is the row just added, so the splitter sits alone in its Auto row.
                    Grid.SetRow(splitter, Root.RowDefinitions.Count - 1);
                    Root.Children.Add(splitter);
                }

                // グループビューを追加
                // 行定義追加
                Root.RowDefinitions.Add(new RowDefinition());

                // ビューモデル追加
                var view = container.Resolve<MonitorGroupView>(new ParameterOverride("viewModel", group));
                // Unity builds the view and passes group to its constructor parameter named
                // viewModel; the default RowDefinition is star-sized, so group rows share the
                // remaining height and the splitters resize their neighbours.
                Grid.SetRow(view, Root.RowDefinitions.Count - 1);
                // Each view is also kept in groupViews so later Visibility changes reach it, and
                // the notification after the loop updates the new views right away.
                Root.Children.Add(view);

                // ビューモデルを保持
                groupViews.Add(view);
            }

            // Visibility通知を行う。
            ViewModel_PropertyChanged(monitorViewModel, new PropertyChangedEventArgs("Visibility"));
        }
        #endregion
    }
}
