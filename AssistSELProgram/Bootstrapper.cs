using System.Windows;
using AssistSELProgram.Views;
using Common;
using DataManager;
using Fenrorex.Common.SelFunctionBlock.Management.CommonDefine;
using Microsoft.Practices.Unity;
using Prism.Events;
using Prism.Modularity;
using Prism.Unity;
using SelCommon.Models;

namespace AssistSELProgram
{
    /// <summary>
    /// Builds the container, the shell and the module catalog of the parts.
    /// </summary>
    internal class Bootstrapper : UnityBootstrapper
    {
        protected override void ConfigureModuleCatalog()
        {
            var catalog = (ModuleCatalog)ModuleCatalog;
            catalog.AddModule(typeof(Help.Modules.HelpModule));
            catalog.AddModule(typeof(Monitor.Modules.InputPortMonitorModule));
            catalog.AddModule(typeof(Monitor.Modules.OutputPortMonitorModule));
            catalog.AddModule(typeof(Monitor.Modules.VirtualInputOutputPortMonitorModule));
            catalog.AddModule(typeof(Monitor.Modules.FlagMonitorModule));
            catalog.AddModule(typeof(Monitor.Modules.IntegerVariableMonitorModule));
            catalog.AddModule(typeof(Monitor.Modules.RealNumberVariableMonitorModule));
            catalog.AddModule(typeof(Ribbon.RibbonModule));
            // the program area (part 008): ProgramAreaView into ProgramAreaRegion, holding the other parts' regions
            catalog.AddModule(typeof(ProgramArea.ProgramAreaModule));
            catalog.AddModule(typeof(ProgramArea.UserDefinition.UserProgramAreaModule));
            catalog.AddModule(typeof(ProgramList.ProgramListModule));
            // the edit areas (part 002): SubroutineView into SubroutineRegion (the program area's view makes an EditAreaView per program tab)
            catalog.AddModule(typeof(EditArea.Modules.EditAreaModule));
            catalog.AddModule(typeof(EditArea.Modules.SubroutineModule));
        }

        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();

            // controller data of the master controller given at start
            ParameterData.DataManagementInstance.InitializeMagangementData((TypeController)StartupData.MasterControllerNumInByte);

            // the pipe to the communication process; the other SelCommand/FENROREXProtocol objects share its stream
            var selCommand = new SelCommand.SelCommand(StartupData.PipeName, StartupData.FatalTimeOut);
            if (!selCommand.Initialize())
            {
                Logger.GetLogger().Error("Pipe connection failed: " + StartupData.PipeName);
            }
            else
            {
                // the controller's connection state, program symbols and symbol rest (refreshed later by the transfer)
                bool isConnect;
                string[] symbols;
                int symbolRest;
                SelCommand.ErrorData errData;
                StartupData.IsConnectController = selCommand.GetControllerCnctStatus(out isConnect, out errData) && isConnect;
                ParameterData.DataManagementInstance.ConnectedController = StartupData.IsConnectController;
                if (StartupData.IsConnectController && selCommand.GetProgramSymbol(out symbols, out errData))
                {
                    StartupData.Symbols = symbols;
                }
                if (StartupData.IsConnectController && selCommand.GetSymbolRest(out symbolRest, out errData))
                {
                    StartupData.DefaultSymbolRest = symbolRest;
                }
            }
            Container.RegisterInstance(selCommand);

            Container.RegisterInstance(new ExecuteProgramInfo(Container.Resolve<IEventAggregator>()));
            Container.RegisterInstance(new BusyIndicatorManager());
        }

        protected override void InitializeModules()
        {
            base.InitializeModules();

            // the monitor panes' polling (part 006): it reads the ranges the panes show, while the controller is connected
            new Monitor.MonitorThread.MonitorThread(Container).StartMonitor();
        }

        protected override DependencyObject CreateShell()
        {
            return Container.Resolve<Shell>();
        }

        protected override void InitializeShell()
        {
            // the monitors' write-error summary (part 006) is raised through the main window's view model
            var shellViewModel = new ViewModels.ShellViewModel(Container.Resolve<IEventAggregator>(), Container.Resolve<BusyIndicatorManager>());
            shellViewModel.ShowValueUpadateErrorDialogRequest.Raised += (s, e) => Monitor.Views.Dialog.ValueUpdateErrorDialog.Show(e);
            ((Window)Shell).DataContext = shellViewModel;
            // the message dialogs of the view models (Common's DialogWindowBaseViewModel.ShowDialogWindow)
            Common.DialogWindow.ViewModels.DialogWindowBaseViewModel.ShowSelectDialogWindowRequest.Raised += (s, e) => Common.DialogWindow.Views.DialogWindowView.Show(e);
            Application.Current.MainWindow = (Window)Shell;
            Application.Current.MainWindow.Show();
        }
    }
}
