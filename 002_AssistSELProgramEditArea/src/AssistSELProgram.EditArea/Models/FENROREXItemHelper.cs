/*
 * Builds a cached list of command names from the category data held by SelCommon, and reads which
 * subroutine number an EXSR item calls. The name list is filled on first read and then reused for
 * the life of the process. The lookup checks the item's type, completion and instance, finds the
 * property by identifier, and converts a string or double value to an int, returning null whenever
 * a step fails.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Fenrorex.Sel.Command;
using Fenrorex.Sel.Common.Events;
using Fenrorex.Sel.Common.Manager;
using Fenrorex.Sel.Common.Utility;
using Fenrorex.Sel.Data.Information;

using Log4net = log4net;

namespace EditArea.Models
{
    /// <summary>
    /// IAI使用時に参照する特殊命令のヘルパークラスです。
    /// </summary>
    public static class FENROREXItemHelper
    {
        private static readonly Log4net.ILog LOG = Common.Logger.GetLogger();
        /// <summary>
        /// Identifier of the property that holds the called subroutine's number.
        /// </summary>
        private static string EXSRSubroutineNumPropertyName = "NoSubRoutine";

        #region FENROREX Item Helper

        static Collection<string> _fenrorexItemCollection = null;

        /// <summary>
        /// IAI使用時 コマンド名コレクションを取得します。
        /// </summary>
        public static Collection<string> FENROREXItemCollection
        {
            get
            {
                // Only a null check guards the fill, so a list that comes out empty still counts
                // as built.
                if (_fenrorexItemCollection == null)
                {
                    _fenrorexItemCollection = new Collection<string>();
                    foreach (Fenrorex.Sel.Property.ItemContentsData item in SelCommon.FENROREXCategoriesAndItems.FENROREXItemCategories.GetCategories)
                    {
                        // Names from each category are appended one after another, in category
                        // order.
                        _fenrorexItemCollection.AddRange(item.ItemNameList);
                    }
                }
                return _fenrorexItemCollection;
            }
        }

        /// <summary>
        /// 指定項目がEXSRを指していたら呼び先を返す
        /// </summary>
        public static int? GetExsrCallingSubroutine(ItemModelBase item)
        {
            if (item == null || item.ItemType != "EXSR" || !item.IsItemPropertyCompleted)
            {
                return null;
            }
            if (item.ItemInstance == null)
            {
                LOG.Error("Item Instance is not assigned to diagram item");
                return null;
            }
            Fenrorex.Sel.Property.PropertyData property = item.ItemInstance.GetPropertyData().FirstOrDefault(lambdaItem => lambdaItem.PropertyIdentifier == EXSRSubroutineNumPropertyName);
            if (property == null || property.Equals(default(Fenrorex.Sel.Property.PropertyData)))
            {
                LOG.Error("Subroutine Number Property not found in the target itemm instance");
                return null;
            }
            if (property.PropertyValue == null)
            {
                return null;
            }
            // String values are parsed, so "12" gives 12 and "abc" gives null.
            if (property.PropertyValue is string)
            {
                if (int.TryParse((string)property.PropertyValue, out int value))
                {
                    return value;
                }
                return null;
            }
            // Any other value is unboxed as a double and truncated, so 3.9 gives 3.
            return (int)(double)property.PropertyValue;
        }
        #endregion
    }
}
