/*
 * Exposes ribbon captions as static properties. Each getter passes its own property name to
 * ResourceService on every read, so a value is looked up anew each time rather than cached.
 */
using Common.Globalization;

namespace SelCommon.Properties
{
    /// <summary>
    /// 言語リソース（文字列は Common のリソースから ResourceService で取得）
    /// </summary>
    public static class Resources
    {
        public static string EditModeRibbon => ResourceService.GetString(nameof(EditModeRibbon));
        public static string RunModeRibbon => ResourceService.GetString(nameof(RunModeRibbon));
        public static string SwitchTraceModeOffRibbon => ResourceService.GetString(nameof(SwitchTraceModeOffRibbon));
        public static string SwitchTraceModeOnRibbon => ResourceService.GetString(nameof(SwitchTraceModeOnRibbon));
    }
}
