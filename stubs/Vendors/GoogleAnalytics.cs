// Stand-in for Google Analytics v3 (Google.Analytics.Tracking): keeps the hits it is sent in a list and does nothing else.
using System.Collections.Generic;

namespace Google.Analytics.Tracking
{
	public interface IExceptionParser
	{
		string GetDescription(string threadName, Java.Lang.Throwable throwable);
	}

	public class EasyTracker : Java.Lang.Object
	{
		static readonly EasyTracker _instance = new EasyTracker();

		readonly Dictionary<string, string> _fields = new Dictionary<string, string>();

		public static readonly List<IDictionary<string, string>> Sent = new List<IDictionary<string, string>>();

		/// <summary>
		/// The context is ignored, so no analytics.xml settings are read here, unlike Google
		/// Analytics v3, whose EasyTracker takes its configuration from that resource on first use.
		/// </summary>
		public static EasyTracker GetInstance(Android.Content.Context context) { return _instance; }

		public void Set(string key, string value)
		{
			lock (_fields)
				_fields[key] = value;
		}

		// A hit carries the fields set so far and its own parameters.
		public void Send(IDictionary<string, string> parameters)
		{
			lock (_fields)
			{
				var hit = new Dictionary<string, string>(_fields);
				foreach (var pair in parameters)
					hit[pair.Key] = pair.Value;
				lock (Sent)
					Sent.Add(hit);
			}
		}
	}

	public class MapBuilder : Java.Lang.Object
	{
		readonly Dictionary<string, string> _map = new Dictionary<string, string>();

		MapBuilder(string hitType) { _map["&t"] = hitType; }

		public static MapBuilder CreateAppView() { return new MapBuilder("appview"); }

		public static MapBuilder CreateException(string exceptionDescription, Java.Lang.Boolean fatal)
		{
			var builder = new MapBuilder("exception");
			builder._map["&exd"] = exceptionDescription;
			builder._map["&exf"] = fatal != null && fatal.BooleanValue ? "1" : "0";
			return builder;
		}

		public IDictionary<string, string> Build() { return new Dictionary<string, string>(_map); }
	}
}
