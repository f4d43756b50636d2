/*
 * Response type for one community run: title, level, description, Date, city and place as strings,
 * share URL, position, the ProductTest flag, RunnersLimit and RegisteredRunners counts, its Author
 * and a list of CommunityRunShort entries.
 */
namespace Cybebex.SAL.Responses
{
	using System.Collections.Generic;

	public class CommunityRun : AResponse
	{
		public int Id { get; set; }
		public string Title { get; set; }
		public string Level { get; set; }
		public string Description { get; set; }
		public string Date { get; set; }
		public string City { get; set; }
		public string Place { get; set; }
		public string Shareurl { get; set; }
		public double Lat { get; set; }
		public double Lng { get; set; }
		public bool ProductTest { get; set; }
		public int RunnersLimit { get; set; }
		public int RegisteredRunners { get; set; }
		public Author Author { get; set; }
		public List<CommunityRunShort> CommunityRuns { get; set; }
	}
}
