/*
 * Parser typed on Spot; its constructor sets the request to a POST to getSpot.php.
 */
namespace Cybebex.SAL
{
	using RestSharp;

	public class SpotParser : AParser<Responses.Spot>
	{
		public SpotParser () 
		{
			_request = new RestRequest("getSpot.php", Method.POST);
		}
	}
}
