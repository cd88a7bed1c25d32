/*
 * Identifies ROM kinds with fixed values: MainAppl 0, MainCore 1, Driver 2.
 */
namespace Fenrorex.Common.WizPara
{
	public enum TypeRom
	{
		MainAppl = 0,
		MainCore,
		Driver
	}
}
