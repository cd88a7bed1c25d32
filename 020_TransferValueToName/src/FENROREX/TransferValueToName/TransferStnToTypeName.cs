/*
 * Looks up an actuator type name by reading one fixed-size record from a binary actuator database
 * file. The controller code, with its low four bits masked off, picks the driver kind and the file
 * to read. The file header gives the record count, and STN indexes a record after the header. That
 * record's 64-byte Shift-JIS type field becomes the returned name, and failures report UNKNOWN
 * through the ref parameter with an empty string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
namespace FENROREX.TransferValueToName
{
	/// <summary>STNをもとに型式名へ変換する</summary>
	public class TransferStnToTypeName
	{
		/// <summary>ドライバの種別</summary>
		public enum TypeOfDriver
		{
			/// <summary>種類のわからないドライバを示す</summary>
			UNKNOWN,
			/// <summary>ACサーボ 24V</summary>
			ACSERVO_24V,
			/// <summary>ACサーボ 200V</summary>
			ACSERVO_200V,
			/// <summary>パルスモータ</summary>
			PULSE,
			/// <summary>パルスモータ（BU有効）</summary>
			PULSE_BU,
			/// <summary>DCブラシレス 24V</summary>
			DCBL_24V
		}

		/// <summary>ACサーボ 24V用のアクチュエータ情報ファイル</summary>
		private const string AC24FILE = @".\DB_OFFBRD\AtrDatActuator_24V_AC.oact";

		/// <summary>ACサーボ 200V用のアクチュエータ情報ファイル</summary>
		private const string AC200FILE = @".\DB_OFFBRD\AtrDatActuator_200V_AC.oact";

		/// <summary>パルスモータ用のアクチュエータ情報ファイル</summary>
		private const string PM24FILE = @".\DB_OFFBRD\AtrDatActuator_24V_PM.oact";

		/// <summary>パルスモータ（BU有効）用のアクチュエータ情報ファイル</summary>
		private const string PM24BUFILE = @".\DB_OFFBRD\AtrDatActuator_24V_PM_BU.oact";

		#region コントローラコード
		/// <summary>
		/// Family codes have their low four bits clear, because the switch masks the incoming code
		/// with 0xfff0 before matching; for example, 44633 becomes 44624 (RCON_PC_PCF).
		/// </summary>
		private const ushort CODE_CTL_ALL_NPCON = 44592;
		private const ushort CODE_CTL_ALL_ERC3_CON_RCP6S = 44640;
		private const ushort CODE_CTL_ALL_PCON_CB = 44608;
		private const ushort CODE_CTL_ALL_SCON = 43520;
		private const ushort CODE_CTL_ALL_ACON_CA_CB = 44080;
		private const ushort CODE_CTL_ALL_RCON_SC = 43536;
		private const ushort CODE_CTL_ALL_RCON_DC = 44112;
		private const ushort CODE_CTL_ALL_RCON_PC_PCF = 44624;
		#endregion

		#region ファイル構造体
		private struct AryNoAtrDat
		{
			private UInt16 NoAtrDatLead;
			private UInt16 NoAtrDatStrokeFrst;
			private UInt16 NoDatLinkLoadCrrierToAccVelFrst;
			private UInt16 Rsv;
		}
		/// <summary>アクチュエータ情報のレコード</summary>
		private unsafe struct SAtrDatActuatorOffBrdTune
		{
			/// <summary>
			/// Field order and sizes mirror the on-disk record byte for byte: 64 + 8×2 + 32×2 = 144
			/// bytes, which is the stride used when seeking to a record.
			/// </summary>
			public fixed byte StrType[64];
			private UInt16 NoAtrDatMotor;
			private UInt16 MassSlider;
			private UInt16 DiamtrScrew;
			private UInt16 MrgnScrew;
			private UInt16 MinStroke;
			private UInt16 MaxStroke;
			private UInt16 NoTypeMotion;
			private UInt16 RatedLvLoad;
			private fixed UInt16 dummy[32];
		}
		/// <summary>アクチュエータ情報ファイルのヘッダ</summary>
		private struct SDatPartHeadFileAtrDatActuatorOffBrdTune
		{
			/// <summary>
			/// This layout must match the file header, 4 + 2 + 2 + 6×4 = 32 bytes, which is read in
			/// one block before any record.
			/// </summary>
			private Int32 NoVerFrmtFile;
			private UInt16 NoTypeOrderd;
			private UInt16 NoVerDat;
			/**
				アクチュエータ情報の件数
			**/
			public Int32 QntAtrDatActuator;
			private Int32 QntAtrDatLead;
			private Int32 QntAtrDatStroke;
			private Int32 QntAtrDatMotor;
			private Int32 QntDatLinkLoadCrrierToAccVel;
			private Int32 QntDatInterrlationAccVel;
		}
		#endregion

		/// <summary>アクチュエータの型式名を取得する</summary>
		/// <param name="stn1">STN</param>
		/// <param name="controllerType">コントローラコード</param>
		/// <param name="buen">BU有効</param>
		/// <param name="budo">BU動作</param>
		/// <param name="typeofDriver">ドライバ種別</param>
		/// <returns>型式名。取得できない場合は空文字列</returns>
		public static unsafe string GetActuatorTypeName(UInt32 stn1, UInt16 controllerType, UInt32 buen, UInt32 budo, ref TypeOfDriver typeofDriver)
		{
			string FilePath = string.Empty;

			// Only the low 16 bits of STN serve as the record index.
			stn1 &= 0xffff;
			//ドライバ種別の判定
			switch (controllerType & 0xfff0)
			{
				case CODE_CTL_ALL_NPCON:
				case CODE_CTL_ALL_PCON_CB:
				case CODE_CTL_ALL_RCON_PC_PCF:
				case CODE_CTL_ALL_ERC3_CON_RCP6S:
					// The BU file is chosen only when buen is exactly 1 and budo is nonzero;
					// otherwise the plain pulse file is used.
					if (buen == 1 && budo > 0)
					{
						FilePath = PM24BUFILE;
						typeofDriver = TypeOfDriver.PULSE_BU;
					}
					else
					{
						typeofDriver = TypeOfDriver.PULSE;
						FilePath = PM24FILE;
					}
					break;
				case CODE_CTL_ALL_SCON:
				case CODE_CTL_ALL_RCON_SC:
					typeofDriver = TypeOfDriver.ACSERVO_200V;
					FilePath = AC200FILE;
					break;
				case CODE_CTL_ALL_ACON_CA_CB:
					typeofDriver = TypeOfDriver.ACSERVO_24V;
					FilePath = AC24FILE;
					break;
				case CODE_CTL_ALL_RCON_DC:
					typeofDriver = TypeOfDriver.DCBL_24V;
					// DC brushless has no database file here, so it returns an empty string but
					// keeps DCBL_24V instead of reaching the UNKNOWN reset below.
					return String.Empty;
				default:
					typeofDriver = TypeOfDriver.UNKNOWN;
					FilePath = String.Empty;
					break;
			}
			if (FilePath == String.Empty)
			{
				typeofDriver = TypeOfDriver.UNKNOWN;
				return String.Empty;
			}
			try
			{
				FileStream fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read);

				byte[] btBuff = new byte[Marshal.SizeOf(typeof(SDatPartHeadFileAtrDatActuatorOffBrdTune))];
				SDatPartHeadFileAtrDatActuatorOffBrdTune headData = new SDatPartHeadFileAtrDatActuatorOffBrdTune();
				//ヘッダのみ読み込む
				fs.Read(btBuff, 0, Marshal.SizeOf(typeof(SDatPartHeadFileAtrDatActuatorOffBrdTune)));

				unsafe
				{
					fixed (byte* p = btBuff)
					{
						// The raw bytes are reinterpreted as the header struct, so the struct
						// layout must match the file.
						headData = *((SDatPartHeadFileAtrDatActuatorOffBrdTune*)p);
					}
				}

				//STNが件数を超える場合は取得できない
				if (headData.QntAtrDatActuator <= stn1)
				{
					// Valid indices run from 0 to count−1; with 5 records, an STN of 5 or higher
					// ends here with the stream closed.
					fs.Close();
					fs.Dispose();
					typeofDriver = TypeOfDriver.UNKNOWN;
					return String.Empty;
				}


				//レコードの読み込み

				btBuff = new byte[Marshal.SizeOf(typeof(SAtrDatActuatorOffBrdTune))];
				// The seek is relative to the position after the header, so STN 2 lands at 32 +
				// 2×144 = 320 bytes from the start of the file.
				fs.Seek(stn1 * Marshal.SizeOf(typeof(SAtrDatActuatorOffBrdTune)), SeekOrigin.Current);
				fs.Read(btBuff, 0, Marshal.SizeOf(typeof(SAtrDatActuatorOffBrdTune)));

				SAtrDatActuatorOffBrdTune Read = new SAtrDatActuatorOffBrdTune();

				unsafe
				{
					fixed (byte* p = btBuff)
					{
						Read = *((SAtrDatActuatorOffBrdTune*)p);
					}
				}

				// Shift-JIS（CP932）のバイト配列

				byte[] btShiftJIS = new byte[64];

				// Marshalクラスを使って、アドレスからバイトコピー。

				Marshal.Copy((System.IntPtr)Read.StrType, btShiftJIS, 0, 64);

				// 文字列へ変換

				string stringSJIS = Encoding.GetEncoding("shift_jis").GetString(btShiftJIS);

				// 末尾のNULを削除

				stringSJIS = stringSJIS.TrimEnd('\0');

				// '(' 以降を削除

				int end = stringSJIS.IndexOf('(');

				// Requiring end > 0 leaves a name that starts with '(' intact; for "ABC(X)", end
				// is 3 and the result is "ABC".
				if (end > 0)
					stringSJIS = stringSJIS.Remove(end);

				fs.Close();
				fs.Dispose();

				return stringSJIS;

			}
			catch (FileNotFoundException)
			{
				// FileNotFoundException derives from IOException, so this clause gives the same
				// result as the next one; exceptions of any other type propagate to the caller.
				typeofDriver = TypeOfDriver.UNKNOWN;
				return String.Empty;
			}
			catch (IOException)
			{
				typeofDriver = TypeOfDriver.UNKNOWN;
				return String.Empty;
			}
			catch (SecurityException)
			{
				typeofDriver = TypeOfDriver.UNKNOWN;
				return String.Empty;
			}
		}
	}
}
