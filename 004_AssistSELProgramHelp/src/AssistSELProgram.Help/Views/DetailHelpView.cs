/*
 * Opens each item's detailed XPS help in its own floating dock pane, named after the item key. A
 * second request for the same key activates the existing pane instead of opening another. Each
 * pane owns a DetailHelpViewModel as its DataContext and disposes it when closed, which releases
 * the XPS document. CloseAllDetailHelp removes every such pane from the split or tab group that
 * holds it.
 */
using Infragistics.Windows.DockManager;
using Infragistics.Windows.DockManager.Events;
using Microsoft.Practices.Unity;
using SelCommon.Views;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Help.Views
{
	public class DetailHelpView : ContentPaneEx
	{
		public static void Show(string itemKey, XamDockManager xamDockManager)
		{
			// SingleOrDefault throws if more than one pane carries this name; the cast yields null
			// when the matching pane is not a DetailHelpView.
			var detailHelpView = xamDockManager.GetPanes(PaneNavigationOrder.ActivationOrder).SingleOrDefault(pane => pane.Name == itemKey) as DetailHelpView;
			if (detailHelpView == null) {
				detailHelpView = new DetailHelpView(itemKey);
				var detailHelpSplitPane = new DetailHelpSplitPane();
				detailHelpSplitPane.Panes.Add(detailHelpView);
				xamDockManager.Panes.Add(detailHelpSplitPane);
			}
			else {
				detailHelpView.Activate();
			}
		}

		public static void CloseAllDetailHelp(XamDockManager xamDockManager)
		{
			// Panes whose parent is neither a SplitPane nor a TabGroupPane are left in place.
			foreach (var pane in xamDockManager.GetPanes(PaneNavigationOrder.ActivationOrder).Where(pane => pane is DetailHelpView)) {
				if (pane.Parent is SplitPane splitPane) {
					splitPane.Panes.Remove(pane);
				}
				else if (pane.Parent is TabGroupPane tabGroupPane) {
					tabGroupPane.Items.Remove(pane);
				}
			}
		}

		class DetailHelpSplitPane : SplitPane
		{
			public DetailHelpSplitPane()
			{
				// New detail panes start as floating windows of 850 by 900.
				XamDockManager.SetInitialLocation(this, Infragistics.Windows.DockManager.InitialPaneLocation.DockableFloating);
				XamDockManager.SetFloatingSize(this, new Size(850, 900));
			}
		}

		DetailHelpView(string itemKey)
		{
			DataContext = new ViewModels.DetailHelpViewModel(itemKey);
			// The pane Name is what Show searches by to find an already open pane for this key.
			Name = itemKey;
			var commonResources = new ResourceDictionary {
				Source = new Uri("pack://application:,,,/AssistSELProgram.SelCommon;component/Resources/XamDockManagerResources.xaml", UriKind.RelativeOrAbsolute)
			};
			Resources.MergedDictionaries.Add(commonResources);
			// The style keyed by this type is applied only when the dock resources define one.
			if (commonResources.Contains(this.GetType())) {
				Style = commonResources[this.GetType()] as Style;
			}
			var dictionary = new ResourceDictionary {
				Source = new Uri("pack://application:,,,/AssistSELProgram.SelCommon;component/Resources/CommonResources.xaml", UriKind.RelativeOrAbsolute)
			};
			Resources.MergedDictionaries.Add(dictionary);
			var documentVewer = new DocumentViewer();
			documentVewer.SetBinding(DocumentViewer.DocumentProperty, "Document");
			this.Content = documentVewer;
			this.SetBinding(ContentPane.HeaderProperty, "Header");

			// Kept out of saved layouts and the document host, and removed rather than hidden on
			// close, so the Closed cleanup runs for each pane.
			SaveInLayout = false;
			AllowInDocumentHost = false;
			this.CloseAction = PaneCloseAction.RemovePane;
			this.Closed += DetailHelpView_Closed;
		}

		void DetailHelpView_Closed(object sender, PaneClosedEventArgs e)
		{
			// Unhooking first keeps the view model from being disposed twice if Closed fires
			// again.
			this.Closed -= DetailHelpView_Closed;
			((IDisposable)this.DataContext).Dispose();
		}
	}
}
