// Stand-in for the Android Support library's ViewPager and PagerAdapter (Android.Support.V4.View):
// the pager asks its adapter for the current page and its neighbours (OffscreenPageLimit), destroys the
// pages that leave that window, and tells page changes to its listener.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.View
{
	public abstract partial class PagerAdapter
	{
		public const int PositionNone = -2, POSITION_NONE = -2;
		internal const int PositionUnchanged = -1;
		readonly List<Action> _observers = new List<Action>();

		public abstract int Count { get; }

		public virtual global::Java.Lang.Object InstantiateItem(ViewGroup container, int position) { throw new NotSupportedException("Required method instantiateItem was not overridden"); }
		public virtual void DestroyItem(ViewGroup container, int position, global::Java.Lang.Object @object) { DestroyItem((global::Android.Views.View)container, position, @object); }
		public virtual void DestroyItem(global::Android.Views.View container, int position, global::Java.Lang.Object @object) { throw new NotSupportedException("Required method destroyItem was not overridden"); }
		public virtual void FinishUpdate(ViewGroup container) { }
		public abstract bool IsViewFromObject(global::Android.Views.View view, global::Java.Lang.Object @object);
		public virtual int GetItemPosition(global::Java.Lang.Object @object) { return PositionUnchanged; }

		public virtual void NotifyDataSetChanged()
		{
			foreach (var o in _observers.ToArray()) o();
		}

		internal void Observe(Action changed) { _observers.Add(changed); }
		internal void Unobserve(Action changed) { _observers.Remove(changed); }
	}

	public partial class ViewPager
	{
		PagerAdapter _adapter;
		int _current;
		int _offscreen = 1;
		bool _populatePosted;
		readonly SortedDictionary<int, global::Java.Lang.Object> _items = new SortedDictionary<int, global::Java.Lang.Object>();
		IOnPageChangeListener _listener;

		public ViewPager(Context context) : base(context) { }
		public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public interface IOnPageChangeListener : global::Android.Runtime.IJavaObject
		{
			void OnPageScrollStateChanged(int state);
			void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
			void OnPageSelected(int position);
		}

		public void SetOnPageChangeListener(IOnPageChangeListener listener) { _listener = listener; }

		/// <summary>
		/// This stub only stores the margin; the real ViewPager leaves that many pixels between
		/// pages.
		/// </summary>
		public int PageMargin { get; set; }

		public int OffscreenPageLimit
		{
			get { return _offscreen; }
			set
			{
				_offscreen = Math.Max(1, value);
				if (IsAttachedToWindow) Populate();
			}
		}

		public PagerAdapter Adapter
		{
			get { return _adapter; }
			set
			{
				CheckThread();
				if (_adapter != null)
				{
					_adapter.Unobserve(DataSetChanged);
					foreach (var kv in _items.ToList()) _adapter.DestroyItem(this, kv.Key, kv.Value);
					_adapter.FinishUpdate(this);
					_items.Clear();
				}
				_adapter = value;
				_current = 0;
				if (_adapter == null) return;
				_adapter.Observe(DataSetChanged);
				if (IsAttachedToWindow) Populate();
			}
		}

		public int CurrentItem
		{
			get { return _current; }
			set { SetCurrentItem(value, false); }
		}

		/// <summary>
		/// smoothScroll is ignored here and the page changes at once, where the real ViewPager
		/// animates the move when it is true; this stub never calls OnPageScrolled or
		/// OnPageScrollStateChanged.
		/// </summary>
		public void SetCurrentItem(int item, bool smoothScroll)
		{
			CheckThread();
			if (_adapter == null || _adapter.Count <= 0) return;
			item = Math.Max(0, Math.Min(item, _adapter.Count - 1));
			bool changed = item != _current;
			_current = item;
			if (IsAttachedToWindow) Populate();
			if (changed)
			{
				_listener?.OnPageSelected(item);
			}
		}

		// The pager takes the room it is given; each page fills it.
		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			// An unspecified mode gives the screen size here, where the real ViewPager measures to
			// 0 in that case.
			int w = MeasureSpec.GetMode(widthMeasureSpec) == MeasureSpecMode.Unspecified ? ScreenWidth : MeasureSpec.GetSize(widthMeasureSpec);
			int h = MeasureSpec.GetMode(heightMeasureSpec) == MeasureSpecMode.Unspecified ? ScreenHeight : MeasureSpec.GetSize(heightMeasureSpec);
			SetMeasuredDimension(w, h);
			for (int i = 0; i < ChildCount; i++)
				GetChildAt(i).Measure(MeasureSpec.MakeMeasureSpec(w, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(h, MeasureSpecMode.Exactly));
		}

		/// <summary>
		/// The stub takes the touch but never drags or flings to another page, unlike the real
		/// ViewPager; only SetCurrentItem moves it.
		/// </summary>
		public override bool OnTouchEvent(MotionEvent e) { return _adapter != null && _adapter.Count > 0; }

		/// <summary>
		/// Never intercepts, whereas the real ViewPager takes horizontal drags away from its pages.
		/// </summary>
		public override bool OnInterceptTouchEvent(MotionEvent ev) { return false; }

		// Pages come once the pager is on screen, after the current UI work (as on a layout pass).
		protected override void OnAttachedToWindow()
		{
			base.OnAttachedToWindow();
			if (_adapter != null && !_populatePosted)
			{
				_populatePosted = true;
				Post(() => { _populatePosted = false; if (IsAttachedToWindow) Populate(); });
			}
		}

		void DataSetChanged()
		{
			if (_adapter == null) return;
			foreach (var kv in _items.ToList())
			{
				int pos = _adapter.GetItemPosition(kv.Value);
				if (pos == PagerAdapter.PositionUnchanged) continue;
				_items.Remove(kv.Key);
				if (pos == PagerAdapter.PositionNone) _adapter.DestroyItem(this, kv.Key, kv.Value);
				else _items[pos] = kv.Value;
			}
			_adapter.FinishUpdate(this);
			if (_current >= _adapter.Count) _current = Math.Max(0, _adapter.Count - 1);
			if (IsAttachedToWindow) Populate();
		}

		void Populate()
		{
			if (_adapter == null) return;
			int count = _adapter.Count;
			int first = Math.Max(0, _current - _offscreen), last = Math.Min(count - 1, _current + _offscreen);
			foreach (var kv in _items.ToList())
				if (kv.Key < first || kv.Key > last)
				{
					_items.Remove(kv.Key);
					_adapter.DestroyItem(this, kv.Key, kv.Value);
				}
			for (int p = first; p <= last; p++)
				if (!_items.ContainsKey(p)) _items[p] = _adapter.InstantiateItem(this, p);
			_adapter.FinishUpdate(this);
		}

		// Only the current page is on screen.
		internal override IList<global::Android.Views.View> ChildrenOnScreen()
		{
			var all = base.ChildrenOnScreen();
			global::Java.Lang.Object current;
			if (_adapter == null || !_items.TryGetValue(_current, out current)) return all;
			return all.Where(c => _adapter.IsViewFromObject(c, current)).ToArray();
		}

		internal override void DumpChildren(StringBuilder sb, int depth)
		{
			if (_adapter != null && _adapter.Count > 0)
			{
				sb.Append(' ', depth * 2).Append("page ").Append(_current).Append(" of ").Append(_adapter.Count).Append(":\n");
				depth++;
			}
			foreach (var c in ChildrenOnScreen()) c.Dump(sb, depth);
		}
	}
}
