// Wait overlay over the main window while the settings are written (MainWindow.xaml "OverlayWindow_Wait";
// missing in the first commit): a half-transparent cover that also takes the mouse.
using System.Windows.Controls;
using System.Windows.Media;

namespace IoOutputSetting.Views
{
    public class OverlayWindow : Border
    {
        public OverlayWindow()
        {
            Background = new SolidColorBrush(Color.FromArgb(0x80, 0x00, 0x00, 0x00));
        }
    }
}
