// Stand-in for Google Play services' Android.Gms.Maps.Model: LatLng, LatLngBounds, CameraPosition, markers,
// polylines and their options, bitmap descriptors. Markers and polylines belong to the GoogleMap that added them.
using System;
using System.Collections.Generic;

namespace Android.Gms.Maps.Model
{
    public sealed class LatLng : Java.Lang.Object
    {
        // Latitude is clamped to [-90, 90], longitude wrapped into [-180, 180), as Google's LatLng does.
        public LatLng(double latitude, double longitude)
        {
            Latitude = Math.Max(-90, Math.Min(90, latitude));
            Longitude = longitude >= -180 && longitude < 180 ? longitude : ((longitude - 180) % 360 + 360) % 360 - 180;
        }

        public double Latitude { get; private set; }
        public double Longitude { get; private set; }

        /// <summary>
        /// Prints "lat,lng" with five decimals, e.g. "1.50000,-0.25000"; Google's LatLng.toString
        /// gives the form "lat/lng: (lat,lng)" instead.
        /// </summary>
        public override string ToString()
        {
            return Latitude.ToString("0.00000", System.Globalization.CultureInfo.InvariantCulture) + ","
                + Longitude.ToString("0.00000", System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public sealed class LatLngBounds : Java.Lang.Object
    {
        internal LatLngBounds(LatLng southwest, LatLng northeast) { Southwest = southwest; Northeast = northeast; }

        public LatLng Southwest { get; private set; }
        public LatLng Northeast { get; private set; }

        // Longitudes may cross the 180th meridian (Southwest east of Northeast).
        internal double LngSpan { get { double d = Northeast.Longitude - Southwest.Longitude; return d < 0 ? d + 360 : d; } }

        public LatLng Center
        {
            get { return new LatLng((Southwest.Latitude + Northeast.Latitude) / 2, Southwest.Longitude + LngSpan / 2); }
        }

        public bool Contains(LatLng point)
        {
            if (point.Latitude < Southwest.Latitude || point.Latitude > Northeast.Latitude) return false;
            double w = Southwest.Longitude, e = Northeast.Longitude, x = point.Longitude;
            return w <= e ? x >= w && x <= e : x >= w || x <= e;
        }

        public sealed class Builder : Java.Lang.Object
        {
            double _s = double.MaxValue, _n = double.MinValue, _w = double.MaxValue, _e = double.MinValue;

            public Builder Include(LatLng point)
            {
                _s = Math.Min(_s, point.Latitude); _n = Math.Max(_n, point.Latitude);
                // Takes the plain minimum and maximum longitude, so points at 179 and -179 give
                // bounds from -179 to 179 that span almost the whole globe; Google's Builder goes
                // the shorter way and would give bounds crossing the 180th meridian.
                _w = Math.Min(_w, point.Longitude); _e = Math.Max(_e, point.Longitude);
                return this;
            }

            public LatLngBounds Build()
            {
                if (_s > _n) throw new InvalidOperationException("no included points");
                return new LatLngBounds(new LatLng(_s, _w), new LatLng(_n, _e));
            }
        }
    }

    public sealed class CameraPosition : Java.Lang.Object
    {
        internal CameraPosition(LatLng target, float zoom) { Target = target; Zoom = zoom; }

        public LatLng Target { get; private set; }
        public float Zoom { get; private set; }
    }

    public sealed class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(string what) { What = what; }

        internal string What { get; private set; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromResource(int resourceId) { return new BitmapDescriptor("resource " + resourceId); }

        // The descriptor keeps its own copy: the app may recycle or dispose the bitmap afterwards.
        public static BitmapDescriptor FromBitmap(global::Android.Graphics.Bitmap image)
        {
            return new BitmapDescriptor("bitmap " + image.Width + "x" + image.Height);
        }
    }

    public sealed class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }
        public string Title { get; private set; }
        internal bool IsDraggable { get; private set; }
        internal BitmapDescriptor Icon { get; private set; }

        public MarkerOptions SetPosition(LatLng latlng) { Position = latlng; return this; }
        public MarkerOptions SetTitle(string title) { Title = title; return this; }
        public MarkerOptions Draggable(bool draggable) { IsDraggable = draggable; return this; }
        public MarkerOptions InvokeIcon(BitmapDescriptor icon) { Icon = icon; return this; }
    }

    public sealed class Marker : Java.Lang.Object
    {
        readonly GoogleMap _map;
        LatLng _position;

        internal Marker(GoogleMap map, string id, MarkerOptions options)
        {
            if (options.Position == null) throw new ArgumentException("Position must be specified");
            _map = map;
            Id = id;
            _position = options.Position;
            Title = options.Title;
        }

        internal string Id { get; private set; }

        public string Title { get; private set; }

        public LatLng Position
        {
            get { return _position; }
            set { GoogleMap.CheckThread(); _position = value; }
        }

        public void Remove() { _map.RemoveOverlay(this); }
    }

    public sealed class PolylineOptions : Java.Lang.Object
    {
        readonly List<LatLng> _points = new List<LatLng>();

        public IList<LatLng> Points { get { return _points; } }
        internal int Color { get; private set; } = unchecked((int)0xff000000);

        public PolylineOptions Add(LatLng point) { _points.Add(point); return this; }
        /// <summary>
        /// Geodesic, InvokeWidth and InvokeZIndex drop their argument here; Google's
        /// PolylineOptions keeps each value and the map draws the line with it.
        /// </summary>
        public PolylineOptions Geodesic(bool geodesic) { return this; }
        public PolylineOptions InvokeColor(int color) { Color = color; return this; }
        public PolylineOptions InvokeWidth(float width) { return this; }
        public PolylineOptions InvokeZIndex(float zIndex) { return this; }
    }

    public sealed class Polyline : Java.Lang.Object
    {
        readonly GoogleMap _map;
        List<LatLng> _points;

        internal Polyline(GoogleMap map, PolylineOptions options)
        {
            _map = map;
            _points = new List<LatLng>(options.Points);
            Color = options.Color;
        }

        internal int Color { get; private set; }

        public IList<LatLng> Points
        {
            get { return new List<LatLng>(_points); }
            set { GoogleMap.CheckThread(); _points = new List<LatLng>(value); }
        }

        public void Remove() { _map.RemoveOverlay(this); }
    }
}
