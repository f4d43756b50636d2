/*
 * Builds a POST request to registerAsExpert.php that carries the given uid parameter; its result
 * type is AResponse.
 */
using RestSharp;
using Cybebex.SAL.Responses;

namespace Cybebex.SAL
{
	public class RegisterAsExpertParser : AParser<AResponse>
	{
	    public RegisterAsExpertParser(string uid)
		{
            _request = new RestRequest("registerAsExpert.php", Method.POST);
            _request.AddParameter("uid", uid);
		}
	}
}
