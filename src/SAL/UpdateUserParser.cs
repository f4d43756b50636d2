/*
 * Parser typed on UpdateUserResponse; its constructor sets the request to a POST to
 * updateUser.php.
 */
using RestSharp;
using Cybebex.SAL.Responses;

namespace Cybebex.SAL
{
	public class UpdateUserParser : AParser<UpdateUserResponse>
	{
	    public UpdateUserParser()
		{
            _request = new RestRequest("updateUser.php", Method.POST);
		}
	}
}
