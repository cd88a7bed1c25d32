/*
 * Holds the data of one program-list row, with change notification for the bindings. Each settable
 * property goes through Prism's SetProperty, which stores the value and raises PropertyChanged
 * only when the value differs. The constructor sets four values plus the two get-only flags.
 * IsCreated, IsPrgModified, TaskStatus and IsPropertyComplete are not constructor arguments, so
 * they start at false or the enum's default.
 */
using Prism.Mvvm;
using ProgramList.Interface;
using static IFRegProtocol.FENROREXProtocol;

namespace ProgramList.Models
{
	/// <summary>
	/// プログラムリストの1行分のプログラムデータ
	/// </summary>
	public class ProgramData : BindableBase, IProgList
	{
		private string _prgNo;
		private string _itemData;
		private bool _isRead;
		private string _symbol;
		/// <summary>
		/// These four backing fields have no constructor argument and keep their defaults until
		/// their properties are set.
		/// </summary>
		private bool _isCreated;
		private bool _isPrgModified;
		private TaskStatusType _taskStatus;
		private bool _isPropertyComplete;

		/// <summary>
		/// コンストラクタです（引数の順は IProgList の項目順）
		/// </summary>
		public ProgramData(string prgNo, string itemData, bool isRead, string symbol, bool isFactoryOriginalProg, bool isDisableLoad)
		{
			// The constructor assigns the fields directly rather than through the properties, so
			// building a row raises no PropertyChanged.
			_prgNo = prgNo;
			_itemData = itemData;
			_isRead = isRead;
			_symbol = symbol;
			// These two flags are get-only and fixed here for the row's lifetime, so they never
			// raise a change notification.
			IsFactoryOriginalProg = isFactoryOriginalProg;
			IsDisableLoad = isDisableLoad;
		}

		/// <summary>プログラム番号</summary>
		public string PrgNo { get => _prgNo; set => SetProperty(ref _prgNo, value); }

		/// <summary>プログラムの中身</summary>
		public string ItemData { get => _itemData; set => SetProperty(ref _itemData, value); }

		/// <summary>読み込まれたプログラムかどうか</summary>
		public bool IsRead { get => _isRead; set => SetProperty(ref _isRead, value); }

		/// <summary>シンボル</summary>
		public string Symbol { get => _symbol; set => SetProperty(ref _symbol, value); }

		/// <summary>保存済みかどうか</summary>
		public bool IsCreated { get => _isCreated; set => SetProperty(ref _isCreated, value); }

		/// <summary>プログラム変更フラグ</summary>
		public bool IsPrgModified { get => _isPrgModified; set => SetProperty(ref _isPrgModified, value); }

		/// <summary>タスクステータス</summary>
		public TaskStatusType TaskStatus { get => _taskStatus; set => SetProperty(ref _taskStatus, value); }

		/// <summary>プロパティ設定完了フラグ</summary>
		public bool IsPropertyComplete { get => _isPropertyComplete; set => SetProperty(ref _isPropertyComplete, value); }

		/// <summary>工場出荷時のプログラムかどうか</summary>
		public bool IsFactoryOriginalProg { get; }

		/// <summary>読み込み不可かどうか</summary>
		public bool IsDisableLoad { get; }
	}
}
