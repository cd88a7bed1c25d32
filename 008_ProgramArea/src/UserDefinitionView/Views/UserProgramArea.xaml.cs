/*
 * Runs the user-definition editing screen: the constructor builds the help pane and an
 * EditAreaView, registers command bindings, and subscribes SaveBitmap to the bitmap-save event on
 * the UI thread. On Loaded, the UserDialogViewModel is taken from DataContext into the vm field,
 * and the control inserts the ribbon, hooks window closing and turns the view model's interaction
 * requests into localized dialogs. Command handlers and SaveBitmap then forward to vm or to the
 * EditAreaView nested inside UserEditArea. Save, undo, redo and closing use vm without a null
 * check, so they depend on Loaded having set it.
 */
using Common;
using Common.DialogWindow.ViewModels;
using Common.DialogWindow.Views;
using Common.Exceptions;
using Common.Globalization;
using Common.Interfaces.EditArea;
using Common.Interfaces.Help;
using Common.Interfaces.ToolBox;
using Common.MessageDialog;
using EditArea.LadderGraph.Exceptions;
using EditArea.ViewModels.Extensions;
using EditArea.Views;
using EventAggregator;
using Infragistics.Windows.DockManager;
using Microsoft.Win32;
using Prism.Events;
using Prism.Interactivity;
using Prism.Interactivity.InteractionRequest;
using Prism.Regions;
using ProgramArea.ViewModels;
using SelCommon.Views;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using UserDefinitionView.Commands;
using UserDefinitionView.ViewModels;

namespace UserDefinitionView.Views
{
    /// <summary>
    /// UserProgramArea.xaml の相互作用ロジック
    /// </summary>
    public partial class UserProgramArea : UserControl
    {

        /// <summary>
        /// Set only by the Loaded handler and left null when the DataContext is not a
        /// UserDialogViewModel; SaveBitmap reads DataContext itself rather than using this field.
        /// </summary>
        private UserDialogViewModel vm;
        /// <summary>
        /// Kept so the same aggregator can publish the navigation state and remove the SaveBitmap
        /// subscription on Unloaded.
        /// </summary>
        private IEventAggregator _ea;

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="ea"></param>
        public UserProgramArea(IEventAggregator ea)
        {
            // Has to run before anything else so that the named elements Help, UserEditArea and
            // DockManager exist before they are filled or used.
            InitializeComponent();
            _ea = ea;
            // ヘルプペインと編集エリア（EditAreaView の DataContext は UserDefinedViewModel）
            Help.Content = new global::Help.Views.HelpView(null);
            ((ContentControl)UserEditArea.Content).Content = new EditAreaView(ea);
            Loaded += UserProgramArea_Loaded;
            Unloaded += UserProgramArea_Unloaded;
            // The bindings are added to this control, so a command reaches these handlers only
            // when it is routed from an element inside it.
            SetApplicationCommands();

            // UIThread makes the handler run on the dispatcher, which SaveBitmap needs because it
            // reads controls and opens dialogs.
            _ea.GetEvent<SaveUserDefBitmapEvent>().Subscribe(SaveBitmap, ThreadOption.UIThread);
        }

        /// <summary>
        /// Loadedイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserProgramArea_Loaded(object sender, RoutedEventArgs e)
        {
            // フォーカスがないとき、キー入力ができないため。
            this.DockManager.Focus();
            vm = this.DataContext as UserDialogViewModel;
            // If the DataContext is of another type, none of the setup below runs: no ribbon, no
            // closing hook and no dialog wiring.
            if (vm == null)
            {
                return;
            }

            // The ribbon is kept in this control's resources, and index 0 places it ahead of
            // RootPanel's other children.
            RootPanel.Children.Insert(0, (UIElement)Resources["UserRibbon"]);
            // 閉じる時の確認（保存・破棄・削除）、ユーザ定義画面のダイアログと詳細ヘルプの表示
            Window.GetWindow(this).Closing += Window_Closing;
            // プロパティのセル編集がエラーの間、エディタ外のクリックを無効にする（画面を閉じると外れる）
            Interaction.GetBehaviors(Window.GetWindow(this)).Add(new ProgramArea.Behaviors.PropertyWindowEditingBehavior());
            // Saving offers three buttons. The replace request passes null for cancel, so
            // ShowMessageDialog hides the cancel button for that one.
            vm.ShowSaveRequest.Raised += (s, a) => ShowMessageDialog(a, "UserDefSaveMessage", "SaveButton", "NotSaveButton", "CancelButton");
            vm.ShowReplaceRequest.Raised += (s, a) => ShowMessageDialog(a, "UserDefReplaceMessage", "YesButton", "NoButton", null);
            vm.ShowDeleteRequest.Raised += (s, a) => ShowMessageDialog(a, "UserDefDeleteMessage", "YesButton", "NoButton", "CancelButton");
            // Hands the same context to ProgramAreaViewModel's request, then invokes the original
            // callback when that request completes, whatever its result.
            vm.ShowSettingRequest.Raised += (s, a) => ProgramAreaViewModel.ShowUserDefSettingRequest.Raise((DialogWindowConfirmation)a.Context, n => a.Callback?.Invoke());
            vm.HelpViewModel.ShowDetailHelpRequest.Raised += ReceiveShowDetailHelpRequest;
        }

        /// <summary>
        /// 画面を閉じる時、ビューモデルの終了コマンドを実行します（実行できない時は閉じません）。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Setting Cancel keeps the window open when the closing command cannot execute;
            // otherwise the command runs and the close goes on.
            if (!vm.ClosingCommand.CanExecute())
            {
                e.Cancel = true;
                return;
            }
            vm.ClosingCommand.Execute();
        }

        /// <summary>
        /// 保存・置換・削除の確認ダイアログを DialogWindowView で表示します（ビューモデルは文言を持たないため、ここで入れます）。
        /// </summary>
        private static void ShowMessageDialog(InteractionRequestedEventArgs e, string message, string okYes, string no, string cancel)
        {
            // The request content must be a DialogWindowViewModel; any other type makes this cast
            // throw InvalidCastException.
            var dialog = (DialogWindowViewModel)e.Context.Content;
            dialog.Title = ResourceService.GetString("UserDefTitle");
            dialog.Message = ResourceService.GetString(message);
            dialog.OKYesContent = ResourceService.GetString(okYes);
            dialog.NoContent = ResourceService.GetString(no);
            dialog.CancelContent = ResourceService.GetString(cancel);
            // OK/Yes and No are always shown, and Cancel is shown only when a resource key was
            // given for it.
            dialog.IsOKYesVisible = dialog.IsNoVisible = true;
            dialog.IsCancelVisible = cancel != null;
            CheckBox apply = null;
            // The checkbox is added only for a UserSaveDialogViewModel that asks for it; in every
            // other case null is passed as the extra content.
            if (dialog is UserSaveDialogViewModel save && save.IsVisibleApplyProperties)
            {
                // 使用中のユーザ定義の保存：プロパティをインスタンスに反映するかも選ぶ
                apply = new CheckBox { Content = ResourceService.GetString("UserDefApplyProperties"), Margin = new Thickness(0, 0, 0, 12) };
                // The binding has a path but no source, so it resolves against whatever
                // DataContext the checkbox has once DialogWindowView places it.
                apply.SetBinding(CheckBox.IsCheckedProperty, nameof(save.IsApplyProperties));
            }
            DialogWindowView.Show(e, apply);
        }

        /// <summary>
        /// Unloadedイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserProgramArea_Unloaded(object sender, RoutedEventArgs e)
        {
            // Because both handlers are removed, a later reload of this control does not run the
            // Loaded wiring again.
            Loaded -= UserProgramArea_Loaded;
            Unloaded -= UserProgramArea_Unloaded;
            // Matches the subscription made in the constructor, so the aggregator stops calling
            // SaveBitmap on an unloaded control.
            _ea.GetEvent<SaveUserDefBitmapEvent>().Unsubscribe(SaveBitmap);
        }

        #region アプリケーションコマンド一覧

        /// <summary>
        /// アプリケーションコマンドの一覧
        /// </summary>
        private void SetApplicationCommands()
        {
            CommandBinding com1 = new CommandBinding(UserDefinitionRibbonCommands.SaveCommand, Save_Execute, Save_CanExecute);
            CommandBinding com2 = new CommandBinding(UserDefinitionRibbonCommands.NameSettingCommand, NameSetting_Execute, NameSetting_CanExecute);
            CommandBinding com3 = new CommandBinding(UserDefinitionRibbonCommands.HelpCommand, Help_Execute, Help_CanExecute);
            CommandBinding com4 = new CommandBinding(UserDefinitionRibbonCommands.ShowNavigationCommand, ShowNavigation_Execute, ShowNavigation_CanExecute);
            // Undo and redo use the built-in ApplicationCommands, so their standard input gestures
            // reach vm through these bindings.
            CommandBinding com5 = new CommandBinding(ApplicationCommands.Undo, Undo_Execute, Undo_CanExecute);
            CommandBinding com6 = new CommandBinding(ApplicationCommands.Redo, Redo_Execute, Redo_CanExecute);

            this.CommandBindings.Add(com1);
            this.CommandBindings.Add(com2);
            this.CommandBindings.Add(com3);
            this.CommandBindings.Add(com4);
            this.CommandBindings.Add(com5);
            this.CommandBindings.Add(com6);
        }

        /// <summary>
        /// 名称設定コマンドが実行された時に呼ばれる関数です。
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        private void NameSetting_Execute(object target, ExecutedRoutedEventArgs e)
        {
            // This is the only execute handler that checks vm, so the command does nothing before
            // Loaded has found a view model.
            if (vm != null)
            {
                vm.ShowSettingDialog();
            }
        }

        /// <summary>
        /// 名称設定コマンドが実行できるかどうかの判定を行います。
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        private void NameSetting_CanExecute(object target, CanExecuteRoutedEventArgs e)
        {
            // ビューからのアプリケーションコマンドの場合、常に実行可能であることを返す。
            e.CanExecute = true;
        }

        /// <summary>
        /// 上書き保存コマンドが実行された時に呼ばれる関数です。
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        private void Save_Execute(object target, ExecutedRoutedEventArgs e)
        {
            vm.Save();
        }

        /// <summary>
        /// 上書き保存コマンドが、実行できるかどうか判定を行います。
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        private void Save_CanExecute(object target, CanExecuteRoutedEventArgs e)
        {
            // WPF queries this again whenever it re-evaluates commands, which keeps the save
            // button in step with vm.CanSave.
            e.CanExecute = vm.CanSave();
        }

        /// <summary>
        /// Undoコマンドが実行された時に呼ばれる関数です。
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        private void Undo_Execute(object target, ExecutedRoutedEventArgs e)
        {
            vm.Undo();
        }

        /// <summary>
        /// Undoコマンドが実行できるかどうかの判定を行います。
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        private void Undo_CanExecute(object target, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = vm.CanUndo();
        }

        /// <summary>
        /// Redoコマンドが実行された時に呼ばれる関数です。
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        private void Redo_Execute(object target, ExecutedRoutedEventArgs e)
        {
            vm.Redo();
        }

        /// <summary>
        /// Redoコマンドが実行できるかどうかの判定を行います。
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        private void Redo_CanExecute(object target, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = vm.CanRedo();
        }

        /// <summary>
        /// ヘルプ詳細表示コマンドが実行された時に呼ばれる関数です。
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        private void Help_Execute(object target, ExecutedRoutedEventArgs e)
        {
            // アクティブにするヘルプペインを取得
            DockManager.GetPanes(PaneNavigationOrder.ActivationOrder)
                .Where(pane => pane.Name == "Help")
                .ToList()
                .ForEach(pane =>
                {
                    // ペインの表示
                    pane.Visibility = Visibility.Visible;

                    // ペインのアクティブ化
                    pane.Activate();
                });
        }

        /// <summary>
        /// ヘルプ詳細表示コマンドが実行できるかどうかの判定を行います。
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        private void Help_CanExecute(object target, CanExecuteRoutedEventArgs e)
        {
            // メニューがないため、常にTrueにする。
            e.CanExecute = true;
        }

        /// <summary>
        /// ナビゲーションペインを表示コマンドが実行された時に呼ばれる関数です。
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        private void ShowNavigation_Execute(object target, ExecutedRoutedEventArgs e)
        {
            if (UserEditArea == null)
            {
                return;
            }
            // The EditAreaView is two levels down: UserEditArea holds a ContentControl whose
            // content is the view set by the constructor.
            var editArea = (UserEditArea.Content as ContentControl)?.Content as EditAreaView;

            // If either level is missing or of another type, nothing is toggled and no event is
            // published.
            if (editArea == null)
            {
                return;
            }

            // ナビゲーションペインの表示切替
            var result = editArea.SwitchNavigationPaneVisibility();

            // ナビゲーションペインの表示状態値をパブリッシュする。
            _ea.GetEvent<ShowUdefNavigationEvent>().Publish(
                new ShowNavigationValue(result));
        }

        /// <summary>
        /// ナビゲーションペインを表示コマンドが実行できるかどうかの判定を行います。
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        private void ShowNavigation_CanExecute(object target, CanExecuteRoutedEventArgs e)
        {
            // Always enabled, because the execute handler checks for a missing edit area itself.
            e.CanExecute = true;
        }

        #endregion

        /// <summary>
        /// ユーザ定義呼出し(DUT)ヘルプ画面表示依頼を受信した際の処理です。
        /// </summary>
        public void ReceiveShowDetailHelpRequest(object sender, InteractionRequestedEventArgs e)
        {
            // Uses the shared static helper with this control's own DockManager as the target.
            ShowDetailHelp(e, DockManager);
        }

        /// <summary>
        /// 詳細ヘルプを指定のドックマネージャに表示します（プログラムエリアと共通）。
        /// </summary>
        internal static void ShowDetailHelp(InteractionRequestedEventArgs e, XamDockManager dockManager)
        {
            // Only Confirmation contexts are handled; any other context is ignored and no result
            // is set.
            if (e.Context is Confirmation)
            {
                var confirmation = (Confirmation)e.Context;

                // A null Content gives a null name, and that null is passed to DetailHelpView as
                // it is.
                var detailName = confirmation.Content?.ToString();

                try
                {
                    global::Help.Views.DetailHelpView.Show(detailName, dockManager);
                    // Confirmed becomes true only after Show returns without throwing, so the
                    // requester can tell whether the help appeared.
                    confirmation.Confirmed = true;
                }
                catch (Exception ex)
                {
                    // Any exception is logged by its message alone and reported back as Confirmed
                    // = false instead of being passed on.
                    Common.Logger.GetLogger().Error(ex.Message);
                    confirmation.Confirmed = false;
                }
            }
        }

        /// <summary>
        /// ビットマップの保存をします。
        /// </summary>
        private void SaveBitmap()
        {
            // vm
            var vm = this.DataContext as UserDialogViewModel;
            // Reads DataContext into a local variable, so saving works even when the Loaded
            // handler left the vm field null.
            if (vm == null) return;

            // ビットマップの保存対象が分からない場合、処理を抜ける。
            // ユーザ定義（EditAreaView）
            var editArea = (UserEditArea?.Content as ContentControl)?.Content as EditAreaView;
            // Without an edit area there is nothing to render, so the method returns before any
            // dialog is shown.
            if (editArea == null)
            {
                return;
            }

            // ビットマップの保存画面を表示する場合、
            // 標準のビットマップファイル名を取得する。
            var fileName = vm.SaveBitmapUserFileName;

            // ビットマップの保存パスを選択する。
            var result = vm.ShowSaveBitmapDialog();
            // A null result ends the save with no message. Otherwise the result is treated as a
            // folder and joined with the default name: "out" and "a.bmp" give "out\a.bmp".
            if (result == null) return;

            // 保存画面でパスが更新された場合、
            // 保存先ファイルのパスをデフォルトファイル名と組み合わせる。
            var path = Path.Combine(result, fileName);

            // ファイルの必要なチェックを行い、ダメだった場合はエラー画面表示にて処理を終了する。
            if (!vm.CheckFilePathAndShowError(path))
            {
                // The check shows its own error, so returning here adds no further message.
                return;
            }

            // 保存に失敗した場合、エラー画面にて終了する。
            if (!editArea.SaveBitmap(path))
            {
                // On failure, the error names the full path, and the success message is skipped.
                vm.ShowSaveBitmapErrorMessage(path);
                return;
            }

            // 保存成功を表示
            vm.ShowSaveBitmapSuccessMessage();
        }

    }


}
