/*
 * Adds an extension that appends items to a Collection<T> one at a time through Add, so an
 * ObservableCollection raises one notification per item; a null items sequence throws
 * NullReferenceException when enumerated.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace EditArea
{
    /// <summary>
    /// Collection&lt;T&gt; への一括追加（StepDataGenerator, Utility, BaseEditAreaModel ほかが使う）
    /// </summary>
    internal static class CollectionExtensions
    {
        public static void AddRange<T>(this Collection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}
