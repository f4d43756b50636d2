/*
 * SQLite row for one media item of a trail; type, title and url are free strings, and idTrail is
 * indexed.
 */
namespace Cybebex.DL.Tables
{
	using SQLite;

	public class TrailMediaTable
	{
		[PrimaryKey, AutoIncrement]
		public int idMedia { get; set; }
		[Indexed]
		public int idTrail { get; set; }
		public string type { get; set; }
		public string title { get; set; }
		public string url { get; set; }
		
		public TrailMediaTable(){}
	}
}
