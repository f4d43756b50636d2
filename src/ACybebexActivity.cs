/*
 * Base activity that keeps itself in step with the AppNavigator entry at its level. Its level and
 * path come from the intent extras that StartChild writes, so a child started from level n runs at
 * level n+1. Navigator change events are marshalled to the UI thread, and every resume also posts
 * a call, both ending in _apply. _apply then does one of three things: it calls NavigatorEmpty
 * when the entry belongs to another view, it starts the child activity that the entry's Path
 * names, or it hands the entry to NavigatorUpdate. _lastApplied and _lastStartedPathID stop a
 * repeated notification from applying the same entry again or starting the same child twice.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Cybebex.SAL.Responses;

namespace Cybebex
{
	/// <summary>
	/// Base of the app's activities: follows the navigator at its level (_level), handles the data
	/// whose ViewPath is _path and starts the activities that child paths name.
	/// </summary>
	public abstract class ACybebexActivity : FragmentActivity
	{
		public const string EXTRA_LEVEL = "cybebex_level";
		public const string EXTRA_PATH = "cybebex_path";

		protected string _path;
		protected int _level = 1;
		protected AppNavigator _navigator;
		protected AppSessionData _appSessionData;

		private bool _resumed;
		private bool _subscribed;
		private AppNavigatorData _lastApplied;
		private string _lastStartedPathID;

		public AppNavigator Navigator
		{
			get { return _navigator; }
			set
			{
				// Assigning the navigator it already has does nothing, and the _subscribed flag
				// ensures the change handler is attached at most once.
				if (_navigator == value)
					return;
				_unsubscribe();
				_navigator = value;
				_subscribe();
			}
		}

		public AppSessionData AppSessionData
		{
			get { return _appSessionData; }
			set { _appSessionData = value; }
		}

		public Screens.MenuBar MenuBar { get; set; }

		public int Level
		{
			get { return _level; }
		}

		/// <summary>The activity that a child path names at a given level, or null.</summary>
		public static Type ActivityForPath(string path, int level)
		{
			switch (path)
			{
				case "settings": return typeof(Cybebex.settings.SettingsActivity);
				case "add_poi": return typeof(Cybebex.Screens.AddPOI.AddPOIActivity);
				// At level 1, city_selector maps to no activity, so StartChild returns false and
				// _apply passes the entry to NavigatorUpdate instead.
				case "city_selector": return level >= 2 ? typeof(Cybebex.Screens.CitySelector.CitySelectorActivity) : null;
				case "trail_detail": return typeof(Cybebex.Screens.CityTrail.CityTrailActivity);
				case "spot_detail": return typeof(SpotDetailActivity);
				case "cr_detail": return typeof(Cybebex.Screens.CommunityRun.CommunityRunDetailActivity);
				case "edito": return typeof(AEdito);
				case "editoSlide": return typeof(EditoSlidesActivity);
				case "event": return typeof(EventActivity);
				case "run_feedback": return typeof(Cybebex.Screens.RunFeedBack.RunFeedBackActivity);
			}
			return null;
		}

		/// <summary>Starts the activity for a child path, giving it its level; false when the path names none.</summary>
		public static bool StartChild(Context context, AppNavigatorData data, int level, ref string lastStartedPathID)
		{
			// An empty PathID means no child even when Path is known, as with the entry
			// ACybebexScreen builds for a pager page.
			Type type = string.IsNullOrEmpty(data.PathID) ? null : ActivityForPath(data.Path, level);
			if (type == null)
			{
				lastStartedPathID = null;
				return false;
			}
			// Starts nothing when this PathID was the last one started, yet still returns true so
			// the caller does not treat the entry as its own update.
			if (lastStartedPathID != data.PathID)
			{
				lastStartedPathID = data.PathID;
				var intent = new Intent(context, type);
				// The child gets the next level: an activity at level 1 starts its child at level
				// 2, where city_selector resolves.
				intent.PutExtra(EXTRA_LEVEL, level + 1);
				intent.PutExtra(EXTRA_PATH, data.Path);
				context.StartActivity(intent);
			}
			return true;
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			if (_appSessionData == null && CybebexAndroid.Current != null)
				_appSessionData = CybebexAndroid.Current.AppSessionData;
			if (Intent != null)
			{
				// Without an intent, the activity stays at level 1 with a null path; missing
				// extras give the same values.
				_level = Intent.GetIntExtra(EXTRA_LEVEL, 1);
				_path = Intent.GetStringExtra(EXTRA_PATH);
			}
			if (_navigator == null && CybebexAndroid.Current != null)
				Navigator = CybebexAndroid.Current.Navigator;
		}

		protected override void OnResume()
		{
			base.OnResume();
			CybebexAndroid.ActivityResumed();
			_resumed = true;
			// after the first layout, when the views know their sizes
			Window.DecorView.Post(_apply);
		}

		protected override void OnPause()
		{
			// Cleared before the base call, so an entry that arrives while paused is not recorded
			// in _apply and gets applied on the next resume.
			_resumed = false;
			CybebexAndroid.ActivityPaused();
			base.OnPause();
		}

		protected override void OnDestroy()
		{
			_unsubscribe();
			base.OnDestroy();
		}

		public override void OnBackPressed()
		{
			if (_navigator == null)
			{
				base.OnBackPressed();
				return;
			}
			// Both are read before Back(), because Back changes the navigator's state.
			bool quit = _navigator.WillBackQuit(_path);
			var before = _navigator.DataByLevel(_level);
			_navigator.Back();
			// If the entry at this level is the same object after Back, nothing was popped here,
			// so the activity closes itself.
			if ((quit || before == _navigator.DataByLevel(_level)) && !IsFinishing)
				Finish();
		}

		protected virtual void NavigatorUpdate(AppNavigatorData data)
		{
		}

		protected virtual void NavigatorEmpty()
		{
		}

		protected void DisplayShareDialog(ShareContentType type, string message, string url)
		{
			new ShareDialog(type, message, url).Show(SupportFragmentManager, "share_dialog");
		}

		protected void DisplayShareFunDialog(ShareContentType type, UserRun run)
		{
			new ShareDialog(type, run).Show(SupportFragmentManager, "share_dialog");
		}

		private void _subscribe()
		{
			if (_navigator != null && !_subscribed)
			{
				_navigator.OnNavigatorChange += _onNavigatorChange;
				_subscribed = true;
			}
		}

		private void _unsubscribe()
		{
			if (_navigator != null && _subscribed)
				_navigator.OnNavigatorChange -= _onNavigatorChange;
			// Reset even when there is no navigator, so a later _subscribe attaches again.
			_subscribed = false;
		}

		private void _onNavigatorChange(object sender, AppNavigator.NavigatorChangeArgs e)
		{
			// Events can arrive on any thread; _apply touches views, so it runs on the UI thread.
			RunOnUiThread(_apply);
		}

		// Applies the navigator's state at this level: at once when it leaves this activity,
		// otherwise once the activity is resumed (its views and fragments ready).
		private void _apply()
		{
			if (_navigator == null || IsFinishing)
				return;
			var data = _navigator.DataByLevel(_level);
			// This branch runs even while paused. It forgets the started child so the child can be
			// started again when the path returns here.
			if (data == null || data.ViewPath != _path)
			{
				_lastApplied = data;
				_lastStartedPathID = null;
				NavigatorEmpty();
				return;
			}
			// Returns without recording the entry while paused, which leaves it for the post in
			// OnResume.
			if (!_resumed || data == _lastApplied)
				return;
			_lastApplied = data;
			if (!StartChild(this, data, _level, ref _lastStartedPathID))
				NavigatorUpdate(data);
		}
	}
}
