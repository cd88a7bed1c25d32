/*
 * Defines a delegate type that passes a handler the received string and takes back an int.
 */
namespace Fenrorex.Common.WizPara.Communication
{
    public delegate int CallBackRecieveMessage( string recieveMessage);
}
