/*
 * Holds the string constants the program uses to find its image and help files. Images sit in a
 * sibling Image folder and XPS help documents in an XPS folder, with one set per culture. Because
 * these are compile-time constants, their values are copied into any assembly that references
 * them, so changing a path means rebuilding those assemblies.
 */
namespace IoOutputSetting.Common.Define
{
    /// <summary>
    /// 共通定義クラス
    /// </summary>
    public static class Define
    {
        /// <summary>
        /// Image paths start with ../, so they resolve one directory above whatever base path the
        /// caller combines them with. Each of these six files belongs to one setting condition
        /// named in its constant.
        /// </summary>
        public const string OUT_OF_RANGE_IMAGE_FILE = "../Image/OutOfRangeImageFile.jpg";
        public const string DUPLICATE_SETTING_IMAGE_FILE = "../Image/DuplicateImageFile.jpg";
        public const string RESERVED_PORT_IMAGE_FILE = "../Image/ReservedImageFile.jpg";
        public const string FIELD_BUS_IMAGE_FILE = "../Image/FieldBusImageFile.jpg";
        public const string NON_FIELD_BUS_IMAGE_FILE = "../Image/NonFieldBusImageFile.jpg";
        public const string IN_OUT_FUNCTION_IMAGE_FILE = "../Image/InOutFunctionImageFile.jpg";

        /// <summary>
        /// There are nine numbered monitor images plus one for all. The digits exist only in the
        /// constant and file names, so a caller choosing by number has to map its own index to the
        /// matching constant.
        /// </summary>
        public const string MONITOR_IMAGE_FILE_1 = "../Image/MonitorImageFile1.jpg";
        public const string MONITOR_IMAGE_FILE_2 = "../Image/MonitorImageFile2.jpg";
        public const string MONITOR_IMAGE_FILE_3 = "../Image/MonitorImageFile3.jpg";
        public const string MONITOR_IMAGE_FILE_4 = "../Image/MonitorImageFile4.jpg";
        public const string MONITOR_IMAGE_FILE_5 = "../Image/MonitorImageFile5.jpg";
        public const string MONITOR_IMAGE_FILE_6 = "../Image/MonitorImageFile6.jpg";
        public const string MONITOR_IMAGE_FILE_7 = "../Image/MonitorImageFile7.jpg";
        public const string MONITOR_IMAGE_FILE_8 = "../Image/MonitorImageFile8.jpg";
        public const string MONITOR_IMAGE_FILE_9 = "../Image/MonitorImageFile9.jpg";
        public const string MONITOR_IMAGE_FILE_ALL = "../Image/MonitorImageFileAll.jpg";

        /// <summary>
        /// Each help topic exists once per culture, with the culture name placed before the .xps
        /// extension. The verbatim strings keep the backslash as a literal path separator.
        /// </summary>
        public const string MONITOR_HELP_XPS_FILE_JA_JP = @"XPS\MonitorHelp.ja-JP.xps";
        public const string OUTPUT_HELP_XPS_FILE_JA_JP = @"XPS\OutputHelp.ja-JP.xps";
        public const string INPUT_HELP_XPS_FILE_JA_JP = @"XPS\InputHelp.ja-JP.xps";
        public const string ADVANCED_SETTING_HELP_XPS_FILE_JA_JP = @"XPS\AdvancedSettingHelp.ja-JP.xps";

        /// <summary>
        /// The en-US set mirrors the ja-JP set topic for topic and differs only in the suffix.
        /// Adding a culture means adding all four topics.
        /// </summary>
        public const string MONITOR_HELP_XPS_FILE_EN_US = @"XPS\MonitorHelp.en-US.xps";
        public const string OUTPUT_HELP_XPS_FILE_EN_US = @"XPS\OutputHelp.en-US.xps";
        public const string INPUT_HELP_XPS_FILE_EN_US = @"XPS\InputHelp.en-US.xps";
        public const string ADVANCED_SETTING_HELP_XPS_FILE_EN_US = @"XPS\AdvancedSettingHelp.en-US.xps";

        public const string MONITOR_HELP_XPS_FILE_DE_DE = @"XPS\MonitorHelp.de-DE.xps";
        public const string OUTPUT_HELP_XPS_FILE_DE_DE = @"XPS\OutputHelp.de-DE.xps";
        public const string INPUT_HELP_XPS_FILE_DE_DE = @"XPS\InputHelp.de-DE.xps";
        public const string ADVANCED_SETTING_HELP_XPS_FILE_DE_DE = @"XPS\AdvancedSettingHelp.de-DE.xps";

        public const string MONITOR_HELP_XPS_FILE_ZH_CN = @"XPS\MonitorHelp.zh-CN.xps";
        public const string OUTPUT_HELP_XPS_FILE_ZH_CN = @"XPS\OutputHelp.zh-CN.xps";
        public const string INPUT_HELP_XPS_FILE_ZH_CN = @"XPS\InputHelp.zh-CN.xps";
        public const string ADVANCED_SETTING_HELP_XPS_FILE_ZH_CN = @"XPS\AdvancedSettingHelp.zh-CN.xps";
    }
}
