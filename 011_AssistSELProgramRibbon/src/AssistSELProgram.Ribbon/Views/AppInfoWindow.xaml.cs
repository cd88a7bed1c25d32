using System.Windows;

namespace Ribbon.Views
{
    /// <summary>
    /// Version window (view of AppInfoViewModel).
    /// </summary>
    public partial class AppInfoWindow : Window
    {
        public AppInfoWindow()
        {
            InitializeComponent();
        }
    }
}
