using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Cybebex.Screens.AddPOI
{
    /// <summary>
    /// An image that can be moved and zoomed (double tap) inside its view (after matabii's
    /// ScaleImageView); the image always covers the SafeZone clip.
    /// </summary>
    public class ScaleImageView : ImageView
    {
        /// <summary>
        /// Double tap zooms to this multiple of the fitting scale.
        /// </summary>
        private const float MAX_ZOOM = 3f;

        private Matrix _matrix = new Matrix();
        private float[] _values = new float[9];
        /// <summary>
        /// Smallest scale at which the image still covers the zone. Moves never take the image
        /// below it.
        /// </summary>
        private float _minScale = 1f;
        private float _scale = 1f;
        private int _imageWidth;
        private int _imageHeight;
        private float _lastX;
        private float _lastY;
        private GestureDetector _detector;

        public ScaleImageView(Context context) : base(context)
        {
            Initialize(context);
        }

        public ScaleImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            // The Matrix scale type is what makes the view draw through ImageMatrix.
            SetScaleType(ScaleType.Matrix);
            _detector = new GestureDetector(context, new ScaleImageViewGestureDetector(this));
        }

        public ImageClip SafeZone { get; set; }

        /// <summary>The matrix placing the image in the view (values [2], [5] are its translation).</summary>
        public Matrix Capture
        {
            get { return _matrix; }
        }

        /// <summary>The image's size once scaled.</summary>
        public PointF ImageScaledSize
        {
            // ImageEditionDialog divides the bitmap width by this to map screen pixels back to
            // bitmap pixels.
            get { return new PointF(_imageWidth * _scale, _imageHeight * _scale); }
        }

        public override void SetImageBitmap(Bitmap bm)
        {
            base.SetImageBitmap(bm);
            // A null bitmap gives a size of 0, which turns _fit into a no-op.
            _imageWidth = bm != null ? bm.Width : 0;
            _imageHeight = bm != null ? bm.Height : 0;
            _fit();
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            // after this layout, once the clip has been drawn and knows its size
            Post(_fit);
        }

        // Smallest scale at which the image covers the clip (or the view), centred.
        private void _fit()
        {
            // Before layout, or with no image, there is nothing to fit, and this also avoids
            // dividing by zero.
            if (_imageWidth == 0 || _imageHeight == 0 || Width == 0 || Height == 0)
                return;
            RectF zone = _zone();
            // The larger ratio makes both sides cover the zone. Example: zone 320x240 and image
            // 768x1024 give max(0.417, 0.234) = 0.417, so the width fits exactly and the height
            // overflows.
            _minScale = Math.Max(zone.Width() / _imageWidth, zone.Height() / _imageHeight);
            _scale = _minScale;
            _matrix.Reset();
            _matrix.PostScale(_scale, _scale);
            // Centred in the whole view, not the zone. Cutting then pulls the image back over the
            // zone if needed.
            _matrix.PostTranslate((Width - _imageWidth * _scale) / 2f, (Height - _imageHeight * _scale) / 2f);
            Cutting();
        }

        private RectF _zone()
        {
            // Until the clip has a measured size, the whole view acts as the zone.
            if (SafeZone != null && SafeZone.Size.X > 0)
                return new RectF(SafeZone.Position.X, SafeZone.Position.Y, SafeZone.Position.X + SafeZone.Size.X, SafeZone.Position.Y + SafeZone.Size.Y);
            return new RectF(0, 0, Width, Height);
        }

        /// <summary>Zooms to the maximum around (x, y), or back to the fitting scale when zoomed in.</summary>
        public void MaxZoomTo(int x, int y)
        {
            // Toggles between the fitting scale and MAX_ZOOM times it, so a second double tap
            // zooms back out.
            float target = _scale > _minScale ? _minScale : _minScale * MAX_ZOOM;
            float factor = target / _scale;
            _matrix.PostScale(factor, factor, x, y);
            _scale = target;
        }

        /// <summary>Moves the image back so that it covers the clip.</summary>
        public void Cutting()
        {
            RectF zone = _zone();
            _matrix.GetValues(_values);
            float x = _values[2];
            float y = _values[5];
            float w = _imageWidth * _scale;
            float h = _imageHeight * _scale;
            // The scaled image is at least as large as the zone, so at most one edge can leave it
            // on each axis. That edge is shifted back to the zone's border.
            float dx = x > zone.Left ? zone.Left - x : (x + w < zone.Right ? zone.Right - (x + w) : 0);
            float dy = y > zone.Top ? zone.Top - y : (y + h < zone.Bottom ? zone.Bottom - (y + h) : 0);
            _matrix.PostTranslate(dx, dy);
            ImageMatrix = _matrix;
            Invalidate();
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // When the detector consumes an event, the last point is reset so the next Move delta
            // starts from this position.
            if (_detector.OnTouchEvent(e))
            {
                _lastX = e.GetX();
                _lastY = e.GetY();
            }
            if (e.Action == MotionEventActions.Move)
            {
                _matrix.PostTranslate(e.GetX() - _lastX, e.GetY() - _lastY);
                _lastX = e.GetX();
                _lastY = e.GetY();
                Cutting();
            }
            // Always claims the event so the view keeps receiving the rest of the gesture.
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _detector != null)
            {
                _detector.Dispose();
                _detector = null;
            }
            base.Dispose(disposing);
        }
    }
}
