using EditArea.Interfaces;
using Infragistics.Undo;
using Fenrorex.Sel.Property;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace EditArea.Models
{
  /// <summary>
  /// This model class for every item (a block item such as IFXX, DWXX, SLCT, or BGSR) that are placed on the diagram.
  /// </summary>
  [Serializable]
  public class BlockItemModel : ItemModelBase, ISerializable
  {
    /// <summary>
    /// The Block item types
    /// </summary>
    public enum BlockTypes
    {
      /// <summary>
      /// The order of these values lines up by index with BlockStartItemName and BlockEndItemName,
      /// e.g. LoopBlock is index 3, which is DWXX and EDDO. Keep all three in the same order.
      /// </summary>
      ProgramBlock,
      IfBlock,
      SelectBlock,
      LoopBlock,
      SubroutineBlock,
      UserDefinedItem
    };

    /// <summary>
    /// Contains all block start item names
    /// </summary>
    public static string[] BlockStartItemName = { "BGPD", "IFXX", "SLCT", "DWXX", "BGSR", "BGUI" };

    /// <summary>
    /// Contains all block end item names
    /// </summary>
    public static string[] BlockEndItemName = { "EDPD", "EDIF", "EDSL", "EDDO", "EDSR", "EDUI" };

    /// <summary>
    /// the start item of this block
    /// </summary>
    public BlockStartModel blockStartItem;

    /// <summary>
    /// the end item of this block
    /// </summary>
    public BlockEndModel blockEndItem;

    /// <summary>
    /// the sequence of this block List&lt; List&lt; ItemModelbase &gt; &gt;
    /// outer List represents number of branches.
    /// inner list represents branch items
    /// </summary>
    public ObservableCollectionExtendedWithUndo<ItemSequenceModel> branch = new ObservableCollectionExtendedWithUndo<ItemSequenceModel>(null);

    /// <summary>
    /// This field holds BlockType value which represents this block's type. If this block is a main block or subroutine block, the value is 0.
    /// </summary>
    private BlockTypes _blockType;

    /// <summary>
    /// This property, which is used in (de)serializing, stores items in "List" format. (from "Collection")
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public List<List<ItemModelBase>> Branch
    {
      // Builds new outer lists on every read, so adding or removing lists in the result does not
      // change the branches.
      get
      {
        List<List<ItemModelBase>> retval = new List<List<ItemModelBase>>();

        // ToList takes a snapshot, so the loop is not affected if branch changes while it runs.
        foreach (ItemSequenceModel item in branch.ToList<ItemSequenceModel>())
        {
          retval.Add(item.SerializeItemList);
        }
        return retval;
      }

      set
      {

        // Existing branches are dropped first, and the result holds exactly the given lists. A
        // null value throws after the clear.
        this.branch.Clear();

        foreach (List<ItemModelBase> list in value)
        {
          // Sequences created here have no undo manager. RegisterBranchForUndo must run afterwards
          // to rebuild them with one.
          ItemSequenceModel itemSeq = new ItemSequenceModel();

          itemSeq.SerializeItemList = list;

          this.branch.Add(itemSeq);
        }


      }
    }

    /// <summary>
    /// This property, which is used in (de)serializing, stores this instance of Block Class's type information. 
    /// This field is normally created during deserializing process.
    /// </summary>
    public BlockTypes BlockType { get => this._blockType; set => this._blockType = value; }

    /// <summary>
    /// This list holds all the items contained in the branches of this block
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public List<ItemModelBase> ContainingItems
    {
      get { return ItemDeflator(); }
    }


    #region constructors
    private BlockItemModel()
    {
      // none in current application.  
    }

    /// <summary>
    /// New-Up this class. It should only occur when items is being placed on the UI from Palette
    /// </summary>
    /// <param name="blockType">This parameter specifies the type of the block which the inistance represents</param>
    /// <param name="undoManager">undo/redo manager</param>
    public BlockItemModel(BlockTypes blockType, UndoManager undoManager) :
        base(undoManager)
    {
      this.ItemCategory = ItemCategories.Block;
      this.BlockType = blockType;
      // A new block has no branches yet, so this only replaces the empty collection with one bound
      // to undoManager.
      RegisterBranchForUndo(undoManager);
      ItemGUID = Guid.NewGuid();
    }

    /// <summary>
    /// set UndoManager to 'branch'
    /// This method should be called when undoManager has been created by other components.
    /// </summary>
    /// <param name="undoManager"></param>
    public void RegisterBranchForUndo(UndoManager undoManager)
    {
      // A null manager leaves everything unchanged, including the old branch collection.
      if (undoManager == null)
      {
        return; // if undoManager is null just do nothing and exit.
      }

      // An undo manager already held by this item is kept. Only the branch collections switch to
      // the new one.
      if (_undoManager == null)
      { 
        _undoManager = undoManager;
      }
      // The undo manager is given when the collection is built, so the collection is replaced
      // rather than updated. Code holding the old branch collection keeps seeing the old one.
      if (branch.Count == 0)
      {
        branch = new ObservableCollectionExtendedWithUndo<ItemSequenceModel>(undoManager);
      }
      else
      {
        // The copy is taken first because branch is reassigned on the next line.
        var temp = new ObservableCollection<ItemSequenceModel>(branch);
        branch = new ObservableCollectionExtendedWithUndo<ItemSequenceModel>(undoManager);
        foreach (var item in temp)
        {
          // Each sequence is rebuilt too, keeping item order, so the sequences and their items
          // share the same manager.
          var tmparr = item.ToArray();
          var seq = new ItemSequenceModel(undoManager);
          seq.AddRange(tmparr);
          this.branch.Add(seq);
          
          foreach( var itm in tmparr )
          {
            // Nested blocks recurse so their own branches are rebuilt. Other items only get the
            // manager.
            if (itm is BlockItemModel)
            {
              (itm as BlockItemModel).RegisterBranchForUndo(undoManager);
            }
            else
            {
              itm.SetUndoManager(undoManager);
            }
          }
        }
      }
    }
    #endregion
    #region Serialization with ISerializable
    /// <summary>
    /// ISerialization GetObjectData.
    /// This method is not used in current application version.
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    public new void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // The class lists ISerializable again, so the formatter calls this "new" method and not the
      // base one. Base data is written first.
      base.GetObjectData(info, context);

      info.AddValue("_blockType", this._blockType, typeof(BlockTypes));
      info.AddValue("_blockStart", this.blockStartItem, typeof(BlockStartModel));
      info.AddValue("_blockEnd", this.blockEndItem, typeof(BlockEndModel));
      info.AddValue("Branch", this.Branch, typeof(List<List<ItemModelBase>>));

      if (this.Branch != null && this.Branch.Count > 0)
      {
        for (int i = 0; i < this.Branch.Count; i++)
        {
          info.AddValue("Branch" + i.ToString(), this.Branch[i], typeof(List<ItemModelBase>));
        }
      }
    }

    /// <summary>
    /// override for ISerialization Deserialization method.
    /// This method is not used in current application version.
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    public BlockItemModel(SerializationInfo info, StreamingContext context) :
        base(info, context)
    {
      // ItemCategory is not stored, so it is restored here. Branch goes through its setter, which
      // leaves the sequences without an undo manager.
      this._blockType = (BlockTypes)info.GetValue("_blockType", typeof(BlockTypes));
      this.ItemCategory = ItemCategories.Block;
      this.blockStartItem = (BlockStartModel)info.GetValue("_blockStart", typeof(BlockStartModel));
      this.blockEndItem = (BlockEndModel)info.GetValue("_blockEnd", typeof(BlockEndModel));
      this.Branch = (List<List<ItemModelBase>>)info.GetValue("Branch", typeof(List<List<ItemModelBase>>));
    }
    #endregion




    #region method(s)

    /// <summary>
    /// Create a new branch for this block.
    /// This method is called from Select branch number editor, "Branch count increased or decreased."
    /// </summary>
    /// <param name="newBranchCount"></param>
    public void ChangeBranchCount(DiagramModelBase progModel, int newBranchCount)
    {
      // Only SELECT blocks have a variable branch count. Other types are logged and left
      // unchanged.
      if (BlockType != BlockTypes.SelectBlock)
      {
        LOG.Debug("Attempted branch number change on non-selective branch item");
        return;
      }

      if (newBranchCount > Constants.StaticConstants.maxSelectiveBranch || newBranchCount < Constants.StaticConstants.minSelectiveBranch) // 3 can be divided to 2 as (1, 2) branch number, 8, can be divided to 7 items. This code is a kind of an old programmer's habit.
      {
        LOG.Debug(string.Format("Branch Count out of range: {0}", newBranchCount));
        return;
      }

      // With an equal count nothing is removed, inserted or renumbered.
      if (newBranchCount == branch.Count) { return; } // no change is needed; Exit.


      // Branches are removed or inserted before the last one, so the last branch always stays last
      // and only its edge items need new numbers. Example: going from 5 to 3 removes indices 2 and
      // 3 and keeps 0, 1 and 4. Going from 3 to 5 inserts at 2 and 3, and the old index 2 moves to
      // 4.
      if (newBranchCount < branch.Count)
      {
        // Decrease
        int offsetCount = branch.Count - newBranchCount;
        branch.RemoveRange(branch.Count - 1 - offsetCount, offsetCount);
      }
      else
      {
        // Increase
        for (int i = branch.Count - 1; i < newBranchCount - 1; i++)
        {
          // The new sequence gets index i, its position at the time it is inserted.
          branch.Insert(i, FactoryHolder.ItemSequenceFactory.Create<DiagramModelBase>(progModel, this, i));
        }
      }

      (branch.Last().First() as ItemSequenceEdgeItemModel).MyBranchNumber = branch.Count - 1;
      (branch.Last().Last() as ItemSequenceEdgeItemModel).MyBranchNumber = branch.Count - 1;
    }

    private List<ItemModelBase> ItemDeflator()
    {
      // A new traverser runs on every read of ContainingItems, so the list reflects the current
      // branches and is built again each time.
      ProgramNodeTraverser pnt = new ProgramNodeTraverser(this);
      return pnt.ContainingItems;
    }
    #endregion
  }

  /// <summary>
  /// This class represents the start item of block items. If a model instance of itemModel is BGPD, BGSR, SLCT, IFXXbecomes the instance of this class
  /// </summary>
  [Serializable]
  public class BlockStartModel : ItemModelBase, ISerializable, IBlockNestLevel
  {
    /// <summary>
    /// The model of block which contains this item
    /// </summary>
    protected BlockItemModel _parentNode;

    /// <summary>
    /// This field stores block type value.
    /// </summary>
    private BlockItemModel.BlockTypes _blockType;

    /// <summary>
    /// parent node of this item (which is a block item)
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public BlockItemModel ParentNode { get => _parentNode; set => _parentNode = value; }

    /// <summary>
    /// If an instance of this class is IFXX or DWXX, this property holds nest level number.
    /// </summary>
    public int IfAndLoopNestLevel { get; set; }

    /// <summary>
    /// If an instance of this class is SLCT, this property holds nest level number.
    /// </summary>
    public int SelectNestLevel { get; set; }

    /// <summary>
    /// This property represents a type of block which this instance belongs to. "Main" is not an exception.
    /// </summary>
    public BlockItemModel.BlockTypes BlockType
    {
      get => _blockType;
      // Every set regenerates the annotation, even when the value is unchanged.
      set
      {
        _blockType = value;
        GenerateAnnotation();
      }
    }

    /// <summary>
    /// Just to keen BlockEndModel and BlockStartModel synchronized.
    /// </summary>
    public override bool IsItemPropertyCompleted {
      get => base.IsItemPropertyCompleted;
      set
      {
        base.IsItemPropertyCompleted = value;
        // Completion is copied to the block's end item so start and end report the same state.
        // With no parent or no end item, only this item changes.
        if (ParentNode != null && ParentNode.blockEndItem != null)
        {
          ParentNode.blockEndItem.IsItemPropertyCompleted = value;
        }
      }
    }
    #region constructors
    private BlockStartModel()
    {
      // none in current application.  
    }

    /// <summary>
    /// New-up an instance of this class.
    /// </summary>
    /// <param name="parent">The parent node which contains this item</param>
    /// <param name="itemType">this item's type</param>
    /// This method should be called from Start Block Factory from within ItemModelFactory class
    /// as BlockStartItem is a member of "Block"
    public BlockStartModel(BlockItemModel parent, string itemType) :
        base(itemType)
    {
      this.Height = 1;
      this.ItemCategory = ItemCategories.Block;
      this.ParentNode = parent;
      // The block type comes from parent, so a null parent throws here. This set also runs
      // GenerateAnnotation.
      this.BlockType = parent.BlockType;
      ItemGUID = Guid.NewGuid();
      // Runs the annotation a second time, now with the GUID assigned.
      GenerateAnnotation();
    }
    #endregion

    #region Serialization related methodss with ISerializable
    /// <summary>
    /// GetObjectData for serialization
    /// This method is not used in Current application.
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    public new void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);

      info.AddValue("_ifAndLoopNestLevel", this.IfAndLoopNestLevel, typeof(int));
      info.AddValue("_selectNestLevel", this.SelectNestLevel, typeof(int));
      info.AddValue("_blockType", this._blockType, typeof(BlockItemModel.BlockTypes));
    }

    /// <summary>
    /// Override Deserialization context.
    /// This method is not used in Current application.
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    public BlockStartModel(SerializationInfo info, StreamingContext context) :
        base(info, context)
    {
      this.IfAndLoopNestLevel = (int)info.GetValue("_ifAndLoopNestLevel", typeof(int));
      this.SelectNestLevel = (int)info.GetValue("_selectNestLevel", typeof(int));
      // BlockType goes through its setter, so the annotation is generated here and again below.
      this.BlockType = (BlockItemModel.BlockTypes)info.GetValue("_blockType", typeof(BlockItemModel.BlockTypes));
      // Height and ItemCategory are not stored and are set back to their constructor values. The
      // parent is not stored either.
      this.Height = 1;
      this.ItemCategory = ItemCategories.Block;
      this.ParentNode = this._parentNode;
      GenerateAnnotation();
    }
    #endregion
    #region method(s)
    /// <summary>
    /// Generate Supplement line which is connected to each item, and 
    /// will sneak out its contents to EDIFIDE.
    /// </summary>
    protected override void GenerateAnnotation()
    {
      // ProgramBlock and UserDefinedItem produce no supplement data. For the other types, data is
      // generated only when ItemInstance is the matching item class. Otherwise an error is logged
      // and nothing else happens.
      switch (BlockType)
      {
        case BlockItemModel.BlockTypes.IfBlock:
          {
            if (this.ItemInstance != null && this.ItemInstance is IFXXItem)
            {
              ((IFXXItem)this.ItemInstance).GenerateSupplementData();
            }
            else
            {
              string errorLog = $"ItemInstance is supposedly IFXX, but it was {this.ItemInstance?.GetType().Name}";
              LOG.Error(errorLog);
            }
          }
          break;
        case BlockItemModel.BlockTypes.LoopBlock:
          {
            if (this.ItemInstance != null && this.ItemInstance is DWXXItem)
            {
              ((DWXXItem)this.ItemInstance).GenerateSupplementData();
            }
            else
            {
              string errorLog = $"ItemInstance is supposedly DWXX, but it was {this.ItemInstance?.GetType().Name}";
              LOG.Error(errorLog);
            }
          }
          break;
        case BlockItemModel.BlockTypes.SelectBlock:
          {
            if (this.ItemInstance != null && this.ItemInstance is SLCTItem)
            {
              ((SLCTItem)this.ItemInstance).GenerateSupplementData();
            }
            else
            {
              string errorLog = $"ItemInstance is supposedly SLCT, but it was {this.ItemInstance?.GetType().Name}";
              LOG.Error(errorLog);
            }
          }
          break;
        case BlockItemModel.BlockTypes.SubroutineBlock:
          {
            if (this.ItemInstance != null && this.ItemInstance is BGSRItem)
            {
              ((BGSRItem)this.ItemInstance).GenerateSupplementData();
            }
            else
            {
              string errorLog = $"ItemInstance is supposedly SLCT, but it was {this.ItemInstance?.GetType().Name}";
              LOG.Error(errorLog);
            }
          }
          break;
        case BlockItemModel.BlockTypes.ProgramBlock:
          break;
      }
    }
    #endregion
  }

  /// <summary>
  /// This class represents the end item of the block items. If a model instance of itemModel is EDPDEDIF EDSL EDSR, it becomes an instance of this class
  /// </summary>
  [Serializable]
  public class BlockEndModel : ItemModelBase, ISerializable
  {
    /// <summary>
    /// the block this item containes
    /// </summary>
    protected BlockItemModel _parentNode;

    /// <summary>
    /// parent node of this item (which is a block item)
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public BlockItemModel ParentNode { get => _parentNode; set => _parentNode = value; }

    /// <summary>
    /// This property represents a type of block which this instance belongs to. "Main" is not an exception.
    /// </summary>
    public BlockItemModel.BlockTypes BlockType { get; set; }

    #region constructors
    private BlockEndModel()
    {
      // none in current application.  
    }

    /// <summary>
    /// New-up an instance of this class.
    /// </summary>
    /// <param name="parent">The parent node which contains this item</param>
    /// <param name="itemType">this item's type</param>
    /// This method should be called from End Block Factory from within ItemModelFactory class
    /// as BlockEndItem is a member of "Block"
    public BlockEndModel(BlockItemModel parent, string itemType) :
        base(itemType)
    {
      this.Height = 1;
      this.ItemCategory = ItemCategories.Block;
      this.ParentNode = parent;
      this.BlockType = parent.BlockType;
      // Program and subroutine end items start complete. The others start incomplete and follow
      // their start item, whose IsItemPropertyCompleted setter copies its value here.
      if (BlockType == BlockItemModel.BlockTypes.ProgramBlock || BlockType == BlockItemModel.BlockTypes.SubroutineBlock)
      {
        IsItemPropertyCompleted = true;
      }
      else
      {
        IsItemPropertyCompleted = false;
      }
      ItemGUID = Guid.NewGuid();
    }
    #endregion

    #region Serialization methods
    /// <summary>
    /// Method that comes from implementing ISerializable
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    public new void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);

      info.AddValue("_blockType", this.BlockType, typeof(BlockItemModel.BlockTypes));
    }

    /// <summary>
    /// Override method comes from inheriting ISerializable
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    public BlockEndModel(SerializationInfo info, StreamingContext context) :
        base(info, context)
    {
      // The parent is not stored, so ParentNode stays null until it is set again.
      this.BlockType = (BlockItemModel.BlockTypes)info.GetValue("_blockType", typeof(BlockItemModel.BlockTypes));
      this.ItemCategory = ItemCategories.Block;
      this.Height = 1;
    }
    #endregion
  }
}
