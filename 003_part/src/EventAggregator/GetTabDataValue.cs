/*
 * Payload wrapping a list of tab objects; the constructor stores the caller's list reference
 * as-is, not a copy.
 */
using System.Collections.Generic;

namespace EventAggregator
{
    public class GetTabDataValue
    {
        /// <summary>
        /// 色々処理時にアクヒするタブのリスト
        /// </summary>
        public List<object> TabList { get; set; }

        public GetTabDataValue(List<object> tabList)
        {
            TabList = tabList;
        }
    }
}
