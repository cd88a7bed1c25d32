namespace IoOutputSetting.Properties {
    /// <summary>
    ///   文字列などをローカライズするための、型指定されたリソース クラス。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("IoOutputSetting.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   すべてについて、現在のスレッドの CurrentUICulture プロパティをオーバーライドします
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string FONT_FAMILY {
            get {
                return ResourceManager.GetString("FONT_FAMILY", resourceCulture);
            }
        }
        
        public static string RES_STR_1WORD {
            get {
                return ResourceManager.GetString("RES_STR_1WORD", resourceCulture);
            }
        }
        
        public static string RES_STR_2WORD {
            get {
                return ResourceManager.GetString("RES_STR_2WORD", resourceCulture);
            }
        }
        
        public static string RES_STR_3WORD {
            get {
                return ResourceManager.GetString("RES_STR_3WORD", resourceCulture);
            }
        }
        
        public static string RES_STR_4WORD {
            get {
                return ResourceManager.GetString("RES_STR_4WORD", resourceCulture);
            }
        }
        
        public static string RES_STR_5WORD {
            get {
                return ResourceManager.GetString("RES_STR_5WORD", resourceCulture);
            }
        }
        
        public static string RES_STR_AXIS_COMMON {
            get {
                return ResourceManager.GetString("RES_STR_AXIS_COMMON", resourceCulture);
            }
        }
        
        public static string RES_STR_AXIS_GROUP_NUMBER {
            get {
                return ResourceManager.GetString("RES_STR_AXIS_GROUP_NUMBER", resourceCulture);
            }
        }
        
        public static string RES_STR_BCD {
            get {
                return ResourceManager.GetString("RES_STR_BCD", resourceCulture);
            }
        }
        
        public static string RES_STR_BIN {
            get {
                return ResourceManager.GetString("RES_STR_BIN", resourceCulture);
            }
        }
        
        public static string RES_STR_BUTTON_CANCEL {
            get {
                return ResourceManager.GetString("RES_STR_BUTTON_CANCEL", resourceCulture);
            }
        }
        
        public static string RES_STR_BUTTON_DEFAULT {
            get {
                return ResourceManager.GetString("RES_STR_BUTTON_DEFAULT", resourceCulture);
            }
        }
        
        public static string RES_STR_BUTTON_JUMP {
            get {
                return ResourceManager.GetString("RES_STR_BUTTON_JUMP", resourceCulture);
            }
        }
        
        public static string RES_STR_BUTTON_MONITOR {
            get {
                return ResourceManager.GetString("RES_STR_BUTTON_MONITOR", resourceCulture);
            }
        }
        
        public static string RES_STR_BUTTON_SEND {
            get {
                return ResourceManager.GetString("RES_STR_BUTTON_SEND", resourceCulture);
            }
        }
        
        public static string RES_STR_BUTTON_SEND_OFFLINE {
            get {
                return ResourceManager.GetString("RES_STR_BUTTON_SEND_OFFLINE", resourceCulture);
            }
        }
        
        public static string RES_STR_CONFIG_GROUP_1 {
            get {
                return ResourceManager.GetString("RES_STR_CONFIG_GROUP_1", resourceCulture);
            }
        }
        
        public static string RES_STR_CONFIG_ITEM_1 {
            get {
                return ResourceManager.GetString("RES_STR_CONFIG_ITEM_1", resourceCulture);
            }
        }
        
        public static string RES_STR_CONFIG_ITEM_2 {
            get {
                return ResourceManager.GetString("RES_STR_CONFIG_ITEM_2", resourceCulture);
            }
        }
        
        public static string RES_STR_CONFIG_LABEL_1 {
            get {
                return ResourceManager.GetString("RES_STR_CONFIG_LABEL_1", resourceCulture);
            }
        }
        
        public static string RES_STR_CONFIG_LABEL_2 {
            get {
                return ResourceManager.GetString("RES_STR_CONFIG_LABEL_2", resourceCulture);
            }
        }
        
        public static string RES_STR_DELETE {
            get {
                return ResourceManager.GetString("RES_STR_DELETE", resourceCulture);
            }
        }
        
        public static string RES_STR_DESCRIPTION_1_1 {
            get {
                return ResourceManager.GetString("RES_STR_DESCRIPTION_1_1", resourceCulture);
            }
        }
        
        public static string RES_STR_DESCRIPTION_1_2 {
            get {
                return ResourceManager.GetString("RES_STR_DESCRIPTION_1_2", resourceCulture);
            }
        }
        
        public static string RES_STR_DESCRIPTION_1_3 {
            get {
                return ResourceManager.GetString("RES_STR_DESCRIPTION_1_3", resourceCulture);
            }
        }
        
        public static string RES_STR_DESCRIPTION_1_4 {
            get {
                return ResourceManager.GetString("RES_STR_DESCRIPTION_1_4", resourceCulture);
            }
        }
        
        public static string RES_STR_DESCRIPTION_1_5 {
            get {
                return ResourceManager.GetString("RES_STR_DESCRIPTION_1_5", resourceCulture);
            }
        }
        
        public static string RES_STR_DESCRIPTION_1_6 {
            get {
                return ResourceManager.GetString("RES_STR_DESCRIPTION_1_6", resourceCulture);
            }
        }
        
        public static string RES_STR_DESCRIPTION_1_7 {
            get {
                return ResourceManager.GetString("RES_STR_DESCRIPTION_1_7", resourceCulture);
            }
        }
        
        public static string RES_STR_DESCRIPTION_2 {
            get {
                return ResourceManager.GetString("RES_STR_DESCRIPTION_2", resourceCulture);
            }
        }
        
        public static string RES_STR_ERR {
            get {
                return ResourceManager.GetString("RES_STR_ERR", resourceCulture);
            }
        }
        
        public static string RES_STR_ERR_MSG_1 {
            get {
                return ResourceManager.GetString("RES_STR_ERR_MSG_1", resourceCulture);
            }
        }
        
        public static string RES_STR_ERR_MSG_2 {
            get {
                return ResourceManager.GetString("RES_STR_ERR_MSG_2", resourceCulture);
            }
        }
        
        public static string RES_STR_HELP {
            get {
                return ResourceManager.GetString("RES_STR_HELP", resourceCulture);
            }
        }
        
        public static string RES_STR_HELP_MSG_1 {
            get {
                return ResourceManager.GetString("RES_STR_HELP_MSG_1", resourceCulture);
            }
        }
        
        public static string RES_STR_HELP_MSG_2 {
            get {
                return ResourceManager.GetString("RES_STR_HELP_MSG_2", resourceCulture);
            }
        }
        
        public static string RES_STR_HELP_MSG_3 {
            get {
                return ResourceManager.GetString("RES_STR_HELP_MSG_3", resourceCulture);
            }
        }
        
        public static string RES_STR_HELP_MSG_4 {
            get {
                return ResourceManager.GetString("RES_STR_HELP_MSG_4", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_GENERAL {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_GENERAL", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_ITEM_000_1 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_ITEM_000_1", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_ITEM_000_2 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_ITEM_000_2", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_ITEM_000_3 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_ITEM_000_3", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_ITEM_000_4 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_ITEM_000_4", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_ITEM_001_1 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_ITEM_001_1", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_ITEM_002_1 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_ITEM_002_1", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_ITEM_003_1 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_ITEM_003_1", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_ITEM_003_2 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_ITEM_003_2", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_ITEM_004_1 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_ITEM_004_1", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_ITEM_005_1 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_ITEM_005_1", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_ITEM_006_1 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_ITEM_006_1", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_ITEM_007_1 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_ITEM_007_1", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_ITEM_008_1 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_ITEM_008_1", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_ITEM_013_2 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_ITEM_013_2", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_ITEM_014_1 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_ITEM_014_1", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_ITEM_014_2 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_ITEM_014_2", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_ITEM_015_1 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_ITEM_015_1", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_ITEM_015_2 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_ITEM_015_2", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_LISTVIEW_COL_1 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_LISTVIEW_COL_1", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_LISTVIEW_COL_3 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_LISTVIEW_COL_3", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_LISTVIEW_ROW_000 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_LISTVIEW_ROW_000", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_LISTVIEW_ROW_001 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_LISTVIEW_ROW_001", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_LISTVIEW_ROW_002 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_LISTVIEW_ROW_002", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_LISTVIEW_ROW_003 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_LISTVIEW_ROW_003", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_LISTVIEW_ROW_004 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_LISTVIEW_ROW_004", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_LISTVIEW_ROW_005 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_LISTVIEW_ROW_005", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_LISTVIEW_ROW_006 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_LISTVIEW_ROW_006", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_LISTVIEW_ROW_007 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_LISTVIEW_ROW_007", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_LISTVIEW_ROW_008 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_LISTVIEW_ROW_008", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_LISTVIEW_ROW_009 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_LISTVIEW_ROW_009", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_LISTVIEW_ROW_010 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_LISTVIEW_ROW_010", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_LISTVIEW_ROW_011 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_LISTVIEW_ROW_011", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_LISTVIEW_ROW_012 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_LISTVIEW_ROW_012", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_LISTVIEW_ROW_013 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_LISTVIEW_ROW_013", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_LISTVIEW_ROW_014 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_LISTVIEW_ROW_014", resourceCulture);
            }
        }
        
        public static string RES_STR_INPUT_LISTVIEW_ROW_015 {
            get {
                return ResourceManager.GetString("RES_STR_INPUT_LISTVIEW_ROW_015", resourceCulture);
            }
        }
        
        public static string RES_STR_LISTVIEW_ALLOCATE {
            get {
                return ResourceManager.GetString("RES_STR_LISTVIEW_ALLOCATE", resourceCulture);
            }
        }
        
        public static string RES_STR_LISTVIEW_COL_2 {
            get {
                return ResourceManager.GetString("RES_STR_LISTVIEW_COL_2", resourceCulture);
            }
        }
        
        public static string RES_STR_LISTVIEW_COL_AXIS_NO {
            get {
                return ResourceManager.GetString("RES_STR_LISTVIEW_COL_AXIS_NO", resourceCulture);
            }
        }
        
        public static string RES_STR_LISTVIEW_COL_SIZE {
            get {
                return ResourceManager.GetString("RES_STR_LISTVIEW_COL_SIZE", resourceCulture);
            }
        }
        
        public static string RES_STR_MAIN_WINDOW {
            get {
                return ResourceManager.GetString("RES_STR_MAIN_WINDOW", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_BUTTON_AUTO {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_BUTTON_AUTO", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_BUTTON_CLR {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_BUTTON_CLR", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_01 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_01", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_02 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_02", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_03 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_03", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_04 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_04", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_05 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_05", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_06 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_06", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_07 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_07", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_08 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_08", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_09 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_09", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_10 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_10", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_11 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_11", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_12 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_12", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_13 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_13", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_14 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_14", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_15 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_15", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_16 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_16", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_17 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_17", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_18 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_18", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_19 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_19", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_20 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_20", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_21 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_21", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_22 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_22", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_23 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_23", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_24 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_24", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_25 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_25", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_26 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_26", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_ITEM_27 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_ITEM_27", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_LISTVIEW_COL_3 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_LISTVIEW_COL_3", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_LISTVIEW_COL_4 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_LISTVIEW_COL_4", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_LISTVIEW_COL_5 {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_LISTVIEW_COL_5", resourceCulture);
            }
        }
        
        public static string RES_STR_MONITOR_WINDOW {
            get {
                return ResourceManager.GetString("RES_STR_MONITOR_WINDOW", resourceCulture);
            }
        }
        
        public static string RES_STR_MONWIN_CHECKBOX_1 {
            get {
                return ResourceManager.GetString("RES_STR_MONWIN_CHECKBOX_1", resourceCulture);
            }
        }
        
        public static string RES_STR_MONWIN_ITEM_0 {
            get {
                return ResourceManager.GetString("RES_STR_MONWIN_ITEM_0", resourceCulture);
            }
        }
        
        public static string RES_STR_MONWIN_ITEM_1 {
            get {
                return ResourceManager.GetString("RES_STR_MONWIN_ITEM_1", resourceCulture);
            }
        }
        
        public static string RES_STR_MONWIN_ITEM_2 {
            get {
                return ResourceManager.GetString("RES_STR_MONWIN_ITEM_2", resourceCulture);
            }
        }
        
        public static string RES_STR_MONWIN_ITEM_3 {
            get {
                return ResourceManager.GetString("RES_STR_MONWIN_ITEM_3", resourceCulture);
            }
        }
        
        public static string RES_STR_MONWIN_ITEM_4 {
            get {
                return ResourceManager.GetString("RES_STR_MONWIN_ITEM_4", resourceCulture);
            }
        }
        
        public static string RES_STR_MONWIN_ITEM_5 {
            get {
                return ResourceManager.GetString("RES_STR_MONWIN_ITEM_5", resourceCulture);
            }
        }
        
        public static string RES_STR_MONWIN_ITEM_6 {
            get {
                return ResourceManager.GetString("RES_STR_MONWIN_ITEM_6", resourceCulture);
            }
        }
        
        public static string RES_STR_MONWIN_LISTVIEW_COL_1 {
            get {
                return ResourceManager.GetString("RES_STR_MONWIN_LISTVIEW_COL_1", resourceCulture);
            }
        }
        
        public static string RES_STR_MONWIN_LISTVIEW_COL_2 {
            get {
                return ResourceManager.GetString("RES_STR_MONWIN_LISTVIEW_COL_2", resourceCulture);
            }
        }
        
        public static string RES_STR_MONWIN_LISTVIEW_COL_3 {
            get {
                return ResourceManager.GetString("RES_STR_MONWIN_LISTVIEW_COL_3", resourceCulture);
            }
        }
        
        public static string RES_STR_MONWIN_LISTVIEW_COL_5 {
            get {
                return ResourceManager.GetString("RES_STR_MONWIN_LISTVIEW_COL_5", resourceCulture);
            }
        }
        
        public static string RES_STR_MONWIN_LISTVIEW_COL_7 {
            get {
                return ResourceManager.GetString("RES_STR_MONWIN_LISTVIEW_COL_7", resourceCulture);
            }
        }
        
        public static string RES_STR_MONWIN_LISTVIEW_COL_8 {
            get {
                return ResourceManager.GetString("RES_STR_MONWIN_LISTVIEW_COL_8", resourceCulture);
            }
        }
        
        public static string RES_STR_NO_FUNCTION {
            get {
                return ResourceManager.GetString("RES_STR_NO_FUNCTION", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_GENERAL {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_GENERAL", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_300_1 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_300_1", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_300_2 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_300_2", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_300_3 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_300_3", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_300_4 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_300_4", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_300_5 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_300_5", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_300_6 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_300_6", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_300_7 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_300_7", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_300_8 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_300_8", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_301_1 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_301_1", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_301_2 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_301_2", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_301_3 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_301_3", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_302_1 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_302_1", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_302_2 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_302_2", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_303_1 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_303_1", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_303_2 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_303_2", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_304_1 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_304_1", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_304_2 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_304_2", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_304_3 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_304_3", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_305_1 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_305_1", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_305_2 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_305_2", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_306_1 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_306_1", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_306_2 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_306_2", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_307_1 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_307_1", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_307_2 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_307_2", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_308_1 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_308_1", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_308_2 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_308_2", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_309_1 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_309_1", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_309_2 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_309_2", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_310_1 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_310_1", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_310_2 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_310_2", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_311_1 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_311_1", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_311_2 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_311_2", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_312_1 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_312_1", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_312_2 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_312_2", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_ITEM_314_1 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_ITEM_314_1", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_COL_1 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_COL_1", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_COL_3 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_COL_3", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_1_300 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_1_300", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_1_301 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_1_301", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_1_302 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_1_302", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_1_303 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_1_303", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_1_304 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_1_304", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_1_305 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_1_305", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_1_306 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_1_306", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_1_307 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_1_307", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_1_308 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_1_308", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_1_309 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_1_309", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_1_310 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_1_310", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_1_311 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_1_311", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_1_312 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_1_312", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_1_313 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_1_313", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_1_314 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_1_314", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_1_315 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_1_315", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_2_300 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_2_300", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_2_301 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_2_301", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_2_302 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_2_302", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_2_303 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_2_303", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_2_304 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_2_304", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_2_305 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_2_305", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_2_306 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_2_306", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_2_307 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_2_307", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_2_308 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_2_308", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_2_309 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_2_309", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_2_310 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_2_310", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_2_311 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_2_311", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_2_312 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_2_312", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_2_313 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_2_313", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_2_314 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_2_314", resourceCulture);
            }
        }
        
        public static string RES_STR_OUTPUT_LISTVIEW_ROW_2_315 {
            get {
                return ResourceManager.GetString("RES_STR_OUTPUT_LISTVIEW_ROW_2_315", resourceCulture);
            }
        }
        
        public static string RES_STR_PORT_ERR_MSG_1 {
            get {
                return ResourceManager.GetString("RES_STR_PORT_ERR_MSG_1", resourceCulture);
            }
        }
        
        public static string RES_STR_PORT_ERR_MSG_2 {
            get {
                return ResourceManager.GetString("RES_STR_PORT_ERR_MSG_2", resourceCulture);
            }
        }
        
        public static string RES_STR_PORT_ERR_MSG_3 {
            get {
                return ResourceManager.GetString("RES_STR_PORT_ERR_MSG_3", resourceCulture);
            }
        }
        
        public static string RES_STR_PORT_ERR_MSG_4 {
            get {
                return ResourceManager.GetString("RES_STR_PORT_ERR_MSG_4", resourceCulture);
            }
        }
        
        public static string RES_STR_PORT_ERR_MSG_5 {
            get {
                return ResourceManager.GetString("RES_STR_PORT_ERR_MSG_5", resourceCulture);
            }
        }
        
        public static string RES_STR_PORT_ERR_MSG_6 {
            get {
                return ResourceManager.GetString("RES_STR_PORT_ERR_MSG_6", resourceCulture);
            }
        }
        
        public static string RES_STR_PORT_ERR_MSG_7 {
            get {
                return ResourceManager.GetString("RES_STR_PORT_ERR_MSG_7", resourceCulture);
            }
        }
        
        public static string RES_STR_POW_UNIT_ITEM_1 {
            get {
                return ResourceManager.GetString("RES_STR_POW_UNIT_ITEM_1", resourceCulture);
            }
        }
        
        public static string RES_STR_POW_UNIT_ITEM_2 {
            get {
                return ResourceManager.GetString("RES_STR_POW_UNIT_ITEM_2", resourceCulture);
            }
        }
        
        public static string RES_STR_POW_UNIT_ITEM_3 {
            get {
                return ResourceManager.GetString("RES_STR_POW_UNIT_ITEM_3", resourceCulture);
            }
        }
        
        public static string RES_STR_POW_UNIT_ITEM_4 {
            get {
                return ResourceManager.GetString("RES_STR_POW_UNIT_ITEM_4", resourceCulture);
            }
        }
        
        public static string RES_STR_POW_UNIT_ITEM_5 {
            get {
                return ResourceManager.GetString("RES_STR_POW_UNIT_ITEM_5", resourceCulture);
            }
        }
        
        public static string RES_STR_POW_UNIT_ITEM_6 {
            get {
                return ResourceManager.GetString("RES_STR_POW_UNIT_ITEM_6", resourceCulture);
            }
        }
        
        public static string RES_STR_POW_UNIT_ITEM_7 {
            get {
                return ResourceManager.GetString("RES_STR_POW_UNIT_ITEM_7", resourceCulture);
            }
        }
        
        public static string RES_STR_SUB_TAB_INPUT {
            get {
                return ResourceManager.GetString("RES_STR_SUB_TAB_INPUT", resourceCulture);
            }
        }
        
        public static string RES_STR_SUB_TAB_OUTPUT {
            get {
                return ResourceManager.GetString("RES_STR_SUB_TAB_OUTPUT", resourceCulture);
            }
        }
        
        public static string RES_STR_TAB_INPUT {
            get {
                return ResourceManager.GetString("RES_STR_TAB_INPUT", resourceCulture);
            }
        }
        
        public static string RES_STR_TAB_MONITOR {
            get {
                return ResourceManager.GetString("RES_STR_TAB_MONITOR", resourceCulture);
            }
        }
        
        public static string RES_STR_TAB_OUTPUT {
            get {
                return ResourceManager.GetString("RES_STR_TAB_OUTPUT", resourceCulture);
            }
        }
        
        public static string RES_STR_TAB_SETTING {
            get {
                return ResourceManager.GetString("RES_STR_TAB_SETTING", resourceCulture);
            }
        }
        
        public static string RES_STR_WARN {
            get {
                return ResourceManager.GetString("RES_STR_WARN", resourceCulture);
            }
        }
        
        public static string RES_STR_WARN_MSG_1 {
            get {
                return ResourceManager.GetString("RES_STR_WARN_MSG_1", resourceCulture);
            }
        }
        
        public static string RES_STR_WARN_MSG_2 {
            get {
                return ResourceManager.GetString("RES_STR_WARN_MSG_2", resourceCulture);
            }
        }
        
        public static string RES_STR_WARN_MSG_3 {
            get {
                return ResourceManager.GetString("RES_STR_WARN_MSG_3", resourceCulture);
            }
        }
        
        public static string RES_STR_WARN_MSG_4 {
            get {
                return ResourceManager.GetString("RES_STR_WARN_MSG_4", resourceCulture);
            }
        }
        
        public static string RES_STR_WARN_MSG_5 {
            get {
                return ResourceManager.GetString("RES_STR_WARN_MSG_5", resourceCulture);
            }
        }
        
        public static string RES_STR_WARN_MSG_6 {
            get {
                return ResourceManager.GetString("RES_STR_WARN_MSG_6", resourceCulture);
            }
        }
        
        public static string RES_STR_WARN_MSG_7 {
            get {
                return ResourceManager.GetString("RES_STR_WARN_MSG_7", resourceCulture);
            }
        }
    }
}
