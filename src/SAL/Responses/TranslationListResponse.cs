/*
 * Response type carrying TranslationItem entries together with a Tms value.
 */
namespace Cybebex.SAL.Responses
{
	using System.Collections.Generic;

	public class TranslationListResponse : AResponse
	{
		public List<TranslationItem> translations { get; set; }
		public int Tms { get; set; }
	}
}
