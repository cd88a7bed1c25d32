/*
 * Defines a delegate type with no parameters and no return value, so a handler learns only that it
 * was called.
 */
namespace Fenrorex.Common.WizPara.Data
{
    public delegate void FuncCallBackCompleteCommand();
}
