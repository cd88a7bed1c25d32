/*
 * Holds a list of reserved port numbers; CheckPort returns true only when the given port is not
 * among them.
 */
using System;
using System.Collections.Generic;

namespace IoOutputSetting.Models
{
	public class ReservedPortClass
	{
		private List<ItemsPortNumberClass> ReservedPortList { get;set;
		} = new List<ItemsPortNumberClass>();


		//予約ポートをクリア
		public void Clear()
		{
			ReservedPortList.Clear();
		}


		//予約ポートを加える
		public void Add(Int32 portNumber)
		{
			// Duplicates are not filtered, so adding a port twice stores it twice.
			ItemsPortNumberClass items = new ItemsPortNumberClass();
			items.PortNumber = portNumber;
			ReservedPortList.Add(items);
		}


		//引き数のポートが予約済みならfalseを返す
		public Boolean CheckPort(Int32 portNumber)
		{
			foreach (ItemsPortNumberClass item in ReservedPortList)
			{
				if (portNumber == item.PortNumber)
				{
					return false;
				}
			}
			return true;
		}


		private class ItemsPortNumberClass
		{
			public Int32 PortNumber { get; set; }

		};
	}
}
