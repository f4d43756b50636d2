/*
 * Loads every TranslationValueTable row of Language by joining each value to its
 * TranslationCountryTable row on the country code. With no stored country the list comes back
 * empty, and TranslationValues is set before _dispExecuted runs.
 */
using System;
using System.Collections.Generic;
using Cybebex.DL;
using Cybebex.DL.Tables;

namespace Cybebex.DAL.Commands
{
	/// <summary>
	/// Reads the stored translations of Language.
	/// </summary>
	public class GetTranslationValuesCommand : ADatabaseCommand
	{
		public GetTranslationValuesCommand (CybebexDatabase db):base(db)
		{
		}

		public string Language { get; set; }

		public List<TranslationValueTable> TranslationValues { get; set; }

		public override async void Execute ()
		{
			TranslationValues = await Database.QueryAsync<TranslationValueTable> ("SELECT v.* FROM TranslationValueTable v JOIN TranslationCountryTable c ON v.idCountry = c.idTranslationCountry WHERE c.code = ?", Language);
			_dispExecuted ();
		}
	}
}
