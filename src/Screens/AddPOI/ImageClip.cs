/*
 * A transparent overlay that darkens the whole view except a centred rectangle with ClipSize's
 * aspect ratio, marking the area a photo will be cropped to. Each OnDraw recomputes that rectangle
 * from the canvas size and stores it in Size and Position, which other code reads to map the crop
 * onto an image. Until the first draw, both are zero.
 */
using Android.Runtime;
using Java.Lang;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;


namespace Cybebex.Screens.AddPOI
{
    public class ImageClip : View
    {
        private PointF _size = new PointF(0, 0);
        private PointF _position = new PointF(0,0);

        /// <summary>
        /// Half-transparent black used for the darkened area; alpha 150 out of 255.
        /// </summary>
        private Paint paint = new Paint();

        /// <summary>
        /// Only the ratio of ClipSize affects the result: the density multiplier cancels out when
        /// the size is scaled to the view.
        /// </summary>
        public Point ClipSize = new Point(320, 240);

        public ImageClip(Context context) : base(context)
        {
            SetBackgroundColor(Color.Transparent);
            // With a fully transparent background, only the darkened path drawn in OnDraw is
            // visible.
            Background.SetAlpha(0);
            paint.SetARGB(150, 0, 0, 0);
        }

        public ImageClip(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            SetBackgroundColor(Color.Transparent);
            Background.SetAlpha(0);
            paint.SetARGB(150, 0, 0, 0);
        }

        public ImageClip(Context context, IAttributeSet attrs, int style)
            : base(context, attrs, style)
        {
            SetBackgroundColor(Color.Transparent);
            Background.SetAlpha(0);
            paint.SetARGB(150, 0, 0, 0);
        }

        protected override void OnDraw(Canvas canvas) 
        {
            base.OnDraw(canvas);

            // Worked example: with ClipSize 320x240, density 3 and a 1080x1920 view, the target is
            // 960x720 with ratio 1.333 and the view ratio is 0.5625. The target is wider, so the
            // width scale 1.125 is chosen, giving a 1080x810 rectangle at x 0, y 555.
            float pixelTargetWidth = ClipSize.X * Resources.DisplayMetrics.Density;
            float pixelTargetHeight = ClipSize.Y * Resources.DisplayMetrics.Density;

            float viewWidth = canvas.Width;
            float viewHeight  = canvas.Height;

            // The scale Factors.
            var widthScale = viewWidth / pixelTargetWidth;
            var heightScale = viewHeight / pixelTargetHeight;

            // The target proportion.
            var targetRatio = pixelTargetWidth / pixelTargetHeight;
            var viewRatio = viewWidth / viewHeight;

            // The selected scale.
            var finalScaleFactor = (targetRatio >= viewRatio) ? widthScale : heightScale;
            
            // The final size of the crop.
            var finalWidth = pixelTargetWidth * finalScaleFactor;
            var finalHeight = pixelTargetHeight * finalScaleFactor;

            // The crop Position.
            var finalX = (viewWidth - finalWidth) / 2.0f;
            var finalY = (viewHeight - finalHeight) / 2.0f;

            _size = new PointF(finalWidth, finalHeight);
            _position = new PointF(finalX, finalY);

            // The outer rectangle covers the whole view and the inner one is the crop area; with
            // even-odd fill, points inside both are left unfilled, so the crop area stays clear.
            var path = new Path();
            path.MoveTo(0, 0);
            path.LineTo(viewWidth, 0);
            path.LineTo(viewWidth, viewHeight);
            path.LineTo(0, viewHeight);
            path.Close();

            path.MoveTo(finalX, finalY);
            path.LineTo(finalX + finalWidth, finalY);
            path.LineTo(finalX + finalWidth, finalY + finalHeight);
            path.LineTo(finalX, finalY + finalHeight);
            path.Close();

            path.SetFillType(Android.Graphics.Path.FillType.EvenOdd);

            canvas.DrawPath(path, paint);
        }

        public Android.Graphics.PointF Size 
        {
            get { return _size; }
        }

        public Android.Graphics.PointF Position 
        {
            get { return _position; }
        }

        /// <summary>
        /// The base disposal runs first; then the Java-backed points and paint are released and set
        /// to null so they are not disposed twice.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                if (_size != null)
                {
                    _size.Dispose();
                    _size = null;
                }

                if (_position != null)
                {
                    _position.Dispose();
                    _position = null;
                }

                if (paint != null)
                {
                    paint.Dispose();
                    paint = null;
                }
            }
        }
    }
}
