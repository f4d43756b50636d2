/*
 * Flattens a list of community runs into ListView rows. The constructor turns each run into an
 * item row and, when headers are on, inserts a month header row before the first run of each new
 * month. GetItemViewType and ViewTypeCount expose the two row kinds, so a recycled view is only
 * handed back for a row of the same kind. GetView fills the header or item layout through a
 * ViewHolder kept in the view's Tag. CommunityRunListData is the row model for both kinds.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

using Cybebex.BL;
using Cybebex.SAL.Responses;

namespace Cybebex.communityrun
{
    public class CommunityRunAdapter: BaseAdapter<CommunityRunListData>
    {               
        private LayoutInflater _inflater;
        
        /// <summary>
        /// These row kinds are stored in CommunityRunListData.Type and double as view type ids, so
        /// they must stay within 0..ViewTypeCount-1.
        /// </summary>
        private const int HEADER = 0;
        private const int BUTTON = 1;
        
        private List<CommunityRunListData> _items = new List<CommunityRunListData>();

        public CommunityRunAdapter(Activity c, List<CommunityRunShort> items, bool useHeader=true):base()
        {
            _inflater = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);

            // -1 matches no month, so the first run always gets a header when headers are enabled.
            int currentMonth = -1;            
            DateTime scheduleDate = DateTime.Now;

            if(items != null)
            {
                foreach(CommunityRunShort c_r in items)
                {                    
                    scheduleDate = Convert.ToDateTime(c_r.Schedule);
                    
                    // Only the month number is compared with the previous run's, so input is
                    // grouped in the order given. For example, runs in Jan, Jan, Mar give
                    // Header(Jan), run, run, Header(Mar), run.
                    if(scheduleDate.Month != currentMonth && useHeader)
                    {
                        _addHeader(scheduleDate);
                        currentMonth = scheduleDate.Month;
                    }
                
                    _items.Add(new CommunityRunListData(){
                        Type= BUTTON, 
                        Level = c_r.Level,
                        Date= Convert.ToDateTime(c_r.Schedule),
                        Name = c_r.Title,        
                        Id = c_r.Id
                    });          
                }
            }            
        }

        public int ItemData(int position){
            // Returns the run Id for item rows and -1 for header rows.
            return (_items[position].Type == HEADER) ? -1 : _items[position].Id;
        }

        public override int GetItemViewType(int position)
        {
            return _items[position].Type;
        }

        public override int ViewTypeCount
        {
            get
            {
                // The two kinds are HEADER and BUTTON.
                return 2;
            }
        }

        /// <summary>
        /// "MMMM" gives the full month name in the current culture, and that name becomes the
        /// header title.
        /// </summary>
        private void _addHeader(DateTime date)
        {
            _items.Add(new CommunityRunListData(){
                Type        = HEADER,
                Date     = date,
                Name = date.ToString("MMMM"),
            });
        }

        public override long GetItemId(int position)
        {
            return position;
        }
 
        public override int Count
        {
            get{
                // Count still returns 0 after Dispose has nulled the list.
                return (_items!=null) ? _items.Count : 0;
            }
        }

        public override CommunityRunListData this[int index] 
        {
            get { return _items[index]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder = null;
            CommunityRunListData data = _items[position];
            
            
            // A new view is inflated for the row's type. A recycled convertView already has the
            // right layout because GetItemViewType keeps the two types apart.
            if (convertView == null)
            {
                holder = new ViewHolder ();
                switch(data.Type){
                    case HEADER:                            
                        convertView = _inflater.Inflate (Resource.Layout.i_run_list_header, null);
                        holder.Title = convertView.FindViewById<TextView>(Resource.Id.txt_title);
                        holder.Date = convertView.FindViewById<TextView>(Resource.Id.txt_date);
                        break;
                    case BUTTON:
                        convertView =  _inflater.Inflate (Resource.Layout.i_run_list_item, null);
                        holder.Title = convertView.FindViewById<TextView>(Resource.Id.txt_title);
                        holder.Date = convertView.FindViewById<TextView>(Resource.Id.txt_date);
                        holder.Level = convertView.FindViewById<TextView>(Resource.Id.txt_level);
                        holder.Day = convertView.FindViewById<TextView>(Resource.Id.txt_day);
                    break;
                }
                
                convertView.Tag = holder;
                Cybebex.Utils.FontManager.applyFonts(convertView);
            } 
            else 
                holder = (ViewHolder) convertView.Tag;
            
             // Binding runs for both new and recycled views, so every field is set each time.
             switch(data.Type){
                case HEADER:
                    holder.Title.Text = data.Name;
                    holder.Date.Text = data.Date.ToString("yyyy");
                break;
               
                case BUTTON:
                    // Item rows alternate backgrounds by list position, with headers counted: odd
                    // positions are white and even ones white_transparent.
                    if(position%2 == 1) convertView.SetBackgroundResource(Resource.Color.white); else convertView.SetBackgroundResource(Resource.Color.white_transparent);
                    
                    holder.Title.Text = data.Name;
                    // "f" is the full date with a short time in the current culture; the day of
                    // the month is shown separately.
                    holder.Date.Text = data.Date.ToString("f");
                    holder.Day.Text = data.Date.Day.ToString();
                    holder.Level.Text = data.Level;
                break;
            }
                         
            return convertView;                        
        }
        
        /// <summary>
        /// The holder derives from Java.Lang.Object so it can be stored in View.Tag.
        /// </summary>
        public class ViewHolder: Java.Lang.Object
        {
		    public TextView Title { get; set; }
            public TextView Date { get; set; }
            public TextView Level { get; set; }
            public TextView Day { get; set; }
        }
        
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            
            // Managed cleanup happens only when disposing: the row list is cleared and nulled,
            // after which Count reports 0.
            if(disposing)
            {
                if(_items != null) {
                    _items.Clear();
                    _items = null;
                }
                
                _inflater = null;
            }
        }
    }
    
    /// <summary>
    /// One row of either kind. Headers set Type, Date and Name (the month name); item rows also set
    /// Level and Id, so a header's Id stays 0.
    /// </summary>
    public class CommunityRunListData {        
        public CommunityRunListData(){
        }
        
        public int Type
        {
            get;            
            set;
        }
        
        public DateTime Date{
            get;
            set;
        }
        public String Name{
            get;
            set;
        }
        public String Level{
            get;
            set;
        }
        public int Id{
            get;
            set;
        }
    }
}
