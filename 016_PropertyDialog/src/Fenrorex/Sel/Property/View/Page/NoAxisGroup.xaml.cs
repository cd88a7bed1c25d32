/*
 * WPF page code-behind whose constructor only builds the XAML-declared content.
 */
using System.Windows.Controls;

namespace Fenrorex.Sel.Property.View.Page
{
    /// <summary>
    /// NoAxisGroup.xaml の相互作用ロジック
    /// </summary>
    public partial class NoAxisGroup : System.Windows.Controls.Page
    {
        public NoAxisGroup()
        {
            // Without this XAML load, the page shows no content.
            InitializeComponent();
        }
    }
}
