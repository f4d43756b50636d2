/*
 * Event payload that carries a CityEdito2Response.
 */
using System;
using Cybebex.SAL.Responses;

namespace Cybebex.BL {
	public class CityEditoEventArgs : EventArgs {

		public CityEditoEventArgs() {
		}

		public CityEdito2Response CityEdito { get; set; }
	}
}
