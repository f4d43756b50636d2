/*
 * Parser typed on ScreenEdito; its constructor sets the request to a POST to getScreenEdito.php.
 */
namespace Cybebex.SAL
{
	using RestSharp;

	public class ScreenEditoParser : AParser<Responses.ScreenEdito>
	{
		public ScreenEditoParser () 
		{
			_request = new RestRequest("getScreenEdito.php", Method.POST);
		}
	}
}
