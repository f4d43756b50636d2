/*
 * Shows a two-page city picker screen. On start it asks the session data to load countries. When
 * the countries response arrives, it picks the current country, builds a pager adapter with a city
 * page and a country page, and installs it on the UI thread. Navigator updates then move the pager
 * between those pages by path, and the close button navigates to the capture URL. The countries
 * handler is subscribed in OnStart and removes itself once it fires; OnStop and OnDestroy cancel
 * city loading, and OnDestroy also releases the views and drops the session reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cybebex.BL;
using Cybebex.Utils;
using Cybebex.SAL.Responses;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using Cybebex.Adapters.CitySelector;


namespace Cybebex.Screens.CitySelector
{
	[Activity (Label = "CitySelectorActivity", 
        Theme = "@android:style/Theme.NoTitleBar", 
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	internal class CitySelectorActivity : ACybebexActivity
	{        
        #region Variables
        private ViewPager _viewPager;
        private LoadingScreen _loadingScreen;
        #endregion

        #region Constants	
        public const String CHOOSE_CITY = "choose_city";
        public const String CHOOSE_COUNTRY = "choose_country";
        private Button _close;
        #endregion

        #region Inherited Methods
        protected override void OnCreate (Android.OS.Bundle bundle)
        {
            base.OnCreate (bundle);
            SetContentView(Resource.Layout.a_choose_city);            

            _loadingScreen = FindViewById<LoadingScreen>(Resource.Id.loading);
            _loadingScreen.FindViewById<TextView>(Resource.Id.loadingtext).Text = TranslationManager.GetTranslation("global-loading", "Loading. Please wait.");
            
            _path = "city_selector";
            _close = FindViewById<Button>(Resource.Id.btnCloseCityChooser);
            _close.Click += _onClose;

            FindViewById<TextView>(Resource.Id.txtChooseCityTitle).Text = TranslationManager.GetTranslation("choosecity-choosecity", "CHOOSE A CITY");
            FindViewById<TextView>(Resource.Id.btnCloseCityChooser).Text = "";
            
            FontManager.applyFonts(FindViewById<RelativeLayout>(Resource.Id.container1));
        }

        void _onClose (object sender, EventArgs e)
        {
            // Closing does not call Finish here; it navigates to Navigator.CAPTURE and leaves the
            // rest to the navigator.
            Navigator.SetURL(Navigator.CAPTURE);
        }

        protected override void OnStart()
        {
            base.OnStart();
            _loadingScreen.Show();

            // The handler is attached before LoadCities is called, so a response raised while
            // LoadCities runs still reaches it.
            _appSessionData.OnCountriesResponse +=_onCountriesLoaded;
            _appSessionData.LoadCities();

            // If countries are already present once LoadCities returns, the overlay is hidden at
            // once; otherwise it stays until _onCountriesLoaded hides it.
            if(_appSessionData.Countries != null) _loadingScreen.Visibility = ViewStates.Gone;
        }

        void _onCountriesLoaded (object sender, AppSessionData.AppSessionArgs e)
        {
            // View changes are posted through RunOnUiThread so they happen on the UI thread,
            // whichever thread raises the event.
            RunOnUiThread(() => {
                _loadingScreen.Hide();
            });

            // OnDestroy nulls _appSessionData, so a response that arrives after teardown stops
            // here.
            if(_appSessionData == null) return;

            // The handler removes itself, so it runs once for each subscription made in OnStart.
            _appSessionData.OnCountriesResponse -= _onCountriesLoaded;

            List<Country> countries = _appSessionData.Countries;

            if(countries != null)
            {
                // The country whose city list holds CURRENT_CITY's Id becomes CURRENT_COUNTRY. The
                // break leaves only the inner loop, so later countries are still scanned and the
                // last match wins.
                bool auto = false;
                foreach(Country c in countries)
                {
                    if(c != null && c.Cities != null && c.Cities.Count() > 0){
                        foreach(CityShort s in c.Cities){
                            if(s != null && _appSessionData.CURRENT_CITY != null && s.Id == _appSessionData.CURRENT_CITY.Id){
                                _appSessionData.CURRENT_COUNTRY = c.Id;
                                auto = true;
                                break;
                            }
                        }
                    }
                }

                // With no match, or no current city, the first country is used; First needs the
                // list to be non-empty.
                if(!auto) _appSessionData.CURRENT_COUNTRY = countries.First().Id;

                // Page order matters: index 0 is the city list and index 1 the country list, the
                // same indexes NavigatorUpdate switches between.
                List<Type> menuConfig = new List<Type>();
               
                menuConfig.Add(typeof(ChooseCityFragmentList));               
                menuConfig.Add(typeof(ChooseCountryFragmentList));
                                
                CitySelectorViewPagerAdapter adapter = new CitySelectorViewPagerAdapter(SupportFragmentManager, menuConfig, countries);
                adapter.Navigator = Navigator;
                adapter.AppSessionData = AppSessionData;
                // The pages sit one navigation level below this screen.
                adapter.Level = Level + 1;
                adapter.MenuBar = MenuBar;
                
                RunOnUiThread(() => {
                    _viewPager = FindViewById<ViewPager>(Resource.Id.pagerChooseCity);
                    // A limit of 2 keeps both pages alive while the other one is shown.
                    _viewPager.OffscreenPageLimit = 2;
                    _viewPager.Adapter = adapter;
                    // The pager starts on the city page without animation.
                    _viewPager.SetCurrentItem(0, false);
                });
            }

            // Loading is cancelled after every response, whether or not countries arrived.
            _appSessionData.CancelLoadCity();
        }

        /// <summary>
        /// This does nothing until the pager exists. "city" and "country" scroll with animation to
        /// page 0 or 1; any other path jumps to page 0 without animation.
        /// </summary>
        protected override void NavigatorUpdate (AppNavigatorData data)
        {
            if(_viewPager != null)
            {
                switch (data.Path) {
                case "city":
                    _viewPager.SetCurrentItem(0, true);
                    break;
                case "country":
                    _viewPager.SetCurrentItem(1, true);
                    break;
                default:
                    _viewPager.SetCurrentItem(0, false);
                    break;
                }
            }               

        }

        protected override void NavigatorEmpty ()
        {
            base.NavigatorEmpty ();
            // When the navigator has nothing left for this screen, the activity closes itself.
            Finish();
        }

        protected override void OnStop()
        {
            base.OnStop();
            // A pending city load is cancelled when the screen leaves the foreground; the handler
            // stays attached until it fires or OnDestroy removes it.
            if(_appSessionData != null) _appSessionData.CancelLoadCity();
        }

        protected override void OnDestroy ()
        {
            base.OnDestroy ();
                        
            // Handlers are unhooked before their views are disposed, and each field is nulled so a
            // repeated teardown skips it.
            if(_close != null) {
                _close.Click -= _onClose;
                _close.Dispose();
                _close = null;
            }

            if(_loadingScreen != null){
                _loadingScreen.Dispose();
                _loadingScreen = null;
            }

            if(_appSessionData != null) 
            {
                _appSessionData.OnCountriesResponse -= _onCountriesLoaded;
                _appSessionData.CancelLoadCity();
                // Nulling the session reference is what makes a late _onCountriesLoaded return
                // early.
                _appSessionData = null;
            }

            if(_viewPager != null){
               _viewPager.Dispose();
               _viewPager = null;
            }
        }
        #endregion
    }
}
