/*
 * Pairs a city Id with its Tms value, as listed in ConfigTimestamps.
 */
namespace Cybebex.SAL.Responses
{
	public class CityTimestamp
	{
		public int Id { get; set; }
		public int Tms { get; set; }
	}
}
