/*
 * Lists the selectable languages with fixed integers: Japanese 0, English 1, Chinese 2.
 */
namespace Fenrorex.Common.WizPara
{
	public enum LanguageWizard
	{
		Japanese= 0,
		English,
		Chinese
	}
}
