/*
 * Parser typed on TranslationListResponse; its constructor sets the request to a POST to
 * getTranslations.php.
 */
namespace Cybebex.SAL
{
	using RestSharp;

	public class TranslationsParser : AParser<Responses.TranslationListResponse>
	{
		public TranslationsParser () 
		{
			_request = new RestRequest("getTranslations.php", Method.POST);
		}
	}
}
