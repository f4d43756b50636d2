/*
 * Copies the bitmap's pixels into an int array, blurs them with _blurLines, and writes them into a
 * new ARGB_8888 bitmap of the same size; with a radius of 0 or less, the copy is returned
 * unblurred. Each pass blurs rows from pixels into buffer, then columns from buffer back into
 * pixels. Both arrays of w*h ints are therefore needed, and the result always ends up in pixels.
 */
using System;
using Android.Graphics;

namespace Cybebex.Utils
{
    /// <summary>Blurs a bitmap: a box blur of the given radius, run horizontally then vertically, twice.</summary>
    public class StackBlur
    {
        public StackBlur()
        {
        }

        public Bitmap GetBlurredBitmap(Bitmap source, int radius)
        {
            int w = source.Width;
            int h = source.Height;
            int[] pixels = new int[w * h];
            source.GetPixels(pixels, 0, w, 0, 0, w, h);

            if (radius > 0)
            {
                int[] buffer = new int[w * h];
                for (int pass = 0; pass < 2; pass++)
                {
                    _blurLines(pixels, buffer, w, h, 1, w, radius);
                    _blurLines(buffer, pixels, h, w, w, 1, radius);
                }
            }

            Bitmap result = Bitmap.CreateBitmap(w, h, Bitmap.Config.Argb8888);
            result.SetPixels(pixels, 0, w, 0, 0, w, h);
            return result;
        }

        // Blurs 'count' lines of 'length' pixels: pixel i of line j is at j*lineStep + i*step.
        private static void _blurLines(int[] src, int[] dst, int length, int count, int step, int lineStep, int radius)
        {
            for (int line = 0; line < count; line++)
            {
                int start = line * lineStep;
                int a = 0, r = 0, g = 0, b = 0;
                // Seeds the window for pixel 0: with radius 2, the indices -2..2 clamp to
                // 0,0,0,1,2, so edge pixels weigh more.
                for (int k = -radius; k <= radius; k++)
                {
                    int p = src[start + _clamp(k, length) * step];
                    a += (p >> 24) & 0xff; r += (p >> 16) & 0xff; g += (p >> 8) & 0xff; b += p & 0xff;
                }
                int size = radius * 2 + 1;
                for (int i = 0; i < length; i++)
                {
                    // Each channel sum is divided by the window size with truncation; for example,
                    // five reds adding up to 1002 give 200.
                    dst[start + i * step] = ((a / size) << 24) | ((r / size) << 16) | ((g / size) << 8) | (b / size);
                    // Slides the window one step: pixel i-radius leaves and pixel i+radius+1
                    // enters, both clamped to the line.
                    int pOut = src[start + _clamp(i - radius, length) * step];
                    int pIn = src[start + _clamp(i + radius + 1, length) * step];
                    a += ((pIn >> 24) & 0xff) - ((pOut >> 24) & 0xff);
                    r += ((pIn >> 16) & 0xff) - ((pOut >> 16) & 0xff);
                    g += ((pIn >> 8) & 0xff) - ((pOut >> 8) & 0xff);
                    b += (pIn & 0xff) - (pOut & 0xff);
                }
            }
        }

        private static int _clamp(int i, int length)
        {
            return i < 0 ? 0 : (i >= length ? length - 1 : i);
        }
    }
}
