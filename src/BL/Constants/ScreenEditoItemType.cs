namespace Cybebex.BL.Constants
{
	/// <summary>
	/// Kinds of editorial rows; also the list's view types, so they stay within 0..3.
	/// </summary>
	public enum ScreenEditoItemType
	{
		/// <summary>
		/// A member past Title would leave the 0..3 range stated above.
		/// </summary>
		Image = 0,
		Link = 1,
		Paragraph = 2,
		Title = 3
	}
}
