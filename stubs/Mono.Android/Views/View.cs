// Stand-in for Mono.Android's Android.Views.View: a node of the view tree with id, visibility, enabled
// state, click and touch events, a fixed-size measure/layout pass once attached, and the dump/lookup
// members the device stand-in uses (IdName, Dump, Descendants, PerformClick).
using System;
using System.Collections.Generic;
using System.Text;
using Android.Content;
using Android.Util;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

	public interface IViewParent : global::Android.Runtime.IJavaObject { }

	public partial class View
	{
		internal const int ScreenWidth = 480, ScreenHeight = 800;

		readonly Context _context;
		int _id = -1;
		ViewStates _visibility = ViewStates.Visible;
		bool _enabled = true, _clickable, _selected;
		float _alpha = 1f, _translationX, _translationY, _scaleX = 1f, _scaleY = 1f;
		ViewGroup.LayoutParams _layoutParams;
		IOnTouchListener _touchListener;
		int _left, _top, _right, _bottom;
		int _measuredWidth, _measuredHeight;
		global::Android.Graphics.Drawables.Drawable _background;

		public View(Context context) { _context = context; }
		/// <summary>
		/// The attribute set and style are ignored here, so nothing set in layout XML (id,
		/// visibility, padding and so on) reaches the view, unlike Android's constructors, which
		/// read them.
		/// </summary>
		public View(Context context, IAttributeSet attrs) : this(context) { }
		public View(Context context, IAttributeSet attrs, int defStyle) : this(context) { }

		public Context Context { get { return _context; } }
		public global::Android.Content.Res.Resources Resources { get { return _context != null ? _context.Resources : global::Android.Content.Res.Resources.System; } }

		// Views change only on the UI thread once they are shown, as on a phone.
		protected internal void CheckThread()
		{
			if (IsAttachedToWindow) global::Android.OS.Looper.CheckMainThread();
		}

		public virtual int Id { get { return _id; } set { _id = value; } }
		public global::Java.Lang.Object Tag { get; set; }

		public IViewParent Parent { get; internal set; }

		public View RootView
		{
			get
			{
				View v = this;
				while (v.Parent is View p) v = p;
				return v;
			}
		}

		/// <summary>
		/// Always null in this stub, even while attached; on Android the token is non-null once the
		/// view is attached to a window.
		/// </summary>
		public global::Android.OS.IBinder WindowToken { get { return null; } }

		public ViewStates Visibility
		{
			get { return _visibility; }
			set
			{
				if (_visibility == value) return;
				CheckThread();
				_visibility = value;
				RequestLayout();
			}
		}

		public bool IsShown
		{
			get
			{
				View v = this;
				while (true)
				{
					if (v._visibility != ViewStates.Visible) return false;
					if (v.Parent == null) return v.IsAttachedToWindow;
					v = v.Parent as View;
					if (v == null) return true;
				}
			}
		}

		public virtual bool Enabled { get { return _enabled; } set { CheckThread(); _enabled = value; } }
		public bool Clickable { get { return _clickable; } set { _clickable = value; } }
		public virtual bool Selected { get { return _selected; } set { CheckThread(); _selected = value; } }
		public bool DrawingCacheEnabled { get; set; }
		public bool HorizontalScrollBarEnabled { get; set; } = true;

		public float Alpha { get { return _alpha; } set { CheckThread(); _alpha = value; } }
		public float TranslationX { get { return _translationX; } set { CheckThread(); _translationX = value; } }
		public float TranslationY { get { return _translationY; } set { CheckThread(); _translationY = value; } }
		public float ScaleX { get { return _scaleX; } set { CheckThread(); _scaleX = value; } }
		public float ScaleY { get { return _scaleY; } set { CheckThread(); _scaleY = value; } }
		public float GetX() { return _left + _translationX; }
		public float GetY() { return _top + _translationY; }
		public void SetX(float x) { TranslationX = x - _left; }
		public void SetY(float y) { TranslationY = y - _top; }

		public int Width { get { return _right - _left; } }
		public int Height { get { return _bottom - _top; } }
		public int MeasuredWidth { get { return _measuredWidth; } }
		public int MeasuredHeight { get { return _measuredHeight; } }
		int _scrollX, _scrollY;
		internal int ScrollX { get { return _scrollX; } }
		internal int ScrollY { get { return _scrollY; } }

		public void SetPadding(int left, int top, int right, int bottom) { CheckThread(); }

		public virtual ViewGroup.LayoutParams LayoutParameters
		{
			get { return _layoutParams; }
			set
			{
				CheckThread();
				_layoutParams = value;
				RequestLayout();
			}
		}

		// --- background ---
		public global::Android.Graphics.Drawables.Drawable Background { get { return _background; } set { SetBackgroundDrawable(value); } }
		public void SetBackgroundDrawable(global::Android.Graphics.Drawables.Drawable d) { CheckThread(); _background = d; }
		public void SetBackgroundResource(int resid) { SetBackgroundDrawable(resid == 0 ? null : new global::Android.Graphics.Drawables.ResourceDrawable(resid)); }
		public virtual void SetBackgroundColor(global::Android.Graphics.Color color) { SetBackgroundDrawable(new global::Android.Graphics.Drawables.ColorDrawable(color)); }

		// --- attach, measure and layout on the fixed screen ---
		public bool IsAttachedToWindow { get; private set; }

		// Shows this view as the root of a window (or attaches it below an attached parent).
		public void AttachToWindow()
		{
			if (IsAttachedToWindow) return;
			DispatchAttached();
			RequestLayout();
			var runs = _attachRuns.ToArray();
			_attachRuns.Clear();
			foreach (var run in runs) Post(run);
		}

		public void DetachFromWindow()
		{
			if (!IsAttachedToWindow) return;
			DispatchDetached();
		}

		internal virtual void DispatchAttached()
		{
			IsAttachedToWindow = true;
			OnAttachedToWindow();
			if (_runQueue != null) _attachRuns.AddRange(_runQueue);
			_runQueue = null;
		}

		internal virtual void DispatchDetached()
		{
			IsAttachedToWindow = false;
			OnDetachedFromWindow();
		}

		protected virtual void OnAttachedToWindow() { }
		protected virtual void OnDetachedFromWindow() { }

		// A layout pass of the whole window runs after the current UI work, once for many requests.
		bool _layoutPosted;

		public virtual void RequestLayout()
		{
			if (!IsAttachedToWindow) return;
			var root = RootView;
			if (root._layoutPosted) return;
			root._layoutPosted = true;
			root.Post(() =>
			{
				root._layoutPosted = false;
				if (!root.IsAttachedToWindow) return;
				root.Measure(MeasureSpec.MakeMeasureSpec(ScreenWidth, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(ScreenHeight, MeasureSpecMode.Exactly));
				root.Layout(0, 0, root._measuredWidth, root._measuredHeight);
				// then the window is drawn (views that size themselves in OnDraw need it)
				using (var frame = global::Android.Graphics.Bitmap.CreateBitmap(root._measuredWidth, root._measuredHeight, global::Android.Graphics.Bitmap.Config.Argb8888))
				using (var canvas = new global::Android.Graphics.Canvas(frame)) root.Draw(canvas);
			});
		}

		// The measure spec a parent gives a child for one dimension.
		internal static int ChildSpec(int size, int parentSpec)
		{
			int parentSize = MeasureSpec.GetSize(parentSpec);
			var mode = MeasureSpec.GetMode(parentSpec);
			if (size >= 0) return MeasureSpec.MakeMeasureSpec(size, MeasureSpecMode.Exactly);
			if (mode == MeasureSpecMode.Unspecified) return MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
			if (size == ViewGroup.LayoutParams.MatchParent && mode == MeasureSpecMode.Exactly) return MeasureSpec.MakeMeasureSpec(parentSize, MeasureSpecMode.Exactly);
			return MeasureSpec.MakeMeasureSpec(parentSize, MeasureSpecMode.AtMost);
		}

		public void Measure(int widthMeasureSpec, int heightMeasureSpec) { OnMeasure(widthMeasureSpec, heightMeasureSpec); }

		// A view that is not a container is as wide as it may be and one line (48 px) high.
		internal const int LineHeight = 48;

		/// <summary>
		/// Unlike Android's default, which returns the spec size under both Exactly and AtMost, an
		/// AtMost spec here gives min(480, size) wide and min(48, size) high, and Unspecified gives
		/// 480 by 48.
		/// </summary>
		protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			SetMeasuredDimension(ResolveSize(ScreenWidth, widthMeasureSpec), ResolveSize(LineHeight, heightMeasureSpec));
		}

		internal static int ResolveSize(int content, int measureSpec)
		{
			int size = MeasureSpec.GetSize(measureSpec);
			switch (MeasureSpec.GetMode(measureSpec))
			{
				case MeasureSpecMode.Exactly: return size;
				case MeasureSpecMode.AtMost: return Math.Min(content, size);
				default: return content;
			}
		}

		protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
		{
			_measuredWidth = measuredWidth;
			_measuredHeight = measuredHeight;
		}

		public void Layout(int l, int t, int r, int b)
		{
			int oldW = Width, oldH = Height;
			bool changed = l != _left || t != _top || r != _right || b != _bottom;
			_left = l; _top = t; _right = r; _bottom = b;
			if (oldW != Width || oldH != Height) OnSizeChanged(Width, Height, oldW, oldH);
			OnLayout(changed, l, t, r, b);
		}

		protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
		protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
		protected virtual void OnDraw(global::Android.Graphics.Canvas canvas) { }

		/// <summary>
		/// Unlike Android's Draw, the background is not painted and every child draws into the same
		/// canvas with no translation or clip to its own box.
		/// </summary>
		public virtual void Draw(global::Android.Graphics.Canvas canvas)
		{
			if (_visibility != ViewStates.Visible) return;
			OnDraw(canvas);
			if (this is ViewGroup g)
				for (int i = 0; i < g.ChildCount; i++) g.GetChildAt(i).Draw(canvas);
		}

		protected virtual void OnScrollChanged(int l, int t, int oldl, int oldt) { }

		// Moved (by a translation, as slide animations do) wholly out of its parent's box: not on screen.
		internal bool SlidOut
		{
			get
			{
				if (_translationX == 0 && _translationY == 0) return false;
				var p = Parent as View;
				int pw = p != null ? p.Width : ScreenWidth, ph = p != null ? p.Height : ScreenHeight;
				float x = _left + _translationX, y = _top + _translationY;
				return x + Width <= 0 || y + Height <= 0 || x >= pw || y >= ph;
			}
		}

		/// <summary>
		/// Does nothing here; on Android it schedules a redraw of the view.
		/// </summary>
		public void Invalidate() { }
		public void BringToFront()
		{
			if (Parent is ViewGroup g) g.MoveToFront(this);
		}

		public void ScrollTo(int x, int y)
		{
			int ox = _scrollX, oy = _scrollY;
			_scrollX = x; _scrollY = y;
			if (ox != x || oy != y) OnScrollChanged(x, y, ox, oy);
		}

		/// <summary>
		/// Gives a new blank bitmap of the view's size (at least 1 by 1) on every call with nothing
		/// drawn into it, whereas Android returns the cached rendering of the view.
		/// </summary>
		public global::Android.Graphics.Bitmap GetDrawingCache(bool autoScale)
		{
			return global::Android.Graphics.Bitmap.CreateBitmap(Math.Max(1, Width), Math.Max(1, Height), global::Android.Graphics.Bitmap.Config.Argb8888);
		}

		// --- posting to the UI thread ---
		// Posted while the view is not attached, an action waits for it and runs after its first layout, as on Android.
		System.Collections.Generic.List<Action> _runQueue;
		static readonly System.Collections.Generic.List<Action> _attachRuns = new System.Collections.Generic.List<Action>();

		public bool Post(Action action)
		{
			if (IsAttachedToWindow) return new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper).Post(action);
			(_runQueue ?? (_runQueue = new System.Collections.Generic.List<Action>())).Add(action);
			return true;
		}
		public bool Post(global::Java.Lang.IRunnable action) { return Post(action.Run); }
		/// <summary>
		/// Unlike Post above, and unlike Android, a delayed action on a view that is not attached
		/// goes straight to the main looper instead of waiting for attachment.
		/// </summary>
		public bool PostDelayed(Action action, long delayMillis) { return new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper).PostDelayed(action, delayMillis); }

		// --- clicks and touches ---
		public interface IOnTouchListener : global::Android.Runtime.IJavaObject { bool OnTouch(View v, MotionEvent e); }

		EventHandler _click;
		public event EventHandler Click { add { _click += value; _clickable = true; } remove { _click -= value; } }

		public void SetOnTouchListener(IOnTouchListener l) { _touchListener = l; }

		/// <summary>
		/// Differs from Android, whose PerformClick calls the click handler whether or not the view
		/// is enabled: here a disabled view returns false without calling it.
		/// </summary>
		public virtual bool PerformClick()
		{
			global::Android.OS.Looper.CheckMainThread();
			if (!_enabled) return false;
			bool handled = false;
			if (_click != null) { _click(this, EventArgs.Empty); handled = true; }
			return handled;
		}

		public virtual bool DispatchTouchEvent(MotionEvent e)
		{
			if (_touchListener != null && _enabled && _touchListener.OnTouch(this, e)) return true;
			return OnTouchEvent(e);
		}

		public virtual bool OnTouchEvent(MotionEvent e)
		{
			if (!_clickable && _click == null) return false;
			if (e.Action == MotionEventActions.Up && _enabled) PerformClick();
			return true;
		}

		// --- lookup ---
		public View FindViewById(int id) { return FindViewTraversal(id); }
		public T FindViewById<T>(int id) where T : View { return (T)FindViewTraversal(id); }

		/// <summary>
		/// A view with no id keeps -1, so FindViewById(-1) returns the first such view in the
		/// traversal here, while Android returns null for that id.
		/// </summary>
		internal virtual View FindViewTraversal(int id) { return id == _id ? this : null; }

		// Name of the id in the app's Resource.Id class, or null.
		public string IdName { get { return _id > 0 ? global::Android.Content.Res.ResourceTable.NameOf(_id) : null; } }

		// The children that are on the screen (a pager shows only its current page).
		internal virtual IList<View> ChildrenOnScreen() { return Array.Empty<View>(); }

		// This view and every view below it that can be on screen, depth first.
		public IEnumerable<View> Descendants()
		{
			var stack = new Stack<View>();
			stack.Push(this);
			while (stack.Count > 0)
			{
				var v = stack.Pop();
				yield return v;
				var children = v.ChildrenOnScreen();
				for (int i = children.Count - 1; i >= 0; i--) stack.Push(children[i]);
			}
		}

		// One line per visible view that says something (an id, a text, a state); plain containers only
		// pass their children on.
		public virtual void Dump(StringBuilder sb, int depth)
		{
			if (_visibility != ViewStates.Visible) return;
			string text = DumpText();
			string state = DumpState();
			string idName = IdName;
			bool shows = idName != null || text != null || state.Length > 0;
			if (shows)
			{
				sb.Append(' ', depth * 2);
				if (idName != null) sb.Append('#').Append(idName).Append(' ');
				sb.Append(GetType().Name);
				if (text != null) sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
				sb.Append(state);
				sb.Append('\n');
			}
			DumpChildren(sb, shows ? depth + 1 : depth);
		}

		internal virtual string DumpText() { return null; }

		internal virtual string DumpState()
		{
			var s = new StringBuilder();
			if (!_enabled) s.Append(" [disabled]");
			if (_selected) s.Append(" [selected]");
			if (_background is global::Android.Graphics.Drawables.ResourceDrawable r)
				s.Append(" bg=").Append(global::Android.Content.Res.ResourceTable.NameOf(r.ResourceId));
			return s.ToString();
		}

		internal virtual void DumpChildren(StringBuilder sb, int depth) { }

		// --- animations ---
		global::Android.Views.Animations.Animation _animation;

		public void StartAnimation(global::Android.Views.Animations.Animation animation)
		{
			CheckThread();
			_animation = animation;
			animation?.RunOn(this);
		}

		public void ClearAnimation()
		{
			_animation?.Cancel();
			_animation = null;
		}

		public ViewPropertyAnimator Animate() { return new ViewPropertyAnimator(this); }

		public static class MeasureSpec
		{
			const int ModeShift = 30, ModeMask = 3 << ModeShift;
			public static int MakeMeasureSpec(int size, MeasureSpecMode mode) { return (size & ~ModeMask) | ((int)mode & ModeMask); }
			internal static MeasureSpecMode GetMode(int measureSpec) { return (MeasureSpecMode)(measureSpec & ModeMask); }
			public static int GetSize(int measureSpec) { return measureSpec & ~ModeMask; }
		}
	}

	public enum MeasureSpecMode { Unspecified = 0, Exactly = 1 << 30, AtMost = unchecked((int)(2u << 30)) }
}
