/*
 * Posts to getCity.php and parses the reply as a City response.
 */
namespace Cybebex.SAL
{
	using RestSharp;


	public class CityParser : AParser<Responses.City>
	{
		public CityParser () 
		{
			_request = new RestRequest("getCity.php", Method.POST);
		}
	}
}
