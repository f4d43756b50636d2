/*
 * Gender values: Male 0, Female 1.
 */
namespace Cybebex.BL.Constants
{
	public enum GenderType
	{
		Male = 0,
		Female = 1
	}
}
