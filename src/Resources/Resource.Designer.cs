#pragma warning disable 1591

namespace Cybebex {
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues() {
			global::SQLite.Resource.String.ApplicationName = global::Cybebex.Resource.String.ApplicationName;
			global::SQLite.Resource.String.Hello = global::Cybebex.Resource.String.Hello;
		}
		
		public partial class Animation {
			
			// aapt resource value: 0x7f040000
			public const int enter_dialog = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int exit_dialog = 2130968577;
			
			// aapt resource value: 0x7f040002
			public const int marker_slide_left = 2130968578;
			
			// aapt resource value: 0x7f040003
			public const int marker_slide_right = 2130968579;
			
			// aapt resource value: 0x7f040004
			public const int marker_trail_slide_left = 2130968580;
			
			// aapt resource value: 0x7f040005
			public const int marker_trail_slide_right = 2130968581;
			
			static Animation() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation() {
			}
		}
		
		public partial class Animator {
			
			// aapt resource value: 0x7f050000
			public const int fade_in = 2131034112;
			
			// aapt resource value: 0x7f050001
			public const int fade_in_back = 2131034113;
			
			// aapt resource value: 0x7f050002
			public const int fade_out = 2131034114;
			
			// aapt resource value: 0x7f050003
			public const int fade_out_back = 2131034115;
			
			// aapt resource value: 0x7f050004
			public const int InfoWindow_close = 2131034116;
			
			// aapt resource value: 0x7f050005
			public const int InfoWindow_open = 2131034117;
			
			// aapt resource value: 0x7f050006
			public const int InfoWindowSide_close = 2131034118;
			
			// aapt resource value: 0x7f050007
			public const int InfoWindowSide_open = 2131034119;
			
			// aapt resource value: 0x7f050008
			public const int MoveLeft = 2131034120;
			
			// aapt resource value: 0x7f050009
			public const int MoveLeftSlowly = 2131034121;
			
			// aapt resource value: 0x7f05000a
			public const int zoom_in = 2131034122;
			
			static Animator() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animator() {
			}
		}
		
		public partial class Array {
			
			// aapt resource value: 0x7f0c0000
			public const int country_array = 2131492864;
			
			static Array() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Array() {
			}
		}
		
		public partial class Attribute {
			
			// aapt resource value: 0x7f010000
			public const int adSize = 2130771968;
			
			// aapt resource value: 0x7f010001
			public const int adUnitId = 2130771969;
			
			// aapt resource value: 0x7f010003
			public const int cameraBearing = 2130771971;
			
			// aapt resource value: 0x7f010004
			public const int cameraTargetLat = 2130771972;
			
			// aapt resource value: 0x7f010005
			public const int cameraTargetLng = 2130771973;
			
			// aapt resource value: 0x7f010006
			public const int cameraTilt = 2130771974;
			
			// aapt resource value: 0x7f010007
			public const int cameraZoom = 2130771975;
			
			// aapt resource value: 0x7f01001c
			public const int confirm_logout = 2130771996;
			
			// aapt resource value: 0x7f010016
			public const int done_button_background = 2130771990;
			
			// aapt resource value: 0x7f010014
			public const int done_button_text = 2130771988;
			
			// aapt resource value: 0x7f010011
			public const int extra_fields = 2130771985;
			
			// aapt resource value: 0x7f01001d
			public const int fetch_user_info = 2130771997;
			
			// aapt resource value: 0x7f010021
			public const int is_cropped = 2130772001;
			
			// aapt resource value: 0x7f01001e
			public const int login_text = 2130771998;
			
			// aapt resource value: 0x7f01001f
			public const int logout_text = 2130771999;
			
			// aapt resource value: 0x7f010002
			public const int mapType = 2130771970;
			
			// aapt resource value: 0x7f010017
			public const int multi_select = 2130771991;
			
			// aapt resource value: 0x7f010020
			public const int preset_size = 2130772000;
			
			// aapt resource value: 0x7f010018
			public const int radius_in_meters = 2130771992;
			
			// aapt resource value: 0x7f010019
			public const int results_limit = 2130771993;
			
			// aapt resource value: 0x7f01001a
			public const int search_text = 2130771994;
			
			// aapt resource value: 0x7f010010
			public const int show_pictures = 2130771984;
			
			// aapt resource value: 0x7f01001b
			public const int show_search_box = 2130771995;
			
			// aapt resource value: 0x7f010012
			public const int show_title_bar = 2130771986;
			
			// aapt resource value: 0x7f010015
			public const int title_bar_background = 2130771989;
			
			// aapt resource value: 0x7f010013
			public const int title_text = 2130771987;
			
			// aapt resource value: 0x7f010008
			public const int uiCompass = 2130771976;
			
			// aapt resource value: 0x7f010009
			public const int uiRotateGestures = 2130771977;
			
			// aapt resource value: 0x7f01000a
			public const int uiScrollGestures = 2130771978;
			
			// aapt resource value: 0x7f01000b
			public const int uiTiltGestures = 2130771979;
			
			// aapt resource value: 0x7f01000c
			public const int uiZoomControls = 2130771980;
			
			// aapt resource value: 0x7f01000d
			public const int uiZoomGestures = 2130771981;
			
			// aapt resource value: 0x7f01000e
			public const int useViewLifecycle = 2130771982;
			
			// aapt resource value: 0x7f01000f
			public const int zOrderOnTop = 2130771983;
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public partial class Boolean {
			
			// aapt resource value: 0x7f0b0000
			public const int ga_autoActivityTracking = 2131427328;
			
			// aapt resource value: 0x7f0b0001
			public const int ga_reportUncaughtExceptions = 2131427329;
			
			static Boolean() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Boolean() {
			}
		}
		
		public partial class Color {
			
			// aapt resource value: 0x7f060014
			public const int black = 2131099668;
			
			// aapt resource value: 0x7f060015
			public const int black90 = 2131099669;
			
			// aapt resource value: 0x7f060016
			public const int blackhover = 2131099670;
			
			// aapt resource value: 0x7f060017
			public const int blacklight = 2131099671;
			
			// aapt resource value: 0x7f060011
			public const int blue = 2131099665;
			
			// aapt resource value: 0x7f060013
			public const int bluehover = 2131099667;
			
			// aapt resource value: 0x7f060012
			public const int bluelight = 2131099666;
			
			// aapt resource value: 0x7f06000c
			public const int com_facebook_blue = 2131099660;
			
			// aapt resource value: 0x7f060010
			public const int com_facebook_loginview_text_color = 2131099664;
			
			// aapt resource value: 0x7f06000a
			public const int com_facebook_picker_search_bar_background = 2131099658;
			
			// aapt resource value: 0x7f06000b
			public const int com_facebook_picker_search_bar_text = 2131099659;

			
			// aapt resource value: 0x7f06000e
			public const int com_facebook_usersettingsfragment_connected_shadow_color = 2131099662;
			
			// aapt resource value: 0x7f06000d
			public const int com_facebook_usersettingsfragment_connected_text_color = 2131099661;

			
			// aapt resource value: 0x7f06000f
			public const int com_facebook_usersettingsfragment_not_connected_text_color = 2131099663;
			
			// aapt resource value: 0x7f060009
			public const int common_action_bar_splitter = 2131099657;
			
			// aapt resource value: 0x7f060000
			public const int common_signin_btn_dark_text_default = 2131099648;
			
			// aapt resource value: 0x7f060002
			public const int common_signin_btn_dark_text_disabled = 2131099650;
			
			// aapt resource value: 0x7f060003
			public const int common_signin_btn_dark_text_focused = 2131099651;
			
			// aapt resource value: 0x7f060001
			public const int common_signin_btn_dark_text_pressed = 2131099649;
			
			// aapt resource value: 0x7f060008
			public const int common_signin_btn_default_background = 2131099656;
			
			// aapt resource value: 0x7f060004
			public const int common_signin_btn_light_text_default = 2131099652;
			
			// aapt resource value: 0x7f060006
			public const int common_signin_btn_light_text_disabled = 2131099654;
			
			// aapt resource value: 0x7f060007
			public const int common_signin_btn_light_text_focused = 2131099655;
			
			// aapt resource value: 0x7f060005
			public const int common_signin_btn_light_text_pressed = 2131099653;
			
			// aapt resource value: 0x7f060022
			public const int common_signin_btn_text_dark = 2131099682;
			
			// aapt resource value: 0x7f060023
			public const int common_signin_btn_text_light = 2131099683;
			
			// aapt resource value: 0x7f060018
			public const int gray = 2131099672;

			
			// aapt resource value: 0x7f060019
			public const int gray90 = 2131099673;
			
			// aapt resource value: 0x7f06001a
			public const int graylight = 2131099674;
			
			// aapt resource value: 0x7f06001b
			public const int graylighter = 2131099675;
			
			// aapt resource value: 0x7f060020
			public const int green = 2131099680;
			
			// aapt resource value: 0x7f060021
			public const int grey32 = 2131099681;
			
			// aapt resource value: 0x7f06001c
			public const int white = 2131099676;
			
			// aapt resource value: 0x7f06001d
			public const int white10 = 2131099677;
			
			// aapt resource value: 0x7f06001e
			public const int white70 = 2131099678;
			
			// aapt resource value: 0x7f06001f
			public const int yellow = 2131099679;
			
			// aapt resource value: 0x7f060024
			public const int bg_EditoTextViewNoPaddinAlt = 2131099684;
			
			// aapt resource value: 0x7f060025
			public const int bg_EditoTextViewNoPadding = 2131099685;
			
			// aapt resource value: 0x7f060026
			public const int blacklistitem = 2131099686;
			
			// aapt resource value: 0x7f060027
			public const int blacklistitemalt = 2131099687;
			
			// aapt resource value: 0x7f060028
			public const int c_bg_even = 2131099688;
			
			// aapt resource value: 0x7f060029
			public const int c_bg_odd = 2131099689;
			
			// aapt resource value: 0x7f06002a
			public const int c_txt_orange = 2131099690;
			
			// aapt resource value: 0x7f06002b
			public const int cell_color = 2131099691;
			
			// aapt resource value: 0x7f06002c
			public const int cell_color2 = 2131099692;
			
			// aapt resource value: 0x7f06002d
			public const int lightGrey = 2131099693;
			
			// aapt resource value: 0x7f06002e
			public const int row_even = 2131099694;
			
			// aapt resource value: 0x7f06002f
			public const int row_odd = 2131099695;
			
			// aapt resource value: 0x7f060030
			public const int white_transparent = 2131099696;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public partial class Dimension {
			
			// aapt resource value: 0x7f090008
			public const int com_facebook_loginview_compound_drawable_padding = 2131296264;
			
			// aapt resource value: 0x7f090007
			public const int com_facebook_loginview_padding_bottom = 2131296263;
			
			// aapt resource value: 0x7f090004
			public const int com_facebook_loginview_padding_left = 2131296260;
			
			// aapt resource value: 0x7f090005
			public const int com_facebook_loginview_padding_right = 2131296261;
			
			// aapt resource value: 0x7f090006
			public const int com_facebook_loginview_padding_top = 2131296262;
			
			// aapt resource value: 0x7f090009
			public const int com_facebook_loginview_text_size = 2131296265;
			
			// aapt resource value: 0x7f090001
			public const int com_facebook_picker_divider_width = 2131296257;
			
			// aapt resource value: 0x7f090000
			public const int com_facebook_picker_place_image_size = 2131296256;
			
			// aapt resource value: 0x7f09000c
			public const int com_facebook_profilepictureview_preset_size_large = 2131296268;
			
			// aapt resource value: 0x7f09000b
			public const int com_facebook_profilepictureview_preset_size_normal = 2131296267;
			
			// aapt resource value: 0x7f09000a
			public const int com_facebook_profilepictureview_preset_size_small = 2131296266;
			
			// aapt resource value: 0x7f09000d
			public const int com_facebook_tooltip_horizontal_padding = 2131296269;
			
			// aapt resource value: 0x7f090003
			public const int com_facebook_usersettingsfragment_profile_picture_height = 2131296259;

			
			// aapt resource value: 0x7f090002
			public const int com_facebook_usersettingsfragment_profile_picture_width = 2131296258;
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public partial class Drawable {
			
			// aapt resource value: 0x7f020000
			public const int add_spot_icon = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int bg_info_window = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int bg_trailname = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int Black2BorderedBackground = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int BlackBorderedBackground = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int BlackButton = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int BlueBorderedBackground = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int BlueBorderedBackgroundHover = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int BlueButton = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int BlueButtonNormal = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int BlueFacebookBorderedBackground = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int BlueFacebookButton = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int BlueGreenButton = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int BlueToggleButton = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int button_back = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int button_circle_abort = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int button_circle_check = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int button_circle_next = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int button_close = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int button_close_white = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int button_down = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int button_i = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int button_menu = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int button_select_city = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int button_settings = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int button_share = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int button_up = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int ButtonBackground = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int checkbox = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int cityMarker = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int citytrailDot = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int climb_black = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int climb_blue = 2130837536;
			
			// aapt resource value: 0x7f020021
			public const int climb_green = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int com_facebook_button_blue = 2130837538;
			
			// aapt resource value: 0x7f020023
			public const int com_facebook_button_blue_focused = 2130837539;
			
			// aapt resource value: 0x7f020024
			public const int com_facebook_button_blue_normal = 2130837540;
			
			// aapt resource value: 0x7f020025
			public const int com_facebook_button_blue_pressed = 2130837541;
			
			// aapt resource value: 0x7f020026
			public const int com_facebook_button_check = 2130837542;
			
			// aapt resource value: 0x7f020027
			public const int com_facebook_button_check_off = 2130837543;
			
			// aapt resource value: 0x7f020028
			public const int com_facebook_button_check_on = 2130837544;
			
			// aapt resource value: 0x7f020029
			public const int com_facebook_button_grey_focused = 2130837545;
			
			// aapt resource value: 0x7f02002a
			public const int com_facebook_button_grey_normal = 2130837546;
			
			// aapt resource value: 0x7f02002b
			public const int com_facebook_button_grey_pressed = 2130837547;
			
			// aapt resource value: 0x7f02002c
			public const int com_facebook_close = 2130837548;
			
			// aapt resource value: 0x7f02002d
			public const int com_facebook_inverse_icon = 2130837549;
			
			// aapt resource value: 0x7f02002e
			public const int com_facebook_list_divider = 2130837550;
			
			// aapt resource value: 0x7f02002f
			public const int com_facebook_list_section_header_background = 2130837551;
			
			// aapt resource value: 0x7f020030
			public const int com_facebook_loginbutton_silver = 2130837552;
			
			// aapt resource value: 0x7f020031
			public const int com_facebook_logo = 2130837553;
			
			// aapt resource value: 0x7f020147
			public const int com_facebook_picker_default_separator_color = 2130837831;
			
			// aapt resource value: 0x7f020032
			public const int com_facebook_picker_item_background = 2130837554;
			
			// aapt resource value: 0x7f020033
			public const int com_facebook_picker_list_focused = 2130837555;
			
			// aapt resource value: 0x7f020034
			public const int com_facebook_picker_list_longpressed = 2130837556;
			
			// aapt resource value: 0x7f020035
			public const int com_facebook_picker_list_pressed = 2130837557;
			
			// aapt resource value: 0x7f020036
			public const int com_facebook_picker_list_selector = 2130837558;
			
			// aapt resource value: 0x7f020037
			public const int com_facebook_picker_list_selector_background_transition = 2130837559;
			
			// aapt resource value: 0x7f020038
			public const int com_facebook_picker_list_selector_disabled = 2130837560;
			
			// aapt resource value: 0x7f020039
			public const int com_facebook_picker_magnifier = 2130837561;
			
			// aapt resource value: 0x7f02003a
			public const int com_facebook_picker_top_button = 2130837562;
			
			// aapt resource value: 0x7f02003b
			public const int com_facebook_place_default_icon = 2130837563;
			
			// aapt resource value: 0x7f02003c
			public const int com_facebook_profile_default_icon = 2130837564;
			
			// aapt resource value: 0x7f02003d
			public const int com_facebook_profile_picture_blank_portrait = 2130837565;
			
			// aapt resource value: 0x7f02003e
			public const int com_facebook_profile_picture_blank_square = 2130837566;
			
			// aapt resource value: 0x7f02003f
			public const int com_facebook_tooltip_black_background = 2130837567;
			
			// aapt resource value: 0x7f020040
			public const int com_facebook_tooltip_black_bottomnub = 2130837568;
			
			// aapt resource value: 0x7f020041
			public const int com_facebook_tooltip_black_topnub = 2130837569;
			
			// aapt resource value: 0x7f020042
			public const int com_facebook_tooltip_black_xout = 2130837570;
			
			// aapt resource value: 0x7f020043
			public const int com_facebook_tooltip_blue_background = 2130837571;
			
			// aapt resource value: 0x7f020044
			public const int com_facebook_tooltip_blue_bottomnub = 2130837572;
			
			// aapt resource value: 0x7f020045
			public const int com_facebook_tooltip_blue_topnub = 2130837573;
			
			// aapt resource value: 0x7f020046
			public const int com_facebook_tooltip_blue_xout = 2130837574;
			
			// aapt resource value: 0x7f020047
			public const int com_facebook_top_background = 2130837575;
			
			// aapt resource value: 0x7f020048
			public const int com_facebook_top_button = 2130837576;
			
			// aapt resource value: 0x7f020049
			public const int com_facebook_usersettingsfragment_background_gradient = 2130837577;

			
			// aapt resource value: 0x7f02004a
			public const int common_signin_btn_icon_dark = 2130837578;

			
			// aapt resource value: 0x7f02004b
			public const int common_signin_btn_icon_disabled_dark = 2130837579;

			
			// aapt resource value: 0x7f02004c
			public const int common_signin_btn_icon_disabled_focus_dark = 2130837580;

			
			// aapt resource value: 0x7f02004d
			public const int common_signin_btn_icon_disabled_focus_light = 2130837581;
			
			// aapt resource value: 0x7f02004e
			public const int common_signin_btn_icon_disabled_light = 2130837582;
			
			// aapt resource value: 0x7f02004f
			public const int common_signin_btn_icon_focus_dark = 2130837583;
			
			// aapt resource value: 0x7f020050
			public const int common_signin_btn_icon_focus_light = 2130837584;
			
			// aapt resource value: 0x7f020051
			public const int common_signin_btn_icon_light = 2130837585;
			
			// aapt resource value: 0x7f020052
			public const int common_signin_btn_icon_normal_dark = 2130837586;
			
			// aapt resource value: 0x7f020053
			public const int common_signin_btn_icon_normal_light = 2130837587;
			
			// aapt resource value: 0x7f020054
			public const int common_signin_btn_icon_pressed_dark = 2130837588;
			
			// aapt resource value: 0x7f020055
			public const int common_signin_btn_icon_pressed_light = 2130837589;
			
			// aapt resource value: 0x7f020056
			public const int common_signin_btn_text_dark = 2130837590;

			
			// aapt resource value: 0x7f020057
			public const int common_signin_btn_text_disabled_dark = 2130837591;
			
			// aapt resource value: 0x7f020058
			public const int common_signin_btn_text_disabled_focus_dark = 2130837592;
			
			// aapt resource value: 0x7f020059
			public const int common_signin_btn_text_disabled_focus_light = 2130837593;
			
			// aapt resource value: 0x7f02005a
			public const int common_signin_btn_text_disabled_light = 2130837594;
			
			// aapt resource value: 0x7f02005b
			public const int common_signin_btn_text_focus_dark = 2130837595;
			
			// aapt resource value: 0x7f02005c
			public const int common_signin_btn_text_focus_light = 2130837596;
			
			// aapt resource value: 0x7f02005d
			public const int common_signin_btn_text_light = 2130837597;
			
			// aapt resource value: 0x7f02005e
			public const int common_signin_btn_text_normal_dark = 2130837598;
			
			// aapt resource value: 0x7f02005f
			public const int common_signin_btn_text_normal_light = 2130837599;
			
			// aapt resource value: 0x7f020060
			public const int common_signin_btn_text_pressed_dark = 2130837600;
			
			// aapt resource value: 0x7f020061
			public const int common_signin_btn_text_pressed_light = 2130837601;
			
			// aapt resource value: 0x7f020062
			public const int community_run_cover = 2130837602;
			
			// aapt resource value: 0x7f020063
			public const int community_run_home_icon = 2130837603;
			
			// aapt resource value: 0x7f020064
			public const int community_run_icon = 2130837604;
			
			// aapt resource value: 0x7f020065
			public const int community_run_icon_blue = 2130837605;
			
			// aapt resource value: 0x7f020066
			public const int DarkGreyBorderedBackground = 2130837606;
			
			// aapt resource value: 0x7f020067
			public const int DarkGreyButton = 2130837607;
			
			// aapt resource value: 0x7f020068
			public const int defaultMarker = 2130837608;
			
			// aapt resource value: 0x7f020069
			public const int descent_black = 2130837609;
			
			// aapt resource value: 0x7f02006a
			public const int descent_blue = 2130837610;
			
			// aapt resource value: 0x7f02006b
			public const int descent_green = 2130837611;
			
			// aapt resource value: 0x7f02006c
			public const int DialogMapExplorerLayout = 2130837612;
			
			// aapt resource value: 0x7f02006d
			public const int dragMarker = 2130837613;
			
			// aapt resource value: 0x7f02006e
			public const int editoslides_pagingitem_down = 2130837614;
			
			// aapt resource value: 0x7f02006f
			public const int editoslides_pagingitem_up = 2130837615;
			
			// aapt resource value: 0x7f020070
			public const int explore_map_button = 2130837616;
			
			// aapt resource value: 0x7f020071
			public const int explore_map_button_white = 2130837617;
			
			// aapt resource value: 0x7f020072
			public const int facebook_icon = 2130837618;
			
			// aapt resource value: 0x7f020073
			public const int facebook_share = 2130837619;
			
			// aapt resource value: 0x7f020074
			public const int filter_ascent = 2130837620;
			
			// aapt resource value: 0x7f020075
			public const int filter_cancel = 2130837621;
			
			// aapt resource value: 0x7f020076
			public const int filter_cm = 2130837622;
			
			// aapt resource value: 0x7f020077
			public const int filter_descent = 2130837623;
			
			// aapt resource value: 0x7f020078
			public const int filter_historic = 2130837624;
			
			// aapt resource value: 0x7f020079
			public const int filter_icon = 2130837625;
			
			// aapt resource value: 0x7f02007a
			public const int filter_nature = 2130837626;
			
			// aapt resource value: 0x7f02007b
			public const int filter_official = 2130837627;
			
			// aapt resource value: 0x7f02007c
			public const int filter_other = 2130837628;
			
			// aapt resource value: 0x7f02007d
			public const int filter_own = 2130837629;
			
			// aapt resource value: 0x7f02007e
			public const int filter_paved = 2130837630;
			
			// aapt resource value: 0x7f02007f
			public const int filter_pov = 2130837631;
			
			// aapt resource value: 0x7f020080
			public const int filter_retailer = 2130837632;
			
			// aapt resource value: 0x7f020081
			public const int filter_route = 2130837633;
			
			// aapt resource value: 0x7f020082
			public const int filter_secret = 2130837634;
			
			// aapt resource value: 0x7f020083
			public const int filter_stairs = 2130837635;
			
			// aapt resource value: 0x7f020084
			public const int filter_trees = 2130837636;
			
			// aapt resource value: 0x7f020085
			public const int filter_valid = 2130837637;
			
			// aapt resource value: 0x7f020086
			public const int filter_water = 2130837638;
			
			// aapt resource value: 0x7f020087
			public const int flag = 2130837639;
			
			// aapt resource value: 0x7f020088
			public const int flag_start = 2130837640;
			
			// aapt resource value: 0x7f020089
			public const int flagEnd = 2130837641;
			
			// aapt resource value: 0x7f02008a
			public const int flagStart = 2130837642;
			
			// aapt resource value: 0x7f02008b
			public const int gps_low = 2130837643;
			
			// aapt resource value: 0x7f02008c
			public const int gps_value0 = 2130837644;
			
			// aapt resource value: 0x7f02008d
			public const int gps_value1 = 2130837645;
			
			// aapt resource value: 0x7f02008e
			public const int gps_value2 = 2130837646;
			
			// aapt resource value: 0x7f02008f
			public const int gps_value3 = 2130837647;
			
			// aapt resource value: 0x7f020090
			public const int gps_value4 = 2130837648;
			
			// aapt resource value: 0x7f020091
			public const int gps_value5 = 2130837649;
			
			// aapt resource value: 0x7f020092
			public const int GrayBorderedBackground = 2130837650;
			
			// aapt resource value: 0x7f020093
			public const int GrayBorderedBackgroundError = 2130837651;
			
			// aapt resource value: 0x7f020094
			public const int GrayButtonNormal = 2130837652;
			
			// aapt resource value: 0x7f020095
			public const int GreenBorderedBackground = 2130837653;
			
			// aapt resource value: 0x7f020096
			public const int historical_black = 2130837654;
			
			// aapt resource value: 0x7f020097
			public const int historical_blue = 2130837655;

			
			// aapt resource value: 0x7f020098
			public const int historical_green = 2130837656;
			
			// aapt resource value: 0x7f020099
			public const int home_city_icon = 2130837657;
			
			// aapt resource value: 0x7f02009a
			public const int home_city_route = 2130837658;
			
			// aapt resource value: 0x7f02009b
			public const int home_city_spot = 2130837659;
			
			// aapt resource value: 0x7f02009c
			public const int home_initerary = 2130837660;
			
			// aapt resource value: 0x7f02009d
			public const int home_picto_ascent = 2130837661;
			
			// aapt resource value: 0x7f02009e
			public const int home_spot = 2130837662;
			
			// aapt resource value: 0x7f02009f
			public const int homeCitytrailBannerLeft = 2130837663;
			
			// aapt resource value: 0x7f0200a0
			public const int homeCitytrailBannerRight = 2130837664;
			
			// aapt resource value: 0x7f0200a1
			public const int homeCybebexGuide = 2130837665;
			
			// aapt resource value: 0x7f0200a2
			public const int homeCybebexInfos = 2130837666;
			
			// aapt resource value: 0x7f0200a3
			public const int homeCybebexSpots = 2130837667;
			
			// aapt resource value: 0x7f0200a4
			public const int ic_plusone_medium_off_client = 2130837668;
			
			// aapt resource value: 0x7f0200a5
			public const int ic_plusone_small_off_client = 2130837669;
			
			// aapt resource value: 0x7f0200a6
			public const int ic_plusone_standard_off_client = 2130837670;
			
			// aapt resource value: 0x7f0200a7
			public const int ic_plusone_tall_off_client = 2130837671;
			
			// aapt resource value: 0x7f0200a8
			public const int Icon = 2130837672;
			
			// aapt resource value: 0x7f0200a9
			public const int icon_abort = 2130837673;
			
			// aapt resource value: 0x7f0200aa
			public const int icon_abort_red = 2130837674;
			
			// aapt resource value: 0x7f0200ab
			public const int icon_add_spot_big = 2130837675;
			
			// aapt resource value: 0x7f0200ac
			public const int icon_camera = 2130837676;
			
			// aapt resource value: 0x7f0200ad
			public const int icon_check = 2130837677;
			
			// aapt resource value: 0x7f0200ae
			public const int icon_check_white = 2130837678;
			
			// aapt resource value: 0x7f0200af
			public const int icon_community_run_gray = 2130837679;
			
			// aapt resource value: 0x7f0200b0
			public const int icon_delete = 2130837680;
			
			// aapt resource value: 0x7f0200b1
			public const int icon_dropdown = 2130837681;
			
			// aapt resource value: 0x7f0200b2
			public const int icon_edit = 2130837682;
			
			// aapt resource value: 0x7f0200b3
			public const int icon_error = 2130837683;
			
			// aapt resource value: 0x7f0200b4
			public const int icon_gallery = 2130837684;
			
			// aapt resource value: 0x7f0200b5
			public const int icon_heart_blue = 2130837685;
			
			// aapt resource value: 0x7f0200b6
			public const int icon_home_gray = 2130837686;
			
			// aapt resource value: 0x7f0200b7
			public const int icon_map = 2130837687;
			
			// aapt resource value: 0x7f0200b8
			public const int icon_map_gray = 2130837688;
			
			// aapt resource value: 0x7f0200b9
			public const int icon_new = 2130837689;
			
			// aapt resource value: 0x7f0200ba
			public const int icon_next = 2130837690;
			
			// aapt resource value: 0x7f0200bb
			public const int icon_reportAbus = 2130837691;
			
			// aapt resource value: 0x7f0200bc
			public const int icon_retry = 2130837692;
			
			// aapt resource value: 0x7f0200bd
			public const int icon_run = 2130837693;
			
			// aapt resource value: 0x7f0200be
			public const int icon_run_big = 2130837694;
			
			// aapt resource value: 0x7f0200bf
			public const int icon_spot_visited = 2130837695;
			
			// aapt resource value: 0x7f0200c0
			public const int icon_upRank = 2130837696;
			
			// aapt resource value: 0x7f0200c1
			public const int icon_user = 2130837697;
			
			// aapt resource value: 0x7f0200c2
			public const int icon_warning = 2130837698;
			
			// aapt resource value: 0x7f0200c3
			public const int info_window_line = 2130837699;
			
			// aapt resource value: 0x7f0200c4
			public const int info_window_line_bis = 2130837700;
			
			// aapt resource value: 0x7f0200c5
			public const int interrogation_mark = 2130837701;

			
			// aapt resource value: 0x7f0200c6
			public const int localize_icon = 2130837702;
			
			// aapt resource value: 0x7f0200c7
			public const int @lock = 2130837703;
			
			// aapt resource value: 0x7f0200c8
			public const int lock_arrow = 2130837704;
			
			// aapt resource value: 0x7f0200c9
			public const int logo_citytrail = 2130837705;
			
			// aapt resource value: 0x7f0200ca
			public const int marker_black = 2130837706;
			
			// aapt resource value: 0x7f0200cb
			public const int marker_black_ticked = 2130837707;
			
			// aapt resource value: 0x7f0200cc
			public const int marker_blue = 2130837708;
			
			// aapt resource value: 0x7f0200cd
			public const int marker_blue_ticked = 2130837709;
			
			// aapt resource value: 0x7f0200ce
			public const int marker_green = 2130837710;
			
			// aapt resource value: 0x7f0200cf
			public const int marker_green_ticked = 2130837711;
			
			// aapt resource value: 0x7f0200d0
			public const int markerblack_ticked = 2130837712;
			
			// aapt resource value: 0x7f0200d1
			public const int markerTrailInfoWindowBottom = 2130837713;
			
			// aapt resource value: 0x7f0200d2
			public const int menu_about_button = 2130837714;
			
			// aapt resource value: 0x7f0200d3
			public const int menu_citytrail_products_button = 2130837715;
			
			// aapt resource value: 0x7f0200d4
			public const int menu_cybebex_running_button = 2130837716;
			
			// aapt resource value: 0x7f0200d5
			public const int menu_settings_button = 2130837717;
			
			// aapt resource value: 0x7f0200d6
			public const int moreButton = 2130837718;
			
			// aapt resource value: 0x7f0200d7
			public const int movescount_icon = 2130837719;
			
			// aapt resource value: 0x7f0200d8
			public const int naturalpath_black = 2130837720;
			
			// aapt resource value: 0x7f0200d9
			public const int naturalpath_blue = 2130837721;
			
			// aapt resource value: 0x7f0200da
			public const int naturalpath_green = 2130837722;
			
			// aapt resource value: 0x7f0200db
			public const int other_black = 2130837723;
			
			// aapt resource value: 0x7f0200dc
			public const int other_blue = 2130837724;
			
			// aapt resource value: 0x7f0200dd
			public const int other_green = 2130837725;
			
			// aapt resource value: 0x7f0200de
			public const int park_black = 2130837726;
			
			// aapt resource value: 0x7f0200df
			public const int park_blue = 2130837727;
			
			// aapt resource value: 0x7f0200e0
			public const int park_green = 2130837728;
			
			// aapt resource value: 0x7f0200e1
			public const int pause = 2130837729;
			
			// aapt resource value: 0x7f0200e2
			public const int pause_button = 2130837730;
			
			// aapt resource value: 0x7f0200e3
			public const int paved_black = 2130837731;
			
			// aapt resource value: 0x7f0200e4
			public const int paved_blue = 2130837732;
			
			// aapt resource value: 0x7f0200e5
			public const int paved_green = 2130837733;
			
			// aapt resource value: 0x7f0200e6
			public const int picto_ascent_blue = 2130837734;
			
			// aapt resource value: 0x7f0200e7
			public const int picto_ascent_small = 2130837735;
			
			// aapt resource value: 0x7f0200e8
			public const int picto_author_beginner = 2130837736;
			
			// aapt resource value: 0x7f0200e9
			public const int picto_author_expert = 2130837737;
			
			// aapt resource value: 0x7f0200ea
			public const int picto_author_explorer = 2130837738;
			
			// aapt resource value: 0x7f0200eb
			public const int picto_author_guide = 2130837739;
			
			// aapt resource value: 0x7f0200ec
			public const int picto_beginner = 2130837740;
			
			// aapt resource value: 0x7f0200ed
			public const int picto_descent_blue = 2130837741;
			
			// aapt resource value: 0x7f0200ee
			public const int picto_end_blue = 2130837742;
			
			// aapt resource value: 0x7f0200ef
			public const int picto_expert = 2130837743;
			
			// aapt resource value: 0x7f0200f0
			public const int picto_explorer = 2130837744;
			
			// aapt resource value: 0x7f0200f1
			public const int picto_flagEnd = 2130837745;
			
			// aapt resource value: 0x7f0200f2
			public const int picto_flagStart = 2130837746;
			
			// aapt resource value: 0x7f0200f3
			public const int picto_guide = 2130837747;
			
			// aapt resource value: 0x7f0200f4
			public const int picto_historicalpoint_blue = 2130837748;
			
			// aapt resource value: 0x7f0200f5
			public const int picto_natural_blue = 2130837749;
			
			// aapt resource value: 0x7f0200f6
			public const int picto_other_blue = 2130837750;
			
			// aapt resource value: 0x7f0200f7
			public const int picto_park_blue = 2130837751;
			
			// aapt resource value: 0x7f0200f8
			public const int picto_paved_blue = 2130837752;
			
			// aapt resource value: 0x7f0200f9
			public const int picto_pois_big = 2130837753;
			
			// aapt resource value: 0x7f0200fa
			public const int picto_pov_big = 2130837754;
			
			// aapt resource value: 0x7f0200fb
			public const int picto_pov_blue = 2130837755;
			
			// aapt resource value: 0x7f0200fc
			public const int picto_route = 2130837756;
			
			// aapt resource value: 0x7f0200fd
			public const int picto_route_blue = 2130837757;
			
			// aapt resource value: 0x7f0200fe
			public const int picto_secret_blue = 2130837758;
			
			// aapt resource value: 0x7f0200ff
			public const int picto_shop_spot = 2130837759;
			
			// aapt resource value: 0x7f020100
			public const int picto_shop_spot_blue = 2130837760;
			
			// aapt resource value: 0x7f020101
			public const int picto_spot_small = 2130837761;
			
			// aapt resource value: 0x7f020102
			public const int picto_stairs_blue = 2130837762;
			
			// aapt resource value: 0x7f020103
			public const int picto_start_blue = 2130837763;
			
			// aapt resource value: 0x7f020104
			public const int picto_waterpoint_blue = 2130837764;
			
			// aapt resource value: 0x7f020105
			public const int pictoHeart = 2130837765;
			
			// aapt resource value: 0x7f020106
			public const int pictoSpotChecked = 2130837766;
			
			// aapt resource value: 0x7f020107
			public const int playButton = 2130837767;
			
			// aapt resource value: 0x7f020108
			public const int pov_black = 2130837768;
			
			// aapt resource value: 0x7f020109
			public const int pov_blue = 2130837769;
			
			// aapt resource value: 0x7f02010a
			public const int pov_green = 2130837770;
			
			// aapt resource value: 0x7f02010b
			public const int profile_podium = 2130837771;
			
			// aapt resource value: 0x7f02010c
			public const int RadioButton = 2130837772;
			
			// aapt resource value: 0x7f02010d
			public const int radioButton_checked = 2130837773;
			
			// aapt resource value: 0x7f02010e
			public const int radioButton_unchecked = 2130837774;
			
			// aapt resource value: 0x7f02010f
			public const int rank_guide = 2130837775;
			
			// aapt resource value: 0x7f020110
			public const int rank_cybebex_guide_gray = 2130837776;
			
			// aapt resource value: 0x7f020111
			public const int rank_updated = 2130837777;
			
			// aapt resource value: 0x7f020112
			public const int RedBorderedBackground = 2130837778;
			
			// aapt resource value: 0x7f020113
			public const int RedBorderedBackgroundHover = 2130837779;
			
			// aapt resource value: 0x7f020114
			public const int RedButton = 2130837780;
			
			// aapt resource value: 0x7f020115
			public const int registration_arrow = 2130837781;
			
			// aapt resource value: 0x7f020116
			public const int registration_close = 2130837782;
			
			// aapt resource value: 0x7f020117
			public const int registration_homeBg = 2130837783;
			
			// aapt resource value: 0x7f020118
			public const int registration_mail = 2130837784;
			
			// aapt resource value: 0x7f020119
			public const int ribbon = 2130837785;
			
			// aapt resource value: 0x7f02011a
			public const int RoundedWhiteRect = 2130837786;

			
			// aapt resource value: 0x7f02011b
			public const int RoundedWhiteRectHover = 2130837787;
			
			// aapt resource value: 0x7f02011c
			public const int run_finish = 2130837788;
			
			// aapt resource value: 0x7f02011d
			public const int run_lock = 2130837789;
			
			// aapt resource value: 0x7f02011e
			public const int run_unlock = 2130837790;
			
			// aapt resource value: 0x7f02011f
			public const int RunCancel = 2130837791;
			
			// aapt resource value: 0x7f020120
			public const int runningOptions_close = 2130837792;
			
			// aapt resource value: 0x7f020121
			public const int runningOptions_filters = 2130837793;
			
			// aapt resource value: 0x7f020122
			public const int runningOptions_localize = 2130837794;
			
			// aapt resource value: 0x7f020123
			public const int runningOptions_open = 2130837795;
			
			// aapt resource value: 0x7f020124
			public const int runningOptions_spot = 2130837796;
			
			// aapt resource value: 0x7f020125
			public const int RunningOptionsButton = 2130837797;
			
			// aapt resource value: 0x7f020126
			public const int RunningOptionsToggleButton = 2130837798;
			
			// aapt resource value: 0x7f020127
			public const int RunStartButton = 2130837799;
			
			// aapt resource value: 0x7f020128
			public const int cybebex_seal_of_approval = 2130837800;
			
			// aapt resource value: 0x7f020129
			public const int secret_black = 2130837801;
			
			// aapt resource value: 0x7f02012a
			public const int secret_blue = 2130837802;
			
			// aapt resource value: 0x7f02012b
			public const int secret_green = 2130837803;
			
			// aapt resource value: 0x7f02012c
			public const int separator = 2130837804;
			
			// aapt resource value: 0x7f02012d
			public const int silhouette_male = 2130837805;
			
			// aapt resource value: 0x7f02012e
			public const int socialIcon_Facebook = 2130837806;
			
			// aapt resource value: 0x7f02012f
			public const int socialIcon_Gplus = 2130837807;
			
			// aapt resource value: 0x7f020130
			public const int socialIcon_Instagram = 2130837808;
			
			// aapt resource value: 0x7f020131
			public const int socialIcon_Twitter = 2130837809;
			
			// aapt resource value: 0x7f020132
			public const int splashscreen = 2130837810;
			
			// aapt resource value: 0x7f020133
			public const int spot_stairs = 2130837811;
			
			// aapt resource value: 0x7f020134
			public const int stairs_black = 2130837812;
			
			// aapt resource value: 0x7f020135
			public const int stairs_blue = 2130837813;
			
			// aapt resource value: 0x7f020136
			public const int stairs_green = 2130837814;
			
			// aapt resource value: 0x7f020137
			public const int switch_bg_off = 2130837815;
			
			// aapt resource value: 0x7f020138
			public const int switch_bg_on = 2130837816;
			
			// aapt resource value: 0x7f020139
			public const int switch_slider = 2130837817;
			
			// aapt resource value: 0x7f02013a
			public const int SwitchButton = 2130837818;
			
			// aapt resource value: 0x7f02013b
			public const int trailSpotItinerary = 2130837819;
			
			// aapt resource value: 0x7f02013c
			public const int twitter_share = 2130837820;
			
			// aapt resource value: 0x7f02013d
			public const int ui_pageIndicatorDown = 2130837821;
			
			// aapt resource value: 0x7f02013e
			public const int ui_pageIndicatorUp = 2130837822;
			
			// aapt resource value: 0x7f02013f
			public const int warning = 2130837823;
			
			// aapt resource value: 0x7f020140
			public const int waterpoint_black = 2130837824;
			
			// aapt resource value: 0x7f020141
			public const int waterpoint_blue = 2130837825;
			
			// aapt resource value: 0x7f020142
			public const int waterpoint_green = 2130837826;
			
			// aapt resource value: 0x7f020143
			public const int WhiteBorderedBackground = 2130837827;
			
			// aapt resource value: 0x7f020144
			public const int WhiteBorderedBackgroundError = 2130837828;
			
			// aapt resource value: 0x7f020145
			public const int WhiteButton = 2130837829;
			
			// aapt resource value: 0x7f020146
			public const int WhiteRoundedBackground = 2130837830;
			
			// aapt resource value: 0x7f020148
			public const int background_percent = 2130837832;
			
			// aapt resource value: 0x7f020149
			public const int bullet = 2130837833;
			
			// aapt resource value: 0x7f02014a
			public const int bullet_default = 2130837834;
			
			// aapt resource value: 0x7f02014b
			public const int bullet_selected = 2130837835;
			
			// aapt resource value: 0x7f02014c
			public const int button_red = 2130837836;
			
			// aapt resource value: 0x7f02014d
			public const int cancel_icon = 2130837837;
			
			// aapt resource value: 0x7f02014e
			public const int cell_route_detail_spot_end = 2130837838;
			
			// aapt resource value: 0x7f02014f
			public const int cell_route_detail_spot_start = 2130837839;
			
			// aapt resource value: 0x7f020150
			public const int common_alert_delete_button_picto = 2130837840;
			
			// aapt resource value: 0x7f020151
			public const int common_alert_save_button_picto = 2130837841;
			
			// aapt resource value: 0x7f020152
			public const int community_runs_new_product_border = 2130837842;
			
			// aapt resource value: 0x7f020153
			public const int community_runs_new_product_border_error = 2130837843;
			
			// aapt resource value: 0x7f020154
			public const int communityrun_btn_register = 2130837844;
			
			// aapt resource value: 0x7f020155
			public const int communityrun_btn_registered = 2130837845;
			
			// aapt resource value: 0x7f020156
			public const int divider = 2130837846;
			
			// aapt resource value: 0x7f020157
			public const int error_ico = 2130837847;
			
			// aapt resource value: 0x7f020158
			public const int home_slides_button_city = 2130837848;
			
			// aapt resource value: 0x7f020159
			public const int home_slides_button_spot = 2130837849;
			
			// aapt resource value: 0x7f02015a
			public const int home_slides_button_trail = 2130837850;
			
			// aapt resource value: 0x7f02015b
			public const int ic_launcher = 2130837851;
			
			// aapt resource value: 0x7f02015c
			public const int info_ico = 2130837852;
			
			// aapt resource value: 0x7f02015d
			public const int mainmenu_profile_picto_avatar = 2130837853;
			
			// aapt resource value: 0x7f02015e
			public const int mainmenu_user_picto_unlogged = 2130837854;
			
			// aapt resource value: 0x7f02015f
			public const int map_communityrun_pin = 2130837855;
			
			// aapt resource value: 0x7f020160
			public const int noBullet = 2130837856;
			
			// aapt resource value: 0x7f020161
			public const int pin_cities_white = 2130837857;
			
			// aapt resource value: 0x7f020162
			public const int pin_finish = 2130837858;
			
			// aapt resource value: 0x7f020163
			public const int pin_run = 2130837859;
			
			// aapt resource value: 0x7f020164
			public const int pin_run_end = 2130837860;
			
			// aapt resource value: 0x7f020165
			public const int reload_icon = 2130837861;
			
			// aapt resource value: 0x7f020166
			public const int rounded_corner_block_darkblue = 2130837862;
			
			// aapt resource value: 0x7f020167
			public const int rounded_corner_block_green = 2130837863;
			
			// aapt resource value: 0x7f020168
			public const int rounded_corner_block_yellow = 2130837864;
			
			// aapt resource value: 0x7f020169
			public const int standardpopin_icon_infos = 2130837865;
			
			// aapt resource value: 0x7f02016a
			public const int status_alert = 2130837866;
			
			// aapt resource value: 0x7f02016b
			public const int trash = 2130837867;
			
			// aapt resource value: 0x7f02016c
			public const int view_pagination_active = 2130837868;
			
			// aapt resource value: 0x7f02016d
			public const int view_pagination_page = 2130837869;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Id {
			
			// aapt resource value: 0x7f0d00b8
			public const int AbortButton = 2131558584;
			
			// aapt resource value: 0x7f0d0021
			public const int AddPOIContentHolder = 2131558433;
			
			// aapt resource value: 0x7f0d001e
			public const int AddPOILayout = 2131558430;
			
			// aapt resource value: 0x7f0d000f
			public const int AddPOI_Adress = 2131558415;
			
			// aapt resource value: 0x7f0d000d
			public const int AddPOI_ChoosePhoto_Type = 2131558413;
			
			// aapt resource value: 0x7f0d001d
			public const int AddPOI_DescribeInput = 2131558429;
			
			// aapt resource value: 0x7f0d000e
			public const int AddPOI_GPSTitle = 2131558414;
			
			// aapt resource value: 0x7f0d000b
			public const int AddPOI_PhotoPreview = 2131558411;
			
			// aapt resource value: 0x7f0d000c
			public const int AddPOI_PhotoSpotPreview = 2131558412;
			
			// aapt resource value: 0x7f0d0025
			public const int AddPOI_Preview_Name = 2131558437;
			
			// aapt resource value: 0x7f0d0022
			public const int AddPOI_Preview_Photo = 2131558434;
			
			// aapt resource value: 0x7f0d0024
			public const int AddPOI_Preview_Title = 2131558436;
			
			// aapt resource value: 0x7f0d0023
			public const int AddPOI_Preview_Type = 2131558435;
			
			// aapt resource value: 0x7f0d0009
			public const int AddPOI_TakePicture = 2131558409;
			
			// aapt resource value: 0x7f0d000a
			public const int AddPOI_TakePictureFromGallery = 2131558410;
			
			// aapt resource value: 0x7f0d0026
			public const int AddPOI_ValidatePhoto_Preview = 2131558438;
			
			// aapt resource value: 0x7f0d0020
			public const int AddPOI_abort = 2131558432;
			
			// aapt resource value: 0x7f0d001f
			public const int AddPOI_pageTitle = 2131558431;
			
			// aapt resource value: 0x7f0d0011
			public const int AddPoi_PhotoEditPositionButton = 2131558417;
			
			// aapt resource value: 0x7f0d0007
			public const int AddSpot_StepTitle = 2131558407;
			
			// aapt resource value: 0x7f0d0008
			public const int AddSpot_StepValue = 2131558408;
			
			// aapt resource value: 0x7f0d0016
			public const int AddSpot_Type_Ascent = 2131558422;
			
			// aapt resource value: 0x7f0d0017
			public const int AddSpot_Type_Descent = 2131558423;
			
			// aapt resource value: 0x7f0d001a
			public const int AddSpot_Type_History = 2131558426;
			
			// aapt resource value: 0x7f0d0015
			public const int AddSpot_Type_NaturalPath = 2131558421;
			
			// aapt resource value: 0x7f0d0019
			public const int AddSpot_Type_POV = 2131558425;
			
			// aapt resource value: 0x7f0d001c
			public const int AddSpot_Type_Park = 2131558428;
			
			// aapt resource value: 0x7f0d0018
			public const int AddSpot_Type_PavedWay = 2131558424;
			
			// aapt resource value: 0x7f0d001b
			public const int AddSpot_Type_Secret = 2131558427;
			
			// aapt resource value: 0x7f0d0014
			public const int AddSpot_Type_Stairs = 2131558420;
			
			// aapt resource value: 0x7f0d002b
			public const int AlertDialogButtonHolder = 2131558443;
			
			// aapt resource value: 0x7f0d002a
			public const int AlertDialogMessage = 2131558442;
			
			// aapt resource value: 0x7f0d0029
			public const int AlertDialogTitle = 2131558441;
			
			// aapt resource value: 0x7f0d0028
			public const int AlertDialogTitleIcon = 2131558440;
			
			// aapt resource value: 0x7f0d01fd
			public const int AllActivitiesButton = 2131558909;
			
			// aapt resource value: 0x7f0d018e
			public const int AlreadyRegistered = 2131558798;
			
			// aapt resource value: 0x7f0d011b
			public const int BackButton = 2131558683;
			
			// aapt resource value: 0x7f0d0205
			public const int BeforeStartLayout = 2131558917;
			
			// aapt resource value: 0x7f0d002c
			public const int ChooseCityHeader = 2131558444;
			
			// aapt resource value: 0x7f0d0034
			public const int ChooseCityLayout = 2131558452;
			
			// aapt resource value: 0x7f0d0035
			public const int ChooseCityViewPager = 2131558453;
			
			// aapt resource value: 0x7f0d0037
			public const int ChooseCity_BackButton = 2131558455;
			
			// aapt resource value: 0x7f0d002e
			public const int ChooseCity_ChooseCountryButton = 2131558446;
			
			// aapt resource value: 0x7f0d0033
			public const int ChooseCity_ItemListCheck = 2131558451;
			
			// aapt resource value: 0x7f0d0032
			public const int ChooseCity_ItemListTitle = 2131558450;
			
			// aapt resource value: 0x7f0d0039
			public const int ChooseCity_abort = 2131558457;
			
			// aapt resource value: 0x7f0d0038
			public const int ChooseCity_pageTitle = 2131558456;
			
			// aapt resource value: 0x7f0d0030
			public const int ChooseCountryHeader = 2131558448;
			
			// aapt resource value: 0x7f0d0044
			public const int CityTrailAscent = 2131558468;
			
			// aapt resource value: 0x7f0d0046
			public const int CityTrailAscentLabel = 2131558470;
			
			// aapt resource value: 0x7f0d0045
			public const int CityTrailAscentUnit = 2131558469;
			
			// aapt resource value: 0x7f0d0047
			public const int CityTrailAuthor = 2131558471;
			
			// aapt resource value: 0x7f0d0048
			public const int CityTrailAuthorStatus = 2131558472;
			
			// aapt resource value: 0x7f0d003e
			public const int CityTrailDescription = 2131558462;
			
			// aapt resource value: 0x7f0d0041
			public const int CityTrailDistance = 2131558465;
			
			// aapt resource value: 0x7f0d0043
			public const int CityTrailDistanceLabel = 2131558467;
			
			// aapt resource value: 0x7f0d0042
			public const int CityTrailDistanceUnit = 2131558466;
			
			// aapt resource value: 0x7f0d003b
			public const int CityTrailItineraryLabel = 2131558459;
			
			// aapt resource value: 0x7f0d0050
			public const int CityTrailLayout = 2131558480;
			
			// aapt resource value: 0x7f0d003a
			public const int CityTrailNameText = 2131558458;
			
			// aapt resource value: 0x7f0d003f
			public const int CityTrailSpots = 2131558463;
			
			// aapt resource value: 0x7f0d0040
			public const int CityTrailSpotsLabel = 2131558464;
			
			// aapt resource value: 0x7f0d003c
			public const int CityTrailViewPager = 2131558460;
			
			// aapt resource value: 0x7f0d003d
			public const int CityTrailViewPagerPagination = 2131558461;
			
			// aapt resource value: 0x7f0d0027
			public const int CloseDialogButton = 2131558439;
			
			// aapt resource value: 0x7f0d007c
			public const int CommunityRunAuthor = 2131558524;
			
			// aapt resource value: 0x7f0d007b
			public const int CommunityRunAuthorRank = 2131558523;
			
			// aapt resource value: 0x7f0d007d
			public const int CommunityRunAuthorStatus = 2131558525;
			
			// aapt resource value: 0x7f0d0072
			public const int CommunityRunContent = 2131558514;
			
			// aapt resource value: 0x7f0d0073
			public const int CommunityRunDate = 2131558515;
			
			// aapt resource value: 0x7f0d0081
			public const int CommunityRunDay = 2131558529;
			
			// aapt resource value: 0x7f0d0076
			public const int CommunityRunDescription = 2131558518;
			
			// aapt resource value: 0x7f0d006e
			public const int CommunityRunDetail = 2131558510;
			
			// aapt resource value: 0x7f0d0082
			public const int CommunityRunLevel = 2131558530;
			
			// aapt resource value: 0x7f0d006f
			public const int CommunityRunList = 2131558511;
			
			// aapt resource value: 0x7f0d0070
			public const int CommunityRunListEmpty = 2131558512;
			
			// aapt resource value: 0x7f0d0071
			public const int CommunityRunListEmptyText = 2131558513;
			
			// aapt resource value: 0x7f0d007e
			public const int CommunityRunLocation = 2131558526;
			
			// aapt resource value: 0x7f0d007f
			public const int CommunityRunLocationAdress = 2131558527;
			
			// aapt resource value: 0x7f0d0080
			public const int CommunityRunNext = 2131558528;
			
			// aapt resource value: 0x7f0d0077
			public const int CommunityRunRegisterButton = 2131558519;
			
			// aapt resource value: 0x7f0d0079
			public const int CommunityRunRegisterButtonSubTitle = 2131558521;
			
			// aapt resource value: 0x7f0d0078
			public const int CommunityRunRegisterButtonTitle = 2131558520;
			
			// aapt resource value: 0x7f0d007a
			public const int CommunityRunRunners = 2131558522;
			
			// aapt resource value: 0x7f0d0074
			public const int CommunityRunTime = 2131558516;
			
			// aapt resource value: 0x7f0d0075
			public const int CommunityRunTitle = 2131558517;
			
			// aapt resource value: 0x7f0d00b9
			public const int ContinueButton = 2131558585;
			
			// aapt resource value: 0x7f0d008b
			public const int CountDownCancel = 2131558539;
			
			// aapt resource value: 0x7f0d008c
			public const int CountDownSkip = 2131558540;
			
			// aapt resource value: 0x7f0d008a
			public const int CountDownText = 2131558538;
			
			// aapt resource value: 0x7f0d009d
			public const int DialogEditPosition_Abort = 2131558557;
			
			// aapt resource value: 0x7f0d009e
			public const int DialogEditPosition_Save = 2131558558;
			
			// aapt resource value: 0x7f0d00a5
			public const int DialogFilters_Abort = 2131558565;
			
			// aapt resource value: 0x7f0d00a6
			public const int DialogFilters_Save = 2131558566;
			
			// aapt resource value: 0x7f0d009c
			public const int DragMarker = 2131558556;
			
			// aapt resource value: 0x7f0d00ba
			public const int EditoLayout = 2131558586;
			
			// aapt resource value: 0x7f0d00bb
			public const int EditoListHolder = 2131558587;
			
			// aapt resource value: 0x7f0d0194
			public const int FacebookConnect = 2131558804;
			
			// aapt resource value: 0x7f0d01cf
			public const int FeedBackText = 2131558863;
			
			// aapt resource value: 0x7f0d00a1
			public const int FilterScrollViewContent = 2131558561;
			
			// aapt resource value: 0x7f0d00c6
			public const int Filter_name = 2131558598;
			
			// aapt resource value: 0x7f0d00c5
			public const int Filter_picto = 2131558597;
			
			// aapt resource value: 0x7f0d00c7
			public const int Filter_switch = 2131558599;
			
			// aapt resource value: 0x7f0d0209
			public const int FinishRunButton = 2131558921;
			
			// aapt resource value: 0x7f0d010b
			public const int FlyOutContainer = 2131558667;
			
			// aapt resource value: 0x7f0d0084
			public const int FlyOutContent = 2131558532;
			
			// aapt resource value: 0x7f0d0121
			public const int FlyOutMenu = 2131558689;
			
			// aapt resource value: 0x7f0d00f4
			public const int HighLightedTitle = 2131558644;
			
			// aapt resource value: 0x7f0d00f2
			public const int HomeCityTitle = 2131558642;
			
			// aapt resource value: 0x7f0d00f3
			public const int HomeCityTitleText = 2131558643;
			
			// aapt resource value: 0x7f0d00e7
			public const int HomeConnectionNeededText = 2131558631;
			
			// aapt resource value: 0x7f0d00cb
			public const int HomeCoolAreaBisLayout_media = 2131558603;
			
			// aapt resource value: 0x7f0d00cc
			public const int HomeCoolAreaBisLayout_title = 2131558604;
			
			// aapt resource value: 0x7f0d00d0
			public const int HomeCoolAreaLayout_distanceAway = 2131558608;
			
			// aapt resource value: 0x7f0d00cd
			public const int HomeCoolAreaLayout_media = 2131558605;
			
			// aapt resource value: 0x7f0d00ce
			public const int HomeCoolAreaLayout_picto = 2131558606;
			
			// aapt resource value: 0x7f0d00cf
			public const int HomeCoolAreaLayout_title = 2131558607;
			
			// aapt resource value: 0x7f0d00de
			public const int HomeEditoAscent = 2131558622;
			
			// aapt resource value: 0x7f0d00da
			public const int HomeEditoButton = 2131558618;
			
			// aapt resource value: 0x7f0d00c9
			public const int HomeEditoDate = 2131558601;
			
			// aapt resource value: 0x7f0d00d7
			public const int HomeEditoDescription = 2131558615;
			
			// aapt resource value: 0x7f0d00dc
			public const int HomeEditoDistance = 2131558620;
			
			// aapt resource value: 0x7f0d00d9
			public const int HomeEditoHashtag = 2131558617;
			
			// aapt resource value: 0x7f0d00d3
			public const int HomeEditoItinerary = 2131558611;
			
			// aapt resource value: 0x7f0d00d8
			public const int HomeEditoMissing = 2131558616;
			
			// aapt resource value: 0x7f0d00ca
			public const int HomeEditoRegister = 2131558602;
			
			// aapt resource value: 0x7f0d00d4
			public const int HomeEditoSpots = 2131558612;
			
			// aapt resource value: 0x7f0d00d5
			public const int HomeEditoSubTitle = 2131558613;
			
			// aapt resource value: 0x7f0d00d6
			public const int HomeEditoThxDownload = 2131558614;
			
			// aapt resource value: 0x7f0d00d2
			public const int HomeEditoTitle = 2131558610;
			
			// aapt resource value: 0x7f0d00e2
			public const int HomeEvent_date = 2131558626;
			
			// aapt resource value: 0x7f0d00df
			public const int HomeEvent_media = 2131558623;
			
			// aapt resource value: 0x7f0d00e1
			public const int HomeEvent_subtitle = 2131558625;
			
			// aapt resource value: 0x7f0d00e0
			public const int HomeEvent_title = 2131558624;
			
			// aapt resource value: 0x7f0d00f5
			public const int HomeLayout = 2131558645;
			
			// aapt resource value: 0x7f0d00f7
			public const int HomeLayoutPager = 2131558647;
			
			// aapt resource value: 0x7f0d00e4
			public const int HomeNoConnectionCacheText = 2131558628;
			
			// aapt resource value: 0x7f0d00e5
			public const int HomeNoConnectionNoContent = 2131558629;
			
			// aapt resource value: 0x7f0d00e6
			public const int HomeNoConnectionText = 2131558630;
			
			// aapt resource value: 0x7f0d00e3
			public const int HomeNoConnectionWithContent = 2131558627;
			
			// aapt resource value: 0x7f0d00e8
			public const int HomeNoData = 2131558632;
			
			// aapt resource value: 0x7f0d00eb
			public const int HomeNoDataButton = 2131558635;
			
			// aapt resource value: 0x7f0d00e9
			public const int HomeNoDataCityText = 2131558633;
			
			// aapt resource value: 0x7f0d00ec
			public const int HomeNoDataSubTitleText = 2131558636;
			
			// aapt resource value: 0x7f0d00ea
			public const int HomeNoDataTitleText = 2131558634;
			
			// aapt resource value: 0x7f0d00ed
			public const int HomeNoLocation = 2131558637;
			
			// aapt resource value: 0x7f0d00f1
			public const int HomeNoLocationButton = 2131558641;
			
			// aapt resource value: 0x7f0d00f0
			public const int HomeNoLocationMessageSubTitleText = 2131558640;
			
			// aapt resource value: 0x7f0d00ef
			public const int HomeNoLocationMessageTitleText = 2131558639;
			
			// aapt resource value: 0x7f0d00ee
			public const int HomeNoLocationTitleText = 2131558638;
			
			// aapt resource value: 0x7f0d00fc
			public const int HomePointsLabel = 2131558652;
			
			// aapt resource value: 0x7f0d00fb
			public const int HomePointsValue = 2131558651;
			
			// aapt resource value: 0x7f0d00f6
			public const int HomeScrollView = 2131558646;
			
			// aapt resource value: 0x7f0d00ff
			public const int HomeSpotDiscovered = 2131558655;
			
			// aapt resource value: 0x7f0d0100
			public const int HomeSpotDiscoveredLabel = 2131558656;
			
			// aapt resource value: 0x7f0d0101
			public const int HomeSuggestionPicto = 2131558657;
			
			// aapt resource value: 0x7f0d0102
			public const int HomeSuggestionTitle = 2131558658;
			
			// aapt resource value: 0x7f0d0107
			public const int HomeTrailLayout_ascent = 2131558663;
			
			// aapt resource value: 0x7f0d0106
			public const int HomeTrailLayout_distance = 2131558662;
			
			// aapt resource value: 0x7f0d0103
			public const int HomeTrailLayout_media = 2131558659;
			
			// aapt resource value: 0x7f0d0105
			public const int HomeTrailLayout_spots = 2131558661;
			
			// aapt resource value: 0x7f0d0104
			public const int HomeTrailLayout_title = 2131558660;
			
			// aapt resource value: 0x7f0d00dd
			public const int HomeTrailLayout_type = 2131558621;
			
			// aapt resource value: 0x7f0d00f9
			public const int HomeUserLink = 2131558649;
			
			// aapt resource value: 0x7f0d00fe
			public const int HomeUserPicto = 2131558654;
			
			// aapt resource value: 0x7f0d00fd
			public const int HomeUserStatus = 2131558653;
			
			// aapt resource value: 0x7f0d00fa
			public const int HomeUserStatusDrawable = 2131558650;
			
			// aapt resource value: 0x7f0d0137
			public const int HomeUserStatusInfo = 2131558711;
			
			// aapt resource value: 0x7f0d009a
			public const int ImageMask = 2131558554;
			
			// aapt resource value: 0x7f0d0099
			public const int ImageToEdit = 2131558553;
			
			// aapt resource value: 0x7f0d0110
			public const int InfoWindowDescription = 2131558672;
			
			// aapt resource value: 0x7f0d010e
			public const int InfoWindowImage = 2131558670;
			
			// aapt resource value: 0x7f0d010f
			public const int InfoWindowType = 2131558671;
			
			// aapt resource value: 0x7f0d0112
			public const int LineInfoWindowSpot = 2131558674;
			
			// aapt resource value: 0x7f0d0113
			public const int LineInfoWindowTrail = 2131558675;
			
			// aapt resource value: 0x7f0d0036
			public const int LoadingScreen = 2131558454;
			
			// aapt resource value: 0x7f0d0109
			public const int LoadingText = 2131558665;
			
			// aapt resource value: 0x7f0d0203
			public const int LockRunButton = 2131558915;
			
			// aapt resource value: 0x7f0d0193
			public const int LoginForgotPwd = 2131558803;
			
			// aapt resource value: 0x7f0d009f
			public const int MapEditor = 2131558559;
			
			// aapt resource value: 0x7f0d009b
			public const int MapEditorDescription = 2131558555;
			
			// aapt resource value: 0x7f0d00a8
			public const int MapEditorDialog = 2131558568;
			
			// aapt resource value: 0x7f0d0096
			public const int MapEditorTitle = 2131558550;
			
			// aapt resource value: 0x7f0d00a9
			public const int MapOverlayHolder = 2131558569;
			
			// aapt resource value: 0x7f0d010c
			public const int MapRunningOptions = 2131558668;
			
			// aapt resource value: 0x7f0d0010
			public const int MapViewLayout = 2131558416;
			
			// aapt resource value: 0x7f0d011a
			public const int MenuButton = 2131558682;
			
			// aapt resource value: 0x7f0d0218
			public const int MoreButton = 2131558936;
			
			// aapt resource value: 0x7f0d01cd
			public const int OverlayRunHolder = 2131558861;
			
			// aapt resource value: 0x7f0d00ad
			public const int PasswordEmail = 2131558573;
			
			// aapt resource value: 0x7f0d00ac
			public const int PasswordEmailContainer = 2131558572;
			
			// aapt resource value: 0x7f0d00ae
			public const int PasswordError = 2131558574;
			
			// aapt resource value: 0x7f0d00ab
			public const int PasswordMessage = 2131558571;
			
			// aapt resource value: 0x7f0d00aa
			public const int PasswordTitle = 2131558570;
			
			// aapt resource value: 0x7f0d00af
			public const int PasswordValidate = 2131558575;
			
			// aapt resource value: 0x7f0d0095
			public const int ProductAbort = 2131558549;
			
			// aapt resource value: 0x7f0d0090
			public const int ProductPhone = 2131558544;
			
			// aapt resource value: 0x7f0d008f
			public const int ProductPhoneHolder = 2131558543;
			
			// aapt resource value: 0x7f0d0091
			public const int ProductPhoneLabel = 2131558545;
			
			// aapt resource value: 0x7f0d0092
			public const int ProductShoe = 2131558546;
			
			// aapt resource value: 0x7f0d0093
			public const int ProductSize = 2131558547;
			
			// aapt resource value: 0x7f0d008e
			public const int ProductSubTitle = 2131558542;
			
			// aapt resource value: 0x7f0d008d
			public const int ProductTitle = 2131558541;
			
			// aapt resource value: 0x7f0d0094
			public const int ProductValidate = 2131558548;
			
			// aapt resource value: 0x7f0d0136
			public const int ProfilUserStatusUp = 2131558710;
			
			// aapt resource value: 0x7f0d00b6
			public const int ProximityDescription = 2131558582;
			
			// aapt resource value: 0x7f0d00b7
			public const int ProximityListView = 2131558583;
			
			// aapt resource value: 0x7f0d00b5
			public const int ProximityTitle = 2131558581;
			
			// aapt resource value: 0x7f0d0184
			public const int Register_pageTitle = 2131558788;
			
			// aapt resource value: 0x7f0d0195
			public const int RegistrationBackButton = 2131558805;
			
			// aapt resource value: 0x7f0d01a3
			public const int RegistrationContentHolder = 2131558819;
			
			// aapt resource value: 0x7f0d018c
			public const int RegistrationFacebookConnect = 2131558796;
			
			// aapt resource value: 0x7f0d0183
			public const int RegistrationLayout = 2131558787;
			
			// aapt resource value: 0x7f0d0192
			public const int RegistrationLogin = 2131558802;
			
			// aapt resource value: 0x7f0d018d
			public const int RegistrationSignUp = 2131558797;
			
			// aapt resource value: 0x7f0d0196
			public const int RegistrationTitle = 2131558806;
			
			// aapt resource value: 0x7f0d00c3
			public const int Registration_BackButton = 2131558595;
			
			// aapt resource value: 0x7f0d018b
			public const int Registration_Close = 2131558795;
			
			// aapt resource value: 0x7f0d018a
			public const int Registration_Create_MovescountConnect = 2131558794;
			
			// aapt resource value: 0x7f0d0185
			public const int Registration_Menu = 2131558789;
			
			// aapt resource value: 0x7f0d0187
			public const int Registration_abort = 2131558791;
			
			// aapt resource value: 0x7f0d0189
			public const int Registration_account_movescount_user = 2131558793;
			
			// aapt resource value: 0x7f0d0188
			public const int Registration_account_title = 2131558792;
			
			// aapt resource value: 0x7f0d0190
			public const int Registration_email = 2131558800;
			
			// aapt resource value: 0x7f0d0199
			public const int Registration_firstname = 2131558809;
			
			// aapt resource value: 0x7f0d01b6
			public const int Registration_height_spinner = 2131558838;
			
			// aapt resource value: 0x7f0d01bc
			public const int Registration_imperial_radio = 2131558844;
			
			// aapt resource value: 0x7f0d01b8
			public const int Registration_language_spinner = 2131558840;
			
			// aapt resource value: 0x7f0d0198
			public const int Registration_lastname = 2131558808;
			
			// aapt resource value: 0x7f0d019a
			public const int Registration_login_country_spinner = 2131558810;
			
			// aapt resource value: 0x7f0d019b
			public const int Registration_login_states_container = 2131558811;
			
			// aapt resource value: 0x7f0d019c
			public const int Registration_login_states_spinner = 2131558812;
			
			// aapt resource value: 0x7f0d01ba
			public const int Registration_metrics_group = 2131558842;
			
			// aapt resource value: 0x7f0d01b9
			public const int Registration_metrics_label = 2131558841;
			
			// aapt resource value: 0x7f0d01bb
			public const int Registration_metrics_radio = 2131558843;
			
			// aapt resource value: 0x7f0d019d
			public const int Registration_optin = 2131558813;
			
			// aapt resource value: 0x7f0d0186
			public const int Registration_pageTitle = 2131558790;
			
			// aapt resource value: 0x7f0d01b3
			public const int Registration_phone_text = 2131558835;
			
			// aapt resource value: 0x7f0d01a5
			public const int Registration_picture_image = 2131558821;
			
			// aapt resource value: 0x7f0d01a4
			public const int Registration_picture_layout = 2131558820;
			
			// aapt resource value: 0x7f0d01a6
			public const int Registration_picture_text = 2131558822;
			
			// aapt resource value: 0x7f0d0191
			public const int Registration_pwd = 2131558801;
			
			// aapt resource value: 0x7f0d0197
			public const int Registration_pwd_confirm = 2131558807;
			
			// aapt resource value: 0x7f0d01b4
			public const int Registration_shoesize_spinner = 2131558836;
			
			// aapt resource value: 0x7f0d01ad
			public const int Registration_signin_birthday = 2131558829;
			
			// aapt resource value: 0x7f0d01b2
			public const int Registration_signin_city = 2131558834;
			
			// aapt resource value: 0x7f0d01ae
			public const int Registration_signin_country_spinner = 2131558830;
			
			// aapt resource value: 0x7f0d01ab
			public const int Registration_signin_firstname = 2131558827;
			
			// aapt resource value: 0x7f0d01ac
			public const int Registration_signin_lastname = 2131558828;
			
			// aapt resource value: 0x7f0d01af
			public const int Registration_signin_states_container = 2131558831;
			
			// aapt resource value: 0x7f0d01b0
			public const int Registration_signin_states_spinner = 2131558832;
			
			// aapt resource value: 0x7f0d01bd
			public const int Registration_signin_validate = 2131558845;
			
			// aapt resource value: 0x7f0d01b1
			public const int Registration_signin_zipcode = 2131558833;
			
			// aapt resource value: 0x7f0d01b5
			public const int Registration_size_spinner = 2131558837;
			
			// aapt resource value: 0x7f0d01b7
			public const int Registration_weight_spinner = 2131558839;
			
			// aapt resource value: 0x7f0d01c3
			public const int ResetButton = 2131558851;
			
			// aapt resource value: 0x7f0d0225
			public const int RunAvgPaceUnit = 2131558949;
			
			// aapt resource value: 0x7f0d0224
			public const int RunAvgPaceValue = 2131558948;
			
			// aapt resource value: 0x7f0d0206
			public const int RunButtonImageRun = 2131558918;
			
			// aapt resource value: 0x7f0d0207
			public const int RunButtonText = 2131558919;
			
			// aapt resource value: 0x7f0d0200
			public const int RunCancelButton = 2131558912;
			
			// aapt resource value: 0x7f0d022b
			public const int RunDistanceUnit = 2131558955;
			
			// aapt resource value: 0x7f0d022a
			public const int RunDistanceValue = 2131558954;
			
			// aapt resource value: 0x7f0d01ce
			public const int RunFeedBackScroll = 2131558862;
			
			// aapt resource value: 0x7f0d01ca
			public const int RunGpsView = 2131558858;
			
			// aapt resource value: 0x7f0d01c4
			public const int RunLayout = 2131558852;
			
			// aapt resource value: 0x7f0d020a
			public const int RunListView = 2131558922;
			
			// aapt resource value: 0x7f0d0228
			public const int RunPaceUnit = 2131558952;
			
			// aapt resource value: 0x7f0d0227
			public const int RunPaceValue = 2131558951;
			
			// aapt resource value: 0x7f0d01c7
			public const int RunShowMap = 2131558855;
			
			// aapt resource value: 0x7f0d01c8
			public const int RunShowSpots = 2131558856;
			
			// aapt resource value: 0x7f0d01c9
			public const int RunShowStats = 2131558857;
			
			// aapt resource value: 0x7f0d021b
			public const int RunSpotAroundButton = 2131558939;
			
			// aapt resource value: 0x7f0d0214
			public const int RunSpotAroundType = 2131558932;
			
			// aapt resource value: 0x7f0d0217
			public const int RunSpotArroundDistance = 2131558935;
			
			// aapt resource value: 0x7f0d0215
			public const int RunSpotArroundName = 2131558933;
			
			// aapt resource value: 0x7f0d0213
			public const int RunSpotArroundPicture = 2131558931;
			
			// aapt resource value: 0x7f0d0216
			public const int RunSpotArroundSpotVisited = 2131558934;
			
			// aapt resource value: 0x7f0d0212
			public const int RunSpotBackground = 2131558930;
			
			// aapt resource value: 0x7f0d0219
			public const int RunSpotNav = 2131558937;
			
			// aapt resource value: 0x7f0d021a
			public const int RunSpotOnTrailButton = 2131558938;
			
			// aapt resource value: 0x7f0d021c
			public const int RunSpotsViewPager = 2131558940;
			
			// aapt resource value: 0x7f0d0201
			public const int RunStartButton = 2131558913;
			
			// aapt resource value: 0x7f0d0220
			public const int RunStatsHours = 2131558944;
			
			// aapt resource value: 0x7f0d0221
			public const int RunStatsMinutes = 2131558945;
			
			// aapt resource value: 0x7f0d0222
			public const int RunStatsSeconds = 2131558946;
			
			// aapt resource value: 0x7f0d0208
			public const int RunToggleButtonChrono = 2131558920;
			
			// aapt resource value: 0x7f0d01c5
			public const int RunViewPager = 2131558853;
			
			// aapt resource value: 0x7f0d0089
			public const int Run_CountDown_Title = 2131558537;
			
			// aapt resource value: 0x7f0d01cc
			public const int Run_GPSAccuracy = 2131558860;
			
			// aapt resource value: 0x7f0d01cb
			public const int Run_GPSText = 2131558859;
			
			// aapt resource value: 0x7f0d0226
			public const int Run_Stats_AvgPace = 2131558950;
			
			// aapt resource value: 0x7f0d022c
			public const int Run_Stats_Distance = 2131558956;
			
			// aapt resource value: 0x7f0d0223
			public const int Run_Stats_ElapsedTime = 2131558947;
			
			// aapt resource value: 0x7f0d022d
			public const int Run_Stats_HeartRate = 2131558957;
			
			// aapt resource value: 0x7f0d0229
			public const int Run_Stats_Pace = 2131558953;
			
			// aapt resource value: 0x7f0d021f
			public const int Run_Stats_SpotsFound = 2131558943;
			
			// aapt resource value: 0x7f0d021e
			public const int Run_Stats_SpotsFoundCount = 2131558942;
			
			// aapt resource value: 0x7f0d020b
			public const int RunningBar = 2131558923;
			
			// aapt resource value: 0x7f0d020f
			public const int RunningOptionsBar = 2131558927;
			
			// aapt resource value: 0x7f0d022e
			public const int CybebexMapHolder = 2131558958;
			
			// aapt resource value: 0x7f0d00f8
			public const int ScoreLayout = 2131558648;
			
			// aapt resource value: 0x7f0d022f
			public const int ScreenEditoImage = 2131558959;
			
			// aapt resource value: 0x7f0d0230
			public const int ScreenEditoLink = 2131558960;
			
			// aapt resource value: 0x7f0d0231
			public const int ScreenEditoParagraph = 2131558961;
			
			// aapt resource value: 0x7f0d0232
			public const int ScreenEditoSubTitle = 2131558962;
			
			// aapt resource value: 0x7f0d00a2
			public const int ScreenEditoTitle = 2131558562;
			
			// aapt resource value: 0x7f0d0257
			public const int ScrollViewSpot = 2131558999;
			
			// aapt resource value: 0x7f0d0234
			public const int SettingsCategoryTitleText = 2131558964;
			
			// aapt resource value: 0x7f0d0239
			public const int SettingsCheck = 2131558969;
			
			// aapt resource value: 0x7f0d0235
			public const int SettingsContainer = 2131558965;
			
			// aapt resource value: 0x7f0d0237
			public const int SettingsContent = 2131558967;
			
			// aapt resource value: 0x7f0d0233
			public const int SettingsDisconnect = 2131558963;
			
			// aapt resource value: 0x7f0d0236
			public const int SettingsItemListTitle = 2131558966;
			
			// aapt resource value: 0x7f0d0238
			public const int SettingsListCheckItemTitle = 2131558968;
			
			// aapt resource value: 0x7f0d023b
			public const int SettingsListSpinnerItemSubTitle = 2131558971;
			
			// aapt resource value: 0x7f0d023a
			public const int SettingsListSpinnerItemTitle = 2131558970;
			
			// aapt resource value: 0x7f0d023c
			public const int SettingsProfilTitle = 2131558972;
			
			// aapt resource value: 0x7f0d0250
			public const int ShareTitle = 2131558992;
			
			// aapt resource value: 0x7f0d0256
			public const int SpotDetailLayout = 2131558998;
			
			// aapt resource value: 0x7f0d0258
			public const int SpotDetailViewPager = 2131559000;
			
			// aapt resource value: 0x7f0d025f
			public const int SpotDetail_Description = 2131559007;
			
			// aapt resource value: 0x7f0d025b
			public const int SpotDetail_Title = 2131559003;
			
			// aapt resource value: 0x7f0d025a
			public const int SpotDetail_Type = 2131559002;
			
			// aapt resource value: 0x7f0d0259
			public const int SpotDetail_TypeBackground = 2131559001;
			
			// aapt resource value: 0x7f0d025d
			public const int SpotDetail_approuved_author = 2131559005;
			
			// aapt resource value: 0x7f0d025c
			public const int SpotDetail_approuved_block = 2131559004;
			
			// aapt resource value: 0x7f0d0261
			public const int SpotDetail_author = 2131559009;
			
			// aapt resource value: 0x7f0d0262
			public const int SpotDetail_author_status = 2131559010;
			
			// aapt resource value: 0x7f0d0260
			public const int SpotDetail_author_status_image = 2131559008;
			
			// aapt resource value: 0x7f0d025e
			public const int SpotDetail_reportButton = 2131559006;
			
			// aapt resource value: 0x7f0d00db
			public const int SpotIcon = 2131558619;
			
			// aapt resource value: 0x7f0d010d
			public const int SpotInfos = 2131558669;
			
			// aapt resource value: 0x7f0d0116
			public const int SpotTrailInfoName = 2131558678;
			
			// aapt resource value: 0x7f0d0115
			public const int SpotTrailInfoTitle = 2131558677;
			
			// aapt resource value: 0x7f0d0114
			public const int SpotTrailInfos = 2131558676;
			
			// aapt resource value: 0x7f0d021d
			public const int StatsView = 2131558941;
			
			// aapt resource value: 0x7f0d0053
			public const int TestAddView = 2131558483;
			
			// aapt resource value: 0x7f0d01c1
			public const int ThanksCompleteNow = 2131558849;
			
			// aapt resource value: 0x7f0d01c0
			public const int ThanksExperience = 2131558848;
			
			// aapt resource value: 0x7f0d01c2
			public const int ThanksSkip = 2131558850;
			
			// aapt resource value: 0x7f0d01bf
			public const int ThanksSubtitle = 2131558847;
			
			// aapt resource value: 0x7f0d01be
			public const int ThanksTitle = 2131558846;
			
			// aapt resource value: 0x7f0d0108
			public const int Title = 2131558664;
			
			// aapt resource value: 0x7f0d0204
			public const int ToggleRunButton = 2131558916;
			
			// aapt resource value: 0x7f0d0119
			public const int TrailMarkerRoute = 2131558681;
			
			// aapt resource value: 0x7f0d0118
			public const int TrailMarkerTitle = 2131558680;
			
			// aapt resource value: 0x7f0d010a
			public const int Unlock = 2131558666;
			
			// aapt resource value: 0x7f0d0254
			public const int UnlockSeekBar = 2131558996;
			
			// aapt resource value: 0x7f0d0253
			public const int UnlockTitle = 2131558995;
			
			// aapt resource value: 0x7f0d0263
			public const int ViewPagerMediaHolder = 2131559011;
			
			// aapt resource value: 0x7f0d012e
			public const int aboutButton = 2131558702;
			
			// aapt resource value: 0x7f0d0127
			public const int addSpotButton = 2131558695;
			
			// aapt resource value: 0x7f0d011c
			public const int app_logo = 2131558684;
			
			// aapt resource value: 0x7f0d0012
			public const int back = 2131558418;
			
			// aapt resource value: 0x7f0d00d1
			public const int backgroundImage = 2131558609;
			
			// aapt resource value: 0x7f0d01ff
			public const int beforeRunButtons = 2131558911;
			
			// aapt resource value: 0x7f0d01fe
			public const int btnLL = 2131558910;
			
			// aapt resource value: 0x7f0d002f
			public const int chooseCity_city = 2131558447;
			
			// aapt resource value: 0x7f0d002d
			public const int chooseCity_country = 2131558445;
			
			// aapt resource value: 0x7f0d0031
			public const int chooseCountry_country = 2131558449;
			
			// aapt resource value: 0x7f0d0051
			public const int cityTrailListHolder = 2131558481;
			
			// aapt resource value: 0x7f0d012c
			public const int cityTrailProductsButton = 2131558700;
			
			// aapt resource value: 0x7f0d0049
			public const int cityTrailRouteTitle = 2131558473;
			
			// aapt resource value: 0x7f0d020d
			public const int closeRunningOptionsImage = 2131558925;
			
			// aapt resource value: 0x7f0d0066
			public const int com_facebook_body_frame = 2131558502;
			
			// aapt resource value: 0x7f0d0068
			public const int com_facebook_button_xout = 2131558504;
			
			// aapt resource value: 0x7f0d0056
			public const int com_facebook_login_activity_progress_bar = 2131558486;
			
			// aapt resource value: 0x7f0d0055
			public const int com_facebook_picker_activity_circle = 2131558485;
			
			// aapt resource value: 0x7f0d0058
			public const int com_facebook_picker_checkbox = 2131558488;
			
			// aapt resource value: 0x7f0d005c
			public const int com_facebook_picker_checkbox_stub = 2131558492;
			
			// aapt resource value: 0x7f0d0060
			public const int com_facebook_picker_divider = 2131558496;
			
			// aapt resource value: 0x7f0d005f
			public const int com_facebook_picker_done_button = 2131558495;
			
			// aapt resource value: 0x7f0d0059
			public const int com_facebook_picker_image = 2131558489;
			
			// aapt resource value: 0x7f0d005d
			public const int com_facebook_picker_list_section_header = 2131558493;
			
			// aapt resource value: 0x7f0d0054
			public const int com_facebook_picker_list_view = 2131558484;
			
			// aapt resource value: 0x7f0d005a
			public const int com_facebook_picker_profile_pic_stub = 2131558490;
			
			// aapt resource value: 0x7f0d0057
			public const int com_facebook_picker_row_activity_circle = 2131558487;
			
			// aapt resource value: 0x7f0d0065
			public const int com_facebook_picker_search_text = 2131558501;
			
			// aapt resource value: 0x7f0d005b
			public const int com_facebook_picker_title = 2131558491;
			
			// aapt resource value: 0x7f0d0062
			public const int com_facebook_picker_title_bar = 2131558498;
			
			// aapt resource value: 0x7f0d0061
			public const int com_facebook_picker_title_bar_stub = 2131558497;
			
			// aapt resource value: 0x7f0d005e
			public const int com_facebook_picker_top_bar = 2131558494;
			
			// aapt resource value: 0x7f0d0064
			public const int com_facebook_search_bar_view = 2131558500;
			
			// aapt resource value: 0x7f0d006a
			public const int com_facebook_tooltip_bubble_view_bottom_pointer = 2131558506;
			
			// aapt resource value: 0x7f0d0069
			public const int com_facebook_tooltip_bubble_view_text_body = 2131558505;
			
			// aapt resource value: 0x7f0d0067
			public const int com_facebook_tooltip_bubble_view_top_pointer = 2131558503;
			
			// aapt resource value: 0x7f0d006d
			public const int com_facebook_usersettingsfragment_login_button = 2131558509;
			
			// aapt resource value: 0x7f0d006b
			public const int com_facebook_usersettingsfragment_logo_image = 2131558507;
			
			// aapt resource value: 0x7f0d006c
			public const int com_facebook_usersettingsfragment_profile_name = 2131558508;
			
			// aapt resource value: 0x7f0d012a
			public const int communityRunsButton = 2131558698;
			
			// aapt resource value: 0x7f0d0202
			public const int duringRunButtons = 2131558914;
			
			// aapt resource value: 0x7f0d00bf
			public const int editoslide_background = 2131558591;
			
			// aapt resource value: 0x7f0d00c4
			public const int editoslide_button = 2131558596;
			
			// aapt resource value: 0x7f0d00c2
			public const int editoslide_pager = 2131558594;
			
			// aapt resource value: 0x7f0d00bc
			public const int editoslide_picto = 2131558588;
			
			// aapt resource value: 0x7f0d00c1
			public const int editoslide_scrollview = 2131558593;
			
			// aapt resource value: 0x7f0d00be
			public const int editoslide_subtitle = 2131558590;
			
			// aapt resource value: 0x7f0d00bd
			public const int editoslide_title = 2131558589;
			
			// aapt resource value: 0x7f0d0087
			public const int expandMapHolder = 2131558535;
			
			// aapt resource value: 0x7f0d0129
			public const int exploreMapButton = 2131558697;
			
			// aapt resource value: 0x7f0d0181
			public const int exploreMapQuick = 2131558785;
			
			// aapt resource value: 0x7f0d0180
			public const int exploreMapQuickLayout = 2131558784;
			
			// aapt resource value: 0x7f0d01ea
			public const int feedBackAscent = 2131558890;
			
			// aapt resource value: 0x7f0d01ec
			public const int feedBackAscentLabel = 2131558892;
			
			// aapt resource value: 0x7f0d01eb
			public const int feedBackAscentUnit = 2131558891;
			
			// aapt resource value: 0x7f0d01de
			public const int feedBackBPM = 2131558878;
			
			// aapt resource value: 0x7f0d01e0
			public const int feedBackBPMLabel = 2131558880;
			
			// aapt resource value: 0x7f0d01dd
			public const int feedBackBPMLayout = 2131558877;
			
			// aapt resource value: 0x7f0d01df
			public const int feedBackBPMUnit = 2131558879;
			
			// aapt resource value: 0x7f0d01d0
			public const int feedBackDate = 2131558864;
			
			// aapt resource value: 0x7f0d01e4
			public const int feedBackDescent = 2131558884;
			
			// aapt resource value: 0x7f0d01e6
			public const int feedBackDescentLabel = 2131558886;
			
			// aapt resource value: 0x7f0d01e5
			public const int feedBackDescentUnit = 2131558885;
			
			// aapt resource value: 0x7f0d01d8
			public const int feedBackDistance = 2131558872;
			
			// aapt resource value: 0x7f0d01da
			public const int feedBackDistanceLabel = 2131558874;
			
			// aapt resource value: 0x7f0d01f7
			public const int feedBackDistancePoint = 2131558903;
			
			// aapt resource value: 0x7f0d01f8
			public const int feedBackDistancePointUnit = 2131558904;
			
			// aapt resource value: 0x7f0d01f9
			public const int feedBackDistancePointValue = 2131558905;
			
			// aapt resource value: 0x7f0d01d9
			public const int feedBackDistanceUnit = 2131558873;
			
			// aapt resource value: 0x7f0d01db
			public const int feedBackDuration = 2131558875;
			
			// aapt resource value: 0x7f0d01d2
			public const int feedBackExploringStats = 2131558866;
			
			// aapt resource value: 0x7f0d01f0
			public const int feedBackHighestPoint = 2131558896;
			
			// aapt resource value: 0x7f0d01f2
			public const int feedBackHighestPointLabel = 2131558898;
			
			// aapt resource value: 0x7f0d01f1
			public const int feedBackHighestPointUnit = 2131558897;
			
			// aapt resource value: 0x7f0d01ed
			public const int feedBackMaxSpeed = 2131558893;
			
			// aapt resource value: 0x7f0d01ef
			public const int feedBackMaxSpeedLabel = 2131558895;
			
			// aapt resource value: 0x7f0d01ee
			public const int feedBackMaxSpeedUnit = 2131558894;
			
			// aapt resource value: 0x7f0d01d5
			public const int feedBackNewSpotsCount = 2131558869;
			
			// aapt resource value: 0x7f0d01d6
			public const int feedBackNewSpotsCountLabel = 2131558870;
			
			// aapt resource value: 0x7f0d01e1
			public const int feedBackPace = 2131558881;
			
			// aapt resource value: 0x7f0d01e3
			public const int feedBackPaceLabel = 2131558883;
			
			// aapt resource value: 0x7f0d01e2
			public const int feedBackPaceUnit = 2131558882;
			
			// aapt resource value: 0x7f0d01d7
			public const int feedBackPerformanceStats = 2131558871;
			
			// aapt resource value: 0x7f0d01f4
			public const int feedBackPoints = 2131558900;
			
			// aapt resource value: 0x7f0d01f3
			public const int feedBackPointsTitle = 2131558899;
			
			// aapt resource value: 0x7f0d01f5
			public const int feedBackPointsUnit = 2131558901;
			
			// aapt resource value: 0x7f0d01e7
			public const int feedBackSpeed = 2131558887;
			
			// aapt resource value: 0x7f0d01e9
			public const int feedBackSpeedLabel = 2131558889;
			
			// aapt resource value: 0x7f0d01e8
			public const int feedBackSpeedUnit = 2131558888;
			
			// aapt resource value: 0x7f0d01d3
			public const int feedBackSpotsCount = 2131558867;
			
			// aapt resource value: 0x7f0d01d4
			public const int feedBackSpotsCountLabel = 2131558868;
			
			// aapt resource value: 0x7f0d01d1
			public const int feedBackTime = 2131558865;
			
			// aapt resource value: 0x7f0d01dc
			public const int feedBackTimeLabel = 2131558876;
			
			// aapt resource value: 0x7f0d01fa
			public const int feedBackTotalPoints = 2131558906;
			
			// aapt resource value: 0x7f0d01fc
			public const int feedBackTotalPointsLabel = 2131558908;
			
			// aapt resource value: 0x7f0d01fb
			public const int feedBackTotalPointsUnit = 2131558907;
			
			// aapt resource value: 0x7f0d01f6
			public const int feedBackTotalSpot = 2131558902;
			
			// aapt resource value: 0x7f0d0210
			public const int filterButton = 2131558928;
			
			// aapt resource value: 0x7f0d0098
			public const int frameLayout4 = 2131558552;
			
			// aapt resource value: 0x7f0d00c8
			public const int globalButton = 2131558600;
			
			// aapt resource value: 0x7f0d0128
			public const int homeButton = 2131558696;
			
			// aapt resource value: 0x7f0d0000
			public const int hybrid = 2131558400;
			
			// aapt resource value: 0x7f0d0083
			public const int infoButton = 2131558531;
			
			// aapt resource value: 0x7f0d0005
			public const int large = 2131558405;
			
			// aapt resource value: 0x7f0d01c6
			public const int linearBlock = 2131558854;
			
			// aapt resource value: 0x7f0d0088
			public const int linearLayout1 = 2131558536;
			
			// aapt resource value: 0x7f0d0211
			public const int localizeMeButton = 2131558929;
			
			// aapt resource value: 0x7f0d0123
			public const int logginButton = 2131558691;
			
			// aapt resource value: 0x7f0d0052
			public const int menu_bar = 2131558482;
			
			// aapt resource value: 0x7f0d0111
			public const int moreButton = 2131558673;
			
			// aapt resource value: 0x7f0d0117
			public const int moreButtonTrail = 2131558679;
			
			// aapt resource value: 0x7f0d01a0
			public const int movescountExplain = 2131558816;
			
			// aapt resource value: 0x7f0d0013
			public const int next_step = 2131558419;
			
			// aapt resource value: 0x7f0d0001
			public const int none = 2131558401;
			
			// aapt resource value: 0x7f0d0002
			public const int normal = 2131558402;
			
			// aapt resource value: 0x7f0d020e
			public const int openRunningOptionsImage = 2131558926;
			
			// aapt resource value: 0x7f0d011d
			public const int pageTitle = 2131558685;
			
			// aapt resource value: 0x7f0d0063
			public const int picker_subtitle = 2131558499;
			
			// aapt resource value: 0x7f0d00a3
			public const int planButton = 2131558563;
			
			// aapt resource value: 0x7f0d0130
			public const int productWebview = 2131558704;
			
			// aapt resource value: 0x7f0d013a
			public const int profilActivities = 2131558714;
			
			// aapt resource value: 0x7f0d0141
			public const int profilActivitiesItemListAscent = 2131558721;
			
			// aapt resource value: 0x7f0d013e
			public const int profilActivitiesItemListCity = 2131558718;
			
			// aapt resource value: 0x7f0d013c
			public const int profilActivitiesItemListDate = 2131558716;
			
			// aapt resource value: 0x7f0d013d
			public const int profilActivitiesItemListDescription = 2131558717;
			
			// aapt resource value: 0x7f0d0140
			public const int profilActivitiesItemListDistance = 2131558720;
			
			// aapt resource value: 0x7f0d0142
			public const int profilActivitiesItemListDuration = 2131558722;
			
			// aapt resource value: 0x7f0d013f
			public const int profilActivitiesItemListSpots = 2131558719;
			
			// aapt resource value: 0x7f0d0131
			public const int profilActivitiesList = 2131558705;
			
			// aapt resource value: 0x7f0d0149
			public const int profilComeFrom = 2131558729;
			
			// aapt resource value: 0x7f0d0139
			public const int profilPoints = 2131558713;
			
			// aapt resource value: 0x7f0d014a
			public const int profilPointsExploringBar = 2131558730;
			
			// aapt resource value: 0x7f0d014b
			public const int profilPointsExploringBarLayout = 2131558731;
			
			// aapt resource value: 0x7f0d014d
			public const int profilPointsExploringUnit = 2131558733;
			
			// aapt resource value: 0x7f0d014c
			public const int profilPointsExploringValue = 2131558732;
			
			// aapt resource value: 0x7f0d014e
			public const int profilPointsPerformanceBar = 2131558734;
			
			// aapt resource value: 0x7f0d014f
			public const int profilPointsPerformanceBarLayout = 2131558735;
			
			// aapt resource value: 0x7f0d0151
			public const int profilPointsPerformanceUnit = 2131558737;
			
			// aapt resource value: 0x7f0d0150
			public const int profilPointsPerformanceValue = 2131558736;
			
			// aapt resource value: 0x7f0d0148
			public const int profilPointsPointsPerRunLabel = 2131558728;
			
			// aapt resource value: 0x7f0d0147
			public const int profilPointsPointsPerRunUnit = 2131558727;
			
			// aapt resource value: 0x7f0d0146
			public const int profilPointsPointsPerRunValue = 2131558726;
			
			// aapt resource value: 0x7f0d0145
			public const int profilPointsTotalPointsLabel = 2131558725;
			
			// aapt resource value: 0x7f0d0144
			public const int profilPointsTotalPointsUnit = 2131558724;
			
			// aapt resource value: 0x7f0d0143
			public const int profilPointsTotalPointsValue = 2131558723;
			
			// aapt resource value: 0x7f0d0138
			public const int profilStats = 2131558712;
			
			// aapt resource value: 0x7f0d017d
			public const int profilStatsCommunity = 2131558781;
			
			// aapt resource value: 0x7f0d017f
			public const int profilStatsCommunityRunLabel = 2131558783;
			
			// aapt resource value: 0x7f0d017e
			public const int profilStatsCommunityRunValue = 2131558782;
			
			// aapt resource value: 0x7f0d0152
			public const int profilStatsExploration = 2131558738;
			
			// aapt resource value: 0x7f0d015b
			public const int profilStatsExplorationFirstSpot = 2131558747;
			
			// aapt resource value: 0x7f0d015a
			public const int profilStatsExplorationFirstSpotLayout = 2131558746;
			
			// aapt resource value: 0x7f0d0160
			public const int profilStatsExplorationLabel = 2131558752;
			
			// aapt resource value: 0x7f0d0158
			public const int profilStatsExplorationPOIPerRunLabel = 2131558744;
			
			// aapt resource value: 0x7f0d0157
			public const int profilStatsExplorationPOIPerRunValue = 2131558743;
			
			// aapt resource value: 0x7f0d015d
			public const int profilStatsExplorationSecondSpot = 2131558749;
			
			// aapt resource value: 0x7f0d015c
			public const int profilStatsExplorationSecondSpotLayout = 2131558748;
			
			// aapt resource value: 0x7f0d0154
			public const int profilStatsExplorationSpotsDiscoveredLabel = 2131558740;
			
			// aapt resource value: 0x7f0d0153
			public const int profilStatsExplorationSpotsDiscoveredValue = 2131558739;
			
			// aapt resource value: 0x7f0d0156
			public const int profilStatsExplorationSpotsExploredLabel = 2131558742;
			
			// aapt resource value: 0x7f0d0155
			public const int profilStatsExplorationSpotsExploredValue = 2131558741;
			
			// aapt resource value: 0x7f0d015f
			public const int profilStatsExplorationThirdSpot = 2131558751;
			
			// aapt resource value: 0x7f0d015e
			public const int profilStatsExplorationThirdSpotLayout = 2131558750;
			
			// aapt resource value: 0x7f0d0159
			public const int profilStatsFavoritSpot = 2131558745;
			
			// aapt resource value: 0x7f0d0161
			public const int profilStatsPerformance = 2131558753;
			
			// aapt resource value: 0x7f0d0172
			public const int profilStatsPerformanceDescentLabel = 2131558770;
			
			// aapt resource value: 0x7f0d0171
			public const int profilStatsPerformanceDescentUnit = 2131558769;
			
			// aapt resource value: 0x7f0d0170
			public const int profilStatsPerformanceDescentValue = 2131558768;
			
			// aapt resource value: 0x7f0d016f
			public const int profilStatsPerformanceDistancePerRunLabel = 2131558767;
			
			// aapt resource value: 0x7f0d016e
			public const int profilStatsPerformanceDistancePerRunUnit = 2131558766;
			
			// aapt resource value: 0x7f0d016d
			public const int profilStatsPerformanceDistancePerRunValue = 2131558765;
			
			// aapt resource value: 0x7f0d0175
			public const int profilStatsPerformancePaceLabel = 2131558773;
			
			// aapt resource value: 0x7f0d0174
			public const int profilStatsPerformancePaceUnit = 2131558772;
			
			// aapt resource value: 0x7f0d0173
			public const int profilStatsPerformancePaceValue = 2131558771;
			
			// aapt resource value: 0x7f0d016c
			public const int profilStatsPerformanceSpeedLabel = 2131558764;
			
			// aapt resource value: 0x7f0d016b
			public const int profilStatsPerformanceSpeedUnit = 2131558763;
			
			// aapt resource value: 0x7f0d016a
			public const int profilStatsPerformanceSpeedValue = 2131558762;
			
			// aapt resource value: 0x7f0d0177
			public const int profilStatsPerformanceTimeHourLabel = 2131558775;
			
			// aapt resource value: 0x7f0d0176
			public const int profilStatsPerformanceTimeHourValue = 2131558774;
			
			// aapt resource value: 0x7f0d017c
			public const int profilStatsPerformanceTimeLabel = 2131558780;
			
			// aapt resource value: 0x7f0d0179
			public const int profilStatsPerformanceTimeMinLabel = 2131558777;
			
			// aapt resource value: 0x7f0d0178
			public const int profilStatsPerformanceTimeMinValue = 2131558776;
			
			// aapt resource value: 0x7f0d017b
			public const int profilStatsPerformanceTimeSecondLabel = 2131558779;
			
			// aapt resource value: 0x7f0d017a
			public const int profilStatsPerformanceTimeSecondValue = 2131558778;
			
			// aapt resource value: 0x7f0d0169
			public const int profilStatsPerformanceTotalAscentLabel = 2131558761;
			
			// aapt resource value: 0x7f0d0168
			public const int profilStatsPerformanceTotalAscentUnit = 2131558760;
			
			// aapt resource value: 0x7f0d0167
			public const int profilStatsPerformanceTotalAscentValue = 2131558759;
			
			// aapt resource value: 0x7f0d0166
			public const int profilStatsPerformanceTotalDistanceLabel = 2131558758;
			
			// aapt resource value: 0x7f0d0165
			public const int profilStatsPerformanceTotalDistanceUnit = 2131558757;
			
			// aapt resource value: 0x7f0d0164
			public const int profilStatsPerformanceTotalDistanceValue = 2131558756;
			
			// aapt resource value: 0x7f0d0163
			public const int profilStatsPerformanceTotalRunLabel = 2131558755;
			
			// aapt resource value: 0x7f0d0162
			public const int profilStatsPerformanceTotalRunValue = 2131558754;
			
			// aapt resource value: 0x7f0d0134
			public const int profilTotalPoints = 2131558708;
			
			// aapt resource value: 0x7f0d0135
			public const int profilTotalPointsUnit = 2131558709;
			
			// aapt resource value: 0x7f0d0132
			public const int profilUserName = 2131558706;
			
			// aapt resource value: 0x7f0d0133
			public const int profilUserStatusPicto = 2131558707;
			
			// aapt resource value: 0x7f0d013b
			public const int profilViewPager = 2131558715;
			
			// aapt resource value: 0x7f0d01a8
			public const int radioGender = 2131558824;
			
			// aapt resource value: 0x7f0d01a9
			public const int radioGenderFemale = 2131558825;
			
			// aapt resource value: 0x7f0d01aa
			public const int radioGenderMale = 2131558826;
			
			// aapt resource value: 0x7f0d00b3
			public const int rankUpdateDialogButton = 2131558579;
			
			// aapt resource value: 0x7f0d00b4
			public const int rankUpdateDialogDescription = 2131558580;
			
			// aapt resource value: 0x7f0d00b2
			public const int rankUpdateDialogRank = 2131558578;
			
			// aapt resource value: 0x7f0d00b1
			public const int rankUpdateDialogSubTitle = 2131558577;
			
			// aapt resource value: 0x7f0d00b0
			public const int rankUpdateDialogTitle = 2131558576;
			
			// aapt resource value: 0x7f0d01a7
			public const int registerGenderLabel = 2131558823;
			
			// aapt resource value: 0x7f0d019f
			public const int registerStep = 2131558815;
			
			// aapt resource value: 0x7f0d019e
			public const int registerStep1Title = 2131558814;
			
			// aapt resource value: 0x7f0d018f
			public const int registerStep2Title = 2131558799;
			
			// aapt resource value: 0x7f0d0097
			public const int resultImage = 2131558551;
			
			// aapt resource value: 0x7f0d004b
			public const int roadListDesc = 2131558475;
			
			// aapt resource value: 0x7f0d004e
			public const int roadListItemBottomBar = 2131558478;
			
			// aapt resource value: 0x7f0d004c
			public const int roadListItemTopBar = 2131558476;
			
			// aapt resource value: 0x7f0d004a
			public const int roadListName = 2131558474;
			
			// aapt resource value: 0x7f0d004f
			public const int roadListPhoto = 2131558479;
			
			// aapt resource value: 0x7f0d004d
			public const int roadListType = 2131558477;
			
			// aapt resource value: 0x7f0d012b
			public const int cybebexRunningButton = 2131558699;
			
			// aapt resource value: 0x7f0d0003
			public const int satellite = 2131558403;
			
			// aapt resource value: 0x7f0d00a4
			public const int satelliteButton = 2131558564;
			
			// aapt resource value: 0x7f0d011e
			public const int select_city_button = 2131558686;
			
			// aapt resource value: 0x7f0d012d
			public const int settingsButton = 2131558701;
			
			// aapt resource value: 0x7f0d0245
			public const int settings_birthday_text = 2131558981;
			
			// aapt resource value: 0x7f0d0120
			public const int settings_button = 2131558688;
			
			// aapt resource value: 0x7f0d0249
			public const int settings_city_spinner = 2131558985;
			
			// aapt resource value: 0x7f0d0246
			public const int settings_country_spinner = 2131558982;
			
			// aapt resource value: 0x7f0d0241
			public const int settings_female_radio = 2131558977;
			
			// aapt resource value: 0x7f0d0243
			public const int settings_firstname_text = 2131558979;
			
			// aapt resource value: 0x7f0d0240
			public const int settings_gender_radio = 2131558976;
			
			// aapt resource value: 0x7f0d024e
			public const int settings_height_spinner = 2131558990;
			
			// aapt resource value: 0x7f0d0244
			public const int settings_lastname_text = 2131558980;
			
			// aapt resource value: 0x7f0d0242
			public const int settings_male_radio = 2131558978;
			
			// aapt resource value: 0x7f0d024b
			public const int settings_phone_text = 2131558987;
			
			// aapt resource value: 0x7f0d023e
			public const int settings_picture_image = 2131558974;
			
			// aapt resource value: 0x7f0d023d
			public const int settings_picture_layout = 2131558973;
			
			// aapt resource value: 0x7f0d023f
			public const int settings_picture_text = 2131558975;
			
			// aapt resource value: 0x7f0d024c
			public const int settings_shoesize_spinner = 2131558988;
			
			// aapt resource value: 0x7f0d024d
			public const int settings_size_spinner = 2131558989;
			
			// aapt resource value: 0x7f0d0247
			public const int settings_states = 2131558983;
			
			// aapt resource value: 0x7f0d0248
			public const int settings_states_spinner = 2131558984;
			
			// aapt resource value: 0x7f0d024f
			public const int settings_weight_spinner = 2131558991;
			
			// aapt resource value: 0x7f0d024a
			public const int settings_zipcode_spinner = 2131558986;
			
			// aapt resource value: 0x7f0d011f
			public const int shareButton = 2131558687;
			
			// aapt resource value: 0x7f0d0251
			public const int shareOnFacebook = 2131558993;
			
			// aapt resource value: 0x7f0d0252
			public const int shareOnTwitter = 2131558994;
			
			// aapt resource value: 0x7f0d0006
			public const int small = 2131558406;
			
			// aapt resource value: 0x7f0d0255
			public const int splashImage = 2131558997;
			
			// aapt resource value: 0x7f0d0182
			public const int startRunActivity = 2131558786;
			
			// aapt resource value: 0x7f0d0126
			public const int startRunButton = 2131558694;
			
			// aapt resource value: 0x7f0d0004
			public const int terrain = 2131558404;
			
			// aapt resource value: 0x7f0d00a0
			public const int textView1 = 2131558560;
			
			// aapt resource value: 0x7f0d020c
			public const int toggleRunningOptionsButton = 2131558924;
			
			// aapt resource value: 0x7f0d00c0
			public const int uiloader = 2131558592;
			
			// aapt resource value: 0x7f0d012f
			public const int unPause_button = 2131558703;
			
			// aapt resource value: 0x7f0d0125
			public const int userInfos = 2131558693;
			
			// aapt resource value: 0x7f0d0124
			public const int userName = 2131558692;
			
			// aapt resource value: 0x7f0d0122
			public const int userPicture = 2131558690;
			
			// aapt resource value: 0x7f0d00a7
			public const int view1 = 2131558567;
			
			// aapt resource value: 0x7f0d0086
			public const int viewCanceler = 2131558534;
			
			// aapt resource value: 0x7f0d0085
			public const int viewHolder = 2131558533;
			
			// aapt resource value: 0x7f0d01a1
			public const int webview = 2131558817;
			
			// aapt resource value: 0x7f0d01a2
			public const int webviewProgress = 2131558818;
			
			// aapt resource value: 0x7f0d0264
			public const int AlertDialog_Buttons_Holder = 2131559012;
			
			// aapt resource value: 0x7f0d0265
			public const int AlertDialog_Icon = 2131559013;
			
			// aapt resource value: 0x7f0d0266
			public const int AlertDialog_SubTitle = 2131559014;
			
			// aapt resource value: 0x7f0d0267
			public const int AlertDialog_Title = 2131559015;
			
			// aapt resource value: 0x7f0d0268
			public const int BottomBar = 2131559016;
			
			// aapt resource value: 0x7f0d0269
			public const int CybebexSpotDetailButton = 2131559017;
			
			// aapt resource value: 0x7f0d026a
			public const int List = 2131559018;
			
			// aapt resource value: 0x7f0d026b
			public const int MapFrame = 2131559019;
			
			// aapt resource value: 0x7f0d026c
			public const int OptionsBar = 2131559020;
			
			// aapt resource value: 0x7f0d026d
			public const int Picto = 2131559021;
			
			// aapt resource value: 0x7f0d026e
			public const int PlanButton = 2131559022;
			
			// aapt resource value: 0x7f0d026f
			public const int RankUpdatedDialog_ButtonOk = 2131559023;
			
			// aapt resource value: 0x7f0d0270
			public const int RankUpdatedDialog_TextLabel_Line1 = 2131559024;
			
			// aapt resource value: 0x7f0d0271
			public const int RankUpdatedDialog_TextLabel_Line2 = 2131559025;
			
			// aapt resource value: 0x7f0d0272
			public const int RankUpdatedDialog_TextLabel_Line3 = 2131559026;
			
			// aapt resource value: 0x7f0d0273
			public const int RankUpdatedDialog_TextLabel_Terms = 2131559027;
			
			// aapt resource value: 0x7f0d0274
			public const int Reset = 2131559028;
			
			// aapt resource value: 0x7f0d0275
			public const int SatelliteButton = 2131559029;
			
			// aapt resource value: 0x7f0d0276
			public const int SpotBackground = 2131559030;
			
			// aapt resource value: 0x7f0d0277
			public const int SpotDistance = 2131559031;
			
			// aapt resource value: 0x7f0d0278
			public const int SpotImage = 2131559032;
			
			// aapt resource value: 0x7f0d0279
			public const int SpotName = 2131559033;
			
			// aapt resource value: 0x7f0d027a
			public const int SpotType = 2131559034;
			
			// aapt resource value: 0x7f0d027b
			public const int SpotVisited = 2131559035;
			
			// aapt resource value: 0x7f0d027c
			public const int Switch = 2131559036;
			
			// aapt resource value: 0x7f0d027d
			public const int Text = 2131559037;
			
			// aapt resource value: 0x7f0d027e
			public const int TextView = 2131559038;
			
			// aapt resource value: 0x7f0d027f
			public const int TopBar = 2131559039;
			
			// aapt resource value: 0x7f0d0280
			public const int ValidateButton = 2131559040;
			
			// aapt resource value: 0x7f0d0281
			public const int abortButton = 2131559041;
			
			// aapt resource value: 0x7f0d0282
			public const int abort_button = 2131559042;
			
			// aapt resource value: 0x7f0d0283
			public const int activitiesList = 2131559043;
			
			// aapt resource value: 0x7f0d0284
			public const int activitiesLoadingScreen = 2131559044;
			
			// aapt resource value: 0x7f0d0285
			public const int activityLayout = 2131559045;
			
			// aapt resource value: 0x7f0d0286
			public const int activity_distance = 2131559046;
			
			// aapt resource value: 0x7f0d0287
			public const int activity_duration = 2131559047;
			
			// aapt resource value: 0x7f0d0288
			public const int activity_spot = 2131559048;
			
			// aapt resource value: 0x7f0d0289
			public const int associations = 2131559049;
			
			// aapt resource value: 0x7f0d028a
			public const int author = 2131559050;
			
			// aapt resource value: 0x7f0d028b
			public const int avatar = 2131559051;
			
			// aapt resource value: 0x7f0d028c
			public const int b_negative = 2131559052;
			
			// aapt resource value: 0x7f0d028d
			public const int b_positive = 2131559053;
			
			// aapt resource value: 0x7f0d028e
			public const int backButton = 2131559054;
			
			// aapt resource value: 0x7f0d028f
			public const int back_button = 2131559055;
			
			// aapt resource value: 0x7f0d0290
			public const int backbutton = 2131559056;
			
			// aapt resource value: 0x7f0d0291
			public const int background = 2131559057;
			
			// aapt resource value: 0x7f0d0292
			public const int background_image = 2131559058;
			
			// aapt resource value: 0x7f0d0293
			public const int beTrailEdito = 2131559059;
			
			// aapt resource value: 0x7f0d0294
			public const int beginsIn = 2131559060;
			
			// aapt resource value: 0x7f0d0295
			public const int bench = 2131559061;
			
			// aapt resource value: 0x7f0d0296
			public const int botButton = 2131559062;
			
			// aapt resource value: 0x7f0d0297
			public const int bt_city_selector = 2131559063;
			
			// aapt resource value: 0x7f0d0298
			public const int bt_settings = 2131559064;
			
			// aapt resource value: 0x7f0d0299
			public const int bt_share = 2131559065;
			
			// aapt resource value: 0x7f0d029a
			public const int btnCloseCityChooser = 2131559066;
			
			// aapt resource value: 0x7f0d029b
			public const int btnExploreCommunity = 2131559067;
			
			// aapt resource value: 0x7f0d029c
			public const int btnRunCommunity = 2131559068;
			
			// aapt resource value: 0x7f0d029d
			public const int btn_abort = 2131559069;
			
			// aapt resource value: 0x7f0d029e
			public const int btn_cancel = 2131559070;
			
			// aapt resource value: 0x7f0d029f
			public const int btn_edit_position = 2131559071;
			
			// aapt resource value: 0x7f0d02a0
			public const int btn_gallery = 2131559072;
			
			// aapt resource value: 0x7f0d02a1
			public const int btn_take_pic = 2131559073;
			
			// aapt resource value: 0x7f0d02a2
			public const int btn_validate = 2131559074;
			
			// aapt resource value: 0x7f0d02a3
			public const int buttonCompleteProfile = 2131559075;
			
			// aapt resource value: 0x7f0d02a4
			public const int buttonSkip = 2131559076;
			
			// aapt resource value: 0x7f0d02a5
			public const int cell_setting_login_title = 2131559077;
			
			// aapt resource value: 0x7f0d02a6
			public const int cell_setting_logout_button = 2131559078;
			
			// aapt resource value: 0x7f0d02a7
			public const int cell_setting_section_title = 2131559079;
			
			// aapt resource value: 0x7f0d02a8
			public const int cell_setting_switch = 2131559080;
			
			// aapt resource value: 0x7f0d02a9
			public const int cell_setting_switch_title = 2131559081;
			
			// aapt resource value: 0x7f0d02aa
			public const int cell_setting_title = 2131559082;
			
			// aapt resource value: 0x7f0d02ab
			public const int cell_setting_toggle_subtitle = 2131559083;
			
			// aapt resource value: 0x7f0d02ac
			public const int cell_setting_toggle_title = 2131559084;
			
			// aapt resource value: 0x7f0d02ad
			public const int city = 2131559085;
			
			// aapt resource value: 0x7f0d02ae
			public const int city_selector = 2131559086;
			
			// aapt resource value: 0x7f0d02af
			public const int close = 2131559087;
			
			// aapt resource value: 0x7f0d02b0
			public const int clothing_size_spinner = 2131559088;
			
			// aapt resource value: 0x7f0d02b1
			public const int community_run_hourglass_phone = 2131559089;
			
			// aapt resource value: 0x7f0d02b2
			public const int community_run_new_product_abort = 2131559090;
			
			// aapt resource value: 0x7f0d02b3
			public const int community_run_new_product_input_phone = 2131559091;
			
			// aapt resource value: 0x7f0d02b4
			public const int community_run_new_product_input_shoe = 2131559092;
			
			// aapt resource value: 0x7f0d02b5
			public const int community_run_new_product_input_size = 2131559093;
			
			// aapt resource value: 0x7f0d02b6
			public const int community_run_new_product_subtitle = 2131559094;
			
			// aapt resource value: 0x7f0d02b7
			public const int community_run_new_product_text_phone = 2131559095;
			
			// aapt resource value: 0x7f0d02b8
			public const int community_run_new_product_title = 2131559096;
			
			// aapt resource value: 0x7f0d02b9
			public const int community_run_new_product_validate = 2131559097;
			
			// aapt resource value: 0x7f0d02ba
			public const int container1 = 2131559098;
			
			// aapt resource value: 0x7f0d02bb
			public const int containerCityTrail = 2131559099;
			
			// aapt resource value: 0x7f0d02bc
			public const int countDown = 2131559100;
			
			// aapt resource value: 0x7f0d02bd
			public const int countries_spinner = 2131559101;
			
			// aapt resource value: 0x7f0d02be
			public const int countryName = 2131559102;
			
			// aapt resource value: 0x7f0d02bf
			public const int date = 2131559103;
			
			// aapt resource value: 0x7f0d02c0
			public const int dialog_close = 2131559104;
			
			// aapt resource value: 0x7f0d02c1
			public const int editText = 2131559105;
			
			// aapt resource value: 0x7f0d02c2
			public const int editoBackground = 2131559106;
			
			// aapt resource value: 0x7f0d02c3
			public const int editoClose = 2131559107;
			
			// aapt resource value: 0x7f0d02c4
			public const int editoPager = 2131559108;
			
			// aapt resource value: 0x7f0d02c5
			public const int editoProgress = 2131559109;
			
			// aapt resource value: 0x7f0d02c6
			public const int editoScrollView = 2131559110;
			
			// aapt resource value: 0x7f0d02c7
			public const int editoWelcomeClose = 2131559111;
			
			// aapt resource value: 0x7f0d02c8
			public const int enseignes = 2131559112;
			
			// aapt resource value: 0x7f0d02c9
			public const int facebookBtn = 2131559113;
			
			// aapt resource value: 0x7f0d02ca
			public const int filterButton1 = 2131559114;
			
			// aapt resource value: 0x7f0d02cb
			public const int fly_out_container = 2131559115;
			
			// aapt resource value: 0x7f0d02cc
			public const int footer = 2131559116;
			
			// aapt resource value: 0x7f0d02cd
			public const int gender_female = 2131559117;
			
			// aapt resource value: 0x7f0d02ce
			public const int gender_male = 2131559118;
			
			// aapt resource value: 0x7f0d02cf
			public const int gender_radio_group = 2131559119;
			
			// aapt resource value: 0x7f0d02d0
			public const int graffiti = 2131559120;
			
			// aapt resource value: 0x7f0d02d1
			public const int height_spinner = 2131559121;
			
			// aapt resource value: 0x7f0d02d2
			public const int home_content_ize = 2131559122;
			
			// aapt resource value: 0x7f0d02d3
			public const int home_default_city_seletor = 2131559123;
			
			// aapt resource value: 0x7f0d02d4
			public const int home_edito_select_city = 2131559124;
			
			// aapt resource value: 0x7f0d02d5
			public const int home_explore_button = 2131559125;
			
			// aapt resource value: 0x7f0d02d6
			public const int home_internet_connection_needed_msg = 2131559126;
			
			// aapt resource value: 0x7f0d02d7
			public const int home_locate_is_not_found = 2131559127;
			
			// aapt resource value: 0x7f0d02d8
			public const int home_no_connection_label = 2131559128;
			
			// aapt resource value: 0x7f0d02d9
			public const int home_no_content_city_selector = 2131559129;
			
			// aapt resource value: 0x7f0d02da
			public const int home_no_content_message = 2131559130;
			
			// aapt resource value: 0x7f0d02db
			public const int home_no_content_message_2 = 2131559131;
			
			// aapt resource value: 0x7f0d02dc
			public const int home_no_location_title = 2131559132;
			
			// aapt resource value: 0x7f0d02dd
			public const int home_not_geolocalise_msg = 2131559133;
			
			// aapt resource value: 0x7f0d02de
			public const int home_not_geolocalise_title = 2131559134;
			
			// aapt resource value: 0x7f0d02df
			public const int home_profil_brief = 2131559135;
			
			// aapt resource value: 0x7f0d02e0
			public const int home_scrollview = 2131559136;
			
			// aapt resource value: 0x7f0d02e1
			public const int home_select_city_button = 2131559137;
			
			// aapt resource value: 0x7f0d02e2
			public const int home_start_run_bloc = 2131559138;
			
			// aapt resource value: 0x7f0d02e3
			public const int home_start_run_button = 2131559139;
			
			// aapt resource value: 0x7f0d02e4
			public const int home_unable_content_title = 2131559140;
			
			// aapt resource value: 0x7f0d02e5
			public const int home_user_current_status = 2131559141;
			
			// aapt resource value: 0x7f0d02e6
			public const int home_user_point_count = 2131559142;
			
			// aapt resource value: 0x7f0d02e7
			public const int home_user_point_text = 2131559143;
			
			// aapt resource value: 0x7f0d02e8
			public const int home_user_spots_visited_label = 2131559144;
			
			// aapt resource value: 0x7f0d02e9
			public const int home_user_spots_visited_number = 2131559145;
			
			// aapt resource value: 0x7f0d02ea
			public const int home_user_status_edito = 2131559146;
			
			// aapt resource value: 0x7f0d02eb
			public const int home_user_status_layout = 2131559147;
			
			// aapt resource value: 0x7f0d02ec
			public const int home_user_status_logo = 2131559148;
			
			// aapt resource value: 0x7f0d02ed
			public const int imagePreview = 2131559149;
			
			// aapt resource value: 0x7f0d02ee
			public const int image_editor = 2131559150;
			
			// aapt resource value: 0x7f0d02ef
			public const int image_mask = 2131559151;
			
			// aapt resource value: 0x7f0d02f0
			public const int imgEditoWelcome = 2131559152;
			
			// aapt resource value: 0x7f0d02f1
			public const int imgPhotoSpotPreview = 2131559153;
			
			// aapt resource value: 0x7f0d02f2
			public const int imgSpotsItemImage = 2131559154;
			
			// aapt resource value: 0x7f0d02f3
			public const int imperial_button = 2131559155;
			
			// aapt resource value: 0x7f0d02f4
			public const int infowindow_layout = 2131559156;
			
			// aapt resource value: 0x7f0d02f5
			public const int input_birthday = 2131559157;
			
			// aapt resource value: 0x7f0d02f6
			public const int input_city = 2131559158;
			
			// aapt resource value: 0x7f0d02f7
			public const int input_firstname = 2131559159;
			
			// aapt resource value: 0x7f0d02f8
			public const int input_lastname = 2131559160;
			
			// aapt resource value: 0x7f0d02f9
			public const int input_phone = 2131559161;
			
			// aapt resource value: 0x7f0d02fa
			public const int input_states_layout = 2131559162;
			
			// aapt resource value: 0x7f0d02fb
			public const int input_zip = 2131559163;
			
			// aapt resource value: 0x7f0d02fc
			public const int itemDate = 2131559164;
			
			// aapt resource value: 0x7f0d02fd
			public const int itemTitle = 2131559165;
			
			// aapt resource value: 0x7f0d02fe
			public const int ivPicto = 2131559166;
			
			// aapt resource value: 0x7f0d02ff
			public const int ivSpotPicture = 2131559167;
			
			// aapt resource value: 0x7f0d0300
			public const int iv_editoLink = 2131559168;
			
			// aapt resource value: 0x7f0d0301
			public const int iv_image = 2131559169;
			
			// aapt resource value: 0x7f0d0302
			public const int languages_spinner = 2131559170;
			
			// aapt resource value: 0x7f0d0303
			public const int lbl_city_itinerary = 2131559171;
			
			// aapt resource value: 0x7f0d0304
			public const int lbl_itinerary_name = 2131559172;
			
			// aapt resource value: 0x7f0d0305
			public const int libelle = 2131559173;
			
			// aapt resource value: 0x7f0d0306
			public const int lieu_insolite = 2131559174;
			
			// aapt resource value: 0x7f0d0307
			public const int lineraLayoutBottom = 2131559175;
			
			// aapt resource value: 0x7f0d0308
			public const int listSpots = 2131559176;
			
			// aapt resource value: 0x7f0d0309
			public const int ln_photo_preview = 2131559177;
			
			// aapt resource value: 0x7f0d030a
			public const int loading = 2131559178;
			
			// aapt resource value: 0x7f0d030b
			public const int loadingScreen = 2131559179;
			
			// aapt resource value: 0x7f0d030c
			public const int loading_screen = 2131559180;
			
			// aapt resource value: 0x7f0d030d
			public const int loadingscreen = 2131559181;
			
			// aapt resource value: 0x7f0d030e
			public const int loadingtext = 2131559182;
			
			// aapt resource value: 0x7f0d030f
			public const int locationButton = 2131559183;
			
			// aapt resource value: 0x7f0d0310
			public const int lv_spots = 2131559184;
			
			// aapt resource value: 0x7f0d0311
			public const int main_menubar = 2131559185;
			
			// aapt resource value: 0x7f0d0312
			public const int main_nav_about_button = 2131559186;
			
			// aapt resource value: 0x7f0d0313
			public const int main_nav_addspots_button = 2131559187;
			
			// aapt resource value: 0x7f0d0314
			public const int main_nav_community_button = 2131559188;
			
			// aapt resource value: 0x7f0d0315
			public const int main_nav_cybebex_button = 2131559189;
			
			// aapt resource value: 0x7f0d0316
			public const int main_nav_explore_button = 2131559190;
			
			// aapt resource value: 0x7f0d0317
			public const int main_nav_home_button = 2131559191;
			
			// aapt resource value: 0x7f0d0318
			public const int main_nav_products_button = 2131559192;
			
			// aapt resource value: 0x7f0d0319
			public const int main_nav_settings_button = 2131559193;
			
			// aapt resource value: 0x7f0d031a
			public const int main_nav_startrun_button = 2131559194;
			
			// aapt resource value: 0x7f0d031b
			public const int map = 2131559195;
			
			// aapt resource value: 0x7f0d031c
			public const int mapView = 2131559196;
			
			// aapt resource value: 0x7f0d031d
			public const int map_marker_fragment_popup = 2131559197;
			
			// aapt resource value: 0x7f0d031e
			public const int map_title = 2131559198;
			
			// aapt resource value: 0x7f0d031f
			public const int marker_button = 2131559199;
			
			// aapt resource value: 0x7f0d0320
			public const int marker_img = 2131559200;
			
			// aapt resource value: 0x7f0d0321
			public const int marker_more_info = 2131559201;
			
			// aapt resource value: 0x7f0d0322
			public const int marker_trail = 2131559202;
			
			// aapt resource value: 0x7f0d0323
			public const int marker_trailname = 2131559203;
			
			// aapt resource value: 0x7f0d0324
			public const int menu = 2131559204;
			
			// aapt resource value: 0x7f0d0325
			public const int menuBar = 2131559205;
			
			// aapt resource value: 0x7f0d0326
			public const int menuCityTrail = 2131559206;
			
			// aapt resource value: 0x7f0d0327
			public const int menu_bar_title = 2131559207;
			
			// aapt resource value: 0x7f0d0328
			public const int menu_button = 2131559208;
			
			// aapt resource value: 0x7f0d0329
			public const int menu_nav_current_city_button = 2131559209;
			
			// aapt resource value: 0x7f0d032a
			public const int menu_nav_logged_picto = 2131559210;
			
			// aapt resource value: 0x7f0d032b
			public const int menu_nav_logged_text = 2131559211;
			
			// aapt resource value: 0x7f0d032c
			public const int menu_nav_logged_title = 2131559212;
			
			// aapt resource value: 0x7f0d032d
			public const int menu_nav_menutoggle = 2131559213;
			
			// aapt resource value: 0x7f0d032e
			public const int menu_nav_user_block = 2131559214;
			
			// aapt resource value: 0x7f0d032f
			public const int message = 2131559215;
			
			// aapt resource value: 0x7f0d0330
			public const int metric_button = 2131559216;
			
			// aapt resource value: 0x7f0d0331
			public const int metrics_radio_group = 2131559217;
			
			// aapt resource value: 0x7f0d0332
			public const int my_spot = 2131559218;
			
			// aapt resource value: 0x7f0d0333
			public const int nextButton = 2131559219;
			
			// aapt resource value: 0x7f0d0334
			public const int no_connection_view = 2131559220;
			
			// aapt resource value: 0x7f0d0335
			public const int no_content_title = 2131559221;
			
			// aapt resource value: 0x7f0d0336
			public const int no_content_view = 2131559222;
			
			// aapt resource value: 0x7f0d0337
			public const int no_content_view_cached = 2131559223;
			
			// aapt resource value: 0x7f0d0338
			public const int page_community_run_detail_author_image = 2131559224;
			
			// aapt resource value: 0x7f0d0339
			public const int page_community_run_detail_date_eight = 2131559225;
			
			// aapt resource value: 0x7f0d033a
			public const int page_community_run_detail_date_five = 2131559226;
			
			// aapt resource value: 0x7f0d033b
			public const int page_community_run_detail_date_four = 2131559227;
			
			// aapt resource value: 0x7f0d033c
			public const int page_community_run_detail_date_nine = 2131559228;
			
			// aapt resource value: 0x7f0d033d
			public const int page_community_run_detail_date_one = 2131559229;
			
			// aapt resource value: 0x7f0d033e
			public const int page_community_run_detail_date_ten = 2131559230;
			
			// aapt resource value: 0x7f0d033f
			public const int page_community_run_detail_date_three = 2131559231;
			
			// aapt resource value: 0x7f0d0340
			public const int page_community_run_detail_date_two = 2131559232;
			
			// aapt resource value: 0x7f0d0341
			public const int page_community_run_detail_list = 2131559233;
			
			// aapt resource value: 0x7f0d0342
			public const int page_community_run_detail_location_label = 2131559234;
			
			// aapt resource value: 0x7f0d0343
			public const int page_community_run_detail_mapview = 2131559235;
			
			// aapt resource value: 0x7f0d0344
			public const int page_community_run_detail_menubar = 2131559236;
			
			// aapt resource value: 0x7f0d0345
			public const int page_community_run_detail_nextruns_label = 2131559237;
			
			// aapt resource value: 0x7f0d0346
			public const int page_community_run_empty = 2131559238;
			
			// aapt resource value: 0x7f0d0347
			public const int page_community_run_empty_title = 2131559239;
			
			// aapt resource value: 0x7f0d0348
			public const int page_community_run_list = 2131559240;
			
			// aapt resource value: 0x7f0d0349
			public const int page_communityrun_detail_registerbutton = 2131559241;
			
			// aapt resource value: 0x7f0d034a
			public const int page_communityrun_detail_registerbutton_label = 2131559242;
			
			// aapt resource value: 0x7f0d034b
			public const int page_communityrun_detail_registerbutton_message = 2131559243;
			
			// aapt resource value: 0x7f0d034c
			public const int page_title = 2131559244;
			
			// aapt resource value: 0x7f0d034d
			public const int pagerChooseCity = 2131559245;
			
			// aapt resource value: 0x7f0d034e
			public const int pagerMedias = 2131559246;
			
			// aapt resource value: 0x7f0d034f
			public const int passage_scenic = 2131559247;
			
			// aapt resource value: 0x7f0d0350
			public const int picture = 2131559248;
			
			// aapt resource value: 0x7f0d0351
			public const int picture_title = 2131559249;
			
			// aapt resource value: 0x7f0d0352
			public const int profil_heading = 2131559250;
			
			// aapt resource value: 0x7f0d0353
			public const int profil_image = 2131559251;
			
			// aapt resource value: 0x7f0d0354
			public const int profil_infos_btn = 2131559252;
			
			// aapt resource value: 0x7f0d0355
			public const int profil_menu_activities_btn = 2131559253;
			
			// aapt resource value: 0x7f0d0356
			public const int profil_menu_points_btn = 2131559254;
			
			// aapt resource value: 0x7f0d0357
			public const int profil_menu_stats_btn = 2131559255;
			
			// aapt resource value: 0x7f0d0358
			public const int profil_number_of_points = 2131559256;
			
			// aapt resource value: 0x7f0d0359
			public const int profil_number_of_points_txt = 2131559257;
			
			// aapt resource value: 0x7f0d035a
			public const int profil_pts_loadingscreen = 2131559258;
			
			// aapt resource value: 0x7f0d035b
			public const int profil_rank_updated_btn = 2131559259;
			
			// aapt resource value: 0x7f0d035c
			public const int profil_stats_loadingscreen = 2131559260;
			
			// aapt resource value: 0x7f0d035d
			public const int profil_status_stamp = 2131559261;
			
			// aapt resource value: 0x7f0d035e
			public const int profil_status_text = 2131559262;
			
			// aapt resource value: 0x7f0d035f
			public const int profil_view_pager = 2131559263;
			
			// aapt resource value: 0x7f0d0360
			public const int pts_avg_point_text = 2131559264;
			
			// aapt resource value: 0x7f0d0361
			public const int pts_avg_points = 2131559265;
			
			// aapt resource value: 0x7f0d0362
			public const int pts_avg_points_pts = 2131559266;
			
			// aapt resource value: 0x7f0d0363
			public const int pts_expl_container = 2131559267;
			
			// aapt resource value: 0x7f0d0364
			public const int pts_explor_bg_cir = 2131559268;
			
			// aapt resource value: 0x7f0d0365
			public const int pts_num_explor = 2131559269;
			
			// aapt resource value: 0x7f0d0366
			public const int pts_num_explor_sign = 2131559270;
			
			// aapt resource value: 0x7f0d0367
			public const int pts_num_perfo = 2131559271;
			
			// aapt resource value: 0x7f0d0368
			public const int pts_num_perfo_sign = 2131559272;
			
			// aapt resource value: 0x7f0d0369
			public const int pts_num_points = 2131559273;
			
			// aapt resource value: 0x7f0d036a
			public const int pts_num_points_points = 2131559274;
			
			// aapt resource value: 0x7f0d036b
			public const int pts_num_points_txt = 2131559275;
			
			// aapt resource value: 0x7f0d036c
			public const int pts_percent_title = 2131559276;
			
			// aapt resource value: 0x7f0d036d
			public const int pts_perfo_bg_cir = 2131559277;
			
			// aapt resource value: 0x7f0d036e
			public const int pts_performance_container = 2131559278;
			
			// aapt resource value: 0x7f0d036f
			public const int publi_art = 2131559279;
			
			// aapt resource value: 0x7f0d0370
			public const int r_create_account_connect = 2131559280;
			
			// aapt resource value: 0x7f0d0371
			public const int r_create_account_explain = 2131559281;
			
			// aapt resource value: 0x7f0d0372
			public const int r_create_account_title = 2131559282;
			
			// aapt resource value: 0x7f0d0373
			public const int registration_content_fakebar = 2131559283;
			
			// aapt resource value: 0x7f0d0374
			public const int registration_content_holder = 2131559284;
			
			// aapt resource value: 0x7f0d0375
			public const int registration_edito_slides_pager = 2131559285;
			
			// aapt resource value: 0x7f0d0376
			public const int registration_edito_slides_scroll = 2131559286;
			
			// aapt resource value: 0x7f0d0377
			public const int registration_home_button_already = 2131559287;
			
			// aapt resource value: 0x7f0d0378
			public const int registration_home_button_close = 2131559288;
			
			// aapt resource value: 0x7f0d0379
			public const int registration_home_button_fb = 2131559289;
			
			// aapt resource value: 0x7f0d037a
			public const int registration_home_button_mail = 2131559290;
			
			// aapt resource value: 0x7f0d037b
			public const int registration_home_button_terms = 2131559291;
			
			// aapt resource value: 0x7f0d037c
			public const int registration_menubar = 2131559292;
			
			// aapt resource value: 0x7f0d037d
			public const int runfeedback_scroll = 2131559293;
			
			// aapt resource value: 0x7f0d037e
			public const int runfeedback_textView_title = 2131559294;
			
			// aapt resource value: 0x7f0d037f
			public const int runfeedback_text_date_day = 2131559295;
			
			// aapt resource value: 0x7f0d0380
			public const int runfeedback_text_date_hour = 2131559296;
			
			// aapt resource value: 0x7f0d0381
			public const int runningModeAddSpotButton = 2131559297;
			
			// aapt resource value: 0x7f0d0382
			public const int runningModeArrowContainer = 2131559298;
			
			// aapt resource value: 0x7f0d0383
			public const int runningModeArrowDown = 2131559299;
			
			// aapt resource value: 0x7f0d0384
			public const int runningModeArrowUp = 2131559300;
			
			// aapt resource value: 0x7f0d0385
			public const int runningModeFiltersButton = 2131559301;
			
			// aapt resource value: 0x7f0d0386
			public const int runningModeLocateMeButton = 2131559302;
			
			// aapt resource value: 0x7f0d0387
			public const int runningModeOptionsContainer = 2131559303;
			
			// aapt resource value: 0x7f0d0388
			public const int running_shoes_spinner = 2131559304;
			
			// aapt resource value: 0x7f0d0389
			public const int saveButton = 2131559305;
			
			// aapt resource value: 0x7f0d038a
			public const int save_button = 2131559306;
			
			// aapt resource value: 0x7f0d038b
			public const int scitaclothon = 2131559307;
			
			// aapt resource value: 0x7f0d038c
			public const int screen_container = 2131559308;
			
			// aapt resource value: 0x7f0d038d
			public const int screen_title = 2131559309;
			
			// aapt resource value: 0x7f0d038e
			public const int setting_container_fragment = 2131559310;
			
			// aapt resource value: 0x7f0d038f
			public const int settings_container = 2131559311;
			
			// aapt resource value: 0x7f0d0390
			public const int shareTitle = 2131559312;
			
			// aapt resource value: 0x7f0d0391
			public const int share_button = 2131559313;
			
			// aapt resource value: 0x7f0d0392
			public const int slider = 2131559314;
			
			// aapt resource value: 0x7f0d0393
			public const int spotTitle = 2131559315;
			
			// aapt resource value: 0x7f0d0394
			public const int spotTypeIcon = 2131559316;
			
			// aapt resource value: 0x7f0d0395
			public const int spot_detail_approved_label = 2131559317;
			
			// aapt resource value: 0x7f0d0396
			public const int spot_detail_approved_label_container = 2131559318;
			
			// aapt resource value: 0x7f0d0397
			public const int spot_detail_avatar = 2131559319;
			
			// aapt resource value: 0x7f0d0398
			public const int spot_detail_container = 2131559320;
			
			// aapt resource value: 0x7f0d0399
			public const int spot_detail_description = 2131559321;
			
			// aapt resource value: 0x7f0d039a
			public const int spot_detail_explore_map = 2131559322;
			
			// aapt resource value: 0x7f0d039b
			public const int spot_detail_fragment = 2131559323;
			
			// aapt resource value: 0x7f0d039c
			public const int spot_detail_icon = 2131559324;
			
			// aapt resource value: 0x7f0d039d
			public const int spot_detail_loader = 2131559325;
			
			// aapt resource value: 0x7f0d039e
			public const int spot_detail_map = 2131559326;
			
			// aapt resource value: 0x7f0d039f
			public const int spot_detail_menubar = 2131559327;
			
			// aapt resource value: 0x7f0d03a0
			public const int spot_detail_name = 2131559328;
			
			// aapt resource value: 0x7f0d03a1
			public const int spot_detail_pager = 2131559329;
			
			// aapt resource value: 0x7f0d03a2
			public const int spot_detail_report = 2131559330;
			
			// aapt resource value: 0x7f0d03a3
			public const int spot_detail_root = 2131559331;
			
			// aapt resource value: 0x7f0d03a4
			public const int spot_detail_run = 2131559332;
			
			// aapt resource value: 0x7f0d03a5
			public const int spot_detail_title = 2131559333;
			
			// aapt resource value: 0x7f0d03a6
			public const int spot_detail_title_container = 2131559334;
			
			// aapt resource value: 0x7f0d03a7
			public const int spot_detail_type = 2131559335;
			
			// aapt resource value: 0x7f0d03a8
			public const int spot_line = 2131559336;
			
			// aapt resource value: 0x7f0d03a9
			public const int stat_avg_dist_txt = 2131559337;
			
			// aapt resource value: 0x7f0d03aa
			public const int stat_avg_speed = 2131559338;
			
			// aapt resource value: 0x7f0d03ab
			public const int stat_avg_speed_sign = 2131559339;
			
			// aapt resource value: 0x7f0d03ac
			public const int stat_avg_speed_txt = 2131559340;
			
			// aapt resource value: 0x7f0d03ad
			public const int stat_avg_spotexplored = 2131559341;
			
			// aapt resource value: 0x7f0d03ae
			public const int stat_avg_spotexplored_txt = 2131559342;
			
			// aapt resource value: 0x7f0d03af
			public const int stat_fav_title = 2131559343;
			
			// aapt resource value: 0x7f0d03b0
			public const int stat_num_avg_dist = 2131559344;
			
			// aapt resource value: 0x7f0d03b1
			public const int stat_num_avg_dist_sign = 2131559345;
			
			// aapt resource value: 0x7f0d03b2
			public const int stat_num_commu_run = 2131559346;
			
			// aapt resource value: 0x7f0d03b3
			public const int stat_num_commu_run_txt = 2131559347;
			
			// aapt resource value: 0x7f0d03b4
			public const int stat_num_spotdiscovered = 2131559348;
			
			// aapt resource value: 0x7f0d03b5
			public const int stat_num_spotdiscovered_txt = 2131559349;
			
			// aapt resource value: 0x7f0d03b6
			public const int stat_num_spotexplored = 2131559350;
			
			// aapt resource value: 0x7f0d03b7
			public const int stat_num_spotexplored_txt = 2131559351;
			
			// aapt resource value: 0x7f0d03b8
			public const int stat_num_total_dist = 2131559352;
			
			// aapt resource value: 0x7f0d03b9
			public const int stat_num_total_dist_sign = 2131559353;
			
			// aapt resource value: 0x7f0d03ba
			public const int stat_num_total_dist_txt = 2131559354;
			
			// aapt resource value: 0x7f0d03bb
			public const int stat_num_total_run = 2131559355;
			
			// aapt resource value: 0x7f0d03bc
			public const int stat_num_total_run_txt = 2131559356;
			
			// aapt resource value: 0x7f0d03bd
			public const int stat_pace_avg = 2131559357;
			
			// aapt resource value: 0x7f0d03be
			public const int stat_pace_avg_sign = 2131559358;
			
			// aapt resource value: 0x7f0d03bf
			public const int stat_pace_avg_txt = 2131559359;
			
			// aapt resource value: 0x7f0d03c0
			public const int stat_section3 = 2131559360;
			
			// aapt resource value: 0x7f0d03c1
			public const int stat_section4 = 2131559361;
			
			// aapt resource value: 0x7f0d03c2
			public const int stat_time_hours = 2131559362;
			
			// aapt resource value: 0x7f0d03c3
			public const int stat_time_hours_txt = 2131559363;
			
			// aapt resource value: 0x7f0d03c4
			public const int stat_time_mins = 2131559364;
			
			// aapt resource value: 0x7f0d03c5
			public const int stat_time_mins_txt = 2131559365;
			
			// aapt resource value: 0x7f0d03c6
			public const int stat_time_secs = 2131559366;
			
			// aapt resource value: 0x7f0d03c7
			public const int stat_time_secs_txt = 2131559367;
			
			// aapt resource value: 0x7f0d03c8
			public const int stat_top3_fav_container = 2131559368;
			
			// aapt resource value: 0x7f0d03c9
			public const int stat_top3_fav_container_2 = 2131559369;
			
			// aapt resource value: 0x7f0d03ca
			public const int stat_top3_fav_container_3 = 2131559370;
			
			// aapt resource value: 0x7f0d03cb
			public const int states_spinner = 2131559371;
			
			// aapt resource value: 0x7f0d03cc
			public const int stats_icon_1 = 2131559372;
			
			// aapt resource value: 0x7f0d03cd
			public const int stats_icon_2 = 2131559373;
			
			// aapt resource value: 0x7f0d03ce
			public const int stats_icon_3 = 2131559374;
			
			// aapt resource value: 0x7f0d03cf
			public const int stats_section1 = 2131559375;
			
			// aapt resource value: 0x7f0d03d0
			public const int stats_section2 = 2131559376;
			
			// aapt resource value: 0x7f0d03d1
			public const int step = 2131559377;
			
			// aapt resource value: 0x7f0d03d2
			public const int stepText = 2131559378;
			
			// aapt resource value: 0x7f0d03d3
			public const int subTitle = 2131559379;
			
			// aapt resource value: 0x7f0d03d4
			public const int subtitle = 2131559380;
			
			// aapt resource value: 0x7f0d03d5
			public const int textPreview = 2131559381;
			
			// aapt resource value: 0x7f0d03d6
			public const int textView = 2131559382;
			
			// aapt resource value: 0x7f0d03d7
			public const int textView2 = 2131559383;
			
			// aapt resource value: 0x7f0d03d8
			public const int textView3 = 2131559384;
			
			// aapt resource value: 0x7f0d03d9
			public const int textView_runfeedback_subtitle1_running_time = 2131559385;
			
			// aapt resource value: 0x7f0d03da
			public const int textView_runfeedback_subtitle_elevation_ascent = 2131559386;
			
			// aapt resource value: 0x7f0d03db
			public const int textView_runfeedback_subtitle_elevation_max_ascent = 2131559387;
			
			// aapt resource value: 0x7f0d03dc
			public const int textView_runfeedback_subtitle_elevation_point = 2131559388;
			
			// aapt resource value: 0x7f0d03dd
			public const int textView_runfeedback_subtitle_elevation_speed = 2131559389;
			
			// aapt resource value: 0x7f0d03de
			public const int textView_runfeedback_subtitle_exploration_item_points = 2131559390;
			
			// aapt resource value: 0x7f0d03df
			public const int textView_runfeedback_subtitle_exploration_points = 2131559391;
			
			// aapt resource value: 0x7f0d03e0
			public const int textView_runfeedback_subtitle_exploration_time = 2131559392;
			
			// aapt resource value: 0x7f0d03e1
			public const int textView_runfeedback_subtitle_final_points = 2131559393;
			
			// aapt resource value: 0x7f0d03e2
			public const int textView_runfeedback_subtitle_points_exploration = 2131559394;
			
			// aapt resource value: 0x7f0d03e3
			public const int textView_runfeedback_subtitle_running_descent = 2131559395;
			
			// aapt resource value: 0x7f0d03e4
			public const int textView_runfeedback_subtitle_running_speed = 2131559396;
			
			// aapt resource value: 0x7f0d03e5
			public const int textView_runfeedback_title2_exploration = 2131559397;
			
			// aapt resource value: 0x7f0d03e6
			public const int textView_runfeedback_title_exploration = 2131559398;
			
			// aapt resource value: 0x7f0d03e7
			public const int textView_runfeedback_title_points = 2131559399;
			
			// aapt resource value: 0x7f0d03e8
			public const int textView_runfeedback_value_elevation_ascent = 2131559400;
			
			// aapt resource value: 0x7f0d03e9
			public const int textView_runfeedback_value_elevation_ascent_unit = 2131559401;
			
			// aapt resource value: 0x7f0d03ea
			public const int textView_runfeedback_value_elevation_max_ascent = 2131559402;
			
			// aapt resource value: 0x7f0d03eb
			public const int textView_runfeedback_value_elevation_max_ascent_unit = 2131559403;
			
			// aapt resource value: 0x7f0d03ec
			public const int textView_runfeedback_value_elevation_point = 2131559404;
			
			// aapt resource value: 0x7f0d03ed
			public const int textView_runfeedback_value_elevation_point_unit = 2131559405;
			
			// aapt resource value: 0x7f0d03ee
			public const int textView_runfeedback_value_elevation_speed = 2131559406;
			
			// aapt resource value: 0x7f0d03ef
			public const int textView_runfeedback_value_elevation_speed_unit = 2131559407;
			
			// aapt resource value: 0x7f0d03f0
			public const int textView_runfeedback_value_exploration_distance = 2131559408;
			
			// aapt resource value: 0x7f0d03f1
			public const int textView_runfeedback_value_exploration_distance_top = 2131559409;
			
			// aapt resource value: 0x7f0d03f2
			public const int textView_runfeedback_value_exploration_distance_unit = 2131559410;
			
			// aapt resource value: 0x7f0d03f3
			public const int textView_runfeedback_value_exploration_item_x = 2131559411;
			
			// aapt resource value: 0x7f0d03f4
			public const int textView_runfeedback_value_exploration_points = 2131559412;
			
			// aapt resource value: 0x7f0d03f5
			public const int textView_runfeedback_value_exploration_time = 2131559413;
			
			// aapt resource value: 0x7f0d03f6
			public const int textView_runfeedback_value_final_points = 2131559414;
			
			// aapt resource value: 0x7f0d03f7
			public const int textView_runfeedback_value_final_points_unit = 2131559415;
			
			// aapt resource value: 0x7f0d03f8
			public const int textView_runfeedback_value_points_exploration = 2131559416;
			
			// aapt resource value: 0x7f0d03f9
			public const int textView_runfeedback_value_running_descent = 2131559417;
			
			// aapt resource value: 0x7f0d03fa
			public const int textView_runfeedback_value_running_descent_unit = 2131559418;
			
			// aapt resource value: 0x7f0d03fb
			public const int textView_runfeedback_value_running_speed = 2131559419;
			
			// aapt resource value: 0x7f0d03fc
			public const int textView_runfeedback_value_running_speed_unit = 2131559420;
			
			// aapt resource value: 0x7f0d03fd
			public const int textView_runfeedback_value_running_subtotal_points = 2131559421;
			
			// aapt resource value: 0x7f0d03fe
			public const int textView_runfeedback_value_running_time = 2131559422;
			
			// aapt resource value: 0x7f0d03ff
			public const int text_runfeedback_button = 2131559423;
			
			// aapt resource value: 0x7f0d0400
			public const int title = 2131559424;
			
			// aapt resource value: 0x7f0d0401
			public const int titleText = 2131559425;
			
			// aapt resource value: 0x7f0d0402
			public const int titleTextView = 2131559426;
			
			// aapt resource value: 0x7f0d0403
			public const int title_seperator = 2131559427;
			
			// aapt resource value: 0x7f0d0404
			public const int topButton = 2131559428;
			
			// aapt resource value: 0x7f0d0405
			public const int trailTitle = 2131559429;
			
			// aapt resource value: 0x7f0d0406
			public const int trail_button = 2131559430;
			
			// aapt resource value: 0x7f0d0407
			public const int trail_line = 2131559431;
			
			// aapt resource value: 0x7f0d0408
			public const int tvLegend = 2131559432;
			
			// aapt resource value: 0x7f0d0409
			public const int tvLibelle = 2131559433;
			
			// aapt resource value: 0x7f0d040a
			public const int tvTitle = 2131559434;
			
			// aapt resource value: 0x7f0d040b
			public const int tv_editoParagraphe = 2131559435;
			
			// aapt resource value: 0x7f0d040c
			public const int tv_edito_subTitle = 2131559436;
			
			// aapt resource value: 0x7f0d040d
			public const int tv_edito_title = 2131559437;
			
			// aapt resource value: 0x7f0d040e
			public const int twitterBtn = 2131559438;
			
			// aapt resource value: 0x7f0d040f
			public const int txtAscent = 2131559439;
			
			// aapt resource value: 0x7f0d0410
			public const int txtAuthorStatus = 2131559440;
			
			// aapt resource value: 0x7f0d0411
			public const int txtByAuthor = 2131559441;
			
			// aapt resource value: 0x7f0d0412
			public const int txtChooseCityTitle = 2131559442;
			
			// aapt resource value: 0x7f0d0413
			public const int txtDescription = 2131559443;
			
			// aapt resource value: 0x7f0d0414
			public const int txtDistance = 2131559444;
			
			// aapt resource value: 0x7f0d0415
			public const int txtEditoBody = 2131559445;
			
			// aapt resource value: 0x7f0d0416
			public const int txtEditoTitle = 2131559446;
			
			// aapt resource value: 0x7f0d0417
			public const int txtMessage = 2131559447;
			
			// aapt resource value: 0x7f0d0418
			public const int txtSpot = 2131559448;
			
			// aapt resource value: 0x7f0d0419
			public const int txtSpotsNbr = 2131559449;
			
			// aapt resource value: 0x7f0d041a
			public const int txtTitle = 2131559450;
			
			// aapt resource value: 0x7f0d041b
			public const int txtTrailAscent = 2131559451;
			
			// aapt resource value: 0x7f0d041c
			public const int txtTrailAscentUnit = 2131559452;
			
			// aapt resource value: 0x7f0d041d
			public const int txtTrailDist = 2131559453;
			
			// aapt resource value: 0x7f0d041e
			public const int txtTrailDistUnit = 2131559454;
			
			// aapt resource value: 0x7f0d041f
			public const int txtTrailName = 2131559455;
			
			// aapt resource value: 0x7f0d0420
			public const int txtTrailsScheduled = 2131559456;
			
			// aapt resource value: 0x7f0d0421
			public const int txt_date = 2131559457;
			
			// aapt resource value: 0x7f0d0422
			public const int txt_day = 2131559458;
			
			// aapt resource value: 0x7f0d0423
			public const int txt_level = 2131559459;
			
			// aapt resource value: 0x7f0d0424
			public const int txt_title = 2131559460;
			
			// aapt resource value: 0x7f0d0425
			public const int unPAuse = 2131559461;
			
			// aapt resource value: 0x7f0d0426
			public const int user_gender_title = 2131559462;
			
			// aapt resource value: 0x7f0d0427
			public const int user_metrics_title = 2131559463;
			
			// aapt resource value: 0x7f0d0428
			public const int v_bullet = 2131559464;
			
			// aapt resource value: 0x7f0d0429
			public const int validateButton = 2131559465;
			
			// aapt resource value: 0x7f0d042a
			public const int validate_back = 2131559466;
			
			// aapt resource value: 0x7f0d042b
			public const int validate_button = 2131559467;
			
			// aapt resource value: 0x7f0d042c
			public const int validate_image = 2131559468;
			
			// aapt resource value: 0x7f0d042d
			public const int validate_next = 2131559469;
			
			// aapt resource value: 0x7f0d042e
			public const int validate_step = 2131559470;
			
			// aapt resource value: 0x7f0d042f
			public const int validate_title = 2131559471;
			
			// aapt resource value: 0x7f0d0430
			public const int viewArea = 2131559472;
			
			// aapt resource value: 0x7f0d0431
			public const int viewPagination = 2131559473;
			
			// aapt resource value: 0x7f0d0432
			public const int web_view = 2131559474;
			
			// aapt resource value: 0x7f0d0433
			public const int weight_spinner = 2131559475;
			
			// aapt resource value: 0x7f0d0434
			public const int welcome_begining = 2131559476;
			
			// aapt resource value: 0x7f0d0435
			public const int welcome_button = 2131559477;
			
			// aapt resource value: 0x7f0d0436
			public const int welcome_cybebex = 2131559478;
			
			// aapt resource value: 0x7f0d0437
			public const int welcome_feedback = 2131559479;
			
			// aapt resource value: 0x7f0d0438
			public const int welcome_missing = 2131559480;
			
			// aapt resource value: 0x7f0d0439
			public const int welcome_thanks = 2131559481;
			
			// aapt resource value: 0x7f0d043a
			public const int welcome_welcome = 2131559482;
			
			// aapt resource value: 0x7f0d043b
			public const int home_edito_media = 2131559483;
			
			// aapt resource value: 0x7f0d043c
			public const int home_edito_picto = 2131559484;
			
			// aapt resource value: 0x7f0d043d
			public const int home_highlighted_media = 2131559485;
			
			// aapt resource value: 0x7f0d043e
			public const int settings_profile_save = 2131559486;
			
			// aapt resource value: 0x7f0d043f
			public const int RunAddSpotButton = 2131559487;
			
			// aapt resource value: 0x7f0d0440
			public const int RunTrailListView = 2131559488;
			
			// aapt resource value: 0x7f0d0441
			public const int Run_Stats_AvgPace_Label = 2131559489;
			
			// aapt resource value: 0x7f0d0442
			public const int Run_Stats_Pace_Label = 2131559490;
			
			// aapt resource value: 0x7f0d0443
			public const int run_loading = 2131559491;
			
			// aapt resource value: 0x7f0d0444
			public const int run_menubar = 2131559492;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class Integer {
			
			// aapt resource value: 0x7f080000
			public const int google_play_services_version = 2131230720;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public partial class Layout {
			
			// aapt resource value: 0x7f030000
			public const int AboutLayout = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int AddPOIChoosePhotoLayout = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int AddPOIChooseTypeLayout = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int AddPOIDescribeSpotLayout = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int AddPOILayout = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int AddPOIPreviewLayout = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int AddPOIValidatePhotoLayout = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int AlertDialogLayout = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int ChooseCityHeaderLayout = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int ChooseCityItemListLayout = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int ChooseCityLayout = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int CityTrailHeaderLayout = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int CityTrailItemListLayout = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int CityTrailItemListPhotoLayout = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int CityTrailLayout = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int CityTrailLayoutDEV = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int com_facebook_friendpickerfragment = 2130903056;
			
			// aapt resource value: 0x7f030011
			public const int com_facebook_login_activity_layout = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int com_facebook_picker_activity_circle_row = 2130903058;
			
			// aapt resource value: 0x7f030013
			public const int com_facebook_picker_checkbox = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int com_facebook_picker_image = 2130903060;
			
			// aapt resource value: 0x7f030015
			public const int com_facebook_picker_list_row = 2130903061;
			
			// aapt resource value: 0x7f030016
			public const int com_facebook_picker_list_section_header = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int com_facebook_picker_search_box = 2130903063;
			
			// aapt resource value: 0x7f030018
			public const int com_facebook_picker_title_bar = 2130903064;
			
			// aapt resource value: 0x7f030019
			public const int com_facebook_picker_title_bar_stub = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int com_facebook_placepickerfragment = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public const int com_facebook_placepickerfragment_list_row = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public const int com_facebook_search_bar_layout = 2130903068;
			
			// aapt resource value: 0x7f03001d
			public const int com_facebook_tooltip_bubble = 2130903069;
			
			// aapt resource value: 0x7f03001e
			public const int com_facebook_usersettingsfragment = 2130903070;
			
			// aapt resource value: 0x7f03001f
			public const int CommunityRunDetailLayout = 2130903071;
			
			// aapt resource value: 0x7f030020
			public const int CommunityRunHomeLayout = 2130903072;
			
			// aapt resource value: 0x7f030021
			public const int CommunityRunLayout = 2130903073;
			
			// aapt resource value: 0x7f030022
			public const int CommunityRunListHeaderLayout = 2130903074;
			
			// aapt resource value: 0x7f030023
			public const int CommunityRunListItemLayout = 2130903075;
			
			// aapt resource value: 0x7f030024
			public const int CommunityRunListItemSectionLayout = 2130903076;
			
			// aapt resource value: 0x7f030025
			public const int CommunityRunListLayout = 2130903077;
			
			// aapt resource value: 0x7f030026
			public const int CommunityRunsListHeaderLayout = 2130903078;
			
			// aapt resource value: 0x7f030027
			public const int ContentLayout = 2130903079;
			
			// aapt resource value: 0x7f030028
			public const int CountDownLayout = 2130903080;
			
			// aapt resource value: 0x7f030029
			public const int CountryListItemLayout = 2130903081;
			
			// aapt resource value: 0x7f03002a
			public const int DEV_TEST = 2130903082;
			
			// aapt resource value: 0x7f03002b
			public const int DialogCommunityRunInfosLayout = 2130903083;

			
			// aapt resource value: 0x7f03002c
			public const int DialogCompleteRun = 2130903084;
			
			// aapt resource value: 0x7f03002d
			public const int DialogEditImageLayout = 2130903085;
			
			// aapt resource value: 0x7f03002e
			public const int DialogEditPositionLayout = 2130903086;
			
			// aapt resource value: 0x7f03002f
			public const int DialogFailLayout = 2130903087;
			
			// aapt resource value: 0x7f030030
			public const int DialogFilters = 2130903088;
			
			// aapt resource value: 0x7f030031
			public const int DialogLayout = 2130903089;
			
			// aapt resource value: 0x7f030032
			public const int DialogMapExplorerLayout = 2130903090;
			
			// aapt resource value: 0x7f030033
			public const int DialogNoGPS = 2130903091;
			
			// aapt resource value: 0x7f030034
			public const int DialogNotConnected = 2130903092;
			
			// aapt resource value: 0x7f030035
			public const int DialogPassword = 2130903093;
			
			// aapt resource value: 0x7f030036
			public const int DialogRankUpdated = 2130903094;
			
			// aapt resource value: 0x7f030037
			public const int DialogSpotProximityLayout = 2130903095;
			
			// aapt resource value: 0x7f030038
			public const int DialogSucessLayout = 2130903096;
			
			// aapt resource value: 0x7f030039
			public const int EditoLayout = 2130903097;
			
			// aapt resource value: 0x7f03003a
			public const int EditoSlideLayout = 2130903098;
			
			// aapt resource value: 0x7f03003b
			public const int EditoSlidesLayout = 2130903099;
			
			// aapt resource value: 0x7f03003c
			public const int EditoSlidesWelcome = 2130903100;
			
			// aapt resource value: 0x7f03003d
			public const int FiltersDialogItemListLayout = 2130903101;
			
			// aapt resource value: 0x7f03003e
			public const int HomeCommunityRunLayout = 2130903102;
			
			// aapt resource value: 0x7f03003f
			public const int HomeCoolAreaBisLayout = 2130903103;
			
			// aapt resource value: 0x7f030040
			public const int HomeCoolAreaLayout = 2130903104;
			
			// aapt resource value: 0x7f030041
			public const int HomeEditoItemLayout = 2130903105;
			
			// aapt resource value: 0x7f030042
			public const int HomeEditoLayout = 2130903106;
			
			// aapt resource value: 0x7f030043
			public const int HomeEditoSpotLayout = 2130903107;
			
			// aapt resource value: 0x7f030044
			public const int HomeEditoTrailLayout = 2130903108;
			
			// aapt resource value: 0x7f030045
			public const int HomeEventLayout = 2130903109;
			
			// aapt resource value: 0x7f030046
			public const int HomeHeaderLayout = 2130903110;
			
			// aapt resource value: 0x7f030047
			public const int HomeHighlightedCities = 2130903111;
			
			// aapt resource value: 0x7f030048
			public const int HomeLayout = 2130903112;
			
			// aapt resource value: 0x7f030049
			public const int HomeScoreLayout = 2130903113;
			
			// aapt resource value: 0x7f03004a
			public const int HomeSeparatorLayout = 2130903114;
			
			// aapt resource value: 0x7f03004b
			public const int HomeSuggestionLayout = 2130903115;
			
			// aapt resource value: 0x7f03004c
			public const int HomeTrailLayout = 2130903116;
			
			// aapt resource value: 0x7f03004d
			public const int ListItemLayout = 2130903117;
			
			// aapt resource value: 0x7f03004e
			public const int LoadingScreenLayout = 2130903118;
			
			// aapt resource value: 0x7f03004f
			public const int LockScreenLayout = 2130903119;
			
			// aapt resource value: 0x7f030050
			public const int Main = 2130903120;
			
			// aapt resource value: 0x7f030051
			public const int MapDetailLayout = 2130903121;
			
			// aapt resource value: 0x7f030052
			public const int MapExplorerLayout = 2130903122;
			
			// aapt resource value: 0x7f030053
			public const int MapInfoWindowLayout = 2130903123;
			
			// aapt resource value: 0x7f030054
			public const int MarkerTrailLayout = 2130903124;
			
			// aapt resource value: 0x7f030055
			public const int MenuBarDetailLayout = 2130903125;
			
			// aapt resource value: 0x7f030056
			public const int MenuBarLayout = 2130903126;
			
			// aapt resource value: 0x7f030057
			public const int MenuLayout = 2130903127;
			
			// aapt resource value: 0x7f030058
			public const int PauseLayout = 2130903128;
			
			// aapt resource value: 0x7f030059
			public const int ProductLayout = 2130903129;
			
			// aapt resource value: 0x7f03005a
			public const int ProfilActivitiesLayout = 2130903130;
			
			// aapt resource value: 0x7f03005b
			public const int ProfilLayout = 2130903131;
			
			// aapt resource value: 0x7f03005c
			public const int ProfilListActivityItem = 2130903132;
			
			// aapt resource value: 0x7f03005d
			public const int ProfilPointsLayout = 2130903133;
			
			// aapt resource value: 0x7f03005e
			public const int ProfilStatsLayout = 2130903134;
			
			// aapt resource value: 0x7f03005f
			public const int QuickNavLayout = 2130903135;
			
			// aapt resource value: 0x7f030060
			public const int Registration = 2130903136;
			
			// aapt resource value: 0x7f030061
			public const int RegistrationCreateAccount = 2130903137;
			
			// aapt resource value: 0x7f030062
			public const int RegistrationHome = 2130903138;
			
			// aapt resource value: 0x7f030063
			public const int RegistrationLogin = 2130903139;
			
			// aapt resource value: 0x7f030064
			public const int RegistrationMail = 2130903140;
			
			// aapt resource value: 0x7f030065
			public const int RegistrationMovescount = 2130903141;
			
			// aapt resource value: 0x7f030066
			public const int RegistrationNew = 2130903142;
			
			// aapt resource value: 0x7f030067
			public const int RegistrationSignUp = 2130903143;
			
			// aapt resource value: 0x7f030068
			public const int RegistrationThanks = 2130903144;
			
			// aapt resource value: 0x7f030069
			public const int ResetButtonLayout = 2130903145;
			
			// aapt resource value: 0x7f03006a
			public const int Run = 2130903146;
			
			// aapt resource value: 0x7f03006b
			public const int RunFeedbackLayout = 2130903147;
			
			// aapt resource value: 0x7f03006c
			public const int RunFooterLayout = 2130903148;
			
			// aapt resource value: 0x7f03006d
			public const int RunListLayout = 2130903149;
			
			// aapt resource value: 0x7f03006e
			public const int RunningOptions = 2130903150;
			
			// aapt resource value: 0x7f03006f
			public const int RunSpotsAroundItemLayout = 2130903151;
			
			// aapt resource value: 0x7f030070
			public const int RunSpotsAroundLayout = 2130903152;
			
			// aapt resource value: 0x7f030071
			public const int RunSpotsLayout = 2130903153;
			
			// aapt resource value: 0x7f030072
			public const int RunStatsLayout = 2130903154;
			
			// aapt resource value: 0x7f030073
			public const int CybebexMapLayout = 2130903155;
			
			// aapt resource value: 0x7f030074
			public const int ScreenEditoImage = 2130903156;
			
			// aapt resource value: 0x7f030075
			public const int ScreenEditoLink = 2130903157;
			
			// aapt resource value: 0x7f030076
			public const int ScreenEditoParagraph = 2130903158;
			
			// aapt resource value: 0x7f030077
			public const int ScreenEditoSubtitle = 2130903159;
			
			// aapt resource value: 0x7f030078
			public const int ScreenEditoTitle = 2130903160;
			
			// aapt resource value: 0x7f030079
			public const int separator = 2130903161;
			
			// aapt resource value: 0x7f03007a
			public const int SettingsButton = 2130903162;
			
			// aapt resource value: 0x7f03007b
			public const int SettingsHeaderCategoryList = 2130903163;
			
			// aapt resource value: 0x7f03007c
			public const int SettingsHeaderList = 2130903164;
			
			// aapt resource value: 0x7f03007d
			public const int SettingsHomeLayout = 2130903165;
			
			// aapt resource value: 0x7f03007e
			public const int SettingsItemList = 2130903166;
			
			// aapt resource value: 0x7f03007f
			public const int SettingsLayout = 2130903167;
			
			// aapt resource value: 0x7f030080
			public const int SettingsListCheckItem = 2130903168;
			
			// aapt resource value: 0x7f030081
			public const int SettingsListSelectItem = 2130903169;
			
			// aapt resource value: 0x7f030082
			public const int SettingsListSocialiItem = 2130903170;
			
			// aapt resource value: 0x7f030083
			public const int SettingsListSpinnerItem = 2130903171;
			
			// aapt resource value: 0x7f030084
			public const int SettingsProfileLayout = 2130903172;
			
			// aapt resource value: 0x7f030085
			public const int ShareDialogLayout = 2130903173;
			
			// aapt resource value: 0x7f030086
			public const int SliderUnlockLayout = 2130903174;
			
			// aapt resource value: 0x7f030087
			public const int SplashLayout = 2130903175;
			
			// aapt resource value: 0x7f030088
			public const int SpotDetailLayout = 2130903176;
			
			// aapt resource value: 0x7f030089
			public const int ViewPagerMediaLayout = 2130903177;
			
			// aapt resource value: 0x7f03008a
			public const int About = 2130903178;
			
			// aapt resource value: 0x7f03008b
			public const int AboutItem = 2130903179;
			
			// aapt resource value: 0x7f03008c
			public const int Cell_EditoImage = 2130903180;
			
			// aapt resource value: 0x7f03008d
			public const int Cell_EditoLink = 2130903181;
			
			// aapt resource value: 0x7f03008e
			public const int Cell_EditoParagraph = 2130903182;
			
			// aapt resource value: 0x7f03008f
			public const int Cell_EditoTitle = 2130903183;
			
			// aapt resource value: 0x7f030090
			public const int EditoSlide = 2130903184;
			
			// aapt resource value: 0x7f030091
			public const int EditoSlides = 2130903185;
			
			// aapt resource value: 0x7f030092
			public const int ListTitle = 2130903186;
			
			// aapt resource value: 0x7f030093
			public const int MainActivity = 2130903187;
			
			// aapt resource value: 0x7f030094
			public const int PausePopup = 2130903188;
			
			// aapt resource value: 0x7f030095
			public const int PopupCountDown = 2130903189;
			
			// aapt resource value: 0x7f030096
			public const int PopupLockScreen = 2130903190;
			
			// aapt resource value: 0x7f030097
			public const int Profil_Points = 2130903191;
			
			// aapt resource value: 0x7f030098
			public const int Profil_Stats = 2130903192;
			
			// aapt resource value: 0x7f030099
			public const int Registration_Create_Account = 2130903193;
			
			// aapt resource value: 0x7f03009a
			public const int RunFeedBackMainLayout = 2130903194;
			
			// aapt resource value: 0x7f03009b
			public const int RunningOptionsLayout = 2130903195;
			
			// aapt resource value: 0x7f03009c
			public const int SpotDetailScreen = 2130903196;
			
			// aapt resource value: 0x7f03009d
			public const int SpotListItem = 2130903197;
			
			// aapt resource value: 0x7f03009e
			public const int ThankYouScreen = 2130903198;
			
			// aapt resource value: 0x7f03009f
			public const int TrailMap = 2130903199;
			
			// aapt resource value: 0x7f0300a0
			public const int a_choose_city = 2130903200;
			
			// aapt resource value: 0x7f0300a1
			public const int a_city_trail = 2130903201;
			
			// aapt resource value: 0x7f0300a2
			public const int a_city_trail_list_head = 2130903202;
			
			// aapt resource value: 0x7f0300a3
			public const int add_poi = 2130903203;
			
			// aapt resource value: 0x7f0300a4
			public const int addpoi_image_dialog = 2130903204;
			
			// aapt resource value: 0x7f0300a5
			public const int addpoi_proximity_spots_dialog = 2130903205;
			
			// aapt resource value: 0x7f0300a6
			public const int addpoi_validate = 2130903206;
			
			// aapt resource value: 0x7f0300a7
			public const int cell_city_list = 2130903207;
			
			// aapt resource value: 0x7f0300a8
			public const int cell_filter = 2130903208;
			
			// aapt resource value: 0x7f0300a9
			public const int cell_runcitytrail = 2130903209;
			
			// aapt resource value: 0x7f0300aa
			public const int cell_setting = 2130903210;
			
			// aapt resource value: 0x7f0300ab
			public const int cell_setting_logout = 2130903211;
			
			// aapt resource value: 0x7f0300ac
			public const int cell_setting_profil = 2130903212;
			
			// aapt resource value: 0x7f0300ad
			public const int cell_setting_section = 2130903213;
			
			// aapt resource value: 0x7f0300ae
			public const int cell_setting_switch = 2130903214;
			
			// aapt resource value: 0x7f0300af
			public const int cell_setting_toggle = 2130903215;
			
			// aapt resource value: 0x7f0300b0
			public const int community_run_new_product = 2130903216;
			
			// aapt resource value: 0x7f0300b1
			public const int community_run_new_product_spinner_item = 2130903217;
			
			// aapt resource value: 0x7f0300b2
			public const int defaut_spinner_text = 2130903218;
			
			// aapt resource value: 0x7f0300b3
			public const int fragment_addpoi_describe = 2130903219;
			
			// aapt resource value: 0x7f0300b4
			public const int fragment_addpoi_editposition = 2130903220;
			
			// aapt resource value: 0x7f0300b5
			public const int fragment_addpoi_preview = 2130903221;
			
			// aapt resource value: 0x7f0300b6
			public const int fragment_home_v2 = 2130903222;
			
			// aapt resource value: 0x7f0300b7
			public const int fragment_settings = 2130903223;
			
			// aapt resource value: 0x7f0300b8
			public const int i_run_list_header = 2130903224;
			
			// aapt resource value: 0x7f0300b9
			public const int i_run_list_item = 2130903225;
			
			// aapt resource value: 0x7f0300ba
			public const int itinerary_marker = 2130903226;
			
			// aapt resource value: 0x7f0300bb
			public const int loadingscreen = 2130903227;
			
			// aapt resource value: 0x7f0300bc
			public const int map_filters = 2130903228;
			
			// aapt resource value: 0x7f0300bd
			public const int mapexpand_layout = 2130903229;
			
			// aapt resource value: 0x7f0300be
			public const int marker_view = 2130903230;
			
			// aapt resource value: 0x7f0300bf
			public const int menu_bar = 2130903231;
			
			// aapt resource value: 0x7f0300c0
			public const int menubar_detail_remove = 2130903232;
			
			// aapt resource value: 0x7f0300c1
			public const int page_community_run = 2130903233;
			
			// aapt resource value: 0x7f0300c2
			public const int page_community_run_detail = 2130903234;
			
			// aapt resource value: 0x7f0300c3
			public const int page_community_run_detail_header = 2130903235;
			
			// aapt resource value: 0x7f0300c4
			public const int page_community_run_header = 2130903236;
			
			// aapt resource value: 0x7f0300c5
			public const int point_feedback_transaction_separator = 2130903237;
			
			// aapt resource value: 0x7f0300c6
			public const int preloaderItem = 2130903238;
			
			// aapt resource value: 0x7f0300c7
			public const int profil_activities_cell = 2130903239;
			
			// aapt resource value: 0x7f0300c8
			public const int r_registration_home = 2130903240;
			
			// aapt resource value: 0x7f0300c9
			public const int registration_screen_sign_up = 2130903241;
			
			// aapt resource value: 0x7f0300ca
			public const int resetPreloaderItem = 2130903242;
			
			// aapt resource value: 0x7f0300cb
			public const int runzone_map = 2130903243;
			
			// aapt resource value: 0x7f0300cc
			public const int s_p_activities = 2130903244;
			
			// aapt resource value: 0x7f0300cd
			public const int sal_profil_fragment = 2130903245;
			
			// aapt resource value: 0x7f0300ce
			public const int screenAlertDialog = 2130903246;
			
			// aapt resource value: 0x7f0300cf
			public const int screenRankUpdatedDialog = 2130903247;
			
			// aapt resource value: 0x7f0300d0
			public const int screen_add_poi_choose_a_photo = 2130903248;
			
			// aapt resource value: 0x7f0300d1
			public const int screen_add_poi_type = 2130903249;
			
			// aapt resource value: 0x7f0300d2
			public const int screen_dialog_share = 2130903250;
			
			// aapt resource value: 0x7f0300d3
			public const int screen_edito = 2130903251;
			
			// aapt resource value: 0x7f0300d4
			public const int setting_home = 2130903252;
			
			// aapt resource value: 0x7f0300d5
			public const int splash = 2130903253;
			
			// aapt resource value: 0x7f0300d6
			public const int webview = 2130903254;
			
			// aapt resource value: 0x7f0300d7
			public const int welcome_popup = 2130903255;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class String {
			
			// aapt resource value: 0x7f07001b
			public const int ApplicationName = 2131165211;
			
			// aapt resource value: 0x7f07001a
			public const int Hello = 2131165210;

			
			// aapt resource value: 0x7f070039
			public const int app_id = 2131165241;
			
			// aapt resource value: 0x7f070038
			public const int app_name = 2131165240;
			
			// aapt resource value: 0x7f070015
			public const int auth_client_needs_enabling_title = 2131165205;
			
			// aapt resource value: 0x7f070016
			public const int auth_client_needs_installation_title = 2131165206;
			
			// aapt resource value: 0x7f070017
			public const int auth_client_needs_update_title = 2131165207;
			
			// aapt resource value: 0x7f070018
			public const int auth_client_play_services_err_notification_msg = 2131165208;
			
			// aapt resource value: 0x7f070019
			public const int auth_client_requested_by_msg = 2131165209;
			
			// aapt resource value: 0x7f070014
			public const int auth_client_using_bad_version_title = 2131165204;
			
			// aapt resource value: 0x7f07002b
			public const int com_facebook_choose_friends = 2131165227;
			
			// aapt resource value: 0x7f07001c
			public const int com_facebook_dialogloginactivity_ok_button = 2131165212;
			
			// aapt resource value: 0x7f07002f
			public const int com_facebook_internet_permission_error_message = 2131165231;
			
			// aapt resource value: 0x7f07002e
			public const int com_facebook_internet_permission_error_title = 2131165230;
			
			// aapt resource value: 0x7f07002d
			public const int com_facebook_loading = 2131165229;
			
			// aapt resource value: 0x7f070022
			public const int com_facebook_loginview_cancel_action = 2131165218;

			
			// aapt resource value: 0x7f07001e
			public const int com_facebook_loginview_log_in_button = 2131165214;
			
			// aapt resource value: 0x7f070021
			public const int com_facebook_loginview_log_out_action = 2131165217;
			
			// aapt resource value: 0x7f07001d
			public const int com_facebook_loginview_log_out_button = 2131165213;
			
			// aapt resource value: 0x7f07001f
			public const int com_facebook_loginview_logged_in_as = 2131165215;
			
			// aapt resource value: 0x7f070020
			public const int com_facebook_loginview_logged_in_using_facebook = 2131165216;
			
			// aapt resource value: 0x7f070023
			public const int com_facebook_logo_content_description = 2131165219;
			
			// aapt resource value: 0x7f07002c
			public const int com_facebook_nearby = 2131165228;
			
			// aapt resource value: 0x7f07002a
			public const int com_facebook_picker_done_button_text = 2131165226;
			
			// aapt resource value: 0x7f070028
			public const int com_facebook_placepicker_subtitle_catetory_only_format = 2131165224;
			
			// aapt resource value: 0x7f070027
			public const int com_facebook_placepicker_subtitle_format = 2131165223;
			
			// aapt resource value: 0x7f070029
			public const int com_facebook_placepicker_subtitle_were_here_only_format = 2131165225;
			
			// aapt resource value: 0x7f070032
			public const int com_facebook_requesterror_password_changed = 2131165234;
			
			// aapt resource value: 0x7f070034
			public const int com_facebook_requesterror_permissions = 2131165236;
			
			// aapt resource value: 0x7f070033
			public const int com_facebook_requesterror_reconnect = 2131165235;
			
			// aapt resource value: 0x7f070031
			public const int com_facebook_requesterror_relogin = 2131165233;
			
			// aapt resource value: 0x7f070030
			public const int com_facebook_requesterror_web_login = 2131165232;
			
			// aapt resource value: 0x7f070035
			public const int com_facebook_tooltip_default = 2131165237;
			
			// aapt resource value: 0x7f070024
			public const int com_facebook_usersettingsfragment_log_in_button = 2131165220;
			
			// aapt resource value: 0x7f070025
			public const int com_facebook_usersettingsfragment_logged_in = 2131165221;
			
			// aapt resource value: 0x7f070026
			public const int com_facebook_usersettingsfragment_not_logged_in = 2131165222;
			
			// aapt resource value: 0x7f070006
			public const int common_google_play_services_enable_button = 2131165190;
			
			// aapt resource value: 0x7f070005
			public const int common_google_play_services_enable_text = 2131165189;
			
			// aapt resource value: 0x7f070004
			public const int common_google_play_services_enable_title = 2131165188;
			
			// aapt resource value: 0x7f070003
			public const int common_google_play_services_install_button = 2131165187;
			
			// aapt resource value: 0x7f070001
			public const int common_google_play_services_install_text_phone = 2131165185;
			
			// aapt resource value: 0x7f070002
			public const int common_google_play_services_install_text_tablet = 2131165186;
			
			// aapt resource value: 0x7f070000
			public const int common_google_play_services_install_title = 2131165184;
			
			// aapt resource value: 0x7f07000c
			public const int common_google_play_services_invalid_account_text = 2131165196;
			
			// aapt resource value: 0x7f07000b
			public const int common_google_play_services_invalid_account_title = 2131165195;
			
			// aapt resource value: 0x7f07000a
			public const int common_google_play_services_network_error_text = 2131165194;
			
			// aapt resource value: 0x7f070009
			public const int common_google_play_services_network_error_title = 2131165193;
			
			// aapt resource value: 0x7f07000d
			public const int common_google_play_services_unknown_issue = 2131165197;
			
			// aapt resource value: 0x7f070010
			public const int common_google_play_services_unsupported_date_text = 2131165200;
			
			// aapt resource value: 0x7f07000f
			public const int common_google_play_services_unsupported_text = 2131165199;
			
			// aapt resource value: 0x7f07000e
			public const int common_google_play_services_unsupported_title = 2131165198;
			
			// aapt resource value: 0x7f070011
			public const int common_google_play_services_update_button = 2131165201;
			
			// aapt resource value: 0x7f070008
			public const int common_google_play_services_update_text = 2131165192;

			
			// aapt resource value: 0x7f070007
			public const int common_google_play_services_update_title = 2131165191;
			
			// aapt resource value: 0x7f070012
			public const int common_signin_button_text = 2131165202;
			
			// aapt resource value: 0x7f070013
			public const int common_signin_button_text_long = 2131165203;
			
			// aapt resource value: 0x7f070036
			public const int ga_trackingId = 2131165238;
			
			// aapt resource value: 0x7f070037
			public const int hello = 2131165239;
			
			// aapt resource value: 0x7f07003a
			public const int FBId = 2131165242;
			
			// aapt resource value: 0x7f07003b
			public const int fb_new_app_id = 2131165243;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public partial class Style {
			
			// aapt resource value: 0x7f0a0003
			public const int CustomDialog = 2131361795;
			
			// aapt resource value: 0x7f0a0004
			public const int DialogNoAnimation = 2131361796;

			
			// aapt resource value: 0x7f0a0000
			public const int com_facebook_loginview_default_style = 2131361792;
			
			// aapt resource value: 0x7f0a0001
			public const int com_facebook_loginview_silver_style = 2131361793;
			
			// aapt resource value: 0x7f0a0005
			public const int myBackgroundStyle = 2131361797;

			
			// aapt resource value: 0x7f0a0002
			public const int tooltip_bubble_text = 2131361794;
			
			// aapt resource value: 0x7f0a0006
			public const int CybebexDialogTransparent = 2131361798;
			
			// aapt resource value: 0x7f0a0007
			public const int FullscreenDialog = 2131361799;
			
			// aapt resource value: 0x7f0a0008
			public const int MapExplorer = 2131361800;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public partial class Styleable {
			
			public static int[] AdsAttrs = new int[] {
					2130771968,
					2130771969};

			public const int AdsAttrs_adSize = 0;
			
			public const int AdsAttrs_adUnitId = 1;
			
			public static int[] MapAttrs = new int[] {
					2130771970,
					2130771971,
					2130771972,
					2130771973,
					2130771974,
					2130771975,
					2130771976,
					2130771977,
					2130771978,
					2130771979,
					2130771980,
					2130771981,
					2130771982,
					2130771983};

			public const int MapAttrs_cameraBearing = 1;
			
			public const int MapAttrs_cameraTargetLat = 2;
			
			public const int MapAttrs_cameraTargetLng = 3;
			
			public const int MapAttrs_cameraTilt = 4;
			
			public const int MapAttrs_cameraZoom = 5;
			
			public const int MapAttrs_mapType = 0;
			
			public const int MapAttrs_uiCompass = 6;
			
			public const int MapAttrs_uiRotateGestures = 7;
			
			public const int MapAttrs_uiScrollGestures = 8;
			
			public const int MapAttrs_uiTiltGestures = 9;
			
			public const int MapAttrs_uiZoomControls = 10;
			
			public const int MapAttrs_uiZoomGestures = 11;
			
			public const int MapAttrs_useViewLifecycle = 12;
			
			public const int MapAttrs_zOrderOnTop = 13;
			
			public static int[] com_facebook_friend_picker_fragment = new int[] {
					2130771991};

			public const int com_facebook_friend_picker_fragment_multi_select = 0;
			
			public static int[] com_facebook_login_view = new int[] {
					2130771996,
					2130771997,
					2130771998,
					2130771999};

			public const int com_facebook_login_view_confirm_logout = 0;
			
			public const int com_facebook_login_view_fetch_user_info = 1;
			
			public const int com_facebook_login_view_login_text = 2;
			
			public const int com_facebook_login_view_logout_text = 3;
			
			public static int[] com_facebook_picker_fragment = new int[] {
					2130771984,
					2130771985,
					2130771986,
					2130771987,
					2130771988,
					2130771989,
					2130771990};

			public const int com_facebook_picker_fragment_done_button_background = 6;
			
			public const int com_facebook_picker_fragment_done_button_text = 4;
			
			public const int com_facebook_picker_fragment_extra_fields = 1;
			
			public const int com_facebook_picker_fragment_show_pictures = 0;
			
			public const int com_facebook_picker_fragment_show_title_bar = 2;
			
			public const int com_facebook_picker_fragment_title_bar_background = 5;
			
			public const int com_facebook_picker_fragment_title_text = 3;
			
			public static int[] com_facebook_place_picker_fragment = new int[] {
					2130771992,
					2130771993,
					2130771994,
					2130771995};

			public const int com_facebook_place_picker_fragment_radius_in_meters = 0;
			
			public const int com_facebook_place_picker_fragment_results_limit = 1;
			
			public const int com_facebook_place_picker_fragment_search_text = 2;
			
			public const int com_facebook_place_picker_fragment_show_search_box = 3;
			
			public static int[] com_facebook_profile_picture_view = new int[] {
					2130772000,
					2130772001};

			public const int com_facebook_profile_picture_view_is_cropped = 1;
			
			public const int com_facebook_profile_picture_view_preset_size = 0;
			
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
	}
}
#pragma warning restore 1591
