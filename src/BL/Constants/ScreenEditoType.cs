namespace Cybebex.BL.Constants
{
	/// <summary>
	/// Editorial pages, by the id the URLs give (edito:N).
	/// </summary>
	public enum ScreenEditoType
	{
		/// <summary>
		/// Numbering starts at 1; no member has the value 0.
		/// </summary>
		CommunityRun = 1,
		ScoringAndStatus = 2,
		TermsAndConditions = 3,
		Help = 4,
		AboutCTApp = 5
	}
}
