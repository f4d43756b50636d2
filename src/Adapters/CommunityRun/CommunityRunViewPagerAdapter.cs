/*
 * Supplies ViewPager pages for community run screens, building each page by reflection from a list
 * of fragment types. Each page receives the adapter's AppSessionData, Level and Navigator, which
 * must be set before the pager asks for pages. Disposing the adapter also empties and drops its
 * position-to-fragment dictionary.
 */
using System.Collections.Generic;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using System.Linq;

namespace Cybebex.Adapters.CommunityRun
{
    class CommunityRunViewPagerAdapter : FragmentStatePagerAdapter
    {
        System.Collections.Generic.List<System.Type> _listPage;

        Dictionary<int, ACybebexScreen> _fragment = new Dictionary<int, ACybebexScreen>();
        public CommunityRunViewPagerAdapter(FragmentManager fm, System.Collections.Generic.List<System.Type> list)
            : base(fm)
        {
            _listPage = list;
        }
        public int Level
        { get; set; }
        public AppNavigator Navigator { get; set; }
        public AppSessionData AppSessionData { get; set; }

        public override int Count
        {
            get
            {
                return _listPage.Count();
            }
        }
        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            ACybebexScreen fragment = null;
            // Checks the dictionary for this position before creating a new instance.
            if (!_fragment.TryGetValue(position, out fragment))
            {
                // The type must have a parameterless constructor and derive from ACybebexScreen,
                // otherwise the cast yields null and the assignments below throw.
                fragment = System.Activator.CreateInstance(_listPage[position]) as ACybebexScreen;

                fragment.AppSessionData = this.AppSessionData;
                fragment.Level = Level;
                fragment.Navigator = this.Navigator;
            }
            else
            {
            }
            return fragment;


        }

        protected override void Dispose(bool disposing)
        {
            // Base disposal runs first, and the dictionary is released only on an explicit
            // Dispose, not from a finalizer.
            base.Dispose(disposing);

            if (disposing)
            {
                if (_fragment != null)
                {
                    _fragment.Clear();
                    _fragment = null;
                }
            }
        }
        
    }
}
