/*
 * One translation entry held in the two strings k and v.
 */
namespace Cybebex.SAL.Responses
{
	public class TranslationItem
	{
		public string k { get; set; }
		public string v { get; set; }
	}
}
