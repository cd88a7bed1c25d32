// Start of IoOutputSetting (missing in the first commit). MainWindow reads the command line itself:
//   IoOutputSetting <pipe name starting with SETIOOUTPUT> <ja|zh|de|en> <1 online|0 offline>
// and closes itself in its constructor when the start fails (after showing RES_STR_ERR_MSG_1).
using System;
using System.Windows;

namespace IoOutputSetting
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var window = new Views.MainWindow();
            try
            {
                MainWindow = window;
                window.Show();
            }
            catch (InvalidOperationException)
            {
                // the window was closed in its constructor: nothing to show
                Shutdown(1);
            }
        }
    }
}
