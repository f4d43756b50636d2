/*
 * Event payload listing the highlighted cities as CityShort entries.
 */
using System;
using System.Collections.Generic;
using Cybebex.SAL.Responses;

namespace Cybebex.BL {
	public class HighlightedCitiesEventArgs : EventArgs {
		public HighlightedCitiesEventArgs() {
		}

		public List<CityShort> Cities {
			get;
			set;
		}
	}
}
