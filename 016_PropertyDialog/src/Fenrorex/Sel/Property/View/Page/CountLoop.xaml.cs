/*
 * Code-behind for the CountLoop page of the property dialog; the constructor just calls
 * InitializeComponent, so the page's elements are built from its XAML.
 */
using System.Windows.Controls;

namespace Fenrorex.Sel.Property.View.Page
{
    //==================================================
    /// <summary>
    /// プロパティダイアログのページ
    /// </summary>
    public partial class CountLoop : System.Windows.Controls.Page
    {
        //--------------------------------------------------
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CountLoop()
        {
            InitializeComponent();
        }
        #endregion
    }
}
