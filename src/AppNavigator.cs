/*
 * Keeps the current screen path as a slash-separated URL and a history of visited URLs. SetURL
 * rewrites special URLs, appends to history, splits the URL into one AppNavigatorData per segment,
 * raises OnNavigatorChange and reports the screen to Google Analytics and Insights. Back pops
 * history and replays the previous URL through SetURL with isBack set. DataByLevel lets screens
 * read the entry for their depth.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xamarin;
using Android.App;
using Google.Analytics.Tracking;



namespace Cybebex
{
	public class AppNavigator
	{
		public event EventHandler<NavigatorChangeArgs> OnNavigatorChange;

		private bool _isBack;
		private List<AppNavigatorData> _currentPath;
		private List<string> _history;
		private string _capture=string.Empty;
		private string _memory=string.Empty;

		public AppNavigator ()
		{
			_currentPath=new List<AppNavigatorData>();
			_history=new List<string>();
		
		}
		public void SetCapture()
		{
			_capture=_history.Last();
		}
		public bool IS_BACK
		{
			get {return _isBack;}
		}

		public void SetURL(string url,bool isBack=false)
		{
			
			_isBack=isBack;

			if(string.IsNullOrEmpty(url)==true)
				return;
			// A user object without a Uid is sent to the registration screen instead, and the
			// wanted URL is kept in MEMORY; with no user object at all the URL is left as is.
			if(url.Contains("run_activity") || url.Contains("settings"))
			{
				if (Cybebex.BL.WelvoLorEngine.Instance.UserManager.User != null)
					if (string.IsNullOrEmpty(Cybebex.BL.WelvoLorEngine.Instance.UserManager.User.Uid))
				{
					MEMORY = url;
					url = "root/registration/r_home/r_need_feature";
				}
				
			}
			if(url.Contains("*"))
			{
				var last=url.Replace("*/",string.Empty);
				var path=last.Split('/')[0];
				url=Regex.Split(_history.Last(),path)[0];
				Regex rgx=new Regex("/trail_detail(.*)");
				url= rgx.Replace(url,string.Empty);

				rgx=new Regex("/spot_detail(.*)");
				url= rgx.Replace(url,string.Empty);

				if(url.EndsWith("/")==false)
					url+="/";
				url+=last;
			}

            // Repeating the last URL is ignored unless it comes from Back, which has already
            // removed its entry and relies on this path to rebuild the screen data.
            if (_history.Count == 0 || _history.Last() != url)
				_history.Add(url);
			else
				if(isBack==false)
					return;

            _currentPath.Clear();
			
			var arrayPath=url.Split('/');
			for(var i=0;i<arrayPath.Length;i++)
			{
				// A segment 'trail_detail:5' gives ViewPath 'trail_detail' and Params ['5']; Path
				// and PathID come from the next segment, so the last entry has Path equal to its
				// own ViewPath and an empty PathID.
				var path=arrayPath[i].Split(':');
				var viewPath=path[0];
				List<object> parameters=new List<object>();

				if(path.Length>0)
				{
					for(var j=1;j<path.Length;j++)
					parameters.Add(path[j]);
				}


				string nextPath=viewPath;
				string pathID=string.Empty;

				if(i!=arrayPath.Length-1)
				{
					pathID=arrayPath[i+1];
					nextPath=arrayPath[i+1].Split(':')[0];
				}			
				_currentPath.Add(new AppNavigatorData(){Path=nextPath,Params=parameters,PathID=pathID,
					ViewPath=viewPath});
			}

			if(OnNavigatorChange!=null)
				OnNavigatorChange(this,new NavigatorChangeArgs());
	

			// for Google Analytics 

			EasyTracker tracker = EasyTracker.GetInstance(global::Android.App.Application.Context);
			tracker.Set("&cd", url);
			tracker.Send(MapBuilder.CreateAppView().Build());


			Insights.Track("screenChange",new Dictionary<string,string>{
				{"url",url} 
			});
		}

		public Boolean WillBackQuit( string path )
		{
			Boolean willbackquit = false;
			if (_history.Count >= 2) 
			{
				// True when the entry Back would return to does not contain path; false with fewer
				// than two entries.
				willbackquit = !_history[_history.Count - 2].Contains(path);
			}
			return willbackquit;
		}

		public void ClearBack(){
			_history.Clear ();
		}

		public void Back() {
			if(_history.Count>1)
			{
				_history.RemoveAt(_history.Count-1);

                
                    SetURL (_history.Last(), true);
                

			}
			else {
			
				SetURL("root/main_activity/home");

			}
				
		}
		public string CURRENT_URL
		{
			get 
			{
				string pathParams="root/";
				foreach(var data in _currentPath)
					pathParams+=data.PathID+"/";
				// For 'root/main_activity/home' the loop builds 'root/main_activity/home//' from
				// the PathIDs, the last being empty, and this trims the trailing slashes.
				while(pathParams.Substring(pathParams.Length-1,1)=="/")
					pathParams=pathParams.Substring(0,pathParams.Length-1);
				return pathParams;
			}
		}

		public string CAPTURE
		{
			get {
				return _capture != null && _capture != string.Empty?_capture : "root/main_activity/home";
			}
		}

		public string MEMORY
		{
			get {
				
				return _memory != null && _memory != string.Empty ? _memory : "root/main_activity/home";
			}
			set {
				_memory = value;
			}
		}

		/// level 0: /root /level 1 : /index 
		public AppNavigatorData DataByLevel(int level)
		{
			AppNavigatorData data = null;
			if (_currentPath.Count > level)
				data = _currentPath[level];
			return data;
		}


	
		public class NavigatorChangeArgs : EventArgs
		{
		}
	}

	public class AppNavigatorData
	{
		
		public AppNavigatorData ()
		{
		}
		public string Path{get;set;}
		public List<object> Params{get;set;}
		public string PathID{get;set;}
		public string ViewPath{get;set;}
		
	}
}
