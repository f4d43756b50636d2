/*
 * Response type for one city: its Id, Name and Tms value, with lists of SpotShort spots, trails
 * and CoolArea entries.
 */
namespace Cybebex.SAL.Responses
{
	using System.Collections.Generic;

	public class City : AResponse
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public int Tms { get; set; }
		public List<SpotShort> Spots { get; set; }
		public List<Trail> Trails { get; set; }
		public List<CoolArea> CoolAreas { get; set; }
	}
}
