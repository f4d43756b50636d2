/*
 * Shares content to Twitter or Facebook from a dialog. The constructors fix the content type and
 * the link, adding the user's uid as a query parameter when one is set. Twitter sharing hands text
 * plus link to the installed Twitter app through a send intent. Facebook sharing uses the native
 * share dialog for links, but for a run it posts a fitness.runs action through a session that
 * needs publish_actions. A UiLifecycleHelper, created in OnCreateView, receives the fragment
 * lifecycle calls. The run post continues in OnActivityResult once the session opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Content.PM;
using Android.Support.V4.App;
using Android.Net;

using Cybebex.BL;
using Cybebex.Screens.Dialogs;
using Cybebex.SAL;
using Cybebex.SAL.Responses;

using Xamarin.Facebook;
using Xamarin.Facebook.Widget;


namespace Cybebex
{	
	public class ShareDialog : ADialogScreen
	{
		Button _facebookBtn;
		Button _twitterBtn;

		ShareContentType _type;
		/// <summary>
		/// _prefilledText is placed before the link in the Twitter share. It stays null when the
		/// dialog is built from a UserRun.
		/// </summary>
		string		_prefilledText,_linkOrImage;
		/// <summary>
		/// Set only by the run constructor; _publishPost reads its start and end dates.
		/// </summary>
		UserRun 	_run;

		Xamarin.Facebook.UiLifecycleHelper uiHelper;
		
		public ShareDialog(ShareContentType type,string prefilledText,string linkOrImage)
		{
			_type = type;
			_prefilledText = prefilledText;
			_linkOrImage = linkOrImage;

			// A null or empty uid leaves the link unchanged. Otherwise a link L with uid u1
			// becomes L?uid=u1.
			string uid = null;
			if (WelvoLorEngine.Instance.UserManager.User.Uid != null) {
				uid = WelvoLorEngine.Instance.UserManager.User.Uid;
			}

			if (uid != null && uid != String.Empty) {
				_linkOrImage += "?uid=" + uid;
			}

		}

		public ShareDialog(ShareContentType type, UserRun run)
		{
			_type = type;
			_run = run;
			// Run shares point at the run's fitness course, which _publishPost sends as the course
			// property. Every other type uses the run's share url.
			_linkOrImage = type.CompareTo(ShareContentType.Run) == 0 ? _run.ShareFitnessCourse : _run.Shareurl;
			
			string uid = null;
			if (WelvoLorEngine.Instance.UserManager.User.Uid != null) {
				uid = WelvoLorEngine.Instance.UserManager.User.Uid;
			}
			
			if (uid != null && uid != String.Empty) {
				_linkOrImage += "?uid=" + uid;
			}
			
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate(Resource.Layout.screen_dialog_share, container, false);
			
			string title = String.Empty;
			// Types without a case here keep an empty title.
			switch(_type)
			{
			case ShareContentType.Spot:
				title = TranslationManager.GetTranslation("share-spot","SHARE THIS SPOT");
				break;
			case ShareContentType.Trail:
				title = TranslationManager.GetTranslation("share-trail","SHARE THIS TRAIL");
				break;
			case ShareContentType.CommunityRun:
				title = TranslationManager.GetTranslation("share-communityrun","SHARE THIS COMMUNITY RUN");
				break;
			case ShareContentType.Run:
				title = TranslationManager.GetTranslation("share-run","SHARE THIS RUN");
				break;
			}
			view.FindViewById<TextView>(Resource.Id.shareTitle).Text = title;


			_facebookBtn = view.FindViewById<Button>(Resource.Id.facebookBtn);
			_facebookBtn.Click += _onShareFacebook;

			_twitterBtn = view.FindViewById<Button>(Resource.Id.twitterBtn);
			_twitterBtn.Click += _onShareTwitter;


			// The helper is created here, so OnResume, OnPause and OnDestroy rely on OnCreateView
			// having run first. A null saved state is replaced by an empty Bundle before it is
			// passed on.
			this.uiHelper = new Xamarin.Facebook.UiLifecycleHelper (Activity, null);
			if (savedInstanceState == null) { savedInstanceState = new Bundle (); }
			uiHelper.OnCreate (savedInstanceState);

			return view;
		}

		public override void OnResume()
		{
			base.OnResume();
			uiHelper.OnResume ();
		}
		
		public override void OnPause()
		{
			base.OnPause();
			uiHelper.OnPause ();
		}

		public override void OnDestroy() {
			base.OnDestroy();
			uiHelper.OnDestroy ();
		}

		void _onShareTwitter(object sender, EventArgs e)
		{
			Intent sharingIntent = new Intent(Intent.ActionSend);
			sharingIntent.PutExtra(Intent.ExtraText, _prefilledText +" "+ _linkOrImage);
			sharingIntent.SetType("text/plain");
										 
			var pm = this.Activity.PackageManager;
		
			// Lists the activities that accept a plain-text ACTION_SEND. The first whose package
			// starts with com.twitter.android becomes the explicit target, so the intent goes
			// straight to it.
			var activityList = pm.QueryIntentActivities(sharingIntent, PackageInfoFlags.MatchDefaultOnly);
		
			bool detection = false;
			for (int i = 0; i < activityList.Count; i++) 
			{
				var activity = activityList[i];
				if ((activity.ActivityInfo.PackageName.StartsWith("com.twitter.android")))
				{
					sharingIntent.SetClassName(activity.ActivityInfo.PackageName, activity.ActivityInfo.Name);
					detection = true;
					break;
				}
			}
			
			if (detection)
			{
				StartActivity(sharingIntent);
			}
			else
			{
				// Without a matching activity, the intent is not started.
				Toast.MakeText(this.Activity, "Twitter app isn't found", ToastLength.Long).Show();
			}
			
		}
				
		void _onShareFacebook(object sender, EventArgs e)
		{
			try 
			{
				PackageManager pm = this.Activity.PackageManager;
				// GetPackageInfo throws when the Facebook app is not installed, which ends the
				// share with a toast.
				pm.GetPackageInfo("com.facebook.katana", PackageInfoFlags.Activities);
			} catch (Exception) {
				Toast.MakeText(this.Activity, "Facebook app isn't found", ToastLength.Long).Show();
				return;
			}


			try {
				if(_type != ShareContentType.Run )
				{
					// Link shares use the native Facebook share dialog, and the pending call is
					// handed to uiHelper to track.
					Activity.RunOnUiThread(()=>{
						var shareDialog = new Xamarin.Facebook.Widget.FacebookDialog.ShareDialogBuilder(Activity)
							.SetLink(_linkOrImage)
							.Build();
						this.uiHelper.TrackPendingDialogCall(shareDialog.Present());
					});
					

				}
				else
				{
					Session session = Session.ActiveSession;
					
					if (session == null) {
						session = new Session.Builder(Android.App.Application.Context).SetApplicationId(Activity.Resources.GetString(Resource.String.FBId)).Build();
						Session.ActiveSession = session;
					}
					
					// An unopened session first requests publish_actions, trying single sign-on
					// with a fallback login. Posting then continues from OnActivityResult.
					if (!session.IsOpened)
					{
						Session.OpenRequest openRequest = new Session.OpenRequest(this);
						openRequest.SetPermissions(new List<String>() {"publish_actions"});
						openRequest.SetLoginBehavior(SessionLoginBehavior.SsoWithFallback);
						session.OpenForPublish(openRequest);
					}
					else
					{
						_publishPost();							
					}
				}
			} catch(Exception ex) {
				Tools.Logger.error(this, "_onShareFacebook", ex.Message);
				Toast.MakeText(this.Activity, TranslationManager.GetTranslation("home-error-message","We're sorry, an error occured. Please, retry later. "), ToastLength.Long).Show();
				
				return;
			}			
		}

		void _publishPost()
		{
			// If publish_actions has not been granted, nothing is posted and no message is shown.
			if(Session.ActiveSession.Permissions.Contains("publish_actions"))
			{
				Activity.RunOnUiThread(()=>
				{
					FitnessShareCallBack callback = new FitnessShareCallBack();
					callback.OnError += _onFacebookRunError;
					callback.OnSuccess += _onFacebookRunSuccess;

						
				   	Bundle fbParams = new Bundle();
					fbParams.PutString("course",_linkOrImage);
					fbParams.PutString("fb:explicitly_shared","true");
					fbParams.PutString("start_time",_run.StartDate);
					fbParams.PutString("end_time",_run.EndDate);
					// ref gets a random number from 0 to 9998, because Next excludes its upper
					// bound.
					fbParams.PutString("ref",new Random().Next(0,9999).ToString());

					// Posts the run as a fitness.runs action for the current user. The callback
					// reports the outcome to the two handlers below.
					new Request(Session.ActiveSession, "me/fitness.runs", fbParams, Xamarin.Facebook.HttpMethod.Post, callback).ExecuteAsync();
				});
			}
		}

		public override void OnActivityResult(int requestCode, int resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			// The post proceeds only when the session accepts this result as its own.
			if (Session.ActiveSession.OnActivityResult(Activity, requestCode, resultCode, data))
			{
			_publishPost();
			}
		}

		void _onFacebookRunSuccess(object sender,EventArgs e)
		{
			// Both the success and error outcomes show an alert and then close this dialog.
			DialogManager m = new DialogManager(FragmentManager);
			m.ShowAlert(TranslationManager.GetTranslation("share-run-ok","Votre run a été partagé sur Facebook"), string.Empty, string.Empty, null, true);
			this.Dismiss();
		}
		
		void _onFacebookRunError(object sender,EventArgs e)
		{
			DialogManager m = new DialogManager(FragmentManager);
			m.ShowAlert(TranslationManager.GetTranslation("home-error-message","We're sorry, an error occured. Please, retry later. "), string.Empty, string.Empty, null, true);
			this.Dismiss();
		}

		public class FitnessShareCallBack : Java.Lang.Object, Request.ICallback
		{
			public event EventHandler OnError;
			public event EventHandler OnSuccess;

			public FitnessShareCallBack()
			{
			}

			/// <summary>
			/// Constructor the Xamarin runtime uses to wrap an existing Java instance.
			/// </summary>
			public FitnessShareCallBack(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
			{
			}
			
			void Request.ICallback.OnCompleted(Response response)
			{
				// A response carrying an Error raises OnError, and any other response raises
				// OnSuccess. With no subscribers, nothing happens.
				if (response.Error != null)
				{
					if(OnError != null)
					{
						OnError(this,EventArgs.Empty);
					}				
				}
				else
				{
					if(OnSuccess != null)
					{
						OnSuccess(this,EventArgs.Empty);
					}
				}
			}
		}

	}
}
