/*
 * Builds the edit area model for one subroutine slot of a program. It can wrap a given subroutine
 * or the one already in the slot, or it can seed the area with a copy of selected items. The
 * public Create overloads on the base class only forward to the protected CreateEditArea
 * overrides, so a subclass decides how an area is built. The selection-based override first calls
 * the subroutine-based one to get an area bound to the slot, then drops the selected items onto
 * that area's first connector without registering undo. Both paths write the subroutine back into
 * the program's slot and record how deeply its callers nest IF/LOOP and SELECT blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrorex.Sel.Common;
using EditArea.Constants;

namespace EditArea.Models
{
    public abstract class SubroutineEditAreaFactoryBase
    {
        protected SubroutineEditAreaFactoryBase() { }

        /// <summary>
        /// Static, so one logger serves the base and every subclass; the concrete factory logs each
        /// failure here before throwing.
        /// </summary>
        protected static readonly log4net.ILog LOG = Common.Logger.GetLogger();

        protected abstract SubroutineEditAreaModel CreateEditArea(SubroutineModel Subr,
                                                            EditAreaModel editArea,
                                                            int SubroutineIdNum,
                                                            bool IsDeserializedModel);

        protected abstract SubroutineEditAreaModel CreateEditArea(IEnumerable<ItemModelBase> selected,
                                                            EditAreaModel editArea,
                                                            int SubroutineIdNum,
                                                            bool IsDeserializedModel);

        public SubroutineEditAreaModel Create(SubroutineModel Subr,
                                                            EditAreaModel editArea,
                                                            int SubroutineIdNum,
                                                            bool IsDeserializedModel)
        {
            return CreateEditArea(Subr, editArea, SubroutineIdNum, IsDeserializedModel);
        }

        /// <summary>
        /// IsDeserializedModel defaults to false here, while the SubroutineEditAreaModel
        /// constructor defaults to true, so pass it explicitly when the difference matters.
        /// </summary>
        public SubroutineEditAreaModel Create(IEnumerable<ItemModelBase> selected,
                                                            EditAreaModel editArea,
                                                            int SubroutineIdNum,
                                                            bool IsDeserializedModel = false)
        {
            return CreateEditArea(selected, editArea, SubroutineIdNum, IsDeserializedModel);
        }
    }

    public class SubroutineEditAreaFactory : SubroutineEditAreaFactoryBase
    {
        protected override SubroutineEditAreaModel CreateEditArea(SubroutineModel Subr,
                                                            EditAreaModel editArea,
                                                            int SubroutineIdNum,
                                                            bool IsDeserializedModel)
        {
            // Valid slots are 0 through SubroutineNum - 1; with SubroutineNum 8, for example, an
            // id of 8 or -1 is logged and rejected before the program is read or written.
            if (SubroutineIdNum < 0 || SubroutineIdNum >= RuntimeConstants.GetInstance().SubroutineNum)
            {
                string msg = string.Format(
                    "Specified subroutine number (for subroutine registration) is out of range ({0})",
                    (SubroutineIdNum));
                LOG.Error(msg);
                throw new Exception(msg);
            }

            // 指定が無ければプログラムの該当サブルーチンを使う（スロットをnullで上書きしない）
            Subr = Subr ?? (editArea.Program as ProgramModel)?.Subroutines[SubroutineIdNum];
            // The model wraps whatever Subr resolved to, which can still be null when no
            // subroutine was passed and the program yields none for the slot.
            SubroutineEditAreaModel new_model = new SubroutineEditAreaModel(Subr, SubroutineIdNum, IsDeserializedModel);

            // set program's attribute
            DiagramModelBase parentEditArea = editArea.Program;

            // The null-conditional lookup above tolerates a missing or non-ProgramModel parent;
            // this check turns that case into a logged exception before the slot is overwritten.
            if (parentEditArea == null || (!(parentEditArea is ProgramModel)))
            {
                string msg = string.Format(
                    "Given parent node is not ProgramModel, is actually {0}", parentEditArea?.GetType().Name);
                LOG.Error(msg);
                throw new Exception(msg);
            }

            (parentEditArea as ProgramModel).Subroutines[SubroutineIdNum] = Subr;

            // SearchDeepestSubroutineCall scans the program for calls to this slot and reports the
            // deepest IF/LOOP and SELECT nesting among them; the setters store these on the
            // subroutine so later nest checks add them to local depths.
            int ifloop_depth, sel_depth;
            EditAreaModel.SearchDeepestSubroutineCall(editArea.Program as ProgramModel,
                SubroutineIdNum, out ifloop_depth, out sel_depth);

            new_model.DeepestCallerIFLOOPDepth = ifloop_depth;
            new_model.DeepestCallerSELECTDepth = sel_depth;

            return new_model;
        }

        protected override SubroutineEditAreaModel CreateEditArea(IEnumerable<ItemModelBase> selected,
                                                            EditAreaModel editArea,
                                                            int SubroutineIdNum,
                                                            bool IsDeserializedModel)
        {
            // A null subroutine makes the overload below reuse whatever the program already holds
            // in this slot.
            SubroutineModel subr = null;
            SubroutineEditAreaModel new_editArea_param =
                CreateEditArea(subr, editArea, SubroutineIdNum, IsDeserializedModel);

            // With no selection, the area is returned as built, holding only what the slot's
            // subroutine already contained.
            if (selected == null)
            {
                return new_editArea_param;
            }

            // Reduces the selection to the ordered, minimal set of items that is then copied into
            // the new area.
            IOrderedEnumerable<ItemModelBase> minimum_selected = new_editArea_param.BlockItemizeSelection(selected, false);

            // First() throws if the freshly built area has no connector; the selected items are
            // inserted at this first connector.
            ConnectorModel newCon = new_editArea_param.ConnectorCollection.First<ConnectorModel>();

            IEnumerable<int> newItemIds = new_editArea_param.ExecuteDropFromBuffer(minimum_selected, newCon, false); // no regist to undo/redo queue
            // A null or empty id list means nothing was dropped, which is treated as a failed
            // build rather than returning an empty area.
            if (newItemIds == null || (newItemIds.Count() <= 0))
            {
                string msg = string.Format(
                    "Building initial item structure from selected source failed ({0})",
                    selected.ToString());
                LOG.Error(msg);
                throw new Exception(msg);
            }

            return new_editArea_param;
        }
    }
}
