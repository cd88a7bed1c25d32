/*
 * Code-behind for the DecimalInPort_INAD page of the property dialog; its constructor only runs
 * InitializeComponent, which creates the page from the matching XAML.
 */
using System.Windows.Controls;

namespace Fenrorex.Sel.Property.View.Page
{
    //==================================================
    /// <summary>
    /// プロパティダイアログのページ
    /// </summary>
    public partial class DecimalInPort_INAD : System.Windows.Controls.Page
    {
        //--------------------------------------------------
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DecimalInPort_INAD()
        {
            InitializeComponent();
        }
        #endregion
    }
}
