/*
 * Sets up a POST to getHighlightedCities.php, parsed as HighlightedCitiesResponse.
 */
namespace Cybebex.SAL
{
	using RestSharp;

	public class HighlightedCitiesParser : AParser<Responses.HighlightedCitiesResponse>
	{
		public HighlightedCitiesParser () 
		{
			_request = new RestRequest("getHighlightedCities.php", Method.POST);
		}
	}
}
