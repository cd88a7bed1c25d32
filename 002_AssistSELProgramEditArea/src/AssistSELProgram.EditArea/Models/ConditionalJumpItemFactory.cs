/*
 * Creates a conditional jump item for a block and registers it with the diagram model. Iterate
 * items are named "ITER", and every other jump type is named "LEAV".
 */
using EditArea.Models;

namespace EditArea.Models
{
    /// <summary>
    /// ブロックを判定条件付きで脱出するクラスのファクトリ
    /// </summary>
    public class ConditionalJumpItemFactory : BaseConditionalJumpItemFactory
    {
        protected override ConditionalJumpItemModel CreateItem<T>(T progModel, ConditionalJumpItemModel.JumpItemTypes itemType)
        {
            string itemName;
            // Any type other than Iterate, including Leave, falls back to the "LEAV" name.
            if (itemType == ConditionalJumpItemModel.JumpItemTypes.Iterate)
            {
                itemName = "ITER";
            }
            else
            {
                itemName = "LEAV";
            }
            var item = new ConditionalJumpItemModel(itemType, itemName, progModel._UndoManager);
            progModel.RegisterItem(item);
            return item;
        }
    }
}
