/*
 * Response type carrying the spots list as SpotShort entries.
 */
namespace Cybebex.SAL.Responses
{
	using System.Collections.Generic;

	public class SpotsAroundMe : AResponse
	{
		public List<SpotShort> spots { get; set; }
	}
}
