using EditArea.Interfaces;
using Infragistics.Undo;
using Fenrorex.Sel.Property;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace EditArea.Models
{
  /// <summary>
  /// This model class holds all the necessary instances for a SubRoutine
  /// </summary>
  [Serializable]
  public class SubroutineModel : DiagramModelBase
  {
    /// <summary>
    /// this Subroutine's parent object
    /// </summary>
    [XmlIgnore]
    public ProgramModel parent;

    /// <summary>
    /// this Subroutine's program No.
    /// </summary>
    [XmlIgnore]
    private int _programId;

    #region Implements of BreakPointModel

    internal override void MoveBreakPointToNextInRow(ItemModelBase beingRemovedItem)
    {
      // Breakpoints are held by the parent program, so they are saved there. parent must be set.
      base.MoveBreakPointToNextInRow(beingRemovedItem);
      parent.SaveBreakPoints(null);
    }

    #endregion

    /// <summary>
    /// returns the id of the program whose Property is incomplete.
    /// </summary>
    /// <returns></returns>
    public override int SelectedIncompletePropertyItem()
    {
      // Returns -1 when every item is complete. Otherwise it returns ProgramId, not the item's ID,
      // and IncompletedPropertyPrgNo is null again once this returns.
      var incompletedItem = IdDictionary.Where(item => item.Value.IsItemPropertyCompleted == false);
      if (incompletedItem == null || incompletedItem.Count() == 0) { LOG.Error("Incompleted item is null."); return -1; }
      try
      {
        IncompletedPropertyPrgNo = incompletedItem.First().Value.Id;
      }
      finally
      {
        IncompletedPropertyPrgNo = null;
      }
      return ProgramId;
    }

    #region properties

    /// <summary>
    /// EdtLibrary uses this item to announce to the world that user has created a definition of subroutine
    /// </summary>
    [XmlIgnore]
    public Action<int> SelectedThisSubroutine { get; set; }

    /// <summary>
    /// returnes true if this program has been modified.
    /// </summary>
    [XmlIgnore]
    public override bool IsModified
    {
      get
      {
        return this._isModified;
      }

      set
      {
        this._isModified = value;
        // Only true is passed to the parent. Setting false leaves the parent flag as it is.
        if (parent != null && value == true)
        {
          parent.IsModified = value;
        }
      }
    }

    /// <summary>
    /// can this model instance be registered as a part of a user-defined Item?
    /// </summary>
    [XmlIgnore]
    public bool IsValidSubroutine {
      get
      {
        // branch[0] is indexed directly, so the program block needs at least one branch.
        return ProgramBlock 
          != null &&
          ProgramBlock.branch 
          != null && 
          ProgramBlock.branch[0] 
          != null && 
          ProgramBlock.branch[0].Count > 2; // If there are at least three items included in the branch, we may assume that this subroutine program is valid for registration in User Editor. By "Three" -> BGSR, EDSR, and *the others*
      } 
    }

    /// <summary>
    /// breakpoint model
    /// </summary>
    [XmlIgnore]
    public override BreakPointModel BreakPoints { get => parent != null ? parent.BreakPoints : null; set => throw new NotImplementedException($"tried to set BreakPointModel instance in Subroutine, value was {value}"); }

    /// <summary>
    /// the program number of this subroutine program.
    /// </summary>
    [XmlIgnore]
    public override int ProgramId
    {
      get { return this._programId; }
      set
      {
        _programId = value;
        // Requires ProgramBlock and its start item. Only a BGSR start item receives the number.
        // Anything else is logged.
        if ((this.ProgramBlock.blockStartItem.ItemInstance is BGSRItem))
        {
          (this.ProgramBlock.blockStartItem.ItemInstance as BGSRItem).NoSubRoutine = _programId;
        }
        else
        {
          // There may be a case where this program is just created and does not have BGSR item yet.
          // so, we might not want to drop a bomb here.
          DiagramModelBase.LOG.Fatal("Subroutine Definition Class Definition has (a) problem(s).");
        }
      }
    }

    /// <summary>
    /// It is used to get deepest callers' IFLOOP depth.
    /// default value is -1b such a case where no callers 
    /// are found.
    /// </summary>
    [XmlIgnore]
    public int DeepestCallerIFLOOPDepth { get; set; } = -1;

    /// <summary>
    /// It is used to get deepest callers' Select depth.
    /// default value is -1 such a case where no callers 
    /// are found.
    /// </summary>
    [XmlIgnore]
    public int DeepestCallerSELECTDepth { get; set; } = -1;

    [XmlIgnore]
    public IEnumerable<RoutineAndItem> BreakPointInThisSubroutine
    {
      // Throws when there is no parent, because BreakPoints is then null.
      get => BreakPoints.BPinThisRoutine(ProgramId);
    }


    #endregion

    #region Methods

    /// <summary>
    /// NRT
    /// </summary>
    public SubroutineModel()
    {
      // XmlSerializer uses this constructor. The block is built before any undo manager is
      // assigned, so RegisterUndoRedo is needed afterwards.
      var factory = FactoryHolder.BlockModelFactory;
      this.ProgramBlock = factory.Create<SubroutineModel>(this, BlockItemModel.BlockTypes.SubroutineBlock, 1);
    }

    /// <summary>
    /// this constructor is not used.
    /// </summary>
    /// <param name="undoManager"></param>
    public SubroutineModel(UndoManager undoManager)
    {
      var factory = FactoryHolder.BlockModelFactory;
      this._UndoManager = undoManager;
      this.ProgramBlock = factory.Create<SubroutineModel>(this, BlockItemModel.BlockTypes.SubroutineBlock, 1);
    }

    /// <summary>
    /// This method gets the Xml serializer object for current Subroutine.
    /// </summary>
    /// <returns></returns>
    public static XmlSerializer GetSubroutineModelXMLSerializer()
    {
      // The extra types let the serializer handle derived item models held in members typed as
      // their base classes.
      return new XmlSerializer(
        typeof(SubroutineModel),
        new Type[]
        {
          typeof(ItemSequenceEdgeItemModel),
          typeof(OrdinaryItemModel),
          typeof(ItemModelBase),
          typeof(BlockItemModel),
          typeof(BlockStartModel),
          typeof(BlockEndModel),
          typeof(ConditionalJumpItemModel),
          typeof(PropertyData),
          typeof(Collection<PropertyData>)
        }
      );
    }

    /// <summary>
    /// Returns true for a valid definition, or when an EXSR item in the main program's first branch
    /// has a first property equal to ProgramId.
    /// </summary>
    internal bool IsValidAndUsageMain()
    {
      // case where valid subroutine definition exists.
      if (IsValidSubroutine) { return true;  }

      if (parent == null) { return false; } // Main program model doesn't exist. 
      ItemSequenceModel mainProgram = parent.ProgramBlock?.branch[0];

      if (mainProgram == null || mainProgram.Count < 3) { return false;  } // Main branch's item count is less than three.

      // Get EXSR ItemModels from the main branch.
      var exsrItems = mainProgram.Where(item => item.ItemType == "EXSR");
      if (exsrItems == null || exsrItems.Count() == 0) { return false;  } // we can't find EXSR.

      foreach (ItemModelBase bp in exsrItems)
      {

        // A value that does not parse gives 0.
        int.TryParse(bp.ItemPropertyData[0].PropertyValue?.ToString(), out int subroutineNum);
        if (subroutineNum == ProgramId)
        { 
          return true;
        }
      }

      return false;

    }
    
    public void RegisterUndoRedo(UndoManager undoManager)
    {
      this._UndoManager = undoManager;
      // Rebuilds the block's branches so they and all nested items use this manager.
      if (ProgramBlock != null) ProgramBlock.RegisterBranchForUndo(undoManager);
    }

    #endregion
  }
}
