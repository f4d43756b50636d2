/*
 * Response type for a named CoolArea: a Center point and a Perimeter given as a list of LatLng
 * points.
 */
namespace Cybebex.SAL.Responses
{
	using System.Collections.Generic;

	public class CoolArea : AResponse
	{
		public string Name { get; set; }
		public LatLng Center { get; set; }
		public List<LatLng> Perimeter { get; set; }
	}
}
