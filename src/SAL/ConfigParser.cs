/*
 * Posts to getConfig.php and parses the reply as a ConfigResponse.
 */
namespace Cybebex.SAL
{
	using RestSharp;

	public class ConfigParser : AParser<Responses.ConfigResponse>
	{
		public ConfigParser () 
		{
			_request = new RestRequest("getConfig.php", Method.POST);
		}
	}
}
