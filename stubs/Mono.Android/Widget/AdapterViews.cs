// Stand-in for Mono.Android's adapter views (AdapterView, AbsListView, ListView, Spinner) and list popups:
// a list asks its adapter for every row (GetView) and keeps the rows as its children; a spinner shows
// the view of its selected item and tells ItemSelected when the selection changes.
using System;
using System.Collections.Generic;
using System.Text;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public enum ScrollState { Idle = 0, TouchScroll = 1, Fling = 2 }

	/// <summary>
	/// Android's AdapterView throws UnsupportedOperationException from AddView and RemoveView; here
	/// the inherited ViewGroup calls work, and rows, headers and the spinner's shown item become
	/// children through them.
	/// </summary>
	public abstract class AdapterView : ViewGroup
	{
		protected AdapterView(Context context) : base(context) { }
		protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected AdapterView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; private set; }
			public View View { get; private set; }
			public int Position { get; private set; }
			public long Id { get; private set; }
		}

		public class ItemSelectedEventArgs : EventArgs
		{
			public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; private set; }
			public View View { get; private set; }
			public int Position { get; private set; }
			public long Id { get; private set; }
		}

		public event EventHandler<ItemClickEventArgs> ItemClick;
		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		internal abstract IAdapter RawAdapter { get; }
		View _emptyView;

		public View EmptyView
		{
			get { return _emptyView; }
			set { _emptyView = value; UpdateEmptyStatus(); }
		}

		internal void UpdateEmptyStatus()
		{
			if (_emptyView == null) return;
			bool empty = RawAdapter == null || RawAdapter.Count == 0;
			_emptyView.Visibility = empty ? ViewStates.Visible : ViewStates.Gone;
			Visibility = empty ? ViewStates.Gone : ViewStates.Visible;
		}

		// The row view shown for an adapter position (null when not shown).
		internal virtual View ViewAt(int position) { return null; }

		// A user's tap on row `position` (positions count header views first, as on Android).
		public virtual bool PerformItemClick(int position)
		{
			global::Android.OS.Looper.CheckMainThread();
			var view = ViewAt(position);
			if (view != null && view.Clickable) return view.PerformClick(); // a clickable row takes the tap itself, as on Android
			var h = ItemClick;
			if (h == null) return false;
			h(this, new ItemClickEventArgs(this, view, position, ItemIdAt(position)));
			return true;
		}

		internal virtual long ItemIdAt(int position) { return RawAdapter != null && position < RawAdapter.Count ? RawAdapter.GetItemId(position) : -1; }

		internal void FireItemSelected(int position)
		{
			if (position >= 0) ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, ViewAt(position), position, ItemIdAt(position)));
		}
	}

	public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
	{
		T _adapter;

		protected AdapterView(Context context) : base(context) { }
		protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected AdapterView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		public virtual T Adapter
		{
			get { return _adapter; }
			set
			{
				CheckThread();
				(_adapter as BaseAdapter)?.Unobserve(DataChanged);
				_adapter = value;
				(_adapter as BaseAdapter)?.Observe(DataChanged);
				DataChanged();
			}
		}

		internal override IAdapter RawAdapter { get { return _adapter; } }

		internal void DataChanged()
		{
			CheckThread();
			Populate();
			UpdateEmptyStatus();
		}

		internal abstract void Populate();
	}

	public abstract class AbsListView : AdapterView<IListAdapter>
	{
		protected AbsListView(Context context) : base(context) { }
		protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected AbsListView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		public interface IOnScrollListener : global::Android.Runtime.IJavaObject
		{
			void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount);
			void OnScrollStateChanged(AbsListView view, ScrollState scrollState);
		}

		public interface IRecyclerListener : global::Android.Runtime.IJavaObject
		{
			void OnMovedToScrapHeap(View view);
		}

		IOnScrollListener _scrollListener;
		internal IRecyclerListener Recycler;

		/// <summary>
		/// The listener is stored but never called here, whereas Android calls OnScroll when the
		/// listener is set and as the list scrolls.
		/// </summary>
		public void SetOnScrollListener(IOnScrollListener l) { _scrollListener = l; }
		public void SetRecyclerListener(IRecyclerListener listener) { Recycler = listener; }
		public bool SmoothScrollbarEnabled { get; set; }
	}

	public class ListView : AbsListView
	{
		readonly List<View> _headers = new List<View>();
		readonly List<View> _rows = new List<View>();
		readonly List<int> _rowTypes = new List<int>();

		public ListView(Context context) : base(context) { }
		public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ListView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		internal override bool StacksVertically { get { return true; } }
		internal override bool ScrollsVertically { get { return true; } }

		public int DividerHeight { get; set; }
		public global::Android.Graphics.Drawables.Drawable Divider { get; set; }
		/// <summary>
		/// The setting is ignored here, unlike Android.
		/// </summary>
		public void SetHeaderDividersEnabled(bool headerDividersEnabled) { }

		public void AddHeaderView(View v)
		{
			CheckThread();
			_headers.Add(v);
			AddView(v, _headers.Count - 1);
		}

		// Asks the adapter for every row again; a row already shown is handed back as convertView
		// when its view type is the same (as Android's recycler does).
		internal override void Populate()
		{
			var adapter = Adapter;
			var old = new List<View>(_rows);
			var oldTypes = new List<int>(_rowTypes);
			foreach (var r in old) RemoveView(r);
			_rows.Clear();
			_rowTypes.Clear();
			int count = adapter == null ? 0 : adapter.Count;
			// Every adapter row gets a view, not only those that fit on screen as on Android, and
			// a row's old view is reused only for the same position, not from a shared scrap heap
			// by type.
			for (int i = 0; i < count; i++)
			{
				int type = adapter.GetItemViewType(i);
				View convert = i < old.Count && oldTypes[i] == type ? old[i] : null;
				if (convert != null) old[i] = null;
				var row = adapter.GetView(i, convert, this);
				if (row == null) continue;
				if (row.Parent is ViewGroup p) p.RemoveView(row);
				_rows.Add(row);
				_rowTypes.Add(type);
				AddView(row);
			}
			foreach (var r in old)
				if (r != null) Recycler?.OnMovedToScrapHeap(r);
		}

		internal override View ViewAt(int position)
		{
			if (position < _headers.Count) return _headers[position];
			int i = position - _headers.Count;
			return i < _rows.Count ? _rows[i] : null;
		}

		internal override long ItemIdAt(int position)
		{
			int i = position - _headers.Count;
			return i >= 0 && Adapter != null && i < Adapter.Count ? Adapter.GetItemId(i) : -1;
		}

		// Rows are numbered by their position (the N of `item ID N`).
		internal override void DumpChildren(StringBuilder sb, int depth)
		{
			for (int p = 0; p < _headers.Count + _rows.Count; p++)
			{
				var v = ViewAt(p);
				if (v.Visibility != ViewStates.Visible) continue;
				sb.Append(' ', depth * 2).Append("row ").Append(p).Append(p < _headers.Count ? " (header)" : "").Append(":\n");
				v.Dump(sb, depth + 1);
			}
		}
	}

	public class Spinner : AdapterView<ISpinnerAdapter>
	{
		int _selected = -1;
		int _notified = -1;
		bool _notifyPosted;
		View _shown;

		public Spinner(Context context) : base(context) { }
		public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public Spinner(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		public int SelectedItemPosition { get { return _selected; } }
		public global::Java.Lang.Object SelectedItem { get { return _selected >= 0 && Adapter != null ? Adapter.GetItem(_selected) : null; } }

		public void SetSelection(int position)
		{
			CheckThread();
			int count = Adapter == null ? 0 : Adapter.Count;
			if (position < 0 || position >= count) return;
			_selected = position;
			Populate();
		}

		internal override void Populate()
		{
			int count = Adapter == null ? 0 : Adapter.Count;
			if (count == 0) _selected = -1;
			else if (_selected < 0 || _selected >= count) _selected = 0;
			var old = _shown;
			if (old != null) RemoveView(old);
			_shown = _selected >= 0 ? Adapter.GetView(_selected, old, this) : null;
			if (_shown != null)
			{
				if (_shown.Parent is ViewGroup p) p.RemoveView(_shown);
				AddView(_shown);
			}
			// Like Android, the selection is told after the current UI work, once per change.
			if (!_notifyPosted)
			{
				_notifyPosted = true;
				Post(NotifySelection);
			}
		}

		void NotifySelection()
		{
			_notifyPosted = false;
			if (_notified == _selected) return;
			_notified = _selected;
			FireItemSelected(_selected);
		}

		internal override View ViewAt(int position) { return position == _selected ? _shown : null; }

		// Picking item `position` from the spinner's drop-down list.
		public override bool PerformItemClick(int position)
		{
			global::Android.OS.Looper.CheckMainThread();
			int count = Adapter == null ? 0 : Adapter.Count;
			if (position < 0 || position >= count) return false;
			SetSelection(position);
			NotifySelection();
			return true;
		}

		internal override string DumpState()
		{
			return base.DumpState() + " selected=" + _selected + (Adapter != null ? " of " + Adapter.Count : "");
		}
	}

	public class ListPopupWindow : global::Java.Lang.Object
	{
		readonly Context _context;
		readonly ListView _list;

		public ListPopupWindow(Context context)
		{
			_context = context;
			_list = new ListView(context);
			_list.ItemClick += (s, e) => ItemClick?.Invoke(this, e);
		}

		public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;
		/// <summary>
		/// Width and Height are kept but never used here, unlike Android, which sizes the popup
		/// with them.
		/// </summary>
		public int Width { get; set; }
		public int Height { get; set; }
		public ListView ListView { get { return _showing ? _list : null; } }
		bool _showing;

		public void SetAdapter(IListAdapter adapter) { _list.Adapter = adapter; }
		public void SetBackgroundDrawable(global::Android.Graphics.Drawables.Drawable d) { _list.SetBackgroundDrawable(d); }

		public void Show()
		{
			_showing = true;
			PopupHost.Show(_list);
		}

		public void Dismiss()
		{
			if (!_showing) return;
			_showing = false;
			PopupHost.Hide(_list);
		}
	}

	// Views shown above the current screen (popups): the device stand-in dumps and searches them too.
	public static class PopupHost
	{
		static readonly List<View> _shown = new List<View>();
		public static IList<View> Shown { get { return _shown.AsReadOnly(); } }
		internal static void Show(View v) { if (!_shown.Contains(v)) { _shown.Add(v); v.AttachToWindow(); } }
		internal static void Hide(View v) { if (_shown.Remove(v)) v.DetachFromWindow(); }
	}
}
