/*
 * The launcher activity, fixed to portrait with no title bar, that shows the splash layout and
 * reports its resume and pause to CybebexAndroid.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Math = System.Math;
using Uri = Android.Net.Uri;
using Cybebex.BL;
using Android.Webkit;
using Xamarin;
namespace Cybebex
{
	[Activity (Label = "Running", MainLauncher = true, Theme="@android:style/Theme.NoTitleBar", ScreenOrientation=ScreenOrientation.Portrait)]
	public class SplashActivity : Activity
	{
		public SplashActivity ()
		{
		}
		protected override void OnCreate (Bundle bundle)
		{
			// Insights is set up before base.OnCreate, so it is ready before the rest of the
			// activity starts.
			Insights.Initialize("YOUR_INSIGHTS_API_KEY", this, false);
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.splash);
		}
		protected override void OnResume ()
		{
			base.OnResume ();
			CybebexAndroid.ActivityResumed ();
		}
		protected override void OnPause ()
		{
			base.OnPause ();
			CybebexAndroid.ActivityPaused ();
			// Finishing on pause takes the splash off the back stack, so Back never returns to it.
			Finish ();
		}
		void _onUnlock(object sender, System.EventArgs e){

			Console.WriteLine ("U NLOCK");

		}
		
	}
}
