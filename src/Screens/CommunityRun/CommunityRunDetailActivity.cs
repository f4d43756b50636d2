/*
 * Shows one community run. It reads the run id from the navigator parameters, asks AppSessionData
 * to load that run, and on the response fills a list header with the date, title, description,
 * author, place and remaining places. The run's other community runs go to a list adapter, and the
 * meeting point is pinned on a map that takes no user input. A header button toggles the user's
 * registration through the engine's CityManager, first opening a size and phone dialog when the
 * run has ProductTest set. Every load or toggle attaches its handler just before the request, and
 * that handler detaches itself.
 */
using System;
using System.Text;
using System.Collections.Generic;

using Android.OS;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views.Animations;

using Android.Support.V4.App;
using SupportFragment = Android.Support.V4.App.Fragment;

using RestSharp;
using Newtonsoft.Json.Linq;

using Cybebex.communityrun;
using Cybebex.SAL.Responses;
using Cybebex.BL;
using Cybebex.Tools;
using Cybebex.Utils;

using cybebex.screens.Map;

namespace Cybebex.Screens.CommunityRun
{
    [Activity(Label = "CommunityRunDetailActivity",  Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class CommunityRunDetailActivity : ACybebexActivity
	{
        // UI
        private ListView _listView;
		/// <summary>
		/// Header view added to the list. All run details and the register button live inside it,
		/// so they scroll with the list of other runs.
		/// </summary>
		private View _header;

	    /// <summary>
	    /// Register button inside the header. Its label, message and background are set by
	    /// _setButtonState, and a click runs _onToggleRegistration.
	    /// </summary>
	    private LinearLayout _registerButton;

        // DATA
        private CommunityRunAdapter _adapter;

        // FRAGMENT
        private ProductDialog _productDialog;

        // SCREEN
        private LoadingScreen _loadingScreen;

        // MAP
        private CybebexMapViewTest _map;

        /// <summary>
        /// The loaded run, null until the load response arrives. _onItemClick resets it to null
        /// before navigating, which lets NavigatorUpdate load a different run. Sharing, the map
        /// pin, the button state and the registration toggle all read it.
        /// </summary>
        private SAL.Responses.CommunityRun _data;

        /// <summary>
        /// Fade-in that reveals the list once the run is loaded.
        /// </summary>
        private AlphaAnimation _animator;

        /// <summary>
        /// Values sent with ToggleCommunityRunRegistration. They stay null unless _onPositive
        /// copies them from the product dialog.
        /// </summary>
        public class RegisterPostData
        {
            public string phone { get; set; }
            public string shoe_size { get; set; }
            public string clothing_size { get; set; }
        }
        /// <summary>
        /// Kept for the whole screen, so values entered once in the dialog are sent again by later
        /// toggles on this screen. OnDestroy sets it to null.
        /// </summary>
        public RegisterPostData POST_DATA = new RegisterPostData();

        #region ACTIVITY_LIFECYCLE
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Same segment as the "cr_detail" part of the navigator URLs built in _onItemClick.
            _path = "cr_detail";

            SetContentView( Resource.Layout.page_community_run_detail);

            // FIND VIEWS
            _listView = FindViewById<ListView>(Resource.Id.page_community_run_detail_list);
            // Inflated without a parent because the ListView supplies the layout params for header
            // views.
            _header = LayoutInflater.Inflate(Resource.Layout.page_community_run_detail_header, null);

            _registerButton = _header.FindViewById<LinearLayout>(Resource.Id.page_communityrun_detail_registerbutton);
            _registerButton.Click += _onToggleRegistration;

            // The header is attached here, before any adapter exists. The adapter is only set in
            // _onCommunityRunLoaded.
            _listView.AddHeaderView(_header);
            // Dividers are removed by setting both the height and the drawable.
            _listView.DividerHeight = 0;
            _listView.Divider = null;
            _listView.ItemClick += _onItemClick;

            _loadingScreen = FindViewById<LoadingScreen>(Resource.Id.loadingscreen);
            _loadingScreen.FindViewById<TextView>(Resource.Id.loadingtext).Text = TranslationManager.GetTranslation("global-loading", "Loading. Please wait.");

            // MENU BAR
            MenuBar = FindViewById<MenuBar>(Resource.Id.page_community_run_detail_menubar);
            // Empty title until the loaded run provides its city name.
            MenuBar.SetPageTitle(string.Empty);
            MenuBar.LeftAction("back");
            MenuBar.RightAction("share");
            MenuBar.OnShare += _onShare;

            FontManager.applyFonts(_header);
            FontManager.applyFonts(_listView);

            // MAP
            _map = (CybebexMapViewTest)FindViewById(Resource.Id.page_community_run_detail_mapview);
            // FindViewById returns null when the layout has no such view. Every later map call is
            // guarded the same way, so the screen still works without a map.
            if (_map != null)
            {
                _map.FragmentManager = this.SupportFragmentManager;
                // The map view gets the host lifecycle forwarded by hand: create here, then
                // resume, pause, low memory and destroy in the matching overrides. No saved state
                // is passed.
                _map.OnCreate(null);
            }

            // Fades from transparent to opaque over 250 ms, starting after a 250 ms delay.
            _animator = new AlphaAnimation(0, 1);
            _animator.Duration = 250;
            _animator.StartOffset = 250;

            // Kept invisible so empty header fields are not shown before the data arrives.
            _listView.Visibility = ViewStates.Invisible;
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (_map != null)
            {
                _map.OnResume();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            if (_map != null)
            {
                _map.OnPause();
            }
        }

        public override void OnLowMemory()
        {
            base.OnLowMemory();
            if (_map != null)
            {
                _map.OnLowMemory();
            }
        }

        private void _onShare(object sender,EventArgs e)
        {
            // The share URL comes from _data, so sharing does nothing until the run has loaded.
            if (_data == null)
                return;
            DisplayShareDialog(ShareContentType.CommunityRun, TranslationManager.GetTranslation("share-communityrun-message", "Découvrez votre ville autrement avec Cybebex City Trail"), _data.Shareurl);
        }

        #region ACybebexActivity IMPLEMENTATION

        protected override void NavigatorUpdate(AppNavigatorData data)
        {
            // Loads only when nothing is loaded yet and an id parameter exists, so repeated
            // navigator updates don't reload the same run. int.Parse throws if the first parameter
            // is not an integer string; for example "42" gives run 42.
            if (_data == null && data.Params != null && data.Params.Count > 0)
            {
                _loadingScreen.Show();
                int _id = int.Parse(data.Params[0].ToString());

                _loadCommunityRun(_id);
            }
        }

        private void _loadCommunityRun(int id)
        {
            // The handler is attached before the request starts, so a response raised during
            // LoadCommunityRun is still caught.
            AppSessionData.OnCommunityRunResponse += _onCommunityRunLoaded;
            AppSessionData.LoadCommunityRun(id);
        }

        private void _onCommunityRunLoaded(object sender, AppSessionData.AppSessionArgs e)
        {
            // Detaching first makes the handler run once per request, so repeated loads don't
            // stack handlers.
            AppSessionData.OnCommunityRunResponse -= _onCommunityRunLoaded;

            // Assigned before the error check, so _data holds whatever the response carried even
            // when the load failed.
            _data = e.CommunityRunDetail;

            if (e.Error.CompareTo(ErrorType.NO_ERROR) == 0)
            {
                // The response may arrive off the UI thread, so all view updates are posted to the
                // UI thread.
                RunOnUiThread(() =>
                {
                    MenuBar.SetPageTitle(_data.City);

                    _adapter = new CommunityRunAdapter(this, _data.CommunityRuns, false);
                    _listView.Adapter = _adapter;

                    // Convert.ToDateTime parses the run's date string. The "m" standard format
                    // gives month and day, and "t" gives the short time, both in the current
                    // culture.
                    _header.FindViewById<TextView>(Resource.Id.page_community_run_detail_date_one).Text = Convert.ToDateTime(_data.Date).ToString("m");
                    _header.FindViewById<TextView>(Resource.Id.page_community_run_detail_date_two).Text = Convert.ToDateTime(_data.Date).ToString("t");

                    _header.FindViewById<TextView>(Resource.Id.page_community_run_detail_date_three).Text = _data.Title.ToUpper() + " - " + _data.Level;
                    _header.FindViewById<TextView>(Resource.Id.page_community_run_detail_date_four).Text = _data.Description;

                    // Sets the register button and the remaining-places line from the current
                    // registration status and _data counts.
                    _setButtonState();

                    TextView _registeredRunners = _header.FindViewById<TextView>(Resource.Id.page_community_run_detail_date_five);
                    _header.FindViewById<TextView>(Resource.Id.page_community_run_detail_date_eight).Text = _data.Author.fullname;
                    _header.FindViewById<TextView>(Resource.Id.page_community_run_detail_date_nine).Text = UserUtils.UserStatusTrad(_data.Author.status);

                    ImageView _authorImage = _header.FindViewById<ImageView>(Resource.Id.page_community_run_detail_author_image);

                    _header.FindViewById<TextView>(Resource.Id.page_community_run_detail_location_label).Text = TranslationManager.GetTranslation("communityruns-location", "Location");
                    _header.FindViewById<TextView>(Resource.Id.page_community_run_detail_date_ten).Text = _data.Place;

                    _header.FindViewById<TextView>(Resource.Id.page_community_run_detail_nextruns_label).Text = TranslationManager.GetTranslation("communityruns-nextruns", "NEXT COMMUNITY RUNS");

                    // If the map is already ready, the pin and bounds are applied now; otherwise
                    // _onMapReady runs once the map signals readiness.
                    if (_map != null)
                    {
                        if (_map.IsReady == true)
                        {
                            _onMapReady(_map, EventArgs.Empty);
                        }
                        else
                        {
                            _map.OnMapReady += _onMapReady;
                        }
                    }

                    // Shows the list and plays the delayed fade-in before the loading screen is
                    // hidden.
                    _listView.Visibility = ViewStates.Visible;
                    _listView.StartAnimation(_animator);

                    _loadingScreen.Hide();
                });
            }
            else
            {
                // On error the loading screen is hidden and an alert is shown. The list stays
                // invisible.
                RunOnUiThread(() =>
                {
                    _loadingScreen.Hide();
                    new DialogManager(SupportFragmentManager).ShowAlert(TranslationManager.GetTranslation("home-error-message", "We're sorry, an error occured. Please, retry later."), string.Empty, string.Empty, null, true);
                });
            }
        }

        private void _onMapReady(object sender, EventArgs e)
        {
            // A throwaway spot, with id -1, no title and not approved, used only to place the pin
            // at the run's coordinates.
            SpotData _item = new SpotData()
            {
                Title = string.Empty,
                Approved = false,
                Id = -1,
                Latitude = _data.Lat,
                Longitude = _data.Lng
            };

            int _pinId = Resource.Drawable.map_communityrun_pin;

            _map.AddSpot(_item, _pinId, null, false);

            // The bounds are the run point plus four points at distance 500 on bearings 0, π/2, π
            // and 3π/2 radians. (2·π)/2 is π, the southern point, so fitting them frames a
            // symmetric area around the pin.
            List<GPSPointData> _bounds = new List<GPSPointData>();
            GPSPointData _center = new GPSPointData() { Latitude = _data.Lat, Longitude = _data.Lng };
            GPSPointData _n = RunUtils.DestinationTo(_center, 0, 500);
            GPSPointData _e = RunUtils.DestinationTo(_center, Math.PI / 2, 500);
            GPSPointData _s = RunUtils.DestinationTo(_center, (2 * Math.PI) / 2, 500);
            GPSPointData _w = RunUtils.DestinationTo(_center, (3 * Math.PI) / 2, 500);
            _bounds.Add(_center);
            _bounds.Add(_n);
            _bounds.Add(_e);
            _bounds.Add(_s);
            _bounds.Add(_w);

            _map.Bounds(_bounds);
            // Called after the camera is fitted, so the map stays fixed on that view.
            _map.RemoveInteraction();
        }
        #endregion

        #region REGISTRATION
        /// <summary>
        /// Uses the user's status for this run to pick the label, the unregister hint and the
        /// background. It then writes the remaining places as limit minus registered, clamped to
        /// zero, and colours that text differently when the counts are equal.
        /// </summary>
        private void _setButtonState()
        {
            if (_data != null)
            {
                switch (WelvoLorEngine.Instance.UserManager.GetCommunityRunRegistrationStatus(_data.Id))
                {
                    case Cybebex.BL.Constants.CommunityRunRegistrationStatus.NotRegistered:
                        _header.FindViewById<TextView>(Resource.Id.page_communityrun_detail_registerbutton_label).Text = TranslationManager.GetTranslation("communityruns-register", "REGISTER");
                        _header.FindViewById<TextView>(Resource.Id.page_communityrun_detail_registerbutton_message).Visibility = ViewStates.Gone;
                        _registerButton.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.communityrun_btn_register));
                        break;
                    case Cybebex.BL.Constants.CommunityRunRegistrationStatus.Registered:
                        _header.FindViewById<TextView>(Resource.Id.page_communityrun_detail_registerbutton_label).Text = TranslationManager.GetTranslation("communityruns-registered", "REGISTERED");
                        _header.FindViewById<TextView>(Resource.Id.page_communityrun_detail_registerbutton_message).Text = TranslationManager.GetTranslation("communityruns-unregister", "CLICK TO UNREGISTER");
                        _header.FindViewById<TextView>(Resource.Id.page_communityrun_detail_registerbutton_message).Visibility = ViewStates.Visible;
                        _registerButton.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.communityrun_btn_registered));
                        break;
                    // The waiting list reuses the register background with no hint, because a
                    // click does nothing in this state.
                    case Cybebex.BL.Constants.CommunityRunRegistrationStatus.WaitingList:
                        _header.FindViewById<TextView>(Resource.Id.page_communityrun_detail_registerbutton_label).Text = TranslationManager.GetTranslation("communityruns-waitinglist", "WAITING LIST");
                        _header.FindViewById<TextView>(Resource.Id.page_communityrun_detail_registerbutton_message).Visibility = ViewStates.Gone;
                        _registerButton.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.communityrun_btn_register));
                        break;
                }
            }

            string _runners = string.Empty;
            // Picks the plural template only when more than one place is left. For example, limit
            // 20 with 19 registered gives 1, so it uses the singular template. With 21 registered
            // it gives -1, also singular, and the Math.Max below prints 0.
            if ((_data.RunnersLimit - _data.RegisteredRunners) > 1)
            {
                _runners = TranslationManager.GetTranslation("communityruns-subscribedrunners-many", "{0} RUNNERS LEFT / {1} TOTAL");
            }
            else
            {
                _runners = TranslationManager.GetTranslation("communityruns-subscribedrunners-single", "{0} RUNNER LEFT / {1} TOTAL");
            }

            // {0} is the places left, clamped to at least 0, and {1} is the limit. For example, 20
            // and 15 give "5 RUNNERS LEFT / 20 TOTAL".
            string _text = new StringBuilder().AppendFormat(_runners, Math.Max(_data.RunnersLimit - _data.RegisteredRunners, 0).ToString(), _data.RunnersLimit.ToString()).ToString();

            _header.FindViewById<TextView>(Resource.Id.page_community_run_detail_date_five).Text = _text;

            // Exact equality, so a count above the limit keeps the normal colour.
            if (_data.RegisteredRunners == _data.RunnersLimit)
            {
                _header.FindViewById<TextView>(Resource.Id.page_community_run_detail_date_five).SetTextColor(Color.ParseColor("#FF0000"));
            }
            else
            {
                _header.FindViewById<TextView>(Resource.Id.page_community_run_detail_date_five).SetTextColor(Color.ParseColor("#000000"));
            }
        }

        private void _onToggleRegistration(object sender, EventArgs e)
        {
            // A user object without a Uid is sent to the registration flow instead. The current
            // URL is stored in Navigator.MEMORY first.
            if (WelvoLorEngine.Instance.UserManager.User != null && string.IsNullOrEmpty(WelvoLorEngine.Instance.UserManager.User.Uid))
            {
                Navigator.MEMORY = Navigator.CURRENT_URL;
                Navigator.SetURL("root/registration/r_home/r_need_feature", false);
                return;
            }

            if (_data == null)
                return;

            switch (WelvoLorEngine.Instance.UserManager.GetCommunityRunRegistrationStatus(_data.Id))
            {
                case Cybebex.BL.Constants.CommunityRunRegistrationStatus.NotRegistered:
                    // When ProductTest is set, the save is deferred to _onPositive so sizes and
                    // phone can be collected first.
                    if (_data != null && _data.ProductTest == true)
                    {
                        _productDialog = new ProductDialog();
                        _productDialog.NeedSize = true;
                        _productDialog.OnPositive += _onPositive;
                        _productDialog.Show(base.SupportFragmentManager, "product_fragment");
                    }
                    else
                    {
                        _save();
                    }
                    break;
                case Cybebex.BL.Constants.CommunityRunRegistrationStatus.Registered:
                    // The same toggle call is used to unregister. The server call decides the new
                    // state from the current one.
                    _save();
                    break;
                case Cybebex.BL.Constants.CommunityRunRegistrationStatus.WaitingList:
                    // Clicks while on the waiting list are ignored.
                    break;
            }
        }

        private void _onClosed(object sender, EventArgs e)
        {
            _save();
        }

        private void _onPositive(object sender, EventArgs e)
        {
            // Copies the dialog values into POST_DATA so _save sends them.
            POST_DATA.shoe_size = _productDialog.SHOE_SIZE;
            POST_DATA.clothing_size = _productDialog.SIZE;
            POST_DATA.phone = _productDialog.PHONE;

            // The phone is also stored on the user, but only when one was entered.
            if (string.IsNullOrEmpty(_productDialog.PHONE) == false)
            {
                WelvoLorEngine.Instance.UserManager.AddUserPhone(_productDialog.PHONE);
            }
            _save();
        }

        /// <summary>
        /// Both handlers are attached for every request and each one detaches both, so only one
        /// outcome is handled per toggle.
        /// </summary>
        private void _save()
        {
            WelvoLorEngine.Instance.CityManager.OnToggleCommunityRun += _onToggleSuccess;
            WelvoLorEngine.Instance.CityManager.OnToggleCommunityRunError += _onToggleError;

            WelvoLorEngine.Instance.CityManager.ToggleCommunityRunRegistration(_data.Id, POST_DATA.shoe_size, POST_DATA.clothing_size, POST_DATA.phone);
        }

        private void _onToggleSuccess(object sender, ToggleCommunityRunEventArgs e)
        {
            WelvoLorEngine.Instance.CityManager.OnToggleCommunityRun -= _onToggleSuccess;
            WelvoLorEngine.Instance.CityManager.OnToggleCommunityRunError -= _onToggleError;

            // The registration parser is cancelled at once because the response has already been
            // handled.
            WelvoLorEngine.Instance.CityManager.CancelToggleCommunityRunRegistrationParser();

            // Updates the count from the response so the following _setButtonState shows the new
            // remaining places.
            _data.RegisteredRunners = e.RegisteredRunners;

            RunOnUiThread(() =>
            {
                // The status is read again after the toggle, and the confirmation text follows the
                // state the user is now in.
                Cybebex.BL.Constants.CommunityRunRegistrationStatus _status = WelvoLorEngine.Instance.UserManager.GetCommunityRunRegistrationStatus(_data.Id);
                Screens.Dialogs.CybebexAlertDialog _alert = new Dialogs.CybebexAlertDialog();
                _alert.TitleIcon = Resource.Drawable.standardpopin_icon_infos;
                _alert.AutoClose = true;
                switch (_status)
                {
                    case Cybebex.BL.Constants.CommunityRunRegistrationStatus.NotRegistered:
                        _alert.Title = TranslationManager.GetTranslation("communityruns-unregistered-ok", "You've been unregistered to the communityrun");
                        break;
                    case Cybebex.BL.Constants.CommunityRunRegistrationStatus.Registered:
                        _alert.Title = TranslationManager.GetTranslation("communityruns-registered-ok", "You are now registered for this Community run");
                        break;
                    case Cybebex.BL.Constants.CommunityRunRegistrationStatus.WaitingList:
                        _alert.Title = TranslationManager.GetTranslation("communityruns-registered-waitinglist", "You'll receive an email as soon as a free space will be available at this community run");
                        break;
                }
                if (_alert != null)
                {
                    _alert.Show(base.SupportFragmentManager, "ok_fragment");
                }

                // Refreshes the button and the places line after the alert is shown.
                _setButtonState();
            });

            WelvoLorEngine.Instance.CityManager.CancelToggleCommunityRunRegistrationParser();
            return;
        }

        /// <summary>
        /// A failure only detaches the handlers and cancels the parser. The button and _data stay
        /// as they were, and no message is shown.
        /// </summary>
        private void _onToggleError(object sender, EventArgs e)
        {
            WelvoLorEngine.Instance.CityManager.OnToggleCommunityRun -= _onToggleSuccess;
            WelvoLorEngine.Instance.CityManager.OnToggleCommunityRunError -= _onToggleError;

            WelvoLorEngine.Instance.CityManager.CancelToggleCommunityRunRegistrationParser();
        }
        #endregion

        private void _onItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (_adapter != null)
            {
                // Clearing _data lets NavigatorUpdate's null check load the chosen run.
                _data = null;
                // Position 0 is the header, so list positions are shifted by one. For example,
                // clicking position 3 reads adapter item 2. An id of -1 means there is no run to
                // open.
                int _id = _adapter.ItemData(e.Position - 1);
                if (_id != -1)
                {
                    Navigator.SetURL("root/main_activity/community_run/cr_detail:" + _id, false);
                }
            }
        }

        protected override void NavigatorEmpty()
        {
            base.NavigatorEmpty();
            // When the navigator has nothing left for this screen, the activity closes.
            Finish();
        }

		protected override void OnDestroy()
		{
            // Detaches the toggle handlers and cancels the parser in case a toggle is still
            // pending when the screen is destroyed.
            WelvoLorEngine.Instance.CityManager.OnToggleCommunityRun -= _onToggleSuccess;
            WelvoLorEngine.Instance.CityManager.OnToggleCommunityRunError -= _onToggleError;
            WelvoLorEngine.Instance.CityManager.CancelToggleCommunityRunRegistrationParser();

            if (_registerButton != null)
            {
                _registerButton.Click -= _onToggleRegistration;
                _registerButton.Dispose();
                _registerButton = null;
            }

            _data = null;

            POST_DATA = null;

            if (_adapter != null)
            {
                _adapter.Dispose();
                _adapter = null;
            }

            if (_productDialog != null)
            {
                _productDialog.Dispose();
                _productDialog = null;
            }

            if (_loadingScreen != null)
            {
                _loadingScreen.Dispose();
                _loadingScreen = null;
            }

            if (MenuBar != null)
            {
                MenuBar.OnShare -= _onShare;
            }

            // Detaches the ready handler before destroying the map, in case the map never became
            // ready.
            if (_map != null)
            {
                _map.OnMapReady -= _onMapReady;
                _map.OnDestroy();
               _map = null;
            }

            if(_listView != null)
            {
                _listView.ItemClick -= _onItemClick;
                _listView.Dispose();
                _listView = null;
            }

            if (_header != null)
            {
                _header.Dispose();
                _header = null;
            }

            // Asks the session data to cancel the run request, which may still be pending if the
            // screen closes before the response.
            if (AppSessionData != null)
            {
                AppSessionData.CancelCommunityRun();
            }

            base.OnDestroy();
        }
        #endregion
	}
}
