/*
 * Holds the title, brief and XPS path of the selected help item as bindable properties that raise
 * change notifications for the view. SetItemKey fills them from the item lookup and ClearItemKey
 * resets them all to null.
 */
using Prism.Mvvm;
using SelCommon.FENROREXDisplayAndIconItems;
using SelCommon.Models;
using System.ComponentModel;
using System.Windows;
using Microsoft.Practices.Unity;

namespace Help.Models
{
	/// <summary>
	/// ヘルプ画面のモデル
	/// </summary>
	public class HelpModel : BindableBase
	{
		public string ItemKey { get; private set; }

		string itemTitle;

		public string ItemTitle {
			get { return itemTitle; }
			private set { SetProperty(ref this.itemTitle, value); }
		}

		string itemBrief;

		public string ItemBrief {
			get { return itemBrief; }
			private set { SetProperty(ref this.itemBrief, value); }
		}

		string itemXpsPath;

		public string ItemXpsPath {
			get { return itemXpsPath; }
			private set { SetProperty(ref this.itemXpsPath, value); }
		}

		public HelpModel(IUnityContainer container)
		{
		}

		public HelpModel()
		{
			// Reading the default metadata of IsInDesignMode yields true only inside a designer,
			// so the sample values never appear at run time.
			if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue) {
				this.ItemTitle = "補間なし移動";
				this.ItemBrief = "指定したポジションに補間なしで移動します。";
				this.ItemXpsPath = "MOVP.xps";
			}
		}

		internal void SetItemKey(string itemKey)
		{
			var info = FENROREXDisplayIconItems.GetItemInfo(itemKey);
			// ItemKey takes the item's ItemTitle rather than the key passed in; a failed lookup
			// sets every property to null through the null-conditional reads.
			this.ItemKey = info?.ItemTitle;
			this.ItemTitle = info?.ItemTitleDisplay;
			this.ItemBrief = info?.ItemBrief;
			this.ItemXpsPath = info?.XpsFilePath;
		}

		internal void ClearItemKey()
		{
			this.ItemKey = null;
			this.ItemTitle = null;
			this.ItemBrief = null;
			this.ItemXpsPath = null;
		}
	}
}
