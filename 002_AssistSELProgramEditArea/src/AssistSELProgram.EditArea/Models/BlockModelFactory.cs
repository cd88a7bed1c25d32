/*
 * Builds a block model, such as a program, loop, subroutine, if, select or user-defined block, and
 * registers every part of it with the given diagram model. CreateBlock makes the block with its
 * start and end items. It then adds branch sequences through AddBranches and the shared
 * ItemSequenceFactory. A program block also gets its subroutine models from AddSubroutines.
 * User-defined blocks get fresh GUIDs, and BGSR subroutine blocks get their default supplement
 * data.
 */
using EditArea.Constants;
using EditArea.Models;
using Fenrorex.Sel.Property;
using System;
namespace EditArea.Models
{
  public class BlockModelFactory : BaseBlockFactory
  {
    /// <summary>
    /// Each new object is registered with progModel before the next one is built, so the diagram
    /// model knows the block, its start and end items, and every branch edge.
    /// </summary>
    protected override BlockItemModel CreateBlock<T>(T progModel, BlockItemModel.BlockTypes blockType, int branches)
    {
      var bItem = new BlockItemModel(blockType, progModel._UndoManager);
      progModel.RegisterItem(bItem);
      // block開始終了Itemを生成するだけ(ロジック上のつじつま合せのため)。分岐生成時にわざわざこいつらの存在を考慮する必要を省くため(特に開始はmodelの生成根源なので)
      bItem.blockStartItem = new BlockStartModel(bItem, BlockItemModel.BlockStartItemName[(int)blockType]);
      progModel.RegisterItem(bItem.blockStartItem);
      bItem.blockEndItem = new BlockEndModel(bItem, BlockItemModel.BlockEndItemName[(int)blockType]);
      progModel.RegisterItem(bItem.blockEndItem);
      // A select block's start item must wrap an SLCTItem, and any other item throws. Its
      // QuantityBranches is set to one less than the requested count, so requesting 3 branches
      // stores 2. This uses the requested count, not the clamped one from AddBranches.
      if (blockType == BlockItemModel.BlockTypes.SelectBlock)
      {
        if (!(bItem.blockStartItem.ItemInstance is SLCTItem))
        {
          throw new Exception(string.Format("FENROREX item is supposed to be SLCTItem, but actually it was {0}", bItem.blockStartItem.ItemInstance.GetType()));
        }
        SLCTItem slctItem = bItem.blockStartItem.ItemInstance as SLCTItem;
        if (slctItem.QuantityBranches != branches - 1)
        {
          slctItem.QuantityBranches = branches - 1;
        }
      }
      // This must run after blockStartItem and blockEndItem are set, because ItemSequenceFactory
      // builds each branch's edge items from them.
      AddBranches(progModel, bItem, branches);
      if (blockType == BlockItemModel.BlockTypes.ProgramBlock)
      {//Programの場合のみSubRoutineBlockの追加
        // Only a program block gets the full set of subroutine models.
        AddSubroutines(progModel, bItem);
      }
      else if (blockType == BlockItemModel.BlockTypes.UserDefinedItem)
      {
        // User-defined blocks get new GUIDs on both start and end items, so each created block is
        // distinct.
        SetGuid(bItem);
      }
      //デフォルトでBGSRに備わっている初期情報を付与.新規作成からBGSRにサブルーチン追加するだけで補足情報に退避を実施する必要がある
      else if (blockType == BlockItemModel.BlockTypes.SubroutineBlock && bItem.blockStartItem.ItemInstance is BGSRItem)
      {
        (bItem.blockStartItem.ItemInstance as BGSRItem).GenerateSupplementData();
        // Supplement data is generated first, and its entry 0 is then copied to the start item's
        // EXSRAnnotation.
        bItem.blockStartItem.EXSRAnnotation = (bItem.blockStartItem.ItemInstance as BGSRItem).GetSupplementData(0);
      }
      return bItem;
    }
    private void SetGuid(BlockItemModel bItem)
    {
      bItem.blockStartItem.ItemGUID = Guid.NewGuid();
      bItem.blockEndItem.ItemGUID = Guid.NewGuid();
    }
    /// <summary>
    /// Adds branch sequences by block type. Program, loop, subroutine and user-defined blocks get
    /// one branch (0). An if block gets two (0 and 1). A select block gets a clamped count, and an
    /// unknown type throws.
    /// </summary>
    protected void AddBranches(DiagramModelBase progModel, BlockItemModel bItem, int branches)
    {
      var type = bItem.BlockType;
      switch (type)
      {
        case BlockItemModel.BlockTypes.ProgramBlock:
        case BlockItemModel.BlockTypes.LoopBlock:
        case BlockItemModel.BlockTypes.SubroutineBlock:
        case BlockItemModel.BlockTypes.UserDefinedItem:
          bItem.branch.Add(isf.Create(progModel, bItem, 0));
          break;
        case BlockItemModel.BlockTypes.IfBlock:
          bItem.branch.Add(isf.Create(progModel, bItem, 0));
          bItem.branch.Add(isf.Create(progModel, bItem, 1));
          break;
        case BlockItemModel.BlockTypes.SelectBlock:
          int qBranch;
          // The requested count is clamped to the range from minSelectiveBranch to
          // maxSelectiveBranch. A value below the minimum becomes the minimum, and a value above
          // the maximum becomes the maximum.
          qBranch = branches < StaticConstants.minSelectiveBranch ? StaticConstants.minSelectiveBranch : branches > StaticConstants.maxSelectiveBranch ? StaticConstants.maxSelectiveBranch : branches ;
          LOG.Info(string.Format("{0}: Selective Branch Number = {1}, using {2} as branch count", "BlockModelFactory", branches, qBranch));
          for (int i = 0; i < qBranch; i++)
          {
            bItem.branch.Add(isf.Create(progModel, bItem, i));
          }
          break;
        default:
          throw new Exception(string.Format("Unknown Block Type detected in {0}", "BlockModelFactory"));
      }
    }
    /// <summary>
    /// Does nothing unless progModel is a ProgramModel. Otherwise it replaces Subroutines with a
    /// new array of SubroutineNum entries.
    /// </summary>
    protected void AddSubroutines(DiagramModelBase progModel, BlockItemModel bItem)
    {
      if (!(progModel is ProgramModel)) return;
      ProgramModel s = progModel as ProgramModel;
      s.Subroutines = new SubroutineModel[RuntimeConstants.GetInstance().SubroutineNum];
   
      for (int i = 0; i < RuntimeConstants.GetInstance().SubroutineNum; i++)
      {
        s.Subroutines[i] = new SubroutineModel(progModel._UndoManager);
        s.Subroutines[i].parent = progModel as ProgramModel;
        // Subroutine numbers are 1-based, so array index 0 gets ProgramId 1 and NoSubRoutine 1.
        // The BGSR supplement data is then generated from that number.
        s.Subroutines[i].ProgramId = i + 1;
        (s.Subroutines[i].ProgramBlock.blockStartItem.ItemInstance as BGSRItem).NoSubRoutine = i + 1;
        s.Subroutines[i].ProgramBlock.blockStartItem.GenerateBgsrSupplementData();
      }
    }
    // 分岐用ブロック生成用ファクトリ
    protected ItemSequenceFactory isf = FactoryHolder.ItemSequenceFactory;
  }
}
