/*
 * Many-to-many link row between trails and spots; both keys are indexed so either side can be
 * looked up.
 */
namespace Cybebex.DL.Tables
{
	using SQLite;
	
	public class TrailSpotTable
	{
		[PrimaryKey, AutoIncrement]
		public int idTrailSpot { get; set; }
		[Indexed]
		public int idTrail { get; set; }
		[Indexed]
		public int idSpot { get; set; }
		
		public TrailSpotTable(){}
	}
}
