using System;
using Cybebex.BL.Constants;

namespace Cybebex.BL {
	/// <summary>
	/// Reports a registration status and the runner count after a toggle.
	/// </summary>
	public class ToggleCommunityRunEventArgs : EventArgs {
		public ToggleCommunityRunEventArgs() {
		}

		public CommunityRunRegistrationStatus Status { get; set; }
		public int RegisteredRunners { get; set; }
	}
}
