/*
 * City page of the selector. It lists the cities of the country whose Id equals
 * AppSessionData.CURRENT_COUNTRY, and shows an empty list when that country or its city list is
 * missing. A click stores the chosen city, calls ClearBack on the navigator and then sets the URL
 * to Navigator.CAPTURE.
 */
using System.Collections.Generic;
using System.Linq;
using Cybebex.SAL.Responses;

namespace Cybebex.Adapters.CitySelector
{
    /// <summary>The cities of the current country; choosing one makes it the current city.</summary>
    public class ChooseCityFragmentList : ACityListFragment
    {
        private CitySelectorListAdapter _adapter;

        public ChooseCityFragmentList() : base()
        {
            _path = "city";
        }

        protected override int ListId
        {
            get { return Resource.Id.chooseCity_city; }
        }

        protected override void _fill()
        {
            var country = Countries.FirstOrDefault(c => c.Id == AppSessionData.CURRENT_COUNTRY);
            var cities = country != null && country.Cities != null ? country.Cities.ToList() : new List<CityShort>();
            _adapter = new CitySelectorListAdapter(Activity, cities, AppSessionData);
            _listView.Adapter = _adapter;
        }

        protected override void _onItemClick(int position)
        {
            // Reads the adapter built by the last _fill, which uses the same positions as the
            // list.
            AppSessionData.CURRENT_CITY = _adapter[position];
            Navigator.ClearBack();
            Navigator.SetURL(Navigator.CAPTURE, false);
        }
    }
}
