// Stand-in for Mono.Android's Android.Locations: Location (WGS84 distances) and LocationManager, here only the
// GPS switch and the entry of the typed `gps` command (Deliver), which feeds every Play-services LocationClient.
using System;

namespace Android.Locations
{
    public class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }

        /// <summary>
        /// Provider is private here, while Android's Location exposes it publicly.
        /// </summary>
        string Provider { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public float Accuracy { get; set; }
        public float Speed { get; set; }
        public long Time { get; set; }

        internal Location Copy()
        {
            return new Location(Provider) { Latitude = Latitude, Longitude = Longitude, Altitude = Altitude, Accuracy = Accuracy, Speed = Speed, Time = Time };
        }

        // Distance in metres on the WGS84 ellipsoid (Vincenty's inverse formula), as Location.distanceTo.
        public float DistanceTo(Location dest)
        {
            return (float)Distance(Latitude, Longitude, dest.Latitude, dest.Longitude);
        }

        internal static double Distance(double lat1, double lon1, double lat2, double lon2)
        {
            const double a = 6378137.0, f = 1 / 298.257223563, b = a * (1 - f);
            double rad = Math.PI / 180;
            double L = (lon2 - lon1) * rad;
            double U1 = Math.Atan((1 - f) * Math.Tan(lat1 * rad)), U2 = Math.Atan((1 - f) * Math.Tan(lat2 * rad));
            double sinU1 = Math.Sin(U1), cosU1 = Math.Cos(U1), sinU2 = Math.Sin(U2), cosU2 = Math.Cos(U2);
            double lambda = L, sigma = 0, sinSigma = 0, cosSigma = 1, cos2Alpha = 0, cos2SigmaM = 0;
            for (int i = 0; i < 20; i++)
            {
                double sinL = Math.Sin(lambda), cosL = Math.Cos(lambda);
                double t1 = cosU2 * sinL, t2 = cosU1 * sinU2 - sinU1 * cosU2 * cosL;
                sinSigma = Math.Sqrt(t1 * t1 + t2 * t2);
                if (sinSigma == 0) return 0;
                cosSigma = sinU1 * sinU2 + cosU1 * cosU2 * cosL;
                sigma = Math.Atan2(sinSigma, cosSigma);
                double sinAlpha = cosU1 * cosU2 * sinL / sinSigma;
                cos2Alpha = 1 - sinAlpha * sinAlpha;
                cos2SigmaM = cos2Alpha == 0 ? 0 : cosSigma - 2 * sinU1 * sinU2 / cos2Alpha;
                double C = f / 16 * cos2Alpha * (4 + f * (4 - 3 * cos2Alpha));
                double prev = lambda;
                lambda = L + (1 - C) * f * sinAlpha * (sigma + C * sinSigma * (cos2SigmaM + C * cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)));
                if (Math.Abs(lambda - prev) < 1e-12) break;
            }
            double u2 = cos2Alpha * (a * a - b * b) / (b * b);
            double A = 1 + u2 / 16384 * (4096 + u2 * (-768 + u2 * (320 - 175 * u2)));
            double B = u2 / 1024 * (256 + u2 * (-128 + u2 * (74 - 47 * u2)));
            double dSigma = B * sinSigma * (cos2SigmaM + B / 4 * (cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)
                - B / 6 * cos2SigmaM * (-3 + 4 * sinSigma * sinSigma) * (-3 + 4 * cos2SigmaM * cos2SigmaM)));
            return b * A * (sigma - dSigma);
        }
    }

    public class LocationManager : Java.Lang.Object
    {
        static readonly object _lock = new object();
        static Location _last;

        public const string GpsProvider = "gps";

        // What Context.GetSystemService(Context.LocationService) gives.
        internal LocationManager() { }

        // The device's GPS is on.
        public bool IsProviderEnabled(string provider) { return provider == GpsProvider; }

        // The last fix given, null before any.
        internal static Location LastLocation { get { lock (_lock) return _last != null ? _last.Copy() : null; } }

        internal static event Action<Location> Fix;

        // A fix from the typed `gps LAT LNG [ACC]` command; its speed (m/s) is the distance from the last fix over the time since.
        public static void Deliver(double lat, double lng, float acc)
        {
            var location = new Location(GpsProvider)
            {
                Latitude = lat,
                Longitude = lng,
                Accuracy = acc,
                Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
            };
            lock (_lock)
            {
                if (_last != null && location.Time > _last.Time)
                    location.Speed = (float)(Location.Distance(_last.Latitude, _last.Longitude, lat, lng) * 1000 / (location.Time - _last.Time));
                _last = location;
            }
            var fix = Fix;
            if (fix != null) fix(location.Copy());
        }
    }
}
