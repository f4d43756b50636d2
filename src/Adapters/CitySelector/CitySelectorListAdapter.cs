/*
 * Shows a list of CityShort entries as rows. Each row is freshly inflated from cell_city_list,
 * gets an alternating background colour and the city name, and shows a bullet when its Id matches
 * the session's current city. The List property can swap the backing list, and its setter does not
 * notify observers.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Cybebex.BL.Constants;
using Cybebex.BL;
using Cybebex.SAL.Responses;

namespace Cybebex.Adapters.CitySelector
{
    class CitySelectorListAdapter : BaseAdapter<CityShort>
    {

        List<CityShort> _citiesList;
        Activity _activity;
        AppSessionData _appSessionData;
        public CitySelectorListAdapter (Activity activity, List<CityShort> list, AppSessionData appSessionData)
            : base ()
        {
            this._citiesList = list;
            this._activity = activity;
            _appSessionData = appSessionData;
        }
        
        public List<CityShort> List
        {
            get{ return this._citiesList; }
            set{ this._citiesList = value;}
        }
        public override int Count
        {
            get { return _citiesList.Count; }
        }

        public override long GetItemId (int position)
        {
            // Row ids are just positions, so an id names a slot in the current list, not a city.
            return position;
        }

        public override CityShort this [int index]
        {
            get { return _citiesList [index]; }
        }

        public override View GetView (int position, View convertView, ViewGroup parent)
        {
            CityShort item = _citiesList [position];
            // convertView is ignored and a new row is inflated on every call, so no state carries
            // over between rows and the bullet starts with whatever visibility the layout gives
            // it.
            View view = _activity.LayoutInflater.Inflate (Resource.Layout.cell_city_list, parent, false);
            // Even positions take bg_EditoTextViewNoPadding and odd ones the Alt colour, so rows 0
            // and 2 share one shade and rows 1 and 3 the other.
            view.SetBackgroundResource (position%2 == 0? Resource.Color.bg_EditoTextViewNoPadding: Resource.Color.bg_EditoTextViewNoPaddinAlt);
            TextView tv = view.FindViewById<TextView> (Resource.Id.tvLibelle);
            tv.Text = item.Name;


            // The null check comes first: with no current city in the session, no row is marked.
            if (_appSessionData.CURRENT_CITY != null && _appSessionData.CURRENT_CITY.Id == item.Id)
            {
                view.FindViewById<ImageView>(Resource.Id.v_bullet).Visibility = ViewStates.Visible;
            }
            Utils.FontManager.applyFonts(view);
            return view;

        }



    }
}
