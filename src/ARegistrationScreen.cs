using System;

namespace Cybebex
{
	public abstract class ARegistrationScreen : ACybebexScreen
	{
		protected bool _isBlurredBackground = true;

		protected ARegistrationScreen () : base()
		{
		}
		/// <summary>
		/// Builds now if items are fetched, else waits for the items-added event.
		/// </summary>
		protected void _initEditosSlides(Android.Views.View v)
		{
			if (AppSessionData.EditoSlidesItems != null)
			{
				// ready, we can load background 
				_buildEditoSlides (v);
			}
			else
			{
				// listen for data fetching
				AppSessionData.EditoSlidesItemsAdded += _onEditoSlidesItemsAdded;
			}
			// set background option
			AppSessionData.IsEditoSlideBackgroundBlurred = _isBlurredBackground;
		}

		protected virtual void _buildEditoSlides (Android.Views.View v)
		{ }

		void _onEditoSlidesItemsAdded (object sender, System.EventArgs e)
		{
			// data fetched, we can load background 
			_buildEditoSlides (View);
		}

		#region [Android lifecycle]


		public override void  OnDestroy ()
		{
			// Unsubscribe so a destroyed screen is not rebuilt when items arrive.
			AppSessionData.EditoSlidesItemsAdded -= _onEditoSlidesItemsAdded;
			base.OnDestroy ();
		}
		public override void OnHiddenChanged (bool hidden)
		{
			base.OnHiddenChanged (hidden);
			// The blur flag is shared, so a screen shown again restores its own value.
			if (hidden == false) // will be resumed , not paused
				AppSessionData.IsEditoSlideBackgroundBlurred = _isBlurredBackground;
		}
		#endregion
	}
}
