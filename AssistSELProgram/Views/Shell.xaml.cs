using System.Windows;

namespace AssistSELProgram.Views
{
    /// <summary>
    /// Main window holding the ribbon and the program area regions.
    /// </summary>
    public partial class Shell : Window
    {
        public Shell()
        {
            InitializeComponent();
        }
    }
}
