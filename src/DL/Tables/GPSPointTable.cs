/*
 * SQLite row holding one lat/lng pair as floats under an auto-incremented id.
 */
namespace Cybebex.DL.Tables
{
	using SQLite;

	public class GPSPointTable
	{
		[PrimaryKey, AutoIncrement]
		public int idGPSPoint { get; set; }
		public float lat { get; set; }
		public float lng { get; set; }
		
		public GPSPointTable(){}
	}
}
