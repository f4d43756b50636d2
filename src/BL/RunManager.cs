/*
 * Records a run in memory and through RunDataManager, keeps live statistics, and wraps server
 * requests that fetch, delete and save runs. StartRun resets the stats and buffers and asks the
 * data manager for a new run id. ResumeRun, PauseRun and StopRun all pass through AddGpsCoordinate
 * with 'start' or 'stop' markers, and StopRun then starts the save of the last run. Each fetch or
 * delete builds a new parser; once that request ends or is cancelled, its parser is disposed and
 * the matching public events are cleared. A _currentRunID of -1 means no run is active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cybebex.BL;
using Cybebex.DAL;
using Cybebex.DL;
using Cybebex.SAL;
using Cybebex.SAL.Responses;
using Cybebex.Tools;

namespace Cybebex.BL {
	public class RunManager : ADataManager {
		/// <summary>
		/// Payload for the save events. On success IdRun, CanBeExpert, UserStatus, NumPoints and
		/// DiscoveredSpots are copied from the data manager's result; on failure only Error is set.
		/// </summary>
		public class RunDataManagerEventArgs : EventArgs {
			public ResponseError Error { get; set; }

			public int IdRun { get; set; }

			public bool CanBeExpert { get; set; }
			public Constants.UserStatus UserStatus { get; set; }
			public int NumPoints { get; set; }
			public List<int> DiscoveredSpots { get; set; }
		}

		/// <summary>
		/// Id of the run being recorded, where -1 means none. With -1, IsSpotDiscovered returns
		/// false, AddSpotAddedDuringRun does nothing and AddGpsCoordinate stores no point.
		/// </summary>
		private int _currentRunID = -1;

		private RunDataManager _dataManager;
		private StatsData _statsData;
		/// <summary>
		/// Running sums behind the stats. _totalDistance adds every valid segment length, while
		/// _totalPace and _totalSpeed add the pace and speed of each accepted segment for the
		/// averages. CancelRun and StopRun reset all three.
		/// </summary>
		private double _totalDistance;
		private double _totalPace;
		private double _totalSpeed;
		/// <summary>
		/// Last non-empty marker seen by AddGpsCoordinate, used to drop a repeated 'start' or
		/// 'stop'; StopRun clears it.
		/// </summary>
		private string _lastMarker;
		private DeleteRunParser _deleteRunParser;

		/// <summary>
		/// Spot ids discovered during the current run. StartRun creates the list, and it is null
		/// before the first run, which SpotDiscovered reports as 0.
		/// </summary>
		private List<int> _spotDiscovered;

		private RunParser _getRunParser;

		/// <summary>
		/// The handlers of these four events are set to null when their request ends or is
		/// cancelled, so a caller must subscribe again before each GetRun or DeleteRun.
		/// </summary>
		public event EventHandler<RunManagerArgs<UserRunData>> OnRunLoaded;
		public event EventHandler<RunManagerArgs<UserRunData>> OnRunLoadError;
		public event EventHandler<EventArgs> OnRunDeleted;
		public event EventHandler<EventArgs> OnRunDeletedError;

		public event EventHandler<RunManager.RunDataManagerEventArgs> OnLastRunSaved;
		public event EventHandler<RunManager.RunDataManagerEventArgs> OnLastRunSavingFailed;
		public event EventHandler<RunManager.RunDataManagerEventArgs> OnLastRunIOError;

		public RunManager(CybebexDatabase database)
			: base(database) {
			_dataManager = new RunDataManager(database);

			// LastRunId starts at -1 and takes the id reported by a successful save; GetLastRun
			// fetches that id.
			LastRunId = -1;
		}

		public int LastRunId {
			get;
			set;
		}

		public int LastUnsavedRunId {
			get;
			set;
		}

		public int SpotDiscovered {
			get {
				return _spotDiscovered == null ? 0 : _spotDiscovered.Count();
			}
		}

		List<GPSPointData> _tempRunData;
		public List<GPSPointData> TempRunData {
			get {return _tempRunData;}
		}

		public StatsData StatsData {
			get {return _statsData;}
		}

		/// <summary>
		/// Init finishes asynchronously: readiness is signalled from _onGotLastUnsavedRun once the
		/// unsaved run id arrives.
		/// </summary>
		override public void Init() {
			_dataManager.OnGotLastUnsavedRunId += _onGotLastUnsavedRun;
			_dataManager.GetUnsavedRunId();
		}

		private void _onGotLastUnsavedRun(object sender, RunEventArgs e) {
			// Unsubscribing first means later unsaved-run lookups do not repeat the init steps.
			_dataManager.OnGotLastUnsavedRunId -= _onGotLastUnsavedRun;

			LastUnsavedRunId = e.IdRun;
			_isFullyInitialized = true;
			OnReady(System.EventArgs.Empty);
		}

		public void GetLastRun() {
			GetRun(LastRunId);
		}

		/// <summary>
		/// Builds a new parser on each call, sending the user's uid, the run id and the user's
		/// language. The result arrives through OnRunLoaded or OnRunLoadError.
		/// </summary>
		public void GetRun(int idRun) {

			_getRunParser = new RunParser();
			_getRunParser.OnReady += _onGetRunParserDone;
			_getRunParser.OnError += _onGetRunParserError;
			_getRunParser.addParam("uid", WelvoLorEngine.Instance.UserManager.User.Uid);
			_getRunParser.addParam("id_run", idRun);
			_getRunParser.addParam("language", WelvoLorEngine.Instance.UserManager.User.Language);
			_getRunParser.LoadData();
		}

		private void _onGetRunParserDone(object sender, EventArgs e) {
			_getRunParser.OnReady -= _onGetRunParserDone;
			_getRunParser.OnError -= _onGetRunParserError;

			// Raised before _killGetRunParser, because that call nulls both the parser whose Data
			// is read here and the event handlers.
			if(OnRunLoaded != null) {
				OnRunLoaded(this, new RunManagerArgs<UserRunData>() {
					Data = _getRunParser.Data
				});
			}

			_killGetRunParser();
		}

		private void _onGetRunParserError(object sender, EventArgs e) {
			_getRunParser.OnReady -= _onGetRunParserDone;
			_getRunParser.OnError -= _onGetRunParserError;

			if(OnRunLoadError != null) {
				// No data is attached on error, so Data keeps its default value.
				OnRunLoadError(this, new RunManagerArgs<UserRunData>() {
					
				});
			}

			_killGetRunParser();
		}

		public void CancelGetRun() {
			_killGetRunParser();
		}

		private void _killGetRunParser() {
			OnRunLoaded = null;
			OnRunLoadError = null;

			if(_getRunParser != null) {
				_getRunParser.OnReady -= _onGetRunParserDone;
				_getRunParser.OnError -= _onGetRunParserError;
				_getRunParser.Cancel();
				_getRunParser.Dispose();
				_getRunParser = null;
			}
		}

		/// <summary>
		/// Follows the same pattern as GetRun: one parser per call, with the outcome reported
		/// through OnRunDeleted, or through OnRunDeletedError for both error kinds.
		/// </summary>
		public void DeleteRun(int idRun) {
			_deleteRunParser = new DeleteRunParser();
			_deleteRunParser.OnReady += _onDeleteRunParserDone;
			_deleteRunParser.OnError += _onDeleteRunParserError;
			_deleteRunParser.OnIOError += _onDeleteRunParserIOError;
			_deleteRunParser.addParam("uid", WelvoLorEngine.Instance.UserManager.User.Uid);
			_deleteRunParser.addParam("id_run", idRun);
			_deleteRunParser.LoadData();
		}

		private void _onDeleteRunParserDone(object sender, EventArgs e) {
			if(OnRunDeleted != null) {
				OnRunDeleted.Invoke(this, EventArgs.Empty);
			}

			_killDeleteRunParser();
		}

		private void _onDeleteRunParserIOError(object sender, EventArgs e) {
			if(OnRunDeletedError != null) {
				OnRunDeletedError.Invoke(this, EventArgs.Empty);
			}

			_killDeleteRunParser();
		}

		private void _onDeleteRunParserError(object sender, EventArgs e) {
			if(OnRunDeletedError != null) {
				OnRunDeletedError.Invoke(this, EventArgs.Empty);
			}

			_killDeleteRunParser();
		}

		public void CancelDeleteRunParser() {
			_killDeleteRunParser();
		}

		private void _killDeleteRunParser() {
			OnRunDeleted = null;
			OnRunDeletedError = null;

			if(_deleteRunParser != null) {
				_deleteRunParser.OnReady -= _onDeleteRunParserDone;
				_deleteRunParser.OnError -= _onDeleteRunParserError;
				_deleteRunParser.Cancel();
				_deleteRunParser.Dispose();
				_deleteRunParser = null;
			}
		}

		/// <summary>
		/// Unlike DeleteRun, this goes straight to the data manager, with no parser and no events.
		/// </summary>
		public void DeleteLocalRun(int idRun) {
			_dataManager.DeleteLocalRun(idRun);
		}

		/// <summary>
		/// Resets the stats and in-memory buffers before the run id is fetched. _createNewRun is
		/// not awaited, so _currentRunID keeps its previous value (-1 after init, CancelRun or
		/// StopRun) until the data manager returns. Points added before then are not stored.
		/// </summary>
		public void StartRun(int idCity) {
			_statsData = new StatsData() {
				Speed = 0,
				Distance = 0,
				AvgPace = 0,
				Pace = 0
			};

			_tempRunData = new List<GPSPointData>();
			_spotDiscovered = new List<int>();

			_createNewRun(idCity);
		}

		/// <summary>
		/// Deletes the local data of the current run and zeroes the stats and totals. _tempRunData,
		/// _spotDiscovered and _lastMarker are left as they are.
		/// </summary>
		public void CancelRun() {
			_dataManager.DeleteLocalRun(_currentRunID);
			_statsData = new StatsData() {
				Speed = 0,
				Distance = 0,
				AvgPace = 0,
				Pace = 0
			};

			_totalDistance = 0;
			_currentRunID = -1;
			_totalPace = 0;
			_totalSpeed = 0;
		}

		/// <summary>
		/// Because this is async void, StartRun cannot await it and does not observe an exception
		/// thrown by createNewRun.
		/// </summary>
		private async void _createNewRun(int idCity) {
			_currentRunID = await _dataManager.createNewRun(idCity);
			Logger.debug(this, _currentRunID);
		}

		/// <summary>
		/// ResumeRun and PauseRun differ only in the marker they pass. A second call with the same
		/// marker in a row is dropped by AddGpsCoordinate.
		/// </summary>
		public void ResumeRun(float lat, float lng, DateTime dateTime, float speed, float altitude, int heartRate) {
			AddGpsCoordinate(lat, lng, dateTime, speed, altitude, heartRate, "start");
		}

		public void PauseRun(float lat, float lng, DateTime dateTime, float speed, float altitude, int heartRate) {
			AddGpsCoordinate(lat, lng, dateTime, speed, altitude, heartRate, "stop");
		}

		/// <summary>
		/// Order matters here. The final 'stop' point is saved while _currentRunID still holds the
		/// run id, and resetting it to -1 afterwards is what lets _saveRun start saving the last
		/// run.
		/// </summary>
		public void StopRun(float lat, float lng, DateTime dateTime, float speed, float altitude, int heartRate) {
			PauseRun(lat, lng, dateTime, speed, altitude, heartRate);
			_totalDistance = 0;
			_currentRunID = -1;
			_totalPace = 0;
			_totalSpeed = 0;
			_lastMarker = string.Empty;

			_saveRun();
		}

		/// <summary>
		/// Returns true only the first time a spot id is seen in this run, recording it in the data
		/// manager under the current run id and on the user. A duplicate returns false with no side
		/// effects. StartRun must have created the list first.
		/// </summary>
		public bool AddDiscoveredSpot(int spotID) {
			if(!_spotDiscovered.Contains(spotID)) {
				_dataManager.addDiscoveredSpot(spotID, _currentRunID);
				_spotDiscovered.Add(spotID);

				WelvoLorEngine.Instance.UserManager.User.AddDiscoveredSpot(spotID);

				return true;
			}
			return false;
		}

		/// <summary>
		/// Linear scan of this run's discovered ids. It returns false whenever no run is active,
		/// even if the list still holds ids.
		/// </summary>
		public bool IsSpotDiscovered(int idSpot) {
			if(_currentRunID == -1) {
				return false;
			}

			int m = _spotDiscovered.Count;

			for(int i=0; i<m; ++i) {
				if(_spotDiscovered[i] == idSpot) {
					return true;
				}
			}

			return false;
		}

		public void AddSpotAddedDuringRun(int spotID) {
			if(_currentRunID != -1) {
				_dataManager.addSpotAddedDuringRun(spotID, _currentRunID);
			}
		}

		/// <summary>
		/// Filters, stores and saves one point; ordinary points pass an empty mark. The marker is
		/// recorded before the 0,0 and run-id checks, so _lastMarker changes even when the point is
		/// then rejected.
		/// </summary>
		public void AddGpsCoordinate(float lat, float lng, DateTime dateTime, float speed, float altitude, int heartRate, string mark = "") {
			if(mark != string.Empty) {
				if(_lastMarker == mark) {
					Logger.debug(this, "AddGpsCoordinate", "Preventing twice same marker '" + mark + "'");
					return;
				} else {
					_lastMarker = mark;
				}
			}

			// The first point of a run is always marked 'start'. This also makes sure the list is
			// non-empty when the next check reads its last item.
			if(_tempRunData.Count == 0) {
				Logger.debug(this, "AddGpsCoordinate", "add start mark");
				mark = "start";
			}

			// Covers a stop that gets past the marker check. Example: a 'stop' is stored, then
			// ResumeRun at 0,0 sets _lastMarker to 'start' but stores nothing. The next PauseRun's
			// 'stop' passes the marker check and is dropped here.
			if(mark == "stop" && _tempRunData[_tempRunData.Count - 1].Mark == "stop") {
				Logger.debug(this, "AddGpsCoordinate", "double stop prevented");
				return;
			}

			if(_currentRunID != -1) {
				// A point at exactly 0,0 is treated as having no fix and is skipped before stats
				// or storage.
				if(lat.Equals(0f) && lng.Equals(0f)) {
					Logger.warning(this, "AddGpsCoordinate", "GPS position 0, 0 not inserted");
					return;
				}

				_tempRunData.Add(new GPSPointData() {
					Latitude = lat,
					Longitude = lng,

					Time = dateTime,
					Speed = speed,
					Altitude = altitude,
					HeartRate = heartRate,
					Mark = mark
				});

				_updateStats();

				// The time is tagged as UTC without converting it, then formatted with the
				// sortable 's' pattern, which has no offset. The cumulative distance and the
				// latest segment pace are saved with each point.
				_dataManager.SaveCoordinate(
					_currentRunID,
					lat,
					lng,
					DateTime.SpecifyKind(dateTime, DateTimeKind.Utc).ToString("s"),
					speed,
					altitude,
					heartRate,
					mark,
					(float) _statsData.Distance,
					(float) _statsData.Pace);
			}
		}

		/// <summary>
		/// Updates the stats from the newest segment, where 'from' is the newest point and 'to' is
		/// the one before it. Segments that end on a 'start' point are skipped, so a pause gap adds
		/// no distance. The averages divide the sums by the point count m. Example: with three
		/// points and segment paces of 0.25 and 0.25, AvgPace is 0.5 / 3 ≈ 0.167.
		/// </summary>
		private void _updateStats() {
			int m = _tempRunData.Count;

			if(m > 1) {
				GPSPointData from = _tempRunData.Last();
				GPSPointData to = _tempRunData[m - 2];

				if(from.Mark != "start") {

					double timeSpentBetweenTwoPoints = from.Time.Subtract(to.Time).TotalSeconds;
					double distanceBetweenTwoPoints = RunUtils.PointsDistance(from, to);

					// A NaN distance is kept out of the total. The stats change only when both
					// time and distance are non-zero, which keeps the pace division away from
					// zero.
					if(!double.IsNaN(distanceBetweenTwoPoints)) {
						_totalDistance += distanceBetweenTwoPoints;
					}

					if(timeSpentBetweenTwoPoints != 0 && distanceBetweenTwoPoints != 0 && !Double.IsNaN(distanceBetweenTwoPoints)) {
						_statsData.Pace = timeSpentBetweenTwoPoints / distanceBetweenTwoPoints;
						_statsData.Distance = _totalDistance;
						_statsData.Speed = from.Speed;

						_totalPace += _statsData.Pace;
						_totalSpeed += _statsData.Speed;

						_statsData.AvgPace = _totalPace / m;
						_statsData.AvgSpeed = _totalSpeed / m;
					}
				}

				Logger.debug(this, "_statsData", _statsData);
			}
		}

		/// <summary>
		/// Starts the upload of the last run only when _currentRunID is -1, as StopRun leaves it;
		/// the stats are zeroed either way.
		/// </summary>
		private void _saveRun() {
			Logger.debug(this, "SaveRun", _currentRunID);

			if(_currentRunID == -1) {
				_dataManager.OnLastRunSaved += _onLastRunSaved;
				_dataManager.OnLastRunSavingError += _onLastRunSavingError;
				_dataManager.OnLastRunIOError += _onLastRunIOError;
				_dataManager.SaveLastRun();
			}

			_statsData = new StatsData() {
				Speed = 0,
				Distance = 0,
				AvgPace = 0,
				Pace = 0
			};
		}

		/// <summary>
		/// Each outcome handler first detaches all three save handlers, so the next save subscribes
		/// them only once.
		/// </summary>
		private void _onLastRunIOError(object sender, RunEventArgs e) {
			_killSaveRun();
			if(OnLastRunIOError != null) {
				OnLastRunIOError(this, new RunDataManagerEventArgs() {
					Error =  e.Error
				});
			}
		}

		private void _onLastRunSaved(object sender, RunEventArgs e) {
			_killSaveRun();
			// Stored so that GetLastRun fetches the run just saved.
			LastRunId = e.IdRun;

			if(OnLastRunSaved != null) {
				OnLastRunSaved(this, new RunDataManagerEventArgs() {
					IdRun = e.IdRun,
					CanBeExpert = e.CanBeExpert,
					UserStatus = e.UserStatus,
					NumPoints = e.NumPoints,
					DiscoveredSpots = e.DiscoveredSpots
				});
			}
		}

		private void _onLastRunSavingError(object sender, RunEventArgs e) {
			_killSaveRun();
			Logger.error(this, "_onLastRunSavingError", e.Error.code, e.Error.description);

			if(OnLastRunSavingFailed != null) {
				OnLastRunSavingFailed(this, new RunDataManagerEventArgs() {
					Error = e.Error
				});
			}
		}

		private void _killSaveRun() {
			_dataManager.OnLastRunSaved -= _onLastRunSaved;
			_dataManager.OnLastRunSavingError -= _onLastRunSavingError;
			_dataManager.OnLastRunIOError -= _onLastRunIOError;
		}

		public void CancelSaveRun() {

		}

		/// <summary>
		/// Saves a given run through the same handlers and events as the last-run save. On success,
		/// LastRunId becomes the id reported back.
		/// </summary>
		public void SaveRun(int idRun) {
			_dataManager.OnLastRunSaved += _onLastRunSaved;
			_dataManager.OnLastRunSavingError += _onLastRunSavingError;
			_dataManager.OnLastRunIOError += _onLastRunIOError;
			_dataManager.SaveRun(idRun);
		}

	}

	/// <summary>
	/// Generic payload for the run fetch events; on success, Data holds the parsed run.
	/// </summary>
	public class RunManagerArgs<T> : EventArgs {

		public RunManagerArgs() {
		}

		public T Data { get; set; }
	}
}

namespace Cybebex {
	/// <summary>
	/// Snapshot of the live run stats, used in debug logging through ToString. Distance and pace
	/// are in the units returned by RunUtils.PointsDistance.
	/// </summary>
	public class StatsData {
		public StatsData() {
		}

		public double Distance {
			get;
			set;
		}

		public double Pace {
			get;
			set;
		}

		public double AvgPace {
			get;
			set;
		}

		public double Speed {
			get;
			set;
		}

		public double AvgSpeed {
			get;
			set;
		}

		public override string ToString() {
			return string.Format("[StatsData: Distance={0}, Pace={1}, AvgPace={2}, Speed={3}, AvgSpeed={4}]", Distance, Pace, AvgPace, Speed, AvgSpeed);
		}
	}
}
