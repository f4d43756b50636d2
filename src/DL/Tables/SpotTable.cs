/*
 * SQLite row for a spot with double-precision coordinates and a SpotType; idSpot is supplied by
 * the caller because it has no AutoIncrement.
 */
namespace Cybebex.DL.Tables
{
	using System;
	using SQLite;
	using Cybebex.BL.Constants;
	
	public class SpotTable
	{
		[PrimaryKey]
		public int idSpot { get; set; }
		public SpotType type { get; set; }
		public double lat { get; set; }
		public double lng { get; set; }
		public string title { get; set; }
		public string mediaURL { get; set; }
		public string mediaType { get; set; }
		public Boolean approved { get; set; }
		[Indexed]
		public int idCity { get; set; }

		public SpotTable(){}
	}
}
