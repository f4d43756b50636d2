// Stand-in for Mono.Android's Android.Graphics.Bitmap and BitmapFactory: pixels live in a SkiaSharp SKBitmap
// (decode, encode, crop, scale, rotate). A drawable resource id has no image file here: it decodes to a small blank bitmap.
using System;
using System.IO;
using System.Threading.Tasks;
using SkiaSharp;

namespace Android.Graphics
{
    public sealed partial class Bitmap
    {
        internal SKBitmap Sk;

        internal Bitmap(SKBitmap sk) { Sk = sk; }

        public sealed class Config : Java.Lang.Object
        {
            Config() { }
            public static readonly Config Argb8888 = new Config();
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            internal readonly SKEncodedImageFormat Format;
            CompressFormat(SKEncodedImageFormat format) { Format = format; }
            public static readonly CompressFormat Jpeg = new CompressFormat(SKEncodedImageFormat.Jpeg);
            public static readonly CompressFormat Png = new CompressFormat(SKEncodedImageFormat.Png);
        }

        /// <summary>
        /// Width and Height throw on a recycled bitmap through Alive; Android's getWidth and
        /// getHeight only log a warning and still return the size.
        /// </summary>
        public int Width { get { return Alive.Width; } }
        public int Height { get { return Alive.Height; } }

        SKBitmap Alive
        {
            get
            {
                if (Sk == null) throw new InvalidOperationException("Can't use a recycled bitmap");
                return Sk;
            }
        }

        internal static SKBitmap NewSk(int width, int height)
        {
            if (width <= 0 || height <= 0) throw new ArgumentException("width and height must be > 0");
            return new SKBitmap(new SKImageInfo(width, height, SKColorType.Bgra8888, SKAlphaType.Premul));
        }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            var sk = NewSk(width, height);
            sk.Erase(SKColors.Transparent);
            return new Bitmap(sk);
        }

        public static Bitmap CreateBitmap(Bitmap source)
        {
            return new Bitmap(source.Alive.Copy());
        }

        // The (x, y, width, height) part of source, transformed by m; the result is the transformed part's bounding box.
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            var src = source.Alive;
            if (x < 0 || y < 0 || width <= 0 || height <= 0 || x + width > src.Width || y + height > src.Height)
                throw new ArgumentException("the crop must lie inside the bitmap");
            SKMatrix mx = m != null ? m.M : SKMatrix.Identity;
            SKRect bounds = mx.MapRect(new SKRect(0, 0, width, height));
            var sk = NewSk(Math.Max(1, (int)Math.Round(bounds.Width)), Math.Max(1, (int)Math.Round(bounds.Height)));
            sk.Erase(SKColors.Transparent);
            using (var canvas = new SKCanvas(sk))
            using (var paint = new SKPaint { IsAntialias = filter })
            {
                canvas.Translate(-bounds.Left, -bounds.Top);
                canvas.Concat(in mx);
                canvas.DrawBitmap(src, new SKRect(x, y, x + width, y + height), new SKRect(0, 0, width, height), paint);
            }
            return new Bitmap(sk);
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            using (var data = Alive.Encode(format.Format, quality))
            {
                if (data == null) return false;
                data.SaveTo(stream);
                return true;
            }
        }

        public Task<bool> CompressAsync(CompressFormat format, int quality, Stream stream)
        {
            return Task.Run(() => Compress(format, quality, stream));
        }

        public void GetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
        {
            var b = Alive;
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                    pixels[offset + j * stride + i] = (int)(uint)b.GetPixel(x + i, y + j);
        }

        public void SetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
        {
            var b = Alive;
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                    b.SetPixel(x + i, y + j, (SKColor)(uint)pixels[offset + j * stride + i]);
        }

        public void Recycle()
        {
            if (Sk != null) { Sk.Dispose(); Sk = null; }
        }
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds;
            public int InSampleSize;
            public Bitmap.Config InPreferredConfig;
            public bool InDither;
            public int OutWidth;
            public int OutHeight;
        }

        // Size of a bitmap decoded from a drawable resource id (no image files here).
        const int ResourceSize = 32;

        public static Bitmap DecodeResource(global::Android.Content.Res.Resources res, int id)
        {
            return DecodeResource(res, id, null);
        }

        public static Bitmap DecodeResource(global::Android.Content.Res.Resources res, int id, Options opts)
        {
            if (id == 0) return null;
            int size = ResourceSize / Math.Max(1, opts != null ? opts.InSampleSize : 1);
            if (opts != null) { opts.OutWidth = size; opts.OutHeight = size; if (opts.InJustDecodeBounds) return null; }
            return Bitmap.CreateBitmap(size, size, Bitmap.Config.Argb8888);
        }

        public static Bitmap DecodeFile(string pathName) { return DecodeFile(pathName, null); }

        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            try
            {
                using (var stream = File.OpenRead(pathName))
                    return Decode(stream, opts);
            }
            catch (IOException) { return null; }
            catch (UnauthorizedAccessException) { return null; }
        }

        public static Task<Bitmap> DecodeFileAsync(string pathName, Options opts)
        {
            return Task.Run(() => DecodeFile(pathName, opts));
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            using (var stream = new MemoryStream(data, offset, length))
                return Decode(stream, null);
        }

        // Null when the data is no image (as on Android); with InJustDecodeBounds only OutWidth/OutHeight are set.
        static Bitmap Decode(Stream stream, Options opts)
        {
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            copy.Position = 0;
            using (var codec = SKCodec.Create(copy))
            {
                if (codec == null) return null;
                // InSampleSize is used as given, so 3 turns a 300-pixel side into 100; Android
                // first rounds it down to a power of two, so 3 acts as 2 and gives 150.
                int sample = Math.Max(1, opts != null ? opts.InSampleSize : 1);
                int w = Math.Max(1, codec.Info.Width / sample), h = Math.Max(1, codec.Info.Height / sample);
                if (opts != null) { opts.OutWidth = w; opts.OutHeight = h; if (opts.InJustDecodeBounds) return null; }
                // Always decodes to premultiplied BGRA, whatever InPreferredConfig or InDither ask
                // for; Android's decoder tries to decode into the requested config.
                var full = new SKBitmap(new SKImageInfo(codec.Info.Width, codec.Info.Height, SKColorType.Bgra8888, SKAlphaType.Premul));
                var result = codec.GetPixels(full.Info, full.GetPixels());
                if (result != SKCodecResult.Success && result != SKCodecResult.IncompleteInput) { full.Dispose(); return null; }
                if (sample == 1) return new Bitmap(full);
                var small = Bitmap.NewSk(w, h);
                full.ScalePixels(small, new SKSamplingOptions(SKFilterMode.Linear));
                full.Dispose();
                return new Bitmap(small);
            }
        }
    }
}
