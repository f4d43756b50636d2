/*
 * SQLite row for a city; idCity is assigned by the caller, not auto-incremented.
 */
namespace Cybebex.DL.Tables
{
	using SQLite;

	public class CityTable
	{
		[PrimaryKey]
		public int idCity { get; set; }
		public int timestamp { get; set; }
		
		public string name { get; set; }

		public CityTable(){}
	}
}
