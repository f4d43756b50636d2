// Stand-in for Mono.Android's Android.Media: ExifInterface (orientation read from the image file through SkiaSharp,
// the GPS position from a JPEG's EXIF segment).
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
            // Only the orientation tag is read here. Any other tag gives the default, while
            // Android's ExifInterface reads every integer tag the file holds.
            if (tag != TagOrientation || !System.IO.File.Exists(_path)) return defaultValue;
            using (var codec = SKCodec.Create(_path))
                return codec != null ? (int)codec.EncodedOrigin : defaultValue;
        }

        // GPS latitude/longitude are three rationals (degrees, minutes, seconds), which do not read as one number:
        // Android answers the default for them, and so does this.
        public double GetAttributeDouble(string tag, double defaultValue) { return defaultValue; }

        // Latitude and longitude in degrees, south and west negative; false when the file has no GPS position.
        public bool GetLatLong(float[] output)
        {
            if (!System.IO.File.Exists(_path)) return false;
            byte[] b = System.IO.File.ReadAllBytes(_path);
            if (b.Length < 4 || b[0] != 0xFF || b[1] != 0xD8) return false;
            for (int pos = 2; pos + 10 <= b.Length && b[pos] == 0xFF && b[pos + 1] != 0xDA; pos += 2 + (b[pos + 2] << 8 | b[pos + 3]))
            {
                if (b[pos + 1] != 0xE1 || System.Text.Encoding.ASCII.GetString(b, pos + 4, 6) != "Exif\0\0") continue;
                int tiff = pos + 10;
                bool intel = b[tiff] == (byte)'I';
                System.Func<int, int, long> num = (o, n) =>
                {
                    long v = 0;
                    for (int i = 0; i < n; i++) v |= (long)b[tiff + o + i] << (8 * (intel ? i : n - 1 - i));
                    return v;
                };
                System.Func<int, double> rational = o => (double)num(o, 4) / num(o + 4, 4);
                int ifd = (int)num(4, 4), gps = -1;
                for (int i = 0; i < num(ifd, 2); i++)
                    if (num(ifd + 2 + 12 * i, 2) == 0x8825) gps = (int)num(ifd + 2 + 12 * i + 8, 4);
                if (gps < 0) return false;
                double?[] deg = new double?[2];
                char[] refs = new char[2];
                for (int i = 0; i < num(gps, 2); i++)
                {
                    int e = gps + 2 + 12 * i, tag = (int)num(e, 2);
                    if (tag < 1 || tag > 4) continue;
                    if (tag % 2 == 1) refs[tag / 2] = (char)b[tiff + e + 8];
                    else { int o = (int)num(e + 8, 4); deg[tag / 2 - 1] = rational(o) + rational(o + 8) / 60 + rational(o + 16) / 3600; }
                }
                if (deg[0] == null || deg[1] == null) return false;
                output[0] = (float)(refs[0] == 'S' ? -deg[0] : deg[0]);
                output[1] = (float)(refs[1] == 'W' ? -deg[1] : deg[1]);
                return true;
            }
            return false;
        }
    }
}
