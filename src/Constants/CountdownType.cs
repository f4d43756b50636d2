namespace Cybebex.Constants
{
	/// <summary>
	/// Countdown before a run starts; the value is its length in seconds.
	/// </summary>
	public enum CountdownType
	{
		Immediately = 0,
		/// <summary>
		/// CountDownDialog repeats its animation seconds minus one times, so 3 gives 2 repeats.
		/// </summary>
		ThreeSecs = 3,
		FiveSecs = 5,
		TenSecs = 10
	}
}
