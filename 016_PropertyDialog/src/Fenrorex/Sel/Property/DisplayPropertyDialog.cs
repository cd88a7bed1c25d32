/*
 * Opens a modal WPF property editor for one program command and returns the edited values. The
 * method picks, by command name, a PropertyDataManagement type and a matching view model. It loads
 * the caller's PropertyData into the management object and builds the view model over it, together
 * with the shared DataManagement and the window's NavigationService. That view model becomes the
 * window's DataContext. Every such case then jumps into one shared block, which shows the window
 * modally and, if the user accepts, reads the data back through
 * BaseViewModel.PropertyDataManagement.
 */
using Fenrorex.Sel.Property.View;
using Fenrorex.Sel.Property.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using System.Windows.Navigation;

namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// Keeps no state between calls: each call builds and drops its own window, management object
    /// and view model.
    /// </summary>
    static class DisplayPropertyDialog
    {
        #region パブリックメソッド
        /// <summary>
        /// プロパティダイアログを表示する
        /// </summary>
        /// <param name="itemName">項目名称</param>
        /// <param name="propertyData">プロパティアイテム</param>
        /// <param name="typeController">対象コントローラの機種</param>
        /// <param name="dataManagement">3D表示に必要なデータを管理する</param>
        /// <returns>出力したデータリスト</returns>
        [SuppressMessage("Microsoft.Design", "CA1031"), SuppressMessage("Microsoft.Design", "CA1062")]
        public static Collection<PropertyData> DisplayDialog(string itemName, Collection<PropertyData> propertyData, byte typeController, Fenrorex.Common.SelFunctionBlock.DataManagement dataManagement)
        {
            // The catch only rethrows with a bare throw, so callers see the original exception and
            // stack. That can be ArgumentNullException, ArgumentOutOfRangeException, an
            // InvalidCastException from the DataContext cast, or anything raised while the window
            // runs.
            try
            {
                // Only propertyData is checked here, and the check runs before the culture is
                // touched or any window is created.
                if (propertyData == null)
                {
                    throw new ArgumentNullException();
                }

                // Both setters apply to the calling thread, and the UI culture is set equal to the
                // thread's formatting culture. Resource lookups in the window therefore follow the
                // same culture as number and date formatting.
                CultureInfo.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                CultureInfo.CurrentUICulture = Thread.CurrentThread.CurrentCulture;

                // Stays null unless the window is accepted, so null is the result for cancel, for
                // a close without a result, and for commands that have no editor.
                Collection<PropertyData> outPropertyData = null;
                // Acts as the signal for the shared block: an editor case leaves it non-null,
                // while commands listed directly on that block reach it still null.
                NavigationWindow dialog = null;

                // itemName is compared against the EditingContent constants, and a null or unknown
                // name falls to default. Every editor case follows the same order. The window is
                // created first because the view model needs its NavigationService.
                // SetPropertyData fills the management object before the view model receives it.
                // DataContext is set last, and the shared block later reads it back.
                switch (itemName)
                {
                    // For MOVP the window is a CommonDialog, the values live in
                    // MOVPPropertyDataManagement built for typeController, and MOVPViewModel
                    // drives the editing. So an itemName equal to the MOVP constant returns MOVP
                    // data or null.
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_MOVP:
                        dialog = new CommonDialog();
                        MOVPPropertyDataManagement data_MOVP = new MOVPPropertyDataManagement(typeController);
                        data_MOVP.SetPropertyData(propertyData);
                        // The view model receives three things: the filled management object, the
                        // DataManagement passed in by the caller, and the NavigationService of the
                        // window just created.
                        MOVPViewModel dataContextMOVP = new MOVPViewModel(data_MOVP, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextMOVP;
                        // C# forbids falling from one case section into the next, so every editor
                        // case ends with this jump into the shared show-and-collect block instead
                        // of returning on its own.
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_MOVL:
                        dialog = new CommonDialog();
                        MOVLPropertyDataManagement data_MOVL = new MOVLPropertyDataManagement(typeController);
                        data_MOVL.SetPropertyData(propertyData);
                        MOVLViewModel dataContextMOVL = new MOVLViewModel(data_MOVL, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextMOVL;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_MVPS:
                        dialog = new CommonDialog();
                        MVPSPropertyDataManagement data_MVPS = new MVPSPropertyDataManagement(typeController);
                        data_MVPS.SetPropertyData(propertyData);
                        MVPSViewModel dataContextMVPS = new MVPSViewModel(data_MVPS, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextMVPS;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_PATH:
                        dialog = new CommonDialog();
                        PATHPropertyDataManagement data_PATH = new PATHPropertyDataManagement(typeController);
                        data_PATH.SetPropertyData(propertyData);
                        PATHViewModel dataContextPATH = new PATHViewModel(data_PATH, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextPATH;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_ARCH:
                        dialog = new CommonDialog();
                        ARCHPropertyDataManagement data_ARCH = new ARCHPropertyDataManagement(typeController);
                        data_ARCH.SetPropertyData(propertyData);
                        ARCHViewModel dataContextARCH = new ARCHViewModel(data_ARCH, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextARCH;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_MCIR:
                        dialog = new CommonDialog();
                        MCIRPropertyDataManagement data_MCIR = new MCIRPropertyDataManagement(typeController);
                        data_MCIR.SetPropertyData(propertyData);
                        MCIRViewModel dataContextMCIR = new MCIRViewModel(data_MCIR, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextMCIR;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_MARC:
                        dialog = new CommonDialog();
                        MARCPropertyDataManagement data_MARC = new MARCPropertyDataManagement(typeController);
                        data_MARC.SetPropertyData(propertyData);
                        MARCViewModel dataContextMARC = new MARCViewModel(data_MARC, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextMARC;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_PUSH:
                        dialog = new CommonDialog();
                        PUSHPropertyDataManagement data_PUSH = new PUSHPropertyDataManagement(typeController);
                        data_PUSH.SetPropertyData(propertyData);
                        PUSHViewModel dataContextPUSH = new PUSHViewModel(data_PUSH, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextPUSH;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_INPS:
                        dialog = new CommonDialog();
                        INPSPropertyDataManagement data_INPS = new INPSPropertyDataManagement(typeController);
                        data_INPS.SetPropertyData(propertyData);
                        INPSViewModel dataContextINPS = new INPSViewModel(data_INPS, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextINPS;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_INVL:
                        dialog = new CommonDialog();
                        INVLPropertyDataManagement data_INVL = new INVLPropertyDataManagement(typeController);
                        data_INVL.SetPropertyData(propertyData);
                        INVLViewModel dataContextINVL = new INVLViewModel(data_INVL, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextINVL;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_INAD:
                        dialog = new CommonDialog();
                        INADPropertyDataManagement data_INAD = new INADPropertyDataManagement(typeController);
                        data_INAD.SetPropertyData(propertyData);
                        INADViewModel dataContextINAD = new INADViewModel(data_INAD, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextINAD;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_INVR:
                        dialog = new CommonDialog();
                        INVRPropertyDataManagement data_INVR = new INVRPropertyDataManagement(typeController);
                        data_INVR.SetPropertyData(propertyData);
                        INVRViewModel dataContextINVR = new INVRViewModel(data_INVR, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextINVR;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_SVPW:
                        dialog = new CommonDialog();
                        SVPWPropertyDataManagement data_SVPW = new SVPWPropertyDataManagement(typeController);
                        data_SVPW.SetPropertyData(propertyData);
                        SVPWViewModel dataContextSVPW = new SVPWViewModel(data_SVPW, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextSVPW;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_SCRV:
                        dialog = new CommonDialog();
                        SCRVPropertyDataManagement data_SCRV = new SCRVPropertyDataManagement(typeController);
                        data_SCRV.SetPropertyData(propertyData);
                        SCRVViewModel dataContextSCRV = new SCRVViewModel(data_SCRV, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextSCRV;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_PBND:
                        dialog = new CommonDialog();
                        PBNDPropertyDataManagement data_PBND = new PBNDPropertyDataManagement(typeController);
                        data_PBND.SetPropertyData(propertyData);
                        PBNDViewModel dataContextPBND = new PBNDViewModel(data_PBND, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextPBND;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_OUTE:
                        dialog = new CommonDialog();
                        OUTEPropertyDataManagement data_OUTE = new OUTEPropertyDataManagement(typeController);
                        data_OUTE.SetPropertyData(propertyData);
                        OUTEViewModel dataContextOUTE = new OUTEViewModel(data_OUTE, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextOUTE;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_OUTP:
                        dialog = new CommonDialog();
                        OUTPPropertyDataManagement data_OUTP = new OUTPPropertyDataManagement(typeController);
                        data_OUTP.SetPropertyData(propertyData);
                        OUTPViewModel dataContextOUTP = new OUTPViewModel(data_OUTP, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextOUTP;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_OUTD:
                        dialog = new CommonDialog();
                        OUTDPropertyDataManagement data_OUTD = new OUTDPropertyDataManagement(typeController);
                        data_OUTD.SetPropertyData(propertyData);
                        OUTDViewModel dataContextOUTD = new OUTDViewModel(data_OUTD, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextOUTD;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_DWXX:
                        dialog = new CommonDialog();
                        DWXXPropertyDataManagement data_DWXX = new DWXXPropertyDataManagement(typeController);
                        data_DWXX.SetPropertyData(propertyData);
                        DWXXViewModel dataContextDWXX = new DWXXViewModel(data_DWXX, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextDWXX;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_LEAV:
                        dialog = new CommonDialog();
                        LEAVPropertyDataManagement data_LEAV = new LEAVPropertyDataManagement(typeController);
                        data_LEAV.SetPropertyData(propertyData);
                        LEAVViewModel dataContextLEAV = new LEAVViewModel(data_LEAV, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextLEAV;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_ITER:
                        dialog = new CommonDialog();
                        ITERPropertyDataManagement data_ITER = new ITERPropertyDataManagement(typeController);
                        data_ITER.SetPropertyData(propertyData);
                        ITERViewModel dataContextITER = new ITERViewModel(data_ITER, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextITER;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_IFXX:
                        dialog = new CommonDialog();
                        IFXXPropertyDataManagement data_IFXX = new IFXXPropertyDataManagement(typeController);
                        data_IFXX.SetPropertyData(propertyData);
                        IFXXViewModel dataContextIFXX = new IFXXViewModel(data_IFXX, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextIFXX;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_SLCT:
                        dialog = new CommonDialog();
                        SLCTPropertyDataManagement data_SLCT = new SLCTPropertyDataManagement(typeController);
                        data_SLCT.SetPropertyData(propertyData);
                        // SLCT and SLTU use the same SLCTPropertyDataManagement and SLCTViewModel
                        // types. The only difference between the two cases is the last view-model
                        // argument, false here and true for SLTU.
                        SLCTViewModel dataContextSLCT = new SLCTViewModel(data_SLCT, dataManagement, dialog.NavigationService, false);
                        dialog.DataContext = dataContextSLCT;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_SLTU:
                        dialog = new CommonDialog();
                        SLCTPropertyDataManagement data_SLTU = new SLCTPropertyDataManagement(typeController);
                        data_SLTU.SetPropertyData(propertyData);
                        SLCTViewModel dataContextSLTU = new SLCTViewModel(data_SLTU, dataManagement, dialog.NavigationService, true);
                        dialog.DataContext = dataContextSLTU;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EXSR:
                        dialog = new CommonDialog();
                        EXSRPropertyDataManagement data_EXSR = new EXSRPropertyDataManagement(typeController);
                        data_EXSR.SetPropertyData(propertyData);
                        EXSRViewModel dataContextEXSR = new EXSRViewModel(data_EXSR, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextEXSR;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_TIMW:
                        dialog = new CommonDialog();
                        TIMWPropertyDataManagement data_TIMW = new TIMWPropertyDataManagement(typeController);
                        data_TIMW.SetPropertyData(propertyData);
                        TIMWViewModel dataContextTIMW = new TIMWViewModel(data_TIMW, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextTIMW;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_WTIN:
                        dialog = new CommonDialog();
                        WTINPropertyDataManagement data_WTIN = new WTINPropertyDataManagement(typeController);
                        data_WTIN.SetPropertyData(propertyData);
                        WTINViewModel dataContextWTIN = new WTINViewModel(data_WTIN, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextWTIN;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_COUT:
                        dialog = new CommonDialog();
                        COUTPropertyDataManagement data_COUT = new COUTPropertyDataManagement(typeController);
                        data_COUT.SetPropertyData(propertyData);
                        COUTViewModel dataContextCOUT = new COUTViewModel(data_COUT, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextCOUT;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_CFLG:
                        dialog = new CommonDialog();
                        CFLGPropertyDataManagement data_CFLG = new CFLGPropertyDataManagement(typeController);
                        data_CFLG.SetPropertyData(propertyData);
                        CFLGViewModel dataContextCFLG = new CFLGViewModel(data_CFLG, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextCFLG;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_HOME:
                        dialog = new CommonDialog();
                        HOMEPropertyDataManagement data_HOME = new HOMEPropertyDataManagement(typeController);
                        data_HOME.SetPropertyData(propertyData);
                        HOMEViewModel dataContextHOME = new HOMEViewModel(data_HOME, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextHOME;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_AGRP:
                        dialog = new CommonDialog();
                        AGRPPropertyDataManagement data_AGRP = new AGRPPropertyDataManagement(typeController);
                        data_AGRP.SetPropertyData(propertyData);
                        AGRPViewModel dataContextAGRP = new AGRPViewModel(data_AGRP, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextAGRP;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_CALC:
                        // CALC is the one case that builds a CALCDialog instead of a CommonDialog.
                        // It is stored in the NavigationWindow variable, and its NavigationService
                        // is handed to the view model like the others.
                        dialog = new CALCDialog();
                        CALCPropertyDataManagement data_CALC = new CALCPropertyDataManagement(typeController);
                        data_CALC.SetPropertyData(propertyData);
                        CALCViewModel dataContextCALC = new CALCViewModel(data_CALC, dataManagement, dialog.NavigationService);
                        dialog.DataContext = dataContextCALC;
                        goto case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO;
                    // Shared block. Editor cases arrive here by goto with dialog set; the commands
                    // on these labels arrive directly with dialog still null.
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDDO:
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDIF:
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDSL:
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EXIT:
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_BGSR:
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_EDSR:
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_PTCH:
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_SETP:
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_MPLT:
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_TLMT:
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_INCP:
                    case BasePropertyItemManagement.PropertyValue.EditingContent.COMMAND_SAVD:
                        // A null dialog means this command has no editor here, so null is returned
                        // and nothing is shown. GenerateItemData still builds property items for
                        // several of these commands: EDDO, EDIF, EDSL, EXIT, BGSR, EDSR and SAVD.
                        if (dialog == null)
                        {
                            return outPropertyData;
                        }
                        // ShowDialog blocks until the window closes and returns a nullable bool.
                        bool? result = dialog.ShowDialog();

                        // Only an explicit true reads data back: result == true is false for both
                        // false and null, so cancelling and closing the window both return null.
                        if (result == true)
                        {
                            // DataContext is typed object, so every view model assigned above must
                            // derive from BaseViewModel, or this cast throws InvalidCastException.
                            // The result is whatever GetPropertyData returns on the management
                            // object reached through the view model.
                            outPropertyData = ((BaseViewModel)dialog.DataContext).PropertyDataManagement.GetPropertyData();
                        }
                        // Clearing the local reference closes nothing; the window has already
                        // closed by the time ShowDialog returned.
                        dialog = null;
                        return outPropertyData;
                    default:
                        // Reached for a null itemName and for any name without a case; no window
                        // has been created yet at this point.
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion
    }
}
