/*
 * Response type after a run is saved: its id_run, whether the user CanBeExpert, the new
 * UserStatus, NumPoints and the ids in DiscoveredSpots.
 */
namespace Cybebex.SAL.Responses
{
	using System.Collections.Generic;
	using Cybebex.BL.Constants;

	public class SaveRunResponse : AResponse
	{
		public int id_run { get; set; }
		public bool CanBeExpert { get; set; }
		public UserStatus userStatus { get; set; }
		public int NumPoints { get; set; }
		public List<int> DiscoveredSpots { get; set; }
	}
}
