/*
 * Builds an editorial page as a list of mixed cells. Each ScreenEditoItem's Type picks one of four
 * layouts: an image, a link button, a paragraph, or a title with an optional subtitle.
 * GetItemViewType returns the item type as an int, so the list only hands back recycled rows for
 * items of the same kind. That lets GetView inflate and fill a ViewHolder once per new row and
 * afterwards only rebind content. Image URLs are prefixed with a base taken from the
 * CYBEBEX_MEDIA_URL environment variable or a fixed fallback.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Cybebex.BL;
using Com.Nostra13.Universalimageloader.Core;
using Cybebex.BL.Constants;
using Cybebex.SAL.Responses;
using Cybebex.Utils;

namespace Cybebex.Adapters.ScreenEdito
{
    class EditoAdapter : BaseAdapter<ScreenEditoItem>
    {
        List<ScreenEditoItem> _data;
        Activity _activity;

        int _viewTypeCount = 0;

        public EditoAdapter(Activity activity, List<ScreenEditoItem> data) : base()
        {
            this._activity = activity;
            this._data = data;

            // Counts distinct item types; for example, Title, Paragraph, Paragraph, Image gives 3.
            List<ScreenEditoItemType> listType = new List<ScreenEditoItemType>();
            // The constructor iterates data directly, so it requires a non-null list.
            foreach(ScreenEditoItem item in data)
            {
                if(!listType.Contains(item.Type))
                {
                    listType.Add(item.Type);
                }
            }
            this._viewTypeCount = listType.Count();
            listType.Clear();
            listType = null;
        }

        public override int Count
        {
            get {
                if (this._data != null) 
                {
                    return this._data.Count();
                }
                return 0;
                }
        }
        public override int GetItemViewType (int position)
        {
            // Missing data or a position past the end falls back to 0.
            if (this._data != null && position < this._data.Count()) 
            {
                // The enum's int value is used directly as the view type, and ListView expects
                // view types from 0 to ViewTypeCount minus 1, so type values must stay below 4.
                return (int)this._data[position].Type;
            }
            return 0;
        }

        public override ScreenEditoItem this [int index]
        {
            get { return ( this._data != null && index < this._data.Count()) ? this._data [index] : null; }
        }
        
        public override long GetItemId (int position)
        {
            return position;
        }

        public override int ViewTypeCount
        {
            get
            {
                // Fixed at the four layouts handled in GetView.
                return 4;
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (this._data != null)
            {
                ViewHolder holder = null;
                if (convertView == null)
                {
                    holder = new ViewHolder();
                    // The layout is chosen only for a new row, and holder fields for the other
                    // kinds stay null, so a holder fits only rows of its own type.
                    switch ((ScreenEditoItemType)GetItemViewType(position))
                    {     
                        case ScreenEditoItemType.Image :
                            convertView = ((LayoutInflater)_activity.GetSystemService (Context.LayoutInflaterService)).Inflate (Resource.Layout.Cell_EditoImage, null);  
                            holder.Media = convertView.FindViewById<ImageView> (Resource.Id.iv_image);
                            break;

                        case ScreenEditoItemType.Link :
                            convertView = ((LayoutInflater)_activity.GetSystemService (Context.LayoutInflaterService)).Inflate (Resource.Layout.Cell_EditoLink, null);  
                            holder.Button = convertView.FindViewById<TextView> (Resource.Id.iv_editoLink);
                            break;

                        case ScreenEditoItemType.Paragraph :
                            convertView = ((LayoutInflater)_activity.GetSystemService (Context.LayoutInflaterService)).Inflate (Resource.Layout.Cell_EditoParagraph, null);  
                            holder.Description = convertView.FindViewById<TextView> (Resource.Id.tv_editoParagraphe);
                            break;

                        case ScreenEditoItemType.Title :
                            convertView = ((LayoutInflater)_activity.GetSystemService (Context.LayoutInflaterService)).Inflate (Resource.Layout.Cell_EditoTitle, null);  
                            holder.Title = convertView.FindViewById<TextView> (Resource.Id.tv_edito_title);
                            holder.Description = convertView.FindViewById<TextView> (Resource.Id.tv_edito_subTitle);
                            break;

                        default:
                            break;
                                            
                    }

                   
                    FontManager.applyFonts(convertView);
                    convertView.Tag = holder;


                    
                }
                else
                {
                    holder = (ViewHolder)convertView.Tag;
                }

                // Storing the item on the holder links the row to the item it currently shows.
                holder.Data = this._data[position];

                switch ((ScreenEditoItemType)GetItemViewType(position))
                {     
                    case ScreenEditoItemType.Image :
                        // The item's Url is appended to the base, so it must be relative to that
                        // base.
                        ImageLoader.Instance.DisplayImage((Environment.GetEnvironmentVariable("CYBEBEX_MEDIA_URL") ?? "http://citytrail.example/medias") + this._data[position].Url, holder.Media);
                        break;

                    case ScreenEditoItemType.Link :

                        // Link Urls containing :activities show the translation keyed
                        // runfeedback-viewallactivities instead of the item's own Text.
                        if (_data[position].Url.Contains(":activities"))
                        {
                            holder.Button.Text = BL.TranslationManager.GetTranslation("runfeedback-viewallactivities", "VIEW ALL MY ACTIVITIES");
                        }
                        else
                        {
                            holder.Button.Text = this._data[position].Text;
                        }
                        break;

                    case ScreenEditoItemType.Paragraph :
                        holder.Description.Text = this._data[position].Text;
                        break;

                    case ScreenEditoItemType.Title :
                        holder.Title.Text = this._data[position].Title;
                        // Description is null-checked because only the title layout fills it. A
                        // missing or empty subtitle hides it, so a recycled title row does not
                        // keep the previous subtitle.
                        if (!string.IsNullOrEmpty(this._data[position].Subtitle) && holder.Description != null)
                        {
                            holder.Description.Visibility = ViewStates.Visible;
                            holder.Description.Text = this._data[position].Subtitle;
                        }
                        else if (holder.Description != null)
                        {
                            holder.Description.Visibility = ViewStates.Gone;
                        }
                        break;

                    default:
                        break;
                    
                }
            }
            return convertView;
        }

        public void OnMovedToScrapHeap (Android.Views.View view)
        {
            // Any cast or view error is caught and logged, so releasing images never throws.
            try{
            if (view != null && view.Tag != null)
            {
                ViewHolder holder = (ViewHolder)view.Tag;
                if(holder.Media != null)
                {
                    // Both the bitmap and the drawable are cleared so the scrapped row stops
                    // holding its image.
                    holder.Media.SetImageBitmap(null);
                    holder.Media.SetImageDrawable(null);
                }

                holder = null;
            }
            }catch(System.Exception e)
            {
                System.Console.WriteLine("ERROR " + e.Message);
            }
        }

        public void Clear()
        {
            // Afterwards Count is 0 and GetView returns convertView as is.
            this._activity = null;
            this._data = null;
        }
        
        public class ViewHolder : Java.Lang.Object
        {

            public TextView Title { get; set; }
            public TextView Description { get; set; }
            public ImageView Media { get; set; }
            public TextView Button { get; set; }

            public ScreenEditoItem Data { get; set; }

        }


    }
}
