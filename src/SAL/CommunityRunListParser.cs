/*
 * Posts to getCommunityRunList.php and parses the reply as a CommunityRunsResponse.
 */
namespace Cybebex.SAL
{
	using RestSharp;


	public class CommunityRunListParser : AParser<Responses.CommunityRunsResponse>
	{
		public CommunityRunListParser () 
		{
			_request = new RestRequest("getCommunityRunList.php", Method.POST);
		}
	}
}
