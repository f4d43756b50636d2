/*
 * Response type listing countries, with the same shape as CitiesList.
 */
namespace Cybebex.SAL.Responses
{
	using System.Collections.Generic;

	public class CountryList : AResponse
	{
		public List<Country> Countries { get; set; }
	}
}
