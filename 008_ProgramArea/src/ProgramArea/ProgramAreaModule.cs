/*
 * Prism module that, on Initialize, registers ProgramAreaView with the region named
 * "ProgramAreaRegion".
 */
using Microsoft.Practices.Unity;
using Prism.Events;
using Prism.Modularity;
using Prism.Mvvm;
using Prism.Regions;
using ProgramArea.Models;
using ProgramArea.ViewModels;
using ProgramArea.Views;
using SelCommon;
using SelCommon.Models;
using System.Windows;

namespace ProgramArea
{
    public class ProgramAreaModule : IModule
    {
        IRegionManager _regionManager;

        public ProgramAreaModule(RegionManager regionManager)
        {
            this._regionManager = regionManager;
            return;
        }

        public void Initialize()
        {
            // RegisterViewWithRegion registers the view type for view discovery, so the region
            // builds the view when it appears rather than here.
            this._regionManager.RegisterViewWithRegion("ProgramAreaRegion", typeof(ProgramAreaView));
            return;
        }
    }
}
