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

			String sql = "DELETE From UserTable";
			await Database.QueryAsync<int>(sql);
			_dispExecuted();

		}
	}
}
