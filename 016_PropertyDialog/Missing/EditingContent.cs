// Command names of the edit area items (BasePropertyItem.m_itemName): the switch labels of GenerateItemData and
// DisplayPropertyDialog. Their values are the four-letter names the callers pass ("SLTU" from SLCTItem, "EXSR" from 002/010).
namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// The nested static classes give the constants the qualified path
    /// BasePropertyItemManagement.PropertyValue.EditingContent, which callers write in full. The
    /// outer classes hold nothing else here.
    /// </summary>
    internal static class BasePropertyItemManagement
    {
        /// <summary>
        /// PropertyValue adds one level to that path and holds only EditingContent.
        /// </summary>
        internal static class PropertyValue
        {
            /// <summary>
            /// The constants are sorted alphabetically by name, so a new command can be placed by
            /// its letters. The order has no effect on any switch that uses them.
            /// </summary>
            internal static class EditingContent
            {
                /// <summary>
                /// Each value is the four letters after COMMAND_, and all 44 values are distinct,
                /// as switch statements that use them as case labels require. Being const, each
                /// value is compiled into the code that uses it.
                /// </summary>
                internal const string COMMAND_AGRP = "AGRP";
                internal const string COMMAND_ARCH = "ARCH";
                internal const string COMMAND_BGSR = "BGSR";
                internal const string COMMAND_CALC = "CALC";
                internal const string COMMAND_CFLG = "CFLG";
                internal const string COMMAND_COUT = "COUT";
                internal const string COMMAND_DWXX = "DWXX";
                internal const string COMMAND_EDDO = "EDDO";
                internal const string COMMAND_EDIF = "EDIF";
                internal const string COMMAND_EDSL = "EDSL";
                internal const string COMMAND_EDSR = "EDSR";
                internal const string COMMAND_EXIT = "EXIT";
                /// <summary>
                /// A string switch compares with ordinal equality, so a caller's name matches a
                /// label only in this exact upper-case spelling; "exsr" would match nothing.
                /// </summary>
                internal const string COMMAND_EXSR = "EXSR";
                internal const string COMMAND_HOME = "HOME";
                internal const string COMMAND_IFXX = "IFXX";
                internal const string COMMAND_INAD = "INAD";
                internal const string COMMAND_INCP = "INCP";
                internal const string COMMAND_INPS = "INPS";
                internal const string COMMAND_INVL = "INVL";
                internal const string COMMAND_INVR = "INVR";
                internal const string COMMAND_ITER = "ITER";
                internal const string COMMAND_LEAV = "LEAV";
                internal const string COMMAND_MARC = "MARC";
                internal const string COMMAND_MCIR = "MCIR";
                internal const string COMMAND_MOVL = "MOVL";
                internal const string COMMAND_MOVP = "MOVP";
                internal const string COMMAND_MPLT = "MPLT";
                internal const string COMMAND_MVPS = "MVPS";
                internal const string COMMAND_OUTD = "OUTD";
                internal const string COMMAND_OUTE = "OUTE";
                internal const string COMMAND_OUTP = "OUTP";
                internal const string COMMAND_PATH = "PATH";
                internal const string COMMAND_PBND = "PBND";
                internal const string COMMAND_PTCH = "PTCH";
                internal const string COMMAND_PUSH = "PUSH";
                internal const string COMMAND_SAVD = "SAVD";
                internal const string COMMAND_SCRV = "SCRV";
                internal const string COMMAND_SETP = "SETP";
                internal const string COMMAND_SLCT = "SLCT";
                internal const string COMMAND_SLTU = "SLTU";
                internal const string COMMAND_SVPW = "SVPW";
                internal const string COMMAND_TIMW = "TIMW";
                internal const string COMMAND_TLMT = "TLMT";
                internal const string COMMAND_WTIN = "WTIN";
            }
        }
    }
}
