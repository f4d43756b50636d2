/*
 * Posts to getCityList.php and parses the reply as a CitiesList.
 */
namespace Cybebex.SAL
{
	using RestSharp;

	public class CityListParser : AParser<Responses.CitiesList>
	{
		public CityListParser () 
		{
			_request = new RestRequest("getCityList.php", Method.POST);
		}
	}
}
