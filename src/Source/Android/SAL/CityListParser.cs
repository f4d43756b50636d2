namespace Cybebex.SAL
{
	using RestSharp;
	using Java.Net;

	public class CityListParser : AParser<Responses.CitiesList>
	{
		public CityListParser () 
		{
			_request = new RestRequest("getCityList.php", Method.POST);
		}
	}
}
