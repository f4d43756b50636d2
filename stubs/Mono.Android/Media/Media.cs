// Stand-in for Mono.Android's Android.Media: ExifInterface (orientation read from the image file through SkiaSharp).
using SkiaSharp;

namespace Android.Media
{
    public enum Orientation { Normal = 1, Rotate180 = 3, Rotate90 = 6, Rotate270 = 8 }

    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";
        public const string TagGpsLatitude = "GPSLatitude";
        public const string TagGpsLongitude = "GPSLongitude";

        readonly string _path;

        public ExifInterface(string filename) { _path = filename; }

        public int GetAttributeInt(string tag, int defaultValue)
        {
            if (tag != TagOrientation || !System.IO.File.Exists(_path)) return defaultValue;
            using (var codec = SKCodec.Create(_path))
                return codec != null ? (int)codec.EncodedOrigin : defaultValue;
        }

        // GPS latitude/longitude are three rationals (degrees, minutes, seconds), which do not read as one number:
        // Android answers the default for them, and so does this.
        public double GetAttributeDouble(string tag, double defaultValue) { return defaultValue; }
    }
}
