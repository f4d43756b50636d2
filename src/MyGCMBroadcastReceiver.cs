/*
 * Receives Google Cloud Messaging broadcasts for message, registration and retry intents, and
 * answers each one by showing a short toast.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Cybebex;
using Cybebex.Utils;
using Cybebex.BL;
using Android.Widget;

namespace Cybebex
{
	/// <summary>
	/// Only senders that hold the c2dm SEND permission can deliver to this receiver, and each
	/// filter is limited to a single category.
	/// </summary>
	[BroadcastReceiver(Permission = "com.google.android.c2dm.permission.SEND")]
	[IntentFilter(new[] { "com.google.android.c2dm.intent.RECEIVE" }, Categories = new[] { "com.lanrelor.welvolor" })]
	[IntentFilter(new[] { "com.google.android.c2dm.intent.REGISTRATION" }, Categories = new[] { "com.lanrelor.welvolor" })]
	[IntentFilter(new[] { "com.google.android.gcm.intent.RETRY" }, Categories = new[] { "com.lanrelor.welvolor" })]
	public class MyGCMBroadcastReceiver : BroadcastReceiver
	{
		const string TAG = "PushHandlerBroadcastReceiver";

		public override void OnReceive (Context context, Intent intent)
		{
			Toast.MakeText (context, "Received intent!", ToastLength.Short).Show ();
		}
	}
}
