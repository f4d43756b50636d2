/*
 * TrailEdito entry: id, title, media, integer Ascent and Distance, and a SpotNumber count.
 */
namespace Cybebex.SAL.Responses
{
	using System.Collections.Generic;

	public class TrailEdito
	{
		public int Id { get; set; }
		public string Title { get; set; }
		public List<MediaInfo> Medias { get; set; }
		public int Ascent { get; set; }
		public int Distance { get; set; }
		public int SpotNumber { get; set; }
	}
}
