/*
 * A row of exactly sixteen flag models sharing one program number, built from a sixteen-slot
 * number array in which null slots stay empty. Set spreads a 16-bit word over the slots, and
 * ExecuteUpdateValue(short) works out the span of numbers the row covers and passes it to the
 * subclass's overload.
 */
using Microsoft.Practices.Unity;
using Monitor.Models.Base;
using System;
using System.Linq;

namespace Monitor.Models.BasePortFlag
{
    public abstract class BasePortFlagRowModel : BaseModel
    {
        internal abstract void ExecuteUpdateValue(short startNo, short count, uint value);

        public int ProgramNo { get; private set; }

        public BasePortFlagModel[] Models { get; private set; } = new BasePortFlagModel[16];

        public BasePortFlagRowModel(IUnityContainer container, int programNo, int?[] no, Type modelType)
        {
            if (no == null)
            {
                throw new ArgumentNullException();
            }
            // The array must match the sixteen slots one to one, because bit i of a word always
            // goes to slot i.
            if (no.Length != Models.Length)
            {
                throw new ArgumentOutOfRangeException();
            }

            ProgramNo = programNo;
            for (int position = 0; position < Models.Length; position++)
            {
                if (no[position].HasValue)
                {
                    var model = container.Resolve(modelType,
                                                        new ParameterOverride("programNo", programNo),
                                                        new ParameterOverride("no", no[position].Value)) as BasePortFlagModel;
                    Models[position] = model;
                }
            }
        }

        internal void Set(ushort value)
        {
            for (int i = 0; i < Models.Length; i++)
            {
                Models[i]?.Set(value);
                // The shift happens even for empty slots, so slot positions stay tied to bit
                // positions. For example, 0x0005 sets slots 0 and 2 to 1 and the rest to 0.
                value >>= 1;
            }
        }

        internal void ExecuteUpdateValue(short value)
        {
            // Needs at least one non-empty slot. Numbers 16..20 give startNo 16 and count 5.
            var startNo = (short)Models.Where(m => m != null).Min(m => m.No);
            var count = (short)(Models.Where(m => m != null).Max(m => m.No) - startNo + 1);
            // Masking keeps a negative short from sign-extending, so -1 becomes 0xFFFF.
            ExecuteUpdateValue(startNo, count, (uint)(value & 0xffff));
        }
    }
}
