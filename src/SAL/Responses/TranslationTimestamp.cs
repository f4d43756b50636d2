/*
 * A language Code and Name paired with its Tms value.
 */
namespace Cybebex.SAL.Responses
{
	public class TranslationTimestamp
	{
		public string Code { get; set; }
		public string Name { get; set; }
		public int Tms { get; set; }
	}
}
