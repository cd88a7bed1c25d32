/*
 * Runs a step-by-step property dialog for a circular move: a dictionary of pages keyed by resource
 * identifiers is built once, and each Next command validates or stores the current page's input in
 * MCIRPropertyDataManagement, then picks the next page through TransitePage. The first pages
 * choose a circle type, then either two positions or a center position plus a move destination.
 * Later SAVD pages set velocity and acceleration/deceleration, and which of them exist depends on
 * the controller type. Bound properties read and write straight through to the data manager, and
 * the last step closes the window through the navigation service.
 */
using Fenrorex.Common.SelFunctionBlock;
using Fenrorex.Common.SelFunctionBlock.Management;
using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Sel.Property.Common;
using Fenrorex.Sel.Property.Properties;
using Prism.Commands;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;

namespace Fenrorex.Sel.Property.ViewModel
{
    /// <remarks>
    /// MCIR用のプロパティ設定ダイアログ
    /// </remarks>
	internal class MCIRViewModel : BaseViewModel
	{
        /// <remarks>
        /// DataManagementクラスのインスタンス
        /// </remarks>
        private DataManagement m_dataManagement;

        /// <remarks>
        /// Data management class for MCIR
        /// </remarks>
        private MCIRPropertyDataManagement m_propertyDataManagement;

        /// <remarks>
        /// Typeサークルのコマンド
        /// </remarks>
        private DelegateCommand<string> m_btTypeCircleCommand;

        /// <remarks>
        /// No1stPositionのコマンド
        /// </remarks>
        private DelegateCommand m_btNo1stPositionCommand;

        /// <remarks>
        /// No2ndPositionのコマンド
        /// </remarks>
        private DelegateCommand m_btNo2ndPositionCommand;

        /// <remarks>
        /// NoCenterPositionのコマンド
        /// </remarks>
        private DelegateCommand m_btNoCenterPositionCommand;

        /// <remarks>
        /// MoveDestinationのコマンド
        /// </remarks>
        private DelegateCommand<string> m_btMoveDestinationCommand;

        /// <remarks>
        /// 戻るのコマンド
        /// </remarks>
        private DelegateCommand m_btBackCommand;

        /// <remarks>
        /// 閉じるのコマンド
        /// </remarks>
        private DelegateCommand m_btCloseCommand;

        /// <summary>
        /// Commands for SAVD
        /// </summary>
        private DelegateCommand<string> m_btTypeSettingVelCommand;
        /// <summary>
        /// Remaining SAVD commands, one per SAVD page; all of them, with m_btTypeSettingVelCommand,
        /// are created together in InitializeSAVDCommand, which the constructor calls before any
        /// page is shown.
        /// </summary>
        private DelegateCommand m_btProportionVelsCommand;
        private DelegateCommand m_btVelocityDataCommand;
        private DelegateCommand m_btProportionVlmxCommand;
        /// <summary>
        /// Like m_btTypeSettingVelCommand this takes a string parameter, because its handler
        /// branches on the integer value of the setting type chosen on the page.
        /// </summary>
        private DelegateCommand<string> m_btTypeSettingAccDclCommand;
        private DelegateCommand m_btProportionAccsCommand;
        private DelegateCommand m_btProportionDclsCommand;
        private DelegateCommand m_btAccDclDataCommand;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mcirDataManagement"></param>
        /// <param name="dataManagement"></param>
        /// <param name="navigationService"></param>
        public MCIRViewModel(MCIRPropertyDataManagement mcirDataManagement, DataManagement dataManagement, NavigationService navigationService) : base(navigationService, Resources.MCIRTitle)
        {
            // Stored first, because GeneratePageList and GenerateSAVDPageList both query this
            // object for property ranges and for the controller type.
            m_propertyDataManagement = mcirDataManagement;
            m_dataManagement = dataManagement;

            // Creates m_pageData, so it must run before GenerateSAVDPageList, which adds to the
            // same dictionary, and before the Source assignment below, which indexes it.
            GeneratePageList();

            // Adds the SAVD pages for the current controller type; calling it a second time would
            // make Dictionary.Add throw ArgumentException on the keys already present.
            GenerateSAVDPageList();
            InitializeSAVDCommand();

            // The dialog always opens on the circle type page, using the PageUri of the entry that
            // GeneratePageList added.
            this.m_navigationService.Source = this.m_pageData[Resources.TypeCircleIdentifier].PageUri;
            // DelegateCommand<string> hands the view's command parameter, the chosen circle type
            // as text, to the handler.
            m_btTypeCircleCommand = new DelegateCommand<string>(this.ButtonTypeCircleCommand);
            m_btNo1stPositionCommand = new DelegateCommand(this.ButtonNo1stPositionCommand);
            m_btNo2ndPositionCommand = new DelegateCommand(this.ButtonNo2ndPositionCommand);
            m_btNoCenterPositionCommand = new DelegateCommand(this.ButtonNoCenterPositionCommand);
            // The move destination choice also arrives as the command parameter and is stored as
            // given.
            m_btMoveDestinationCommand = new DelegateCommand<string>(this.ButtonMoveDestinationCommand);
            // Back and Close use handlers from the base class; this class only wires them to
            // commands.
            m_btBackCommand = new DelegateCommand(this.ButtonBackCommand);
            m_btCloseCommand = new DelegateCommand(this.ButtonCloseCommand);
        }

        /// <summary>
        /// Circle用の表示状態 (常に表示)
        /// </summary>
        public Visibility IsCir
        {
            // Always Visible, so any element bound to IsCir is shown for this function block.
            get { return Visibility.Visible; }
        }
        /// <summary>
        /// No1stPositionのString型取得
        /// </summary>
        public string No1stPosition
        {
            get
            {
                // Reads straight from the data manager; this view model keeps no copy of the
                // value.
                return m_propertyDataManagement.No1stPosition;
            }
            set
            {
                // Typed text goes through TrimInputIntData from the base class before it is
                // stored; raising PropertyChanged afterwards makes the binding re-read the getter
                // and show the stored form rather than the raw text.
                m_propertyDataManagement.No1stPosition = TrimInputIntData(value);
                RaisePropertyChanged("No1stPosition");
            }
        }
        /// <summary>
        /// No2ndPositionのString型取得
        /// </summary>
        public string No2ndPosition
        {
            get
            {
                return m_propertyDataManagement.No2ndPosition;
            }
            set
            {
                // Same pattern as No1stPosition; GeneratePageList gives this page the
                // No1stPosition minimum and maximum.
                m_propertyDataManagement.No2ndPosition = TrimInputIntData(value);
                RaisePropertyChanged("No2ndPosition");
            }
        }
        /// <summary>
        /// Typeのサークル
        /// </summary>
        public string TypeCircle
        {
            get
            {
                return m_propertyDataManagement.TypeCircle;
            }
            set
            {
                // Stored without trimming, since it carries a selection from the page rather than
                // typed numeric text.
                m_propertyDataManagement.TypeCircle = value;
                RaisePropertyChanged("TypeCircle");
            }
        }
        /// <summary>
        /// NoCenterPositionのString型取得
        /// </summary>
        public string NoCenterPosition
        {
            get
            {
                return m_propertyDataManagement.NoCenterPosition;
            }
            set
            {
                // The center position page also uses the No1stPosition range set in
                // GeneratePageList.
                m_propertyDataManagement.NoCenterPosition = TrimInputIntData(value);
                RaisePropertyChanged("NoCenterPosition");
            }
        }
        /// <summary>
        /// MoveDestinationのString型取得
        /// </summary>
        public string MoveDestination
        {
            get
            {
                return m_propertyDataManagement.MoveDestination;
            }
            set
            {
                // Stored as given, like TypeCircle.
                m_propertyDataManagement.MoveDestination = value;
                RaisePropertyChanged("MoveDestination");
            }
        }

        /// <remarks>
        /// MCIR用のプロパティ管理クラス
        /// </remarks>
        internal override BasePropertyDataManagement PropertyDataManagement
        {
            get
            {
                // Returns the same object the properties in this class read and write, typed as
                // BasePropertyDataManagement to fill the base class override.
                return m_propertyDataManagement;
            }
        }
        /// <remarks>
        /// テキストボックスNo1stPositionのイベント用誘導式プロパティ
        /// </remarks>
        public XamlNummericEditorLostFocus No1stPosition_LostFocus
        {
            get
            {
                // Each get builds a new delegate wrapping the check method; the editor gets back
                // an error message, where an empty string means the value passed.
                return new XamlNummericEditorLostFocus(textboxNo1stPosition_LostFocus);
            }
        }
        /// <remarks>
        /// テキストボックスNo2ndPositionのイベント用誘導式プロパティ
        /// </remarks>
        public XamlNummericEditorLostFocus No2ndPosition_LostFocus
        {
            get
            {
                // Same delegate pattern, wrapping the second position check.
                return new XamlNummericEditorLostFocus(textboxNo2ndPosition_LostFocus);
            }
        }
        /// <remarks>
        /// テキストボックスNoCenterPositionのイベント用誘導式プロパティ
        /// </remarks>
        public XamlNummericEditorLostFocus NoCenterPosition_LostFocus
        {
            get
            {
                // Same delegate pattern, wrapping the center position check.
                return new XamlNummericEditorLostFocus(textboxNoCenterPosition_LostFocus);
            }
        }
        /// <remarks>
        /// Typeのサークルのコマンドを取得
        /// </remarks>
        public DelegateCommand<string> BtTypeCircleCommand
        {
            get
            {
                // Returns the instance created in the constructor; the field is assigned nowhere
                // else, so bindings always see one command object.
                return m_btTypeCircleCommand;
            }
        }
        /// <remarks>
        /// No1stPositionのコマンドを取得
        /// </remarks>
        public DelegateCommand BtNo1stPositionCommand
        {
            get
            {
                return m_btNo1stPositionCommand;
            }
        }
        /// <remarks>
        /// No2ndPositionのコマンドを取得
        /// </remarks>
        public DelegateCommand BtNo2ndPositionCommand
        {
            get
            {
                return m_btNo2ndPositionCommand;
            }
        }
        /// <remarks>
        /// NoCenterPositionのコマンドを取得
        /// </remarks>
        public DelegateCommand BtNoCenterPositionCommand
        {
            get
            {
                return m_btNoCenterPositionCommand;
            }
        }
        /// <remarks>
        /// MoveDestinationのコマンドを取得
        /// </remarks>
        public DelegateCommand<string> BtMoveDestinationCommand
        {
            get
            {
                return m_btMoveDestinationCommand;
            }
        }
        /// <remarks>
        /// 戻るのコマンドを取得
        /// </remarks>
        public DelegateCommand BtBackCommand
        {
            get
            {
                return m_btBackCommand;
            }
        }
        /// <remarks>
        /// 閉じるのコマンドを取得
        /// </remarks>
        public DelegateCommand BtCloseCommand
        {
            get
            {
                return m_btCloseCommand;
            }
        }

        /// <remarks>
        /// Typeのサークルのコマンド
        /// </remarks>
        private void ButtonTypeCircleCommand(string value)
        {
            // The choice is written to the data manager before branching, so it is kept even if
            // the conversion below throws, and no PropertyChanged is raised for TypeCircle here.
            m_propertyDataManagement.TypeCircle = value;
            // Example: "0" leads to the first position page and then the second; "1" or any other
            // integer leads to the center position page and then the move destination page. A
            // non-numeric string makes Convert.ToInt32 throw FormatException, and a null string
            // converts to 0.
            if (Convert.ToInt32(value).Equals(0))
            { TransitePage(Resources.No1stPositionIdentifier); }
            else
            { TransitePage(Resources.NoCenterPositionIdentifier); }
        }

        /// <remarks>
        /// No1stPositionのコマンド
        /// </remarks>
        private void ButtonNo1stPositionCommand()
        {
            // Re-runs the same check the lost-focus handler uses, so the page cannot advance on a
            // value that fails it.
            string errorMessage = textboxNo1stPosition_LostFocus();
            // Any non-empty message stops navigation; after the message box closes the user is
            // still on the same page.
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, Resources.CaptionErrorDialog);
                return;
            }
            // The two-position path goes on to the second position before the SAVD pages.
            TransitePage(Resources.No2ndPositionIdentifier);
        }

        /// <remarks>
        /// No2ndPositionのコマンド
        /// </remarks>
        private void ButtonNo2ndPositionCommand()
        {
            string errorMessage = textboxNo2ndPosition_LostFocus();
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, Resources.CaptionErrorDialog);
                return;
            }
            // Both position paths meet here at the velocity setting type page, which
            // GenerateSAVDPageList may or may not have added for the controller.
            TransitePage(Resources.TypeSettingVelIdentifier);
        }
        /// <remarks>
        /// NoCenterPositionのコマンド
        /// </remarks>
        private void ButtonNoCenterPositionCommand()
        {
            string errorMessage = textboxNoCenterPosition_LostFocus();
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, Resources.CaptionErrorDialog);
                return;
            }
            // The center path asks for the move destination next.
            TransitePage(Resources.MoveDestinationIdentifier);
        }

        /// <remarks>
        /// MoveDestinationのコマンド
        /// </remarks>
        private void ButtonMoveDestinationCommand(string value)
        {
            // Written directly to the data manager, so no PropertyChanged is raised for
            // MoveDestination here.
            m_propertyDataManagement.MoveDestination = value;
            // After the destination choice, the center path joins the two-position path at the
            // velocity type page.
            TransitePage(Resources.TypeSettingVelIdentifier);
        }
        /// <remarks>
        /// 全ページのページングのリストを生成する
        /// </remarks>
        private void GeneratePageList()
        {
            // Finds the property descriptor whose identifier text equals the No1stPosition
            // identifier; First throws InvalidOperationException if there is none, so the data
            // manager's list must contain it before this view model is built.
            PropertyDataFormat propertyData1 = ((m_propertyDataManagement.GetPropertyDataList()).Where(x => x.PropertyIdentifier.ToString().Equals(Resources.No1stPositionIdentifier))).First();
            double propertyNo1stPositionMinValue = propertyData1.PropertyMinValue;
            double propertyNo1stPositionMaxValue = propertyData1.PropertyMaxValue;

            // A new dictionary on each call; GenerateSAVDPageList adds to it and relies on it
            // already existing.
            m_pageData = new System.Collections.Generic.Dictionary<string, PageData>();

            // Selection page with no numeric entry, so its range is given as 0 to 0.
            m_pageData.Add(Resources.TypeCircleIdentifier, new PageData(new System.Uri(@"PropertyDialog;component/PropertyDialog/View/Page/TypeCircle.xaml", System.UriKind.Relative), Resources.TypeCircleExplanation_MCIR, Resources.ButtonNext, 0, 0));

            // The minimum and maximum fetched above become this page's range.
            m_pageData.Add(Resources.No1stPositionIdentifier, new PageData(new System.Uri(@"PropertyDialog;component/PropertyDialog/View/Page/No1stPosition.xaml", System.UriKind.Relative), Resources.No1stPositionExplanation_MCIR, Resources.ButtonNext, propertyNo1stPositionMinValue, propertyNo1stPositionMaxValue));
            // The second position page reuses the first position range, so the position pages
            // share one limit.
            m_pageData.Add(Resources.No2ndPositionIdentifier, new PageData(new System.Uri(@"PropertyDialog;component/PropertyDialog/View/Page/No2ndPosition.xaml", System.UriKind.Relative), Resources.No2ndPositionExplanation_MCIR, Resources.ButtonNext, propertyNo1stPositionMinValue, propertyNo1stPositionMaxValue));
            m_pageData.Add(Resources.NoCenterPositionIdentifier, new PageData(new System.Uri(@"PropertyDialog;component/PropertyDialog/View/Page/NoCenterPosition.xaml", System.UriKind.Relative), Resources.NoCenterPositionExplanation_MCIR, Resources.ButtonNext, propertyNo1stPositionMinValue, propertyNo1stPositionMaxValue));

            // Selection page with no numeric entry, range 0 to 0; its Next button is handled by
            // ButtonMoveDestinationCommand.
            m_pageData.Add(Resources.MoveDestinationIdentifier, new PageData(new System.Uri(@"PropertyDialog;component/PropertyDialog/View/Page/MoveDestination.xaml", System.UriKind.Relative), Resources.MoveDestinationExplanation_MCIR, Resources.ButtonNext, 0, 0));
        }

        #region テキストボックスのフォーカス変更時に実行されるイベント
        /// <remarks>
        /// No1stPositionの値をチェック (入力値変更符合判定) 
        /// </remarks>
        private string textboxNo1stPosition_LostFocus()
        {
            // Passes null to the data manager's check and returns its message; the command
            // handlers treat string.Empty as success.
            return m_propertyDataManagement.CheckNo1stPosition(null);
        }

        /// <remarks>
        /// No2ndPositionの値をチェック (入力値変更符合判定) 
        /// </remarks>
        private string textboxNo2ndPosition_LostFocus()
        {
            // Same as the first position check, for the second position.
            return m_propertyDataManagement.CheckNo2ndPosition(null);
        }

        /// <remarks>
        /// NoCenterPositionの値をチェック (入力値変更符合判定) 
        /// </remarks>
        private string textboxNoCenterPosition_LostFocus()
        {
            // Same check pattern, for the center position.
            return m_propertyDataManagement.CheckNoCenterPosition(null);
        }
        #endregion

        #region SAVD
        /// <summary>
        /// Initialize Commands for SAVD
        /// </summary>
        private void InitializeSAVDCommand()
        {
            // All eight SAVD commands are created whether or not their pages were added for the
            // current controller type.
            m_btTypeSettingVelCommand = new DelegateCommand<string>(this.ButtonTypeSettingVel);
            m_btProportionVelsCommand = new DelegateCommand(this.ButtonProportionVels);
            m_btVelocityDataCommand = new DelegateCommand(this.ButtonVelocityData);
            m_btProportionVlmxCommand = new DelegateCommand(this.ButtonProportionVlmx);
            m_btTypeSettingAccDclCommand = new DelegateCommand<string>(this.ButtonTypeSettingAccDcl);
            m_btProportionAccsCommand = new DelegateCommand(this.ButtonProportionAccs);
            m_btProportionDclsCommand = new DelegateCommand(this.ButtonProportionDcls);
            m_btAccDclDataCommand = new DelegateCommand(this.ButtonAccDclData);
        }
        /// <summary>
        /// 説明を取得
        /// </summary>
        public string TypeSettingVelExplanation
        {
            // Indexes m_pageData directly, so reading an explanation whose page was not added for
            // this controller throws KeyNotFoundException.
            get { return m_pageData[Resources.TypeSettingVelIdentifier].Explanation; }
        }
        public string ProportionVelsExplanation
        {
            // This page is added only for the SCON_CB_CFA, SCON_CB_CTA and SCON_CB_DVCF
            // controllers, so this getter needs one of them.
            get { return m_pageData[Resources.ProportionVelsIdentifier].Explanation; }
        }
        public string VelocityDataExplanation
        {
            // The velocity value page is added in both controller groups but not in the default
            // case.
            get { return m_pageData[Resources.VelocityDataIdentifier].Explanation; }
        }
        public string ProportionVlmxExplanation
        {
            get { return m_pageData[Resources.ProportionVlmxIdentifier].Explanation; }
        }
        public string TypeSettingAccDclExplanation
        {
            get { return m_pageData[Resources.TypeSettingAccDclIdentifier].Explanation; }
        }
        public string ProportionAccsExplanation
        {
            // Like ProportionVels, this page is present only for the SCON_CB_ controller group.
            get { return m_pageData[Resources.ProportionAccsIdentifier].Explanation; }
        }
        public string ProportionDclsExplanation
        {
            get { return m_pageData[Resources.ProportionDclsIdentifier].Explanation; }
        }
        public string AccDclDataExplanation
        {
            get { return m_pageData[Resources.AccDclDataIdentifier].Explanation; }
        }
        /// <remarks>
        /// テキストボックスProportionVelsのイベント用誘導式プロパティ
        /// </remarks>
        public XamlNummericEditorLostFocus ProportionVels_LostFocus
        {
            get
            {
                // Same delegate pattern as the position editors, wrapping the Vels percentage
                // check.
                return new XamlNummericEditorLostFocus(textboxProportionVels_LostFocus);
            }
        }
        /// <remarks>
        /// テキストボックスVelocityDataのイベント用誘導式プロパティ
        /// </remarks>
        public XamlNummericEditorLostFocus VelocityData_LostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textboxVelocityData_LostFocus);
            }
        }
        /// <remarks>
        /// テキストボックスProportionVlmxのイベント用誘導式プロパティ
        /// </remarks>
        public XamlNummericEditorLostFocus ProportionVlmx_LostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textboxProportionVlmx_LostFocus);
            }
        }
        /// <remarks>
        /// テキストボックスProportionAccsのイベント用誘導式プロパティ
        /// </remarks>
        public XamlNummericEditorLostFocus ProportionAccs_LostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textboxProportionAccs_LostFocus);
            }
        }
        /// <remarks>
        /// テキストボックスProportionDclsのイベント用誘導式プロパティ
        /// </remarks>
        public XamlNummericEditorLostFocus ProportionDcls_LostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textboxProportionDcls_LostFocus);
            }
        }
        /// <remarks>
        /// テキストボックスAccelerationDataのイベント用誘導式プロパティ
        /// </remarks>
        public XamlNummericEditorLostFocus AccelerationData_LostFocus
        {
            get
            {
                // Acceleration and deceleration each have their own checker, though both are
                // entered on the AccDclData page.
                return new XamlNummericEditorLostFocus(textboxAccelerationData_LostFocus);
            }
        }
        /// <remarks>
        /// テキストボックスDecelerationDataのイベント用誘導式プロパティ
        /// </remarks>
        public XamlNummericEditorLostFocus DecelerationData_LostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textboxDecelerationData_LostFocus);
            }
        }
        /// <summary>
        /// Property to return command
        /// </summary>
        public DelegateCommand<string> BtTypeSettingVelCommand
        {
            get
            {
                // Returns the command built in InitializeSAVDCommand; the SAVD command fields are
                // assigned only there.
                return m_btTypeSettingVelCommand;
            }
        }
        public DelegateCommand BtProportionVelsCommand
        {
            get
            {
                return m_btProportionVelsCommand;
            }
        }
        public DelegateCommand BtVelocityDataCommand
        {
            get
            {
                return m_btVelocityDataCommand;
            }
        }
        public DelegateCommand BtProportionVlmxCommand
        {
            get
            {
                return m_btProportionVlmxCommand;
            }
        }
        public DelegateCommand<string> BtTypeSettingAccDclCommand
        {
            get
            {
                return m_btTypeSettingAccDclCommand;
            }
        }
        public DelegateCommand BtProportionAccsCommand
        {
            get
            {
                return m_btProportionAccsCommand;
            }
        }
        public DelegateCommand BtProportionDclsCommand
        {
            get
            {
                return m_btProportionDclsCommand;
            }
        }
        public DelegateCommand BtAccDclDataCommand
        {
            get
            {
                return m_btAccDclDataCommand;
            }
        }
        /// <remarks>
        /// ProportionVelsのString型取得
        /// </remarks>
        public string ProportionVels
        {
            get
            {
                return m_propertyDataManagement.ProportionVels;
            }
            set
            {
                // Percentage values go through TrimInputIntData, like the position fields.
                m_propertyDataManagement.ProportionVels = TrimInputIntData(value);
                RaisePropertyChanged("ProportionVels");
            }
        }
        /// <remarks>
        /// ProportionAccsのString型取得 
        /// </remarks>
        public string ProportionAccs
        {
            get
            {
                return m_propertyDataManagement.ProportionAccs;
            }
            set
            {
                m_propertyDataManagement.ProportionAccs = TrimInputIntData(value);
                RaisePropertyChanged("ProportionAccs");
            }
        }
        /// <remarks>
        /// ProportionDclsのString型取得 
        /// </remarks>
        public string ProportionDcls
        {
            get
            {
                return m_propertyDataManagement.ProportionDcls;
            }
            set
            {
                m_propertyDataManagement.ProportionDcls = TrimInputIntData(value);
                RaisePropertyChanged("ProportionDcls");
            }
        }
        /// <remarks>
        /// ProportionVlmxのString型取得 
        /// </remarks>
        public string ProportionVlmx
        {
            get
            {
                return m_propertyDataManagement.ProportionVlmx;
            }
            set
            {
                m_propertyDataManagement.ProportionVlmx = TrimInputIntData(value);
                RaisePropertyChanged("ProportionVlmx");
            }
        }
        /// <remarks>
        /// VelocityDataのString型取得
        /// </remarks>
        public string VelocityData
        {
            get
            {
                return m_propertyDataManagement.VelocityData;
            }
            set
            {
                m_propertyDataManagement.VelocityData = TrimInputIntData(value);
                RaisePropertyChanged("VelocityData");
            }
        }
        /// <remarks>
        /// AccelerationDataのString型取得 
        /// </remarks>
        public string AccelerationData
        {
            get
            {
                return m_propertyDataManagement.AccelerationData;
            }
            set
            {
                // Acceleration and deceleration use TrimInputDoubleData, while the other SAVD
                // fields use TrimInputIntData.
                m_propertyDataManagement.AccelerationData = TrimInputDoubleData(value);
                RaisePropertyChanged("AccelerationData");
            }
        }
        /// <remarks>
        /// DecelerationDataのString型取得 
        /// </remarks>
        public string DecelerationData
        {
            get
            {
                return m_propertyDataManagement.DecelerationData;
            }
            set
            {
                m_propertyDataManagement.DecelerationData = TrimInputDoubleData(value);
                RaisePropertyChanged("DecelerationData");
            }
        }
        /// <summary>
        /// Action for TypeSettingVel
        /// </summary>
        /// <remarks>
        /// 速度の設定タイプのコマンド 
        /// </remarks>
        private void ButtonTypeSettingVel(string value)
        {
            // Stored before branching, so a value that fails the conversion below is still kept.
            m_propertyDataManagement.TypeSettingVel = value;

            // Example: "0" goes to ProportionVels if that page exists, otherwise VelocityData; "1"
            // goes to ProportionVlmx; "2" or any other integer skips the velocity values and goes
            // to the acceleration type page.
            if (Convert.ToInt32(value).Equals(0))
            {
                // The ProportionVels key exists only for the SCON_CB_ controller group, so other
                // controllers go straight to the velocity value page.
                if(m_pageData.ContainsKey(Resources.ProportionVelsIdentifier))
                { TransitePage(Resources.ProportionVelsIdentifier); }
                else
                { TransitePage(Resources.VelocityDataIdentifier); }
            }
            else if (Convert.ToInt32(value).Equals(1))
            {
                // The ProportionVlmx page is added in both controller groups, so no key check is
                // needed.
                TransitePage(Resources.ProportionVlmxIdentifier);
            }
            else
            {
                // Any other type needs no velocity input, so the flow moves on to acceleration and
                // deceleration.
                TransitePage(Resources.TypeSettingAccDclIdentifier);
            }
        }
            
        /// <summary>
        /// Action for ProportionVels Command
        /// </summary>
        /// <remarks>
        /// Vels percentの入力のコマンド 
        /// </remarks>
        private void ButtonProportionVels()
        {
            // Validates the Vels percentage before leaving the page; a non-empty message keeps the
            // user here.
            string errorMessage = textboxProportionVels_LostFocus();
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, Resources.CaptionErrorDialog);
                return;
            }
            // The percentage step is followed by the velocity value page.
            TransitePage(Resources.VelocityDataIdentifier);
        }
        /// <summary>
        /// Action for VelocityData Command
        /// </summary>
        /// <remarks>
        /// Velsのコマンド 
        /// </remarks>
        private void ButtonVelocityData()
        {
            // The velocity value is checked against the range the page got from the VelocityData
            // descriptor in GenerateSAVDPageList.
            string errorMessage = textboxVelocityData_LostFocus();
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, Resources.CaptionErrorDialog);
                return;
            }
            // Both velocity branches end at the acceleration type page.
            TransitePage(Resources.TypeSettingAccDclIdentifier);
        }
        /// <summary>
        /// Action for ProportionVlmx Command
        /// </summary>
        /// <remarks>
        /// Vlmx percentの入力のコマンド 
        /// </remarks>
        private void ButtonProportionVlmx()
        {
            // Same validate-then-navigate pattern for the Vlmx percentage.
            string errorMessage = textboxProportionVlmx_LostFocus();
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, Resources.CaptionErrorDialog);
                return;
            }
            // The Vlmx path skips the velocity value page and goes straight to the acceleration
            // type.
            TransitePage(Resources.TypeSettingAccDclIdentifier);
        }
        /// <summary>
        /// Action for TypeSettingAccDcl Command
        /// </summary>
        /// <remarks>
        /// 加速度・減速度の設定タイプのコマンド 
        /// </remarks>
        private void ButtonTypeSettingAccDcl(string value)
        {
            // Stored before branching, like the velocity setting type.
            m_propertyDataManagement.TypeSettingAccDcl = value;

            // Example: "0" on SCON_CB_CFA goes through ProportionAccs, ProportionDcls and
            // AccDclData; "0" on SCON_O_CFA goes straight to AccDclData; any other integer ends
            // the dialog at once.
            if (Convert.ToInt32(value).Equals(0))
            {
                // Key check for the percentage pages, which only the SCON_CB_ controller group
                // adds.
                if (m_pageData.ContainsKey(Resources.ProportionAccsIdentifier))
                { TransitePage(Resources.ProportionAccsIdentifier); }
                else
                { TransitePage(Resources.AccDclDataIdentifier); }
            }
            else
            {
                // A non-zero type needs no more input, so it navigates with
                // WindowCloseBehavior.WindowClose and true, the same call the finish step uses.
                m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
            }
        }
        /// <summary>
        /// Action for ProportionAccs Command
        /// </summary>
        /// <remarks>
        /// Accs percentの入力のコマンド 
        /// </remarks>
        private void ButtonProportionAccs()
        {
            // Validates the Accs percentage before going on.
            string errorMessage = textboxProportionAccs_LostFocus();
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, Resources.CaptionErrorDialog);
                return;
            }
            // The deceleration percentage page follows the acceleration one.
            TransitePage(Resources.ProportionDclsIdentifier);
        }
        /// <summary>
        /// Action for ProportionDcls Command
        /// </summary>
        /// <remarks>
        /// Dcls percentの入力のコマンド 
        /// </remarks>
        private void ButtonProportionDcls()
        {
            // Validates the Dcls percentage before going on.
            string errorMessage = textboxProportionDcls_LostFocus();
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, Resources.CaptionErrorDialog);
                return;
            }
            // Both percentage pages lead to the acceleration and deceleration value page.
            TransitePage(Resources.AccDclDataIdentifier);
        }
        /// <summary>
        /// Action for AccDclData Command
        /// </summary>
        /// <remarks>
        /// Acc Dclのコマンド 
        /// </remarks>
        private void ButtonAccDclData()
        {
            // Acceleration is checked before deceleration; the first failure shows its message and
            // returns, so a deceleration error appears only once acceleration passes.
            string errorMessage = textboxAccelerationData_LostFocus();
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, Resources.CaptionErrorDialog);
                return;
            }
            // The deceleration check runs only after acceleration returned an empty string.
            errorMessage = textboxDecelerationData_LostFocus();
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, Resources.CaptionErrorDialog);
                return;
            }

            // Reached only when both checks return empty strings; this is the finish step and
            // closes the dialog.
            m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
        }

        #region Input Change - Focus Lost
        /// <summary>
        /// Check data for ProportionVels
        /// </summary>
        private string textboxProportionVels_LostFocus()
        {
            // Passes null to the data manager's check and returns its message, empty on success.
            return m_propertyDataManagement.CheckProportionVels(null);
        }
        /// <summary>
        /// Check data for VelocityData
        /// </summary>
        private string textboxVelocityData_LostFocus()
        {
            // Wraps the velocity value check used by both the lost-focus editor and
            // ButtonVelocityData.
            return m_propertyDataManagement.CheckVelocityData(null);
        }
        /// <summary>
        /// Check data for ProportionVlmx
        /// </summary>
        private string textboxProportionVlmx_LostFocus()
        {
            // Wraps the Vlmx percentage check.
            return m_propertyDataManagement.CheckProportionVlmx(null);
        }
        /// <summary>
        /// Check data for ProportionAccs
        /// </summary>
        private string textboxProportionAccs_LostFocus()
        {
            // Wraps the Accs percentage check.
            return m_propertyDataManagement.CheckProportionAccs(null);
        }
        /// <summary>
        /// Check data for ProportionDcls
        /// </summary>
        private string textboxProportionDcls_LostFocus()
        {
            // Wraps the Dcls percentage check.
            return m_propertyDataManagement.CheckProportionDcls(null);
        }
        /// <summary>
        /// Check data for Acceleration
        /// </summary>
        private string textboxAccelerationData_LostFocus()
        {
            // Wraps the acceleration check, the first of the two run by ButtonAccDclData.
            return m_propertyDataManagement.CheckAccelerationData(null);
        }
        /// <summary>
        /// Check data for Deceleration
        /// </summary>
        private string textboxDecelerationData_LostFocus()
        {
            // Wraps the deceleration check, the second run by ButtonAccDclData.
            return m_propertyDataManagement.CheckDecelerationData(null);
        }
        #endregion
        /// <remarks>
        /// SAVDのページングのリストを生成する
        /// </remarks>
        private void GenerateSAVDPageList()
        {
            // The velocity descriptor supplies the range of the VelocityData page; First throws
            // InvalidOperationException if the list lacks it.
            PropertyDataFormat velocity = ((m_propertyDataManagement.GetPropertyDataList()).Where(x => x.PropertyIdentifier.ToString().Equals(Resources.VelocityDataIdentifier))).First();
            double propertyVelocityDataMinValue = velocity.PropertyMinValue;
            double propertyVelocityDataMaxValue = velocity.PropertyMaxValue;
            // Both lookups run before the switch, even for controllers in the default case, so
            // both descriptors must exist for every controller type.
            PropertyDataFormat acceleration = ((m_propertyDataManagement.GetPropertyDataList()).Where(x => x.PropertyIdentifier.ToString().Equals(Resources.AccelerationDataIdentifier))).First();
            double propertyAccelerationDataMinValue = acceleration.PropertyMinValue;
            double propertyAccelerationDataMaxValue = acceleration.PropertyMaxValue;

            // The stored controller type is cast to the enum; listed values choose one of two page
            // sets, and any other value falls to default.
            switch ((CommonDefine.TypeController)m_propertyDataManagement.TypeController)
            {
                case CommonDefine.TypeController.SCON_CB_CFA:
                case CommonDefine.TypeController.SCON_CB_CTA:
                case CommonDefine.TypeController.SCON_CB_DVCF:

                    // The SCON_CB_ group gets eight pages, including the percentage pages for
                    // Vels, Accs and Dcls.
                    m_pageData.Add(Resources.TypeSettingVelIdentifier, new PageData(new System.Uri(@"PropertyDialog;component/PropertyDialog/View/Page/TypeSettingVel.xaml", System.UriKind.Relative), Resources.TypeSettingVelExplanation_SAVD, Resources.ButtonNext, 0, 0));
                    m_pageData.Add(Resources.ProportionVelsIdentifier, new PageData(new System.Uri(@"PropertyDialog;component/PropertyDialog/View/Page/ProportionVels.xaml", System.UriKind.Relative), Resources.ProportionVelsExplanation_SAVD, Resources.ButtonNext, 0, 0));
                    m_pageData.Add(Resources.VelocityDataIdentifier, new PageData(new System.Uri(@"PropertyDialog;component/PropertyDialog/View/Page/VelocityData.xaml", System.UriKind.Relative), Resources.VelocityDataExplanation_SAVD, Resources.ButtonNext, propertyVelocityDataMinValue, propertyVelocityDataMaxValue));
                    m_pageData.Add(Resources.ProportionVlmxIdentifier, new PageData(new System.Uri(@"PropertyDialog;component/PropertyDialog/View/Page/ProportionVlmx.xaml", System.UriKind.Relative), Resources.ProportionVlmxExplanation_SAVD, Resources.ButtonNext, 0, 0));
                    m_pageData.Add(Resources.TypeSettingAccDclIdentifier, new PageData(new System.Uri(@"PropertyDialog;component/PropertyDialog/View/Page/TypeSettingAccDcl.xaml", System.UriKind.Relative), Resources.TypeSettingAccDclExplanation_SAVD, Resources.ButtonNext, 0, 0));
                    m_pageData.Add(Resources.ProportionAccsIdentifier, new PageData(new System.Uri(@"PropertyDialog;component/PropertyDialog/View/Page/ProportionAccs.xaml", System.UriKind.Relative), Resources.ProportionAccsExplanation_SAVD, Resources.ButtonNext, 0, 0));
                    m_pageData.Add(Resources.ProportionDclsIdentifier, new PageData(new System.Uri(@"PropertyDialog;component/PropertyDialog/View/Page/ProportionDcls.xaml", System.UriKind.Relative), Resources.ProportionDclsExplanation_SAVD, Resources.ButtonNext, 0, 0));
                    // The last page shows the Finish button text; its range comes from the
                    // acceleration descriptor and also covers the deceleration entry on the same
                    // page.
                    m_pageData.Add(Resources.AccDclDataIdentifier, new PageData(new System.Uri(@"PropertyDialog;component/PropertyDialog/View/Page/AccDclData.xaml", System.UriKind.Relative), Resources.AccDclDataExplanation_SAVD, Resources.ButtonFinish, propertyAccelerationDataMinValue, propertyAccelerationDataMaxValue));

                    break;
                case CommonDefine.TypeController.SCON_O_CFA:
                case CommonDefine.TypeController.SCON_O_CTA:
                case CommonDefine.TypeController.SCON_CbOn_CFA:
                case CommonDefine.TypeController.SCON_CbOn_CTA:

                    // The second group gets five pages, with no ProportionVels, ProportionAccs or
                    // ProportionDcls, which is what the ContainsKey checks in the type handlers
                    // test for.
                    m_pageData.Add(Resources.TypeSettingVelIdentifier, new PageData(new System.Uri(@"PropertyDialog;component/PropertyDialog/View/Page/TypeSettingVel.xaml", System.UriKind.Relative), Resources.TypeSettingVelExplanation_SAVD, Resources.ButtonNext, 0, 0));
                    m_pageData.Add(Resources.VelocityDataIdentifier, new PageData(new System.Uri(@"PropertyDialog;component/PropertyDialog/View/Page/VelocityData.xaml", System.UriKind.Relative), Resources.VelocityDataExplanation_SAVD, Resources.ButtonNext, propertyVelocityDataMinValue, propertyVelocityDataMaxValue));
                    m_pageData.Add(Resources.ProportionVlmxIdentifier, new PageData(new System.Uri(@"PropertyDialog;component/PropertyDialog/View/Page/ProportionVlmx.xaml", System.UriKind.Relative), Resources.ProportionVlmxExplanation_SAVD, Resources.ButtonNext, 0, 0));
                    m_pageData.Add(Resources.TypeSettingAccDclIdentifier, new PageData(new System.Uri(@"PropertyDialog;component/PropertyDialog/View/Page/TypeSettingAccDcl.xaml", System.UriKind.Relative), Resources.TypeSettingAccDclExplanation_SAVD, Resources.ButtonNext, 0, 0));
                    // Same finish page and acceleration range as in the first group.
                    m_pageData.Add(Resources.AccDclDataIdentifier, new PageData(new System.Uri(@"PropertyDialog;component/PropertyDialog/View/Page/AccDclData.xaml", System.UriKind.Relative), Resources.AccDclDataExplanation_SAVD, Resources.ButtonFinish, propertyAccelerationDataMinValue, propertyAccelerationDataMaxValue));

                    break;
                // No SAVD page is added here, so the TypeSettingVel key that the position commands
                // navigate to is absent from m_pageData for these controllers.
                default:
                    break;
            }
        }
        #endregion
    }
}
