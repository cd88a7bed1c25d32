/*
 * Turns the cached item categories into toolbox display data. For each item name it looks up a
 * localized title, icon, brief text and help document path in the application's merged resource
 * dictionaries, and keeps the results in one static category list. The list is built on a read of
 * CategoryList that finds it empty, then reused. GetItemInfo and the user-defined add, delete and
 * clear methods all work on that list as it stands, so CategoryList must be read first or they
 * find nothing. User-defined items live in the category named by
 * StaticConstants.UserDefCategoryName, held in both its name list and its item data list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using Common;
using Fenrorex.Sel.Property;
using log4net;
using SelCommon.Constants;
using SelCommon.FENROREXCategoriesAndItems;
using SelCommon.Models;
using SelCommon.Views;

namespace SelCommon.FENROREXDisplayAndIconItems
{
    public class FENROREXDisplayIconItems
    {
        private static ILog _log = Logger.GetLogger();

        /// <summary>
        /// Shared by every method here. It starts empty and is filled by CreateItemsDictionary; a
        /// non-empty count is what marks it as built.
        /// </summary>
        private static ObservableCollection<Category> _categoryList = new ObservableCollection<Category>();

        /// <summary>
        /// Set by CreateItemsDictionary from the merged dictionary whose source ends with the
        /// current culture's ItemStrings file. If none matches it stays null, and titles fall back
        /// to the raw item names.
        /// </summary>
        private static ResourceDictionary ItemStringResource;

        private static ResourceDictionary IconImageResource;

        private static ResourceDictionary HelpFileNameResource;

        private static ResourceDictionary HelpBriefsResource;

        /// <summary>
        /// Help folders keyed by two-letter language code, under the application base directory. A
        /// culture not listed here gets an empty help path for every item.
        /// </summary>
        private static readonly ReadOnlyDictionary<string, string> helpXpsPath = new ReadOnlyDictionary<string, string>(
            new Dictionary<string, string>
            {
                { "ja", AppDomain.CurrentDomain.BaseDirectory + @"Document\AssistSelProgram\HelpData\Japanese\" },
                { "en", AppDomain.CurrentDomain.BaseDirectory + @"Document\AssistSelProgram\HelpData\English\" },
                { "zh", AppDomain.CurrentDomain.BaseDirectory + @"Document\AssistSelProgram\HelpData\Chinese\" },
                { "de", AppDomain.CurrentDomain.BaseDirectory + @"Document\AssistSelProgram\HelpData\Deustch\" }
            });
        /// <summary>
        /// Gets the item collection used for the diagram.
        /// </summary>
        public static ObservableCollection<Category> CategoryList
        {
            get
            {
                // A non-empty list has already been built. An empty one triggers a build, which
                // appends to this same static list.
                if ((_categoryList != null) && (_categoryList.Count > 0))
                {
                    return _categoryList;
                }

                // Returns null when the application resources hold no ResourceDictionary under
                // ItemResource, and the list stays empty.
                ResourceDictionary dict = Application.Current.Resources["ItemResource"] as ResourceDictionary;
                if (dict != null)
                {
                    return CreateItemsDictionary(dict);
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the item infomation corresponding to the item name.
        /// </summary>
        /// <param name="itemKey">Item name</param>
        /// <returns>Item infomation</returns>
        public static ItemData GetItemInfo(string itemKey)
        {
            if (string.IsNullOrWhiteSpace(itemKey))
            {
                return null;
            }

            // Searches the static list as it stands, without building it.
            foreach (Category category in _categoryList)
            {
                var items = category.ItemDataCollection.Where(i => itemKey.Equals(i.ItemTitle));

                // A title must match exactly one item within a category. With zero or several
                // matches in one category, the search moves on to the next category.
                if ((items != null) && (items.Count() == 1))
                {
                    return items.First();
                }
            }

            return null;
        }

        /// <summary>
        /// Create the dictionary about the diagram item.
        /// </summary>
        /// <param name="dict">resource dictionary</param>
        /// <returns>diagram item</returns>
        private static ObservableCollection<Category> CreateItemsDictionary(ResourceDictionary dict)
        {
            // Checked again here so that a direct call does not append the categories a second
            // time.
            if ((_categoryList != null) && (_categoryList.Count > 0))
            {
                return _categoryList;
            }

            var collection = dict.MergedDictionaries;
            if (collection == null)
            {
                return null;
            }

            // For example, with a current culture of en, the files looked for end with
            // ItemStrings-en.xaml and HelpBriefs-en.xaml.
            string languageStringResource = string.Format(string.Format("ItemStrings-{0}.xaml", CultureInfo.CurrentCulture.TwoLetterISOLanguageName));
            string languageBriefResource = string.Format(string.Format("HelpBriefs-{0}.xaml", CultureInfo.CurrentCulture.TwoLetterISOLanguageName));

            foreach (var item in collection)
            {
                if ((item != null) && (item.Source != null))
                {
                    string uri = item.Source.OriginalString;
                    if (uri != null)
                    {
                        // Matching is by the end of each source string, with the checks in this
                        // order, so each merged dictionary fills at most one slot. If several
                        // dictionaries match the same slot, the last one wins.
                        if (uri.EndsWith("IconImages.xaml"))
                        {
                            IconImageResource = item;
                        }
                        else if (uri.EndsWith(languageStringResource))
                        {
                            ItemStringResource = item;
                        }
                        else if (uri.EndsWith("HelpFileName.xaml"))
                        {
                            HelpFileNameResource = item;
                        }
                        else if (uri.EndsWith(languageBriefResource))
                        {
                            HelpBriefsResource = item;
                        }
                    }
                }
            }

            // Each category keeps its raw name for lookups such as GetUserDefinedCategory. It
            // shows a localized name only when the string resource holds a string under that raw
            // name.
            foreach (var elem in FENROREXItemCategories.GetCategories)
            {
                var category = elem.CategoryName;
                var categoryDisplay = elem.CategoryName;

                if ((ItemStringResource != null) && ItemStringResource.Contains(elem.CategoryName))
                {
                    var cat = ItemStringResource[elem.CategoryName] as string;
                    if (cat != null)
                    {
                        categoryDisplay = cat;
                    }
                }

                var itemsDataCollection = new ObservableCollection<ItemData>();

                // カテゴリに属するアイテムを格納する
                CreateItemDictionaryItemCollection(elem, itemsDataCollection);

                _categoryList.Add(
                                  new Category
                                  {
                                      // カテゴリ名
                                      ItemCategory = category,
                                      ItemCategoryDisplay = categoryDisplay,
                                      // 分類下にあるアイテムのコレクションを作る
                                      ItemCollection = elem.ItemNameList,
                                      ItemDataCollection = itemsDataCollection
                                  });
            }

            return _categoryList;
        }

        /// <summary>
        /// Add user define diagram item.
        /// </summary>
        /// <param name="id">Id</param>
        /// <param name="itemName">Item name</param>
        /// <param name="itemBrief">Item brief</param>
        public static void AddUserDefineItem(int id, string itemName, string itemBrief)
        {
            var userDefCategoryItem = GetUserDefinedCategory();
            if (userDefCategoryItem == null)
            {
                return;
            }

            // For example, id 3 gives the title UDEF3. The same title goes into both the name list
            // and the item data list, which keeps the two aligned for DeleteUserDefinedItem.
            var userDefName = string.Format("{0}{1}", StaticConstants.UserDefTypeName, id.ToString());
            userDefCategoryItem.ItemCollection.Add(userDefName);
            // The user item is typed UserDef directly and gets no icon or help path, since it does
            // not pass through CreateItemDictionaryItemCollection.
            userDefCategoryItem.ItemDataCollection.Add(new ItemData
            {
                ItemTitleDisplay = itemName,
                DiagramType = DiagramItemType.UserDef,
                ItemTitle = userDefName,
                ItemBrief = itemBrief,
                XpsFilePath = null
            });
        }

        /// <summary>
        /// Remove user defined name from CategoryList.
        /// </summary>
        /// <param name="id">Id</param>
        public static void DeleteUserDefinedItem(int id)
        {
            var userDefCategory = GetUserDefinedCategory();
            if (userDefCategory == null)
            {
                return;
            }

            var userDefName = string.Format("{0}{1}", StaticConstants.UserDefTypeName, id.ToString());
            // A missing name is only logged; the item data list is still searched and cleaned
            // separately.
            if (!userDefCategory.ItemCollection.Remove(userDefName))
            {
                _log.Error("Target remove item name not found.");
            }

            var item = from ud in userDefCategory.ItemDataCollection where ud.ItemTitle == userDefName select ud;
            // Only the first item with this title is removed.
            var target = item.FirstOrDefault();
            if (target == null)
            {
                _log.Error("Target remove item not found.");
                return;
            }

            userDefCategory.ItemDataCollection.Remove(target);
        }

        /// <summary>
        /// Clear user defined item.
        /// </summary>
        public static void ClearUserDefinedItem()
        {
            var userDefCategory = GetUserDefinedCategory();
            if (userDefCategory == null)
            {
                return;
            }

            // Both lists of the user category are emptied; other categories are left as they are.
            userDefCategory.ItemCollection.Clear();
            userDefCategory.ItemDataCollection.Clear();
        }

        /// <summary>
        /// Create a collection of item data included in the category.
        /// </summary>
        /// <param name="data">Data item</param>
        /// <param name="itemDataCollection">Form created list</param>
        private static void CreateItemDictionaryItemCollection(ItemContentsData data, Collection<ItemData> itemDataCollection)
        {
            // Resource lookups use the item key with a fixed prefix. With IFXX, for example, the
            // keys are TitleIFXX, ImageIFXX, BriefIFXX and HelpFileIFXX.
            foreach (string dataKey in data.ItemNameList)
            {
                string itemName = dataKey;
                // 言語にあわせたアイテム名を取り出す
                // リソースに名前情報がないときは、アイテム名を識別名とする
                string itemNameDisplay = dataKey;
                
                if (ItemStringResource != null)
                {
                    // The ResourceDictionary indexer yields null for a missing key. A missing
                    // title therefore keeps the raw item name as display text, and a missing icon
                    // leaves the image null.
                    string item = ItemStringResource["Title" + dataKey] as string;
                    if (item != null)
                    {
                        itemNameDisplay = item;
                    }
                }

                // 対応するアイコン画像を取り出す
                BitmapImage itemBitmap = null;
                if (IconImageResource != null)
                {
                    itemBitmap = IconImageResource["Image" + dataKey] as BitmapImage;
                }

                string itemBrief = string.Empty;
                if ((HelpBriefsResource != null) && HelpBriefsResource.Contains("Brief" + dataKey))
                {
                    itemBrief = HelpBriefsResource["Brief" + dataKey].ToString();
                }

                string xpsPath = string.Empty;
                string helpDir;
                if ((HelpFileNameResource != null) && HelpFileNameResource.Contains("HelpFile" + dataKey)
                    && helpXpsPath.TryGetValue(CultureInfo.CurrentCulture.TwoLetterISOLanguageName, out helpDir))
                {
                    // The help path is the language folder followed directly by the file name from
                    // the resource. Without both a resource entry and a known language, xpsPath
                    // stays an empty string rather than null.
                    xpsPath = helpDir + HelpFileNameResource["HelpFile" + dataKey].ToString();
                }

                itemDataCollection.Add(new ItemData
                {
                    // アイテム名
                    ItemTitle = itemName,
                    ItemTitleDisplay = itemNameDisplay,
                    // 図形種別
                    DiagramType = GetItemType(dataKey),
                    // アイコン図形
                    IconImage = itemBitmap,
                    // 概要説明
                    ItemBrief = itemBrief,
                    // ヘルプ内該当ページのパス
                    XpsFilePath = xpsPath
                });
            }
        }

        /// <summary>
        /// Get UserDefined category item.
        /// </summary>
        /// <returns>Found userdefined category item. if none found, return null.</returns>
        private static Category GetUserDefinedCategory()
        {
            if (_categoryList == null)
            {
                _log.Error("Category list is null.");
                return null;
            }

            // Compares against the raw category name, not the localized display name, so the
            // lookup works in every language. With no match it logs and returns null, and the
            // callers then do nothing.
            var items = from category in _categoryList where category.ItemCategory == StaticConstants.UserDefCategoryName select category;
            var userDefCategoryItem = items.FirstOrDefault();
            if (userDefCategoryItem == null)
            {
                _log.Error("User Category is null.");
                return null;
            }

            return userDefCategoryItem;
        }


        /// <summary>
        /// Get the type of diagram item corresponding to the item name.
        /// </summary>
        /// <param name="item">item</param>
        /// <returns>Item type</returns>
        private static DiagramItemType GetItemType(string item)
        {
            // Names not listed in the switch map to Normal. Only these bare names select a
            // structural type such as a block start or end.
            DiagramItemType itemType = DiagramItemType.Normal;
            switch (item)
            {
                case "DWXX":
                    itemType = DiagramItemType.DwStart;
                    break;
                case "EDDO":
                    itemType = DiagramItemType.DwEnd;
                    break;
                case "LEAV":
                    itemType = DiagramItemType.Leav;
                    break;
                case "ITER":
                    itemType = DiagramItemType.Iter;
                    break;
                case "IFXX":
                    itemType = DiagramItemType.IfStart;
                    break;
                case "EDIF":
                    itemType = DiagramItemType.IfEnd;
                    break;
                case "SLCT":
                    itemType = DiagramItemType.SlStart;
                    break;
                case "EDSL":
                    itemType = DiagramItemType.SlEnd;
                    break;
                case "BGSR":
                    itemType = DiagramItemType.SrStart;
                    break;
                case "EDSR":
                    itemType = DiagramItemType.SrEnd;
                    break;
                case "EXIT":
                    itemType = DiagramItemType.Exit;
                    break;
                case "EXSR":
                    itemType = DiagramItemType.Subroutine;
                    break;
                case "UDEF":
                    itemType = DiagramItemType.UserDef;
                    break;
            }

            return itemType;
        }
    }
}
