/*
 * Routes application and ribbon commands to the program-area view model and to the edit area shown
 * in the selected tab. On attach it builds nine CommandBindings and puts Undo and Redo directly on
 * the attached control. It waits for Loaded to find the enclosing Window and puts the other seven
 * there. The view model is read from DataContext once, at attach, and later DataContext changes
 * are not picked up. Undo and Redo find their target on each call through the view's edit tab
 * group and adjust the subroutine area's selection around the change. Detaching removes whatever
 * bindings were added.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using log4net;
using Common;
using EditArea.ViewModels;
using Infragistics.Windows.DockManager;
using ProgramArea.ViewModels;
using ProgramArea.Views;
using SelCommon.Commands;
using SelCommon.Models;
using EventAggregator;

namespace ProgramArea.Behaviors
{
    /// <summary>
    /// アプリケーションでのみ動作するビヘイビア
    /// </summary>
    class AppCommandsBehavior : Behavior<UserControl>
    {
        #region member

        /// <summary>
        /// ロガー
        /// </summary>
        private static readonly ILog _log = Logger.GetLogger();

        /// <summary>
        /// 新規作成
        /// </summary>
        private CommandBinding newBinding;

        /// <summary>
        /// 開く
        /// </summary>
        private CommandBinding openBinding;

        /// <summary>
        /// 保存
        /// </summary>
        private CommandBinding saveBinding;

        /// <summary>
        /// アンドゥ
        /// </summary>
        private CommandBinding undoBinding;

        /// <summary>
        /// リドゥ
        /// </summary>
        private CommandBinding redoBinding;

        /// <summary>
        /// プログラムを実行する
        /// </summary>
        private CommandBinding runProgramBinding;

        /// <summary>
        /// ステップ実行する
        /// </summary>
        private CommandBinding stepRunProgramBinding;

        /// <summary>
        /// ブレークポイント設定
        /// </summary>
        private CommandBinding breakPointBinding;

        /// <summary>
        /// すべてのブレークポイントを解除
        /// </summary>
        private CommandBinding removeAllBreakPointBinding;

        /// <summary>
        /// コマンドを登録するウィンドウ
        /// </summary>
        private Window window;

        /// <summary>
        /// ViewModel
        /// </summary>
        private ProgramAreaViewModel vm;


        #endregion

        #region public override method

        /// <summary>
        /// ビヘイビアがビヘイビア コレクションに接続するときの処理
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            // CommandBindingを登録する
            newBinding = new CommandBinding(ApplicationCommands.New, New_Execute, New_CanExecute);
            // Creating a CommandBinding only pairs the command with its handlers. A binding does
            // nothing until it is added to a CommandBindings collection, which happens below for
            // Undo/Redo and in OnLoaded for the rest.
            openBinding = new CommandBinding(ApplicationCommands.Open, Open_Execute, Open_CanExecute);
            saveBinding = new CommandBinding(ApplicationCommands.Save, Save_Executed, Save_CanExecute);
            undoBinding = new CommandBinding(ApplicationCommands.Undo, Undo_Executed, Undo_CanExecute);
            redoBinding = new CommandBinding(ApplicationCommands.Redo, Redo_Executed, Redo_CanExecute);
            runProgramBinding = new CommandBinding(RibbonCommands.RunProgramCommand, RunProgram_Execute, RunProgram_CanExecute);
            stepRunProgramBinding = new CommandBinding(RibbonCommands.StepRunProgramCommand, StepRunProgram_Execute, StepRunProgram_CanExecute);
            breakPointBinding = new CommandBinding(RibbonCommands.BreakPointCommand, BreakPoint_Execute, BreakPoint_CanExecute);
            removeAllBreakPointBinding = 
                new CommandBinding(RibbonCommands.RemoveAllBreakPointCommand, RemoveAllBreakPoint_Execute, RemoveAllBreakPoint_CanExecute);

            // 即 AssociatedObject に CommandBinding を登録する(Undo/Rreoのみ)
            AssociatedObject.CommandBindings.Add(undoBinding);
            // Because these two bindings sit on the control itself, routed Undo/Redo reach them
            // only when the command is raised from inside this control. The window-level bindings
            // also catch commands raised elsewhere in the window.
            AssociatedObject.CommandBindings.Add(redoBinding);

            // The Window is looked up on Loaded rather than here, because when the behavior
            // attaches the control may not yet be placed under its Window.
            AssociatedObject.Loaded += OnLoaded;

            // ViewModelを取得する
            vm = (ProgramAreaViewModel)AssociatedObject.DataContext;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The null check, together with the unsubscribe on success, adds the window bindings
            // only once. If no Window ancestor is found, the handler stays subscribed and searches
            // again on the next Loaded.
            if (window == null)
            {
                // The search follows the logical Parent chain, not the visual tree. It stops at
                // the first parent that is not a FrameworkElement, so a Window reached only
                // through such a parent is never found.
                for (var o = AssociatedObject.Parent as FrameworkElement; o != null; o = o.Parent as FrameworkElement)
                {
                    if (o is Window)
                    {
                        window = (Window)o;
                        AssociatedObject.Loaded -= OnLoaded;
                        window.CommandBindings.Add(newBinding);
                        window.CommandBindings.Add(openBinding);
                        window.CommandBindings.Add(saveBinding);
                        window.CommandBindings.Add(runProgramBinding);
                        window.CommandBindings.Add(stepRunProgramBinding);
                        window.CommandBindings.Add(breakPointBinding);
                        window.CommandBindings.Add(removeAllBreakPointBinding);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// ビヘイビアがビヘイビア コレクションから切断されるときの処理
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();

            // Undo/Redo are removed unconditionally because OnAttached always added them to the
            // control.
            AssociatedObject.CommandBindings.Remove(undoBinding);
            AssociatedObject.CommandBindings.Remove(redoBinding);

            // The window bindings exist only if OnLoaded found a Window, so they are removed only
            // in that case.
            if (window != null)
            {
                window.CommandBindings.Remove(newBinding);
                window.CommandBindings.Remove(openBinding);
                window.CommandBindings.Remove(saveBinding);
                window.CommandBindings.Remove(runProgramBinding);
                window.CommandBindings.Remove(stepRunProgramBinding);
                window.CommandBindings.Remove(breakPointBinding);
                window.CommandBindings.Remove(removeAllBreakPointBinding);
                // Clearing the field lets a later attach and Loaded search for the Window again.
                window = null;
            }

            // This is needed when Loaded never found a Window, because in that case OnLoaded has
            // not yet unsubscribed itself.
            AssociatedObject.Loaded -= OnLoaded;
        }

        #endregion

        #region commandEvent

        /// <summary>
        /// New, Open, Save and the four ribbon commands pass straight through to the view model
        /// captured at attach, both for enablement and for execution.
        /// </summary>
        private void New_Execute(object target, ExecutedRoutedEventArgs e)
        {
            vm.ExecuteNewCommand();
        }
        private void New_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = vm.CanExecuteNewCommand();
        }

        private void Open_Execute(object target, ExecutedRoutedEventArgs e)
        {
            vm.ExecuteOpenCommand();
        }
        private void Open_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = vm.CanExecuteOpenCommand();
        }

        private void Save_Executed(object target, ExecutedRoutedEventArgs e)
        {
            vm.ExecuteSaveCommand();
        }
        private void Save_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = vm.CanExecuteSaveCommand();
        }

        /// <summary>
        /// アンドゥを実行する
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        private void Undo_Executed(object target, ExecutedRoutedEventArgs e)
        {
            _log.Info("Undo started.");

            //表示されているのオブジェクトを取得する
            var tabGroupPane = (AssociatedObject as ProgramAreaView)?.EditAreaTab;
            // Nothing is undone and nothing is logged as ended when the control is not a
            // ProgramAreaView or has no edit tab group.
            if(tabGroupPane == null)
            {
                return;
            }
            // The undo target is whichever edit area is in the selected ContentPane. The command
            // stops if that pane's content is not a FrameworkElement whose DataContext is a
            // BaseEditAreaViewModel.
            var selectedTab = tabGroupPane.SelectedItem as ContentPane;
            var element = selectedTab?.Content as FrameworkElement;
            var baseEditAreaVM = element?.DataContext as BaseEditAreaViewModel;
            if(baseEditAreaVM == null)
            {
                return;
            }

            // The subroutine area is looked up separately from the selected tab, so its selection
            // is cleared and rebuilt even when the undone edit belongs to a different tab.
            SubroutineEditAreaViewModel subVM = (AssociatedObject as ProgramAreaView)?.Subroutine?.DataContext as SubroutineEditAreaViewModel;
            if (subVM != null)
            {
                subVM.SelectedItems = null;
            }

            // The selection is cleared before the undo and rebuilt afterwards with
            // SelectItemWithUndo, so selection handling brackets the history change.
            baseEditAreaVM.Undo();

            if (subVM != null)
            {
                subVM.SelectItemWithUndo();
            }

            _log.Info("Undo ended.");
        }

        /// <summary>
        /// リドゥを実行する
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        private void Redo_Executed(object target, ExecutedRoutedEventArgs e)
        {
            _log.Info("Redo started.");

            //表示されているのオブジェクトを取得する
            var tabGroupPane = (AssociatedObject as ProgramAreaView)?.EditAreaTab;
            if (tabGroupPane == null)
            {
                return;
            }
            var selectedTab = tabGroupPane.SelectedItem as ContentPane;
            var element = selectedTab?.Content as FrameworkElement;
            var baseEditAreaVM = element?.DataContext as BaseEditAreaViewModel;
            if (baseEditAreaVM == null)
            {
                return;
            }

            SubroutineEditAreaViewModel subVM = (AssociatedObject as ProgramAreaView)?.Subroutine?.DataContext as SubroutineEditAreaViewModel;
            if (subVM != null)
            {
                subVM.SelectedItems = null;
            }

            baseEditAreaVM.Redo();

            if (subVM != null)
            {
                subVM.SelectItemWithUndo();
            }

            _log.Info("Redo ended.");
        }

        private void Undo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // While a program is running, Undo is disabled no matter what history the edit area
            // holds.
            if(ExecuteProgramInfo.Instance.Mode == Mode.Run)
            {
                e.CanExecute = false;
                return;
            }

            //表示されているのオブジェクトを取得する
            var tabGroupPane = (AssociatedObject as ProgramAreaView)?.EditAreaTab;
            if (tabGroupPane == null)
            {
                // On these early returns CanExecute keeps its default of false, so Undo stays
                // disabled when there is no tab group or no suitable edit area.
                return;
            }
            var selectedTab = tabGroupPane.SelectedItem as ContentPane;
            var element = selectedTab?.Content as FrameworkElement;
            var baseEditAreaVM = element?.DataContext as BaseEditAreaViewModel;
            if (baseEditAreaVM == null)
            {
                return;
            }

            e.CanExecute = baseEditAreaVM.Undo_CanExecute();
        }

        private void Redo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Redo uses the same run-mode check and fallbacks as Undo_CanExecute, ending with the
            // edit area's own Redo_CanExecute.
            if (ExecuteProgramInfo.Instance.Mode == Mode.Run)
            {
                e.CanExecute = false;
                return;
            }

            //表示されているのオブジェクトを取得する
            var tabGroupPane = (AssociatedObject as ProgramAreaView)?.EditAreaTab;
            if (tabGroupPane == null)
            {
                return;
            }
            var selectedTab = tabGroupPane.SelectedItem as ContentPane;
            var element = selectedTab?.Content as FrameworkElement;
            var baseEditAreaVM = element?.DataContext as BaseEditAreaViewModel;
            if (baseEditAreaVM == null)
            {
                return;
            }

            e.CanExecute = baseEditAreaVM.Redo_CanExecute();
        }

        /// <summary>
        /// The ribbon commands' enablement comes entirely from the view model, and this behavior
        /// adds no run-mode check of its own.
        /// </summary>
        private void RunProgram_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = vm.CanExecuteRunProgramCommand();
        }
        private void RunProgram_Execute(object target, ExecutedRoutedEventArgs e)
        {
            vm.ExecuteRunProgramCommand();
        }

        private void StepRunProgram_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = vm.CanExecuteStepRunProgramCommand();
        }
        private void StepRunProgram_Execute(object target, ExecutedRoutedEventArgs e)
        {
            vm.ExecuteStepRunProgramCommand();
        }

        private void BreakPoint_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = vm.CanExecuteBreakPointCommand();
        }
        private void BreakPoint_Execute(object target, ExecutedRoutedEventArgs e)
        {
            vm.ExecuteBreakPointCommand();
        }

        private void RemoveAllBreakPoint_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = vm.CanExecuteRemoveAllBreakPointCommand();
        }
        private void RemoveAllBreakPoint_Execute(object target, ExecutedRoutedEventArgs e)
        {
            vm.ExecuteRemoveAllBreakPointCommand();
        }
        #endregion
    }
}
