using System;
using System.Collections.Generic;
using Cybebex.DL;

namespace Cybebex.DAL.Commands
{
	/// <summary>
	/// Lists the runs recorded on the phone that have points (so not saved on the server yet).
	/// </summary>
	public class GetFinishedRuns : ASequentialCommand
	{
		public CybebexDatabase Database { get; set; }

		public List<DistinctRunIDResult> Runs { get; set; }

		public override async void Execute ()
		{
			await _waitTurn ();
			// The join keeps only runs with at least one point; DISTINCT turns one row per point
			// into one row per run.
			Runs = await Database.QueryAsync<DistinctRunIDResult> ("SELECT DISTINCT r.idRun, r.idCity FROM RunTable r JOIN RunGpsPointTable p ON p.idRun = r.idRun");
			_dispExecuted ();
		}
	}
}
