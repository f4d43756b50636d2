/*
 * Response type carrying a list of ScreenEditoItem entries.
 */
namespace Cybebex.SAL.Responses
{
	using System.Collections.Generic;

	public class ScreenEdito : AResponse
	{
		public List<ScreenEditoItem> Items { get; set; }
	}
}
