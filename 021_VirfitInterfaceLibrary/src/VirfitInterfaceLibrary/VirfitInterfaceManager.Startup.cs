using System;
using BriGiDLib;

namespace VirfitInterfaceLibrary
{
    // Start and end of the Virfit service, which IXASimulator calls (ExternalInterfaceClass) and this copy lacked:
    // StartupVirfit creates the service interface that the other members use, TerminateVirfit releases it.
    public partial class VirfitInterfaceManager
    {
        public int StartupVirfit(ref IntPtr handle)
        {
            int result = -1;
            try
            {
                if (VirfitInterface == null)
                {
                    VirfitInterface = new VirfitServiceInterface();
                }
                Handle = handle;
                if (VirfitInterface.CheckServiceAvailable() == 0)
                {
                    result = 0;
                }
            }
            catch (Exception)
            {
                VirfitInterface = null;
                result = -1;
            }
            return result;
        }

        public int TerminateVirfit()
        {
            ReleaseInterface();
            return 0;
        }
    }
}
