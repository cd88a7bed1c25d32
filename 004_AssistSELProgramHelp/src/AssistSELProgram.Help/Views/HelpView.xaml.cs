/*
 * Code-behind for the help panel; the constructor only loads the XAML-defined content.
 */
using Microsoft.Practices.Unity;
using System.Windows.Controls;

namespace Help.Views
{
	/// <summary>
	/// HelpView.xaml の相互作用ロジック
	/// </summary>
	public partial class HelpView : UserControl
	{
		public HelpView(IUnityContainer container)
		{
			InitializeComponent();
		}
	}
}
