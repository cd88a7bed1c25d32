/*
 * Builds a list of name and version pairs for the entry executable and a fixed set of DLLs, filled
 * once by the constructor. The executable entry comes first, taken from its product attribute and
 * assembly version. The DLL entries follow in alphabetical order, read from the file version
 * resources of files in the current working directory. Missing files are logged and skipped, so
 * the collection can hold fewer entries than the list names.
 */
using Prism.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using Common;
using log4net;

namespace Ribbon.Models
{
    public class AppInfoItem : BindableBase
    {
        internal ObservableCollection<SelAssemblyVersion> AssemblyCollection { get; set; } = new ObservableCollection<SelAssemblyVersion>();
        internal string FenrorexIconPath { get; set; } = "";

        private string[] assemblyNames =
        {
            "ItemResource.dll",
            "PropertyDialog.dll",
            "SelFunctionBlock.dll",
            "IFRegLib.dll",
            "TransferValueToName.dll",
            "TroubleShootingData.dll",
        };

        public AppInfoItem()
        {
            // The order matters: the executable entry is added before the DLL entries, so it sits
            // at the top of the collection.
            GetAppAssemblyInfo();
            GetDllVersionInfo();
        }

        #region Get Assembly info

        /// <summary>
        /// Get the version information of exe in which is this dll matters.
        /// </summary>
        internal void GetAppAssemblyInfo()
        {
            // GetEntryAssembly returns null when there is no managed entry assembly; the error is
            // then logged and no executable entry is added.
            Assembly excutingAssembly = Assembly.GetEntryAssembly(); ;
            if (excutingAssembly == null)
            {
                _log.Error("Failed to get assembly information.");
                return;
            }
            AssemblyName aName = excutingAssembly.GetName();
            AssemblyProductAttribute[] product = (AssemblyProductAttribute[])excutingAssembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
            // This reads the first AssemblyProduct attribute, so the entry assembly must carry
            // one. The shown name is that product plus ".exe", not the file name, and the version
            // is the assembly version.
            var assemblyVersion = new SelAssemblyVersion($"{product[0].Product}.exe", GetVersionString(aName.Version.Major, aName.Version.Minor, aName.Version.Build, aName.Version.Revision));
            AssemblyCollection.Add(assemblyVersion);
        }

        /// <summary>
        /// Get the version information of DLL.
        /// </summary>
        internal void GetDllVersionInfo()
        {
            //Return the current working directory.
            string path = Directory.GetCurrentDirectory();
            if (!Directory.Exists(path))
            {
                _log.Error("Failed to get DLL path.");
                return;
            }
            if (assemblyNames == null)
            {
                _log.Error("There are no DLL information.");
                return;
            }
            foreach (var assemblyName in assemblyNames.OrderBy(assemblyName => assemblyName))
            {
                string pathOfAssembyname = System.IO.Path.Combine(path, assemblyName);
                //If the folder does not have DLL, it skips.
                if (File.Exists(pathOfAssembyname) == false)
                {
                    _log.Error("There are no DLL information.");
                    continue;
                }
                // The DLLs use the product version parts from the file resource, not the assembly
                // version used for the executable.
                FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(pathOfAssembyname);
                var assemblyVersion = new SelAssemblyVersion(assemblyName,
                    GetVersionString(fileVersion.ProductMajorPart, fileVersion.ProductMinorPart, fileVersion.ProductBuildPart, fileVersion.ProductPrivatePart));
                AssemblyCollection.Add(assemblyVersion);
            }
        }

        /// <summary>
        /// Make a version string.
        /// </summary>
        private string GetVersionString(int major, int minor, int build, int revision)
        {
            // For example, 1, 2, 3 and 4 give "V.1.2.3.4".
            return $"V.{major}.{minor}.{build}.{revision}";
        }
        #endregion

        static ILog _log = Logger.GetLogger();
    }
}
