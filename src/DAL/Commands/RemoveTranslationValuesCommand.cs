/*
 * Deletes Language's translation values and then its country rows. The values are reached through
 * the country code, so this order matters.
 */
using System;
using Cybebex.DL;

namespace Cybebex.DAL.Commands
{
	/// <summary>
	/// Deletes the stored translations of Language.
	/// </summary>
	public class RemoveTranslationValuesCommand : ADatabaseCommand
	{
		public RemoveTranslationValuesCommand (CybebexDatabase db):base(db)
		{
		}

		public string Language { get; set; }

		public override async void Execute ()
		{
			await Database.ExecuteAsync ("DELETE FROM TranslationValueTable WHERE idCountry IN (SELECT idTranslationCountry FROM TranslationCountryTable WHERE code = ?)", Language);
			await Database.ExecuteAsync ("DELETE FROM TranslationCountryTable WHERE code = ?", Language);
			_dispExecuted ();
		}
	}
}
