/*
 * Typed access to the localized strings in the Common.Properties.Resources resource set. Each
 * string property does a fresh lookup through ResourceManager with the current value of Culture,
 * so a change to Culture affects the next read without any refresh. A key missing from the
 * resources yields null.
 */
using System.Globalization;
using System.Resources;

namespace Common.Properties
{
    /// <summary>
    /// 言語リソース（Resources.resx）
    /// </summary>
    public partial class Resources
    {
        /// <summary>
        /// Created on first use by the ResourceManager getter and kept for the rest of the process.
        /// </summary>
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager
        {
            get
            {
                // The base name must match the embedded resource name, or lookups fail with
                // MissingManifestResourceException instead of returning null.
                if (resourceMan == null)
                    resourceMan = new ResourceManager("Common.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// When null, ResourceManager.GetString uses the current UI culture. Setting it switches
        /// every property below and ResourceService.GetString together.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>ビルド日（yyyy/MM/dd）</summary>
        public static string BuildDate => BuildDateValue;

        /// <summary>
        /// In each property the key literal matches the property name, but the literal decides
        /// which entry is read, and an unknown key returns null.
        /// </summary>
        public static string ContextMenuComment => ResourceManager.GetString("ContextMenuComment", Culture);
        public static string ContextMenuPropEdit => ResourceManager.GetString("ContextMenuPropEdit", Culture);
        public static string CopyContextMenu => ResourceManager.GetString("CopyContextMenu", Culture);
        public static string CutContextMenu => ResourceManager.GetString("CutContextMenu", Culture);
        public static string DeleteContextMenu => ResourceManager.GetString("DeleteContextMenu", Culture);
        public static string HelpContextMenu => ResourceManager.GetString("HelpContextMenu", Culture);
        public static string PasteContextMenu => ResourceManager.GetString("PasteContextMenu", Culture);
        public static string SaveBitmapHeader => ResourceManager.GetString("SaveBitmapHeader", Culture);
        public static string SubroutineContextMenu => ResourceManager.GetString("SubroutineContextMenu", Culture);
        public static string SwitchBreakPointContextMenu => ResourceManager.GetString("SwitchBreakPointContextMenu", Culture);
        public static string SwitchBreakPointRibbon => ResourceManager.GetString("SwitchBreakPointRibbon", Culture);
        public static string UserDefCreateContextMenu => ResourceManager.GetString("UserDefCreateContextMenu", Culture);
        public static string UserDefEditContextMenu => ResourceManager.GetString("UserDefEditContextMenu", Culture);
        public static string UserDefExpandContextMenu => ResourceManager.GetString("UserDefExpandContextMenu", Culture);
        public static string HelpDetailLink => ResourceManager.GetString("HelpDetailLink", Culture);
        public static string OpenProjectDialogTitle => ResourceManager.GetString("OpenProjectDialogTitle", Culture);
        public static string MessageUserDefinedImportResultExpand => ResourceManager.GetString("MessageUserDefinedImportResultExpand", Culture);
        public static string MessageUserDefinedImportResultRename => ResourceManager.GetString("MessageUserDefinedImportResultRename", Culture);
        public static string MessageUserDefinedImportResultSuccess => ResourceManager.GetString("MessageUserDefinedImportResultSuccess", Culture);
        public static string UserDefImportNone => ResourceManager.GetString("UserDefImportNone", Culture);
        public static string EditModeRibbon => ResourceManager.GetString("EditModeRibbon", Culture);
        public static string RunModeRibbon => ResourceManager.GetString("RunModeRibbon", Culture);
        public static string SwitchTraceModeOffRibbon => ResourceManager.GetString("SwitchTraceModeOffRibbon", Culture);
        public static string SwitchTraceModeOnRibbon => ResourceManager.GetString("SwitchTraceModeOnRibbon", Culture);
    }
}
