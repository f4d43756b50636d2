/*
 * Hosts the settings screens. It inflates setting_home, sets up the menu bar with a back action,
 * and builds a ScreenManager that maps the s_home and s_profile paths to SettingsHomeFragment and
 * SettingsProfilFragment inside the setting_container_fragment holder. Navigator updates then show
 * the fragment for each path. The manager is disposed when the activity is destroyed.
 */
using System;
using Android.App;
using Android.OS;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Content;
using Android.Runtime;
using Cybebex.Screens;
using Cybebex.BL;
using Cybebex.SAL.Responses;
using Cybebex.Constants;
using Cybebex.Utils;
namespace Cybebex.settings
{
	[Activity (Label = "SettingsActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]			
	public class SettingsActivity: ACybebexActivity
	{
		ScreenManager _screenManager;

		public SettingsActivity ()
		{
		}

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			this.SetContentView (Resource.Layout.setting_home);

			_path = "settings";


			MenuBar = FindViewById<MenuBar> (Resource.Id.menu); 
			MenuBar.SetPageTitle (string.Empty);
			MenuBar.LeftAction ("back");
			MenuBar.RightAction ("none");


			_screenManager = new ScreenManager ();
			_screenManager.FragmentManager = this.SupportFragmentManager;
			_screenManager.Holder = Resource.Id.setting_container_fragment;
			_screenManager.Navigator = this.Navigator;
			_screenManager.AppSessionData = AppSessionData;
			// Fragments managed here sit one navigation level below this activity.
			_screenManager.Level = this._level+1;
			_screenManager.MenuBar = MenuBar;
			_screenManager.MapView (typeof(SettingsHomeFragment), "s_home");
			_screenManager.MapView (typeof(SettingsProfilFragment), "s_profile");

		}



		protected override void NavigatorUpdate (AppNavigatorData data)
		{
			// The menu bar's back arrow is switched off while any path containing s_profile is
			// shown, and switched back on for other paths.
			if (data.Path.Contains("s_profile"))
			{
				MenuBar.IS_BACK_ACTIVE = false;
			}
			else
			{
				MenuBar.IS_BACK_ACTIVE = true;
			}

			_screenManager.ShowFragment (data.Path, false, null);
		}

		public override void OnBackPressed()
		{		
			// When the profile fragment is visible it handles Back itself, so the activity does
			// not pop or close.
			var profilFragment = _screenManager.FragmentByTag("s_profile") as SettingsProfilFragment;
			if (profilFragment!=null && profilFragment.IsVisible)
			{
				profilFragment.Back();
			}
			else
			{
				base.OnBackPressed ();
			}
		}

		protected override void NavigatorEmpty ()
		{
			base.NavigatorEmpty ();
			// Once the navigator has no paths left, this activity closes.
			this.Finish ();
		}
		    
		protected override void OnStop ()
		{
			base.OnStop ();           
		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();

			if (_screenManager!=null)
			{	
				_screenManager.Dispose();
				_screenManager=null;
			}

			
		}

	}
}
