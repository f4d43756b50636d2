/*
 * Posts to getCountries.php and parses the reply as a CountryList.
 */
namespace Cybebex.SAL
{
	using RestSharp;

	public class CountryListParser : AParser<Responses.CountryList>
	{
		public CountryListParser () 
		{
			_request = new RestRequest("getCountries.php", Method.POST);
		}
	}
}
