/*
 * Short form of a city: id, name, media list, Lat, Lng and Radius as doubles, and the NumTrails
 * and NumSpots counts.
 */
namespace Cybebex.SAL.Responses
{
	using System.Collections.Generic;

	public class CityShort
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public List<MediaInfo> Medias { get; set; }
		public double Lat { get; set; }
		public double Lng { get; set; }
		public double Radius { get; set; }
		public int NumTrails { get; set; }
		public int NumSpots { get; set; }
	}
}
