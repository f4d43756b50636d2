/*
 * A slide-to-unlock control. Initialize inflates the layout and sets the translated title and a
 * seek bar running from 0 to 100. Reaching 95 raises OnUnlocked and snaps the bar to 0, and
 * letting go below 95 also snaps it back. Dispose unhooks both seek bar handlers and drops
 * OnUnlocked's subscribers.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Cybebex.BL;

namespace Cybebex
{
	/// <summary>Slide to unlock: a seek bar that raises OnUnlocked once pushed to its end.</summary>
	public class SliderUnlock : RelativeLayout
	{
		private const int UNLOCK_AT = 95;

		private SeekBar _seekBar;

		public event EventHandler OnUnlocked;

		public SliderUnlock(Context context) : base(context)
		{
			Initialize(context);
		}

		public SliderUnlock(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize(context);
		}

		private void Initialize(Context context)
		{
			LayoutInflater li = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
			var view = li.Inflate(Resource.Layout.SliderUnlockLayout, this);
			view.FindViewById<TextView>(Resource.Id.UnlockTitle).Text = TranslationManager.GetTranslation("run-slidetounlock", "SLIDE TO UNLOCK");
			_seekBar = view.FindViewById<SeekBar>(Resource.Id.UnlockSeekBar);
			_seekBar.Max = 100;
			_seekBar.ProgressChanged += _onProgressChanged;
			_seekBar.StopTrackingTouch += _onStopTracking;
		}

		private void _onProgressChanged(object sender, SeekBar.ProgressChangedEventArgs e)
		{
			if (e.Progress >= UNLOCK_AT)
			{
				// Resetting first fires ProgressChanged once more with 0, which is below the
				// threshold, so the reset itself does not raise OnUnlocked again.
				_seekBar.Progress = 0;
				if (OnUnlocked != null)
					OnUnlocked(this, EventArgs.Empty);
			}
		}

		private void _onStopTracking(object sender, SeekBar.StopTrackingTouchEventArgs e)
		{
			// A release at 94 snaps the bar back; at 95 the progress handler has already reset it.
			if (_seekBar.Progress < UNLOCK_AT)
				_seekBar.Progress = 0;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _seekBar != null)
			{
				_seekBar.ProgressChanged -= _onProgressChanged;
				_seekBar.StopTrackingTouch -= _onStopTracking;
				_seekBar = null;
				OnUnlocked = null;
			}
			base.Dispose(disposing);
		}
	}
}
