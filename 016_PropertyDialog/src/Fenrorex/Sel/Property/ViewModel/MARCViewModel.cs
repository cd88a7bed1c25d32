/*
 * Drives a WPF step-by-step property dialog for an arc movement with Prism DelegateCommands. It
 * fills the shared m_pageData dictionary with pages keyed by resource identifiers; each page holds
 * a XAML URI, explanation text, a button label and, for numeric pages, min/max limits read from
 * the property data list. Button commands validate the current page through
 * MARCPropertyDataManagement's Check methods and then call TransitePage with the next identifier.
 * The TypeArc page branches into a center-position path or a first/second-position path, and both
 * join the speed and acceleration pages; which of those pages exist depends on the controller
 * type.
 */
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using PropertyDialog = Fenrorex.Sel.Property.Properties;
using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Sel.Property.Common;
using Fenrorex.Common.SelFunctionBlock.Management;
using TypeController = Fenrorex.Common.SelFunctionBlock.Management.CommonDefine.TypeController;

namespace Fenrorex.Sel.Property.ViewModel
{
    /// <summary>
    /// Works with BaseViewModel, which supplies m_navigationService, m_pageData, TransitePage, the
    /// trim helpers and RaisePropertyChanged; every bound value lives in m_propertyDataManagement
    /// rather than in this class.
    /// </summary>
    class MARCViewModel : BaseViewModel
    {
        private Fenrorex.Common.SelFunctionBlock.DataManagement m_dataManagement;
        /// <summary>
        /// Holds the values for every page and the Check methods whose empty or non-empty result
        /// decides whether a Next button may advance.
        /// </summary>
        private MARCPropertyDataManagement m_propertyDataManagement;

        /// <summary>
        /// Each command is created once and returned by the same getter on every read, so bindings
        /// keep one instance for the life of the view model.
        /// </summary>
        private DelegateCommand<string> m_btTypeArcCommand;
        private DelegateCommand m_btNo1stPositionCommand;
        private DelegateCommand m_btNo2ndPositionCommand;
        private DelegateCommand m_btNoCenterPositionCommand;
        private DelegateCommand m_btMoveAngleCommand;
        private DelegateCommand m_btBackCommand;
        private DelegateCommand m_btCloseCommand;
        /// <summary>
        /// The speed and acceleration commands are assigned by InitializeSAVDCommand, not in the
        /// constructor body.
        /// </summary>
        private DelegateCommand<string> m_btTypeSettingVelCommand;
        private DelegateCommand m_btProportionVelsCommand;
        private DelegateCommand m_btVelocityDataCommand;
        private DelegateCommand m_btProportionVlmxCommand;
        private DelegateCommand<string> m_btTypeSettingAccDclCommand;
        private DelegateCommand m_btProportionAccsCommand;
        private DelegateCommand m_btProportionDclsCommand;
        private DelegateCommand m_btAccDclDataCommand;
  
        /// <summary>
        /// The order of calls matters: the data management field must be set before the page lists
        /// are built, because both list builders read limits from it. GeneratePageList must run
        /// before GenerateSAVDPageList, because it creates the dictionary that the second one adds
        /// to. Both must finish before the start page is looked up.
        /// </summary>
        public MARCViewModel(MARCPropertyDataManagement marcDataManagement, Fenrorex.Common.SelFunctionBlock.DataManagement dataManagement, NavigationService navigationService)
            : base(navigationService, PropertyDialog.Resources.MARCTitle)
        {
            m_propertyDataManagement = marcDataManagement;
            m_dataManagement = dataManagement;

            // Replaces m_pageData with a new dictionary holding the five arc pages.
            GeneratePageList();
            // Adds the speed and acceleration pages to the same dictionary; the set depends on the
            // controller type.
            GenerateSAVDPageList();

            InitializeSAVDCommand();

            // The dialog always opens on the TypeArc page; setting Source is what loads its XAML.
            m_navigationService.Source = m_pageData[PropertyDialog.Resources.TypeArcIdentifier].PageUri;
            m_btTypeArcCommand = new DelegateCommand<string>(this.ButtonTypeArcCommand);
            m_btNo1stPositionCommand = new DelegateCommand(this.ButtonNo1stPositionCommand);
            m_btNo2ndPositionCommand = new DelegateCommand(this.ButtonNo2ndPositionCommand);
            m_btNoCenterPositionCommand = new DelegateCommand(this.ButtonNoCenterPositionCommand);
            m_btMoveAngleCommand = new DelegateCommand(this.ButtonMoveAngleCommand);
            m_btBackCommand = new DelegateCommand(this.ButtonBackCommand);
            m_btCloseCommand = new DelegateCommand(this.ButtonCloseCommand);
        }

        //----------------------------↓-Binding Property-↓-- Common--------------------------------
        public Visibility IsArc
        {
            get
            {
                // Always Visible; no state is read, so arc-only parts of the shared page layouts
                // show for every instance of this view model.
                return Visibility.Visible;
            }
        }
        public string No1stPosition
        {
            get
            {
                return m_propertyDataManagement.No1stPosition;
            }
            set
            {
                // The typed text passes through TrimInputIntData before it is stored, so the
                // getter can return a different string from the one entered; the change is then
                // announced so the editor shows the stored form.
                m_propertyDataManagement.No1stPosition = TrimInputIntData(value);
                RaisePropertyChanged("No1stPosition");
            }
        }
        public string No2ndPosition
        {
            get
            {
                return m_propertyDataManagement.No2ndPosition;
            }
            set
            {
                m_propertyDataManagement.No2ndPosition = TrimInputIntData(value);
                RaisePropertyChanged("No2ndPosition");
            }
        }
        public string TypeArc
        {
            get
            {
                return m_propertyDataManagement.TypeArc;
            }
            set
            {
                // Unlike the numeric setters, the arc type is stored exactly as given, with no
                // trimming; ButtonTypeArcCommand also writes it directly, bypassing this setter
                // and its notification.
                m_propertyDataManagement.TypeArc = value;
                RaisePropertyChanged("TypeArc");
            }
        }
        public string NoCenterPosition
        {
            get
            {
                return m_propertyDataManagement.NoCenterPosition;
            }
            set
            {
                m_propertyDataManagement.NoCenterPosition = TrimInputIntData(value);
                RaisePropertyChanged("NoCenterPosition");
            }
        }
        public string MoveAngle
        {
            get
            {
                return m_propertyDataManagement.MoveAngle;
            }
            set
            {
                // The angle uses the double trimming helper while the three positions use the int
                // one, which matches the separate rotation-angle limits given to the MoveAngle
                // page.
                m_propertyDataManagement.MoveAngle = TrimInputDoubleData(value);
                RaisePropertyChanged("MoveAngle");
            }
        }
        //----------------------------↑-Binding Property-↑-- Common--------------------------------

        internal override BasePropertyDataManagement PropertyDataManagement
        {
            get
            {
                // Lets base-class code work on the same arc data object that this class's setters
                // and checks use.
                return m_propertyDataManagement;
            }
        }


        //----------------------------↓-Binding Command-↓- --------------------------------
        public XamlNummericEditorLostFocus No1stPosition_LostFocus
        {
            get
            {
                // A new delegate is made on every read; it wraps the same check that the page's
                // Next button runs, so focus loss and button press report the same message.
                return new XamlNummericEditorLostFocus(textboxNo1stPosition_LostFocus);
            }
        }
        public XamlNummericEditorLostFocus No2ndPosition_LostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textboxNo2ndPosition_LostFocus);
            }
        }
        public XamlNummericEditorLostFocus NoCenterPosition_LostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textboxNoCenterPosition_LostFocus);
            }
        }
        public XamlNummericEditorLostFocus MoveAngle_LostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textboxMoveAngle_LostFocus);
            }
        }
        /// <summary>
        /// Takes a string parameter, which ButtonTypeArcCommand parses as an integer to choose the
        /// next page.
        /// </summary>
        public DelegateCommand<string> BtTypeArcCommand
        {
            get
            {
                return m_btTypeArcCommand;
            }
        }

        /// <summary>
        /// The four Next commands below validate their own field before moving on; failure keeps
        /// the user on the page.
        /// </summary>
        public DelegateCommand BtNo1stPositionCommand
        {
            get
            {
                return m_btNo1stPositionCommand;
            }
        }

        public DelegateCommand BtNo2ndPositionCommand
        {
            get
            {
                return m_btNo2ndPositionCommand;
            }
        }

        public DelegateCommand BtNoCenterPositionCommand
        {
            get
            {
                return m_btNoCenterPositionCommand;
            }
        }

        public DelegateCommand BtMoveAngleCommand
        {
            get
            {
                return m_btMoveAngleCommand;
            }
        }

        /// <summary>
        /// The Back and Close commands are bound here but have no handlers in this class beyond the
        /// delegates created in the constructor.
        /// </summary>
        public DelegateCommand BtBackCommand
        {
            get
            {
                return m_btBackCommand;
            }
        }
        public DelegateCommand BtCloseCommand
        {
            get
            {
                return m_btCloseCommand;
            }
        }
        //----------------------------↑-Binding Command-↑--  --------------------------------


        //呼び出し中のCommad処理 --------------------------------
        #region 

        private void ButtonTypeArcCommand(string value)
        {
            // The chosen type is saved before branching, so it is kept even if Convert.ToInt32
            // then throws on text that is not a number.
            m_propertyDataManagement.TypeArc = value;

            // "0" leads to NoCenterPosition, then MoveAngle, then TypeSettingVel; any other
            // integer, for example "1", leads to No1stPosition, then No2ndPosition, then
            // TypeSettingVel. A null value converts to 0 and takes the center path.
            if (Convert.ToInt32(value).Equals(0))
            {
                TransitePage(PropertyDialog.Resources.NoCenterPositionIdentifier);
            }
            else
            {
                TransitePage(PropertyDialog.Resources.No1stPositionIdentifier);
            }
        }

        private void ButtonNo1stPositionCommand()
        {
            // The check is run again on the button press, not only on focus loss, so a value the
            // user never left the editor for is still validated before moving on.
            string errorMessage = textboxNo1stPosition_LostFocus();
            // An empty string means valid; any other text is the message to show, and the return
            // leaves the page unchanged.
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, PropertyDialog.Resources.CaptionErrorDialog);
                return;
            }
            // The second position is entered on its own page after the first.
            TransitePage(PropertyDialog.Resources.No2ndPositionIdentifier);
        }

        private void ButtonNo2ndPositionCommand()
        {
            string errorMessage = textboxNo2ndPosition_LostFocus();
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, PropertyDialog.Resources.CaptionErrorDialog);
                return;
            }
            // The end of the two-position path joins the speed pages at TypeSettingVel.
            TransitePage(PropertyDialog.Resources.TypeSettingVelIdentifier);
        }

        private void ButtonNoCenterPositionCommand()
        {
            string errorMessage = textboxNoCenterPosition_LostFocus();
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, PropertyDialog.Resources.CaptionErrorDialog);
                return;
            }
            // The center path asks for the move angle next, instead of a second position.
            TransitePage(PropertyDialog.Resources.MoveAngleIdentifier);
        }

        private void ButtonMoveAngleCommand()
        {
            string errorMessage = textboxMoveAngle_LostFocus();
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, PropertyDialog.Resources.CaptionErrorDialog);
                return;
            }
            // Joins the same TypeSettingVel page as the two-position path, so both arc types share
            // the speed and acceleration steps.
            TransitePage(PropertyDialog.Resources.TypeSettingVelIdentifier);
        }
        #endregion

        /// <summary>
        /// Builds a new dictionary, so any pages already registered are dropped;
        /// GenerateSAVDPageList relies on running after this.
        /// </summary>
        private void GeneratePageList()
        {
            //  1軸番地・2軸番地の設定上下限とその下限値
            double LMitMinValueOfNo1stPosition = m_propertyDataManagement.GetPropertyDataList()
                                                                            .Where(x => x.PropertyIdentifier.ToString().Equals(PropertyDialog.Resources.No1stPositionIdentifier))
                                                                            .First().PropertyMinValue;
            // Each limit query walks the property list again and uses First, which throws
            // InvalidOperationException when no entry's identifier string matches the resource
            // identifier.
            double LMitMaxValueOfNo1stPosition = m_propertyDataManagement.GetPropertyDataList()
                                                                            .Where(x => x.PropertyIdentifier.ToString().Equals(PropertyDialog.Resources.No1stPositionIdentifier))
                                                                            .First().PropertyMaxValue;

            // The angle page gets its own range from the MoveAngle entry instead of the position
            // range.
            double MitMinValueOfRotationAngle = m_propertyDataManagement.GetPropertyDataList()
                .Where(x => x.PropertyIdentifier.ToString().Equals(PropertyDialog.Resources.MoveAngleIdentifier))
                .First().PropertyMinValue;
            double MitMaxValueOfRotationAngle = m_propertyDataManagement.GetPropertyDataList()
                .Where(x => x.PropertyIdentifier.ToString().Equals(PropertyDialog.Resources.MoveAngleIdentifier))
                .First().PropertyMaxValue;

            //  文言格納
            m_pageData = new Dictionary<string, PageData>();
            // The TypeArc page has no limits because it only offers a choice, not a numeric entry.
            m_pageData.Add(PropertyDialog.Resources.TypeArcIdentifier, new PageData(
                                                                                        new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeArc.xaml", UriKind.Relative),
                                                                                        PropertyDialog.Resources.TypeArcExplanation_MARC,
                                                                                        PropertyDialog.Resources.ButtonNext));
            m_pageData.Add(PropertyDialog.Resources.No1stPositionIdentifier, new PageData(
                new Uri("PropertyDialog;component/PropertyDialog/View/Page/No1stPosition.xaml", UriKind.Relative),
                PropertyDialog.Resources.No1stPositionExplanation_MARC,
                PropertyDialog.Resources.ButtonNext,
                LMitMinValueOfNo1stPosition,
                LMitMaxValueOfNo1stPosition));
            // The second-position page reuses the first-position limits, so both position editors
            // share one range.
            m_pageData.Add(PropertyDialog.Resources.No2ndPositionIdentifier, new PageData(
                new Uri("PropertyDialog;component/PropertyDialog/View/Page/No2ndPosition.xaml", UriKind.Relative),
                PropertyDialog.Resources.No2ndPositionExplanation_MARC,
                PropertyDialog.Resources.ButtonNext,
                LMitMinValueOfNo1stPosition,
                LMitMaxValueOfNo1stPosition));
            // The center-position page also reuses the first-position limits.
            m_pageData.Add(PropertyDialog.Resources.NoCenterPositionIdentifier, new PageData(
                new Uri("PropertyDialog;component/PropertyDialog/View/Page/NoCenterPosition.xaml", UriKind.Relative),
                PropertyDialog.Resources.NoCenterPositionExplanation_MARC,
                PropertyDialog.Resources.ButtonNext,
                LMitMinValueOfNo1stPosition,
                LMitMaxValueOfNo1stPosition));
            // For example, if the MoveAngle entry holds a minimum of -360 and a maximum of 360,
            // those two numbers become this page's limits.
            m_pageData.Add(PropertyDialog.Resources.MoveAngleIdentifier, new PageData(
                new Uri("PropertyDialog;component/PropertyDialog/View/Page/MoveAngle.xaml", UriKind.Relative),
                PropertyDialog.Resources.MoveAngleExplanation_MARC,
                PropertyDialog.Resources.ButtonNext,
                MitMinValueOfRotationAngle,
                MitMaxValueOfRotationAngle));

        }

        //  TextBoxのLostFocusで使用
        private string textboxNo1stPosition_LostFocus()
        {
            // Returns the message from the data object: empty means the stored first position
            // passed the check, and anything else is the text to show in the error box.
            return m_propertyDataManagement.CheckNo1stPosition();
        }

        //  TextBoxのLostFocusで使用
        private string textboxNo2ndPosition_LostFocus()
        {
            return m_propertyDataManagement.CheckNo2ndPosition();
        }

        //  TextBoxのLostFocusで使用
        private string textboxNoCenterPosition_LostFocus()
        {
            // Used both by the lost-focus delegate and by ButtonNoCenterPositionCommand, so both
            // report the same result.
            return m_propertyDataManagement.CheckNoCenterPosition();
        }

        //  TextBoxのLostFocusで使用
        private string textboxMoveAngle_LostFocus()
        {
            // The angle is checked against the data object's own rules, which are separate from
            // the page's editor limits.
            return m_propertyDataManagement.CheckMoveAngle();
        }


        //　これ以下はSAVDの処理↓↓----------------------------------------------
        private void InitializeSAVDCommand()
        {
            m_btTypeSettingVelCommand = new DelegateCommand<string>(this.ButtonTypeSettingVel);
            m_btProportionVelsCommand = new DelegateCommand(this.ButtonProportionVels);
            m_btVelocityDataCommand = new DelegateCommand(this.ButtonVelocityData);
            m_btProportionVlmxCommand = new DelegateCommand(this.ButtonProportionVlmx);
            m_btTypeSettingAccDclCommand = new DelegateCommand<string>(this.ButtonTypeSettingAccDcl);
            m_btProportionAccsCommand = new DelegateCommand(this.ButtonProportionAccs);
            m_btProportionDclsCommand = new DelegateCommand(this.ButtonProportionDcls);
            m_btAccDclDataCommand = new DelegateCommand(this.ButtonAccDclData);
        }

        //----------------------------↓-Binding Explanation-↓--SAVD--------------------------------
        public string TypeSettingVelExplanation
        {
            get
            {
                // Indexing the dictionary throws KeyNotFoundException when the page was never
                // registered. For the SAW and SAV controller types this applies to the
                // ProportionVels, ProportionAccs and ProportionDcls explanations.
                return m_pageData[PropertyDialog.Resources.TypeSettingVelIdentifier].Explanation;
            }
        }

        public string ProportionVelsExplanation
        {
            get
            {
                // Present only for the ASEQ and default controller types.
                return m_pageData[PropertyDialog.Resources.ProportionVelsIdentifier].Explanation;
            }
        }

        public string VelocityDataExplanation
        {
            get
            {
                return m_pageData[PropertyDialog.Resources.VelocityDataIdentifier].Explanation;
            }
        }

        public string ProportionVlmxExplanation
        {
            get
            {
                return m_pageData[PropertyDialog.Resources.ProportionVlmxIdentifier].Explanation;
            }
        }

        public string TypeSettingAccDclExplanation
        {
            get
            {
                return m_pageData[PropertyDialog.Resources.TypeSettingAccDclIdentifier].Explanation;
            }
        }

        public string ProportionAccsExplanation
        {
            get
            {
                // Present only for the ASEQ and default controller types, like the ProportionDcls
                // page that follows it.
                return m_pageData[PropertyDialog.Resources.ProportionAccsIdentifier].Explanation;
            }
        }

        public string ProportionDclsExplanation
        {
            get
            {
                return m_pageData[PropertyDialog.Resources.ProportionDclsIdentifier].Explanation;
            }
        }

        public string AccDclDataExplanation
        {
            get
            {
                // The final page covers both acceleration and deceleration, so it has one shared
                // explanation.
                return m_pageData[PropertyDialog.Resources.AccDclDataIdentifier].Explanation;
            }
        }
        //----------------------------↑-Binding Explanation-↑--SAVD--------------------------------

        //----------------------------↓-Binding Command-↓--SAVD--------------------------------
        public XamlNummericEditorLostFocus ProportionVels_LostFocus
        {
            get
            {
                // Each read returns a fresh delegate wrapping the same check that
                // ButtonProportionVels runs.
                return new XamlNummericEditorLostFocus(textboxProportionVels_LostFocus);
            }
        }

        public XamlNummericEditorLostFocus VelocityData_LostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textboxVelocityData_LostFocus);
            }
        }

        public XamlNummericEditorLostFocus ProportionVlmx_LostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textboxProportionVlmx_LostFocus);
            }
        }

        public XamlNummericEditorLostFocus ProportionAccs_LostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textboxProportionAccs_LostFocus);
            }
        }

        public XamlNummericEditorLostFocus ProportionDcls_LostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textboxProportionDcls_LostFocus);
            }
        }

        /// <summary>
        /// Acceleration and deceleration share one page but have two separate delegates, one for
        /// each editor.
        /// </summary>
        public XamlNummericEditorLostFocus AccelerationData_LostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textboxAccelerationData_LostFocus);
            }
        }

        public XamlNummericEditorLostFocus DecelerationData_LostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textboxDecelerationData_LostFocus);
            }
        }

        /// <summary>
        /// The string parameter is parsed as 0, 1 or any other integer to choose among three
        /// routes.
        /// </summary>
        public DelegateCommand<string> BtTypeSettingVelCommand
        {
            get
            {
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

        /// <summary>
        /// The string parameter is parsed as 0 to continue, or any other integer to close the
        /// dialog.
        /// </summary>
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
        //----------------------------↑-Binding Command-↑--SAVD--------------------------------

        //----------------------------↓-Binding Property-↓--SAVD--------------------------------
        public string ProportionVels
        {
            get
            {
                return m_propertyDataManagement.ProportionVels;
            }
            set
            {
                // Proportion and velocity values use the int trimming helper, which matches the
                // int-cast velocity limits built in GenerateSAVDPageList.
                m_propertyDataManagement.ProportionVels = TrimInputIntData(value);
                RaisePropertyChanged("ProportionVels");
            }
        }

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

        public string AccelerationData
        {
            get
            {
                return m_propertyDataManagement.AccelerationData;
            }
            set
            {
                // Acceleration and deceleration use the double trimming helper, so fractional
                // input is kept before the checks run.
                m_propertyDataManagement.AccelerationData = TrimInputDoubleData(value);
                RaisePropertyChanged("AccelerationData");
            }
        }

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
        //----------------------------↑-Binding Property-↑--SAVD--------------------------------

        //呼び出し中のCommad処理 --------------------------------
        #region 


        private void ButtonTypeSettingVel(string value)
        {
            // As in the arc step, the choice is stored before it is parsed, and text that is not a
            // number throws FormatException after it has been stored.
            m_propertyDataManagement.TypeSettingVel = value;

            // "0" opens ProportionVels when that page is registered (ASEQ and default types) and
            // otherwise opens VelocityData (SAW and SAV types). "1" opens ProportionVlmx, and any
            // other integer, for example "2", skips straight to TypeSettingAccDcl.
            if (Convert.ToInt32(value).Equals(0))
            {
                // The ContainsKey test lets one handler serve both page sets without indexing a
                // page that is missing.
                if (m_pageData.ContainsKey(PropertyDialog.Resources.ProportionVelsIdentifier))
                    TransitePage(PropertyDialog.Resources.ProportionVelsIdentifier);
                else
                    TransitePage(PropertyDialog.Resources.VelocityDataIdentifier);
                return;
            }
            //  1は速度情報入力
            else if (Convert.ToInt32(value).Equals(1))
            {
                // This route asks only for the Vlmx proportion and then goes on to the
                // acceleration type page.
                TransitePage(PropertyDialog.Resources.ProportionVlmxIdentifier);
                return;
            }
            else
            {
                TransitePage(PropertyDialog.Resources.TypeSettingAccDclIdentifier);
                return;
            }
        }

        private void ButtonProportionVels()
        {
            string errorMessage = textboxProportionVels_LostFocus();
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, PropertyDialog.Resources.CaptionErrorDialog);
                return;
            }
            // The proportion route always continues to VelocityData, so velocity is entered after
            // the proportion on ASEQ and default types.
            TransitePage(PropertyDialog.Resources.VelocityDataIdentifier);
        }

        private void ButtonVelocityData()
        {
            // Both velocity routes end at TypeSettingAccDcl once the check returns an empty
            // string.
            string errorMessage = textboxVelocityData_LostFocus();
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, PropertyDialog.Resources.CaptionErrorDialog);
                return;
            }
            TransitePage(PropertyDialog.Resources.TypeSettingAccDclIdentifier);
        }

        private void ButtonProportionVlmx()
        {
            string errorMessage = textboxProportionVlmx_LostFocus();
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, PropertyDialog.Resources.CaptionErrorDialog);
                return;
            }
            TransitePage(PropertyDialog.Resources.TypeSettingAccDclIdentifier);
        }

        private void ButtonTypeSettingAccDcl(string value)
        {
            // "0" continues to ProportionAccs when that page is registered, otherwise to
            // AccDclData. Any other integer ends the dialog at once, using the same WindowClose
            // navigation as the final page, so no acceleration or deceleration values are asked
            // for.
            m_propertyDataManagement.TypeSettingAccDcl = value;

            if (Convert.ToInt32(value).Equals(0))
            {
                // Same registration test as in the speed step, because SAW and SAV controller
                // types have no proportion pages.
                if (m_pageData.ContainsKey(PropertyDialog.Resources.ProportionAccsIdentifier))
                    TransitePage(PropertyDialog.Resources.ProportionAccsIdentifier);
                else
                    TransitePage(PropertyDialog.Resources.AccDclDataIdentifier);
                return;
            }
            else
            {
                m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
                return;
            }
        }

        private void ButtonProportionAccs()
        {
            string errorMessage = textboxProportionAccs_LostFocus();
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, PropertyDialog.Resources.CaptionErrorDialog);
                return;
            }
            // Proportion pages run in a fixed order: ProportionAccs, then ProportionDcls, then
            // AccDclData.
            TransitePage(PropertyDialog.Resources.ProportionDclsIdentifier);
        }

        private void ButtonProportionDcls()
        {
            string errorMessage = textboxProportionDcls_LostFocus();
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, PropertyDialog.Resources.CaptionErrorDialog);
                return;
            }
            TransitePage(PropertyDialog.Resources.AccDclDataIdentifier);
        }

        /// <summary>
        /// Acceleration is checked first and deceleration second; only the first failing message is
        /// shown, and the dialog closes only when both return an empty string.
        /// </summary>
        private void ButtonAccDclData()
        {
            string errorMessage = textboxAccelerationData_LostFocus();
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, PropertyDialog.Resources.CaptionErrorDialog);
                return;
            }
            errorMessage = textboxDecelerationData_LostFocus();
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, PropertyDialog.Resources.CaptionErrorDialog);
                return;
            }
            // Navigating with WindowCloseBehavior.WindowClose and true as extra data is the
            // finishing step, shared with the non-zero branch of ButtonTypeSettingAccDcl.
            m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
        }
        #endregion

        //  TextBoxのLostFocusで使用
        private string textboxProportionVels_LostFocus()
        {
            // Returns the data object's message for the Vels proportion, with empty meaning valid.
            return m_propertyDataManagement.CheckProportionVels();
        }

        //  TextBoxのLostFocusで使用
        private string textboxVelocityData_LostFocus()
        {
            return m_propertyDataManagement.CheckVelocityData();
        }

        //  TextBoxのLostFocusで使用
        private string textboxProportionVlmx_LostFocus()
        {
            return m_propertyDataManagement.CheckProportionVlmx();
        }

        //  TextBoxのLostFocusで使用
        private string textboxProportionAccs_LostFocus()
        {
            return m_propertyDataManagement.CheckProportionAccs();
        }

        //  TextBoxのLostFocusで使用
        private string textboxProportionDcls_LostFocus()
        {
            return m_propertyDataManagement.CheckProportionDcls();
        }

        //  TextBoxのLostFocusで使用
        private string textboxAccelerationData_LostFocus()
        {
            // Acceleration and deceleration have separate checks even though they share one page
            // and one pair of limits.
            return m_propertyDataManagement.CheckAccelerationData();
        }

        //  TextBoxのLostFocusで使用
        private string textboxDecelerationData_LostFocus()
        {
            return m_propertyDataManagement.CheckDecelerationData();
        }

        /// <summary>
        /// Adds pages to the dictionary that GeneratePageList created, so it must run second. Add
        /// throws ArgumentException on a duplicate key; none of these identifiers is among the five
        /// arc pages.
        /// </summary>
        private void GenerateSAVDPageList()
        {
            // The velocity limits are cast to int, which drops the fraction toward zero: for
            // example, 1.9 becomes 1 and -1.9 becomes -1.
            int LimitMinValueOfVel = (int)m_propertyDataManagement.GetPropertyDataList()
                                                                    .Where(x => x.PropertyIdentifier.ToString().Equals(PropertyDialog.Resources.VelocityDataIdentifier))
                                                                    .First().PropertyMinValue;
            int LimitMaxValueOfVel = (int)m_propertyDataManagement.GetPropertyDataList()
                                                                    .Where(x => x.PropertyIdentifier.ToString().Equals(PropertyDialog.Resources.VelocityDataIdentifier))
                                                                    .First().PropertyMaxValue;
            // Only the acceleration entry is read; its range is used for the whole AccDclData
            // page, so deceleration shares it.
            double LimitMinValueOfAccAndDcl = m_propertyDataManagement.GetPropertyDataList()
                                                                        .Where(x => x.PropertyIdentifier.ToString().Equals(PropertyDialog.Resources.AccelerationDataIdentifier))
                                                                        .First().PropertyMinValue;
            double LimitMaxValueOfAccAndDcl = m_propertyDataManagement.GetPropertyDataList()
                                                                        .Where(x => x.PropertyIdentifier.ToString().Equals(PropertyDialog.Resources.AccelerationDataIdentifier))
                                                                        .First().PropertyMaxValue;


            // The stored controller value is cast to the enum. The three ASEQ types and any other
            // value, including one not listed here, get all eight pages; the four SAW/SAV types
            // get five pages.
            switch ((TypeController)m_propertyDataManagement.TypeController)
            {
                //  --------------------ASEQ:SmartFunctionコントローラ--------------------
                case TypeController.ASEQ_NP:
                case TypeController.ASEQ_PNP:
                case TypeController.ASEQ_EC:
                default:
                    // Full set: type, Vels proportion, velocity, Vlmx proportion, acc/dcl type,
                    // Accs proportion, Dcls proportion, acc/dcl data.
                    m_pageData.Add(PropertyDialog.Resources.TypeSettingVelIdentifier, new PageData(
                                                                    new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeSettingVel.xaml", UriKind.Relative),
                                                                    PropertyDialog.Resources.TypeSettingVelExplanation_SAVD,
                                                                    PropertyDialog.Resources.ButtonNext));
                    m_pageData.Add(PropertyDialog.Resources.ProportionVelsIdentifier, new PageData(
                                                                    new Uri("PropertyDialog;component/PropertyDialog/View/Page/ProportionVels.xaml", UriKind.Relative),
                                                                    PropertyDialog.Resources.ProportionVelsExplanation_SAVD,
                                                                    PropertyDialog.Resources.ButtonNext));
                    // Only the velocity and final data pages carry limits; the proportion and type
                    // pages are built without them.
                    m_pageData.Add(PropertyDialog.Resources.VelocityDataIdentifier, new PageData(
                                                                    new Uri("PropertyDialog;component/PropertyDialog/View/Page/VelocityData.xaml", UriKind.Relative),
                                                                    PropertyDialog.Resources.VelocityDataExplanation_SAVD,
                                                                    PropertyDialog.Resources.ButtonNext,
                                                                    LimitMinValueOfVel, LimitMaxValueOfVel));
                    m_pageData.Add(PropertyDialog.Resources.ProportionVlmxIdentifier, new PageData(
                                                                    new Uri("PropertyDialog;component/PropertyDialog/View/Page/ProportionVlmx.xaml", UriKind.Relative),
                                                                    PropertyDialog.Resources.ProportionVlmxExplanation_SAVD,
                                                                    PropertyDialog.Resources.ButtonNext));
                    m_pageData.Add(PropertyDialog.Resources.TypeSettingAccDclIdentifier, new PageData(
                                                                    new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeSettingAccDcl.xaml", UriKind.Relative),
                                                                    PropertyDialog.Resources.TypeSettingAccDclExplanation_SAVD,
                                                                    PropertyDialog.Resources.ButtonNext));
                    m_pageData.Add(PropertyDialog.Resources.ProportionAccsIdentifier, new PageData(
                                                                    new Uri("PropertyDialog;component/PropertyDialog/View/Page/ProportionAccs.xaml", UriKind.Relative),
                                                                    PropertyDialog.Resources.ProportionAccsExplanation_SAVD,
                                                                    PropertyDialog.Resources.ButtonNext));
                    m_pageData.Add(PropertyDialog.Resources.ProportionDclsIdentifier, new PageData(
                                                                    new Uri("PropertyDialog;component/PropertyDialog/View/Page/ProportionDcls.xaml", UriKind.Relative),
                                                                    PropertyDialog.Resources.ProportionDclsExplanation_SAVD,
                                                                    PropertyDialog.Resources.ButtonNext));
                    // The last page is labeled Finish instead of Next, and ButtonAccDclData closes
                    // the dialog instead of calling TransitePage.
                    m_pageData.Add(PropertyDialog.Resources.AccDclDataIdentifier, new PageData(
                                                                    new Uri("PropertyDialog;component/PropertyDialog/View/Page/AccDclData.xaml", UriKind.Relative),
                                                                    PropertyDialog.Resources.AccDclDataExplanation_SAVD,
                                                                    PropertyDialog.Resources.ButtonFinish,
                                                                    LimitMinValueOfAccAndDcl, LimitMaxValueOfAccAndDcl));
                    //  --------------------ASEQ:SmartFunctionコントローラ--------------------
                    break;
                //  --------------------SAVDコントローラ--------------------

                case TypeController.SAW_NP:
                case TypeController.SAW_PNP:
                case TypeController.SAV_NP:
                case TypeController.SAV_PNP:
                    // SAW and SAV types leave out ProportionVels, ProportionAccs and
                    // ProportionDcls, which is why the type handlers test ContainsKey before
                    // choosing a proportion page.
                    m_pageData.Add(PropertyDialog.Resources.TypeSettingVelIdentifier, new PageData(
                                                                    new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeSettingVel.xaml", UriKind.Relative),
                                                                    PropertyDialog.Resources.TypeSettingVelExplanation_SAVD,
                                                                    PropertyDialog.Resources.ButtonNext));
                    m_pageData.Add(PropertyDialog.Resources.VelocityDataIdentifier, new PageData(
                                                                    new Uri("PropertyDialog;component/PropertyDialog/View/Page/VelocityData.xaml", UriKind.Relative),
                                                                    PropertyDialog.Resources.VelocityDataExplanation_SAVD,
                                                                    PropertyDialog.Resources.ButtonNext,
                                                                    LimitMinValueOfVel, LimitMaxValueOfVel));
                    m_pageData.Add(PropertyDialog.Resources.ProportionVlmxIdentifier, new PageData(
                                                                    new Uri("PropertyDialog;component/PropertyDialog/View/Page/ProportionVlmx.xaml", UriKind.Relative),
                                                                    PropertyDialog.Resources.ProportionVlmxExplanation_SAVD,
                                                                    PropertyDialog.Resources.ButtonNext));
                    m_pageData.Add(PropertyDialog.Resources.TypeSettingAccDclIdentifier, new PageData(
                                                                    new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeSettingAccDcl.xaml", UriKind.Relative),
                                                                    PropertyDialog.Resources.TypeSettingAccDclExplanation_SAVD,
                                                                    PropertyDialog.Resources.ButtonNext));
                    // This page has the same Finish label and acceleration limits as in the full
                    // set, so both controller groups end the same way.
                    m_pageData.Add(PropertyDialog.Resources.AccDclDataIdentifier, new PageData(
                                                                    new Uri("PropertyDialog;component/PropertyDialog/View/Page/AccDclData.xaml", UriKind.Relative),
                                                                    PropertyDialog.Resources.AccDclDataExplanation_SAVD,
                                                                    PropertyDialog.Resources.ButtonFinish,
                                                                    LimitMinValueOfAccAndDcl, LimitMaxValueOfAccAndDcl));
                    //  --------------------SAVDコントローラ--------------------
                    break;
            }

        }
    }
}
