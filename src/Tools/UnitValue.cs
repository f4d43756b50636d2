/*
 * Pairs a formatted number with its unit label, in the form UUnits returns them.
 */
namespace Cybebex.Tools
{
	public class UnitValue
	{
		public string Value { get; set; }
		public string Unit { get; set; }
	}
}
