/*
 * Response type after a registration toggle: two lists of community run ids, the IsInQueue and
 * IsRegistered flags and the RegisteredRunners count.
 */
namespace Cybebex.SAL.Responses
{
	using System.Collections.Generic;

	public class ToggleRegistrationResponse : AResponse
	{
		public List<int> CommunityRunRegister { get; set; }
		public List<int> CommunityRunWaitingList { get; set; }
		public bool IsInQueue { get; set; }
		public bool IsRegistered { get; set; }
		public int RegisteredRunners { get; set; }
	}
}
