/*
 * Propagates an edited user-defined item definition to every placed instance of it across
 * programs. ApplyChanges first works out, once, the item GUIDs of the old and new definitions, the
 * GUIDs added by the edit, and index maps of those lists. Then, for each program, it finds the
 * instances whose definition ID matches and gives each a deep copy of the new definition,
 * optionally carrying over property values from the instance's existing items by GUID. It also
 * publishes a completeness update for each instance, renames its definition and refreshes
 * variable-usage records. Programs that had any matching instance are marked modified and lose
 * their undo history.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Events;
using log4net;

namespace EditArea.Models
{
    public static class UserDefinedItemModelHelper
    {
        private static readonly log4net.ILog LOG = Common.Logger.GetLogger();

        /// <summary>
        /// プロパティコピー用oldDefinitionとnewDefinitionの内訳を作る
        /// </summary>
        /// <param name="oldDef"></param>
        /// <param name="currentDef"></param>
        /// <param name="oldDefContainingItems"></param>
        /// <param name="currentDefContainingItems"></param>
        internal static void MakeItemDiffs(BlockItemModel oldDef, BlockItemModel currentDef,out List<ItemModelBase> oldDefContainingItems, out List<ItemModelBase> currentDefContainingItems, out IEnumerable<Guid> oldItems, out IEnumerable<Guid> currentItems)
        {
            //OldDefinition上の内訳
            ProgramNodeTraverser oldTraverser = new ProgramNodeTraverser(oldDef);
            // The old GUID list is a deferred Select over this list, so it reads each item's GUID
            // when enumerated rather than now.
            oldDefContainingItems = oldTraverser.ContainingItems;
            oldItems = oldDefContainingItems.Select(item => item.ItemGUID);

            ProgramNodeTraverser currentTraverser = new ProgramNodeTraverser(currentDef);
            currentDefContainingItems = currentTraverser.ContainingItems;
            //GUIDを取得していないアイテムがあれば新規GUIDを取得する
            foreach (var item in currentDefContainingItems)
            {
                // An item still holding the default Guid value gets a new one before the list is
                // built, so such items become distinct entries that are counted as added.
                if (item.ItemGUID.Equals(new Guid()))
                {
                    item.ItemGUID = Guid.NewGuid();
                }
            }
            currentItems = currentDefContainingItems.Select(item => item.ItemGUID);
        }

        #region こだわらない方法としてプロパティコピー実行時のメソッド
        /// <summary>
        /// オーダとアイテムのマッピング
        /// 順序を保ったまま内部表現のGUIDを整数に変換する
        /// </summary>
        /// <param name="bimList">ユーザー定義のBlockItemModelそのものか別Traverseして取った値</param>
        /// <returns></returns>
        internal static Dictionary<int, Guid> CreateMappingOrderToItem(IEnumerable<Guid> bimList)
        {
            // Index-keyed map in enumeration order; for GUIDs [A, B, C] it yields {0: A, 1: B, 2:
            // C}. Repeated GUIDs are allowed because the keys are indices.
            return bimList.Select((guid, index) => new { index, guid = guid }).ToDictionary(a => a.index, a => a.guid);
        }

        /// <summary>
        /// アイテムとオーダーのマッピング
        /// </summary>
        /// <param name="bimList"></param>
        /// <returns></returns>
        internal static Dictionary<Guid, int> CreateMappingItemToOrder(IEnumerable<Guid> bimList)
        {
            // Inverse of the above, giving {A: 0, B: 1, C: 2}; a GUID appearing twice makes
            // ToDictionary throw ArgumentException.
            return bimList.Select((guid, index) => new { guid, index }).ToDictionary(a => a.guid, a => a.index);
        }
        #endregion


        public static void ApplyChanges(IEnumerable<ProgramModel> Programs,
            BlockItemModel oldDefinition, BlockItemModel newDefinition, Guid GUID, BaseEditAreaModel editAreaModel, string userItemName, bool propertyCopy, IEventAggregator ea)
        {
            List<ItemModelBase> oldDefContainingItems, currentDefContainingItems;
            IEnumerable<Guid> oldItems, currentItems, added;
            Dictionary<Guid, int> oldDefItemToOrderMap;
            Dictionary<int, Guid> newDefOrderToItemMap;

            // Computed once and reused for every instance in every program, since the results
            // depend only on the two definitions.
            PrepareDictionaries(oldDefinition, newDefinition, 
                out oldItems, out currentItems, 
                out oldDefContainingItems, out currentDefContainingItems,
                out added, out oldDefItemToOrderMap, out newDefOrderToItemMap);

            foreach (var p in Programs)
            {
                // Deferred query over the program's block items; it is re-run by the loop below
                // and again by Count, after the instances have been updated.
                var instances = p.ProgramBlock.ContainingItems.Where(item =>
                    item is UserDefinedItemInstanceModel && (item as UserDefinedItemInstanceModel).ImportExportItemGuid == GUID);

                foreach (var item in instances)
                {

                    #region　アイテム変更作業
                    //ユーザーアイテム定義の変更
                    UpdateOneUserItemInstance((item as UserDefinedItemInstanceModel).Definition,
                        newDefinition,
                        p.ProgramId,
                        oldDefContainingItems, currentDefContainingItems,
                        added, oldDefItemToOrderMap, newDefOrderToItemMap,editAreaModel, propertyCopy, ea);
                    #endregion

                    #region 補完完了内部フラグ更新
                    // Published once per instance, after its definition has been replaced; the
                    // helper does nothing when the model or event aggregator is null.
                    UpdatePropertiesComplete(editAreaModel,item, ea);
                    #endregion

                    //定義上の名称を更新
                    var v = (item as UserDefinedItemInstanceModel)?.Definition;
                    if (v != null)
                    {
                        // The new name is written into the instance's own Definition object, which
                        // UpdateOneUserItemInstance keeps while swapping its ProgramBlock.
                        v.UserItemName = userItemName;
                    }
                }

                if (instances.Count() > 0)
                {
                    // Clearing the history means neither this update nor earlier edits of the
                    // program can be undone afterwards.
                    p.IsModified = true;
                    p._UndoManager.ClearHistory();
                }
            }
        }

        /// <summary>
        /// EditAreaModelの中に存在するユーザーアイテムインスタンスアイテムを同期する（プロパティコピーありバージョン）
        /// </summary>
        /// <param name="oldInstance">編集前のユーザー定義アイテム定義モデルのインスタンス</param>
        /// <param name="newDefinition">編集後のユーザー定義アイテム定義モデルのディープコピーインスタンス</param>
        /// <param name="ProgramId">ユーザー定義アイテム定義番号</param>
        private static void UpdateOneUserItemInstance(UserDefinedItemModel oldInstance, BlockItemModel newDefinition, int ProgramId, List<ItemModelBase> oldContainingItems, List<ItemModelBase> currentContainingItems, IEnumerable<Guid> added, Dictionary<Guid, int> oldDefItemToOrderMap, Dictionary<int, Guid> newDefOrderToItemMap, BaseEditAreaModel editAreaModel, bool propertyCopy, IEventAggregator ea)
        {
            #region プロパティ引き継ぎなし
            var oldDefOrderToItemMap = CreateMappingOrderToItem(
                new ProgramNodeTraverser(oldInstance).ContainingItems.Select(item => (item.ItemGUID)));
            #endregion


            #region プロパティを新定義から引き継ぎ
            #region ディープコピー
            //定義側は参照を切ることにしたので、定義側を中身を作ってからデフォルトのままだったらそこに隠された中身を作る必要が出る。
            //もしディープコピーしてから子にぶら下げるとコピー元になる新定義ブロックの中身が保全されるため、
            //隠された中身を作る必要が出ない
            var newDefCopy = Common.Helper.CopyObject.DeepCopy(newDefinition);
            // Items of the copy, which receive the carried-over properties and then replace the
            // instance's block.
            var cContainingItems = newDefCopy.ContainingItems;
            // The instance's current block, kept so its items can supply old property values and
            // its usage records can be removed after the swap.
            var currentProgramBlock = oldInstance.ProgramBlock;
            #endregion
            
            //そしてプロパティをコピーし終わったら更新
            #region プロパティ引き継ぎあり
            if (propertyCopy)
            {
                var oldInstanceItems = currentProgramBlock.ContainingItems;
                // Walks the new definition's items by order; each GUID is looked up both in the
                // copy and in the instance's current block, which relies on the copy and the
                // existing instances sharing GUIDs with the definition.
                foreach (var ordNum in newDefOrderToItemMap.Keys)
                {
                    // Items new in this edit have no counterpart to inherit from and keep the new
                    // definition's defaults. For example, with old items A, B and new items A, B,
                    // C, only C is skipped, while A and B take the instance's existing values.
                    // added is a deferred Except and is evaluated again on each Contains call.
                    var newDefinitionItemGuid = newDefOrderToItemMap[ordNum];
                    //Added集合以外はプロパティを取得する必要がある
                    if (!added.Contains(newDefinitionItemGuid))
                    {
                        //コピー先定義側での同じ番号のGUIDを持つアイテムを引く
                        var item = cContainingItems.FirstOrDefault(i => i.ItemGUID == newDefinitionItemGuid);
                        if (item == null)
                        {
                            // Returning here, or at any failed lookup below, exits before the
                            // swap, so the instance keeps its current block and usage records.
                            return;
                        }

                        // Items without a property instance have nothing to carry over and are not
                        // reported for completeness.
                        if (item.ItemInstance != null)
                        {
                            //コピー変更側のアイテムから同じ番号のアイテム
                            var oldItem = oldInstanceItems.FirstOrDefault(i => i.ItemGUID == newDefinitionItemGuid);
                            if (oldItem == null)
                            {
                                LOG.Error("Item Lookup Failure where it cannot be missing.");
                                return;
                            }

                            //クラス固有のプロパティ移行取り扱いが必要なアイテム
                            //SLCT
                            if (item.ItemInstance is Fenrorex.Sel.Property.SLCTItem)
                            {
                                //プロパティデータ作りなおし
                                var currentData = item.ItemInstance.GetPropertyData();

                                var currentWhitespace = currentData.FirstOrDefault(propItem =>
                                    propItem.PropertyIdentifier ==
                                EditArea.Constants.StaticConstants.SLCTItemBranchNumberVariablePropertyName);
                                if (currentWhitespace == null)
                                {
                                    LOG.Error("SLCTitem doesn't return branch number property");
                                    return;
                                }

                                var oldData = oldItem.ItemInstance.GetPropertyData();
                                var oldWhitespace = oldData.FirstOrDefault(propItem =>
                                    propItem.PropertyIdentifier ==
                                EditArea.Constants.StaticConstants.SLCTItemBranchNumberVariablePropertyName);
                                if (oldWhitespace == null)
                                {
                                    LOG.Error("SLCTitem doesn't return branch number property");
                                    return;
                                }

                                oldWhitespace.PropertyValue = currentWhitespace.PropertyValue;

                                var currentPort = currentData.FirstOrDefault(propItem =>
                                    propItem.PropertyIdentifier ==
                                EditArea.Constants.StaticConstants.SLCTItemBranchNumberPortPropertyName);
                                if (currentPort == null)
                                {
                                    LOG.Error("SLCTitem doesn't return branch number property");
                                    return;
                                }

                                var oldPort = oldData.FirstOrDefault(propItem =>
                                    propItem.PropertyIdentifier ==
                                EditArea.Constants.StaticConstants.SLCTItemBranchNumberPortPropertyName);
                                if (oldPort == null)
                                {
                                    LOG.Error("SLCTitem doesn't return branch number property");
                                    return;
                                }

                                oldPort.PropertyValue = currentPort.PropertyValue;
                                // The old data, now holding the two new branch values, is written
                                // onto the new item.
                                item.ItemInstance.SetPropertyData(oldData);

                            }
                            else if(item.ItemType=="EDSL"&&item is BlockEndModel)
                            {
                                //EDSLに固有のプロパティはない
                                item.ItemInstance.SetPropertyData(oldItem.ItemInstance.GetPropertyData());

                                //EDSLの補完書く持ちはStartItemのものを参照しているのでそれもコピーする
                                item.IsItemPropertyCompleted = ((BlockEndModel)item).ParentNode.blockStartItem.IsItemPropertyCompleted;

                            }
                            else
                            {
                                // Any other item type takes the instance's whole property set
                                // unchanged.
                                item.ItemInstance.SetPropertyData(oldItem.ItemInstance.GetPropertyData());
                            }

                            #region 補完完了内部フラグ更新
                            UpdatePropertiesComplete(editAreaModel, item, ea);
                            #endregion
                        }
                    }
                }
            }
            #endregion
            //プロパティ引継ぎ後に上書きする
            oldInstance.ProgramBlock = newDefCopy;
            // Called after the block is replaced, so it runs against the new copy.
            oldInstance.RebuildReferences();
            //UserDefinedItemInstance利用状況更新
            UpdateUserDefinedItemInstanceVariableUsage(currentProgramBlock,newDefCopy, ProgramId);
            #endregion
        }

        #region　補完完了
        /// <summary>
        /// ユーザーアイテム変更後の補完完了についてフラグを更新する
        /// </summary>
        /// <param name="model"></param>
        /// <param name="itemModel">itemModel</param>
        public static void UpdatePropertiesComplete(BaseEditAreaModel model, ItemModelBase itemModel, IEventAggregator ea)
        {
            // Does nothing when any argument is null or the item is a block end; the payload is
            // the item followed by the model.
            if (model == null || itemModel == null || itemModel is BlockEndModel || ea == null)
            {
                return;
            }

            //UserDefined変更
            //イベント通知でプロパティ完了完了更新
            var sendparam = new List<Object>();
            sendparam.Add(itemModel);
            sendparam.Add(model);

            // A user-defined item edit area gets the user-properties event and any other model
            // gets the ordinary one; both are published as a PubSubEvent of
            // ShowPropertyWindowValue with the same payload.
            var target = model is UserDefinedItemEditAreaModel ?
                (Prism.Events.PubSubEvent<EventAggregator.ShowPropertyWindowValue>)ea.GetEvent<EventAggregator.UpdateCompleteUserPropertiesEvent>()
                : (Prism.Events.PubSubEvent<EventAggregator.ShowPropertyWindowValue>)ea.GetEvent<EventAggregator.UpdateCompletePropertiesEvent>();
            //状態更新
            target.Publish(new EventAggregator.ShowPropertyWindowValue(sendparam));
        }

        /// <summary>
        /// ユーザー定義アイテム更新に必要な情報を用意する
        /// </summary>
        /// <param name="olddef"></param>
        /// <param name="newdef"></param>
        /// <param name="oldContainingItems"></param>
        /// <param name="currentContainingItems"></param>
        /// <param name="oldDefItemToOrderMap"></param>
        /// <param name="newDefOrderToItemMap"></param>
        private static void PrepareDictionaries(BlockItemModel oldDefinition, BlockItemModel newDefinition, out IEnumerable<Guid> OldDefItems, out IEnumerable<Guid> CurrentDefItems, out List<ItemModelBase> oldContainingItems, out List<ItemModelBase> currentContainingItems, out IEnumerable<Guid> added, out Dictionary<Guid, int> oldDefItemToOrderMap, out Dictionary<int, Guid> newDefOrderToItemMap)
        {
            MakeItemDiffs(oldDefinition, newDefinition, out oldContainingItems, out currentContainingItems, out OldDefItems, out CurrentDefItems);
            // Except yields the GUIDs in the new list that are absent from the old one, without
            // repeats; for old [A, B] and new [A, C] it yields C.
            added = CurrentDefItems.Except(OldDefItems);
            oldDefItemToOrderMap = CreateMappingItemToOrder(OldDefItems);
            newDefOrderToItemMap = CreateMappingOrderToItem(CurrentDefItems);
        }
        #endregion




        #region ユーザー定義アイテム利用状況関係

        /// <summary>
        /// ユーザー定義アイテムの利用状況を更新する
        /// 定義ビューの編集時（表示上の更新反映時）とユーザー定義アイテムの変更同期時（プログラム書き換えてからの更新）に作動
        /// </summary>
        /// <param name="olddef"></param>
        /// <param name="newdef"></param>
        /// <param name="ProgramId"></param>
        public static void UpdateUserDefinedItemInstanceVariableUsage(ItemModelBase olddef, ItemModelBase newdef, int ProgramId)
        {

            // Removes usage for every item of the old block, or for the old item alone if it is
            // not a block, then adds usage for every item of the new block or for the new item,
            // both under ProgramId. Removal runs before addition.
            var mgr = new ItemModelBaseHelper();
            //古い分を消して新しい分を埋める
            if (olddef is BlockItemModel)
            {
                foreach (var v in (olddef as BlockItemModel).ContainingItems)
                {
                    mgr.DeleteUsageInfo(v, ProgramId);
                }
            }
            else
            {
                mgr.DeleteUsageInfo(olddef, ProgramId);
            }

            if (newdef is BlockItemModel)
            {
                foreach (var v in (newdef as BlockItemModel).ContainingItems)
                {
                    mgr.AddUsageInfo(v, ProgramId);
                }
            }
            else
            {
                mgr.AddUsageInfo(newdef, ProgramId);
            }
        }



        #endregion
    }
}
