using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Threading;

namespace PropertyWindow.Models
{
    /// <summary>
    /// Runs an action at background priority on the WPF application's dispatcher; where no WPF application runs
    /// (off Windows, e.g. the tests) it runs the action at once.
    /// </summary>
    internal static class BackgroundDispatcher
    {
        internal static void BeginInvoke(Action action)
        {
            try
            {
                if (BeginInvokeOnApplication(action)) return;
            }
            catch (FileNotFoundException)
            {
            }
            action();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool BeginInvokeOnApplication(Action action)
        {
            if (Application.Current == null) return false;
            Application.Current.Dispatcher.BeginInvoke(action, DispatcherPriority.Background);
            return true;
        }
    }
}
