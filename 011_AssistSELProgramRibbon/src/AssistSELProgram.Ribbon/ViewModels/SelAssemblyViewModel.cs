/*
 * Exposes the name and the version of one SelAssemblyVersion model for binding. Both setters write
 * straight through to that model, and the class raises no change notification.
 */
using Ribbon.Models;

namespace Ribbon.ViewModels
{
    internal class SelAssemblyViewModel
    {
        #region very simple model wrapper
        private SelAssemblyVersion _version { get; set; }

        public string AssemblyName
        {
            get { return this._version.AssemblyName; }
            set { this._version.AssemblyName = value; }
        }

        public string AssemblyVersion
        {
            get { return this._version.AssemblyVersion; }
            set { this._version.AssemblyVersion = value; }
        }
        #endregion



        internal SelAssemblyViewModel(SelAssemblyVersion model)
        {
            this._version = model;
        }
    }
}
