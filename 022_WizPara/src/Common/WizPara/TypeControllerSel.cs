/*
 * Numbers controller types upward in declaration order, starting from Undef at 0, with Max placed
 * last.
 */
namespace Fenrorex.Common.WizPara
{
    public enum TypeControllerSel
    {
        Undef = 0x00,
        SelEG,
        DS,
        SelH,
        XselJK,
        XselJXKX,
        XselPQ,
        TT,
        XselPXQX,
        Ssel,
        Asel,
        Psel,
        Rsv,
        XselRS,
        XselRXSX,
        XselRXDSXD,
        TTA,
        MselPCXPGX,
        MselPCPG,
        XselG4IA,
        XselG4IX,
        XselG4ID,

        /// <summary>
        /// Max follows the last real entry, so its value, 22, equals the number of entries before
        /// it.
        /// </summary>
        Max
    }
}
