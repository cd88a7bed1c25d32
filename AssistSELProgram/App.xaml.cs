using System.Globalization;
using System.Threading;
using System.Windows;
using Common;
using SelCommon.Constants;
using SelCommon.Models;
using SelCommon.Startup;

namespace AssistSELProgram
{
    /// <summary>
    /// Start of the program: AssistSELProgram.exe [pipe name] [master controller number (hex)] [language ja/en/zh/de] [safety circuit 1 = applied]
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            if (!StartupArguments.Apply(e.Args))
            {
                Logger.GetLogger().Error("Unsupported controller: " + string.Join(" ", e.Args));
                MessageBox.Show("Unsupported controller number.", "AssistSELProgram");
                Shutdown(1);
                return;
            }

            var culture = new CultureInfo(StartupData.LanguageType);
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;

            RunTimeConstants.SetInstance();
            // the edit area's variable limits (nest of IF/loop, nest of SELECT, subroutines, user-defined items)
            EditArea.Constants.RuntimeConstants.SetInstance(StaticConstants.IfAndLoopNestLevelDefaultValue, StaticConstants.SelectNestLeveDefaultvalue, 20, StaticConstants.DefaultUserDefinedItemNum);
            OptionModel.loadXMLfile();

            new Bootstrapper().Run();
        }
    }
}
