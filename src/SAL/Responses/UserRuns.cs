/*
 * Response type carrying the user's runs as UserRunShort entries.
 */
namespace Cybebex.SAL.Responses
{
	using System.Collections.Generic;

	public class UserRuns : AResponse
	{
		public List<UserRunShort> Runs { get; set; }
	}
}
