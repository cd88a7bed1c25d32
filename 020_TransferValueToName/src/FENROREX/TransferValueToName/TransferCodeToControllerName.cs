/*
 * Maps a 16-bit controller code to a short controller name with a single switch, where several
 * codes share each name and any code not listed yields an empty string.
 */
using System;

namespace FENROREX.TransferValueToName
{
	/// <summary>コードをもとにコントローラ名を返す</summary>
	public class TransferCodeToControllerName
	{
		/// <summary>コードからコントローラ名を取得する</summary>
		/// <param name="code">コード</param>
		/// <returns>コントローラ名。該当しない場合は空文字列</returns>
		public static string GetControllerName(ushort code)
		{
			switch (code)
			{
				case 41992:
				case 41994:
					return "MSCON";
				case 41995:
				case 41997:
					return "MCON";
				// A second code pair also returns MSCON, so one name can come from more than one
				// case group.
				case 43526:
				case 43528:
					return "MSCON";
				case 44090:
				case 44091:
					return "MACON";
				case 44122:
				case 44123:
					return "MDCON";
				case 44618:
				case 44619:
				case 44620:
				case 44621:
					return "MPCON";
				case 44092:
				case 44093:
					return "AC";
				case 44124:
				case 44125:
					return "DC";
				case 44632:
				case 44634:
					return "PC";
				case 44633:
				case 44635:
					return "PCF";
				case 43540:
				case 43541:
					return "SCON";
				case 43542:
				case 43543:
					return "SC";
				default:
					return String.Empty;
			}
		}
	}
}
