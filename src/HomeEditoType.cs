/*
 * Kinds of home edito, one value per content type.
 */
namespace Cybebex
{
	public enum HomeEditoType
	{
		HIGHLIGHTED,
		CITY,
		TRAIL,
		SPOT,
		EVENT,
		COMMUNITY_RUN
	}
}
