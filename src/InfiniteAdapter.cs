/*
 * Defines HomeItem, the data behind one home page card, and a pager adapter that shows a list of
 * them as a loop. With more than one item, the pager reports 5000 pages and maps each position
 * onto the list by modulo, so swiping keeps cycling through the items. The adapter's _type chooses
 * which fragment renders each card, and every fragment's selection event is forwarded through the
 * adapter's own OnItemSelected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Cybebex.Screens.Fragments;

namespace Cybebex
{
    public class HomeItem
    {
        public HomeItem()
        {
        }
        public int Id { set; get; }
        public SAL.Responses.MediaInfo Media { get; set; }
        public string Name { get; set; }

        public HomeEditoType Type { get; set; }

        public int ItineraryCount { set; get; }
        public int SpotCount { set; get; }
        public int Distance { set; get; }
        public int Ascent { set; get; }
        public double Lat { set; get; }
        public double Lng { set; get; }
        public double UserLat { set; get; }
        public double UserLng { set; get; }
        public DateTime DateTime { set; get; }
        public string SpotDistance { set; get; }
        public BL.Constants.SpotType SpotType { set; get; }
    }

    public class InfiniteAdapter : FragmentStatePagerAdapter
    {
        public event EventHandler<Cybebex.Screens.Fragments.HomeHighlightedFragment.EditoEventArgs> OnItemSelected; 
        
        List<HomeItem> _list;
        const int MAX_COUNT = 5000;		// this is the max number of pages in the ViewPager

        HomeEditoType _type;
        public InfiniteAdapter(FragmentManager fm, List<HomeItem> list, HomeEditoType type)
            : base(fm)
        {
            _list = list;
            _type = type;
        }

        public override int GetItemPosition(Java.Lang.Object @object)
        {
            // POSITION_NONE makes the pager rebuild every page after NotifyDataSetChanged, which
            // Clear relies on.
            return POSITION_NONE;
        }

        public override int Count
        {
            get
            {
                var count = _list.Count;

                // One or zero items give a count of 1 or 0, so a single card does not loop.
                if (_list.Count > 1)
                {
                    count = MAX_COUNT;
                }

                return count;
            }
        }
        

        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            // With 3 items, position 4 shows item 1, and position 4999 also shows item 1, since
            // 4999 mod 3 is 1.
            var index = position % _list.Count;
            Android.Support.V4.App.Fragment fragment;
            // The five listed types get a HomeEditoItem card; any other type gets a
            // HomeHighlightedFragment.
            switch (_type)
            {
                case HomeEditoType.CITY:
                case HomeEditoType.TRAIL:
                case HomeEditoType.SPOT:
                case HomeEditoType.EVENT:
                case HomeEditoType.COMMUNITY_RUN:

                    fragment = new HomeEditoItem(_list[index], _type);
                    (fragment as HomeEditoItem).OnItemSelected += _onItemSelected;
                    break;


                default :
                    fragment = new HomeHighlightedFragment(_list[index]);
                    (fragment as HomeHighlightedFragment).OnItemSelected += _onItemSelected;
                    break;
            }
           
            return fragment;
            
        }

        /// <summary>
        /// Re-raises the event with the adapter as sender, so subscribers need not know the
        /// individual fragments.
        /// </summary>
        void _onItemSelected(object sender, Screens.Fragments.HomeHighlightedFragment.EditoEventArgs e)
        {
            if (OnItemSelected != null)
            {
                OnItemSelected(this, e);
            }
        }


        public void Clear()
        {
            // _list is the list passed to the constructor, so this empties the caller's list too,
            // then refreshes the pager with a Count of 0.
            _list.Clear();
            this.NotifyDataSetChanged();
        }

        public override void DestroyItem (View container, int position, Java.Lang.Object @object)
        {
            base.DestroyItem (container, position, @object);
        }
    }

}
