/*
 * Starts the application. The command-line arguments fill StartupData, and the thread culture
 * follows the language argument. Actuator image data are then read, and MainModel connects and
 * loads the display data before any window exists. A failure at either step shows a message box
 * and shuts down with an ErrorCode value as the exit code. Otherwise the main window is created
 * with its view model, and JoinRequests links the interaction requests of MainViewModel to WPF
 * windows and message boxes. Each of these is modal and runs the request callback after it closes.
 */
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using Common.DialogWindow.ViewModels;
using Prism.Interactivity.InteractionRequest;
using RselAxesSetting.Communication.ActuatorImage;
using RselAxesSetting.Models;
using RselAxesSetting.RselCommon.ErrorCode;
using RselAxesSetting.RselCommon.Models;
using RselAxesSetting.ViewModels;
using RselAxesSetting.Views;

namespace RselAxesSetting
{
    /// <summary>
    /// 起動処理。引数: [パイプ名 ("pipetest" でテストデータ)] [言語 ja/en/zh/de] [初回起動 1/0] [テストデータ番号 0/1/2]
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // 起動引数を格納
            if (e.Args.Length > 0) StartupData.PipeName = e.Args[0];
            if (e.Args.Length > 1) StartupData.LanguageType = e.Args[1];
            // Only the exact text "1" means first boot; any other third argument sets false.
            if (e.Args.Length > 2) StartupData.IsFirstBoot = e.Args[2] == "1";
            // A fourth argument that is not an integer leaves TestFlag at its default.
            if (e.Args.Length > 3 && int.TryParse(e.Args[3], out int testFlag)) StartupData.TestFlag = testFlag;
            try
            {
                // An unknown language name throws CultureNotFoundException, which is swallowed, so
                // the thread keeps its current culture and UI culture.
                var culture = CultureInfo.GetCultureInfo(StartupData.LanguageType);
                Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = culture;
            }
            catch (CultureNotFoundException)
            {
            }

            // アクチュエータ画像情報、通信初期化、表示データ取得
            ImageData.Read();
            // On a connection failure, nothing has been loaded yet, so the app shuts down without
            // calling Termination.
            if (!MainModel.Instance.Initialize())
            {
                MessageBox.Show(string.Format(RselAxesSetting.Properties.Resources.ErrMsgSystem, ErrorCode.APP_CONNECT_ERROR), RselAxesSetting.Properties.Resources.ErrMsgTitle);
                Shutdown((int)ErrorCode.APP_CONNECT_ERROR);
                return;
            }
            if (!MainModel.Instance.GetDisplayData())
            {
                MessageBox.Show(MainModel.Instance.GetErrorMessage(RselAxesSetting.Properties.Resources.ErrMsgSystem, MainModel.Instance.GetDisplayErrorData), RselAxesSetting.Properties.Resources.ErrMsgTitle);
                // Termination runs only on this second failure, since Initialize succeeded and the
                // connection must be released before shutdown.
                MainModel.Instance.Termination();
                Shutdown((int)ErrorCode.APP_COM_ERROR);
                return;
            }

            var viewModel = new MainWindowViewModel();
            var window = new MainWindow { DataContext = viewModel };
            Views.MainWindow.SetClosingCommand(window, viewModel.ClosingCommand);
            this.MainWindow = window;
            // The requests are joined before Show, so a request raised while the window first
            // appears already has a handler.
            JoinRequests(viewModel.MainViewModel, window);
            window.Show();
        }

        /// <summary>
        /// ViewModel のダイアログ・画面を閉じる要求を受ける
        /// </summary>
        private static void JoinRequests(MainViewModel vm, Window owner)
        {
            vm.WindowCloseRequest.Raised += (s, e) => owner.Close();

            vm.ShowDialogWindowRequest.Raised += (s, e) =>
            {
                var confirmation = (DialogWindowConfirmation)e.Context;
                var dialog = (DialogWindowViewModel)confirmation.Content;
                // Both YesNo kinds get Yes and No buttons, and any other type gets OK. The default
                // button is No only for a YesNo kind whose dialog asks for focus on cancel.
                bool yesNo = dialog.Type == MessageType.YesNoNoReverse || dialog.Type == MessageType.YesNo;
                var result = MessageBox.Show(owner, dialog.Message, owner.Title, yesNo ? MessageBoxButton.YesNo : MessageBoxButton.OK,
                    MessageBoxImage.None, yesNo && dialog.CancelButtonFocus ? MessageBoxResult.No : MessageBoxResult.Yes);
                // Only No maps to NO; OK and Yes both become OKYES.
                confirmation.EnumConfirmation = result == MessageBoxResult.No ? ReturnConfirmation.NO : ReturnConfirmation.OKYES;
                e.Callback?.Invoke();
            };

            vm.PairSettingRequest.Raised += (s, e) =>
            {
                var pairVm = (PairSelectViewModel)e.Context;
                var view = new PairSelectView { DataContext = pairVm };
                var window = new Window { Title = pairVm.Title, Content = view, Owner = owner, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterOwner };
                // 候補がなくなったらペア設定画面を閉じる
                foreach (var actuator in pairVm.ActuatorsSource.Where(a => a != null))
                {
                    actuator.PairSelectViewCloseRequest.Raised += (s2, e2) =>
                    {
                        var action = new PairSelectViewCloseAction();
                        action.Attach((FrameworkElement)view.Content);
                        action.CallInvoke(null);
                    };
                }
                window.ShowDialog();
                e.Callback?.Invoke();
            };

            vm.ActuatorGroupExplanationRequest.Raised += (s, e) =>
            {
                var explanationVm = (ActuatorGroupExplanationViewModel)e.Context;
                var window = new Window { Title = explanationVm.Title, Content = new ActuatorGroupExplanationView { DataContext = explanationVm }, Owner = owner, SizeToContent = SizeToContent.WidthAndHeight };
                // Handing window.Close to the view model lets it close this window by calling
                // FinishInteraction.
                explanationVm.FinishInteraction = window.Close;
                window.ShowDialog();
                e.Callback?.Invoke();
            };
        }
    }
}
