/*
 * Builds a POST request to registerUser.php and adds no parameters itself; its result type is
 * User.
 */
using RestSharp;
using Cybebex.SAL.Responses;

namespace Cybebex.SAL
{
	public class RegisterUserParser : AParser<User>
	{
	    public RegisterUserParser()
		{
            _request = new RestRequest("registerUser.php", Method.POST);
		}
	}
}
