/*
 * Link row pairing an idCoolArea with an idGPSPoint, both indexed; its own id is auto-incremented.
 */
namespace Cybebex.DL.Tables
{
	using SQLite;

	public class CoolAreaPerimeterTable
	{
		[PrimaryKey, AutoIncrement]
		public int idCoolAreaPerimeter{ get; set; }
		[Indexed]
		public int idCoolArea{ get; set; }
		[Indexed]
		public int idGPSPoint{ get; set; }
		
		public CoolAreaPerimeterTable(){}
	}
}
