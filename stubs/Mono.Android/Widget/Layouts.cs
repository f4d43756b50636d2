// Stand-in for Mono.Android's layouts (LinearLayout, RelativeLayout, FrameLayout) and scroll views,
// with their LayoutParams.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public enum Orientation { Horizontal = 0, Vertical = 1 }

	[System.Flags]
	public enum ShowDividers { None = 0, Middle = 2 }

	public enum LayoutRules { AlignParentBottom = 12 }

	public partial class LinearLayout
	{
		public LinearLayout(Context context) : base(context) { }
		public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public LinearLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		public Orientation Orientation { get; set; }
		internal override bool StacksVertically { get { return Orientation == Orientation.Vertical; } }
		internal override bool StacksHorizontally { get { return Orientation == Orientation.Horizontal; } }
		public ShowDividers ShowDividers { get; set; }
		/// <summary>
		/// Gravity and divider drawable are ignored here, unlike Android, where they change child
		/// placement and drawing.
		/// </summary>
		public void SetGravity(GravityFlags gravity) { }
		public void SetDividerDrawable(global::Android.Graphics.Drawables.Drawable divider) { }

		public new class LayoutParams : ViewGroup.MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public float Weight { get; set; }
			public GravityFlags Gravity { get; set; }
		}
	}

	public partial class RelativeLayout
	{
		public RelativeLayout(Context context) : base(context) { }
		public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public RelativeLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		public new class LayoutParams : ViewGroup.MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			/// <summary>
			/// Rules are dropped here, unlike Android, where they place the child.
			/// </summary>
			public void AddRule(LayoutRules verb) { }
		}
	}

	public partial class FrameLayout
	{
		public FrameLayout(Context context) : base(context) { }
		public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public FrameLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		public new class LayoutParams : ViewGroup.MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
		}
	}

	public partial class ScrollView
	{
		public ScrollView(Context context) : base(context) { }
		public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ScrollView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		/// <summary>
		/// Android animates this scroll; this stub, like the horizontal one below, jumps straight
		/// there.
		/// </summary>
		public void SmoothScrollTo(int x, int y) { CheckThread(); ScrollTo(x, y); }
		internal override bool ScrollsVertically { get { return true; } }
	}

	public partial class HorizontalScrollView
	{
		public HorizontalScrollView(Context context) : base(context) { }
		public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public HorizontalScrollView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		public void SmoothScrollTo(int x, int y) { CheckThread(); ScrollTo(x, y); }
	}
}
