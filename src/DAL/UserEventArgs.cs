using System;

namespace Cybebex.DAL
{
	///<summary>
	///	Arguments class for user events
	///</summary>
	public class UserEventArgs : EventArgs
	{
		public UserEventArgs ()
		{
		}

		///<summary>
		///	The possible error occured when retreiving data
		///</summary>
		public ErrorType Error{get;set;}

		///<summary>
		///	Set this property to use seted user in event subscribers
		///</summary>
		public SAL.Responses.User User{get;set;}
	}
}
