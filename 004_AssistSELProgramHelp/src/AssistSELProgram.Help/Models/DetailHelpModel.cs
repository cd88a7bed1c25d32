/*
 * Looks up the item data for a key and opens its XPS file read-only, keeping both together until
 * Dispose releases the open document.
 */
using SelCommon.FENROREXDisplayAndIconItems;
using SelCommon.Models;
using System;
using System.IO;
using System.Windows.Xps.Packaging;

namespace Help.Models
{
	public class DetailHelpModel : IDisposable
	{
		public ItemData ItemData { get; }

		public XpsDocument XpsDocument { get; }

		public DetailHelpModel(string itemKey)
		{
			ItemData = FENROREXDisplayIconItems.GetItemInfo(itemKey);
			this.XpsDocument = new XpsDocument(ItemData.XpsFilePath, FileAccess.Read);
		}

		public void Dispose()
		{
			((IDisposable)this.XpsDocument)?.Dispose();
		}
	}
}
