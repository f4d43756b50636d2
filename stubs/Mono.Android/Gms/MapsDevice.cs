// Stand-in for Google Play services' Android.Gms.Maps, device side: the registry of maps on screen and what the
// typed commands `marker TITLE`, `mapclick`, `maplongclick`, `camera` and the screen dump do to them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Android.Gms.Maps.Model;

namespace Android.Gms.Maps
{
    public sealed partial class GoogleMap
    {
        static readonly List<WeakReference<GoogleMap>> _all = new List<WeakReference<GoogleMap>>();
        static int _attachSeq;

        internal int Attached { get; private set; }

        static void Register(GoogleMap map)
        {
            lock (_all) _all.Add(new WeakReference<GoogleMap>(map));
        }

        // Maps whose view is on screen, the one shown last at the end.
        public static IEnumerable<GoogleMap> Visible
        {
            get
            {
                var maps = new List<GoogleMap>();
                lock (_all)
                {
                    _all.RemoveAll(w => { GoogleMap m; return !w.TryGetTarget(out m) || m.Destroyed; });
                    foreach (var w in _all)
                    {
                        GoogleMap m;
                        if (w.TryGetTarget(out m) && m._view.IsAttachedToWindow && m._view.IsShown) maps.Add(m);
                    }
                }
                return maps.OrderBy(m => m.Attached).ToList();
            }
        }

        // Runs f on the UI thread (waiting for it when called from another thread).
        static T OnUi<T>(Func<T> f)
        {
            if (global::Android.OS.Looper.IsMainThread) return f();
            T result = default(T);
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() => { try { result = f(); } catch (Exception e) { error = e; } finally { done.Set(); } });
                if (!done.Wait(10000)) throw new TimeoutException("the UI thread did not answer");
            }
            if (error != null) throw error;
            return result;
        }

        // Tap on the marker with this title (topmost map first): the app's listener, else the camera centres on it.
        public static bool SimulateMarkerClick(string title)
        {
            return OnUi(() =>
            {
                foreach (var map in Visible.Reverse())
                {
                    var marker = map._overlays.OfType<Marker>().FirstOrDefault(m => m.Title == title);
                    if (marker == null) continue;
                    var l = map._markerClick;
                    if (l == null || !l.OnMarkerClick(marker)) map.AnimateCamera(CameraUpdateFactory.NewLatLng(marker.Position));
                    return true;
                }
                return false;
            });
        }

        public static bool SimulateMapClick(LatLng point)
        {
            return OnUi(() =>
            {
                var map = Visible.LastOrDefault();
                if (map == null) return false;
                var l = map._mapClick;
                if (l != null) l.OnMapClick(point);
                return true;
            });
        }

        public static bool SimulateMapLongClick(LatLng point)
        {
            return OnUi(() =>
            {
                var map = Visible.LastOrDefault();
                if (map == null) return false;
                var h = map.MapLongClick;
                if (h != null) h(map, new MapLongClickEventArgs(point));
                return true;
            });
        }

        // The user pans/zooms the topmost map that takes gestures.
        public static bool SimulateCamera(LatLng target, float zoom)
        {
            return OnUi(() =>
            {
                var map = Visible.LastOrDefault(m => m.UiSettings.GesturesEnabled);
                if (map == null) return false;
                map.MoveCamera(CameraUpdateFactory.NewLatLngZoom(target, zoom));
                return true;
            });
        }

        // One block per map on screen: type, camera, markers (title, position, on screen or not), polylines.
        public static string Dump()
        {
            return OnUi(() =>
            {
                var sb = new StringBuilder();
                var inv = CultureInfo.InvariantCulture;
                foreach (var map in Visible)
                {
                    var region = map.Projection.VisibleRegion.LatLngBounds;
                    var markers = map._overlays.OfType<Marker>().ToList();
                    var lines = map._overlays.OfType<Polyline>().ToList();
                    sb.AppendFormat(inv, "map {0} type={1} camera={2} zoom={3:0.0} markers={4} polylines={5}\n",
                        map._view.IdName ?? "(no id)", map._mapType == 2 ? "satellite" : "normal",
                        map._camera.Target, map._camera.Zoom, markers.Count, lines.Count);
                    foreach (var m in markers)
                        sb.AppendFormat(inv, "  marker \"{0}\" {1} {2}\n", m.Title, m.Position, region.Contains(m.Position) ? "on-screen" : "off-screen");
                    foreach (var p in lines)
                        sb.AppendFormat(inv, "  polyline {0} points {1}\n", p.Points.Count, new global::Android.Graphics.Color(p.Color));
                }
                return sb.ToString();
            });
        }
    }
}
