/*
 * Reports whether the network can be reached by copying the app-wide CybebexAndroid.Connected
 * flag. Start subscribes to the static ConnectionChanged event and checks the state at once,
 * raising OnHostReachabilityChange on each change. Stop unsubscribes.
 */
using System;
using Cybebex.Tools;
using Android.Net;

namespace Cybebex.SAL {
	public class HostReachability {

		public event EventHandler<OnHostReachabilityChangeEventArgs> OnHostReachabilityChange;

		public class OnHostReachabilityChangeEventArgs : EventArgs {
			public bool IsReachable { get; set; }
		}

		private bool _isReachable;
		private string _host;

		public HostReachability(string host) {
			_host = host;
			_init();
		}

		private void _init() {
			Logger.debug(this, "_init");
		}

		public void Start() {
			Logger.info(this, "Start");

			_start();
		}

		public void Stop() {
			Logger.info(this, "Stop");
			_stop();
		}

		private void _start() {
			Logger.debug(this, "_start");

			CybebexAndroid.ConnectionChanged += _onConnectionChange;
			// Raises the event right away with the current state, so handlers must be attached to
			// OnHostReachabilityChange before Start is called.
			_onConnectionChange (this, EventArgs.Empty);
		}

		private void _onConnectionChange(object sender, EventArgs e) {
			_setIsReachable (CybebexAndroid.Connected);
		}

		private void _stop() {
			Logger.debug(this, "_stop");

			// Until Stop runs, the static event keeps a reference to this instance.
			CybebexAndroid.ConnectionChanged -= _onConnectionChange;
		}

		private void _setIsReachable(bool isReachable) {
			_isReachable = isReachable;

			OnHostReachabilityChange (this, new OnHostReachabilityChangeEventArgs() { IsReachable = _isReachable });
		}
		
		public bool IsReachable {
			get { return _isReachable; }
		}

	}
}
