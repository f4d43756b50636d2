namespace Cybebex.Constants
{
	/// <summary>
	/// Kinds of values UUnits converts (given in m, m, s/m, m/s, m and g).
	/// </summary>
	public enum UnitType
	{
		/// <summary>
		/// The implicit values run from 0 to 5, so reordering the members changes any stored
		/// number.
		/// </summary>
		Distance,
		Height,
		Pace,
		Speed,
		Size,
		Weight
	}
}
