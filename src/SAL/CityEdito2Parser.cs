/*
 * Sets up a POST to getCityEdito2.php, parsed as CityEdito2Response.
 */
namespace Cybebex.SAL
{
	using RestSharp;

	public class CityEdito2Parser : AParser<Responses.CityEdito2Response>
	{
		public CityEdito2Parser () 
		{
			_request = new RestRequest("getCityEdito2.php", Method.POST);
		}
	}
}
