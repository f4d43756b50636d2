/*
 * Parser typed on SpotsAroundMe; its constructor sets the request to a POST to
 * getSpotsAroundMe.php.
 */
namespace Cybebex.SAL
{
	using RestSharp;

	public class SpotsAroundMeParser : AParser<Responses.SpotsAroundMe>
	{
		public SpotsAroundMeParser () 
		{
			_request = new RestRequest("getSpotsAroundMe.php", Method.POST);
		}
	}
}
