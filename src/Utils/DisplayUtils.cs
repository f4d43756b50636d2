/*
 * Converts dp values to pixels and blurs bitmaps away from the calling thread.
 */
using Android.Content;
using Android.Graphics;
using System;
using System.Threading.Tasks;

namespace Cybebex.Utils
{
    public static class DisplayUtils
    {

        /// <summary>
        /// Truncates toward zero: 3 dp at density 1.5 gives 4.5, which is returned as 4.
        /// </summary>
        public static int DpToPx(Context context, double dpValue)
        {
            float density = context.Resources.DisplayMetrics.Density;

            return (int)(dpValue * density);
        }

        private static StackBlur _stackBlur = new StackBlur();
        /// <summary>
        /// Runs on the thread pool, and every call shares one StackBlur instance.
        /// </summary>
        public static async Task<Bitmap> GetBlurryResizedImageAsync(Bitmap bitmap, int blurRadius)
        {
            return await Task.Run(() => 
            { return _stackBlur.GetBlurredBitmap(bitmap, blurRadius); });
        }
    }
}
