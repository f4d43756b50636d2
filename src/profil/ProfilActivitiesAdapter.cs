/*
 * Adapts a list of short run records for a ListView, grouped by month. The constructor turns the
 * runs, in the order given, into ActivityListData rows and inserts a month header row whenever the
 * month or year changes. GetView inflates one of two layouts by row type and caches that layout's
 * text views in a ViewHolder kept on the view's Tag. ItemData maps a tapped position back to a run
 * id.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.App;

using Cybebex.Utils;
using Cybebex.Tools;
using Cybebex.Constants;
using Cybebex.Screens;
using Cybebex.SAL.Responses;

namespace Cybebex.profil
{
	public class ProfilActivitiesAdapter : BaseAdapter<ActivityListData>
	{
		private LayoutInflater _inflater;
		private List<ActivityListData> _items 	= new List<ActivityListData>();
		/// <summary>
		/// Row types double as view type ids, so they must stay between 0 and ViewTypeCount - 1.
		/// </summary>
		private const int HEADER 	= 0;
		private const int BUTTON 	= 1;

		/// <summary>
		/// Runs are not sorted here: runs dated January, March, January in that order get three
		/// headers. With useHeader false, no header rows are added.
		/// </summary>
		public ProfilActivitiesAdapter(Activity c, List<UserRunShort> items, bool useHeader = true)
		{
			_inflater 			= (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
			int _currentMonth 	= -1;
			int _currentYear 	= -1;
			DateTime _dt 		= DateTime.Now;

			foreach(UserRunShort entry in items) {
				// Convert.ToDateTime parses the string with the current culture and throws on a
				// date it cannot read.
				_dt = Convert.ToDateTime(entry.Date);
				if((_dt.Month != _currentMonth || _dt.Year != _currentYear) && useHeader)
				{
					_addHeader(_dt);
					_currentMonth = _dt.Month;
					_currentYear = _dt.Year;
				}
				// Duration uses the constant "c" format, so 3725 seconds becomes 01:02:05. A null
				// TrailTitle becomes an empty string.
				_items.Add(new ActivityListData() {
					Type 		= BUTTON,
					Date 		= Convert.ToDateTime(entry.Date),
					Duration 	= TimeSpan.FromSeconds(entry.RunDuration).ToString("c"),
					CityName	= entry.CityName,
					Distance	= entry.Distance,
					SpotCount	= entry.NumSpots,
					TrailName	= entry.TrailTitle != null ? entry.TrailTitle : string.Empty,
					Id			= entry.Id
				});
			}
		}

		public int ItemData(int position)
		{
			// Header rows return -1 and run rows return their Id; callers treat -1 as "no run".
			return _items[position].Type != HEADER ? _items[position].Id : -1;
		}

		public override int GetItemViewType (int position)
		{
			return _items[position].Type;
		}

		public override int ViewTypeCount
		{
			get 
			{
				// Two view types make the ListView pass GetView only recycled views of the same
				// row type.
				return 2;
			}
		}

		private void _addHeader(DateTime date)
		{
			// The header keeps the full date and stores the month name from MMMM; GetView takes
			// the year from the same date.
			_items.Add(new ActivityListData() {
				Type 	= HEADER,
				Date 	= date,
				Name 	= date.ToString("MMMM")
			});
		}

		public override long GetItemId (int position) {
			return position;
		}
		
		///////////////////////////////////////////
		// Holder
		///////////////////////////////////////////
		public class ViewHolder : Java.Lang.Object 
		{
			public TextView Title { get; set; }
			public TextView Date { get; set; }
			public TextView City { get; set; }
			public TextView Spots { get; set; }
			public TextView Distance { get; set; }
			public TextView Duration { get; set; }
		}

		///////////////////////////////////////////
		// List methods
		///////////////////////////////////////////
		public override int Count 
		{
			get 
			{
				return _items != null ? _items.Count : 0;
			}
		}

		public override ActivityListData this[int index] {  
			get { return _items[index]; }
		}

		///////////////////////////////////////////
		// View
		///////////////////////////////////////////
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			ViewHolder holder 		= null;
			ActivityListData data 	= _items[position];

			// A recycled convertView already matches data.Type because of GetItemViewType, so its
			// cached holder can be reused.
			if (convertView == null) {
				holder = new ViewHolder ();
				switch(data.Type)
				{
					case HEADER:
						convertView 		= _inflater.Inflate(Resource.Layout.point_feedback_transaction_separator, null);
						holder.Title 	= convertView.FindViewById<TextView>(Resource.Id.itemTitle);
						holder.Date = convertView.FindViewById<TextView>(Resource.Id.itemDate);
						break;
					case BUTTON:
						convertView 		= _inflater.Inflate(Resource.Layout.profil_activities_cell, null);
						holder.Title = convertView.FindViewById<TextView>(Resource.Id.trailTitle);
						holder.Date = convertView.FindViewById<TextView>(Resource.Id.date);
						holder.City = convertView.FindViewById<TextView>(Resource.Id.city);
						holder.Spots = convertView.FindViewById<TextView>(Resource.Id.activity_spot);
						holder.Distance = convertView.FindViewById<TextView>(Resource.Id.activity_distance);
						holder.Duration = convertView.FindViewById<TextView>(Resource.Id.activity_duration);
						break;
				}
				convertView.Tag 		= holder;
				FontManager.applyFonts(convertView);
			} else {
				holder = (ViewHolder)convertView.Tag;
			}
			
			switch(data.Type)
			{
				case HEADER:
					holder.Title.Text 	= data.Name;
					holder.Date.Text = data.Date.ToString("yyyy");
					break;
				case BUTTON:
					// Stripes alternate on the absolute list position, headers included, so the
					// pattern can shift after each header.
					if(position % 2 == 1) {
						convertView.SetBackgroundResource(Resource.Color.c_bg_odd);
					} else {
						convertView.SetBackgroundResource(Resource.Color.c_bg_even);
					}

					if(string.IsNullOrEmpty(data.TrailName))
					{
						holder.Title.Visibility = ViewStates.Gone;
					} else {
						holder.Title.Visibility = ViewStates.Visible;
						holder.Title.Text = data.TrailName;
					}
					holder.Date.Text = data.Date.ToString("f");

					// City
					holder.City.Text = data.CityName != null ? data.CityName + " - " : string.Empty;
					// The distance is converted to the local unit system with 0 passed as the last
					// argument, then shown as value and unit separated by a space.
					UnitValue uValue = UUnits.GetValueInLocalSystem(data.Distance, UnitType.Distance, 0);
					holder.Distance.Text = uValue.Value + " " + uValue.Unit;
					holder.Spots.Text = "x " + data.SpotCount;
					holder.Duration.Text = data.Duration;
					break;
			}

			return convertView;
		}

		/// <summary>
		/// After base disposal, clears and drops the item list, so Count then returns 0.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if(disposing)
			{
				if(_items != null)
				{
					_items.Clear();
					_items = null;
				}
				_inflater = null;
			}
		}
	}

	public class ActivityListData
	{
		public ActivityListData()
		{

		}

		public int Type { get; set; }
		public DateTime Date { get; set; }
		public string Name { get; set; }
		public string CityName { get; set; }
		public string TrailName { get; set; }
		public int SpotCount { get; set; }
		public int Distance { get; set; }
		public string Duration { get; set; }

		public int Id { get; set; }
	}
}
