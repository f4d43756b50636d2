/*
 * Coordinates city, spot and trail data for the app: it sends server requests through one parser
 * per request kind and raises a public event for each outcome. Every request follows the same
 * pattern: a Get or Toggle method tears down any earlier parser of that kind, wires handlers and
 * calls LoadData; the handler reads the parsed data, releases the parser, then raises the matching
 * event. City lookups go through the CityDataManager: a stored city is read from the database,
 * otherwise it is downloaded, added, and read back, so callers receive the database copy.
 * GetNearestCity chains into that city flow, and the _isGetNearestCity flag decides whether the
 * result surfaces as a nearest-city or a plain city event. Init cleans the database using
 * CityTimestamps and signals readiness only when the data manager reports the cleaning is done.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Cybebex.DL;
using Cybebex.SAL;
using Cybebex.DAL;
using Cybebex.SAL.Responses;
using Cybebex.Tools;
using Cybebex.BL.Constants;

namespace Cybebex.BL
{
	public class CityManager : ADataManager
	{

		#region Members

		/// <summary>
		/// Local storage backend; its events are attached just before each call and detached inside
		/// the handler, so every subscription lasts for one answer.
		/// </summary>
		private CityDataManager _dataManager;
		/// <summary>
		/// Each parser field holds at most one request in flight and is null when idle; the
		/// matching _kill or Cancel method detaches handlers, disposes it and nulls it, and each
		/// request method calls that first, so a new request replaces an older one of the same
		/// kind.
		/// </summary>
		private SpotParser 						_spotParser;
		private TrailParser						_trailParser;
		private CityParser						_getCityParser;
		private NearestCityParser				_nearestCityParser;
		private SpotsAroundMeParser				_getSpotsParser;
		private CityEdito2Parser 				_getCityEditoParser;
		private AddSpotParser					_addSpotParser;
		private ToggleRegistrationParser		_toggleCRParser;
		private ReportSpotAbuseParser 			_reportSpotAbuseParser;
		/// <summary>
		/// Spot ids for which an abuse report was sent by this instance; entries are only added,
		/// never removed here.
		/// </summary>
		private List<int>						_reportedAbuseSpots = new List<int>();

		private HighlightedCitiesParser 		_getHighlightedCitiesParser;
		/// <summary>
		/// Filled on the first successful load; while non-null, GetHighlightedCities answers from
		/// it without a server call.
		/// </summary>
		private List<CityShort> 				_highlightedCities;

		/// <summary>
		/// Set by GetNearestCity and kept true through the chained city lookup; _onGotCity and
		/// _onErrorGettingCity read and clear it to choose between the nearest-city events and the
		/// plain city events.
		/// </summary>
		private bool							_isGetNearestCity;
		
		#endregion
		
		#region Constructors
		
		public CityManager
		(
			CybebexDatabase database
		)
		: base (database)
		{
			_dataManager = new CityDataManager (database);

		}
		
		#endregion

		#region Properties

		/// <summary>
		/// Read by Init and handed to CleanDatabase, so it should be set before Init runs.
		/// </summary>
		public List<CityTimestamp> CityTimestamps { get; set; }
		
		#endregion

		#region Events

		public event EventHandler<SpotEventArgs>				OnSpotLoaded;
		/// <summary>
		/// Events initialised with an empty delegate always have a handler; the others stay null
		/// until someone subscribes, which is why raising code checks for null.
		/// </summary>
		public event EventHandler								OnSpotLoadingError	= delegate { };

		public event EventHandler<TrailEventArgs>				OnTrailLoaded;
		public event EventHandler								OnTrailLoadingError	= delegate { };
		
		public event EventHandler								OnErrorGettingNearestCity = delegate { };
		public event EventHandler<GetCityEventArgs>				OnGotNearestCity;
		
		public event EventHandler								OnErrorGettingCity = delegate { };
		public event EventHandler<GetCityEventArgs>				OnGotCity;
		
		public event EventHandler								OnNoCityAroundMe = delegate { };
		
		public event EventHandler								OnErrorGettingSpotsAroundMe  = delegate { };
		public event EventHandler<OnGotSpotsAroundMeEventArgs>	OnGotSpotsAroundMe;

		public event EventHandler								OnDatabaseEmpty		= delegate { };

		public event EventHandler<CityEditoEventArgs>			OnCityEditoLoaded;
		public event EventHandler								OnCityEditoError;

		public event EventHandler<HighlightedCitiesEventArgs>	OnHighlightedCitiesLoaded;
		public event EventHandler								OnErrorGettingHighlightedCities;

		public event EventHandler<AddSpotEventArgs>				OnSpotUploaded;
		public event EventHandler<AddSpotEventArgs>				OnSpotUploadError;

		public event EventHandler<ToggleCommunityRunEventArgs>	OnToggleCommunityRun;
		public event EventHandler								OnToggleCommunityRunError;
		
		#endregion
		
		#region LifeCycles
		
		/// <summary>
		/// The listener is attached before CleanDatabase so a completion raised during the call is
		/// still caught; readiness is reported only from _onDatabaseCleaned.
		/// </summary>
		public override void Init()
		{
			_dataManager.OnDatabaseCleaned += _onDatabaseCleaned;
			_dataManager.CleanDatabase(CityTimestamps);
		}

		/// <summary>
		/// Detaches itself, marks the base manager as fully initialised, then raises OnReady; the
		/// flag is set first so listeners of OnReady see a ready manager.
		/// </summary>
		private void _onDatabaseCleaned(object sender, EventArgs e)
		{
			_dataManager.OnDatabaseCleaned -= _onDatabaseCleaned;
			_isFullyInitialized = true;
			OnReady(EventArgs.Empty);
		}
		
		#endregion
		
		#region DatabaseOperations
		
		/// <summary>
		/// Same one-shot pattern as Init: the handler is attached before the call and removed when
		/// the data manager reports the database is empty.
		/// </summary>
		public void EmptyDatabase()
		{
			_dataManager.OnDatabaseEmpty += _onDatabaseEmpty;
			_dataManager.EmptyDatabase();
		}

		private void _onDatabaseEmpty(object sender, EventArgs e)
		{
			_dataManager.OnDatabaseEmpty -= _onDatabaseEmpty;
			if (OnDatabaseEmpty != null)
			{
				OnDatabaseEmpty(this, EventArgs.Empty);
			}
		}
		
		#endregion
		
		#region Toggle CommunityRun

		/// <summary>
		/// Sends a toggle: the register flag is the inverse of the user's current status for this
		/// session, so the same call both registers and unregisters.
		/// </summary>
		public void ToggleCommunityRunRegistration (int sessionID, string shoeSize, string clothingSize, string phone)
		{

			_toggleCRParser = new ToggleRegistrationParser ();
		
			_toggleCRParser.OnError		+=	_onToggleCommunityRunRegistrationError;
			_toggleCRParser.OnIOError	+=	_onToggleCommunityRunRegistrationIOError;
			_toggleCRParser.OnReady		+=	_onToggleCommunityRunRegistrationReady;
		
			_toggleCRParser.addParam ("uid",	WelvoLorEngine.Instance.UserManager.User.Uid);
			_toggleCRParser.addParam ("id_community_run_session",	sessionID);
			// Example: status Registered compares equal, giving 0 (unregister); WaitingList or
			// NotRegistered give 1 (register).
			_toggleCRParser.addParam ("register",	WelvoLorEngine.Instance.UserManager.GetCommunityRunRegistrationStatus(sessionID).CompareTo(CommunityRunRegistrationStatus.Registered) == 0 ? 0 : 1);
			_toggleCRParser.addParam("shoe_size", 	shoeSize);
			_toggleCRParser.addParam("clothing_size", 	clothingSize);
			_toggleCRParser.addParam("phone", 	phone);
		
			_toggleCRParser.LoadData ();
		}

		/// <summary>
		/// The WAITING_LIST and NO_ERROR codes still carry response data, so they are handled like
		/// a success: the user's run lists are updated and the flags mapped to a status; any other
		/// code raises OnToggleCommunityRunError.
		/// </summary>
		private void _onToggleCommunityRunRegistrationError	(object sender, AParser<ToggleRegistrationResponse>.OnErrorEventArgs e)
		{

			if (e.Code.CompareTo (ErrorType.WAITING_LIST) == 0 || e.Code.CompareTo (ErrorType.NO_ERROR) == 0)
			{
				WelvoLorEngine.Instance.UserManager.UpdateUserCommunityRuns	(e.Data.CommunityRunRegister, e.Data.CommunityRunWaitingList);
			
				CommunityRunRegistrationStatus status;
				// IsInQueue is tested before IsRegistered, so a response with both set maps to
				// WaitingList.
				if (e.Data.IsInQueue)
				{
					status = CommunityRunRegistrationStatus.WaitingList;
				}
				else if(e.Data.IsRegistered)
				{
					status = CommunityRunRegistrationStatus.Registered;
				}
				else
				{
					status = CommunityRunRegistrationStatus.NotRegistered;
				}

				if(OnToggleCommunityRun != null)
				{
					OnToggleCommunityRun(this, new ToggleCommunityRunEventArgs(){
						Status = status,
						RegisteredRunners = e.Data.RegisteredRunners
					});
				}
			}
			else
			{
				if (OnToggleCommunityRunError != null)
				{
					OnToggleCommunityRunError (this, EventArgs.Empty);
				}
			}
		
			// Reached in both branches, after the events are raised, so the parser field is null
			// once this handler returns.
			CancelToggleCommunityRunRegistrationParser ();

		}

		private void _onToggleCommunityRunRegistrationIOError	(object sender, EventArgs e)
		{
			if (OnToggleCommunityRunError != null)
			{
				OnToggleCommunityRunError	(this, EventArgs.Empty);
			}
			CancelToggleCommunityRunRegistrationParser ();
		}

		/// <summary>
		/// Same mapping as the error handler's success branch: update the user's run lists, derive
		/// the status with IsInQueue taking priority, raise the event, then release the parser.
		/// </summary>
		private void _onToggleCommunityRunRegistrationReady	(object sender, AParser<ToggleRegistrationResponse>.OnReadyEventArgs e)
		{
			WelvoLorEngine.Instance.UserManager.UpdateUserCommunityRuns	(e.Data.CommunityRunRegister, e.Data.CommunityRunWaitingList);
			CommunityRunRegistrationStatus status;
			if (e.Data.IsInQueue)
			{
				status = CommunityRunRegistrationStatus.WaitingList;
			}
			else if(e.Data.IsRegistered)
			{
				status = CommunityRunRegistrationStatus.Registered;
			}
			else
			{
				status = CommunityRunRegistrationStatus.NotRegistered;
			}
			if (OnToggleCommunityRun != null)
			{
				OnToggleCommunityRun(this, new ToggleCommunityRunEventArgs(){
					Status = status,
					RegisteredRunners = e.Data.RegisteredRunners
				});
			}
			CancelToggleCommunityRunRegistrationParser ();
		}

		/// <summary>
		/// Unlike the other teardown methods, this one calls Cancel on the parser before disposing
		/// it.
		/// </summary>
		public void CancelToggleCommunityRunRegistrationParser  ()
		{
			if (_toggleCRParser != null)
			{
				_toggleCRParser.OnError		-=	_onToggleCommunityRunRegistrationError;
				_toggleCRParser.OnIOError	-=	_onToggleCommunityRunRegistrationIOError;
				_toggleCRParser.OnReady		-=	_onToggleCommunityRunRegistrationReady;
			
				_toggleCRParser.Cancel();
				_toggleCRParser.Dispose ();
				_toggleCRParser = null;
			}
		}
		
		#endregion
		
		#region CityOperations

		#region Spot 

		/// <summary>
		/// Starting a new load drops any spot request still pending, so only the latest id can
		/// raise OnSpotLoaded.
		/// </summary>
		public void GetSpot (int id)
		{
			_killSpotParser		();

			_spotParser = new SpotParser ();
			
			_spotParser.OnReady		+=	_onSpotLoaded;
			_spotParser.OnError		+=	_onSpotLoadingError;
			// Both server errors and IO errors go to one handler, since the public event carries
			// no error detail.
			_spotParser.OnIOError	+=	_onSpotLoadingError;
			
			_spotParser.addParam	("id_spot", 			id);
			_spotParser.addParam	("language",			WelvoLorEngine.Instance.UserManager.User.Language);
			
			_spotParser.LoadData	();
		}

		private void _onSpotLoadingError (object sender, EventArgs e)
		{
			_killSpotParser ();

			if (OnSpotLoadingError != null)
			{
				OnSpotLoadingError (this, EventArgs.Empty);
			}
		}
		
		private void _onSpotLoaded (object sender, EventArgs args)
		{
			SpotEventArgs eventArgs = new SpotEventArgs ();
			// Data must be read before _killSpotParser, which nulls the field.
			eventArgs.Spot = _spotParser.Data;
			
			_killSpotParser ();
			
			if (OnSpotLoaded != null)
			{
				OnSpotLoaded (this, eventArgs);
			}
		}

		private void _killSpotParser ()
		{
			if (_spotParser != null)
			{
				_spotParser.OnReady 	-= _onSpotLoaded;
				_spotParser.OnError		-=	_onSpotLoadingError;
				_spotParser.OnIOError	-=	_onSpotLoadingError;
				
				_spotParser.Dispose ();
				_spotParser = null;
			}
		}

		public void CancelSpotLoading ()
		{
			_killSpotParser ();
		}
		
		#endregion
		
		#region Trail 
		
		/// <summary>
		/// Same lifecycle as GetSpot, keyed by trail id and the user's language.
		/// </summary>
		public void GetTrail (int id)
		{
			_killTrailParser		();
			
			_trailParser = new TrailParser ();
			_trailParser.OnReady				+=	_onTrailLoaded;
			_trailParser.OnError				+=	_onTrailLoadingError;
			
			_trailParser.addParam	("id_trail", 			id);
			_trailParser.addParam	("language", WelvoLorEngine.Instance.UserManager.User.Language);
			
			_trailParser.LoadData	();
		}
		
		private void _onTrailLoadingError (object sender, AParser<Trail>.OnErrorEventArgs e)
		{
			_killTrailParser ();
			
			if (OnTrailLoadingError != null)
			{
				OnTrailLoadingError (this, EventArgs.Empty);
			}
		}
		
		private void _onTrailLoaded (object sender, EventArgs e)
		{
			TrailEventArgs eventArgs = new TrailEventArgs ();
			// Data is captured before the parser is released, because the kill method nulls the
			// field.
			eventArgs.Trail = _trailParser.Data;
			
			_killTrailParser ();
			
			if (OnTrailLoaded != null)
			{
				OnTrailLoaded (this, eventArgs);
			}
		}
		
		private void _killTrailParser ()
		{
			if (_trailParser != null)
			{
				_trailParser.OnReady 	-= _onTrailLoaded;
				_trailParser.OnError	-=	_onTrailLoadingError;
				
				_trailParser.Dispose ();
				_trailParser = null;
			}
		}
		
		public void CancelTrailLoading ()
		{
			_killTrailParser ();
		}
		
		#endregion

		#region Nearest City
		
		/// <summary>
		/// CancelGetNearestCity clears both the nearest-city parser and any pending city download
		/// and resets the flag, which is then set again for this request.
		/// </summary>
		public void GetNearestCity (double lat, double lng)
		{
			CancelGetNearestCity ();
			_isGetNearestCity = true;
			
			_nearestCityParser = new NearestCityParser ();
			_nearestCityParser.OnReady		+=	OnNearestCityLoaded;
			_nearestCityParser.OnError		+=	OnNearestCityErrorLoading;
			_nearestCityParser.OnIOError	+=	OnNearestCityIOError;
			
			// The round-trip format with the invariant culture keeps a dot separator and full
			// precision, e.g. 48.8566 is sent as "48.8566" even under a culture that writes
			// "48,8566".
			_nearestCityParser.addParam	("latitude",	lat.ToString ("r", CultureInfo.InvariantCulture));
			_nearestCityParser.addParam	("longitude",	lng.ToString ("r", CultureInfo.InvariantCulture));
			_nearestCityParser.LoadData ();
		}
		
		private void OnNearestCityLoaded (object sender, EventArgs args)
		{
			// The id is read before the parser is released; GetCityInfo then runs with the flag
			// still true, so the final result arrives as OnGotNearestCity.
			int id = _nearestCityParser.Data.city.Id;
			
			_killGetNearestCityParser();
			
			Logger.debug (this, new object[] { "GetCityInfo", DateTime.Now });
			
			GetCityInfo (id);
		}

		private void OnNearestCityIOError (object sender, EventArgs e)
		{
			_killGetNearestCityParser();
			_isGetNearestCity = false;

			_dispErrorGettingNearestCity ();
		}
		
		private void OnNearestCityErrorLoading (object sender, AParser<NearestCityResponse>.OnErrorEventArgs e)
		{
			_killGetNearestCityParser();
			_isGetNearestCity = false;
			
			// A missing city nearby is reported through its own event, OnNoCityAroundMe, rather
			// than as a generic error.
			if (e.Code.Equals(ErrorType.NO_CITY_ARROUND))
			{
				if (OnNoCityAroundMe != null)
				{
					OnNoCityAroundMe (this, EventArgs.Empty);
				}

			}
			else
			{
				_dispErrorGettingNearestCity ();
			}
		}
		
		private void _dispErrorGettingNearestCity ()
		{
			if (OnErrorGettingNearestCity != null)
			{
				OnErrorGettingNearestCity (this, EventArgs.Empty);
			}
		}
		
		public void CancelGetNearestCity ()
		{
			_killGetNearestCityParser ();
			_killGetCityParser ();
			
			_isGetNearestCity = false;
		}
		
		private void _killGetNearestCityParser ()
		{
			if (_nearestCityParser != null)
			{
				_nearestCityParser.OnReady		-= OnNearestCityLoaded;
				_nearestCityParser.OnError		-=	OnNearestCityErrorLoading;
				_nearestCityParser.OnIOError	-=	OnNearestCityIOError;
				
				_nearestCityParser.Dispose();
				_nearestCityParser = null;
			}
		}
		
		#endregion
		
		#region Spot Around Me

		/// <summary>
		/// Coordinates are floats here; the round-trip format gives the shortest text that reads
		/// back to the same float.
		/// </summary>
		public void GetSpotsAroundMe (float lat, float lng)
		{
			_killGetSpotsAroundMeParser ();
			
			_getSpotsParser = new SpotsAroundMeParser ();
			_getSpotsParser.OnReady					+=	_onGetSpotsAroundMe;
			_getSpotsParser.OnError					+= _onErrorGettingSpotsAroundMe;
			_getSpotsParser.OnIOError				+=	_onIOErrorGettingSpotsAroundMe;

			// If reading any parameter throws, the parser is torn down, the error event is raised
			// and LoadData is skipped.
			try
			{
				_getSpotsParser.addParam	("language",			WelvoLorEngine.Instance.UserManager.User.Language);
				_getSpotsParser.addParam ("latitude", 		lat.ToString ("r", CultureInfo.InvariantCulture));
				_getSpotsParser.addParam ("longitude", 		lng.ToString ("r", CultureInfo.InvariantCulture));
			}
			catch (Exception ex)
			{
				Console.WriteLine ("GetSpotsAroundMe Error " + ex.Message);
				_killGetSpotsAroundMeParser ();
				_dispErrorGettingSpotsAroundMe ();
				return;
			}
			
			_getSpotsParser.LoadData ();
		}

		private void _killGetSpotsAroundMeParser ()
		{
			if (_getSpotsParser != null)
			{
				_getSpotsParser.OnReady -= _onGetSpotsAroundMe;
				_getSpotsParser.OnError	-= _onErrorGettingSpotsAroundMe;
				_getSpotsParser.OnIOError -= _onIOErrorGettingSpotsAroundMe;
				_getSpotsParser.Dispose ();
				_getSpotsParser = null;
			}
		}
		
		/// <summary>
		/// Each SpotShort is copied into a SpotData, with Lat and Lng mapped to Latitude and
		/// Longitude; the copy happens before the parser is released because it reads from the
		/// field. An empty result still raises the event, with an empty list.
		/// </summary>
		private void _onGetSpotsAroundMe (object sender, AParser<SpotsAroundMe>.OnReadyEventArgs e)
		{
			List<SpotData> spots = new List<SpotData>();
			
			foreach(SpotShort spot in _getSpotsParser.Data.spots)
			{
				spots.Add(new SpotData()
				                     {
										Id = spot.Id,	
										Description = spot.Description,
										Latitude = spot.Lat,
				          				Longitude = spot.Lng,
				          				Medias = spot.Medias,
										
				          				Title = spot.Title,	
				          				Type = spot.Type,
										Approved = spot.Approved
				});
			}
			
			_killGetSpotsAroundMeParser ();
			
			if (OnGotSpotsAroundMe != null)
			{
				OnGotSpotsAroundMe (this, new OnGotSpotsAroundMeEventArgs(){Spots = spots});
			}
		}

		private void _onErrorGettingSpotsAroundMe (object sender, AParser<SpotsAroundMe>.OnErrorEventArgs e)
		{
			_killGetSpotsAroundMeParser ();
			
			_dispErrorGettingSpotsAroundMe ();
		}
		
		private void _onIOErrorGettingSpotsAroundMe (object sender, EventArgs e)
		{
			_killGetSpotsAroundMeParser ();
			
			_dispErrorGettingSpotsAroundMe ();
		}

		private void _dispErrorGettingSpotsAroundMe ()
		{
			if (OnErrorGettingSpotsAroundMe != null)
			{
				OnErrorGettingSpotsAroundMe (this, EventArgs.Empty);
			}
		}

		public void CancelGetSpotsAroundMe ()
		{
			_killGetSpotsAroundMeParser ();
		}
		
		#endregion
		
		#region City
		
		/// <summary>
		/// First asks the data manager whether the city is stored; _onGotIsCityStored picks the
		/// database path or the download path.
		/// </summary>
		public void GetCityInfo (int idCity)
		{
			_dataManager.OnGotIsCityStored += _onGotIsCityStored;
			_dataManager.GetIsCityStored(idCity);
		}
		
		/// <summary>
		/// The city id comes back in the event args, so no id has to be kept in a field between the
		/// two calls.
		/// </summary>
		private void _onGotIsCityStored(object sender, CityDataManager.OnGotIsCityStoredArgs e)
		{
			Logger.debug (this, new object[] { "_onGotIsCityStored", DateTime.Now, "IsCityStored" + e.IsCityStored });

			_dataManager.OnGotIsCityStored -= _onGotIsCityStored;
			
			if (!e.IsCityStored)
			{
				_downloadCityInfo (e.IdCity);
			}
			else
			{
				// Stored city: read it directly; _onGotCity delivers it.
				_dataManager.OnGotCity += _onGotCity;
				_dataManager.GetCity(e.IdCity);
			}
		}
		
		/// <summary>
		/// The single point where city results reach callers, for both the stored and the
		/// downloaded path; the flag is cleared before OnGotNearestCity is raised.
		/// </summary>
		private void _onGotCity(object sender, CityDataManager.OnGotCityArgs e)
		{
			Logger.debug (this, new object[] { "_onGotCity", DateTime.Now });

			_dataManager.OnGotCity -= _onGotCity;

			if (_isGetNearestCity)
			{
				_isGetNearestCity = false;
				if (OnGotNearestCity != null)
				{
					OnGotNearestCity(this, new GetCityEventArgs(){City = e.City});
				}

			}
			else 
			{
				if (OnGotCity != null)
				{
					OnGotCity(this, new GetCityEventArgs() { City = e.City });
				}
			}
		}
		
		/// <summary>
		/// Download path, used only when the city is not stored; the result is saved before it is
		/// delivered.
		/// </summary>
		private void _downloadCityInfo (int idCity)
		{
			_killGetCityParser ();
			
			_getCityParser = new CityParser ();
			
			_getCityParser.OnReady		+=	_onGetCityLoaded;
			_getCityParser.OnError		+=	_onErrorGettingCity;
			_getCityParser.OnIOError	+=	_onErrorGettingCity;
			
			_getCityParser.addParam		("id_city",			idCity);
			_getCityParser.addParam	("language", WelvoLorEngine.Instance.UserManager.User.Language);
			
			_getCityParser.LoadData ();
		}
		
		private void _killGetCityParser ()
		{
			if (_getCityParser != null)
			{
				_getCityParser.OnReady 		-=	_onGetCityLoaded;
				_getCityParser.OnError		-=	_onErrorGettingCity;
				_getCityParser.OnIOError	-=	_onErrorGettingCity;
				_getCityParser.Dispose ();
				_getCityParser = null;
			}
		}
		
		/// <summary>
		/// Shared by OnError and OnIOError; a failure during a nearest-city lookup is reported as a
		/// nearest-city error and resets the flag.
		/// </summary>
		private void _onErrorGettingCity (object sender, EventArgs e)
		{
			_killGetCityParser();
			if (_isGetNearestCity)
			{
				_isGetNearestCity = false;
				_dispErrorGettingNearestCity ();
			}
			else
			{
				_dispErrorGettingCity();
			}
		}
		
		/// <summary>
		/// The downloaded city is added to the database, then _onCityAdded reads it back through
		/// GetCity, so callers get the stored copy.
		/// </summary>
		private void _onGetCityLoaded (object sender, EventArgs e)
		{
			City cityInfo = _getCityParser.Data;
			
			_killGetCityParser ();
			
			_dataManager.OnCityAdded += _onCityAdded;
			_dataManager.AddCity (cityInfo);
		}
		
		private void _onCityAdded (object sender, CityDataManager.OnCityAddedArgs e)
		{
			_dataManager.OnCityAdded -= _onCityAdded;

			Logger.info (this, new object[] { "City was added to database" });

			_dataManager.OnGotCity += _onGotCity;
			_dataManager.GetCity (e.IdCity);
		}
		
		private void _dispErrorGettingCity ()
		{
			if (OnErrorGettingCity != null)
			{
				OnErrorGettingCity (this, EventArgs.Empty);
			}
		}
		
		#endregion
		
		#region AddSpot

		/// <summary>
		/// Builds a multipart upload: the spot's fields, the image bytes sent as "spot_picture"
		/// with the file name spot.jpg, then the user's uid and language.
		/// </summary>
		public void AddSpot(SpotPostData data, byte[] imageBytes)
		{
			_killAddSpotparser();

			_addSpotParser = new AddSpotParser();
			_addSpotParser.OnReady += _onAddSpotDone;
			_addSpotParser.OnError += _onAddSpotError;
			_addSpotParser.OnIOError += _onAddSpotIOError;
			
			_addSpotParser.addObject(data);				
			_addSpotParser.addFile("spot_picture", imageBytes, "spot.jpg");		
			_addSpotParser.addParam("uid", 		WelvoLorEngine.Instance.UserManager.User.Uid);
			_addSpotParser.addParam("language", 	WelvoLorEngine.Instance.UserManager.User.Language);
			
			_addSpotParser.LoadData();
		}
		
		/// <summary>
		/// No server code exists for a transport failure, so CONNECTION_ERROR is reported.
		/// </summary>
		private void _onAddSpotIOError(object sender, EventArgs e)
		{
			_killAddSpotparser();
			
			if (OnSpotUploadError != null)
			{
				OnSpotUploadError(this, new AddSpotEventArgs()
				                      {
										Error = ErrorType.CONNECTION_ERROR
				});
			}
		}
		
		/// <summary>
		/// The server's error code is passed through; the event is raised before the parser is
		/// released.
		/// </summary>
		private void _onAddSpotError (object sender, AParser<AddSpotResponse>.OnErrorEventArgs e)
		{
			if (OnSpotUploadError != null)
			{
				OnSpotUploadError(this, new AddSpotEventArgs()
				                      {
										Error = e.Code
				});
			}
			_killAddSpotparser();	
		}
		
		/// <summary>
		/// The new spot id is recorded on the user and in the run manager before the event, so
		/// listeners already see it as the user's own spot.
		/// </summary>
		private void _onAddSpotDone(object sender, AParser<AddSpotResponse>.OnReadyEventArgs e)
		{			
			WelvoLorEngine.Instance.UserManager.User.AddOwnSpot(e.Data.Spot.Id);
			WelvoLorEngine.Instance.RunManager.AddSpotAddedDuringRun(e.Data.Spot.Id);
			
			_killAddSpotparser();

			SpotData spot = new SpotData
			{
				Id = e.Data.Spot.Id,
				Type = e.Data.Spot.Type,
				Latitude = e.Data.Spot.Lat,
				Longitude = e.Data.Spot.Lng,
				Medias = e.Data.Spot.Medias,
				Title = e.Data.Spot.Title
			};

			if (OnSpotUploaded != null)
			{
				// Error carries the response's code even on success, so listeners can read any
				// server-side status.
				OnSpotUploaded(this, new AddSpotEventArgs(){
					Id = e.Data.Spot.Id, 
					Error = e.Data.error.codeError,
					Spot = spot
				});
			}
		}
		
		
		public void CancelAddSpot()
		{
			_killAddSpotparser();
		}

		private void _killAddSpotparser()
		{
			if (_addSpotParser != null)
			{
				_addSpotParser.OnReady -= _onAddSpotDone;
				_addSpotParser.OnError -= _onAddSpotError;
				_addSpotParser.OnIOError -= _onAddSpotIOError;
				_addSpotParser.Dispose();
				_addSpotParser = null;
			}
		}
		
		#endregion
			
		#region CityEdito

		/// <summary>
		/// The language parameter is added only when a user exists; id_city is always sent.
		/// </summary>
		public void GetCityEdito(int id)
		{
			System.Console.WriteLine("id_city {0}", id);
			
			_killGetCityEditoParser();
			
			_getCityEditoParser = new CityEdito2Parser();
			_getCityEditoParser.OnError += _onGetEditoError;
			_getCityEditoParser.OnIOError += _onGetIOEditoError;
			_getCityEditoParser.OnReady += _onGetCityEdito;

			if (WelvoLorEngine.Instance.UserManager.User != null)
			{
				_getCityEditoParser.addParam("language", 	WelvoLorEngine.Instance.UserManager.User.Language);
			}

			_getCityEditoParser.addParam("id_city", 		id);
			
			_getCityEditoParser.LoadData();
		}

		private void _onGetEditoError(object sender, AParser<CityEdito2Response>.OnErrorEventArgs e)
		{
			if (OnCityEditoError != null)
			{
				OnCityEditoError(this, EventArgs.Empty);
			}

			_killGetCityEditoParser();
		}

		private void _onGetIOEditoError(object sender, EventArgs e)
		{
			if (OnCityEditoError != null)
			{
				OnCityEditoError(this, EventArgs.Empty);
			}

			_killGetCityEditoParser();
		}

		private void _onGetCityEdito(object sender, AParser<CityEdito2Response>.OnReadyEventArgs e)
		{
			if (OnCityEditoLoaded != null)
			{
				OnCityEditoLoaded(this, new CityEditoEventArgs(){CityEdito = e.Data});
			}

			_killGetCityEditoParser();
		}

		public void CancelGetCityEdito()
		{
			_killGetCityEditoParser();
		}

		private void _killGetCityEditoParser()
		{
			if (_getCityEditoParser != null)
			{
				_getCityEditoParser.OnError -= _onGetEditoError;
				_getCityEditoParser.OnIOError -= _onGetIOEditoError;
				_getCityEditoParser.OnReady -= _onGetCityEdito;
				_getCityEditoParser.Dispose();
				_getCityEditoParser = null;
			}
		}

		#endregion

		#region HighlightedCities

		/// <summary>
		/// Any request in flight is dropped first; a cached list is then replayed at once, so only
		/// the first successful load reaches the server.
		/// </summary>
		public void GetHighlightedCities()
		{
			_killGetHighlightedCitiesParser();

			if (_highlightedCities != null)
			{
				_dispHighlightedCities();
				return;
			}

			_getHighlightedCitiesParser = new HighlightedCitiesParser();
			_getHighlightedCitiesParser.OnError += _onGetHighlightedCitiesError;
			_getHighlightedCitiesParser.OnIOError += _onGetIOHighlightedCitiesError;
			_getHighlightedCitiesParser.OnReady += _onGetHighlightedCities;

			if (WelvoLorEngine.Instance.UserManager.User != null)
			{
				_getHighlightedCitiesParser.addParam("language", 	WelvoLorEngine.Instance.UserManager.User.Language);
			}

			_getHighlightedCitiesParser.LoadData();
		}

		private void _onGetIOHighlightedCitiesError(object sender, EventArgs e)
		{
			_killGetHighlightedCitiesParser();

			if (OnErrorGettingHighlightedCities != null)
			{
				OnErrorGettingHighlightedCities(this, EventArgs.Empty);
			}
		}

		private void _onGetHighlightedCitiesError(object sender, AParser<HighlightedCitiesResponse>.OnErrorEventArgs e)
		{
			_killGetHighlightedCitiesParser();

			if (OnErrorGettingHighlightedCities != null)
			{
				OnErrorGettingHighlightedCities(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The list is cached before the event is raised; on errors the cache stays null, so the
		/// next call retries.
		/// </summary>
		private void _onGetHighlightedCities(object sender, AParser<HighlightedCitiesResponse>.OnReadyEventArgs e)
		{
			_highlightedCities = e.Data.Cities;
			_killGetHighlightedCitiesParser();
			_dispHighlightedCities();
		}

		private void _dispHighlightedCities()
		{
			if (OnHighlightedCitiesLoaded != null)
			{
				OnHighlightedCitiesLoaded(this, new HighlightedCitiesEventArgs(){Cities = _highlightedCities});
			}
		}

		public void CancelGetHighlightedCities()
		{
			_killGetHighlightedCitiesParser();
		}

		private void _killGetHighlightedCitiesParser()
		{
			if (_getHighlightedCitiesParser != null)
			{
				_getHighlightedCitiesParser.OnError -= _onGetHighlightedCitiesError;
				_getHighlightedCitiesParser.OnIOError -= _onGetIOHighlightedCitiesError;
				_getHighlightedCitiesParser.OnReady -= _onGetHighlightedCities;
				_getHighlightedCitiesParser.Dispose();
				_getHighlightedCitiesParser = null;
			}
		}

		#endregion

		#region AbuseSpotReport

		/// <summary>
		/// A spot is reported at most once per manager instance; repeat calls return before any
		/// request is built.
		/// </summary>
		public void ReportSpotAbuse(int id)
		{
			if (IsSpotAlreadyReported(id))				
			{
				return;
			}

			_killReportAbuse();

			_reportSpotAbuseParser = new ReportSpotAbuseParser();
			_reportSpotAbuseParser.OnError += _onReportSpotAbuserError;
			_reportSpotAbuseParser.OnIOError += _onReportSpotAbuserError;
			_reportSpotAbuseParser.OnReady += _onReportSpotAbuseComplete;
			_reportSpotAbuseParser.addParam("id_spot", id);
			_reportSpotAbuseParser.LoadData();

			// The id is recorded once the request is sent, not when it succeeds, so a later call
			// for the same id returns early even if this request failed.
			_reportedAbuseSpots.Add(id);
		}

		/// <summary>
		/// Linear scan over the reported ids; the count is read once before the loop.
		/// </summary>
		public bool IsSpotAlreadyReported(int id)
		{
			for (int i = 0, count = _reportedAbuseSpots.Count; i < count; i++)
			{
				if (_reportedAbuseSpots[i] == id)
				{
					return true;
				}
			}
			return false;
		}

		private void _killReportAbuse()
		{
			if (_reportSpotAbuseParser != null)
			{
				_reportSpotAbuseParser.OnError -= _onReportSpotAbuserError;
				_reportSpotAbuseParser.OnIOError -= _onReportSpotAbuserError;
				_reportSpotAbuseParser.OnReady -= _onReportSpotAbuseComplete;
				_reportSpotAbuseParser.Dispose();
				_reportSpotAbuseParser = null;
			}
		}

		/// <summary>
		/// Both error kinds only release the parser; no public event reports the outcome of an
		/// abuse report.
		/// </summary>
		private void _onReportSpotAbuserError(object sender, EventArgs e)
		{
			_killReportAbuse();
		}

		private void _onReportSpotAbuseComplete(object sender, AParser<ReportSpotAbuseResponse>.OnReadyEventArgs e)
		{
			_killReportAbuse();
		}

		#endregion

		#endregion
	}
}
