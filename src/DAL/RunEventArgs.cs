/*
 * Carries the results of run operations to event subscribers. Each raiser fills only the
 * properties it needs: the success event leaves Error unset, and the error events set only Error.
 */
using System;
using System.Collections.Generic;
using Cybebex.SAL.Responses;
using Cybebex.BL.Constants;
  
namespace Cybebex.DAL
{
	public class RunEventArgs : EventArgs
	{
		public RunEventArgs ()
		{
		}

		public int IdRun{
			get;
			set;
		}

		public bool CanBeExpert{
			get;
			set;
		}

		public UserStatus UserStatus {
			get;
			set;
		}

		public int NumPoints { get; set; }
		public List<int> DiscoveredSpots { get; set; }

		public ResponseError Error{
			get;
			set;
		}
	}
}
