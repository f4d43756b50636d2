using System;
using Cybebex.DL;

namespace Cybebex.DAL.Commands
{
	/// <summary>
	/// Finds the last run recorded on the phone and not saved on the server yet (-1 if none):
	/// saved runs are deleted locally, so it is the last run that has points.
	/// </summary>
	public class GetUnSavedRunId : ASequentialCommand
	{
		public CybebexDatabase Database { get; set; }

		public int LastUnsavedRunId { get; set; }

		public override async void Execute ()
		{
			await _waitTurn ();
			// IFNULL turns the NULL MAX of no matching run into -1; runs without points are
			// skipped.
			LastUnsavedRunId = await Database.ExecuteScalarAsync<int> ("SELECT IFNULL(MAX(idRun), -1) FROM RunTable r WHERE EXISTS (SELECT 1 FROM RunGpsPointTable p WHERE p.idRun = r.idRun)");
			_dispExecuted ();
		}
	}
}
