using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Common;
using Common.DialogWindow.ViewModels;
using Common.DialogWindow.Views;
using EditArea.Views;
using EventAggregator;
using Infragistics.Windows.DockManager;
using Microsoft.Practices.Unity;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using SelCommon.Models;
using ProgramArea.OptionDialog.Views;
using ProgramArea.ViewModels;
using UserDefinitionView.ViewModels;
using UserDefinitionView.Views;

namespace ProgramArea.Views
{
    /// <summary>
    /// The program area: program list, tool box, edit area tabs, subroutine, property window, help and monitor panes.
    /// The ribbon's window commands show, hide and reset the panes by name.
    /// </summary>
    public partial class ProgramAreaView : UserControl
    {
        private static readonly string[] MonitorPanes = Enum.GetNames(typeof(MonitorKind));

        private static readonly string[] EditPanes = { "ProgramList", "ToolBox", "PropertyWindow", "Help" };

        private readonly IEventAggregator _ea;

        /// <summary>The panes shown in each mode, as saved when the mode was left.</summary>
        private readonly Dictionary<Mode, Dictionary<string, bool>> _layouts = new Dictionary<Mode, Dictionary<string, bool>>();

        /// <summary>The project was closed on the window's close: the next close is the real one.</summary>
        private bool _isProjectClosed;

        public ProgramAreaView(IUnityContainer container, IEventAggregator ea)
        {
            // the view model first: AppCommandsBehavior takes it when it attaches, in InitializeComponent
            var vm = container.Resolve<ProgramAreaViewModel>();
            DataContext = vm;
            InitializeComponent();
            _ea = ea;
            Loaded += (sender, e) => Window.GetWindow(this).Closing += Window_Closing;
            vm.TabList.CollectionChanged += (sender, e) => UpdateEditAreaTabs(vm);
            vm.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(vm.ActiveEditAreaViewModel) && EditAreaTab.SelectedItem is ContentPane pane)
                {
                    ((FrameworkElement)pane.Content).DataContext = vm.ActiveEditAreaViewModel;
                }
            };
            vm.HelpViewModel.ShowDetailHelpRequest.Raised += (sender, e) => UserDefinitionView.Views.UserProgramArea.ShowDetailHelp(e, DockManager);
            vm.SaveLayoutRequest.Raised += (sender, e) =>
                _layouts[ExecuteProgramInfo.Instance.Mode] = EditPanes.Concat(MonitorPanes).ToDictionary(name => name, name => ((UIElement)FindName(name)).Visibility == Visibility.Visible);
            vm.LoadLayoutRequest.Raised += (sender, e) =>
            {
                if (_layouts.TryGetValue((Mode)e.Context.Content, out var layout))
                {
                    foreach (var pane in layout)
                    {
                        ShowPane(pane.Key, pane.Value);
                    }
                }
            };
            ea.GetEvent<SaveBitmapEvent>().Subscribe(SaveBitmap, ThreadOption.UIThread);
            ea.GetEvent<OpenProgramAreaWindowEvent>().Subscribe(value => ShowPane(value.Name, true), ThreadOption.UIThread);
            ea.GetEvent<CloseProgramAreaWindowEvent>().Subscribe(value => ShowPane(value.Name, false), ThreadOption.UIThread);
            ea.GetEvent<ResetWindowEvent>().Subscribe(value => ResetPanes(), ThreadOption.UIThread);
            ProgramAreaViewModel.ShowOptionScreenRequest.Raised += (sender, e) =>
            {
                new OptionDialogView { DataContext = e.Context.Content, Owner = Window.GetWindow(this) }.ShowDialog();
                e.Callback?.Invoke();
            };
            ProgramAreaViewModel.ShowFileDialogRequest.Raised += ShowDialog;
            ProgramAreaViewModel.ShowMissFileDialogRequest.Raised += ShowDialog;
            ProgramAreaViewModel.ShowMergeSymbolRequest.Raised += ShowDialog;
            ProgramAreaViewModel.ShowUserDefinedItemSelectionRequest.Raised += ShowDialog;
            ProgramAreaViewModel.ShowProgramImportSelectionRequest.Raised += ShowDialog;
            ProgramAreaViewModel.ShowUserDefSettingRequest.Raised += ShowDialog;
            ProgramAreaViewModel.ShowUserDefinitionRequest.Raised += ShowDialog;
            ProgramAreaViewModel.ShowUserDefApplyExplanationRequest.Raised += (sender, e) => DialogWindowView.Show(e);
        }

        /// <summary>
        /// Shows a request's content (a dialog view model) in a modal window: the user-definition screen for
        /// UserDialogViewModel, the templates of ProgramAreaDialogs.xaml for the others; the view model closes it.
        /// </summary>
        private void ShowDialog(object sender, InteractionRequestedEventArgs e)
        {
            var content = e.Context.Content;
            var window = new Window
            {
                Owner = Window.GetWindow(this),
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Content = content is UserDialogViewModel ? new UserProgramArea(_ea) { DataContext = content, Width = 1000, Height = 700 } : content,
            };
            window.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/AssistSELProgram.ProgramArea;component/src/ProgramArea/Views/ProgramAreaDialogs.xaml", UriKind.Relative) });
            if (content is BaseViewModel viewModel)
            {
                viewModel.CloseViewRequest.Raised += (s, a) => window.Close();
            }
            window.ShowDialog();
            e.Callback?.Invoke();
        }

        /// <summary>
        /// The main window's close is held while the project closes as the ribbon's Close does (save question, ROM write):
        /// Cancel keeps the window open, any other answer closes it.
        /// </summary>
        private async void Window_Closing(object sender, CancelEventArgs e)
        {
            if (_isProjectClosed)
            {
                return;
            }
            e.Cancel = true;
            if (await ((ProgramAreaViewModel)DataContext).CloseProject() != ReturnConfirmation.Cancel)
            {
                _isProjectClosed = true;
                // not inside Closing: a window cannot be closed while it is closing
                await Dispatcher.BeginInvoke(new Action(((Window)sender).Close));
            }
        }

        /// <summary>
        /// One tab per open program, as AppCommandsBehavior and TabMoveBehavior look for it: a ContentPane named by the
        /// program number whose content, an EditAreaView, has that program's edit area view model (made when the tab is
        /// first active).
        /// </summary>
        private void UpdateEditAreaTabs(ProgramAreaViewModel vm)
        {
            foreach (var pane in EditAreaTab.Items.OfType<ContentPane>().Where(p => vm.TabList.All(tab => tab.ProgNo != p.Name)).ToList())
            {
                ((EditAreaView)pane.Content).Unsubscribe();
                EditAreaTab.Items.Remove(pane);
            }
            foreach (var tab in vm.TabList.Where(t => EditAreaTab.Items.OfType<ContentPane>().All(p => p.Name != t.ProgNo)))
            {
                var editArea = new EditAreaView(_ea) { DataContext = vm.EditAreaViewModelList.FirstOrDefault(area => area.Model.Program == tab.ProgModel) };
                var pane = new ContentPane { Name = tab.ProgNo, Content = editArea };
                pane.SetBinding(HeaderedContentControl.HeaderProperty, new Binding(nameof(tab.Header)) { Source = tab });
                EditAreaTab.Items.Add(pane);
            }
        }

        /// <summary>Saves the active program's flow chart, then each of its subroutines holding more than its start and end,
        /// as PNGs in a folder the user chooses.</summary>
        private void SaveBitmap()
        {
            var vm = (ProgramAreaViewModel)DataContext;
            var editArea = (EditAreaTab.SelectedItem as ContentPane)?.Content as EditAreaView;
            var fileName = vm.SaveBitmapMainFileName;
            var folder = editArea == null || fileName == null ? null : vm.ShowSaveBitmapDialog(fileName);
            bool Save(EditAreaView view, string name)
            {
                var path = Path.Combine(folder, name);
                if (!vm.CheckFilePathAndShowError(path))
                {
                    return false;
                }
                if (!view.SaveBitmap(path))
                {
                    vm.ShowSaveBitmapErrorMessage(path);
                    return false;
                }
                return true;
            }
            if (folder == null || !Save(editArea, fileName))
            {
                return;
            }
            // the subroutine pane shows each subroutine in turn; its diagram is rebuilt through the dispatcher before it is saved
            var selectedSubroutineNo = vm.SelectedSubroutineNo;
            var saved = true;
            foreach (var sub in vm.GetNeedSaveSubroutineViewModelList())
            {
                vm.SelectedSubroutineNo = sub.SubroutineNo;
                Dispatcher.Invoke(new Action(() => { }), System.Windows.Threading.DispatcherPriority.Background);
                if (!(saved = Save((EditAreaView)Subroutine.Content, vm.SaveBitmapSubFileName(sub.SubroutineNo))))
                {
                    break;
                }
            }
            vm.SelectedSubroutineNo = selectedSubroutineNo;
            if (saved)
            {
                vm.ShowSaveBitmapSuccessMessage();
            }
        }

        private void ShowPane(string name, bool isVisible)
        {
            if (!(FindName(name) is ContentPane pane))
            {
                return;
            }
            pane.Visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
            if (isVisible)
            {
                pane.Activate();
            }
            if (Enum.TryParse(name, out MonitorKind kind))
            {
                _ea.GetEvent<MonitorVisibilityChangeEvent>().Publish(new MonitorVisibilityChangeValue(kind, isVisible));
            }
        }

        /// <summary>The first layout: the edit panes shown, the monitors hidden.</summary>
        private void ResetPanes()
        {
            foreach (var name in EditPanes)
            {
                ShowPane(name, true);
            }
            foreach (var name in MonitorPanes)
            {
                ShowPane(name, false);
            }
        }
    }
}
