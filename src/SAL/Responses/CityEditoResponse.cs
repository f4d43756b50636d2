/*
 * Response type that adds no members to AResponse.
 */
namespace Cybebex.SAL.Responses
{
	public class CityEditoResponse : AResponse
	{
	}
}
