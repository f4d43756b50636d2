// Stand-in for Mono.Android's Android.Views.ViewGroup: children, layout params, touch interception;
// children added to an attached group are attached (and measured on the fixed screen) at once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Content;
using Android.Util;

namespace Android.Views
{
	public abstract partial class ViewGroup : IViewParent
	{
		readonly List<View> _children = new List<View>();

		public ViewGroup(Context context) : base(context) { }
		public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ViewGroup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		public int ChildCount { get { return _children.Count; } }
		public View GetChildAt(int index) { return index >= 0 && index < _children.Count ? _children[index] : null; }

		public virtual void AddView(View child) { AddView(child, -1); }
		public virtual void AddView(View child, int index) { AddView(child, index, child.LayoutParameters ?? GenerateDefaultLayoutParams()); }
		public virtual void AddView(View child, LayoutParams @params) { AddView(child, -1, @params); }

		public virtual void AddView(View child, int index, LayoutParams @params)
		{
			CheckThread();
			if (child.Parent != null)
				throw new System.InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
			child.SetLayoutParamsQuiet(@params);
			if (index < 0 || index > _children.Count) _children.Add(child);
			else _children.Insert(index, child);
			child.Parent = this;
			if (IsAttachedToWindow) child.AttachToWindow();
		}

		public virtual void RemoveView(View view)
		{
			int i = _children.IndexOf(view);
			if (i >= 0) RemoveViewAt(i);
		}

		void RemoveViewAt(int index)
		{
			CheckThread();
			var v = _children[index];
			_children.RemoveAt(index);
			v.Parent = null;
			v.DetachFromWindow();
			RequestLayout();
		}

		public virtual void RemoveAllViews()
		{
			while (_children.Count > 0) RemoveViewAt(_children.Count - 1);
		}

		internal void MoveToFront(View child)
		{
			if (_children.Remove(child)) _children.Add(child);
		}

		LayoutParams GenerateDefaultLayoutParams() { return new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent); }

		/// <summary>
		/// The flag is ignored here, unlike Android, which stores it for drawing.
		/// </summary>
		public void SetClipToPadding(bool clipToPadding) { }

		internal override void DispatchAttached()
		{
			base.DispatchAttached();
			foreach (var c in _children.ToArray())
				if (!c.IsAttachedToWindow && c.Parent == this) c.DispatchAttached();
		}

		internal override void DispatchDetached()
		{
			foreach (var c in _children.ToArray())
				if (c.IsAttachedToWindow && c.Parent == this) c.DispatchDetached();
			base.DispatchDetached();
		}

		// Children one below the other (vertical LinearLayout, ListView) or side by side, else stacked.
		internal virtual bool StacksVertically { get { return false; } }
		internal virtual bool StacksHorizontally { get { return false; } }
		internal virtual bool ScrollsVertically { get { return false; } }

		/// <summary>
		/// Android's ViewGroup leaves measuring to its subclasses; here every group sums or maxes
		/// its children's sizes and is never narrower than 480 px unless the width spec is Exactly
		/// or an AtMost below 480.
		/// </summary>
		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			int heightForChildren = ScrollsVertically ? MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified) : heightMeasureSpec;
			int contentW = 0, contentH = 0;
			foreach (var c in _children.ToArray())
			{
				if (c.Visibility == ViewStates.Gone) continue;
				var lp = c.LayoutParameters;
				var m = lp as MarginLayoutParams;
				c.Measure(ChildSpec(lp?.Width ?? LayoutParams.MatchParent, widthMeasureSpec), ChildSpec(lp?.Height ?? LayoutParams.WrapContent, heightForChildren));
				int w = c.MeasuredWidth + (m != null ? m.LeftMargin + m.RightMargin : 0);
				int h = c.MeasuredHeight + (m != null ? m.TopMargin + m.BottomMargin : 0);
				contentW = StacksHorizontally ? contentW + w : Math.Max(contentW, w);
				contentH = StacksVertically ? contentH + h : Math.Max(contentH, h);
			}
			SetMeasuredDimension(ResolveSize(Math.Max(contentW, ScreenWidth), widthMeasureSpec), ResolveSize(contentH, heightMeasureSpec));
		}

		/// <summary>
		/// OnLayout is abstract in Android's ViewGroup; here every group places children from its
		/// own top left at their measured size, advancing only along the axis it stacks on, so a
		/// plain group piles them at the top left, offset only by margins.
		/// </summary>
		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			int x = 0, y = 0;
			foreach (var c in _children.ToArray())
			{
				if (c.Visibility == ViewStates.Gone) continue;
				var m = c.LayoutParameters as MarginLayoutParams;
				int left = x + (m?.LeftMargin ?? 0), top = y + (m?.TopMargin ?? 0);
				c.Layout(left, top, left + c.MeasuredWidth, top + c.MeasuredHeight);
				if (StacksVertically) y = top + c.MeasuredHeight + (m?.BottomMargin ?? 0);
				if (StacksHorizontally) x = left + c.MeasuredWidth + (m?.RightMargin ?? 0);
			}
		}

		internal override IList<View> ChildrenOnScreen() { return _children.Where(c => !c.SlidOut).ToArray(); }

		internal override View FindViewTraversal(int id)
		{
			if (id == Id) return this;
			foreach (var c in _children)
			{
				var v = c.FindViewTraversal(id);
				if (v != null) return v;
			}
			return null;
		}

		public virtual bool OnInterceptTouchEvent(MotionEvent ev) { return false; }

		public override bool DispatchTouchEvent(MotionEvent e)
		{
			if (!OnInterceptTouchEvent(e))
			{
				// the touch goes to the children on screen whose box holds it, topmost first, in their coordinates
				var children = ChildrenOnScreen();
				for (int i = children.Count - 1; i >= 0; i--)
				{
					var c = children[i];
					float x = e.GetX() + ScrollX - c.GetX(), y = e.GetY() + ScrollY - c.GetY();
					if (c.Visibility == ViewStates.Visible && x >= 0 && y >= 0 && x < c.Width && y < c.Height
						&& c.DispatchTouchEvent(MotionEvent.Obtain(0, 0, e.Action, x, y, 0))) return true;
				}
			}
			return base.DispatchTouchEvent(e);
		}

		internal override void DumpChildren(StringBuilder sb, int depth)
		{
			foreach (var c in ChildrenOnScreen()) c.Dump(sb, depth);
		}

		public partial class LayoutParams : global::Java.Lang.Object
		{
			public const int FillParent = -1, MatchParent = -1, WrapContent = -2;
			public LayoutParams(int width, int height) { Width = width; Height = height; }
			public int Width { get; set; }
			public int Height { get; set; }
		}

		public partial class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height) { }
			public int LeftMargin { get; set; }
			internal int TopMargin;
			public int RightMargin { get; set; }
			internal int BottomMargin;
			public void SetMargins(int left, int top, int right, int bottom)
			{
				LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom;
			}
		}
	}

	public partial class View
	{
		internal void SetLayoutParamsQuiet(ViewGroup.LayoutParams p) { _layoutParams = p; }
	}
}
