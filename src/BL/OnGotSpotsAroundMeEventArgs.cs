/*
 * Event payload with the list of spots found around the user.
 */
using System;
using System.Collections.Generic;

namespace Cybebex.BL {
	public class OnGotSpotsAroundMeEventArgs : EventArgs {

		public OnGotSpotsAroundMeEventArgs() {
		}

		public List<SpotData> Spots {get;set;}
	}
}
