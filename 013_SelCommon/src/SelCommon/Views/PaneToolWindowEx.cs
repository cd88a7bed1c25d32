/*
 * Customizes the dock manager's floating tool windows. Each instance merges a docking resource
 * dictionary from this assembly and takes its caption from the contained content pane.
 */
using System;
using System.Windows;
using Infragistics.Windows.DockManager;

namespace SelCommon.Views
{
    public class PaneToolWindowEx : PaneToolWindow
    {
        public PaneToolWindowEx()
            : base()
        {
            var resourceDictionary = new ResourceDictionary();
            resourceDictionary.Source = new Uri("pack://application:,,,/AssistSELProgram.SelCommon;component/Resources/XamDockManagerResources.xaml", UriKind.RelativeOrAbsolute);
            Resources.MergedDictionaries.Add(resourceDictionary);
            FloatingWindowCaptionSource = FloatingWindowCaptionSource.UseContentPaneCaption;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Any later assignment of another caption source is reverted at once. The reassignment
            // re-enters this method, but that second pass sees UseContentPaneCaption and stops.
            if (e.Property == PaneToolWindow.FloatingWindowCaptionSourceProperty && this.FloatingWindowCaptionSource != FloatingWindowCaptionSource.UseContentPaneCaption)
            {
                this.FloatingWindowCaptionSource = FloatingWindowCaptionSource.UseContentPaneCaption;
            }
        }
    }
}
