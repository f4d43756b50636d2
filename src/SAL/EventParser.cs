/*
 * Sets up a POST to getEvent.php, parsed as ScreenEdito.
 */
namespace Cybebex.SAL
{
	using RestSharp;

	public class EventParser : AParser<Responses.ScreenEdito>
	{
		public EventParser () 
		{
			_request = new RestRequest("getEvent.php", Method.POST);
		}
	}
}
