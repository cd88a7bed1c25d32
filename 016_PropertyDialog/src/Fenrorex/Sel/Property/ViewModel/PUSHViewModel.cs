/*
 * Runs a three-page wizard that edits the PUSH settings NoPushPosition, PushDistance and
 * PushVelocity, which are held in a shared PUSHPropertyDataManagement object. The constructor
 * builds a page table keyed by resource identifiers, opens the NoPushPosition page and creates the
 * button commands. The bound string properties pass input through the base trimming helpers, store
 * it straight into the data object and raise change notifications. Each step button runs that
 * value's check, shows any error text in a message box and stays put; otherwise it moves to the
 * next page. The last step navigates with a window-close signal.
 */
using Fenrorex.Common.SelFunctionBlock;
using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Sel.Property.Common;
using Fenrorex.Sel.Property.Properties;
using Prism.Commands;
using System;
using System.Linq;
using System.Windows;

namespace Fenrorex.Sel.Property.ViewModel
{
    /// <summary>
    /// View model for the PUSH dialog; the base class supplies the navigation service, the page
    /// table and the trimming and page-transition helpers.
    /// </summary>
    internal class PUSHViewModel : BaseViewModel
    {
        DataManagement m_dataManagement;

        PUSHPropertyDataManagement m_propertyDataManagement;

        public PUSHViewModel(PUSHPropertyDataManagement pushDataManagement, DataManagement dataManagement, System.Windows.Navigation.NavigationService navigationService)
            :base(navigationService, Resources.PUSHTitle)
        {
            m_propertyDataManagement = pushDataManagement;

            m_dataManagement = dataManagement;

            GeneratePageList();

            // GeneratePageList must run first, because this lookup reads m_pageData, and the
            // indexer throws KeyNotFoundException if the identifier is absent.
            m_navigationService.Source = m_pageData[Resources.NoPushPositionIdentifier].PageUri;

            m_btNoPushPositionCommand = new DelegateCommand(ButtonNoPushPositionCommand);

            m_btPushDistanceCommand = new DelegateCommand(ButtonPushDistanceCommand);

            m_btPushVelocityCommand = new DelegateCommand(ButtonPushVelocityCommand);

            m_btBackCommand = new DelegateCommand(ButtonBackCommand);

            m_btCloseCommand = new DelegateCommand(ButtonCloseCommand);
        }

        public string NoPushPosition
        {
            get { return m_propertyDataManagement.NoPushPosition; }
            set
            { 
                // The getter reads back from the data object, so the editor shows whatever that
                // object keeps after integer trimming, not the raw text typed.
                m_propertyDataManagement.NoPushPosition = this.TrimInputIntData(value); 
                RaisePropertyChanged("NoPushPosition"); 
            }
        }

        public string PushDistance
        {
            get { return m_propertyDataManagement.PushDistance; }
            set 
            { 
                // Unlike the other two values, distance is trimmed as a double, so a fractional
                // value such as 1.5 is kept.
                m_propertyDataManagement.PushDistance = this.TrimInputDoubleData(value); 
                RaisePropertyChanged("PushDistance"); 
            }
        }

        public string PushVelocity
        {
            get { return m_propertyDataManagement.PushVelocity; }
            set 
            { 
                // Velocity is trimmed as an integer, the same way as NoPushPosition.
                m_propertyDataManagement.PushVelocity = this.TrimInputIntData(value); 
                RaisePropertyChanged("PushVelocity"); 
            }
        }

        /// <summary>
        /// Hands the shared PUSH data object to the base class as its general data-management type.
        /// </summary>
        internal override BasePropertyDataManagement PropertyDataManagement
        {
            get { return this.m_propertyDataManagement; }
        }


        /// <summary>
        /// NumericEditXamlコントロールのLostFocus入り
        /// </summary>
        public XamlNummericEditorLostFocus NoPushPosition_LostFocus
        {
            // Each read wraps the check method in a new delegate; the numeric editor calls it when
            // it loses focus and gets the same error text the Next button would show.
            get { return new XamlNummericEditorLostFocus(textboxNoPushPosition_LostFocus); }
        }

        public XamlNummericEditorLostFocus PushDistance_LostFocus
        {
            get { return new XamlNummericEditorLostFocus(textboxPushDistance_LostFocus); }
        }

        public XamlNummericEditorLostFocus PushVelocity_LostFocus
        {
            get { return new XamlNummericEditorLostFocus(textboxPushVelocity_LostFocus); }
        }


        /// <summary>
        /// Buttonコマンド
        /// </summary>
        DelegateCommand m_btNoPushPositionCommand;
        public DelegateCommand BtNoPushPositionCommand
        {
            get { return m_btNoPushPositionCommand; }
        }

        DelegateCommand m_btPushDistanceCommand;
        public DelegateCommand BtPushDistanceCommand
        {
            get { return m_btPushDistanceCommand; }
        }

        DelegateCommand m_btPushVelocityCommand;
        public DelegateCommand BtPushVelocityCommand
        {
            get { return m_btPushVelocityCommand; }
        }

        DelegateCommand m_btBackCommand;
        public DelegateCommand BtBackCommand
        {
            get { return m_btBackCommand; }
        }

        DelegateCommand m_btCloseCommand;
        public DelegateCommand BtCloseCommand
        {
            get { return m_btCloseCommand; }
        }

        private void ButtonNoPushPositionCommand()
        {
            // The check returns an empty string when the value is accepted; any other text is
            // treated as an error message, so the user stays on this page.
            string validatedResult = textboxNoPushPosition_LostFocus();

            if (validatedResult != string.Empty)
            {
                MessageBox.Show(validatedResult, Resources.CaptionErrorDialog);
                return;
            }

            // Only a value that passes the check lets the wizard move on to the PushDistance page.
            this.TransitePage(Resources.PushDistanceIdentifier);
        }

        private void ButtonPushDistanceCommand()
        {
            // Same pattern as the first step, using the distance check and then moving to the
            // PushVelocity page.
            string validatedResult = textboxPushDistance_LostFocus();

            if (validatedResult != string.Empty)
            {
                MessageBox.Show(validatedResult, Resources.CaptionErrorDialog);
                return;
            }

            this.TransitePage(Resources.PushVelocityIdentifier);
        }

        private void ButtonPushVelocityCommand()
        {
            string validatedResult = textboxPushVelocity_LostFocus();

            if (validatedResult != string.Empty)
            {
                MessageBox.Show(validatedResult, Resources.CaptionErrorDialog);
                return;
            }

            // The final step navigates to WindowCloseBehavior.WindowClose rather than to a page,
            // with true as the navigation state, to close the dialog.
            this.m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
        }

        private void GeneratePageList()
        {
            // Each bound is found by matching the string form of PropertyIdentifier to the
            // resource identifier; First throws InvalidOperationException if the list has no such
            // entry, so all three properties must be present.
            double noPushPositionMinValue = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.NoPushPositionIdentifier)).First().PropertyMinValue;
            double noPushPositionMaxValue = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.NoPushPositionIdentifier)).First().PropertyMaxValue;

            double pushDistanceMinValue = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.PushDistanceIdentifier)).First().PropertyMinValue;
            double pushDistanceMaxValue = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.PushDistanceIdentifier)).First().PropertyMaxValue;

            double pushVelocityMinValue = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.PushVelocityIdentifier)).First().PropertyMinValue;
            double pushVelocityMaxValue = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.PushVelocityIdentifier)).First().PropertyMaxValue;

            // Add throws ArgumentException if two of the resource identifiers are equal, so the
            // three keys must differ.
            m_pageData = new System.Collections.Generic.Dictionary<string, PageData>();
            // The min and max values are copied into each PageData when it is built, so later
            // changes to the data list do not reach these pages.
            m_pageData.Add(Resources.NoPushPositionIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/NoPushPosition.xaml", UriKind.Relative),
                                                                                       Resources.NoPushPositionExplanation_PUSH,
                                                                                       Resources.ButtonNext,
                                                                                       noPushPositionMinValue,
                                                                                       noPushPositionMaxValue));
            m_pageData.Add(Resources.PushDistanceIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/PushDistance.xaml", UriKind.Relative),
                                                                                       Resources.PushDistanceExplanation_PUSH,
                                                                                       Resources.ButtonNext,
                                                                                       pushDistanceMinValue,
                                                                                       pushDistanceMaxValue));
            // The last page gets the Finish label instead of Next, which matches its command
            // closing the window.
            m_pageData.Add(Resources.PushVelocityIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/PushVelocity.xaml", UriKind.Relative),
                                                                                       Resources.PushVelocityExplanation_PUSH,
                                                                                       Resources.ButtonFinish,
                                                                                       pushVelocityMinValue,
                                                                                       pushVelocityMaxValue));
        }


        /// <summary>
        /// Passes null to the data object's check and returns its message; an empty result means
        /// the value is accepted, as used by the button handlers and the LostFocus delegates.
        /// </summary>
        private string textboxNoPushPosition_LostFocus()
        {
            return m_propertyDataManagement.CheckNoPushPosition(null);
        }
        private string textboxPushDistance_LostFocus()
        {
            return m_propertyDataManagement.CheckPushDistance(null);
        }
        private string textboxPushVelocity_LostFocus()
        {
            return m_propertyDataManagement.CheckPushVelocity(null);
        }

    }
}
