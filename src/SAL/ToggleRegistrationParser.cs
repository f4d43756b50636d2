/*
 * Parser typed on ToggleRegistrationResponse; its constructor sets the request to a POST to
 * toggleRegistration.php.
 */
namespace Cybebex.SAL
{
	using RestSharp;

	public class ToggleRegistrationParser : AParser<Responses.ToggleRegistrationResponse>
	{
		public ToggleRegistrationParser () 
		{
			_request = new RestRequest("toggleRegistration.php", Method.POST);
		}
	}
}
