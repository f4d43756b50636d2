// Stand-in for Google Play services' Android.Gms.Maps: MapView, MapsInitializer, GoogleMap (keeps markers, polylines,
// camera and map type; listeners called on the UI thread as on a phone), CameraUpdateFactory, UiSettings and a
// linear Projection over the map view (480x800 until it is laid out).
using System;
using System.Collections.Generic;
using Android.Gms.Maps.Model;

namespace Android.Gms.Maps
{
    public static class MapsInitializer
    {
        /// <summary>
        /// Does nothing here; the real Initialize readies the map library so that
        /// CameraUpdateFactory and BitmapDescriptorFactory can be used before a map has been shown.
        /// </summary>
        public static void Initialize(global::Android.Content.Context context) { }
    }

    public partial class MapView
    {
        readonly GoogleMap _map;

        public MapView(global::Android.Content.Context context) : base(context) { _map = new GoogleMap(this); }
        public MapView(global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs) : base(context, attrs) { _map = new GoogleMap(this); }
        public MapView(global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { _map = new GoogleMap(this); }

        public GoogleMap Map { get { return _map; } }

        /// <summary>
        /// OnCreate, OnResume, OnPause and OnLowMemory are empty here and only OnDestroy has an
        /// effect; the real MapView needs each of these forwarded from its activity to run and
        /// release its renderer.
        /// </summary>
        public void OnCreate(global::Android.OS.Bundle savedInstanceState) { }
        public void OnResume() { }
        public void OnPause() { }
        public void OnLowMemory() { }
        public void OnDestroy() { _map.Destroyed = true; }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            _map.OnViewAttached();
        }
    }

    public sealed class CameraUpdate : Java.Lang.Object
    {
        readonly Func<GoogleMap, CameraPosition> _apply;

        internal CameraUpdate(Func<GoogleMap, CameraPosition> apply) { _apply = apply; }

        internal CameraPosition Apply(GoogleMap map) { return _apply(map); }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLng(LatLng latLng)
        {
            return new CameraUpdate(m => new CameraPosition(latLng, m.CameraPosition.Zoom));
        }

        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom)
        {
            return new CameraUpdate(m => new CameraPosition(latLng, GoogleMap.ClampZoom(zoom)));
        }

        // The largest zoom that shows the bounds inside width x height pixels less the padding.
        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int width, int height, int padding)
        {
            return new CameraUpdate(m =>
            {
                int w = width - 2 * padding, h = height - 2 * padding;
                if (w <= 0 || h <= 0) { w = m.ViewWidth; h = m.ViewHeight; }
                double degPerPx = Math.Max(bounds.LngSpan / w, (bounds.Northeast.Latitude - bounds.Southwest.Latitude) / h);
                float zoom = degPerPx <= 0 ? GoogleMap.MaxZoom : (float)Math.Log(360 / (256 * degPerPx), 2);
                return new CameraPosition(bounds.Center, GoogleMap.ClampZoom(zoom));
            });
        }
    }

    public sealed class UiSettings : Java.Lang.Object
    {
        internal UiSettings() { }

        public bool ZoomControlsEnabled { get; set; } = true;
        public bool MyLocationButtonEnabled { get; set; } = true;
        internal bool GesturesEnabled { get; private set; } = true;

        public void SetAllGesturesEnabled(bool enabled) { GesturesEnabled = enabled; }
    }

    public sealed class VisibleRegion : Java.Lang.Object
    {
        internal VisibleRegion(LatLngBounds bounds) { LatLngBounds = bounds; }

        public LatLngBounds LatLngBounds { get; private set; }
    }

    // Linear: 256 x 2^zoom pixels span 360 degrees, both across and down; the camera target is the view's centre.
    public sealed class Projection : Java.Lang.Object
    {
        readonly LatLng _target;
        readonly double _degPerPx;
        readonly int _w, _h;

        internal Projection(CameraPosition camera, int width, int height)
        {
            _target = camera.Target;
            _degPerPx = 360 / (256 * Math.Pow(2, camera.Zoom));
            _w = width;
            _h = height;
        }

        /// <summary>
        /// Latitude is scaled linearly here, whereas Google's map uses the Web Mercator projection,
        /// so points far north or south of the target land on other pixels than on a device.
        /// </summary>
        public global::Android.Graphics.Point ToScreenLocation(LatLng location)
        {
            double dLng = location.Longitude - _target.Longitude;
            if (dLng > 180) dLng -= 360; else if (dLng < -180) dLng += 360;
            return new global::Android.Graphics.Point((int)Math.Round(_w / 2.0 + dLng / _degPerPx),
                (int)Math.Round(_h / 2.0 - (location.Latitude - _target.Latitude) / _degPerPx));
        }

        public LatLng FromScreenLocation(global::Android.Graphics.Point point)
        {
            return new LatLng(_target.Latitude - (point.Y - _h / 2.0) * _degPerPx, _target.Longitude + (point.X - _w / 2.0) * _degPerPx);
        }

        public VisibleRegion VisibleRegion
        {
            get
            {
                double halfLat = _h / 2.0 * _degPerPx, halfLng = _w / 2.0 * _degPerPx;
                var sw = halfLng >= 180 ? new LatLng(_target.Latitude - halfLat, -180) : new LatLng(_target.Latitude - halfLat, _target.Longitude - halfLng);
                var ne = halfLng >= 180 ? new LatLng(_target.Latitude + halfLat, 179.999999) : new LatLng(_target.Latitude + halfLat, _target.Longitude + halfLng);
                return new VisibleRegion(new LatLngBounds(sw, ne));
            }
        }
    }

    public sealed partial class GoogleMap
    {
        public interface IOnMarkerClickListener { bool OnMarkerClick(Marker marker); }
        public interface IOnMapClickListener { void OnMapClick(LatLng point); }
        public interface IOnMapLoadedCallback { void OnMapLoaded(); }
        public interface IOnCameraChangeListener { void OnCameraChange(CameraPosition position); }
        public interface ICancelableCallback { void OnFinish(); void OnCancel(); }

        public sealed class MapLongClickEventArgs : EventArgs
        {
            internal MapLongClickEventArgs(LatLng p0) { P0 = p0; }
            public LatLng P0 { get; private set; }
        }

        internal const float MinZoom = 2, MaxZoom = 21;

        readonly MapView _view;
        readonly List<Java.Lang.Object> _overlays = new List<Java.Lang.Object>();
        CameraPosition _camera = new CameraPosition(new LatLng(0, 0), MinZoom);
        IOnMarkerClickListener _markerClick;
        IOnMapClickListener _mapClick;
        IOnMapLoadedCallback _loaded;
        IOnCameraChangeListener _cameraChange;
        bool _cameraChangePosted;
        int _mapType = 1, _nextMarker;

        internal GoogleMap(MapView view)
        {
            _view = view;
            UiSettings = new UiSettings();
            Register(this);
        }

        internal bool Destroyed { get; set; }
        internal int ViewWidth { get { return _view.Width > 0 ? _view.Width : 480; } }
        internal int ViewHeight { get { return _view.Height > 0 ? _view.Height : 800; } }

        internal static float ClampZoom(float zoom) { return Math.Max(MinZoom, Math.Min(MaxZoom, zoom)); }

        // Every GoogleMap call must come from the UI thread, as with Play services.
        internal static void CheckThread()
        {
            if (!global::Android.OS.Looper.IsMainThread) throw new InvalidOperationException("Not on the main thread");
        }

        static void Post(Action action) { new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper).Post(action); }

        public event EventHandler<MapLongClickEventArgs> MapLongClick;

        public UiSettings UiSettings { get; private set; }
        /// <summary>
        /// A plain flag here; the real setter shows the device's location and throws
        /// SecurityException when the app lacks location permission.
        /// </summary>
        public bool MyLocationEnabled { get; set; }

        // 1 normal, 2 satellite (GoogleMap.MAP_TYPE_*).
        public int MapType
        {
            get { return _mapType; }
            set { CheckThread(); _mapType = value; }
        }

        public CameraPosition CameraPosition { get { return _camera; } }
        public Projection Projection { get { return new Projection(_camera, ViewWidth, ViewHeight); } }

        public Marker AddMarker(MarkerOptions options)
        {
            CheckThread();
            var m = new Marker(this, "m" + _nextMarker++, options);
            _overlays.Add(m);
            return m;
        }

        public Polyline AddPolyline(PolylineOptions options)
        {
            CheckThread();
            var p = new Polyline(this, options);
            _overlays.Add(p);
            return p;
        }

        internal void RemoveOverlay(Java.Lang.Object overlay)
        {
            CheckThread();
            _overlays.Remove(overlay);
        }

        public void Clear()
        {
            CheckThread();
            _overlays.Clear();
        }

        public void MoveCamera(CameraUpdate update)
        {
            CheckThread();
            _camera = update.Apply(this);
            CameraMoved(null);
        }

        public void AnimateCamera(CameraUpdate update) { AnimateCamera(update, 0, null); }

        // Animations end at once: the camera-change listener, then callback.OnFinish, run from the UI queue.
        public void AnimateCamera(CameraUpdate update, int durationMs, ICancelableCallback callback)
        {
            CheckThread();
            _camera = update.Apply(this);
            CameraMoved(callback);
        }

        void CameraMoved(ICancelableCallback callback)
        {
            if (!_cameraChangePosted)
            {
                _cameraChangePosted = true;
                Post(() =>
                {
                    _cameraChangePosted = false;
                    var l = _cameraChange;
                    if (l != null && !Destroyed) l.OnCameraChange(_camera);
                });
            }
            if (callback != null) Post(callback.OnFinish);
        }

        public void SetOnMarkerClickListener(IOnMarkerClickListener listener) { _markerClick = listener; }
        public void SetOnMapClickListener(IOnMapClickListener listener) { _mapClick = listener; }
        public void SetOnCameraChangeListener(IOnCameraChangeListener listener) { _cameraChange = listener; }

        // Called once, when the map has been drawn: at once if its view is on screen, else when it gets there.
        public void SetOnMapLoadedCallback(IOnMapLoadedCallback callback)
        {
            _loaded = callback;
            if (callback != null && _view.IsAttachedToWindow) Post(FireLoaded);
        }

        internal void OnViewAttached()
        {
            Attached = ++_attachSeq;
            if (_loaded != null) Post(FireLoaded);
        }

        void FireLoaded()
        {
            var cb = _loaded;
            if (cb == null || Destroyed || !_view.IsAttachedToWindow) return;
            _loaded = null;
            cb.OnMapLoaded();
        }
    }
}
