/*
 * Supplies an application-info view with three things: the assembly versions of the given item,
 * each wrapped in a SelAssemblyViewModel, the build date as a short date, and the startup language
 * type.
 */
using System;
using System.Collections.ObjectModel;
using Common;
using Common.DialogWindow.ViewModels;
using Common.Helper;
using SelCommon.Models;
using Ribbon.Models;

namespace Ribbon.ViewModels
{
    internal class AppInfoViewModel : BaseViewModel
    {
        #region Properties
        public ObservableCollection<SelAssemblyViewModel> AssemblyCollection => this._assemblyCollection.Value;

        public string UpdateDate { get; }

        public string Language { get; } = StartupData.LanguageType;

        private readonly System.Lazy<ObservableCollection<SelAssemblyViewModel>> _assemblyCollection;
        #endregion

        #region Constructor
        public AppInfoViewModel(AppInfoItem wModel)
        {
            #region AssemblyCollection
            {
                Func<SelAssemblyVersion, SelAssemblyViewModel> viewModelCreator = (model) =>
                {
                    return new SelAssemblyViewModel(model);
                };

                // The wrapped collection is built on the first read of AssemblyCollection, and
                // later reads reuse that same instance.
                this._assemblyCollection = new Lazy<ObservableCollection<SelAssemblyViewModel>>(() =>
                {
                    return new ObservableViewModelCollection<SelAssemblyViewModel, SelAssemblyVersion> (wModel.AssemblyCollection, viewModelCreator);
                });
            }
            #endregion

            // Parses the build-date resource text with the current culture and keeps only the
            // short date. Text that does not parse throws here, so construction fails.
            this.UpdateDate = DateTime.Parse(Common.Properties.Resources.BuildDate).ToShortDateString();
        }
        #endregion
    }
}
