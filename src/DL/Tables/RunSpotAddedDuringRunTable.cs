/*
 * SQLite row linking a spot added during a run to that run; SaveRunCommand posts these idSpot
 * values.
 */
namespace Cybebex.DL.Tables
{
	using SQLite;

	public class RunSpotAddedDuringRunTable
	{
		[PrimaryKey, AutoIncrement]
		public int idRunSpotAddedDuringRun { get; set; }
		[Indexed]
		public int idSpot { get; set; }
		[Indexed]
		public int idRun { get; set; }
		
		public RunSpotAddedDuringRunTable(){}
	}
}
