/*
 * Link row joining a run to a spot, with both foreign keys indexed; it is declared in Cybebex
 * rather than in Cybebex.DL.Tables.
 */
namespace Cybebex
{
	using SQLite;

	public class RunSpotTable
	{
		[PrimaryKey, AutoIncrement]
		public int idRunSpot { get; set; }
		[Indexed]
		public int idSpot { get; set; }
		[Indexed]
		public int idRun { get; set; }
		
		public RunSpotTable(){}
	}
}
