/*
 * Trails of one city, as CityDataManager.GetCity reads them back.
 */
using System.Collections.Generic;

namespace Cybebex.BL {
	public class CityData {
		public int Id { get; set; }
		public List<TrailData> Trails { get; set; }
	}
}
