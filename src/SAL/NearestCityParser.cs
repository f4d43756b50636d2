/*
 * Sets up a POST to getNearestCity.php, parsed as NearestCityResponse.
 */
namespace Cybebex.SAL
{
	using RestSharp;

	public class NearestCityParser : AParser<Responses.NearestCityResponse>
	{
		public NearestCityParser () 
		{
			_request = new RestRequest("getNearestCity.php", Method.POST);
		}
	}
}
