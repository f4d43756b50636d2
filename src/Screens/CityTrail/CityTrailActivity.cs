/*
 * Shows the detail screen for one trail. OnCreate lays out an empty screen with the spot list and
 * bottom buttons hidden. NavigatorUpdate reads the trail id from the first navigation parameter
 * and asks the session data for the trail. _onTrailResponse then either stores the trail and calls
 * _setTrail or shows an error alert. On the UI thread, _setTrail builds a list header with a media
 * pager and pagination dots, fills the spot list, wires the run and explore buttons and fades the
 * list in. Button and item handlers turn the loaded _trail into navigator URLs.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using RestSharp;
using Newtonsoft.Json;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;
using Com.Nostra13.Universalimageloader.Core;
using Com.Nostra13.Universalimageloader.Core.Listener;

using Android.Support.V4.View;

using Cybebex.Adapters.CityTrail;
using Cybebex.Tools;
using Cybebex.Utils;
using Cybebex.Constants;
using Cybebex.BL;
using Cybebex.SAL.Responses;

namespace Cybebex.Screens.CityTrail
{
    [Activity (Label = "CityTrailActivity", 
        Theme = "@android:style/Theme.NoTitleBar",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class CityTrailActivity : ACybebexActivity
    {        
        private ListView _listSpots;
        /// <summary>
        /// _trail is null until the trail response arrives. The share, run, explore and item
        /// handlers all read it, and _setTrail is the only place that wires those controls or sets
        /// the share action.
        /// </summary>
        private TrailData _trail;                                  
        private Button _exploreButton;
        private CityTrailRouteAdapter _listAdapter;

        private ViewPagerMediaAdapter _mediaAdapter;
        private ViewPager _viewPager;
        private LinearLayout _viewPagination;

        private Button _runButton;
        private LoadingScreen _loadingScreen;
        private AlphaAnimation _animator;

        protected override void OnCreate (Android.OS.Bundle bundle)
        {
            base.OnCreate (bundle);
            SetContentView(Resource.Layout.a_city_trail);
            _path = "trail_detail";

            _loadingScreen = FindViewById<LoadingScreen>(Resource.Id.loading);
            _loadingScreen.FindViewById<TextView>(Resource.Id.loadingtext).Text = TranslationManager.GetTranslation("global-loading", "Loading. Please wait.");

            // When the current URL contains "run_activity", the bottom buttons are hidden. The
            // list then fills the parent below a 45 dp top margin, which DpToPx converts to
            // pixels.
            if(Navigator.CURRENT_URL.Contains("run_activity"))
            {
                FindViewById(Resource.Id.lineraLayoutBottom).Visibility = ViewStates.Gone;
                RelativeLayout.LayoutParams lyt = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
                lyt.SetMargins(0, DisplayUtils.DpToPx(this, 45), 0, 0);
                FindViewById(Resource.Id.listSpots).LayoutParameters = lyt;    
            }

            // Until the trail loads, the menu bar has an empty title and both actions set to
            // "none"; _setTrail later sets the title, back and share.
            MenuBar = FindViewById<MenuBar>(Resource.Id.menuCityTrail);
            MenuBar.SetPageTitle("");
            MenuBar.LeftAction("none");
            MenuBar.RightAction("none");

            MenuBar.OnShare += _onShare;

            // The list fades in from opacity 0 to 1 over 250 ms, after a 250 ms delay.
            _animator = new AlphaAnimation(0f, 1f);
            _animator.Duration = 250;
            _animator.StartOffset = 250;

            // The list and the bottom bar start hidden; _setTrail shows them once there is
            // content.
            FindViewById<ListView>(Resource.Id.listSpots).Visibility = ViewStates.Gone;
            FindViewById<RelativeLayout>(Resource.Id.lineraLayoutBottom).Visibility = ViewStates.Gone;      

            FontManager.applyFonts(FindViewById<View>(Resource.Id.containerCityTrail));

        }

        void _onShare (object sender, EventArgs e)
        {
            // This reads _trail.ShareUrl, so it depends on the trail having loaded.
            DisplayShareDialog(ShareContentType.Trail, TranslationManager.GetTranslation("share-trail-message","Découvrez votre ville autrement avec Cybebex City Trail"), _trail.ShareUrl);
        }
     
        protected override void NavigatorUpdate (AppNavigatorData data)
        {
            // The trail is requested only while none is stored and the navigation data has a
            // parameter. The first parameter is parsed as the trail id, and int.Parse throws if it
            // is not an integer.
            if(_trail == null && data != null && data.Params.Count > 0)
            {
                int trailId = int.Parse(data.Params[0].ToString());
                // Subscribing before the request lets a response raised during Trail(...) still
                // reach the handler.
                _appSessionData.OnTrailResponse += _onTrailResponse;
                _loadingScreen.Show();
                _appSessionData.Trail(trailId);
            }
        }

        void _onTrailResponse (object sender, AppSessionData.AppSessionArgs e)
        {
            // One-shot handler: it is removed before acting, so each request is handled once.
            _appSessionData.OnTrailResponse -= _onTrailResponse;

            if(e.Error == ErrorType.NO_ERROR){
                _trail = e.Trail;
                _setTrail();
            }
            else
            {
                // On error the overlay is hidden and an alert is shown. _trail stays null, so a
                // later NavigatorUpdate can request the trail again.
                RunOnUiThread(() => {
                    _loadingScreen.Hide();
                    new DialogManager(SupportFragmentManager).ShowAlert(TranslationManager.GetTranslation("home-error-message", "We're sorry, an error occured. Please, retry later."), string.Empty, string.Empty, null, true);
                });
            }
        }

        void _setTrail()
        {
            // All view building is posted to the UI thread, and the loading overlay is hidden at
            // the end of this block.
            RunOnUiThread(() => {                
                
                MenuBar.SetPageTitle(_trail.City.Name);
                MenuBar.LeftAction("back");
                MenuBar.RightAction("share");

                // The header is inflated without a parent and later added as the ListView header,
                // so it takes list position 0.
                View header = LayoutInflater.Inflate(Resource.Layout.a_city_trail_list_head, null, false);
                _viewPager = header.FindViewById<ViewPager>(Resource.Id.pagerMedias);

                header.FindViewById<TextView>(Resource.Id.txtTrailName).Text = _trail.Name;
                header.FindViewById<TextView>(Resource.Id.txtTrailsScheduled).Text = TranslationManager.GetTranslation("home-trail-single", "ITINERARY");
            
                header.FindViewById<TextView>(Resource.Id.txtDescription).Text = _trail.Description;

                _viewPagination = header.FindViewById<LinearLayout>(Resource.Id.viewPagination);

                header.FindViewById<TextView>(Resource.Id.txtSpotsNbr).Text = _trail.Spots.Count.ToString();
                // The plural label is used only for more than one spot; 0 and 1 use the singular.
                header.FindViewById<TextView>(Resource.Id.txtSpot).Text = (_trail.Spots.Count>1) ? TranslationManager.GetTranslation("citytrail-spot-many","SPOTS") : TranslationManager.GetTranslation("citytrail-spot-single", "SPOT") ;
           
                // Distance and ascent are converted to the local unit system; the result gives
                // both the number text and its unit label.
                UnitValue distValue = UUnits.GetValueInLocalSystem(_trail.Distance, UnitType.Distance, 1);
                header.FindViewById<TextView>(Resource.Id.txtTrailDist).Text = distValue.Value;
                header.FindViewById<TextView>(Resource.Id.txtTrailDistUnit).Text = distValue.Unit;
                header.FindViewById<TextView>(Resource.Id.txtDistance).Text = TranslationManager.GetTranslation("citytrail-distance", "DISTANCE");
                
                UnitValue ascentValue = UUnits.GetValueInLocalSystem(_trail.Ascent, UnitType.Height, 0);
                header.FindViewById<TextView>(Resource.Id.txtTrailAscent).Text = ascentValue.Value;
                header.FindViewById<TextView>(Resource.Id.txtTrailAscentUnit).Text = ascentValue.Unit;
                header.FindViewById<TextView>(Resource.Id.txtAscent).Text = TranslationManager.GetTranslation("citytrail-ascent", "ASCENT");
                
                // The translated template holds a $author token that is replaced with the author's
                // full name; "BY $author" becomes "BY " followed by the name.
                header.FindViewById<TextView>(Resource.Id.txtByAuthor).Text = TranslationManager.GetTranslation("global-author", "BY $author").Replace("$author",_trail.Author.fullname);

                header.FindViewById<TextView>(Resource.Id.txtAuthorStatus).Text = UserUtils.UserStatusTrad(_trail.Author.status);

                FontManager.applyFonts(header);
                
                // Page 0 is always the map, followed by one image page per media entry, so the
                // page count is the media count plus 1.
                List<ViewPagerMediaItem> listItems = new List<ViewPagerMediaItem>();
                
                ViewPagerMediaItem firstItem = new ViewPagerMediaItem();
                firstItem.Type = Cybebex.BL.Constants.ViewPagerMediaType.Map;
                firstItem.TrailData = _trail;                
                listItems.Add(firstItem);
                
                LinearLayout.LayoutParams dotsLyt = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                // Dots get 6.5 dp of margin on each side, computed from the display density; at
                // density 2.0 that is (int)13.0 = 13 px. All dots share this one LayoutParams
                // object.
                dotsLyt.SetMargins((int)(Resources.DisplayMetrics.Density * 6.5), 0, (int)(Resources.DisplayMetrics.Density * 6.5), 0);
                ImageView firstImg = new ImageView(this);
                firstImg.SetImageResource(Resource.Drawable.view_pagination_page);
                firstImg.LayoutParameters = dotsLyt;
                // The map page's dot is added only when there is media. With no media the pager
                // has one page and no dots; with media, the dot count equals the page count.
                if(_trail.Media.Count > 0) _viewPagination.AddView(firstImg);
                
                foreach(MediaInfo media in _trail.Media){
                    ViewPagerMediaItem item = new ViewPagerMediaItem();
                    item.Type = Cybebex.BL.Constants.ViewPagerMediaType.Image;
                    item.ImageUrl = media.url;                    
                    listItems.Add(item);
                    
                    ImageView dot = new ImageView(this);
                    // The first dot starts as view_pagination_page and the rest as
                    // view_pagination_active. OnPageSelected marks the selected page with
                    // view_pagination_page, so page 0 starts out marked.
                    dot.SetImageResource(Resource.Drawable.view_pagination_active);        
                    dot.LayoutParameters = dotsLyt;
                    _viewPagination.AddView(dot);
                }
                
                _mediaAdapter = new ViewPagerMediaAdapter(SupportFragmentManager, listItems);
                _viewPager.Adapter =_mediaAdapter;
                // Setting the offscreen limit to the page count keeps every page loaded instead of
                // recreating pages.
                _viewPager.OffscreenPageLimit = listItems.Count;
                _viewPager.SetOnPageChangeListener(new OnPageChangeListener(listItems, _viewPagination));
            
                _runButton = FindViewById<Button>(Resource.Id.btnRunCommunity);
                _runButton.Text = TranslationManager.GetTranslation("citytrail-start-run","RUN THIS TRAIL");
                _runButton.Click += _onRunClick;
                
                _exploreButton = FindViewById<Button>(Resource.Id.btnExploreCommunity);
                _exploreButton.Text = TranslationManager.GetTranslation("global-exploremap","EXPLORE MAP");
                _exploreButton.Click += _onExploreClick;
                
                _listSpots = FindViewById<ListView>(Resource.Id.listSpots);
                // The header is added before Adapter is set, as older ListView versions require.
                // It shifts every spot down one position, which _onItemClick undoes.
                _listSpots.AddHeaderView (header);
                _listSpots.SetHeaderDividersEnabled (false);
                _listSpots.DividerHeight = 0;
                _listSpots.Divider = null;
                
                _listSpots.ItemClick +=_onItemClick;
            
                _listAdapter = new CityTrailRouteAdapter(this, _trail);
                // The adapter also serves as the recycler listener. The Universal Image Loader
                // scroll listener pauses image loading during flings but not during ordinary
                // scrolls (pauseOnScroll false, pauseOnFling true).
                _listSpots.SetRecyclerListener (_listAdapter);
                PauseOnScrollListener listener = new PauseOnScrollListener (ImageLoader.Instance, false, true);
                _listSpots.SetOnScrollListener (listener);
                _listSpots.Adapter = _listAdapter;
                _listSpots.Visibility = ViewStates.Visible;
                _listSpots.StartAnimation(_animator);
 
                // When nested in a run, the bottom buttons stay hidden, as set in OnCreate.
                if(!Navigator.CURRENT_URL.Contains("run_activity"))
                    FindViewById<RelativeLayout>(Resource.Id.lineraLayoutBottom).Visibility = ViewStates.Visible;

                _loadingScreen.Hide();
            });         
        }

        void _onItemClick (object sender, AdapterView.ItemClickEventArgs e)
        {
            // Position 0 is the header and spot positions are offset by one, so position 3 opens
            // Spots.ElementAt(2), the third spot.
            if(e.Position < 1) return;
            Navigator.SetURL("*/spot_detail:" + _trail.Spots.ElementAt(e.Position-1).Id);
        }

        protected override void NavigatorEmpty ()
        {
            base.NavigatorEmpty ();
            Finish();
        }

        protected override void OnDestroy ()
        {
            // Teardown releases the pager, share handler, overlay, adapters, buttons, list and
            // session subscription, nulling each field; base.OnDestroy runs last.
            if(_viewPager != null){
                _viewPager.Dispose();
                _viewPager = null;
            }

            if(MenuBar != null) MenuBar.OnShare -= _onShare;
            
            if(_loadingScreen != null){
                _loadingScreen.Dispose();
                _loadingScreen = null;
            }
            
            if(_listAdapter!=null)
            {
                _listAdapter.Clear();
                _listAdapter = null;
            }

            if(_mediaAdapter != null){
                _mediaAdapter.Dispose();
                _mediaAdapter = null;
            }
            
            // _setTrail wires both buttons together, so a non-null _exploreButton is taken to mean
            // _runButton is set as well.
            if(_exploreButton != null) {
                _runButton.Click -= _onRunClick;
                _runButton.Dispose();
                _runButton = null;

                _exploreButton.Click -= _onExploreClick;
                _exploreButton.Dispose();
                _exploreButton = null;
            }

            if(_listSpots != null) 
            {
                _listSpots.ItemClick -= _onItemClick;
                // Listeners are detached before the list is disposed.
                _listSpots.SetOnScrollListener(null);
                _listSpots.SetRecyclerListener(null);
                _listSpots.Dispose();
                _listSpots = null;
            }

            if(_appSessionData != null) 
            {
                // Removing the handler and cancelling the load keep a late trail response away
                // from this destroyed activity.
                _appSessionData.OnTrailResponse -= _onTrailResponse;
                _appSessionData.CancelTrailLoading();
                _appSessionData = null;
            }

            _trail = null;
            base.OnDestroy ();
        }
 

        void _onRunClick (object sender, EventArgs e)
        {
            // Navigator.SetCapture is called before the run URL is built. The URL is
            // root/run_activity:<trail id>, followed by map_explorer with the trail encoded by
            // NavigatorUtils.TrailToString.
            Navigator.SetCapture();
            Navigator.SetURL("root/run_activity:" + _trail.Id+ "/map_explorer:" + NavigatorUtils.TrailToString(_trail));
        }
        
        private void _onExploreClick (object sender, EventArgs e)
        {
            // Opens the map explorer under the main activity for this trail, without setting a
            // capture first.
            Navigator.SetURL("root/main_activity/map_explorer:" + NavigatorUtils.TrailToString(_trail));
        } 
        
        /// <summary>
        /// Keeps the pagination dots in step with the pager, matching dots to pages by index.
        /// </summary>
        class OnPageChangeListener : Java.Lang.Object, Android.Support.V4.View.ViewPager.IOnPageChangeListener
        {            
            List<ViewPagerMediaItem> _list;
            LinearLayout _viewPagination;

            public OnPageChangeListener(List<ViewPagerMediaItem> items, LinearLayout pagination)
            {
                _list = items;
                _viewPagination = pagination;
            }

            public void OnPageScrollStateChanged(int state){}
            public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels) { }

            /// <summary>
            /// Resets the first _list.Count dots to view_pagination_active, then marks the selected
            /// one with view_pagination_page. With three pages, selecting page 2 leaves dots 0 and
            /// 1 active and dot 2 marked. This relies on the dot count matching the page count.
            /// </summary>
            public void OnPageSelected(int position)
            {
                for(int i=0; i<_list.Count; i++){
                    ImageView iv = (ImageView)_viewPagination.GetChildAt(i);
                    iv.SetImageResource(Resource.Drawable.view_pagination_active);
                }
                
                ImageView current = (ImageView)_viewPagination.GetChildAt(position);
                current.SetImageResource(Resource.Drawable.view_pagination_page);
            }
        }       

    }
}
