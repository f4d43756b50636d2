/*
 * Sets up the inherited request as a POST to getUserStats.php.
 */
using RestSharp;
using Cybebex.SAL.Responses;

namespace Cybebex.SAL
{
	public class UserStatsParser : AParser<UserStats>
	{
	    public UserStatsParser()
		{
            _request = new RestRequest("getUserStats.php", Method.POST);
		}
	}
}
