// Stand-in for Mono.Android's Android.Views input types: MotionEvent, KeyEvent, Keycode, gravity flags,
// GestureDetector and the soft keyboard (Android.Views.InputMethods).
using System;
using Android.Content;

namespace Android.Views
{
	public enum MotionEventActions { Down = 0, Up = 1, Move = 2 }

	public sealed class MotionEvent : global::Java.Lang.Object
	{
		readonly float _x, _y;
		MotionEvent(MotionEventActions action, float x, float y) { Action = action; _x = x; _y = y; }
		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
		{
			// downTime, eventTime and metaState are dropped, and RawX equals GetX() here, where
			// the real MotionEvent keeps them and gives screen coordinates for RawX.
			return new MotionEvent(action, x, y);
		}
		public MotionEventActions Action { get; private set; }
		public float GetX() { return _x; }
		public float GetY() { return _y; }
		public float RawX { get { return _x; } }
	}

	public enum Keycode { Unknown = 0, Back = 4, Menu = 82 }
	public enum KeyEventActions { Down = 0, Up = 1 }

	public class KeyEvent : global::Java.Lang.Object
	{
		/// <summary>
		/// The action and key code are dropped; the real KeyEvent keeps them for its Action and
		/// KeyCode.
		/// </summary>
		public KeyEvent(KeyEventActions action, Keycode code) { }
	}

	[Flags]
	public enum GravityFlags
	{
		CenterHorizontal = 1, Center = 17
	}

	// Tells a listener about presses and double taps (a second tap within 300 ms).
	public class GestureDetector : global::Java.Lang.Object
	{
		readonly IOnGestureListener _listener;
		long _lastUp = long.MinValue / 2;

		public GestureDetector(Context context, IOnGestureListener listener) { _listener = listener; }

		public bool OnTouchEvent(MotionEvent e)
		{
			long now = Environment.TickCount64;
			if (e.Action == MotionEventActions.Down)
			{
				bool handled = _listener.OnDown(e);
				if (now - _lastUp <= 300 && _listener is IOnDoubleTapListener d)
				{
					_lastUp = long.MinValue / 2;
					return d.OnDoubleTap(e) | handled;
				}
				return handled;
			}
			if (e.Action == MotionEventActions.Up) _lastUp = now;
			return false;
		}

		public interface IOnGestureListener : global::Android.Runtime.IJavaObject
		{
			bool OnDown(MotionEvent e);
		}

		public interface IOnDoubleTapListener : global::Android.Runtime.IJavaObject
		{
			bool OnDoubleTap(MotionEvent e);
		}

		public class SimpleOnGestureListener : global::Java.Lang.Object, IOnGestureListener, IOnDoubleTapListener
		{
			public virtual bool OnDown(MotionEvent e) { return false; }
			public virtual bool OnDoubleTap(MotionEvent e) { return false; }
		}
	}

	public enum WindowFeatures { NoTitle = 1 }

	// The window of an activity or dialog: its decor view holds the content view.
	public class Window : global::Java.Lang.Object
	{
		public Window(Context context) { DecorView = new global::Android.Widget.FrameLayout(context); }
		public View DecorView { get; private set; }
		public bool RequestFeature(WindowFeatures featureId) { return true; }
		public void SetBackgroundDrawable(global::Android.Graphics.Drawables.Drawable drawable) { DecorView.SetBackgroundDrawable(drawable); }
		public void SetFormat(global::Android.Graphics.Format format) { }
		public void SetContentView(View view)
		{
			var decor = (ViewGroup)DecorView;
			decor.RemoveAllViews();
			if (view != null)
			{
				if (view.Parent is ViewGroup old) old.RemoveView(view);
				decor.AddView(view, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
			}
		}
	}
}

namespace Android.Views.InputMethods
{
	public enum HideSoftInputFlags { None = 0 }

	public class InputMethodManager : global::Java.Lang.Object
	{
		public bool HideSoftInputFromWindow(global::Android.OS.IBinder windowToken, HideSoftInputFlags flags) { return true; }
	}
}
