/*
 * Deletes every row of the user table and, once the query completes, calls the base class's
 * executed dispatcher.
 */
using System;
using Cybebex.DL;

namespace Cybebex.DAL.Commands
{
	public class RemoveUsersCommand : ADatabaseCommand 
	{

		public RemoveUsersCommand (CybebexDatabase db):base(db)
		{
		}

		public override async void Execute ()
		{

			await Database.QueryAsync<int>("DELETE From UserTable");
			_dispExecuted();

		}
	}
}
