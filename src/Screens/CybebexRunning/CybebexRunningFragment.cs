/*
 * Gives this web-view screen its address and title, each read through TranslationManager with a
 * built-in fallback, after the base creation step has run.
 */
using Android.OS;
using Cybebex.BL;
using Cybebex.Screens;
using Cybebex.Utils;

namespace Cybebex.Screens.CybebexRunning
{
    public class CybebexRunningFragment : ACybebexWebView
    {
        public CybebexRunningFragment() {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _url = TranslationManager.GetTranslation("link-cybebexrunning", "http://www.brandrunning.example/fr/");
            _title = TranslationManager.GetTranslation("nav-cybebexrunning", "Cybebex Running");
        }
    }
}
