/*
 * Creates a dummy item, optionally marked as a leave connector, and registers it with the diagram
 * model.
 */
namespace EditArea.Models
{
  /// <summary>
  /// ブロックのLeaveに接続する位置調整用ダミーアイテムのファクトリ
  /// </summary>
  public class DummyItemFactory : BaseDummyItemFactory
  {
    protected override DummyItemModel CreateItem<T>(T progModel, bool isLeaveConnector = false)
    {
      var item = new DummyItemModel(isLeaveConnector, progModel._UndoManager);
      progModel.RegisterItem(item);
      return item;
    }
  }
}
