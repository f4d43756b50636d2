using System;

namespace Cybebex.BL {
	/// <summary>
	/// Wraps a SAL Spot response for handlers; Spot starts out null.
	/// </summary>
	public class SpotEventArgs : EventArgs {
		public SpotEventArgs() {
		}

		public Cybebex.SAL.Responses.Spot Spot { get; set; }
	}
}
