/*
 * Short run entry: id, Date as a string, RunDuration, city name, trail title, Distance and
 * NumSpots.
 */
namespace Cybebex.SAL.Responses
{
	public class UserRunShort
	{
		public int Id { get; set; }
		public string Date { get; set; }
		public int RunDuration { get; set; }
		public string CityName { get; set; }
		public string TrailTitle { get; set; }
		public int Distance { get; set; }
		public int NumSpots { get; set; }
	}
}
