// Stands in for the app's back end (the *.php web service): an in-memory store seeded from seed.json and what each
// endpoint does with it. Answers follow the JSON shapes of the app's Cybebex.SAL.Responses classes, always with the
// `error` node {code, description, codeError} that AParser checks.
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace WebService
{
	/// <summary>Numbers of the app's enums (Cybebex.ErrorType, Cybebex.BL.Constants.*): the values the app reads.</summary>
	static class Codes
	{
		public const int NONE = 0, CONNECTION_ERROR = 1, INTERNAL_ERROR = 2, INCORRECT_USER = 3, WRONG_DATA_FORMAT = 4, UID_UNKNOWN = 5,
			FACEBOOK_ID_ALREADY_REGISTERED = 6, PASSWORD_ALREADY_SENT = 7, NO_CITY_ARROUND = 8, WAITING_LIST = 9;
		public static readonly string[] ErrorNames = { "NONE", "CONNECTION_ERROR", "INTERNAL_ERROR", "INCORRECT_USER", "WRONG_DATA_FORMAT", "UID_UNKNOWN",
			"FACEBOOK_ID_ALREADY_REGISTERED", "PASSWORD_ALREADY_SENT", "NO_CITY_ARROUND", "WAITING_LIST" };
		// UserStatus
		public const int Beginner = 1, Expert = 4;
		// SpotStatus
		public const int Regular = 0, Approved = 1, AddedByUser = 2;
		// enum names the app may post (RestSharp AddObject sends an enum by its name) -> numbers
		public static readonly Dictionary<string, int> Names = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
		{
			["Male"] = 0, ["Female"] = 1, ["Metric"] = 0, ["Imperial"] = 1,
			["Immediately"] = 0, ["ThreeSecs"] = 3, ["FiveSecs"] = 5, ["TenSecs"] = 10, ["Pace"] = 0, ["Speed"] = 1, ["FirstTime"] = 1, ["Register"] = 3,
			["UnLogged"] = 0, ["Beginner"] = 1, ["Explorer"] = 2, ["Guide"] = 3, ["Expert"] = 4,
			["Climb"] = 1, ["Descent"] = 2, ["Direction"] = 3, ["HiddenPath"] = 4, ["HistoricSite"] = 5, ["NaturalPath"] = 6,
			["PavedStreet"] = 7, ["PointOfView"] = 8, ["SecretSpot"] = 9, ["Stairs"] = 10,
			["WaterPoint"] = 11, ["Park"] = 12, ["CybebexRetailer"] = 13, ["Other"] = 14, ["Route"] = 15,
		};
	}

	#region seed data
	public class Seed
	{
		public Rules Rules;
		public Dictionary<string, Lang> Languages;
		public List<CountryRec> Countries;
		public List<CityRec> Cities;
		public List<SpotRec> Spots;
		public List<TrailRec> Trails;
		public List<CoolAreaRec> CoolAreas;
		public List<SessionRec> CommunityRuns;
		public List<UserRec> Users;
		public Dictionary<string, Dictionary<string, List<EditoItem>>> Editos, Events;
		public Dictionary<string, Dictionary<string, List<SlideRec>>> Slides;
		public Dictionary<string, string> Files;
		public List<RunRec> Runs;
	}
	public class Rules { public double SpotsRadius; public int PerNewSpot, PerSpot, PerKm, ExpertPoints, AbuseLimit; public string EditorUid; }
	public class Lang { public string Name; public int Tms; public Dictionary<string, string> Values; }
	public class CountryRec { public int Id; public string Title; }
	public class CityRec { public int Id, Country, Tms; public string Name; public double Lat, Lng, Radius; public bool Highlighted; public List<string> Medias; }
	public class SpotRec { public int Id, City, Type, Reports; public string Title, Description, Author; public double Lat, Lng; public bool Approved; public List<string> Medias = new List<string>(); }
	public class TrailSpot { public int Id; public string Direction; }
	public class TrailRec { public int Id, City, Duration; public string Title, Description, Author; public List<TrailSpot> Spots; public List<double[]> Itinerary; public List<string> Medias; }
	public class CoolAreaRec { public int Id, City; public string Name; public double Lat, Lng; public List<double[]> Perimeter; }
	public class SessionRec
	{
		public int Id, City, DaysFromNow, RunnersLimit; public string Time, Title, Level, Description, Place, Author; public double Lat, Lng; public bool ProductTest;
		public List<string> Registered = new List<string>(), Waiting = new List<string>();
		public DateTime Date => DateTime.Today.AddDays(DaysFromNow).Add(TimeSpan.Parse(Time ?? "19:00", CultureInfo.InvariantCulture));
	}
	public class UserRec
	{
		public string Uid, Email, Password, FacebookId, Firstname, Lastname, Language = "en", Birthdate, City, Zipcode, States, ShoeSize, ClothingSize, Phone, Picture;
		public int Status = Codes.Beginner, Gender, DistanceUnit, CountdownType, RunUnitType, Country, Weight, NumPoints, TotalDistance;
		public float Height;
		public bool Optin, AutomaticPauseOnAddSpot, PasswordSent;
		public List<int> DiscoveredSpots = new List<int>(), OwnSpots = new List<int>();
	}
	public class EditoItem { public int Type; public string Title, Subtitle, Text, Url; }
	public class SlideRec { public string Picto, Background, Title, Subtitle; }
	public class RunPoint { public double Lat, Lng, Speed, Altitude; public int HeartRate; public string Time, Mark; }
	public class RunRec
	{
		public int Id, City, NewSpots, SpotPoints, DistancePoints; public string Uid;
		public DateTime Start, End; public List<RunPoint> Points; public List<int> Spots;
		public double Distance, Time, MaxSpeed, Ascent, Descent, HighestPoint;
	}
	#endregion

	public sealed class Store
	{
		static readonly JsonSerializerOptions SeedJson = new JsonSerializerOptions { PropertyNameCaseInsensitive = true, IncludeFields = true, ReadCommentHandling = JsonCommentHandling.Skip };
		readonly object _lock = new object();
		readonly Seed _s;
		readonly Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>();
		readonly List<RunRec> _runs;
		readonly string _path;
		readonly Dictionary<string, Func<Req, object>> _endpoints;

		/// <summary>The store seeded from seed.json, or, when <paramref name="path"/> names a file it saved, as it was left.</summary>
		public Store(string path = null)
		{
			_path = path;
			using (var stream = path != null && System.IO.File.Exists(path) ? System.IO.File.OpenRead(path) : typeof(Store).Assembly.GetManifestResourceStream("seed.json"))
				_s = JsonSerializer.Deserialize<Seed>(stream, SeedJson);
			using (var asset = typeof(Store).Assembly.GetManifestResourceStream("getTranslations.json")) // the English set is the app's own asset
				_s.Languages["en"].Values = JsonSerializer.Deserialize<Dictionary<string, List<Dictionary<string, string>>>>(asset)["translations"].ToDictionary(t => t["k"], t => t["v"]);
			_runs = _s.Runs = _s.Runs ?? new List<RunRec>();
			foreach (var f in _s.Files) _files[f.Key] = Convert.FromBase64String(f.Value);
			_endpoints = new Dictionary<string, Func<Req, object>>(StringComparer.OrdinalIgnoreCase)
			{
				["getConfig"] = GetConfig, ["getTranslations"] = GetTranslations, ["getCityList"] = GetCityList, ["getCountries"] = GetCountries,
				["getCity"] = GetCity, ["getNearestCity"] = GetNearestCity, ["getHighlightedCities"] = GetHighlightedCities,
				["getCityEdito2"] = GetCityEdito, ["getSpotsAroundMe"] = GetSpotsAroundMe, ["getSpot"] = GetSpot, ["reportSpotAbuse"] = ReportSpotAbuse,
				["getTrail"] = GetTrail, ["addSpot"] = AddSpot, ["getCoolArea"] = GetCoolArea,
				["getCommunityRunList"] = GetCommunityRunList, ["getCommunityRun"] = GetCommunityRun, ["toggleRegistration"] = ToggleRegistration,
				["login"] = Login, ["registerUser"] = RegisterUser, ["updateUser"] = UpdateUser, ["updateUserPicture"] = UpdateUserPicture,
				["registerAsExpert"] = RegisterAsExpert, ["lostPassword"] = LostPassword, ["getUserStats"] = GetUserStats, ["getUserRuns"] = GetUserRuns,
				["getUserLevel"] = GetUserLevel, ["getRun"] = GetRun, ["saveRun"] = SaveRun, ["deleteRun"] = DeleteRun,
				["getScreenEdito"] = r => Edito(_s.Editos, r.I("id_edito"), r), ["getEvent"] = r => Edito(_s.Events, r.I("id_event"), r),
				["getEditoSlides"] = GetEditoSlides,
			};
		}

		public object Handle(string name, Req r)
		{
			if (!_endpoints.TryGetValue(name, out var endpoint)) return null;
			lock (_lock)
			{
				var answer = endpoint(r);
				if (_path != null)
				{
					_s.Files = _files.ToDictionary(f => f.Key, f => Convert.ToBase64String(f.Value));
					System.IO.File.WriteAllText(_path, JsonSerializer.Serialize(_s, SeedJson));
				}
				return answer;
			}
		}

		public byte[] File(string name) { lock (_lock) return _files.TryGetValue(name, out var b) ? b : null; }

		public string ShareTitle(string kind, int id)
		{
			lock (_lock)
				switch (kind)
				{
					case "spot": return _s.Spots.Find(x => x.Id == id)?.Title;
					case "trail": return _s.Trails.Find(x => x.Id == id)?.Title;
					case "communityrun": return _s.CommunityRuns.Find(x => x.Id == id)?.Title;
					case "run": case "course": var run = _runs.Find(x => x.Id == id); return run == null ? null : "Run of " + run.Start.ToString("s") + ", " + Math.Round(run.Distance) + " m";
					default: return null;
				}
		}

		#region helpers
		static object Err(int code) => new { code, description = code == Codes.NONE ? "" : Codes.ErrorNames[code], codeError = code };
		static readonly object Ok = Err(Codes.NONE);
		static object Fail(int code) => new { error = Err(code) };

		string Url(Req r, string file) => file != null && _files.ContainsKey(file) ? r.Base + "/uploads/" + file : file;
		List<object> Medias(Req r, IEnumerable<string> files) => (files ?? Enumerable.Empty<string>()).Select(f => (object)new { url = Url(r, f) }).ToList();
		static string Share(Req r, string kind, int id) => r.Base + "/share/" + kind + "/" + id;
		static string Date(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

		/// <summary>Great-circle distance in metres (haversine).</summary>
		public static double Distance(double lat1, double lng1, double lat2, double lng2)
		{
			double rad = Math.PI / 180, dLat = (lat2 - lat1) * rad, dLng = (lng2 - lng1) * rad;
			double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1 * rad) * Math.Cos(lat2 * rad) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
			return 6371000 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
		}

		static string Lang(Req r) => r.S("language") ?? "en";
		static T Pick<T>(Dictionary<string, T> byLang, string lang) where T : class
		{
			if (byLang == null) return null;
			return byLang.TryGetValue(lang ?? "", out var v) ? v : byLang.TryGetValue("en", out v) ? v : byLang.Values.FirstOrDefault();
		}
		static int EnumValue(string value, int def)
		{
			if (string.IsNullOrEmpty(value)) return def;
			if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) return i;
			return Codes.Names.TryGetValue(value, out i) ? i : def;
		}
		static bool Bool(string value) => value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);

		UserRec UserByUid(Req r) { var uid = r.S("uid"); return string.IsNullOrEmpty(uid) ? null : _s.Users.Find(u => u.Uid == uid); }
		UserRec UserByUid(string uid) => _s.Users.Find(u => u.Uid == uid);
		CityRec City(int id) => _s.Cities.Find(c => c.Id == id);
		CityRec NearestCity(double lat, double lng) => _s.Cities.OrderBy(c => Distance(lat, lng, c.Lat, c.Lng)).FirstOrDefault();
		IEnumerable<SpotRec> VisibleSpots => _s.Spots.Where(s => s.Approved || s.Reports < _s.Rules.AbuseLimit);
		IEnumerable<SessionRec> Upcoming(int city) => _s.CommunityRuns.Where(c => c.City == city && c.Date >= DateTime.Now).OrderBy(c => c.Date);
		static double TrailLength(TrailRec t) { double d = 0; for (int i = 1; i < t.Itinerary.Count; i++) d += Distance(t.Itinerary[i - 1][0], t.Itinerary[i - 1][1], t.Itinerary[i][0], t.Itinerary[i][1]); return d; }
		static double Climb(List<double[]> pts, int sign) { double d = 0; for (int i = 1; i < pts.Count; i++) { var dz = (pts[i][2] - pts[i - 1][2]) * sign; if (dz > 0) d += dz; } return d; }

		object Author(string uid)
		{
			var u = UserByUid(uid ?? _s.Rules.EditorUid); // content without an author was written by the editorial team's account
			return u == null ? null : new { fullname = (u.Firstname + " " + u.Lastname).Trim(), status = u.Status };
		}
		object CityShort(Req r, CityRec c) => c == null ? null : new
		{
			Id = c.Id, Name = c.Name, Lat = c.Lat, Lng = c.Lng, Radius = c.Radius, Medias = Medias(r, c.Medias),
			NumTrails = _s.Trails.Count(t => t.City == c.Id), NumSpots = VisibleSpots.Count(s => s.City == c.Id),
		};
		object SpotShort(Req r, SpotRec s, string direction = "") => new
		{
			Id = s.Id, Title = s.Title, Description = s.Description ?? "", Direction = direction ?? "", Lat = s.Lat, Lng = s.Lng,
			Medias = Medias(r, s.Medias), Type = s.Type, Approved = s.Approved,
		};
		static object LatLng(double lat, double lng) => new { lat, lng };
		object UserJson(Req r, UserRec u) => new
		{
			error = Ok, Uid = u.Uid, RegistereFacebookId = u.FacebookId, Name = (u.Firstname + " " + u.Lastname).Trim(), Email = u.Email,
			Firstname = u.Firstname, Lastname = u.Lastname, Language = u.Language, Birthdate = u.Birthdate, City = u.City, Zipcode = u.Zipcode,
			States = u.States, Country = u.Country, Gender = u.Gender, Media = Url(r, u.Picture), ShoeSize = u.ShoeSize, ClothingSize = u.ClothingSize,
			Phone = u.Phone, Height = u.Height, Weight = u.Weight, Optin = u.Optin, DistanceUnit = u.DistanceUnit, CountdownType = u.CountdownType,
			RunUnitType = u.RunUnitType, AutomaticPauseOnAddSpot = u.AutomaticPauseOnAddSpot, Status = u.Status, NumPoints = u.NumPoints,
			TotalDistance = u.TotalDistance, CanBeExpert = CanBeExpert(u), CommunityRuns = _s.CommunityRuns.Count(c => c.Registered.Contains(u.Uid)),
			CommunityRunRegister = _s.CommunityRuns.Where(c => c.Registered.Contains(u.Uid)).Select(c => c.Id).ToList(),
			CommunityRunWaitingList = _s.CommunityRuns.Where(c => c.Waiting.Contains(u.Uid)).Select(c => c.Id).ToList(),
			DiscoveredSpots = u.DiscoveredSpots, OwnSpots = u.OwnSpots,
		};
		bool CanBeExpert(UserRec u) => u.Status == Codes.Beginner && u.NumPoints >= _s.Rules.ExpertPoints;
		string SaveFile(byte[] bytes, string prefix)
		{
			string name = prefix + "-" + Guid.NewGuid().ToString("N").Substring(0, 12) + (bytes.Length > 4 && bytes[1] == 'P' && bytes[2] == 'N' ? ".png" : ".jpg");
			_files[name] = bytes;
			return name;
		}
		#endregion

		#region config, translations, places
		object GetConfig(Req r) => new
		{
			error = Ok,
			timestamps = new
			{
				translations = _s.Languages.Select(l => new { Code = l.Key, Name = l.Value.Name, Tms = l.Value.Tms }).ToList(),
				cities = _s.Cities.Select(c => new { Id = c.Id, Tms = c.Tms }).ToList(),
			},
		};

		object GetTranslations(Req r)
		{
			var code = _s.Languages.ContainsKey(Lang(r)) ? Lang(r) : "en";
			var lang = _s.Languages[code];
			var values = _s.Languages["en"].Values.Where(kv => !lang.Values.ContainsKey(kv.Key)).Concat(lang.Values); // a language's set is the English one with its own values over it
			return new { error = Ok, Tms = lang.Tms, translations = values.Select(kv => new { k = kv.Key, v = kv.Value }).ToList() };
		}

		object Country(Req r, CountryRec c) => new
		{
			Id = c.Id, id_country = c.Id, Title = c.Title,
			Cities = _s.Cities.Where(x => x.Country == c.Id).Select(x => CityShort(r, x)).ToList(),
		};
		object GetCityList(Req r) => new { error = Ok, Countries = _s.Countries.Where(c => _s.Cities.Any(x => x.Country == c.Id)).Select(c => Country(r, c)).ToList() };
		object GetCountries(Req r) => new { error = Ok, Countries = _s.Countries.OrderBy(c => c.Title).Select(c => Country(r, c)).ToList() };
		object GetHighlightedCities(Req r) => new { error = Ok, Cities = _s.Cities.Where(c => c.Highlighted).Select(c => CityShort(r, c)).ToList() };

		object GetNearestCity(Req r)
		{
			double lat = r.D("latitude"), lng = r.D("longitude");
			if (double.IsNaN(lat) || double.IsNaN(lng)) return Fail(Codes.WRONG_DATA_FORMAT);
			var c = NearestCity(lat, lng);
			bool around = c != null && Distance(lat, lng, c.Lat, c.Lng) <= c.Radius;
			return new { error = around ? Ok : Err(Codes.NO_CITY_ARROUND), city = CityShort(r, c) };
		}

		object TrailItem(Req r, TrailRec t) => new
		{
			error = Ok, id = t.Id, title = t.Title, description = t.Description, Shareurl = Share(r, "trail", t.Id), duration = t.Duration,
			distance = (int)Math.Round(TrailLength(t)), ascent = (int)Math.Round(Climb(t.Itinerary, 1)), descent = (int)Math.Round(Climb(t.Itinerary, -1)),
			author = Author(t.Author), city = CityShort(r, City(t.City)), medias = Medias(r, t.Medias),
			spots = t.Spots.Select(ts => _s.Spots.Find(s => s.Id == ts.Id)).Where(s => s != null).Select(s => SpotShort(r, s, t.Spots.Find(ts => ts.Id == s.Id).Direction)).ToList(),
			itinerary = t.Itinerary.Select(p => LatLng(p[0], p[1])).ToList(),
		};
		object CoolAreaItem(CoolAreaRec a) => new { error = Ok, Id = a.Id, Name = a.Name, Center = LatLng(a.Lat, a.Lng), Perimeter = a.Perimeter.Select(p => LatLng(p[0], p[1])).ToList() };

		object GetCity(Req r)
		{
			var c = City(r.I("id_city"));
			if (c == null) return Fail(Codes.WRONG_DATA_FORMAT);
			return new
			{
				error = Ok, Id = c.Id, Name = c.Name, Lat = c.Lat, Lng = c.Lng, Radius = c.Radius, Tms = c.Tms, Medias = Medias(r, c.Medias),
				Spots = VisibleSpots.Where(s => s.City == c.Id).Select(s => SpotShort(r, s)).ToList(),
				Trails = _s.Trails.Where(t => t.City == c.Id).Select(t => TrailItem(r, t)).ToList(),
				CoolAreas = _s.CoolAreas.Where(a => a.City == c.Id).Select(CoolAreaItem).ToList(),
			};
		}

		object GetCoolArea(Req r)
		{
			var a = _s.CoolAreas.Find(x => x.Id == r.I("id_cool_area", r.I("id"))) ?? _s.CoolAreas.Find(x => x.City == r.I("id_city"));
			return a == null ? Fail(Codes.WRONG_DATA_FORMAT) : CoolAreaItem(a);
		}

		object GetCityEdito(Req r)
		{
			var c = City(r.I("id_city"));
			if (c == null) return Fail(Codes.WRONG_DATA_FORMAT);
			var next = Upcoming(c.Id).FirstOrDefault();
			return new
			{
				error = Ok, City = CityShort(r, c),
				Trails = _s.Trails.Where(t => t.City == c.Id).Select(t => new
				{
					Id = t.Id, Title = t.Title, Medias = Medias(r, t.Medias), SpotNumber = t.Spots.Count,
					Distance = (int)Math.Round(TrailLength(t)), Ascent = (int)Math.Round(Climb(t.Itinerary, 1)),
				}).ToList(),
				Spots = VisibleSpots.Where(s => s.City == c.Id && s.Approved && s.Medias.Count > 0)
					.Select(s => new { Id = s.Id, Title = s.Title, Medias = Medias(r, s.Medias), Lat = s.Lat, Lng = s.Lng, SpotType = s.Type }).ToList(),
				Communityrun = next == null ? null : new { Id = next.Id, Title = next.Title, DateTime = next.Date.ToString("s", CultureInfo.InvariantCulture) },
			};
		}
		#endregion

		#region spots and trails
		object GetSpotsAroundMe(Req r)
		{
			double lat = r.D("latitude"), lng = r.D("longitude");
			if (double.IsNaN(lat) || double.IsNaN(lng)) return Fail(Codes.WRONG_DATA_FORMAT);
			var spots = VisibleSpots.Select(s => (s, d: Distance(lat, lng, s.Lat, s.Lng))).Where(x => x.d <= _s.Rules.SpotsRadius)
				.OrderBy(x => x.d).Select(x => SpotShort(r, x.s)).ToList();
			return new { error = Ok, spots };
		}

		object GetSpot(Req r)
		{
			var s = _s.Spots.Find(x => x.Id == r.I("id_spot"));
			if (s == null) return Fail(Codes.WRONG_DATA_FORMAT);
			return new
			{
				error = Ok, id = s.Id, lat = s.Lat, lng = s.Lng, title = s.Title, description = s.Description ?? "", Shareurl = Share(r, "spot", s.Id),
				approved = s.Approved, type = s.Type, status = s.Approved ? Codes.Approved : s.Author != null ? Codes.AddedByUser : Codes.Regular,
				medias = Medias(r, s.Medias), city = CityShort(r, City(s.City)), author = Author(s.Author),
			};
		}

		object ReportSpotAbuse(Req r)
		{
			var s = _s.Spots.Find(x => x.Id == r.I("id_spot"));
			if (s == null) return Fail(Codes.WRONG_DATA_FORMAT);
			s.Reports++;
			return new { error = Ok, id_spot = s.Id, reports = s.Reports };
		}

		object GetTrail(Req r)
		{
			var t = _s.Trails.Find(x => x.Id == r.I("id_trail"));
			if (t == null) return Fail(Codes.WRONG_DATA_FORMAT);
			return TrailItem(r, t);
		}

		object AddSpot(Req r)
		{
			var u = UserByUid(r);
			if (u == null) return Fail(Codes.UID_UNKNOWN);
			double lat = r.D("latitude"), lng = r.D("longitude");
			string title = r.S("title");
			if (double.IsNaN(lat) || double.IsNaN(lng) || string.IsNullOrWhiteSpace(title)) return Fail(Codes.WRONG_DATA_FORMAT);
			var s = new SpotRec
			{
				Id = _s.Spots.Max(x => x.Id) + 1, City = NearestCity(lat, lng)?.Id ?? 0, Type = EnumValue(r.S("type"), Codes.Names["Other"]),
				Title = title, Description = r.S("description") ?? "", Author = u.Uid, Lat = lat, Lng = lng,
			};
			if (r.Files.TryGetValue("spotpicture", out var picture)) s.Medias.Add(SaveFile(picture, "spot"));
			_s.Spots.Add(s);
			u.OwnSpots.Add(s.Id);
			return new { error = Ok, Spot = SpotShort(r, s) };
		}
		#endregion

		#region community runs
		object RunShort(SessionRec c) => new { Id = c.Id, Title = c.Title, Level = c.Level, Schedule = Date(c.Date) };

		object GetCommunityRunList(Req r) => new { error = Ok, communityruns = Upcoming(r.I("id_city")).Select(RunShort).ToList() };

		object GetCommunityRun(Req r)
		{
			var c = _s.CommunityRuns.Find(x => x.Id == r.I("id_community_run_session"));
			if (c == null) return Fail(Codes.WRONG_DATA_FORMAT);
			return new
			{
				error = Ok, Id = c.Id, City = City(c.City)?.Name, Date = Date(c.Date), Title = c.Title, Level = c.Level, Description = c.Description,
				Place = c.Place, Shareurl = Share(r, "communityrun", c.Id), Author = Author(c.Author), Lat = c.Lat, Lng = c.Lng, ProductTest = c.ProductTest,
				RunnersLimit = c.RunnersLimit, RegisteredRunners = c.Registered.Count, CommunityRuns = Upcoming(c.City).Where(x => x.Id != c.Id).Select(RunShort).ToList(),
			};
		}

		object ToggleRegistration(Req r)
		{
			var u = UserByUid(r);
			if (u == null) return Fail(Codes.UID_UNKNOWN);
			var c = _s.CommunityRuns.Find(x => x.Id == r.I("id_community_run_session"));
			if (c == null) return Fail(Codes.WRONG_DATA_FORMAT);
			int code = Codes.NONE;
			if (r.I("register", 1) == 1)
			{
				if (!c.Registered.Contains(u.Uid) && !c.Waiting.Contains(u.Uid))
					(c.Registered.Count < c.RunnersLimit ? c.Registered : c.Waiting).Add(u.Uid);
				if (c.Waiting.Contains(u.Uid)) code = Codes.WAITING_LIST;
				if (!string.IsNullOrEmpty(r.S("shoe_size"))) u.ShoeSize = r.S("shoe_size");
				if (!string.IsNullOrEmpty(r.S("clothing_size"))) u.ClothingSize = r.S("clothing_size");
				if (!string.IsNullOrEmpty(r.S("phone"))) u.Phone = r.S("phone");
			}
			else
			{
				c.Waiting.Remove(u.Uid);
				if (c.Registered.Remove(u.Uid) && c.Waiting.Count > 0)
				{
					c.Registered.Add(c.Waiting[0]);
					c.Waiting.RemoveAt(0);
				}
			}
			return new
			{
				error = Err(code), IsRegistered = c.Registered.Contains(u.Uid), IsInQueue = c.Waiting.Contains(u.Uid), RegisteredRunners = c.Registered.Count,
				CommunityRunRegister = _s.CommunityRuns.Where(x => x.Registered.Contains(u.Uid)).Select(x => x.Id).ToList(),
				CommunityRunWaitingList = _s.CommunityRuns.Where(x => x.Waiting.Contains(u.Uid)).Select(x => x.Id).ToList(),
			};
		}
		#endregion

		#region users
		object Login(Req r)
		{
			string uid = r.S("uid"), email = r.S("email"), password = r.S("password"), fb = r.S("facebook_id");
			UserRec u;
			if (!string.IsNullOrEmpty(uid))
			{
				u = UserByUid(uid);
				if (u == null) return Fail(Codes.UID_UNKNOWN);
			}
			else if (!string.IsNullOrEmpty(fb))
			{
				u = _s.Users.Find(x => x.FacebookId == fb);
				if (u == null && !string.IsNullOrEmpty(email))
				{
					u = _s.Users.Find(x => string.Equals(x.Email, email, StringComparison.OrdinalIgnoreCase) && x.FacebookId == null);
					if (u != null) u.FacebookId = fb;
				}
			}
			else
				u = _s.Users.Find(x => string.Equals(x.Email, email, StringComparison.OrdinalIgnoreCase) && x.Password != null && x.Password == password);
			return u == null ? Fail(Codes.INCORRECT_USER) : UserJson(r, u);
		}

		static readonly Dictionary<string, string> Aliases = new Dictionary<string, string>
		{
			["idcountry"] = "country", ["state"] = "states", ["unitsystem"] = "distanceunit", ["facebookid"] = "facebookid",
		};
		static readonly string[] Protected = { "uid", "status", "numpoints", "totaldistance", "passwordsent", "discoveredspots", "ownspots", "picture" };

		/// <summary>Copies the posted fields onto the user's record (names as the app posts them: snake_case or the properties of UserPostData).</summary>
		static void Apply(UserRec u, Req r)
		{
			var fields = typeof(UserRec).GetFields(BindingFlags.Public | BindingFlags.Instance).ToDictionary(f => f.Name.ToLowerInvariant());
			foreach (var kv in r.All)
			{
				var key = Aliases.TryGetValue(kv.Key, out var alias) ? alias : kv.Key;
				if (Protected.Contains(key) || !fields.TryGetValue(key, out var f)) continue;
				object value;
				if (f.FieldType == typeof(string)) value = kv.Value;
				else if (f.FieldType == typeof(bool)) value = Bool(kv.Value);
				else if (f.FieldType == typeof(float)) value = float.TryParse(kv.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var x) ? x : 0f;
				else if (f.FieldType == typeof(int)) value = EnumValue(kv.Value, 0);
				else continue;
				f.SetValue(u, value);
			}
		}

		object RegisterUser(Req r)
		{
			var u = new UserRec();
			Apply(u, r);
			if (!string.IsNullOrEmpty(u.FacebookId) && _s.Users.Any(x => x.FacebookId == u.FacebookId)) return Fail(Codes.FACEBOOK_ID_ALREADY_REGISTERED);
			if (string.IsNullOrWhiteSpace(u.Email) || !u.Email.Contains('@') || (string.IsNullOrEmpty(u.Password) && string.IsNullOrEmpty(u.FacebookId)))
				return Fail(Codes.WRONG_DATA_FORMAT);
			if (_s.Users.Any(x => string.Equals(x.Email, u.Email, StringComparison.OrdinalIgnoreCase))) return Fail(Codes.INCORRECT_USER);
			u.Uid = Guid.NewGuid().ToString("N");
			_s.Users.Add(u);
			return UserJson(r, u);
		}

		object UpdateUser(Req r)
		{
			var u = UserByUid(r);
			if (u == null) return Fail(Codes.UID_UNKNOWN);
			Apply(u, r);
			return UserJson(r, u);
		}

		object UpdateUserPicture(Req r)
		{
			var u = UserByUid(r);
			if (u == null) return Fail(Codes.UID_UNKNOWN);
			if (!r.Files.TryGetValue("userpicture", out var picture) || picture.Length == 0) return Fail(Codes.WRONG_DATA_FORMAT);
			if (u.Picture != null) _files.Remove(u.Picture);
			u.Picture = SaveFile(picture, "user");
			return new { error = Ok, User = UserJson(r, u) };
		}

		object RegisterAsExpert(Req r)
		{
			var u = UserByUid(r);
			if (u == null) return Fail(Codes.UID_UNKNOWN);
			if (!CanBeExpert(u)) return Fail(Codes.INTERNAL_ERROR);
			u.Status = Codes.Expert;
			return new { error = Ok, Status = u.Status };
		}

		object LostPassword(Req r)
		{
			var u = _s.Users.Find(x => string.Equals(x.Email, r.S("email"), StringComparison.OrdinalIgnoreCase));
			if (u == null) return Fail(Codes.INCORRECT_USER);
			if (u.PasswordSent) return Fail(Codes.PASSWORD_ALREADY_SENT);
			u.PasswordSent = true;
			return new { error = Ok };
		}

		object GetUserLevel(Req r)
		{
			var u = UserByUid(r);
			if (u == null) return Fail(Codes.UID_UNKNOWN);
			return new { error = Ok, Status = u.Status, NumPoints = u.NumPoints, CanBeExpert = CanBeExpert(u), ExpertPoints = _s.Rules.ExpertPoints };
		}

		object GetUserStats(Req r)
		{
			var u = UserByUid(r);
			if (u == null) return Fail(Codes.UID_UNKNOWN);
			var runs = _runs.Where(x => x.Uid == u.Uid).ToList();
			int n = runs.Count, total = runs.Sum(x => x.SpotPoints + x.DistancePoints), explored = runs.Sum(x => x.Spots.Count);
			double distance = runs.Sum(x => x.Distance), time = runs.Sum(x => x.Time);
			return new
			{
				error = Ok, SpotsDiscovered = u.DiscoveredSpots.Count, SpotsExplored = explored, NumRuns = n,
				NumCommunityRuns = _s.CommunityRuns.Count(c => c.Registered.Contains(u.Uid) && c.Date < DateTime.Now), TotalPoints = u.NumPoints,
				AvgSpotsPerRun = n == 0 ? 0f : (float)explored / n, AvgPointsPerRun = n == 0 ? 0f : (float)total / n,
				TopTypeSpots = u.DiscoveredSpots.Select(id => _s.Spots.Find(s => s.Id == id)).Where(s => s != null).GroupBy(s => s.Type)
					.OrderByDescending(g => g.Count()).Take(3).Select(g => g.Key).ToList(),
				TotalDistance = (float)distance, AvgDistancePerRun = n == 0 ? 0f : (float)(distance / n), TimeSpentRunning = (int)time,
				AvgSpeed = time > 0 ? (float)(distance / time) : 0f, AvgPace = distance > 0 ? (float)(time / distance) : 0f,
				PercentExploring = total == 0 ? 0.0 : 100.0 * runs.Sum(x => x.SpotPoints) / total,
				PercentPerformance = total == 0 ? 0.0 : 100.0 * runs.Sum(x => x.DistancePoints) / total,
			};
		}
		#endregion

		#region runs
		object GetUserRuns(Req r)
		{
			var u = UserByUid(r);
			if (u == null) return Fail(Codes.UID_UNKNOWN);
			return new
			{
				error = Ok,
				Runs = _runs.Where(x => x.Uid == u.Uid).OrderByDescending(x => x.Start).Select(x => new
				{
					Id = x.Id, Date = Date(x.Start), Distance = (int)Math.Round(x.Distance), NumSpots = x.Spots.Count, RunDuration = (int)x.Time,
					CityName = City(x.City)?.Name,
				}).ToList(),
			};
		}

		object SaveRun(Req r)
		{
			var u = UserByUid(r);
			if (u == null) return Fail(Codes.UID_UNKNOWN);
			List<RunPoint> points;
			try { points = JsonSerializer.Deserialize<List<RunPoint>>(r.S("points") ?? "", SeedJson); }
			catch (JsonException) { points = null; }
			if (points == null || points.Count == 0) return Fail(Codes.WRONG_DATA_FORMAT);
			var run = new RunRec { Id = _runs.Count == 0 ? 1 : _runs.Max(x => x.Id) + 1, Uid = u.Uid, Points = points };
			run.City = City(r.I("id_city")) != null ? r.I("id_city") : NearestCity(points[0].Lat, points[0].Lng)?.Id ?? 0;
			DateTime T(RunPoint p) => DateTime.TryParse(p.Time, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var d) ? d : DateTime.UtcNow;
			run.Start = T(points[0]);
			run.End = T(points[points.Count - 1]);
			run.HighestPoint = points.Max(p => p.Altitude);
			for (int i = 1; i < points.Count; i++)
			{
				var dz = points[i].Altitude - points[i - 1].Altitude;
				if (dz > 0) run.Ascent += dz; else run.Descent -= dz;
				if (points[i].Mark == "start") continue; // resumed after a pause: no distance across the pause
				double step = Distance(points[i - 1].Lat, points[i - 1].Lng, points[i].Lat, points[i].Lng), seconds = Math.Max(0, (T(points[i]) - T(points[i - 1])).TotalSeconds);
				run.Distance += step;
				run.Time += seconds;
				run.MaxSpeed = Math.Max(run.MaxSpeed, seconds > 0 ? step / seconds : points[i].Speed);
			}
			// the run's spots: those the app discovered on the way and those the user added during the run
			run.Spots = (r.S("spots") + "," + r.S("spots_added")).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
				.Select(x => int.TryParse(x, out var id) ? id : -1).Where(id => _s.Spots.Any(s => s.Id == id)).Distinct().OrderBy(x => x).ToList();
			run.NewSpots = run.Spots.Count(id => !u.DiscoveredSpots.Contains(id));
			run.SpotPoints = run.NewSpots * _s.Rules.PerNewSpot + (run.Spots.Count - run.NewSpots) * _s.Rules.PerSpot;
			run.DistancePoints = (int)(run.Distance / 1000 * _s.Rules.PerKm);
			u.DiscoveredSpots.AddRange(run.Spots.Where(id => !u.DiscoveredSpots.Contains(id)));
			u.NumPoints += run.SpotPoints + run.DistancePoints;
			u.TotalDistance += (int)Math.Round(run.Distance);
			_runs.Add(run);
			return new
			{
				error = Ok, id_run = run.Id, CanBeExpert = CanBeExpert(u), userStatus = u.Status, NumPoints = u.NumPoints, DiscoveredSpots = u.DiscoveredSpots,
				total_points_earned = run.SpotPoints + run.DistancePoints,
			};
		}

		object GetRun(Req r)
		{
			var u = UserByUid(r);
			if (u == null) return Fail(Codes.UID_UNKNOWN);
			var x = _runs.Find(k => k.Id == r.I("id_run") && k.Uid == u.Uid);
			if (x == null) return Fail(Codes.WRONG_DATA_FORMAT);
			return new
			{
				error = Ok,
				run = new
				{
					Id = x.Id, Date = Date(x.Start), StartDate = x.Start.ToString("yyyy-MM-ddTHH:mm:ssZ"), EndDate = x.End.ToString("yyyy-MM-ddTHH:mm:ssZ"),
					Shareurl = Share(r, "run", x.Id), ShareFitnessCourse = Share(r, "course", x.Id),
					Stats = new
					{
						spotsExplored = x.Spots.Count, newSpots = x.NewSpots, distance = (float)x.Distance, descent = (float)x.Descent, ascent = (float)x.Ascent,
						highestPoint = (float)x.HighestPoint, time = (int)x.Time, pace = x.Distance > 0 ? x.Time / x.Distance : 0, speed = x.Time > 0 ? x.Distance / x.Time : 0,
						maxSpeed = x.MaxSpeed,
					},
					Points = new { points_earned_spots = x.SpotPoints, points_earned_distance = x.DistancePoints, total_points_earned = x.SpotPoints + x.DistancePoints },
					Itinerary = x.Points.Select(p => LatLng(p.Lat, p.Lng)).ToList(),
					SpotsCrossed = x.Spots.Select(id => _s.Spots.Find(s => s.Id == id)).Where(s => s != null).Select(s => SpotShort(r, s)).ToList(),
				},
			};
		}

		object DeleteRun(Req r)
		{
			var u = UserByUid(r);
			if (u == null) return Fail(Codes.UID_UNKNOWN);
			var x = _runs.Find(k => k.Id == r.I("id_run") && k.Uid == u.Uid);
			if (x == null) return Fail(Codes.WRONG_DATA_FORMAT);
			_runs.Remove(x);
			u.NumPoints = Math.Max(0, u.NumPoints - x.SpotPoints - x.DistancePoints);
			u.TotalDistance = Math.Max(0, u.TotalDistance - (int)Math.Round(x.Distance));
			return new { error = Ok, id_run = x.Id };
		}
		#endregion

		#region editorial
		object Edito(Dictionary<string, Dictionary<string, List<EditoItem>>> all, int id, Req r)
		{
			if (!all.TryGetValue(id.ToString(CultureInfo.InvariantCulture), out var byLang)) return Fail(Codes.WRONG_DATA_FORMAT);
			return new
			{
				error = Ok,
				Items = Pick(byLang, Lang(r)).Select(i => new { Type = i.Type, Title = i.Title ?? "", Subtitle = i.Subtitle ?? "", Text = i.Text ?? "", Url = i.Type == 0 ? "/" + i.Url : Url(r, i.Url) ?? "" }).ToList(),
			};
		}

		object GetEditoSlides(Req r)
		{
			var key = EnumValue(r.S("type"), 0).ToString(CultureInfo.InvariantCulture);
			if (!_s.Slides.TryGetValue(key, out var byLang)) return Fail(Codes.WRONG_DATA_FORMAT);
			return new
			{
				error = Ok,
				Items = Pick(byLang, Lang(r)).Select(i => new { Picto = new { url = Url(r, i.Picto) }, Background = new { url = Url(r, i.Background) }, Title = i.Title, Subtitle = i.Subtitle }).ToList(),
			};
		}
		#endregion
	}
}
