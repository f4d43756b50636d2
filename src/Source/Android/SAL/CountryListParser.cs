namespace Cybebex.SAL
{
	using RestSharp;
	using Java.Net;

	public class CountryListParser : AParser<Responses.CountryList>
	{
		public CountryListParser () 
		{
			_request = new RestRequest("getCountries.php", Method.POST);
		}
	}
}
