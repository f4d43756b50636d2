// Stand-in for Mono.Android's Android.Text: the event arguments of TextView text changes.
using System;

namespace Android.Text
{
	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs(string text) { Text = text; }
		public string Text { get; private set; }
	}
}
