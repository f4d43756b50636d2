/*
 * Stores and reads the local user record through commands and reports the results as events.
 * Setting a user is a two-step chain: after the insert-or-update command completes, a fresh read
 * command runs. OnUserUpdated therefore carries the user as read back, not the object that was
 * passed in. GetUser raises OnGotUser, and RemoveUser clears the user table before raising
 * OnUserRemoved. Both user events set Error to NO_ERROR unconditionally.
 */
using System;


using Cybebex.DL;
using Cybebex.SAL.Responses;
using Cybebex.DAL.Commands;

namespace Cybebex.DAL
{
	///<summary>
	///	This class manages all user actions about retreiving and storing user data
	///</summary>
	public class UserDataManager : ADatabaseManager
	{
		public UserDataManager (CybebexDatabase database):base(database)
		{
		}

		///<summary>
		///	An event to tell success in user requests.
		///</summary>
		public event EventHandler<UserEventArgs> OnUserUpdated;
		public event EventHandler<UserEventArgs> OnGotUser;
		public event EventHandler OnUserRemoved = delegate {};

		public void SetUser(User user)
		{
			InsertOrUpdateUser command = new InsertOrUpdateUser();
			command.Database = this._database;
			command.user = user;
			command.OnExecuted += _onUserSetted;
			command.Execute ();
		}

		private void _onUserSetted(object sender, EventArgs e)
		{
			InsertOrUpdateUser command = (InsertOrUpdateUser)sender;
			command.OnExecuted -= _onUserSetted;
			// The read-back starts only after the write has finished, so the user it returns
			// matches the stored row.
			GetUserCommand getUserCommand = new GetUserCommand(this._database);
			getUserCommand.OnExecuted += this._onGotUserAfterSet;
			getUserCommand.Execute ();
		}

		private void _onGotUserAfterSet(object sender, EventArgs e)
		{
			GetUserCommand command = (GetUserCommand)sender;
			command.OnExecuted -= _onGotUserAfterSet;
			if (OnUserUpdated != null)
				OnUserUpdated.Invoke (this, new UserEventArgs{ User = command.User, Error = ErrorType.NO_ERROR});
		}

		public void GetUser()
		{
			GetUserCommand command = new GetUserCommand(this._database);
			command.OnExecuted += this._onGotUserValueFromCommand;
			command.Execute ();
		}

		private void _onGotUserValueFromCommand(object sender, EventArgs e)
		{
			GetUserCommand command = (GetUserCommand)sender;
			command.OnExecuted -= _onGotUserValueFromCommand;
			if (this.OnGotUser != null)
				OnGotUser.Invoke(this, new UserEventArgs { User = command.User, Error = ErrorType.NO_ERROR});
		}

		/// <summary>
		/// Removes every user row, not just the current one, because the command deletes from the
		/// whole table.
		/// </summary>
		public void RemoveUser()
		{
			RemoveUsersCommand command = new RemoveUsersCommand(this._database);
			command.OnExecuted += this._onUsersRemoved;
			command.Execute ();
		}
		private void _onUsersRemoved(object sender, EventArgs e)
		{
			RemoveUsersCommand command = (RemoveUsersCommand)sender;
			command.OnExecuted -= _onUsersRemoved;
			if (this.OnUserRemoved != null)
				this.OnUserRemoved.Invoke(this, EventArgs.Empty);
		}
	}
}
