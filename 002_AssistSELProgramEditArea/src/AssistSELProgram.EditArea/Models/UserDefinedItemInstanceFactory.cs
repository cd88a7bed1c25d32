/*
 * Creates a user-defined item instance and registers it with the diagram model. With a definition
 * number, it deep-copies that stored definition. Without one, it builds an empty instance.
 */
using EditArea.Constants;
using EditArea.Models;
using Common.Helper;
using System;

namespace EditArea.Models
{
  /// <summary>
  /// 再利用するユーザー定義部品のファクトリ
  /// </summary>
  public class UserDefinedItemInstanceFactory : BaseUserDefinedItemInstanceFactory
  {
    protected override UserDefinedItemInstanceModel CreateItem<T>(T progModel, int itemDefinitionNumber)
    {
      // Valid numbers run from 1 to UserDefinedItemNum, and anything else is logged as fatal and
      // throws.
      if (itemDefinitionNumber < 1 || itemDefinitionNumber > RuntimeConstants.GetInstance().UserDefinedItemNum)
      {
        var msg = string.Format("Item Definition Number exceedds limits ({0})", itemDefinitionNumber);
        LOG.Fatal(msg);
        throw new Exception(msg);
      }
      UserDefinedItemInstanceModel item;
      // The number is 1-based, so definition 1 reads array element 0. The deep copy keeps the
      // instance from sharing objects with the stored definition.
      item = new UserDefinedItemInstanceModel(CopyObject.DeepCopy(EditAreaModel.UserDefinedItemArray[itemDefinitionNumber - 1]), progModel._UndoManager);
      item.IsDefinition = false;
      // References inside the copied definition are rebuilt after marking it as an instance and
      // before registering it.
      item.Definition.RebuildReferences();
      progModel.RegisterItem(item);
      return item;
    }
    /// <summary>
    /// Builds an instance with no stored definition, marked and registered in the same way as the
    /// numbered overload.
    /// </summary>
    protected override UserDefinedItemInstanceModel CreateItem<T>(T progModel)
    {
      var item = new UserDefinedItemInstanceModel(progModel._UndoManager);
      item.IsDefinition = false;
      item.Definition.RebuildReferences();
      progModel.RegisterItem(item);
      return item;
    }
  }
}
