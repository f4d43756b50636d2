/*
 * Shows an editorial page as a list. The navigator supplies an id, which picks the menu-bar title
 * and is sent with the user's language to a ScreenEditoParser. While the parser loads, a loading
 * screen covers the hidden list. When the data is ready, the items are bound to an EditoAdapter
 * and the list fades in; on either error, the loading screen is only hidden. The parser is torn
 * down after each outcome and again in OnDestroy.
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
	[Activity(Label = "AEdito", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]			
	public class AEdito : ACybebexActivity
	{	
		ListView 				_listEdito;
		EditoAdapter			_listAdapter;
		LoadingScreen 			_loadingScreen;
		ScreenEditoParser		_editoParser;
		/// <summary>
		/// Edito id taken from the first navigator parameter and also sent to the parser. When no
		/// parameter arrives, it keeps its previous value, which is 0 at first.
		/// </summary>
		int						_id;
		/// <summary>
		/// Fade from transparent to opaque over 250 ms, beginning 250 ms after StartAnimation. It
		/// is played on the list once data is shown.
		/// </summary>
		AlphaAnimation			_animator;
		
		public AEdito()
		{
		}
		
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.screen_edito);
			
			this._path = "edito";
			_loadingScreen = FindViewById<LoadingScreen>(Resource.Id.loadingScreen);
			
			this.MenuBar = FindViewById<MenuBar>(Resource.Id.menuBar);
			// The title stays empty until NavigatorUpdate picks one from the edito type.
			this.MenuBar.SetPageTitle(string.Empty);
			this.MenuBar.LeftAction("back");
			this.MenuBar.RightAction("none");
			
			_animator = new AlphaAnimation(0.0f, 1.0f);
			_animator.Duration = 250;
			_animator.StartOffset = 250;
			
			// The list stays invisible until _onEditoLoaded fills it, so an empty list is not
			// shown before data arrives.
			FindViewById<ListView>(Resource.Id.beTrailEdito).Visibility = ViewStates.Invisible;
			
			FontManager.applyFonts(this.MenuBar);
			
			// Uses a 16-bit window surface format, which lowers the window's color depth.
			this.Window.SetFormat(Android.Graphics.Format.Rgb565);
		} 
		
		void _onShare(object sender,EventArgs e)
		{
		}
		
		protected override void NavigatorUpdate(AppNavigatorData data)
		{
			if(data != null)
			{
				if(data.Params.Count() > 0)
				{
					// For example, a parameter "3" gives _id 3, which is cast below to
					// ScreenEditoType. A non-numeric value makes int.Parse throw. An id that
					// matches no case leaves the title empty.
					_id = int.Parse(data.Params[0].ToString());

					switch((ScreenEditoType)_id)
					{
					case ScreenEditoType.CommunityRun:
						this.MenuBar.SetPageTitle(TranslationManager.GetTranslation("nav-communityruns","COMMUNITY RUNS"));
						break;
					case ScreenEditoType.AboutCTApp:
						this.MenuBar.SetPageTitle(TranslationManager.GetTranslation("about-title","ABOUT"));
						break;
					case ScreenEditoType.ScoringAndStatus:
						this.MenuBar.SetPageTitle(TranslationManager.GetTranslation("about-discover","DISCOVER THE APPLICATION"));
						break;
					case ScreenEditoType.Help:
						this.MenuBar.SetPageTitle(TranslationManager.GetTranslation("about-help","HELP"));
						break;
					case ScreenEditoType.TermsAndConditions:
						this.MenuBar.SetPageTitle(TranslationManager.GetTranslation("about-usercondition","USER CONDITION"));
						break;
					}

				}
				
				_editoParser = new ScreenEditoParser();
				_editoParser.addParam("language", WelvoLorEngine.Instance.UserManager.User.Language);
				_editoParser.addParam("id_edito", _id);
				// Handlers are attached before LoadData so that a quick result is not missed.
				// _killEditoParser detaches these same three.
				_editoParser.OnError += _onEditoError;
				_editoParser.OnIOError += _onIOError;
				_editoParser.OnReady += _onEditoLoaded;				
				_editoParser.LoadData();				
				_loadingScreen.Show();
			}
		}
		
		void _onItemClick(object sender,AdapterView.ItemClickEventArgs e)
		{		
			if(_listAdapter != null)
			{
				// Only rows whose adapter view type is Link react. The row's ViewHolder, kept in
				// the view's Tag, supplies the item, whose Url is opened with an ACTION_VIEW
				// intent.
				if(((ScreenEditoItemType)_listAdapter.GetItemViewType(e.Position)).CompareTo(ScreenEditoItemType.Link) == 0)
				{
					ScreenEditoItem data = (e.View.Tag as EditoAdapter.ViewHolder).Data;
					
					Android.Net.Uri uri = Android.Net.Uri.Parse (data.Url);
					Intent launchBrowser = new Intent(Intent.ActionView, uri);			
					StartActivity(launchBrowser);					
				}
			}
			
		}

		void _onEditoError(object sender, AParser<ScreenEdito>.OnErrorEventArgs e)
		{
			_killEditoParser();
			
			// View changes go through RunOnUiThread, whichever thread raised the event.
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
				_listEdito.SmoothScrollbarEnabled = false;
				
				_listAdapter = new EditoAdapter(this, e.Data.Items);
				_listEdito.ItemClick += _onItemClick;
				
				var listener = new PauseOnScrollListener(Com.Nostra13.Universalimageloader.Core.ImageLoader.Instance, false, true);
				_listEdito.SetOnScrollListener(listener);
				_listEdito.Adapter = _listAdapter;
				
				FindViewById<ListView>(Resource.Id.beTrailEdito).Visibility = ViewStates.Visible;
				_listEdito.StartAnimation(_animator);
			});
			
			// This runs right after the UI work is queued, not after it executes. The queued
			// lambda reads only e and the views.
			_killEditoParser();			
		}
		
		void _killEditoParser()
		{
			// Handlers are detached before Cancel and Dispose so the released parser cannot call
			// back here. Nulling the field makes later calls do nothing.
			if(_editoParser != null)
			{
				_editoParser.OnError -= _onEditoError;
				_editoParser.OnIOError -= _onIOError;
				_editoParser.OnReady -= _onEditoLoaded;
				_editoParser.Cancel();
				_editoParser.Dispose();
				_editoParser = null;			
			}
		}
		
		protected override void NavigatorEmpty()
		{
			base.NavigatorEmpty();
			Finish();
		}	
		
		protected override void OnDestroy ()
		{
			base.OnDestroy ();
			
			if(_loadingScreen != null)
			{
				_loadingScreen.Dispose();
				_loadingScreen = null;
			}	
			
			// Cancels a load that is still pending when the screen is destroyed.
			if(_editoParser != null)
			{
				_killEditoParser();
			}
			
			if(_listEdito != null)
			{
				_listEdito.ItemClick -= _onItemClick;
				_listEdito.SetRecyclerListener(null);
				_listEdito.SetOnScrollListener(null);
				_listEdito.Adapter = null;
				_listEdito = null;
			}
		}
		
	}
}
