/*
 * Response type carrying a list of CommunityRunShort entries.
 */
namespace Cybebex.SAL.Responses
{
	using System.Collections.Generic;

	public class CommunityRunsResponse : AResponse
	{
		public List<CommunityRunShort> communityruns { get; set; }
	}
}
