/*
 * Help window that picks a localized XPS help file from the current UI culture and the requested
 * function, then shows it in a DocumentViewer once its canvas has loaded. The constructor only
 * builds a relative file name, which Loaded_Canvas joins to the application base directory and
 * opens read-only. If the file cannot be opened, a warning is shown and the window closes itself.
 * MainWindow closes it through CloseWindow.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Xps.Packaging;

using IoOutputSetting.Common.Enum;
using IoOutputSetting.Properties;

namespace IoOutputSetting.Views
{
    using ViewModels;

    public partial class XpsWindow : Window
    {
        public String HelpFileName { get; set; }

        public XpsWindow(FunctionIndex index)
        {
            InitializeComponent();

            var c = new CultureInfo("");
            c = Thread.CurrentThread.CurrentUICulture;

            // Names are matched exactly, so only ja-JP, de-DE and zh-CN get their own files; any
            // other culture, such as en-GB or fr-FR, falls through to the en-US files. These are
            // the same cultures that MainWindow.SetCulture can set.
            if (c.Name == "ja-JP")
            {
                switch (index)
                {
                    // Default is grouped with MonitorData, so an unlisted index, such as a cast
                    // integer, gets the monitor help.
                    default:
                    case FunctionIndex.MonitorData:
                        HelpFileName = "XPS\\MonitorHelp.ja-JP.xps";
                        break;

                    case FunctionIndex.OutputFunction:
                        HelpFileName = "XPS\\OutputHelp.ja-JP.xps";
                        break;

                    case FunctionIndex.InputFunction:
                        HelpFileName = "XPS\\InputHelp.ja-JP.xps";
                        break;

                    case FunctionIndex.AdvancedSetting:
                        HelpFileName = "XPS\\AdvancedSettingHelp.ja-JP.xps";
                        break;
                }
            }
            else if (c.Name == "de-DE")
            {
                switch (index)
                {
                    default:
                    case FunctionIndex.MonitorData:
                        HelpFileName = "XPS\\MonitorHelp.de-DE.xps";
                        break;

                    case FunctionIndex.OutputFunction:
                        HelpFileName = "XPS\\OutputHelp.de-DE.xps";
                        break;

                    case FunctionIndex.InputFunction:
                        HelpFileName = "XPS\\InputHelp.de-DE.xps";
                        break;

                    case FunctionIndex.AdvancedSetting:
                        HelpFileName = "XPS\\AdvancedSettingHelp.de-DE.xps";
                        break;
                }

            }
            else if (c.Name == "zh-CN")
            {
                switch (index)
                {
                    default:
                    case FunctionIndex.MonitorData:
                        HelpFileName = "XPS\\MonitorHelp.zh-CN.xps";
                        break;

                    case FunctionIndex.OutputFunction:
                        HelpFileName = "XPS\\OutputHelp.zh-CN.xps";
                        break;

                    case FunctionIndex.InputFunction:
                        HelpFileName = "XPS\\InputHelp.zh-CN.xps";
                        break;

                    case FunctionIndex.AdvancedSetting:
                        HelpFileName = "XPS\\AdvancedSettingHelp.zh-CN.xps";
                        break;
                }
            }
            else
            {
                switch (index)
                {
                    default:
                    case FunctionIndex.MonitorData:
                        HelpFileName = "XPS\\MonitorHelp.en-US.xps";
                        break;

                    case FunctionIndex.OutputFunction:
                        HelpFileName = "XPS\\OutputHelp.en-US.xps";
                        break;

                    case FunctionIndex.InputFunction:
                        HelpFileName = "XPS\\InputHelp.en-US.xps";
                        break;

                    case FunctionIndex.AdvancedSetting:
                        HelpFileName = "XPS\\AdvancedSettingHelp.en-US.xps";
                        break;
                }
            }
        }

        /// <summary>
        /// Public so that the owner can close this window without needing a handle on its
        /// internals.
        /// </summary>
        public void CloseWindow()
        {
            Close();
        }

        private void Loaded_Canvas(object sender, RoutedEventArgs e)
        {
            try
            {
                // The relative name is joined to the base directory, for example the application
                // folder plus "XPS\MonitorHelp.en-US.xps". This needs the XPS folder to sit beside
                // the executable, and the file is opened read-only.
                var xpsDocument = new XpsDocument(AppDomain.CurrentDomain.BaseDirectory + HelpFileName, System.IO.FileAccess.Read);
                DocumentViewer_XpsHelp.Document = xpsDocument.GetFixedDocumentSequence();
            }
            catch
            {
                // A missing or unreadable file lands here; the window closes instead of showing an
                // empty viewer.
                MessageBox.Show(Properties.Resources.RES_STR_WARN_MSG_7, Properties.Resources.RES_STR_WARN, MessageBoxButton.OK, MessageBoxImage.Error);
                Close();
            }
        }
    }
}
