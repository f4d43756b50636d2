/*
 * Sets up the inherited request as a POST to login.php, with patch_accent sent as false.
 */
using RestSharp;
using Cybebex.SAL.Responses;

namespace Cybebex.SAL
{
	public class UserInfosParser : AParser<User>
	{
	    public UserInfosParser()
		{
            _request = new RestRequest("login.php", Method.POST);
            _request.AddParameter("patch_accent", false);
		}
	}
}
