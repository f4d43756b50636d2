/*
 * Configures a web view screen for the products page. Both the URL and the title come from
 * translations, each with a fixed default passed as the second argument.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.App;

using Cybebex.BL;

namespace Cybebex.Screens.Products
{
	public class ProductsFragment : ACybebexWebView
	{
		public ProductsFragment()
		{
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			_url = TranslationManager.GetTranslation("link-cybebexproducts", "http://www.trailbrand.example/fr/activity/trail-running.html");
			_title = TranslationManager.GetTranslation("nav-citytrails-products", "CITYTRAIL products");
		}
	}
}
