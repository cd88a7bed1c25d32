/*
 * Keeps per-program usage counters for variables, output ports and variable comments in step with
 * an edit-area item, and refreshes the annotations derived from the item's state.
 * SaveCurrentStatus snapshots the instance's NoUseVariable, NoUseOutPort and NoUseVariableComment
 * into this helper's fields. A later UpdateUsageInfo or UpdateOnlyUsageInfo on the same instance
 * diffs the regenerated lists against that snapshot: counts rise for new entries and fall for
 * dropped ones, and then supplement data is written onto the item or its connectors. AddUsageInfo
 * counts an item from scratch and DeleteUsageInfo subtracts all of its usage; both descend into
 * the contained items of user-defined instances. Without a prior SaveCurrentStatus the snapshot
 * fields are null, and every current entry is treated as new.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Fenrorex.Common.SelFunctionBlock;
using Fenrorex.Sel.Property;
using Common;

namespace EditArea.Models
{
    /// <summary>
    /// Each instance holds one before-edit snapshot, so the SaveCurrentStatus call and the update
    /// call that follows it must go through the same object.
    /// </summary>
    public class ItemModelBaseHelper
    {
        /// <summary>
        /// 変数の使われ方（変更前）
        /// </summary>
        /// <remarks>
        /// 元の変数とStateUseVariableの対応表を保持しておき、
        /// アイテムの更新後に差分追加・差分削除の対象とすることにより、
        /// StateUseVariable更新の最適化を図る。
        /// </remarks>
        [System.Xml.Serialization.XmlIgnore]
        Collection<int> VariableUsageRegistered { get; set; }

        /// <summary>
        /// 出力ポートの使われ方（変更前）
        /// </summary>
        /// <remarks>
        /// 元の出力ポートとStateUseVariableの対応表を保持しておき、
        /// アイテムの更新後に差分追加・差分削除の対象とすることにより、
        /// StateUseVariable更新の最適化を図る。
        /// </remarks>
        Collection<int> OutPortUsageRegistered { get; set; }

        /// <summary>
        /// 変数コメント使用状態（変更前）
        /// </summary>
        /// <remarks>
        /// 元の変数コメントとのStateUseVariableの対応表を保持しておき、
        /// アイテムの更新後に差分追加・差分削除の対象とすることにより、
        /// StateUseVariable更新の最適化を図る。
        /// </remarks>
        IDictionary<int, string> VariableCommentRegistered { get; set; }

        /// <summary>
        /// 現在の状態を保存します。
        /// </summary>
        public void SaveCurrentStatus(ItemModelBase item)
        {
            // With no item or no instance the method returns without touching the fields, so any
            // snapshot from an earlier call stays in place for the next update.
            if (item == null || item.ItemInstance == null)
            {
                return;
            }
            // The usage lists are regenerated before they are read, as the private UpdateUsageInfo
            // also does, so the before and after lists are produced the same way.
            item.ItemInstance.GenerateStateUseOutPortVariable();
            VariableUsageRegistered = new Collection<int>(item.ItemInstance.NoUseVariable);
            OutPortUsageRegistered = new Collection<int>(item.ItemInstance.NoUseOutPort);
            // The Dictionary constructor copies the entries, so the comment snapshot keeps its
            // keys and texts even if the instance later changes its own dictionary; a null list or
            // map from the instance makes these constructors throw ArgumentNullException.
            VariableCommentRegistered = new Dictionary<int, string>(item.ItemInstance.NoUseVariableComment);
        }

        /// <summary>
        /// アイテム状態に依存する補足情報を更新します。
        /// またこの処理に先立ち、アイテムの使用状態の更新が行われます。
        /// </summary>
        public void UpdateUsageInfo(ItemModelBase item, BaseEditAreaModel editarea)
        {
            DiagramModelBase diag;
            // A missing item, edit area or program ends the call with no counters, annotations or
            // modified flag changed.
            if (item == null || editarea == null || editarea.Program == null)
            {
                return;
            }
            diag = editarea.Program;

            // 変数・ポート・コメントの更新を図る
            UpdateUsageInfo(item, diag.ProgramId, VariableUsageRegistered, OutPortUsageRegistered, VariableCommentRegistered);
            
            // アイテムの状態に基づき、補助装置コードや補助装置コメントを更新する
            UpdateItemState(item, editarea, diag);

            // 派生先が消えたなら派生先の実行深さをゼロにする
            if (item.ItemType == "EXSR" && editarea is EditAreaModel)
            {
                // The Where/Select query is lazy and is only evaluated when
                // RecalcSubroutineCallerDepth enumerates it, after UpdateItemState has already
                // run; the recalculation happens only in an EditAreaModel, not in other
                // BaseEditAreaModel kinds.
                var exsrItems = editarea.Program.IdDictionary.Where(kvpair => kvpair.Value.ItemType == "EXSR").Select(kvpair => kvpair.Value);
                (editarea as EditAreaModel).RecalcSubroutineCallerDepth(exsrItems);
            }
        }

        /// <summary>
        /// アイテム状態に依存する補足情報を更新します。
        /// またこの処理に先立ち、アイテムの使用状態の更新が行われます。
        /// </summary>
        /// <param name="item"></param>
        /// <param name="editarea"></param>
        /// <param name="isUpdateSupplement">アイテムの補助コードへの更新を行うかどうか</param>
        public void UpdateOnlyUsageInfo(ItemModelBase item, BaseEditAreaModel editarea, bool isUpdateSupplement = true)
        {
            // Unlike UpdateUsageInfo, this variant never calls UpdateItemState, so SLCT branches
            // are not rebuilt, IsModified is not set and subroutine depths are not recalculated.
            if (item == null || editarea == null || editarea.Program == null)
            {
                return;
            }
            var diag = editarea.Program;
            // Inside a user-defined item edit area the usage counters are left alone, and only the
            // supplement data below is refreshed.
            if (!(editarea is UserDefinedItemEditAreaModel))
            {
                // 変数・ポート・コメントの更新を図る
                UpdateUsageInfo(item, diag.ProgramId, VariableUsageRegistered, OutPortUsageRegistered, VariableCommentRegistered);
            }

            // Passing false reduces the call to the counter diff alone; in a user-defined item
            // edit area that combination changes nothing.
            if (isUpdateSupplement == true)
            {
                GenerateSupplementData(item, editarea);
            }
        }

        /// <summary>
        /// Brings the drawing in line with the item's properties and marks the program modified.
        /// When program is null, editarea must be non-null because its Program is used instead.
        /// </summary>
        public void UpdateItemState(ItemModelBase item, BaseEditAreaModel editarea, DiagramModelBase program)
        {
            // programがnullの場合は編集エリアのプログラムを使う
            if (program == null)
                program = editarea.Program;

            // SLCTアイテムの選択肢数が変更されたら、分岐線を更新
            if (item is BlockStartModel && item.ItemType.Equals("SLCT"))
            {
                SLCTItem slctItem = item.ItemInstance == null ? null : item.ItemInstance as SLCTItem;
                // A SLCT start item without an SLCTItem instance returns here, so neither
                // GenerateSupplementData nor IsModified below runs for it.
                if (slctItem == null)
                {
                    return;
                }
                // QuantityBranches counts choices, while the block's branch list holds one more
                // entry, so every call below passes newBranchCount + 1 as the target branch count.
                int newBranchCount = slctItem.QuantityBranches;

                BlockItemModel slctBlock = (item as BlockStartModel).ParentNode;
                // For example, with 3 choices the block should have 4 branches. With 5 branches, 4
                // > 3 takes the decrease path to 4. With 3 branches, 2 < 3 takes the increase path
                // to 4. With exactly 4, nothing is rebuilt.
                if (newBranchCount != slctBlock.branch.Count() - 1)
                {
                    if (slctBlock.branch.Count() - 1 > newBranchCount) // 分岐線の減少
                    {
                        // The edit area is told about the reduction while the block still has its
                        // old branches; only then is the block resized and are connector branch
                        // numbers fixed against the new count.
                        editarea.SelectBranchDecreased(slctBlock, newBranchCount + 1);
                        slctBlock.ChangeBranchCount(program, newBranchCount + 1);
                        editarea.FixConnectorBranchNumber(slctBlock, newBranchCount + 1);
                    }
                    else // 分岐線の増加
                    {
                        // 補助情報初期化
                        slctItem.GenerateSupplementData();

                        // The old branch count is captured before ChangeBranchCount so
                        // FillInNewConnectors knows where the added branches begin; going from 3
                        // to 5 branches passes 3 and 5.
                        var existingbranches = slctBlock.branch.Count();
                        slctBlock.ChangeBranchCount(program, newBranchCount + 1);
                        editarea.FixConnectorBranchNumber(slctBlock, newBranchCount + 1);
                        editarea.FillInNewConnectors(slctBlock, existingbranches, newBranchCount + 1);
                    }
                    // IDを取りなおして、描画もやり直し
                    program.UpdateNestLevelInfo(program.ProgramBlock.branch[0], 0, 0);
                    program.UpdateGridCoordinate();
                    editarea.UpdateDummyItems();
                }
            }

            // 補助装置コードとコメントを取得する
            GenerateSupplementData(item, editarea);

            // The flag is set on every call that reaches this line, even when nothing about the
            // branches changed.
            program.IsModified = true;
        }

        /// <summary>
        /// 補助装置コードと補助装置コメント更新
        /// </summary>
        /// <param name="item">アイテム</param>
        /// <param name="editarea">EditArea</param>
        private void GenerateSupplementData(ItemModelBase item, BaseEditAreaModel editarea)
        {
            // 補助装置コードとコメントを取得する
            if (item.ItemInstance == null)
            {
                // Without an instance there is no data source, so no annotation is touched.
                return;
            }
            string itemType = item.ItemType;
            // The ItemType string selects the handler, and types other than the seven listed do
            // nothing. A type and instance mismatch is logged as an error and skipped rather than
            // thrown, which also guards the as-casts in the handlers against null.
            switch (itemType)
            {
                case "LEAV":
                    if (!(item.ItemInstance is LEAVItem))
                    {
                        string msg = string.Format("ItemInstance is supposedly an LEAVItem, but actually {0}", item.ItemInstance.GetType().Name);
                        LOG.Error(msg);
                        return;
                    }
                    GenerateLeavSupplementData(item, editarea);
                    break;
                case "ITER":
                    if (!(item.ItemInstance is ITERItem))
                    {
                        string msg = string.Format("ItemInstance is supposedly an ITERItem, but actually {0}", item.ItemInstance.GetType().Name);
                        LOG.Error(msg);
                        return;
                    }
                    GenerateIterSupplementData(item, editarea);
                    break;
                case "SLCT":
                    if (!(item.ItemInstance is SLCTItem))
                    {
                        string msg = string.Format("ItemInstance is supposedly an SLCTItem, but actually {0}", item.ItemInstance.GetType().Name);
                        LOG.Error(msg);
                        return;
                    }
                    GenerateSlctSupplementData(item, editarea);
                    break;
                case "IFXX":
                    if (!(item.ItemInstance is IFXXItem))
                    {
                        string msg = string.Format("ItemInstance is supposedly an IFXXItem, but actually {0}", item.ItemInstance.GetType().Name);
                        LOG.Error(msg);
                        return;
                    }
                    GenerateIfSupplementData(item, editarea);
                    break;
                case "DWXX":
                    if (!(item.ItemInstance is DWXXItem))
                    {
                        string msg = string.Format("ItemInstance is supposedly an DWXXItem, but actually {0}", item.ItemInstance.GetType().Name);
                        LOG.Error(msg);
                        return;
                    }
                    GenerateLoopSupplementData(item, editarea);
                    break;
                case "BGSR":
                    if (!(item.ItemInstance is BGSRItem))
                    {
                        string msg = string.Format("ItemInstance is supposedly an BGSRItem, but actually {0}", item.ItemInstance.GetType().Name);
                        LOG.Error(msg);
                        return;
                    }
                    GenerateBgsrSupplementData(item, editarea);
                    break;
                case "EXSR":
                    if (!(item.ItemInstance is EXSRItem))
                    {
                        string msg = string.Format("ItemInstance is supposedly an EXSRItem,, but actually {0}", item.ItemInstance.GetType().Name);
                        LOG.Error(msg);
                        return;
                    }
                    GenerateExsrSupplementData(item, editarea);
                    break;
            }
        }

        /// <summary>
        /// The EXSR annotation lives on the item itself and is taken from supplement index 0 after
        /// the instance regenerates its data.
        /// </summary>
        private static void GenerateExsrSupplementData(ItemModelBase item, BaseEditAreaModel editarea)
        {
            (item.ItemInstance as EXSRItem).GenerateSupplementData();
            item.EXSRAnnotation = (item.ItemInstance as EXSRItem).GetSupplementData(0);
        }

        /// <summary>
        /// BGSR fills the same EXSRAnnotation property as EXSR, from index 0. Unlike the other
        /// handlers this one is public, so it can be called without going through the type check in
        /// GenerateSupplementData.
        /// </summary>
        public static void GenerateBgsrSupplementData(ItemModelBase item, BaseEditAreaModel editarea)
        {
            (item.ItemInstance as BGSRItem).GenerateSupplementData();
            item.EXSRAnnotation = (item.ItemInstance as BGSRItem).GetSupplementData(0);
        }

        /// <summary>
        /// A loop writes its text onto one connector only. When editarea is null, as on the
        /// AddUsageInfo path, only the instance's own supplement data is regenerated and no
        /// connector changes.
        /// </summary>
        private static void GenerateLoopSupplementData(ItemModelBase item, BaseEditAreaModel editarea)
        {
            (item.ItemInstance as DWXXItem).GenerateSupplementData();
            if (editarea != null)
            {
                // The query runs again on both Count and ElementAt. The first connector leaving
                // this item in ConnectorCollection order receives supplement index 0, and any
                // further connectors keep their annotations.
                IEnumerable<ConnectorModel> conn2 = from connector in editarea.ConnectorCollection
                                                    where connector.fromItem == item
                                                    select connector;
                // 最初の接続線に補助情報反映
                if (conn2.Count() > 0)
                {
                    conn2.ElementAt(0).Annotation = (item.ItemInstance as DWXXItem).GetSupplementData(0);
                }
            }
        }

        /// <summary>
        /// Each IfStart or IfCrank connector leaving the item gets the supplement entry for its own
        /// BranchNumber. For example, the connector on branch 1 receives GetSupplementData(1), so
        /// the branch numbers must be valid indexes for the IFXXItem.
        /// </summary>
        private static void GenerateIfSupplementData(ItemModelBase item, BaseEditAreaModel editarea)
        {
            (item.ItemInstance as IFXXItem).GenerateSupplementData();
            if (editarea != null)
            {
                IOrderedEnumerable<ConnectorModel> conn2 = from connector in editarea.ConnectorCollection
                                                           where ((connector.ConnectorType == ConnectorModel.ConnectorTypes.IfCrank || connector.ConnectorType == ConnectorModel.ConnectorTypes.IfStart) && connector.fromItem == item)
                                                           orderby connector.BranchNumber
                                                           select connector;

                if (conn2.Count() > 0)
                {
                    foreach (ConnectorModel connector in conn2)
                    {
                        connector.Annotation = (item.ItemInstance as IFXXItem).GetSupplementData(connector.BranchNumber);
                    }
                }
            }
        }

        /// <summary>
        /// Only downward SLCT connectors are annotated, each with the entry for its own
        /// BranchNumber. A divided connector matches through LogicalFrom and any other connector
        /// through fromItem, because a split connector's fromItem can be a segment rather than the
        /// SLCT item.
        /// </summary>
        private static void GenerateSlctSupplementData(ItemModelBase item, BaseEditAreaModel editarea)
        {
            (item.ItemInstance as SLCTItem).GenerateSupplementData();
            if (editarea != null)
            {
                IOrderedEnumerable<ConnectorModel> conn2 = from connector in editarea.ConnectorCollection
                                                           where ((connector.ConnectorType == ConnectorModel.ConnectorTypes.SelectCrank || connector.ConnectorType == ConnectorModel.ConnectorTypes.SelectStart)
                                                           && connector.ConnectorSubType == ConnectorModel.ConnectorSubTypes.SelectDownward
                                                           && ((connector is DividedConnectorModel && (connector as DividedConnectorModel).LogicalFrom == item) || connector.fromItem == item))
                                                           orderby connector.BranchNumber
                                                           select connector;

                if (conn2.Count() > 0)
                {
                    foreach (ConnectorModel connector in conn2)
                    {
                        connector.Annotation = (item.ItemInstance as SLCTItem).GetSupplementData(connector.BranchNumber);
                    }
                }
            }
        }

        /// <summary>
        /// The ConnectorType test comes first in the where clause, so the cast to
        /// DividedConnectorModel is only evaluated for IterJump connectors. Among those that
        /// logically start at this item and run horizontally outward, only the first receives
        /// supplement index 0.
        /// </summary>
        private static void GenerateIterSupplementData(ItemModelBase item, BaseEditAreaModel editarea)
        {
            (item.ItemInstance as ITERItem).GenerateSupplementData();
            if (editarea != null)
            {
                IEnumerable<ConnectorModel> conn2 = from connector in editarea.ConnectorCollection
                                                    where connector.ConnectorType == ConnectorModel.ConnectorTypes.IterJump
                                                    && (connector as DividedConnectorModel).LogicalFrom == item
                                                    && connector.ConnectorSubType == ConnectorModel.ConnectorSubTypes.IterHorizontalOutward
                                                    select connector;
                // 最初の接続線に補助情報反映
                if (conn2.Count() > 0)
                {
                    conn2.ElementAt(0).Annotation = (item.ItemInstance as ITERItem).GetSupplementData(0);
                }
            }
        }

        /// <summary>
        /// This mirrors the ITER handler, matching LeavJump connectors that logically start at the
        /// item and run horizontally outward, and writing index 0 to the first one found.
        /// </summary>
        private static void GenerateLeavSupplementData(ItemModelBase item, BaseEditAreaModel editarea)
        {
            (item.ItemInstance as LEAVItem).GenerateSupplementData();
            if (editarea != null)
            {
                IEnumerable<ConnectorModel> conn2 = from connector in editarea.ConnectorCollection
                                                    where connector.ConnectorType == ConnectorModel.ConnectorTypes.LeavJump
                                                    && (connector as DividedConnectorModel).LogicalFrom == item
                                                    && connector.ConnectorSubType == ConnectorModel.ConnectorSubTypes.LeavHorizontalOutward
                                                    select connector;

                // 最初の接続線に補助情報反映
                if (conn2.Count() > 0)
                {
                    conn2.ElementAt(0).Annotation = (item.ItemInstance as LEAVItem).GetSupplementData(0);
                }
            }
        }

        /// <summary>
        /// A user-defined instance has no usage of its own. Instead, every item inside its
        /// definition is counted under the caller's programID. A fresh helper is used, and its
        /// empty snapshot does not matter because this path passes null before-sets anyway.
        /// </summary>
        public void AddUsageInfo(ItemModelBase item, int programID)
        {
            if (item is UserDefinedItemInstanceModel)
            {
                ItemModelBaseHelper helper = new ItemModelBaseHelper();
                ProgramNodeTraverser visitor = new ProgramNodeTraverser((item as UserDefinedItemInstanceModel).Definition.ProgramBlock);
                foreach (ItemModelBase containingItem in visitor.ContainingItems)
                {
                    // Contained items that are themselves user-defined instances recurse through
                    // the same branch.
                    helper.AddUsageInfo(containingItem, programID);
                }
            }
            else
            {
                // Null before-sets make every current variable and port count as new, with nothing
                // subtracted, and skip the comment deletion loop so every current comment is only
                // set. The null edit area limits the supplement refresh to the instance.
                UpdateUsageInfo(item, programID, null, null, null);

                GenerateSupplementData(item, null);
            }
        }

        /// <summary>
        /// アイテムの使用状態を更新します。
        /// （ステートの使われ方、出力ポートの使われ方、変数コメントの使われ方のそれぞれについて）
        /// </summary>
        /// <param name="item">編集対象のアイテム</param>
        /// <param name="programId">プログラムコードを指定します</param>
        private void UpdateUsageInfo(ItemModelBase item, int programId, Collection<int> variBefore, Collection<int> portBefore, IDictionary<int, string> commentBefore)
        {
            // The three updates are independent diffs against their own before-set; they run in
            // order, so an exception thrown in one stops the ones after it.
            if (item == null || item.ItemInstance == null)
            {
                return;
            }
            item.ItemInstance.GenerateStateUseOutPortVariable();

            // Before-sets come from SaveCurrentStatus on the public paths, or are null from
            // AddUsageInfo.
            UpdateVariableUsage(item, programId, variBefore);
            UpdatePortUsage(item, programId, portBefore);
            UpdateCommentUsage(item, programId, commentBefore);
        }

        /// <summary>
        /// 変数使用状態を更新
        /// </summary>
        private void UpdateVariableUsage(ItemModelBase item, int programId, Collection<int> variBefore)
        {
            // A null after-list ends the method early, so entries in the before-set are not
            // subtracted either.
            Collection<int> variAfter = item.ItemInstance.NoUseVariable;
            if (variAfter == null)
            {
                return;
            }

            // This reads the shared DataManager instance, whereas the port, comment and delete
            // paths use the item's DataManagementObject. For example, before {3,5,7} and after
            // {5,7,9} give newvars {9} and deletedvars {3}, so 3 goes down, 9 goes up, and 5 and 7
            // stay. Except yields distinct values, but with an empty or null before-set the
            // after-list is used as is, so duplicates there are each counted.
            DataManagement dmo = DataManager.ParameterData.DataManagementInstance;

            // 更新後の変数 - 更新前の変数
            var newvars = variBefore != null && variBefore.Count > 0 ? variAfter.Except(variBefore) : variAfter;

            // 更新前の変数 - 更新後の変数
            var deletedvars = variBefore == null ? null : variBefore.Except(variAfter);

            // 更新前の変数で、更新後の変数に存在しないものについて、変数ステート未使用カウントを減らす
            if (deletedvars != null && deletedvars.Count() > 0)
            {
                foreach (int v in deletedvars)
                {
                    // Counts are only decremented while above zero, so an unbalanced removal
                    // leaves 0 instead of wrapping the ushort.
                    ushort usevar = dmo.GetStateUseVariable(programId, v);
                    if (usevar > 0)
                    {
                        dmo.SetStateUseVariable(programId, v, (ushort)(usevar - 1));

                        LOG.Debug(string.Format("dmo.SetStateUseVariable({0},{1},{2})", programId, v, usevar - 1));
                    }
                }
                // Count() re-runs the lazy Except query, so it reports the number of distinct
                // removed variables.
                LOG.Debug(string.Format("DMO update: variable usage deducted on {0} props.", deletedvars.Count()));
            }
            else
            {
                LOG.Debug(string.Format("DMO NO deleted variable in {0}", MethodBase.GetCurrentMethod().Name));
            }

            // 更新後の変数について変数ステート未使用カウントを増やす（重複カウントも考慮）
            //   変数ステート未使用カウントは1要素1要素が実際にはリスト（之を延伸リストと呼ぶ）であり、
            //   ClearStateUseVariableで初期化されているはず
            //   ソフトウェア処理が正常なら、アイテムが追加される場合だけでなく、
            //   アイテム修正作業の多くの場合でも、可用の変数が残る
            //   従来の仕様を引き継ぎ、処理遅延を避けるために過度な処理を避けている
            if (newvars != null && newvars.Count() > 0)
            {
                foreach (int v in newvars)
                {
                    try
                    {
                        ushort usevar = dmo.GetStateUseVariable(programId, v);
                        // The increment reads the current count and writes it back plus one as a
                        // ushort, so the existing count is kept and raised by one.
                        dmo.SetStateUseVariable(programId, v, (ushort)(usevar + 1));

                        LOG.Debug(string.Format("dmo.SetStateUseVariable({0}, {1}, {2})", programId, v, (ushort)(usevar + 1)));
                    }
                    catch (ArgumentOutOfRangeException e)
                    {
                        // An out-of-range variable number is logged as fatal and rethrown.
                        // Increments already made stay in place, and the port and comment updates
                        // are not run.
                        LOG.Fatal(String.Format("{0} : GetStateUseVariable exception {1}:{2}", item.ItemType, e.GetType().Name, e));
                        throw;
                    }
                }
                LOG.Debug(string.Format("DMO update: variable usage increased on {0} props.", newvars.Count()));
            }
            else
            {
                LOG.Debug(string.Format("DMO NO added variable in {0}", MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// 出力ポート使用状態を更新
        /// </summary>
        private void UpdatePortUsage(ItemModelBase item, int programId, Collection<int> portBefore)
        {
            // A null port list ends the method early, before any decrement of ports from the
            // before-set.
            Collection<int> portAfter = item.ItemInstance.NoUseOutPort;
            if (portAfter == null)
            {
                return;
            }
            DataManagement dmo = item.ItemInstance.DataManagementObject;

            // 更新後の出力ポート - 更新前の出力ポート
            var newports = portBefore != null && portBefore.Count > 0 ? portAfter.Except(portBefore) : portAfter;

            // 更新前の出力ポート - 更新後の出力ポート
            var deletedports = portBefore == null ? null : portBefore.Except(portAfter);

            // The set differences work as for variables. One try covers both loops, so an
            // IndexOutOfRangeException in either is logged and rethrown, leaving earlier changes
            // applied.
            try
            {
                // 更新前の出力ポートで、更新後の出力ポートに存在しないものについて、出力ステート未使用カウントを減らす
                if (deletedports != null && deletedports.Count() > 0)
                {
                    foreach (int v in deletedports)
                    {
                        ushort useport = dmo.GetStateUseOutPort(programId, v);
                        // As with variables, a port count already at zero is not decremented
                        // further.
                        if (useport > 0)
                        {
                            dmo.SetStateUseOutPort(programId, v, (ushort)(useport - 1));

                            LOG.Debug(string.Format("dmo.SetStateUseOutPort({0}, {1}, {2})", programId, v, (ushort)(useport - 1)));
                        }
                    }
                    LOG.Debug(string.Format("DMO update: port usage deducted on {0} props.", deletedports.Count()));
                }
                else
                {
                    LOG.Debug(string.Format("DMO NO deleted port in {0}", MethodBase.GetCurrentMethod().Name));
                }

                // 更新後の出力ポートについて出力ステート未使用カウントを増やす（重複カウントも考慮）
                //   出力ステート未使用カウントは1要素1要素が実際にはリスト（之を延伸リストと呼ぶ）であり、
                //   ClearStateUseOutPortで初期化されているはず
                //   ソフトウェア処理が正常なら、アイテムが追加される場合だけでなく、
                //   アイテム修正作業の多くの場合でも、可用の出力ポートが残る
                //   従来の仕様を引き継ぎ、処理遅延を避けるために過度な処理を避けている
                if (newports != null && newports.Count() > 0)
                {
                    foreach (int v in newports)
                    {
                        // Each new port's count is read and written back plus one, one store call
                        // pair per port.
                        ushort useport = dmo.GetStateUseOutPort(programId, v);
                        dmo.SetStateUseOutPort(programId, v, (ushort)(useport + 1));

                        LOG.Debug(string.Format("dmo.SetStateUseOutPort({0}, {1}, {2})", programId, v, (ushort)(useport + 1)));
                    }
                    LOG.Debug(string.Format("DMO update: port usage increased on {0} props.", newports.Count()));
                }
                else
                {
                    LOG.Debug(string.Format("DMO NO added port in {0}", MethodBase.GetCurrentMethod().Name));
                }
            }
            catch (IndexOutOfRangeException e)
            {
                LOG.Fatal(String.Format("GetStateUseVariable exception {0}:{1}", e.GetType().Name, e));
                throw;
            }
        }

        private void UpdateCommentUsage(ItemModelBase item, int programId, IDictionary<int, string> commentBefore)
        {
            // No set difference is taken here. Every before pair is removed and every after pair
            // is set again, including unchanged ones. A null after map skips the set loop instead
            // of ending the method.
            IDictionary<int, string> comAfter = item.ItemInstance.NoUseVariableComment;
            DataManagement dmo = item.ItemInstance.DataManagementObject;

            try
            {
                // コメント使用状態を更新
                if (commentBefore != null && commentBefore.Count() > 0)
                {
                    // Deleting all old pairs before setting the new ones means a pair present in
                    // both is removed and then registered again, rather than being registered a
                    // second time on top of the old one.
                    foreach (var kvpair in commentBefore)
                    {
                        // 削除したコメントと
                        // 残っているが他のコメントと重複するコメントがあれば、
                        // コメント情報（ステート未使用カウントの減少と各変数コメントの使用状態）をクリアする
                        dmo.DeleteCommentCheckStateUseVariable(programId, kvpair.Key, kvpair.Value);

                        LOG.Debug(string.Format("dmo.DeleteCommentCheckStateUseVariable(noProgram: {0}, noVariable: {1}, stepComment: {2})", programId, kvpair.Key, kvpair.Value));
                    }
                    LOG.Debug(string.Format("DMO update: comment usage deleted on {0} props.", commentBefore.Count()));
                }
                else
                {
                    LOG.Debug(string.Format("DMO NO comment existed before in {0}", MethodBase.GetCurrentMethod().Name));
                }

                if (comAfter != null && comAfter.Count() > 0)
                {
                    // Each current pair is passed to the store with the program number, variable
                    // number and comment text.
                    foreach (var kvpair in comAfter)
                    {
                        // 新規作成；または更新後のコメントのコメント情報（ステート未使用カウントの加算と各変数コメントの使用状態）を更新する
                        dmo.SetCommentCheckStateUseVariable(programId, kvpair.Key, kvpair.Value);

                        LOG.Debug(string.Format("dmo.SetCommentCheckStateUseVariable(noProgram: {0}, noVariable: {1}, stepComment: {2})", programId, kvpair.Key, kvpair.Value));
                    }
                    LOG.Debug(string.Format("DMO update: comment usage added on {0} props.", comAfter.Count()));
                }
                else
                {
                    LOG.Debug(string.Format("DMO NO comment exists current in {0}", MethodBase.GetCurrentMethod().Name));
                }
            }
            catch (ArgumentNullException e)
            {
                // A null argument reported by the store is logged and rethrown, so any remaining
                // pairs are not processed.
                LOG.Error(string.Format("CommentCheckStateUseVariable (either set or delete) threw an Argument Null Exception {0}", e));
                throw;
            }
        }

        /// <summary>
        /// This method catches every exception, logs it and swallows it. Callers never see a
        /// failure, and decrements made before the failure remain.
        /// </summary>
        public void DeleteUsageInfo(ItemModelBase item, int ProgramId)
        {
            try
            {
                // A user-defined instance is handled by subtracting the usage of each item in its
                // definition, then returning without reading the instance's own lists.
                if (item is UserDefinedItemInstanceModel)
                {
                    ProgramNodeTraverser visitor = new ProgramNodeTraverser((item as UserDefinedItemInstanceModel).Definition.ProgramBlock);
                    foreach (ItemModelBase containingItem in visitor.ContainingItems)
                    {
                        DeleteUsageInfo(containingItem, ProgramId);
                    }
                    return;
                }

                // The null check comes after the type test; a null item fails that test and
                // returns here.
                if (item == null || item.ItemInstance == null)
                {
                    return;
                }
                // The lists are regenerated before being subtracted so they reflect the item's
                // current properties, which are the same lists AddUsageInfo and the update paths
                // counted.
                item.ItemInstance.GenerateStateUseOutPortVariable();

                DeleteVariableUsage(item, ProgramId);
                DeletePortUsage(item, ProgramId);
                DeleteCommentUsage(item, ProgramId);
            }
            catch (Exception e)
            {
                LOG.Error(String.Format("DeleteUsageInfo threw an Exception {0}", e));
            }
        }

        /// <summary>
        /// Every variable in the current list is decremented once, floored at zero, and a duplicate
        /// in the list is decremented once per occurrence. The counts come from the item's
        /// DataManagementObject rather than the shared instance used by UpdateVariableUsage.
        /// </summary>
        private void DeleteVariableUsage(ItemModelBase item, int programId)
        {
            Collection<int> variable = item.ItemInstance.NoUseVariable;
            if (variable == null)
            {
                return;
            }
            DataManagement dmo = item.ItemInstance.DataManagementObject;
            // 変数ステート未使用カウントを減らす
            Collection<int> deleteVariable = variable;
            // After the early return, deleteVariable is non-null, so only an empty list reaches
            // the else branch.
            if (deleteVariable != null && deleteVariable.Count() != 0)
            {
                foreach (int v in deleteVariable)
                {
                    ushort usevar = dmo.GetStateUseVariable(programId, v);
                    if (usevar > 0)
                    {
                        dmo.SetStateUseVariable(programId, v, (ushort)(usevar - 1));

                        LOG.Debug(string.Format("dmo.SetStateUseVariable({0}, {1}, {2})", programId, v, (ushort)(usevar - 1)));
                    }
                }
                LOG.Debug(string.Format("DMO delete: variable usage deducted on {0} props.", deleteVariable.Count()));
            }
            else
            {
                LOG.Debug(string.Format("DMO NO variable usage deleted in {0}", MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// Each current output port is decremented, and a port already at zero is left as it is.
        /// </summary>
        private void DeletePortUsage(ItemModelBase item, int programId)
        {
            Collection<int> port = item.ItemInstance.NoUseOutPort;
            if (port == null)
            {
                return;
            }
            DataManagement dmo = item.ItemInstance.DataManagementObject;
            // 出力ステート未使用カウントを減らす
            Collection<int> deletePort = port;
            if (deletePort != null && deletePort.Count() != 0)
            {
                foreach (int v in deletePort)
                {
                    // A port count already at zero is skipped here too, so the ushort never goes
                    // below zero.
                    ushort useport = dmo.GetStateUseOutPort(programId, v);
                    if (useport > 0)
                    {
                        dmo.SetStateUseOutPort(programId, v, (ushort)(useport - 1));

                        LOG.Debug(string.Format("dmo.SetStateUseOutPort({0}, {1}, {2})", programId, v, (ushort)(useport - 1)));
                    }
                }
                LOG.Debug(string.Format("DMO delete: port usage deducted on {0} props.", deletePort.Count()));
            }
            else
            {
                LOG.Debug(string.Format("DMO NO port usage deleted in {0}", MethodBase.GetCurrentMethod().Name));
            }
        }
        /// <summary>
        /// Every current comment pair is removed from the store, and a null or empty map only logs.
        /// Both catches rethrow, and the outer catch in DeleteUsageInfo then logs and swallows the
        /// exception.
        /// </summary>
        private void DeleteCommentUsage(ItemModelBase item, int programId)
        {
            IDictionary<int, string> dVariableComment = item.ItemInstance.NoUseVariableComment;
            DataManagement dmo = item.ItemInstance.DataManagementObject;
            // コメント使用状態を更新
            IDictionary<int, string> deleteComment = dVariableComment;
            try
            {
                // Each pair is removed once, with the program number, variable number and text.
                if (deleteComment != null && deleteComment.Count() != 0)
                {
                    foreach (var kvpair in deleteComment)
                    {
                        // 削除したコメントと
                        // 残っているが他のコメントと重複するコメントがあれば、
                        // その変数ステート未使用カウントを減らす
                        // コメントの対応する変数もリセットと重複処理用の配列へ記録する
                        dmo.DeleteCommentCheckStateUseVariable(programId, kvpair.Key, kvpair.Value);

                        LOG.Debug(string.Format("dmo.DeleteCommentCheckStateUseVariable(noProgram: {0}, noVariable: {1}, stepComment: {2})",
                            programId, kvpair.Key, kvpair.Value));
                    }
                    LOG.Debug(string.Format("DMO delete: comment usage deleted on {0} props.", deleteComment.Count()));
                }
                else
                {
                    LOG.Debug(string.Format("DMO NO comment usage deleted in {0}", MethodBase.GetCurrentMethod().Name));
                }
            }
            catch (ArgumentNullException e)
            {
                LOG.Error(string.Format("CommentCheckStateUseVariable (delete) threw an Argument Null Exception {0}", e));
                throw;
            }
            catch (Exception e)
            {
                // Any other failure from the store is logged and rethrown the same way, leaving
                // pairs already deleted as deleted.
                LOG.Error(string.Format("CommentCheckStateUseVariable (delete) threw an Exception {0}", e));
                throw;
            }
        }

        /// <summary>
        /// Logger
        /// </summary>
        protected static readonly log4net.ILog LOG = Common.Logger.GetLogger();
    }
}
