/*
 * Connects one selected item of an edit area to a property window and to the item's own properties
 * dialog, and records accepted dialog changes as undoable steps. SetProperties loads the item's
 * enabled properties into PropertyDataList, and ClearProperties empties it again.
 * ShowPropertyDialog opens the dialog and compares property values from before and after it. It
 * registers one undo entry for each changed value, with selection-change entries before and after
 * them, and then updates usage information. The undo and redo lambdas read the ItemModelBase,
 * EditAreaModel, PropertyDataList and Ea that are current when they run, not when they were
 * registered. SetUndoManager and Ea must be set before a dialog change is accepted.
 */
using Fenrorex.Sel.Property;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using SelCommon.Enums;
using System.Reflection;
using EditArea.Models;
using Infragistics.Undo;
using Prism.Events;
using Common.Helper;
using EventAggregator;
using Common;

namespace PropertyWindow.Models
{
    /// <summary>
    /// プロパティダイアログ用モデル
    /// </summary>
    public class PropertyDialogItem
    {
        #region 属性
        /// <summary>
        /// IEventAggregator
        /// </summary>
        internal IEventAggregator Ea { private get; set; }
        /// <summary>
        /// 元に戻す／やり直しを管理するクラス
        /// </summary>
        internal UndoManager _UndoManager { get; private set; }

        /// <summary>
        /// プロパティデータリスト
        /// </summary>
        private ObservableCollection<ExpansionPropertyDataFormat> _propertyDataList = new ObservableCollection<ExpansionPropertyDataFormat>();
        /// <summary>
        /// The rows shown in the property window, one per enabled property of the current item.
        /// Undo and redo lambdas and the link evaluation find rows here only by PropertyIdentifier.
        /// The setter replaces the whole backing collection.
        /// </summary>
        internal ObservableCollection<ExpansionPropertyDataFormat> PropertyDataList
        {
            get => _propertyDataList;
            set => _propertyDataList = value;
        }

        /// <summary>
        /// 編集エリア（ベースモデル）
        /// </summary>
        private ItemModelBase ItemModelBase { get; set; }
        /// <summary>
        /// アイテム
        /// </summary>
        private BasePropertyItem FENROREXPropertyItem
        {
            // Reads through ItemModelBase, so it only has a value once SetProperties or
            // ShowPropertyDialog has stored an item model.
            get
            {
                return this.ItemModelBase.ItemInstance;
            }
        }

        /// <summary>
        /// Builds the full property set to write back into the item, in the item's own order. A
        /// property that has a row in PropertyDataList takes the row's value; any other property
        /// keeps the item's value. Example: the item has A=1 and B=2, and only B is listed, with
        /// value 5, so the result is A=1, B=5.
        /// </summary>
        private Collection<PropertyData> PropertyDataCollection
        {
            get
            {
                Collection<PropertyData> collection = new Collection<PropertyData>();
                // After ClearProperties, or before any item is set, this yields an empty
                // collection.
                if (ItemModelBase == null)
                {
                    return collection;
                }

                PropertyData[] itemPropertyData = ItemModelBase.ItemPropertyData;
                foreach (PropertyData itemProperty in itemPropertyData)
                {
                    // If several rows share an identifier, only the first one is used.
                    ExpansionPropertyDataFormat findItemProperty = PropertyDataList.FirstOrDefault(n => n.PropertyIdentifier == itemProperty.PropertyIdentifier);
                    if (findItemProperty != null)
                    {
                        collection.Add(new PropertyData(findItemProperty.PropertyIdentifier, findItemProperty.PropertyValue));
                    }
                    else
                    {
                        collection.Add(new PropertyData(itemProperty.PropertyIdentifier, itemProperty.PropertyValue));
                    }
                }

                return collection;
            }
        }

        private BaseEditAreaModel EditAreaModel { get; set; }
        #endregion

        #region メソッド
        /// <summary>
        /// 処理ダイアログ表示のメイン処理
        /// </summary>
        /// <param name="items"></param>
        internal bool? ShowPropertyDialog(List<object> items)
        {
            #region 入力チェック
            // items must hold the item model at index 0 and the edit area model at index 1. A list
            // with fewer entries throws before any check runs.
            ItemModelBase itemModelBase = items[0] as ItemModelBase;
            if (itemModelBase == null)
            {
                _log.Error("ItemModelBase acquisition failed. Do not display the Properties dialog");
                return false;
            }
            // The item model is stored before the edit area check, so it stays stored even when
            // that check fails and the method returns false.
            ItemModelBase = itemModelBase;

            BaseEditAreaModel editAreaModel = items[1] as BaseEditAreaModel;
            if (editAreaModel == null)
            {
                _log.Error("EditAreaModel acquisition failed. Do not display the Properties dialog");
                return false;
            }
            EditAreaModel = editAreaModel;

            // A missing item instance is logged at Info level and also returns false.
            if (itemModelBase.ItemInstance == null)
            {
                _log.Info("ItemInstance acquisition failed. Do not display the Properties dialog");
                return false;
            }

            #endregion
            bool result = false;
            ItemModelBaseHelper itemModelBaseHelper = new ItemModelBaseHelper();
            try
            {
                // The status snapshot is skipped for user-defined item edit areas.
                if (!(editAreaModel is UserDefinedItemEditAreaModel))
                {
                    itemModelBaseHelper.SaveCurrentStatus(itemModelBase);
                }

                // For EXSR items the first property holds the subroutine index. It is read as
                // text, or as a boxed double cut to int, so 3.0 becomes 3. A null value keeps -1.
                // Text that does not parse throws, and the catch below turns that into a false
                // result.
                var prevSubRoutineIdx = -1;
                if (itemModelBase.ItemType == "EXSR")
                {
                    var val = itemModelBase.ItemInstance.GetPropertyData()[0].PropertyValue;
                    if (val is string)
                    {
                        if (!int.TryParse(val as string, out prevSubRoutineIdx))
                            throw new Exception("exsr dialog return value parsing as int failed.");
                    }
                    else if (val != null)
                    {
                        prevSubRoutineIdx = (int)(double)val;
                    }
                }

                //Undo管理
                Collection<PropertyDataFormat> prevData = itemModelBase.ItemInstance.GetPropertyDataList();
                //Properties画面を表示
                if (editAreaModel is UserDefinedItemEditAreaModel &&
                    ((editAreaModel as UserDefinedItemEditAreaModel).Editmode != UserDefineEditMode.None) &&
                    itemModelBase.ItemInstance is SLCTItem)
                {
                    // SLCT items in a user-defined edit area whose edit mode is not None get
                    // DisplayDialogUserItem. Every other item gets DisplayDialog. prevData was
                    // read before either call, so it still holds the values from before the
                    // dialog.
                    result = ((SLCTItem)itemModelBase.ItemInstance).DisplayDialogUserItem();
                }
                else
                {
                    result = itemModelBase.ItemInstance.DisplayDialog();
                }

                // Only a dialog that returns true changes anything further. A cancelled dialog
                // returns false and records no undo entries.
                if (result == true)
                {
                    if (itemModelBase.ItemType == "EXSR")
                    {
                        // Reads the index chosen in the dialog, the same way as the previous index
                        // was read.
                        var val = itemModelBase.ItemInstance.GetPropertyData()[0].PropertyValue;
                        int curSubRoutineIdx;
                        if (val is string)
                        {
                            if (!int.TryParse(val as string, out curSubRoutineIdx))
                                throw new Exception("exsr dialog return value parsing as int failed.");
                        }
                        else
                        {
                            curSubRoutineIdx = (int)(double)val;
                        }

                        // The edit area is cast to EditAreaModel. Any other edit area type becomes
                        // null here, which makes an EXSR index unacceptable.
                        if (IsAcceptableExsrNestLevel(curSubRoutineIdx, itemModelBase, editAreaModel as EditAreaModel))
                        {
                            itemModelBaseHelper.UpdateUsageInfo(itemModelBase, editAreaModel);
                        }
                        else
                        {
                            // If the nesting is rejected, the previous index is written back as a
                            // double, so an absent previous value becomes -1.0. No undo entries
                            // are recorded.
                            var itemPropertyData = itemModelBase.ItemInstance.GetPropertyData();
                            itemPropertyData[0].PropertyValue = (double)prevSubRoutineIdx;
                            itemModelBase.ItemInstance.SetPropertyData(itemPropertyData);
                            // null is a third outcome, separate from true (accepted) and false
                            // (cancelled or failed).
                            return null;
                        }
                    }

                    //Undo対応開始
                    Collection<PropertyDataFormat> currentData = itemModelBase.ItemInstance.GetPropertyDataList();

                    var progNo = this.EditAreaModel.Program.ProgramId;
                    var id = this.ItemModelBase.Id;
                    // editType selects which selection events the two selection undo entries
                    // publish. It starts as Diagram and is narrowed by the concrete edit area
                    // type.
                    EditAreaSubroutine editType = EditAreaSubroutine.Diagram;

                    if (EditAreaModel is SubroutineEditAreaModel)
                    {
                        editType = EditAreaSubroutine.Subroutine;
                    }
                    else if (EditAreaModel is UserDefinedItemEditAreaModel)
                    {
                        editType = EditAreaSubroutine.UserDefine;
                    }

                    //処理項目の選択情報変更
                    SetSelectItemForUndo(editType, progNo, id);

                    //プロパティ値の変更
                    foreach (PropertyDataFormat prop in prevData)
                    {
                        // Only properties present both before and after the dialog are compared. A
                        // property that appears only after the dialog gets no undo entry.
                        PropertyDataFormat data = currentData.Where(item => item.PropertyIdentifier == prop.PropertyIdentifier).FirstOrDefault();
                        if (data != null)
                        {
                            // The values are compared with object.Equals, so boxed values compare
                            // by value. For example, an old 1.0 and a new 1.0 give no entry.
                            if (!object.Equals(data.PropertyValue, prop.PropertyValue))
                            {
                                //値が異なる場合のみValueChangedイベントの設定を行う
                                this.SetUndoRedoOperation(prop, data.PropertyValue);
                            }
                        }
                    }

                    //処理項目の選択情報変更
                    SetSelectItemForRedo(editType, progNo, id);

                    //Undo対応終了

                    //使用状況情報更新
                    if (!(editAreaModel is UserDefinedItemEditAreaModel))
                    {
                        // Ordinary edit areas get a full usage update. User-defined item areas
                        // instead get UpdateItemState and are marked modified.
                        itemModelBaseHelper.UpdateUsageInfo(itemModelBase, editAreaModel);
                    }
                    else
                    {
                        itemModelBaseHelper.UpdateItemState(ItemModelBase, EditAreaModel, null);
                        editAreaModel.IsModified = true;
                    }

                    // The program-wide completion flag is reset to null after every accepted
                    // change.
                    editAreaModel.Program.IsAllItemPropertyCompleted = null;
                }
            }
            catch(Exception e)
            {
                // Exceptions are only logged. The method then returns whatever result held at that
                // point, so an error after an accepted dialog still returns true.
                _log.Error(e.Message);
            }

            return result;
        }

        /// <summary>
        /// プロパティ情報を設定
        /// </summary>
        internal void SetProperties(List<object> items)
        {
            #region 入力チェック
            // Uses the same items layout as ShowPropertyDialog. Both fields are assigned even when
            // a later check returns early.
            this.ItemModelBase = items[0] as ItemModelBase;
            if (ItemModelBase == null)
            {
                _log.Error("ItemModelBase acquisition failed. Do not display the Properties window");
                return;
            }


            this.EditAreaModel = items[1] as BaseEditAreaModel;
            if (EditAreaModel == null)
            {
                _log.Error("EditAreaModel acquisition failed. Do not display the Properties window");
                return;
            }

            if (FENROREXPropertyItem == null)
            {
                _log.Info("FENROREXPropertyItem acquisition failed. Do not display the Properties window");
                return;
            }

            Collection<PropertyDataFormat> bindPropertyDataList = FENROREXPropertyItem.GetPropertyDataList();
            if (bindPropertyDataList == null)
            {
                _log.Error("PropertyDataList acquisition failed. Do not display the Properties window");
                return;
            }

            #endregion
            // Rows are appended without clearing PropertyDataList first. Calling this twice
            // without ClearProperties lists each enabled property twice.
            foreach (PropertyDataFormat bindPropertyData in bindPropertyDataList)
            {
                // Disabled properties get no row, so PropertyDataCollection keeps the item's own
                // values for them.
                if (bindPropertyData.IsEnabled)
                {
                    //Properties画面に項目を追加
                    PropertyDataList.Add(new ExpansionPropertyDataFormat(bindPropertyData));
                }
            }
        }
        /// <summary>
        /// プロパティ情報をクリア
        /// </summary>
        internal void ClearProperties()
        {
            // After this, undo and redo lambdas registered earlier find no rows, so their value
            // restores do nothing and still return true.
            _log.Debug("Clear property data list.");
            if (ItemModelBase != null)
            {
                ItemModelBase = null;
            }

            if (EditAreaModel != null)
            {
                EditAreaModel = null;
            }

            // Only the row list is emptied. The undo manager and Ea stay set.
            PropertyDataList.Clear();
        }

        /// <summary>
        /// サブルーチンに対して、設定可能なネスト階層かどうかチェックを行う
        /// </summary>
        internal bool IsAcceptableExsrNestLevel(int subRoutineIdx, ItemModelBase ItemModelBase, EditAreaModel EditAreaModel)
        {
            // Only EXSR items are checked; any other type is always acceptable. The parameters
            // hide the properties with the same names.
            if (ItemModelBase.ItemType != "EXSR") return true;
            // Checks the index minus one, so a chosen index of 3 is checked as 2. A null edit area
            // rejects the index.
            return EditAreaModel != null 
                    && EditAreaModel.CanSubroutineBeCalledHere(ItemModelBase.Id, subRoutineIdx - 1);
        }

        /// <summary>
        /// Undo／Redo時の操作内容を設定する
        /// </summary>
        private void SetUndoRedoOperation(PropertyDataFormat data, Object newVal)
        {
            //この操作でVaildΔで変更した内容をUndoできるように管理する
            _UndoManager.AddPropertyChange(data, "PropertyValue", data.PropertyValue, newVal);

            var progNo = EditAreaModel.Program.ProgramId;
            var id = ItemModelBase.Id;

            // undoValue is taken from the pre-dialog value when the entry is registered, and is
            // then held by the undo lambda.
            object undoValue = CopyObject.DeepCopy<object>(data.PropertyValue);

            // Undo puts the old value into the matching row and raises PropertyChanged so the
            // window refreshes. It then re-evaluates the rows linked to that property. It does not
            // write to the item itself; the UpdateUsageInfo call in the selection entry does that
            // through PropertyDataCollection.
            Func<bool> ActionUndo = () =>
            {
                var prop = PropertyDataList.Where(item => item.PropertyIdentifier == data.PropertyIdentifier).FirstOrDefault();
                if (prop == null)
                    return true;
                prop.SetPropertyData(new PropertyData(prop.PropertyIdentifier, undoValue));
                prop.OnPropertyChanged(nameof(prop.PropertyValue));

                UpdatePropertyLinkage(new ExpansionPropertyDataFormat(prop));

                return true;
            };

            // Redo puts the new value into the row, writes the whole merged collection into the
            // item straight away, and then re-evaluates links.
            Func<bool> ActionRedo = () =>
            {
                var prop = PropertyDataList.Where(p => p.PropertyIdentifier == data.PropertyIdentifier).FirstOrDefault();
                // A missing row still reports success, so the undo manager's sequence is not
                // interrupted.
                if (prop == null)
                    return true;
                prop.SetPropertyData(new PropertyData(data.PropertyIdentifier, newVal));
                prop.OnPropertyChanged(nameof(prop.PropertyValue));

                FENROREXPropertyItem.SetPropertyData(this.PropertyDataCollection);

                UpdatePropertyLinkage(new ExpansionPropertyDataFormat(prop));

                return true;
            };

            //この操作での処理実行処理をUndoManagerに設定する
            _UndoManager.AddChange(GetType().Name, MethodBase.GetCurrentMethod().Name, ActionUndo, ActionRedo, null);
        }

        /// <summary>
        /// 編集エリアの元に戻す／やり直しを管理するクラスのセット
        /// </summary>
        internal void SetUndoManager(UndoManager undoManager)
        {
            // Must be called before ShowPropertyDialog accepts a change, because each undo entry
            // is added through this manager.
            _UndoManager = undoManager;
        }

        #region 選択項目操作
        /// <summary>
        /// 処理アイテムの選択項目情報変更のUndo操作
        /// </summary>
        private void SetSelectItemForUndo(EditAreaSubroutine editType, int progNo, int id)
        {
            //処理項目の選択変更に関するUndo情報
            _UndoManager.AddChange("SelectUIItemChangedEvent", string.Empty,
                //Undo時
                () =>
                {
                    //使用状況情報更新
                    UpdateUsageInfo();
                    //アイテムの情報が完了か未完了かを更新
                    UpdateIsCompletedSetting();

                    // Selection events are published only while an item is loaded. progNo and id
                    // are the values captured when the entry was registered, not the current
                    // item's. The lambda in this position refreshes usage info and completion
                    // state synchronously.
                    if (ItemModelBase != null)
                    {
                        if (editType == EditAreaSubroutine.Diagram)
                        {
                            //フローチャートの選択処理項目変更
                            Ea.GetEvent<SelectUIItemChangedEvent>().Publish(new SelectItemIndexValue(progNo, id));
                        }
                        else if (editType == EditAreaSubroutine.Subroutine)
                        {
                            //サブルーチンの選択処理項目変更
                            Ea.GetEvent<SelectedUISubroutineItemChangedEvent>().Publish(new SelectItemIndexValue(progNo, id));
                        }
                        else if (editType == EditAreaSubroutine.UserDefine)
                        {
                            //ユーザ定義項目の選択処理項目変更
                            Ea.GetEvent<SelectedUIUserDefItemChangedEvent>().Publish(new SelectItemIndexValue(progNo, id));
                        }
                    }
                },
            //Redo時
                () =>
                {
                    // Activation of the program area window is skipped for user-defined items.
                    if (editType != EditAreaSubroutine.UserDefine)
                    { //UndoまたはRedo後のビューのアクティブ化
                        Ea.GetEvent<OpenProgramAreaWindowEvent>().Publish(new ProgramAreaWindowValue("PropertyWindow"));
                    }

                    if (editType == EditAreaSubroutine.Diagram)
                    {
                        // The selection event is published only when the loaded item is not
                        // already the target id. A missing item also counts as not the target.
                        if (ItemModelBase == null || (ItemModelBase != null && ItemModelBase.Id != id))
                        {
                            //フローチャートの選択処理項目変更
                            Ea.GetEvent<SelectItemChangedEvent>().Publish(new SelectItemIndexValue(progNo, id));
                        }
                    }
                    // The Subroutine branch returns early after publishing. Because editType is
                    // fixed, the UserDefine check after it could not match anyway.
                    if (editType == EditAreaSubroutine.Subroutine)
                    {
                        if (ItemModelBase == null || (ItemModelBase != null && ItemModelBase.Id != id))
                        {
                            //サブルーチンの選択処理項目変更
                            Ea.GetEvent<SelectedSubroutineItemChangedEvent>().Publish(new SelectItemIndexValue(progNo, id));
                            return;
                        }
                    }
                    if (editType == EditAreaSubroutine.UserDefine)
                    {
                        if (ItemModelBase == null || (ItemModelBase != null && ItemModelBase.Id != id))
                        {
                            //ユーザ定義項目の選択処理項目変更
                            Ea.GetEvent<SelectedUserDefItemChangedEvent>().Publish(new SelectItemIndexValue(progNo, id));
                        }
                    }
                },
            null);
        }

        /// <summary>
        /// 処理アイテムの選択項目情報変更のRedo操作
        /// </summary>
        private void SetSelectItemForRedo(EditAreaSubroutine editType, int progNo, int id)
        {
            //処理項目の選択変更に関するRedo情報
            _UndoManager.AddChange("SelectUIItemChangedEvent", string.Empty,
                //Redo時
                () =>
                {
                    // This entry mirrors SetSelectItemForUndo with its lambdas swapped in
                    // position. Here the selection-publishing lambda comes first and the refresh
                    // lambda second.
                    if (editType != EditAreaSubroutine.UserDefine)
                    { //UndoまたはRedo後のビューのアクティブ化
                        Ea.GetEvent<OpenProgramAreaWindowEvent>().Publish(new ProgramAreaWindowValue("PropertyWindow"));
                    }
                    if (editType == EditAreaSubroutine.Diagram)
                    {
                        if (ItemModelBase == null || (ItemModelBase != null && ItemModelBase.Id != id))
                        {
                            //フローチャートの選択処理項目変更
                            Ea.GetEvent<SelectItemChangedEvent>().Publish(new SelectItemIndexValue(progNo, id));
                        }
                    }

                    // Unlike the matching lambda in SetSelectItemForUndo, the subroutine and
                    // user-defined selection events are published here without checking the loaded
                    // id.
                    if (editType == EditAreaSubroutine.Subroutine)
                    {
                        //サブルーチンの選択処理項目変更
                        Ea.GetEvent<SelectedSubroutineItemChangedEvent>().Publish(new SelectItemIndexValue(progNo, id));
                    }
                    else if (editType == EditAreaSubroutine.UserDefine)
                    {
                        //ユーザ定義項目の選択処理項目変更
                        Ea.GetEvent<SelectedUserDefItemChangedEvent>().Publish(new SelectItemIndexValue(progNo, id));
                    }

                },
            //Undo時
                () =>
                {
                    // Here UpdateUsageInfo is handed to BackgroundDispatcher.BeginInvoke instead
                    // of being called inline, so the completion update and events below do not
                    // wait for it.
                    BackgroundDispatcher.BeginInvoke(new Action(() =>
                    {
                        //使用状況情報更新
                        UpdateUsageInfo();
                    }));

                    //アイテムの情報が完了か未完了かを更新
                    UpdateIsCompletedSetting();

                    // As in SetSelectItemForUndo, the UI selection events need a loaded item.
                    if (ItemModelBase != null)
                    {

                        if (editType == EditAreaSubroutine.Diagram)
                        {
                            //フローチャートの選択処理項目変更
                            Ea.GetEvent<SelectUIItemChangedEvent>().Publish(new SelectItemIndexValue(progNo, id));
                        }
                        else if (editType == EditAreaSubroutine.Subroutine)
                        {
                            //サブルーチンの選択処理項目変更
                            Ea.GetEvent<SelectedUISubroutineItemChangedEvent>().Publish(new SelectItemIndexValue(progNo, id));
                        }
                        else if (editType == EditAreaSubroutine.UserDefine)
                        {
                            //ユーザ定義項目の選択処理項目変更
                            Ea.GetEvent<SelectedUIUserDefItemChangedEvent>().Publish(new SelectItemIndexValue(progNo, id));
                        }
                    }
                },
            null);
        }
        #endregion

        /// <summary>
        /// 使用状況情報更新
        /// </summary>
        private void UpdateUsageInfo()
        {
            // A new helper is created for each call. The status is snapshotted except in
            // user-defined areas, then the merged rows are written into the item, and then only
            // usage information is updated. Errors are logged and not rethrown.
            ItemModelBaseHelper undoItemModelBaseHelper = new ItemModelBaseHelper();

            try
            {
                if (!(EditAreaModel is UserDefinedItemEditAreaModel))
                {
                    undoItemModelBaseHelper.SaveCurrentStatus(ItemModelBase);
                }

                FENROREXPropertyItem.SetPropertyData(this.PropertyDataCollection);
                //isctは自プログラムのみ
                undoItemModelBaseHelper.UpdateOnlyUsageInfo(ItemModelBase, EditAreaModel, true);
            }
            catch(Exception e)
            {
                _log.Error(e.Message);
            }
        }
        /// <summary>
        /// 使用状況情報更新
        /// </summary>
        private void UpdateRedoUsageInfo()
        {
            // Works like UpdateUsageInfo, except that the flag passed for SLCT items differs.
            ItemModelBaseHelper redoItemModelBaseHelper = new ItemModelBaseHelper();

            try
            {
                if (!(EditAreaModel is UserDefinedItemEditAreaModel))
                {
                    redoItemModelBaseHelper.SaveCurrentStatus(ItemModelBase);
                }

                FENROREXPropertyItem.SetPropertyData(PropertyDataCollection);
                if (ItemModelBase.ItemType == "SLCT")
                {
                    //slctは全プログラム
                    redoItemModelBaseHelper.UpdateOnlyUsageInfo(ItemModelBase, EditAreaModel, false);
                }
                else
                {
                    //isctは自プログラムのみ
                    redoItemModelBaseHelper.UpdateOnlyUsageInfo(ItemModelBase, EditAreaModel, true);
                }
            }
            catch(Exception e)
            {
                _log.Error(e.Message);
            }
        }

        /// <summary>
        /// リンク設定処理
        /// </summary>
        /// <param name="source"></param>
        private void UpdatePropertyLinkage(ExpansionPropertyDataFormat source)
        {
            // Finds the rows that depend on source, meaning rows whose LinkIdentifier is source's
            // PropertyIdentifier. If none match, nothing changes.
            IEnumerable<ExpansionPropertyDataFormat> linkDatas = PropertyDataList.Where(n => n.LinkIdentifier == source.PropertyIdentifier);
            if (linkDatas == null || linkDatas.Count() <= 0)
            {
                return;
            }

            foreach (ExpansionPropertyDataFormat linkData in linkDatas)
            {
                _log.Debug($"[Link] key : {linkData.LinkIdentifier} | ope : {linkData.LinkOperatorType} | value {linkData.LinkValue}");
                // A non-editable source disables its dependents whatever its value is. An editable
                // source is compared as integers first, and by object equality only when either
                // side is not an integer.
                if (!source._IsEdit)
                {
                    linkData.IsEdit = source._IsEdit;
                }
                else
                {
                    if (!ChangeIsEnableOfNum(source, linkData))
                    {
                        ChangeIsEnableOfObject(source, linkData);
                    }
                }

                // Every dependent then passes its new state further down its own chain of links.
                UpdateIsEnableLinkDatas(linkData);
            }
        }

        /// <summary>
        /// 相手のIsEditを操作可能に
        /// </summary>
        /// <param name="source">リンク先</param>
        /// <param name="party">パートナーになってるもの</param>
        /// <returns></returns>
        private bool ChangeIsEnableOfNum(ExpansionPropertyDataFormat source, ExpansionPropertyDataFormat party)
        {
            int sourceValue;
            // Both values are parsed from their ToString text. A boxed 3.0 gives "3", which
            // parses, while 2.5 does not, so the caller falls back to object comparison.
            if (source == null || source.PropertyValue == null || !int.TryParse(source.PropertyValue.ToString(), out sourceValue))
            {
                return false;
            }

            int linkValue;
            if (party == null || party.LinkValue == null || !int.TryParse(party.LinkValue.ToString(), out linkValue))
            {
                return false;
            }

            // Example: source 2 against LinkValue 1 with GREATER makes the row editable. Other
            // operator types leave IsEdit unchanged but still return true, so the object
            // comparison is not tried.
            switch (party.LinkOperatorType)
            {
                case PropertyDataFormat.LinkOpeType.EQUAL:
                    party.IsEdit = (sourceValue == linkValue);
                    break;
                case PropertyDataFormat.LinkOpeType.NOT_EQUAL:
                    party.IsEdit = (sourceValue != linkValue);
                    break;
                case PropertyDataFormat.LinkOpeType.GREATER:
                    party.IsEdit = (sourceValue > linkValue);
                    break;
                case PropertyDataFormat.LinkOpeType.LESS:
                    party.IsEdit = (sourceValue < linkValue);
                    break;
            }
            _log.Info($"[Link] Name : {party.PropertyName} | Enable : {party.IsEdit}");

            return true;
        }

        /// <summary>
        /// 相手のIsEditを操作可能に(object型)
        /// </summary>
        /// <param name="source">リンク先</param>
        /// <param name="party">パートナーになってるもの</param>
        /// <returns></returns>
        private void ChangeIsEnableOfObject(ExpansionPropertyDataFormat source, ExpansionPropertyDataFormat party)
        {
            if (source == null || source.PropertyValue == null || party == null || party.LinkValue == null)
            {
                return;
            }

            // Only EQUAL and NOT_EQUAL apply here, and the comparison is typed. The text "1" does
            // not equal a boxed 1, so EQUAL gives false for that pair.
            switch (party.LinkOperatorType)
            {
                case PropertyDataFormat.LinkOpeType.EQUAL:
                    party.IsEdit = (object.Equals(source.PropertyValue, party.LinkValue));
                    break;
                case PropertyDataFormat.LinkOpeType.NOT_EQUAL:
                    party.IsEdit = (!object.Equals(source.PropertyValue, party.LinkValue));
                    break;
            }
            _log.Info($"[Link] Name : {party.PropertyName} | Enable : {party.IsEdit}");
        }

        /// <summary>
        /// プロパティリンク情報から編集可否状態を更新する
        /// </summary>
        private void UpdateIsEnableLinkDatas(ExpansionPropertyDataFormat party)
        {
            //変更を行った後に相手側の状態を検索し編集可能な状態であれば相手側リンク先の更新も行う
            if (party.IsEdit)
            {
                // An editable row has its own dependents re-evaluated against its value, which
                // recurses through UpdatePropertyLinkage.
                UpdatePropertyLinkage(new ExpansionPropertyDataFormat(party));
            }
            else
            {
                //相手側の編集可否を設定
                IEnumerable<ExpansionPropertyDataFormat> linkDatas = PropertyDataList.Where(n => n.LinkIdentifier == party.PropertyIdentifier);
                if (linkDatas == null)
                {
                    return;
                }

                foreach (ExpansionPropertyDataFormat linkData in linkDatas)
                {
                    // A non-editable row passes that state down. Only rows that actually change
                    // recurse, so the walk stops at rows that already have the state.
                    if (linkData.IsEdit != party.IsEdit)
                    {
                        linkData.IsEdit = party.IsEdit;
                        UpdateIsEnableLinkDatas(linkData);
                    }
                }
            }
        }

        /// <summary>
        /// パートのからアイテムが完了か未完了かを更新
        /// </summary>
        internal void UpdateIsCompletedSetting()
        {
            // The item is complete only if every row is complete. An empty list counts as
            // complete.
            bool isCompleted = true;
            foreach (ExpansionPropertyDataFormat prop in PropertyDataList)
            {
                if (!IsCompleteProperty(prop))
                {
                    isCompleted = false;
                    break;
                }
            }

            // The result is written both to the item model and to the item instance, each only if
            // it exists.
            if (this.ItemModelBase != null)
            {
                this.ItemModelBase.IsItemPropertyCompleted = isCompleted;
            }

            if (this.FENROREXPropertyItem != null)
            {
                this.FENROREXPropertyItem.IsConpletedSetting = isCompleted;
                _log.Info($"IsCompletedSetting : {isCompleted}.");
            }
        }

        /// <summary>
        /// プロパティデータの入力が識別され完了してるかどうかを判定する
        /// </summary>
        /// <param name="data">入力判定を行う入力項目</param>
        /// <returns>trueの場合は入力が必須ではないか、必要な情報が入力されている場合</returns>
        private bool IsCompleteProperty(ExpansionPropertyDataFormat data)
        {
            // A missing row counts as incomplete.
            if (data == null)
            {
                return false;
            }

            //相手側に操作していない場合は完了条件を満たしている
            if (!data.IsEdit)
            {
                // A row that is not editable never blocks completion.
                return true;
            }

            //プロパティの必須ではない場合は完了条件を満たしている
            if (!data.PropertyRequierd)
            {
                return true;
            }

            // A required row with a null value is incomplete.
            if (data.PropertyValue == null)
            {
                return false;
            }

            // A required value counts as filled when its text form is not empty, so 0.0 (text "0")
            // completes the row and an empty string does not.
            if (!string.IsNullOrEmpty(data.PropertyValue.ToString()))
            {
                return true;
            }

            //必須な条件についてtextboxとwordwrapにtext与えのものはむり
            //コンボボックスが未完はむり
            //改行区切りコンボボックスは未完ではむり
            if (data.PropertyRequierd)
            {
                // A required value whose text form is empty is incomplete.
                return false;
            }

            if ((data.PropertyEditType == PropertyDataFormat.EditType.TextBox) ||
                (data.PropertyEditType == PropertyDataFormat.EditType.Combo) ||
                (data.PropertyEditType == PropertyDataFormat.EditType.WordWrapCombo))
            {
                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// A logger obtained from the shared Common.Logger, held per instance and used by every
        /// method here.
        /// </summary>
        protected log4net.ILog _log = Common.Logger.GetLogger();
    }
}
