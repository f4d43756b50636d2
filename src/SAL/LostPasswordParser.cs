/*
 * Builds a POST request to lostPassword.php and adds no parameters itself; its result type is
 * AResponse.
 */
using RestSharp;
using Cybebex.SAL.Responses;

namespace Cybebex.SAL
{
	public class LostPasswordParser : AParser<AResponse>
	{
	    public LostPasswordParser()
		{
            _request = new RestRequest("lostPassword.php", Method.POST);
		}
	}
}
