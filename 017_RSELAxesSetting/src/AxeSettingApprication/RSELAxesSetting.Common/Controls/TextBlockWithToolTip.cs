/*
 * A text block that cuts overflowing text with an ellipsis and binds its own ToolTip to its Text,
 * so the full string can still be read on hover. The same-named class in Common.Controls only
 * derives from it.
 */
using System.Windows.Controls;
using System.Windows.Data;

namespace RselAxesSetting.Common.Controls
{
    /// <summary>
    /// 表示文字列をツールチップにも出すテキストブロック
    /// </summary>
    public class TextBlockWithToolTip : TextBlock
    {
        public TextBlockWithToolTip()
        {
            TextTrimming = System.Windows.TextTrimming.CharacterEllipsis;
            SetBinding(ToolTipProperty, new Binding(nameof(Text)) { Source = this });
        }
    }
}

namespace Common.Controls
{
    /// <summary>
    /// XAML が参照する名前(clr-namespace:Common.Controls)。RselAxesSetting.* の中では "Common.Controls" が
    /// RselAxesSetting.Common.Controls と解決されるため(XAML の生成コード)、実体はその派生として置く。
    /// </summary>
    public class TextBlockWithToolTip : RselAxesSetting.Common.Controls.TextBlockWithToolTip
    {
    }
}
