namespace Cybebex
{
	/// <summary>
	/// Debug.
	/// </summary>
	public class Debug
	{
		/// <summary>
		/// Log the specified message.
		/// </summary>
		/// <param name='message'>
		/// Message.
		/// </param>
		public static void Log(string message)
		{
			// Writes at debug priority under one fixed tag, so logcat can filter by it.
			Android.Util.Log.Debug("cybebex", message);
		}
	}
}
