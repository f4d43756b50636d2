using System;
using Cybebex.SAL.Responses;

namespace Cybebex.BL {
	/// <summary>
	/// Wraps a Trail response for handlers; Trail starts out null.
	/// </summary>
	public class TrailEventArgs : EventArgs {

		public TrailEventArgs() {
		}

		public Trail Trail { get; set; }
	}
}
