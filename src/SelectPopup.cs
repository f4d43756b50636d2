/*
 * Shows a full-width dropdown list of strings on a black background and reports the second
 * colon-separated piece of the tapped entry. The items go into a SettingsAdapter; each tap raises
 * OnItemSelected when the piece exists and then dismisses the popup.
 */
using System;
using System.Collections.Generic;
using Android.Widget;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Text;
using Android.Runtime;
using Java.Lang;
using Android.Util;

namespace Cybebex
{
    public class SelectPopup : ListPopupWindow
    {
        public delegate void OnItemSelectedEventHandler(string value);
        public event OnItemSelectedEventHandler OnItemSelected;

        public SelectPopup(Context context, List<string> list, Activity activity) : base(context)
        {
            var adapter = new SettingsAdapter(activity, list);
            SetAdapter(adapter);
            base.ItemClick += _onItemClick;

            DisplayMetrics displayMetrics = activity.Resources.DisplayMetrics;
            this.Width = ViewGroup.LayoutParams.MatchParent;
            // 300 dp converted to pixels with the screen density, so 600 px at density 2.
            this.Height = (int)(300 * displayMetrics.Density);

            ColorDrawable drawable = new ColorDrawable(Color.Black);
            this.SetBackgroundDrawable(drawable);
        }

        private void _onItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            string selectedItem = (string)ListView.Adapter.GetItem(e.Position);
            // Only the second piece is sent, so "a:b:c" yields "b". An entry with no colon, or a
            // popup with no subscriber, raises nothing, but the popup is still dismissed.
            string[] splitted = selectedItem.Split(':');
            if (splitted.Length > 1 && OnItemSelected != null)
            {
                OnItemSelected(splitted[1]);
            }
            Dismiss();
        }
    }
}
