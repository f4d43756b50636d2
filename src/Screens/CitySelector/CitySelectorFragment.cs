/*
 * Fragment form of the city picker. It is an overlay screen that inflates the same layout and
 * requests countries from the session data on start. On the countries response it chooses the
 * current country and fills a pager with a city page and a country page. Navigator paths then
 * switch pages, and the close button navigates to the capture URL. OnDestroy unhooks the handler,
 * cancels loading and drops the pager.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Cybebex.BL;
using Cybebex.Utils;
using Cybebex.BL.Constants;
using Cybebex.SAL.Responses;

using Android.OS;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using Cybebex.Adapters.CitySelector;

namespace Cybebex.Screens.CitySelector
{
	internal class CitySelectorFragment : AOverlayScreen
	{       
        #region Variables
        private ViewPager _viewPager;
        #endregion

        #region Constants	
        public const String CHOOSE_CITY = "choose_city";
        public const String CHOOSE_COUNTRY = "choose_country";
        #endregion
        
        public override Android.Views.View OnCreateView (Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
			// The layout is inflated without a parent; the returned root becomes this fragment's
			// View, which _onCountriesLoaded later searches for the pager.
			Android.Views.View root = inflater.Inflate(Resource.Layout.a_choose_city, null, false);
            Button close = root.FindViewById<Button>(Resource.Id.btnCloseCityChooser);
            // Closing navigates to Navigator.CAPTURE instead of removing the fragment itself.
            close.Click += delegate {
                Navigator.SetURL(Navigator.CAPTURE);
            };

            FontManager.applyFonts(root);
            return root;
        }

        public override void OnStart()
        {
            base.OnStart();

            // The handler is attached before LoadCities, so a response raised during that call is
            // still caught.
            _appSessionData.OnCountriesResponse +=_onCountriesLoaded;
            _appSessionData.LoadCities();
        }

        void _onCountriesLoaded (object sender, AppSessionData.AppSessionArgs e)
        {
            // The handler is removed first, so each subscription handles exactly one response.
            _appSessionData.OnCountriesResponse -= _onCountriesLoaded;

            List<Country> countries = _appSessionData.Countries;
           
            if(countries != null)
            {
                // The country that contains the current city's Id becomes CURRENT_COUNTRY; break
                // only exits the inner loop, so with several matches the last one wins.
                bool auto = false;
                foreach(Country c in countries)
                {
                    if(c != null && c.Cities != null && c.Cities.Count() > 0){
                        foreach(CityShort s in c.Cities){
                            if(s != null && _appSessionData.CURRENT_CITY != null && s.Id == _appSessionData.CURRENT_CITY.Id){
 
                                auto = true;
                                _appSessionData.CURRENT_COUNTRY = c.Id;
                                break;
                            }
                        }
                    }
                }
    
                // This falls back to the first country, which requires the list to be non-empty.
                if(!auto) _appSessionData.CURRENT_COUNTRY = countries.First().Id;
    
                // Index 0 is the city list and index 1 the country list, matching the page indexes
                // used in NavigatorUpdate.
                List<Type> menuConfig = new List<Type>();
                
                menuConfig.Add(typeof(ChooseCityFragmentList));               
                menuConfig.Add(typeof(ChooseCountryFragmentList));
                 
                // The pager's pages are managed by this fragment's FragmentManager.
                CitySelectorViewPagerAdapter adapter = new CitySelectorViewPagerAdapter(FragmentManager, menuConfig, countries);
                adapter.Navigator = Navigator;
                adapter.AppSessionData = AppSessionData;
                adapter.Level = Level + 1;
							
                // Pager setup is posted to the UI thread through the host Activity. It reads View,
                // so OnCreateView must already have run.
                Activity.RunOnUiThread(() => {
                    _viewPager = View.FindViewById<ViewPager>(Resource.Id.pagerChooseCity);
                    _viewPager.Adapter = adapter;
                    _viewPager.SetCurrentItem(0, false);
                });     
            }

            // Loading is cancelled after each response, including one that brings no countries.
            _appSessionData.CancelLoadCity();

        }

        /// <summary>
        /// Before the pager exists this does nothing. "city" and "country" animate to page 0 or 1;
        /// other paths jump to page 0 without animation.
        /// </summary>
        protected override void NavigatorUpdate (AppNavigatorData data)
        {
            if(_viewPager != null){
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

        public override void OnDestroy ()
        {
            base.OnDestroy ();
                        
            // After unhooking, _appSessionData is cleared so this fragment no longer works with
            // the session data.
            if(_appSessionData != null) 
            {
                _appSessionData.OnCountriesResponse -= _onCountriesLoaded;
                _appSessionData.CancelLoadCity();
                _appSessionData = null;
            }

            if(_viewPager != null){
               _viewPager.Dispose();
               _viewPager = null;
            }
        }
    }
}
