/*
 * One trail with its spots, itinerary points and media. The constructor creates the empty lists,
 * so the Add methods work at once and keep items in the order they are added.
 */
using System.Collections.Generic;
using Cybebex.SAL.Responses;

namespace Cybebex.BL {
	public class TrailData {
		public TrailData(int id, string name) {
			Id = id;
			Name = name;
			Spots = new List<SpotData>();
			Itinerary = new List<GPSPointData>();
			Media = new List<MediaInfo>();
		}

		public int Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string ShareUrl { get; set; }
		public int Distance { get; set; }
		public int Ascent { get; set; }
		public int Descent { get; set; }
		public int Duration { get; set; }
		public Author Author { get; set; }
		public CityShort City { get; set; }
		public List<SpotData> Spots { get; set; }
		public List<GPSPointData> Itinerary { get; set; }
		public List<MediaInfo> Media { get; set; }

		public void AddSpot(SpotData spot) {
			Spots.Add(spot);
		}

		public void AddGPSPoint(double lat, double lng) {
			// Only latitude and longitude are set; time, speed and the other fields keep their
			// defaults.
			Itinerary.Add(new GPSPointData() { Latitude = lat, Longitude = lng });
		}

		public void AddMedia(MediaInfo media) {
			Media.Add(media);
		}
	}
}
