/*
 * One screen item: a ScreenEditoItemType beside Url, Text, Title and Subtitle strings.
 */
namespace Cybebex.SAL.Responses
{
	using Cybebex.BL.Constants;

	public class ScreenEditoItem
	{
		public ScreenEditoItemType Type { get; set; }
		public string Url { get; set; }
		public string Text { get; set; }
		public string Title { get; set; }
		public string Subtitle { get; set; }
	}
}
