/*
 * Feeds a ViewPager with fragments whose concrete types come from a list of Type objects, one page
 * per entry. Each new page is built by reflection as an ACityListFragment. It receives the shared
 * countries list plus the Level, Navigator, AppSessionData and MenuBar values held on the adapter,
 * so those properties must be set before the pager requests pages.
 */
using System.Collections.Generic;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using System.Linq;
using Cybebex.SAL.Responses;

namespace Cybebex.Adapters.CitySelector
{
    class CitySelectorViewPagerAdapter : FragmentStatePagerAdapter
    {
        System.Collections.Generic.List<System.Type> _listPage;
        List<Country> _countries;

        Dictionary<int, ACityListFragment> _fragment = new Dictionary<int, ACityListFragment>();
        public CitySelectorViewPagerAdapter(FragmentManager fm, System.Collections.Generic.List<System.Type> list, List<Country> countries)
            : base(fm)
        {
            _listPage = list;
            _countries = countries;
        }
        public int Level
        { get; set; }
        public AppNavigator Navigator { get; set; }
        public AppSessionData AppSessionData { get; set; }
        public Screens.MenuBar MenuBar { set; get; }


        public override int Count
        {
            get
            {
                return _listPage.Count();
            }
        }
        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            ACityListFragment fragment = null;
            // Looks for a fragment stored for this position first; only on a miss is a new
            // instance created and configured.
            if (!_fragment.TryGetValue(position, out fragment))
            {
                // Activator needs a parameterless constructor, and a type that is not an
                // ACityListFragment yields null here, so the assignments below would throw.
                fragment = System.Activator.CreateInstance(_listPage[position]) as ACityListFragment;

                fragment.Countries = _countries;
                fragment.AppSessionData = this.AppSessionData;
                fragment.Level = Level;
                fragment.Navigator = this.Navigator;
                fragment.Menu = MenuBar;
            }
            return fragment;


        }
    }
}
