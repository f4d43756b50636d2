// Stand-in for Mono.Android's Android.Graphics: Color, Point, PointF, RectF, Matrix, Path, Paint, Canvas, Typeface,
// and the enums PaintFlags and Format. Canvas draws into the SkiaSharp bitmap of its Bitmap; a Canvas without a bitmap draws nothing.
using System;
using System.Globalization;
using SkiaSharp;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int _argb;

        public Color(int argb) { _argb = argb; }
        public Color(int r, int g, int b) { _argb = unchecked((int)0xff000000) | (r & 0xff) << 16 | (g & 0xff) << 8 | (b & 0xff); }

        public static Color Transparent { get { return new Color(0); } }
        public static Color Black { get { return new Color(unchecked((int)0xff000000)); } }
        public static Color White { get { return new Color(-1); } }

        public int ToArgb() { return _argb; }

        // "#RRGGBB" or "#AARRGGBB", as Color.parseColor.
        public static Color ParseColor(string colorString)
        {
            // Only the hex forms are accepted, and surrounding spaces are trimmed first; Android's
            // Color.parseColor also takes names such as "red" or "gray", which this stub rejects
            // with ArgumentException like any other unknown string.
            string s = colorString == null ? "" : colorString.Trim();
            uint v;
            if (s.StartsWith("#") && (s.Length == 7 || s.Length == 9)
                && uint.TryParse(s.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v))
                return new Color(unchecked((int)(s.Length == 7 ? v | 0xff000000 : v)));
            throw new ArgumentException("Unknown color: " + colorString);
        }

        public static implicit operator int(Color color) { return color._argb; }

        public override string ToString() { return "#" + ((uint)_argb).ToString("X8"); }
    }

    public class Point : Java.Lang.Object
    {
        public int X;
        public int Y;

        public Point(int x, int y) { X = x; Y = y; }
    }

    public class PointF : Java.Lang.Object
    {
        public float X;
        public float Y;

        public PointF(float x, float y) { X = x; Y = y; }
    }

    public class RectF : Java.Lang.Object
    {
        public float Left, Top, Right, Bottom;

        public RectF(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }

        public float Width() { return Right - Left; }
        public float Height() { return Bottom - Top; }

        // True when the rectangles overlap; this one then becomes the overlap.
        public bool Intersect(RectF r)
        {
            if (Left < r.Right && r.Left < Right && Top < r.Bottom && r.Top < Bottom)
            {
                Left = Math.Max(Left, r.Left); Top = Math.Max(Top, r.Top);
                Right = Math.Min(Right, r.Right); Bottom = Math.Min(Bottom, r.Bottom);
                return true;
            }
            return false;
        }
    }

    public class Matrix : Java.Lang.Object
    {
        internal SKMatrix M = SKMatrix.Identity;

        public void PreRotate(float degrees) { M = SKMatrix.Concat(M, SKMatrix.CreateRotationDegrees(degrees)); }
        public void PostRotate(float degrees) { M = SKMatrix.Concat(SKMatrix.CreateRotationDegrees(degrees), M); }
        public void Reset() { M = SKMatrix.Identity; }
        public void PostScale(float sx, float sy) { M = SKMatrix.Concat(SKMatrix.CreateScale(sx, sy), M); }
        public void PostScale(float sx, float sy, float px, float py) { M = SKMatrix.Concat(SKMatrix.CreateScale(sx, sy, px, py), M); }
        public void PostTranslate(float dx, float dy) { M = SKMatrix.Concat(SKMatrix.CreateTranslation(dx, dy), M); }

        // Row-major 3x3: scaleX, skewX, transX, skewY, scaleY, transY, persp0, persp1, persp2.
        public void GetValues(float[] values) { M.GetValues(values); }
    }

    public class Path : Java.Lang.Object
    {
        internal readonly SKPath P = new SKPath();

        public sealed class FillType : Java.Lang.Object
        {
            internal readonly SKPathFillType Value;
            FillType(SKPathFillType value) { Value = value; }
            public static readonly FillType EvenOdd = new FillType(SKPathFillType.EvenOdd);
        }

        public void MoveTo(float x, float y) { P.MoveTo(x, y); }
        public void LineTo(float x, float y) { P.LineTo(x, y); }
        public void Close() { P.Close(); }
        public void SetFillType(FillType ft) { P.FillType = ft.Value; }
    }

    [Flags]
    public enum PaintFlags { SubpixelText = 0x80 }

    public enum Format { Rgb565 = 4 }

    public class Paint : Java.Lang.Object
    {
        internal readonly SKPaint P = new SKPaint { Color = SKColors.Black };

        public bool AntiAlias { get { return P.IsAntialias; } set { P.IsAntialias = value; } }
        /// <summary>
        /// FilterBitmap and Dither are only stored and never reach the SkiaSharp paint, so unlike
        /// Android's Paint they change nothing in what a Canvas draws.
        /// </summary>
        public bool FilterBitmap { get; set; }
        public bool Dither { get; set; }

        public void SetARGB(int a, int r, int g, int b) { P.Color = new SKColor((byte)r, (byte)g, (byte)b, (byte)a); }
    }

    public class Canvas : Java.Lang.Object
    {
        readonly Bitmap _bitmap;
        readonly SKCanvas _canvas;

        public Canvas(Bitmap bitmap)
        {
            _bitmap = bitmap;
            if (bitmap != null && bitmap.Sk != null) _canvas = new SKCanvas(bitmap.Sk);
        }

        public int Width { get { return _bitmap != null ? _bitmap.Width : 0; } }
        public int Height { get { return _bitmap != null ? _bitmap.Height : 0; } }

        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
        {
            if (_canvas != null && bitmap != null && bitmap.Sk != null) { _canvas.DrawBitmap(bitmap.Sk, left, top, paint != null ? paint.P : null); _canvas.Flush(); }
        }

        public void DrawPath(Path path, Paint paint)
        {
            if (_canvas != null && path != null && paint != null) { _canvas.DrawPath(path.P, paint.P); _canvas.Flush(); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _canvas != null) _canvas.Dispose();
            base.Dispose(disposing);
        }
    }

    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

    public class Typeface : Java.Lang.Object
    {
        Typeface(TypefaceStyle style) { Style = style; }

        public TypefaceStyle Style { get; private set; }

        // The style comes from the font file (weight >= 600 is bold); a font missing from the assets gives a normal face.
        public static Typeface CreateFromAsset(global::Android.Content.Res.AssetManager mgr, string path)
        {
            // A missing asset gives a normal face here, while Android's Typeface.createFromAsset
            // throws a RuntimeException for a font asset it cannot find.
            try
            {
                using (var stream = mgr.Open(path))
                using (var face = SKTypeface.FromStream(stream))
                {
                    if (face != null)
                        return new Typeface((face.FontWeight >= 600 ? TypefaceStyle.Bold : TypefaceStyle.Normal)
                            | (face.FontSlant != SKFontStyleSlant.Upright ? TypefaceStyle.Italic : TypefaceStyle.Normal));
                }
            }
            catch (System.IO.IOException) { }
            return new Typeface(TypefaceStyle.Normal);
        }
    }
}
