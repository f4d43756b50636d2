// The user's hands: taps, typing, list items, pager pages and the Back key, aimed at the dialog on top or else
// the current activity's views. Runs on the UI thread.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;

namespace Android.Device
{
    internal static class Input
    {
        // Popups on top, then the dialog on top or else the activity's views.
        static IEnumerable<View> Roots
        {
            get
            {
                if (Ams.ExternalActivity != null) throw new CommandError("another app is on screen: answer it with result ARGS... or cancel");
                var roots = PopupHost.Shown.Reverse().ToList();
                var d = Screen.TopDialog;
                if (d != null) roots.Add(d.Window.DecorView);
                else if (Ams.Top != null) roots.Add(Ams.Top.Window.DecorView);
                else throw new CommandError("no activity on screen");
                return roots;
            }
        }

        // Shown views with this id name, else (for a text that is no id) with this text.
        static List<View> Find(string idOrText)
        {
            var shown = Roots.SelectMany(r => r.Descendants()).Where(v => v.IsShown).ToList();
            var byId = shown.Where(v => v.IdName == idOrText).ToList();
            if (byId.Count > 0) return byId;
            return shown.Where(v => string.Equals(v.DumpText(), idOrText, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        static T FindOne<T>(string id, int n = 0) where T : class
        {
            var views = Find(id);
            if (views.Count == 0) throw new CommandError("no view \"" + id + "\" on screen");
            if (n < 0 || n >= views.Count) throw new CommandError(views.Count + " view(s) \"" + id + "\" on screen, no number " + n);
            var v = views[n] as T;
            if (v == null) throw new CommandError("#" + id + " is a " + views[n].GetType().Name + ", not a " + typeof(T).Name);
            return v;
        }

        // tap ID [N] (N counts from 0), or tap TEXT OF A BUTTON.
        internal static void Tap(string[] args)
        {
            if (args.Length == 0) throw new CommandError("usage: tap ID [N]");
            int n = 0;
            string target = args[0];
            if (args.Length == 2 && int.TryParse(args[1], out n)) { }
            else if (args.Length > 1) { target = string.Join(" ", args); n = 0; }

            var picker = Screen.TopDialog as DatePickerDialog;
            if (picker != null && (target == "alert_positive" || target == "alert_negative"))
            {
                picker.Answer(target == "alert_positive");
                return;
            }
            var v = FindOne<View>(target, n);
            // The touch at the view's centre goes to the view, then up to the first parent that takes it (the point
            // in the parent's coordinates), as on a touch screen.
            float x = v.Width / 2f, y = v.Height / 2f;
            for (View c = null, t = v; t != null; c = t, t = t.Parent as View)
            {
                if (c != null) { x += c.GetX() - t.ScrollX; y += c.GetY() - t.ScrollY; }
                if (!t.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, x, y, 0))) continue;
                t.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, x, y, 0));
                return;
            }
            for (var t = v; t != null; t = t.Parent as View)
                if (t.PerformClick()) return;
            Phone.Print("note: " + target + " does not react to taps");
        }

        // type ID TEXT, type ID N on a seek bar (drags it to N), or type date YYYY-MM-DD in a date picker.
        internal static void Type(string id, string text)
        {
            var picker = Screen.TopDialog as DatePickerDialog;
            if (picker != null && id == "date")
            {
                picker.Date = DateTime.ParseExact(text, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                return;
            }
            if (FindOne<View>(id) is SeekBar bar) bar.Drag(int.Parse(text));
            else FindOne<EditText>(id).Text = text;
        }

        // item ID N: row N of a list (or `alert` for the list of an AlertDialog), item N of a spinner.
        internal static void Item(string id, int n)
        {
            if (id == "alert")
            {
                var alert = Screen.TopDialog as AlertDialog;
                if (alert == null || alert.ListView == null) throw new CommandError("no alert with a list on screen");
                if (n < 0 || n >= alert.ListView.Adapter.Count) throw new CommandError("the alert's list has " + alert.ListView.Adapter.Count + " items");
                alert.ClickItem(n);
                return;
            }
            var list = FindOne<AdapterView>(id);
            if (!list.PerformItemClick(n)) Phone.Print("note: " + id + " does not react to item taps");
        }

        // page ID N: the pager shows page N; a horizontal scroll view paged by screens is swiped to screen N.
        internal static void Page(string id, int n)
        {
            var scroll = FindOne<View>(id) as HorizontalScrollView;
            if (scroll != null) { scroll.ScrollTo(n * scroll.Width, 0); return; }
            FindOne<global::Android.Support.V4.View.ViewPager>(id).CurrentItem = n;
        }

        // Back: answers another app's screen with cancel, closes the dialog on top, else goes to the activity.
        internal static void Back()
        {
            if (Ams.ExternalActivity != null && Phone.PendingResult != null)
            {
                var answer = Phone.PendingResult;
                Phone.PendingResult = null;
                answer(null);
                return;
            }
            var d = Screen.TopDialog;
            if (d != null) { d.Cancel(); return; }
            if (Ams.Top == null) throw new CommandError("no activity on screen");
            Ams.Top.PressKey(Keycode.Back);
        }
    }
}
