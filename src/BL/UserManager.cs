/*
 * Keeps the app's current user in a static field and runs every user-related webservice call
 * around it, saving results through a local data manager. Init loads the stored user, then checks
 * its uid online. Login, registration and profile updates share one path: the parsed user is
 * written locally, translations are refreshed when the language changed, and _dispReady raises the
 * event for the current state. The private State value links these asynchronous callbacks, so each
 * entry point sets it before starting a request and _dispReady sets it back to Idle. Level, stats,
 * password, picture and expert requests each report through their own events.
 */
using System;
using System.Collections.Generic;
using Cybebex.DL;
using Cybebex.SAL;
using Cybebex.Tools;
using Cybebex.DAL;
using Cybebex.BL.Constants;
using Cybebex.SAL.Responses;
using System.Globalization;

namespace Cybebex.BL
{
	/// <summary>
	/// Each request holds at most one live parser per field; every cancel or kill helper detaches
	/// its handlers before disposing it, so a later callback from an abandoned request never
	/// reaches this manager.
	/// </summary>
	public class UserManager : ADataManager
	{
		/// <summary>
		/// Tells shared callbacks such as _dispReady and the error handlers which operation they
		/// are finishing; Idle means nothing is pending and falls to the logging default in
		/// _dispReady.
		/// </summary>
		private enum State
		{
			Init,
			Registration,
			Login,
			Updating,
			Idle
		}

		#region events

		/// <summary>
		/// This event and the level and stats completion events have no empty default handler, so
		/// every place that raises them checks for null first.
		/// </summary>
		public event EventHandler<UserManagerArgs<SAL.Responses.User>> OnRegistrationComplete;
		public event EventHandler<UserEventArgs> OnRegistrationError;

		public event EventHandler OnUserPictureUploaded = delegate {};
		public event EventHandler OnUserPictureUploadingError = delegate {};

		public event EventHandler OnLogged = delegate {};
		public event EventHandler OnLoginError = delegate {};
		public event EventHandler OnUnLogged = delegate {};
		public event EventHandler OnUpdated = delegate {};
		public event EventHandler OnErrorUpdating = delegate {};

		public event EventHandler<UserManagerArgs<SAL.Responses.UserLevel>> OnLevelComplete;
		public event EventHandler OnLevelError = delegate {};
		public event EventHandler<UserManagerArgs<SAL.Responses.UserStats>> OnStatsComplete;
		public event EventHandler OnStatsError = delegate {};

		public event EventHandler OnPasswordComplete = delegate {};
		public event EventHandler OnPasswordError = delegate {};

		public event EventHandler OnExpertRegistrationComplete = delegate {};
		public event EventHandler OnExpertRegistrationFailed = delegate {};

		#endregion

		#region variables

		/// <summary>
		/// Static, so all instances share one user; the constructor and every logout or removal
		/// replace it with a new empty User instead of null.
		/// </summary>
		private static SAL.Responses.User _user;

		// temporary storage before loading is complete
		private SAL.Responses.User _tmpUser;

		// save user info locally
		private UserDataManager _dataManager;

		// get user info from webservice
		private UserInfosParser _userParser;
		/// <summary>
		/// Update parser; UpdateUser cancels any previous one before creating it, so at most one
		/// update is in flight.
		/// </summary>
		private UpdateUserParser _parserUpdate;

		// user picture
		private UserPictureUploader _userPictureUploaderParser;

		// register as expert
		private RegisterAsExpertParser _registerAsExpertParser;

		// register new user
		private RegisterUserParser _registrationParser;

		// define state
		private State _state = State.Idle;
		/// <summary>
		/// Set when a user with a different language is saved; _onUserUpdated reads it to refresh
		/// translations, and _onTranslationsUpdated clears it before dispatching ready.
		/// </summary>
		private bool _needsLanguageUpdate;

		#endregion

		#region init

		/// <summary>
		/// Resets the static user to an empty User, so until Init finishes any instance sees no
		/// stored user.
		/// </summary>
		public UserManager(CybebexDatabase database) : base(database)
		{

			_dataManager = new UserDataManager(database);
			_user = new SAL.Responses.User();
		}

		public SAL.Responses.User User
		{
			get { return _user; }
		}

		public bool IsUserLogged
		{
			// Any status other than UnLogged counts as logged in.
			get { return _user.Status != UserStatus.UnLogged; }
		}

		/// <summary>
		/// The registered list is searched before the waiting list, so an id in both reports
		/// Registered: with registered [3, 7] and waiting [7], id 7 returns Registered. When nobody
		/// is logged in, neither list is read.
		/// </summary>
		public CommunityRunRegistrationStatus GetCommunityRunRegistrationStatus(int id)
		{
			if (IsUserLogged)
			{
				int i = 0;
				int numItems = 0;

				if (User != null && User.CommunityRunRegister != null)
				{
					numItems = User.CommunityRunRegister.Count;
					for (; i < numItems; i++)
					{
						if (User.CommunityRunRegister[i] == id)
						{
							return CommunityRunRegistrationStatus.Registered;
						}
					}
				}

				if (User != null && User.CommunityRunWaitingList != null)
				{
					i = 0;
					numItems = User.CommunityRunWaitingList.Count;
					for (; i < numItems; i++)
					{
						if (User.CommunityRunWaitingList[i] == id)
						{
							return CommunityRunRegistrationStatus.WaitingList;
						}
					}
				}
			}

			return CommunityRunRegistrationStatus.NotRegistered;
		}

		public override void Init()
		{
			// Set before the load so the callbacks below know they are finishing startup rather
			// than a login.
			_state = State.Init;

			_dataManager.OnGotUser += _onGotUser;
			_dataManager.GetUser();
		}

		void _onGotUser(object sender, UserEventArgs e)
		{
			// Detached first so a later GetUser call does not run this handler again.
			_dataManager.OnGotUser -= _onGotUser;
			if (e.User != null)
			{
				// The stored user is adopted at once and then checked against the server by uid;
				// ready is raised later by whichever parser or database callback ends that check.
				_user = e.User;
				_checkUserUID(e.User.Uid);
			}
			else
			{
				Logger.info(this, "no user data in database");
				// Nothing stored: startup finishes immediately with the empty user from the
				// constructor.
				_isFullyInitialized = true;
				_dispReady();
			}
		}

		#endregion

		#region login

		public void LogFacebook(string facebookID, string email)
		{
			_state = State.Login;
			_checkUserFB(facebookID, email);
		}
		
		public void Log(string email, string password)
		{
			_state = State.Login;
			_checkUserEmail(email, password);
		}

		public void Log(string facebookID)
		{
			_state = State.Login;
			_checkUserFB(facebookID);
		}

		public void CancelLogin()
		{
			_state = State.Idle;
			// Back to Idle with the parser gone, so no login event fires for the abandoned
			// request.
			_killUserParser();
		}

		private void _buildUserInfoParserForChekUser()
		{
			// Removes any previous request first, so its callbacks cannot fire against the new
			// one.
			_killUserParser();// kill existing before creating
			
			_userParser = new UserInfosParser();
			_userParser.OnReady += _onUserLoaded;
			_userParser.OnError += _onUserLoadingError;
			_userParser.OnIOError += _onUserLoadingIOError;
		}

		/// <summary>
		/// Used only from _onGotUser during startup to confirm the stored uid.
		/// </summary>
		private void _checkUserUID(string uid)
		{
			_buildUserInfoParserForChekUser();
			_userParser.addParam("uid", uid);
			_userParser.LoadData();
		}

		private void _checkUserEmail(string email, string password)
		{
			_buildUserInfoParserForChekUser();
			_userParser.addParam("email", email);
			_userParser.addParam("password", password);
			_userParser.LoadData();
		}

		private void _checkUserFB(string facebookID, string email = null)
		{
			_buildUserInfoParserForChekUser();
			_userParser.addParam("facebook_id", facebookID);
			// Email is only sent when supplied; the single-argument Log overload leaves it out.
			if (email != null)
			{
				_userParser.addParam("email", email);
			}
			_userParser.LoadData();
		}

		private void _killUserParser()
		{
			if (_userParser != null)
			{
				// Handlers come off before Cancel and Dispose, and the field is nulled, so repeat
				// calls do nothing.
				_userParser.OnReady -= _onUserLoaded;
				_userParser.OnError -= _onUserLoadingError;
				_userParser.OnIOError -= _onUserLoadingIOError;
				_userParser.Cancel();
				_userParser.Dispose();
				_userParser = null;
			}
		}

		private void _onUserLoadingError(object sender, SAL.AParser<SAL.Responses.User>.OnErrorEventArgs e)
		{
			_killUserParser();

			// A rejected stored uid removes the local user; during Init, _onUserRemoved then
			// finishes startup.
			if (e.Code == ErrorType.UID_UNKNOWN)
			{
				Logger.info(this, "UID stored in database is unknown");
				_removeUserInDatabase();
			}
			else if (e.Code == ErrorType.INCORRECT_USER)
			{
				// A wrong login also clears the local copy and the in-memory user before reporting
				// the error.
				_removeUserInDatabase();
				_user = new SAL.Responses.User();
				OnLoginError(this, System.EventArgs.Empty);	
			}
			else
			{
				Logger.warning(this, "webservice error (" + e.Code + ", " + e.Description + ")");
				// Other webservice errors during startup go to the base class error path and stop;
				// outside startup they count as login failures.
				if (_state == State.Init)
				{
					_state = State.Idle;
					OnError(System.EventArgs.Empty);
					return;
				}
				OnLoginError(this, System.EventArgs.Empty);	
			}
		}

		private void _onUserLoadingIOError(object sender, EventArgs e)
		{
			_killUserParser();

			// A network failure at startup keeps the stored user and still reports ready, so the
			// app can start offline.
			if (_state == State.Init)
			{
				Logger.warning(this, "webservice IOError => considering user info stored is valid");
				_dispReady();
			}
			else
			{
				OnLoginError(this, System.EventArgs.Empty);	
			}
		}

		private void _onUserLoaded(object sender, SAL.AParser<SAL.Responses.User>.OnReadyEventArgs e)
		{
			_killUserParser();

			// A reply with an empty uid counts as a failed login.
			if (e.Data.Uid == string.Empty)
			{
				_state = State.Idle;
				OnLoginError(this, System.EventArgs.Empty);
			}
			else
			{
				// A valid user is saved locally; the flow continues in _onUserUpdated.
				_insertOrUpdateUserIntoDB(e.Data);
			}
		}

		#endregion

		#region data

		private void _removeUserInDatabase()
		{
			// Subscribed before RemoveUser so the removal callback is caught; it continues in
			// _onUserRemoved.
			_dataManager.OnUserRemoved += _onUserRemoved;
			_dataManager.RemoveUser();
		}

		private void _onUserRemoved(object sender, EventArgs e)
		{
			_dataManager.OnUserRemoved -= _onUserRemoved;
			_user = new SAL.Responses.User();

			// During Init this ends startup after a rejected uid; in other states it only clears
			// the in-memory user.
			if (_state == State.Init)
			{
				_isFullyInitialized = true;
				_dispReady();
			}
		}

		/// <summary>
		/// Local-only changes: nothing is sent to the server and the save callback is not awaited.
		/// </summary>
		public void UpdateUserCommunityRuns(List<int> registered, List<int> waitingList)
		{
			if (_user != null)
			{
				_user.CommunityRunRegister = registered;
				_user.CommunityRunWaitingList = waitingList;
				_dataManager.SetUser(_user); // store locally
			}
		}

		public void AddUserPhone(string phone)
		{
			if (_user != null)
			{
				_user.Phone = phone;
				_dataManager.SetUser(_user); // store locally
			}
		}

		// update specified user
		public void UpdateUser(SAL.Responses.User user)
		{
			// State and _tmpUser are set before CancelUpdateUser, which only detaches the previous
			// parser, so the newest user replaces any pending one.
			_state = State.Updating;
			_tmpUser = user;
			
			CancelUpdateUser();
			
			_parserUpdate = new UpdateUserParser();
			_parserUpdate.OnError += _onErrorUpdatingUser;
			_parserUpdate.OnIOError += _onErrorUpdatingUser;
			_parserUpdate.OnReady += _onUserUpdatedOnServer;

			_parserUpdate.addParam("uid", user.Uid);
			_parserUpdate.addParam("id_country", user.Country);
			_parserUpdate.addParam("state", user.States);
			// Enums are sent as their integer values and booleans as 1 or 0.
			_parserUpdate.addParam("gender", (int)user.Gender);
			_parserUpdate.addParam("firstname", user.Firstname);
			_parserUpdate.addParam("lastname", user.Lastname);
			_parserUpdate.addParam("city", user.City);
			_parserUpdate.addParam("zipcode", user.Zipcode);
			_parserUpdate.addParam("language", user.Language);
			_parserUpdate.addParam("birthdate", user.Birthdate);
			_parserUpdate.addParam("unit_system", (int)user.DistanceUnit);
			_parserUpdate.addParam("clothing_size", user.ClothingSize);
			_parserUpdate.addParam("shoe_size", user.ShoeSize);
			// Round-trip format with invariant culture keeps a '.' decimal separator whatever the
			// device locale.
			_parserUpdate.addParam("height", user.Height.ToString("r", CultureInfo.InvariantCulture));
			_parserUpdate.addParam("weight", user.Weight);
			_parserUpdate.addParam("phone", user.Phone);
			_parserUpdate.addParam("optin", user.Optin ? 1 : 0);
			_parserUpdate.addParam("countdownType", (int)user.CountdownType);
			_parserUpdate.addParam("runUnitType", (int)user.RunUnitType);
			_parserUpdate.addParam("automaticPauseOnAddSpot", user.AutomaticPauseOnAddSpot ? 1 : 0);
			
			_parserUpdate.LoadData();
		}

		/// <summary>
		/// Handles both OnError and OnIOError; _user is left unchanged because it is only replaced
		/// after the server accepts.
		/// </summary>
		private void _onErrorUpdatingUser(object sender, EventArgs e)
		{
			CancelUpdateUser();
			_tmpUser = null;
			OnErrorUpdating(this, System.EventArgs.Empty);
		}

		private void _onUserUpdatedOnServer(object sender, SAL.AParser<SAL.Responses.UpdateUserResponse>.OnReadyEventArgs e)
		{
			// The server-computed name is copied in before _tmpUser becomes the current user.
			_tmpUser.Name = e.Data.Name;
			// On a language change translations are refreshed first, and _onTranslationsUpdated
			// saves afterwards because _needsLanguageUpdate is false on this path.
			if (_user.Language != _tmpUser.Language)
			{
				_user = _tmpUser;
				_updateTranslations();
			}
			else 
			{
                _user = _tmpUser;
				_saveUserOnLocalDB();
			}
		}

		private void _updateTranslations()
		{
			// Subscribed before UpdateLanguage so the completion callback is caught.
			WelvoLorEngine.Instance.TranslationManager.OnUpdated += _onTranslationsUpdated;
			WelvoLorEngine.Instance.TranslationManager.UpdateLanguage();
		}

		private void _onTranslationsUpdated(object sender, EventArgs e)
		{
			WelvoLorEngine.Instance.TranslationManager.OnUpdated -= _onTranslationsUpdated;
			// The flag is only true when coming from _onUserUpdated after login or startup, where
			// the user is already saved, so ready goes out directly; the update path saves next
			// instead.
			if (_needsLanguageUpdate)
			{
				_needsLanguageUpdate = false;
				_isFullyInitialized = true;
				_dispReady();
			}
			else
			{
				_saveUserOnLocalDB();
			}
		}

		private void _saveUserOnLocalDB()
		{
			// Saves _tmpUser; _onUserUpdated then sees no pending language update and dispatches
			// ready, raising OnUpdated in the Updating state.
			_dataManager.OnUserUpdated += _onUserUpdated;
			_dataManager.SetUser(_tmpUser);
		}

		public void CancelUpdateUser()
		{
			if (_parserUpdate != null)
			{
				_parserUpdate.OnError -= _onErrorUpdatingUser;
				_parserUpdate.OnIOError -= _onErrorUpdatingUser;
				_parserUpdate.OnReady -= _onUserUpdatedOnServer;

				_parserUpdate.Dispose();
				_parserUpdate = null; 
			}
		}


		/// <summary>
		/// Saves and adopts a user coming from login, startup or registration.
		/// </summary>
		private void _insertOrUpdateUserIntoDB(SAL.Responses.User user)
		{
			// needs refresh all labels in database ?
			if (_user.Language != user.Language)
			{
				_needsLanguageUpdate = true;
			}
				
			_user = user;

			_dataManager.OnUserUpdated += _onUserUpdated;
			_dataManager.SetUser(user);
		}

		/// <summary>
		/// Shared completion of every local save started by _insertOrUpdateUserIntoDB and
		/// _saveUserOnLocalDB.
		/// </summary>
		private void _onUserUpdated(object sender, DAL.UserEventArgs e)
		{
			_dataManager.OnUserUpdated -= _onUserUpdated;

			// since the user language changed , we need to update our stuff
			if (_needsLanguageUpdate)
			{
				_updateTranslations();
			}
			else
			{
				_isFullyInitialized = true;
				_dispReady();
			}
		}

		/// <summary>
		/// The single place where a finished login, startup, registration or update raises its
		/// event; each case sets the state back to Idle first.
		/// </summary>
		private void _dispReady()
		{
			if (User.Status == UserStatus.UnLogged)
			{
				Logger.info(this, "UserManager Ready, no user logged");
			}
			else
			{
				Logger.info(this, "UserManager Ready", User.Name, User.Status, User.Uid);
			}
			switch (_state)
			{
				case State.Init:
					_state = State.Idle;
					OnReady(System.EventArgs.Empty);
					break;

				case State.Registration:
					_state = State.Idle;
					if (OnRegistrationComplete != null)
					{
						OnRegistrationComplete(this, new UserManagerArgs<SAL.Responses.User>() { Data = _user });
					}
					break;

				case State.Login:
					_state = State.Idle;
					OnLogged(this, System.EventArgs.Empty);
					break;

				case State.Updating:
					_state = State.Idle;
					OnUpdated(this, System.EventArgs.Empty);
					break;

				default: Logger.error(this, "unhandled State", _state); break;
			}
		}

		#endregion

		#region logout

		public void LogOut()
		{
			// Removal is not awaited; the empty user is set and OnUnLogged is raised right away,
			// without changing the state.
			_dataManager.RemoveUser();
			_user = new SAL.Responses.User();
			OnUnLogged(this, System.EventArgs.Empty);
		}

		#endregion

		#region register new user

		public void RegisterUser(UserPostData data)
		{
			// On success the returned user is saved locally twice: first in
			// _setUserDataAfterRegistration, then through _insertOrUpdateUserIntoDB.
			_state = State.Registration;
			_registrationParser = new RegisterUserParser();
			_registrationParser.OnReady += _setUserDataAfterRegistration;
			_registrationParser.OnError += _onRegistrationError;
			_registrationParser.OnIOError += _onRegistrationIOError;
			_registrationParser.addObject(data);
			_registrationParser.LoadData();
		}

		private void _setUserDataAfterRegistration(object sender, System.EventArgs e)
		{
			var parser = (RegisterUserParser) sender;
			// OnIOError stays attached here; _killRegistrationParser detaches all three handlers
			// in _onRegistrationCompleted.
			parser.OnReady -= _setUserDataAfterRegistration;
			parser.OnError -= _onRegistrationError;

			_dataManager.OnUserUpdated += _onRegistrationCompleted;
			_dataManager.SetUser(parser.Data);
		}

		private void _onRegistrationIOError(object sender, System.EventArgs e)
		{
			_killRegistrationParser();
			if (OnRegistrationError != null)
			{
				// Network failures reach listeners as WRONG_DATA_FORMAT.
				OnRegistrationError(this, new UserEventArgs() { Error = ErrorType.WRONG_DATA_FORMAT });
			}
		}

		private void _onRegistrationError(object sender, SAL.AParser<SAL.Responses.User>.OnErrorEventArgs e)
		{
			_killRegistrationParser();
			if (OnRegistrationError != null)
			{
				OnRegistrationError(this, new UserEventArgs() { Error = e.Code });
			}
		}

		private void _onRegistrationCompleted(object sender, DAL.UserEventArgs e)
		{
			_killRegistrationParser();
			_dataManager.OnUserUpdated -= _onRegistrationCompleted;

			// After the first save succeeds, the normal save path runs, and _dispReady in the
			// Registration state raises OnRegistrationComplete.
			if (e.Error == ErrorType.NONE)
			{
				_insertOrUpdateUserIntoDB(e.User);
			}
			else if (OnRegistrationError != null)
			{
				OnRegistrationError(this, new UserEventArgs() { Error = e.Error });
			}
		}

		public void CancelRegistration()
		{
			_killRegistrationParser();
		}

		private void _killRegistrationParser()
		{
			if (_registrationParser != null)
			{
				_registrationParser.OnReady -= _setUserDataAfterRegistration;
				_registrationParser.OnError -= _onRegistrationError;
				_registrationParser.OnIOError -= _onRegistrationIOError;
				_registrationParser.Dispose();
				_registrationParser = null;
			}
		}

		#endregion

		#region run

		// update user after a run
		public void UpdateUserAfterRun(UserStatus newStatus, int points = -1, List<int> discoveredSpots = null)
		{
			// Changes only the in-memory user; nothing is saved locally. Points of -1 and null
			// spots leave those fields unchanged.
			User.Status = newStatus;

			if (points != -1)
			{
				User.NumPoints = points;
			}
			if (discoveredSpots != null)
			{
				User.DiscoveredSpots = discoveredSpots;
			}
		}

		public void GetUserLevel()
		{
			// Each call builds its own parser, so calls can overlap; the handlers find their
			// parser through sender and detach all three handlers.
			var parser = new UserLevelParser();
			parser.OnReady += _onGetUserLevel;
			parser.OnError += _onGetUserLevelError;
			parser.OnIOError += _onGetUserLevelError;
			parser.addParam("uid", _user.Uid);
			parser.addParam("language", _user.Language);
			parser.LoadData();
		}

		private void _onGetUserLevel(object sender, System.EventArgs e)
		{
			var parser = (UserLevelParser) sender;
			parser.OnReady -= _onGetUserLevel;
			parser.OnError -= _onGetUserLevelError;
			parser.OnIOError -= _onGetUserLevelError;

			// A reply can still carry an error code, which is reported as a level error.
			if (parser.Data.error.codeError == ErrorType.NONE)
			{
				if (OnLevelComplete != null)
				{
					OnLevelComplete(this, new UserManagerArgs<UserLevel>() { Data = parser.Data });
				}
			}
			else
			{
				OnLevelError(this, System.EventArgs.Empty);
			}
		}

		private void _onGetUserLevelError(object sender, System.EventArgs e)
		{
			var parser = (UserLevelParser) sender;
			parser.OnReady -= _onGetUserLevel;
			parser.OnError -= _onGetUserLevelError;
			parser.OnIOError -= _onGetUserLevelError;

			OnLevelError(this, System.EventArgs.Empty);
		}



		public void GetUserStats()
		{
			// Same pattern as GetUserLevel, with its own parser and events.
			var parser = new UserStatsParser();
			parser.OnReady += _onGetUserStats;
			parser.OnError += _onGetUserStatsError;
			parser.OnIOError += _onGetUserStatsError;
			parser.addParam("uid", _user.Uid);
			parser.addParam("language", _user.Language);
			parser.LoadData();
		}

		private void _onGetUserStats(object sender, System.EventArgs e)
		{
			var parser = (UserStatsParser) sender;
			parser.OnReady -= _onGetUserStats;
			parser.OnError -= _onGetUserStatsError;
			parser.OnIOError -= _onGetUserStatsError;

			if (parser.Data.error.codeError == ErrorType.NONE)
			{
				if (OnStatsComplete != null)
				{
					OnStatsComplete(this, new UserManagerArgs<UserStats>() { Data = parser.Data });
				}
			}
			else
			{
				OnStatsError(this, System.EventArgs.Empty);
			}
		}
		
		private void _onGetUserStatsError(object sender, System.EventArgs e)
		{
			var parser = (UserStatsParser) sender;
			parser.OnReady -= _onGetUserStats;
			parser.OnError -= _onGetUserStatsError;
			parser.OnIOError -= _onGetUserStatsError;

			OnStatsError(this, System.EventArgs.Empty);
		}

		public void ResetPassword(string email)
		{
			var parser = new LostPasswordParser();
			parser.OnReady += _onResetPasswordComplete;
			parser.OnError += _onResetPasswordError;
			parser.OnIOError += _onResetPasswordError;
			parser.addParam("email", email);
			// The language comes from the engine's UserManager user, not from this instance's
			// field.
			parser.addParam("language", WelvoLorEngine.Instance.UserManager.User.Language);
			parser.LoadData();
		}

		private void _onResetPasswordComplete(object sender, System.EventArgs e)
		{
			var parser = (LostPasswordParser) sender;
			parser.OnReady -= _onResetPasswordComplete;
			parser.OnError -= _onResetPasswordError;
			parser.OnIOError -= _onResetPasswordError;

			if (parser.Data.error.codeError == ErrorType.NONE)
			{
				OnPasswordComplete(this, System.EventArgs.Empty);
			}
			else
			{
				OnPasswordError(this, System.EventArgs.Empty);
			}
		}

		private void _onResetPasswordError(object sender, System.EventArgs e)
		{
			var parser = (LostPasswordParser) sender;
			parser.OnReady -= _onResetPasswordComplete;
			parser.OnError -= _onResetPasswordError;
			parser.OnIOError -= _onResetPasswordError;

			// The pattern match only succeeds for error arguments of this exact generic type; a
			// password already sent counts as success, and any other failure, including IO errors,
			// reports OnPasswordError.
			if (e is SAL.AParser<SAL.Responses.AResponse>.OnErrorEventArgs error && error.Code == ErrorType.PASSWORD_ALREADY_SENT)
			{
				OnPasswordComplete(this, System.EventArgs.Empty);
			}
			else
			{
				OnPasswordError(this, System.EventArgs.Empty);
			}
		}

		#endregion

		#region user picture

		public void UpdateUserPicture(byte[] imageBytes)
		{
			_userPictureUploaderParser = new UserPictureUploader();
			_userPictureUploaderParser.OnReady += _onPictureUploaded;
			_userPictureUploaderParser.OnError += _onPictureUploadingError;
			_userPictureUploaderParser.OnIOError += _onPictureUploadingError;
			// The image goes under the "user_picture" field with a fixed file name, and the uid
			// comes from the engine's UserManager.
			_userPictureUploaderParser.addFile("user_picture", imageBytes, "picture.jpg");
			_userPictureUploaderParser.addParam("uid", WelvoLorEngine.Instance.UserManager.User.Uid);
			_userPictureUploaderParser.LoadData();
		}

		public void CancelUpdateUserPicture()
		{
			// Nulling the events removes every external subscriber, so callers must subscribe
			// again before the next upload.
			OnUserPictureUploaded = null;
			OnUserPictureUploadingError = null;

			if (_userPictureUploaderParser != null)
			{
				_userPictureUploaderParser.OnReady -= _onPictureUploaded;
				_userPictureUploaderParser.OnError -= _onPictureUploadingError;
				_userPictureUploaderParser.OnIOError -= _onPictureUploadingError;
				_userPictureUploaderParser.Dispose();
				_userPictureUploaderParser = null; 
			}
		}

		private void _onPictureUploaded(object sender, SAL.AParser<SAL.Responses.UserPictureResponse>.OnReadyEventArgs e)
		{
			// Only the in-memory media is updated; nothing is saved locally here.
			_user.Media = e.Data.User.Media;
			if (OnUserPictureUploaded != null)
			{
				OnUserPictureUploaded(this, System.EventArgs.Empty);
			}
			CancelUpdateUserPicture();
		}

		private void _onPictureUploadingError(object sender, System.EventArgs e)
		{
			if (OnUserPictureUploadingError != null)
			{
				OnUserPictureUploadingError(this, System.EventArgs.Empty);
			}
			CancelUpdateUserPicture();
		}

		#endregion

		#region expert

		public void RegisterAsExpert()
		{
			// Only a Beginner whose CanBeExpert flag is set may register; otherwise failure is
			// reported without calling the server.
			if (_user.Status == UserStatus.Beginner && _user.CanBeExpert)// just in case
			{
				CancelRegisterAsExpert();
				// call webservice
				_registerAsExpertParser = new RegisterAsExpertParser(_user.Uid);
				_registerAsExpertParser.OnError += _onRegisterAsExpertFailed;
				_registerAsExpertParser.OnIOError += _onRegisterAsExpertFailed;
				_registerAsExpertParser.OnReady += _onRegisteredAsExpert;
				_registerAsExpertParser.LoadData();
			}
			else
			{
				Logger.error(this, "User can't be expert, status=", _user.Status, _user.CanBeExpert);
				OnExpertRegistrationFailed(this, System.EventArgs.Empty);
			}
		}

		public void CancelRegisterAsExpert()
		{
			if (_registerAsExpertParser != null)
			{
				_registerAsExpertParser.OnError -= _onRegisterAsExpertFailed;
				_registerAsExpertParser.OnIOError -= _onRegisterAsExpertFailed;
				_registerAsExpertParser.OnReady -= _onRegisteredAsExpert;
				_registerAsExpertParser.Dispose();
				_registerAsExpertParser = null; 
			}
		}

		private void _onRegisterAsExpertFailed(object sender, System.EventArgs e)
		{
			CancelRegisterAsExpert();
			OnExpertRegistrationFailed(this, System.EventArgs.Empty);
		}

		private void _onRegisteredAsExpert(object sender, SAL.AParser<SAL.Responses.AResponse>.OnReadyEventArgs e)
		{
			CancelRegisterAsExpert();
			// update user status locally
			_user.SetAsExpert();
			// The local save is not awaited; listeners get both the expert event and the general
			// OnUpdated event.
			_dataManager.SetUser(_user); // store locally

			// notify
			OnExpertRegistrationComplete(this, System.EventArgs.Empty);
			OnUpdated(this, System.EventArgs.Empty);
		}

		#endregion
	}
}
