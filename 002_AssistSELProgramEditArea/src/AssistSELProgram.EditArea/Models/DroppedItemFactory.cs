/*
 * Turns a dropped item's type code into a registered model by passing it to the matching shared
 * factory in FactoryHolder. Both the start code and the end code of a block map to the same whole
 * block.
 */
using EditArea.Constants;
using EditArea.Models;

namespace EditArea.Models
{
    /// <summary>
    /// ドロップされたItemのPrototypeを生成するクラスのファクトリ
    /// SequenceModel系のFactoryとは働きが逆で、ここではモジュール部品を生成のみ、SequenceModel系ではプロトタイプを基に束ねた目的のモジュールを生成する
    /// </summary>
    public class DroppedItemFactory : BaseDroppedItemFactory
    {
        /// <summary>
        /// UdefItemNum is used only for "UDEF" and is passed on as the user-defined definition
        /// number.
        /// </summary>
        protected override ItemModelBase CreateItem<T>(T progModel, string itemType, int UdefItemNum = 0)
        {
            ItemModelBase item = null;
            switch (itemType)
            {
                // Dropping either "IFXX" or "EDIF" creates a complete if block with two branches.
                case "IFXX":
                case "EDIF":
                    //BlockItemModelを使用して再生成するように修正
                    item = FactoryHolder.BlockModelFactory.Create(progModel, BlockItemModel.BlockTypes.IfBlock, 2);
                    break;
                case "SLCT":
                case "EDSL":
                    //BlockItemModelを使用して再生成するように修正
                    item = FactoryHolder.BlockModelFactory.Create(progModel, BlockItemModel.BlockTypes.SelectBlock, StaticConstants.SelectDefaultBranchNumber);
                    break;
                case "DWXX":
                case "EDDO":
                    //BlockItemModelを使用して再生成するように修正
                    item = FactoryHolder.BlockModelFactory.Create(progModel, BlockItemModel.BlockTypes.LoopBlock, 1);
                    break;
                case "LEAV":
                    //EDIT-806 関連 新規拡張EXT部品
                    item = FactoryHolder.ConditionalJumpItemFactory.Create(progModel, ConditionalJumpItemModel.JumpItemTypes.Leave);
                    break;
                case "ITER":
                    //EDIT-806 関連 新規拡張EXT部品
                    item = FactoryHolder.ConditionalJumpItemFactory.Create(progModel, ConditionalJumpItemModel.JumpItemTypes.Iterate);
                    break;
                case "UDEF":
                    // A default UdefItemNum of 0 falls outside the accepted range of 1 to
                    // UserDefinedItemNum, so that factory throws.
                    item = FactoryHolder.UserDefinedItemInstanceFactory.Create(progModel, UdefItemNum);
                    break;
                default:
                    // Any code not listed above becomes an OrdinaryItemModel carrying that code.
                    item = FactoryHolder.OrdinaryItemFactory.Create(progModel, itemType);
                    break;
            }
            return item;
        }
    }
}
