/*
 * Points of a run: those earned from spots, those from distance, and the total.
 */
namespace Cybebex.SAL.Responses
{
	public class UserRunPoints
	{
		public int points_earned_spots { get; set; }
		public int points_earned_distance { get; set; }
		public int total_points_earned { get; set; }
	}
}
