/*
 * Carries a user's aggregate figures as plain settable values: points and their per-run average,
 * exploring and performance percentages, spot counts and top spot types, then runs, distance,
 * speed, pace, running time and community runs.
 */
namespace Cybebex.SAL.Responses
{
	using System.Collections.Generic;
	using Cybebex.BL.Constants;

	public class UserStats : AResponse
	{
		public int TotalPoints { get; set; }
		public double AvgPointsPerRun { get; set; }
		public double PercentExploring { get; set; }
		public double PercentPerformance { get; set; }
		public int SpotsDiscovered { get; set; }
		public int SpotsExplored { get; set; }
		public float AvgSpotsPerRun { get; set; }
		public List<SpotType> TopTypeSpots { get; set; }
		public int NumRuns { get; set; }
		public float TotalDistance { get; set; }
		public float AvgSpeed { get; set; }
		public float AvgDistancePerRun { get; set; }
		public float AvgPace { get; set; }
		public int TimeSpentRunning { get; set; }
		public int NumCommunityRuns { get; set; }
	}
}
