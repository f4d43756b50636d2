/*
 * Response type carrying one UserRun in its run property.
 */
namespace Cybebex.SAL.Responses
{
	public class UserRunData : AResponse
	{
		public UserRun run { get; set; }
	}
}
