// Stand-in for Mono.Android's Android.Animation (property animators): an animator ends at once; its
// update, repeat and end callbacks run on the UI thread right after Start(), with the end value.
using System;
using System.Reflection;

namespace Android.Animation
{
	// Animations end at once here: an interpolator changes nothing.
	public interface ITimeInterpolator : global::Android.Runtime.IJavaObject { }

	public abstract class Animator : global::Java.Lang.Object
	{
		public interface IAnimatorListener : global::Android.Runtime.IJavaObject
		{
			void OnAnimationCancel(Animator animation);
			void OnAnimationEnd(Animator animation);
			void OnAnimationRepeat(Animator animation);
			void OnAnimationStart(Animator animation);
		}

		public event EventHandler AnimationEnd;
		public event EventHandler AnimationRepeat;

		internal bool Cancelled;

		public virtual void Start()
		{
			Cancelled = false;
			new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper).Post(Run);
		}

		void Run()
		{
			if (Cancelled) return;
			Play();
			if (Cancelled) return;
			AnimationEnd?.Invoke(this, EventArgs.Empty);
		}

		internal virtual void Play() { }

		internal void Repeated() { AnimationRepeat?.Invoke(this, EventArgs.Empty); }

		/// <summary>
		/// Cancel only sets a flag here, so AnimationEnd is skipped; Android's cancel calls the
		/// cancel callbacks and then the end callbacks of a running animation.
		/// </summary>
		public virtual void Cancel() { Cancelled = true; }
	}

	public class ValueAnimator : Animator
	{
		object[] _values;

		public static ValueAnimator OfFloat(params float[] values) { return new ValueAnimator { _values = Box(values) }; }
		public static ValueAnimator OfInt(params int[] values) { return new ValueAnimator { _values = Box(values) }; }

		internal static object[] Box<T>(T[] values) { return Array.ConvertAll(values, v => (object)v); }
		internal void SetValues(object[] values) { _values = values; }

		public int RepeatCount { get; set; }
		public object AnimatedValue { get; private set; }

		public class AnimatorUpdateEventArgs : EventArgs
		{
			public AnimatorUpdateEventArgs(ValueAnimator animation) { Animation = animation; }
			public ValueAnimator Animation { get; private set; }
		}

		public event EventHandler<AnimatorUpdateEventArgs> Update;

		public ValueAnimator SetDuration(long duration) { return this; }

		internal override void Play()
		{
			// A RepeatCount of -1 means infinite on Android, but here it runs no round, so no
			// update happens and AnimatedValue is never set.
			for (int round = 0; round <= RepeatCount && !Cancelled; round++)
			{
				if (round > 0) Repeated();
				if (Cancelled) return;
				AnimatedValue = _values[_values.Length - 1];
				OnValue(AnimatedValue);
				Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
			}
		}

		internal virtual void OnValue(object value) { }
	}

	public sealed class ObjectAnimator : ValueAnimator
	{
		global::Java.Lang.Object _target;
		string _property;

		public static ObjectAnimator OfFloat(global::Java.Lang.Object target, string propertyName, params float[] values)
		{
			var a = new ObjectAnimator { _target = target, _property = propertyName };
			a.SetValues(Box(values));
			return a;
		}

		// Sets the property by its setter: a C# property or a method set<Name> (as [Export] ones are).
		internal override void OnValue(object value)
		{
			if (_target == null) return;
			string name = char.ToUpperInvariant(_property[0]) + _property.Substring(1);
			var t = _target.GetType();
			var p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			if (p != null && p.CanWrite) { p.SetValue(_target, Convert.ChangeType(value, p.PropertyType)); return; }
			foreach (var m in t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
				if (string.Equals(m.Name, "set" + name, StringComparison.OrdinalIgnoreCase) && m.GetParameters().Length == 1)
				{
					m.Invoke(_target, new[] { Convert.ChangeType(value, m.GetParameters()[0].ParameterType) });
					return;
				}
		}
	}
}
