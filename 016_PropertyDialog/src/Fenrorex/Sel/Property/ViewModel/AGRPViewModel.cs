using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Sel.Property.Common;
using Fenrorex.Sel.Property.Properties;
using Fenrorex.Sel.Property.SubDialog;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Navigation;

namespace Fenrorex.Sel.Property.ViewModel
{
    /// <summary>
    /// ViewModel for AGRP Property
    /// </summary>
    internal class AGRPViewModel : BaseViewModel
    {
        /// <summary>
        /// Maximum number of tabs
        /// </summary>
        private readonly int MaxQuantityTab = 4;

        /// <summary>
        /// Maximum number of axis group display per tab
        /// </summary>
        private readonly int MaxQuantityAxisGroupPerTab = 8;

        /// <summary>
        /// Flag to allow access per tab
        /// </summary>
        private Collection<EnableAxisGroupPerTab> m_isEnabledAxisGroup;

        /// <summary>
        /// Data management
        /// </summary>
        private Fenrorex.Common.SelFunctionBlock.DataManagement m_dataManagement;

        /// <summary>
        /// Property information employed by AGRP
        /// </summary>
        private AGRPPropertyDataManagement m_propertyDataManagement;

        /// <summary>
        /// DelegateCommand of NoAxisGroup
        /// </summary>
        private DelegateCommand<string> m_btNoAxisGroupCommand;

        /// <summary>
        /// DelegateCommand of NoAxisGroupExt
        /// </summary>
        private DelegateCommand<string> m_btNoAxisGroupExtCommand;

        /// <summary>
        /// DelegateCommand of SelectPositionMinNoAxisGroup
        /// </summary>
        private DelegateCommand<string> m_btSelectPositionMinNoAxisGroupCommand;

        /// <summary>
        /// DelegateCommand of Back
        /// </summary>
        private DelegateCommand m_btBackCommand;

        /// <summary>
        /// DelegateCommand of Close
        /// </summary>
        private DelegateCommand m_btCloseCommand;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="agrpDataManagement">Property information employed by AGRP</param>
        /// <param name="dataManagement">Data management</param>
        /// <param name="navigationService">NavigationService</param>
        public AGRPViewModel(AGRPPropertyDataManagement agrpDataManagement, Fenrorex.Common.SelFunctionBlock.DataManagement dataManagement, NavigationService navigationService) : base(navigationService, Resources.AGRPTitle)
        {
            this.m_propertyDataManagement = agrpDataManagement;
            this.m_dataManagement = dataManagement;

            // Runs before the page list is built. The first entry of the property list supplies
            // the number of selectable axis groups, so that list must not be empty. The cast to
            // uint drops any fractional part.
            InitializeIsEnabledAxisGroup(dataManagement, (uint)agrpDataManagement.GetPropertyDataList()[0].PropertyMaxValue);
            this.GeneratePageList();
            // The indexer throws if the key is missing, so GeneratePageList must run first. The
            // Navigated handler in the base class also looks pages up in m_pageData.
            this.m_navigationService.Source = this.m_pageData[Resources.NoAxisGroupIdentifier_AGRP1].PageUri;

            this.m_btNoAxisGroupCommand = new DelegateCommand<string>(ButtonNoAxisGroupCommand);
            this.m_btNoAxisGroupExtCommand = new DelegateCommand<string>(ButtonNoAxisGroupExtCommand);
            this.m_btSelectPositionMinNoAxisGroupCommand = new DelegateCommand<string>(ButtonSelectPositionMinNoAxisGroupCommand);
            this.m_btBackCommand = new DelegateCommand(ButtonBackCommand);
            this.m_btCloseCommand = new DelegateCommand(ButtonCloseCommand);
        }

        /// <summary>ViewModel that inherits BasePropertyDataManagement</summary>
        internal override BasePropertyDataManagement PropertyDataManagement
        {
            get { return this.m_propertyDataManagement; }
        }

        /// <summary>
        /// Information whether per tab is enabable
        /// </summary>
        public Collection<EnableAxisGroupPerTab> IsEnabledAxisGroup
        {
            get { return this.m_isEnabledAxisGroup; }
        }

        /// <summary>DelegateCommand of NoAxisGroup</summary>
        public DelegateCommand<string> BtNoAxisGroupCommand
        {
            get { return this.m_btNoAxisGroupCommand; }
        }

        /// <summary>DelegateCommand of NoAxisGroupExt</summary>
        public DelegateCommand<string> BtNoAxisGroupExtCommand
        {
            get { return this.m_btNoAxisGroupExtCommand; }
        }

        /// <summary>DelegateCommand of SelectPositionMinNoAxisGroup</summary>
        public DelegateCommand<string> BtSelectPositionMinNoAxisGroupCommand
        {
            get { return this.m_btSelectPositionMinNoAxisGroupCommand; }
        }

        /// <summary>DelegateCommand of Back</summary>
        public DelegateCommand BtBackCommand
        {
            get { return this.m_btBackCommand; }
        }

        /// <summary>DelegateCommand of Close</summary>
        public DelegateCommand BtCloseCommand
        {
            get { return this.m_btCloseCommand; }
        }

        /// <summary>
        /// Clicked NoAxisGroup button
        /// </summary>
        /// <param name="value">Selected axis group</param>
        private void ButtonNoAxisGroupCommand(string value)
        {
            // Keeps only the digits of the button parameter, so "Group 12" becomes "12". A
            // parameter without digits stores an empty string.
            this.m_propertyDataManagement.NoAxisGroup1 = Regex.Replace(value, @"[^0-9]", "");

            // Navigate for end of setting
            this.m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
        }

        /// <summary>
        /// Clicked NoAxisGroupExt button
        /// </summary>
        /// <param name="value">Selected axis group ext</param>
        private void ButtonNoAxisGroupExtCommand(string value)
        {
            // When AGRP1 is selected but AGRP2 is none, set and navigate to close immediately
            // AGRP1 guarantees to be filled because AGRP1 is initialized basically
            if (string.IsNullOrEmpty(value))
            {
                // An empty parameter clears the second group instead of comparing it with the
                // first.
                this.m_propertyDataManagement.NoAxisGroup2 = string.Empty;

                // Navigate for end of setting
                this.m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);

                return;
            }

            // Digits only, as for NoAxisGroup1, so both values are compared in the same form.
            string selectedValue = Regex.Replace(value, @"[^0-9]", "");

            // Same axis group can not be selected
            if (this.m_propertyDataManagement.NoAxisGroup1.Equals(selectedValue))
            {
                // Display error message
                MessageBox.Show(Resources.NoAxisGroup_ErrorString2, Resources.CaptionErrorDialog);

                // Returning without navigating keeps the dialog open so another group can be
                // chosen.
                return;
            }

            // Stored only after the duplicate check has passed.
            this.m_propertyDataManagement.NoAxisGroup2 = selectedValue;

            // Navigate for end of setting
            this.m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
        }

        /// <summary>
        /// Clicked SelectPositionMinNoAxisGroup button
        /// </summary>
        /// <param name="value">Selected WA</param>
        private void ButtonSelectPositionMinNoAxisGroupCommand(string value)
        {
            this.m_propertyDataManagement.SelectPositionMinNoAxisGroup = value;

            // Navigate for end of setting
            this.m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
        }

        /// <summary>
        /// Generate a page data list
        /// </summary>
        private void GeneratePageList()
        {
            this.m_pageData = new Dictionary<string, PageData>();

            // This is the only page of this dialog. The two trailing zeros are the values that
            // WTIN fills with a property minimum and maximum on its numeric pages.
            this.m_pageData.Add(Resources.NoAxisGroupIdentifier_AGRP1,
                          new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/NoAxisGroup.xaml", UriKind.Relative),
                                       Resources.NoAxisGroupExplanation_AGRP,
                                       Resources.ButtonNext,
                                       0,
                                       0));
        }

        /// <summary>
        /// Initialize IsEnabledAxisGroup
        /// </summary>
        /// <param name="dataManagement">DataManagement</param>
        /// <param name="maxGroupAxis">Maximum number of axis group</param>
        private void InitializeIsEnabledAxisGroup(Fenrorex.Common.SelFunctionBlock.DataManagement dataManagement, uint maxGroupAxis)
        {
            // Replaced rather than cleared on each call.
            this.m_isEnabledAxisGroup = new Collection<EnableAxisGroupPerTab>();

            // Running 1-based group number across all tabs. Slot j of tab i stands for group i * 8
            // + j + 1.
            uint containNum = 1;

            for (int i = 0; i < MaxQuantityTab; i++)
            {
                Collection<bool> enabledList = new Collection<bool>();
                for (int j = 0; j < this.MaxQuantityAxisGroupPerTab; j++)
                {
                    // Slots above the maximum are disabled. With a maximum of 10, tab 0 has eight
                    // enabled slots, tab 1 has two enabled and six disabled, and tabs 2 and 3 are
                    // all disabled. A maximum of 0 disables every slot, and groups above 32 get no
                    // slot.
                    if (maxGroupAxis < containNum)
                    {
                        enabledList.Add(false);
                    }
                    else
                    {
                        enabledList.Add(true);
                    }

                    containNum++;
                }

                // The result always holds MaxQuantityTab entries of MaxQuantityAxisGroupPerTab
                // flags each.
                this.m_isEnabledAxisGroup.Add(new EnableAxisGroupPerTab(enabledList));
            }
        }
    }
}
