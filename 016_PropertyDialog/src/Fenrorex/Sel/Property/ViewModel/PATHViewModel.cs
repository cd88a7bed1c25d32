/*
 * Runs a multi-page wizard that edits the values held by a PATHPropertyDataManagement object.
 * Every bound value property reads and writes that object, and each Next or Finish button
 * validates through its Check methods before moving on. The constructor first builds m_pageData
 * with the two opening pages and then adds the speed and acceleration pages chosen by the
 * controller type. Only after that does it point the navigation service at the first page, so page
 * lookups by key work from the start. Choice buttons store the picked value and branch on it. They
 * fall back to another page when the controller's branch did not register the preferred one, and
 * the sequence ends by navigating to WindowCloseBehavior.WindowClose.
 */
using Infragistics.Windows.Editors;
using Fenrorex.Common.SelFunctionBlock;
using Fenrorex.Common.SelFunctionBlock.Management;
using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Sel.Property.Common;
using Fenrorex.Sel.Property.Management;
using Fenrorex.Sel.Property.Properties;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;

namespace Fenrorex.Sel.Property.ViewModel
{
    /// <summary>
    /// パス移動のViewModelクラス。
    /// </summary>
    class PATHViewModel : BaseViewModel
    {
        private DataManagement m_dataManagement = null;
        /// <summary>
        /// Holds every value edited in this wizard, along with the Check methods that validate
        /// those values. All bound properties read and write through it. GeneratePageList and
        /// GenerateSAVDPageList also read its property limits and controller type.
        /// </summary>
        private PATHPropertyDataManagement m_propertyDataManagement = null;

        /// <summary>
        /// Commands for the opening pages and for Back and Close. They are created at the end of
        /// the constructor, after m_pageData has been filled.
        /// </summary>
        private DelegateCommand m_btNoPathPositionCommand;
        private DelegateCommand<string> m_btTypePathCommand;
        private DelegateCommand m_btBackCommand;
        private DelegateCommand m_btCloseCommand;

        /// <summary>
        /// Commands for the speed and acceleration pages. All eight are built in
        /// InitializeSAVDCommand for every controller type, even when GenerateSAVDPageList
        /// registered no page that uses them.
        /// </summary>
        private DelegateCommand<string> m_btTypeSettingVelCommand;    // 速度指令種別設定ボタン
        private DelegateCommand m_btProportionVelsCommand;            // パス速度比ボタン
        private DelegateCommand m_btVelocityDataCommand;              // パス速度ボタン
        private DelegateCommand m_btProportionVlmxCommand;            // パス上限速度比ボタン

        private DelegateCommand<string> m_btTypeSettingAccDclCommand; // 加減速度指定方法設定ボタン
        private DelegateCommand m_btProportionAccsCommand;            // 今回の可搬速度に対する加速度ボタン
        private DelegateCommand m_btProportionDclsCommand;            // 今回の可搬速度に対する減速度ボタン
        private DelegateCommand m_btAccDclDataCommand;                // パス加速度、パス減速度ボタン

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PATHViewModel(PATHPropertyDataManagement pathDataManagement, DataManagement dataManagement, NavigationService navigationService) : base(navigationService, Resources.PATHTitle)
        {
            // Both managers are stored before the page builders run, because those builders read
            // limits and the controller type from m_propertyDataManagement.
            this.m_propertyDataManagement = pathDataManagement;
            this.m_dataManagement = dataManagement;

            // 各ページのインスタンス生成や、PageDataのオブジェクトの生成を行う
            GeneratePageList();
            // Must follow GeneratePageList. That method assigns a new dictionary to m_pageData,
            // while this one only adds to it, so in the reverse order the pages added here would
            // be discarded.
            GenerateSAVDPageList();

            // 初期化
            InitializeSAVDCommand();

            // 画面初期化
            this.m_navigationService.Source = this.m_pageData[Resources.NoPathPositionIdentifier].PageUri;

            // コマンド初期化
            this.m_btNoPathPositionCommand = new DelegateCommand(delegate { ButtonNoPathPositionCommand(); });
            // The string parameter is the path type carried by the pressed button. It is forwarded
            // unchanged to ButtonTypePathCommand.
            this.m_btTypePathCommand = new DelegateCommand<string>(delegate (string value) { ButtonTypePathCommand(value); }); ;
            this.m_btBackCommand = new DelegateCommand(delegate { ButtonBackCommand(); });
            this.m_btCloseCommand = new DelegateCommand(delegate { ButtonCloseCommand(); });
        }

        /// <summary>
        /// バインディング用：スタート位置IO番号フィールドに設定された値
        /// </summary>
        public string NoStartPosition
        {
            get { return this.m_propertyDataManagement.NoStartPosition; }
            set
            {
                // What gets stored is whatever the base TrimInputIntData returns, not the raw
                // text. No range check happens here; the value is checked only when the Next
                // button runs CheckNoStartPosition.
                this.m_propertyDataManagement.NoStartPosition = TrimInputIntData(value);
                base.RaisePropertyChanged(nameof(NoStartPosition));
            }
        }

        /// <summary>
        /// バインディング用：エンド位置IO番号フィールドに設定された値
        /// </summary>
        public string NoEndPosition
        {
            get { return this.m_propertyDataManagement.NoEndPosition; }
            set
            {
                // Gets the same integer trimming as the start position. It is checked only after
                // the start position has passed, inside ButtonNoPathPositionCommand.
                this.m_propertyDataManagement.NoEndPosition = TrimInputIntData(value);
                base.RaisePropertyChanged(nameof(NoEndPosition));
            }
        }

        /// <summary>
        /// バインディング用：パス種類フィールドに設定された値
        /// </summary>
        public string TypePath
        {
            get { return this.m_propertyDataManagement.TypePath; }
            set
            {
                // Stored without trimming, unlike the numeric fields. The choice buttons write the
                // manager's TypePath directly in ButtonTypePathCommand instead of going through
                // this setter, so pressing them raises no change notification for this name.
                this.m_propertyDataManagement.TypePath = value;
                base.RaisePropertyChanged(nameof(TypePath));
            }
        }

        /// <summary>
        /// バインディング用定義
        /// </summary>
        internal override BasePropertyDataManagement PropertyDataManagement
        {
            // Returns the same manager instance held in m_propertyDataManagement, typed as
            // BasePropertyDataManagement for the base class member it overrides.
            get { return this.m_propertyDataManagement; }
        }

        /// <summary>
        /// バインディング用定義
        /// </summary>
        public XamlNummericEditorLostFocus NoStartPosition_LostFocus
        {
            // Hands the private check method out as a XamlNummericEditorLostFocus delegate. The
            // view therefore gets the same CheckNoStartPosition call that the Next button makes.
            get { return textboxNoStartPosition_LostFocus; }
        }

        /// <summary>
        /// バインディング用定義
        /// </summary>
        public XamlNummericEditorLostFocus NoEndPosition_LostFocus
        {
            get { return textboxNoEndPosition_LostFocus; }
        }

        /// <summary>
        /// バインディング用：パス装置位置なし設定画面の「次へ」ボタン
        /// </summary>
        public DelegateCommand BtNoPathPositionCommand
        {
            get { return this.m_btNoPathPositionCommand; }
        }

        /// <summary>
        /// バインディング用：パス移動種類設定画面の各ボタン
        /// </summary>
        public DelegateCommand<string> BtTypePathCommand
        {
            get { return this.m_btTypePathCommand; }
        }

        /// <summary>
        /// バインディング用：戻るボタン
        /// </summary>
        public DelegateCommand BtBackCommand
        {
            get { return this.m_btBackCommand; }
        }

        /// <summary>
        /// バインディング用：閉じるボタン
        /// </summary>
        public DelegateCommand BtCloseCommand
        {
            get { return this.m_btCloseCommand; }
        }

        /// <summary>
        /// パス装置位置なし設定画面の「次へ」ボタンを押下する
        /// </summary>
        private void ButtonNoPathPositionCommand()
        {
            // バリデーションのチェック
            string errMessage = textboxNoStartPosition_LostFocus();
            // An empty string means the check passed. Any other text is shown in an error dialog,
            // and the method returns without changing page.
            if (!errMessage.Equals(string.Empty))
            {
                MessageBox.Show(errMessage, Resources.CaptionErrorDialog);
                return;
            }

            // The end position is checked only once the start position has passed. A single press
            // therefore shows at most one error dialog, and the user sees the end-position error
            // only after fixing the start position.
            errMessage = textboxNoEndPosition_LostFocus();
            if (!errMessage.Equals(string.Empty))
            {
                MessageBox.Show(errMessage, Resources.CaptionErrorDialog);
                return;
            }

            // パス移動種類設定画面に遷移する
            TransitePage(Resources.TypePathIdentifier);
        }

        /// <summary>
        /// パス移動種類設定画面の各ボタンを押下する
        /// </summary>
        /// <param name="value">パス移動種類</param>
        private void ButtonTypePathCommand(string value)
        {
            // 各フィールドの値を 各クラスのメンバ変数に格納
            this.m_propertyDataManagement.TypePath = value;

            // 速度指令種別設定画面に遷移する
            TransitePage(Resources.TypeSettingVelIdentifier);
        }

        /// <summary>
        /// 各ページのインスタンス生成やPageDataのオブジェクトの生成を行う
        /// </summary>
        private void GeneratePageList()
        {
            // DBから定数を取得
            double minNoStartPosition = (double)this.m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.NoStartPositionIdentifier)).First().PropertyMinValue;
            // Both limits come from the first property entry whose identifier, turned into a
            // string, equals NoStartPositionIdentifier. First throws InvalidOperationException
            // when no entry matches, so the manager's list must contain this entry before the view
            // model is constructed.
            double maxNoStartPosition = (double)this.m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.NoStartPositionIdentifier)).First().PropertyMaxValue;

            // ページを追加
            this.m_pageData = new Dictionary<string, PageData>();
            // Each PageData is built from the page XAML URI, an explanation text, a button label
            // and two limits. The opening page carries the start position's limits read above, and
            // the same pair is attached to the page for both start and end fields.
            this.m_pageData.Add(Resources.NoPathPositionIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/NoPathPosition.xaml", UriKind.Relative), Resources.NoStartPositionExplanation_PATH, Resources.ButtonNext, minNoStartPosition, maxNoStartPosition));   // パス装置位置なし設定画面
            // The path type page is registered with 0 and 0 as its limits. Pressing one of its
            // buttons leads on to the speed choice page added by GenerateSAVDPageList.
            this.m_pageData.Add(Resources.TypePathIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypePath.xaml", UriKind.Relative), Resources.TypePathExplanation_PATH, Resources.ButtonFinish, 0, 0));                  // パス移動種類設定画面
        }

        /// <summary>
        /// Returns the manager's CheckNoStartPosition result: empty when the value is accepted,
        /// otherwise the message to show. ButtonNoPathPositionCommand calls it, and
        /// NoStartPosition_LostFocus hands it to the view.
        /// </summary>
        private string textboxNoStartPosition_LostFocus()
        {
            string errMessage = string.Empty;
            errMessage = this.m_propertyDataManagement.CheckNoStartPosition();
            return errMessage;
        }

        /// <summary>
        /// Same pattern for the end position, using CheckNoEndPosition. Callers treat any non-empty
        /// result as a failure.
        /// </summary>
        private string textboxNoEndPosition_LostFocus()
        {
            string errMessage = string.Empty;
            errMessage = this.m_propertyDataManagement.CheckNoEndPosition();
            return errMessage;
        }

        /// <summary>
        /// パス設定_サーボアンプ振動制御画面のデフォルトコマンドの設定
        /// </summary>
        private void InitializeSAVDCommand()
        {
            // Both string commands need integer text. ButtonTypeSettingVel and
            // ButtonTypeSettingAccDcl pass the value to Convert.ToInt32, which throws
            // FormatException for other text and converts null to 0, before comparing it with the
            // PropertyDefines enums.
            this.m_btTypeSettingVelCommand = new DelegateCommand<string>(delegate (string value) { ButtonTypeSettingVel(value); });
            this.m_btProportionVelsCommand = new DelegateCommand(delegate { ButtonProportionVels(); });
            this.m_btVelocityDataCommand = new DelegateCommand(delegate { ButtonVelocityData(); });
            this.m_btProportionVlmxCommand = new DelegateCommand(delegate { ButtonProportionVlmx(); });
            this.m_btTypeSettingAccDclCommand = new DelegateCommand<string>(delegate (string value) { ButtonTypeSettingAccDcl(value); });
            this.m_btProportionAccsCommand = new DelegateCommand(delegate { ButtonProportionAccs(); });
            this.m_btProportionDclsCommand = new DelegateCommand(delegate { ButtonProportionDcls(); });
            this.m_btAccDclDataCommand = new DelegateCommand(delegate { ButtonAccDclData(); });
        }

        #region バインディング用プロパティ定義

        /// <summary>
        /// バインディング用定義：速度指令種別設定サーボアンプ振動制御の概要説明
        /// </summary>
        public string TypeSettingVelExplanation
        {
            // Indexes m_pageData directly, so the key must have been registered by
            // GenerateSAVDPageList. A Dictionary indexer throws KeyNotFoundException for an absent
            // key, which is what happens for every explanation property here when the controller
            // type falls to the default branch.
            get { return this.m_pageData[Resources.TypeSettingVelIdentifier].Explanation; }
        }

        /// <summary>
        /// バインディング用定義：パス速度比サーボアンプ振動制御の概要説明
        /// </summary>
        public string ProportionVelsExplanation
        {
            // ProportionVelsIdentifier is added only by the first controller group in
            // GenerateSAVDPageList. This property can therefore be read only for those controller
            // types.
            get { return this.m_pageData[Resources.ProportionVelsIdentifier].Explanation; }
        }

        /// <summary>
        /// バインディング用定義：パス速度サーボアンプ振動制御の概要説明
        /// </summary>
        public string VelocityDataExplanation
        {
            get { return this.m_pageData[Resources.VelocityDataIdentifier].Explanation; }
        }

        /// <summary>
        /// バインディング用定義：パス上限速度比サーボアンプ振動制御の概要説明
        /// </summary>
        public string ProportionVlmxExplanation
        {
            get { return this.m_pageData[Resources.ProportionVlmxIdentifier].Explanation; }
        }

        /// <summary>
        /// バインディング用定義：加減速度指定方法設定サーボアンプ振動制御の概要説明
        /// </summary>
        public string TypeSettingAccDclExplanation
        {
            get { return this.m_pageData[Resources.TypeSettingAccDclIdentifier].Explanation; }
        }

        /// <summary>
        /// バインディング用定義：今回の可搬速度に対する加速度サーボアンプ振動制御の概要説明
        /// </summary>
        public string ProportionAccsExplanation
        {
            // Like ProportionDclsExplanation below, this depends on a page registered only for the
            // first controller group.
            get { return this.m_pageData[Resources.ProportionAccsIdentifier].Explanation; }
        }

        /// <summary>
        /// バインディング用定義：今回の可搬速度に対する減速度サーボアンプ振動制御の概要説明
        /// </summary>
        public string ProportionDclsExplanation
        {
            get { return this.m_pageData[Resources.ProportionDclsIdentifier].Explanation; }
        }

        /// <summary>
        /// バインディング用定義：パス加速度、パス減速度サーボアンプ振動制御の概要説明
        /// </summary>
        public string AccDclDataExplanation
        {
            get { return this.m_pageData[Resources.AccDclDataIdentifier].Explanation; }
        }

        /// <summary>
        /// バインディング用定義：パス速度比フィールド
        /// </summary>
        public XamlNummericEditorLostFocus ProportionVels_LostFocus
        {
            // The same check that ButtonProportionVels runs before leaving its page, handed to the
            // view as a delegate.
            get { return textboxProportionVels_LostFocus; }
        }

        /// <summary>
        /// バインディング用定義：パス速度フィールド
        /// </summary>
        public XamlNummericEditorLostFocus VelocityData_LostFocus
        {
            get { return textboxVelocityData_LostFocus; }
        }

        /// <summary>
        /// バインディング用定義：パス上限速度比フィールド
        /// </summary>
        public XamlNummericEditorLostFocus ProportionVlmx_LostFocus
        {
            get { return textboxProportionVlmx_LostFocus; }
        }

        /// <summary>
        /// バインディング用定義：今回の可搬速度に対する加速度フィールド
        /// </summary>
        public XamlNummericEditorLostFocus ProportionAccs_LostFocus
        {
            get { return textboxProportionAccs_LostFocus; }
        }

        /// <summary>
        /// バインディング用定義：今回の可搬速度に対する減速度フィールド
        /// </summary>
        public XamlNummericEditorLostFocus ProportionDcls_LostFocus
        {
            get { return textboxProportionDcls_LostFocus; }
        }

        /// <summary>
        /// バインディング用定義：パス加速度フィールド
        /// </summary>
        public XamlNummericEditorLostFocus AccelerationData_LostFocus
        {
            // Acceleration and deceleration get separate check delegates even though one page,
            // AccDclData, holds both. ButtonAccDclData runs them in that order.
            get { return textboxAccelerationData_LostFocus; }
        }

        /// <summary>
        /// バインディング用定義：パス減速度フィールド
        /// </summary>
        public XamlNummericEditorLostFocus DecelerationData_LostFocus
        {
            get { return textboxDecelerationData_LostFocus; }
        }

        #endregion

        #region バインディング用コマンド定義

        /// <summary>
        /// バインディング用定義：速度指令種別設定画面の各ボタン
        /// </summary>
        public DelegateCommand<string> BtTypeSettingVelCommand
        {
            get { return this.m_btTypeSettingVelCommand; }
        }

        /// <summary>
        /// バインディング用定義：パス速度比設定画面の「次へ」ボタン
        /// </summary>     
        public DelegateCommand BtProportionVelsCommand
        {
            get { return this.m_btProportionVelsCommand; }
        }

        /// <summary>
        /// バインディング用定義：パス速度設定画面の「次へ」ボタン
        /// </summary>     
        public DelegateCommand BtVelocityDataCommand
        {
            get { return this.m_btVelocityDataCommand; }
        }

        /// <summary>
        /// バインディング用定義：パス上限速度比設定画面の「次へ」ボタン
        /// </summary>     
        public DelegateCommand BtProportionVlmxCommand
        {
            get { return this.m_btProportionVlmxCommand; }
        }

        /// <summary>
        /// バインディング用定義：加減速度指定方法設定画面の各ボタン
        /// </summary>
        public DelegateCommand<string> BtTypeSettingAccDclCommand
        {
            get { return this.m_btTypeSettingAccDclCommand; }
        }

        /// <summary>
        /// バインディング用定義：今回の可搬速度に対する加速度設定画面の「次へ」ボタン
        /// </summary>     
        public DelegateCommand BtProportionAccsCommand
        {
            get { return this.m_btProportionAccsCommand; }
        }

        /// <summary>
        /// バインディング用定義：今回の可搬速度に対する減速度設定画面の「次へ」ボタン
        /// </summary>     
        public DelegateCommand BtProportionDclsCommand
        {
            get { return this.m_btProportionDclsCommand; }
        }

        /// <summary>
        /// バインディング用定義：パス加速度・パス減速度設定画面の「次へ」ボタン
        /// </summary>     
        public DelegateCommand BtAccDclDataCommand
        {
            get { return this.m_btAccDclDataCommand; }
        }

        #endregion

        #region バインディング用フィールド定義

        /// <summary>
        /// バインディング用定義：パス速度比フィールドに設定された値
        /// </summary>
        public string ProportionVels
        {
            get
            {
                return this.m_propertyDataManagement.ProportionVels;
            }
            set
            {
                // The speed ratio is trimmed as integer text, like every ratio field in this
                // region. Only AccelerationData and DecelerationData use TrimInputDoubleData.
                this.m_propertyDataManagement.ProportionVels = TrimInputIntData(value);
                base.RaisePropertyChanged(nameof(ProportionVels));
            }
        }

        /// <summary>
        /// バインディング用定義：パス速度フィールドに設定された値
        /// </summary>
        public string VelocityData
        {
            get
            {
                return this.m_propertyDataManagement.VelocityData;
            }
            set
            {
                // The speed is trimmed as integer text. Its limits come from the VelocityData
                // property entry and are attached to the VelocityData page.
                this.m_propertyDataManagement.VelocityData = TrimInputIntData(value);
                base.RaisePropertyChanged(nameof(VelocityData));
            }
        }

        /// <summary>
        /// バインディング用定義：パス上限速度比フィールドに設定された値
        /// </summary>
        public string ProportionVlmx
        {
            get
            {
                return this.m_propertyDataManagement.ProportionVlmx;
            }
            set
            {
                this.m_propertyDataManagement.ProportionVlmx = TrimInputIntData(value);
                base.RaisePropertyChanged(nameof(ProportionVlmx));
            }
        }

        /// <summary>
        /// バインディング用定義：今回の可搬速度に対する加速度フィールドに設定された値
        /// </summary>
        public string ProportionAccs
        {
            get
            {
                return this.m_propertyDataManagement.ProportionAccs;
            }
            set
            {
                this.m_propertyDataManagement.ProportionAccs = TrimInputIntData(value);
                base.RaisePropertyChanged(nameof(ProportionAccs));
            }
        }

        /// <summary>
        /// バインディング用定義：今回の可搬速度に対する減速度フィールドに設定された値
        /// </summary>
        public string ProportionDcls
        {
            get
            {
                return this.m_propertyDataManagement.ProportionDcls;
            }
            set
            {
                this.m_propertyDataManagement.ProportionDcls = TrimInputIntData(value);
                base.RaisePropertyChanged(nameof(ProportionDcls));
            }
        }

        /// <summary>
        /// バインディング用定義：パス加速度フィールドに設定された値
        /// </summary>
        public string AccelerationData
        {
            get
            {
                return this.m_propertyDataManagement.AccelerationData;
            }
            set
            {
                // Goes through TrimInputDoubleData rather than TrimInputIntData, as
                // DecelerationData does. The result is checked only when the Finish button runs
                // CheckAccelerationData.
                this.m_propertyDataManagement.AccelerationData = TrimInputDoubleData(value);
                base.RaisePropertyChanged(nameof(AccelerationData));
            }
        }

        /// <summary>
        /// バインディング用定義：パス減速度フィールドに設定された値
        /// </summary>
        public string DecelerationData
        {
            get
            {
                return this.m_propertyDataManagement.DecelerationData;
            }
            set
            {
                // Stored with the same double trimming. It is checked after acceleration in
                // ButtonAccDclData, so a rejected acceleration hides any deceleration error for
                // that press.
                this.m_propertyDataManagement.DecelerationData = TrimInputDoubleData(value);
                base.RaisePropertyChanged(nameof(DecelerationData));
            }
        }

        #endregion

        /// <summary>
        /// 速度指令種別設定画面の各ボタンを押下する
        /// </summary>
        /// <param name="value">速度指令種別</param>
        private void ButtonTypeSettingVel(string value)
        {
            // 各フィールドの値を 各クラスのメンバ変数に格納
            this.m_propertyDataManagement.TypeSettingVel = value;

            // 次画面取得
            if (Convert.ToInt32(value).Equals((int)PropertyDefines.TypeSettingVel.VelProportion))
            {
                // パス速度比設定画面に遷移する
                if (this.m_pageData.ContainsKey(Resources.ProportionVelsIdentifier))
                {
                    // This runs only for the first controller group, which registers
                    // ProportionVelsIdentifier. For a controller in the second group, choosing
                    // VelProportion stores the value, finds no key, and lands directly on
                    // VelocityData. Any value other than VelProportion or VelMax skips the speed
                    // pages and goes to the acceleration choice.
                    TransitePage(Resources.ProportionVelsIdentifier);
                }
                else
                {
                    // ない場合は「パス速度設定」画面に遷移する
                    TransitePage(Resources.VelocityDataIdentifier);
                }
            }
            else if (Convert.ToInt32(value).Equals((int)PropertyDefines.TypeSettingVel.VelMax))
            {
                // パス上限速度比設定画面に遷移する
                TransitePage(Resources.ProportionVlmxIdentifier);
            }
            else
            {
                // 加減速度指定方法設定画面に遷移する
                TransitePage(Resources.TypeSettingAccDclIdentifier);
            }
        }

        /// <summary>
        /// パス速度比設定画面の「次へ」ボタンを押下する
        /// </summary>
        private void ButtonProportionVels()
        {
            // バリデーションのチェック
            string errMessage = textboxProportionVels_LostFocus();
            // Only the speed ratio is checked here. Once it passes, the VelocityData page follows,
            // so a proportional speed setting on the first group visits both pages.
            if (!errMessage.Equals(string.Empty))
            {
                MessageBox.Show(errMessage, Resources.CaptionErrorDialog);
                return;
            }

            // 「パス速度設定」画面に遷移する
            TransitePage(Resources.VelocityDataIdentifier);
        }

        /// <summary>
        /// パス速度設定画面の「次へ」ボタンを押下する
        /// </summary>
        private void ButtonVelocityData()
        {
            // バリデーションのチェック
            string errMessage = textboxVelocityData_LostFocus();
            // VelocityData is where both proportional branches meet. Once the speed passes its
            // check, the flow moves on to the acceleration choice page.
            if (!errMessage.Equals(string.Empty))
            {
                MessageBox.Show(errMessage, Resources.CaptionErrorDialog);
                return;
            }

            // 加減速度指定方法設定画面に遷移する
            TransitePage(Resources.TypeSettingAccDclIdentifier);
        }

        /// <summary>
        /// パス上限速度比設定画面の「次へ」ボタンを押下する
        /// </summary>
        private void ButtonProportionVlmx()
        {
            // バリデーションのチェック
            string errMessage = textboxProportionVlmx_LostFocus();
            // The VelMax branch skips VelocityData entirely and rejoins at TypeSettingAccDcl after
            // this single check.
            if (!errMessage.Equals(string.Empty))
            {
                MessageBox.Show(errMessage, Resources.CaptionErrorDialog);
                return;
            }

            // 加減速度指定方法設定画面に遷移する
            TransitePage(Resources.TypeSettingAccDclIdentifier);
        }

        /// <summary>
        /// 加減速度指定方法設定画面の各ボタンを押下する
        /// </summary>
        private void ButtonTypeSettingAccDcl(string value)
        {
            // 各フィールドの値を 各クラスのメンバ変数に格納
            this.m_propertyDataManagement.TypeSettingAccDcl = value;

            // 次画面取得
            if (Convert.ToInt32(value).Equals((int)PropertyDefines.TypeSettingAccDcl.AccDclProportion))
            {
                // パス加速度比設定画面に遷移する
                if (this.m_pageData.ContainsKey(Resources.ProportionAccsIdentifier))
                {
                    // The choice is stored in TypeSettingAccDcl before the branch, so it is kept
                    // whichever way the flow goes. ProportionAccsIdentifier exists only for the
                    // first controller group, and the else branch sends the second group straight
                    // to AccDclData. Any choice other than AccDclProportion closes the window at
                    // once, with no further page or check.
                    TransitePage(Resources.ProportionAccsIdentifier);
                }
                else
                {
                    // ない場合は「パス加速度・パス減速度設定」画面に遷移する
                    TransitePage(Resources.AccDclDataIdentifier);
                }
            }
            else
            {
                // 画面を閉じる
                this.m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
            }
        }

        /// <summary>
        /// 今回の可搬速度に対する加速度設定画面の「次へ」ボタンを押下する
        /// </summary>
        private void ButtonProportionAccs()
        {
            // バリデーションのチェック
            string errMessage = textboxProportionAccs_LostFocus();
            // A proportional acceleration setting walks through ProportionAccs, ProportionDcls and
            // then AccDclData, and each Next checks only its own field.
            if (!errMessage.Equals(string.Empty))
            {
                MessageBox.Show(errMessage, Resources.CaptionErrorDialog);
                return;
            }

            // 「今回の可搬速度に対する減速度設定」画面に遷移する
            TransitePage(Resources.ProportionDclsIdentifier);
        }

        /// <summary>
        /// 今回の可搬速度に対する減速度設定画面の「次へ」ボタンを押下する
        /// </summary>
        private void ButtonProportionDcls()
        {
            // バリデーションのチェック
            string errMessage = textboxProportionDcls_LostFocus();
            // After the deceleration ratio passes, the flow reaches the final page, whose button
            // label is Finish.
            if (!errMessage.Equals(string.Empty))
            {
                MessageBox.Show(errMessage, Resources.CaptionErrorDialog);
                return;
            }

            // 「パス加速度・パス減速度設定」画面に遷移する
            TransitePage(Resources.AccDclDataIdentifier);
        }

        /// <summary>
        /// パス加速度・パス減速度設定画面の「完了」ボタンを押下する
        /// </summary>
        private void ButtonAccDclData()
        {
            // バリデーションのチェック
            string errMessage = textboxAccelerationData_LostFocus();
            // Acceleration is checked before deceleration. The window closes only when both checks
            // return empty, and a failure keeps the user on this page with one dialog.
            if (!errMessage.Equals(string.Empty))
            {
                MessageBox.Show(errMessage, Resources.CaptionErrorDialog);
                return;
            }

            errMessage = textboxDecelerationData_LostFocus();
            if (!errMessage.Equals(string.Empty))
            {
                MessageBox.Show(errMessage, Resources.CaptionErrorDialog);
                return;
            }

            // 画面を閉じる
            this.m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
        }

        /// <summary>
        /// パス速度比フィールドの値をチェックする
        /// </summary>
        private string textboxProportionVels_LostFocus()
        {
            // The initial empty string is replaced by the manager's result. Empty means accepted;
            // any other text is the message the caller shows.
            string errMessage = string.Empty;
            errMessage = this.m_propertyDataManagement.CheckProportionVels();
            return errMessage;
        }

        /// <summary>
        /// パス速度フィールドの値をチェックする
        /// </summary>
        private string textboxVelocityData_LostFocus()
        {
            string errMessage = string.Empty;
            errMessage = this.m_propertyDataManagement.CheckVelocityData();
            return errMessage;
        }

        /// <summary>
        /// パス上限速度比フィールドの値をチェックする
        /// </summary>
        private string textboxProportionVlmx_LostFocus()
        {
            string errMessage = string.Empty;
            errMessage = this.m_propertyDataManagement.CheckProportionVlmx();
            return errMessage;
        }

        /// <summary>
        /// 今回の可搬速度に対する加速度フィールドの値をチェックする
        /// </summary>
        private string textboxProportionAccs_LostFocus()
        {
            string errMessage = string.Empty;
            errMessage = this.m_propertyDataManagement.CheckProportionAccs();
            return errMessage;
        }

        /// <summary>
        /// 今回の可搬速度に対する減速度フィールドの値をチェックする
        /// </summary>
        private string textboxProportionDcls_LostFocus()
        {
            string errMessage = string.Empty;
            errMessage = this.m_propertyDataManagement.CheckProportionDcls();
            return errMessage;
        }

        /// <summary>
        /// パス加速度フィールドの値をチェックする
        /// </summary>
        private string textboxAccelerationData_LostFocus()
        {
            string errMessage = string.Empty;
            // The AccDclData page's limits are read from the acceleration entry, but the accepted
            // range here is whatever CheckAccelerationData applies.
            errMessage = this.m_propertyDataManagement.CheckAccelerationData();
            return errMessage;
        }

        /// <summary>
        /// パス減速度フィールドの値をチェックする
        /// </summary>
        private string textboxDecelerationData_LostFocus()
        {
            string errMessage = string.Empty;
            errMessage = this.m_propertyDataManagement.CheckDecelerationData();
            return errMessage;
        }

        /// <summary>
        /// 各ページのインスタンス生成やPageDataのオブジェクトの生成を行う
        /// </summary>
        private void GenerateSAVDPageList()
        {
            // DBから速度指令定数を取得
            double minVelData = (double)this.m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.VelocityDataIdentifier)).First().PropertyMinValue;
            // Speed limits are read from the VelocityData property entry. As with the start
            // position, First needs a matching entry, and these lookups run for every controller
            // type, including ones that add no pages.
            double maxVelData = (double)this.m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.VelocityDataIdentifier)).First().PropertyMaxValue;

            // DBから加減速度指定定数を取得
            double minAccDclData = (double)this.m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.AccelerationDataIdentifier)).First().PropertyMinValue;
            // Only the acceleration entry's limits are read. They go to the AccDclData page, whose
            // Finish button also checks deceleration.
            double maxAccDclData = (double)this.m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.AccelerationDataIdentifier)).First().PropertyMaxValue;

            // The manager's TypeController value is cast to the enum. A value outside the listed
            // cases falls to default, which adds nothing, so past the TypePath page no further
            // page key exists.
            CommonDefine.TypeController typeController = (CommonDefine.TypeController)this.m_propertyDataManagement.TypeController;
            // コントローラの種別によって追加するページを切り替える
            switch (typeController)
            {
                // フルクローズドサーボアンプの場合
                case CommonDefine.TypeController.AMP_FOLCLOSE:
                // This group registers all eight pages, including the ratio pages ProportionVels,
                // ProportionAccs and ProportionDcls that the ContainsKey checks in
                // ButtonTypeSettingVel and ButtonTypeSettingAccDcl look for.
                case CommonDefine.TypeController.SEL_RCX340:
                case CommonDefine.TypeController.SEL_RXP:
                    {
                        // Pages are found by key, not by insertion order. Add throws
                        // ArgumentException on a repeated key, so each identifier may appear only
                        // once across GeneratePageList and one branch here.
                        this.m_pageData.Add(Resources.TypeSettingVelIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeSettingVel.xaml", UriKind.Relative), Resources.TypeSettingVelExplanation_SAVD, Resources.ButtonNext, 0, 0));               // 速度指令種別設定画面
                        this.m_pageData.Add(Resources.ProportionVelsIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/ProportionVels.xaml", UriKind.Relative), Resources.ProportionVelsExplanation_SAVD, Resources.ButtonNext, 0, 0));                                                 // パス速度比設定画面
                        this.m_pageData.Add(Resources.VelocityDataIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/VelocityData.xaml", UriKind.Relative), Resources.VelocityDataExplanation_SAVD, Resources.ButtonNext, minVelData, maxVelData));                                          // パス速度設定画面
                        this.m_pageData.Add(Resources.ProportionVlmxIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/ProportionVlmx.xaml", UriKind.Relative), Resources.ProportionVlmxExplanation_SAVD, Resources.ButtonNext, 0, 0));                                           // パス上限速度比設定画面
                        this.m_pageData.Add(Resources.TypeSettingAccDclIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeSettingAccDcl.xaml", UriKind.Relative), Resources.TypeSettingAccDclExplanation_SAVD, Resources.ButtonNext, 0, 0));             // 加減速度指定方法設定画面
                        this.m_pageData.Add(Resources.ProportionAccsIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/ProportionAccs.xaml", UriKind.Relative), Resources.ProportionAccsExplanation_SAVD, Resources.ButtonNext, 0, 0));                                // 今回の可搬速度に対する加速度設定画面
                        this.m_pageData.Add(Resources.ProportionDclsIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/ProportionDcls.xaml", UriKind.Relative), Resources.ProportionDclsExplanation_SAVD, Resources.ButtonNext, 0, 0));                                      // 今回の可搬速度に対する減速度設定画面
                        // The last page gets the Finish label. Apart from VelocityData, it is the
                        // only page in this branch whose limits are read from the property list.
                        this.m_pageData.Add(Resources.AccDclDataIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/AccDclData.xaml", UriKind.Relative), Resources.AccDclDataExplanation_SAVD, Resources.ButtonFinish, minAccDclData, maxAccDclData));                       // パス加速度・パス減速度設定画面
                        break;
                    }
                // セミクローズドサーボアンプ・モニタ無しサーボアンプの場合
                case CommonDefine.TypeController.AMP_SEMICLOSE:
                // This group registers five pages and leaves out the three ratio pages. The
                // ContainsKey fallbacks then send proportional choices straight to VelocityData
                // and AccDclData.
                case CommonDefine.TypeController.AMP_SEMICLOSE_M:
                case CommonDefine.TypeController.SEL_XSEL_P:
                case CommonDefine.TypeController.SEL_XSEL_PX:
                    {
                        this.m_pageData.Add(Resources.TypeSettingVelIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeSettingVel.xaml", UriKind.Relative), Resources.TypeSettingVelExplanation_SAVD, Resources.ButtonNext, 0, 0));               // 速度指令種別設定画面
                        this.m_pageData.Add(Resources.VelocityDataIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/VelocityData.xaml", UriKind.Relative), Resources.VelocityDataExplanation_SAVD, Resources.ButtonNext, minVelData, maxVelData));                                        // パス速度設定画面（パス速度比設定画面は存在しない）
                        this.m_pageData.Add(Resources.ProportionVlmxIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/ProportionVlmx.xaml", UriKind.Relative), Resources.ProportionVlmxExplanation_SAVD, Resources.ButtonNext, 0, 0));                                         // パス上限速度比設定画面
                        this.m_pageData.Add(Resources.TypeSettingAccDclIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeSettingAccDcl.xaml", UriKind.Relative), Resources.TypeSettingAccDclExplanation_SAVD, Resources.ButtonNext, 0, 0));           // 加速度指定種別設定画面
                        this.m_pageData.Add(Resources.AccDclDataIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/AccDclData.xaml", UriKind.Relative), Resources.AccDclDataExplanation_SAVD, Resources.ButtonFinish, minAccDclData, maxAccDclData));                         // パス加速度・パス減速度設定画面
                        break;
                    }
                // Any other controller type adds no pages, leaving m_pageData with only the two
                // opening pages.
                default:
                    {
                        break;
                    }
            }
        }
    }
}
