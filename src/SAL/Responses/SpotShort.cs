/*
 * Short form of a spot: id, title, description, a Direction string, position, media, SpotType and
 * an Approved flag; cities, trails and spot lists all hold this form.
 */
namespace Cybebex.SAL.Responses
{
	using System.Collections.Generic;
	using Cybebex.BL.Constants;

	public class SpotShort
	{
		public int Id { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
		public string Direction { get; set; }
		public double Lat { get; set; }
		public double Lng { get; set; }
		public List<MediaInfo> Medias { get; set; }
		public SpotType Type { get; set; }
		public bool Approved { get; set; }
	}
}
