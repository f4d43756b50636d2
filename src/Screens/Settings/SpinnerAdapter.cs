/*
 * Supplies the rows of a spinner. For each position it inflates the layout resource given to the
 * constructor and writes the string at that position, in the interstate font, into the row's
 * countryName text view.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Cybebex.Utils;

namespace Cybebex.Screens.Settings
{
	internal class SpinnerAdapter : ArrayAdapter<string>
	{
		private int _layout;
		private List<string> _data;


		public SpinnerAdapter(Context context, int textViewResourceId, List<string> objects) : base(context, textViewResourceId, objects)
		{
			_layout = textViewResourceId;
			_data = objects;
		}
		
		public override View GetView(int position, View convertView, ViewGroup parent)  
		{
			var selected     = ((Spinner)parent).SelectedItem;
			var layoutInflator = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
			// A new row is inflated on every call, so the recycled convertView passed in is
			// overwritten rather than reused.
			convertView      = layoutInflator.Inflate(_layout, null);
			
			if (convertView != null)
			{
				var item = (TextView)convertView.FindViewById(Resource.Id.countryName);
				item.Text = _data[position];
				
				if (item != null) item.Typeface = FontManager.interstate;
			}
			
			return convertView;
		}
	}
}
