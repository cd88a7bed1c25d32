/*
 * Holds one port or flag entry whose Value is only ever 0 or 1, set through Set with change
 * notification, while subclasses supply the actions that switch it to zero or one.
 */
using Microsoft.Practices.Unity;
using Monitor.Models.Base;

namespace Monitor.Models.BasePortFlag
{
    public abstract class BasePortFlagModel : BasePortFlagVariableModel
    {
        private int value = 0;

        internal abstract void ExecuteToZero();

        internal abstract void ExecuteToOne();

        public int Value
        {
            get
            {
                return value;
            }
            private set
            {
                this.value = value;
                RaisePropertyChanged(nameof(Value));
            }
        }

        public BasePortFlagModel(IUnityContainer container, int programNo, int no)
            : base(container, programNo, no)
        {
        }

        internal void Set(int value)
        {
            // Only the lowest bit is kept, so Set(6) stores 0 and Set(7) stores 1.
            Value = value & 1;
        }
    }
}
