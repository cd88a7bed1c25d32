/*
 * Classifies parameters into groups. Undef is 0, so it is the default for this type.
 */
namespace Fenrorex.Common.WizPara
{
	public enum TypePara
	{
		Undef,
		IO,
		Common,
		Axis,
		Driver,
		Encoder,
		IOCard,
		Power,
		Other,
		Design,
		System,
	}
}
