using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Sel.Property.Common;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Navigation;

namespace Fenrorex.Sel.Property.ViewModel
{
    /// <summary>
    /// ViewModel for base Property
    /// </summary>
    internal abstract class BaseViewModel : BindableBase
    {
        /// <summary>Title of dialog</summary>
        protected readonly string m_dialogTitle;

        /// <summary>Page data class list</summary>
        protected Dictionary<string, PageData> m_pageData;

        /// <summary>NavigationService</summary>
        protected NavigationService m_navigationService;

        /// <summary>Text of button "Next"</summary>
        protected string m_captionButtonNext;

        /// <summary>Page data of current page</summary>
        protected PageData m_currentPageData;

        /// <summary>Properties of each FB</summary>
        internal abstract BasePropertyDataManagement PropertyDataManagement { get; }

        /// <summary>
        /// DefaultConstructor (Abolish)
        /// </summary>
        private BaseViewModel() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="navigationService">NavigationService</param>
        /// <param name="dialogTitle">Title of dialog</param>
        public BaseViewModel(NavigationService navigationService, string dialogTitle)
        {
            // Subscribe event that occurs when NavigationService.Source set new value
            this.m_navigationService = navigationService;
            // The handler reads m_pageData, which derived constructors only fill after this
            // constructor returns. They must build it before setting Source.
            this.m_navigationService.Navigated += this.NavigationService_Navigated;

            this.m_dialogTitle = dialogTitle;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~BaseViewModel()
        {
            if (this.m_navigationService != null)
            {
                this.m_navigationService.Navigated -= this.NavigationService_Navigated;
            }
        }

        /// <summary>
        /// Event that occurs when NavigationService.Source set new value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void NavigationService_Navigated(object sender, NavigationEventArgs e)
        {
            // Find current page from page data list
            foreach (var pair in this.m_pageData)
            {
                // Uri equality compares the addresses, so a page matches only if its relative Uri
                // is written exactly as navigated. When nothing matches, the previous page data
                // stays current.
                if (pair.Value.PageUri == e.Uri)
                {
                    this.m_currentPageData = pair.Value;
                    break;
                }
            }
            // Raised even when no page matched.
            RaisePropertyChanged("CurrentPageData");
        }

        /// <summary>
        /// Transite page
        /// </summary>
        /// <param name="pageKey">Page key for moving destination</param>
        protected void TransitePage(string pageKey)
        {
            // An unknown key is ignored, with no navigation and no notification.
            if (m_pageData.ContainsKey(pageKey))
            {
                this.m_navigationService.Navigate(this.m_pageData[pageKey].PageUri);
                // NavigationService raises no property change for CanGoBack, so it is announced
                // here for the Back button.
                RaisePropertyChanged("IsEnabledBtPrevious");
            }
        }

        /// <summary>
        /// Remove invalid characters from double value
        /// </summary>
        /// <param name="value">Input value</param>
        /// <returns>Trimmed string</returns>
        protected string TrimInputDoubleData(string value)
        {
            string returnValue = string.Empty;
            double doubleValue = 0.0;

            // Check whether the value is within a range of double type by passing to a double type variable
            if (double.TryParse(value, out doubleValue))
            {
                // Normalised through the parsed value, so "1e3" becomes "1000". Text that does not
                // parse or exceeds the double range gives an empty string. Parsing and formatting
                // use the current culture.
                returnValue = Convert.ToString(doubleValue);
            }

            return returnValue;
        }

        /// <summary>
        /// Remove invalid characters from int32 value
        /// </summary>
        /// <param name="value">Input value</param>
        /// <returns>Trimmed string</returns>
        protected string TrimInputIntData(string value)
        {
            string returnValue = string.Empty;
            int intValue = 0;

            // Check whether the value is within a range of int type by passing to a int type variable
            if (int.TryParse(value, out intValue))
            {
                // "007" becomes "7". Non-integers, decimals and values outside the Int32 range
                // give an empty string.
                returnValue = Convert.ToString(intValue);
            }

            return returnValue;
        }

        /// <summary>Permission of movement to previous page</summary>
        public bool IsEnabledBtPrevious
        {
            get { return this.m_navigationService.CanGoBack; }
        }

        /// <summary>Page data of current page</summary>
        public PageData CurrentPageData
        {
            get { return this.m_currentPageData; }
        }

        /// <summary>Title of dialog</summary>
        public string DialogTitle
        {
            get { return this.m_dialogTitle; }
        }

        /// <summary>
        /// Clicked Back button
        /// </summary>
        protected void ButtonBackCommand()
        {
            // Navigate
            this.m_navigationService.GoBack();
            // Announced again after GoBack, since the back history has changed.
            RaisePropertyChanged("IsEnabledBtPrevious");
        }

        /// <summary>
        /// Clicked Close button
        /// </summary>
        protected void ButtonCloseCommand()
        {
            // Close dialog
            this.m_navigationService.Navigate(WindowCloseBehavior.WindowClose, false);
        }
    }
}
