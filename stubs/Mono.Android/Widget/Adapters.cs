// Stand-in for Mono.Android's adapters (Android.Widget): the adapter interfaces, BaseAdapter,
// BaseAdapter<T> and ArrayAdapter<T>; NotifyDataSetChanged makes the adapter views rebuild their rows.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
	public interface IAdapter : global::Android.Runtime.IJavaObject
	{
		int Count { get; }
		global::Java.Lang.Object GetItem(int position);
		long GetItemId(int position);
		int GetItemViewType(int position);
		View GetView(int position, View convertView, ViewGroup parent);
		int ViewTypeCount { get; }
	}

	public interface IListAdapter : IAdapter { }

	public interface ISpinnerAdapter : IAdapter { }

	public abstract partial class BaseAdapter : IListAdapter, ISpinnerAdapter
	{
		readonly List<Action> _observers = new List<Action>();

		public abstract int Count { get; }
		public abstract global::Java.Lang.Object GetItem(int position);
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);
		public virtual int GetItemViewType(int position) { return 0; }
		public virtual int ViewTypeCount { get { return 1; } }

		public virtual void NotifyDataSetChanged()
		{
			foreach (var o in _observers.ToArray()) o();
		}

		internal void Observe(Action changed) { _observers.Add(changed); }
		internal void Unobserve(Action changed) { _observers.Remove(changed); }
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this[int position] { get; }

		public override global::Java.Lang.Object GetItem(int position) { return AdapterItem.Wrap(this[position]); }
	}

	// An adapter item handed out as a Java object: a Java object as it is, any other value wrapped.
	internal sealed class AdapterItem : global::Java.Lang.Object
	{
		public readonly object Value;
		AdapterItem(object value) { Value = value; }
		public static global::Java.Lang.Object Wrap(object value)
		{
			if (value == null) return null;
			return value as global::Java.Lang.Object ?? new AdapterItem(value);
		}
		public override string ToString() { return Value.ToString(); }
	}

	public class ArrayAdapter<T> : BaseAdapter<T>
	{
		readonly int _resource;
		readonly IList<T> _objects;

		public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
		{
			Context = context;
			_resource = textViewResourceId;
			_objects = objects;
		}

		public Context Context { get; private set; }
		public override int Count { get { return _objects.Count; } }
		public override T this[int position] { get { return _objects[position]; } }
		public override long GetItemId(int position) { return position; }

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			// Unlike Android's ArrayAdapter, which throws when the row view is not a TextView,
			// this stub hands such a view back with no text set; a null item gives null text here
			// rather than an exception.
			var view = convertView ?? LayoutInflater.From(Context).Inflate(_resource, parent, false);
			var text = view as TextView;
			if (text != null) text.Text = _objects[position]?.ToString();
			return view;
		}
	}
}
