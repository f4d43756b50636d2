/*
 * SQLite row holding a code string and a timestamp under an auto-incremented id.
 */
namespace Cybebex.DL.Tables
{
	using SQLite;

	public class TranslationCountryTable
	{
		[PrimaryKey, AutoIncrement]
		public int idTranslationCountry { get; set; }
		public int timestamp { get; set; }
		public string code { get; set; }
		
		public TranslationCountryTable(){}
	}
}
