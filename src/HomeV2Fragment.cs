/*
 * Builds the home screen. It wires its buttons to navigator URLs, slides the top menu and the
 * run-button block out of view while scrolling, and fills a vertical content block with pagers of
 * city, trail, spot and community-run items. NavigatorUpdate starts a chain: highlighted cities
 * are fetched once and cached in the session data, then the nearest city is looked up when no
 * current city is set and a location is known, then CityManager loads the city edito and
 * _buildCityEdito rebuilds the pagers. _buildCityEdito also picks a HOME_STATE, which
 * _setDefaultContent turns into at most one visible placeholder panel. CURRENT_CITY,
 * CurrentCityID, _currentCityEdito and the two state fields are shared along this chain.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Com.Nostra13.Universalimageloader.Core;
using Newtonsoft.Json;
using Cybebex.BL;
using Cybebex.BL.Constants;
using Cybebex.Constants;
using Cybebex.SAL;
using Cybebex.SAL.Responses;
using Cybebex.Screens;
using Cybebex.Screens.Fragments;
using Cybebex.Tools;
using Cybebex.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Animation;


namespace Cybebex
{
	public class HomeV2Fragment : ACybebexScreen
	{

		/// <summary>
		/// Each value except UNDEFINED makes _setDefaultContent show one matching placeholder panel
		/// and hide the other four. UNDEFINED hides all five.
		/// </summary>
		private enum HOME_STATE {CONNECTED, NO_CONNECTION_CACHED, NO_CONNECTION, NO_DATA, NO_LOCATION_FOUND, UNDEFINED};

		/// <summary>
		/// Held only while a nearest-city request is pending, so _killNearestCityParser can detach
		/// its handlers and cancel it. Null otherwise.
		/// </summary>
		NearestCityParser _nearestCityParser;
		/// <summary>
		/// Held only while the highlighted-cities request is pending. The result itself is cached
		/// in the session data, not here.
		/// </summary>
		HighlightedCitiesParser _highlightedCities;
		/// <summary>
		/// Last edito received for a city. It is set to null after a load error, which makes
		/// _buildCityEdito choose a no-data or no-connection state.
		/// </summary>
		CityEdito2Response _currentCityEdito;
		/// <summary>
		/// Id of the city whose edito was last requested, or -1 if none. _loadCityEdito skips a new
		/// request when asked for this same id unless forced.
		/// </summary>
		int CurrentCityID = -1;

		TextView _loadingScreen;

		Button _runButton;
		Button _exploreButton;

		EditoSlidesWelcome _editoDialog;

		ValueAnimator _animator;

		private ScrollViewWithListener _scrollView;

		/// <summary>
		/// True while the menu and run block follow the scroll downwards or are hidden. It is set
		/// false once an upward scroll has animated them back, and reset to true at the top of the
		/// scroll.
		/// </summary>
		bool _isScrollingDown = true;

		/// <summary>
		/// Starts at CONNECTED, the enum's first value, because no initializer is given.
		/// </summary>
		HOME_STATE _currentHomeState;
		/// <summary>
		/// UNDEFINED differs from every state the code assigns, so the first _setDefaultContent
		/// call always applies the panels.
		/// </summary>
		HOME_STATE _lastHomeState = HOME_STATE.UNDEFINED;

		/// <summary>
		/// The three city-selector buttons all share _changeCity. setMenuItems is also called here,
		/// and it does nothing while Menu is null.
		/// </summary>
		public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			View v;

			v = inflater.Inflate(Resource.Layout.fragment_home_v2, container, false);

			setMenuItems();

			_runButton = v.FindViewById<Button>(Resource.Id.home_start_run_button);
			_exploreButton = v.FindViewById<Button>(Resource.Id.home_explore_button);

			_exploreButton.Click += _onExploreMap;
			_runButton.Click += _onStartRun;

			Button choosebutton = v.FindViewById<Button>(Resource.Id.home_select_city_button);
			choosebutton.Click += _changeCity;

			Button wcchooseButton = v.FindViewById<Button>(Resource.Id.home_default_city_seletor);
			wcchooseButton.Click += _changeCity;

			v.FindViewById<Button>(Resource.Id.home_no_content_city_selector).Click += _changeCity;

			ImageView edito = v.FindViewById<ImageView>(Resource.Id.home_user_status_edito);
			edito.Click += _onStatusInfos;

			RelativeLayout userStat = v.FindViewById<RelativeLayout>(Resource.Id.home_profil_brief);
			userStat.Click += _onUserLink;

			_scrollView = v.FindViewById<ScrollViewWithListener>(Resource.Id.home_scrollview);
			_scrollView.OnScrollChange += _onScrollChange;

			FontManager.applyFonts(v);

			return v;
		}

		/// <summary>
		/// Within the first Menu.Height pixels of scroll, the menu and run block follow the finger
		/// directly. Further down, only a change of direction triggers a 200 ms animation that
		/// fully hides or fully shows them.
		/// </summary>
		private void _onScrollChange(object sender, ScrollViewWithListener.ScrollViewArgs e)
		{
			// Scroll offset as a fraction of the menu height, clamped to 0..1. Example: with
			// Menu.Height 120 and e.t 60, ratio is 0.5, so the menu moves up 60 px and the run
			// block moves down half its own height.
			float ratio = Math.Max(Math.Min((float)e.t / (float)Menu.Height,1),0);

			RelativeLayout runButtonLayout = View.FindViewById<RelativeLayout>(Resource.Id.home_start_run_bloc);

			// Reaching the top re-arms direct tracking, so the next downward drag through the
			// first band moves the bars with the scroll again.
			if (e.t == 0)
			{
				_isScrollingDown = true;
			}

			if (e.t <= Menu.Height) 
			{
				// After an upward scroll has shown the bars, scrolling inside the first band
				// leaves them shown until the top is reached.
				if (_isScrollingDown) 
				{
					Menu.ClearAnimation ();
					runButtonLayout.ClearAnimation ();
					Menu.TranslationY = ratio * -Menu.Height;
					runButtonLayout.TranslationY = ratio * runButtonLayout.Height;
				}
			} 
			else if(e.t != e.oldt && e.t + Resources.DisplayMetrics.HeightPixels <= _scrollView.GetChildAt(0).Height)
			{
				// The flag makes each direction change start exactly one animation, instead of
				// restarting it on every scroll event. Positions where the top plus the display
				// height would pass the content height are ignored, which leaves the bars alone
				// near the bottom end.
				if (e.t > e.oldt && !_isScrollingDown)
				{
					_isScrollingDown = true;
					Menu.ClearAnimation ();
					Menu.Animate ().TranslationY (-Menu.Height).SetDuration (200).SetInterpolator (new Android.Views.Animations.LinearInterpolator ()).Start ();
					runButtonLayout.ClearAnimation ();
					runButtonLayout.Animate ().TranslationY (runButtonLayout.Height).SetDuration (200).SetInterpolator (new Android.Views.Animations.LinearInterpolator ()).Start ();
				} 
				else if(e.t < e.oldt && _isScrollingDown) 
				{
					_isScrollingDown = false;
					Menu.ClearAnimation ();
					runButtonLayout.ClearAnimation ();
					Menu.Animate ().TranslationY (0).SetDuration (200).SetInterpolator (new Android.Views.Animations.LinearInterpolator ()).Start ();
					runButtonLayout.Animate ().TranslationY (0).SetDuration (200).SetInterpolator (new Android.Views.Animations.LinearInterpolator ()).Start ();
				}
			}
		}

		/// <summary>
		/// Reads the user on the calling thread, then updates the views on the UI thread. The
		/// status block is shown only for a user with a non-empty Uid.
		/// </summary>
		private void _updateUser()
		{
			User user = WelvoLorEngine.Instance.UserManager.User;

			Activity.RunOnUiThread(() => {
				if(user != null && !string.IsNullOrEmpty(user.Uid))
				{
					View.FindViewById<LinearLayout>(Resource.Id.home_user_status_layout).Visibility = Android.Views.ViewStates.Visible;
					
					View.FindViewById<ImageView>(Resource.Id.home_user_status_logo).SetImageDrawable(Resources.GetDrawable(UserUtils.UserStatusDrawable(user.Status)));
					View.FindViewById<TextView>(Resource.Id.home_user_point_count).Text = user.NumPoints.ToString();
					// Only counts above 1 use the plural text, so 0 and 1 both show the singular.
					View.FindViewById<TextView>(Resource.Id.home_user_point_text).Text = user.NumPoints > 1 ? TranslationManager.GetTranslation("home-point-many","pts") : TranslationManager.GetTranslation("home-point-single","pt");
					View.FindViewById<TextView>(Resource.Id.home_user_current_status).Text = UserUtils.UserStatusTrad(user.Status);
					View.FindViewById<TextView>(Resource.Id.home_user_spots_visited_number).Text = user.DiscoveredSpots.Count.ToString();
					View.FindViewById<TextView>(Resource.Id.home_user_spots_visited_label).Text = TranslationManager.GetTranslation("home-spots-discovered","spots discovered");
				}
				else
				{
					View.FindViewById<LinearLayout>(Resource.Id.home_user_status_layout).Visibility = Android.Views.ViewStates.Gone;
				}
			});
		}

		/// <summary>
		/// Runs only after a language change. It re-reads every translatable text, and each lookup
		/// is null-checked because FindViewById returns null for a view the inflated layout lacks.
		/// The flag is cleared at the end, so later calls do nothing until the next change.
		/// </summary>
		protected override void _updateTranslations()
		{
			if (_languageChanged)
			{
				// WE UPDATE ALL THE POSSIBLE CONTENT
				if (_loadingScreen != null)
				{
					_loadingScreen.FindViewById<TextView>(Resource.Id.loadingtext).Text = TranslationManager.GetTranslation("global-loading","Loading. Please wait.");
				}
				if (_runButton != null)
				{
					_runButton.Text = TranslationManager.GetTranslation("global-startrun","START RUN");
				}
				if (_exploreButton != null)
				{
					_exploreButton.Text = TranslationManager.GetTranslation("global-exploremap","EXPLORE MAP");
				}

				TextView noLocationTitle = View.FindViewById<TextView>(Resource.Id.home_no_location_title);
				if (noLocationTitle != null)
				{
					noLocationTitle.Text = TranslationManager.GetTranslation("home-no-location","NO LOCATION");
				}

				TextView notGeolocalize = View.FindViewById<TextView>(Resource.Id.home_not_geolocalise_title);
				if (notGeolocalize != null)
				{
					notGeolocalize.Text = TranslationManager.GetTranslation("home-not-geolocalize","Your not geolocalized");
				}

				TextView notGeolocalizeMessage = View.FindViewById<TextView>(Resource.Id.home_not_geolocalise_msg);
				if (notGeolocalizeMessage != null)
				{
					notGeolocalizeMessage.Text = TranslationManager.GetTranslation("home-not-geolocalize-message","We need to now where you are to provide you the best spot to run in your city");
				}

				Button selectCityButton = View.FindViewById<Button>(Resource.Id.home_select_city_button);
				if (selectCityButton != null)
				{
					selectCityButton.Text = TranslationManager.GetTranslation("home-choose-city","choose a city");
				}
				
				TextView unableContent = View.FindViewById<TextView>(Resource.Id.home_unable_content_title);
				if (unableContent != null)
				{
					unableContent.Text = TranslationManager.GetTranslation("home-no-updated","No internet connection - Those contents are not updated");
				}

				TextView internetNeededText = View.FindViewById<TextView>(Resource.Id.home_internet_connection_needed_msg);
				if (internetNeededText != null)
				{
					internetNeededText.Text = TranslationManager.GetTranslation("home-internet-needed","Sorry, you need a internet connexion to watch the content.");
				}

				TextView noConnection = View.FindViewById<TextView>(Resource.Id.home_no_connection_label);
				if (noConnection != null)
				{
					noConnection.Text = TranslationManager.GetTranslation("home-no-contection","NO CONNECTION");
				}

				TextView noContentMessage = View.FindViewById<TextView>(Resource.Id.home_no_content_message);
				if (noContentMessage != null)
				{
					noContentMessage.Text = TranslationManager.GetTranslation("home-no-content-arround","We're sorry, there is no content around you yet :(");
				}

				Button chooseCity = View.FindViewById<Button>(Resource.Id.home_no_content_city_selector);
				if (chooseCity != null)
				{
					chooseCity.Text = TranslationManager.GetTranslation("home-other-cities","View other cities");
				}

				TextView noContentMessage2 = View.FindViewById<TextView>(Resource.Id.home_no_content_message_2);
				if (noContentMessage2 != null)
				{
					noContentMessage2.Text = TranslationManager.GetTranslation("home-add-your-spots","Add your own spots of your city or just start a run!");
				}

				if (Menu != null)
				{
					Menu.SetTranslation();
				}

				// force bypasses the same-id check in _loadCityEdito, so the current city's edito
				// is fetched again and its texts come back in the new language.
				if (CurrentCityID != -1)
				{
					_loadCityEdito(CurrentCityID,true);
				}

				_languageChanged = false;
			}
		}

		/// <summary>
		/// The welcome slides appear only when both the engine's very-first-launch flag and the
		/// session flag are set. The session flag is cleared right away, so re-creating the view
		/// does not show them again. The connection subscription made here is removed in
		/// OnDestroyView.
		/// </summary>
		public override void OnViewCreated(Android.Views.View view, Android.OS.Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			if (WelvoLorEngine.Instance.IsVeryFirstLaunch && AppSessionData != null && AppSessionData.IS_FIRST_LAUNCH)
			{
				_editoDialog = new EditoSlidesWelcome();

				Android.Support.V4.App.FragmentTransaction ft = FragmentManager.BeginTransaction();
				// The transaction is kept off the back stack.
				ft.DisallowAddToBackStack();

				_editoDialog.Close += _onIntroClosed;

				_editoDialog.Show(ft, "home_edito_fragment");

				AppSessionData.IS_FIRST_LAUNCH = false;
			}

			CybebexAndroid.ConnectionChangedForView += _onConnectionChanged;
		}

		void _onExploreMap (object sender, EventArgs e)
		{
			Navigator.SetURL("root/main_activity/map_explorer", false);
		}

		void _onStartRun (object sender, EventArgs e)
		{
			Navigator.SetCapture();
			Navigator.SetURL ("root/run_activity/map_explorer", false);
		}

		/// <summary>
		/// The null check makes a repeated Close event harmless. Detaching and dropping the dialog
		/// lets a later launch create a fresh one.
		/// </summary>
		void _onIntroClosed (object sender, EventArgs e)
		{
			if (_editoDialog != null)
			{
				_editoDialog.Dismiss();
				_editoDialog.Close -= _onIntroClosed;
				_editoDialog = null;
			}
		}

		private void _changeCity(object sender, EventArgs e)
		{
			Navigator.SetCapture();
			Navigator.SetURL("*/city_selector/city", false);
		}

		private void _onStatusInfos(object sender, EventArgs e)
		{
			// The edito type is passed in the URL as the enum's integer value after the colon.
			Navigator.SetURL("root/main_activity/home/edito:" + (int)ScreenEditoType.ScoringAndStatus, false);
		}

		private void _onUserLink(object sender, EventArgs e)
		{
			Navigator.SetURL("root/main_activity/profil/p_stats", false);
		}

		/// <summary>
		/// Holds an int exposed as Margin and writes each assigned value to the console.
		/// </summary>
		public class MyAnimator : Java.Lang.Object
		{
			private int _value;
			public MyAnimator()
			{

			}

			public int Margin
			{
				get
				{
					return _value;
				}
				set
				{
					_value = value;
					System.Console.WriteLine("value " + _value);
				}
			}
		}

		#region NAVIGATION
		/// <summary>
		/// Entry point for every navigation to this screen and for every connection change. When
		/// offline, it first shows the no-connection panel but still continues: cached highlighted
		/// cities are rebuilt from the session, and the chain then goes on to the nearest city and
		/// the edito.
		/// </summary>
		protected override void NavigatorUpdate (AppNavigatorData data)
		{
			if(!AppSessionData.IS_CONNECTED)
			{
				_currentHomeState = HOME_STATE.NO_CONNECTION;

				_setDefaultContent();
			}

			// The highlighted cities are fetched only while the session has none cached. Once
			// OnHighlightedCitiesLoaded stores them, later updates go straight to
			// _buildHighlightedCities.
			if (_appSessionData != null && _appSessionData.HighligtedCities == null)
			{
				_highlightedCities = new HighlightedCitiesParser();
				_highlightedCities.OnReady         += OnHighlightedCitiesLoaded;
				_highlightedCities.OnError         += OnHighlightedCitiesError;
				_highlightedCities.OnIOError       += OnHighlightedCitiesIOError;
				_highlightedCities.LoadData();
				
			}
			else
			{
				_buildHighlightedCities();
			}

			setMenuItems();
			_updateUser();
		}
		/// <summary>
		/// Re-runs the whole NavigatorUpdate on the UI thread, because that chain touches views.
		/// </summary>
		void _onConnectionChanged (object sender, EventArgs e)
		{
			Activity.RunOnUiThread(() => {					
				NavigatorUpdate(null);	
			});
		}

		private void setMenuItems()
		{
			if(Menu != null)
			{
				Menu.ShowAppLogo();

				Menu.LeftAction("menu");
				Menu.RightAction("city");
			}
		}

		/// <summary>
		/// The panels are changed only when the state differs from the last one applied. This makes
		/// repeated calls with the same state cheap and leaves the views untouched.
		/// </summary>
		private void _setDefaultContent()
		{
			// WE SET THE VIEW ONLY IF THE STATE CHANGED
			if (_currentHomeState != _lastHomeState)
			{
				View homeFirstLaunch      	 = View.FindViewById(Resource.Id.home_edito_select_city);
				View noContentViewCached     = View.FindViewById(Resource.Id.no_content_view_cached);
				View noConnectionView     	 = View.FindViewById(Resource.Id.no_connection_view);
				View noContentView           = View.FindViewById(Resource.Id.no_content_view);
				View noLocationView          = View.FindViewById(Resource.Id.home_locate_is_not_found);

				switch (_currentHomeState) 
				{
				case HOME_STATE.CONNECTED:
					_SetVisibility(homeFirstLaunch, true);
					_SetVisibility(noContentViewCached, false);
					_SetVisibility(noConnectionView, false);
					_SetVisibility(noContentView, false);
					_SetVisibility(noLocationView, false);
					break;
				case HOME_STATE.NO_CONNECTION:
					_SetVisibility(homeFirstLaunch, false);
					_SetVisibility(noContentViewCached, false);
					_SetVisibility(noConnectionView, true);
					_SetVisibility(noContentView, false);
					_SetVisibility(noLocationView, false);
					break;
				case HOME_STATE.NO_CONNECTION_CACHED:
					_SetVisibility(homeFirstLaunch, false);
					_SetVisibility(noContentViewCached, true);
					_SetVisibility(noConnectionView, false);
					_SetVisibility(noContentView, false);
					_SetVisibility(noLocationView, false);
					break;
				case HOME_STATE.NO_DATA:
					_SetVisibility(homeFirstLaunch, false);
					_SetVisibility(noContentViewCached, false);
					_SetVisibility(noConnectionView, false);
					_SetVisibility(noContentView, true);
					_SetVisibility(noLocationView, false);
					break;
				case HOME_STATE.NO_LOCATION_FOUND:
					_SetVisibility(homeFirstLaunch, false);
					_SetVisibility(noContentViewCached, false);
					_SetVisibility(noConnectionView, false);
					_SetVisibility(noContentView, false);
					_SetVisibility(noLocationView, true);
					break;
				default:
					// default will hide all and show default content (case undefined, used as a reset too)
					_SetVisibility(homeFirstLaunch, false);
					_SetVisibility(noContentViewCached, false);
					_SetVisibility(noConnectionView, false);
					_SetVisibility(noContentView, false);
					_SetVisibility(noLocationView, false);
					break;
				}

				// Recording the applied state is what lets the next call with the same state skip
				// the view updates.
				_lastHomeState = _currentHomeState;
			}
		}

		/// <summary>
		/// Gone rather than Invisible, so hidden panels take no layout space. A null view is
		/// skipped.
		/// </summary>
		private void _SetVisibility(View v, bool visible)
		{
			if (v != null)
			{
				v.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
			}
		}

		#endregion


		#region HELPER_FUNCTIONS
		/// <summary>
		/// On a network failure, the nearest-city lookup is skipped and the code goes straight to
		/// the current city's edito, if any.
		/// </summary>
		private void OnHighlightedCitiesIOError(object sender, EventArgs e)
		{
			_killHighLightedCities();
			_loadCityEdito();
		}
		/// <summary>
		/// On a server error, the nearest-city lookup is still attempted.
		/// </summary>
		private void OnHighlightedCitiesError(object sender, AParser<HighlightedCitiesResponse>.OnErrorEventArgs e)
		{
			_killHighLightedCities();
			_loadNearestCity();
		}
		private void OnHighlightedCitiesLoaded(object sender, AParser<HighlightedCitiesResponse>.OnReadyEventArgs e)
		{
			_killHighLightedCities();
		
			
			// Cached in the session data, so later updates build from this response without
			// another request.
			_appSessionData.HighligtedCities = e.Data;

			_buildHighlightedCities();
		}

		/// <summary>
		/// Adds the highlighted-cities pager, marked with id 9999, to the content block on the UI
		/// thread. _loadNearestCity runs after the UI work has been queued or done, so the edito
		/// pagers that follow are added below this pager.
		/// </summary>
		private void _buildHighlightedCities()
		{
			Activity.RunOnUiThread(() => {
				
				LinearLayout bloc = View.FindViewById<LinearLayout>(Resource.Id.home_content_ize);
				// Id 9999 marks the highlighted pager, so repeated calls do not add it twice.
				if (bloc.FindViewById(9999) != null) return; // already shown

				List<HomeItem> items = new List<HomeItem>();

				foreach(CityShort city in _appSessionData.HighligtedCities.Cities)
				{
					// Only the first media of each city is used, or null when it has none.
					items.Add(new HomeItem()
						{
							Id = city.Id, 
							Name = city.Name, 
							Media = city.Medias.Count > 0 ? city.Medias[0] : null

						});
				}

				var viewPager = new HomeViewPager(Activity, Activity.SupportFragmentManager, items, HomeEditoType.HIGHLIGHTED);
				viewPager.OnItemSelected += _onItemSelected;
				viewPager.Id = 9999;
				bloc.AddView(viewPager);
			});

			_loadNearestCity();
		}

		/// <summary>
		/// Loads the tapped city's edito by id. CURRENT_CITY is only replaced once the edito
		/// arrives, in _onCityLoaded.
		/// </summary>
		private void _onItemSelected(object sender, HomeHighlightedFragment.EditoEventArgs e)
		{
			_loadCityEdito(e.Id);
		}

		/// <summary>
		/// A server lookup happens only when no current city is set and a last known location
		/// exists. Every other case goes straight to _loadCityEdito, whose build step sets the
		/// screen state again.
		/// </summary>
		private void _loadNearestCity()
		{
			// WE ONLY USE NEAREST CITY IF THERE IS NO CURRENT CITY ALREADY SET

			if (_appSessionData.CURRENT_CITY == null && _appSessionData.LastKownLocation != null)
			{
				// THE CURRENT CITY HAS NEVER BEEN SET, AFTER ALL IF THE DEVICE HAVS NO KNOWN LOCATION, THERE IS NO NEAREST CITY

				_nearestCityParser = new NearestCityParser();
				_nearestCityParser.OnReady         += OnNearestCityLoaded;
				_nearestCityParser.OnError         += OnNearestCityErrorLoading;
				_nearestCityParser.OnIOError       += OnNearestCityIOError;

				// The "r" format with the invariant culture always uses '.' as the decimal
				// separator and keeps the full precision of the double, whatever the device
				// locale.
				_nearestCityParser.addParam("latitude",  _appSessionData.LastKownLocation.Latitude.ToString("r", System.Globalization.CultureInfo.InvariantCulture));
				_nearestCityParser.addParam("longitude", _appSessionData.LastKownLocation.Longitude.ToString("r", System.Globalization.CultureInfo.InvariantCulture));

				_nearestCityParser.LoadData();
			}
			else
			{
				// EVERY CASE RESULTING IN CURRENT CITY SET OR UNDEFINED NEEDS TO BE TREATED SINGLY BY THE FUNCTION

				if (_appSessionData.LastKownLocation == null)
				{
					_currentHomeState = HOME_STATE.NO_LOCATION_FOUND;

				}

				_loadCityEdito();
			}
		}

		/**
		 * Event handler called when the server has returned a valid response giving the nearest city
		 **/
		private void OnNearestCityLoaded(object sender, AParser<NearestCityResponse>.OnReadyEventArgs e)
		{
			_killNearestCityParser();

			
			// WE NEED TO UPDATE THE CURRENT_CITY object HERE, IMMEDIATLY
			// IF WE USE THE NAVIGATOR, THE CURRENT_CITY WILL BE SET TO UNDEFINE

			if (e.Data != null && e.Data.city != null)
			{
				CityShort city = e.Data.city;

				_appSessionData.CURRENT_CITY = city;
			}


			_loadCityEdito();


		}
		/**
		 * Event handler called when the server has returned the default response, indicating an error has happenned
		 **/
		private void OnNearestCityErrorLoading(object sender, AParser<NearestCityResponse>.OnErrorEventArgs e)
		{
			if (e.Data != null && e.Data.city != null)
			{
				CityShort city = e.Data.city;

				_appSessionData.CURRENT_CITY = city;
			}

			_loadCityEdito();


		}

		/**
		 * Event handler called when the request could not be sent or received from the server, due to network error
		 * The ""no_location_label" should be displayed in the components instead
		 **/
		private void OnNearestCityIOError(object sender, EventArgs e)
		{
			_currentHomeState = HOME_STATE.NO_LOCATION_FOUND;
			_setDefaultContent();

		}

		/**
		 * Calls cancel on the NearestCity anc calls Dispose on the memory object
		 **/
		private void _killNearestCityParser()
		{
			if (_nearestCityParser != null)
			{
				_nearestCityParser.OnReady         -= OnNearestCityLoaded;
				_nearestCityParser.OnError         -= OnNearestCityErrorLoading;
				_nearestCityParser.OnIOError       -= OnNearestCityIOError;
				_nearestCityParser.Cancel();
				_nearestCityParser.Dispose();
				_nearestCityParser = null;
			}
		}

		/**
		 * Calls fetching of city detail, uses current city unless an optional ID is provided
		 **/
		private void _loadCityEdito(int id = -1, bool force = false)
		{
			int cityID = -1;
			if(id != -1)
			{
				cityID = id;
			}
			else if(_appSessionData.CURRENT_CITY != null)
			{
				cityID = _appSessionData.CURRENT_CITY.Id;
			}

			if (cityID != -1 && CurrentCityID != cityID || force)
			{
				// Any pending edito request is cancelled before the handlers are attached for the
				// new one.
				WelvoLorEngine.Instance.CityManager.CancelGetCityEdito();
				WelvoLorEngine.Instance.CityManager.OnCityEditoError        += _onEditoError;
				WelvoLorEngine.Instance.CityManager.OnCityEditoLoaded       += _onCityLoaded;
				// Set before the response arrives. A second call for the same city while it loads
				// therefore rebuilds from the held edito instead of requesting again.
				CurrentCityID = cityID;
				WelvoLorEngine.Instance.CityManager.GetCityEdito(cityID);
			}
			else
			{
				_buildCityEdito();
			}
		}
		/// <summary>
		/// Detaches from the shared CityManager, because the handlers are attached again for each
		/// request.
		/// </summary>
		private void _onEditoError(object sender, EventArgs e)
		{
			WelvoLorEngine.Instance.CityManager.CancelGetCityEdito();
			WelvoLorEngine.Instance.CityManager.OnCityEditoError     -= _onEditoError;
			WelvoLorEngine.Instance.CityManager.OnCityEditoLoaded       -= _onCityLoaded;

			// no content for this city: show the state (no connection / no data) instead of the last city's, and load it again next time
			CurrentCityID = -1;
			_currentCityEdito = null;
			_buildCityEdito();
		}

		/// <summary>
		/// Detaches first for the same reason as in _onEditoError. It then stores the edito and
		/// makes its city the session's current city.
		/// </summary>
		private void _onCityLoaded(object sender, CityEditoEventArgs e)
		{
			WelvoLorEngine.Instance.CityManager.CancelGetCityEdito();
			WelvoLorEngine.Instance.CityManager.OnCityEditoError     -= _onEditoError;
			WelvoLorEngine.Instance.CityManager.OnCityEditoLoaded       -= _onCityLoaded;

			_currentCityEdito = e.CityEdito;
			_appSessionData.CURRENT_CITY = _currentCityEdito.City;
			_buildCityEdito();
		}

		/// <summary>
		/// Removes the old edito pagers, calling Clear on each HomeViewPager before removing and
		/// disposing it. It then adds, in this order and only when data exists, the city (10000),
		/// trails (10001), spots (10002) and community run (10003) pagers, and finally derives the
		/// screen state.
		/// </summary>
		private void _buildCityEdito()
		{
			Activity.RunOnUiThread(() => {
				LinearLayout bloc = View.FindViewById<LinearLayout>(Resource.Id.home_content_ize);

				View v = null;
				// Child 0 is always kept. When the highlighted pager exists, it is assumed to sit
				// at index 1 and is kept too.
				int first = bloc.FindViewById(9999) != null ? 2 : 1; // the highlighted cities stay above the city's content
				while (bloc.ChildCount > first)
				{
					v = bloc.GetChildAt(first);

					if(v is HomeViewPager)
					{
						(v as HomeViewPager).Clear();
					}

					bloc.RemoveView(v);
					v.Dispose();
					v = null;
				}

				// A city with id -1 gets no city pager.
				if (_currentCityEdito != null && _currentCityEdito.City != null && _currentCityEdito.City.Id != -1)
				{
					List<HomeItem> items = new List<HomeItem>();


					items.Add(new HomeItem()
						{
							Id = _currentCityEdito.City.Id, 
							Name = _currentCityEdito.City.Name, 
							Media = _currentCityEdito.City.Medias.Count > 0 ? _currentCityEdito.City.Medias[0] : null, 
							ItineraryCount = _currentCityEdito.City.NumTrails,
							SpotCount = _currentCityEdito.City.NumSpots,
							Type = HomeEditoType.CITY
						});

					var viewPager = new HomeViewPager(Activity, Activity.SupportFragmentManager, items, HomeEditoType.CITY);
					viewPager.OnItemSelected += _onEditoClick;
					viewPager.Id = 10000;
					bloc.AddView(viewPager);
				}

				if (_currentCityEdito != null && _currentCityEdito.Trails != null && _currentCityEdito.Trails.Count > 0)
				{
					List<HomeItem> items = new List<HomeItem>();

					foreach(TrailEdito edito in _currentCityEdito.Trails)
					{
						items.Add(new HomeItem()
							{
								Id = edito.Id, 
								Name = edito.Title, 
								Media = edito.Medias.Count > 0 ? edito.Medias[0] : null, 

								Ascent = edito.Ascent,
								Distance = edito.Distance,
								SpotCount = edito.SpotNumber,

								Type = HomeEditoType.TRAIL
							});
					}

					var viewPager = new HomeViewPager(Activity, Activity.SupportFragmentManager, items, HomeEditoType.TRAIL);
					viewPager.OnItemSelected += _onEditoClick;
					viewPager.Id = 10001;
					bloc.AddView(viewPager);
				}

				if (_currentCityEdito != null && _currentCityEdito.Spots != null && _currentCityEdito.Spots.Count > 0)
				{
					List<HomeItem> items = new List<HomeItem>();

					foreach(SpotEdito edito in _currentCityEdito.Spots)
					{
						// Stays empty when no location is known, so the spot item then shows no
						// distance.
						string distance = string.Empty;

						if(this.AppSessionData.LastKownLocation != null)
						{
							// Compute the distance between the two Locations..
							float lDistInM = this.AppSessionData.LastKownLocation.DistanceTo(
								new Android.Locations.Location(string.Empty) 
								{ Latitude = edito.Lat, Longitude = edito.Lng });

							// Converts metres to the local unit system with one decimal place. The
							// value and unit are joined with no space and replace $distance in the
							// translated template.
							UnitValue lDistance = UUnits.GetValueInLocalSystem(lDistInM, UnitType.Distance, decimalPlaces: 1);
							string lDistanceAsString = lDistance.Value + lDistance.Unit;

							distance = TranslationManager.GetTranslation("run-spotslist-distanceaway","$distance away").Replace("$distance", lDistanceAsString);
						}

						items.Add(new HomeItem()
							{
								Id = edito.Id, 
								Name = edito.Title, 
								Media = edito.Medias.Count > 0 ? edito.Medias[0] : null,
								SpotDistance = distance,
								Type = HomeEditoType.SPOT,
								SpotType = edito.SpotType
							});
					}

					var viewPager = new HomeViewPager(Activity, Activity.SupportFragmentManager, items, HomeEditoType.SPOT);
					viewPager.OnItemSelected += _onEditoClick;
					viewPager.Id = 10002;
					bloc.AddView(viewPager);
				}

				if (_currentCityEdito != null && _currentCityEdito.Communityrun != null)
				{
					List<HomeItem> items = new List<HomeItem>();


					items.Add(new HomeItem()
						{
							Id = _currentCityEdito.Communityrun.Id, 
							Name = _currentCityEdito.Communityrun.Title,
							DateTime = _currentCityEdito.Communityrun.DateTime,
							Type = HomeEditoType.COMMUNITY_RUN
						});

					var viewPager = new HomeViewPager(Activity, Activity.SupportFragmentManager, items, HomeEditoType.COMMUNITY_RUN);
					viewPager.OnItemSelected += _onEditoClick;
					viewPager.Id = 10003;
					bloc.AddView(viewPager);
				}

				// Offline with an edito gives NO_CONNECTION_CACHED, and offline without one gives
				// NO_CONNECTION. Online with no edito gives NO_DATA if a current city is known,
				// titled with its name, and NO_LOCATION_FOUND if not. Everything else gives
				// CONNECTED.
				if(_currentCityEdito != null && !AppSessionData.IS_CONNECTED)
				{
					_currentHomeState = HOME_STATE.NO_CONNECTION_CACHED;
				}
				else if(!AppSessionData.IS_CONNECTED)
				{
					_currentHomeState = HOME_STATE.NO_CONNECTION;
				}
				else if(AppSessionData.IS_CONNECTED && _currentCityEdito == null && _appSessionData.CURRENT_CITY != null)
				{
					_currentHomeState = HOME_STATE.NO_DATA;

					TextView noContentTitle = View.FindViewById<TextView>(Resource.Id.no_content_title);
					noContentTitle.Text = _appSessionData.CURRENT_CITY.Name;
				}
				else if(AppSessionData.IS_CONNECTED && _currentCityEdito == null && _appSessionData.CURRENT_CITY == null)
				{
					_currentHomeState = HOME_STATE.NO_LOCATION_FOUND;
				}
				else
				{
					_currentHomeState = HOME_STATE.CONNECTED;
				}

				_setDefaultContent();

				View.RequestLayout();

				// The scroll runs only while the fragment is visible. It is posted to the scroll
				// view rather than run inline, so it executes later on the UI thread, after the
				// layout just requested.
				if(IsVisible)
				{
					_scrollView.Post(new SmoothScrolling(Activity, View, _scrollView, Menu));
				}

			});
		}

		/// <summary>
		/// For a logged-in user, scrolls to the bottom edge of the status block plus 45 dp.
		/// Example: a block at y 300 and 200 px tall, with 45 dp being 135 px, gives a target of
		/// 635. A positive target also hides the bars with the same 200 ms animations used on
		/// scroll.
		/// </summary>
		private class SmoothScrolling : Java.Lang.Object, Java.Lang.IRunnable 
		{
			private Android.Content.Context _context;
			private View _view;
			private ScrollViewWithListener _scrollview;
			private Cybebex.Screens.MenuBar _menubar;

			public SmoothScrolling(Android.Content.Context context, View view, ScrollViewWithListener scrollview, Cybebex.Screens.MenuBar menubar)
			{
				_context = context;
				_view = view;
				_scrollview = scrollview;
				_menubar = menubar;
			}
			void Java.Lang.IRunnable.Run()
			{
				if (WelvoLorEngine.Instance.UserManager.IsUserLogged)
				{
					int userstatus  = 0;

					userstatus = (int)(_view.FindViewById<LinearLayout>(Resource.Id.home_user_status_layout).GetY() + _view.FindViewById<LinearLayout>(Resource.Id.home_user_status_layout).Height) + DisplayUtils.DpToPx(_context, 45);

					_scrollview.SmoothScrollTo(0, userstatus);

					if(userstatus > 0)
					{
						RelativeLayout runButtonLayout = _view.FindViewById<RelativeLayout>(Resource.Id.home_start_run_bloc);
						_menubar.ClearAnimation ();
						runButtonLayout.ClearAnimation ();
						_menubar.Animate ().TranslationY (-_menubar.Height).SetDuration (200).SetInterpolator (new Android.Views.Animations.LinearInterpolator ()).Start ();
						runButtonLayout.Animate ().TranslationY (runButtonLayout.Height).SetDuration (200).SetInterpolator (new Android.Views.Animations.LinearInterpolator ()).Start ();
					}
				}
			}
		}

		/// <summary>
		/// Detail types navigate with the item id appended to the URL and then clear the edito
		/// pagers. A tap on the city pager instead scrolls to just below that pager, whose bottom
		/// edge is its y plus its height.
		/// </summary>
		private void _onEditoClick(object sender, HomeHighlightedFragment.EditoEventArgs e)
		{
			switch (e.Type)
			{
				case HomeEditoType.COMMUNITY_RUN:
					Navigator.SetURL("root/main_activity/home/cr_detail:" + e.Id, false);
					_clearEdito();

					break;
				case HomeEditoType.SPOT:
					Navigator.SetURL("root/main_activity/home/spot_detail:" + e.Id, false);
					_clearEdito();

					break;
				case HomeEditoType.EVENT:
					Navigator.SetURL("root/main_activity/home/event:" + e.Id, false);
					_clearEdito();
					break;
				case HomeEditoType.TRAIL:
					Navigator.SetURL("root/main_activity/home/trail_detail:" + e.Id, false);
					_clearEdito();
					break;
				case HomeEditoType.CITY:
					_scrollView.SmoothScrollTo(0, (int)((View)sender).GetY() + ((View)sender).Height);
					break;
			}

		}

		/// <summary>
		/// Keeps only child 0, so unlike _buildCityEdito this also removes the highlighted pager.
		/// The next _buildHighlightedCities call then adds it again.
		/// </summary>
		private void _clearEdito()
		{
			LinearLayout editoBloc = View.FindViewById<LinearLayout>(Resource.Id.home_content_ize);

			View v = null;
			while (editoBloc.ChildCount > 1)
			{
				v = editoBloc.GetChildAt (1);


				if(v is HomeViewPager)
				{
					System.Console.WriteLine("kill viewpager");
					(v as HomeViewPager).Clear();
				}

				editoBloc.RemoveView (v);
				v.Dispose ();
				v = null;
			}
		}

		/// <summary>
		/// Same teardown as _killNearestCityParser: handlers are detached before Cancel and
		/// Dispose.
		/// </summary>
		private void _killHighLightedCities()
		{
			if (_highlightedCities != null)
			{
				_highlightedCities.OnReady         -= OnHighlightedCitiesLoaded;
				_highlightedCities.OnError         -= OnHighlightedCitiesError;
				_highlightedCities.OnIOError       -= OnHighlightedCitiesIOError;
				_highlightedCities.Cancel();
				_highlightedCities.Dispose();
				_highlightedCities = null;
			}
		}
		#endregion

		/// <summary>
		/// The handlers are detached from the engine-wide CityManager, which is reached through a
		/// static instance. Held views, parsers and the dialog are then disposed and nulled.
		/// </summary>
		public override void OnDestroy()
		{
			base.OnDestroy();

			WelvoLorEngine.Instance.CityManager.OnCityEditoError     -= _onEditoError;
			WelvoLorEngine.Instance.CityManager.OnCityEditoLoaded       -= _onCityLoaded;

			if (_scrollView != null)
			{
				_scrollView.Dispose();
				_scrollView = null;
			}

			if (_nearestCityParser != null)
			{
				_nearestCityParser.Dispose();
				_nearestCityParser = null;
			}

			if (_highlightedCities != null)
			{
				_highlightedCities.Dispose();
				_highlightedCities = null;
			}

			if (_loadingScreen != null)
			{
				_loadingScreen.Dispose();
				_loadingScreen = null;
			}

			if (_runButton != null)
			{
				_runButton.Dispose();
				_runButton = null;
			}

			if (_exploreButton != null)
			{
				_exploreButton.Dispose();
				_exploreButton = null;
			}

			if (_editoDialog != null)
			{
				_editoDialog.Dispose();
				_editoDialog = null;
			}

			if(_animator != null)
			{
				_animator.Dispose();
				_animator = null;
			}
		}

		/// <summary>
		/// Removes the connection subscription made in OnViewCreated.
		/// </summary>
		public override void OnDestroyView()
		{
			base.OnDestroyView();

			CybebexAndroid.ConnectionChangedForView -= _onConnectionChanged;
		}

		/// <summary>
		/// Scroll handling is attached only while the fragment is shown. In both cases, the menu's
		/// running animation is cleared and the menu is put back at y 0.
		/// </summary>
		public override void OnHiddenChanged(bool hidden)
		{
			base.OnHiddenChanged(hidden);

			if(_scrollView != null)
			{
				if(hidden)
				{
					_scrollView.OnScrollChange -= _onScrollChange;
				}
				else
				{
					_scrollView.OnScrollChange += _onScrollChange;
				}
			}

			Menu.ClearAnimation();
			Menu.SetY(0);
		}
	}
}
