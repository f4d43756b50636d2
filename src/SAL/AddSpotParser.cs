/*
 * Posts to addSpot.php and parses the reply as an AddSpotResponse.
 */
namespace Cybebex.SAL
{
	using RestSharp;

	public class AddSpotParser : AParser<Responses.AddSpotResponse>
	{
		public AddSpotParser () {
			_request = new RestRequest("addSpot.php", Method.POST);
		}
	}
}
