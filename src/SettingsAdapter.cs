/*
 * Supplies the rows for the settings choice dialogs. Each string in the list has the form
 * label:value, and only the label is shown. Rows use a recycled cell_setting view whose background
 * alternates by position. The value part is read back from the same strings by the dialog listener
 * in SettingsHomeFragment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Cybebex.Constants;
using Cybebex.Utils;

namespace Cybebex
{	
	class SettingsAdapter :BaseAdapter<string>
	{
		private List<string> _data;
		private LayoutInflater _inflater;
		
		/// <summary>
		/// Stored in the row's Tag so that recycled rows reuse the title view and FindViewById runs
		/// once for each inflated cell.
		/// </summary>
		public class ViewHolder : Java.Lang.Object
		{
			public TextView Title{get;set;}
		}


		public SettingsAdapter(Activity activity, List<string> list)
		{
			_inflater = (LayoutInflater)activity.GetSystemService(Context.LayoutInflaterService);
			_data = list;
		}
		
		public override long GetItemId (int position)
		{
			return 0;
		}
		
		public override int Count {
			get {
				// A null list, such as the one Clear leaves behind, counts as zero rows.
				return (_data!=null) ? _data.Count() : 0;
			}
		}
		
		public override string this [int index] {
			get {
				return _data[index];
			}
		}		

		
	
		
		
		public override int GetItemViewType (int position)
		{		

			return 0;
		}
		
		public override int ViewTypeCount {
			get {
				return 1;
			}
		}
		
		public override View GetView (int position, View convertView, ViewGroup parent)
		{

			
			ViewHolder holder = null;

			if (convertView == null)
			{	
				holder = new ViewHolder();
				convertView = _inflater.Inflate( Resource.Layout.cell_setting , null );
				holder.Title =  convertView.FindViewById<TextView>(Resource.Id.cell_setting_title);

				convertView.Tag = holder;	

			    FontManager.applyFonts(convertView);	
			}
			else
			{	
				 holder = (ViewHolder)convertView.Tag;
			}	



			// Only the text before the first colon is shown, so pace:Pace displays pace. Even
			// positions get cell_color2 and odd positions get cell_color, so position 0 uses
			// cell_color2.
			var strData = (string)GetItem(position) ;
			var strDataSplit = strData.Split(new char[1]{':'});
			if (position%2==0)
			{	convertView.SetBackgroundResource(Resource.Color.cell_color2);}
			else
			{   convertView.SetBackgroundResource(Resource.Color.cell_color);}


			holder.Title.Text = strDataSplit[0];
			


			return convertView;


		}	
		


	

		public void Clear()
		{
			_inflater = null;

			if (_data!=null)
			{	
				_data.Clear();
				_data = null;
			}
			
		}	


	}
}
