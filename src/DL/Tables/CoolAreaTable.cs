/*
 * SQLite row for a named area that belongs to a city through the indexed idCity.
 */
namespace Cybebex.DL.Tables
{
	using SQLite;

	public class CoolAreaTable
	{
		[PrimaryKey, AutoIncrement]
		public int idCoolArea { get; set; }
		public string name { get; set; }
		/// <summary>
		/// center is stored as a single int, not as a coordinate pair.
		/// </summary>
		public int center { get; set; }
		[Indexed]
		public int idCity { get; set; }
		
		public CoolAreaTable(){}
	}
}
