/*
 * Sets up the inherited request as a POST to getUserLevel.php.
 */
using RestSharp;
using Cybebex.SAL.Responses;

namespace Cybebex.SAL
{
	public class UserLevelParser : AParser<UserLevel>
	{
	    public UserLevelParser()
		{
            _request = new RestRequest("getUserLevel.php", Method.POST);
		}
	}
}
