/*
 * Defines a delegate type with no parameters and no return value, so a handler learns only that it
 * was called.
 */
namespace Fenrorex.Common.WizPara.Communication
{
    public delegate void CallBackPipeCommunicateError();
}
