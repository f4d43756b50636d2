/*
 * Replaces everything stored for Language in one pass. It waits its turn, deletes the old value
 * rows and then the old country rows, inserts a new country row with the list's timestamp, and
 * inserts one value row per translation item linked to that new row.
 */
using System;
using System.Collections.Generic;
using Cybebex.DL;
using Cybebex.DL.Tables;
using Cybebex.SAL.Responses;

namespace Cybebex.DAL.Commands
{
	/// <summary>
	/// Stores the translations of Language with their timestamp, in place of those stored before.
	/// </summary>
	public class InsertTranslations : ASequentialCommand
	{
		public CybebexDatabase Database { get; set; }

		public string Language { get; set; }

		public TranslationListResponse TranslationList { get; set; }

		public override async void Execute ()
		{
			await _waitTurn ();
			// Values go first because they are found through their country row; deleting the
			// country row first would leave them unreachable by code.
			await Database.ExecuteAsync ("DELETE FROM TranslationValueTable WHERE idCountry IN (SELECT idTranslationCountry FROM TranslationCountryTable WHERE code = ?)", Language);
			await Database.ExecuteAsync ("DELETE FROM TranslationCountryTable WHERE code = ?", Language);

			TranslationCountryTable country = new TranslationCountryTable () { code = Language, timestamp = TranslationList.Tms };
			// InsertAsync fills in the auto-increment idTranslationCountry, which every value row
			// below references.
			await Database.InsertAsync (country);

			List<TranslationValueTable> values = new List<TranslationValueTable> ();
			// A null translations list still stores the country row and its timestamp, with no
			// values.
			foreach (TranslationItem item in TranslationList.translations ?? new List<TranslationItem> ()) {
				values.Add (new TranslationValueTable () { key = item.k, value = item.v, idCountry = country.idTranslationCountry });
			}
			await Database.InsertAllAsync (values);
			_dispExecuted ();
		}
	}
}
