/*
 * Posts to getCityEdito2.php and parses the reply as a CityEditoResponse.
 */
namespace Cybebex.SAL
{
	using RestSharp;

	public class CityEditoParser : AParser<Responses.CityEditoResponse>
	{
		public CityEditoParser () 
		{
			_request = new RestRequest("getCityEdito2.php", Method.POST);
		}
	}
}
