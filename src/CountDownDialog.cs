/*
 * Shows a countdown popup whose number drops once per second, driven by a repeating ValueAnimator,
 * and raises a start event when the count runs out. OnCreateView sets the repeat count from the
 * user's countdown setting. OnResume builds and starts the animator. Each repeat lowers the shared
 * counter and redraws the number. The end of the animation and both buttons all go through _hide,
 * which raises one of the two events, detaches the animator and dismisses. OnStop detaches and
 * cancels without raising either event.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.Animation;
using Cybebex.BL;
using Android.Locations;
using Android.Gms.Location;
using Android.Gms.Maps.Model;
using Cybebex.Screens.Run;
using Android.Gms.Maps;
using Android.Graphics;
using Android.Graphics.Drawables;
using Java.Lang;
using Cybebex.Utils;

namespace Cybebex
{
	public class CountDownDialog : DialogFragment
	{

		//fields.
		
		ValueAnimator _animator;

		/// <summary>
		/// Repeats still to run, always one less than the number on screen; the default 2 shows
		/// "3".
		/// </summary>
		int _countValue = 2;

		TextView _countDownTextField; 


		//events.

		public event EventHandler OnRunValidatStart = delegate {};
		public event EventHandler OnRunCancelStart  = delegate {};

		public CountDownDialog ()
		{
			//nothing
		}


		//methods.

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			Dialog.Window.RequestFeature (WindowFeatures.NoTitle);

			// The animator runs RepeatCount + 1 one-second cycles, so FiveSecs stores 4 and shows
			// 5, 4, 3, 2, 1; a type not listed keeps the default of 2.
			switch ( WelvoLorEngine.Instance.UserManager.User.CountdownType ) {
			case Constants.CountdownType.ThreeSecs:
				_countValue = 2;
				break;
			case Constants.CountdownType.FiveSecs:
				_countValue = 4;
				break;
			case Constants.CountdownType.TenSecs:
				_countValue = 9;
				break;
			}

			View view = inflater.Inflate(Resource.Layout.PopupCountDown, container, false);

			_countDownTextField = view.FindViewById<TextView>(Resource.Id.countDown);
			_countDownTextField.Text = ( _countValue + 1 ).ToString ( );


			var topBtn = view.FindViewById<ImageButton>(Resource.Id.topButton);
			// The top button cancels the start, and the bottom button starts the run at once.
			topBtn.Click += ( object sender, EventArgs ea ) => {
				_hide( false );
			};

			var botBtn = view.FindViewById<Button>(Resource.Id.botButton);
			botBtn.Click += ( object sender, EventArgs ea ) => {
				_hide( true );
			};

			view.FindViewById<TextView> ( Resource.Id.beginsIn ).Text = TranslationManager.GetTranslation ( "run-popupstart-title", "YOUR RUN WILL START IN" );
            botBtn.Text = TranslationManager.GetTranslation("run-popupstart-start", "START NOW");

			return view;
		}

		public override void OnResume()
		{
			base.OnResume ();

			// Each cycle shrinks the number from scale 1.2 to 0.5.
			_animator = ValueAnimator.OfFloat ( 1.2f, 0.5f);
			_animator.Update += _onAnimationUpdate;
			_animator.AnimationEnd += _onAnimationEnd;
			_animator.AnimationRepeat += _onAnimationRepeat;
			_animator.RepeatCount = _countValue;
			_animator.SetDuration ( 1000 );
			_animator.Start();
		}
		private void _onAnimationRepeat (object sender, EventArgs e)
		{
			// For ThreeSecs: it starts at 2 and shows 3; the first repeat gives 1 and shows 2; the
			// second gives 0 and shows 1; then AnimationEnd fires.
			_countValue--;
			_countDownTextField.Text = ( _countValue + 1 ).ToString ( );
		}
		private void _onAnimationEnd (object sender, EventArgs e)
		{
			_hide ( true );
		}

		private void _hide( bool startRun )
		{
			if( startRun ) {
				OnRunValidatStart(this, EventArgs.Empty);
			}else{
				OnRunCancelStart(this, EventArgs.Empty);
			}

			// The animator is null if this runs before OnResume or after OnStop. The handlers are
			// detached before Cancel because Cancel sends an end notification, which would
			// otherwise call _hide again and raise a second event.
			if ( _animator != null )
			{
				_animator.Update -= _onAnimationUpdate;
				_animator.AnimationEnd -= _onAnimationEnd;
				_animator.AnimationRepeat -= _onAnimationRepeat;
				_animator.Cancel ( );
			}
			Dismiss ();
		}


		void _onAnimationUpdate (object sender, ValueAnimator.AnimatorUpdateEventArgs e)
		{
			var alpha = (float)e.Animation.AnimatedValue;
			_countDownTextField.Alpha = alpha * 255;
			_countDownTextField.ScaleX = _countDownTextField.ScaleY = alpha;
		}

		public override void OnStop()
		{
			base.OnStop();
			if ( _animator != null )
			{
				_animator.Update -= _onAnimationUpdate;
				_animator.AnimationEnd -= _onAnimationEnd;
				_animator.AnimationRepeat -= _onAnimationRepeat;
				_animator.Cancel ( );
			}
			// Set to null so a later _hide skips the block above; OnResume builds a fresh
			// animator.
			_animator = null;
		}
	}
}
