// Stand-in for Mono.Android's view animations (Android.Views.Animations and ViewPropertyAnimator):
// an animation ends at once; its start and end listeners run on the UI thread right after it is started.
using System;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;

namespace Android.Views
{
	public class ViewPropertyAnimator : global::Java.Lang.Object
	{
		readonly View _view;
		global::Android.Animation.Animator.IAnimatorListener _listener;
		Action _apply;
		bool _cancelled;

		internal ViewPropertyAnimator(View view) { _view = view; }

		ViewPropertyAnimator Then(Action a) { _apply += a; return this; }
		public ViewPropertyAnimator TranslationY(float value) { return Then(() => _view.TranslationY = value); }
		public ViewPropertyAnimator SetDuration(long duration) { return this; }
		public ViewPropertyAnimator SetInterpolator(global::Android.Animation.ITimeInterpolator interpolator) { return this; }
		public ViewPropertyAnimator SetListener(global::Android.Animation.Animator.IAnimatorListener listener) { _listener = listener; return this; }

		public void Start()
		{
			_cancelled = false;
			var apply = _apply;
			_apply = null;
			_view.Post(() =>
			{
				if (_cancelled) return;
				var l = _listener;
				// The listener gets null for the animator here; the real ViewPropertyAnimator
				// passes its running Animator.
				l?.OnAnimationStart(null);
				apply?.Invoke();
				l?.OnAnimationEnd(null);
			});
		}

		public void Cancel()
		{
			if (_cancelled) return;
			_cancelled = true;
			// The real Animator follows a cancel with OnAnimationEnd; this stub calls only
			// OnAnimationCancel, even after the animation has ended.
			_listener?.OnAnimationCancel(null);
		}
	}
}

namespace Android.Views.Animations
{
	public class LinearInterpolator : global::Java.Lang.Object, global::Android.Animation.ITimeInterpolator { }

	public abstract class Animation : global::Java.Lang.Object
	{
		bool _cancelled;

		public long Duration { get; set; }
		public long StartOffset { get; set; }
		internal bool FillAfter;

		public class AnimationEndEventArgs : EventArgs { public AnimationEndEventArgs(Animation a) { Animation = a; } public Animation Animation { get; private set; } }

		public event EventHandler<AnimationEndEventArgs> AnimationEnd;

		// Started on a view: ends at once, right after the current UI work.
		internal void RunOn(View view)
		{
			_cancelled = false;
			view.Post(() =>
			{
				if (_cancelled) return;
				if (FillAfter) ApplyEnd(view);
				AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
			});
		}

		internal virtual void ApplyEnd(View view) { }

		internal void Cancel() { _cancelled = true; }
	}

	public class AlphaAnimation : Animation
	{
		readonly float _to;
		public AlphaAnimation(float fromAlpha, float toAlpha) { _to = toAlpha; }
		/// <summary>
		/// The stub sets View.Alpha to the end value; the real AlphaAnimation only alters drawing
		/// and leaves the Alpha property unchanged.
		/// </summary>
		internal override void ApplyEnd(View view) { view.Alpha = _to; }
	}

	// An animation read from Resources/anim/<name>.xml (only its timing matters here).
	sealed class XmlAnimation : Animation { }

	public static class AnimationUtils
	{
		public static Animation LoadAnimation(Context context, int id)
		{
			if (ResourceTable.NameOf(id) == null) throw new Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
			var a = new XmlAnimation();
			string file = System.IO.Path.Combine(ResourceTable.ResourceFolder, "anim", ResourceTable.NameOf(id) + ".xml");
			if (System.IO.File.Exists(file))
			{
				var root = XDocument.Load(file).Root;
				var d = root.Attribute(XName.Get("duration", "http://schemas.android.com/apk/res/android"));
				if (d != null) a.Duration = long.Parse(d.Value);
				var f = root.Attribute(XName.Get("fillAfter", "http://schemas.android.com/apk/res/android"));
				if (f != null) a.FillAfter = f.Value == "true";
			}
			return a;
		}
	}
}
