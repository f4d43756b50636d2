/*
 * SQLite row for a named trail in a city; idTrail is assigned by the caller, not auto-incremented.
 */
namespace Cybebex.DL.Tables
{
	using SQLite;

	public class TrailTable
	{
	
		[PrimaryKey]
		public int idTrail { get; set; }
		[Indexed]
		public int idCity { get; set; }
		public string name { get; set; }
		
		public TrailTable(){}
	}
}
