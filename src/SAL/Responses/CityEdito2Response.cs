/*
 * Response type grouping a city's short form with its TrailEdito and SpotEdito lists and one
 * CommunityRunEdito.
 */
namespace Cybebex.SAL.Responses
{
	using System.Collections.Generic;

	public class CityEdito2Response : AResponse
	{
		public CityShort City { get; set; }
		public List<TrailEdito> Trails { get; set; }
		public List<SpotEdito> Spots { get; set; }
		public CommunityRunEdito Communityrun { get; set; }
	}
}
