/*
 * Parser typed on Trail; its constructor sets the request to a POST to getTrail.php.
 */
namespace Cybebex.SAL
{
	using RestSharp;

	public class TrailParser : AParser<Responses.Trail>
	{
		public TrailParser () 
		{
			_request = new RestRequest("getTrail.php", Method.POST);
		}
	}
}
