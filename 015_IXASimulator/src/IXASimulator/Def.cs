/*
 * Holds the shared constants: the project file name, folder paths for the simulator's data, the
 * names of the files carried over between runs, the system configuration file names for each
 * controller type, and the numeric codes for the controller types. The folder paths are relative
 * and use escaped backslashes, with no drive or root, so a caller must join them to a base
 * directory.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace IXASimulator
{
	public static class Def
	{
		/// <summary>
		/// 各ファイルとフォルダパス設定値
		/// </summary>
		//プロジェクトファイル名
		public const string ProjectFileName = "project.xml";        //プロジェクトファイル

		//コントローラパスのローカルアプリケーションのシミュレータフォルダ。
		public const string Simulatorfolder = "FENROREX\\IXSimulator";
		//コントローラパスのローカルアプリケーションのシミュレータInitファイル格納フォルダ。
		public const string SimulatorfolderInit = "FENROREX\\IXSimulator\\InitData";
		//コントローラパスのローカルアプリケーションのシミュレータパラメータファイル格納フォルダ。
		public const string SimulatorfolderParam = "FENROREX\\IXSimulator\\Parameter";
		//引継ぎファイル名
		public const string ParameterFimeName = "ParaFROM";
		public const string ParameterSys1FimeName = "ParaSys1FROM";
		public const string TableEncoderMotorFimeName = "TblEncMotFROM";

		//RAX用初期ファイル格納パス
		public const string SimulatorfolderInitRAX = "FENROREX\\IXSimulator\\InitData\\RAX";
		//RAXD用初期ファイル格納パス
		public const string SimulatorfolderInitRAXD = "FENROREX\\IXSimulator\\InitData\\RAXD";
		//システムコンフィギュレーションファイル名
		public const string SysConfigFileName = "ParaSysCfgFROM";
		/// <summary>
		/// Each controller type has a plain and a Mng_ system configuration file name; the RAX and
		/// RAXD pairs follow the same pattern with a suffix.
		/// </summary>
		public const string MngSysConfigFileName = "Mng_ParaSysCfgFROM";
		//RAX専用システムコンフィギュレーションファイル名
		public const string SysConfigFileNameRax = "ParaSysCfgFROM_RAX";
		public const string MngSysConfigFileNameRax = "Mng_ParaSysCfgFROM_RAX";
		//RAXD専用システムコンフィギュレーションファイル名
		public const string SysConfigFileNameRaxD = "ParaSysCfgFROM_RAXD";
		public const string MngSysConfigFileNameRaxD = "Mng_ParaSysCfgFROM_RAXD";

		/// <summary>
		/// コントローラタイプ定義
		/// </summary>
		//コントローラの機種。非選択
		public const Int32 TypeXselNON = 0;
		//コントローラの機種。RAXタイプ
		public const Int32 TypeXselRAX = 1;
		//コントローラの機種。RAXDタイプ
		public const Int32 TypeXselRAXD = 2;
	}
}
