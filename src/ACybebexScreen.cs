/*
 * Fragment counterpart of ACybebexActivity. A screen applies navigator state only while _isShown
 * is true: resumed, with a view, not hidden and attached to an activity. Resume and unhide both go
 * through _refresh, which first reruns _updateTranslations when _languageChanged is set; the flag
 * starts true, so the first show translates. Navigator and translation events are posted to the
 * activity's UI thread. Children are started through ACybebexActivity.StartChild, using this
 * screen's own _lastStartedPathID.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Cybebex.BL;
using Cybebex.Utils;

namespace Cybebex
{
	/// <summary>
	/// Base of the app's screens (fragments): follows the navigator at its Level once its view exists,
	/// handles the data whose ViewPath is its Path and starts the activities that child paths name.
	/// </summary>
	public abstract class ACybebexScreen : Fragment
	{
		protected AppNavigator _navigator;
		protected AppSessionData _appSessionData;
		protected int _level;
		protected string _path;
		protected bool _languageChanged = true;

		private bool _subscribed;
		private bool _resumed;
		private AppNavigatorData _lastApplied;
		private string _lastStartedPathID;

		public event EventHandler<OnPageChangeArgs> OnPageChange;

		protected ACybebexScreen()
		{
		}

		public AppNavigator Navigator
		{
			get { return _navigator; }
			set
			{
				if (_navigator == value)
					return;
				_unsubscribe();
				_navigator = value;
				_subscribe();
			}
		}

		public AppSessionData AppSessionData
		{
			get
			{
				if (_appSessionData == null && CybebexAndroid.Current != null)
					_appSessionData = CybebexAndroid.Current.AppSessionData;
				return _appSessionData;
			}
			set { _appSessionData = value; }
		}

		public int Level
		{
			get { return _level; }
			set { _level = value; }
		}

		public string Path
		{
			get { return _path; }
			set { _path = value; }
		}

		public Screens.MenuBar Menu { get; set; }

		public Bundle FragmentArguments { get; set; }

		public virtual void Back()
		{
			Navigator.Back();
		}

		protected virtual void NavigatorUpdate(AppNavigatorData data)
		{
		}

		protected virtual void NavigatorEmpty()
		{
		}

		protected virtual void _updateTranslations()
		{
		}

		#region lifecycle

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			if (_navigator == null && CybebexAndroid.Current != null)
				Navigator = CybebexAndroid.Current.Navigator;
			// Covers a navigator placed in the field directly; the _subscribed flag keeps a
			// setter-made subscription from being doubled.
			_subscribe();
			WelvoLorEngine.Instance.TranslationManager.OnUpdated += _onTranslationsUpdated;
		}

		public override void OnResume()
		{
			base.OnResume();
			_resumed = true;
			_refresh();
		}

		public override void OnPause()
		{
			_resumed = false;
			base.OnPause();
		}

		public override void OnHiddenChanged(bool hidden)
		{
			base.OnHiddenChanged(hidden);
			if (!hidden)
				_refresh();
		}

		public override void OnDestroy()
		{
			_unsubscribe();
			WelvoLorEngine.Instance.TranslationManager.OnUpdated -= _onTranslationsUpdated;
			base.OnDestroy();
		}

		#endregion

		private bool _isShown
		{
			get { return _resumed && View != null && !IsHidden && Activity != null; }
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
			_subscribed = false;
		}

		private void _onNavigatorChange(object sender, AppNavigator.NavigatorChangeArgs e)
		{
			var activity = Activity;
			if (activity != null)
				activity.RunOnUiThread(_apply);
		}

		private void _onTranslationsUpdated(object sender, EventArgs e)
		{
			// Set even while hidden, so the next _refresh translates once the screen is shown.
			_languageChanged = true;
			var activity = Activity;
			if (activity != null)
				activity.RunOnUiThread(() => {
					if (_isShown)
						_updateTranslations();
				});
		}

		private void _refresh()
		{
			if (!_isShown)
				return;
			if (_languageChanged)
				_updateTranslations();
			_apply();
		}

		// Applies the navigator's state at this level once the view is shown. The first time, a page
		// whose path is not the current one (a pager page) gets its own path, so that it loads.
		private void _apply()
		{
			if (!_isShown || _navigator == null)
				return;
			var data = _navigator.DataByLevel(_level);
			// True only before the first apply, since every apply stores a non-null _lastApplied.
			bool first = _lastApplied == null;
			if (data != null && data == _lastApplied)
				return;
			// A null entry is stored as an empty placeholder so that first turns false. A later
			// null does not match the check above, so NavigatorEmpty runs again.
			_lastApplied = data ?? new AppNavigatorData();
			if (data == null || data.ViewPath != _path)
			{
				_lastStartedPathID = null;
				if (first)
					NavigatorUpdate(new AppNavigatorData() { ViewPath = _path, Path = _path, PathID = string.Empty, Params = new List<object>() });
				else
					NavigatorEmpty();
				return;
			}
			// Activity is not null here, because _isShown checked it.
			if (!ACybebexActivity.StartChild(Activity, data, _level, ref _lastStartedPathID))
				NavigatorUpdate(data);
		}
	}
}
