/*
 * Holds the state shared across one app session: the spot filters, the current city and country,
 * the connectivity flag, the map type, the user's Facebook fields, the edito slide state, and
 * cached countries, cities, spots and trails. Remote data comes through one pattern: create a
 * parser, subscribe its three outcome handlers, add parameters, call LoadData, then raise the
 * matching response event and tear the parser down. For community runs, countries, cities and
 * trails that teardown also sets the response event to null. Listeners must therefore attach
 * before each load call and again for every later request. Spots and trails are cached by id, so a
 * repeat request is answered at once from memory. City, filter, connectivity and slide changes are
 * announced through plain EventHandler events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cybebex.SAL.Responses;
using Android.Locations;
using Cybebex.BL;
using Cybebex.Screens.MapExplorer;
using Cybebex.SAL;
using SpotType = Cybebex.BL.Constants.SpotType;
using SpotStatus = Cybebex.BL.Constants.SpotStatus;

namespace Cybebex
{
	/// <summary>
	/// Shared session object; all loaders report back through the events declared below rather than
	/// through return values.
	/// </summary>
	public class AppSessionData
	{

		private List<CommunityRunsResponse> _cityCommunityRuns;

		private CommunityRunParser _communityRunParser;

		/// <summary>
		/// Starts with one FilterItem per SpotType value, so every category counts as selected,
		/// because FilterContains treats presence in the list as selection. With N enum values, the
		/// list holds N items, each with only Type set.
		/// </summary>
		public AppSessionData() {
			IS_FIRST_LAUNCH = true;
			foreach (SpotType type in ((SpotType[])Enum.GetValues(typeof(SpotType))))
			{
				_filter.Add(new FilterItem() { Type = type });
			}
		}

		#region Re write for spots from DB
		/// <summary>
		/// Caches filled by successful loads in _OnSpotLoaded and _onTrailLoaded and looked up by
		/// id in Spot and Trail; the code here never removes entries.
		/// </summary>
		private List<Spot> _spotData = new List<Spot>();
		private List<TrailData> _trailData = new List<TrailData>();
		#endregion

		/// <summary>
		/// Payload for the response events. Error is set on every raise; the other properties are
		/// filled only on the event whose request produced them.
		/// </summary>
		public class AppSessionArgs : EventArgs {
			public AppSessionArgs() {}
			public ErrorType Error { get; set; }
			public TrailData Trail { get; set; }
			public Spot Spot { get; set; }
			public List<CommunityRunShort> CityCommunityRuns { get; set; }
			public CommunityRun CommunityRunDetail { get; set; }
		}
		
		public event EventHandler<AppSessionArgs> OnCityCommunityRunResponse;
		public event EventHandler<AppSessionArgs> OnCommunityRunResponse;

		private HighlightedCitiesResponse _highlightedCities;
		public HighlightedCitiesResponse HighligtedCities {
			get{ return _highlightedCities; }
			set{ _highlightedCities = value; }
		}
		#region City
		
		public event EventHandler OnCityChanged;

        /// <summary>
        /// reppresent if the user can be ask to save his work in the comunity run setup
        /// </summary>
        public bool IsUnsavedAsked { get; set; }

		public event EventHandler<AppSessionArgs> OnAllCountriesResponse;
		public event EventHandler<AppSessionArgs> OnCountriesResponse;

		#endregion
		public event EventHandler<AppSessionArgs> OnSpotResponse;
		public event EventHandler<AppSessionArgs> OnTrailResponse;

		public event EventHandler OnNetworkStatusChanged;
		public event EventHandler OnFilterChanged;

		private CityListParser _cityListParser;

		private List<Country> _countries;
		public List<Country> Countries{
			get{ return _countries; }
		}
		
		private CommunityRunListParser _communityListParser;

		private List<Country> _allCountries;
		public List<Country> AllCountries {
			get{ return _allCountries; }
		}

		private CountryListParser _countriesParser;

		private List<FilterItem> _filter = new List<FilterItem>();
		private List<FilterItem> _trailFilter = new List<FilterItem>();

		/// <summary>
		/// Starts at 1; the setter stores any value unchanged.
		/// </summary>
		private int _mapType = 1;
		/// <summary>
		/// Returns the live list, so callers who edit it change what FilterContains matches without
		/// OnFilterChanged being raised.
		/// </summary>
		public List<FilterItem> FilterList {
			get{ return _filter; }
		}

		public List<FilterItem> TrailList {
			get{ return _trailFilter; }
		}

		public int MapType {
			get{ return _mapType; }
			set{ _mapType = value; }
		}
		
		public bool IS_FIRST_LAUNCH { get; set; }
		
		public string FACEBOOK_ID { get; set; }
		public string FACEBOOK_FIRSTNAME { get; set; }
		public string FACEBOOK_LASTNAME { get; set; }
		public string FACEBOOK_MAIL { get; set; }
		
		/*********************************************************************************************/
		public void ResetFilters()
		{
			// Replaces the list instead of clearing it, so a reference taken earlier from
			// FilterList keeps the old items. Unlike the Filters setter, this raises no
			// OnFilterChanged.
			_filter = new List<FilterItem>();
			foreach (SpotType type in ((SpotType[])Enum.GetValues(typeof(SpotType))))
			{
				_filter.Add(new FilterItem() { Type = type });
			}
		}

		public Location LastKownLocation { get; set; }



		/****************************************Community run*******************************************/
		public void LoadCommunityRun(int id) {
			// Subscribes all three outcomes; whichever fires raises OnCommunityRunResponse once
			// and then calls CancelCommunityRun. The session id is sent with the current user's
			// language and uid read from the engine.
			_communityRunParser = new CommunityRunParser();

			_communityRunParser.OnError += _onCommunityError;
			_communityRunParser.OnIOError += _onCommunityIOError;
			_communityRunParser.OnReady += _onCommunityReady;

			_communityRunParser.addParam("id_community_run_session", id);
			_communityRunParser.addParam("language", WelvoLorEngine.Instance.UserManager.User.Language);
			_communityRunParser.addParam("uid", WelvoLorEngine.Instance.UserManager.User.Uid);

			_communityRunParser.LoadData();
		}

		/// <summary>
		/// Both the I/O failure and the parse failure arrive at listeners as INTERNAL_ERROR, so
		/// they cannot be told apart here.
		/// </summary>
		private void _onCommunityIOError (object sender, EventArgs e)
		{
			if (OnCommunityRunResponse != null) {
				OnCommunityRunResponse(this, new AppSessionArgs{
					Error = ErrorType.INTERNAL_ERROR
				});
			}
			// Runs after the event is raised, so the listener sees the result before its
			// subscription is wiped.
			CancelCommunityRun();
		}

		private void _onCommunityError (object sender, AParser<CommunityRun>.OnErrorEventArgs e)
		{
			if (OnCommunityRunResponse != null) {
				OnCommunityRunResponse(this, new AppSessionArgs{
					Error = ErrorType.INTERNAL_ERROR
				});
			}
			CancelCommunityRun();
		}

		private void _onCommunityReady (object sender, AParser<CommunityRun>.OnReadyEventArgs e)
		{
			if (OnCommunityRunResponse != null) {
				OnCommunityRunResponse(this, new AppSessionArgs{
					Error = ErrorType.NO_ERROR,
					CommunityRunDetail = e.Data
				});
			}
			CancelCommunityRun();
		}

		/// <summary>
		/// Clears OnCommunityRunResponse even when no parser exists. Handlers are detached before
		/// Cancel so a late callback from the parser no longer reaches this class.
		/// </summary>
		public void CancelCommunityRun ()
		{
			OnCommunityRunResponse = null;
			if (_communityRunParser != null) {
				_communityRunParser.OnError -= _onCommunityError;
				_communityRunParser.OnIOError -= _onCommunityIOError;
				_communityRunParser.OnReady -= _onCommunityReady;

				_communityRunParser.Cancel();
				_communityRunParser.Dispose();
				_communityRunParser = null;
			}
		}

		public void LoadCityCommunityRuns (int id) {
			// If an earlier request is still pending, this cancel sets OnCityCommunityRunResponse
			// to null, so handlers attached before this call are dropped. Attach them after the
			// call in that case.
			CancelCityCommunityRuns();
			_communityListParser = new CommunityRunListParser();
			_communityListParser.OnError += _onCommunityListError;
			_communityListParser.OnIOError += _onCommunityListIOError;
			_communityListParser.OnReady += _onCommunityListReady;

			_communityListParser.addParam("language", WelvoLorEngine.Instance.UserManager.User.Language);
			_communityListParser.addParam("uid", WelvoLorEngine.Instance.UserManager.User.Uid);
			_communityListParser.addParam("id_city", id);

			_communityListParser.LoadData();
		}

		private void _onCommunityListError (object sender, AParser<CommunityRunsResponse>.OnErrorEventArgs e)
		{
			if (OnCityCommunityRunResponse != null) {
				OnCityCommunityRunResponse(this, new AppSessionArgs{
					Error = ErrorType.INTERNAL_ERROR
				});
			}
			CancelCityCommunityRuns();
		}

		private void _onCommunityListIOError (object sender, EventArgs e)
		{
			if (OnCityCommunityRunResponse != null) {
				OnCityCommunityRunResponse(this, new AppSessionArgs{
					Error = ErrorType.CONNECTION_ERROR
				});
			}
			CancelCityCommunityRuns();
		}

		private void _onCommunityListReady (object sender, AParser<CommunityRunsResponse>.OnReadyEventArgs e)
		{
            if (_cityCommunityRuns == null)
            {
                _cityCommunityRuns = new List<CommunityRunsResponse>();
            }
			// The transport succeeded, but the body carries its own error code; CompareTo
			// returning 0 means it equals NO_ERROR. On success the run list is passed on;
			// otherwise the server's code is forwarded as Error.
			if (e.Data.error.codeError.CompareTo(ErrorType.NO_ERROR) == 0) {
				if (OnCityCommunityRunResponse != null) {
					OnCityCommunityRunResponse(this, new AppSessionArgs {
						Error = ErrorType.NO_ERROR,
						CityCommunityRuns = e.Data.communityruns
					});
				}
			} else if (OnCityCommunityRunResponse != null) {
				OnCityCommunityRunResponse(this, new AppSessionArgs{
					Error = e.Data.error.codeError
				});
			}
			CancelCityCommunityRuns();
		}

		public void CancelCityCommunityRuns () {
			if (_communityListParser != null) {
				// Unlike CancelCommunityRun, the event is cleared only when a parser exists, so
				// calling this while idle keeps current listeners.
				OnCityCommunityRunResponse = null;
				_communityListParser.OnError -= _onCommunityListError;
				_communityListParser.OnIOError -= _onCommunityListIOError;
				_communityListParser.OnReady -= _onCommunityListReady;

				_communityListParser.Cancel();
				_communityListParser.Dispose();
				_communityListParser = null;
			}
		}

		/****************************************Countries*********************************************/
		public void LoadCountries()
		{
			// if _allCountry has been correctly loaded
			// keep the data
			if (_allCountries == null)
			{
				// This parser is sent no parameters, unlike the city list, which is sent the
				// user's language.
				_countriesParser = new CountryListParser();
				_countriesParser.OnError += _onCountriesError;
				_countriesParser.OnIOError += _onCountriesIOError;
				_countriesParser.OnReady += _onCountriesReady;

				_countriesParser.LoadData();
			}
			else
			{
				if (OnAllCountriesResponse != null)
				{
					OnAllCountriesResponse(this, new AppSessionArgs{
						Error = ErrorType.NO_ERROR
					});
				}
			}
			
		}

		private void _onCountriesError(object sender, AParser<CountryList>.OnErrorEventArgs e) {

			if (OnAllCountriesResponse != null) {
				// A parse failure of the country list is reported as INCORRECT_USER.
				OnAllCountriesResponse(this, new AppSessionArgs{
					Error = ErrorType.INCORRECT_USER
				});
			}
			_killCountriesParser();
		}

		private void _onCountriesIOError(object sender, EventArgs e)
		{
			if (OnAllCountriesResponse != null) {
				OnAllCountriesResponse(this, new AppSessionArgs{
					Error = ErrorType.CONNECTION_ERROR
				});
			}
			_killCountriesParser();
		}
		
		private void _onCountriesReady(object sender, AParser<CountryList>.OnReadyEventArgs e)
		{
			// Stored before the event is raised, so handlers that read AllCountries see the new
			// list.
			_allCountries = e.Data.Countries;

			if (OnAllCountriesResponse != null) {

				OnAllCountriesResponse(this, new AppSessionArgs{
					Error = ErrorType.NO_ERROR
				});				
			}
			_killCountriesParser();
		}

		public void CancelLoadCountries() {
			_killCountriesParser();
		}
		
		/// <summary>
		/// Clears OnAllCountriesResponse whether or not a parser exists; it calls Cancel but not
		/// Dispose on the parser.
		/// </summary>
		private void _killCountriesParser()
		{
			if (_countriesParser != null) {
				_countriesParser.OnError -= _onCountriesError;
				_countriesParser.OnIOError -= _onCountriesIOError;
				_countriesParser.OnReady -= _onCountriesReady;

				_countriesParser.Cancel();
				_countriesParser = null;
			}
			OnAllCountriesResponse = null;
		}

		/****************************************City*************************************************/
		private string _currentLanguage;

		public void LoadCities()
		{
			// Reloads when nothing is cached or the user's language has changed. For example, with
			// data cached under "en" and the user now on "fr", a new request is sent with language
			// "fr"; with "en" still current, the cached result is reported at once.
			if (_countries == null || _currentLanguage != WelvoLorEngine.Instance.UserManager.User.Language) {
				_currentLanguage = WelvoLorEngine.Instance.UserManager.User.Language;
				_cityListParser = new CityListParser();
				_cityListParser.OnError += _onCityError;
				_cityListParser.OnIOError += _onCityIOError;
				_cityListParser.OnReady += _onCityReady;

				_cityListParser.addParam("language", WelvoLorEngine.Instance.UserManager.User.Language);
				
				_cityListParser.LoadData();
			}
			else
			{
				if (OnCountriesResponse != null) {
					OnCountriesResponse(this, new AppSessionArgs{
						Error = ErrorType.NO_ERROR
					});
				}
			}
		}

		public void CancelLoadCity() {
			_killCityParser();
		}

		private void _onCityIOError(object sender, EventArgs e)
		{
			if (OnCountriesResponse != null) {
				OnCountriesResponse(this, new AppSessionArgs{
					Error = ErrorType.CONNECTION_ERROR
				});
			}
			_killCityParser();
		}

		private void _onCityError(object sender, AParser<CitiesList>.OnErrorEventArgs e)
		{
			if (OnCountriesResponse != null) {
				OnCountriesResponse(this, new AppSessionArgs{
					Error = ErrorType.INTERNAL_ERROR
				});
			}
			_killCityParser();
		}
		
		private void _onCityReady(object sender, AParser<CitiesList>.OnReadyEventArgs e)
		{
			// Fills Countries, which comes from the city list; AllCountries comes from the
			// separate country list.
			_countries = e.Data.Countries;

            if (OnCountriesResponse != null)
            {
                OnCountriesResponse(this, new AppSessionArgs
                {
                    Error = ErrorType.NO_ERROR
                });
            }

			_killCityParser();
		}

		private void _killCityParser()
		{
			// Cleared first and unconditionally, so even a cancel while idle removes all
			// OnCountriesResponse listeners.
			OnCountriesResponse = null;
			if (_cityListParser != null) {
				_cityListParser.OnError -= _onCityError;
				_cityListParser.OnIOError -= _onCityIOError;
				_cityListParser.OnReady -= _onCityReady;
				
				_cityListParser.Cancel();
				_cityListParser.Dispose();
				_cityListParser = null;
			}
		}
		
		
		/***********************************************************************************************/
		public int CURRENT_COUNTRY {
			get; set;
		}
		
		private CityShort _currentCity;
		public CityShort CURRENT_CITY
		{
			get { return _currentCity; }
			// Raises OnCityChanged on every assignment, including one that repeats the current
			// city.
			set {
				_currentCity = value;

				if (OnCityChanged != null) {
					OnCityChanged(this, EventArgs.Empty);
				}
			}
		}
		
		/// <summary>
		/// Write-only: replaces the filter list by reference and raises OnFilterChanged.
		/// </summary>
		public List<FilterItem> Filters {
			set { 
				_filter = value;
				if (OnFilterChanged != null) {
					OnFilterChanged(this, EventArgs.Empty);
				} 
			}
		}
		
		
		#region Filter
		/// <summary>
		/// The result is an OR of several tests; later checks can only turn it true, never false.
		/// Example: the list holds only ApprouvedByCybebex and a spot's own Type is absent. The
		/// first test gives false, but Approved = true makes it true. A spot whose Type is listed
		/// stays true whatever the later checks find.
		/// </summary>
		public bool FilterContains(SpotData data) {
			bool finded = false;
			
			finded = _filter.FindIndex(f => f.Type == data.Type) >= 0;
			
			//if the Type is selected
			//and is IHADADDED or ADDEDBYUSERS
			//and it is not an approuvedbycybebex
			//then the spot must appear
			if (_filter.FindIndex(f => f.Type == SpotType.AddedByUsers) >= 0 && !data.Approved) {
				finded = true;
			}
			
			//if the Type is selected
			//and is APPROUVEDBYCYBEBEX
			if (_filter.FindIndex(f => f.Type == SpotType.ApprouvedByCybebex) >= 0 && data.Approved) {
				finded = true;
			}
			
			// Selects spots whose Status equals SpotStatus.AddedByUser, regardless of their Type
			// or Approved flag.
			if (_filter.FindIndex(f => f.Type == SpotType.IHavedAdded) >= 0)
			{
				if (data.Status.CompareTo(SpotStatus.AddedByUser) == 0)
				{
					finded = true;
				}
			}
			
			//if the Type is selected
			//and is IHAVEDISCOVER
			//and is discovered
			//then the spot must appear
			if (_filter.FindIndex(f => f.Type == SpotType.IHaveDiscovered) >= 0 && data.IsDiscovered) {
				finded = true;
			}
			
			return finded;
		}
		
		public bool FilterContainsTrail(TrailData data) {
			// A trail matches only through an item whose Type is Route and whose Data equals the
			// trail's Name. It searches _filter, not the TrailList list.
			return _filter.FindIndex(f => f.Data == data.Name && f.Type.CompareTo(SpotType.Route) == 0) >= 0;
		}
		#endregion
		
		private bool _isConnected;
		public bool IS_CONNECTED {
			get { return _isConnected; }
			// Raises OnNetworkStatusChanged on every assignment, even when the value is unchanged.
			set { 
				_isConnected = value;
				if (OnNetworkStatusChanged != null) {
					OnNetworkStatusChanged(this, EventArgs.Empty);
				}
			}
		}

		private bool _isLoadingSpot;

		public void Spot(int spotID) {
			#region
			// On a cache hit OnSpotResponse is raised synchronously before Spot returns, so
			// listeners must be attached before the call.
			var spot = _spotData.Find(r => r.id == spotID);
			if (spot != null) {
				_onSpotStored(spot);
			} else {
				_loadSpot(spotID);
			}
			#endregion
		}

		private void _loadSpot(int spotID) {
			// While a load is pending, the new call is ignored and its spotID is dropped.
			// Listeners then receive the pending spot instead.
			if (!_isLoadingSpot) {
				_isLoadingSpot = true;
				WelvoLorEngine.Instance.CityManager.OnSpotLoaded += _OnSpotLoaded;
				WelvoLorEngine.Instance.CityManager.OnSpotLoadingError += _OnSpotLoadingError;
				
				WelvoLorEngine.Instance.CityManager.GetSpot(spotID);
			}
		}

		private void _OnSpotLoaded (object sender, SpotEventArgs e)
		{
			WelvoLorEngine.Instance.CityManager.OnSpotLoaded -= _OnSpotLoaded;
			WelvoLorEngine.Instance.CityManager.OnSpotLoadingError -= _OnSpotLoadingError;
			// Cached before the event is raised, so a Spot call made from inside a handler finds
			// it in memory.
			_spotData.Add(e.Spot);
			_onSpotStored(e.Spot);
			_isLoadingSpot = false;
		}
		
		private void _OnSpotLoadingError (object sender, EventArgs e)
		{
			WelvoLorEngine.Instance.CityManager.OnSpotLoaded -= _OnSpotLoaded;
			WelvoLorEngine.Instance.CityManager.OnSpotLoadingError -= _OnSpotLoadingError;
			_isLoadingSpot = false;
			// Unlike the other loaders, the spot path never sets OnSpotResponse to null, so its
			// listeners stay attached across requests.
			if (OnSpotResponse != null)
			{
				OnSpotResponse(this, new AppSessionArgs{
					Error = ErrorType.INTERNAL_ERROR
				});
			}
		}

		private void _onSpotStored(Spot spot) {
			if (OnSpotResponse != null)
			{
				OnSpotResponse(this, new AppSessionArgs{
					Error = ErrorType.NO_ERROR,
					Spot = spot
				});
			}
		}

		/// <summary>
		/// Resets the flag and asks CityManager to cancel. The handlers on CityManager stay
		/// subscribed; they are removed only when OnSpotLoaded or OnSpotLoadingError fires.
		/// </summary>
		public void CancelSpotLoading ()
		{
			_isLoadingSpot = false;
			WelvoLorEngine.Instance.CityManager.CancelSpotLoading();
		}


		public void Trail(int trailID) {
			#region
			// Same cache-first flow as Spot, keyed on TrailData.Id, with the result raised through
			// OnTrailResponse.
			var trail = _trailData.Find(r => r.Id == trailID);
			if (trail != null) {
				_onTrailStored(trail);
			} else {
				_loadTrail(trailID);
			}

			
			#endregion
		}

		private void _onTrailStored(TrailData trail) {
			if (OnTrailResponse != null) {
				OnTrailResponse(this, new AppSessionArgs{
					Error = ErrorType.NO_ERROR,
					Trail = trail
				});
			}
		}

		/*************************TRAIL*****************************/

		private bool _isLoadingTrail;
		private TrailParser _trailParser;

		private void _loadTrail(int trailID) {
			// A call made while a trail is loading is ignored, as with spots. The request sends
			// the user's language and the trail id.
			if (!_isLoadingTrail) {
				_isLoadingTrail = true;
				_trailParser =  new TrailParser();
				_trailParser.OnError += _onTrailError;
				_trailParser.OnIOError += _onTrailIOError;
				_trailParser.OnReady += _onTrailLoaded;

				_trailParser.addParam("language", WelvoLorEngine.Instance.UserManager.User.Language);
				_trailParser.addParam("id_trail", trailID);
				
				_trailParser.LoadData();
			}
		}

		private void _onTrailIOError (object sender, EventArgs e)
		{
			_isLoadingTrail = false;
			if (OnTrailResponse != null) {
				OnTrailResponse(this, new AppSessionArgs{
					Error = ErrorType.CONNECTION_ERROR
				});
			}
			// Tears down the parser and sets OnTrailResponse to null after the error has been
			// raised.
			CancelTrailLoading();
		}
		
		private void _onTrailError (object sender, EventArgs e)
		{
			_isLoadingTrail = false;
			if (OnTrailResponse != null) {
				OnTrailResponse(this, new AppSessionArgs{
					Error = ErrorType.INTERNAL_ERROR
				});
			}
			CancelTrailLoading();
		}

		private void _onTrailLoaded(object sender, AParser<Trail>.OnReadyEventArgs e) {
			_isLoadingTrail = false;
			// Builds the cached TrailData from the parser's Data property rather than from e.Data,
			// so this must run before CancelTrailLoading nulls _trailParser.
			var trail = new TrailData(_trailParser.Data.id, _trailParser.Data.title);
			trail.Distance = _trailParser.Data.distance;
			trail.Ascent = _trailParser.Data.ascent;
			trail.Descent = _trailParser.Data.descent;
			trail.Duration = _trailParser.Data.duration;
			trail.Author = _trailParser.Data.author;
			trail.Description = _trailParser.Data.description;
			trail.City = _trailParser.Data.city;
			trail.ShareUrl = _trailParser.Data.Shareurl;
			
			
			foreach (var spot in _trailParser.Data.spots)
			{
				// Every spot taken from a trail is marked Approved, so FilterContains treats it as
				// selected whenever ApprouvedByCybebex is in the filter list.
				trail.AddSpot(new SpotData {
					Id = spot.Id,
					Description = spot.Description,
					Medias = spot.Medias,
					Type = spot.Type,
					Latitude = spot.Lat,
					Longitude = spot.Lng,
					Title = spot.Title,
					Approved = true,
					direction = spot.Direction
				});
			}
			
			// Itinerary points are appended in the order the server returns them.
			foreach (var gps in _trailParser.Data.itinerary)
			{
				trail.AddGPSPoint(gps.lat, gps.lng);
			}
			
			foreach (var media in _trailParser.Data.medias)
			{
				trail.AddMedia(media);
			}
			
			// Cached before the event, then the parser is torn down, which also clears
			// OnTrailResponse.
			_trailData.Add(trail);
			_onTrailStored(trail);
			CancelTrailLoading();
		}

		public void CancelTrailLoading()
		{
			_isLoadingTrail = false;
			OnTrailResponse = null;
			
			if (_trailParser != null) {
				_trailParser.OnError -= _onTrailError;
				_trailParser.OnIOError -= _onTrailIOError;
				_trailParser.OnReady -= _onTrailLoaded;
				
				_trailParser.Cancel();
				_trailParser.Dispose();
				_trailParser = null;
			}
		}

		#region EditoSlides
		
		private List<EditoSlidesItem> _editoSlidesItems;
		private int _selectedEditoSlideItem;
		private bool _isBackgroundBlurred;

		public event EventHandler EditoSlidesItemsAdded;
		public event EventHandler SelectedEditoSlidesItemChange;
		public event EventHandler EditoSlidesBackgroundBlurChange;
		
		public List<EditoSlidesItem> EditoSlidesItems
		{
			get { return _editoSlidesItems; }
			set
			{
				// Raises EditoSlidesItemsAdded on every assignment, including null.
				_editoSlidesItems = value;
				if (EditoSlidesItemsAdded != null)
				{
					EditoSlidesItemsAdded(this, EventArgs.Empty);
				}
			}
		}
		
		
		public int SelectedEditoSlideItem
		{
			get { return _selectedEditoSlideItem; }
			set
			{
				_selectedEditoSlideItem = value;
				if (SelectedEditoSlidesItemChange != null)
				{
					SelectedEditoSlidesItemChange(this, EventArgs.Empty);
				}
			}
		}
		
		/// <summary>
		/// Assigns 0 through the property, so SelectedEditoSlidesItemChange fires once before the
		/// handlers are removed. It then drops the items, resets blur without an event, and clears
		/// all three slide events, so views must subscribe again.
		/// </summary>
		public void ClearEditoSlidesItems()
		{
			//since we just got new data, we have to reset these settings
			SelectedEditoSlideItem = 0;
			_editoSlidesItems = null;

			_isBackgroundBlurred = false;

			EditoSlidesItemsAdded = null;
			EditoSlidesBackgroundBlurChange = null;
			SelectedEditoSlidesItemChange = null;
		}
		
		public bool IsEditoSlideBackgroundBlurred
		{
			get { return _isBackgroundBlurred; }
			set
			{
				// Unlike the other setters here, this one raises its event only when the value
				// actually changes.
				if (_isBackgroundBlurred != value)
				{
					_isBackgroundBlurred = value;
					
					if (EditoSlidesBackgroundBlurChange != null)
					{
						EditoSlidesBackgroundBlurChange(this, EventArgs.Empty);
					}
				}
			}
		}
		
		#endregion

	}

}
