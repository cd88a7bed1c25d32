namespace IFRegProtocol
{
	/// <summary>
	/// プロトコル定義のエラー情報のクラス
	/// </summary>
	public class ErrorData
	{
		/// <summary>
		/// 使用コマンドの種類
		/// </summary>
		public CommandType command;
		/// <summary>
		/// プロトコルのエラータイプ
		/// </summary>
		public ErrorType errType;
		/// <summary>
		/// SEL関数ブロックのエラー
		/// </summary>
		public int errorNo;
		/// <summary>
		/// サーバーから返却されたエラーデータ1
		/// </summary>
		public uint errData1;
		/// <summary>
		/// サーバーから返却されたエラーデータ2
		/// </summary>
		public uint errData2;
		/// <summary>
		/// コマンドとエラータイプの設定用
		/// </summary>
		public ErrorData(CommandType com, ErrorType type)
		{
			// This overload leaves errorNo, errData1 and errData2 at 0. No constructor sets
			// errData1 or errData2.
			this.command = com;
			this.errType = type;
		}
		/// <summary>
		/// SEL関数ブロックのエラー設定用
		/// </summary>
		public ErrorData(CommandType com, ErrorType type, int errNo)
		{
			// Use this overload for function block errors. The two-argument form leaves errorNo at
			// 0.
			this.command = com;
			this.errType = type;
			this.errorNo = errNo;
		}
	}

	/// <summary>
	/// コマンドタイプ
	/// </summary>
	public enum CommandType
	{
		/// <summary>
		/// 1000 SCIFのバッファサイズ問い合わせ
		/// </summary>
		InqBufSizScif = 1000,

		/// <summary>
		/// 1001 外部入力ポートの論理状態値の問い合わせ
		/// </summary>
		InqPort = 1001,

		/// <summary>
		/// 1002 通信なしの外部入力ポートの論理状態値の設定条件の設定
		/// </summary>
		SetCndSetPort = 1002,

		/// <summary>
		/// 1003 通信なしでの外部入力ポートの論理状態値の設定
		/// </summary>
		CmndSetPort = 1003,

		/// <summary>
		/// 1004  外部入力ポートの論理状態値の設定
		/// </summary>
		SetPortOne = 1004,

		/// <summary>
		/// 1005 デバッグ機能指定固有入力ポートのデータ問い合わせ
		/// </summary>
		InqDbgFltrInPort = 1005,

		/// <summary>
		/// 1006 通信なしのデバッグ機能指定固有入力ポートのデータ設定条件の設定
		/// </summary>
		SetCndSetDbgFltrPort = 1006,

		/// <summary>
		/// 1007 通信なしのデバッグ機能指定固有入力ポートのデータ設定
		/// </summary>
		CmndSetDbgFltrPort = 1007,

		/// <summary>
		/// 1008 デバッグ機能指定固有入力ポートのデータ設定
		/// </summary>
		SetDbgFltrPortOne = 1008,

		/// <summary>
		/// 1009 デバッグ機能固有入力ポートのデータ全体設定
		/// </summary>
		SetDbgFltrPortAll = 1009,

		/// <summary>
		/// 1010 フラグの論理状態値の問い合わせ
		/// </summary>
		InqFlg = 1010,

		/// <summary>
		/// 1011 通信なしのフラグの論理状態値の設定条件の設定
		/// </summary>
		SetCndSetFlg = 1011,

		/// <summary>
		/// 1012 通信なしのフラグの論理状態値の設定
		/// </summary>
		CmndSetFlg = 1012,

		/// <summary>
		/// 1013  フラグの論理状態値の設定
		/// </summary>
		SetFlgOne = 1013,

		/// <summary>
		/// 1014 整数変数のデータ問い合わせ
		/// </summary>
		InqVarItg = 1014,

		/// <summary>
		/// 1015 実数変数のデータ問い合わせ
		/// </summary>
		InqVarReal = 1015,

		/// <summary>
		/// 1016 整数変数のデータ設定
		/// </summary>
		SetVarItg = 1016,

		/// <summary>
		/// 1017 実数変数のデータ設定
		/// </summary>
		SetVarReal = 1017,

		/// <summary>
		/// 1018 ブレークポイントのデータ問い合わせ
		/// </summary>
		InqBrkPnt = 1018,

		/// <summary>
		/// 1019 ブレークポイントのデータ設定
		/// </summary>
		SetBrkPnt = 1019,

		/// <summary>
		/// 1020 プログラム実行開始
		/// </summary>
		ExecPrg = 1020,

		/// <summary>
		/// 1021 プログラムのステップ実行開始
		/// </summary>
		ExecStepPrg = 1021,

		/// <summary>
		/// 1022 PAUSE中のプログラム再開
		/// </summary>
		RestartPrg = 1022,

		/// <summary>
		/// 1023 プログラム実行の一時停止
		/// </summary>
		PausePrg = 1023,

		/// <summary>
		/// 1024 プログラム実行の停止
		/// </summary>
		StopPrg = 1024,

		/// <summary>
		/// 1025 全てのプログラム実行の停止
		/// </summary>
		StopPrgAll = 1025,

		/// <summary>
		/// 1026 タスクのステータス問い合わせ
		/// </summary>
		InqStatTsk = 1026,

		/// <summary>
		/// 1027 プログラムのステータス問い合わせ
		/// </summary>
		InqStatPrg = 1027,

		/// <summary>
		/// 1028 プログラムエラー情報問い合わせ
		/// </summary>
		InqInfoErrPrg = 1028,

		/// <summary>
		/// ExecStepPrg の呼び名 (008)
		/// </summary>
		StepRun = ExecStepPrg
	}

	/// <summary>
	/// エラーのタイプ
	/// </summary>
	public enum ErrorType
	{
		/// <summary>
		///処理失敗を示す。マイナス値は今後の機能追加に使用
		/// </summary>
		Failure = -1,

		/// <summary>
		/// No1 処理成功を示す
		/// </summary>
		Success = 0,

		/// <summary>
		/// No2 処理成功でかつ関数ブロック上エラーを含むことを示す
		/// </summary>
		ErrorResponse1 = 1,

		/// <summary>
		/// No3 処理成功でかつ関数ブロック上エラーを含むことを示す
		/// </summary>
		ErrorResponse2 = 2,

		/// <summary>
		///プロトコル上のエラーを示す
		/// </summary>
		FatalError = 3,

		// 呼び出し側 (006/008) の呼び名
		NML = Success,
		/// <summary>
		/// Aliases share the value of their target, so ErrRsp == ErrorResponse1 and Warning ==
		/// ErrorResponse2. A switch cannot list an alias and its target as separate cases.
		/// </summary>
		ErrRsp = ErrorResponse1,
		Warning = ErrorResponse2,
		/// <summary>
		/// Communication, Offline and Unknown all equal Failure (-1). A stored errType cannot tell
		/// them apart, and ToString may return any of the names sharing -1.
		/// </summary>
		Communication = Failure,
		Offline = Failure,
		Unknown = Failure
	}
}
