/*
 * Builds and caches the categorized list of function block item names for the master controller
 * given at startup. Before the list is first handed out, a fixed set of item names is removed from
 * each category. The list is created on the first read of GetCategories, and that same collection
 * is returned on every later read.
 */
using System;
using System.Collections.ObjectModel;
using Fenrorex.Sel.Property;
using System.Linq;
using SelCommon.Models;

namespace SelCommon.FENROREXCategoriesAndItems
{
    /// <summary>
    /// About categorized function block items.
    /// </summary>
    public class FENROREXItemCategories
    {
        private static Collection<ItemContentsData> _category;

        /// <summary>
        /// Item names removed from each category. Because Enumerable.Except is set-based, the
        /// filtering also drops any duplicate names within a category.
        /// </summary>
        private static Collection<string> ExceptionList = new Collection<string> { "MATH", "SETP", "MPLT", "PTCH" };

        private static FENROREXItemCategories _instance = new FENROREXItemCategories();

        private FENROREXItemCategories()
        {
        }

        /// <summary>
        /// Gets item categories.
        /// </summary>
        public static Collection<ItemContentsData> GetCategories
        {
            get
            {
                if (_category == null)
                {
                    return _category = FilterUnimplemented();
                }

                return _category;
            }
        }

        /// <summary>
        /// Filter unimplemented item.
        /// </summary>
        /// <returns>Filterd item list.</returns>
        private static Collection<ItemContentsData> FilterUnimplemented()
        {
            var list = new Collection<ItemContentsData>();

            try
            {
                list = GenerateItemData.GetItemContentsData(StartupData.MasterControllerNumInByte);
            }
            catch (Exception)
            {
                // If loading the item data throws, the empty collection created above is returned,
                // so callers get no categories rather than an exception.
                return list;
            }

            foreach (var category in list)
            {
                var temp = category.ItemNameList.Except(ExceptionList).ToList();
                category.ItemNameList = new Collection<string>(temp);
            }

            return list;
        }
    }
}
