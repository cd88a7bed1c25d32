/*
 * Hosts the xamDiagram control and lets callers toggle its navigation pane, export the whole
 * diagram as a PNG, and move the viewport back to the canvas origin. It subscribes to
 * ProgramListSymbolEditEvent through the Prism event aggregator and turns diagram dragging off
 * while a symbol is being edited. Call Unsubscribe to detach that handler. Each time the
 * DataContext changes, the comment-dialog request handler moves from the old view model to the new
 * one, and the new one is passed to BindViewModel.
 */
using EventAggregator;
using Infragistics.Controls.Charts;
using Infragistics.Controls.Charts.Primitives;
using Infragistics.Windows.Utilities;
using Prism.Events;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace EditArea.Views
{
    /// <summary>
    /// EditAreaView.xaml の相互作用ロジック
    /// </summary>
    public partial class EditAreaView : UserControl
    {
        /// <summary>
        /// ロガーインスタンス
        /// </summary>
        private static log4net.ILog _log = Common.Logger.GetLogger();

        /// <summary>
        /// EventAggregator
        /// </summary>
        private IEventAggregator _eventAggregator;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public EditAreaView(IEventAggregator eventAggregator)
        {
            InitializeComponent();
            _eventAggregator = eventAggregator;
            // With no aggregator nothing is subscribed, and Unsubscribe then does nothing.
            _eventAggregator?.GetEvent<ProgramListSymbolEditEvent>()
                             .Subscribe(ReceiveProgramListSymbolEditing);
            // ViewModel との結び付け（図の表示と操作、項目メニューのコメント入力ダイアログ）
            DataContextChanged += (s, e) =>
            {
                // Detaching first keeps one handler per view model, so a replaced view model
                // cannot open comment dialogs in this view. A DataContext that is not a
                // BaseEditAreaViewModel reaches BindViewModel as null.
                if (e.OldValue is ViewModels.BaseEditAreaViewModel oldVm) oldVm.ShowCommentDialogRequest.Raised -= CommentView.Show;
                if (e.NewValue is ViewModels.BaseEditAreaViewModel newVm) newVm.ShowCommentDialogRequest.Raised += CommentView.Show;
                BindViewModel(e.NewValue as ViewModels.BaseEditAreaViewModel);
            };
        }

        /// <summary>
        /// ナビゲーションペイン表示状態切り替え
        /// </summary>
        /// <returns>切り替え完了したか</returns>
        public bool SwitchNavigationPaneVisibility()
        {
            var xamDiagram = this.xamDiagram;
            // Returns false when the diagram is not available. Otherwise it returns the new state,
            // where true means the pane is now visible.
            if (xamDiagram == null) return false;
            //切り替え
            xamDiagram.NavigationPaneVisibility =
                xamDiagram.NavigationPaneVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
            //表示したかどうか。
            return xamDiagram.NavigationPaneVisibility == Visibility.Visible ? true : false;
        }

        /// <summary>
        /// ロジック画面に表示されているビットマップを保存する。
        /// ※格納しているキャンパス情報に依存する為、大きなロジックでは正しく取得できない場合あり
        /// </summary>
        /// <returns>保存に失敗した場合はfalseを返却する。</returns>
        public bool SaveBitmap(string path)
        {
            var diagram = this.xamDiagram;

            if (diagram == null) return false;

            //コントロールを最新状態にする
            diagram.UpdateLayout();

            // 元のコントロールのWindowRect値を保持。
            var sourceWindowRect = diagram.WindowRect;

            // サイズ計算準備
            double zoomLevel = diagram.ZoomLevel;

            // 画像として表示するキャンバス領域のサイズを計算。
            var exportWidth = diagram.WorldRect.Width * zoomLevel;
            // The export size is the world size scaled by the zoom. For example, a 2000x1000 world
            // at zoom 0.5 gives a 1000x500 rectangle.
            var exportHeight = diagram.WorldRect.Height * zoomLevel;

            // エクスポート先のWindowRect値を作成。
            var exportWindowRect = new Rect(0, 0, exportWidth, exportHeight);

            // コントロールのWindowRect値に画像として表示するサイズを設定して
            // キャンバス領域を画像として表示する。
            diagram.WindowRect = exportWindowRect;
            // Layout must run again after WindowRect changes so the drawing panel is arranged for
            // the export rectangle before it is captured.
            diagram.UpdateLayout();

            //ロジック本体の取得
            DrawingPanel drawingPanel = Utilities.GetDescendantFromName(diagram, typeof(DrawingPanel).Name)
                                        as DrawingPanel;

            if (drawingPanel == null) return false;

            // 新しいビットマップをドローイングコンテキストに描画。
            DrawingVisual drawingVisual = new DrawingVisual();
            using (DrawingContext dc = drawingVisual.RenderOpen())
            {
                //0,0からロジック領域分の白で囲む
                Rect whiteRect = new Rect(new Point(), new Point(diagram.WorldRect.Width, diagram.WorldRect.Height));
                // Painting white first makes any transparent parts of the panel come out white in
                // the PNG, because Pbgra32 keeps alpha.
                dc.DrawRectangle(Brushes.White, null, whiteRect);

                VisualBrush vb = new VisualBrush(drawingPanel);
                // The VisualBrush stretches the panel content to fill the same world-sized
                // rectangle as the background.
                dc.DrawRectangle(vb, null, whiteRect);
            }

            // DrawingVisualオブジェクトのコンテンツをレンダリングする。
            RenderTargetBitmap renderSize =
                new RenderTargetBitmap((int)diagram.WorldRect.Width, (int)diagram.WorldRect.Height, 96d, 96d, PixelFormats.Pbgra32);
            // At 96 DPI one unit maps to one pixel. The world size is truncated to int, so a width
            // of 1500.7 becomes a 1500-pixel bitmap.
            renderSize.Render(drawingVisual);

            // 画像を保存
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(renderSize));

            // File.Create replaces any existing file, and errors from File.Create itself are not
            // handled by the catch below.
            using (Stream stm = File.Create(path))
            {
                try
                {
                    encoder.Save(stm);
                }
                catch (Exception e)
                {
                    _log.Error($"{e.Message} Path:{path}");
                    // An encoding failure is logged with its target path and reported to the
                    // caller as false.
                    return false;
                }
            }

            // 元のWindowRect値に戻す。
            diagram.WindowRect = new Rect(sourceWindowRect.Left, sourceWindowRect.Top,
                                          sourceWindowRect.Width, sourceWindowRect.Height);
            // Restoring the saved WindowRect and updating layout returns the on-screen view to
            // where the user had it.
            diagram.UpdateLayout();

            return true;
        }

        /// <summary>
        /// プログラムリストのシンボル編集通知
        /// </summary>
        private void ReceiveProgramListSymbolEditing(bool isSymbolEditing)
        {
            // True blocks drag gestures. False always sets zoom-and-pan, whatever mode was active
            // before.
            if (isSymbolEditing) xamDiagram.DefaultDragInteraction = DiagramDragInteraction.None;
            else xamDiagram.DefaultDragInteraction = DiagramDragInteraction.ZoomAndPan;
        }

        /// <summary>
        /// イベントの登録解除
        /// </summary>
        public void Unsubscribe()
        {
            // Removes the same method delegate that the constructor subscribed.
            _eventAggregator?.GetEvent<ProgramListSymbolEditEvent>()
                             .Unsubscribe(ReceiveProgramListSymbolEditing);
        }

        #region DiagramControlの切れを直すためのメソッド
        public void WindowRectReinitialize()
        {
            // Only the top-left corner moves, to the canvas limit constants. The current width and
            // height are kept, so the visible area's size is unchanged.
            xamDiagram.WindowRect = new Rect(EditArea.Constants.StaticConstants.canvasLimitLeft, EditArea.Constants.StaticConstants.canvasLimitTop, xamDiagram.WindowRect.Width, xamDiagram.WindowRect.Height);
        }
        #endregion
    }
}
