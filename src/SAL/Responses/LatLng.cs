/*
 * A point as lat and lng doubles, used for areas, perimeters and trail itineraries.
 */
namespace Cybebex.SAL.Responses
{
	public class LatLng
	{
		public double lat { get; set; }
		public double lng { get; set; }
	}
}
