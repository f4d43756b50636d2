/*
 * Shows the current user's runs in a list. Each navigator update cancels any running request,
 * shows the loading screen and starts a UserRunsParser with the user's language and uid. The
 * parser callbacks post their work to the UI thread, where they hide the loader and, on success,
 * bind a ProfilActivitiesAdapter. Every outcome ends in _killParser, which unhooks and releases
 * the parser. Tapping a run row navigates to that run's feedback screen.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;

using Cybebex.SAL;
using Cybebex.SAL.Responses;
using Cybebex.BL;
using Cybebex.Utils;
using Cybebex.Screens;
using Cybebex.profil;

namespace Cybebex
{
	public class ProfilActivitiesFragment : ACybebexScreen
	{
		private ListView _listView;
		private UserRunsParser _activitiesParser;
		private ProfilActivitiesAdapter _adapter;
		private LoadingScreen _loadingScreen;

		public ProfilActivitiesFragment()
		{
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.s_p_activities, container, false);

			_listView = view.FindViewById<ListView>(Resource.Id.activitiesList);
			// Zero height together with a null divider removes the separators between rows.
			_listView.DividerHeight = 0;
			_listView.Divider = null;
			_listView.ItemClick += _onItemClick;

			_loadingScreen = view.FindViewById<LoadingScreen>(Resource.Id.activitiesLoadingScreen);
			_loadingScreen.FindViewById<TextView>(Resource.Id.loadingtext).Text = TranslationManager.GetTranslation("global-loading","Loading. Please wait.");
			
			FontManager.applyFonts(view);

			return view;
		}
		
		protected override void NavigatorUpdate(AppNavigatorData data)
		{
			_loadActivities();
		}
		
		private void _onItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			if(_adapter != null)
			{
				int id = _adapter.ItemData(e.Position);
				if(id != -1)
				{
					this.Navigator.SetURL("*/run_feedback:" + id , false);
				}
			}
		}

		private void _loadActivities()
		{
			// Killing the old parser first unhooks and cancels any earlier request, so its late
			// callbacks cannot reach this fragment.
			_killParser();
			_loadingScreen.Show();
			
			_activitiesParser = new UserRunsParser();
			_activitiesParser.OnError 		+= _onParserError;
			_activitiesParser.OnIOError 	+= _onParserIOError;
			_activitiesParser.OnReady 		+= _onParserReady;
			_activitiesParser.addParam("language", WelvoLorEngine.Instance.UserManager.User.Language);
			_activitiesParser.addParam("uid", WelvoLorEngine.Instance.UserManager.User.Uid);

			_activitiesParser.LoadData();
		}

		private void _onParserIOError(object sender, EventArgs e)
		{
			_killParser();
			this.Activity.RunOnUiThread(() => {
				_loadingScreen.Hide();
			});
		}

		private void _onParserError(object sender, AParser<UserRuns>.OnErrorEventArgs e)
		{
			_killParser();
			this.Activity.RunOnUiThread(() => {
				_loadingScreen.Hide();
			});
		}

		private void _onParserReady(object sender, AParser<UserRuns>.OnReadyEventArgs e)
		{
			this.Activity.RunOnUiThread(() => {
				_loadingScreen.Hide();
				_adapter 			= new ProfilActivitiesAdapter(this.Activity, e.Data.Runs, true);
				_listView.Adapter 	= _adapter;
			});

			// The parser is released right after the UI update is queued, which may be before that
			// update has run.
			_killParser();
		}
		
		public override void OnDestroy()
		{
			_killParser();
			base.OnDestroy();
		}
			
		/// <summary>
		/// Removes all three handlers before Cancel, so a cancelled request raises nothing here,
		/// then disposes the parser and clears the field; with no parser it does nothing.
		/// </summary>
		private void _killParser()
		{
			if(_activitiesParser != null)
			{
				_activitiesParser.OnError -= _onParserError;
				_activitiesParser.OnIOError -= _onParserIOError;
				_activitiesParser.OnReady -= _onParserReady;
				_activitiesParser.Cancel();
				_activitiesParser.Dispose();
				_activitiesParser = null;
			}
		}
	}
}
