/*
 * Response type for one spot, its members mostly lower-case: id, position, title, description,
 * share URL, approved flag, SpotType and SpotStatus, media list, its CityShort and its Author.
 */
namespace Cybebex.SAL.Responses
{
	using System.Collections.Generic;
	using Cybebex.BL.Constants;

	public class Spot : AResponse
	{
		public int id { get; set; }
		public double lat { get; set; }
		public double lng { get; set; }
		public string title { get; set; }
		public string description { get; set; }
		public string Shareurl { get; set; }
		public bool approved { get; set; }
		public SpotType type { get; set; }
		public SpotStatus status { get; set; }
		public List<MediaInfo> medias { get; set; }
		public CityShort city { get; set; }
		public Author author { get; set; }
	}
}
