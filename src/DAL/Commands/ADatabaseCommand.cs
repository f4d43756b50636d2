/*
 * Base of database commands: Execute does the work, and _dispExecuted raises OnExecuted when it is
 * done, doing nothing if no one listens.
 */
using System;
using Cybebex.DL;

namespace Cybebex.DAL.Commands
{
	public abstract class ADatabaseCommand
	{
		public ADatabaseCommand (CybebexDatabase db)
		{
			Database = db;
		}

		public CybebexDatabase Database { get; set; }

		public event EventHandler OnExecuted;

		public abstract void Execute ();

		protected void _dispExecuted ()
		{
			if (OnExecuted != null)
				OnExecuted (this, EventArgs.Empty);
		}
	}
}
