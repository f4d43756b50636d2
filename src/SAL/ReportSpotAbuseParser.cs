/*
 * Sets up a POST to reportSpotAbuse.php, parsed as ReportSpotAbuseResponse.
 */
namespace Cybebex.SAL
{
	using RestSharp;

	public class ReportSpotAbuseParser : AParser<Responses.ReportSpotAbuseResponse>
	{
		public ReportSpotAbuseParser () 
		{
			_request = new RestRequest("reportSpotAbuse.php", Method.POST);
		}
	}
}
