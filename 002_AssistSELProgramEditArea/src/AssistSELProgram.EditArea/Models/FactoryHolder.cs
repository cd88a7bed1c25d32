/*
 * Holds a single shared instance of each model factory. DroppedItemFactory uses these to pick a
 * creator, BlockModelFactory uses them to build branch sequences, and other code reaches every
 * factory through them. Each getter creates its factory the first time it is read and stores it in
 * a static field. Later reads return that same instance, so all callers share one factory for the
 * whole process.
 */
namespace EditArea.Models
{
    public static class FactoryHolder
    {
        private static ItemSequenceFactory _itemSequenceFactory;
        /// <summary>
        /// BlockModelFactory also keeps its own reference to this instance in the isf field, taken
        /// when the block factory is constructed.
        /// </summary>
        public static ItemSequenceFactory ItemSequenceFactory
        {
            get
            {
                // The null check creates the instance only on first access, and the stored
                // instance is returned after that.
                if (_itemSequenceFactory != null) return _itemSequenceFactory;
                return _itemSequenceFactory = new ItemSequenceFactory();
            }
        }

        private static BlockModelFactory _blockModelFactory;
        public static BlockModelFactory BlockModelFactory
        {
            get
            {
                if (_blockModelFactory != null) return _blockModelFactory;
                return _blockModelFactory = new BlockModelFactory();
            }
        }

        private static OrdinaryItemFactory _ordinaryItemFactory;
        public static OrdinaryItemFactory OrdinaryItemFactory
        {
            get
            {
                if (_ordinaryItemFactory != null) return _ordinaryItemFactory;
                return _ordinaryItemFactory = new OrdinaryItemFactory();
            }
        }

        private static ConditionalJumpItemFactory _conditionalJumpItemFactory;
        public static ConditionalJumpItemFactory ConditionalJumpItemFactory
        {
            get
            {
                if (_conditionalJumpItemFactory != null) return _conditionalJumpItemFactory;
                return _conditionalJumpItemFactory = new ConditionalJumpItemFactory();
            }
        }

        private static DummyItemFactory _dummyItemFactory;
        public static DummyItemFactory DummyItemFactory
        {
            get
            {
                if (_dummyItemFactory != null) return _dummyItemFactory;
                return _dummyItemFactory = new DummyItemFactory();
            }
        }

        private static DroppedItemFactory _droppedItemFactory;
        public static DroppedItemFactory DroppedItemFactory
        {
            get
            {
                if (_droppedItemFactory != null) return _droppedItemFactory;
                return _droppedItemFactory = new DroppedItemFactory();
            }
        }
        private static SubroutineEditAreaFactory _subroutineEditAreaFactory;
        public static SubroutineEditAreaFactory SubroutineEditAreaFactory
        {
            get
            {
                if (_subroutineEditAreaFactory != null) return _subroutineEditAreaFactory;
                return _subroutineEditAreaFactory = new SubroutineEditAreaFactory();
            }
        }
        private static UserDefinedItemEditAreaFactory _userDefinedItemEditAreaFactory;
        /// <summary>
        /// The property name differs from its field and type. Callers use
        /// UserDefinedItemEditAreaModelFactory to get the UserDefinedItemEditAreaFactory.
        /// </summary>
        public static UserDefinedItemEditAreaFactory UserDefinedItemEditAreaModelFactory
        {
            get
            {
                if (_userDefinedItemEditAreaFactory != null) return _userDefinedItemEditAreaFactory;
                return _userDefinedItemEditAreaFactory = new UserDefinedItemEditAreaFactory();
            }
        }
        private static UserDefinedItemInstanceFactory _userDefinedItemInstanceFactory;
        public static UserDefinedItemInstanceFactory UserDefinedItemInstanceFactory
        {
            get
            {
                if (_userDefinedItemInstanceFactory != null) return _userDefinedItemInstanceFactory;
                return _userDefinedItemInstanceFactory = new UserDefinedItemInstanceFactory();
            }
        }
    }
}
