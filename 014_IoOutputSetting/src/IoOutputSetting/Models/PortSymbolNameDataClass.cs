/*
 * Stores symbol names for output and input ports in two lists kept sorted by port number. Each add
 * appends and re-sorts, and each lookup scans from the start, stops once it passes the requested
 * port and returns the empty string when nothing matches.
 */
using System;
using System.Collections.Generic;

namespace IoOutputSetting.Models
{
	public class PortSymbolNameDataClass
	{
		private List<ItemsSymbol> OutputPortSymbolList { get; set; } = new List<ItemsSymbol>();
		private List<ItemsSymbol> InputPortSymbolList { get; set; } = new List<ItemsSymbol>();


		//データをクリア
		public void Clear()
		{
			OutputPortSymbolList.Clear();
			InputPortSymbolList.Clear();
		}


		//出力ポートのシンボルを追加する
		public void AddOutputPortSymbol(Int32 portNumber, String symbol)
		{
			ItemsSymbol items = new ItemsSymbol();
			items.PortNumber = portNumber;
			items.Symbol = symbol;
			OutputPortSymbolList.Add(items);
			// Re-sorting after every add keeps the order the early exit in GetOutputPortSymbol
			// relies on; List.Sort is not stable, so with a duplicate port number which symbol is
			// found first is not fixed.
			OutputPortSymbolList.Sort(delegate (ItemsSymbol a, ItemsSymbol b)
			{
				return a.PortNumber - b.PortNumber;
			});
		}


		//出力ポートのシンボルを取得する
		public String GetOutputPortSymbol(Int32 portNumber)
		{
			// Example: with ports 300 and 305 stored, a lookup of 302 stops at 305 and returns the
			// empty string.
			String symbol = "";
			for (Int32 i = 0; i < OutputPortSymbolList.Count; i++)
			{
				if (OutputPortSymbolList[i].PortNumber == portNumber)
				{
					symbol = OutputPortSymbolList[i].Symbol;
					break;
				}
				//ソートされているため、既に超えていたら終了
				if (OutputPortSymbolList[i].PortNumber > portNumber)
				{
					break;
				}
			}

			return symbol;
		}


		//入力ポートのシンボルを追加する
		public void AddInputPortSymbol(Int32 portNumber, String symbol)
		{
			ItemsSymbol items = new ItemsSymbol();
			items.PortNumber = portNumber;
			items.Symbol = symbol;
			InputPortSymbolList.Add(items);
			// Same re-sort as the output list, needed by the early exit in GetInputPortSymbol.
			InputPortSymbolList.Sort(delegate (ItemsSymbol a, ItemsSymbol b)
			{
				return a.PortNumber - b.PortNumber;
			});
		}


		//入力ポートのシンボルを取得する
		public String GetInputPortSymbol(Int32 portNumber)
		{
			String symbol = "";
			for (Int32 i = 0; i < InputPortSymbolList.Count; i++)
			{
				if (InputPortSymbolList[i].PortNumber == portNumber)
				{
					symbol = InputPortSymbolList[i].Symbol;
					break;
				}
				//ソートされているため、既に超えていたら終了
				if (InputPortSymbolList[i].PortNumber > portNumber)
				{
					break;
				}
			}

			return symbol;
		}


		private class ItemsSymbol
		{
			public Int32 PortNumber { get; set; }
			public String Symbol { get; set; }
		};
	}
}
