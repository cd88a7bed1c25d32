/*
 * Abstract factory bases for the edit area's flowchart parts: sequences, blocks, ordinary items,
 * conditional jumps, dummies, dropped items and user-defined item instances. Each base exposes
 * public Create overloads that only forward their arguments to a protected abstract method, so a
 * subclass supplies the actual construction while callers depend only on the base type. Every
 * creation method is generic over a flowchart model constrained to DiagramModelBase, so one
 * factory can serve any diagram model subtype. Each base holds its own static log4net logger,
 * shared by all of its subclasses.
 */
using log4net;

namespace EditArea.Models
{
    public abstract class BaseSequenceFactory
    {
        /// <summary>
        /// Static and protected, so one logger is obtained when the class is initialised and is
        /// then reused by every derived factory.
        /// </summary>
        protected static readonly ILog LOG = Common.Logger.GetLogger();

        /// <summary>
        /// Subclass hook; Create passes its branchNumber argument here as branch without checking
        /// it.
        /// </summary>
        protected abstract ItemSequenceModel CreateSequence<T>(T progModel, BlockItemModel block, int branch) where T : DiagramModelBase;

        /// <summary>
        /// PUBLIC
        /// ファクトリ作成用のクラスを生成する
        /// </summary>
        /// <param name="progModel">フローチャートのモデル</param>
        /// <param name="block">シーケンスが紐づいているブロック</param>
        /// <param name="branch">ブロックの枝番号</param>
        /// <returns>生成したアイテム</returns>
        public ItemSequenceModel Create<T>(T progModel, BlockItemModel block, int branchNumber) where T : DiagramModelBase
        {
            return this.CreateSequence<T>(progModel, block, branchNumber);
        }
    }

    public abstract class BaseBlockFactory
    {
        protected static readonly ILog LOG = Common.Logger.GetLogger();

        /// <summary>
        /// Subclass hook that receives the block type and branch count exactly as given to Create;
        /// no range check is made at this level.
        /// </summary>
        protected abstract BlockItemModel CreateBlock<T>(T progModel, BlockItemModel.BlockTypes blockType, int branches) where T : DiagramModelBase;

        public BlockItemModel Create<T>(T progModel, BlockItemModel.BlockTypes block, int branches) where T : DiagramModelBase
        {
            return this.CreateBlock<T>(progModel, block, branches);
        }
    }

    public abstract class BaseOrdinaryItemFactory
    {
        protected static readonly ILog LOG = Common.Logger.GetLogger();

        /// <summary>
        /// Subclass hook; itemType is a plain string, so handling of an unknown type is left to the
        /// implementation.
        /// </summary>
        protected abstract ItemModelBase CreateItem<T>(T progModel, string itemType) where T : DiagramModelBase;

        /// <summary>
        /// PUBLIC
        /// ファクトリ作成用のクラスを生成する
        /// </summary>
        /// <param name="progModel">フローチャートのモデル</param>
        /// <returns>生成したアイテム</returns>
        public ItemModelBase Create<T>(T progModel, string itemType) where T : DiagramModelBase
        {
            return this.CreateItem<T>(progModel, itemType);
        }
    }

    public abstract class BaseConditionalJumpItemFactory
    {
        protected static readonly ILog LOG = Common.Logger.GetLogger();

        protected abstract ConditionalJumpItemModel CreateItem<T>(T progModel, ConditionalJumpItemModel.JumpItemTypes itemType) where T : DiagramModelBase;

        /// <summary>
        /// PUBLIC
        /// ファクトリ作成用のクラスを生成する
        /// </summary>
        /// <param name="progModel">フローチャートのモデル</param>
        /// <returns>生成したアイテム</returns>
        public ConditionalJumpItemModel Create<T>(T progModel, ConditionalJumpItemModel.JumpItemTypes itemType) where T : DiagramModelBase
        {
            return this.CreateItem<T>(progModel, itemType);
        }
    }

    public abstract class BaseDummyItemFactory
    {
        protected static readonly ILog LOG = Common.Logger.GetLogger();

        /// <summary>
        /// The default of false is what the single-argument Create relies on; only the two-argument
        /// overload can pass true.
        /// </summary>
        protected abstract DummyItemModel CreateItem<T>(T progModel, bool isLeaveConnector = false) where T : DiagramModelBase;

        /// <summary>
        /// PUBLIC
        /// ファクトリ作成用のクラスを生成する
        /// LeaveConnectorによるダミー生成ではない場合、こちらを呼び出すこと
        /// </summary>
        /// <param name="progModel">フローチャートのモデル</param>
        /// <returns>生成したアイテム</returns>
        public DummyItemModel Create(DiagramModelBase progModel)
        {
            // T is inferred as DiagramModelBase here and isLeaveConnector takes its default, so
            // this is equivalent to calling Create(progModel, false).
            return this.CreateItem(progModel);
        }

        /// <summary>
        /// PUBLIC
        /// ファクトリ作成用のクラスを生成する
        /// LeaveConnectorによるダミー生成時、こちらを呼び出すこと
        /// </summary>
        /// <param name="progModel">フローチャートのモデル</param>
        /// <param name="isLeaveConnector">LeaveConnectorによって呼び出される場合、Trueを指定</param>
        /// <returns></returns>
        public DummyItemModel Create<T>(T progModel, bool isLeaveConnector) where T : DiagramModelBase
        {
            return this.CreateItem<T>(progModel, isLeaveConnector);
        }
    }

    public abstract class BaseDroppedItemFactory
    {
        protected static readonly ILog LOG = Common.Logger.GetLogger();

        /// <summary>
        /// udefNum defaults to 0, which the two-argument Create relies on; the three-argument
        /// overload forwards an explicit definition number.
        /// </summary>
        protected abstract ItemModelBase CreateItem<T>(T progModel, string itemType, int udefNum = 0) where T : DiagramModelBase;

        /// <summary>
        /// PUBLIC
        /// ドロップアイテムのファクトリ作成用のクラスを生成する
        /// </summary>
        /// <param name="progModel">フローチャートのモデル</param>
        /// <returns>生成したアイテム</returns>
        public ItemModelBase Create<T>(T progModel, string itemType) where T : DiagramModelBase
        {
            // Omits udefNum, so the implementation receives 0.
            return this.CreateItem<T>(progModel, itemType);
        }

        /// <summary>
        /// PUBLIC
        /// ユーザー定義の場合のFactory作成用のクラスを生成する
        /// INS/MOV/WORK/SIM
        /// </summary>
        /// <param name="progModel">フローチャートのモデル</param>
        /// <param name="udefNum">ユーザーアイテム定義No</param>
        /// <returns>生成したアイテム</returns>
        public ItemModelBase Create<T>(T progModel, string itemType, int udefNum) where T : DiagramModelBase
        {
            return this.CreateItem<T>(progModel, itemType, udefNum);
        }
    }

    public abstract class BaseUserDefinedItemInstanceFactory
    {
        protected static readonly ILog LOG = Common.Logger.GetLogger();

        /// <summary>
        /// Two hooks exist, one given a definition number and one without; the Create overload a
        /// caller picks decides which hook runs.
        /// </summary>
        protected abstract UserDefinedItemInstanceModel CreateItem<T>(T progModel, int itemDefinitionNumber) where T : DiagramModelBase;

        protected abstract UserDefinedItemInstanceModel CreateItem<T>(T progModel) where T : DiagramModelBase;

        public UserDefinedItemInstanceModel Create<T>(T progModel, int itemDefinitionNumber) where T : DiagramModelBase
        {
            return this.CreateItem<T>(progModel, itemDefinitionNumber);
        }

        public UserDefinedItemInstanceModel Create<T>(T progModel) where T : DiagramModelBase
        {
            return this.CreateItem<T>(progModel);
        }
    }
}
