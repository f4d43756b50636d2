/*
 * SQLite row for one media item of a spot; type, title and url are free strings, and idSpot is
 * indexed.
 */
namespace Cybebex.DL.Tables
{
	using SQLite;

	public class SpotMediaTable
	{
		[PrimaryKey, AutoIncrement]
		public int idMedia { get; set; }
		[Indexed]
		public int idSpot { get; set; }
		public string type { get; set; }
		public string title { get; set; }
		public string url { get; set; }
		
		public SpotMediaTable(){}
	}
}
