/*
 * Response type wrapping a single ConfigTimestamps block.
 */
namespace Cybebex.SAL.Responses
{
	public class ConfigResponse : AResponse
	{
		public ConfigTimestamps timestamps { get; set; }
	}
}
