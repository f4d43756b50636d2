/*
 * Sends one locally recorded run to the server and removes it from the phone once a response is
 * parsed. Execute waits its turn and picks the run. _post then gathers the run's GPS points,
 * visited spots and spots added during the run, sends them as request parameters and waits for the
 * first of the parser's three events. Error starts as a "no run to save" internal error and is
 * replaced by the parser's outcome or by an exception message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Cybebex.BL;
using Cybebex.DL;
using Cybebex.DL.Tables;
using Cybebex.SAL;
using Cybebex.SAL.Responses;
using Cybebex.Tools;

namespace Cybebex.DAL.Commands
{
	/// <summary>
	/// Posts a run recorded on the phone (IdRun, or the last one when IdRun is not set) to saveRun.php
	/// and deletes it locally once saved. Error tells how it went (CONNECTION_ERROR when the server was not reached).
	/// </summary>
	public class SaveRunCommand : ASequentialCommand
	{
		public CybebexDatabase Database { get; set; }

		public int IdRun { get; set; }

		public ResponseError Error { get; set; }

		public SaveRunResponse LastRunResponse { get; set; }

		public override async void Execute ()
		{
			await _waitTurn ();
			Error = new ResponseError () { codeError = ErrorType.INTERNAL_ERROR, description = "no run to save" };
			try {
				// IdRun 0 means unset, so the run with the highest idRun is taken: with runs 4 and
				// 9 stored, run 9 is sent.
				RunTable run = IdRun != 0
					? await Database.Table<RunTable> ().Where (r => r.idRun == IdRun).FirstOrDefaultAsync ()
					: await Database.Table<RunTable> ().OrderByDescending (r => r.idRun).FirstOrDefaultAsync ();
				// Deletion only follows a parsed response; OnError and OnIOError leave the run
				// stored.
				if (run != null && await _post (run)) {
					await DeleteLocalRunCommand.Delete (Database, run.idRun);
				}
			} catch (Exception e) {
				Logger.error (this, "Execute", e.Message);
				Error = new ResponseError () { codeError = ErrorType.INTERNAL_ERROR, description = e.Message };
			}
			_dispExecuted ();
		}

		private async Task<bool> _post (RunTable run)
		{
			int idRun = run.idRun;
			// Points are read in idRunGpsPoint order, so the JSON array follows that order.
			List<RunGpsPointTable> points = await Database.Table<RunGpsPointTable> ().Where (p => p.idRun == idRun).OrderBy (p => p.idRunGpsPoint).ToListAsync ();
			List<RunSpotTable> spots = await Database.Table<RunSpotTable> ().Where (s => s.idRun == idRun).ToListAsync ();
			List<RunSpotAddedDuringRunTable> added = await Database.Table<RunSpotAddedDuringRunTable> ().Where (s => s.idRun == idRun).ToListAsync ();

			// Only the first event sets the result. RunContinuationsAsynchronously makes the code
			// after the await run off the handler's stack, so Dispose is not called from inside
			// the parser's own callback.
			TaskCompletionSource<bool> done = new TaskCompletionSource<bool> (TaskCreationOptions.RunContinuationsAsynchronously);
			SaveRunParser parser = new SaveRunParser ();
			parser.OnReady += (sender, e) => {
				LastRunResponse = e.Data;
				// A parsed response resolves true, and its error node becomes Error.
				Error = e.Data.error;
				done.TrySetResult (true);
			};
			parser.OnError += (sender, e) => {
				Error = new ResponseError () { code = (int)e.Code, codeError = e.Code, description = e.Description };
				done.TrySetResult (false);
			};
			parser.OnIOError += (sender, e) => {
				Error = new ResponseError () { code = (int)ErrorType.CONNECTION_ERROR, codeError = ErrorType.CONNECTION_ERROR };
				done.TrySetResult (false);
			};
			// Requires a loaded user, because uid and language come from UserManager.User.
			parser.addParam ("uid", WelvoLorEngine.Instance.UserManager.User.Uid);
			parser.addParam ("language", WelvoLorEngine.Instance.UserManager.User.Language);
			parser.addParam ("id_city", run.idCity);
			parser.addParam ("points", JsonConvert.SerializeObject (points.Select (p => new {
				lat = p.Lat, lng = p.Lng, time = p.Time, speed = p.Speed, altitude = p.Altitude, heartRate = p.HeartRate, mark = p.Mark
			})));
			// Spot ids are sent as a comma list: ids 3 and 7 give "3,7", and no spots give an
			// empty string.
			parser.addParam ("spots", string.Join (",", spots.Select (s => s.idSpot)));
			parser.addParam ("spots_added", string.Join (",", added.Select (s => s.idSpot)));
			parser.LoadData ();

			bool saved = await done.Task;
			parser.Dispose ();
			return saved;
		}
	}
}
