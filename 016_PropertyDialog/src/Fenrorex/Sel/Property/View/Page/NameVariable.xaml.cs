/*
 * Code-behind for the NameVariable page of the property dialog; the constructor's single step,
 * InitializeComponent, builds the page's elements from its XAML file.
 */
using System.Windows.Controls;

namespace Fenrorex.Sel.Property.View.Page
{
    //==================================================
    /// <summary>
    /// プロパティダイアログのページ
    /// </summary>
    public partial class NameVariable : System.Windows.Controls.Page
    {
        //--------------------------------------------------
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public NameVariable()
        {
            InitializeComponent();
        }
        #endregion
    }
}
