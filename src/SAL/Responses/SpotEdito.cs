/*
 * SpotEdito entry: id, title, media list, Lat and Lng, and its SpotType.
 */
namespace Cybebex.SAL.Responses
{
	using System.Collections.Generic;
	using Cybebex.BL.Constants;

	public class SpotEdito
	{
		public int Id { get; set; }
		public string Title { get; set; }
		public List<MediaInfo> Medias { get; set; }
		public double Lat { get; set; }
		public double Lng { get; set; }
		public SpotType SpotType { get; set; }
	}
}
