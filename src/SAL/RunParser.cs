/*
 * Builds a POST request to getRun.php with no added parameters; its result type is UserRunData.
 */
using RestSharp;
using Cybebex.SAL.Responses;

namespace Cybebex.SAL
{
	public class RunParser : AParser<UserRunData>
	{
	    public RunParser()
		{
            _request = new RestRequest("getRun.php", Method.POST);
		}
	}
}
