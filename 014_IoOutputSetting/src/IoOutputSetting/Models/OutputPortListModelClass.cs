/*
 * Keeps output port assignments as PortList plus two settings lists, MonitorList and FunctionList,
 * all joined by a ListId drawn from a private counter. A function setting owns one port entry,
 * while a monitor setting owns DataSize consecutive port entries flagged Monitor, so one ID can
 * appear several times in PortList. Getters scan linearly, copy the first match into a
 * caller-supplied setting and report whether it was found. Setters rewrite the settings entry and,
 * for monitors, rebuild all of the owned port entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IoOutputSetting.Models
{
	public class OutputPortListModelClass
	{
		public const Int32 MinPortNumber = 300;
		public const Int32 MaxPortNumber = 599;
		public const Int32 MaxPortListNumber = 603;

		public const Int32 MinExtensionPortNumber = 4000;
		public const Int32 MaxExtensionPortNumber = 6999;
		public const Int32 MaxExtensionPortListNumber = 7007;





		/// <summary>
		/// Each read returns the current counter and advances it, so reading this property has a
		/// side effect; after the increment wraps past Int32.MaxValue the counter restarts at 0.
		/// </summary>
		private Int32 OutputPortListId
		{
			get
			{
				Int32 ret = ListIdCounter;
				ListIdCounter++;
				if (ListIdCounter < 0)
				{
					ListIdCounter = 0;
				}
				return ret;
			}
		}


		private Int32 ListIdCounter = 0;


		public List<ItemsOutputPortClass> PortList { get; set; } = new List<ItemsOutputPortClass>();
		public List<ItemsMonitorDataClass> MonitorList { get; set; } = new List<ItemsMonitorDataClass>();
		public List<ItemsIoFunctionClass> FunctionList { get; set; } = new List<ItemsIoFunctionClass>();


		//ポート番号が範囲外か調べる
		public Boolean CheckPortRange(Int32 portNumber)
		{
			// Accepts 300–599 and 4000–6999; for example 700 fails both checks and returns false.
			if ((portNumber < MinPortNumber) ||
				(portNumber > MaxPortNumber))
			{
				if ((portNumber < MinExtensionPortNumber) ||
					(portNumber > MaxExtensionPortNumber))
				{
					return false;
				}
			}
			return true;
		}


		//指定したポート番号のポートリストのインデックスを返す。
		public Int32 GetPortListIndexFromPortNumber(Int32 portNumber)
		{
			// Returns the position of the first entry with the port, or -1 when none uses it.
			for (Int32 i = 0; i < PortList.Count; i++)
			{
				if (portNumber == PortList[i].PortNumber)
				{
					return i;
				}
			}
			return -1;
		}


		//Idからポート番号を求める
		public Int32 GetPortListPortNumberFromListId(Int32 listId)
		{
			// Monitor entries are appended in ascending port order, so for a monitor ID this
			// yields the start port of its range.
			for (Int32 i = 0; i < PortList.Count; i++)
			{
				if (listId == PortList[i].ListId)
				{
					return PortList[i].PortNumber;
				}
			}
			return -1;
		}


		//IDのポートリストのインデックスを求める。
		public Int32 GetPortListIndexFromListId(Int32 listId)
		{
			for (Int32 i = 0; i < PortList.Count; i++)
			{
				if (listId == PortList[i].ListId)
				{
					return i;
				}
			}
			return -1;
		}


		//IDのポート番号を変更する
		public Boolean SetPortListPortNumberFromListId(Int32 listId, Int32 portNumber, Int32 size)
		{
			Boolean find = false;
			Boolean monitor = false;

			// Walks backward so RemoveAt does not skip entries; all entries with the ID are
			// removed, and the Monitor flag kept is the one on the earliest of them in the list.
			for (Int32 i = PortList.Count - 1; i >= 0; i--)
			{
				if (PortList[i].ListId == listId)
				{
					monitor = PortList[i].Monitor;
					PortList.RemoveAt(i);
					find = true;
				}
			}
			if (find == false)
			{
				return false;
			}

			// Recreates size consecutive ports from portNumber, so port 400 with size 3 appends
			// 400, 401 and 402; a size of 0 or less only removes the ID's ports yet still returns
			// true.
			for (Int32 i = 0; i < size; i++)
			{
				ItemsOutputPortClass pItems = new ItemsOutputPortClass();
				pItems.ListId = listId;
				pItems.PortNumber = portNumber + i;
				pItems.Monitor = monitor;
				PortList.Add(pItems);
			}

			return true;
		}


		//IDのモニタリストのインデックスを求める
		public Int32 GetMonitorListIndexFromListId(Int32 listId)
		{
			for (Int32 i = 0; i < MonitorList .Count; i++)
			{
				if (listId == MonitorList[i].ListId)
				{
					return i;
				}
			}
			return -1;
		}


		//IDのファンクションリストのインデックスを求める
		public Int32 GetFunctionListIndexFromListId(Int32 listId)
		{
			for (Int32 i = 0; i < FunctionList.Count; i++)
			{
				if (listId == FunctionList[i].ListId)
				{
					return i;
				}
			}
			return -1;
		}


		//IDのモニタ設定を取得する
		public Boolean GetMonitorSetting(Int32  listId, ref MonitorDataSetting pSetting)
		{
			// Needs both a port entry and a monitor entry with the ID; the port number is copied
			// first, so it is written to pSetting even when no monitor entry matches and false
			// results.
			foreach (ItemsOutputPortClass item in PortList)
			{
				if (listId == item.ListId)
				{
					pSetting.PortNumber = item.PortNumber;

					foreach (ItemsMonitorDataClass data in MonitorList)
					{
						if (listId == data.ListId)
						{
							pSetting.AxisGroupNumber = data.AxisGroupNumber;
							pSetting.AxisNumber = data.AxisNumber;
							pSetting.FunctionNumber = data.FunctionNumber;
							pSetting.DataSize = data.DataSize;
							pSetting.Pack = data.Pack;
							pSetting.ListId = data.ListId;

							return true;
						}
					}
				}
			}
			return false;
		}



		//IDリストからモニタ設定を取得する
		public Boolean GetMonitorSettingFromList(List<Int32> listId, ref MonitorDataSetting pSetting)
		{
			// Returns true at the first ID, in the given order, that has both a port entry and a
			// monitor entry, and false when none does.
			Boolean find = false;
			for (Int32 i = 0; i < listId.Count; i++)
			{
				{
					foreach (ItemsOutputPortClass item in PortList)
					{
						if (listId[i] == item.ListId)
						{
							pSetting.PortNumber = item.PortNumber;

							foreach (ItemsMonitorDataClass data in MonitorList)
							{
								if (listId[i] == data.ListId)
								{
									pSetting.AxisGroupNumber = data.AxisGroupNumber;
									pSetting.AxisNumber = data.AxisNumber;
									pSetting.FunctionNumber = data.FunctionNumber;
									pSetting.DataSize = data.DataSize;
									pSetting.Pack = data.Pack;
									pSetting.ListId = data.ListId;

									return true;
								}
							}
						}
					}
				}
			}
			return find;
		}



		//モニタ設定をインデックスから取得する
		public Boolean GetMonitorSettingFromIndex(Int32 index, ref MonitorDataSetting pSetting)
		{
			// Index is a position in MonitorList; the port number comes from the first PortList
			// entry carrying that monitor entry's ID.
			if (index >= MonitorList.Count)
			{
				return false;
			}

			foreach (ItemsOutputPortClass item in PortList)
			{
				if (item.ListId == MonitorList[index].ListId)
				{
					pSetting.PortNumber = item.PortNumber;
					pSetting.AxisGroupNumber = MonitorList[index].AxisGroupNumber;
					pSetting.AxisNumber = MonitorList[index].AxisNumber;
					pSetting.FunctionNumber = MonitorList[index].FunctionNumber;
					pSetting.DataSize = MonitorList[index].DataSize;
					pSetting.Pack = MonitorList[index].Pack;
					pSetting.ListId = MonitorList[index].ListId;

					return true;
				}
			}
			return false;
		}


		//ポートNoからIDリストを求める
		public List<Int32> GetListIdFromPortNumber(Int32 portNumber)
		{
			// Collects every ID using the port, so a port covered by several settings yields
			// several IDs.
			List<Int32> ret = new List<Int32>();
			foreach (ItemsOutputPortClass item in PortList)
			{
				if (item.PortNumber == portNumber)
				{
					ret.Add(item.ListId);
				}
			}
			return ret;
		}


		//IDのファンクション設定を取得する
		public Boolean GetFunctionSetting(Int32 listId, ref OutputFunctionSetting pSetting)
		{
			foreach (ItemsIoFunctionClass item in FunctionList)
			{
				if (listId == item.ListId)
				{
					pSetting.FunctionNumber = item.FunctionNumber;
					pSetting.FunctionSelect = item.FunctionSelect;
					pSetting.Pack = item.Pack;
					pSetting.ListId = item.ListId;

					foreach (ItemsOutputPortClass port in PortList)
					{
						if (item.ListId == port.ListId)
						{
							pSetting.PortNumber = port.PortNumber;

							return true;
						}
					}
				}
			}
			return false;
		}


		//ファンクション設定をインデックスから取得する
		public Boolean GetFunctionSettingFromIndex(Int32 index, ref OutputFunctionSetting pSetting)
		{
			if (index >= FunctionList.Count)
			{
				return false;
			}
			pSetting.FunctionNumber = FunctionList[index].FunctionNumber;
			pSetting.FunctionSelect = FunctionList[index].FunctionSelect;
			pSetting.Pack = FunctionList[index].Pack;
			pSetting.ListId = FunctionList[index].ListId;

			foreach (ItemsOutputPortClass port in PortList)
			{
				if (FunctionList[index].ListId == port.ListId)
				{
					pSetting.PortNumber = port.PortNumber;

					return true;
				}
			}
			return false;
		}


		//リストIDからファンクション設定を取得する
		//FunctionSelectが0以外なら、その内容を返す
		//見つかったらtrue
		public Boolean GetFunctionSettingFromList(List<Int32> listId, ref OutputFunctionSetting pSetting)
		{
			// IDs are tried in order and each match overwrites pSetting, so while every
			// FunctionSelect is 0 the last matching ID wins; the first non-zero FunctionSelect
			// returns at once.
			Boolean find = false;
			for (Int32 i = 0; i < listId.Count; i++)
			{
				foreach (ItemsIoFunctionClass item in FunctionList)
				{
					if (listId[i] == item.ListId)
					{
						pSetting.FunctionNumber = item.FunctionNumber;
						pSetting.FunctionSelect = item.FunctionSelect;
						pSetting.Pack = item.Pack;
						pSetting.ListId = item.ListId;

						foreach (ItemsOutputPortClass port in PortList)
						{
							if (item.ListId == port.ListId)
							{
								pSetting.PortNumber = port.PortNumber;

								find = true;
								//polarity(Inverse,Swap)が見つかったら、polarity以外があっても終わる
								if (pSetting.FunctionSelect != 0)
								{
									return true;
								}
							}
						}
					}
				}
			}
			return find;
		}


		//モニタ設定を追加する
		//IDを返す
		public Int32 AddMonitorSetting(MonitorDataSetting pSetting)
		{
			// One ID ties the monitor entry to all of its port entries; for example port 310 with
			// DataSize 2 adds ports 310 and 311 flagged Monitor.
			Int32 id = OutputPortListId;

			for (Int32 i = 0; i < pSetting.DataSize; i++)
			{
				ItemsOutputPortClass pPortItems = new ItemsOutputPortClass();
				pPortItems.ListId = id;
				pPortItems.Monitor = true;
				pPortItems.PortNumber = pSetting.PortNumber + i;
				PortList.Add(pPortItems);
			}

			ItemsMonitorDataClass pMonitorItems = new ItemsMonitorDataClass();
			pMonitorItems.ListId = id;
			pMonitorItems.AxisGroupNumber = pSetting.AxisGroupNumber;
			pMonitorItems.AxisNumber = pSetting.AxisNumber;
			pMonitorItems.FunctionNumber = pSetting.FunctionNumber;
			pMonitorItems.DataSize = pSetting.DataSize;
			pMonitorItems.Pack = pSetting.Pack;
			MonitorList.Add(pMonitorItems);

			return id;
		}


		//モニタ設定を変更する
		public Boolean SetMonitorSetting(Int32 listId, MonitorDataSetting pSetting)
		{
			for (Int32 i = 0; i < MonitorList.Count; i++)
			{
				if (listId == MonitorList[i].ListId)
				{
					MonitorList[i].AxisGroupNumber = pSetting.AxisGroupNumber;
					MonitorList[i].AxisNumber = pSetting.AxisNumber;
					MonitorList[i].FunctionNumber = pSetting.FunctionNumber;
					MonitorList[i].DataSize = pSetting.DataSize;
					MonitorList[i].Pack = pSetting.Pack;

					// Old port entries are removed backward and rebuilt from pSetting.PortNumber,
					// so a changed start port or DataSize takes effect; the rebuilt entries go to
					// the end of PortList.
					for (Int32 n = PortList.Count-1; n >=0; n--)
					{
						if (listId == PortList[n].ListId)
						{
							PortList.RemoveAt(n);
						}
					}

					for (Int32 n = 0; n < pSetting.DataSize; n++)
					{
						ItemsOutputPortClass pPortItems = new ItemsOutputPortClass();
						pPortItems.ListId = listId;
						pPortItems.Monitor = true;
						pPortItems.PortNumber = pSetting.PortNumber + n;
						PortList.Add(pPortItems);
					}

					return true;
				}
			}
			// No monitor entry has the ID, so neither list is changed.
			return false;
		}


		//ファンクション設定を追加する
		//Idを返す
		public Int32 AddFunctionSetting(OutputFunctionSetting pSetting)
		{
			Int32 id = OutputPortListId;

			ItemsOutputPortClass pPortItems = new ItemsOutputPortClass();
			pPortItems.ListId = id;
			// Function ports are flagged non-monitor, and SetPortListPortNumberFromListId carries
			// this flag over when it rebuilds them.
			pPortItems.Monitor = false;
			pPortItems.PortNumber = pSetting.PortNumber;
			PortList.Add(pPortItems);

			ItemsIoFunctionClass pFunctionItems = new ItemsIoFunctionClass();
			pFunctionItems.ListId = id;
			pFunctionItems.FunctionNumber = pSetting.FunctionNumber;
			pFunctionItems.FunctionSelect = pSetting.FunctionSelect;
			pFunctionItems.Pack = pSetting.Pack;
			FunctionList.Add(pFunctionItems);

			return id;
		}


		//ファンクション設定を変更する
		public Boolean SetFunctionSetting(Int32 listId, OutputFunctionSetting pSetting)
		{
			for (Int32 i = 0; i < FunctionList.Count; i++)
			{
				if (listId == FunctionList[i].ListId)
				{
					for (Int32 n = 0; n < PortList.Count; n++)
					{
						if (FunctionList[i].ListId == PortList[n].ListId)
						{
							// Only the first port entry with the ID gets the new number, and
							// unlike the input model no other function entries are adjusted.
							PortList[n].PortNumber = pSetting.PortNumber;

							FunctionList[i].FunctionNumber = pSetting.FunctionNumber;
							FunctionList[i].FunctionSelect = pSetting.FunctionSelect;
							FunctionList[i].Pack = pSetting.Pack;

							return true;
						}
					}
					// The ID exists in FunctionList but has no port entry, so nothing is changed.
					return false;
				}
			}
			return false;
		}




	}
}
