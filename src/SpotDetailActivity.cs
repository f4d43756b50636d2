/*
 * Shows one spot in landscape. The navigator gives a spot id, which is loaded from session data
 * behind a loading screen. The activity then fills the title, media pager, approval label, author,
 * report button and a map framed on the spot, and fades the content in. Inside the run activity
 * the container stays hidden and the fragment sits below a 45 dp top margin. The buttons navigate
 * to the run or explore map, and reporting needs confirmation in a dialog. OnDestroy unhooks
 * handlers and cancels loading.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Cybebex.BL;
using Cybebex.BL.Constants;
using Cybebex.Screens;
using cybebex.screens.Map;
using Cybebex.Screens.Dialogs;
using Cybebex.SAL.Responses;
using Cybebex.Tools;
using Cybebex.Utils;

namespace Cybebex 
{
	[Activity(Label="SpotDetailActivity", Theme="@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Landscape)]
	public class SpotDetailActivity : ACybebexActivity
	{
		/// <summary>
		/// The map view does not get lifecycle callbacks by itself, so this activity forwards them.
		/// </summary>
		CybebexMapViewTest _map;
		
		Spot          _spot;
		Button        _runButton;
		Button        _exploreButton;
		LoadingScreen _loadingScreen;
		
		CybebexAlertDialog _reportDialog;
		ViewPagerMediaAdapter _adatper;
		
		AlphaAnimation _animator;
		
		//----------------------------------------------------------------------
		//
		// CORE METHODS
		//
		//----------------------------------------------------------------------
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			
			SetContentView (Resource.Layout.SpotDetailScreen);
			
			_path = "spot_detail";
			
			MenuBar = FindViewById<MenuBar>(Resource.Id.spot_detail_menubar);
			MenuBar.SetPageTitle(string.Empty);
			MenuBar.LeftAction("none");
			MenuBar.RightAction("none");
			MenuBar.OnShare += _onShare;
			
			if(Navigator.CURRENT_URL.Contains("run_activity"))
			{
				// Inside the run activity only the fragment is shown; this matches the check at
				// the end of _setSpot.
				FindViewById(Resource.Id.spot_detail_container).Visibility = ViewStates.Gone;
				
				var lpMenubar = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
				// Top margin of 45 dp keeps the fragment below the menu bar.
				lpMenubar.SetMargins(0, DisplayUtils.DpToPx(this,45), 0, 0);
				FindViewById(Resource.Id.spot_detail_fragment).LayoutParameters = lpMenubar;
			}
			
			_loadingScreen = FindViewById<LoadingScreen>(Resource.Id.spot_detail_loader);
			_loadingScreen.FindViewById<TextView>(Resource.Id.loadingtext).Text = TranslationManager.GetTranslation("global-loading","Loading. Please wait.");
			_loadingScreen.Offset = 45;
			
			FontManager.applyFonts(FindViewById<RelativeLayout>(Resource.Id.spot_detail_root));
			
			// Fade-in starts 250 ms after StartAnimation and ends at 500 ms.
			_animator          = new AlphaAnimation(0.0f, 1.0f);
			_animator.Duration = 250;
			_animator.StartOffset = 250;
			
			// Both stay hidden until a spot has loaded, so an empty layout is never shown.
			FindViewById<RelativeLayout>(Resource.Id.spot_detail_container).Visibility = ViewStates.Invisible;
			FindViewById(Resource.Id.spot_detail_fragment).Visibility = ViewStates.Invisible;    
			
			//Set the map
			_map = (CybebexMapViewTest) FindViewById(Resource.Id.spot_detail_map);
			if(_map != null)
			{
				_map.FragmentManager = this.SupportFragmentManager;
				// Created with no saved state, even when the activity is restored.
				_map.OnCreate(null);
			}
		}
		
		protected override void OnPause()
		{
			base.OnPause();
			
			//Map
			if (_map != null) _map.OnPause();
		}
		
		protected override void OnResume()
		{
			base.OnResume();
			
			//Map
			if (_map != null) _map.OnResume();
		}
		
		public override void OnLowMemory()
		{
			base.OnLowMemory();
			
			//Map
			if (_map != null) _map.OnLowMemory();
		}
		
		void _onShare (object sender, EventArgs e)
		{
			// Uses the loaded spot's share URL with a translated message.
			DisplayShareDialog(ShareContentType.Spot, TranslationManager.GetTranslation("share-spot-message","Découvrez votre ville autrement avec Cybebex City Trail"), _spot.Shareurl);
		}
		
		protected override void NavigatorUpdate(AppNavigatorData data)
		{
			//Set the new url
			if (_spot == null && data != null && data.Params.Count > 0)
			{
				int spot_id = int.Parse(data.Params[0].ToString());
				
				_loadingScreen.Show();
				
				// Subscribed before the request; the handler unsubscribes itself on the first
				// response.
				_appSessionData.OnSpotResponse += _OnSpotResponse;
				_appSessionData.Spot(spot_id);
			}
		}
		
		protected override void NavigatorEmpty()
		{
			base.NavigatorEmpty();
			// With nothing left to show, the activity closes.
			Finish();
		}
		
		void _OnSpotResponse (object sender, AppSessionData.AppSessionArgs e)
		{
			// On error _spot keeps its previous value, null on a first load, and _setSpot then
			// only hides the loader.
			_appSessionData.OnSpotResponse -= _OnSpotResponse;
			
			if (e.Error.CompareTo(ErrorType.NO_ERROR) == 0)
			{
				_spot = e.Spot;
			}
			_setSpot();
		}
		
		void _setSpot ()
		{
			// Runs on the UI thread because it touches views. A null spot or a zero latitude
			// leaves the content hidden.
			RunOnUiThread(delegate
			{
				if (_spot != null && _spot.lat != 0)
				{
					MenuBar.SetPageTitle(_spot.city.Name);
					MenuBar.LeftAction("back");
					MenuBar.RightAction("share");
					
					ViewPager viewPager = FindViewById<ViewPager>(Resource.Id.spot_detail_pager);
					List<ViewPagerMediaItem> itemList = new List<ViewPagerMediaItem>();
					
					foreach(MediaInfo media in _spot.medias)
						itemList.Add(new ViewPagerMediaItem() {Type = ViewPagerMediaType.Image, ImageUrl = media.url});

					// One image item per media URL, in the spot's order.
					_adatper          = new ViewPagerMediaAdapter(SupportFragmentManager, itemList);
					viewPager.Adapter = _adatper;
					itemList         = null;
					
					// Set
					FindViewById<TextView>  (Resource.Id.spot_detail_title).Text    = _spot.title;
					FindViewById<ImageView> (Resource.Id.spot_detail_icon).SetImageResource(SpotUtils.SpotDrawable(_spot.type, _spot.status, Resources));
					FindViewById<LinearLayout>(Resource.Id.spot_detail_title_container).SetBackgroundResource(SpotUtils.SpotBackground(_spot.status));

					if (_spot.status.CompareTo(SpotStatus.Approved) == 0)
					{
						FindViewById<LinearLayout>(Resource.Id.spot_detail_approved_label_container).Visibility = ViewStates.Visible;
						FindViewById<TextView>(Resource.Id.spot_detail_approved_label).Text                     = TranslationManager.GetTranslation("global-spot-approved","Spot approved by CYBEBEX");
					}
					else FindViewById<LinearLayout>(Resource.Id.spot_detail_approved_label_container).Visibility = ViewStates.Gone;

					// Hidden for a spot already reported that is not approved; approved spots
					// always show the button.
					if (WelvoLorEngine.Instance.CityManager.IsSpotAlreadyReported(_spot.id) && _spot.status.CompareTo(SpotStatus.Approved) != 0)
						FindViewById<ImageButton>(Resource.Id.spot_detail_report).Visibility = ViewStates.Gone;
					else
					{
						FindViewById<ImageButton>(Resource.Id.spot_detail_report).Visibility = ViewStates.Visible;
						// The handler is added each time this branch runs.
						FindViewById<ImageButton>(Resource.Id.spot_detail_report).Click += _onReportSpotClick;
					}
					
					FindViewById<TextView>(Resource.Id.spot_detail_description).Text        = _spot.description;
					
					if(string.IsNullOrEmpty(_spot.description))
						FindViewById<TextView>(Resource.Id.spot_detail_description).Visibility = ViewStates.Gone;
					
                    string author = TranslationManager.GetTranslation("global-author", "By $author");
					// Replaces the "$author" placeholder in the translated text with the author's
					// full name.
					FindViewById<TextView>(Resource.Id.spot_detail_name).Text              = author.Replace("$author", _spot.author.fullname);
					FindViewById<TextView>(Resource.Id.spot_detail_type).Text              = UserUtils.UserStatusTrad(_spot.author.status);
					FindViewById<ImageView>(Resource.Id.spot_detail_avatar).SetImageDrawable(Resources.GetDrawable(UserUtils.UserStatusGreyDrawable(_spot.author.status)));
					
					// Map
					if (_map != null)
					{
						// If the map is already ready the setup runs now; otherwise it waits for
						// the event, which OnDestroy unsubscribes.
						if (_map.IsReady) _onMapReady(_map, EventArgs.Empty);
						else              _map.OnMapReady += _onMapReady;
					}
						
					// Run & Explore
					{
						_runButton          = FindViewById<Button>(Resource.Id.spot_detail_run);
						_runButton.Text     = TranslationManager.GetTranslation("global-startrun","START RUN");
						_runButton.Click   += _onRunClick;
						
						_exploreButton          = FindViewById<Button>(Resource.Id.spot_detail_explore_map);
						_exploreButton.Text     = TranslationManager.GetTranslation("global-exploremap","EXPLORE MAP");
						_exploreButton.Click   += _onExploreClick;
					}
					
					FindViewById(Resource.Id.spot_detail_fragment).Visibility = ViewStates.Visible;
					FindViewById(Resource.Id.spot_detail_fragment).StartAnimation(_animator);
					
					// The container is shown only outside the run activity, matching OnCreate.
					if(!Navigator.CURRENT_URL.Contains("run_activity"))
						FindViewById<RelativeLayout>(Resource.Id.spot_detail_container).Visibility = ViewStates.Visible;
				}
				
				_loadingScreen.Hide();
			});
		}
		
		void _onRunClick (object sender, EventArgs e)
		{
			Navigator.SetCapture();
			// SetCapture is called before navigating to the run; the URL ends with the spot
			// encoded by NavigatorUtils.
			Navigator.SetURL("root/run_activity/map_explorer:" + NavigatorUtils.SpotToString(_spot), false);
		}
		
		void _onExploreClick (object sender, EventArgs e)
		{
			Navigator.SetURL("root/main_activity/map_explorer:" + NavigatorUtils.SpotToString(_spot), false);
		}
		
		/// <summary>
		/// Places the spot on a non-interactive map with id -1. Points at distance 500 north, east,
		/// south and west of it, plus the centre, set the bounds, so the spot sits in the middle
		/// with equal margin around it.
		/// </summary>
		void _onMapReady (object sender, EventArgs e)
		{
			SpotData spot    = new SpotData()
			{
				Title     = _spot.title,
				Approved  = _spot.approved,
				Id        = -1,
				Type      = _spot.type,
				Latitude  = _spot.lat,
				Longitude = _spot.lng,
				Medias    = _spot.medias
			};
			
			_map.RemoveInteraction();
			_map.AddSpot(spot, -1, null, false);
			
			var list           = new List<GPSPointData>();
			var latlng         = new GPSPointData();
			latlng.Latitude    = _spot.lat;
			latlng.Longitude   = _spot.lng;
			
			var north = RunUtils.DestinationTo(latlng, 0, 500);
			var east = RunUtils.DestinationTo(latlng, Math.PI / 2, 500);
			var south = RunUtils.DestinationTo(latlng, Math.PI, 500);
			var west = RunUtils.DestinationTo(latlng, 3 * Math.PI / 2, 500);
			
			list.Add(latlng);
			list.Add(north);
			list.Add(east);
			list.Add(south);
			list.Add(west);
			
			_map.Bounds(list);
			
			list   = null;
			latlng = null;
			
			north  = null;
		}
		
		void _onReportSpotClick (object sender, EventArgs e)
		{
			_reportDialog            = new CybebexAlertDialog();
			_reportDialog.TitleIcon  = -1;
			_reportDialog.Title      = TranslationManager.GetTranslation("explore-wantreportabuse","Declare this spot as inappropriate to Cybebex? ");
			
			// Only the positive button has a handler, so NO just dismisses.
			_reportDialog.AddButton(new CybebexAlertDialog.AlertDialogButton()
			                       	{
			                       		Label = TranslationManager.GetTranslation("profile-runs-confirmcancel","NO"),
				Type = DialogButtonType.Negative
			});
			
			_reportDialog.AddButton(new CybebexAlertDialog.AlertDialogButton()
			                       	{
			                       		Label = TranslationManager.GetTranslation("profile-runs-confirmok","YES"),
				Type = DialogButtonType.Positive
			});
			
			_reportDialog.OnPositive += _onConfirm;
			_reportDialog.Show (this.SupportFragmentManager, "validate_fragment");
		}
		
		void _onConfirm (object sender, EventArgs e)
		{
			// After reporting, the button is hidden so the spot cannot be reported again from this
			// screen.
			WelvoLorEngine.Instance.CityManager.ReportSpotAbuse(_spot.id);
			FindViewById<ImageButton>(Resource.Id.spot_detail_report).Visibility = ViewStates.Gone;
		}
		
		protected override void OnDestroy ()
		{
			_spot   = null;
			
			if(_adatper != null)
			{
				_adatper.Dispose();
				_adatper = null;
			}
			
			if(_loadingScreen != null)
			{
				_loadingScreen.Dispose();
				_loadingScreen = null;
			}
			
			// Both buttons are assigned together in _setSpot, so checking one covers both.
			if(_exploreButton != null)
			{
				_runButton.Click -= _onRunClick;
				_exploreButton.Click -= _onExploreClick;
				
				_runButton = null;
				_exploreButton = null;
			}
			
			// Session data
			if (_appSessionData != null)
			{
				// Cancels any pending spot request, so no response arrives after the views are
				// gone.
				_appSessionData.CancelSpotLoading();
				_appSessionData.OnSpotResponse -= _OnSpotResponse;
			}
			
			// Map
			if (_map != null)
			{
				_map.OnMapReady -= _onMapReady;
				_map.OnDestroy();
				_map = null;
			}
			
			if (MenuBar != null)
			{
				MenuBar.OnShare -= _onShare;
			}
			
			// Base teardown runs last, after every handler has been removed.
			base.OnDestroy ();
		}
	}
}
