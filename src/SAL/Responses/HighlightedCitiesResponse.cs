/*
 * Response type carrying a list of CityShort entries.
 */
namespace Cybebex.SAL.Responses
{
	using System.Collections.Generic;

	public class HighlightedCitiesResponse : AResponse
	{
		public List<CityShort> Cities { get; set; }
	}
}
