/*
 * Lets the same picture be shown plain or blurred. _update keeps the latest bitmap and drops the
 * cached blur, and SetIsBlurred switches mode and shows the picture again. _show blurs each bitmap
 * at most once, waiting for the blur, and posts the result to the view.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Cybebex.Utils;

namespace Cybebex
{
	/// <summary>The registration's slide background, shown sharp or blurred.</summary>
	public class RegistrationBackgroundImage : EditoSlideBackgroundImage
	{
		private const int BLUR_RADIUS = 12;

		private bool _isBlurred;
		private Bitmap _bitmap;
		private Bitmap _blurred;

		public RegistrationBackgroundImage(Context context) : base(context)
		{
		}

		public RegistrationBackgroundImage(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public RegistrationBackgroundImage(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
		}

		public void SetIsBlurred(bool blurred)
		{
			// When the mode is unchanged there is nothing to redraw.
			if (_isBlurred == blurred)
				return;
			_isBlurred = blurred;
			if (_bitmap != null)
				_show(_bitmap);
		}

		protected override void _update(Bitmap bitmap)
		{
			_bitmap = bitmap;
			_blurred = null;
			_show(bitmap);
		}

		private async void _show(Bitmap bitmap)
		{
			if (!_isBlurred)
			{
				base._update(bitmap);
				return;
			}
			if (_blurred == null)
			{
				var blurred = await DisplayUtils.GetBlurryResizedImageAsync(bitmap, BLUR_RADIUS);
				// A newer bitmap arrived during the blur, so this result is stale and is dropped.
				if (bitmap != _bitmap)
					return;
				_blurred = blurred;
			}
			// Mode and bitmap are checked again on the UI thread, since either may change before
			// the posted action runs.
			Post(() => {
				if (_isBlurred && bitmap == _bitmap)
					base._update(_blurred);
			});
		}
	}
}
