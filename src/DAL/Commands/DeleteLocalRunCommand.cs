/*
 * Deletes one recorded run's rows, the point and spot tables before RunTable. Execute waits for
 * its sequential turn and then raises OnExecuted; the static Delete can also be called directly.
 */
using System;
using System.Threading.Tasks;
using Cybebex.DL;

namespace Cybebex.DAL.Commands
{
	/// <summary>
	/// Deletes a run recorded on the phone: its run, point and spot rows.
	/// </summary>
	public class DeleteLocalRunCommand : ASequentialCommand
	{
		/// <summary>
		/// Set Database and IdRun before Execute.
		/// </summary>
		public CybebexDatabase Database { get; set; }

		public int IdRun { get; set; }

		public override async void Execute ()
		{
			await _waitTurn ();
			await Delete (Database, IdRun);
			_dispExecuted ();
		}

		public static async Task Delete (CybebexDatabase database, int idRun)
		{
			// The statements run one after another; an IdRun with no rows deletes nothing.
			await database.ExecuteAsync ("DELETE FROM RunGpsPointTable WHERE idRun = ?", idRun);
			await database.ExecuteAsync ("DELETE FROM RunSpotTable WHERE idRun = ?", idRun);
			await database.ExecuteAsync ("DELETE FROM RunSpotAddedDuringRunTable WHERE idRun = ?", idRun);
			await database.ExecuteAsync ("DELETE FROM RunTable WHERE idRun = ?", idRun);
		}
	}
}
