/*
 * Singleton engine that owns the shared database and the config, user, translation, city and run
 * managers, and brings them up in a fixed chain of callbacks. init raises EngineStarted and opens
 * the database. Once the database is ready, host reachability monitoring starts, and its
 * notifications trigger an update. An update initialises config, then user, then translations,
 * then cities, then runs, skipping any manager already fully initialised. When the chain ends, the
 * engine records whether every manager succeeded and raises EngineInitialized the first time or
 * EngineUpdated after that.
 */
using System;
using System.IO;
using Cybebex.BL;
using Cybebex.DL;
using Cybebex.SAL;
using Cybebex.Tools;

namespace Cybebex.BL {
	public sealed class WelvoLorEngine {
		/// <summary>
		/// The field initializer creates the instance before the static constructor body fills in
		/// its database and managers.
		/// </summary>
		private static readonly WelvoLorEngine instance = new WelvoLorEngine();

		private bool _isVeryFirstLaunch;
		private CybebexDatabase _database;
		private HostReachability _reachability;

		private TranslationManager _translationManager;
		private ConfigManager _configManager;
		private UserManager _userManager;
		private CityManager _cityManager;
		private RunManager _runManager;

		private bool _isUpdating;
		private bool _isFirstTime = true;
		private bool _allManagersFullInitialized;

		/// <summary>
		/// Each event starts with an empty delegate, so raising it needs no null check.
		/// </summary>
		public event EventHandler EngineStarted = delegate {};
		public event EventHandler EngineUpdated = delegate {};
		public event EventHandler EngineUpdating = delegate {};
		public event EventHandler EngineInitialized = delegate {};

		private WelvoLorEngine() {}

		public static WelvoLorEngine Instance {
			get {
				return instance;
			}
		}

		/// <summary>
		/// All managers share one CybebexDatabase instance. The first-launch flag is computed
		/// before that database object is created.
		/// </summary>
		static WelvoLorEngine() {
			instance._isVeryFirstLaunch = !File.Exists(CybebexDatabase.GetDatabaseFilePath);
			instance._database = new CybebexDatabase();
			instance._configManager = new ConfigManager(instance._database);
			instance._userManager = new UserManager(instance._database);
			instance._translationManager = new TranslationManager(instance._database);
			instance._cityManager = new CityManager(instance._database);
			instance._runManager = new RunManager(instance._database);
		}

		public bool IsVeryFirstLaunch {
			get {
				return _isVeryFirstLaunch;
			}
		}

		public bool IsUpdating {
			get {return _isUpdating;}
		}
			

		public bool AllManagersFullInitialized {
			get {return _allManagersFullInitialized;}
		}

		/// <summary>
		/// Entry point that starts the callback chain; everything after the database init runs from
		/// callbacks.
		/// </summary>
		public void init() {
			EngineStarted(null, System.EventArgs.Empty);
			_initDatabase();
		}

		private void _initDatabase() {
			_database.Ready += _onDbReady;
			_database.Init();
		}

		/// <summary>
		/// Reachability monitoring starts only once the database is ready, because its
		/// notifications are what start updates.
		/// </summary>
		private void _onDbReady(object sender, System.EventArgs e) {
			_database.Ready -= _onDbReady;

			_reachability = new HostReachability("http://api.example");
			_reachability.OnHostReachabilityChange += _onReachabilityChange;
			_reachability.Start();
		}

		/// <summary>
		/// The first notification starts an update whatever the reachability state. Later
		/// notifications start one only when the host is reachable, no update is running and some
		/// manager did not fully initialise.
		/// </summary>
		private void _onReachabilityChange(object target, HostReachability.OnHostReachabilityChangeEventArgs args) {
			if(_isFirstTime) {
				if(!_isUpdating) {
					_update();
				}
			} else {
				if(!_isUpdating && args.IsReachable && !_allManagersFullInitialized) {
					Logger.info(this, "Not all the managers are fully initialzed : performing new update");
					_update();
				}
			}

		}

		/// <summary>
		/// Sets _isUpdating before the chain starts; the chain clears it again in
		/// _onRunManagerReady. The user and city error handlers move on to the next step instead of
		/// stopping the chain.
		/// </summary>
		private void _update() {
			Logger.info(this, "_update");

			if(EngineUpdating != null) {
				EngineUpdating(this, System.EventArgs.Empty);
			}

			_isUpdating = true;
			_initConfigManager();
		}

		private void _initConfigManager() {
			if(!_configManager.IsFullyInitialized) {
				// A new config load may bring new translation timestamps, so translations are
				// marked for reload.
				_translationManager.SetAsNotFullyInitialized();
				_configManager.Ready += _onConfigReady;
				_configManager.Init();
			} else {
				_initUserManager();
			}
		}

		private void _onConfigReady(object target, System.EventArgs args) {
			Logger.info(this, "_onConfigReady");
			_configManager.Ready -= _onConfigReady;
			_initUserManager();
		}

		private void _initUserManager() {
			if(!_userManager.IsFullyInitialized) {
				_userManager.Ready += _onUserReady;
				_userManager.Error += _onUserError;
				_userManager.Init();
			} else {
				_initTranslationsManager();
			}
		}

		private void _onUserError(object sender, System.EventArgs e) {
			_userManager.Ready -= _onUserReady;
			_userManager.Error -= _onUserError;
			Logger.error(this, "_onUserError");
			_initTranslationsManager();
		}

		private void _onUserReady(object target, System.EventArgs args) {
			_userManager.Ready -= _onUserReady;
			_userManager.Error -= _onUserError;

			_initTranslationsManager();
		}

		private void _initTranslationsManager() {
			Logger.info(this, "_initTranslationsManager");
			if(!_translationManager.IsFullyInitialized) {
				// Timestamps are passed only when the config has loaded, since ConfigResponse is
				// null until then.
				if(_configManager.IsFullyInitialized) {
					_translationManager.TranslationTimestamps = _configManager.ConfigResponse.timestamps.translations;
				}

				_translationManager.Ready += _onTranslationsReady;
				_translationManager.Init();
			} else {
				_initCityManager();
			}
		}

		private void _onTranslationsReady(object target, System.EventArgs args) {
			Logger.info(this, "_onTranslationsReady");
			_translationManager.Ready -= _onTranslationsReady;

			_initCityManager();
		}

		private void _initCityManager() {
			Logger.info(this, "_initCityManager");
			if(!_cityManager.IsFullyInitialized) {
				_cityManager.Error += _onCityManagerError;
				_cityManager.Ready += _onCityManagerReady;

				if(_configManager.IsFullyInitialized) {
					_cityManager.CityTimestamps = _configManager.ConfigResponse.timestamps.cities;
				}
				_cityManager.Init();
			} else {
				_initRunManager();
			}
		}

		private void _onCityManagerError(object sender, System.EventArgs e) {
			_cityManager.Error -= _onCityManagerError;
			_cityManager.Ready -= _onCityManagerReady;
			Logger.info(this, "_onCityManagerError");
			_initRunManager();
		}

		private void _onCityManagerReady(object sender, System.EventArgs e) {
			_cityManager.Error -= _onCityManagerError;
			_cityManager.Ready -= _onCityManagerReady;
			Logger.info(this, "_onCityManagerReady");
			_initRunManager();
		}

		private void _initRunManager() {
			if(!_runManager.IsFullyInitialized) {
				_runManager.Ready += _onRunManagerReady;
				_runManager.Init();
			} else {
				// Called directly when the run manager is already initialised. Removing a handler
				// that was never added is harmless in C#.
				_onRunManagerReady(this, System.EventArgs.Empty);
			}
		}

		private void _onRunManagerReady(object sender, System.EventArgs e) {
			_runManager.Ready -= _onRunManagerReady;

			_isUpdating = false;
			// True only if every manager finished; a false value lets a later reachable
			// notification retry the update.
			_allManagersFullInitialized = _configManager.IsFullyInitialized &&
			_userManager.IsFullyInitialized &&
			_translationManager.IsFullyInitialized &&
			_cityManager.IsFullyInitialized &&
			_runManager.IsFullyInitialized;

			Logger.info(this, "All the managers fully initialzed ?", _allManagersFullInitialized);

			// EngineInitialized fires once, for the first completed update; later updates raise
			// EngineUpdated.
			if(_isFirstTime) {
				_isFirstTime = false;
				EngineInitialized(null, System.EventArgs.Empty);
			} else {
				EngineUpdated(null, System.EventArgs.Empty);
			}
		}

	public ConfigManager ConfigManager {
			get {
				return _configManager;
			}
		}

		public UserManager UserManager {
			get {
				return _userManager;
			}
		}

		public TranslationManager TranslationManager {
			get {
				return _translationManager;
			}
		}

		public CityManager CityManager {
			get {
				return _cityManager;
			}
		}

		public RunManager RunManager {
			get {
				return _runManager;
			}
		}

		public HostReachability HostReachability {
			get {
				return _reachability;
			}
		}
	}
}
