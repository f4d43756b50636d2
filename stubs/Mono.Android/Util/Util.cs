// Stand-in for Mono.Android's Android.Util: attribute sets handed to view constructors, Log, display
// metrics of the fixed 480x800 screen, text size units and AndroidRuntimeException.
namespace Android.Util
{
	// The app's views take it in their constructors but read no attribute from it.
	public interface IAttributeSet : global::Android.Runtime.IJavaObject { }

	internal sealed class XmlAttributeSet : global::Java.Lang.Object, IAttributeSet { }

	public static class Log
	{
		static int Write(string level, string tag, string msg)
		{
			System.Diagnostics.Debug.WriteLine(level + "/" + tag + ": " + msg);
			return 0;
		}
		public static int Debug(string tag, string msg) { return Write("D", tag, msg); }
		public static int Info(string tag, string msg) { return Write("I", tag, msg); }
		public static int Error(string tag, string msg) { return Write("E", tag, msg); }
		public static int Error(string tag, string format, params object[] args) { return Write("E", tag, string.Format(format, args)); }
	}

	public class DisplayMetrics : global::Java.Lang.Object
	{
		public int WidthPixels { get; set; } = 480;
		public int HeightPixels { get; set; } = 800;
		public float Density { get; set; } = 1.5f;
	}

	public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2 }

	public class AndroidRuntimeException : global::System.Exception
	{
		public AndroidRuntimeException(string message) : base(message) { }
	}
}
