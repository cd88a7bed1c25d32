// Stand-in for Infragistics WPF XamMaskedEditor (Infragistics.Windows.Editors): part 016 uses it as a behaviour
// target and in page XAML with only the standard UIElement members.
namespace Infragistics.Windows.Editors
{
    public partial class XamMaskedEditor : ValueEditor
    {
    }
}
