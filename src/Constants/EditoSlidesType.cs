namespace Cybebex.Constants
{
	/// <summary>
	/// Sets of editorial slides, by the number the URLs give (editoSlide:N).
	/// </summary>
	public enum EditoSlidesType
	{
		/// <summary>
		/// These numbers come from the URLs and must not be renumbered.
		/// </summary>
		FirstTime = 1,
		Register = 3
	}
}
