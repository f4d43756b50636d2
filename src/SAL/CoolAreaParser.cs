/*
 * Posts to getCoolArea.php and parses the reply as a CoolArea.
 */
namespace Cybebex.SAL
{
	using RestSharp;


	public class CoolAreaParser : AParser<Responses.CoolArea>
	{
		public CoolAreaParser() 
		{
			_request = new RestRequest("getCoolArea.php", Method.POST);
		}
	}
}
