/*
 * Lists error codes for pipe commands. None comes first, so it has the value 0 and is what a field
 * of this type holds until it is set.
 */
namespace Fenrorex.Common.WizPara
{
    public enum ErrorCodePipeCommand
    {
        None,
        UndefCommand,
        CheckSum,
        TypeUnit,
        TypePara,
        NoDevice,
        NoPara,
        MismatchReceivePara,
        TypeCmpl,
        WrtParaController,
        WrtParaFrom,
        InqPara,
    }
}
