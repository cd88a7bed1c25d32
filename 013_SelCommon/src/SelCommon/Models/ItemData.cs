/*
 * Describes one selectable item as a bindable model: an internal title, a localized display title,
 * the diagram item kind, an icon, a brief text and a document path. Only ItemTitleDisplay raises
 * change notification, so a bound view refreshes when translated text is reassigned. The other
 * properties are plain auto-properties that views read once.
 */
using SelCommon.Views;
using System.Windows.Media.Imaging;
using Prism.Mvvm;

namespace SelCommon.Models
{
    public class ItemData : BindableBase
    {
        #region private member
        private string _itemTitleDisplay;
        #endregion

        #region Property

        /// <summary>
        /// アイテム名 画面に表示する名称はItemTitleDisplayを参照すること
        /// </summary>
        public string ItemTitle { get; set; }

        /// <summary>
        /// 多言語化対応の表示用の名称
        /// </summary>
        public string ItemTitleDisplay
        {
            get { return this._itemTitleDisplay; }
            set { SetProperty(ref this._itemTitleDisplay, value); }
        }
        
        /// <summary>
        /// ダイアグラムアイテムの種類
        /// </summary>
        public DiagramItemType DiagramType { get; set; }

        /// <summary>
        /// アイテムのアイコン画像(BitmapImage)
        /// </summary>
        public BitmapImage IconImage { get; set; }

        /// <summary>
        /// アイテムの説明
        /// </summary>
        public string ItemBrief { get; set; }

        /// <summary>
        /// Xpsファイルのパス
        /// </summary>
        public string XpsFilePath { get; set; }

        #endregion
    }
}
