/*
 * Event payload that carries the loaded city.
 */
using System;

namespace Cybebex.BL {
	public class GetCityEventArgs : EventArgs {
		public GetCityEventArgs() {
		}

		public CityData City { get; set; }
	}
}
