/*
 * Event data for a page change: the page, a back-stack flag and an Android Bundle of arguments.
 */
using System;

namespace Cybebex.Utils
{
	public class OnPageChangeArgs : EventArgs
	{
		public string Page { get; set; }
		public bool addToBackStack { get; set; }
		public Android.OS.Bundle args { get; set; }
	}
}
