/*
 * Link row placing a GPS point in a trail's sequence; position gives its order, and both foreign
 * keys are indexed.
 */
namespace Cybebex.DL.Tables
{
	using SQLite;

	public class TrailItineraryTable
	{
		[PrimaryKey, AutoIncrement]
		public int idTrailItinerary { get; set; }
		public int position { get; set; }
		[Indexed]
		public int idTrail { get; set; }
		[Indexed]
		public int idGPSPoint { get; set; }
		
		public TrailItineraryTable(){}
	}
}
