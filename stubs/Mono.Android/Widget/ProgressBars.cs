// Stand-in for Mono.Android's ProgressBar and SeekBar: a tap on a seek bar drags it to its end, typing a number
// drags it there.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public class ProgressBar : View
	{
		int _progress;

		public ProgressBar(Context context) : base(context) { }
		public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ProgressBar(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		public int Max { get; set; } = 100;

		public int Progress
		{
			get { return _progress; }
			set { SetProgress(value, false); }
		}

		internal virtual void SetProgress(int value, bool fromUser)
		{
			CheckThread();
			_progress = Math.Max(0, Math.Min(Max, value));
		}

	}

	public class SeekBar : ProgressBar
	{
		public SeekBar(Context context) : base(context) { }
		public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public SeekBar(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		public class ProgressChangedEventArgs : EventArgs
		{
			public ProgressChangedEventArgs(int progress) { Progress = progress; }
			public int Progress { get; private set; }
		}

		public class StopTrackingTouchEventArgs : EventArgs
		{
			public StopTrackingTouchEventArgs() { }
		}

		public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
		public event EventHandler<StopTrackingTouchEventArgs> StopTrackingTouch;

		internal override void SetProgress(int value, bool fromUser)
		{
			int old = Progress;
			base.SetProgress(value, fromUser);
			if (Progress != old) ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(Progress));
		}

		internal override string DumpState() { return base.DumpState() + " progress=" + Progress + "/" + Max; }

		public override bool OnTouchEvent(MotionEvent e)
		{
			if (!Enabled) return false;
			if (e.Action == MotionEventActions.Up) PerformClick();
			return true;
		}

		// The user drags the thumb from where it is towards the end and lets go.
		public override bool PerformClick()
		{
			global::Android.OS.Looper.CheckMainThread();
			if (!Enabled) return false;
			Drag(Max);
			base.PerformClick();
			return true;
		}

		// The user drags the thumb from where it is to `to`, step by step, and lets go; the drag stops where the
		// app moves the thumb itself.
		internal void Drag(int to)
		{
			to = Math.Max(0, Math.Min(Max, to));
			int step = to > Progress ? 1 : -1;
			for (int p = Progress + step; Progress != to && Progress == p - step; p += step) SetProgress(p, true);
			StopTrackingTouch?.Invoke(this, new StopTrackingTouchEventArgs());
		}
	}
}
