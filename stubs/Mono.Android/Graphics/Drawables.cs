// Stand-in for Mono.Android's Android.Graphics.Drawables: Drawable, BitmapDrawable, ColorDrawable, and
// ResourceDrawable, the stand-in's drawable for a resource id (no image files here: the id is enough).
namespace Android.Graphics.Drawables
{
    public abstract partial class Drawable
    {
        // Nothing is drawn: alpha and bounds change nothing.
        public virtual void SetAlpha(int alpha) { }

        public void SetBounds(int left, int top, int right, int bottom) { }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
        public BitmapDrawable(global::Android.Content.Res.Resources res, Bitmap bitmap) { Bitmap = bitmap; }

        public Bitmap Bitmap { get; private set; }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }
        public ColorDrawable(int color) { Color = new Color(color); }

        public Color Color { get; private set; }
    }

    public class ResourceDrawable : Drawable
    {
        public ResourceDrawable(int resourceId) { ResourceId = resourceId; }

        public int ResourceId { get; private set; }
    }
}
