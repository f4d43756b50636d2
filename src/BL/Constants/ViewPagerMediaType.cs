/*
 * Kinds of pager media: Image 0 or Map 1.
 */
namespace Cybebex.BL.Constants
{
	public enum ViewPagerMediaType
	{
		Image = 0,
		Map = 1
	}
}
