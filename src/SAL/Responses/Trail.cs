/*
 * Response type for one trail: title, description, share URL, integer distance, ascent, descent
 * and duration, its author and city, its SpotShort spots, an itinerary of LatLng points and media.
 */
namespace Cybebex.SAL.Responses
{
	using System.Collections.Generic;

	public class Trail : AResponse
	{
		public int id { get; set; }
		public string title { get; set; }
		public string description { get; set; }
		public string Shareurl { get; set; }
		public int distance { get; set; }
		public int ascent { get; set; }
		public int descent { get; set; }
		public int duration { get; set; }
		public Author author { get; set; }
		public CityShort city { get; set; }
		public List<SpotShort> spots { get; set; }
		public List<LatLng> itinerary { get; set; }
		public List<MediaInfo> medias { get; set; }
	}
}
