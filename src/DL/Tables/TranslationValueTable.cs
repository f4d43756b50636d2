/*
 * SQLite row holding one key/value string pair that belongs to the row whose id is in the indexed
 * idCountry.
 */
namespace Cybebex.DL.Tables
{
	using SQLite;
	
	public class TranslationValueTable
	{
		[PrimaryKey, AutoIncrement]
		public int idTranslationValue { get; set; }
		public string key { get; set; }
		public string value { get; set; }
		[Indexed]
		public int idCountry { get; set; }

		public TranslationValueTable(){}
	}
}
