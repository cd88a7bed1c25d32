/*
 * Presents one ProgramData as a list row by forwarding its change notifications under the names
 * the row binds to. The model's IsCreated is shown as IsSave. Header is derived from PrgNo and
 * IsPrgModified, so it is refreshed whenever that flag changes.
 */
using Prism.Mvvm;
using ProgramList.Models;
using SelCommon.Constants;
using static IFRegProtocol.FENROREXProtocol;

namespace ProgramList.ViewModels
{
    /// <summary>
    /// プログラムリストの行（フィールド順: Header, ProgNo, Symbol, ...。記号はセル位置 2）
    /// </summary>
    public class ProgramViewModel : BindableBase
    {
        private readonly ProgramData _model;

        public ProgramViewModel(ProgramData model)
        {
            _model = model;
            _model.PropertyChanged += (sender, e) =>
            {
                // The model's IsCreated appears here as IsSave, so its notification is renamed;
                // every other name passes through unchanged.
                RaisePropertyChanged(e.PropertyName == nameof(ProgramData.IsCreated) ? nameof(IsSave) : e.PropertyName);
                // Header depends on IsPrgModified, so it must be raised as well. For example,
                // PrgNo "5" with the flag set shows "5" followed by ModifiedSymbol.
                if (e.PropertyName == nameof(ProgramData.IsPrgModified)) RaisePropertyChanged(nameof(Header));
            };
        }

        /// <summary>変更有無が埋め込まれたヘッダ</summary>
        public string Header => _model.IsPrgModified ? _model.PrgNo + StaticConstants.ModifiedSymbol : _model.PrgNo;

        /// <summary>プログラム番号</summary>
        public string ProgNo => _model.PrgNo;

        /// <summary>シンボル</summary>
        public string Symbol { get => _model.Symbol; set => _model.Symbol = value; }

        /// <summary>読み込まれたプログラムかどうか</summary>
        public bool IsRead { get => _model.IsRead; set => _model.IsRead = value; }

        /// <summary>保存済みかどうか</summary>
        public bool IsSave => _model.IsCreated;

        /// <summary>タスクステータス</summary>
        public TaskStatusType TaskStatus => _model.TaskStatus;

        /// <summary>プロパティ設定完了フラグ</summary>
        public bool IsPropertyComplete => _model.IsPropertyComplete;
    }
}
