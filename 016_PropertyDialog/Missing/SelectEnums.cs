// Combo indexes the view models and SCRV compare with (values as the data managements read them).
namespace Fenrorex.Sel.Property
{
    /// <summary>LEAV/ITER TypeData and TypeRightValue: 0 = variable (resource)</summary>
    internal enum LEAVOperandSelect { OperandSelectResouce = 0 }

    /// <summary>LEAV SelectUseLoopCondition: 0 = compare, 1 = leave at the end of the line</summary>
    internal enum SelectUseLoopCondValue { UseLoopCond = 0 }

    /// <summary>WTIN SelectUseTimeOut: WaitTime is linked to 1</summary>
    internal enum SelectUseTimeOut { NotUse = 0, Use = 1 }

    /// <summary>SCRV operand 2; +1 when EnableRange is 0</summary>
    internal enum SCRVOperand2 { DoNotControlAccdecreConvRange = 0, ControlAccdecreConvRange = 1 }
}
