/*
 * Sets up the inherited request as a POST to getUserRuns.php.
 */
using RestSharp;
using Cybebex.SAL.Responses;

namespace Cybebex.SAL
{
	public class UserRunsParser : AParser<UserRuns>
	{
	    public UserRunsParser()
		{
            _request = new RestRequest("getUserRuns.php", Method.POST);
		}
	}
}
