/*
 * Posts to getCommunityRun.php and parses the reply as a CommunityRun.
 */
namespace Cybebex.SAL
{
	using RestSharp;


	public class CommunityRunParser : AParser<Responses.CommunityRun>
	{
		public CommunityRunParser() 
		{
			_request = new RestRequest("getCommunityRun.php", Method.POST);
		}
	}
}
