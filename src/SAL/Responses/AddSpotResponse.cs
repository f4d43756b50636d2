/*
 * Response type carrying the spot that was just added, in its SpotShort form.
 */
namespace Cybebex.SAL.Responses
{
	public class AddSpotResponse : AResponse
	{
		public SpotShort Spot { get; set; }
	}
}
