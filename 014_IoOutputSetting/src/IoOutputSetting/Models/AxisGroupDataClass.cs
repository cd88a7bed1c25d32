/*
 * Records which of 8 axis groups by 8 axes are selected as bits of one 64-bit mask, and maps
 * between a (group, axis) pair and its rank among the set bits. SetData turns bits on, and
 * GetIndex and GetAxisDataFromIndex convert both ways by counting set bits in ascending bit order,
 * so existing indices shift whenever a lower bit is added.
 */
using System;

namespace IoOutputSetting.Models
{
	public class AxisGroupDataClass
	{
		private UInt64 AxisBitData { get; set; }


		//クリア
		public void Clear()
		{
			AxisBitData = 0;
		}


		//データを設定する
		public Boolean SetData(Int32 axisGroupNumber, Int32 axisNumber)
		{
			if ((axisGroupNumber < 1) || (axisGroupNumber > 8) || (axisNumber < 1) || (axisNumber > 8))
			{
				return false;
			}
			axisGroupNumber--;
			axisNumber--;
			// Bit position is (group-1)*8 + (axis-1); for example group 2, axis 3 gives bit 10.
			Int32 bitpos = (axisGroupNumber * 8) + axisNumber;
			AxisBitData |=  ((UInt64)0x0000000000000001) << bitpos;

			return true;
		}


		//データのインデックスを得る
		public Int32 GetIndex(Int32 axisGroupNumber, Int32 axisNumber)
		{
			if ((axisGroupNumber < 1) || (axisGroupNumber > 8) || (axisNumber < 1) || (axisNumber > 8))
			{
				return -1;
			}
			axisGroupNumber--;
			axisNumber--;
			Int32 bitpos = (axisGroupNumber * 8) + axisNumber;

			// Counts set bits from 0 up to bitpos, giving the pair's zero-based rank; if the
			// pair's own bit is clear, the result is one less than the number of set bits below
			// it, so -1 when there are none.
			Int32 count = -1;
			for (Int32 i = 0; i <= bitpos; i++)
			{
				if ((AxisBitData & (((UInt64)0x0000000000000001) << i)) != 0)
				{
					count ++;
				}
			}

			return count;
		}


		//データのインデックスから元に戻す
		public Boolean GetAxisDataFromIndex(Int32 index , out Int32 axisGroupNumber, out Int32 axisNumber)
		{
			Boolean valid = false;
			// Only indices up to 7 are accepted, and a negative index never matches a count.
			if (index > 7)
			{
				axisGroupNumber = 0;
				axisNumber = 0;
				return valid;
			}

			Int32 count = 0;
			Int32 i = 0;
			for (i=0; i <64; i++)
			{
				if ((AxisBitData & (((UInt64)0x0000000000000001) << i)) != 0)
				{
					if (count == index)
					{
						valid = true;
						break;
					}
					count++;
				}
			}
			// With no match the loop ends with i at 64, so the outputs become group 9, axis 1 and
			// false is returned.
			axisGroupNumber = (i/8)+1;
			axisNumber = (i%8) + 1;

			return valid;
		}


		//有効な軸数を取得
		public Int32 GetValidAxisNum()
		{
			Int32 num = 0;
			for (Int32 i = 0; i < 64; i++)
			{
				if ((AxisBitData & (((UInt64)0x0000000000000001) << i)) != 0)
				{
					num++;
				}
			}
			return num;
		}



		//ビットデータを得る
		public UInt64 GetAxisBitData()
		{
			return AxisBitData;
		}

	}
}
