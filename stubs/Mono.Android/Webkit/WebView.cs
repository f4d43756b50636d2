// Stand-in for Mono.Android's Android.Webkit: a WebView keeps the URL it is asked to load and fetches
// nothing; its client hears that the (empty) page finished.
using Android.Content;
using Android.Util;

namespace Android.Webkit
{
	public class WebSettings : global::Java.Lang.Object
	{
		public bool JavaScriptEnabled { get; set; }
	}

	public class WebViewClient : global::Java.Lang.Object
	{
		public virtual bool ShouldOverrideUrlLoading(WebView view, string url) { return false; }
		public virtual void OnPageFinished(WebView view, string url) { }
	}

	public class WebView : global::Android.Views.ViewGroup
	{
		WebViewClient _client;

		public WebView(Context context) : base(context) { }
		public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public WebSettings Settings { get; } = new WebSettings();
		public string Url { get; private set; }

		public void SetWebViewClient(WebViewClient client) { _client = client; }

		public void LoadUrl(string url)
		{
			CheckThread();
			Url = url;
			Post(() =>
			{
				if (Url != url) return;
				_client?.OnPageFinished(this, url);
			});
		}

		internal override string DumpState() { return base.DumpState() + " url=" + Url; }
	}
}
