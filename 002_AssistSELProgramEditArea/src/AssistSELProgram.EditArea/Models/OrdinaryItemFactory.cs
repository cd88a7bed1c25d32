/*
 * Creates an ordinary item carrying the given type code and registers it with the diagram model.
 */
using EditArea.Constants;

namespace EditArea.Models
{
  public class OrdinaryItemFactory : BaseOrdinaryItemFactory
  {
    protected override ItemModelBase CreateItem<T>(T progModel, string itemType)
    {
      var item = new OrdinaryItemModel(itemType, progModel._UndoManager);
      progModel.RegisterItem(item);
      return item;
    }
  }
}
