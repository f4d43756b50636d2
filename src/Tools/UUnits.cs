/*
 * Turns a raw value into display text in the current user's unit system, which DistanceUnit
 * selects. The UnitType picks the factor, and the result is a UnitValue of rounded text and a unit
 * label.
 */
using Cybebex.BL;
using Cybebex.BL.Constants;
using Cybebex.Constants;

namespace Cybebex.Tools
{
	public class UUnits
	{
		/// <summary>
		/// Converts a value given in m (Distance, Height, Size), s/m (Pace), m/s (Speed) or g (Weight)
		/// to the user's unit system.
		/// </summary>
		public static UnitValue GetValueInLocalSystem(float value, UnitType type, int decimalPlaces = 2)
		{
			bool metric = WelvoLorEngine.Instance.UserManager.User.DistanceUnit == UnitSystem.Metric;
			double result;
			string unit;

			switch(type)
			{
				case UnitType.Distance:
					result = metric ? value / 1000.0 : value / 1609.344;
					unit = metric ? "km" : "mi";
					break;
				case UnitType.Pace:
					// A pace of 0.3 s/m gives 0.3 × 1000 / 60 = 5.00 min/km, or 0.3 × 1609.344 /
					// 60 ≈ 8.05 min/mi.
					result = metric ? value * 1000.0 / 60 : value * 1609.344 / 60;
					unit = metric ? "min/km" : "min/mi";
					break;
				case UnitType.Speed:
					result = metric ? value * 3.6 : value * 2.2369363;
					unit = metric ? "km/h" : "mph";
					break;
				case UnitType.Weight:
					result = metric ? value / 1000.0 : value / 453.59237;
					unit = metric ? "kg" : "lb";
					break;
				default:
					// Any other type, Height and Size included, is treated as metres: 2 m gives
					// 6.56 ft.
					result = metric ? value : value * 3.2808399;
					unit = metric ? "m" : "ft";
					break;
			}

			return new UnitValue() { Value = result.ToString("F" + decimalPlaces), Unit = unit };
		}
	}
}
