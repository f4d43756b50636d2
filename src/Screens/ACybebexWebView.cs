/*
 * Base for screens that show one web page. The subclass must set _url and _title before
 * OnCreateView runs. OnCreateView inflates ProductLayout, turns JavaScript on, loads _url and
 * hides the progress bar once PageClient sees the page finish. A navigator update puts _title in
 * the menu bar, with the menu action on the left and none on the right. The WebView is disposed
 * and dropped when the view is destroyed.
 */
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Cybebex.Utils;

namespace Cybebex.Screens
{
	/// <summary>A screen showing the web page _url under the title _title.</summary>
	public abstract class ACybebexWebView : ACybebexScreen
	{
		protected string _url;
		protected string _title;

		private WebView _webView;

		protected ACybebexWebView() : base()
		{
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.ProductLayout, container, false);
			var progress = view.FindViewById<ProgressBar>(Resource.Id.webviewProgress);

			_webView = view.FindViewById<WebView>(Resource.Id.productWebview);
			_webView.Settings.JavaScriptEnabled = true;
			_webView.SetWebViewClient(new PageClient(progress));
			_webView.LoadUrl(_url);

			FontManager.applyFonts(view);
			return view;
		}

		protected override void NavigatorUpdate(AppNavigatorData data)
		{
			if (Menu != null)
			{
				Menu.SetPageTitle(_title);
				Menu.LeftAction(MenuBar.ACTION_MENU);
				Menu.RightAction(MenuBar.ACTION_NONE);
			}
		}

		public override void OnDestroyView()
		{
			base.OnDestroyView();
			if (_webView != null)
			{
				_webView.Dispose();
				_webView = null;
			}
		}

		private class PageClient : WebViewClient
		{
			ProgressBar _progress;

			public PageClient(ProgressBar progress)
			{
				_progress = progress;
			}

			public override void OnPageFinished(WebView view, string url)
			{
				base.OnPageFinished(view, url);
				// This is checked because FindViewById gives null when the layout has no
				// webviewProgress view.
				if (_progress != null)
					_progress.Visibility = ViewStates.Gone;
			}
		}
	}
}
