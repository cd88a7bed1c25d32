/*
 * Keeps input port assignments as two lists, PortList and FunctionList, joined by a ListId that
 * AddFunctionSetting draws from a private counter and writes into one entry of each. Lookups scan
 * linearly, match on ListId and copy fields into a caller-supplied InputFunctionSetting, taking
 * the first match, so duplicate IDs or port numbers resolve in list order. SetFunctionSetting also
 * resets selections at fixed FunctionList positions 7, 13 and 14 when an entry with function
 * number 0 is changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IoOutputSetting.Models
{
	public class InputPortListModelClass
	{
		public const Int32 MinPortNumber = 0;
		public const Int32 MaxPortNumber = 299;
		public const Int32 MaxPortListNumber = 303;

		public const Int32 MinExtensionPortNumber = 1000;
		public const Int32 MaxExtensionPortNumber = 3999;
		public const Int32 MaxExtensionPortListNumber = 4007;





		/// <summary>
		/// Each read returns the current counter and advances it, so reading this property has a
		/// side effect; when the increment wraps past Int32.MaxValue the counter restarts at 0.
		/// </summary>
		private Int32 InputPortListId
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


		public List<ItemsInputPortClass> PortList { get; set; } = new List<ItemsInputPortClass>();
		public List<ItemsIoFunctionClass> FunctionList { get; set; } = new List<ItemsIoFunctionClass>();


		//ポート番号が範囲外か調べる
		public bool CheckPortRange(Int32 portNumber)
		{
			// A port is in range if it lies in 0–299 or 1000–3999; for example 500 fails both
			// checks and returns false.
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
			// Returns the position of the first entry with the port, or -1 when no entry uses it.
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
			for (Int32 i = 0; i < PortList.Count; i++)
			{
				if (listId == PortList[i].ListId)
				{
					return PortList[i].PortNumber;
				}
			}
			return -1;
		}


		//ポートNoからIDリストを求める
		public List<Int32> GetListIdFromPortNumber(Int32 portNumber)
		{
			// Several IDs can share one port number, so every match is gathered in list order.
			List<Int32> ret = new List<Int32>();
			foreach (ItemsInputPortClass item in PortList)
			{
				if (item.PortNumber == portNumber)
				{
					ret.Add(item.ListId);
				}
			}
			return ret;
		}


		//IDのポートを変更する
		public bool SetPortListPortNumberFromListId(Int32 listId, Int32 portNumber)
		{
			Boolean find = false;

			// Scans backward so RemoveAt does not shift entries still to be visited; every entry
			// with the ID is removed, and one replacement is appended at the end, which moves the
			// entry's position in PortList.
			for (Int32 i = PortList.Count - 1; i >= 0; i--)
			{
				if (PortList[i].ListId == listId)
				{
					PortList.RemoveAt(i);
					find = true;
				}
			}
			// An unknown ID leaves PortList unchanged and adds nothing.
			if (find == false)
			{
				return false;
			}

			ItemsInputPortClass pItems = new ItemsInputPortClass();
			pItems.ListId = listId;
			pItems.PortNumber = portNumber;
			PortList.Add(pItems);

			return true;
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


		//IDのファンクション設定を取得する
		public Boolean GetFunctionSetting(Int32 listId, ref InputFunctionSetting pSetting)
		{
			foreach (ItemsIoFunctionClass item in FunctionList)
			{
				if (listId == item.ListId)
				{
					// Function fields are copied before the port is looked up, so pSetting can be
					// partly overwritten even when false is returned because no port entry has the
					// ID.
					pSetting.FunctionNumber = item.FunctionNumber;
					pSetting.FunctionSelect = item.FunctionSelect;
					pSetting.Pack = item.Pack;
					pSetting.ListId = item.ListId;

					foreach (ItemsInputPortClass port in PortList)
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
		public Boolean GetFunctionSettingFromIndex(Int32 index, ref InputFunctionSetting pSetting)
		{
			// Index is a position in FunctionList, not a ListId.
			if (index >= FunctionList.Count)
			{
				return false;
			}
			pSetting.FunctionNumber = FunctionList[index].FunctionNumber;
			pSetting.FunctionSelect = FunctionList[index].FunctionSelect;
			pSetting.Pack = FunctionList[index].Pack;
			pSetting.ListId = FunctionList[index].ListId;

			foreach (ItemsInputPortClass port in PortList)
			{
				if (FunctionList[index].ListId == port.ListId)
				{
					pSetting.PortNumber = port.PortNumber;

					return true;
				}
			}
			return false;
		}


		//IDリストからファンクション設定を取得する
		//FunctionSelectが0以外なら、その内容を返す
		//見つかったらtrue
		public Boolean GetFunctionSettingFromList(List<Int32> listId, ref InputFunctionSetting pSetting)
		{
			// IDs are tried in the given order and each match overwrites pSetting, so while every
			// FunctionSelect is 0 the last matching ID wins; the first match with a non-zero
			// FunctionSelect returns at once.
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

						foreach (ItemsInputPortClass port in PortList)
						{
							if (item.ListId == port.ListId)
							{
								pSetting.PortNumber = port.PortNumber;

								find = true;
								//polarity(Inverse,Swap)が見つかったら、polarity以外があっても終わる
								if (pSetting.FunctionSelect != 0)
								{
									return find;
								}
							}
						}
					}
				}
			}
			return find;
		}


		//ファンクション設定を追加する
		//Idを返す
		public Int32 AddFunctionSetting(InputFunctionSetting pSetting)
		{
			// One ID is drawn and written into both the port and the function entry, which is what
			// the ListId joins in the other methods depend on.
			Int32 id = InputPortListId;

			ItemsInputPortClass pPortItems = new ItemsInputPortClass();
			pPortItems.ListId = id;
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
		public Boolean SetFunctionSetting(Int32 listId, InputFunctionSetting pSetting)
		{
			for (Int32 i = 0; i < FunctionList.Count; i++)
			{
				if (listId == FunctionList[i].ListId)
				{
					for (Int32 n = 0; n < PortList.Count; n++)
					{
						if (FunctionList[i].ListId == PortList[n].ListId)
						{
							// Only the first port entry with the ID gets the new number, and the
							// function fields change only when such a port entry exists.
							PortList[n].PortNumber = pSetting.PortNumber;

							FunctionList[i].FunctionNumber = pSetting.FunctionNumber;
							FunctionList[i].FunctionSelect = pSetting.FunctionSelect;
							FunctionList[i].Pack = pSetting.Pack;

							//Dオペと同時にはONできない
							if (pSetting.FunctionNumber == 0)
							{
								//ただし、GPPM入力の分がない場合はチェックしない
								if (FunctionList.Count > (16 - 1))
								{
									// For a FunctionSelect above 2, position 7 value 1 and
									// position 13 value 2 are cleared and position 14 steps down
									// from 2 to 1 or from 1 to 0; otherwise position 7 value 1 is
									// cleared and position 14 goes from 1 to 2 or from 2 to 0.
									if (pSetting.FunctionSelect > 2)
									{
										if (FunctionList[7].FunctionSelect == 1)
										{
											FunctionList[7].FunctionSelect = 0;
										}

										if (FunctionList[13].FunctionSelect == 2)
										{
											FunctionList[13].FunctionSelect = 0;
										}

										if (FunctionList[14].FunctionSelect == 2)
										{
											FunctionList[14].FunctionSelect = 1;
										}
										else if (FunctionList[14].FunctionSelect == 1)
										{
											FunctionList[14].FunctionSelect = 0;
										}
									}
									else
									{
										if (FunctionList[7].FunctionSelect == 1)
										{
											FunctionList[7].FunctionSelect = 0;
										}

										if (FunctionList[14].FunctionSelect == 1)
										{
											FunctionList[14].FunctionSelect = 2;
										}
										else if (FunctionList[14].FunctionSelect == 2)
										{
											FunctionList[14].FunctionSelect = 0;
										}
									}
								}
							}

							return true;
						}
					}
					// The ID exists in FunctionList but has no port entry, so nothing has been
					// changed.
					return false;
				}
			}
			return false;
		}



	}
}
