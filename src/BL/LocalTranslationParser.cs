/*
 * Loads the translation table bundled with the app. GetTranslations reads the getTranslations.json
 * asset into _json, deserializes it as a TranslationListResponse and maps each k/v pair to a
 * TranslationValueTable key and value. Dispose only calls the empty _dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Cybebex.Tools;
using Cybebex.SAL.Responses;
using Cybebex.SAL;
using Newtonsoft.Json;
using Cybebex.DL.Tables;

namespace Cybebex.BL
{
	public class LocalTranslationParser : IDisposable
	{
		protected string _json;

		public LocalTranslationParser () { }

		private void _setTranslationsJSON() {

			using (StreamReader sr = new StreamReader (CybebexAndroid.Current.Assets.Open ("getTranslations.json"))) {
				_json = sr.ReadToEnd ();	
				sr.Close();
				sr.Dispose();
			}
			
		}

		private void _dispose() {

		}

		public List<TranslationValueTable> GetTranslations()
		{
			// The asset is read again on every call, and _json must be filled before it is
			// deserialized.
			_setTranslationsJSON ();
			TranslationListResponse response = JsonConvert.DeserializeObject<TranslationListResponse>(_json );
			List<TranslationValueTable> list = new List<TranslationValueTable>();

			for (int i = 0; i < response.translations.Count; i++) {
				list.Add(new TranslationValueTable() { key = response.translations[i].k, value = response.translations[i].v});
			}

			return list;
		}

		public void Dispose () {
			_dispose();
		}
	}	
}
