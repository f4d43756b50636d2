/*
 * Holds the string keys that make up navigator URLs, grouped by area: run, main screens, spot and
 * trail details, add-spot steps, registration, profile, settings and about. Paths join keys with
 * "/" and may end in ":" plus a number. AboutFragment does this with
 * "root/main_activity/about/editoSlide:" followed by an enum value.
 */
namespace Cybebex
{
	/// <summary>
	/// Navigator path config
	/// </summary>
	class NavigatorPath {

		#region[ RUN ]

		/// <summary>
		/// Run keys and registration keys both use the "r_" prefix, so only the full value tells
		/// them apart.
		/// </summary>
		public const string RUN_SPOT_ARROUND = "r_spots_arround";
		public const string RUN_STATS = "r_stats";
		public const string RUN_TRAIL = "r_trail";
		public const string RUN_SPOTS = "r_spots";
		public const string ADD_POI = "add_poi";
		public const string PRODUCTS = "products";

		#endregion

		#region[  Main  ]

		public const string ROOT = "root";
		public const string RUN_ACTIVITY = "run_activity";
		public const string MAIN_ACTIVITY = "main_activity";
		public const string MAP_EXPLORER = "map_explorer";
		public const string HOME = "home";
		public const string COMMUNITY_RUN = "community_run";
		public const string COMMUNITY_RUN_DETAIL = "cr_detail";
		public const string CITY_SELECTOR = "city_selector";
		public const string CITY_SELECTOR_CITY = "city";
		public const string CITY_SELECTOR_COUNTRY = "country";
		public const string RUN_FEEDBACK = "run_feedback";

		#endregion

		#region[ spots ]

		public const string SPOT = "spot_detail";

		#endregion

		#region[ trails ]

		public const string TRAIL = "trail_detail";

		#endregion

		#region[ ADD POI ]
		/// <summary>
		/// These step keys of the ADD POI group have no prefix, unlike most other groups.
		/// </summary>
		public const string STEP_CHOOSE_TYPE = "choose_type";
		public const string STEP_CHOOSE_PHOTO = "choose_photo";
		public const string STEP_VALIDATE_PHOTO = "validate_photo";
		public const string STEP_DESCRIBE_SPOT = "describe_spot";
		public const string STEP_PREVIEW = "preview";
		#endregion

		#region [ Registration ] 

		public const string REGISTRATION = "registration";

		public const string REGISTRATION_HOME = "r_home";
		public const string REGISTRATION_MOVESCOUNT = "r_movescount";
		public const string REGISTRATION_LOGIN = "r_login";
		public const string REGISTRATION_CITYTRAIL = "r_citytrail";
		public const string REGISTRATION_CREATE_ACCOUNT = "r_create_account";
		public const string REGISTRATION_NEW_USER = "r_new_user";
		public const string REGISTRATION_THANKS = "r_thanks";
		public const string REGISTRATION_MOVESCOUNTUSER_USER = "r_movescount_user";
		public const string REGISTRATION_FEATURE = "r_need_feature";
		public const string REGISTRATION_MAIL = "r_mail";
		#endregion
		
		#region[ PROFIL ]
		public const string PROFIL = "profil";
		public const string PROFIL_STATS = "p_stats";
		public const string PROFIL_ACTIVITIES = "p_activities";
		public const string PROFIL_POINTS = "p_points";
		#endregion

		#region [ Settings ]
		public const string SETTINGS = "settings";
		public const string SETTINGS_HOME = "s_home";
		public const string SETTINGS_PROFIL = "s_profile";
		#endregion

		// citytrail
		public const string CYBEBEX_RUNNING = "cybebex_running";

		public const string CITYTRAIL_PRODUCTS = "citytrail_products";

		// about
		public const string ABOUT = "about";
		/// <summary>
		/// AboutFragment writes the values of ROOT, MAIN_ACTIVITY, ABOUT, EDITO and EDITO_SLIDES
		/// directly into its URLs. Changing any of these values means editing those strings as
		/// well.
		/// </summary>
		public const string EDITO = "edito";
		public const string EDITO_SLIDES = "editoSlide";

		public const string EVENT = "event";
	}
}
