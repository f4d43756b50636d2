using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Android.Graphics;

using Cybebex.BL;
using Cybebex.Utils;

namespace Cybebex {
	[Activity (Label = "ProductsActivity")]		
	public class ProductsActivity : ACybebexActivity
	{
		private WebView web_view;

		public ProductsActivity ()
		{
		}

		protected override void OnCreate (Bundle bundle)
		{
 			base.OnCreate (bundle);
			this.Navigator = CybebexAndroid.Current.Navigator;

			// _path and _level are fields inherited from ACybebexActivity; this screen sits at
			// level 1 under the path products.
			_path = "products";
			_level = 1;

			// Create your application here
			SetContentView (Resource.Layout.webview);

			web_view = FindViewById<WebView> (Resource.Id.web_view);
			web_view.Settings.JavaScriptEnabled = true;
			JS2CS oJS2CS = new JS2CS(this);

			web_view.SetWebViewClient(new MyWebViewClient ());
			web_view.LoadUrl("http://203.0.113.35:82/cybebex/citytrail/");
		}

		/// <summary>
		/// Writes the text to the console only; no Toast is shown on screen.
		/// </summary>
		public void showToast(String toast) {
			System.Console.WriteLine("TOAST " + toast);
		}
	}

	class MyWebViewClient : WebViewClient
	{
		public void onPageFinished (WebView view, String url) {
    	}

    	public override bool ShouldOverrideUrlLoading (WebView view, string url)
    	{
    		// Return true to indicate that
	        // the host application wants to
	        // handle the loading of the URL.
	        if(url != null && url.StartsWith("cybebex://")) {
	            return true;
        	}

        	return false;
    	}
	}

	class JS2CS : Java.Lang.Object
	{
      Context context;

       public JS2CS(Context context){
          this.context = context;
      }

      /// <summary>
      /// Export publishes this method to Java under the name onFormSubmit; it shows a short toast
      /// with that same fixed text.
      /// </summary>
      [Java.Interop.Export("onFormSubmit")]
      public void onFormSubmit(int error, string message) {
         Toast.MakeText(context, "onFormSubmit", ToastLength.Short).Show();
      }
    }
}
