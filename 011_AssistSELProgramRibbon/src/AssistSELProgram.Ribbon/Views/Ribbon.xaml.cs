/*
 * Hosts the ribbon. The constructor resolves RibbonViewModel from the Unity container as the
 * DataContext and subscribes to its static ShowAppInfoRequest. The version button raises that
 * request with a new AppInfoViewModel. The handler shows that view model in a modal AppInfoWindow
 * owned by the window that holds the ribbon.
 */
using Microsoft.Practices.Unity;
using Prism.Interactivity.InteractionRequest;
using Ribbon.Models;
using Ribbon.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Ribbon.Views
{
    /// <summary>
    /// The ribbon (plainest form): its view model is RibbonViewModel; the version button raises ShowAppInfoRequest.
    /// </summary>
    public partial class Ribbon : UserControl
    {
        public Ribbon(IUnityContainer container)
        {
            InitializeComponent();
            DataContext = container.Resolve<RibbonViewModel>();
            RibbonViewModel.ShowAppInfoRequest.Raised += ShowAppInfoRequest_Raised;
        }

        private void AppInfo_Click(object sender, RoutedEventArgs e)
        {
            RibbonViewModel.ShowAppInfoRequest.Raise(new Confirmation { Content = new AppInfoViewModel(new AppInfoItem()) });
        }

        private void ShowAppInfoRequest_Raised(object sender, InteractionRequestedEventArgs e)
        {
            var window = new AppInfoWindow { DataContext = e.Context.Content, Owner = Window.GetWindow(this) };
            window.ShowDialog();
            // The callback runs only after ShowDialog returns, so whoever raised the request
            // continues once the version window is closed.
            e.Callback?.Invoke();
        }
    }
}
