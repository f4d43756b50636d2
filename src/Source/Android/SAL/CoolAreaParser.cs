namespace Cybebex.SAL
{
	using RestSharp;
	using Java.Net;


	public class CoolAreaParser : AParser<Responses.CoolArea>
	{
		public CoolAreaParser() 
		{
			_request = new RestRequest("getCoolArea.php", Method.POST);
		}
	}
}
