/*
 * Declares thirteen WPF pages whose code-behind holds only a constructor, so each page's content
 * and behaviour come from its paired XAML markup joined through the partial class. The base type
 * is written as System.Windows.Controls.Page because the enclosing namespace ends in Page, and a
 * bare Page would name that namespace instead.
 */
using System.Windows;
using System.Windows.Controls;

namespace Fenrorex.Sel.Property.View.Page
{
    /// <summary>
    /// TypeInData.xaml 的交互逻辑
    /// </summary>
    public partial class TypeInData : System.Windows.Controls.Page
    {
        /// <summary>
        /// The public parameterless constructor lets XAML and URI navigation create the page
        /// without extra arguments.
        /// </summary>
        public TypeInData()
        {
            // InitializeComponent is generated from the matching XAML; it builds the element tree
            // and fills the named-element fields, so any code added here that touches those
            // elements must run after this call.
            InitializeComponent();
        }
    }
    /// <summary>
    /// TypeInOutFlag.xaml 的交互逻辑
    /// </summary>
    public partial class TypeInOutFlag : System.Windows.Controls.Page
    {
        public TypeInOutFlag()
        {
            InitializeComponent();
        }
    }
    /// <summary>
    /// TypeInputData.xaml 的交互逻辑
    /// </summary>
    public partial class TypeInputData : System.Windows.Controls.Page
    {
        public TypeInputData()
        {
            InitializeComponent();
        }
    }
    /// <summary>
    /// TypeMove.xaml 的交互逻辑
    /// </summary>
    public partial class TypeMove : System.Windows.Controls.Page
    {
        public TypeMove()
        {
            InitializeComponent();
        }
    }
    /// <summary>
    /// TypeMoveSmooth.xaml 的交互逻辑
    /// </summary>
    public partial class TypeMoveSmooth : System.Windows.Controls.Page
    {
        public TypeMoveSmooth()
        {
            InitializeComponent();
        }
    }
    /// <summary>
    /// TypeOutData.xaml 的交互逻辑
    /// </summary>
    public partial class TypeOutData : System.Windows.Controls.Page
    {
        public TypeOutData()
        {
            // Every constructor in this file has the same single call.
            InitializeComponent();
        }
    }
    /// <summary>
    /// TypeOutFlag.xaml 的交互逻辑
    /// </summary>
    public partial class TypeOutFlag : System.Windows.Controls.Page
    {
        public TypeOutFlag()
        {
            InitializeComponent();
        }
    }
    /// <summary>
    /// TypeRightValue.xaml 的交互逻辑
    /// </summary>
    public partial class TypeRightValue : System.Windows.Controls.Page
    {
        public TypeRightValue()
        {
            InitializeComponent();
        }
    }
    /// <summary>
    /// TypeSettingAccDcl.xaml 的交互逻辑
    /// </summary>
    public partial class TypeSettingAccDcl : System.Windows.Controls.Page
    {
        public TypeSettingAccDcl()
        {
            InitializeComponent();
        }
    }
    /// <summary>
    /// TypeSettingVel.xaml 的交互逻辑
    /// </summary>
    public partial class TypeSettingVel : System.Windows.Controls.Page
    {
        public TypeSettingVel()
        {
            // Removing the call leaves the page with no visual content.
            InitializeComponent();
        }
    }
    /// <summary>
    /// TypeVariable.xaml 的交互逻辑
    /// </summary>
    public partial class TypeVariable : System.Windows.Controls.Page
    {
        public TypeVariable()
        {
            InitializeComponent();
        }
    }
    /// <summary>
    /// VelocityData.xaml 的交互逻辑
    /// </summary>
    public partial class VelocityData : System.Windows.Controls.Page
    {
        public VelocityData()
        {
            InitializeComponent();
        }
    }
    /// <summary>
    /// SelectAxis.xaml 的交互逻辑
    /// </summary>
    public partial class SelectAxis : System.Windows.Controls.Page
    {
        public SelectAxis()
        {
            // Nothing else runs in this constructor, so any setup a page needs must live in its
            // XAML.
            InitializeComponent();
        }
    }
}
