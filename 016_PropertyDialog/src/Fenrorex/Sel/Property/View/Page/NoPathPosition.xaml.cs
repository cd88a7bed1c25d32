/*
 * Code-behind for the NoPathPosition page of the property dialog; its constructor just calls
 * InitializeComponent to load the page from its paired XAML markup.
 */
using System.Windows.Controls;

namespace Fenrorex.Sel.Property.View.Page
{
    //==================================================
    /// <summary>
    /// プロパティダイアログのページ
    /// </summary>
    public partial class NoPathPosition : System.Windows.Controls.Page
    {
        //--------------------------------------------------
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public NoPathPosition()
        {
            InitializeComponent();
        }
        #endregion
    }
}
