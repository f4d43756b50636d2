// The phone's screen as text: the top activity, its fragments and dialogs, its view tree (View.Dump, Views/View.cs),
// the visible maps (GoogleMap.Dump, Gms/MapsDevice.cs) and what was recorded since the last dump (toasts, alerts, intents...).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;

namespace Android.Device
{
    public static class Screen
    {
        static readonly List<string> _recorded = new List<string>();

        // A toast, alert, vibration, wake lock, notification or intent for another app; printed in the next dump.
        public static void Record(string line)
        {
            lock (_recorded) _recorded.Add(line);
        }

        // The dialog on top of the current activity, if any.
        internal static Dialog TopDialog
        {
            get
            {
                var a = Ams.Top;
                return a != null && a.Dialogs.Count > 0 ? a.Dialogs[a.Dialogs.Count - 1] : null;
            }
        }

        internal static string Dump()
        {
            return Phone.Ui(() =>
            {
                var sb = new StringBuilder();
                var a = Ams.Top;
                if (a == null) sb.Append("activity: (none, the app is closed)\n");
                else
                {
                    sb.Append("activity: ").Append(a.GetType().FullName).Append('\n');
                    var fa = a as global::Android.Support.V4.App.FragmentActivity;
                    if (fa != null)
                    {
                        // Screens and dialogs; pages of pagers (containers without a resource name) only counted.
                        int pages = 0;
                        foreach (var f in fa.SupportFragmentManager.Engine.Added.Cast<global::Android.Support.V4.App.Fragment>())
                        {
                            string container = f.Id > 0 ? global::Android.Content.Res.ResourceTable.NameOf(f.Id) : null;
                            if (f.Id > 0 && container == null) { pages++; continue; }
                            sb.Append("fragment: ").Append(f.GetType().Name);
                            if (f.Tag != null) sb.Append(" tag=").Append(f.Tag);
                            if (container != null) sb.Append(" in #").Append(container);
                            if (f.IsHidden) sb.Append(" [hidden]");
                            sb.Append('\n');
                        }
                        if (pages > 0) sb.Append("fragments in pagers: ").Append(pages).Append('\n');
                    }
                    if (Ams.ExternalActivity != null)
                        sb.Append("another app is on screen: ").Append(Ams.ExternalActivity).Append(" (answer: result ARGS... / cancel / back)\n");
                    else
                    {
                        sb.Append("views:\n");
                        a.Window.DecorView.Dump(sb, 1);
                        foreach (var d in a.Dialogs)
                        {
                            sb.Append("dialog: ").Append(DescribeDialog(fa, d)).Append('\n');
                            d.Window.DecorView.Dump(sb, 1);
                        }
                        foreach (var p in global::Android.Widget.PopupHost.Shown)
                        {
                            sb.Append("popup:\n");
                            p.Dump(sb, 1);
                        }
                        string maps = global::Android.Gms.Maps.GoogleMap.Dump();
                        if (!string.IsNullOrEmpty(maps)) sb.Append(maps.TrimEnd('\n')).Append('\n');
                    }
                }
                var services = Ams.RunningServices.ToList();
                if (services.Count > 0) sb.Append("services running: ").Append(string.Join(", ", services)).Append('\n');
                lock (_recorded)
                {
                    foreach (var line in _recorded) sb.Append("* ").Append(line).Append('\n');
                    _recorded.Clear();
                }
                return sb.ToString().TrimEnd('\n');
            });
        }

        static string DescribeDialog(global::Android.Support.V4.App.FragmentActivity fa, Dialog d)
        {
            if (fa != null)
                foreach (var f in fa.SupportFragmentManager.Engine.Added)
                {
                    var df = f as global::Android.Support.V4.App.DialogFragment;
                    if (df != null && df.Dialog == d) return df.GetType().Name + (df.Tag != null ? " tag=" + df.Tag : "");
                }
            return d.Describe();
        }
    }
}
