/*
 * Builds a POST request to deleteRun.php and adds no parameters itself; its result type is
 * AResponse.
 */
using RestSharp;
using Cybebex.SAL.Responses;

namespace Cybebex.SAL
{
	public class DeleteRunParser : AParser<AResponse>
	{
	    public DeleteRunParser()
		{
            _request = new RestRequest("deleteRun.php", Method.POST);
		}
	}
}
