/*
 * Renders the ordered spots of one trail as a route list. Each row shows the spot title, an
 * optional first picture, an optional direction text, a type pictogram, and top and bottom
 * connector bars. Rows are recycled through a ViewHolder kept in the view's Tag, so GetView resets
 * every field it touches. The first and last rows swap in start and end pictograms and hide their
 * outer connector bar, and Clear drops the activity and trail so Count falls to zero.
 */
using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Com.Nostra13.Universalimageloader.Core;
using Cybebex.BL;
using Cybebex.BL.Constants;
using Android.Graphics;
using Cybebex.Tools;
using Android.Graphics.Drawables;
using Cybebex.Utils;

namespace Cybebex.Adapters.CityTrail
{
    /// <summary>
    /// Implements the recycler listener interface so OnMovedToScrapHeap can release the images held
    /// by scrapped rows.
    /// </summary>
    class CityTrailRouteAdapter : BaseAdapter<SpotData>, AbsListView.IRecyclerListener
    {
        TrailData _data;
        Activity _activity;


        public CityTrailRouteAdapter (Activity activity, TrailData data) : base ()
        {

            this._activity = activity;
            this._data = data;
        }
        
        public override int Count
        {
            get {
                // A null trail, as after Clear, reports no rows.
                if (this._data != null) 
                {
                    return this._data.Spots.Count;
                }
                return 0;
            }
        }
        public override SpotData this [int index]
        {
            get { return (this._data != null) ? this._data.Spots [index] : null; }
        }
        
        public override long GetItemId (int position)
        {
            return position;
        }

        /// <summary>
        /// One row layout serves every position.
        /// </summary>
        public override int ViewTypeCount {
            get {
                return 1;
            }
        }

        public override View GetView (int position, View convertView, ViewGroup parent)
        {
            // With no trail, the incoming convertView, which may be null, is returned untouched.
            if (this._data != null) 
            {
                ViewHolder holder = null;
                if (convertView == null) 
                {                
                    convertView = ((LayoutInflater)_activity.GetSystemService (Context.LayoutInflaterService)).Inflate (Resource.Layout.cell_runcitytrail, null);      
                    holder = new ViewHolder();
                    // Views are looked up once per new row and cached in the holder, so reused
                    // rows skip FindViewById.
                    holder.Title = convertView.FindViewById<TextView> (Resource.Id.tvTitle);                    
                    holder.Media = convertView.FindViewById<ImageView> (Resource.Id.ivSpotPicture);
                    holder.Description = convertView.FindViewById<TextView> (Resource.Id.tvLegend);
                    holder.Picto = convertView.FindViewById<ImageView> (Resource.Id.ivPicto);

                    holder.TopBar = convertView.FindViewById<View>(Resource.Id.TopBar);
                    holder.BottomBar = convertView.FindViewById<View>(Resource.Id.BottomBar);


                    FontManager.applyFonts (convertView);
                    convertView.Tag = holder;
                    
                } 
                else
                {
                    holder = (ViewHolder)convertView.Tag;
                }

                holder.Title.Text = this._data.Spots [position].Title;                       
                // Only the first media is shown, requested at 640 by 480 through MediaPath;
                // without media the image view is removed from the layout.
                if (this._data.Spots [position].Medias != null && this._data.Spots [position].Medias.Count > 0) 
                {
                    holder.Media.Visibility = ViewStates.Visible;
                    ImageLoader.Instance.DisplayImage (MediaPath.GetPath (this._data.Spots [position].Medias [0].url,
                                                                            640,
                                                                            480), 
                                                                            holder.Media);
                }
                else{
                    holder.Media.Visibility = ViewStates.Gone;
                }
                
                
                if (position % 2 == 1) 
                {
                    convertView.SetBackgroundResource (Resource.Color.bg_EditoTextViewNoPaddinAlt);
                } 
                else 
                {
                    convertView.SetBackgroundResource (Resource.Color.bg_EditoTextViewNoPadding);
                }

                // Only an exact empty string hides the text; any other value, including null,
                // takes the visible branch.
                if (this._data.Spots [position].direction == string.Empty) 
                {
                    holder.Description.Visibility = ViewStates.Gone;
                } 
                else 
                {
                    holder.Description.Visibility = ViewStates.Visible;
                    holder.Description.Text = this._data.Spots [position].direction;
                }
                
                // The type pictogram is set for every row and then overwritten below for the first
                // and last rows.
                holder.Picto.SetImageResource(SpotUtils.SpotDrawableBlue(this._data.Spots [position].Type, _activity.Resources));

                // Both bars are reset to visible because a recycled row may still hide one from
                // its previous position.
                holder.TopBar.Visibility = ViewStates.Visible;
                holder.BottomBar.Visibility = ViewStates.Visible;

                // With three spots, row 0 hides its top bar, row 2 hides its bottom bar and row 1
                // keeps both. With a single spot, position 0 is also the last, but only this
                // branch runs: the start picto shows and the bottom bar stays visible.
                if (position == 0)
                {
                    holder.Picto.SetImageResource(Resource.Drawable.cell_route_detail_spot_start);
                    holder.TopBar.Visibility = ViewStates.Invisible;
                }
                else if (position == this._data.Spots.Count - 1)
                {
                    holder.Picto.SetImageResource(Resource.Drawable.cell_route_detail_spot_end);
                    holder.BottomBar.Visibility = ViewStates.Invisible;
                }
            }
            return convertView;
        }

        
        public void OnMovedToScrapHeap (Android.Views.View view)
        {
            try
            {
                // Any failure in this cast or the calls below is caught and logged, so scrapping a
                // row never throws.
                ViewHolder holder = (ViewHolder)view.Tag;
                if (holder != null)
                {

                    if (holder.Picto != null)
                    {
                        // Clearing both images lets the bitmaps held by a scrapped row be freed
                        // before the row is reused.
                        holder.Picto.SetImageDrawable(null);
                    }
                            
                    if (holder.Media != null)
                    {
                        holder.Media.SetImageBitmap(null);
                    }

                }
                holder = null;
            }
            catch(System.Exception e)
            {
                System.Console.WriteLine("ERROOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOR " + e.Message);
            }
        }

        public void Clear()
        {
            // After Clear, Count is 0 and GetView hands convertView back unchanged.
            this._activity = null;
            this._data = null;
        }

        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored in a View's Tag.
        /// </summary>
        public class ViewHolder : Java.Lang.Object
        {
            public TextView Title { get; set; }
            public ImageView Media { get; set; }
            public TextView Description { get; set; }
            public ImageView Picto { get; set; }

            public View TopBar { get; set; }
            public View BottomBar { get; set; }
        }

    }
}
