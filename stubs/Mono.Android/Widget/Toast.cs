// Stand-in for Mono.Android's Toast: a shown toast is recorded for the next screen dump.
using Android.Content;

namespace Android.Widget
{
	public enum ToastLength { Short = 0, Long = 1 }

	public class Toast : global::Java.Lang.Object
	{
		readonly string _text;
		Toast(string text) { _text = text; }

		public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast(text); }

		public void Show() { global::Android.Device.Screen.Record("toast: " + _text); }
	}
}
