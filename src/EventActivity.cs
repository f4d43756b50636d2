/*
 * Displays an event in the same list layout as the edito screen. The navigator's first parameter,
 * or 0 when there is none, is sent with the user's language as id_event to an EventParser. The
 * loading screen shows during the load. When the data is ready, the items go to an EditoAdapter
 * and the hidden list fades in; errors only hide the loading screen. Link rows either navigate
 * inside the app or open an external viewer. The parser is released after each outcome and in
 * OnDestroy.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;

using Com.Nostra13.Universalimageloader.Core.Listener;

using Cybebex.Adapters.ScreenEdito;
using Cybebex.BL;
using Cybebex.BL.Constants;
using Cybebex.SAL;
using Cybebex.SAL.Responses;
using Cybebex.Screens;
using Cybebex.Utils;

namespace Cybebex
{
	[Activity(Label = "EventActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]			
	public class EventActivity : ACybebexActivity
	{	
		ListView 				_listEdito;
		EditoAdapter			_listAdapter;
		LoadingScreen 			_loadingScreen;
		EventParser				_eventParser;
		AlphaAnimation			_animator;
		
		public EventActivity()
		{
		}
		
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			
			SetContentView (Resource.Layout.screen_edito);
			
			_path = "event";
			_loadingScreen = FindViewById<LoadingScreen>(Resource.Id.loadingScreen);
			// The loading label is set here from translations, with an English fallback.
			_loadingScreen.FindViewById<TextView>(Resource.Id.loadingtext).Text = TranslationManager.GetTranslation("global-loading","Loading. Please wait.");
			
			MenuBar = FindViewById<MenuBar>(Resource.Id.menuBar);
			MenuBar.SetPageTitle(string.Empty);
			MenuBar.LeftAction("back");
			MenuBar.RightAction("none");
			
			_animator = new AlphaAnimation(0.0f, 1.0f);
			_animator.Duration = 250;
			_animator.StartOffset = 250;
			
			FindViewById<ListView>(Resource.Id.beTrailEdito).Visibility = ViewStates.Invisible;
			
			FontManager.applyFonts(MenuBar);
		}

		protected override void NavigatorUpdate(AppNavigatorData data)
		{
			if(data != null)
			{
				// The title is the same for every event and is set before the id is parsed.
				MenuBar.SetPageTitle(TranslationManager.GetTranslation("other-event","EVENT"));
				
				int id = 0;
				if(data.Params.Count() > 0)
				{
					// For example, a parameter "42" sends id_event 42. A non-numeric value makes
					// int.Parse throw before the parser is created.
					id = int.Parse(data.Params[0].ToString());
				}
				
				_eventParser = new EventParser();
				_eventParser.addParam("language", WelvoLorEngine.Instance.UserManager.User.Language);
				_eventParser.addParam("id_event", id);
				_eventParser.OnError += _onEditoError;
				_eventParser.OnIOError += _onIOError;
				_eventParser.OnReady += _onEditoLoaded;				
				_eventParser.LoadData();				
				_loadingScreen.Show();
			}
		}
		
		/// <summary>
		/// Event results are typed as ScreenEdito, so these handlers match the edito screen's. Any
		/// failure only hides the loading screen and leaves the list hidden.
		/// </summary>
		void _onEditoError(object sender, AParser<ScreenEdito>.OnErrorEventArgs e)
		{
			_killEditoParser();

			RunOnUiThread(() => {
				_loadingScreen.Hide();
			});
		}
		
		void _onIOError(object sender,EventArgs e)
		{
			_killEditoParser();

			RunOnUiThread(() => {
				_loadingScreen.Hide();
			});
		}
		
		void _onEditoLoaded(object sender, AParser<ScreenEdito>.OnReadyEventArgs e)
		{		
			RunOnUiThread(() => {			
				_loadingScreen.Hide();
				
				
				_listEdito = FindViewById<ListView>(Resource.Id.beTrailEdito);
				_listEdito.DividerHeight = 0;
				_listEdito.Divider = null;
				
				_listAdapter = new EditoAdapter(this, e.Data.Items);
				_listEdito.ItemClick += _onItemClick;
				
				// With these flags, image loading pauses during fling scrolls but not during touch
				// scrolls.
				var listener = new PauseOnScrollListener(Com.Nostra13.Universalimageloader.Core.ImageLoader.Instance, false, true);
				_listEdito.SetOnScrollListener(listener);
				_listEdito.Adapter = _listAdapter;
				
				FindViewById<ListView>(Resource.Id.beTrailEdito).Visibility = ViewStates.Visible;
				_listEdito.StartAnimation(_animator);
			});
			
			// Releases the parser once the UI work is queued. The lambda above uses only e and the
			// views.
			_killEditoParser();			
		}
		
		void _killEditoParser()
		{
			if(_eventParser != null)
			{
				_eventParser.OnError -= _onEditoError;
				_eventParser.OnIOError -= _onIOError;
				_eventParser.OnReady -= _onEditoLoaded;
				_eventParser.Cancel();
				_eventParser.Dispose();
				_eventParser = null;			
			}
		}

		void _onItemClick(object sender,AdapterView.ItemClickEventArgs e)
		{		
			if(((ScreenEditoItemType)_listAdapter.GetItemViewType(e.Position)).CompareTo(ScreenEditoItemType.Link) == 0)
			{
				ScreenEditoItem data = (e.View.Tag as EditoAdapter.ViewHolder).Data;
				// A Url containing ":activities" routes to the profil/p_activities path in the app
				// navigator. Any other Url opens through an ACTION_VIEW intent.
				if(data.Url.Contains(":activities"))
				{
					Navigator.SetURL("root/main_activity/profil/p_activities",false);
				}
				else
				{
					Android.Net.Uri uri = Android.Net.Uri.Parse (data.Url);
					Intent launchBrowser = new Intent(Intent.ActionView, uri);
					StartActivity(launchBrowser);			
				}
			}
		}

		protected override void NavigatorEmpty()
		{
			base.NavigatorEmpty();
			// Finishes the activity after the base handling.
			Finish();
		}	
		
		protected override void OnDestroy ()
		{
			base.OnDestroy();
			
			if(_loadingScreen != null)
			{
				_loadingScreen.Dispose();
				_loadingScreen = null;
			}	
			
			// Cancels and detaches a parser whose load is still pending.
			if(_eventParser != null)
			{
				_killEditoParser();
			}
			
			if(_listEdito != null)
			{
				_listEdito.SetRecyclerListener(null);
				_listEdito.SetOnScrollListener(null);
				_listEdito.Adapter = null;
				_listEdito = null;
			}
			
		}
	}
}
