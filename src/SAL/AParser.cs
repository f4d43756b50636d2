/*
 * Generic base for calls to the web service. Each subclass creates a RestRequest in its
 * constructor. Callers then add parameters, subscribe to OnReady, OnError or OnIOError, and call
 * LoadData. LoadData checks that the host is reachable and sends the request asynchronously
 * through RestSharp, which deserializes the JSON body into T. OnDataLoaded inspects the response's
 * error node, stores Data on success, raises one event, and then calls Cancel, which detaches
 * every handler. Transport failures are retried until three attempts have been made. Dispose
 * cancels the request and drops the client, the request and the handlers.
 */
namespace Cybebex.SAL
{
	using System;
	using System.Net;
	using System.Net.Cache;
	using RestSharp;
	using Cybebex.BL;
	using Cybebex.Tools;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;

	/// <summary>
	/// The new() constraint is needed because RestSharp's generic ExecuteAsync has to create T
	/// before filling it from the JSON.
	/// </summary>
	public class AParser<T> : IDisposable where T : Responses.AResponse, new()
	{
		#region Vars & Props

		public class OnReadyEventArgs : EventArgs
		{
			public T Data { get; set; }
		}

		public class OnErrorEventArgs : EventArgs
		{
			public ErrorType Code { get; set; }
			public String Description { get; set; }
			public T Data { get; set; }
		}
		
		public event EventHandler<OnReadyEventArgs> OnReady;
		public event EventHandler<OnErrorEventArgs> OnError;
		/// <summary>
		/// Carries no payload; it fires when the host is unreachable or when the retries are used
		/// up.
		/// </summary>
		public event EventHandler OnIOError;

		protected RestClient _client;
		protected RestRequest _request;
		/// <summary>
		/// When set, OnDataLoaded ignores a response that arrives after Cancel; LoadData clears it
		/// again.
		/// </summary>
		Boolean _isCanceled = false;
		Boolean _isDisposed = false;
		/// <summary>
		/// Handle of the in-flight request; it is null when nothing is pending and is reset to null
		/// by Cancel.
		/// </summary>
		RestRequestAsyncHandle _call;

		/// <summary>
		/// Assigned only when a response arrives with codeError NONE.
		/// </summary>
		public T Data { get; set;}
		public RestRequest Request {get; set;}
		/// <summary>
		/// Turned into the cache policy of each outgoing WebRequest; it defaults to
		/// RequestCacheLevel.Default.
		/// </summary>
		public RequestCacheLevel RequestCacheLevel { get; set; }

		/// <summary>
		/// Incremented on every LoadData call and never reset on this instance.
		/// </summary>
		int _numTries = 0;

		#endregion

		#region Constructors

		public AParser ()
		{
			// Raises the process-wide limit on connections per host, which affects every later
			// ServicePoint, not only this parser.
			ServicePointManager.DefaultConnectionLimit = 1000;
			// The base URL comes from the CYBEBEX_WEBSERVICE_URL environment variable when it is
			// set; each subclass's resource name is resolved against it.
			_client = new RestClient(Environment.GetEnvironmentVariable("CYBEBEX_WEBSERVICE_URL") ?? "http://webservice.example/api/");
			_client.UserAgent = "Cybebex City Trail v" + Cybebex.Tools.SystemInfo.GetAppVersion () + ", lg=" + Cybebex.Tools.SystemInfo.GetSystemLanguage () + ", OS=" + Cybebex.Tools.SystemInfo.GetOS ();
			// Timeout is in milliseconds, so this is 30 seconds.
			_client.Timeout = 30000;
			this.RequestCacheLevel = RequestCacheLevel.Default;
		}

		#endregion

		#region Methods

		/// <summary>
		/// These three helpers add to the _request that the subclass created, so call them after
		/// construction and before LoadData; after Dispose, _request is null.
		/// </summary>
		public void addFile (string name, byte[] file, string fileName) {
			_request.AddFile( name, file, fileName);
		}

		public void addParam (string name, object value) {
			_request.AddParameter(name, value);
		}

		public void addObject (object value) {
			_request.AddObject(value);
		}

		/// <summary>
		/// Detaches the subscribers first so that no event fires for an aborted call, then aborts
		/// the WebRequest and the RestSharp handle. Abort failures are only logged, and _isCanceled
		/// is set only if a call was pending.
		/// </summary>
		public void Cancel()
		{
			OnReady = null;
			OnError = null;
			OnIOError = null;

			if (_call != null)
			{
				try 
				{ 
					if (_call.WebRequest != null) _call.WebRequest.Abort();
					_call.Abort();
				} catch(Exception e) 
				{ 
					Logger.error(this, "Cancel", e.Message); 
				}

				_isCanceled = true;
				_call = null;
			}
		}

		public void LoadData()
		{
			// Counted before the reachability check, so an attempt made while offline still uses
			// up a try.
			_numTries ++;

			// When the host is unreachable, nothing is sent: only OnIOError fires, and the
			// handlers stay attached.
			if(!WelvoLorEngine.Instance.HostReachability.IsReachable){
				if(OnIOError != null)
					OnIOError(this, new EventArgs());
				return;
			}
			
			_isCanceled = false;
			
			// Asks the server to compress the response body.
			if(_request != null)
				_request.AddHeader("Accept-Encoding","gzip,deflate");

			if(_client != null){
				// RestSharp deserializes the body into T and then calls OnDataLoaded with the
				// result.
				_call = _client.ExecuteAsync<T>(_request, this.OnDataLoaded);

				// Cache manager
				_call.WebRequest.Timeout = 30000;
				
				// The timeout and this cache policy are set on the WebRequest exposed by the
				// returned handle.
				_call.WebRequest.CachePolicy = new System.Net.Cache.RequestCachePolicy(RequestCacheLevel);
			}

			Logger.info(this, "LoadData", "Try n°" + _numTries);
		}

		/// <summary>
		/// Handles the response of the asynchronous request.
		/// </summary>
		/// <param name="response">Response</param>
		protected virtual void OnDataLoaded (IRestResponse<T> response)
		{
			// Drops responses for a parser that has been cancelled or disposed.
			if(_isCanceled ||_isDisposed) return;

			// Completed means the HTTP exchange finished, whatever its status code; transport
			// failures and timeouts take the else branch.
			if (response != null && response.ResponseStatus == ResponseStatus.Completed) {

				Logger.debug(this, "OnDataLoaded", response.Content);

				// A body without the error node is treated as malformed and reported as
				// CONNECTION_ERROR.
				if (response.Data == null || response.Data.error == null) {
					Logger.error (this, "Wrong JSON Format : error node is missing");
					if (OnError != null)
						OnError (this, new OnErrorEventArgs () { Code = ErrorType.CONNECTION_ERROR, Description = "Wrong JSON Format : error node is missing", Data = response.Data});
				} else if (response.Data.error.codeError != ErrorType.NONE) {
					// A codeError other than NONE is a failure reported by the service; its code,
					// its description and the deserialized response go to OnError.
					Logger.warning (this, "ws error", "code=" + response.Data.error.code, "description=" + response.Data.error.description);
					if (OnError != null)
						OnError (this, new OnErrorEventArgs () { Code = response.Data.error.codeError, Description = response.Data.error.description, Data = response.Data});
				} else {
					Data = response.Data;

					if (OnReady != null)
						OnReady (this, new OnReadyEventArgs () { Data = response.Data});
				}
				// Runs after every completed response and clears all three events, so subscribers
				// are notified at most once.
				Cancel ();
			
			} else {

				if(response != null)
					Logger.error(this, "RestSharp Error", "ResponseStatus isn't Completed.", response.ErrorMessage, response.ContentEncoding, response.ErrorException, response.Content);
				else
					Logger.error(this, "RestSharp Error", "ResponseStatus isn't Completed : response is null");
				
				// Worked example: the first LoadData sets _numTries to 1, and failures at 1 and 2
				// call LoadData again, while a failure at 3 raises OnIOError. That makes three
				// attempts in all.
				if (_numTries < 3) {
					LoadData();
				} else 	if(OnIOError != null) {
					OnIOError(this, new EventArgs ());
					Cancel ();
				}
			}
		}

		/// <summary>
		/// Guarded by _isDisposed, so repeated calls do nothing. ClearHandlers removes RestSharp's
		/// registered content handlers before the client is released.
		/// </summary>
		public void Dispose()
		{
			if(!_isDisposed)
			{
				Cancel ();

				if(_client != null)
				{
					_client.ClearHandlers();
					_client = null;
				}

				OnError = null;
				OnReady = null;
				OnIOError = null;
				_request = null;
				Data = null;
				_isDisposed = true;
			}
		}

		#endregion	
	
	}
}
