/*
 * Event arguments that carry one typed value in Data.
 */
using System;

namespace Cybebex.BL {
	public class UserManagerArgs<T> : EventArgs {
		public T Data { get; set; }
	}
}
