using System;
using Cybebex.DL;

namespace Cybebex.BL {
	/// <summary>
	/// Base of the engine's managers: Init() starts them, Ready (or Error) tells the engine when they are done.
	/// </summary>
	public abstract class ADataManager {
		protected CybebexDatabase _database;
		protected bool _isFullyInitialized;

		/// <summary>
		/// Empty default handlers keep Ready and Error non-null, so OnReady and OnError can raise
		/// them without a null check.
		/// </summary>
		public event EventHandler Ready = delegate {};
		public event EventHandler Error = delegate {};

		protected ADataManager(CybebexDatabase database) {
			_database = database;
		}

		public bool IsFullyInitialized {
			get {
				return _isFullyInitialized;
			}
		}

		public abstract void Init();

		protected void OnReady(EventArgs e) {
			Ready(this, e);
		}

		protected void OnError(EventArgs e) {
			Error(this, e);
		}
	}
}
