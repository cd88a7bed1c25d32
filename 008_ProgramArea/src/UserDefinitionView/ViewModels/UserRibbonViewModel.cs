/*
 * Ribbon state for the user-definition dialog: whether diagram editing is allowed, fixed at
 * construction, and the caption of the navigation-pane toggle. The caption starts as the close
 * caption. It switches between the close and show captions whenever a ShowUdefNavigationEvent
 * reports whether the pane is active.
 */
using System;
using System.Text;
using Common;
using Common.Globalization;
using EventAggregator;
using Prism.Events;

namespace UserDefinitionView.ViewModels
{
    public class UserRibbonViewModel : BaseViewModel
    {
        public bool CanEditDiagram { get; private set; }

        private string _navigationPaneVisibilityCaption = ResourceService.GetString("NavigationCloseCaption");
        public string NavigationPaneVisibilityCaption
        {
            get { return _navigationPaneVisibilityCaption; }
            private set { SetProperty(ref _navigationPaneVisibilityCaption, value); }
        }

        public UserRibbonViewModel(bool canEditDiagram, IEventAggregator ea)
        {
            this.CanEditDiagram = canEditDiagram;

            // Handled on the UI thread because the handler raises a change on a bound property.
            ea.GetEvent<ShowUdefNavigationEvent>().Subscribe(this.ChangeNavigationButtonCaption, ThreadOption.UIThread);
        }

        private void ChangeNavigationButtonCaption(ShowNavigationValue value)
        {
            // Only a value equal to true selects the close caption; anything else selects the show
            // caption.
            if (value.IsActivity == true)
            {
                this.NavigationPaneVisibilityCaption = ResourceService.GetString("NavigationCloseCaption");
            }
            else
            {
                this.NavigationPaneVisibilityCaption = ResourceService.GetString("NavigationShowCaption");
            }
        }
    }
}
