/*
 * Base for one pager page of the city selector. It builds its ListView in code with the subclass's
 * id and passes clicks on by position to _onItemClick. It fills the list in NavigatorUpdate, but
 * only once Countries is set; otherwise the list stays empty until a later update.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using Cybebex.SAL.Responses;

namespace Cybebex.Adapters.CitySelector
{
    /// <summary>A page of the city selector: a list built from the countries and their cities.</summary>
    public abstract class ACityListFragment : ACybebexScreen
    {
        protected ListView _listView;

        protected ACityListFragment() : base()
        {
        }

        public List<Country> Countries { get; set; }

        protected abstract int ListId { get; }

        protected abstract void _fill();

        protected abstract void _onItemClick(int position);

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _listView = new ListView(Activity);
            _listView.Id = ListId;
            // Detached in OnDestroyView, so a dropped list no longer calls into this fragment.
            _listView.ItemClick += _onListItemClick;
            return _listView;
        }

        protected override void NavigatorUpdate(AppNavigatorData data)
        {
            if (Countries != null)
                _fill();
        }

        private void _onListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            _onItemClick(e.Position);
        }

        public override void OnDestroyView()
        {
            if (_listView != null)
            {
                _listView.ItemClick -= _onListItemClick;
                _listView = null;
            }
            base.OnDestroyView();
        }
    }
}
