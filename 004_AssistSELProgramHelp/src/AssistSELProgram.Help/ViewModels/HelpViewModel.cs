/*
 * Drives the help panel for one edit type. It listens for item-selection events, ignores those
 * tagged with another edit type, and loads or clears the HelpModel from the rest. The detail
 * command is enabled only while the model has a non-blank XPS path. Running it logs and publishes
 * a request to show detail help for the current key and this edit type.
 */
using EventAggregator;
using Help.Models;
using Help.Views;
using Prism.Commands;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using SelCommon.Enums;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using Microsoft.Practices.Unity;
using Common;

namespace Help.ViewModels
{
	public class HelpViewModel : BindableBase
	{
		public HelpModel Model { get; private set; }

		public DelegateCommand DetailCommand { get; }

		public InteractionRequest<Confirmation> ShowDetailHelpRequest { get; } = new InteractionRequest<Confirmation>();

		IEventAggregator eventAggregator;
		string editType;

		public HelpViewModel(IUnityContainer container, IEventAggregator eventAggregator, EditType editType)
		{
			this.Model = container.Resolve<Models.HelpModel>();
			// ObservesProperty re-queries CanExecute whenever ItemXpsPath changes, so the command
			// follows selections without a manual refresh.
			this.DetailCommand = new DelegateCommand(ExecuteDetailCommand, CanExecuteDetailCommand).ObservesProperty(()=> ((Models.HelpModel)Model).ItemXpsPath);
			this.eventAggregator = eventAggregator;
			this.eventAggregator.GetEvent<SelectHelpItemEvent>().Subscribe(ReceiveSelectedItems);
			// Kept as text because ReceiveSelectedItems compares it with the string EditType
			// carried by events.
			this.editType = editType.ToString();
		}

		public HelpViewModel()
		{
			if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue) {
				this.Model = new Models.HelpModel();
			}
		}

		void ReceiveSelectedItems(SelectHelpItemValue value)
		{
			if (this.editType != value.EditType)
				return;
			// A blank or whitespace key clears the panel instead of attempting a lookup.
			if (!string.IsNullOrWhiteSpace(value.SelectedItemKey)) {
				this.Model.SetItemKey(value.SelectedItemKey);
			}
			else {
				this.Model.ClearItemKey();
			}
		}

		void ExecuteDetailCommand()
		{
			Logger.GetLogger().Info(Common.Properties.Resources.HelpDetailLink);
			this.eventAggregator.GetEvent<ShowDetailHelpEvent>().Publish(new ShowDetailHelpValue(this.editType, this.Model.ItemKey));
		}

		bool CanExecuteDetailCommand()
		{
			return !string.IsNullOrWhiteSpace(this.Model.ItemXpsPath);
		}
	}
}
