/*
 * Code-behind for the CALCDialog navigation window; the constructor only calls
 * InitializeComponent, which loads and connects the window defined in the matching XAML file.
 */
using System.Windows.Navigation;

namespace Fenrorex.Sel.Property.View
{
    //==================================================
    /// <summary>
    /// 演算プロパティダイアログ
    /// </summary>
    public partial class CALCDialog : NavigationWindow
    {
        //--------------------------------------------------
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CALCDialog()
        {
            InitializeComponent();
        }
        #endregion
    }
}
