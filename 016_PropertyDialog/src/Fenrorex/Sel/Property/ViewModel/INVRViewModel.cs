using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Sel.Property.Common;
using Fenrorex.Sel.Property.Properties;
using Fenrorex.Sel.Property.SubDialog;
using Fenrorex.Common.SelFunctionBlock;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Navigation;

namespace Fenrorex.Sel.Property.ViewModel
{
    /// <summary>
    /// IO迏M[hԍ̓̓̓{Nײ݂ViewModel
    /// </summary>
    internal class INVRViewModel : BaseViewModel
    {
        #region JXgÕϐ
        /// <summary>IO迏M[hԍ̓̓f[^ǗN饹</summary>
        private INVRPropertyDataManagement m_propertyDataManagement;

        /// <summary>ts[N蓖ĂpNX</summary>
        private StateInOutFlagAllocation m_stateInPortAllocation;

        /// <summary>f[^X^܂͈̓͂̓|[g̎w͗͂pX^</summary>
        private System.Collections.ObjectModel.ReadOnlyCollection<string> m_digitInPortList;

        /// <summary>͒l͎ނ̒l̎ނ̃R}hÖ^̓{^̃C^[t[XRܳƂ̃o[Ǘꍇ̃Rbg֐</summary>
        private DelegateCommand<string> m_btTypeInDataCommand;

        /// <summary>̓|[ĝ́{^̃C^[t[XRܳRbg֐</summary>
        private DelegateCommand m_btDigitInPortCommand;

        /// <summary>͈͓|[ĝ́{^̃C^[t[XRܳRbg֐</summary>
        private DelegateCommand m_btRangeInPortCommand;

        /// <summary>|̈ʎwł͈͓̓͂{^̃C^[t[XRܳRbg֐</summary>
        private DelegateCommand<string> m_btDecimalInPortCommand;

        /// <summary>ϐ̎ނw񃉃WI{^̃C^[t[XRܳRbg֐</summary>
        private DelegateCommand<string> m_btTypeVariableCommand;

        /// <summary>ݒԍυȂやwOOԍT݂̐̓{^̃C^[t[XRܳRbg֐</summary>
        private DelegateCommand m_btNoVariableCommand;

        /// <summary>ϐ̖wLσRObNX{^̃C^[t[XRܳRbg֐</summary>
        private DelegateCommand m_btNameVariableCommand;

        /// <summary>߂{^̃C^[t[XRܳŉÕy[WɖRbg֐</summary>
        private DelegateCommand m_btBackCommand;

        /// <summary>I{^̃C^[t[XRܳI Rbg֐</summary>
        private DelegateCommand m_btCloseCommand;

        /// <summary>End port of the range input</summary>
        private string m_endRangeInPort;

        /// <summary>End port of the digit input</summary>
        private string m_endDigitInPort;

        /// <summary>Maximum byte length of the variable name</summary>
        private readonly int MaxProgramCommentLength = 32;
        #endregion

        #region Constructor
        /// <summary>
        /// Creates the view model, builds the page list and the commands
        /// </summary>
        /// <param name="invrDataManagement">Property data of the instruction</param>
        /// <param name="dataManagement">Function block data</param>
        /// <param name="navigationService">Navigation service of the dialog</param>
        public INVRViewModel(INVRPropertyDataManagement invrDataManagement, DataManagement dataManagement, NavigationService navigationService)
            : base(navigationService, Resources.INVRTitle)
        {
            // The allocation is built for the input direction from the shared function block data;
            // every later UpDateStateFieldBus call and the StateFieldBus, NameNetWorkIf and
            // SelectNetWorkIf bindings go through this one instance.
            m_stateInPortAllocation = new StateInOutFlagAllocation(dataManagement, StateInOutFlagAllocation.TypeIoFlag.In);
            m_propertyDataManagement = invrDataManagement;

            // The page dictionary must exist before the next line, which looks up the first page's
            // Uri in it.
            GeneratePageList();
            // Setting Source directly shows the first page without going through TransitePage.
            m_navigationService.Source = m_pageData[Resources.TypeInDataIdentifier].PageUri;

            // Commands that take a string receive the view's CommandParameter, which for the type
            // selections is a numeric string such as "0".
            m_btTypeInDataCommand = new DelegateCommand<string>(ButtonTypeInDataCommand);
            m_btDigitInPortCommand = new DelegateCommand(ButtonDigitInPortCommand);
            m_btRangeInPortCommand = new DelegateCommand(ButtonRangeInPortCommand);
            m_btDecimalInPortCommand = new DelegateCommand<string>(ButtonDecimalInPortCommand);
            m_btTypeVariableCommand = new DelegateCommand<string>(ButtonTypeVariableCommand);
            m_btNoVariableCommand = new DelegateCommand(ButtonNoVariableCommand);
            m_btNameVariableCommand = new DelegateCommand(ButtonNameVariableCommand);
            m_btBackCommand = new DelegateCommand(ButtonBackCommand);
            m_btCloseCommand = new DelegateCommand(ButtonCloseCommand);

            // The digit list is copied once into a read-only collection, so later changes to the
            // property data's list do not reach m_digitInPortList.
            Collection<string> digitInPortList = new Collection<string>();
            foreach (string digit in invrDataManagement.DigitInPortList)
            {
                digitInPortList.Add(digit);
            }
            // CalcEndNoInPort indexes this list in its non-range branch, so it has to be assigned
            // before the call below.
            m_digitInPortList = new ReadOnlyCollection<string>(digitInPortList);

            // Computes the initial end port from the loaded start port, signal count or digit
            // choice, so the end fields and field-bus view match the stored data when the dialog
            // opens.
            CalcEndNoInPort();
        }
        #endregion

        #region feBR[U[sƂɓIFC[X ΏۃvpeB}
        /// <summary>
        /// {NےʂŎgpvpeB`eLXgG[rWPbei[^[UԍuP~ԍ[cvƕ󔒂菜j
        /// </summary>
        public string StartInPort
        {
            get
            {
                return m_propertyDataManagement.StartInPort;
            }

            set
            {
                // The trimmed value is stored first, because the two helpers below read
                // StartInPort from the property data rather than from this setter.
                m_propertyDataManagement.StartInPort = TrimInputIntData(value);

                // |[gp̎ݒ邩񎝂
                // Ŕ͈̓ 
                EndRangeInPortToUseSignal(EndRangeInPort);
                // ݒ傤Ƃ|[gɐݒ񎝂
                // |[gfW^ 
                CalcEndNoInPort();

                // In range mode the end port is held fixed and the signal count is recomputed
                // against the new start; for example with start 10 and end 17 (8 signals), a new
                // start of 12 gives UseSignal 17 - 12 + 1 = 6 and the end stays 17, while a new
                // start of 20 gives -2, so UseSignal falls back to "1" and the end becomes 20.
                RaisePropertyChanged("StartInPort");
            }
        }

        /// <summary>
        /// {NإfW^|[gIԂɕ\鐔l
        /// </summary>
        public string DigitInPort
        {
            get
            {
                return m_propertyDataManagement.DigitInPort;
            }

            set
            {
                // The value is an index into DigitInPortList, not a port count; CalcEndNoInPort
                // takes the entry at that index, multiplies it by 4 and adds it to the start, so
                // with start 10 and an entry of "3" the end digit port is 10 + 3 * 4 - 1 = 21.
                m_propertyDataManagement.DigitInPort = value;

                // ݒ傤Ƃ|[gɐݒ񎝂
                CalcEndNoInPort();
            }
        }

        /// <summary>
        /// {Nے͈̓Ŏgp|[gIԂɕ\鐔l
        /// </summary>
        public string EndRangeInPort
        {
            get
            {
                // The end port is not read from the property data but from the cached field that
                // CalcEndNoInPort writes.
                return Convert.ToString(m_endRangeInPort);
            }

            // The typed end port is never stored as entered; it is turned into a signal count and
            // the end is then derived again from start and count, so an end below the start shows
            // up as the start itself, with a count of 1.
            set
            {
                // |[gp̎ݒ
                // Ŕ͈̓
                EndRangeInPortToUseSignal(value);

                // ݒ傤Ƃ|[gɐݒ񎝂
                // |[gfW^ 
                CalcEndNoInPort();
            }
        }

        /// <summary>
        /// {NےŏIsGfBbNXIԂɕ\鐔l
        /// </summary>
        public string EndDigitInPort
        {
            // Read-only because the digit end port is always derived: start plus the selected
            // table entry times 4, minus 1.
            get { return m_endDigitInPort; }
        }

        /// <summary>
        /// ݒԍύʂɕ\ϐOԍi[^[UԍuP~ԍ[cvƕ󔒂菜j
        /// </summary>
        public string NoVariable
        {
            get
            {
                return m_propertyDataManagement.NoVariable;
            }

            set
            {
                // Stored after TrimInputIntData; the range check for this value happens later in
                // CheckNoVariable, when the page's button is pressed.
                m_propertyDataManagement.NoVariable = TrimInputIntData(value);

                RaisePropertyChanged("NoVariable");
            }
        }

        /// <summary>
        /// ϐIԂɕ\ϐLfҏWⓊ̓{ĂԎ
        /// </summary>
        public string NameVariable
        {
            get { return m_propertyDataManagement.NameVariable; }

            set
            {
                // The name is stored as typed; its 32-byte limit is enforced only when
                // ButtonNameVariableCommand runs.
                m_propertyDataManagement.NameVariable = value;

                RaisePropertyChanged("NameVariable");
            }
        }

        /// <summary>
        /// {NمtB[hoXX̏ԕ\SARI񎝂
        /// </summary>
        public ObservableCollection<StateFieldBus> StateFieldBus
        {
            // The collection belongs to the allocation object, which CalcEndNoInPort refreshes
            // with the current start and end ports.
            get { return m_stateInPortAllocation.StateFieldBus; }
        }

        /// <summary>
        /// {NمtB[hoXɕ\NworkC^[tF[Xi[遃ACӂ́DINI񎝂
        /// </summary>
        public ReadOnlyObservableCollection<string> NameNetWorkIf
        {
            get { return m_stateInPortAllocation.NameNetWorkIf; }
        }

        /// <summary>
        /// tB[hoXXgԂNũCfbNX
        /// </summary>
        public int SelectNetWorkIf
        {
            get
            {
                return m_stateInPortAllocation.SelectNetWorkIf;
            }


            set
            {
                // Selecting a network interface is handed to the allocation, which then reports
                // the choice back through the getter; this view model keeps no copy.
                m_stateInPortAllocation.ChangeUseFieldBusData(value);
            }
        }
      #endregion

        #region feBR[U[sƂɓIFC[X RpeB}
        /// <summary>
        /// {NےʂŎg͒l͎ނXg̏uؒfХ̤VܳXg񎝂񔻒ʎԂɗp
        /// </summary>
        public ReadOnlyCollection<string> DigitInPortList
        {
            get
            {
                // Built once in the constructor; the index chosen on the digit page is stored in
                // DigitInPort and used to look up an entry here.
                return m_digitInPortList;
            }
        }
        #endregion

        #region JXgÃvpeB
        /// <summary>
        /// {Nےʂɂĕύ̃vpeBlɗpp[gNX
        /// <para>
        /// vpeBl͆[UGXVɁA̓{̕ύꍇͳƂ̃vpeBl
        /// </para>
        /// <para>
        /// vpeBl͓̓{ʂŖÖqAdʌvZpł΂͍̑vZXV܂
        /// </para>
        /// </summary>
        internal override BasePropertyDataManagement PropertyDataManagement
        {
            get
            {
                // Exposes the same instance that every property and command of this view model
                // writes to.
                return m_propertyDataManagement;
            }
        }
        #endregion

        #region feIڂ̃vpeB
        /// <summary>
        /// {NےʂŎg|[TextBox񃉃xtH[J̏sĂ邩Ԃvpeb
        /// </summary>
        internal XamlNummericEditorLostFocus TextNoVariableLostFocus
        {
            // A new delegate is created on each read; the button commands invoke it directly to
            // run CheckNoVariable and get its error text.
            get { return new XamlNummericEditorLostFocus(this.textBoxNoVariable_LostFocus); }
        }

        /// <summary>
        /// {NےʂŎg̈EndRangeInPortTextBox񃉃xtH[J̏sĂ邩Ԃvpeb
        /// </summary>
        internal XamlNummericEditorLostFocus TextEndInPortLostFocus
        {
            get { return new XamlNummericEditorLostFocus(this.textBoxEndInPort_LostFocus); }
        }

        /// <summary>
        /// {NےʂŎg̈DigitInPortTextBox񃉃xtH[J̏sĂ邩Ԃvpeb
        /// </summary>
        internal XamlNummericEditorLostFocus TextDigitInPortLostFocus
        {
            get { return new XamlNummericEditorLostFocus(this.textBoxDigitInPort_LostFocus); }
        }

        /// <summary>
        /// {NےʂŎg̈StartInPortTextBox񃉃xtH[J̏sĂ邩Ԃvpeb
        /// </summary>
        internal XamlNummericEditorLostFocus TextStartInPortLostFocus
        {
            // Invoking the returned delegate runs CheckStartInPort; both port pages call it before
            // checking their own end field.
            get { return new XamlNummericEditorLostFocus(this.textBoxStartInPort_LostFocus); }
        }
        #endregion

        #region feBR}h
        /// <summary>
        /// {NےʂŎg͒l͎ނ̒l͎ނI{_{^̃C^[t[XRܳZ
        /// <para>
        /// ͉ʂp[^[̒l͎ނṽbZ[WOϐg
        /// </para>
        /// </summary>
        public DelegateCommand<string> BtTypeInDataCommand
        {
            get { return m_btTypeInDataCommand; }
        }

        /// <summary>
        /// {NےʂŎg|̓{^̃C^[t[XRܳZ
        /// <para>
        /// y[WJtH[h̎{BƂɓMessageBoxłGs
        /// </para>
        /// </summary>
        public DelegateCommand BtDigitInPortCommand
        {
            get { return m_btDigitInPortCommand; }
        }

        /// <summary>
        /// {NےʂŎg͈͓̓͂{^̃C^[t[XRܳZ
        /// <para>
        /// y[WJtH[h̎{BƂɓMessageBoxłGs
        /// </para>
        /// </summary>
        public DelegateCommand BtRangeInPortCommand
        {
            get { return m_btRangeInPortCommand; }
        }

        /// <summary>
        /// {NےʂŎg|̓{^̃C^[t[XRܳZ
        /// <para>
        /// y[WJtH[h̎{BƂɓMessageBoxłGs
        /// </para>
        /// </summary>
        public DelegateCommand BtUseSignalCommand
        {
            // Returns the same command instance as BtRangeInPortCommand, so either binding runs
            // ButtonRangeInPortCommand.
            get { return m_btRangeInPortCommand; }
        }

        /// <summary>
        /// {NےʂŎg|̈ʎwł͈͓̓͂{^̃C^[t[XRܳZ
        /// <para>
        /// ͉ʂp[^[ύ͊|ᕶ͎ḅbZ[WOϐg
        /// </para>
        /// </summary>
        public DelegateCommand<string> BtDecimalInPortCommand
        {
            get { return m_btDecimalInPortCommand; }
        }

        /// <summary>
        /// {NےʂŎgϐ̎ނw񃉃WI{^̃C^[t[XRܳZ
        /// <para>
        /// ͉ʂp[^[̒l͎ބꍇ͈͓|͒l͎ނ̑I𕨑ُ݂ꍇŖȂvpeBɓ͂ꂽl𔻒f
        /// </para>
        /// <para>
        /// ͒l͎ނɎ{Nےʂĕύꍇ͒lɖ߂
        /// </para>
        /// </summary>
        public DelegateCommand<string> BtTypeVariableCommand
        {
            get { return m_btTypeVariableCommand; }
        }

        /// <summary>
        /// {NےʂŎgݒԍυȂ܂̓wOAԍT݂̐̓{^̃C^[t[XRܳZ
        /// </summary>
        public DelegateCommand BtNoVariableCommand
        {
            get { return m_btNoVariableCommand; }
        }

        /// <summary>
        /// {NےʂŎgϐ̖wLσRObNX{^̃C^[t[XRܳZ
        /// <para>
        /// y[WJtH[h̎{BƂɓMessageBoxłGs
        /// </para>
        /// <para>
        /// ͉ʂp[^[̎͊|Ὧ͎bZ[WOϐg
        /// </para>
        /// </summary>
        public DelegateCommand BtNameVariableCommand
        {
            get { return m_btNameVariableCommand; }
        }

        /// <summary>
        /// {NےʂŎg߂{^̃C^[t[XRܳZ
        /// </summary>
        public DelegateCommand BtBackCommand
        {
            get { return m_btBackCommand; }
        }

        /// <summary>
        /// {NےʂŎgI{^̃C^[t[XRܳI Zi
        /// <para>
        /// I̍sӖ͊|Ὡ MessageBoxŊmFs
        /// </para>
        /// </summary>
        public DelegateCommand BtCloseCommand
        {
            get { return m_btCloseCommand; }
        }
        #endregion

        #region WbN
        /// <summary>
        /// ͒l͎ނ̒l̎ނ̃R}hÖ^̓{^̃C^[t[XRܳƂ̃o[Ǘ
        /// </summary>
        /// <para>
        /// Iꂽ͒l̎ނɂĐؑւlꍇɉꍇ蕪
        /// </para>
        /// <param name="value">IꂽKʂ̍̓\̒lɗp</param>
        private void ButtonTypeInDataCommand(string value)
        {
            // The raw selection is stored before it is parsed, so TypeInData is already updated
            // when the helpers below read it.
            m_propertyDataManagement.TypeInData = value;

            // Convert.ToInt32 parses the string, so a non-numeric value throws FormatException;
            // "0" selects range input, any other number selects digit input.
            if (Convert.ToInt32(value).Equals(0))
            {
                // g͈̓̓|[gɈڍs邽߂̏
                EndRangeInPortToUseSignal(EndRangeInPort);
                // ݒ傤Ƃ|[gɐݒ񎝂
                CalcEndNoInPort();

                // Ù[Ĕ͈̓̓|[gϐZbg
                TransitePage(Properties.Resources.RangeInPortIdentifier);
            }
            else
            {
                // ݒ傤Ƃ|[gɐݒ񎝂
                CalcEndNoInPort();

                // Ù[ĐlԂ̓|[gϐZbg
                TransitePage(Properties.Resources.DigitInPortIdentifier);
            }
        }

        /// <summary>
        /// {NےʂŎg|̓{^̃C^[t[XRܳy[WJtH[h̎{B^C~OɓMessageBoxłGs
        /// </summary>
        private void ButtonDigitInPortCommand()
        {
            string errorMessage;

            // f[^Im
            errorMessage = TextStartInPortLostFocus();
            // An empty string means the check passed; any other text is shown to the user and the
            // page does not advance.
            if (errorMessage != string.Empty)
            {
                // M[h̓&o[Ԃ͓̓⍇͂̑D揇̊֌WŃybWJ
                MessageBox.Show(errorMessage, Resources.CaptionErrorDialog);
                // The start port is checked before the digit field, so only the start port's error
                // is shown while both are wrong.
                return;
            }

            // |[gIԕ̓`FbN
            errorMessage = TextDigitInPortLostFocus();
            // CheckDigitInPort validates the digit selection that CalcEndNoInPort uses as an index
            // into DigitInPortList.
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, Resources.CaptionErrorDialog);
                return;
            }

            // Ù[ĂɑJ
            TransitePage(Properties.Resources.DecimalInPortIdentifier);
        }

        /// <summary>
        /// {NےʂŎg͈͓̓͂{^̃C^[t[XRܳy[WJtH[h̎{B^C~OɓMessageBoxłGs
        /// </summary>
        private void ButtonRangeInPortCommand()
        {
            string errorMessage;

            // f[^Im
            errorMessage = TextStartInPortLostFocus();
            // Same order as on the digit page: the start port first, then the range-specific
            // field.
            if (errorMessage != string.Empty)
            {
                // M[h̓&o[Ԃ͓̓⍇͂̑D揇̊֌WŃybWJ
                MessageBox.Show(errorMessage, Resources.CaptionErrorDialog);
                return;
            }
            
            // |[gIԕ̓`FbN
            errorMessage = TextEndInPortLostFocus();
            // The range page validates UseSignal through CheckUseSignal rather than the end port
            // text, since the end port is derived from start and signal count.
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, Resources.CaptionErrorDialog);
                return;
            }

            // Ù[ĂɑJ
            TransitePage(Properties.Resources.DecimalInPortIdentifier);
        }

        /// <summary>
        /// {NےʂŎg|̈ʎwł͈͓̓͂{^̃C^[t[XRܳZȂ
        /// </summary>
        private void ButtonDecimalInPortCommand(string value)
        {
            // Any value is accepted here without a check, and the wizard moves straight to the
            // variable type page.
            m_propertyDataManagement.DecimalInPort = value;

            TransitePage(Properties.Resources.TypeVariableIdentifier);
        }

        /// <summary>
        /// {NےʂŎg͒l͎ނ̒l͎ނI{^̃C^[t[XRܳZ
        /// </summary>
        private void ButtonTypeVariableCommand(string value)
        {
            // Stores the selection and advances to the NoVariable page, whose limits come from
            // GeneratePageList.
            m_propertyDataManagement.TypeVariable = value;

            // [Ĕpꏊ݂鉜ԍݒ̒ʒuݒu
            TransitePage(Properties.Resources.NoVariableIdentifier);
        }

        /// <summary>
        /// {NےʂŎgݒԍυȂやwOO̐̓{^̃C^[t[XRܳZ
        /// </summary>
        private void ButtonNoVariableCommand()
        {
            string errorMessage;

            // f[^Im
            errorMessage = TextNoVariableLostFocus();
            // CheckNoVariable decides whether the number is valid; the page keeps focus and the
            // value remains stored even when it fails.
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, Resources.CaptionErrorDialog);
                return;
            }

            // Y[WJ
            TransitePage(Properties.Resources.NameVariableIdentifier);
        }

        /// <summary>
        /// {NےʂŎgϐ̖wLσRObNX{^̃C^[t[XRܳy[WJtH[h̎{B^C~OɓMessageBoxłGs
        /// </summary>
        private void ButtonNameVariableCommand()
        {
            // Ïvւױ܂Ă邩`FbN
            if (Encoding.Default.GetByteCount(m_propertyDataManagement.NameVariable) > MaxProgramCommentLength)
            {
                // ͒iκqbZ[W|bvAbv\
                MessageBox.Show(Resources.NameVariable_Error001, Resources.CaptionErrorDialog);
                return;
            }

            // Passes WindowCloseBehavior.WindowClose and true to Navigate in place of a page Uri;
            // this step is reached only after the byte-length check passes.
            m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
        }
        #endregion

        #region feBGJ[֐
        #region y[W֘Ap
        /// <summary>
        /// [Js׈BPageData񃆁[UŐ߱ق
        /// <para>
        /// Ȃԕ̓ iԖw͂j[R[hIԌvZǂwŃCX^Xɏl݂ƎɁA
        /// </para>
        /// <para>
        /// ͉̓̊|Ὡ͓̓⍇͂s킹Ȃ
        /// </para>
        /// </summary>
        private void GeneratePageList()
        {
            // The NoVariable page is the only page given real minimum and maximum values; First()
            // throws InvalidOperationException if the property data has no entry with the
            // NoVariable identifier.
            double noVariableMin;
            double noVariableMax;
            noVariableMin = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.NoVariableIdentifier)).First().PropertyMinValue;
            noVariableMax = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.NoVariableIdentifier)).First().PropertyMaxValue;

            // Each key is the identifier that TransitePage and the constructor use to look up a
            // page's Uri, explanation text and button label.
            m_pageData = new Dictionary<String, PageData>();

            // y[W62Ԁu͒l͎ނIvϐǉ
            m_pageData.Add(Resources.TypeInDataIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeInData.xaml", UriKind.Relative), Resources.TypeInDataExplanation_INVR, Resources.ButtonNext, 0d, 0d));

            // y[W26Ԁ|[gԍvϐǉ
            m_pageData.Add(Resources.DigitInPortIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/DigitInPort.xaml", UriKind.Relative), Resources.DigitInPortExplanation_Common, Resources.ButtonNext, 0d, 0d));

            // y[W23Ԁ͈̓|[gԍvϐǉ
            m_pageData.Add(Resources.RangeInPortIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/RangeInPort.xaml", UriKind.Relative), Resources.RangeInPortExplanation_Common, Resources.ButtonNext, 0d, 0d));

            // y[W26Ԁu|vϐǉ
            m_pageData.Add(Resources.DecimalInPortIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/DecimalInPort.xaml", UriKind.Relative), Resources.DecimalInPortExplanation_Common, Resources.ButtonNext, 0d, 0d));

            // y[W88Ԁu͒l͎ނvϐǉ
            m_pageData.Add(Resources.TypeVariableIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeVariable.xaml", UriKind.Relative), Resources.TypeVariableExplanation_INVR, Resources.ButtonNext, 0d, 0d));

            // y[W6Ԁu񃉃àϐǉ
            m_pageData.Add(Resources.NoVariableIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/NoVariable.xaml", UriKind.Relative), Resources.NoVariableExplanation_Common, Resources.ButtonNext, noVariableMin, noVariableMax));

            // y[W22Ԁu񃉃àϐǉ
            m_pageData.Add(Resources.NameVariableIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/NameVariable.xaml", UriKind.Relative), Resources.NameVariableExplanation_Common, Resources.ButtonFinish, 0d, 0d));
        }
        #endregion

        #region {̓_CAOtB[hbZ[W߂p
        /// <summary>
        /// Ὡ͓̓⍇͂sNSvpeBlɉ℞s
        /// <para>
        /// agN[Ԗ͂߂œ͂͋iΏْ̈ɑxbg𔭉΍H̎ŐwƂłȂƂ
        /// </para>
        /// <para>
        /// QéAάẗ͂œ͂͂Ȃàw̎ł
        /// </para>
        /// </summary>
        /// <returns>pPassȔ͂̓ḅMessageBoxꍇ񓝍vpeBϐ߂U</returns>
        private string textBoxEndInPort_LostFocus()
        {
            String returnValue = String.Empty;

            // CheckUseSignal returns the error text for the current signal count, or an empty
            // string when it passes; the null argument is passed through unchanged.
            returnValue = m_propertyDataManagement.CheckUseSignal(null);

            return returnValue;
        }

        /// <summary>
        /// |[glͳꂽuɌĂяo
        /// <para>
        /// Ὡ͓̓⍇͂sNSvpeBlɉ℞s
        /// </para>
        /// </summary>
        /// <returns>pPassȔ͂̓ḅMessageBoxꍇ񓝍vpeBϐ߂U</returns>
        private string textBoxDigitInPort_LostFocus()
        {
            String returnValue = String.Empty;

            // Validates the stored digit selection; the button command treats any non-empty result
            // as an error.
            returnValue = m_propertyDataManagement.CheckDigitInPort(null);

            return returnValue;
        }

        /// <summary>
        /// ݒԍꍇ˖uϐlͳꂽuɌĂяo
        /// <para>
        /// Ὡ͓̓⍇͂sNSvpeBlɉ℞s
        /// </para>
        /// </summary>
        /// <returns>pPassȔ͂̓ḅMessageBoxꍇ񓝍vpeBϐ߂U</returns>
        private string textBoxNoVariable_LostFocus()
        {
            String returnValue = String.Empty;

            // The result is returned unchanged so ButtonNoVariableCommand can show it in a
            // MessageBox.
            returnValue = m_propertyDataManagement.CheckNoVariable(null);

            return returnValue;
        }

        /// <summary>
        /// f[^zuԍlͳꂽuɌĂяo
        /// <para>
        /// Ὡ͓̓⍇͂sNSvpeBlɉ℞s
        /// </para>
        /// </summary>
        /// <returns>pPassȔ͂̓ḅMessageBoxꍇ񓝍vpeBϐ߂U</returns>
        private string textBoxStartInPort_LostFocus()
        {
            String returnValue = String.Empty;

            // Shared by both port pages, so a bad start port blocks both the digit and range
            // paths.
            returnValue = m_propertyDataManagement.CheckStartInPort(null);

            return returnValue;
        }
        #endregion

        #region |[g›sݒ
        /// <summary>
        /// [ĂԎ|[g͈͑̈OɓŎ|ẘ͈͐Ԃp݂s
        /// <para>
        /// ݒ[ԍ͒Ⴍꍇɂ͂̓|[g|[g͈͂|[g̑傫ɔ͈͑̈O }D챣̈Ďo鍕Ȍ₳B
        /// </para>
        /// <para>
        /// ݒ[ԍ傫ꍇ͓|[giݒȗO̒ԍj|[ǵ͈iݒu炡傫Ȕ͈͑͂̈Oɂ̑O
        /// </para>
        /// </summary>
        /// <param name="endRangeInPort">ԍɂ|[gԍ</param>
        private void EndRangeInPortToUseSignal(string endRangeInPort)
        {
            // ̓f[^Ŕ͈̓̂ꍇ܂͖͓͂ݒ̓{ł͂Ȃꍇɂ͂̂܂܂ŖOT݂͈̔͐
            int inputRange;

            // The conversion between end port and signal count applies only to range input; in
            // digit mode UseSignal is left as it is.
            if (Convert.ToInt32(m_propertyDataManagement.TypeInData).Equals(0))
            {
                // Without a start port no count can be derived, so UseSignal is cleared rather
                // than kept from an earlier start.
                if (string.IsNullOrEmpty(m_propertyDataManagement.StartInPort))
                {
                    // ŌʃbZ[WǂK͐ݒƋybp[u͗Ìڍw͏vł
                    m_propertyDataManagement.UseSignal = string.Empty;
                }
                else
                {
                    // With no end port, an existing count is kept and an empty one defaults to a
                    // single signal.
                    if (string.IsNullOrEmpty(endRangeInPort))
                    {
                        // ݒuŏlȂꍇ͐ԍݒōŏlݒǉ̐ݒ
                        if (string.IsNullOrEmpty(m_propertyDataManagement.UseSignal))
                        {
                            // Gives CalcEndNoInPort a count to work with, so start 10 and no end
                            // gives end 10 + 1 - 1 = 10.
                            m_propertyDataManagement.UseSignal = "1";
                        }
                    }
                    else
                    {
                        // Žʔ͈͂0towɂ͍̪茵͍ADɔ͈̓͂1ɍ
                        inputRange = Convert.ToInt32(endRangeInPort) - Convert.ToInt32(m_propertyDataManagement.StartInPort) + 1;

                        // The range counts both ends, so start 10 and end 17 gives 17 - 10 + 1 = 8
                        // signals; end 9 gives 0 and end 5 gives -4, and both fall to the else
                        // branch.
                        if (inputRange > 0)
                        {
                            // Both ports must be numeric strings here, since Convert.ToInt32
                            // throws FormatException on other text.
                            m_propertyDataManagement.UseSignal = Convert.ToString(inputRange);
                        }
                        else
                        {
                            // ʂ0towꍇ0to0̂ɂ
                            m_propertyDataManagement.UseSignal = "1";
                        }
                    }
                }
            }
        }
        #endregion

        #region sݒ
        /// <summary>
        /// ̓ݒgp|[gԍIԂĂ{EndInPortݒ
        /// </summary>
        private void CalcEndNoInPort()
        {
            // |[gݒŏIԂ[ԍꎞϐɕۑ
            int inputPortEndPort;

            // [Ԃ0^̂ۂ`FbN
            if (string.IsNullOrEmpty(m_propertyDataManagement.StartInPort))
            {
                // An empty start port makes the range end "0" and skips the field-bus update, so
                // the digit end port keeps its previous value.
                inputPortEndPort = 0;
                // SetProperty receives the property name, so the range end field is updated under
                // "EndRangeInPort" even though this helper, not the setter, writes the field.
                SetProperty(ref m_endRangeInPort, Convert.ToString(inputPortEndPort), "EndRangeInPort");

                return;
            }

            // g͒l͎ނPԖڂꍇł͒sݒ
            if (Convert.ToInt32(m_propertyDataManagement.TypeInData).Equals(0))
            {
                // ݒꍇ[Ԃv[hԂ̐Ԃ-1
                if (!string.IsNullOrEmpty(m_propertyDataManagement.UseSignal))
                {
                    // The end port is the last of UseSignal consecutive ports starting at
                    // StartInPort; start 10 with UseSignal 8 gives 10 + 8 - 1 = 17.
                    inputPortEndPort = Convert.ToInt32(m_propertyDataManagement.StartInPort) + Convert.ToInt32(m_propertyDataManagement.UseSignal) - 1;
                }
                else
                {
                    // With no count set, the range is taken as the start port alone; the field bus
                    // is then updated with start and end so the allocation view covers exactly
                    // these ports.
                    inputPortEndPort = Convert.ToInt32(m_propertyDataManagement.StartInPort);
                }

                // ݒEndRangeInPort
                SetProperty(ref m_endRangeInPort, Convert.ToString(inputPortEndPort), "EndRangeInPort");

                // tB[hoXXێ镲ؒfз̐ɍ킹ANox
                //  ygei10_100j́i100vj͈͈_PЂΕۂꂪċUzi10vjEgeivkj΍łĂ܂v
                m_stateInPortAllocation.UpDateStateFieldBus(m_propertyDataManagement.StartInPort, m_endRangeInPort);
            }

            // tybgͤ͒l͎ނQԖڂ^̏ꍇ
            else
            {
                // inputPortEndPort := Start + DigitInPort.Item(DigitInPort) * 4 - 1 sݒ
                inputPortEndPort = Convert.ToInt32(m_propertyDataManagement.StartInPort) + Convert.ToInt32(m_digitInPortList[Convert.ToInt32(m_propertyDataManagement.DigitInPort)]) * 4 - 1;

                // EndDigitInPortݒŕԂIԂ͉p\\iyupɕs,͉Ƀvfu[Xkxj
                SetProperty(ref m_endDigitInPort, Convert.ToString(inputPortEndPort), "EndDigitInPort");

                // tybgݒɕK\
                //  ygei10_100j́i100vj͈͈_PЂΕۂꂪċUzi10vjEgeivkj΍łĂ܂v
                m_stateInPortAllocation.UpDateStateFieldBus(m_propertyDataManagement.StartInPort, m_endDigitInPort);
            }
        }
        #endregion
        #endregion
    }
}
