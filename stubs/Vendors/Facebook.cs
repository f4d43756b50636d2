// Stand-in for the Facebook SDK 3.x binding (Xamarin.Facebook): a sign-in stand-in. Opening a session starts an
// activity-for-result that stays pending until the user answers on the device with `result ID EMAIL FIRSTNAME
// LASTNAME` (or `cancel`); the session then opens (or fails) and the me-request returns that account.
// Posts and share dialogs are recorded on the screen and answer success; app events are only kept.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Facebook.Model;

namespace Xamarin.Facebook
{
	public enum SessionState { Created, Opening, Opened, ClosedLoginFailed }

	public enum SessionLoginBehavior { SsoWithFallback }

	public enum HttpMethod { Post }

	public class Session : Java.Lang.Object
	{
		const int DefaultRequestCode = 0xface;

		public static Session ActiveSession { get; set; }

		OpenRequest _request;
		internal IGraphUser User;

		public Session(Context context) { }

		public SessionState State { get; private set; }
		public bool IsOpened { get { return State == SessionState.Opened; } }
		public bool IsClosed { get { return State == SessionState.ClosedLoginFailed; } }
		public IList<string> Permissions { get; private set; } = new List<string>();

		// Starts the login screen for a result; the user answers it on the device.
		public void OpenForPublish(OpenRequest request)
		{
			if (IsClosed)
				throw new InvalidOperationException("Cannot open a session that was closed.");
			_request = request;
			State = SessionState.Opening;
			Intent login = new Intent("com.facebook.LoginActivity");
			if (request.Fragment != null)
				request.Fragment.StartActivityForResult(login, request.RequestCode);
			else
				request.Activity.StartActivityForResult(login, request.RequestCode);
		}

		// The answer to the login: `result ID EMAIL FIRSTNAME LASTNAME` opens the session, `cancel` fails it.
		public bool OnActivityResult(Activity activity, int requestCode, int resultCode, Intent data)
		{
			if (_request == null || requestCode != _request.RequestCode)
				return false;
			OpenRequest request = _request;
			_request = null;
			string[] words = data == null ? new string[0] : (data.GetStringExtra(Android.Device.Phone.ResultExtra) ?? string.Empty)
				.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (resultCode == (int)Result.Ok && words.Length >= 1)
			{
				User = new GraphUser(words[0], words.Length > 1 ? words[1] : string.Empty,
					words.Length > 2 ? words[2] : string.Empty, words.Length > 3 ? string.Join(" ", words, 3, words.Length - 3) : string.Empty);
				Permissions = new List<string>(request.Permissions);
				State = SessionState.Opened;
			}
			else
				State = SessionState.ClosedLoginFailed;
			if (request.Callback != null)
				request.Callback.Call(this, State, null);
			return true;
		}

		public interface IStatusCallback
		{
			void Call(Session session, SessionState state, Java.Lang.Exception exception);
		}

		public class Builder : Java.Lang.Object
		{
			readonly Context _context;

			public Builder(Context context) { _context = context; }
			/// <summary>
			/// The application id is dropped here, unlike the SDK, which uses it for the session it
			/// builds.
			/// </summary>
			public Builder SetApplicationId(string applicationId) { return this; }
			public Session Build() { return new Session(_context); }
		}

		public class OpenRequest : Java.Lang.Object
		{
			internal readonly Activity Activity;
			internal readonly Android.Support.V4.App.Fragment Fragment;
			internal IList<string> Permissions = new List<string>();
			internal IStatusCallback Callback;
			internal int RequestCode = DefaultRequestCode;

			public OpenRequest(Activity activity) { Activity = activity; }
			public OpenRequest(Android.Support.V4.App.Fragment fragment) { Fragment = fragment; }

			public OpenRequest SetPermissions(IList<string> permissions) { Permissions = permissions; return this; }
			public OpenRequest SetCallback(IStatusCallback callback) { Callback = callback; return this; }
			public OpenRequest SetRequestCode(int requestCode) { RequestCode = requestCode; return this; }
			/// <summary>
			/// The login behavior is ignored in this stub; every login waits for the user's answer
			/// on the device.
			/// </summary>
			public OpenRequest SetLoginBehavior(SessionLoginBehavior behavior) { return this; }
		}
	}

	public class Request : Java.Lang.Object
	{
		readonly string _graphPath;
		readonly HttpMethod _method;
		readonly ICallback _callback;

		/// <summary>
		/// The session and parameters are not kept by this stub, so neither is sent nor recorded;
		/// the SDK sends the parameters with the request.
		/// </summary>
		public Request(Session session, string graphPath, Bundle parameters, HttpMethod httpMethod, ICallback callback)
		{
			_graphPath = graphPath;
			_method = httpMethod;
			_callback = callback;
		}

		// The post is recorded on the screen and succeeds; the callback runs on the UI thread.
		public void ExecuteAsync()
		{
			Android.Device.Screen.Record("facebook: " + _method.ToString().ToUpperInvariant() + " " + _graphPath);
			new Handler(Looper.MainLooper).Post(() =>
			{
				if (_callback != null)
					_callback.OnCompleted(new Response());
			});
		}

		// Answers with the account the user signed in with.
		public static void ExecuteMeRequestAsync(Session session, IGraphUserCallback callback)
		{
			IGraphUser user = session.IsOpened ? session.User : null;
			new Handler(Looper.MainLooper).Post(() => callback.OnCompleted(user, new Response()));
		}

		public interface ICallback
		{
			void OnCompleted(Response response);
		}

		public interface IGraphUserCallback
		{
			void OnCompleted(IGraphUser user, Response response);
		}
	}

	public class Response : Java.Lang.Object
	{
		/// <summary>
		/// Always null here, so each request reports success; in the SDK it holds the failure of a
		/// request that failed.
		/// </summary>
		public FacebookRequestError Error { get { return null; } }
	}

	public class FacebookRequestError : Java.Lang.Object { }

	public class UiLifecycleHelper : Java.Lang.Object
	{
		/// <summary>
		/// Every member of this helper does nothing in this stub and the status callback given here
		/// is never called, unlike the SDK's helper, which follows the active session through these
		/// lifecycle calls.
		/// </summary>
		public UiLifecycleHelper(Activity activity, Session.IStatusCallback callback) { }

		public void OnCreate(Bundle savedInstanceState) { }
		public void OnResume() { }
		public void OnPause() { }
		public void OnDestroy() { }
		public void TrackPendingDialogCall(Widget.FacebookDialog.PendingCall pendingCall) { }
	}

	public class AppEventsLogger : Java.Lang.Object
	{
		public static readonly List<string> Events = new List<string>();

		public static void ActivateApp(Context context, string applicationId)
		{
			lock (Events)
				Events.Add("activateApp " + applicationId);
		}

		public static AppEventsLogger NewLogger(Context context) { return new AppEventsLogger(); }
	}
}

namespace Xamarin.Facebook.Model
{
	public interface IGraphUser
	{
		string FirstName { get; }
		string LastName { get; }
		IDictionary<string, Java.Lang.Object> AsMap();
	}

	class GraphUser : Java.Lang.Object, IGraphUser
	{
		readonly Dictionary<string, Java.Lang.Object> _map = new Dictionary<string, Java.Lang.Object>();

		public GraphUser(string id, string email, string firstName, string lastName)
		{
			_map["id"] = id;
			_map["email"] = email;
			_map["first_name"] = firstName;
			_map["last_name"] = lastName;
		}

		public string FirstName { get { return (string)_map["first_name"]; } }
		public string LastName { get { return (string)_map["last_name"]; } }
		public IDictionary<string, Java.Lang.Object> AsMap() { return _map; }
	}
}

namespace Xamarin.Facebook.Widget
{
	public class FacebookDialog : Java.Lang.Object
	{
		readonly string _link;

		FacebookDialog(string link) { _link = link; }

		// The share dialog: the link is recorded on the screen and the share succeeds.
		public PendingCall Present()
		{
			Android.Device.Screen.Record("facebook: share " + _link);
			return new PendingCall();
		}

		public class PendingCall : Java.Lang.Object { }

		public class ShareDialogBuilder : Java.Lang.Object
		{
			string _link;

			public ShareDialogBuilder(Activity activity) { }
			public ShareDialogBuilder SetLink(string link) { _link = link; return this; }
			public FacebookDialog Build() { return new FacebookDialog(_link); }
		}
	}
}
