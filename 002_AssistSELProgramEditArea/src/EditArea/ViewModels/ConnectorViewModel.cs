/*
 * Presents one connector between diagram items to the edit area. Its end items, nest levels and
 * drop permission are looked up in the owning edit area view model on every read, so nothing is
 * cached. The model's fromItem and toItem changes are relayed as From and To change notifications.
 * Dispose removes that handler; until then the model's event keeps this view model reachable.
 */
using System;
using System.ComponentModel;
using System.Linq;
using EditArea.Models;
using Prism.Mvvm;

namespace EditArea.ViewModels
{
    /// <summary>
    /// アイテム間のコネクタ（矢印）の ViewModel。ドロップ先として使われる
    /// </summary>
    public class ConnectorViewModel : BindableBase, IDisposable
    {
        private readonly BaseEditAreaViewModel _vm;

        /// <summary>コネクタのモデル</summary>
        public ConnectorModel ConModel { get; }

        public ConnectorViewModel(BaseEditAreaViewModel vm, ConnectorModel model)
        {
            _vm = vm;
            ConModel = model;
            // Subscribed here and removed only in Dispose.
            ConModel.PropertyChanged += ConModel_PropertyChanged;
        }

        /// <summary>接続元アイテムの ViewModel</summary>
        public DiagramItemViewModel From => _vm.Items.FirstOrDefault(i => i.Id == ConModel.fromItem?.Id);

        /// <summary>接続先アイテムの ViewModel</summary>
        public DiagramItemViewModel To => _vm.Items.FirstOrDefault(i => i.Id == ConModel.toItem?.Id);

        /// <summary>このコネクタ位置の IF/ループのネストレベル</summary>
        public int IfAndLoopNestLevel => _vm.Model.IfAndLoopNestLevel(ConModel);

        /// <summary>このコネクタ位置の SELECT のネストレベル</summary>
        public int SelectNestLevel => _vm.Model.SelectNestLevel(ConModel);

        /// <summary>アイテムをドロップ（挿入）できるコネクタか：編集可能な図のジャンプ以外のコネクタ</summary>
        public bool CanDrop => _vm.CanEditDiagram
            && ConModel.ConnectorType != ConnectorModel.ConnectorTypes.IterJump
            && ConModel.ConnectorType != ConnectorModel.ConnectorTypes.LeavJump;

        private void ConModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the two end-item properties are relayed; the nest levels and CanDrop raise no
            // notification here.
            if (e.PropertyName == nameof(ConnectorModel.fromItem)) RaisePropertyChanged(nameof(From));
            if (e.PropertyName == nameof(ConnectorModel.toItem)) RaisePropertyChanged(nameof(To));
        }

        public void Dispose()
        {
            ConModel.PropertyChanged -= ConModel_PropertyChanged;
        }
    }
}
