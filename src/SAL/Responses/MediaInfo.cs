/*
 * Wraps a single media url string.
 */
namespace Cybebex.SAL.Responses
{
	public class MediaInfo
	{
		public string url { get; set; }
	}
}
