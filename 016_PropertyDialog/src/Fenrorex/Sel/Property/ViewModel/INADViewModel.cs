namespace Fenrorex.Sel.Property.ViewModel
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Linq;
  using System.Windows;
  using System.Windows.Navigation;
  using Fenrorex.Common.SelFunctionBlock;
  using Fenrorex.Sel.Property.Behavior;
  using Fenrorex.Sel.Property.SubDialog;
  using Fenrorex.Sel.Property.View;
  using Prism.Commands;
  using Prism.Mvvm;

  /// <summary>
  /// Input number device setting page view model
  /// </summary>
  internal class INADViewModel : BaseViewModel
  {
    // Data management of INAD setting property
    private INADPropertyDataManagement m_propertyDataManagement;

    /// <summary>
    /// CalcEndNoInPort feeds this object the start and end numbers so that the occupied input
    /// states are shown. It only receives them when a start number is present.
    /// </summary>
    private StateInOutFlagAllocation m_stateInPortAllocation;

    // Digit of input port
    private ReadOnlyCollection<string> m_digitInPortList;

    /// <summary>
    /// Selection of input AND(DCL)
    /// </summary>
    private DelegateCommand<string> m_btSelectInputAccDclCommand;

    /// <summary>
    /// Type of n data
    /// </summary>
    private DelegateCommand<string> m_btTypeInDataCommand;

    /// <summary>
    /// Digit of input port
    /// </summary>
    private DelegateCommand m_btDigitInPortCommand;

    /// <summary>
    /// Range of input port
    /// </summary>
    private DelegateCommand m_btRangeInPortCommand;

    /// <summary>
    /// Decimal point setting int port
    /// </summary>
    private DelegateCommand<string> m_btDecimalInPortCommand;

    /// <summary>
    /// Type of m data
    /// </summary>
    private DelegateCommand<string> m_btTypeDestInDataCommand;

    /// <summary>
    /// No position time setting
    /// </summary>
    private DelegateCommand m_btNoPositionCommand;

    /// <summary>
    /// Button Back
    /// </summary>
    private DelegateCommand m_btBackCommand;

    /// <summary>
    /// Button closing the dialog
    /// </summary>
    private DelegateCommand m_btCloseCommand;

    /// <summary>
    /// End number of input port
    /// </summary>
    private string m_endRangeInPort;

    /// <summary>
    /// End number of input digit port
    /// </summary>
    private string m_endDigitInPort;

    /// <summary>
    /// Initializes a new instance of the <see cref="INADViewModel"/> class.
    /// </summary>
    /// <param name="inadDataManagement">ViewModel of the page</param>
    /// <param name="dataManagement">Common data</param>
    /// <param name="navigationService">Transition destination</param>
    public INADViewModel(INADPropertyDataManagement inadDataManagement, DataManagement dataManagement, NavigationService navigationService) :
      base(navigationService, Fenrorex.Sel.Property.Properties.Resources.INADTitle)
    {
      // State input allocation
      m_stateInPortAllocation = new StateInOutFlagAllocation(dataManagement, StateInOutFlagAllocation.TypeIoFlag.In);

      // Data management of property
      m_propertyDataManagement = inadDataManagement;

      // Page setting list generated
      GeneratePageList();

      // Set the first page
      m_navigationService.Source = m_pageData[Fenrorex.Sel.Property.Properties.Resources.SelectInputAccDclIdentifier].PageUri;

      // Creating a DelegateCommand
      m_btSelectInputAccDclCommand = new DelegateCommand<string>(ButtonSelectInputAccDclCommand);
      // The commands have no can-execute condition, so the buttons are always enabled. Validation
      // happens inside the handlers instead.
      m_btTypeInDataCommand = new DelegateCommand<string>(ButtonTypeInDataCommand);
      m_btDigitInPortCommand = new DelegateCommand(ButtonDigitInPortCommand);
      m_btRangeInPortCommand = new DelegateCommand(ButtonRangeInPortCommand);
      m_btDecimalInPortCommand = new DelegateCommand<string>(ButtonDecimalInPortCommand);
      m_btTypeDestInDataCommand = new DelegateCommand<string>(ButtonTypeDestInDataCommand);
      m_btNoPositionCommand = new DelegateCommand(ButtonNoPositionCommand);
      m_btBackCommand = new DelegateCommand(ButtonBackCommand);
      m_btCloseCommand = new DelegateCommand(ButtonCloseCommand);

      // Convert from ObservableCollection to ReadOnlyCollection
      var collectionForConvert = new Collection<string>();
      foreach (var element in inadDataManagement.DigitInPortList)
      {
        collectionForConvert.Add(element);
      }

      // This is a snapshot of the list at construction. Later changes to the source collection are
      // not seen by this view model.
      m_digitInPortList = new ReadOnlyCollection<string>(collectionForConvert);

      // This must run after m_digitInPortList is assigned, because the word-unit branch indexes
      // into that list. It gives the end fields their first values before a page binds to them.
      CalcEndNoInPort();
    }

    /// <summary>
    /// Acquires the value to display for Digit of input port.
    /// Editing can not be done by the screen
    /// </summary>
    public ReadOnlyCollection<string> DigitInPortList
    {
      get
      {
        return m_digitInPortList;
      }
    }

    /// <summary>
    /// Obtains the value to display for the starting number of the input port
    /// </summary>
    public string StartInPort
    {
      get
      {
        // The value lives in the shared property data, so reads reflect any change made there, not
        // a copy held by this view model.
        return m_propertyDataManagement.StartInPort;
      }

      set
      {
        m_propertyDataManagement.StartInPort = TrimInputIntData(value);
        // UseSignal is recomputed from the old end number before the end is recalculated, so a new
        // start keeps the end fixed and changes the signal count. For example, with start 5 and
        // end 8, a new start of 3 gives UseSignal 8 - 3 + 1 = 6 and the end stays 8. A start of 10
        // gives -1, so UseSignal becomes "1" and the end moves to 10.
        EndRangeInPortToUseSignal(EndRangeInPort);
        CalcEndNoInPort();

        // Notify change
        RaisePropertyChanged("StartInPort");
      }
    }

    /// <summary>
    /// Acquires the value to display for Digit of input port
    /// </summary>
    public string DigitInPort
    {
      get
      {
        return m_propertyDataManagement.DigitInPort;
      }

      set
      {
        // DigitInPort is used as an index into m_digitInPortList, so it must parse to an integer
        // within the list's bounds. Only the derived EndDigitInPort raises a change notification
        // here; DigitInPort itself does not.
        m_propertyDataManagement.DigitInPort = value;
        CalcEndNoInPort();
      }
    }

    /// <summary>
    /// Acquires the value to be displayed for the end number of the input port
    /// </summary>
    public string EndRangeInPort
    {
      get
      {
        return Convert.ToString(m_endRangeInPort);
      }

      set
      {
        // The typed end is not stored directly. It becomes a signal count, and CalcEndNoInPort
        // rebuilds the end from start + count - 1. With start 4, typing 10 gives count 7 and end
        // 10; typing 2 gives count 1 and the end snaps back to 4. When TypeInData is not 0 the
        // conversion returns early, so only the recalculation runs.
        EndRangeInPortToUseSignal(value);
        CalcEndNoInPort();
      }
    }

    /// <summary>
    /// Acquires the value to be displayed for the end number of the input port when setting N (Bit) and M (Word) to different
    /// </summary>
    public string EndDigitInPort
    {
      get
      {
        return m_endDigitInPort;
      }
    }

    /// <summary>
    /// Acquires the value to be displayed as the number of M data when N (Bit) and M (Word) are setting the method to different
    /// </summary>
    public string NoPosition
    {
      get
      {
        return m_propertyDataManagement.NoPosition;
      }

      set
      {
        // The trimmed value is stored without a range check. The limits passed to the NoPosition
        // page and CheckNoPosition run when the finish button is pressed.
        m_propertyDataManagement.NoPosition = TrimInputIntData(value);

        // Notify change
        RaisePropertyChanged("NoPosition");
      }
    }

    /// <summary>
    /// Status of input
    /// </summary>
    public ObservableCollection<StateFieldBus> StateFieldBus
    {
      get
      {
        return m_stateInPortAllocation.StateFieldBus;
      }
    }

    /// <summary>
    /// Network name of input state
    /// </summary>
    public ReadOnlyObservableCollection<string> NameNetWorkIf
    {
      get
      {
        return m_stateInPortAllocation.NameNetWorkIf;
      }
    }

    /// <summary>
    /// 現在選択中のNetwork I/F
    /// </summary>
    public int SelectNetWorkIf
    {
      get
      {
        return m_stateInPortAllocation.SelectNetWorkIf;
      }

      // Selection goes through the allocation's delegate, and the getter reads back whatever the
      // allocation then holds. No change notification is raised here.
      set
      {
        // Link status update method call
        m_stateInPortAllocation.ChangeUseFieldBusData.Invoke(value);
      }
    }

    /// <summary>
    /// Property setting data
    /// </summary>
    internal override BasePropertyDataManagement PropertyDataManagement
    {
      get
      {
        return m_propertyDataManagement;
      }
    }

    /// <summary>
    /// Acquire method that reacts when text box loses focus for viewing method in M data No
    /// </summary>
    internal XamlNummericEditorLostFocus TextNoPositionLostFocus
    {
      get
      {
        // Same contract as the other lost-focus delegates: an empty string means the check passed.
        return new XamlNummericEditorLostFocus(textBoxNoPosition_LostFocus);
      }
    }

    /// <summary>
    /// Acquire method that reacts when text box loses focus for endEnd number of input port
    /// </summary>
    internal XamlNummericEditorLostFocus TextEndInPortLostFocus
    {
      get
      {
        return new XamlNummericEditorLostFocus(textBoxEndInPort_LostFocus);
      }
    }

    /// <summary>
    /// Acquire method that reacts when text box loses focus for Digit of input port
    /// </summary>
    internal XamlNummericEditorLostFocus TextDigitInPortLostFocus
    {
      get
      {
        return new XamlNummericEditorLostFocus(textBoxDigitInPort_LostFocus);
      }
    }

    /// <summary>
    /// Acquire method that reacts when text box loses focus for starting number of input port
    /// </summary>
    internal XamlNummericEditorLostFocus TextStartInPortLostFocus
    {
      get
      {
        // The button commands call this delegate directly to rerun the same check as leaving the
        // field. An empty string means the value passed; any other text is the error to show. A
        // new delegate is created on each read.
        return new XamlNummericEditorLostFocus(textBoxStartInPort_LostFocus);
      }
    }

    /// <summary>
    /// Selection of input AND(DCL)
    /// </summary>
    public DelegateCommand<string> BtSelectInputAccDclCommand
    {
      get
      {
        return m_btSelectInputAccDclCommand;
      }
    }

    /// <summary>
    /// Type of n data
    /// </summary>
    public DelegateCommand<string> BtTypeInDataCommand
    {
      get
      {
        return m_btTypeInDataCommand;
      }
    }

    /// <summary>
    /// Digit of input port
    /// </summary>
    public DelegateCommand BtDigitInPortCommand
    {
      get
      {
        return m_btDigitInPortCommand;
      }
    }

    /// <summary>
    /// Range of input port
    /// </summary>
    public DelegateCommand BtRangeInPortCommand
    {
      get
      {
        return m_btRangeInPortCommand;
      }
    }

    /// <summary>
    /// Decimal point setting int port
    /// </summary>
    public DelegateCommand<string> BtDecimalInPortCommand
    {
      get
      {
        return m_btDecimalInPortCommand;
      }
    }

    /// <summary>
    /// Type of m data
    /// </summary>
    public DelegateCommand<string> BtTypeDestInDataCommand
    {
      get
      {
        return m_btTypeDestInDataCommand;
      }
    }

    /// <summary>
    /// No position time setting
    /// </summary>
    public DelegateCommand BtNoPositionCommand
    {
      get
      {
        return m_btNoPositionCommand;
      }
    }

    /// <summary>
    /// 戻るボタン
    /// </summary>
    public DelegateCommand BtBackCommand
    {
      get
      {
        return m_btBackCommand;
      }
    }

    /// <summary>
    /// Button closing the dialog
    /// </summary>
    public DelegateCommand BtCloseCommand
    {
      get
      {
        return m_btCloseCommand;
      }
    }

    /// <summary>
    /// Selection of input AND(DCL) page button command
    /// </summary>
    /// <param name="value">Selected input AND</param>
    private void ButtonSelectInputAccDclCommand(string value)
    {
      // Set the selected value for input AND to property data
      m_propertyDataManagement.SelectInputAccDcl = value;

      // Transition to type of n data
      TransitePage(Fenrorex.Sel.Property.Properties.Resources.TypeInDataIdentifier);
    }

    /// <summary>
    /// Type of n data page button command
    /// </summary>
    /// <param name="value">n data method</param>
    private void ButtonTypeInDataCommand(string value)
    {
      // Set type of n data to property data
      m_propertyDataManagement.TypeInData = value;

      // Branch according to selection (0: bit units)
      if (Convert.ToInt32(value).Equals(0))
      {
        // This branch is reached when value parses to 0. A null value also converts to 0 and lands
        // here, while non-numeric text throws before the branch. The signal count is refreshed
        // from the current end first, so the range page opens with a consistent start, count and
        // end.
        EndRangeInPortToUseSignal(EndRangeInPort);
        CalcEndNoInPort();

        // Transition to the word processing range specification.
        TransitePage(Fenrorex.Sel.Property.Properties.Resources.RangeInPortIdentifier);
      }
      else
      {
        // Word units leave UseSignal as it is; only the digit-based end is recalculated for the
        // digit page.
        CalcEndNoInPort();

        // Transition to digit setting for port
        TransitePage(Fenrorex.Sel.Property.Properties.Resources.DigitInPortIdentifier);
      }
    }

    /// <summary>
    /// Digit setting for port page button command
    /// </summary>
    private void ButtonDigitInPortCommand()
    {
      // Lost focus event call, result storage
      string lostFocusResult = TextStartInPortLostFocus();

      // Check result
      if (lostFocusResult != string.Empty)
      {
        // The start number is checked before the second field. Only the first failing message is
        // shown, and the page does not advance.
        MessageBox.Show(lostFocusResult, Fenrorex.Sel.Property.Properties.Resources.CaptionErrorDialog);
        return;
      }

      // Lost focus event call, result storage
      lostFocusResult = TextDigitInPortLostFocus();

      // Check result
      if (lostFocusResult != string.Empty)
      {
        MessageBox.Show(lostFocusResult, Fenrorex.Sel.Property.Properties.Resources.CaptionErrorDialog);
        return;
      }

      // Transition to setting of the decimal point position for the input port
      TransitePage(Fenrorex.Sel.Property.Properties.Resources.DecimalInPortIdentifier);
    }

    /// <summary>
    /// Word processing range specification page button commands
    /// </summary>
    private void ButtonRangeInPortCommand()
    {
      // Lost focus event call, result storage
      string lostFocusResult = TextStartInPortLostFocus();

      // Check result
      if (lostFocusResult != string.Empty)
      {
        // Same order as the digit page: the start is checked first, then the end-derived signal
        // count. A failure keeps the user on the range page.
        MessageBox.Show(lostFocusResult, Fenrorex.Sel.Property.Properties.Resources.CaptionErrorDialog);
        return;
      }

      // Lost focus event call, result storage
      lostFocusResult = TextEndInPortLostFocus();

      // Check result
      if (lostFocusResult != string.Empty)
      {
        MessageBox.Show(lostFocusResult, Fenrorex.Sel.Property.Properties.Resources.CaptionErrorDialog);
        return;
      }

      // Transition to setting of the decimal point position for the input port
      TransitePage(Fenrorex.Sel.Property.Properties.Resources.DecimalInPortIdentifier);
    }

    /// <summary>
    /// Decimal point setting int port page button command
    /// </summary>
    /// <param name="value">Number of decimal places</param>
    private void ButtonDecimalInPortCommand(string value)
    {
      // Number of decimal points in the input port property data
      m_propertyDataManagement.DecimalInPort = value;

      // Type of m data transition
      TransitePage(Fenrorex.Sel.Property.Properties.Resources.TypeDestInDataIdentifier);
    }

    /// <summary>
    /// Type of m data page button command
    /// </summary>
    /// <param name="value">m data method</param>
    private void ButtonTypeDestInDataCommand(string value)
    {
      // Type of property data m data
      m_propertyDataManagement.TypeDestInData = value;

      // Branch according to selection
      if (Convert.ToInt32(value).Equals(0))
      {
        // Transition to number setting of m data
        TransitePage(Fenrorex.Sel.Property.Properties.Resources.NoPositionIdentifier);
      }
      else
      {
        // Transition for dialog completion flow
        m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
      }
    }

    /// <summary>
    /// Capacity setting page button command
    /// </summary>
    private void ButtonNoPositionCommand()
    {
      // Lost focus event call, result storage
      string lostFocusResult = TextNoPositionLostFocus();

      // Check result
      if (lostFocusResult != string.Empty)
      {
        // The dialog closes only when the NoPosition check returns an empty string.
        MessageBox.Show(lostFocusResult, Fenrorex.Sel.Property.Properties.Resources.CaptionErrorDialog);
        return;
      }

      // Transition for dialog completion flow
      m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
    }

    /// <summary>
    /// Page configuration list generation
    /// </summary>
    private void GeneratePageList()
    {
      // Obtain input range of M data
      var lowLimitValue = m_propertyDataManagement.GetPropertyDataList().Where(x =>
        x.PropertyIdentifier.ToString().Equals(Fenrorex.Sel.Property.Properties.Resources.NoPositionIdentifier)).First().PropertyMinValue;
      // Both queries need a property entry whose identifier matches NoPositionIdentifier; First
      // throws if there is none. Only the NoPosition page receives real limits; every other page
      // passes 0 and 0.
      var upperLimitValue = m_propertyDataManagement.GetPropertyDataList().Where(x =>
        x.PropertyIdentifier.ToString().Equals(Fenrorex.Sel.Property.Properties.Resources.NoPositionIdentifier)).First().PropertyMaxValue;

      // The pages are keyed by resource identifier strings, and Add throws on a duplicate, so the
      // identifiers must stay distinct. The constructor reads the first page from this dictionary,
      // so it must be built before Source is set.
      m_pageData = new Dictionary<string, Common.PageData>();
      m_pageData.Add(Fenrorex.Sel.Property.Properties.Resources.SelectInputAccDclIdentifier, new Common.PageData(
        new Uri("PropertyDialog;component/PropertyDialog/View/Page/SelectInputAccDcl.xaml", UriKind.Relative),
        Fenrorex.Sel.Property.Properties.Resources.SelectInputAccDclExplanation_INAD,
        Fenrorex.Sel.Property.Properties.Resources.ButtonNext,
        0,
        0));
      m_pageData.Add(Fenrorex.Sel.Property.Properties.Resources.TypeInDataIdentifier, new Common.PageData(
        new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeInData.xaml", UriKind.Relative),
        Fenrorex.Sel.Property.Properties.Resources.TypeInDataExplanation_INAD,
        Fenrorex.Sel.Property.Properties.Resources.ButtonNext,
        0,
        0));
      m_pageData.Add(Fenrorex.Sel.Property.Properties.Resources.DigitInPortIdentifier, new Common.PageData(
        new Uri("PropertyDialog;component/PropertyDialog/View/Page/DigitInPort.xaml", UriKind.Relative),
        Fenrorex.Sel.Property.Properties.Resources.DigitInPortExplanation_Common,
        Fenrorex.Sel.Property.Properties.Resources.ButtonNext,
        0,
        0));
      m_pageData.Add(Fenrorex.Sel.Property.Properties.Resources.RangeInPortIdentifier, new Common.PageData(
        new Uri("PropertyDialog;component/PropertyDialog/View/Page/RangeInPort.xaml", UriKind.Relative),
        Fenrorex.Sel.Property.Properties.Resources.RangeInPortExplanation_Common,
        Fenrorex.Sel.Property.Properties.Resources.ButtonNext,
        0,
        0));
      m_pageData.Add(Fenrorex.Sel.Property.Properties.Resources.DecimalInPortIdentifier, new Common.PageData(
        new Uri("PropertyDialog;component/PropertyDialog/View/Page/DecimalInPort_INAD.xaml", UriKind.Relative),
        Fenrorex.Sel.Property.Properties.Resources.DecimalInPortExplanation_Common,
        Fenrorex.Sel.Property.Properties.Resources.ButtonNext,
        0,
        0));
      m_pageData.Add(Fenrorex.Sel.Property.Properties.Resources.TypeDestInDataIdentifier, new Common.PageData(
        new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeDestInData.xaml", UriKind.Relative),
        Fenrorex.Sel.Property.Properties.Resources.TypeDestInDataExplanation_INAD,
        Fenrorex.Sel.Property.Properties.Resources.ButtonNext,
        0,
        0));
      // This is the only page that shows the finish button; the flow reaches it when
      // TypeDestInData is 0.
      m_pageData.Add(Fenrorex.Sel.Property.Properties.Resources.NoPositionIdentifier, new Common.PageData(
        new Uri("PropertyDialog;component/PropertyDialog/View/Page/NoPosition.xaml", UriKind.Relative),
        Fenrorex.Sel.Property.Properties.Resources.NoPositionExplanation_INAD,
        Fenrorex.Sel.Property.Properties.Resources.ButtonFinish,
        lowLimitValue,
        upperLimitValue));
    }

    /// <summary>
    /// Check the specified value in the text box "Port number of end when n data is input in bit units"
    /// </summary>
    /// <returns>Specified value recheck result</returns>
    private string textBoxEndInPort_LostFocus()
    {
      // Declaration of focus loss method return value
      string result = string.Empty;

      // Check for value used in specification range "Used signal" ("Port number to be used" at signal selection, "Used signal" at bus selection" )
      result = m_propertyDataManagement.CheckUseSignal(null);

      // Recheck the result value
      return result;
    }

    /// <summary>
    /// Check the specified value in the text box "Port number to be used when inputting n data by word unit"
    /// </summary>
    /// <returns>Specified value recheck result</returns>
    private string textBoxDigitInPort_LostFocus()
    {
      // Declaration of focus loss method return value
      string result = string.Empty;

      // Check for the numeric value "Used signal" ("Port number to be used" at signal selection, "use signal" at bus selection) to be used in the specification range
      result = m_propertyDataManagement.CheckDigitInPort(null);

      // Recheck the result value
      return result;
    }

    /// <summary>
    /// Check the specified value in the text box "No."
    /// </summary>
    /// <returns>Specified value recheck result</returns>
    private string textBoxNoPosition_LostFocus()
    {
      // Declaration of focus loss method return value
      string result = string.Empty;

      // Check for the value of the numeric value "Port number" to be used in the specification range
      result = m_propertyDataManagement.CheckNoPosition(null);

      // Recheck the result value
      return result;
    }

    /// <summary>
    /// Check the specified value in the text box "Port number to be used when inputting n data in bit units"
    /// </summary>
    /// <returns>Specified value recheck result</returns>
    private string textBoxStartInPort_LostFocus()
    {
      // Declaration of focus loss method return value
      string result = string.Empty;

      // Check for the value of the numeric value "Port number" to be used in the specification range
      result = m_propertyDataManagement.CheckStartInPort(null);

      // Re-evaluate result value
      return result;
    }

    /// <summary>
    /// Calculation of port number to be used when inputting n data in bit units
    /// </summary>
    /// <param name="endRangeInPort">In bits by bit unit n data input of end number output port</param>
    private void EndRangeInPortToUseSignal(string endRangeInPort)
    {
      // "Port number to be used" length when "Port number to be used" is inputting n data in bit units
      int useLenType1 = 0;

      // If n data is not in bit units
      if (!Convert.ToInt32(m_propertyDataManagement.TypeInData).Equals(0))
      {
        // Processing termination
        return;
      }

      // If the starting number of the input port is empty
      if (string.IsNullOrEmpty(m_propertyDataManagement.StartInPort))
      {
        // An empty start clears the signal count, so a later start entry does not inherit a count
        // from the old range.
        m_propertyDataManagement.UseSignal = string.Empty;

        // Processing termination
        return;
      }

      // If the end number of the input port is empty and the port number to be used is empty
      if (string.IsNullOrEmpty(endRangeInPort) && string.IsNullOrEmpty(m_propertyDataManagement.UseSignal))
      {
        // "Used signal" is 1 bit
        m_propertyDataManagement.UseSignal = "1";

        // Processing termination
        return;
      }

      // If the end number of the input port is empty
      if (string.IsNullOrEmpty(endRangeInPort))
      {
        // Processing termination
        return;
      }

      // Calculate the end number of the used area
      useLenType1 = (Convert.ToInt32(endRangeInPort) - Convert.ToInt32(m_propertyDataManagement.StartInPort)) + 1;

      // If the end number of the area to be used is after the start number.
      if (useLenType1 > 0)
      {
        // Set the end number of the area to be used as the "used signal"
        m_propertyDataManagement.UseSignal = Convert.ToString(useLenType1);
      }
      else
      {
        // The starting number and end number of the area to be used are the same number
        m_propertyDataManagement.UseSignal = "1";
      }
    }

    /// <summary>
    /// Calculate the end number of the input port or input port number
    /// </summary>
    private void CalcEndNoInPort()
    {
      // TypeInData decides which end field is written: 0 writes EndRangeInPort, anything else
      // writes EndDigitInPort. The other field keeps its last value. Each selected digit covers 4
      // ports, so start 1 with a list entry of "8" ends at 1 + 32 - 1 = 32. In bit units, start 5
      // with UseSignal 3 ends at 7.
      int endInPort;

      // 入力ポートの先頭番号が未入力のとき
      if (string.IsNullOrEmpty(m_propertyDataManagement.StartInPort))
      {
        // An empty start shows "0" as the bit-unit end. It leaves EndDigitInPort and the link
        // status display unchanged.
        endInPort = 0;

        // Set end number of input port
        SetProperty(ref m_endRangeInPort, Convert.ToString(endInPort), "EndRangeInPort");
      }
      else if (Convert.ToInt32(m_propertyDataManagement.TypeInData).Equals(0))
      {
        // When input data is in bit units
        if (!string.IsNullOrEmpty(m_propertyDataManagement.UseSignal))
        {
          // end value of input port = (Port number to be input) + (Input port head number) - 1
          endInPort = Convert.ToInt32(m_propertyDataManagement.StartInPort) + Convert.ToInt32(m_propertyDataManagement.UseSignal) - 1;
        }
        else
        {
          // When "Port number to be used" is blank
          endInPort = Convert.ToInt32(m_propertyDataManagement.StartInPort);
        }

        // Set end number of input port
        SetProperty(ref m_endRangeInPort, Convert.ToString(endInPort), "EndRangeInPort");

        // Set the upper end number and lower end number of the input port to display the state in the link status display area
        m_stateInPortAllocation.UpDateStateFieldBus(m_propertyDataManagement.StartInPort, m_endRangeInPort);
      }
      else
      {
        // When input data is in word order
        // Calculation of port number to be used ( (1 × 4) + (8 × 4) = 36 )
        endInPort = Convert.ToInt32(m_propertyDataManagement.StartInPort) + (Convert.ToInt32(m_digitInPortList[Convert.ToInt32(
          m_propertyDataManagement.DigitInPort)]) * 4) - 1;

        // Setting the end number of the limit digit of the input port
        SetProperty(ref m_endDigitInPort, Convert.ToString(endInPort), "EndDigitInPort");

        // Set the upper and lower limit of the input port and display the state in the link status display area
        m_stateInPortAllocation.UpDateStateFieldBus(m_propertyDataManagement.StartInPort, m_endDigitInPort);
      }
    }
  }
}
