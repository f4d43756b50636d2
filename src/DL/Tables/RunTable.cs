/*
 * SQLite row for a run, holding only its auto-incremented id and an indexed idCity.
 */
namespace Cybebex.DL.Tables
{
	using SQLite;

	public class RunTable
	{
		[PrimaryKey, AutoIncrement]
		public int idRun { get; set; }
		[Indexed]
		public int idCity { get; set; }
		
		public RunTable(){}
	}
}
