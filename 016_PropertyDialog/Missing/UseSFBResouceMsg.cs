// The SelFunctionBlock message table the SCRV data management names for its SEL command.
namespace SelFunctionBlock.Properties
{
    internal static class UseSFBResouceMsg
    {
        internal const string SelCmdSCRV = "SCRV";
    }
}
