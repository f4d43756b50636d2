/*
 * Shows a list of filter strings, one freshly inflated cell_filter row per position, striped with
 * alternating background colours and with fonts applied by FontManager.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Cybebex.BL.Constants;
using Cybebex.BL;
using Cybebex.SAL.Responses;

namespace Cybebex
{
	class FiltersListAdapter : BaseAdapter<string>
	{

		List<string> _filtersList;
		Activity _activity;
		public FiltersListAdapter (Activity activity, List<string> list)
			: base ()
		{
			this._filtersList = list;
			this._activity = activity;
		}
		
        
		public override int Count
		{
			get { return _filtersList.Count; }
		}

		public override long GetItemId (int position)
		{
			// Position is the id.
			return position;
		}

		public override string this [int index]
		{
			get { return _filtersList [index]; }
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			string item = _filtersList [position];
			// convertView is not reused; each call inflates a new row that takes its layout params
			// from parent but is not attached to it.
			View view = _activity.LayoutInflater.Inflate (Resource.Layout.cell_filter, parent, false);
			view.SetBackgroundResource (position%2 == 0? Resource.Color.bg_EditoTextViewNoPadding: Resource.Color.bg_EditoTextViewNoPaddinAlt);
			TextView tv = view.FindViewById<TextView> (Resource.Id.libelle);
			tv.Text = item;
			Utils.FontManager.applyFonts(view);

		return view;

		}



	}
}
