/*
 * Response type listing countries, each carrying its own list of CityShort cities.
 */
namespace Cybebex.SAL.Responses
{
	using System.Collections.Generic;

	public class CitiesList : AResponse
	{
		public List<Country> Countries { get; set; }
	}
}
