#region
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;

using Fenrorex.Common.SelFunctionBlock.Management;
using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Sel.Property.Common;

using Prism.Commands;
using Prism.Mvvm;
#endregion

namespace Fenrorex.Sel.Property.ViewModel
{
    /// <summary>
    /// "MOVLViewModel.cs"
    /// Classes to accommodate association of the page and edit area with the elements of the page
    /// </summary>
    internal class MOVLViewModel : BaseViewModel
    {
        #region Field.
        private Fenrorex.Common.SelFunctionBlock.DataManagement m_dataManagement;
        /// <summary>
        /// All values entered across the pages live in this object. The view model keeps no copies,
        /// and every getter reads straight from it.
        /// </summary>
        private MOVLPropertyDataManagement m_propertyDataManagement;
        //No positionDesignated_page
        private DelegateCommand m_btNoPositionCommand;
        private DelegateCommand m_btBackCommand;
        private DelegateCommand m_btCloseCommand;
        //No1_SAVD page
        private DelegateCommand<string> m_btTypeSettingVelCommand;
        private DelegateCommand m_btProportionVelsCommand;
        private DelegateCommand m_btVelocityDataCommand;
        private DelegateCommand m_btProportionVlmxCommand;
        private DelegateCommand<string> m_btTypeSettingAccDclCommand;
        private DelegateCommand m_btProportionAccsCommand;
        private DelegateCommand m_btProportionDclsCommand;
        private DelegateCommand m_btAccDclDataCommand;
        #endregion

        #region Constructor.
        /// <summary>
        /// Constructor of MOVLViewModel.
        /// </summary>
        /// <param name="movlDataManagement">Calculation class object of the MOVL property.</param>
        /// <param name="dataManagement">It is the library class managing parameter definition, panel settings, etc.</param>
        /// <param name="navigationService">Navigation management.</param>
        public MOVLViewModel(MOVLPropertyDataManagement movlDataManagement, Fenrorex.Common.SelFunctionBlock.DataManagement dataManagement, NavigationService navigationService) 
            : base(navigationService, Properties.Resources.MOVLTitle)
        {
            //No1_MIVE Instance
            m_propertyDataManagement = movlDataManagement;
            //Library Class Instance
            m_dataManagement = dataManagement;
            //No positionDesignated_page
            GeneratePageList();
            //No1_SAVD Constructor.
            GenerateSAVDPageList();
            // The first page shown comes from the NoPosition entry, which GeneratePageList adds
            // for every controller type. The page lists must exist before that lookup runs, or the
            // indexer throws KeyNotFoundException. InitializeSAVDCommand reads no page data, so
            // its place in this sequence does not matter.
            InitializeSAVDCommand();
            //First post.
            m_navigationService.Source = m_pageData[Properties.Resources.NoPositionIdentifier].PageUri;
            //Sets the command function for the Next button on the NoPosition page.
            m_btNoPositionCommand = new DelegateCommand(ButtonNoPositionCommand);
            //Sets the back button of the NoPosition page and the close button of the window title to other command with the MOVL command command function.
            m_btBackCommand = new DelegateCommand(ButtonBackCommand);
            // The NoPosition Back and title-bar close buttons get their own commands, separate
            // from the SAVD page commands above.
            m_btCloseCommand = new DelegateCommand(ButtonCloseCommand);
        }
        #endregion

        #region Function.
        #region No positionDesignated_page
        /// <summary>
        /// Position shift amount (Custom Format).
        /// </summary>
        public string NoPosition
        {
            get
            {
                return m_propertyDataManagement.NoPosition;
            }
            set
            {
                // The trimmed string, not the typed text, is stored. Raising the change afterwards
                // lets the bound textbox show the stored form. Range checks are not done here;
                // CheckNoPosition does them on LostFocus and on Next.
                m_propertyDataManagement.NoPosition = TrimInputIntData(value);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Calculation class object (Overwrite BaseViewModel specification).
        /// </summary>
        internal override BasePropertyDataManagement PropertyDataManagement
        {
            get
            {
                // This returns the MOVL-specific instance, so base-class code works on the same
                // object whose values this view model edits.
                return m_propertyDataManagement;
            }
        }

        /// <summary>
        /// Gets the command function of the position shift amount LostFocus (custom format)..
        /// </summary>
        public XamlNummericEditorLostFocus NoPosition_LostFocus
        {
            get
            {
                // A new wrapper is returned on every read. Each one only wraps the same check
                // method, so instances are interchangeable.
                return new XamlNummericEditorLostFocus(textboxNoPosition_LostFocus);
            }
        }

        /// <summary>
        /// Sets the command function for the Next button on the current-position-move amount designation page.
        /// </summary>
        public DelegateCommand BtNoPositionCommand
        {
            get
            {
                return m_btNoPositionCommand;
            }
        }

        /// <summary>
        /// Acquires the command function of the Back button on the Current Position Shift Amount Designation page.
        /// </summary>
        public DelegateCommand BtBackCommand
        {
            get
            {
                return m_btBackCommand;
            }
        }

        /// <summary>
        /// Acquires the command function of the close button of the window title.
        /// </summary>
        public DelegateCommand BtCloseCommand
        {
            get
            {
                return m_btCloseCommand;
            }
        }

        /// <summary>
        /// Executes the process of the Next button on the current-position shift amount designation page.
        /// </summary>
        private void ButtonNoPositionCommand()
        {
            //Returns an error message if the value input into the location shift amount textbox is invalid. Otherwise, returns an empty string.
            string result = textboxNoPosition_LostFocus();
            // This runs the same check as the LostFocus handler. Next therefore cannot move on
            // with a value that fails it, whatever the earlier LostFocus result was.
            if (result != string.Empty)
            {
                MessageBox.Show(result, Properties.Resources.CaptionErrorDialog);
                // On error the current page stays, and the entered value stays stored as typed
                // after trimming.
                return;
            }
            //Transition of pages that have already been set.
            TransitePage(Properties.Resources.TypeSettingVelIdentifier);
        }

        /// <summary>
        /// Generates a list of pages.
        /// </summary>
        private void GeneratePageList()
        {
            //Acquire the value of min_value and max_value of each page.
            double NoPosition_Min = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Properties.Resources.NoPositionIdentifier)).First().PropertyMinValue;
            // Each line scans the property list again. First() throws InvalidOperationException
            // when no entry matches. The match is an exact, case-sensitive comparison of
            // PropertyIdentifier's string form with the resource text.
            double NoPosition_Max = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Properties.Resources.NoPositionIdentifier)).First().PropertyMaxValue;

            //Add a page.
            m_pageData = new Dictionary<string, PageData>();
            // GenerateSAVDPageList adds to the dictionary created on the line above and never
            // creates one itself, so the constructor must call GeneratePageList first. Calling
            // GeneratePageList a second time would drop every SAVD page already registered.
            m_pageData.Add(Properties.Resources.NoPositionIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/NoPosition.xaml", UriKind.Relative), Properties.Resources.NoPositionExplanation_MOVL, Properties.Resources.ButtonNext, NoPosition_Min, NoPosition_Max));
        }

        /// <summary>
        /// Checks the value entered in the NoPosition textbox and returns a message value for the error dialog.
        /// </summary>
        /// <returns>Error message for error dialog.</returns>
        private string textboxNoPosition_LostFocus()
        {
            string checkResult = string.Empty;

            //Perform parameter range and relation check for property value.
            return m_propertyDataManagement.CheckNoPosition();
        }
        #endregion

        #region No1_SAVD page
        /// <summary>
        /// Initialize the function called by each command of No1_SAVD page.
        /// </summary>
        private void InitializeSAVDCommand()
        {
            // Only the two type-setting handlers take a parameter. Every other SAVD command takes
            // none.
            m_btTypeSettingVelCommand = new DelegateCommand<string>(ButtonTypeSettingVel);
            m_btProportionVelsCommand = new DelegateCommand(ButtonProportionVels);
            m_btVelocityDataCommand = new DelegateCommand(ButtonVelocityData);
            m_btProportionVlmxCommand = new DelegateCommand(ButtonProportionVlmx);
            m_btTypeSettingAccDclCommand = new DelegateCommand<string>(ButtonTypeSettingAccDcl);
            m_btProportionAccsCommand = new DelegateCommand(ButtonProportionAccs);
            m_btProportionDclsCommand = new DelegateCommand(ButtonProportionDcls);
            // The commands are created once and handed out by the Bt…Command getters. No change
            // notification is raised for them, so replacing a field after the view binds would go
            // unseen.
            m_btAccDclDataCommand = new DelegateCommand(ButtonAccDclData);
        }

        /// <summary>
        /// Get the help of InputSetVel Page of No1_SAVD page.
        /// </summary>
        public string TypeSettingVelExplanation
        {
            get
            {
                // Every SAVD explanation getter needs a controller type that matched a case in
                // GenerateSAVDPageList. If none matched, none of these keys exist.
                return m_pageData[Properties.Resources.TypeSettingVelIdentifier].Explanation;
            }
        }

        /// <summary>
        /// Get the help of the InputSetVelUT page of No1_SAVD page.
        /// </summary>
        public string ProportionVelsExplanation
        {
            get
            {
                // Reading this requires the ProportionVels entry, which only the first controller
                // group adds. For the other group the dictionary indexer throws
                // KeyNotFoundException.
                return m_pageData[Properties.Resources.ProportionVelsIdentifier].Explanation;
            }
        }

        /// <summary>
        /// Get the help of the InputVelvalue page of No1_SAVD page.
        /// </summary>
        public string VelocityDataExplanation
        {
            get
            {
                return m_pageData[Properties.Resources.VelocityDataIdentifier].Explanation;
            }
        }

        /// <summary>
        /// Get the help of the InputVlmxUT page of No1_SAVD page.
        /// </summary>
        public string ProportionVlmxExplanation
        {
            get
            {
                return m_pageData[Properties.Resources.ProportionVlmxIdentifier].Explanation;
            }
        }

        /// <summary>
        /// Get the help of the InputSetAccelerationAndDecelerationTimeSettingType page of No1_SAVD page.
        /// </summary>
        public string TypeSettingAccDclExplanation
        {
            get
            {
                return m_pageData[Properties.Resources.TypeSettingAccDclIdentifier].Explanation;
            }
        }

        /// <summary>
        /// Get the help of the InputSetAccelerationTheAayUT page of No1_SAVD page.
        /// </summary>
        public string ProportionAccsExplanation
        {
            get
            {
                // Reading this requires the ProportionAccs entry, which only the first controller
                // group adds. Otherwise the indexer throws KeyNotFoundException.
                return m_pageData[Properties.Resources.ProportionAccsIdentifier].Explanation;
            }
        }

        /// <summary>
        /// Get the help of the InputSetDecelerationaccelerationAbilityUT page of No1_SAVD page.
        /// </summary>
        public string ProportionDclsExplanation
        {
            get
            {
                // Reading this requires the ProportionDcls entry, which only the first controller
                // group adds. Otherwise the indexer throws KeyNotFoundException.
                return m_pageData[Properties.Resources.ProportionDclsIdentifier].Explanation;
            }
        }

        /// <summary>
        /// Get the help of the InputAccDclValue page of No1_SAVD page.
        /// </summary>
        public string AccDclDataExplanation
        {
            get
            {
                return m_pageData[Properties.Resources.AccDclDataIdentifier].Explanation;
            }
        }

        /// <summary>
        /// Gets the command function of the LostFocus of the acceleration time-setting designation(UT) textbox.
        /// </summary>
        public XamlNummericEditorLostFocus ProportionVels_LostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textboxProportionVels_LostFocus);
            }
        }

        /// <summary>
        /// Gets the command function of the LostFocus of the command speed designation textbox.
        /// </summary>
        public XamlNummericEditorLostFocus VelocityData_LostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textboxVelocityData_LostFocus);
            }
        }

        /// <summary>
        /// Gets the command function of the LostFocus of the speed calculation permission acceleration(UT) designation textbox.
        /// </summary>
        public XamlNummericEditorLostFocus ProportionVlmx_LostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textboxProportionVlmx_LostFocus);
            }
        }

        /// <summary>
        /// Gets the command function of the LostFocus of the acceleration designation (UT) textbox.
        /// </summary>
        public XamlNummericEditorLostFocus ProportionAccs_LostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textboxProportionAccs_LostFocus);
            }
        }

        /// <summary>
        /// Gets the command function of the LostFocus of the deceleration rate designation (UT) textbox.
        /// </summary>
        public XamlNummericEditorLostFocus ProportionDcls_LostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textboxProportionDcls_LostFocus);
            }
        }

        /// <summary>
        /// Gets the command function of the LostFocus of the acceleration(mm/s^2) designation textbox.
        /// </summary>
        public XamlNummericEditorLostFocus AccelerationData_LostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textboxAccelerationData_LostFocus);
            }
        }

        /// <summary>
        /// Gets the command function of the LostFocus of the deceleration rate (mm/s^2) designation textbox.
        /// </summary>
        public XamlNummericEditorLostFocus DecelerationData_LostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textboxDecelerationData_LostFocus);
            }
        }

        /// <summary>
        /// Acquires the command function of the TypeSettingVel button on the No1_SAVD page.
        /// </summary>
        public DelegateCommand<string> BtTypeSettingVelCommand
        {
            get
            {
                return m_btTypeSettingVelCommand;
            }
        }

        /// <summary>
        /// Acquires the command function of the ProportionVels button of the No1_SAVD page.
        /// </summary>
        public DelegateCommand BtProportionVelsCommand
        {
            get
            {
                return m_btProportionVelsCommand;
            }
        }

        /// <summary>
        /// Acquires the command function of the VelocityData button of the No1_SAVD page.
        /// </summary>
        public DelegateCommand BtVelocityDataCommand
        {
            get
            {
                return m_btVelocityDataCommand;
            }
        }

        /// <summary>
        /// Acquires the command for the ProportionVlmx button of the No1_SAVD page.
        /// </summary>
        public DelegateCommand BtProportionVlmxCommand
        {
            get
            {
                return m_btProportionVlmxCommand;
            }
        }

        /// <summary>
        /// Acquires the command function of the TypeSettingAccDcl button on No1_SAVD page.
        /// </summary>
        public DelegateCommand<string> BtTypeSettingAccDclCommand
        {
            get
            {
                return m_btTypeSettingAccDclCommand;
            }
        }

        /// <summary>
        /// Acquires the command function of the ProportionAccs button of the No1_SAVD page.
        /// </summary>
        public DelegateCommand BtProportionAccsCommand
        {
            get
            {
                return m_btProportionAccsCommand;
            }
        }

        /// <summary>
        /// Acquires the command function of the ProportionDcls button on No1_SAVD page.
        /// </summary>
        public DelegateCommand BtProportionDclsCommand
        {
            get
            {
                return m_btProportionDclsCommand;
            }
        }

        /// <summary>
        /// Acquires the command function of the AccDCldata button of the No1_SAVD page.
        /// </summary>
        public DelegateCommand BtAccDclDataCommand
        {
            get
            {
                return m_btAccDclDataCommand;
            }
        }

        /// <summary>
        /// Gets the string data (custom format) for the acceleration setting (UT) specification
        /// </summary>
        public string ProportionVels
        {
            get
            {
                return m_propertyDataManagement.ProportionVels;
            }
            set
            {
                // The proportion, VLMX and velocity fields use the integer trim. Only
                // AccelerationData and DecelerationData go through TrimInputDoubleData.
                m_propertyDataManagement.ProportionVels = TrimInputIntData(value);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Acquires the string data for the deceleration setting (UT) specification (Custom format).
        /// </summary>
        public string ProportionAccs
        {
            get
            {
                return m_propertyDataManagement.ProportionAccs;
            }
            set
            {
                m_propertyDataManagement.ProportionAccs = TrimInputIntData(value);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Acquires the string data for the acceleration speed (UT) specification (Custom format).
        /// </summary>
        public string ProportionDcls
        {
            get
            {
                return m_propertyDataManagement.ProportionDcls;
            }
            set
            {
                m_propertyDataManagement.ProportionDcls = TrimInputIntData(value);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Acquires the string data for command speed calculation permission acceleration (UT) specification (Custom format).
        /// </summary>
        public string ProportionVlmx
        {
            get
            {
                return m_propertyDataManagement.ProportionVlmx;
            }
            set
            {
                m_propertyDataManagement.ProportionVlmx = TrimInputIntData(value);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Acquires the string data for the command speed (mm/s) specification (Custom format).
        /// </summary>
        public string VelocityData
        {
            get
            {
                return m_propertyDataManagement.VelocityData;
            }
            set
            {
                m_propertyDataManagement.VelocityData = TrimInputIntData(value);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Acquires the string data for the acceleration designation (mm/s^2) specification.
        /// </summary>
        public string AccelerationData
        {
            get
            {
                return m_propertyDataManagement.AccelerationData;
            }
            set
            {
                // Unlike the fields above, the acceleration value uses the double trim.
                m_propertyDataManagement.AccelerationData = TrimInputDoubleData(value);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets the string data for the deceleration rate (mm/s^2) specification.
        /// </summary>
        public string DecelerationData
        {
            get
            {
                return m_propertyDataManagement.DecelerationData;
            }
            set
            {
                // The deceleration value uses the double trim, like acceleration, and is stored
                // before any range check. CheckDecelerationData checks it later.
                m_propertyDataManagement.DecelerationData = TrimInputDoubleData(value);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Executes the process of the TypeSettingVel button on the No1_SAVD page.
        /// </summary>
        /// <param name="value"> Thru-default parameter for DelegateCommand ()
        /// 0:Acquisition of acceleration settings (UT);
        /// 1:Acquisition of the proportion of acceleration designations (UT);
        /// Not 2:Specified by acceleration (mm/s^2).</param>
        private void ButtonTypeSettingVel(string value)
        {
            //The value of the selected radio button is acquired as a character string.
            m_propertyDataManagement.TypeSettingVel = value;
            // Convert.ToInt32 throws FormatException on a non-numeric string and turns null into
            // 0. The raw value is stored in TypeSettingVel before this parse, so it is kept even
            // if the parse throws. For example, "0" leads to ProportionVels or VelocityData, "1"
            // to ProportionVlmx, and "2" or any other number to TypeSettingAccDcl.
            if (System.Convert.ToInt32(value).Equals(0))
            {
                //When the commitmentCheck_APF is configured to be effective, the picture is forwarded to the commandVel_alt1 screen.
                //When the commitmentCheck_APF is invalid, the picture is forwarded to the descriptionInput_UT screen.
                if (m_pageData.ContainsKey(Properties.Resources.ProportionVelsIdentifier))
                {
                    // ContainsKey here stands in for the controller type. Only the first
                    // controller group registers ProportionVels, so for the other group a "0"
                    // selection goes straight to VelocityData.
                    TransitePage(Properties.Resources.ProportionVelsIdentifier);
                }
                else
                {
                    // VelocityData is registered for both controller groups, so this branch always
                    // has a target when either group matched.
                    TransitePage(Properties.Resources.VelocityDataIdentifier);
                }
            }
            else if (System.Convert.ToInt32(value).Equals(1))
            {
                //Transition the screen as the screen to the descriptionInput_UT(VLMX) screen.
                TransitePage(Properties.Resources.ProportionVlmxIdentifier);
            }
            else
            {
                //Transition the screen as the screen to the choicedesignation_TDD screen.
                TransitePage(Properties.Resources.TypeSettingAccDclIdentifier);
            }
        }

        /// <summary>
        /// Executes the process of the ProportionVels button of the No1_SAVD page.
        /// </summary>
        private void ButtonProportionVels()
        {
            // Confirmation process.
            //Returns an error message if the value input into the textbox is invalid. Otherwise, returns an empty string.
            string result = textboxProportionVels_LostFocus();
            // The same check as on LostFocus runs again before leaving the page. An empty result
            // is the only way forward.
            if (result != string.Empty)
            {
                MessageBox.Show(result, Properties.Resources.CaptionErrorDialog);
                return;
            }

            //Transition the screen as the reply to the descriptionInput_VEL screen（velinstruction_SAVD）.
            TransitePage(Properties.Resources.VelocityDataIdentifier);
        }

        /// <summary>
        /// Executes the process of the button for the No1_SAVD page.
        /// </summary>
        private void ButtonVelocityData()
        {
            //Confirmation process.
            //Returns an error message if the value input in the speed specification textbox is invalid. Otherwise, returns an empty string.
            string result = textboxVelocityData_LostFocus();
            // The velocity value must pass CheckVelocityData before the flow reaches the
            // acceleration/deceleration type selection.
            if (result != string.Empty)
            {
                MessageBox.Show(result, Properties.Resources.CaptionErrorDialog);
                return;
            }

            //Transition the screen as the screen to the choicedesignation_TDD screen.
            TransitePage(Properties.Resources.TypeSettingAccDclIdentifier);
        }

        /// <summary>
        /// Executes the process of the ProportionVlmx button of the No1_SAVD page.
        /// </summary>
        private void ButtonProportionVlmx()
        {
            // Confirmation process.
            //Returns an error message if the value input to the speed calculation permission acceleration(UT) textbox is invalid. Otherwise, returns an empty string.
            string result = textboxProportionVlmx_LostFocus();
            // The VLMX value must pass its check before the flow reaches the
            // acceleration/deceleration type selection.
            if (result != string.Empty)
            {
                MessageBox.Show(result, Properties.Resources.CaptionErrorDialog);
                return;
            }

            //Transition the screen as the screen to the choicedesignation_TDD screen.
            TransitePage(Properties.Resources.TypeSettingAccDclIdentifier);
        }

        /// <summary>
        /// Executes the process of the TypeSettingAccDcl button on the No1_SAVD page.
        /// </summary>
        /// <param name="value"> Thru-default parameter of DelegateCommand ()
        /// 0:Acquisition of acceleration time settings (UT);
        /// Non 0:Acceleration specification (mm/s^2).</param>
        private void ButtonTypeSettingAccDcl(string value)
        {
            //The value of the selected radio button is acquired as a character string.
            m_propertyDataManagement.TypeSettingAccDcl = value;
            // The parse works as in ButtonTypeSettingVel, and the raw value is stored first. Only
            // "0" continues to ProportionAccs or AccDclData. Any other number closes the dialog at
            // once, without visiting the acceleration/deceleration data page.
            if (System.Convert.ToInt32(value).Equals(0))
            {
                //When the choicedesignation_TDD screen is set with the ratioDesignation (UT) Enable, the picture is forwarded to the descriptionInput_UT screen.
                //When the commitmentset and acceleration are ratioABSDesignation (UT) Invalid, the picture is forwarded to the descriptionInput_DATA screen.
                if (m_pageData.ContainsKey(Properties.Resources.ProportionAccsIdentifier))
                {
                    // As with ProportionVels, the ProportionAccs page exists only for the first
                    // controller group. Without it, the flow skips both proportion pages and goes
                    // to AccDclData.
                    TransitePage(Properties.Resources.ProportionAccsIdentifier);
                }
                else
                {
                    // AccDclData is registered for both controller groups, so this fallback has a
                    // target whenever a group matched.
                    TransitePage(Properties.Resources.AccDclDataIdentifier);
                }
            }
            else
            {
                //Executes a process to close the property window. No specific page will be provided.
                m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
            }
        }

        /// <summary>
        /// Executes the process of the ProportionAccs button of the No1_SAVD page.
        /// </summary>
        private void ButtonProportionAccs()
        {
            //Confirmation process.
            //Returns an error message if the value input into the proportion instruction acceleration(UT) textbox is invalid. Otherwise, returns an empty string.
            string result = textboxProportionAccs_LostFocus();
            // The acceleration proportion must pass before its deceleration counterpart is shown.
            // The two proportion pages are always visited in this order.
            if (result != string.Empty)
            {
                MessageBox.Show(result, Properties.Resources.CaptionErrorDialog);
                return;
            }

            //Transition the screen as the screen to descriptionInput_UT（DCL）.
            TransitePage(Properties.Resources.ProportionDclsIdentifier);
        }

        /// <summary>
        /// Executes the process of the ProportionDcls button of the No1_SAVD page.
        /// </summary>
        private void ButtonProportionDcls()
        {
            // Confirmation process.
            //Returns an error message if the value input into the textbox of the proportion instruction deceleration(UT) is invalid. Otherwise, returns an empty string.
            string result = textboxProportionDcls_LostFocus();
            // The deceleration proportion must pass before AccDclData is shown.
            if (result != string.Empty)
            {
                MessageBox.Show(result, Properties.Resources.CaptionErrorDialog);
                return;
            }

            //Transition the screen as the screen to the descriptionInput_DATA screen.
            TransitePage(Properties.Resources.AccDclDataIdentifier);

        }

        /// <summary>
        /// Executes the process of the button for the No1_SAVD page.
        /// </summary>
        private void ButtonAccDclData()
        {
            //Confirmation process.
            //Returns an error message if the value input in the acceleration or deceleration textbox is invalid. Otherwise, returns an empty string.
            string result1 = textboxAccelerationData_LostFocus();
            // An empty string means the check passed. Any other string is shown as the error text
            // and keeps the page open.
            if (result1 != string.Empty)
            {
                MessageBox.Show(result1, Properties.Resources.CaptionErrorDialog);
                return;
            }

            // Deceleration is checked only after acceleration passes. The user therefore sees at
            // most one error per click, always acceleration before deceleration.
            string result2 = textboxDecelerationData_LostFocus();
            if (result2 != string.Empty)
            {
                MessageBox.Show(result2, Properties.Resources.CaptionErrorDialog);
                return;
            }


            //Executes a process to close the property window. No specific page will be provided.
            m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);

        }

        /// <summary>
        /// Check the value entered in the proportion instruction speed (UT) special content and returns a message for the error dialog.
        /// </summary>
        /// <returns>Message for error dialog.</returns>
        private string textboxProportionVels_LostFocus()
        {
            string checkResult = string.Empty;

            //Carry out parametric range and relationship checks for attribute values.
            return m_propertyDataManagement.CheckProportionVels();
        }

        /// <summary>
        /// Check the value entered in the command speed special content and returns a message for the error dialog.
        /// </summary>
        /// <returns>Message for error dialog.</returns>
        private string textboxVelocityData_LostFocus()
        {
            string checkResult = string.Empty;

            //Carry out parametric range and relationship checks for attribute values.
            return m_propertyDataManagement.CheckVelocityData();
        }

        /// <summary>
        /// Check the value entered in the proportion command speed calculation acceleration (UT) special content and returns a message for the error dialog.
        /// </summary>
        /// <returns>Message for error dialog.</returns>
        private string textboxProportionVlmx_LostFocus()
        {
            string checkResult = string.Empty;

            //Carry out parametric range and relationship checks for attribute values.
            return m_propertyDataManagement.CheckProportionVlmx();
        }

        /// <summary>
        /// Validates the values entered in the proportion instruction acceleration (UT) explicit and returns a message for the error dialog.
        /// </summary>
        /// <returns>Message for error dialog.</returns>
        private string textboxProportionAccs_LostFocus()
        {
            string checkResult = string.Empty;

            //Carry out parametric range and relationship checks for attribute values.
            return m_propertyDataManagement.CheckProportionAccs();
        }

        /// <summary>
        /// Check the value entered in the proportion deceleration (UT) descriptor and return a message for the error dialog.
        /// </summary>
        /// <returns>Message for error dialog.</returns>
        private string textboxProportionDcls_LostFocus()
        {
            string checkResult = string.Empty;

            //Carry out parametric range and relationship checks for attribute values.
            return m_propertyDataManagement.CheckProportionDcls();
        }

        /// <summary>
        /// Check the value entered in the acceleration specification special content (mm/s^2) and return a message for the error dialog.
        /// </summary>
        /// <returns>Message for error dialog.</returns>
        private string textboxAccelerationData_LostFocus()
        {
            string checkResult = string.Empty;

            //Carry out parametric range and relationship checks for attribute values.
            return m_propertyDataManagement.CheckAccelerationData();
        }

        /// <summary>
        /// Check the value entered in the deceleration special clause (mm/s^2) and return a message for the error dialog.
        /// </summary>
        /// <returns>Message for error dialog.</returns>
        private string textboxDecelerationData_LostFocus()
        {
            string checkResult = string.Empty;

            //Carry out parametric range and relationship checks for attribute values.
            return m_propertyDataManagement.CheckDecelerationData();
        }

        /// <summary>
        /// Generates a list of pages.
        /// </summary>
        private void GenerateSAVDPageList()
        {
            //Acquire the value of min_value and max_value of each page.
            double VelocityData_Min = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Properties.Resources.VelocityDataIdentifier)).First().PropertyMinValue;
            double VelocityData_Max = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Properties.Resources.VelocityDataIdentifier)).First().PropertyMaxValue;
            // These bounds go to the AccDclData page, which holds both the acceleration and
            // deceleration fields. Only the AccelerationData property's range is read for it.
            double AccelerationData_Min = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Properties.Resources.AccelerationDataIdentifier)).First().PropertyMinValue;
            double AccelerationData_Max = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Properties.Resources.AccelerationDataIdentifier)).First().PropertyMaxValue;


            // The SAVD page set depends on the controller type. The first group gets the
            // ProportionVels, ProportionAccs and ProportionDcls pages and the second group does
            // not. A type matching no case adds no SAVD page at all, which leaves only the
            // NoPosition page in m_pageData.
            switch (m_propertyDataManagement.TypeController)
            {
                //No proportion setting continuation controller
                case (byte)CommonDefine.TypeController.TYPE_PCON_CB:
                case (byte)CommonDefine.TypeController.TYPE_PCON_CY:
                case (byte)CommonDefine.TypeController.TYPE_PCON_CFB:
                    //In the class of MOVLViewModel, create a new instance after adding the page and pass it to the class of BaseViewModel.
                    //When adding a new page, it is also necessary to call the command function of the page. The relationship between the page and the command function is associated with Behavior in the PageView class.

                    //Add a page.
                    m_pageData.Add(Properties.Resources.TypeSettingVelIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeSettingVel.xaml", UriKind.Relative), Properties.Resources.TypeSettingVelExplanation_SAVD, Properties.Resources.ButtonNext, 0, 0));
                    // The selection and proportion pages get 0, 0 as their bounds. Only
                    // VelocityData and AccDclData carry a range taken from the property list.
                    m_pageData.Add(Properties.Resources.ProportionVelsIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/ProportionVels.xaml", UriKind.Relative), Properties.Resources.ProportionVelsExplanation_SAVD, Properties.Resources.ButtonNext, 0, 0));
                    m_pageData.Add(Properties.Resources.VelocityDataIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/VelocityData.xaml", UriKind.Relative), Properties.Resources.VelocityDataExplanation_SAVD, Properties.Resources.ButtonNext, VelocityData_Min, VelocityData_Max));
                    m_pageData.Add(Properties.Resources.ProportionVlmxIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/ProportionVlmx.xaml", UriKind.Relative), Properties.Resources.ProportionVlmxExplanation_SAVD, Properties.Resources.ButtonNext, 0, 0));
                    m_pageData.Add(Properties.Resources.TypeSettingAccDclIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeSettingAccDcl.xaml", UriKind.Relative), Properties.Resources.TypeSettingAccDclExplanation_SAVD, Properties.Resources.ButtonNext, 0, 0));
                    m_pageData.Add(Properties.Resources.ProportionAccsIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/ProportionAccs.xaml", UriKind.Relative), Properties.Resources.ProportionAccsExplanation_SAVD, Properties.Resources.ButtonNext, 0, 0));
                    m_pageData.Add(Properties.Resources.ProportionDclsIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/ProportionDcls.xaml", UriKind.Relative), Properties.Resources.ProportionDclsExplanation_SAVD, Properties.Resources.ButtonNext, 0, 0));
                    // ButtonFinish marks AccDclData as the last page, because ButtonAccDclData
                    // closes the window instead of moving on. Dictionary.Add throws
                    // ArgumentException on a duplicate key, so this list can be built only once
                    // per instance.
                    m_pageData.Add(Properties.Resources.AccDclDataIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/AccDclData.xaml", UriKind.Relative), Properties.Resources.AccDclDataExplanation_SAVD, Properties.Resources.ButtonFinish, AccelerationData_Min, AccelerationData_Max));
                    break;
                //Proportion setting continuation controller
                case (byte)CommonDefine.TypeController.TYPE_ACON_CB:
                case (byte)CommonDefine.TypeController.TYPE_ACON_CY:
                case (byte)CommonDefine.TypeController.TYPE_PCON_CFBE:
                case (byte)CommonDefine.TypeController.TYPE_ACON_CFB:

                    //Add a page.
                    m_pageData.Add(Properties.Resources.TypeSettingVelIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeSettingVel.xaml", UriKind.Relative), Properties.Resources.TypeSettingVelExplanation_SAVD, Properties.Resources.ButtonNext, 0, 0));
                    // This group leaves out ProportionVels, ProportionAccs and ProportionDcls. The
                    // "0" branches of the type-setting handlers check ContainsKey to route around
                    // them.
                    m_pageData.Add(Properties.Resources.VelocityDataIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/VelocityData.xaml", UriKind.Relative), Properties.Resources.VelocityDataExplanation_SAVD, Properties.Resources.ButtonNext, VelocityData_Min, VelocityData_Max));
                    m_pageData.Add(Properties.Resources.ProportionVlmxIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/ProportionVlmx.xaml", UriKind.Relative), Properties.Resources.ProportionVlmxExplanation_SAVD, Properties.Resources.ButtonNext, 0, 0));
                    m_pageData.Add(Properties.Resources.TypeSettingAccDclIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeSettingAccDcl.xaml", UriKind.Relative), Properties.Resources.TypeSettingAccDclExplanation_SAVD, Properties.Resources.ButtonNext, 0, 0));
                    m_pageData.Add(Properties.Resources.AccDclDataIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/AccDclData.xaml", UriKind.Relative), Properties.Resources.AccDclDataExplanation_SAVD, Properties.Resources.ButtonFinish, AccelerationData_Min, AccelerationData_Max));
                    break;
            }
        }
        #endregion
        #endregion
    }
}
