/*
 * SQLite row for one recorded sample of a run, linked to its run by idRun, which has no index
 * attribute.
 */
namespace Cybebex.DL.Tables
{
	using SQLite;

	public class RunGpsPointTable
	{
		[PrimaryKey, AutoIncrement]
		public int idRunGpsPoint { get; set; }
		public int idRun { get; set; }
		public float Lat { get; set; }
		public float Lng { get; set; }
		/// <summary>
		/// Time is stored as text, while the other measurements are numeric.
		/// </summary>
		public string Time{ get; set; }
		public float Speed { get; set; }
		public float Altitude { get; set; }
		public int HeartRate { get; set; }
		public string Mark { get; set; }
		public float Distance { get; set; }
		public float Pace { get; set; }

		public RunGpsPointTable(){}
	}
}
