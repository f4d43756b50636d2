/*
 * Parser typed on SaveRunResponse; its constructor sets the request to a POST to saveRun.php.
 */
using RestSharp;
using Cybebex.SAL.Responses;

namespace Cybebex.SAL
{
	public class SaveRunParser : AParser<SaveRunResponse>
	{
	    public SaveRunParser()
		{
            _request = new RestRequest("saveRun.php", Method.POST);
		}
	}
}
