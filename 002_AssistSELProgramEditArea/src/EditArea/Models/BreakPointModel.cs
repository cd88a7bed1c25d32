using SelCommon.Constants;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace EditArea.Models
{
  /// <summary>
  /// A pair of a routine number and an item which identifies a break point
  /// </summary>
  public class RoutineAndItem
  {
    /// <summary>
    /// The routine number this item belongs to.
    /// </summary>
    public int Routine { get; set; }

    /// <summary>
    /// The ID of the item.
    /// </summary>
    public int ItemId { get; set; }

    /// <summary>
    /// The GUID of the item.
    /// </summary>
    public Guid ItemGuid { get; set; }

    /// <summary>
    /// constructor with routine number and item ID
    /// </summary>
    /// <param name="routine"></param>
    /// <param name="id"></param>
    public RoutineAndItem(int routine, int id)
    {
      this.Routine = routine;
      this.ItemId = id;
    }

    /// <summary>
    /// constructor with routine number, item ID and item GUID
    /// </summary>
    /// <param name="routine"></param>
    /// <param name="id"></param>
    /// <param name="guid"></param>
    public RoutineAndItem(int routine, int id, Guid guid)
    {
      this.Routine = routine;
      this.ItemId = id;
      this.ItemGuid = guid;
    }
  }

  /// <summary>
  /// The equality comparer for RoutineAndItem objects
  /// </summary>
  public class RoutineAndItemEqualityComparer : IEqualityComparer<RoutineAndItem>
  {
    public bool Equals(RoutineAndItem x, RoutineAndItem y)
    {
      // Two entries are equal when routine and item ID match. ItemGuid is ignored.
      return x.ItemId == y.ItemId && x.Routine == y.Routine;
    }

    public int GetHashCode(RoutineAndItem obj)
    {
      // Hashing ItemId alone stays consistent with Equals, since equal entries share an ItemId.
      return obj.ItemId.GetHashCode();
    }
  }

  /// <summary>
  /// The Comparer class to compare objects which are registered in the list of breakpoints
  /// </summary>
  public class BreakPointComparer : IComparer<RoutineAndItem>
  {
    public int Compare(RoutineAndItem x, RoutineAndItem y)
    {
      // Orders by routine, then by item ID. ItemGuid is not compared, so the sorted set treats
      // entries with the same routine and item ID as duplicates.
      if (x.Routine > y.Routine) { return 1; }
      if (x.Routine < y.Routine) { return -1; }
      if (x.Routine == y.Routine)
      {
        if (x.ItemId > y.ItemId) { return 1; }
        if (x.ItemId < y.ItemId) { return -1; }
      }
      return 0;
    }
  }

  /// <summary>
  /// This model class hold all the necessary instances for breakpoints
  /// </summary>
  public class BreakPointModel : IXmlSerializable, INotifyCollectionChanged
  {
    #region Define
    /// <summary>
    /// The ID for which program does this instance belong.
    /// </summary>
    public int ProgramId { get; set; }

    /// <summary>
    /// Breakpoints for this program.
    /// </summary>
    public SortedSet<RoutineAndItem> BP { get; set; }
    #endregion

    /// <summary>
    /// Event to notify that this class's instance has been modified.
    /// </summary>
    public event NotifyCollectionChangedEventHandler CollectionChanged;

    #region Constructors
    /// <summary>
    /// NRT method
    /// </summary>
    public BreakPointModel()
    {
      // Parameterless constructor for XmlSerializer. ProgramId stays 0 until ReadXml or the caller
      // sets it.
      this.BP = new SortedSet<RoutineAndItem>(new BreakPointComparer());
    }

    /// <summary>
    /// constructor with initial break points
    /// </summary>
    /// <param name="programId">the program for which BreakPoints are set</param>
    /// <param name="itemIDList">a break point list for the program</param>
    public BreakPointModel(int programId, IEnumerable<RoutineAndItem> itemIDList)
    {
      this.ProgramId = programId;
      if (itemIDList == null)
      {
        this.BP = new SortedSet<RoutineAndItem>(new BreakPointComparer());
      }
      else
      {
        // Duplicates in itemIDList collapse to one entry. The MaxBreakPointsPerProgram cap used by
        // Add is not checked here.
        this.BP = new SortedSet<RoutineAndItem>(itemIDList, new BreakPointComparer());
      }
    }
    #endregion

    /// <summary>
    /// this method selects break points the only which belong to the routine number passed as a parameter argument.
    /// </summary>
    /// <param name="routineNum">routine number</param>
    /// <returns>sorted list of breakpoints. Will return emtpty list if there aren't any.</returns>
    public IEnumerable<RoutineAndItem> BPinThisRoutine(int routineNum)
    {
      // Deferred query: it reads BP when enumerated, so it reflects changes made after this call.
      return BP.Where(item => item.Routine == routineNum);
    }

    /// <summary>
    /// Method to add an instance of RoutineAndItem object to a break point list.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public bool Add(RoutineAndItem item)
    {
      // The count is checked first, so once MaxBreakPointsPerProgram entries exist, BP.Add is
      // never reached. A duplicate also returns false and raises no event.
      if (BP.Count < StaticConstants.MaxBreakPointsPerProgram && BP.Add(item))
      {
        // Raise CollectionChanged Event
        CollectionChanged?.Invoke(this, null);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Method to remove an instance of RoutineAndItem object from a break point
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public bool Remove(RoutineAndItem item)
    {
      return Remove(item.Routine, item.ItemId);
    }

    /// <summary>
    /// Method to remove an instance of RoutineAndItem object from a break point
    /// </summary>
    /// <param name="nth"></param>
    /// <returns></returns>
    public bool Remove(int nth)
    {
      // nth is an index in sorted order (routine, then item ID), not insertion order.
      if (nth < BP.Count && nth >= 0 && BP.Remove(BP.ElementAt(nth)))
      {
        // Raise CollectionChanged Event
        CollectionChanged?.Invoke(this, null);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Method to remove an instance of RoutineAndItem object from a break point
    /// </summary>
    /// <param name="routine"></param>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public bool Remove(int routine, int itemId)
    {
      // Matches on routine and item ID only, like the comparer.
      RoutineAndItem target = BP.FirstOrDefault(bp => bp.Routine == routine && bp.ItemId == itemId);
      if (target != null && !target.Equals(null) && BP.Remove(target))
      {
        // Raise CollectionChanged Event
        CollectionChanged?.Invoke(this, null);
        return true;
      }
      return false;

    }
    /// <summary>
    /// Method to clear all breakpoints regsitered
    /// </summary>
    public void Clear()
    {
      // Checked before clearing so the event fires only when something was removed.
      bool firedEvent = BP.Any();
      BP.Clear();

      if (firedEvent)
      {
        // Raise CollectionChanged Event if something was there to clear
        CollectionChanged?.Invoke(this, null);
      }
    }

    #region Serizlization related methods.

    /// <summary>
    /// dummy method for interface
    /// </summary>
    /// <returns></returns>
    public XmlSchema GetSchema()
    {
      // Returning null is the usual value for IXmlSerializable.GetSchema.
      return null;
    }

    /// <summary>
    /// XML Reader for Breakpoint model
    /// </summary>
    /// <param name="reader"></param>
    public void ReadXml(XmlReader reader)
    {
      reader.MoveToContent();
      // A missing or non-numeric attribute throws here. The same holds for Routine, ItemId and
      // ItemGuid below.
      this.ProgramId = int.Parse(reader.GetAttribute("ProgramId"));
      // BP is not cleared first, so loaded entries are merged with any already present. The event
      // fires once per entry actually added.
      for (bool isSuccess = reader.ReadToDescendant("RoutineAndItem"); isSuccess; isSuccess = reader.ReadToNextSibling("RoutineAndItem"))
      {
        int routine = int.Parse(reader.GetAttribute("Routine"));
        int item_id = int.Parse(reader.GetAttribute("ItemId"));
        Guid item_guid = Guid.Parse(reader.GetAttribute("ItemGuid"));
        if (BP.Add(new RoutineAndItem(routine, item_id, item_guid)))
        {
          // Raise CollectionChanged Event
          CollectionChanged?.Invoke(this, null);
        }
      }
      // Moves past the current node so the calling serializer continues after this element.
      reader.Read();
    }

    /// <summary>
    /// XML Writer for Break Point model
    /// </summary>
    /// <param name="writer"></param>
    public void WriteXml(XmlWriter writer)
    {
      // Attributes must come before child elements, so ProgramId is written first. The enclosing
      // element is written by the caller.
      writer.WriteAttributeString("ProgramId", this.ProgramId.ToString());
      foreach (RoutineAndItem item in this.BP)
      {
        writer.WriteStartElement("RoutineAndItem");
        writer.WriteAttributeString("Routine", item.Routine.ToString());
        writer.WriteAttributeString("ItemId", item.ItemId.ToString());
        writer.WriteAttributeString("ItemGuid", item.ItemGuid.ToString());
        writer.WriteEndElement();
      }
    }
    #endregion
  }
}
