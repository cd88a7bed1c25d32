/*
 * Code-behind for the CommonDialog navigation window; all its constructor does is call
 * InitializeComponent to build the window from its paired XAML markup.
 */
using System.Windows.Navigation;

namespace Fenrorex.Sel.Property.View
{
    //==================================================
    /// <summary>
    /// 共通プロパティダイアログ
    /// </summary>
    public partial class CommonDialog : NavigationWindow
    {
        //--------------------------------------------------
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommonDialog()
        {
            InitializeComponent();
        }
        #endregion
    }
}
