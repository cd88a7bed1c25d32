/*
 * Holds the list of program entries behind the program-list dialog and applies edits to each
 * entry's symbol, read, task, save and modification flags. Initialize or SetData fills the list
 * and raises ProgramDataListChanged. A symbol edit goes through CheckSymbol, which checks the
 * remaining symbol count, encoded byte length, whitespace, allowed characters and duplicates
 * before it stores the value, and shows a warning through the dialog base class on failure.
 * ChangeSymbolRest separately adjusts the shared StartupData.CurrentSymbolRest counter. IsModify
 * records symbol changes made through ApplyMergeSymbols until ResetModified or ClearData clears
 * it.
 */
using Common.DialogWindow.ViewModels;
using log4net;
using Prism.Mvvm;
using ProgramList.ViewModels;
using SelCommon.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using static IFRegProtocol.FENROREXProtocol;

namespace ProgramList.Models
{
	public class ProgramListItem : Common.DialogWindow.ViewModels.DialogWindowBaseViewModel
	{
		/// <summary>ロガー</summary>
		protected ILog _log = Common.Logger.GetLogger();

		/// <summary>プログラムデータ</summary>
		internal ObservableCollection<ProgramData> ProgramDataList
		{
			get => _programDataList;
			set
			{
				SetProperty(ref _programDataList, value);
			}
		}
		/// <summary>
		/// Starts empty. Initialize appends without clearing, so it expects an empty list, such as
		/// after ClearData.
		/// </summary>
		private ObservableCollection<ProgramData> _programDataList = new ObservableCollection<ProgramData>();

		/// <summary>プロパティ変更通知</summary>
		public event EventHandler ProgramDataListChanged;

		/// <summary>データ変更フラグ</summary>
		public bool IsModify
		{
			get => _isModify;
			set
			{
				SetProperty(ref _isModify, value);
			}
		}
		/// <summary>
		/// Set to true only by ApplyMergeSymbols when a symbol really differs; CheckSymbol never
		/// touches it.
		/// </summary>
		private bool _isModify = false;

		/// <summary>記号最大長</summary>
		private int MaxSymbolLength
		{
			get => _maxSymbolLength;
		}
		/// <summary>
		/// Chosen once per instance from the controller type in StartupData, and compared in
		/// CheckErrorSymbol against the encoded byte count, not the character count.
		/// </summary>
		private int _maxSymbolLength = SelCommon.Models.StartupData.IsIAMOTION()
				? SelCommon.Constants.StaticConstants.IaMotionSymbolLengthLimit
				: SelCommon.Models.StartupData.IsRSEL()
				// R-SELは本来9980バイトだが、コントローラ側で許容している記号最大長とエラーの文言に合わせて9215に修正
				? SelCommon.Constants.StaticConstants.IaMotionSymbolLengthLimit
				: SelCommon.Constants.StaticConstants.XSelMSelSymbolLengthLimit;

		/// <summary>
		/// Static, so it is shared by all instances and reassigned on every CheckErrorSymbol call.
		/// </summary>
		private static Encoding Encoder;

        /// <summary>拡張文字セット使用可否</summary>
        private bool isExtendedCharSet
        {
            get
            {
                return SelCommon.Models.StartupData.IsIAMOTION() || SelCommon.Models.StartupData.IsRSEL();
            }
        }

        /// <summary>プログラム総数</summary>
        private readonly int ProgramCount = SelCommon.Constants.StaticConstants.ProgramCount;

		/// <summary>
		/// コンストラクタです
		/// </summary>
		public ProgramListItem()
		{

		}

		/// <summary>
		/// 初期化です
		/// </summary>
		public void Initialize()
		{
			string prgNo = "";
			string symbol = "";
			bool isRead = false;
			string itemDataText = "";
			bool isFactoryOriginalProg = false;
			bool isDisableLoad = false;


			IsModify = false;

			for (int i = 0; i < ProgramCount; i++)
			{
				// Numbers are 1-based: i = 0 gives the header followed by "1". Every lookup below
				// matches PrgNo by exact string equality, so callers must use this same format.
				prgNo = string.Format("{0}{1}", SelCommon.Constants.StaticConstants.ProgNumberHeader, (i + 1).ToString());
				ProgramDataList.Add(new ProgramData(prgNo, symbol, isRead, itemDataText, isFactoryOriginalProg, isDisableLoad));
			}
			ProgramDataListChanged?.Invoke(this, new EventArgs());
		}

		/// <summary>
		/// プログラムデータを保持します
		/// </summary>
		/// <param name="lists">プログラムデータリスト</param>
		public void SetData(ObservableCollection<ProgramData> lists)
		{
			// Refills the existing collection instead of replacing it, so anything bound to
			// ProgramDataList keeps working; IsModify is left unchanged.
			ProgramDataList.Clear();
			foreach (var item in lists)
			{
				ProgramDataList.Add(item);

			}
			ProgramDataListChanged?.Invoke(this, new EventArgs());
		}

		/// <summary>
		/// プログラムデータを返します
		/// </summary>
		/// <returns>プログラムデータリスト</returns>
		public ObservableCollection<ProgramData> GetData()
		{
			// Returns the live collection, so changes made by the caller show up in this list.
			return ProgramDataList;
		}

		/// <summary>
		/// クリアします
		/// </summary>
		public void ClearData()
		{
			ProgramDataList.Clear();
			IsModify = false;
		}

		/// <summary>
		/// 保存ステータス更新
		/// </summary>
		/// <param name="argSavedProgramDataList">保存済みプログラム番号一覧</param>
		public void ChangeSaveStatus(ObservableCollection<SavedProgramData> argSavedProgramDataList)
		{
			// For each entry the first saved item with the same number decides IsCreated; entries
			// with no match keep their current value.
			foreach (ProgramData targetProgramData in ProgramDataList)
			{
				foreach (SavedProgramData savedData in argSavedProgramDataList)
				{
					if (targetProgramData.PrgNo == savedData.ProgNo)
					{
						targetProgramData.IsCreated = savedData.IsSave;
						break;
					}
				}
			}
		
		}

		/// <summary>
		/// 記号更新
		/// </summary>
		public void ApplyMergeSymbols(string progNo, string symbol)
		{
			// A null list or a number that is not found is logged and ignored.
			var target = ProgramDataList?.FirstOrDefault(i => i.PrgNo != null && i.PrgNo.Equals(progNo));
			if (target == null)
			{
				_log.Error($"Target merge symbol is nothing. ProgNo:{progNo}, Symbol:{symbol}");
				return;
			}

			// A null symbol and a non-null one count as different, and two nulls count as equal.
			// For example, "A" to null sets the flag through the first test, null to "B" sets it
			// through the second, and null to null sets nothing.
			if ((target.Symbol != null && !target.Symbol.Equals(symbol)) ||
				(symbol != null && !symbol.Equals(target.Symbol)))
			{ 
				if (!IsModify)
				{
					IsModify = true;
				}
			}
			// The symbol is written even when it is unchanged. IsModify only ever becomes true
			// here.
			target.Symbol = symbol;
		}

		/// <summary>資産更新フラグリセット(取りまとめ)</summary>
		public void ResetModified()
		{
			IsModify = false;
		}

		/// <summary>
		/// 記号を確認後に、記号を更新します
		/// </summary>
		/// <param name="vm">記号を変更するViewModelのインスタンス</param>
		/// <param name="editSymbol">変更する前の記号</param>
		/// <returns></returns>
		public bool CheckSymbol(ProgramViewModel vm, string editSymbol)
		{
			// editSymbol must not be null, because Trim is called on it; the trimmed text is what
			// gets stored.
			string modifiedSymbol = editSymbol.Trim();
			// 記号残数確認処理
			if (StartupData.CurrentSymbolRest <= 0 && string.IsNullOrEmpty(vm.Symbol))
			{
				_log.Debug(string.Format("CurrentSymbolRest: {0}", SelCommon.Models.StartupData.CurrentSymbolRest));
				// 一つボタンの警告: どの応答でも記号は受け付けない
				ShowDialogWindow(MessageType.Warning, DefaultFocus.Ok, "ProgramListErrorTitle", "ErrSymbolRest", "OkButton");
				return false;
			}

			// 記号が空のときに、空の記号を登録する
			if (modifiedSymbol == null ||
				modifiedSymbol == string.Empty ||
				modifiedSymbol.Length == 0)
			{
				var target = ProgramDataList.FirstOrDefault(datum => datum.PrgNo == vm.ProgNo);

				if (target == null)
				{
					return false;
				}

				target.Symbol = modifiedSymbol;
				return true;
			}

			// 記号の文法チェック
			string errorSymbol = CheckErrorSymbol(modifiedSymbol);
			if (errorSymbol != null && errorSymbol.Length > 0)
			{
				// 一つボタンの警告: どの応答でも記号は受け付けない
				ShowDialogWindow(MessageType.Warning, DefaultFocus.Ok, "ProgramListErrorTitle", "Message99", "OkButton", new[] { errorSymbol });
				return false;
			}

			// 記号の重複を確認
			foreach (var itemData in ProgramDataList)
			{
				if (itemData.PrgNo == vm.ProgNo)
				{ 
					continue;
				}
				if (!string.IsNullOrWhiteSpace(itemData.Symbol) &&
					itemData.Symbol.Equals(modifiedSymbol))
				{
					// 一つボタンの警告: どの応答でも記号は受け付けない
					ShowDialogWindow(MessageType.Warning, DefaultFocus.Ok, "ProgramListErrorTitle", "Message11", "OkButton");
					return false;
				}
			}

			// If no entry has vm.ProgNo, the method still returns true without storing anything.
			// The remaining-count update is left to ChangeSymbolRest.
			var item = ProgramDataList.FirstOrDefault(i => i.PrgNo == vm.ProgNo);
			if (item != null)
			{
				item.Symbol = modifiedSymbol;
			}

			return true;
		}

		/// <summary>
		/// 変更後の記号数を算出する
		/// </summary>
		/// <param name="orgSymbol">変更前の記号</param>
		/// <param name="editSymbol">変更後の記号</param>
		public void ChangeSymbolRest(string orgSymbol, string editSymbol)
		{
			// 全記号数未設定の場合は算出しない
			if (StartupData.DefaultSymbolRest == null)
			{
				return;
			}

			// 元の記号残数保持
			int before = (int)StartupData.CurrentSymbolRest;

			// Only a change between empty and non-empty moves the count. For example, "" to "P1"
			// takes a rest of 5 to 4, "P1" to "" takes 4 to 5, and "P1" to "P2" leaves it
			// unchanged.
			if (string.IsNullOrEmpty(orgSymbol) && !string.IsNullOrEmpty(editSymbol))
			{
				// 空の記号→記号入力で記号残数更新
				StartupData.CurrentSymbolRest = StartupData.CurrentSymbolRest - 1;
			}
			else if (!string.IsNullOrEmpty(orgSymbol) && string.IsNullOrEmpty(editSymbol))
			{
				// 記号→空の記号入力で記号残数更新
				StartupData.CurrentSymbolRest = StartupData.CurrentSymbolRest + 1;
			}

			_log.Debug(string.Format("ChangeSymbolRest: {0} -> {1}", before, SelCommon.Models.StartupData.CurrentSymbolRest));
		}

		/// <summary>
		/// プログラム変更フラグ
		/// </summary>
		public void ChangeIsPrgModified(string prgNo, bool isModified)
		{
			if (string.IsNullOrWhiteSpace(prgNo))
			{
				_log.Error("Prog no is empty.");
				return;
			}

			var items = ProgramDataList.Where(i => prgNo.Equals(i.PrgNo));
			// A count other than 1 rejects both a number that is not found and a number that
			// appears more than once, so the flag is set only on a unique match. The Where query
			// is enumerated again by Count and by First.
			if (items == null || items.Count() != 1)
			{
				_log.Error("Program data list is invalid.");
				return;
			}

			items.First().IsPrgModified = isModified;
		}

		/// <summary>
		/// タスクステータスの更新
		/// </summary>
		/// <param name="prgNo">プログラム番号</param>
		/// <param name="taskStatus">タスクステータス</param>
		public void ChangeTaskStatus(string prgNo, TaskStatusType taskStatus)
		{
			if (string.IsNullOrWhiteSpace(prgNo))
			{
				_log.Error("Prog no is empty.");
				return;
			}

			var items = ProgramDataList.Where(i => prgNo.Equals(i.PrgNo));
			// Same unique-match rule as ChangeIsPrgModified.
			if (items == null || items.Count() != 1)
			{
				_log.Error("Program data list is invalid.");
				return;
			}

			items.First().TaskStatus = taskStatus;
		}

		/// <summary>
		/// 既読フラグ更新
		/// </summary>
		public void ChangeIsRead(string prgNo, bool isRead = false)
		{
			if (string.IsNullOrWhiteSpace(prgNo))
			{
				_log.Error("Prog no is empty.");
				return;
			}

			var items = ProgramDataList.Where(i => prgNo.Equals(i.PrgNo));
			// Same unique-match rule; leaving out isRead resets the flag to false.
			if (items == null || items.Count() != 1)
			{
				_log.Error("Program data list is invalid.");
				return;
			}

			items.First().IsRead = isRead;
		}

		/// <summary>
		/// プロパティ取得完了フラグ更新
		/// </summary>
		public void ChangeIsPropertyCompleted(string prgNo, bool isPropertyCompleted)
		{
			if (string.IsNullOrWhiteSpace(prgNo))
			{
				_log.Error("Prog no is empty.");
				return;
			}

			var items = ProgramDataList.Where(i => prgNo.Equals(i.PrgNo));
			// Same unique-match rule as the other Change methods.
			if (items == null || items.Count() != 1)
			{
				_log.Error("Program data list is invalid.");
				return;
			}

			items.First().IsPropertyComplete = isPropertyCompleted;
		}


		#region プライベートメソッド

		/// <summary>記号入力エラーチェック</summary>
		private string CheckErrorSymbol(string editSymbol)
		{
			string errorMessage = "";

			// Trimmed again, so this gives the same value the caller already trimmed.
			string modifiedSymbol = editSymbol.Trim();

			// 最大文字数チェック
			CreateEncoding();
			// The limit counts encoded bytes, so a character that encodes to two bytes uses two of
			// the limit.
			if (Encoder.GetByteCount(modifiedSymbol) > MaxSymbolLength)
			{
				errorMessage = Common.Globalization.ResourceService.GetString("Message23");
				return errorMessage;
			}

			// 空白文字チェック
			if (modifiedSymbol.ToArray().Any(ch => char.IsWhiteSpace(ch)))
			{
				errorMessage = Common.Globalization.ResourceService.GetString("Message24");
				return errorMessage;
			}



            // 記号の入力可能文字チェック
            string pattern;
			bool result;

            // IA-motion and R-SEL share one pattern, and M-SEL and X-SEL share the other.
            if (SelCommon.Models.StartupData.IsIAMOTION() || SelCommon.Models.StartupData.IsRSEL())
            {
                pattern = SelCommon.Constants.StaticConstants.IAControllerSymbolMatchPattern;
                result = Regex.IsMatch(modifiedSymbol, pattern);
            }
            else if (SelCommon.Models.StartupData.IsMSEL() || SelCommon.Models.StartupData.IsXSEL())
            {
                byte[] delCode = new byte[] { 0x7F };
                string delString = Encoding.UTF8.GetString(delCode);

                pattern = SelCommon.Constants.StaticConstants.XSelMSelControllerSymbolMatchPattern;
                result = Regex.IsMatch(modifiedSymbol, pattern);
            }
            else
            {
                // Returns "" here, which CheckSymbol treats as no error, so the symbol is
                // accepted.
                _log.Fatal("Unknown controller type");
				return "";
			}

            if (!result)
            {
                // Messages are loaded from the localized resources by key.
                errorMessage = Common.Globalization.ResourceService.GetString("Message25");
                return errorMessage;
            }

            return errorMessage;
		}

		/// <summary>
		/// Encodingを作成します
		/// </summary>
		private void CreateEncoding()
		{
			Encoder = SelCommon.EncoderUtils.GetEncoding();
		}
		#endregion 
	}



	/// <summary>
	/// 保存済のプログラム番号を保持するクラス
	/// 
	/// </summary>
	public class SavedProgramData: BindableBase
	{
		private string _progNo;
		private bool _isSave;

		/// <summary>プログラム番号</summary>
		public string ProgNo
		{
			get => _progNo;
			set
			{
				// Unlike IsSave, setting ProgNo raises no change notification.
				_progNo = value;
			}
		}

		/// <summary>保存の有無</summary>
		public bool IsSave
		{
			get => _isSave;
			set
			{
				SetProperty(ref _isSave, value);
			}
		}

		/// <summary>
		/// 引数なしのコンストラクタです。 
		/// </summary>
		private SavedProgramData()
		{
		}

		/// <summary>
		/// コンストラクタです。 
		/// </summary>
		/// <param name="progNo">プログラム番号</param>
		/// <param name="isSave">保存状態</param>
		public SavedProgramData(string progNo, bool isSave)
		{
			// Fields are assigned directly, so construction raises no notifications.
			_progNo = progNo;
			_isSave = isSave;
		}
	}
}
