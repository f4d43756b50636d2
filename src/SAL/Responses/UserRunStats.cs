/*
 * Run statistics: spotsExplored and newSpots counts, distance, ascent, descent and highestPoint as
 * float, and time, pace, speed and maxSpeed as double.
 */
namespace Cybebex.SAL.Responses
{
	public class UserRunStats
	{
		public int spotsExplored { get; set; }
		public int newSpots { get; set; }
		public float distance { get; set; }
		public double time { get; set; }
		public double pace { get; set; }
		public double speed { get; set; }
		public double maxSpeed { get; set; }
		public float ascent { get; set; }
		public float descent { get; set; }
		public float highestPoint { get; set; }
	}
}
