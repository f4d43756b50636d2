using System;
using System.Threading;
using System.Threading.Tasks;

namespace Cybebex.DAL.Commands
{
	/// <summary>
	/// A command that runs alone: one that awaits _waitTurn() starts once the previous one has
	/// dispatched its OnExecuted.
	/// </summary>
	public abstract class ASequentialCommand
	{
		/// <summary>
		/// Static, so one turn is shared by every sequential command of every type, and only one
		/// holds it at a time.
		/// </summary>
		private static readonly SemaphoreSlim _turn = new SemaphoreSlim (1, 1);
		private bool _hasTurn;

		public event EventHandler OnExecuted;

		public abstract void Execute ();

		protected async Task _waitTurn ()
		{
			await _turn.WaitAsync ();
			_hasTurn = true;
		}

		protected void _dispExecuted ()
		{
			// Releases only when this instance took the turn, and does so before OnExecuted so
			// that a handler starting another command is not blocked.
			if (_hasTurn) {
				_hasTurn = false;
				_turn.Release ();
			}
			if (OnExecuted != null)
				OnExecuted (this, EventArgs.Empty);
		}
	}
}
