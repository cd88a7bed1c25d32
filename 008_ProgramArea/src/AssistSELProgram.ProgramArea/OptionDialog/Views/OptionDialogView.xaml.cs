using System.Windows;

namespace ProgramArea.OptionDialog.Views
{
    /// <summary>
    /// OptionDialogView.xaml の相互作用ロジック
    /// </summary>
    public partial class OptionDialogView : Window
    {
        public OptionDialogView()
        {
            InitializeComponent();
        }
    }
}
