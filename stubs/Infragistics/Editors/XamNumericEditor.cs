// Stand-in for Infragistics WPF XamNumericEditor (Infragistics.Windows.Editors): a masked editor for numbers;
// part 016 places it in page XAML with no members set.
namespace Infragistics.Windows.Editors
{
    public partial class XamNumericEditor : XamMaskedEditor
    {
    }
}
