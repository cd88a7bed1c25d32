using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Sel.Property.Common;
using Fenrorex.Sel.Property.Properties;
using Fenrorex.Sel.Property.SubDialog;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;
namespace Fenrorex.Sel.Property.ViewModel
{
    /// <summary>
    /// ViewModel for COUT Property
    /// </summary>
    class COUTViewModel : BaseViewModel
    {
        /// <summary>
        /// Status of assignment
        /// </summary>
        private StateInOutFlagAllocation m_stateOutPortAllocation;

        /// <summary>
        /// Property information employed by COUT
        /// </summary>
        private COUTPropertyDataManagement m_propertyDataManagement;

        /// <summary>
        /// DelegateCommand of TypeChange
        /// </summary>
        private DelegateCommand<string> m_btTypeChangeCommand;

        /// <summary>
        /// DelegateCommand of RangeOutPort
        /// </summary>
        private DelegateCommand m_btRangeOutPortCommand;

        /// <summary>
        /// DelegateCommand of Back
        /// </summary>
        private DelegateCommand m_btBackCommand;

        /// <summary>
        /// DelegateCommand of Close
        /// </summary>
        private DelegateCommand m_btCloseCommand;

        /// <summary>
        /// Ending OutPort number
        /// </summary>
        private string m_endRangeOutPort;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="coutDataManagement">Property information employed by COUT</param>
        /// <param name="dataManagement">Data management</param>
        /// <param name="navigationService">NavigationService</param>
        public COUTViewModel(COUTPropertyDataManagement coutDataManagement, Fenrorex.Common.SelFunctionBlock.DataManagement dataManagement, NavigationService navigationService) : base(navigationService, Resources.COUTTitle)
        {
            // Generate status of comparison
            this.m_stateOutPortAllocation = new StateInOutFlagAllocation(dataManagement, StateInOutFlagAllocation.TypeIoFlag.Out);

            // Must be set before the two calls below, which read StartNoOutPort and UseSignal. At
            // that point m_endRangeOutPort is still null. The sync therefore keeps a stored
            // UseSignal, defaults it to "1", or clears it when there is no start port. The end
            // port is then derived from it.
            this.m_propertyDataManagement = coutDataManagement;

            // RangePage initial display
            this.GeneratePageList();

            // Value of text box described at RangeOutPort.xaml changes with setting value of USESIGNAL
            // Therethrough, synchronize internal information of dialog
            EndRangeOutPortToUseSignal(this.EndRangeOutPort);

            // Update about range of output port
            this.CalcEndNoOutPort();

            // Navigation
            this.m_navigationService.Source = this.m_pageData[Resources.RangeOutPortIdentifier].PageUri;

            // Assignment for all button
            this.m_btTypeChangeCommand = new DelegateCommand<string>(ButtonTypeChangeCommand);
            this.m_btRangeOutPortCommand = new DelegateCommand(ButtonRangeOutPortCommand);
            this.m_btBackCommand = new DelegateCommand(ButtonBackCommand);
            this.m_btCloseCommand = new DelegateCommand(ButtonCloseCommand);
        }

        /// <summary>
        /// Data list of bus state of I/O data
        /// </summary>
        public ObservableCollection<StateFieldBus> StateFieldBus
        {
            get { return this.m_stateOutPortAllocation.StateFieldBus; }
        }

        /// <summary>
        /// Network interface name list
        /// </summary>
        public ReadOnlyObservableCollection<string> NameNetWorkIf
        {
            get { return this.m_stateOutPortAllocation.NameNetWorkIf; }
        }

        /// <summary>
        /// Value of selected index by list of network interface name
        /// </summary>
        public int SelectNetWorkIf
        {
            get { return this.m_stateOutPortAllocation.SelectNetWorkIf; }

            set { this.m_stateOutPortAllocation.ChangeUseFieldBusData(value); }
        }
        #region 

        /// <summary>
        /// Ending output port number
        /// </summary>
        public string EndRangeOutPort
        {
            // Convert.ToString returns the string unchanged, so this is null until
            // CalcEndNoOutPort has run once.
            get { return Convert.ToString(this.m_endRangeOutPort); }

            // The typed end is never stored directly. It sets UseSignal, and the end is recomputed
            // from that. With start 10, a typed end of 14 gives UseSignal 5 and end "14". A typed
            // end of 5 gives UseSignal "1" and end "10".
            set
            {
                // Use signal updates simultaneously with value changes
                EndRangeOutPortToUseSignal(value);

                // Value of text box altered as setting changes
                CalcEndNoOutPort();
            }
        }

        /// <summary>
        /// Starting output port number
        /// </summary>
        public string StartOutPort
        {
            get { return this.m_propertyDataManagement.StartNoOutPort; }
            set
            {
                // Order matters: the start is trimmed, UseSignal is recomputed against the
                // unchanged end, then the end is rederived. With start 10 and end 14, a new start
                // of 12 gives UseSignal 3 and end 14. A new start of 20 gives UseSignal "1" and
                // end 20. Non-integer text clears the start and UseSignal and sets the end to 0.
                this.m_propertyDataManagement.StartNoOutPort = TrimInputIntData(value);
                EndRangeOutPortToUseSignal(this.EndRangeOutPort);
                CalcEndNoOutPort();
                RaisePropertyChanged("StartOutPort");
            }
        }
        #endregion

        /// <summary>ViewModel that inherits BasePropertyDataManagement</summary>
        internal override BasePropertyDataManagement PropertyDataManagement
        {
            get { return this.m_propertyDataManagement; }
        }

        /// <summary>Event when TextBox of "Starting output port number" lost focus</summary>
        public XamlNummericEditorLostFocus StartOutFlag_LostFocus
        {
            // A new delegate is created on every read of the property.
            get { return new XamlNummericEditorLostFocus(this.textboxStartOutPort_LostFocus); }
        }

        /// <summary>Event when TextBox of "使用点数" lost focus</summary>
        public XamlNummericEditorLostFocus TextUseSignalLostFocus
        {
            get { return new XamlNummericEditorLostFocus(this.textBoxUseSignal_LostFocus); }
        }

        /// <summary>DelegateCommand of TypeChange</summary>
        public DelegateCommand<string> BtTypeChangeCommand
        {
            get { return this.m_btTypeChangeCommand; }
        }

        /// <summary>DelegateCommand of RangeOutPort</summary>
        public DelegateCommand BtRangeOutPortCommand
        {
            get { return this.m_btRangeOutPortCommand; }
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
        /// Clicked TypeChange button
        /// </summary>
        /// <param name="value">TypeChange</param>
        private void ButtonTypeChangeCommand(string value)
        {
            this.m_propertyDataManagement.TypeChange = value;

            // Navigate for end of setting
            this.m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
        }

        /// <summary>
        /// Clicked RangeOutPort button
        /// </summary>
        private void ButtonRangeOutPortCommand()
        {
            string messageString;

            // CHECK OutPort Start port number
            messageString = this.textboxStartOutPort_LostFocus();
            // The start port is validated before UseSignal, and only the first error is shown. The
            // page does not change until both pass.
            if (messageString != string.Empty)
            {
                MessageBox.Show(messageString, Resources.CaptionErrorDialog);
                return;
            }

            // CheckUserSignal
            messageString = this.textBoxUseSignal_LostFocus();
            if (messageString != string.Empty)
            {
                MessageBox.Show(messageString, Resources.CaptionErrorDialog);
                return;
            }

            TransitePage(Resources.TypeChangeIdentifier);
        }

        /// <summary>
        /// Generate a page data list
        /// </summary>
        private void GeneratePageList()
        {
            this.m_pageData = new Dictionary<string, PageData>();

            this.m_pageData.Add(Resources.RangeOutPortIdentifier,
                          new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/RangeOutPort.xaml", UriKind.Relative),
                                       Resources.RangeOutPortExplanation_COUT,
                                       Resources.ButtonNext,
                                       0,
                                       0));
            this.m_pageData.Add(Resources.TypeChangeIdentifier,
                          new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeChange.xaml", UriKind.Relative),
                                       Resources.TypeChangeExplanation_COUT,
                                       Resources.ButtonFinish,
                                       0,
                                       0));
        }

        /// <summary>
        /// Validation for output port number
        /// </summary>
        /// <returns>Error message</returns>
        private string textboxStartOutPort_LostFocus()
        {
            string messageString = string.Empty;

            // Callers treat an empty string as passing and anything else as the message to show.
            messageString = this.m_propertyDataManagement.CheckStartOutPort();

            return messageString;
        }

        /// <summary>
        /// Validation for streaming count
        /// </summary>
        /// <returns>Error message</returns>
        private string textBoxUseSignal_LostFocus()
        {
            string messageString = string.Empty;

            messageString = this.m_propertyDataManagement.CheckUseSignal();

            return messageString;
        }

        /// <summary>
        /// Set appropriate ending port information from starting port with no use signal
        /// </summary>
        /// <param name="endRangeOutPort">Ending port information in text box</param>
        private void EndRangeOutPortToUseSignal(string endRangeOutPort)
        {
            // When starting OutPort is empty, UseSignal turns nonentity
            if (string.IsNullOrEmpty(this.m_propertyDataManagement.StartNoOutPort))
            {
                // With no start port, UseSignal is cleared whatever the end holds.
                this.m_propertyDataManagement.UseSignal = string.Empty;
            }
            // The case that value of ending OutPort was reset, if UseSignal is empty
            else if (string.IsNullOrEmpty(endRangeOutPort))
            {
                // An empty end keeps an existing UseSignal and only fills a missing one with "1".
                if (string.IsNullOrEmpty(this.m_propertyDataManagement.UseSignal))
                {
                    this.m_propertyDataManagement.UseSignal = "1";

                    return;
                }
            }
            else
            {
                // Both the end text and StartNoOutPort must parse as Int32 here. An end of 14 with
                // a start of 10 gives 5 signals.
                int changeCoutSignal = Convert.ToInt32(endRangeOutPort) - Convert.ToInt32(this.m_propertyDataManagement.StartNoOutPort) + 1;

                if (changeCoutSignal > 0)
                {
                    this.m_propertyDataManagement.UseSignal = Convert.ToString(changeCoutSignal);
                    return;
                }

                // A zero or negative count, meaning an end below the start, falls back to one
                // signal.
                this.m_propertyDataManagement.UseSignal = "1";
            }
        }

        /// <summary>
        /// Calculate ending output port number from starting port number and use signal
        /// </summary>
        private void CalcEndNoOutPort()
        {
            int intEndOutPort;

            // With no start port, the end shows 0 and the bus state is not updated.
            if (string.IsNullOrEmpty(this.m_propertyDataManagement.StartNoOutPort))
            {
                // When starting OutPort is empty, 0 will enter to ending output port number
                intEndOutPort = 0;

                // Value of text box altered as setting changes
                this.m_endRangeOutPort = Convert.ToString(intEndOutPort);
                RaisePropertyChanged("EndRangeOutPort");

                return;
            }
            else
            {
                if (!string.IsNullOrEmpty(this.m_propertyDataManagement.UseSignal))
                {
                    // The range is inclusive: start 10 with UseSignal 5 gives end 14.
                    intEndOutPort = Convert.ToInt32(this.m_propertyDataManagement.StartNoOutPort) + Convert.ToInt32(this.m_propertyDataManagement.UseSignal) - 1;
                }
                else
                {
                    // Without UseSignal the end equals the start, as for a single signal.
                    intEndOutPort = Convert.ToInt32(this.m_propertyDataManagement.StartNoOutPort);
                }
            }

            // Value of text box altered as setting changes
            this.m_endRangeOutPort = Convert.ToString(intEndOutPort);
            // Raised before the bus state is updated from the same start and end strings.
            RaisePropertyChanged("EndRangeOutPort");

            // Update bus state of I/O data as well
            this.m_stateOutPortAllocation.UpDateStateFieldBus(this.m_propertyDataManagement.StartNoOutPort, this.m_endRangeOutPort);
        }
    }
}
