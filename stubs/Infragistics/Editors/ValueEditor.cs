// Stand-in for Infragistics WPF editors (Infragistics.Windows.Editors.ValueEditor): a text box as the common base of
// the editor stand-ins. Partial, so other files can add the members their callers use.
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://infragistics.com/Editors", "Infragistics.Windows.Editors")]

namespace Infragistics.Windows.Editors
{
    public partial class ValueEditor : TextBox
    {
    }
}
