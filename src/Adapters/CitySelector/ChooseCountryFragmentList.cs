namespace Cybebex.Adapters.CitySelector
{
    /// <summary>The countries; choosing one shows its cities.</summary>
    public class ChooseCountryFragmentList : ACityListFragment
    {
        private CountrySelectorListAdapter _adapter;

        public ChooseCountryFragmentList() : base()
        {
            // Compared with the navigator's ViewPath in _apply.
            _path = "country";
        }

        protected override int ListId
        {
            get { return Resource.Id.chooseCountry_country; }
        }

        protected override void _fill()
        {
            // Called only when Countries is set.
            _adapter = new CountrySelectorListAdapter(Activity, Countries, AppSessionData);
            _listView.Adapter = _adapter;
        }

        protected override void _onItemClick(int position)
        {
            // Stored before SetURL so that the city page lists the new country's cities.
            AppSessionData.CURRENT_COUNTRY = _adapter[position].Id;
            // a swipe to this page leaves the URL on ".../city": re-apply it so that the city page shows
            Navigator.SetURL("*/city_selector/city", true);
        }
    }
}
