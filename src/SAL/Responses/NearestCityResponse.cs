/*
 * Response type carrying one CityShort in its city property.
 */
namespace Cybebex.SAL.Responses
{
	public class NearestCityResponse : AResponse
	{
		public CityShort city { get; set; }
	}
}
