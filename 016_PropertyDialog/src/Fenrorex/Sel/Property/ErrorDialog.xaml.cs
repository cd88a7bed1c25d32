/*
 * WPF window whose button click ends the dialog, reporting true to the caller.
 */
using System.Windows;

namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// Interaction logic for ErrorDialog.xaml
    /// </summary>
    public partial class ErrorDialog : Window
    {
        public ErrorDialog()
        {
            InitializeComponent();
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog returns this value to the opener.
            DialogResult = true;
            Close();
        }
    }
}
