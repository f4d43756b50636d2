/*
 * A loading banner that starts above its own top edge and slides down into view or back up. Offset
 * adds extra upward distance. Show and Hide animate TranslationY between 0 and minus (Height +
 * Offset), and a new animation always cancels the one still running.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Widget;
using Android.Animation;
using Android.Views;
using Cybebex.BL;

namespace Cybebex.Screens
{
	public class LoadingScreen : FrameLayout
	{	
		private int _offset;
		private ViewPropertyAnimator _animator;
		private float _end;

		public LoadingScreen (Context context) : base (context)
		{
			Initialize(context);
		}
		public LoadingScreen (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Initialize(context);
		}	
		public LoadingScreen (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			Initialize(context);
		}
		
		public int Offset
		{
			get
			{
				return _offset;
			}
			
			set
			{
				_offset = value;
				// The base position is 30 dp above the parent top plus Offset dp. At density 2
				// with Offset 10 that gives -(60 + 20) = -80 px.
				int height = (int)(30 * Resources.DisplayMetrics.Density);
				this.SetY((height + (_offset * Resources.DisplayMetrics.Density)) * -1);
			}
		}
		
		private void Initialize (Context context)
		{
			var li = (LayoutInflater) context.GetSystemService(Context.LayoutInflaterService);
			var inf = li.Inflate(Resource.Layout.loadingscreen, this);

			inf.FindViewById<TextView>(Resource.Id.loadingtext).Text = TranslationManager.GetTranslation("global-loading","Loading. Please wait.");

			// _offset is still 0 here, so the starting Y is only -30 dp.
			int height = (int)(30 * Resources.DisplayMetrics.Density);
			this.SetY((height + (_offset * Resources.DisplayMetrics.Density)) * -1);
		}
		
		public void Show()
		{	
			Animator(-1, 0);
		}
		
		public void Hide()
		{	
			Animator(0, -1);
		}
		
		/// <summary>
		/// Places the view at the last target set by Animator without animating; AnimatorListener
		/// calls it when an animation ends.
		/// </summary>
		public void Complete()
		{
			this.SetY((Height + Offset) * _end);
		}
		
		/// <summary>
		/// start is not used. The animation runs from the current translation to (Height + Offset)
		/// * end, so end 0 shows the banner and end -1 moves it up by its own height plus Offset.
		/// </summary>
		private void Animator(float start, float end)
		{
			// Cancelling the running animator first keeps two translations from competing over the
			// same property.
			if(_animator != null) {
				_animator.SetListener(null);
				_animator.Cancel();
				_animator.Dispose();
				_animator = null;
			}
			
			_end = end;
			
			_animator = this.Animate();
			_animator.TranslationY((Height + Offset) * _end).SetDuration(250L).Start();
		}
		
		protected override void Dispose (bool disposing)
		{
			if(disposing && _animator != null) {
				_animator.SetListener(null);
				_animator.Cancel();
				_animator.Dispose();
				_animator = null;
			}
			
			base.Dispose (disposing);
		}

		public class AnimatorListener : Java.Lang.Object, Android.Animation.Animator.IAnimatorListener
		{	
			private LoadingScreen _target;
			
			public AnimatorListener (LoadingScreen target) : base()
			{
				_target = target;
			}
			
			public void OnAnimationCancel (Android.Animation.Animator animation)
			{}
			
			public void OnAnimationEnd (Android.Animation.Animator animation)
			{
				_target.Complete();
			}
			
			public void OnAnimationRepeat (Android.Animation.Animator animation)
			{}

			public void OnAnimationStart (Android.Animation.Animator animation)
			{}
		}
	}
}
