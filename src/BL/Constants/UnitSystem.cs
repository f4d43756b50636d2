/*
 * Unit system values: Metric 0, Imperial 1.
 */
namespace Cybebex.BL.Constants
{
	public enum UnitSystem
	{
		Metric = 0,
		Imperial = 1
	}
}
