/*
 * Event payload for adding a spot: the id, error type, picture and spot data.
 */
using System;

namespace Cybebex.BL {
	public class AddSpotEventArgs : EventArgs {

		public AddSpotEventArgs() {
		}

		public int Id { get; set; }

		public ErrorType Error { get; set; }

		public string Picture { get; set; }

		public SpotData Spot {get;set;}
	}
}
