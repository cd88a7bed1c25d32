using System.Reflection;

namespace SelCommon
{
    public static class MiscUtils
    {

        /// <summary>
        /// Get application version string to be saved.
        /// </summary>
        /// <param name="IsForSelProgramSave">a flag whether version is used for SEL program or other</param>
        /// <returns>version string</returns>
		public static string GetAppVersion(bool IsForSelProgramSave = false )
        {
            // Gets assembly
            Assembly assembly = Assembly.GetEntryAssembly();

            // Checks if the assembly exists
            if (assembly == null) { return null;  }

            // Gets version info from assembly
            AssemblyName assemblyName = assembly.GetName();

            // Version string for normal.
            if (!IsForSelProgramSave)
            {
                return assemblyName.Version.ToString();
            }

            // Version string for SEL program.
            if (IsForSelProgramSave )
            {
                int major = assemblyName.Version.Major;
                int minor = assemblyName.Version.Minor;
                int build = assemblyName.Version.Build;
                int revision = assemblyName.Version.Revision;
                return string.Format("{0:X1}{1:X2}{2:X2}{3:X3}", major, minor, build, revision);
            }

            // Never used to come here actually.
            return null;
        }
    }

}
