namespace RselAxesSetting.Properties {
    /// <summary>
    ///   ローカライズなどに使用する、厳密に型指定された文字列リソースなどを検索するリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RselAxesSetting.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースに対し、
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
        
        public static string ActuatorGroup {
            get {
                return ResourceManager.GetString("ActuatorGroup", resourceCulture);
            }
        }
        
        public static string ActuatorSettingStatus {
            get {
                return ResourceManager.GetString("ActuatorSettingStatus", resourceCulture);
            }
        }
        
        public static string AxisGroupDescriptionTitle {
            get {
                return ResourceManager.GetString("AxisGroupDescriptionTitle", resourceCulture);
            }
        }
        
        public static string AxisGroupSettingExplanation {
            get {
                return ResourceManager.GetString("AxisGroupSettingExplanation", resourceCulture);
            }
        }
        
        public static string BtnAxisGroup {
            get {
                return ResourceManager.GetString("BtnAxisGroup", resourceCulture);
            }
        }
        
        public static string BtnBack {
            get {
                return ResourceManager.GetString("BtnBack", resourceCulture);
            }
        }
        
        public static string BtnClose {
            get {
                return ResourceManager.GetString("BtnClose", resourceCulture);
            }
        }
        
        public static string BtnConfirm {
            get {
                return ResourceManager.GetString("BtnConfirm", resourceCulture);
            }
        }
        
        public static string BtnNo {
            get {
                return ResourceManager.GetString("BtnNo", resourceCulture);
            }
        }
        
        public static string BtnOK {
            get {
                return ResourceManager.GetString("BtnOK", resourceCulture);
            }
        }
        
        public static string BtnQuit {
            get {
                return ResourceManager.GetString("BtnQuit", resourceCulture);
            }
        }
        
        public static string BtnSetAxisGroup {
            get {
                return ResourceManager.GetString("BtnSetAxisGroup", resourceCulture);
            }
        }
        
        public static string BtnYes {
            get {
                return ResourceManager.GetString("BtnYes", resourceCulture);
            }
        }
        
        public static string ContextMenuAllRelease {
            get {
                return ResourceManager.GetString("ContextMenuAllRelease", resourceCulture);
            }
        }
        
        public static string ContextMenuPairSetting {
            get {
                return ResourceManager.GetString("ContextMenuPairSetting", resourceCulture);
            }
        }
        
        public static string ContextMenuRelease {
            get {
                return ResourceManager.GetString("ContextMenuRelease", resourceCulture);
            }
        }
        
        public static string DisplayFontFamily {
            get {
                return ResourceManager.GetString("DisplayFontFamily", resourceCulture);
            }
        }
        
        public static string ErrAxisGroupDescription {
            get {
                return ResourceManager.GetString("ErrAxisGroupDescription", resourceCulture);
            }
        }
        
        public static string ErrMsgApplication {
            get {
                return ResourceManager.GetString("ErrMsgApplication", resourceCulture);
            }
        }
        
        public static string ErrMsgSystem {
            get {
                return ResourceManager.GetString("ErrMsgSystem", resourceCulture);
            }
        }
        
        public static string ErrMsgTitle {
            get {
                return ResourceManager.GetString("ErrMsgTitle", resourceCulture);
            }
        }
        
        public static string ErrStatusBSmallerThanT {
            get {
                return ResourceManager.GetString("ErrStatusBSmallerThanT", resourceCulture);
            }
        }
        
        public static string ErrStatusGroupAssign {
            get {
                return ResourceManager.GetString("ErrStatusGroupAssign", resourceCulture);
            }
        }
        
        public static string ErrStatusLargerThanB {
            get {
                return ResourceManager.GetString("ErrStatusLargerThanB", resourceCulture);
            }
        }
        
        public static string ErrStatusLargerThanDrop {
            get {
                return ResourceManager.GetString("ErrStatusLargerThanDrop", resourceCulture);
            }
        }
        
        public static string ErrStatusLargerThanM {
            get {
                return ResourceManager.GetString("ErrStatusLargerThanM", resourceCulture);
            }
        }
        
        public static string ErrStatusMSmallerThanS {
            get {
                return ResourceManager.GetString("ErrStatusMSmallerThanS", resourceCulture);
            }
        }
        
        public static string ErrStatusRobotAssign {
            get {
                return ResourceManager.GetString("ErrStatusRobotAssign", resourceCulture);
            }
        }
        
        public static string ErrStatusRobotReplace {
            get {
                return ResourceManager.GetString("ErrStatusRobotReplace", resourceCulture);
            }
        }
        
        public static string ErrStatusRobotToGroup1 {
            get {
                return ResourceManager.GetString("ErrStatusRobotToGroup1", resourceCulture);
            }
        }
        
        public static string ErrStatusSLargerThanM {
            get {
                return ResourceManager.GetString("ErrStatusSLargerThanM", resourceCulture);
            }
        }
        
        public static string ErrStatusSmallerThanDrop {
            get {
                return ResourceManager.GetString("ErrStatusSmallerThanDrop", resourceCulture);
            }
        }
        
        public static string ErrStatusSmallerThanS {
            get {
                return ResourceManager.GetString("ErrStatusSmallerThanS", resourceCulture);
            }
        }
        
        public static string ErrStatusSmallerThanT {
            get {
                return ResourceManager.GetString("ErrStatusSmallerThanT", resourceCulture);
            }
        }
        
        public static string ErrStatusTLargerThanB {
            get {
                return ResourceManager.GetString("ErrStatusTLargerThanB", resourceCulture);
            }
        }
        
        public static string FirstBootScreenExplanation {
            get {
                return ResourceManager.GetString("FirstBootScreenExplanation", resourceCulture);
            }
        }
        
        public static string FirstBootSettingExplanation {
            get {
                return ResourceManager.GetString("FirstBootSettingExplanation", resourceCulture);
            }
        }
        
        public static string NotFirstGroupSettingExplanation {
            get {
                return ResourceManager.GetString("NotFirstGroupSettingExplanation", resourceCulture);
            }
        }
        
        public static string NotFirstSettingExplanation {
            get {
                return ResourceManager.GetString("NotFirstSettingExplanation", resourceCulture);
            }
        }
        
        public static string PairSelectionMSText {
            get {
                return ResourceManager.GetString("PairSelectionMSText", resourceCulture);
            }
        }
        
        public static string PairSelectionMultislider {
            get {
                return ResourceManager.GetString("PairSelectionMultislider", resourceCulture);
            }
        }
        
        public static string PairSelectionSynchroAxis {
            get {
                return ResourceManager.GetString("PairSelectionSynchroAxis", resourceCulture);
            }
        }
        
        public static string PairSelectionSynchroText {
            get {
                return ResourceManager.GetString("PairSelectionSynchroText", resourceCulture);
            }
        }
        
        public static string PairSelectionWristUnit {
            get {
                return ResourceManager.GetString("PairSelectionWristUnit", resourceCulture);
            }
        }
        
        public static string PairSelectionWUText {
            get {
                return ResourceManager.GetString("PairSelectionWUText", resourceCulture);
            }
        }
        
        public static string SuchASetting {
            get {
                return ResourceManager.GetString("SuchASetting", resourceCulture);
            }
        }
        
        public static string WarningMsgBack {
            get {
                return ResourceManager.GetString("WarningMsgBack", resourceCulture);
            }
        }
        
        public static string WarningMsgExit {
            get {
                return ResourceManager.GetString("WarningMsgExit", resourceCulture);
            }
        }
        
        public static string WarningMsgTitle {
            get {
                return ResourceManager.GetString("WarningMsgTitle", resourceCulture);
            }
        }
        
        public static string WarningMsgWrite {
            get {
                return ResourceManager.GetString("WarningMsgWrite", resourceCulture);
            }
        }
        
        public static string WindowTitle {
            get {
                return ResourceManager.GetString("WindowTitle", resourceCulture);
            }
        }
    }
}
