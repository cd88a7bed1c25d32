/*
 * Holds the field bus port window for outputs and inputs as a start number and a count, and tests
 * whether a port number falls inside it. When a window starting below the main range end runs past
 * it, ports beyond are matched against the extension range instead.
 */
using System;

namespace IoOutputSetting.Models
{
	public class IoFieldBusDataClass {
		public const Int32 OutputMaxPortNumber = 595;
		public const Int32 InputMaxPortNumber = 295;


		public Boolean AutoAllocation { get; set; }


		public Int32 FieldBus_OutputPort_Begin { get; set; } = 300;         //フィールドバス出力用のポート番号(開始番号)
		public Int32 FieldBus_OutputPort_Num { get; set; }             //フィールドバス出力用のポート番号
		public Int32 FieldBus_InputPort_Begin { get; set; }            //フィールドバス入力用のポート番号(開始番号)
		public Int32 FieldBus_InputPort_Num { get; set; }              //フィールドバス入力用のポート番号

		//フィールドバス出力用のポートならTrue
		//6999以下の拡張分も含める
		public Boolean CheckFieldBusOutputPort(Int32 portNumber)
		{
			// A count of zero means no ports are field bus outputs.
			if (FieldBus_OutputPort_Num == 0)
			{
				return false;
			}
			Int32 maxPortNo;
			// Example: begin 590, count 20 ends at 609, past 603, so ports below 603 are checked
			// up to 595 and higher ports up to 4000 + (609 - 596) = 4013.
			if ((FieldBus_OutputPort_Begin < 599) && ((FieldBus_OutputPort_Begin + (FieldBus_OutputPort_Num - 1)) > 603))
			{
				if (portNumber < 603)
				{
					maxPortNo = OutputMaxPortNumber;
				}
				else
				{
					Int32 tmp = FieldBus_OutputPort_Begin + (FieldBus_OutputPort_Num - 1) - (599 - 3);
					maxPortNo = 4000 + tmp;
				}
			}
			else
			{
				// Otherwise the window runs from Begin to Begin + Num - 1, capped at 6999.
				maxPortNo = FieldBus_OutputPort_Begin + (FieldBus_OutputPort_Num - 1);
				if (maxPortNo > 6999)
				{
					maxPortNo = 6999;
				}
			}

			if ((FieldBus_OutputPort_Begin <= portNumber) && (portNumber <= maxPortNo))
			{
				return true;
			}
			return false;
		}


		//フィールドバス入力用のポートならTrue
		public Boolean CheckFieldBusInputPort(Int32 portNumber)
		{
			if (FieldBus_InputPort_Num == 0)
			{
				return false;
			}
			Int32 maxPortNo;
			// Same split for inputs: begin 290, count 20 ends at 309, so ports below 303 are
			// checked up to 295 and higher ones up to 1000 + (309 - 296) = 1013.
			if ((FieldBus_InputPort_Begin < 299) && ((FieldBus_InputPort_Begin + (FieldBus_InputPort_Num - 1)) > 303))
			{
				if (portNumber < 303)
				{
					maxPortNo = InputMaxPortNumber;
				}
				else
				{
					Int32 tmp = FieldBus_InputPort_Begin + (FieldBus_InputPort_Num - 1) - (299 - 3);
					maxPortNo = 1000 + tmp;
				}
			}
			else
			{
				// Otherwise the window is Begin to Begin + Num - 1, capped at 3999.
				maxPortNo = FieldBus_InputPort_Begin + (FieldBus_InputPort_Num - 1);
				if (maxPortNo > 3999)
				{
					maxPortNo = 3999;
				}
			}

			if ((FieldBus_InputPort_Begin <= portNumber) && (portNumber <= maxPortNo))
			{
				return true;
			}
			return false;
		}
	}
}
