/*
 * Loads the user's language translations into a static key-to-text dictionary by reconciling a
 * stored copy with a server download through a chain of asynchronous callbacks. Init or
 * UpdateLanguage sets the mode. A stored timestamp is then compared with TranslationTimestamps to
 * choose between reading the database, downloading, or removing stale values before downloading.
 * Each step subscribes to an event and unsubscribes inside its own handler, so each continuation
 * runs once per request. Every path ends in _onGotTranslationValues, which fills the dictionary
 * and raises OnReady or OnUpdated according to the mode.
 */
using Cybebex.DAL;
using Cybebex.DL;
using Cybebex.SAL;
using Cybebex.SAL.Responses;
using Cybebex.Tools;
using System;
using System.Collections.Generic;
using Cybebex.DL.Tables;

namespace Cybebex.BL
{
	public class TranslationManager : ADataManager
	{
		public List<TranslationTimestamp> TranslationTimestamps {
			get;
			set;
		}

		/// <summary>
		/// Shared by all instances and read by the static GetTranslation; it is replaced wholesale,
		/// not merged, each time translations are set.
		/// </summary>
		static Dictionary<string, string> _translationDictionary;
		TranslationDataManager _dataManager;
		TranslationsParser _parser;
		/// <summary>
		/// Remembers whether the running load began in Init or UpdateLanguage, so the final handler
		/// raises the matching event; it is reset to Normal afterwards.
		/// </summary>
		State _state;

		private enum State
		{
			Normal,
			Init,
			Update
		}

		public TranslationManager (CybebexDatabase database) : base (database)
		{
			_dataManager = new TranslationDataManager (database);
		}

		public void SetAsNotFullyInitialized()
		{
			_isFullyInitialized = false;
		}

		public override void Init ()
		{
			_state = State.Init;
			_setTranslationsToStaticVar ();
		}

		private void _setTranslationsToStaticVar ()
		{
			_dataManager.OnGotTimeStamp += _onGotTimeStamp;
			_dataManager.GetCountryTimeStamp (WelvoLorEngine.Instance.UserManager.User.Language);
		}

		/// <summary>
		/// A stored timestamp of -1 means nothing is stored, so download. Null
		/// TranslationTimestamps leaves nothing to compare against, so stored values are used and
		/// _isFullyInitialized is left as it was. A mismatch clears the stored values and then
		/// downloads. A match marks the manager initialized and reads from the database.
		/// </summary>
		private void _onGotTimeStamp (object sender, TranslationDataManager.OnGotTimeStampEventArgs e)
		{
			_dataManager.OnGotTimeStamp -= _onGotTimeStamp;
			if (e.TimeStamp == -1) {
				Logger.info (this, "No Translation in database");
				_loadTranslationValuesFromServer ();
			} else if (TranslationTimestamps == null) {
				Logger.warning (this, "TranslationsTimestamps is null, considering Translations are up to date");
				_loadTranslationValuesFromDB ();
			} else if (e.TimeStamp != _getCountryTimeStampFromUserLanguage ()) {
				Logger.info (this, "Translations are out of date");
				_cleanDatabase ();
			} else {
				Logger.info (this, "Translations are up to date");
				_isFullyInitialized = true;
				_loadTranslationValuesFromDB ();
			}
		}

		/// <summary>
		/// City data is emptied first, and the translation check restarts only once its
		/// OnDatabaseEmpty fires.
		/// </summary>
		public void UpdateLanguage ()
		{
			_state = State.Update;

			if (OnUpdating != null) {
				OnUpdating (this, EventArgs.Empty);
			}
			WelvoLorEngine.Instance.CityManager.OnDatabaseEmpty += _onCityDbEmpty;
			WelvoLorEngine.Instance.CityManager.EmptyDatabase ();

		}

		private void _onCityDbEmpty (object sender, EventArgs e)
		{
			WelvoLorEngine.Instance.CityManager.OnDatabaseEmpty -= _onCityDbEmpty;
			_setTranslationsToStaticVar ();

		}

		private void _cleanDatabase ()
		{
			_dataManager.OnTranslationValuesRemoved += _onOldTranslationValuesRemoved;
			_dataManager.RemoveTranslationValues (WelvoLorEngine.Instance.UserManager.User.Language);
		}

		private void _onOldTranslationValuesRemoved (object sender, EventArgs e)
		{
			_dataManager.OnTranslationValuesRemoved -= _onOldTranslationValuesRemoved;
			_loadTranslationValuesFromServer ();
		}

		/// <summary>
		/// Any earlier parser is detached and disposed first, so its late events cannot start a
		/// second insert.
		/// </summary>
		private void _loadTranslationValuesFromServer ()
		{
			_killParser ();

			Logger.debug (this, "_loadTranslationValuesFromServer");

			_parser = new TranslationsParser ();
			_parser.addParam ("language", WelvoLorEngine.Instance.UserManager.User.Language);
			_parser.OnReady += _onTranslationsLoaded;
			_parser.OnError += _onTranslationsScriptError;
			_parser.OnIOError += _onTranslationsIOLoadingError;
			_parser.LoadData ();
		}

		/// <summary>
		/// On a server failure this falls back to whatever the database holds for the language. If
		/// that is empty, the local file is used.
		/// </summary>
		private void _onTranslationsScriptError (object sender, TranslationsParser.OnErrorEventArgs e)
		{
			Logger.error (this, "_onTranslationsScriptError", e.Code, e.Description);
			_killParser ();
			_loadTranslationValuesFromDB ();
		}

		private void _onTranslationsIOLoadingError (object sender, System.EventArgs e)
		{
			Logger.error (this, "_onTranslationsIOLoadingError");
			_killParser ();
			_loadTranslationValuesFromDB ();
		}

		private void _onTranslationsLoaded (object sender, EventArgs e)
		{
			Logger.debug (this, "_onTranslationsLoaded");
			// The parser's data has to be passed on before _killParser clears the field.
			_insertTranslationsIntoDB (_parser.Data);
			_killParser ();
		}

		private void _killParser ()
		{
			if (_parser != null) {
				_parser.OnReady -= _onTranslationsLoaded;
				_parser.OnError -= _onTranslationsScriptError;
				_parser.OnIOError -= _onTranslationsIOLoadingError;
				_parser.Dispose ();
				_parser = null;
			}
		}

		private void _insertTranslationsIntoDB (TranslationListResponse translations)
		{
			_dataManager.OnTranslationsAdded += _onTranslationsAddedToDB;
			_dataManager.AddTranslationValues(WelvoLorEngine.Instance.UserManager.User.Language, translations);
		}

		private void _onTranslationsAddedToDB (object sender, System.EventArgs e)
		{
			_dataManager.OnTranslationsAdded -= _onTranslationsAddedToDB;
			_isFullyInitialized = true;
			_loadTranslationValuesFromDB ();
		}

		private void _loadTranslationValuesFromDB ()
		{
			Logger.debug (this, "_loadTranslationValuesFromDB");
			_dataManager.OnGotTranslationValues += _onGotTranslationValues;
			_dataManager.GetTranslationValues (WelvoLorEngine.Instance.UserManager.User.Language);
		}

		private void _onGotTranslationValues (object sender, TranslationDataManager.OnGotTranslationValuesEventArgs e)
		{

			_dataManager.OnGotTranslationValues -= _onGotTranslationValues;

			// An empty result, for example after a failed download with nothing stored, is filled
			// from the bundled local translations instead.
			if (e.TranslationValues.Count == 0) {

				Logger.warning (this, "No translation available in the database => getting translations from local file");

				LocalTranslationParser localTranslationParser = new LocalTranslationParser ();
				SetStaticTranslations (localTranslationParser.GetTranslations ());
		  	  localTranslationParser.Dispose();
				localTranslationParser = null;
			} 
	else {
SetStaticTranslations(e.TranslationValues);
			}
			Logger.info (this, "Ready");
			switch (_state) {
			case State.Init:
				_state = State.Normal;
				OnReady (EventArgs.Empty);
				break;
			case State.Update:
				_state = State.Normal;
				if (OnUpdated != null) {
					OnUpdated (this, EventArgs.Empty);
				}
				break;
			// In Normal state no load was requested, so neither event is raised.
			default:
				Logger.error (this, "Unhandled state : " + _state);
				break;
			}
		}

		private int _getCountryTimeStampFromUserLanguage ()
		{
			// Linear search by language code. If no entry matches, -1 is returned, and a stored
			// timestamp other than -1 then counts as out of date.
			for (int i = 0; i < TranslationTimestamps.Count; i++) {
				if (TranslationTimestamps [i].Code == WelvoLorEngine.Instance.UserManager.User.Language) {
					return TranslationTimestamps [i].Tms;
				}
			}

			return -1;
		}

		/// <summary>
		/// On duplicate keys the first occurrence wins; later ones are logged and skipped.
		/// </summary>
		public static void SetStaticTranslations (List<TranslationValueTable> translations)
		{
			_translationDictionary = new Dictionary<string, string> ();

			for (int i = 0, iMax = translations.Count; i < iMax; i++) {
			
				if (_translationDictionary.ContainsKey (translations [i].key)) {
					
					Logger.error ("TranslationManager", "SetStaticTranslations", "a key with the same name already exists : ", translations [i].key);
				} else {
					_translationDictionary.Add (translations [i].key, translations [i].value);
				}
			}
		}

		/// <summary>
		/// If the dictionary is not yet set or lacks the key, defaultValue is returned when given.
		/// Otherwise a placeholder is returned, for example key "title" gives "Missing Translation
		/// [title]".
		/// </summary>
		public static string GetTranslation (string key, string defaultValue = null)
		{
			if (_translationDictionary != null && _translationDictionary.ContainsKey (key) == true) {
				return _translationDictionary [key];
			} else {
				Logger.error ("[TranslationManager]", "missing Translation : " + key);
				if (defaultValue != null) {
					return defaultValue;
				}
				return "Missing Translation [" + key + "]";
			}
		}

		public event EventHandler OnUpdating = delegate {
		};

		public event EventHandler OnUpdated = delegate {
		};
	}
}
