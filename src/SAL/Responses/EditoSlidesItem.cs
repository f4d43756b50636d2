/*
 * One slide: Picto and Background media, a Title and a Subtitle.
 */
namespace Cybebex.SAL.Responses
{
	public class EditoSlidesItem
	{
		public MediaInfo Picto { get; set; }
		public MediaInfo Background { get; set; }
		public string Title { get; set; }
		public string Subtitle { get; set; }
	}
}
