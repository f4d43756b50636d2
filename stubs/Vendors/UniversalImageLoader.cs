// Stand-in for Universal Image Loader (Com.Nostra13.Universalimageloader): a small working loader. It reads
// http(s)://, file:// and plain-path images into Bitmaps on a background thread, keeps them in memory and/or
// on disc as the display options ask, sets them on ImageViews and calls its listeners on the UI thread.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Com.Nostra13.Universalimageloader.Cache.Disc;
using Com.Nostra13.Universalimageloader.Cache.Memory;
using Com.Nostra13.Universalimageloader.Cache.Memory.Impl;
using Com.Nostra13.Universalimageloader.Core.Assist;
using Com.Nostra13.Universalimageloader.Core.Display;
using Com.Nostra13.Universalimageloader.Core.Listener;

namespace Com.Nostra13.Universalimageloader.Core
{
	public class ImageLoader : Java.Lang.Object
	{
		static readonly HttpClient _http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		// loads asked while paused wait here until Resume
		readonly List<WaitCallback> _paused = new List<WaitCallback>();
		bool _isPaused;
		// the last uri asked for each view: a late answer for an older uri is dropped (recycled list rows)
		readonly ConditionalWeakTable<ImageView, string> _viewUri = new ConditionalWeakTable<ImageView, string>();
		/// <summary>
		/// A default configuration lets this stub load before Init is called, unlike the library,
		/// which throws from DisplayImage and LoadImage until Init has been given one.
		/// </summary>
		ImageLoaderConfiguration _config = new ImageLoaderConfiguration.Builder(null).Build();
		int _generation;

		public static ImageLoader Instance { get; } = new ImageLoader();

		public IDiscCacheAware DiscCache { get; } = new FileDiscCache();

		/// <summary>
		/// Each call replaces the configuration here; the library keeps the first one and ignores
		/// later calls to Init.
		/// </summary>
		public void Init(ImageLoaderConfiguration config) { _config = config; }

		// Stop: answers of loads already started are dropped; later loads run as usual.
		public void Stop() { Interlocked.Increment(ref _generation); }
		public void Pause()
		{
			lock (_paused)
				_isPaused = true;
		}

		public void Resume()
		{
			List<WaitCallback> waiting;
			lock (_paused)
			{
				_isPaused = false;
				waiting = new List<WaitCallback>(_paused);
				_paused.Clear();
			}
			foreach (WaitCallback work in waiting)
				ThreadPool.QueueUserWorkItem(work);
		}

		public void DisplayImage(string uri, ImageView imageView)
		{
			_viewUri.AddOrUpdate(imageView, uri ?? string.Empty);
			if (_config.Options.ResetView)
				imageView.SetImageBitmap(null);
			// Unlike the library, which sets a bitmap found in the memory cache on the view at
			// once, this stub always decodes on a pool thread and sets it in a later post to the
			// UI thread, even on a cache hit.
			_load(uri, imageView, null);
		}

		public void LoadImage(string uri, IImageLoadingListener listener)
		{
			_load(uri, null, listener);
		}

		void _load(string uri, ImageView view, IImageLoadingListener listener)
		{
			if (listener != null)
				listener.OnLoadingStarted(uri, view);
			int generation = _generation;
			WaitCallback work = _ =>
			{
				Bitmap bitmap = null;
				try
				{
					bitmap = string.IsNullOrEmpty(uri) ? null : _decode(uri);
				}
				catch (Exception) { }
				new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() =>
				{
					if (generation != _generation)
						return;
					string last;
					if (view != null && (!_viewUri.TryGetValue(view, out last) || last != (uri ?? string.Empty)))
						return;
					if (view != null && bitmap != null)
						view.SetImageBitmap(bitmap);
					if (listener == null)
						return;
					if (bitmap != null || string.IsNullOrEmpty(uri))
						listener.OnLoadingComplete(uri, view, bitmap);
					else
						listener.OnLoadingFailed(uri, view, new FailReason());
				});
			};
			lock (_paused)
			{
				if (_isPaused)
				{
					_paused.Add(work);
					return;
				}
			}
			ThreadPool.QueueUserWorkItem(work);
		}

		Bitmap _decode(string uri)
		{
			DisplayImageOptions options = _config.Options;
			Bitmap bitmap = options.InMemory ? _config.Memory.Get(uri) : null;
			if (bitmap != null)
				return bitmap;
			byte[] bytes;
			string cached = DiscCache.Get(uri).Path;
			if (options.OnDisc && System.IO.File.Exists(cached))
				bytes = System.IO.File.ReadAllBytes(cached);
			else if (uri.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || uri.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				bytes = _http.GetByteArrayAsync(uri).GetAwaiter().GetResult();
			else
				bytes = System.IO.File.ReadAllBytes(uri.StartsWith("file://") ? uri.Substring(7) : uri);
			bitmap = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
			if (bitmap == null)
				return null;
			if (options.OnDisc && !System.IO.File.Exists(cached))
				System.IO.File.WriteAllBytes(cached, bytes);
			if (options.InMemory)
				_config.Memory.Put(uri, bitmap);
			return bitmap;
		}
	}

	public class DisplayImageOptions : Java.Lang.Object
	{
		internal bool ResetView, InMemory, OnDisc;

		public class Builder : Java.Lang.Object
		{
			readonly DisplayImageOptions _options = new DisplayImageOptions();

			public Builder ResetViewBeforeLoading(bool reset) { _options.ResetView = reset; return this; }
			public Builder CacheInMemory(bool cache) { _options.InMemory = cache; return this; }
			public Builder CacheOnDisc(bool cache) { _options.OnDisc = cache; return this; }
			// images are shown at once: no fade
			public Builder Displayer(IBitmapDisplayer displayer) { return this; }
			public DisplayImageOptions Build() { return _options; }
		}
	}

	public class ImageLoaderConfiguration : Java.Lang.Object
	{
		internal DisplayImageOptions Options = new DisplayImageOptions();
		internal IMemoryCache Memory = new WeakMemoryCache();

		public class Builder : Java.Lang.Object
		{
			readonly ImageLoaderConfiguration _config = new ImageLoaderConfiguration();

			public Builder(Android.Content.Context context) { }
			public Builder DefaultDisplayImageOptions(DisplayImageOptions options) { _config.Options = options; return this; }
			public Builder MemoryCache(IMemoryCache cache) { _config.Memory = cache; return this; }
			public ImageLoaderConfiguration Build() { return _config; }
		}
	}
}

namespace Com.Nostra13.Universalimageloader.Core.Assist
{
	public class FailReason : Java.Lang.Object { }
}

namespace Com.Nostra13.Universalimageloader.Core.Display
{
	public interface IBitmapDisplayer { }

	public class FadeInBitmapDisplayer : Java.Lang.Object, IBitmapDisplayer
	{
		public FadeInBitmapDisplayer(int durationMillis, bool animateFromNetwork, bool animateFromDisc, bool animateFromMemory) { }
	}
}

namespace Com.Nostra13.Universalimageloader.Core.Listener
{
	public interface IImageLoadingListener
	{
		void OnLoadingStarted(string imageUri, View view);
		void OnLoadingComplete(string imageUri, View view, Bitmap loadedImage);
		void OnLoadingFailed(string imageUri, View view, FailReason failReason);
	}

	public class SimpleImageLoadingListener : Java.Lang.Object, IImageLoadingListener
	{
		public SimpleImageLoadingListener() { }
		public SimpleImageLoadingListener(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

		public virtual void OnLoadingStarted(string imageUri, View view) { }
		public virtual void OnLoadingComplete(string imageUri, View view, Bitmap loadedImage) { }
		public virtual void OnLoadingFailed(string imageUri, View view, FailReason failReason) { }
	}

	// Pauses loading while a list is flung (and, if asked, while it is scrolled by touch).
	public class PauseOnScrollListener : Java.Lang.Object, AbsListView.IOnScrollListener
	{
		readonly ImageLoader _loader;
		readonly bool _pauseOnScroll, _pauseOnFling;

		public PauseOnScrollListener(ImageLoader imageLoader, bool pauseOnScroll, bool pauseOnFling)
		{
			_loader = imageLoader;
			_pauseOnScroll = pauseOnScroll;
			_pauseOnFling = pauseOnFling;
		}

		public void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount) { }

		public void OnScrollStateChanged(AbsListView view, ScrollState scrollState)
		{
			if (scrollState == ScrollState.Idle)
				_loader.Resume();
			else if (scrollState == ScrollState.Fling ? _pauseOnFling : _pauseOnScroll)
				_loader.Pause();
		}
	}
}

namespace Com.Nostra13.Universalimageloader.Cache.Memory
{
	public interface IMemoryCache
	{
		Bitmap Get(string key);
		void Put(string key, Bitmap value);
	}
}

namespace Com.Nostra13.Universalimageloader.Cache.Memory.Impl
{
	public class WeakMemoryCache : Java.Lang.Object, IMemoryCache
	{
		readonly Dictionary<string, WeakReference<Bitmap>> _map = new Dictionary<string, WeakReference<Bitmap>>();

		public Bitmap Get(string key)
		{
			lock (_map)
			{
				WeakReference<Bitmap> reference;
				Bitmap bitmap;
				return _map.TryGetValue(key, out reference) && reference.TryGetTarget(out bitmap) ? bitmap : null;
			}
		}

		public void Put(string key, Bitmap value)
		{
			lock (_map)
				_map[key] = new WeakReference<Bitmap>(value);
		}
	}
}

namespace Com.Nostra13.Universalimageloader.Cache.Disc
{
	public interface IDiscCacheAware
	{
		Java.IO.File Get(string key);
	}

	// One file per uri in the loader's cache folder.
	class FileDiscCache : IDiscCacheAware
	{
		public Java.IO.File Get(string key)
		{
			string dir = Com.Nostra13.Universalimageloader.Utils.StorageUtils.GetOwnCacheDirectory(null, "UniversalImageLoader/Cache").Path;
			byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(key));
			return new Java.IO.File(System.IO.Path.Combine(dir, Convert.ToHexString(hash)));
		}
	}
}

namespace Com.Nostra13.Universalimageloader.Utils
{
	public static class StorageUtils
	{
		// the folder on the phone's external storage
		public static Java.IO.File GetOwnCacheDirectory(Android.Content.Context context, string cacheDir)
		{
			// This stub always uses the external storage root and ignores the context, unlike the
			// library, which falls back to the app's own cache folder when external storage cannot
			// be used.
			var dir = new Java.IO.File(Android.OS.Environment.ExternalStorageDirectory, cacheDir);
			dir.Mkdirs();
			return dir;
		}
	}
}
