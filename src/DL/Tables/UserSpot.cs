/*
 * Auto-numbered row that records an idSpot; idSpot itself has no index.
 */
namespace Cybebex.DL.Tables
{
	using SQLite;
	
	public class UserSpot
	{
		
		[PrimaryKey, AutoIncrement]
		public int idUserSpot { get; set; }
		public int idSpot { get; set; }
		
		public UserSpot(){}
	}
}
