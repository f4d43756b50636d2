// Stand-in for Mono.Android's ImageView and ImageButton: they keep the drawable, bitmap or resource they show.
using Android.Content;
using Android.Util;

namespace Android.Widget
{
	public partial class ImageView
	{
		int _resource;

		public ImageView(Context context) : base(context) { }
		public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		public global::Android.Graphics.Drawables.Drawable Drawable { get; private set; }

		public virtual void SetImageDrawable(global::Android.Graphics.Drawables.Drawable drawable)
		{
			CheckThread();
			Drawable = drawable;
			_resource = drawable is global::Android.Graphics.Drawables.ResourceDrawable r ? r.ResourceId : 0;
		}

		public virtual void SetImageResource(int resId)
		{
			CheckThread();
			_resource = resId;
			Drawable = resId == 0 ? null : new global::Android.Graphics.Drawables.ResourceDrawable(resId);
		}

		public virtual void SetImageBitmap(global::Android.Graphics.Bitmap bm)
		{
			CheckThread();
			_resource = 0;
			Drawable = bm == null ? null : new global::Android.Graphics.Drawables.BitmapDrawable(bm);
		}

		/// <summary>
		/// The scale type is ignored in this stub, unlike Android, where it changes how the image
		/// is fitted into the view.
		/// </summary>
		public void SetScaleType(ScaleType scaleType) { }
		public global::Android.Graphics.Matrix ImageMatrix { get; set; }

		public sealed class ScaleType : global::Java.Lang.Object
		{
			ScaleType() { }
			public static readonly ScaleType CenterCrop = new ScaleType();
			public static readonly ScaleType CenterInside = new ScaleType();
			public static readonly ScaleType Matrix = new ScaleType();
		}

		internal override string DumpState()
		{
			string s = base.DumpState();
			if (_resource != 0) s += " src=" + global::Android.Content.Res.ResourceTable.NameOf(_resource);
			else if (Drawable is global::Android.Graphics.Drawables.BitmapDrawable) s += " src=bitmap";
			return s;
		}
	}

	public partial class ImageButton
	{
		public ImageButton(Context context) : base(context) { Clickable = true; }
		public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
		public ImageButton(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { Clickable = true; }
	}
}
