using EditArea.Constants;
using EditArea.Interfaces;
using log4net;
using System;

namespace EditArea.Models
{
    /// <summary>
    /// UserDefinedItemEditAreaModel factory
    /// </summary>
    public abstract class UserDefinedItemEditAreaFactoryBase
    {
        /// <summary>
        /// UserDefinedItemEditAreaModel factory in design
        /// </summary>
        /// <param name="UserDefItem">user-defined item model</param>
        /// <param name="editArea">editarea model</param>
        /// <param name="IdNum">id of creating user-defined item</param>
        /// <param name="IsDeserializedModel">true... Deserialization is job.</param>
        /// <returns>UserDefinedItemEditAreaModel in design</returns>
        protected abstract UserDefinedItemEditAreaModel CreateEditArea(UserDefinedItemModel UserDefItem, EditAreaModel editArea, int IdNum, bool IsDeserializedModel);

        /// <summary>
        /// UserDefinedItemEditAreaModel factory for realtime
        /// </summary>
        /// <param name="UserItemIdNum">id of creating user-defined item in realtime</param>
        /// <param name="editArea">editarea model in design</param>
        /// <returns>UserDefinedItemEditAreaModel for realtime</returns>
        protected abstract UserDefinedItemEditAreaModel CreateEditArea(int UserItemIdNum, ISearchByModelFactory editArea);

        /// <summary>
        /// UserDefinedItemEditAreaModel factory in design
        /// </summary>
        /// <param name="UserDefItem">user-defined item model</param>
        /// <param name="editArea">editarea model</param>
        /// <param name="UserItemIdNum">id of creating user-defined item</param>
        /// <param name="IsDeserializedModel">true... Deserialization is job.</param>
        /// <returns>UserDefinedItemEditAreaModel in design</returns>
        public UserDefinedItemEditAreaModel Create(UserDefinedItemModel UserDefItem, EditAreaModel editArea, int UserItemIdNum, bool IsDeserializedModel)
        {
            // The public entry points delegate to the protected overloads, so subclasses change
            // construction without changing callers.
            return CreateEditArea(UserDefItem, editArea, UserItemIdNum, IsDeserializedModel);
        }

        /// <summary>
        /// UserDefinedItemEditAreaModel factory for realtime
        /// </summary>
        /// <param name="UserItemIdNum">id of creating user-defined item in realtime</param>
        /// <param name="editArea">editarea model in design</param>
        /// <returns>UserDefinedItemEditAreaModel for realtime</returns>
        public UserDefinedItemEditAreaModel Create(int UserItemIdNum, ISearchByModelFactory editArea)
        {
            return CreateEditArea(UserItemIdNum, editArea);
        }

        /// <summary>Logger object</summary>
        protected static readonly ILog LOG = Common.Logger.GetLogger();
    }

    /// <summary>
    /// UserDefinedItemEditAreaModel factory
    /// </summary>
    public class UserDefinedItemEditAreaFactory : UserDefinedItemEditAreaFactoryBase
    {
        /// <summary>
        /// UserDefinedItemEditAreaModel factory in design
        /// </summary>
        /// <param name="UserDefItem">user-defined item model</param>
        /// <param name="editArea">editarea model</param>
        /// <param name="IdNum">id of creating user-defined item</param>
        /// <param name="IsDeserializedModel">true... Deserialization is job.</param>
        /// <returns>UserDefinedItemEditAreaModel in design</returns>
        protected override UserDefinedItemEditAreaModel CreateEditArea(UserDefinedItemModel UserDefItem, EditAreaModel editArea, int IdNum, bool IsDeserializedModel)
        {
            // An out-of-range id is logged and rejected with an exception before any model is
            // built.
            if (IdNum < 0 || IdNum > RuntimeConstants.GetInstance().UserDefinedItemNum)
            {
                string  msg = string.Format("Specified user item number (for subroutine registration) is out of range ({0})", IdNum);
                LOG.Error(msg);
                throw new Exception(msg);
            }

            // The given model and flag are used as passed, unlike the realtime overload.
            UserDefinedItemEditAreaModel userItemModel = new UserDefinedItemEditAreaModel(UserDefItem, IdNum, IsDeserializedModel);

            // search caller program nest
            int deepestIfLoop, deepestSelect;
            // The deepest caller depths replace the -1 defaults. They are written through
            // ICallerNestLevelDepth.
            EditAreaModel.SearchDeepestUserDefinedItem(IdNum, out deepestIfLoop, out deepestSelect);
            ((ICallerNestLevelDepth)userItemModel).DeepestCallerIFLOOPDepth = deepestIfLoop;
            ((ICallerNestLevelDepth)userItemModel).DeepestCallerSELECTDepth = deepestSelect;
            

            return (UserDefinedItemEditAreaModel)userItemModel;
        }

        /// <summary>
        /// UserDefinedItemEditAreaModel factory for realtime
        /// </summary>
        /// <param name="UserItemIdNum">id of creating user-defined item in realtime</param>
        /// <param name="editArea">editarea model in design</param>
        /// <returns>UserDefinedItemEditAreaModel for realtime</returns>
        protected override UserDefinedItemEditAreaModel CreateEditArea(int UserItemIdNum, ISearchByModelFactory editArea)
        {
            // The id indexes EditAreaModel.UserDefinedItemArray, so valid values run from 0 to
            // UserDefinedItemNum - 1.
            if (UserItemIdNum < 0 || UserItemIdNum >= RuntimeConstants.GetInstance().UserDefinedItemNum)
            {
                string msg = string.Format("Specified user item number (for subroutine registration) is out of range ({0})", UserItemIdNum);
                LOG.Error(msg);
                throw new Exception(msg);
            }

            // Built from DeepCopy of the stored definition, with IsDeserializedModel always false
            // here.
            UserDefinedItemEditAreaModel userItemModel = new UserDefinedItemEditAreaModel(Common.Helper.CopyObject.DeepCopy<UserDefinedItemModel>(EditAreaModel.UserDefinedItemArray[UserItemIdNum]), UserItemIdNum, false);

            // search caller program nest
            int deepestIfLoop, deepestSelect;
            EditAreaModel.SearchDeepestUserDefinedItem(UserItemIdNum, out deepestIfLoop, out deepestSelect);
            ((ICallerNestLevelDepth)userItemModel).DeepestCallerIFLOOPDepth = deepestIfLoop;
            ((ICallerNestLevelDepth)userItemModel).DeepestCallerSELECTDepth = deepestSelect;

            return (UserDefinedItemEditAreaModel)userItemModel;
        }
    }
}
