/*
 * Pace or speed choice, values 0 and 1.
 */
namespace Cybebex.Constants
{
	public enum RunUnitType
	{
		Pace = 0,
		Speed = 1
	}
}
