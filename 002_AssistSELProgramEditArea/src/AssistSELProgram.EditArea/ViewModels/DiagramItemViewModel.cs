/*
 * Wraps one item block of an edit-area diagram for the WPF view. The constructor copies the
 * model's grid position (scaled to pixels), explanation and annotation, looks up the item's
 * display data from the icon table or from a user definition, and subscribes to change events of
 * the item model, its owning program and the global execution info. Model changes come in through
 * DiagramItemViewModel_PropertyChanged and are copied to the bound properties. Some setters push
 * back out: the explanation goes into the routine's IdDictionary, the break point flag into the
 * model and the program's BreakPoints list, and the running or error item into the owning edit
 * area view model. A fixed context menu is built once from commands whose enabled state depends on
 * the execution mode and the program's TaskStatus, and OnDispose detaches all three subscriptions.
 */
using EditArea.Interfaces;
using EditArea.Models;
using log4net;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using Common;
using EventAggregator;
using SelCommon.Constants;
using Common.Globalization;
using SelCommon.Models;
using Common.ContextMenu;
using SelCommon.Views;
using static EditArea.Models.ItemModelBase;
using SelCommon.Enums;

namespace EditArea.ViewModels
{
    /// <summary>
    /// 描画されるアイテムのくくりの ViewModel
    /// </summary>
    public class DiagramItemViewModel : Common.DialogWindow.ViewModels.DialogWindowBaseViewModel,
        IDiagramItemViewModel,
        IDiagramCoordinates
    {
        /// <summary>
        /// ロガー
        /// </summary>
        protected static readonly ILog LOG = Common.Logger.GetLogger();

        /// <summary>
        /// 固有ID
        /// </summary>
        public int Id { get; }

        /// <summary>
        /// 一意なID。デバッグ時の突合に利用する。
        /// 既存のIDは簡単に重複する可能性が高いと思われるため導入
        /// 2019/08/05時点で、ID以外の突合が存在するのはデバッガー
        /// 2019/08/09時点で、IDの突合が存在するのはデバッガー、保存時
        /// </summary>
        public Guid Guid { get; }

        /// <summary>
        /// アイテムの種類
        /// </summary>
        private readonly string _itemType;
        
        /// <summary>
        /// アイテムの種類
        /// </summary>
        public string ItemType
        {
            get
            {
                return _itemType;
            }
        }

        /// <summary>
        /// アイテムの各種データ
        /// </summary>
        private readonly ItemData _itemInfo;
        
        /// <summary>
        /// アイテムの各種データ
        /// </summary>
        public ItemData ItemInfo
        {
            get
            {
                return _itemInfo;
            }
        }

        /// <summary>
        ///  アイテムの図形種別
        /// </summary>
        public SelCommon.Views.DiagramItemType DiagramType
        {
            get
            {
                // ItemInfo is null when a user definition could not be found or the icon table has
                // no entry for the item type, so such items are drawn as information items.
                if (ItemInfo == null) return DiagramItemType.InformationItem;
                return ItemInfo.DiagramType;
            }
        }

        /// <summary>
        /// 注釈
        /// </summary>
        private string _explanation;
        /// <summary>
        /// 注釈
        /// </summary>
        public string Explanation
        {
            get { return _explanation; }
            set
            {
                // SetProperty returns false for an unchanged value, so nothing is written back or
                // flagged as modified when the same text is assigned again.
                if (SetProperty(ref _explanation, value))
                {
                    // _vm is still null while the constructor assigns the loaded explanation, so
                    // loading an item neither rewrites the dictionary nor marks the area as
                    // modified.
                    if (_vm != null)
                    {
                        // The item's entry in the current routine's IdDictionary is found by Id
                        // and gets the same text, and the edit area is flagged as changed.
                        _vm.Model.Program.IdDictionary[Id].Explanation = value;
                        _vm.IsModified = true;
                    }
                    RaisePropertyChanged(nameof(Explanation));
                }
            }
        }

        /// <summary>
        /// x座標(VMは座標を固定値としてのみ扱い、論理座標⇔表示座標の変換はView層で行う)
        /// </summary>
        int _x;
        /// <summary>
        /// x座標(VMは座標を固定値としてのみ扱い、論理座標⇔表示座標の変換はView層で行う)
        /// </summary>
        public int X
        {
            get { return _x; }
            set
            {
                if (SetProperty(ref _x, value))
                {
                    // Pos is derived from X and Y, so its change is raised here so that bindings
                    // to Pos follow either coordinate.
                    RaisePropertyChanged(nameof(Pos));
                }
            }
        }

        /// <summary>
        /// y座標(VMは座標を固定値としてのみ扱い、論理座標⇔表示座標の変換はView層で行う)
        /// </summary>
        int _y;
        /// <summary>
        /// y座標(VMは座標を固定値としてのみ扱い、論理座標⇔表示座標の変換はView層で行う)
        /// </summary>
        public int Y
        {
            get { return _y; }
            set
            {
                if (SetProperty(ref _y, value))
                {
                    // Same as for X: views bound to Pos only learn of the move through this
                    // notification.
                    RaisePropertyChanged(nameof(Pos));
                }
            }
        }

        /// <summary>
        /// ビュー側が利用可能な要素座標
        /// </summary>
        public System.Windows.Point Pos
        {
            get
            {
                // Builds a new Point on every read from the already scaled pixel coordinates;
                // there is no cached value to keep in sync.
                return new Point((double)X, (double)Y);
            }
        }

        /// <summary>
        /// 選択状態
        /// 
        /// MEMO プロパティは呼ばれている
        /// </summary>
        public bool IsSelected { set; get; }

        /// <summary>
        /// EXSR自動合流注釈を追加・削除する時使われる。
        /// ダミーDiagramItemViewModelに使われる、EXSR自動合流のEXSRアイテムからEXSR自動合流注釈を生成する時に使われる、EXSR自動合流データを読む込んで生成する時に使われる
        /// </summary>
        string _annotation;
        /// <summary>
        /// EXSR自動合流注釈
        /// </summary>
        public string EXSRAnnotation
        {
            get { return _annotation; }
            set { SetProperty(ref _annotation, value); }
        }


        /// <summary>
        /// ダミーアイテム判定
        /// </summary>
        public bool IsDummyItem { get; private set; }

        /// <summary>
        /// DiagramItemCotnrol.XAMLでContextMenuが各行ごとにバインドできないため
        /// </summary>
        private ObservableCollection<ContextMenuData> _itemContextMenus = new ObservableCollection<ContextMenuData>();
        /// <summary>
        /// DiagramItemCotnrol.XAMLでContextMenuが各行ごとにバインドできないため
        /// </summary>
        public ObservableCollection<ContextMenuData> ItemContextMenu
        {
            get => _itemContextMenus;
            set { SetProperty(ref _itemContextMenus, value); }
        }

        /// <summary>
        /// ブレークポイント設定状態
        /// </summary>
        private bool _isBreakPointSet;
        /// <summary>
        /// ブレークポイント設定状態
        /// </summary>
        public bool IsBreakPointSet
        {
            get { return _isBreakPointSet; }
            private set
            {
                // The model then raises IsBreakPointSet, and the handler assigns the same value
                // back; SetProperty returns false for it, which ends the echo.
                if (SetProperty(ref _isBreakPointSet, value))
                {
                    _model.IsBreakPointSet = IsBreakPointSet;
                    // Items of the main program use routine 0, while items of a subroutine use
                    // that subroutine's ProgramId, so one BreakPoints list on the parent program
                    // can hold entries for every routine.
                    int routineId = _vm.Model.Program is ProgramModel ? 0 : _vm.Model.Program.ProgramId;
                    if (IsBreakPointSet)
                    {
                        // Returning here keeps the removal below for the switch-off case only.
                        _programModel.BreakPoints.Add(new RoutineAndItem(routineId, Id, Guid));
                        return;
                    }
                    _programModel.BreakPoints.Remove(new RoutineAndItem(routineId, Id, Guid));
                }
            }
        }

        /// <summary>
        /// プロパティ完了状態
        /// </summary>
        private bool _isItemPropertyCompleted;

        /// <summary>
        /// 実行中状態
        /// </summary>
        private bool _isRunningItem;

        /// <summary>
        /// 一時停止中状態
        /// </summary>
        private bool _isPausingItem;

        /// <summary>
        /// プログラムエラー状態
        /// </summary>
        private bool _isProgramError;

        /// <summary>
        /// このアイテムを保持しているEditAreaViewModel
        /// </summary>
        private BaseEditAreaViewModel _vm;

        /// <summary>
        /// Modelのアイテムブロック
        /// </summary>
        private ItemModelBase _model;

        /// <summary>
        /// このアイテムが属するプログラム
        /// </summary>
        private ProgramModel _programModel;

        /// <summary>
        /// ダミーViewModelを生成
        /// </summary>
        protected DiagramItemViewModel()
        {
        }

        /// <summary>
        /// ViewModelを生成
        /// </summary>
        /// <param name="vm">このアイテムを保持しているEditAreaViewModel</param>
        /// <param name="item">Modelのアイテムブロック</param>
        public DiagramItemViewModel(BaseEditAreaViewModel vm, ItemModelBase item)
        {
            // Id and Guid are fixed for the object's lifetime, since both have getters only.
            Id = item.Id;
            Guid = item.ItemGUID;
            // The model stores grid cells, and the view model works in pixels: grid column 3
            // becomes 3 × gridUnitWidth, and rows are scaled the same way by gridUnitHeight.
            this.X = item.X * EditArea.Constants.StaticConstants.gridUnitWidth;
            this.Y = item.Y * EditArea.Constants.StaticConstants.gridUnitHeight;
            // This fixed offset is applied only to dummies with IsLeavConnectorDummy; the model
            // change handler repeats it so that moving the item gives the same position as loading
            // it.
            if (item is DummyItemModel && (item as DummyItemModel).IsLeavConnectorDummy)
            {
                //EXSRRLのdummyは幅0だが、断面は大きいので、左に寄せて表示する
                this.X += 58;
            }
            this._itemType = item.ItemType;
            if (item is UserDefinedItemInstanceModel)
            {
                // ユーザ定義ボックスのインスタンスの場合は、実ファイルからアイテム情報を取得する
                Guid def = (item as UserDefinedItemInstanceModel).ImportExportItemGuid;
                // The instance's ImportExportItemGuid is matched against DefinitionID in the
                // shared EditAreaModel.UserDefinedItemArray; the first match is used.
                UserDefinedItemModel udModel =
                    EditAreaModel.UserDefinedItemArray.Where(
                        (userItem) => userItem.DefinitionID.Equals(def)).FirstOrDefault();
                if (udModel == null)
                {

                    // With no matching definition, _itemInfo stays null, which makes DiagramType
                    // fall back to InformationItem and disables help.
                    _log.Error(String.Format("Defined user item not found. itemId:{0}", item.Id));
                }
                else
                {
                    // The lookup key is the item type followed by ProgramId minus one, so item
                    // type T with ProgramId 3 asks for key T2.
                    this._itemInfo = SelCommon.FENROREXDisplayAndIconItems.FENROREXDisplayIconItems
                        .GetItemInfo(this._itemType + (udModel.ProgramId - 1));
                    if (this._itemInfo == null)
                    {
                        // When the table has no entry, display data is built from the definition
                        // itself; its XpsFilePath is null, so help stays disabled for such items.
                        this._itemInfo = new SelCommon.Models.ItemData()
                        {
                            DiagramType = SelCommon.Views.DiagramItemType.UserDef,
                            IconImage = null,
                            ItemTitle = item.ItemType + (udModel.ProgramId - 1),
                            ItemTitleDisplay = (item as UserDefinedItemInstanceModel).Definition.UserItemName,
                            ItemBrief = (item as UserDefinedItemInstanceModel).Definition.Explanation,
                            XpsFilePath = null
                        };
                    }
                }
            }
            else if (this._itemType == "BGUI")
            {
                // BGUI and EDUI items get fixed information-item data with a resource text and no
                // help file, instead of a table lookup.
                this._itemInfo = new SelCommon.Models.ItemData()
                {
                    DiagramType = SelCommon.Views.DiagramItemType.InformationItem,
                    IconImage = null,
                    ItemTitle = item.ItemType,
                    ItemTitleDisplay = ResourceService.GetString("UserDefStartBlockContent"),
                    XpsFilePath = null
                };
            }
            else if (this._itemType == "EDUI")
            {
                this._itemInfo = new SelCommon.Models.ItemData()
                {
                    DiagramType = SelCommon.Views.DiagramItemType.InformationItem,
                    IconImage = null,
                    ItemTitle = item.ItemType,
                    ItemTitleDisplay = ResourceService.GetString("UserDefEndBlockContent"),
                    XpsFilePath = null
                };
            }
            else
            {
                // For every other type, the table result is used as it is and may be null.
                this._itemInfo = SelCommon.FENROREXDisplayAndIconItems.FENROREXDisplayIconItems.GetItemInfo(this._itemType);
            }
            // Explanation and EXSRAnnotation are set before _vm is assigned, so the Explanation
            // setter does not write back or set IsModified for the initial values.
            IsDummyItem = item.ItemCategory == ItemModelBase.ItemCategories.DummyItem;
            Explanation = item.Explanation;
            EXSRAnnotation = item.EXSRAnnotation;

            // modelに設定されているプログラムインデックス情報はView側で参照されるとともに、Vm側でもContextMenuの生成Event等で参照される
            _vm = vm;

            _model = item;
            // From here on, model changes reach this view model; OnDispose removes this handler.
            _model.PropertyChanged += DiagramItemViewModel_PropertyChanged;

			//プロパティの変更Eventを受けられるプログラムはセット
			if (_vm.Model.Program is ProgramModel)
			{
				// For a main program, the program model is the program itself.
				_programModel = (ProgramModel)_vm.Model.Program;
			}
			else if (_vm.Model.Program is SubroutineModel)
			{
				// For a subroutine, the parent program is used, so break points and TaskStatus
				// come from the program that owns the subroutine.
				_programModel = ((SubroutineModel)_vm.Model.Program).parent;
			}

			// For any other program type, _programModel stays null and no program events are
			// received.
			if ( _programModel != null )
			{
				_programModel.PropertyChanged +=
					this.ProgramModel_PropertyChanged;
			}

			// This must come after _vm and _programModel are assigned, because the setter reads
			// both; a model loaded with a break point set adds its entry to the program's
			// BreakPoints list here.
			IsBreakPointSet = _model.IsBreakPointSet;
            HelpCommand = new DelegateCommand(HelpCmd, CanHelpCmd);

            // The ribbon and toolbar command has no CanExecute check, so BreakPointCmd checks
            // CanBreakPointCmd itself; the context-menu command uses the same check as its
            // CanExecute.
            this.BreakPointCommand = new DelegateCommand(BreakPointCmd);
            this.BreakPointCommandForContextMenu = new DelegateCommand(BreakPointCmd, CanBreakPointCmd);

            // The menu reads HelpCommand and BreakPointCommandForContextMenu when it is built, so
            // both must be created before this call or their entries would get null commands.
            this.CreateItemContextMenu();
            // 実行-stepfw、実行-monitorstepfwに応じて、enableかdisableを切り替える
            ExecuteProgramInfo.Instance.PropertyChanged += ExecuteProgInfo_PropertyChanged;
        }

        /// <summary>
        /// 実行モードの変更に応じてコンテキストメニューの有効状態を切り替える
        /// </summary>
        private void ExecuteProgInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of Mode matters; all other ExecuteProgramInfo notifications are
            // ignored.
            if (e.PropertyName != nameof(ExecuteProgramInfo.Mode))
            {
                return;
            }
            // Entries are enabled only in Edit mode; Run and any other mode disable them.
            UpdateContextMenuEnable(ExecuteProgramInfo.Instance.Mode == EventAggregator.Mode.Edit);
        }

        /// <summary>
        /// ヘルプ・ブレークポイント・ビットマップ保存以外のメニューの有効状態を切り替える
        /// </summary>
        private void UpdateContextMenuEnable(bool isEnabled)
        {
            // The constructor always builds twelve entries, so this branch is reached only if
            // ItemContextMenu has been replaced through its public setter.
            if (ItemContextMenu == null || ItemContextMenu.Count == 0 )
            {
                _log.Error("Diagram item contextmenu is nothing.");
                return;
            }

            // Entries are identified by header text, so help, break point and bitmap saving are
            // left alone and keep the state their own CanExecute gives them.
            foreach (var menu in ItemContextMenu.Where(
                menu => menu.Header != ResourceService.GetString("HelpContextMenu") &&
                    menu.Header != Common.Properties.Resources.SwitchBreakPointRibbon &&
                menu.Header != ResourceService.GetString("SaveBitmapHeader")))
            {
                menu.IsEnabled = isEnabled;
            }
        }

        /// <summary>
        /// プロパティ完了状態の変更をビューに通知する
        /// </summary>
        public void RaisePropertiesCompleted()
        {
            // The getter reads the model directly, so this makes bindings read it again without
            // going through the setter.
            RaisePropertyChanged(nameof(IsItemPropertyCompleted));
        }

        /// <summary>
        /// Modelの変更をViewModelへ伝搬するためのハンドラ
        /// </summary>
        private void DiagramItemViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Events from a sender that is not an ItemModelBase are ignored.
            var model = sender as ItemModelBase;
            if (model == null)
            {
                return;
            }

            // ViewModel側で必要なプロパティはここで拾ってバインディング先にセットする
            switch (e.PropertyName)
            {
                // The case labels are this class's property names, so the model must raise the
                // same names, for example "X" or "IsBreakPointSet".
                case nameof(X):
                    this.X = (sender as ItemModelBase).X * EditArea.Constants.StaticConstants.gridUnitWidth;
                    //前提EXSRRLのdummyは幅0だが、断面は大きいので、左に寄せて表示する
                    if (sender is DummyItemModel && (sender as DummyItemModel).IsLeavConnectorDummy)
                    {
                        this.X += 58;
                    }
                    break;
                case nameof(Y):
                    this.Y = model.Y * EditArea.Constants.StaticConstants.gridUnitHeight;
                    break;
                case nameof(Explanation):
                    Explanation = model.Explanation;
                    break;
                case nameof(IsItemPropertyCompleted):
                    IsItemPropertyCompleted = model.IsItemPropertyCompleted;
                    break;
                case nameof(IsBreakPointSet):
                    IsBreakPointSet = model.IsBreakPointSet;
                    break;
                // A single run state drives two flags; each setter clears the other flag, so at
                // most one of running or paused is true.
                case nameof(ItemModelBase.ItemRunState):

                    ItemModelBase.RuntimeState state = model.ItemRunState;

                    switch (state)
                    {
                        // Setting IsRunningItem to true while paused first clears IsPausingItem,
                        // so the paused flag does not stay set.
                        case RuntimeState.EXECUTING:
                            this.IsRunningItem = true;
                            break;
                        case RuntimeState.PAUSED:
                            this.IsPausingItem = true;
                            break;
                        // Any state other than EXECUTING or PAUSED clears both flags, which also
                        // clears Vm.RunningItemViewModel.
                        default:
                            this.IsRunningItem = false;
                            this.IsPausingItem = false;
                            break;
                    }
                    break;
                case nameof(IsProgramError):
                    this.IsProgramError = model.IsProgramError;
                    break;
                case nameof(EXSRAnnotation):
                    this.EXSRAnnotation = model.EXSRAnnotation;
                    break;
            }
        }

		/// <summary>
		/// プログラムに対して行われた変更を伝搬するハンドラ
		/// </summary>
		private void ProgramModel_PropertyChanged(
			object 				sender,
			PropertyChangedEventArgs 	e )
		{
			// CanBreakPointCmd depends on TaskStatus outside Edit mode, so the context-menu entry
			// is told to query it again whenever the status changes.
			if( "TaskStatus" == e.PropertyName )
			{
				this.BreakPointCommandForContextMenu.RaiseCanExecuteChanged();
			}
		}

        /// <summary>
        /// コンテキストメニュー作成
        /// </summary>
        private void CreateItemContextMenu()
        {
            // A new collection replaces any previous one, and its setter raises the change for the
            // bound menu.
            this.ItemContextMenu = new ObservableCollection<ContextMenuData>();

            var cutMenu = new ContextMenuData()
            {
                Header = Common.Properties.Resources.CutContextMenu,
                Command = ApplicationCommands.Cut
            };
            var copyMenu = new ContextMenuData()
            {
                Header = Common.Properties.Resources.CopyContextMenu,
                Command = ApplicationCommands.Copy
            };
            var pasteMenu = new ContextMenuData()
            {
                Header = Common.Properties.Resources.PasteContextMenu,
                Command = ApplicationCommands.Paste
            };
            var deleteMenu = new ContextMenuData()
            {
                Header = Common.Properties.Resources.DeleteContextMenu,
                Command = ApplicationCommands.Delete
            };
            // PropertyEditCommand and the other expression-bodied commands build a new
            // DelegateCommand on every read, so the menu keeps the instance read here.
            var propEditMenu = new ContextMenuData()
            {
                Header = Common.Properties.Resources.ContextMenuPropEdit,
                Command = this.PropertyEditCommand
            };
            var userDefEditMenu = new ContextMenuData()
            {
                Header = Common.Properties.Resources.UserDefEditContextMenu,
                Command = this.UserDefEditCommand
            };
            var commentInputMenu = new ContextMenuData()
            {
                Header = Common.Properties.Resources.ContextMenuComment,
                Command = this.InputCommentCommand
            };
            var helpMenu = new ContextMenuData()
            {
                Header = Common.Properties.Resources.HelpContextMenu,
                Command = this.HelpCommand
            };
            // This is the only entry whose command also reacts to TaskStatus changes, through
            // RaiseCanExecuteChanged in ProgramModel_PropertyChanged.
            var breadPointMenu = new ContextMenuData()
            {
                Header = Common.Properties.Resources.SwitchBreakPointRibbon,
                Command = this.BreakPointCommandForContextMenu
            };
            var bitmapMenu = new ContextMenuData()
            {
                Header = Common.Properties.Resources.SaveBitmapHeader,
                Command = this.SaveBitmapCommand
            };
            var createDefineMenu = new ContextMenuData()
            {
                Header = Common.Properties.Resources.UserDefCreateContextMenu,
                Command = this.CreateUserDefCommand
            };
            var createSubroutineMenu = new ContextMenuData()
            {
                Header = Common.Properties.Resources.SubroutineContextMenu,
                Command = this.CreateSubroutineCommand
            };
            // The order of Add calls is the order of the entries shown in the menu.
            ItemContextMenu.Add(cutMenu);
            ItemContextMenu.Add(copyMenu);
            ItemContextMenu.Add(pasteMenu);
            ItemContextMenu.Add(deleteMenu);
            ItemContextMenu.Add(propEditMenu);
            ItemContextMenu.Add(commentInputMenu);
            ItemContextMenu.Add(helpMenu);
            ItemContextMenu.Add(createSubroutineMenu);
            ItemContextMenu.Add(createDefineMenu);
            ItemContextMenu.Add(userDefEditMenu);
            ItemContextMenu.Add(bitmapMenu);
            ItemContextMenu.Add(breadPointMenu);
        }

        /// <summary>
        /// プロパティ画面の表示
        /// </summary>
        public ICommand PropertyEditCommand => new DelegateCommand(
            this.PropertyEditCmd, CanRunModeContextMenuCmd);

        /// <summary>
        /// ユーザ定義編集画面の表示
        /// </summary>
        public ICommand UserDefEditCommand => new DelegateCommand(
            this.UserDefEditCmd, CanRunModeContextMenuCmd);

        /// <summary>
        /// ビットマップ保存
        /// </summary>
        private ICommand SaveBitmapCommand => new DelegateCommand(
            this.SaveBitmapCmd, () => { return true; });

        /// <summary>
        /// 注釈編集画面の表示
        /// </summary>
        public ICommand InputCommentCommand => new DelegateCommand(
            this.InputCommentCmd, CanRunModeContextMenuCmd);

        /// <summary>
        /// ユーザ定義生成画面の表示
        /// </summary>
        private ICommand CreateUserDefCommand => new DelegateCommand(
            this.CreateUserDefCmd, CanCreateUserDefCmd);

        /// <summary>
        /// サブルーチン作成
        /// </summary>
        private ICommand CreateSubroutineCommand => new DelegateCommand(
            this.CreateSubroutineCmd, CanCreateSubroutineCmd);

        /// <summary>
        /// ヘルプ画面の表示
        /// </summary>
        public ICommand HelpCommand { get; }

        /// <summary>
        /// ブレークポイント切り替え
        /// リボン・ツールバー操作用Command
        /// </summary>
        public DelegateCommand BreakPointCommand { get; }

		/// <summary>
		/// ブレークポイント切り替え
		/// コンテキストメニュー操作用Command
		/// </summary>
		private DelegateCommand BreakPointCommandForContextMenu { get; }

		/// <summary>
		/// 条件付き判断. プロパティが完了しているか
		/// </summary>
		public bool IsItemPropertyCompleted
        {
            get
            {
                // The getter reads the model rather than _isItemPropertyCompleted, so the bound
                // value follows the model even when the field has not been updated.
                return _model.IsItemPropertyCompleted;
            }
            set
            {
                // The model is written only when the value differs from the field, but a
                // notification is raised on every assignment.
                if(SetProperty(ref _isItemPropertyCompleted, value))
                {
                    // vmの状態をmodelに伝搬させる
                    _model.IsItemPropertyCompleted = value;
                }
                RaisePropertyChanged(nameof(IsItemPropertyCompleted));
            }
        }

        /// <summary>
        /// 切り取り後のネストレベルが許容されるか
        /// </summary>
        public bool IsMovableNestLevelWise => _vm.IsLevelAfterCutAcceptable();

        /// <summary>
        /// 実行中のアイテムであること
        /// </summary>
        public bool IsRunningItem
        {
            get { return _isRunningItem; }
            set
            {
                // Example: while paused, setting true first sets IsPausingItem to false, which
                // briefly sets RunningItemViewModel to null; this setter then sets it back to this
                // item.
                if (!_isRunningItem & value) IsPausingItem = false;
                if (SetProperty(ref _isRunningItem, value))
                {
                    // The edit area keeps a single running item; this item takes the slot while it
                    // is running or paused and clears it when both flags are false.
                    if (IsRunningItem || IsPausingItem)
                    {
                        Vm.RunningItemViewModel = this;
                    }
                    else
                    {
                        Vm.RunningItemViewModel = null;
                    }
                }
            }
        }

        /// <summary>
        /// 一時停止中のアイテムであること
        /// </summary>
        public bool IsPausingItem
        {
            get { return _isPausingItem; }
            set
            {
                // This mirrors IsRunningItem: switching to paused clears the running flag first,
                // so the two never stay true together.
                if (!_isPausingItem & value) IsRunningItem = false;
                if (SetProperty(ref _isPausingItem, value))
                {
                    if (IsRunningItem || IsPausingItem)
                    {
                        Vm.RunningItemViewModel = this;
                    }
                    else
                    {
                        Vm.RunningItemViewModel = null;
                    }
                }
            }
        }

        /// <summary>
        /// When set, this item becomes the edit area's error item; when cleared, the slot is set to
        /// null even if another item put itself there.
        /// </summary>
        public bool IsProgramError
        {
            get { return _isProgramError; }
            set
            {
                if (SetProperty(ref _isProgramError, value))
                {
                    if (IsProgramError)
                        Vm.ErrorItemViewModel = this;
                    else
                        Vm.ErrorItemViewModel = null;
                }
            }
        }

        /// <summary>
        /// This gives public access to the owning edit area, which the run and error setters use to
        /// publish this item.
        /// </summary>
        public BaseEditAreaViewModel Vm => _vm;

        /// <summary>
        /// プロパティ画面の表示
        /// </summary>
        private void PropertyEditCmd()
        {
            LOG.Info("Click Property Edit.");
            _vm.ShowPropertyDialog();
        }

        /// <summary>
        /// ユーザ定義編集画面の表示
        /// </summary>
        private void UserDefEditCmd()
        {
            LOG.Info("Click User Definition Edit.");
            _vm.EditUserDefinition();
        }

        /// <summary>
        /// ビットマップ保存
        /// </summary>
        private void SaveBitmapCmd()
        {
            LOG.Info("Click SaveBitmap.");
            _vm.SaveBitmap();
        }

        /// <summary>
        /// 注釈編集画面の表示
        /// </summary>
        private void InputCommentCmd()
        {
            LOG.Info("Click input comment.");
            // The dialog gets the current text and returns the text to keep; assigning it through
            // the setter writes it back and sets IsModified only when it changed.
            Explanation = _vm.ShowCommentDialog(Explanation);
        }

        /// <summary>
        /// ユーザ定義生成
        /// </summary>
        private void CreateUserDefCmd()
        {
            LOG.Info("Click SaveBitmap.");
            _vm.CreateUserDef();
        }

        /// <summary>
        /// ユーザ定義生成が可能か判定
        /// </summary>
        private bool CanCreateUserDefCmd()
        {
            // Creating a user definition is offered only outside Run mode and only in an
            // EditAreaViewModel, not in subroutine or user-definition areas of another type.
            if (!CanRunModeContextMenuCmd() || !(_vm is EditAreaViewModel))
            {
                return false;
            }
            // The selection must also be contiguous, as reported by the edit area.
            if (!Vm.IsContinuingSelectedItems)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// サブルーチン作成
        /// </summary>
        private void CreateSubroutineCmd()
        {
            LOG.Info("Click Create Subroutine.");
            _vm.CreateSubroutine();
        }

        /// <summary>
        /// サブルーチン作成が可能か判定
        /// </summary>
        private bool CanCreateSubroutineCmd()
        {
            // The whole decision is left to the edit area, so this does not depend on the
            // execution mode.
            return _vm.CanCreateSubroutine();
        }

        /// <summary>
        /// 実行モード以外でコンテキストメニューが実行可能
        /// </summary>
        private bool CanRunModeContextMenuCmd()
        {
            // Only Run mode blocks these commands; other non-Edit modes still allow them, although
            // UpdateContextMenuEnable disables the entries outside Edit mode.
            if (ExecuteProgramInfo.Instance.Mode == EventAggregator.Mode.Run)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// ヘルプ画面の表示
        /// </summary>
        private void HelpCmd()
        {
            string editType;
            // The help category follows the kind of area holding the item: program and subroutine
            // areas map to Program, and user-definition areas map to UserDefinition.
            if (_vm is EditAreaViewModel || _vm is SubroutineEditAreaViewModel)
            {
                editType = EditType.Program.ToString();
            }
            else if (_vm is UserDefinedItemEditAreaViewModel)
            {
                editType = EditType.UserDefinition.ToString();
            }
            else
            {
                // In any other area type, no help event is published.
                return;
            }
            // The help view receives the category and the item type through the event aggregator
            // of the owning area.
            _vm.Ea.GetEvent<ShowDetailHelpEvent>().Publish(new ShowDetailHelpValue(editType, ItemType));
        }

        /// <summary>
        /// ヘルプ画面が表示可能か判定
        /// </summary>
        private bool CanHelpCmd()
        {
            // Help is offered only when the item's display data names a non-blank XpsFilePath; a
            // null ItemInfo also gives false.
            return !string.IsNullOrWhiteSpace(ItemInfo?.XpsFilePath);
        }

        /// <summary>
        /// ブレークポイント切り替え
        /// </summary>
        private void BreakPointCmd()
        {
            // Commands toggle and save at once; callers of the public overload that pass false
            // must persist the change themselves.
            this.BreakPointCmd(true);
        }

        /// <summary>
        /// ブレークポイント切り替え
        /// </summary>
        /// <param name="isSave">切り替え後にブレークポイントを保存するか</param>
        public void BreakPointCmd(bool isSave)
        {
            // The ribbon command has no CanExecute, so this check is what stops toggling on items
            // or in states that do not allow break points.
            if (!this.CanBreakPointCmd())
            {
                return;
            }

            if(ExecuteProgramInfo.Instance.Mode != EventAggregator.Mode.Edit && _programModel?.TaskStatus != IFRegProtocol.FENROREXProtocol.TaskStatusType.WaitingDebugOperation)
            {
                ShowDialogWindow(
                    Common.DialogWindow.ViewModels.MessageType.Error,
                    Common.DialogWindow.ViewModels.DefaultFocus.OK,
                    "BreakPointErrTitile",
                    "BreakPointErrMessageInRunMode",
                    "OkButton");

                return;
            }

            // ONにする場合のみ、プログラム全体のブレークポイント数の上限を確認する
            if (!IsBreakPointSet)
            {
                // プログラム本体と配下のサブルーチンのブレークポイント数を合計する
                int count = _programModel.BreakPoints.BPinThisRoutine(0).Count();
                // The limit applies to the whole program: routine 0 of the main program plus each
                // subroutine's own break points.
                foreach(var subroutine in _programModel.Subroutines)
                {
                    count += subroutine.BreakPointInThisSubroutine.Count();
                }
                // The count is taken before the new entry is added: with the limit at M and M − 1
                // already set, the toggle succeeds and reaches M, and the next attempt is refused.
                // Switching off is never limited.
                if (count >= StaticConstants.MaxBreakPointsPerProgram)
                {
                    ShowDialogWindow(
                        Common.DialogWindow.ViewModels.MessageType.Error,
                        Common.DialogWindow.ViewModels.DefaultFocus.OK,
                        "BreakPointErrTitile",
                        "BreakPointErrMessage",
                        "OkButton");
                    return;
                }
            }

            // The private setter updates the model and adds or removes the entry in the program's
            // BreakPoints list.
            IsBreakPointSet = !IsBreakPointSet;

            // The whole list is saved through the program model, not only this item's entry.
            if (isSave)
            {
                _programModel.SaveBreakPoints();
            }
        }

        /// <summary>
        /// ブレークポイントが切り替え可能かどうか判定
        /// </summary>
        /// <returns>true:可能, false:不可能</returns>
        public bool CanBreakPointCmd()
        {
            // Items shown in a user-definition edit area never take break points.
            if (_vm is UserDefinedItemEditAreaViewModel) return false;

            // ユーザ定義ボックス以外は、アイテムのブレークポイント可否を確認する
            if(ItemType != "UDEF")
            {
                // A missing ItemInstance counts as not allowed, because the null-conditional
                // result is compared with true.
                if (_model.ItemInstance?.IsEnabledBreakPoint != true)
                {
                    return false;
                }
                // Item types listed in DisableBreakPointItemName are refused even when their
                // instance allows break points.
                if (EditArea.Constants.StaticConstants.DisableBreakPointItemName.Contains(ItemType))
                {
                    return false;
                }
            }

            // MEMO ブレークポイント可能な時だけメニューが実行できるようにする
            if (ExecuteProgramInfo.Instance.Mode != EventAggregator.Mode.Edit)
            {
                // Outside Edit mode, toggling is allowed only while the program waits for a debug
                // operation; with no program model the status is null, so it is refused.
                if (_programModel?.TaskStatus != IFRegProtocol.FENROREXProtocol.TaskStatusType.WaitingDebugOperation)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 終了時の処理
        /// イベント購読を解除する
        /// </summary>
        protected override void OnDispose()
        {
            // Each handler added in the constructor is removed here.
            if (_model != null)
            {
                _model.PropertyChanged -= this.DiagramItemViewModel_PropertyChanged;
            }

			// _programModel is null for program types other than a main program or a subroutine,
			// since no handler was added for them.
			if( _programModel != null )
			{
				_programModel.PropertyChanged -=
					this.ProgramModel_PropertyChanged;
			}

            // ExecuteProgramInfoはアイテムより長く生存するため、購読を解除する
            ExecuteProgramInfo.Instance.PropertyChanged -= ExecuteProgInfo_PropertyChanged;

            // The base class finishes its own disposal after the subscriptions are released.
            base.OnDispose();
        }
    }
}
