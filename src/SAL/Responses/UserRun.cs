/*
 * Carries one recorded run as plain properties: dates as strings, share links, stats and points
 * objects, the itinerary as LatLng points and the spots crossed.
 */
namespace Cybebex.SAL.Responses
{
	using System.Collections.Generic;

	public class UserRun
	{
		public int Id { get; set; }
		public string Date { get; set; }
		public string StartDate { get; set; }
		public string EndDate { get; set; }
		public string Shareurl { get; set; }
		public string ShareFitnessCourse { get; set; }
		public UserRunStats Stats { get; set; }
		public UserRunPoints Points { get; set; }
		public List<LatLng> Itinerary { get; set; }
		public List<SpotShort> SpotsCrossed { get; set; }
	}
}
