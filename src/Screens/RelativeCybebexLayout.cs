/*
 * A RelativeLayout whose horizontal position can be read and set as a fraction of the screen
 * width. The getter and setter are exported to Java under the names "getXFraction" and
 * "setXFraction", so Android property animators can find them by name and slide the layout by
 * whole screen widths.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using Java.Interop;


namespace Cybebex.Screens
{
	internal class RelativeCybebexLayout : RelativeLayout
	{
		public RelativeCybebexLayout(Android.Content.Context context) : base (context)
        {
		}

		public RelativeCybebexLayout(Android.Content.Context context, IAttributeSet attrs) : base (context, attrs)
        {
		}

		public RelativeCybebexLayout(Android.Content.Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
        {
		}

		[Export("setXFraction")]
		public void setXFraction(float xFraction) {
			int width = Resources.DisplayMetrics.WidthPixels;
			// With a screen 1080 pixels wide, 0.5 gives x = 540. While the width is not positive,
			// the layout is parked far off to the left at -9999.
			var x = width > 0 ? (xFraction * width) : -9999;
			this.SetX (x);
		}

		[Export("getXFraction")]
		public float getXFraction() {
			// Returns the reverse of the setter: x = 540 on a 1080-pixel screen gives 0.5.
			return this.GetX() / Resources.DisplayMetrics.WidthPixels;
		}


		int ConvertPixelsToDp( float pixelValue )
		{
			// Divides by density and truncates, so 300 pixels at density 2 gives 150 dp.
			return (int)(pixelValue / Resources.DisplayMetrics.Density);
		}

	}
}
