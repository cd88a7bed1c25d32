/*
 * Wraps a DetailHelpModel for one item key and exposes a pane header plus the XPS content as a
 * fixed document sequence; disposing it closes the document.
 */
using Help.Models;
using Common.Globalization;
using System;
using System.Windows.Documents;
using System.Runtime.CompilerServices;

namespace Help.ViewModels
{
	public class DetailHelpViewModel : IDisposable
	{
		DetailHelpModel model;

		/// <summary>
		/// The header joins the item's display title and a localized suffix with a dash.
		/// </summary>
		public string Header => model.ItemData.ItemTitleDisplay + " - " + ResourceService.GetString("HelpDetailTitile");

		public IDocumentPaginatorSource Document => model.XpsDocument.GetFixedDocumentSequence();

		public DetailHelpViewModel(string itemKey)
		{
			model = new DetailHelpModel(itemKey);
		}

		public void Dispose()
		{
			model?.Dispose();
		}
	}
}
