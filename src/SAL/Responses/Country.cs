/*
 * Country with two integer ids, Id and id_country, a Title and its CityShort list.
 */
namespace Cybebex.SAL.Responses
{
	using System.Collections.Generic;

	public class Country
	{
		public int Id { get; set; }
		public int id_country { get; set; }
		public string Title { get; set; }
		public List<CityShort> Cities { get; set; }
	}
}
