using EditArea.Interfaces;
using Infragistics.Undo;
using Fenrorex.Sel.Property;
using SelCommon.Constants;
using log4net;
using Prism.Events;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace EditArea.Models
{
  /// <summary>
  /// This model class holds all the necessary instances for a User-Defined Item
  /// </summary>
  [Serializable]
  public class UserDefinedItemModel : DiagramModelBase
  {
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

    /// <summary>
    /// The name a user gives to this instance.
    /// </summary>
    public string UserItemName { get; set; }

    /// <summary>
    /// The explanation which a user writes about this instance.
    /// </summary>
    public string Explanation { get; set; }

    /// <summary>
    /// This ID identifies this definition.
    /// </summary>
    public Guid DefinitionID { get; set; }

    /// <summary>
    /// can this model instance be registered as a part of a user-defined Item?
    /// </summary>
    public bool IsValidDefinition
    {
      get
      {
        // definition ID at this point should be void guid, meaning that invalid guid hasn't been assigned to this instance.
        if (ProgramBlock
          != null &&
          ProgramBlock.branch
          != null &&
          ProgramBlock.branch[0]
          != null &&
          ProgramBlock.branch[0].Count > 2 &&
          DefinitionID != null)
        {
          // At this moment, Version is 1.0.0.2 only, check for BGUI and ETUI is obsolete.
          return true;
        }
        return false;
      }
    }



    /// <summary>
    /// NRT
    /// </summary>
    public UserDefinedItemModel()
    {
      // Each definition gets its own undo manager, capped at MaxUndoLimit, before the block is
      // built.
      this._UndoManager = new UndoManager { UndoLimit = StaticConstants.MaxUndoLimit };
      BlockModelFactory factory = FactoryHolder.BlockModelFactory;
      this.ProgramBlock = factory.Create<UserDefinedItemModel>(this, BlockItemModel.BlockTypes.UserDefinedItem, 1);

    }

    /// <summary>
    /// Base data goes first, then the definition fields under the keys the deserialization
    /// constructor reads.
    /// </summary>
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      base.GetObjectData(info, context);

      info.AddValue("_definitionID", this.DefinitionID);
      info.AddValue("_userItemName", this.UserItemName);
      info.AddValue("_userItemExplanation", this.Explanation);
      info.AddValue("_programId", this.ProgramId);
    }


    /// <summary>
    /// This constructor is not used now.
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    public UserDefinedItemModel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) :
        base(info, context)
    {
      // Keys must match those written in GetObjectData. Undo history is not stored, so a fresh
      // manager is created below.
      this.DefinitionID = (Guid)info.GetValue("_definitionID", typeof(Guid));
      this.UserItemName = (string)info.GetValue("_userItemName", typeof(string));
      this.Explanation = (string)info.GetValue("_userItemExplanation", typeof(string));
      this.ProgramId = (int)info.GetValue("_programId", typeof(int));
      _UndoManager = new UndoManager { UndoLimit = StaticConstants.MaxUndoLimit };
    }

    /// <summary>
    /// This method gets the Xml serializer object for current User Defined Item
    /// </summary>
    /// <returns></returns>
    public static XmlSerializer GetUserDefinedItemModelXMLSerializer()
    {
      // Uses the same extra types as the subroutine serializer, for derived item models held in
      // base-typed members.
      return new XmlSerializer(
        typeof(UserDefinedItemModel),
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
    /// This function evaluates if definition GUID is still observable Guid.
    /// If modification has been made after save, renew GUID (since GUID's been 
    /// referred to from subroutine items.
    /// By renewing, such subroutine items invalidate and library editor cannot 
    /// load correctly.)
    /// </summary>
    /// <returns></returns>
    public bool IsGuidUpdateNeeded()
    {
      // IsModified can be used. if a program is modified, its ItemGUID is guaranteed to be unreferred from saved Main/Subroutine program.
      if (IsModified) { return true; }
      return false;
    }

    /// <summary>
    /// renewing Definition ID
    /// </summary>
    public void RenewGuid()
    {
      // Any stored reference to the previous DefinitionID no longer matches after this.
      DefinitionID = Guid.NewGuid();
    }
  }
}
