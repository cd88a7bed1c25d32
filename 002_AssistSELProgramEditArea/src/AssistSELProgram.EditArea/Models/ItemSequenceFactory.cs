/*
 * Builds one branch sequence for a block. It adds a start edge and an end edge in that order and
 * registers each as an item and as a lookup key for the sequence.
 */
using EditArea.Constants;

namespace EditArea.Models
{
  public class ItemSequenceFactory : BaseSequenceFactory
  {
    protected override ItemSequenceModel CreateSequence<T>(T progModel, BlockItemModel bItem, int branch)
    {
      ItemSequenceModel retSeq;
      // Without an undo manager, the parameterless sequence constructor is used.
      if (progModel._UndoManager == null)
      {
        retSeq = new ItemSequenceModel();
      }
      else
      {
        retSeq = new ItemSequenceModel(progModel._UndoManager);
      }
      //Start
      var edge = new ItemSequenceEdgeItemModel(bItem.blockStartItem, branch);
      progModel.RegisterItem(edge);
      retSeq.Add(edge);
      // Each edge maps back to its sequence, so either edge can find the sequence when inserting.
      progModel.RegisterSequence(edge, retSeq); //シーケンスの挿入位置探索の検索子
      //End
      edge = new ItemSequenceEdgeItemModel(bItem.blockEndItem, branch);
      progModel.RegisterItem(edge);
      retSeq.Add(edge);
      progModel.RegisterSequence(edge, retSeq);
      return retSeq;
    }
  }
}
