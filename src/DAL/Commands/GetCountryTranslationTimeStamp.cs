using System;
using Cybebex.DL;
using Cybebex.DL.Tables;

namespace Cybebex.DAL.Commands
{
	/// <summary>
	/// Reads the timestamp of the stored translations of Language (-1 when none are stored).
	/// </summary>
	public class GetCountryTranslationTimeStamp : ADatabaseCommand
	{
		public GetCountryTranslationTimeStamp (CybebexDatabase db):base(db)
		{
		}

		public string Language { get; set; }

		public int TimeStamp { get; set; }

		/// <summary>
		/// Not sequential: it takes no turn, so it can run while InsertTranslations is rewriting
		/// the same rows.
		/// </summary>
		public override async void Execute ()
		{
			string code = Language;
			TranslationCountryTable row = await Database.Table<TranslationCountryTable> ().Where (c => c.code == code).FirstOrDefaultAsync ();
			// -1 stands for no stored translations of Language.
			TimeStamp = row == null ? -1 : row.timestamp;
			_dispExecuted ();
		}
	}
}
