/*
 * Attaches to a XamDataGrid and, after each edit ends, moves focus to the record at the bound
 * ErrorItemIndex and reopens it for editing. OnAttached hooks the grid's EditModeEnded, Loaded and
 * Unloaded events, and OnDetaching removes the same three handlers. Between Loaded and Unloaded
 * the behavior holds a PropertyGridService built over the grid. A new service is created on every
 * load and disposed on unload.
 */
using System.Linq;
using System.Windows;
using System.Windows.Interactivity;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Editors;
using PropertyWindow.Services;

namespace PropertyWindow.Behavior
{
    class PropertyWindowDataItemBehavior : Behavior<XamDataGrid>
    {
        /// <summary>
        /// This field is null before the first Loaded and after each Unloaded, which the
        /// null-conditional Dispose call relies on.
        /// </summary>
        private PropertyGridService _propertyGridService;

        // 自動選択）データアイテムのIndex プロパティ（Bindings）
        public static readonly DependencyProperty ErrorItemIndexProperty = DependencyProperty.Register(
            "ErrorItemIndex",
            typeof(int),
            typeof(PropertyWindowDataItemBehavior),
            new FrameworkPropertyMetadata(
                0,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
            )
        );

        /// <summary>
        /// 自動選択）データアイテムのIndex プロパティ（Dependency）
        /// </summary>
        public int ErrorItemIndex
        {
            // The property defaults to 0 and binds two-way by default, so the bound source decides
            // which record gets reselected, and a negative value turns reselection off.
            get
            {
                return (int)GetValue(ErrorItemIndexProperty);
            }
            set
            {
                SetValue(ErrorItemIndexProperty, value);
            }
        }

        /// <summary>
        /// 外見（View）にアタッチ（PropertyWindow_Linesを読み込んだ）されたときに実行
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            //View上に配置したPropertyWindow_Linesを取得
            var dataGrid = this.AssociatedObject;
            // Every handler hooked here must be unhooked in OnDetaching with the same method.
            if (dataGrid != null)
            {
                //値更新（編集モード終了時）にエラーがあった場合に実行（プロパティウィンドウのエラー表示）
                dataGrid.EditModeEnded += DataGrid_EditModeEnded;

                //外見のロード完了時に実行
                dataGrid.Loaded += DataGrid_Loaded;

                //外見のアンロード完了時に実行
                dataGrid.Unloaded += DataGrid_Unloaded;
            }
        }

        /// <summary>
        /// 外見のロード完了時に実行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // A load that follows an unload builds a fresh service, because Unloaded has already
            // disposed and cleared the previous one.
            XamDataGrid cDataGrid = this.AssociatedObject;

            // PropertyGridサービスを作成
            _propertyGridService = new PropertyGridService(cDataGrid);
        }

        /// <summary>
        /// 外見のアンロード完了時に実行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DataGrid_Unloaded(object sender, RoutedEventArgs e)
        {
            // PropertyGridサービスの破棄
            _propertyGridService?.Dispose();
            _propertyGridService = null;
        }

        /// <summary>
        /// 外見（View）からデタッチ（PropertyWindow_Linesを破棄した）されたときに実行
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();

            //View上に配置したPropertyWindow_Linesを取得
            var dataGrid = this.AssociatedObject;
            // Removing the three handlers stops the grid from calling into this behavior once it
            // is detached.
            if (dataGrid != null)
            {
                //値更新（編集モード終了時）にエラーがあった場合に実行（プロパティウィンドウのエラー表示）
                dataGrid.EditModeEnded -= DataGrid_EditModeEnded;

                //外見のロード完了時に実行
                dataGrid.Loaded -= DataGrid_Loaded;

                //外見のアンロード完了時に実行
                dataGrid.Unloaded -= DataGrid_Unloaded;
            }
        }

        /// <summary>
        /// 値更新（編集モード終了時）にエラーがあった場合に実行（プロパティウィンドウのエラー表示）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_EditModeEnded(object sender, EditModeEndedEventArgs e)
        {
            //自動選択）選択させたいアイテムのIndexが「0」より小さい場合は何もしない
            if (ErrorItemIndex < 0)
            {
                return;
            }

            // XamDataGridを取得
            XamDataGrid cDataGrid = sender as XamDataGrid;
            // The sender is cast instead of using AssociatedObject, so events from anything that
            // is not a XamDataGrid end here.
            if (cDataGrid == null || cDataGrid.Records == null)
            {
                return;
            }

            // 指定されたIndexのレコードを取得
            Record cRecord = cDataGrid.Records.ElementAtOrDefault(ErrorItemIndex);
            // ElementAtOrDefault gives null when ErrorItemIndex is past the last record, for
            // example index 5 on a grid of 3 records, and then nothing is selected.
            if (cRecord == null)
            {
                return;
            }

            // データレコードの場合のみ処理する
            DataRecord cDataRecord = cRecord as DataRecord;
            // Records that are not data records are skipped. For a data record, the code activates
            // it, makes its second cell (index 1) the active cell, and runs StartEditMode so the
            // value can be retyped at once.
            if (cDataRecord == null || cDataRecord.Cells == null)
            {
                return;
            }

            //自動選択）選択させたいアイテムをアクティブ
            cDataRecord.IsActive = true;

            // XamDataGridを自動選択）選択させたいアイテムにして
            cDataGrid.ActiveCell = cDataRecord.Cells[1];

            // 値入力状態を有効に
            cDataGrid.ExecuteCommand(DataPresenterCommands.StartEditMode);
        }
    }
}
