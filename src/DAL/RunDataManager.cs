/*
 * Records runs in the local database and passes on the outcome of run-related commands as events.
 * The insert helpers write rows directly. createNewRun returns the identifier that the insert
 * fills in, and the spot and coordinate methods each store one row keyed by such a run id. The
 * save, lookup and delete methods instead build a command, give it this manager's database,
 * subscribe a private handler and execute it. Two handlers read the command's results and raise a
 * public event, and two only log. Subscribers should attach before calling, since events are
 * raised when the command completes.
 */
using System;
using System.Threading.Tasks;

using Cybebex.BL;
using Cybebex.DL;
using Cybebex.DL.Tables;
using Cybebex.SAL.Responses;
using Cybebex.BL.Constants;
using Cybebex.DAL.Commands;
using Cybebex.Tools;

namespace Cybebex.DAL
{
	public class RunDataManager : ADatabaseManager
	{

		public RunDataManager (CybebexDatabase database):base(database)
		{
		}

		//Events
		public event EventHandler<RunEventArgs> OnLastRunSaved;
		public event EventHandler<RunEventArgs> OnLastRunSavingError;
		public event EventHandler<RunEventArgs> OnLastRunIOError;
		public event EventHandler<RunEventArgs> OnGotLastUnsavedRunId;

		/// <summary>
		/// The returned id is read from the row object after the awaited insert, so it holds
		/// whatever value the insert set on that object.
		/// </summary>
		public async Task<int> createNewRun(int idCity){
			RunTable run = new RunTable();
			run.idCity = idCity;
			await _database.InsertAsync(run);
			return run.idRun;
		}

		/// <summary>
		/// Stores one run–spot row linking a discovered spot to a run; the caller gets no task back
		/// to await.
		/// </summary>
		public async void addDiscoveredSpot(int spotID,int runID){
			RunSpotTable table = new RunSpotTable();
			table.idRun=runID;
			table.idSpot=spotID;
			await _database.InsertAsync(table);

		}

		/// <summary>
		/// Same shape as addDiscoveredSpot, but it writes to the table of spots added while the run
		/// was in progress.
		/// </summary>
		public async void addSpotAddedDuringRun(int spotID,int runID){
			RunSpotAddedDuringRunTable table = new RunSpotAddedDuringRunTable();
			table.idRun=runID;
			table.idSpot=spotID;
			await _database.InsertAsync(table);
		}

		/// <summary>
		/// Stores one GPS sample of a run as a new row on each call; time and mark are kept as the
		/// strings passed in.
		/// </summary>
		public async void SaveCoordinate(int idRun,float lat,float lng,string time,float speed,float altitude,int heartRate,string mark,float distance,float pace){
			RunGpsPointTable point = new RunGpsPointTable ();
			point.Time = time;
			point.idRun = idRun;
			point.Lat = lat;
			point.Lng = lng;
			point.Speed = speed;
			point.Altitude = altitude;
			point.HeartRate = heartRate;
			point.Mark = mark;
			point.Distance = distance;
			point.Pace = pace;
			await _database.InsertAsync (point);
		}

		/// <summary>
		/// Unlike SaveRun, this leaves IdRun at the command's default; both methods share the same
		/// completion handler.
		/// </summary>
		public void SaveLastRun ()
		{
			SaveRunCommand command = new SaveRunCommand();
			command.Database = this._database;

			command.OnExecuted += _onSaveRunCommandExecuted;
			command.Execute ();
		}

        /// <summary>
        /// Maps the command's outcome onto three events. Success updates the current user's expert
        /// flag and then raises OnLastRunSaved. A connection error raises OnLastRunSavingError, and
        /// any other error code raises OnLastRunIOError.
        /// </summary>
        private void _onSaveRunCommandExecuted(object sender, EventArgs e)
        {
            SaveRunCommand command = (SaveRunCommand)sender;
            // Detaching releases the finished command's reference to this manager.
            command.OnExecuted -= _onSaveRunCommandExecuted;
            if (command.Error.codeError == ErrorType.NO_ERROR)
            {
                // Set even when nobody listens to OnLastRunSaved, so the in-memory user always
                // takes the flag from the response.
                WelvoLorEngine.Instance.UserManager.User.CanBeExpert=command.LastRunResponse.CanBeExpert;
                if (OnLastRunSaved != null)
                {
                    OnLastRunSaved.Invoke(this, new RunEventArgs
                        {
                            IdRun = command.LastRunResponse.id_run,
							CanBeExpert = command.LastRunResponse.CanBeExpert,
							UserStatus=command.LastRunResponse.userStatus,
							NumPoints = command.LastRunResponse.NumPoints,
							DiscoveredSpots = command.LastRunResponse.DiscoveredSpots
                        });
                }
            }
            else
            {
                if (command.Error.codeError == ErrorType.CONNECTION_ERROR)
                {
                    if (OnLastRunSavingError != null)
                    {
                        OnLastRunSavingError.Invoke(this, new RunEventArgs { Error = command.Error });
                    }
                }
                else
                {
                    if (OnLastRunIOError != null)
                    {
                        OnLastRunIOError.Invoke(this, new RunEventArgs { Error = command.Error });
                    }
                }
            }
        }

		public void SaveRun(int idRun){
			SaveRunCommand command = new SaveRunCommand();
			command.IdRun = idRun;
			command.Database = this._database;

			command.OnExecuted += _onSaveRunCommandExecuted;
			command.Execute ();
		}

		/// <summary>
		/// The finished-runs handler only writes a debug log, so no public event reports this
		/// outcome.
		/// </summary>
		public void SaveDBRuns(){
			GetFinishedRuns command = new GetFinishedRuns();
			command.Database = this._database;

			command.OnExecuted += _onFinichedRunsChecked;
			command.Execute ();
		}

		private void _onFinichedRunsChecked(object sender, EventArgs e)
		{
			Logger.debug(this, "_onFinichedRunsChecked");
		}

		/// <summary>
		/// The result arrives through OnGotLastUnsavedRunId, with only IdRun set on the arguments.
		/// </summary>
		public void GetUnsavedRunId(){
			GetUnSavedRunId command = new GetUnSavedRunId();
			command.Database = this._database;

			command.OnExecuted += _onGotUnsavedRunId;
			command.Execute ();
		}

		private void _onGotUnsavedRunId(object sender, EventArgs e)
		{
			GetUnSavedRunId command = (GetUnSavedRunId)sender;
			command.OnExecuted -= _onGotUnsavedRunId;
			if (OnGotLastUnsavedRunId!=null)
				OnGotLastUnsavedRunId.Invoke(this, new RunEventArgs{IdRun = command.LastUnsavedRunId});
		}

		/// <summary>
		/// Deletion is reported only by a debug log entry; no public event fires.
		/// </summary>
		public void DeleteLocalRun(int idRun){
			DeleteLocalRunCommand command = new DeleteLocalRunCommand();
			command.Database = this._database;
			command.IdRun = idRun;

			command.OnExecuted += _onLocalRunDeleted;
			command.Execute ();
		}

		private void _onLocalRunDeleted(object sender, EventArgs e)
		{
			DeleteLocalRunCommand command = (DeleteLocalRunCommand)sender;
			command.OnExecuted -= _onLocalRunDeleted;
			Logger.debug(this,"local run deleted");
		}
	}
}
