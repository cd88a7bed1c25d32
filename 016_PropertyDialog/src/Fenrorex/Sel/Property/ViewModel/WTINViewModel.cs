/*
 * Runs the WTIN property dialog as a wizard over up to four pages, each keyed by a resource
 * identifier in the page table built by GeneratePageList. The flow goes from input/output flag
 * type to flag number, then to the timeout choice, and to the wait time page only when a timeout
 * is used. Each button command stores its choice into the WTIN property data management object,
 * validates it where needed, and then either moves on with TransitePage or finishes by navigating
 * with WindowCloseBehavior.WindowClose and true. The text properties normalise typed input through
 * the base class trim helpers before storing it, so the view shows the stored form.
 */
using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Sel.Property.Common;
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
    /// ViewModel for WTIN Property
    /// </summary>
    internal class WTINViewModel : BaseViewModel
    {
        /// <summary>
        /// Property information employed by WTIN
        /// </summary>
        private WTINPropertyDataManagement m_propertyDataManagement;

        /// <summary>
        /// Data management
        /// </summary>
        private Fenrorex.Common.SelFunctionBlock.DataManagement m_dataManagement;

        /// <summary>
        /// DelegateCommand of TypeInOutFlag
        /// </summary>
        private DelegateCommand<string> m_btTypeInOutFlagCommand;

        /// <summary>
        /// DelegateCommand of NoInOutFlag
        /// </summary>
        private DelegateCommand m_btNoInOutFlagCommand;

        /// <summary>
        /// DelegateCommand of SelectUseTimeOut
        /// </summary>
        private DelegateCommand<string> m_btSelectUseTimeOutCommand;

        /// <summary>
        /// DelegateCommand of WaitTime
        /// </summary>
        private DelegateCommand m_btWaitTimeCommand;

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
        /// <param name="wtinDataManagement">Property information employed by WTIN</param>
        /// <param name="dataManagement">Data management</param>
        /// <param name="navigationService">NavigationService</param>
        public WTINViewModel(WTINPropertyDataManagement wtinDataManagement, Fenrorex.Common.SelFunctionBlock.DataManagement dataManagement, NavigationService navigationService) : base(navigationService, Resources.WTINTitle)
        {
            this.m_propertyDataManagement = wtinDataManagement;
            this.m_dataManagement = dataManagement;

            // The page table must exist before Source is set, because the base Navigated handler
            // looks up the current page by URI in m_pageData, and the next line reads the first
            // page's URI from that table by key.
            this.GeneratePageList();
            this.m_navigationService.Source = this.m_pageData[Resources.TypeInOutFlagIdentifier].PageUri;

            this.m_btTypeInOutFlagCommand = new DelegateCommand<string>(ButtonTypeInOutFlagCommand);
            this.m_btNoInOutFlagCommand = new DelegateCommand(ButtonNoInOutFlagCommand);
            this.m_btSelectUseTimeOutCommand = new DelegateCommand<string>(ButtonSelectUseTimeOutCommand);
            this.m_btWaitTimeCommand = new DelegateCommand(ButtonWaitTimeCommand);
            this.m_btBackCommand = new DelegateCommand(ButtonBackCommand);
            this.m_btCloseCommand = new DelegateCommand(ButtonCloseCommand);
        }

        /// <summary>
        /// Value of NoInOutPortFlag
        /// </summary>
        public string NoInOutPortFlag
        {
            get { return this.m_propertyDataManagement.NoInOutFlag; }
            set
            {
                // TrimInputIntData stores an empty string when the text does not parse as an int,
                // so "12a" or a number beyond int range clears the value, while "007" is stored as
                // "7". Raising the change makes the view re-read this normalised text.
                this.m_propertyDataManagement.NoInOutFlag = TrimInputIntData(value);
                RaisePropertyChanged("NoInOutPortFlag");
            }
        }

        /// <summary>
        /// Value of WaitTime
        /// </summary>
        public string WaitTime
        {
            get { return this.m_propertyDataManagement.WaitTime; }
            set
            {
                // TrimInputDoubleData parses and formats the text as a double, so "1.50" is stored
                // as "1.5", and text that cannot be parsed becomes an empty string. Both steps use
                // the current culture.
                this.m_propertyDataManagement.WaitTime = TrimInputDoubleData(value);
                RaisePropertyChanged("WaitTime");
            }
        }

        /// <summary>
        /// Selected value of condition ON / OFF
        /// </summary>
        public string SelectCondOnOffValue
        {
            get { return this.m_propertyDataManagement.SelectCndOnOff; }
            set
            {
                // Unlike the numeric fields, the selected condition is stored exactly as given,
                // with no trimming.
                this.m_propertyDataManagement.SelectCndOnOff = value;
                RaisePropertyChanged("SelectCondOnOffValue");
            }
        }

        /// <summary>
        /// List of item to represent state of condition ON / OFF from list data
        /// </summary>
        public ICollection<string> SelectCondOnOffList
        {
            get { return this.m_propertyDataManagement.SelectCndOnOffList; }
        }

        /// <summary>DelegateCommand of TypeInOutFlag</summary>
        public DelegateCommand<string> BtTypeInOutFlagCommand
        {
            get { return this.m_btTypeInOutFlagCommand; }
        }

        /// <summary>DelegateCommand of NoInOutFlag</summary>
        public DelegateCommand BtNoInOutFlagCommand
        {
            get { return this.m_btNoInOutFlagCommand; }
        }

        /// <summary>DelegateCommand of SelectUseTimeOut</summary>
        public DelegateCommand<string> BtSelectUseTimeOutCommand
        {
            get { return this.m_btSelectUseTimeOutCommand; }
        }

        /// <summary>DelegateCommand of WaitTime</summary>
        public DelegateCommand BtWaitTimeCommand
        {
            get { return this.m_btWaitTimeCommand; }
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
        /// Clicked TypeInOutFlag button
        /// </summary>
        /// <param name="value">Type of input / output flag</param>
        private void ButtonTypeInOutFlagCommand(string value)
        {
            // The chosen type is stored before moving on. TransitePage does nothing when the key
            // is not in the page table, so the dialog would then stay on this page.
            this.m_propertyDataManagement.TypeInOutFlag = value;
            TransitePage(Resources.NoInOutFlagIdentifier);
        }

        /// <summary>
        /// Clicked NoInOutFlag button
        /// </summary>
        private void ButtonNoInOutFlagCommand()
        {
            // CHECK NoInOutPortFlag
            string messageString = this.textboxNoInOutFlag_LostFocus();
            // The check returns an empty string when the value is valid. Any other text is shown
            // as an error, and the wizard stays on the flag number page.
            if (messageString != String.Empty)
            {
                MessageBox.Show(messageString, Resources.CaptionErrorDialog);
                return;
            }

            TransitePage(Resources.SelectUseTimeOutIdentifier);
        }

        /// <summary>
        /// Clicked SelectUseTimeOut button
        /// </summary>
        /// <param name="value">Use of time out</param>
        private void ButtonSelectUseTimeOutCommand(string value)
        {
            // The choice is stored before branching, so it is kept whether the wizard continues or
            // finishes here.
            this.m_propertyDataManagement.SelectUseTimeOut = value;

            // The value is the integer text of a SelectUseTimeOut member. When it equals Use, the
            // wait time page follows. Any other number finishes the dialog at once.
            // Convert.ToInt32 turns null into 0 and throws FormatException on non-numeric text.
            if (Convert.ToInt32(value).Equals((int)SelectUseTimeOut.Use))
            {
                TransitePage(Resources.WaitTimeIdentifier);
                return;
            }

            // Navigate for end of setting
            this.m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
        }

        /// <summary>
        /// Clicked WaitTime button
        /// </summary>
        private void ButtonWaitTimeCommand()
        {
            // CHECK WaitTime
            string messageString = this.textboxWaitTime_LostFocus();
            // The wait time is checked only on this last page, so a timeout choice of "not used"
            // never runs this validation.
            if (messageString != String.Empty)
            {
                MessageBox.Show(messageString, Resources.CaptionErrorDialog);
                return;
            }

            // Navigate for end of setting
            this.m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
        }

        /// <summary>ViewModel that inherits BasePropertyDataManagement</summary>
        internal override BasePropertyDataManagement PropertyDataManagement
        {
            get { return this.m_propertyDataManagement; }
        }

        /// <summary>
        /// Generate a page data list
        /// </summary>
        private void GeneratePageList()
        {
            this.m_pageData = new Dictionary<string, PageData>();

            // Each range is read from the first property entry whose identifier string matches the
            // page's resource identifier. First throws InvalidOperationException if no entry
            // matches, which would stop construction. The list is filtered four times, once for
            // each bound.
            double noInOutFlagMin = this.m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.NoInOutFlagIdentifier)).First().PropertyMinValue;
            double noInOutFlagMax = this.m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.NoInOutFlagIdentifier)).First().PropertyMaxValue;

            double waitTimeMin = this.m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.WaitTimeIdentifier)).First().PropertyMinValue;
            double waitTimeMax = this.m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.WaitTimeIdentifier)).First().PropertyMaxValue;

            // Dictionary.Add throws on a duplicate key, so the four identifier resources must
            // differ. Pages without a numeric input get 0 for both range bounds.
            this.m_pageData.Add(Resources.TypeInOutFlagIdentifier,
                          new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeInOutFlag.xaml", UriKind.Relative),
                                       Resources.TypeInOutFlagExplanation_WTIN,
                                       Resources.ButtonNext,
                                       0,
                                       0));

            // The flag number page carries the minimum and maximum read above, so its range
            // follows the property data rather than fixed numbers.
            this.m_pageData.Add(Resources.NoInOutFlagIdentifier,
                          new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/NoInOutFlag.xaml", UriKind.Relative),
                                       Resources.NoInOutFlagExplanation_Common,
                                       Resources.ButtonNext,
                                       noInOutFlagMin,
                                       noInOutFlagMax));

            this.m_pageData.Add(Resources.SelectUseTimeOutIdentifier,
                          new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/SelectUseTimeOut.xaml", UriKind.Relative),
                                       Resources.SelectUseTimeOutExplanation,
                                       Resources.ButtonNext,
                                       0,
                                       0));

            // As the last possible page, it carries the Finish caption and the wait time range,
            // while every earlier page shows Next.
            this.m_pageData.Add(Resources.WaitTimeIdentifier,
                          new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/WaitTime.xaml", UriKind.Relative),
                                       Resources.WaitTimeExplanation,
                                       Resources.ButtonFinish,
                                       waitTimeMin,
                                       waitTimeMax));
        }

        /// <summary>
        /// Validation for No Inout port number
        /// </summary>
        /// <returns>Error message</returns>
        private string textboxNoInOutFlag_LostFocus()
        {
            string messageString = string.Empty;

            // The error message comes entirely from the property data management check.
            // ButtonNoInOutFlagCommand treats an empty result as valid.
            messageString = this.m_propertyDataManagement.CheckNoInOutPortFlag();

            return messageString;
        }

        /// <summary>
        /// Validation for WaitTime
        /// </summary>
        /// <returns>Error message</returns>
        private string textboxWaitTime_LostFocus()
        {
            string messageString = string.Empty;

            // The result is used in the same way by ButtonWaitTimeCommand: an empty string lets
            // the dialog close, and any other text is shown as an error.
            messageString = this.m_propertyDataManagement.CheckWaitTime();

            return messageString;
        }
    }
}
