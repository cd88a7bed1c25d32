/*
 * Names the number bases a parameter can be shown in: Decimal 0, Binary 1, Hexadecimal 2.
 */
namespace Fenrorex.Common.WizPara
{
	public enum TypeDisplayPara
	{
		Decimal= 0,
		Binary,
		Hexadecimal
	}
}
