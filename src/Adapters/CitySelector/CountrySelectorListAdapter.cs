/*
 * Lists Country entries with the same row layout and striping as the city list. Each row shows the
 * country's Title, and the row whose Id equals the session's CURRENT_COUNTRY gets a bullet. The
 * backing list can be replaced through a write-only List property, which does not notify
 * observers.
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
    class CountrySelectorListAdapter : BaseAdapter<Country>
    {

        List<Country> _countriesList;
        Activity _activity;
        AppSessionData _appSessionData;
        public CountrySelectorListAdapter (Activity activity, List<Country> list, AppSessionData appSessionData)
            : base ()
        {
            this._countriesList = list;
            this._activity = activity;
            _appSessionData = appSessionData;
        }
        
        public List<Country> List
        {
            set{ this._countriesList = value;}
        }
        public override int Count
        {
            get { return _countriesList.Count; }
        }

        public override long GetItemId (int position)
        {
            // Position doubles as the item id.
            return position;
        }

        public override Country this [int index]
        {
            get { return _countriesList [index]; }
        }

        public override View GetView (int position, View convertView, ViewGroup parent)
        {
            Country item = _countriesList [position];
            // A fresh row is inflated per call and convertView is unused, so a bullet shown on one
            // row never carries over to another.
            View view = _activity.LayoutInflater.Inflate (Resource.Layout.cell_city_list, parent, false);
            view.SetBackgroundResource (position%2 == 0? Resource.Color.bg_EditoTextViewNoPadding: Resource.Color.bg_EditoTextViewNoPaddinAlt);
            TextView tv = view.FindViewById<TextView> (Resource.Id.tvLibelle);
            tv.Text = item.Title;


            // The country is matched by comparing CURRENT_COUNTRY directly with the Id, with no
            // object in between as in the city list.
            if (_appSessionData.CURRENT_COUNTRY == item.Id)
            {
                view.FindViewById<ImageView>(Resource.Id.v_bullet).Visibility = ViewStates.Visible;
            }
            Utils.FontManager.applyFonts(view);
            return view;

        }



    }
}
