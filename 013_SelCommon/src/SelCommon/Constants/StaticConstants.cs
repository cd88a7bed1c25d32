using System.Collections.ObjectModel;
using Fenrorex.Common.SelFunctionBlock.Data;
using SelCommon.Models;

namespace SelCommon.Constants
{
    public static class StaticConstants
    {
        /// <summary>
        /// User defined string in Itemtype
        /// </summary>
        public const string UserDefTypeName = "UDEF";
        /// <summary>
        /// Subroutine define string in Itemtype
        /// </summary>
        public const string SubroutineTypeName = "EXSR";

        /// <summary>
        /// Defined data of the connected controller.
        /// </summary>
        private static DefinedControllerData controllerData;

        /// <summary>
        /// Gets the defined data of the connected controller.
        /// </summary>
        public static DefinedControllerData ControllerData
        {
            get
            {
                // Loaded on first access, using StartupData.MasterControllerNumInByte as it is at
                // that moment. Later changes to that value are not seen, because the cached object
                // is returned. If the load gives null, the next access tries again.
                if (controllerData == null)
                {
                    controllerData = DefinedControllerData.LoadDefinedContolloerData(StartupData.MasterControllerNumInByte);
                }

                return controllerData;
            }
        }

        /// <summary>
        /// Gets the maximum number of programs.
        /// </summary>
        public static int ProgramCount
        {
            get
            {
                // Reading ProgramCount triggers the controller data load if it has not happened
                // yet.
                return ControllerData.MaxNoProgram;
            }
        }

        /// <summary>
        /// Program number header
        /// </summary>
        public static readonly string ProgNumberHeader = "Prg";

        /// <summary>
        /// Modified program symbol.
        /// </summary>
        public static readonly string ModifiedSymbol = "*";

        /// <summary>
        /// User Category name.
        /// </summary>
        public static readonly string UserDefCategoryName = "User"; 

        /// <summary>
        /// The match pattern of the controller symbol.
        /// Pattern rules is IA-Controller dedicated.
        /// </summary>
        public static readonly string IAControllerSymbolMatchPattern = @"^([_A-Za-z]|(?=\S)(?![\x00-\x7F]))(\S)*$";

        /// <summary>
        /// The match pattern of the controller symbol.
        /// Pattern rules is XSEL-M/SEL-M dedicated.
        /// </summary>
        public static readonly string XSelMSelControllerSymbolMatchPattern = @"^[_A-Za-z]([_A-Za-z0-9])*$";

        /// <summary>
        /// Motion symbol length limit in IA-controller.
        /// </summary>
        public static readonly int IaMotionSymbolLengthLimit = 40;

        /// <summary>
        /// Motion symbol length limit in XSEL-M/SEL-M.
        /// </summary>
        public static readonly int XSelMSelSymbolLengthLimit = 9;

        /// <summary>
        /// The maximum length limit of a line comment.
        /// </summary>
        public static readonly int MaxLineCommentLength = 56;

        /// <summary>
        /// The maximum length limit of a inline comment.
        /// </summary>
        public static readonly int MaxInlineCommentLength = 32;
        
        /// <summary>
        /// FENROREX Program input file single program extention.
        /// </summary>
        public static readonly string IASingleFileExtention = ".impg";

        /// <summary>
        /// FENROREX Program input all program save file format extention.
        /// </summary>
        public static readonly string IAAllSaveFileExtention = ".impa";

        /// <summary>
        /// FENROREX Program input header ctl.
        /// </summary>
        public static readonly string IAHeaderCtl = "000000DB";
        
        /// <summary>
        /// RSEL program input file single program extention.
        /// </summary>
        public static readonly string RSELSingleFileExtention = ".rspg";

        /// <summary>
        /// RSEL Program input all program save file format extention.
        /// </summary>
        public static readonly string RSELAllSaveFileExtention = ".rspa";

        /// <summary>
        /// RSEL Program input header ctl.
        /// </summary>
        public static readonly string RSELHeaderCtl = "000000DC";
        
        /// <summary>
        /// No show items of command dialog.
        /// </summary>
        public static readonly string[] DialogNoShowItem = { "EXIT" };

        /// <summary>
        /// No show items of toolbox.
        /// </summary>
        public static readonly Collection<string> ToolBoxNoShowItems = new Collection<string> { "BGPD", "EDPD", "BGSR", "EDSR" };

        /// <summary>
        /// Default Sel program directory
        /// </summary>
        public static readonly string SelPrgDir = "\\FENROREX\\SEL-PRG";
        /// <summary>
        /// Program directory
        /// </summary>
        public static readonly string FENROREX_SELPRG_PrjPath = "FENROREX\\SEL-PRG\\Projects";
        /// <summary>
        /// Application option setting file name, set in ApplicationData directory.
        /// </summary>
        public static readonly string ApplicationOptionSettingFileName = "option-config.xml";
        /// <summary>
        /// Edit mode window configuration saved file name
        /// </summary>
        public static readonly string EditModeWindowConfigFileName = "window-config.xml";
        /// <summary>
        /// Edit mode window configuration default file name
        /// </summary>
        public static readonly string EditModeWindowConfigDefaultFileName = "window-config_default.xml";
        /// <summary>
        /// Run mode window configuration saved file name
        /// </summary>
        public static readonly string RunModeWindowConfigFileName = "debug-window-config.xml";
        /// <summary>
        /// Run mode window configuration default file name
        /// </summary>
        public static readonly string RunModeWindowConfigDefaultFileName = "debug-window-config_default.xml";
        /// <summary>
        /// if and loop nest level default value.
        /// </summary>
        public static readonly int IfAndLoopNestLevelDefaultValue = 15;
        /// <summary>
        /// select nest level default value.
        /// </summary>
        public static readonly int SelectNestLeveDefaultvalue = 8;
        
        /// <summary>
        /// block nest level max value.
        /// </summary>
        public static readonly int BlockNestLevelMax = 15;

        /// <summary>
        /// block nest level min value.
        /// </summary>
        public static readonly int BlockNestLevelMin = 2;
       
        /// <summary>
        /// The default value used as the communication timeout.
        /// Unit is seconds.
        /// </summary>
        public static readonly int CommTimeoutDefaultValue = 30;

        /// <summary>
        /// The default value used as the communication timeout.
        /// Unit is seconds.
        /// </summary>
        public static readonly int CommTimeoutLongDefaultValue = 150;

        /// <summary>
        /// The default value used as the task status timeout.
        /// Unit is seconds.
        /// </summary>
        public static readonly int TaskStatusTimeoutDefaultValue = 30;

        /// <summary>
        /// The default value used as the monitor cycle cycle.
        /// </summary>
        public static readonly int MonitorCycleDefaultValue = 500;

        /// <summary>
        /// The max value of the number of subroutines per program.
        /// </summary>
        public static readonly int MaxSubroutineNum = 32;

        /// <summary>
        /// Initial value of subroutine count.
        /// </summary>
        public static readonly int DefaultSubroutineNum = 16;

        /// <summary>
        /// Default value of user define item count.
        /// </summary>
        public static readonly int DefaultUserDefinedItemNum = 25;

        /// <summary>
        /// Max value of user define item count.
        /// </summary>
        public static readonly int MaxUserDefinedItemNum = 99;

        /// <summary>
        /// The maximum number of breakpoints per program.
        /// </summary>
        public static readonly int MaxBreakPointsPerProgram = 10;

        /// <summary>
        /// Undo limit number.
        /// </summary>
        public static readonly int MaxUndoLimit = 30;
        
        /// <summary>
        /// User defined item export or import file name format.
        /// </summary>
        public static readonly string UserDefinedItemFileNameFormat = "UserFunction";
        
        /// <summary>
        /// Program export file format.
        /// </summary>
        public static readonly string ProgramExportFileFormat = "Prg";

        /// <summary>
        /// Program export file extention.
        /// </summary>
        public static readonly string ProgramExportFileExtention = ".sapa";

        /// <summary>
        /// Bitmap main diagram file name.
        /// </summary>
        public static readonly string BitmapMainFileName = "Main";

        /// <summary>
        /// Bitmap subroutine diagram file name.
        /// </summary>
        public static readonly string BitmapSubFileName = "Sub";

        /// <summary>
        /// Bitmap user defined diagram file name.
        /// </summary>
        public static readonly string BitmapUserFileName = "USERDEF";

        /// <summary>
        /// Bitmap file extention.
        /// </summary>
        public static readonly string BitmapFileExtention = ".PNG";

        /// <summary>
        /// Sample Project Storage Location Directory
        /// </summary>
        public static readonly string SampleProjectDir = @".\";
    }
}
