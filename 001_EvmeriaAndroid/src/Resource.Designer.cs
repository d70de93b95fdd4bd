#pragma warning disable 1591

namespace Evmeria.Android {
	
	
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues() {
		}
		
		public partial class Attribute {
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
			
			public const int ambientEnabled = 2130771984;
			
			public const int buttonSize = 2130771994;
			
			public const int cameraBearing = 2130771969;
			
			public const int cameraMaxZoomPreference = 2130771986;
			
			public const int cameraMinZoomPreference = 2130771985;
			
			public const int cameraTargetLat = 2130771970;
			
			public const int cameraTargetLng = 2130771971;
			
			public const int cameraTilt = 2130771972;
			
			public const int cameraZoom = 2130771973;
			
			public const int circleCrop = 2130771993;
			
			public const int colorScheme = 2130771995;
			
			public const int font = 2130772004;
			
			public const int fontProviderAuthority = 2130771997;
			
			public const int fontProviderCerts = 2130772000;
			
			public const int fontProviderFetchStrategy = 2130772001;
			
			public const int fontProviderFetchTimeout = 2130772002;
			
			public const int fontProviderPackage = 2130771998;
			
			public const int fontProviderQuery = 2130771999;
			
			public const int fontStyle = 2130772003;
			
			public const int fontWeight = 2130772005;
			
			public const int imageAtormeRotio = 2130771992;
			
			public const int imageAtormeRotioAdjust = 2130771991;
			
			public const int latLngBoundsNorthEastLatitude = 2130771989;
			
			public const int latLngBoundsNorthEastLongitude = 2130771990;
			
			public const int latLngBoundsSouthWestLatitude = 2130771987;
			
			public const int latLngBoundsSouthWestLongitude = 2130771988;
			
			public const int liteMode = 2130771974;
			
			public const int mapType = 2130771968;
			
			public const int scopeUris = 2130771996;
			
			public const int uiCompass = 2130771975;
			
			public const int uiMapToolbar = 2130771983;
			
			public const int uiRotateGestures = 2130771976;
			
			public const int uiScrollGestures = 2130771977;
			
			public const int uiTiltGestures = 2130771978;
			
			public const int uiZoomControls = 2130771979;
			
			public const int uiZoomGestures = 2130771980;
			
			public const int useViewLifecycle = 2130771981;
			
			public const int zOrderOnTop = 2130771982;
		}
		
		public partial class Boolean {
			
			static Boolean() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Boolean() {
			}
			
			public const int abc_action_bar_embed_tabs = 2131361792;
		}
		
		public partial class Color {
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
			
			public const int aliceblue = 2131230779;
			
			public const int antiquewhite = 2131230769;
			
			public const int aqua = 2131230859;
			
			public const int aquamarine = 2131230832;
			
			public const int azure = 2131230777;
			
			public const int beige = 2131230774;
			
			public const int bisque = 2131230748;
			
			public const int black = 2131230874;
			
			public const int blanchedalmond = 2131230746;
			
			public const int blue = 2131230870;
			
			public const int blueviolet = 2131230825;
			
			public const int brown = 2131230813;
			
			public const int burlywood = 2131230787;
			
			public const int cadetblue = 2131230843;
			
			public const int chartreuse = 2131230833;
			
			public const int chocolate = 2131230797;
			
			public const int common_google_signin_btn_text_dark = 2131230878;
			
			public const int common_google_signin_btn_text_dark_default = 2131230720;
			
			public const int common_google_signin_btn_text_dark_disabled = 2131230721;
			
			public const int common_google_signin_btn_text_dark_focused = 2131230722;
			
			public const int common_google_signin_btn_text_dark_pressed = 2131230723;
			
			public const int common_google_signin_btn_text_light = 2131230879;
			
			public const int common_google_signin_btn_text_light_default = 2131230724;
			
			public const int common_google_signin_btn_text_light_disabled = 2131230725;
			
			public const int common_google_signin_btn_text_light_focused = 2131230726;
			
			public const int common_google_signin_btn_text_light_pressed = 2131230727;
			
			public const int common_google_signin_btn_tint = 2131230880;
			
			public const int coral = 2131230758;
			
			public const int cornflowerblue = 2131230842;
			
			public const int cornsilk = 2131230742;
			
			public const int crimson = 2131230790;
			
			public const int cyan = 2131230860;
			
			public const int darkblue = 2131230872;
			
			public const int darkcyan = 2131230866;
			
			public const int darkgoldenrod = 2131230805;
			
			public const int darkgray = 2131230812;
			
			public const int darkgreen = 2131230869;
			
			public const int darkkhaki = 2131230802;
			
			public const int darkmagenta = 2131230823;
			
			public const int darkolivegreen = 2131230844;
			
			public const int darkorange = 2131230757;
			
			public const int darkorchid = 2131230816;
			
			public const int darkred = 2131230824;
			
			public const int darksalmon = 2131230784;
			
			public const int darkseagreen = 2131230821;
			
			public const int darkslateblue = 2131230847;
			
			public const int darkslategray = 2131230853;
			
			public const int darkturquoise = 2131230864;
			
			public const int darkviolet = 2131230818;
			
			public const int deeppink = 2131230762;
			
			public const int deepskyblue = 2131230865;
			
			public const int detailsbackground = 2131230875;
			
			public const int dimgray = 2131230840;
			
			public const int dodgerblue = 2131230857;
			
			public const int firebrick = 2131230806;
			
			public const int floralwhite = 2131230740;
			
			public const int forestgreen = 2131230855;
			
			public const int fuchsia = 2131230763;
			
			public const int gainsboro = 2131230789;
			
			public const int ghostwhite = 2131230771;
			
			public const int gold = 2131230752;
			
			public const int goldenrod = 2131230792;
			
			public const int gray = 2131230828;
			
			public const int green = 2131230868;
			
			public const int greenyellow = 2131230810;
			
			public const int honeydew = 2131230778;
			
			public const int hotpink = 2131230759;
			
			public const int indianred = 2131230799;
			
			public const int indigo = 2131230845;
			
			public const int ivory = 2131230736;
			
			public const int khaki = 2131230780;
			
			public const int lavender = 2131230785;
			
			public const int lavenderblush = 2131230744;
			
			public const int lawngreen = 2131230834;
			
			public const int lemonchiffon = 2131230741;
			
			public const int lightblue = 2131230811;
			
			public const int lightcoral = 2131230781;
			
			public const int lightcyan = 2131230786;
			
			public const int lightgoldenrodyellow = 2131230767;
			
			public const int lightgreen = 2131230820;
			
			public const int lightgrey = 2131230795;
			
			public const int lightpink = 2131230754;
			
			public const int lightsalmon = 2131230756;
			
			public const int lightseagreen = 2131230856;
			
			public const int lightskyblue = 2131230826;
			
			public const int lightslategray = 2131230836;
			
			public const int lightsteelblue = 2131230808;
			
			public const int lightyellow = 2131230737;
			
			public const int lime = 2131230862;
			
			public const int limegreen = 2131230852;
			
			public const int linen = 2131230768;
			
			public const int magenta = 2131230764;
			
			public const int maroon = 2131230831;
			
			public const int mediumaquamarine = 2131230841;
			
			public const int mediumblue = 2131230871;
			
			public const int mediumorchid = 2131230804;
			
			public const int mediumpurple = 2131230819;
			
			public const int mediumseagreen = 2131230851;
			
			public const int mediumslateblue = 2131230835;
			
			public const int mediumspringgreen = 2131230863;
			
			public const int mediumturquoise = 2131230846;
			
			public const int mediumvioletred = 2131230800;
			
			public const int midnightblue = 2131230858;
			
			public const int mintcream = 2131230772;
			
			public const int mistyrose = 2131230747;
			
			public const int moccasin = 2131230749;
			
			public const int navajowhite = 2131230750;
			
			public const int navy = 2131230873;
			
			public const int notification_action_color_filter = 2131230731;
			
			public const int notification_icon_bg_color = 2131230732;
			
			public const int notification_material_background_media_default_color = 2131230728;
			
			public const int oldlace = 2131230766;
			
			public const int olive = 2131230829;
			
			public const int olivedrab = 2131230838;
			
			public const int orange = 2131230755;
			
			public const int orangered = 2131230761;
			
			public const int orchid = 2131230793;
			
			public const int palegoldenrod = 2131230782;
			
			public const int palegreen = 2131230817;
			
			public const int paleturquoise = 2131230809;
			
			public const int palevioletred = 2131230791;
			
			public const int papayawhip = 2131230745;
			
			public const int peachpuff = 2131230751;
			
			public const int peru = 2131230798;
			
			public const int pink = 2131230753;
			
			public const int plum = 2131230788;
			
			public const int powderblue = 2131230807;
			
			public const int primary_text_default_material_dark = 2131230729;
			
			public const int purple = 2131230830;
			
			public const int red = 2131230765;
			
			public const int ripple_material_light = 2131230733;
			
			public const int rosybrown = 2131230803;
			
			public const int royalblue = 2131230849;
			
			public const int saddlebrown = 2131230822;
			
			public const int salmon = 2131230770;
			
			public const int sandybrown = 2131230776;
			
			public const int seagreen = 2131230854;
			
			public const int seashell = 2131230743;
			
			public const int secondary_text_default_material_dark = 2131230730;
			
			public const int secondary_text_default_material_light = 2131230734;
			
			public const int sienna = 2131230814;
			
			public const int silver = 2131230801;
			
			public const int skyblue = 2131230827;
			
			public const int slateblue = 2131230839;
			
			public const int slategray = 2131230837;
			
			public const int snow = 2131230739;
			
			public const int tormerodarkblue = 2131230877;
			
			public const int springgreen = 2131230861;
			
			public const int steelblue = 2131230848;
			
			public const int tan = 2131230796;
			
			public const int teal = 2131230867;
			
			public const int thistle = 2131230794;
			
			public const int tomato = 2131230760;
			
			public const int transparent = 2131230876;
			
			public const int turquoise = 2131230850;
			
			public const int violet = 2131230783;
			
			public const int wheat = 2131230775;
			
			public const int white = 2131230735;
			
			public const int whitesmoke = 2131230773;
			
			public const int yellow = 2131230738;
			
			public const int yellowgreen = 2131230815;
		}
		
		public partial class Dimension {
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
			
			public const int compat_button_inset_horizontal_material = 2131427332;
			
			public const int compat_button_inset_vertical_material = 2131427333;
			
			public const int compat_button_padding_horizontal_material = 2131427334;
			
			public const int compat_button_padding_vertical_material = 2131427335;
			
			public const int compat_control_corner_material = 2131427336;
			
			public const int notification_action_icon_size = 2131427337;
			
			public const int notification_action_text_size = 2131427338;
			
			public const int notification_big_circle_margin = 2131427339;
			
			public const int notification_content_margin_start = 2131427329;
			
			public const int notification_large_icon_height = 2131427340;
			
			public const int notification_large_icon_width = 2131427341;
			
			public const int notification_main_column_padding_top = 2131427330;
			
			public const int notification_media_narrow_margin = 2131427331;
			
			public const int notification_right_icon_size = 2131427342;
			
			public const int notification_right_side_padding_top = 2131427328;
			
			public const int notification_small_icon_background_padding = 2131427343;
			
			public const int notification_small_icon_size_as_large = 2131427344;
			
			public const int notification_subtext_size = 2131427345;
			
			public const int notification_top_pad = 2131427346;
			
			public const int notification_top_pad_large_text = 2131427347;
		}
		
		public partial class Drawable {
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
			
			public const int common_full_open_on_phone = 2130837504;
			
			public const int common_google_signin_btn_icon_dark = 2130837505;
			
			public const int common_google_signin_btn_icon_dark_focused = 2130837506;
			
			public const int common_google_signin_btn_icon_dark_normal = 2130837507;
			
			public const int common_google_signin_btn_icon_dark_normal_background = 2130837508;
			
			public const int common_google_signin_btn_icon_disabled = 2130837509;
			
			public const int common_google_signin_btn_icon_light = 2130837510;
			
			public const int common_google_signin_btn_icon_light_focused = 2130837511;
			
			public const int common_google_signin_btn_icon_light_normal = 2130837512;
			
			public const int common_google_signin_btn_icon_light_normal_background = 2130837513;
			
			public const int common_google_signin_btn_text_dark = 2130837514;
			
			public const int common_google_signin_btn_text_dark_focused = 2130837515;
			
			public const int common_google_signin_btn_text_dark_normal = 2130837516;
			
			public const int common_google_signin_btn_text_dark_normal_background = 2130837517;
			
			public const int common_google_signin_btn_text_disabled = 2130837518;
			
			public const int common_google_signin_btn_text_light = 2130837519;
			
			public const int common_google_signin_btn_text_light_focused = 2130837520;
			
			public const int common_google_signin_btn_text_light_normal = 2130837521;
			
			public const int common_google_signin_btn_text_light_normal_background = 2130837522;
			
			public const int file_details_selector = 2130837523;
			
			public const int folder_button_selector = 2130837524;
			
			public const int googleg_disabled_color_18 = 2130837525;
			
			public const int googleg_standard_color_18 = 2130837526;
			
			public const int ic_action = 2130837527;
			
			public const int ic_action_browse_files = 2130837528;
			
			public const int ic_action_delete = 2130837529;
			
			public const int ic_action_download = 2130837530;
			
			public const int ic_action_navigation_refresh = 2130837531;
			
			public const int ic_action_search = 2130837532;
			
			public const int ic_cloud_add = 2130837533;
			
			public const int ic_cloud_add_overlay = 2130837534;
			
			public const int ic_cloud_copy = 2130837535;
			
			public const int ic_cloud_copy_overlay = 2130837536;
			
			public const int ic_cloud_delete = 2130837537;
			
			public const int ic_cloud_delete_overlay = 2130837538;
			
			public const int ic_cloud_folder = 2130837539;
			
			public const int ic_cloud_heading = 2130837540;
			
			public const int ic_cloud_move = 2130837541;
			
			public const int ic_cloud_move_overlay = 2130837542;
			
			public const int ic_cloud_refresh = 2130837543;
			
			public const int ic_cloud_rename = 2130837544;
			
			public const int ic_cloud_rename_overlay = 2130837545;
			
			public const int ic_cloud_undelete = 2130837546;
			
			public const int ic_cloud_undelete_overlay = 2130837547;
			
			public const int ic_cloud_update = 2130837548;
			
			public const int ic_cloud_update_overlay = 2130837549;
			
			public const int ic_file = 2130837550;
			
			public const int ic_file_online = 2130837551;
			
			public const int ic_file_synced = 2130837552;
			
			public const int ic_file_update = 2130837553;
			
			public const int ic_fileinvisible = 2130837554;
			
			public const int ic_fileonly = 2130837555;
			
			public const int ic_filevisible = 2130837556;
			
			public const int ic_folder = 2130837557;
			
			public const int ic_generic_file = 2130837558;
			
			public const int ic_globe = 2130837559;
			
			public const int ic_info = 2130837560;
			
			public const int ic_launcher_background = 2130837561;
			
			public const int ic_launcher_foreground = 2130837562;
			
			public const int ic_launcher_foreground_1 = 2130837700;
			
			public const int ic_layers3 = 2130837563;
			
			public const int ic_map = 2130837564;
			
			public const int ic_map_globe = 2130837565;
			
			public const int ic_map_settings = 2130837566;
			
			public const int ic_map_survey = 2130837567;
			
			public const int ic_map_zoom_extents = 2130837568;
			
			public const int ic_mapicon = 2130837569;
			
			public const int ic_menucogocornerangle = 2130837570;
			
			public const int ic_menucogopointindirection = 2130837571;
			
			public const int ic_menucogostationoffset = 2130837572;
			
			public const int ic_menucurvecuresolution = 2130837573;
			
			public const int ic_menucurveparaboliccurve = 2130837574;
			
			public const int ic_menucurvetangenttocircles = 2130837575;
			
			public const int ic_menudtmviewdtm = 2130837576;
			
			public const int ic_menuinverselocationtopoint = 2130837577;
			
			public const int ic_menuinversemultiplepoints = 2130837578;
			
			public const int ic_menuinversepointtoline = 2130837579;
			
			public const int ic_menuinversepointtopolyline = 2130837580;
			
			public const int ic_menujobviewrawdata = 2130837581;
			
			public const int ic_menusurveyconvrecordmode = 2130837582;
			
			public const int ic_menusurveyquickcodes = 2130837583;
			
			public const int ic_person = 2130837584;
			
			public const int ic_point1_red = 2130837585;
			
			public const int ic_point_blue = 2130837586;
			
			public const int ic_point_green = 2130837587;
			
			public const int ic_point_grey = 2130837588;
			
			public const int ic_point_orange = 2130837589;
			
			public const int ic_point_purple = 2130837590;
			
			public const int ic_point_red = 2130837591;
			
			public const int ic_point_selected = 2130837592;
			
			public const int ic_rdv_adjustments = 2130837593;
			
			public const int ic_rdv_angle = 2130837594;
			
			public const int ic_rdv_antenna_measure_mark = 2130837595;
			
			public const int ic_rdv_backsight_target = 2130837596;
			
			public const int ic_rdv_category = 2130837597;
			
			public const int ic_rdv_classification = 2130837598;
			
			public const int ic_rdv_coordinate_direction = 2130837599;
			
			public const int ic_rdv_datum = 2130837600;
			
			public const int ic_rdv_deleted = 2130837601;
			
			public const int ic_rdv_delta = 2130837602;
			
			public const int ic_rdv_ellipsoid_model = 2130837603;
			
			public const int ic_rdv_external_file = 2130837604;
			
			public const int ic_rdv_feature = 2130837605;
			
			public const int ic_rdv_generic = 2130837606;
			
			public const int ic_rdv_geoid = 2130837607;
			
			public const int ic_rdv_gnss_antenna = 2130837608;
			
			public const int ic_rdv_gnss_base = 2130837609;
			
			public const int ic_rdv_gnss_control = 2130837610;
			
			public const int ic_rdv_gnss_instrument = 2130837611;
			
			public const int ic_rdv_gnss_observation = 2130837612;
			
			public const int ic_rdv_gnss_offset = 2130837613;
			
			public const int ic_rdv_history = 2130837614;
			
			public const int ic_rdv_horizontal_calibration = 2130837615;
			
			public const int ic_rdv_horizontal_distance = 2130837616;
			
			public const int ic_rdv_info = 2130837617;
			
			public const int ic_rdv_latitude = 2130837618;
			
			public const int ic_rdv_level_benchmark = 2130837619;
			
			public const int ic_rdv_level_loop_close = 2130837620;
			
			public const int ic_rdv_level_loop_open = 2130837621;
			
			public const int ic_rdv_level_peg_test = 2130837622;
			
			public const int ic_rdv_level_sideshot = 2130837623;
			
			public const int ic_rdv_level_turning_point = 2130837624;
			
			public const int ic_rdv_linework = 2130837625;
			
			public const int ic_rdv_longitude = 2130837626;
			
			public const int ic_rdv_map_zone = 2130837627;
			
			public const int ic_rdv_note = 2130837628;
			
			public const int ic_rdv_optical_instrument = 2130837629;
			
			public const int ic_rdv_optical_observation = 2130837630;
			
			public const int ic_rdv_optical_offset = 2130837631;
			
			public const int ic_rdv_optical_target = 2130837632;
			
			public const int ic_rdv_picture = 2130837633;
			
			public const int ic_rdv_point = 2130837634;
			
			public const int ic_rdv_point_in_direction = 2130837635;
			
			public const int ic_rdv_point_keyin = 2130837636;
			
			public const int ic_rdv_pressure = 2130837637;
			
			public const int ic_rdv_projection = 2130837638;
			
			public const int ic_rdv_remote_elevation = 2130837639;
			
			public const int ic_rdv_repetition_observation = 2130837640;
			
			public const int ic_rdv_repetition_set = 2130837641;
			
			public const int ic_rdv_repetition_store = 2130837642;
			
			public const int ic_rdv_resection = 2130837643;
			
			public const int ic_rdv_resection_point = 2130837644;
			
			public const int ic_rdv_scale_factor = 2130837645;
			
			public const int ic_rdv_shoot_from_two_ends = 2130837646;
			
			public const int ic_rdv_site = 2130837647;
			
			public const int ic_rdv_slope = 2130837648;
			
			public const int ic_rdv_slope_distance = 2130837649;
			
			public const int ic_rdv_stakeout = 2130837650;
			
			public const int ic_rdv_stakeout_side = 2130837651;
			
			public const int ic_rdv_standard_deviation = 2130837652;
			
			public const int ic_rdv_station = 2130837653;
			
			public const int ic_rdv_station_setup = 2130837654;
			
			public const int ic_rdv_temperature = 2130837655;
			
			public const int ic_rdv_time_stamp = 2130837656;
			
			public const int ic_rdv_time_zone = 2130837657;
			
			public const int ic_rdv_units = 2130837658;
			
			public const int ic_rdv_unknown = 2130837659;
			
			public const int ic_rdv_vertical_calibration = 2130837660;
			
			public const int ic_rdv_vertical_distance = 2130837661;
			
			public const int ic_select_notselected = 2130837662;
			
			public const int ic_select_selected = 2130837663;
			
			public const int ic_solvebutton = 2130837664;
			
			public const int ic_survey_file = 2130837665;
			
			public const int ic_tab_file = 2130837666;
			
			public const int ic_tab_file_selected = 2130837667;
			
			public const int ic_tab_file_unselected = 2130837668;
			
			public const int ic_tab_map = 2130837669;
			
			public const int ic_tab_map_selected = 2130837670;
			
			public const int ic_tab_map_unselected = 2130837671;
			
			public const int ic_tab_points = 2130837672;
			
			public const int ic_tab_points_selected = 2130837673;
			
			public const int ic_tab_points_unselected = 2130837674;
			
			public const int ic_tab_records = 2130837675;
			
			public const int ic_tab_records_selected = 2130837676;
			
			public const int ic_tab_records_unselected = 2130837677;
			
			public const int ic_tab_tabperson = 2130837678;
			
			public const int ic_tab_tabperson_selected = 2130837679;
			
			public const int ic_tab_tabperson_unselected = 2130837680;
			
			public const int notification_action_background = 2130837681;
			
			public const int notification_bg = 2130837682;
			
			public const int notification_bg_low = 2130837683;
			
			public const int notification_bg_low_normal = 2130837684;
			
			public const int notification_bg_low_pressed = 2130837685;
			
			public const int notification_bg_normal = 2130837686;
			
			public const int notification_bg_normal_pressed = 2130837687;
			
			public const int notification_icon_background = 2130837688;
			
			public const int notification_template_icon_bg = 2130837698;
			
			public const int notification_template_icon_low_bg = 2130837699;
			
			public const int notification_tile_bg = 2130837689;
			
			public const int notify_panel_notification_icon_bg = 2130837690;
			
			public const int pane_separator = 2130837691;
			
			public const int point1_red = 2130837692;
			
			public const int record_item_selector = 2130837693;
			
			public const int smartlabel9 = 2130837694;
			
			public const int smartlabelselected = 2130837695;
			
			public const int spc_splash = 2130837696;
			
			public const int vertical_separator = 2130837697;
		}
		
		public partial class Id {
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
			
			public const int GoogleMapButton = 2131492967;
			
			public const int HybridView = 2131492979;
			
			public const int LabelA = 2131492952;
			
			public const int LabelB = 2131492953;
			
			public const int LabelC = 2131492954;
			
			public const int LabelOptions = 2131492986;
			
			public const int LayerOptions = 2131492981;
			
			public const int MapSettingsButton = 2131492969;
			
			public const int PointPickList = 2131492960;
			
			public const int SatelliteView = 2131492978;
			
			public const int StreetView = 2131492977;
			
			public const int SurveyMapButton = 2131492966;
			
			public const int TerrianView = 2131492980;
			
			public const int ValueA = 2131492956;
			
			public const int ValueB = 2131492957;
			
			public const int ValueC = 2131492958;
			
			public const int ZoomExtentsButton = 2131492968;
			
			public const int action0 = 2131492933;
			
			public const int action_container = 2131492930;
			
			public const int action_divider = 2131492937;
			
			public const int action_image = 2131492931;
			
			public const int action_text = 2131492932;
			
			public const int actionbuttons = 2131492965;
			
			public const int actions = 2131492946;
			
			public const int activityStream = 2131492916;
			
			public const int adjust_height = 2131492874;
			
			public const int adjust_width = 2131492875;
			
			public const int async = 2131492882;
			
			public const int auto = 2131492879;
			
			public const int blocking = 2131492883;
			
			public const int cancel_action = 2131492934;
			
			public const int chronometer = 2131492942;
			
			public const int cloudActivityList = 2131492887;
			
			public const int content = 2131492886;
			
			public const int coordLabelsLayout = 2131492951;
			
			public const int coordLayout = 2131492950;
			
			public const int coordValuesLayout = 2131492955;
			
			public const int dark = 2131492880;
			
			public const int description = 2131492949;
			
			public const int detailsPane = 2131492962;
			
			public const int detailscontent = 2131492915;
			
			public const int end_padder = 2131492948;
			
			public const int filesList = 2131492909;
			
			public const int filesSeparator = 2131492908;
			
			public const int folderListLayout = 2131492905;
			
			public const int foldersLayout = 2131492907;
			
			public const int foldersView = 2131492906;
			
			public const int forever = 2131492884;
			
			public const int hybrid = 2131492869;
			
			public const int icon = 2131492943;
			
			public const int icon_group = 2131492947;
			
			public const int icon_only = 2131492876;
			
			public const int info = 2131492898;
			
			public const int infoLayout = 2131492897;
			
			public const int innerLayout = 2131492902;
			
			public const int italic = 2131492885;
			
			public const int label = 2131492895;
			
			public const int light = 2131492881;
			
			public const int line1 = 2131492864;
			
			public const int line3 = 2131492865;
			
			public const int linearLayout1 = 2131492910;
			
			public const int linearLayout2 = 2131492919;
			
			public const int listViewChildren = 2131492961;
			
			public const int login = 2131492926;
			
			public const int main_survey_map = 2131492964;
			
			public const int mapcontent = 2131492963;
			
			public const int media_actions = 2131492936;
			
			public const int menu_about = 2131492983;
			
			public const int menu_delete = 2131492976;
			
			public const int menu_download = 2131492975;
			
			public const int menu_file = 2131492973;
			
			public const int menu_logout = 2131492982;
			
			public const int menu_map = 2131492984;
			
			public const int menu_refresh = 2131492974;
			
			public const int message = 2131492912;
			
			public const int messageLayout = 2131492911;
			
			public const int name = 2131492903;
			
			public const int none = 2131492870;
			
			public const int normal = 2131492871;
			
			public const int notification_background = 2131492945;
			
			public const int notification_main_column = 2131492939;
			
			public const int notification_main_column_container = 2131492938;
			
			public const int organization = 2131492923;
			
			public const int organizationTag = 2131492922;
			
			public const int outerLayout = 2131492899;
			
			public const int overlay = 2131492893;
			
			public const int parent = 2131492890;
			
			public const int password = 2131492925;
			
			public const int passwordTag = 2131492924;
			
			public const int pointList = 2131492970;
			
			public const int progress = 2131492889;
			
			public const int progressBar = 2131492927;
			
			public const int progressLayout = 2131492888;
			
			public const int recordItemList = 2131492959;
			
			public const int recordsListView = 2131492972;
			
			public const int relativeLayout = 2131492929;
			
			public const int relativeLayout1 = 2131492917;
			
			public const int relativeLayoutParent = 2131492971;
			
			public const int resetPassword = 2131492928;
			
			public const int right_icon = 2131492944;
			
			public const int right_side = 2131492940;
			
			public const int satellite = 2131492872;
			
			public const int scrollView1 = 2131492918;
			
			public const int search = 2131492985;
			
			public const int separator = 2131492914;
			
			public const int standard = 2131492877;
			
			public const int status = 2131492904;
			
			public const int status_bar_latest_event_content = 2131492935;
			
			public const int summary = 2131492896;
			
			public const int tabcontent = 2131492913;
			
			public const int terrain = 2131492873;
			
			public const int text = 2131492866;
			
			public const int text2 = 2131492867;
			
			public const int textFields = 2131492894;
			
			public const int time = 2131492941;
			
			public const int title = 2131492868;
			
			public const int type = 2131492892;
			
			public const int typeIcon = 2131492900;
			
			public const int typeLayout = 2131492891;
			
			public const int typeOverlay = 2131492901;
			
			public const int userName = 2131492921;
			
			public const int userNameTag = 2131492920;
			
			public const int wide = 2131492878;
		}
		
		public partial class Integer {
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
			
			public const int cancel_button_image_alpha = 2131099649;
			
			public const int google_play_services_version = 2131099648;
			
			public const int status_bar_notification_info_maxnum = 2131099650;
		}
		
		public partial class Layout {
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
			
			public const int cloud_activity_details_activity = 2130968576;
			
			public const int cloud_activity_details_fragment = 2130968577;
			
			public const int display_item = 2130968578;
			
			public const int file_details_adapter = 2130968579;
			
			public const int files_browser_activity = 2130968580;
			
			public const int main = 2130968581;
			
			public const int main_file_activity_screen = 2130968582;
			
			public const int main_login_screen = 2130968583;
			
			public const int main_splash_screen = 2130968584;
			
			public const int notification_action = 2130968585;
			
			public const int notification_action_tombstone = 2130968586;
			
			public const int notification_media_action = 2130968587;
			
			public const int notification_media_cancel_action = 2130968588;
			
			public const int notification_template_big_media = 2130968589;
			
			public const int notification_template_big_media_custom = 2130968590;
			
			public const int notification_template_big_media_narrow = 2130968591;
			
			public const int notification_template_big_media_narrow_custom = 2130968592;
			
			public const int notification_template_custom_big = 2130968593;
			
			public const int notification_template_icon_group = 2130968594;
			
			public const int notification_template_lines_media = 2130968595;
			
			public const int notification_template_media = 2130968596;
			
			public const int notification_template_media_custom = 2130968597;
			
			public const int notification_template_part_chronometer = 2130968598;
			
			public const int notification_template_part_time = 2130968599;
			
			public const int point_adapter = 2130968600;
			
			public const int point_details_activity = 2130968601;
			
			public const int point_details_fragment = 2130968602;
			
			public const int PointSelectionActivity = 2130968603;
			
			public const int record_details_activity = 2130968604;
			
			public const int record_details_fragment = 2130968605;
			
			public const int survey_file_activity = 2130968606;
			
			public const int survey_file_map_fragment = 2130968607;
			
			public const int survey_file_points_fragment = 2130968608;
			
			public const int survey_file_raw_data_fragment = 2130968609;
		}
		
		public partial class Menu {
			
			static Menu() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu() {
			}
			
			public const int cloud_details_menu = 2131558400;
			
			public const int file_browser = 2131558401;
			
			public const int file_browser_cab = 2131558402;
			
			public const int google_map_menu = 2131558403;
			
			public const int main_menu = 2131558404;
			
			public const int menu_map = 2131558405;
			
			public const int survey_file_menu = 2131558406;
			
			public const int survey_map_menu = 2131558407;
		}
		
		public partial class Mipmap {
			
			static Mipmap() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap() {
			}
			
			public const int ic_launcher = 2130903040;
			
			public const int ic_launcher_foreground = 2130903041;
			
			public const int ic_launcher_round = 2130903042;
		}
		
		public partial class String {
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
			
			public const int About = 2131165202;
			
			public const int AllFilesDeleted = 2131165236;
			
			public const int Confirm = 2131165240;
			
			public const int DeleteFilesFromLocalDisk = 2131165241;
			
			public const int DownloadProgressFormat = 2131165254;
			
			public const int EnterOrganization = 2131165221;
			
			public const int EnterPassword = 2131165223;
			
			public const int EnterUserName = 2131165219;
			
			public const int FailedDeleteSomeFiles = 2131165237;
			
			public const int FailedToDownloadFiles = 2131165239;
			
			public const int FailedToLogin = 2131165208;
			
			public const int FailedToOpenFile = 2131165238;
			
			public const int FailedToOpenFileFormat = 2131165235;
			
			public const int FileDeletedOnlineFormat = 2131165234;
			
			public const int FolderIsEmpty = 2131165255;
			
			public const int HybridView = 2131165211;
			
			public const int LayersMenu = 2131165217;
			
			public const int LoadingInProgress = 2131165246;
			
			public const int Map = 2131165228;
			
			public const int No = 2131165243;
			
			public const int NoAppInstalled = 2131165232;
			
			public const int NoMatchingPoints = 2131165250;
			
			public const int NoMatchingRecords = 2131165252;
			
			public const int NoPoints = 2131165251;
			
			public const int NoRecentActivity = 2131165248;
			
			public const int OrganizationTag = 2131165220;
			
			public const int PasswordTag = 2131165222;
			
			public const int PointLabels = 2131165213;
			
			public const int Points = 2131165229;
			
			public const int PromptEnterName = 2131165206;
			
			public const int PromptEnterOrg = 2131165205;
			
			public const int PromptEnterPassword = 2131165207;
			
			public const int RawData = 2131165230;
			
			public const int RecordSearchHint = 2131165203;
			
			public const int ResetPassword = 2131165224;
			
			public const int SatelliteView = 2131165210;
			
			public const int SearchFormat = 2131165227;
			
			public const int SearchingPointsInProgress = 2131165249;
			
			public const int SearchingRecordsInProgress = 2131165253;
			
			public const int ShowLayers = 2131165244;
			
			public const int ShowPointCode = 2131165216;
			
			public const int ShowPointDescription = 2131165215;
			
			public const int ShowPointName = 2131165214;
			
			public const int SignIn = 2131165225;
			
			public const int SignOut = 2131165226;
			
			public const int StreetView = 2131165209;
			
			public const int SurveyProCentral = 2131165245;
			
			public const int TerrianView = 2131165212;
			
			public const int UnableGetRecentActivity = 2131165247;
			
			public const int UnableToOpenFile = 2131165233;
			
			public const int UnknownFileType = 2131165231;
			
			public const int UserNameTag = 2131165218;
			
			public const int Yes = 2131165242;
			
			public const int common_google_play_services_enable_button = 2131165185;
			
			public const int common_google_play_services_enable_text = 2131165186;
			
			public const int common_google_play_services_enable_title = 2131165187;
			
			public const int common_google_play_services_install_button = 2131165188;
			
			public const int common_google_play_services_install_text = 2131165189;
			
			public const int common_google_play_services_install_title = 2131165190;
			
			public const int common_google_play_services_notification_ticker = 2131165191;
			
			public const int common_google_play_services_unknown_issue = 2131165184;
			
			public const int common_google_play_services_unsupported_text = 2131165192;
			
			public const int common_google_play_services_update_button = 2131165193;
			
			public const int common_google_play_services_update_text = 2131165194;
			
			public const int common_google_play_services_update_title = 2131165195;
			
			public const int common_google_play_services_updating_text = 2131165196;
			
			public const int common_google_play_services_wear_update_text = 2131165197;
			
			public const int common_open_on_phone = 2131165198;
			
			public const int common_signin_button_text = 2131165199;
			
			public const int common_signin_button_text_long = 2131165200;
			
			public const int menu_search = 2131165204;
			
			public const int status_bar_notification_info_overflow = 2131165201;
			
			public const int tag_position = 2131165256;
		}
		
		public partial class Style {
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
			
			public const int CoordinateStyle = 2131296271;
			
			public const int LabelStyle = 2131296268;
			
			public const int MessageStyle = 2131296272;
			
			public const int SummaryStyle = 2131296270;
			
			public const int TextAppearance_Compat_Notification = 2131296261;
			
			public const int TextAppearance_Compat_Notification_Info = 2131296262;
			
			public const int TextAppearance_Compat_Notification_Info_Media = 2131296256;
			
			public const int TextAppearance_Compat_Notification_Line2 = 2131296267;
			
			public const int TextAppearance_Compat_Notification_Line2_Media = 2131296260;
			
			public const int TextAppearance_Compat_Notification_Media = 2131296257;
			
			public const int TextAppearance_Compat_Notification_Time = 2131296263;
			
			public const int TextAppearance_Compat_Notification_Time_Media = 2131296258;
			
			public const int TextAppearance_Compat_Notification_Title = 2131296264;
			
			public const int TextAppearance_Compat_Notification_Title_Media = 2131296259;
			
			public const int ValueStyle = 2131296269;
			
			public const int Widget_Compat_NotificationActionContainer = 2131296265;
			
			public const int Widget_Compat_NotificationActionText = 2131296266;
		}
		
		public partial class Xml {
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
			
			public const int hiddenprefs = 2131034112;
			
			public const int preferences = 2131034113;
			
			public const int searchable_records = 2131034114;
		}
		
		public partial class Styleable {
			
			
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
			
			public static int[] FontFamily = new int[] {
					2130771997,
					2130771998,
					2130771999,
					2130772000,
					2130772001,
					2130772002};

			public const int FontFamily_fontProviderAuthority = 0;
			
			public const int FontFamily_fontProviderCerts = 3;
			
			public const int FontFamily_fontProviderFetchStrategy = 4;
			
			public const int FontFamily_fontProviderFetchTimeout = 5;
			
			public const int FontFamily_fontProviderPackage = 1;
			
			public const int FontFamily_fontProviderQuery = 2;
			
			public static int[] FontFamilyFont = new int[] {
					2130772003,
					2130772004,
					2130772005};

			public const int FontFamilyFont_font = 1;
			
			public const int FontFamilyFont_fontStyle = 0;
			
			public const int FontFamilyFont_fontWeight = 2;
			
			public static int[] LoadingImageView = new int[] {
					2130771991,
					2130771992,
					2130771993};

			public const int LoadingImageView_circleCrop = 2;
			
			public const int LoadingImageView_imageAtormeRotio = 1;
			
			public const int LoadingImageView_imageAtormeRotioAdjust = 0;
			
			public static int[] MapAttrs = new int[] {
					2130771968,
					2130771969,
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
					2130771983,
					2130771984,
					2130771985,
					2130771986,
					2130771987,
					2130771988,
					2130771989,
					2130771990};

			public const int MapAttrs_ambientEnabled = 16;
			
			public const int MapAttrs_cameraBearing = 1;
			
			public const int MapAttrs_cameraMaxZoomPreference = 18;
			
			public const int MapAttrs_cameraMinZoomPreference = 17;
			
			public const int MapAttrs_cameraTargetLat = 2;
			
			public const int MapAttrs_cameraTargetLng = 3;
			
			public const int MapAttrs_cameraTilt = 4;
			
			public const int MapAttrs_cameraZoom = 5;
			
			public const int MapAttrs_latLngBoundsNorthEastLatitude = 21;
			
			public const int MapAttrs_latLngBoundsNorthEastLongitude = 22;
			
			public const int MapAttrs_latLngBoundsSouthWestLatitude = 19;
			
			public const int MapAttrs_latLngBoundsSouthWestLongitude = 20;
			
			public const int MapAttrs_liteMode = 6;
			
			public const int MapAttrs_mapType = 0;
			
			public const int MapAttrs_uiCompass = 7;
			
			public const int MapAttrs_uiMapToolbar = 15;
			
			public const int MapAttrs_uiRotateGestures = 8;
			
			public const int MapAttrs_uiScrollGestures = 9;
			
			public const int MapAttrs_uiTiltGestures = 10;
			
			public const int MapAttrs_uiZoomControls = 11;
			
			public const int MapAttrs_uiZoomGestures = 12;
			
			public const int MapAttrs_useViewLifecycle = 13;
			
			public const int MapAttrs_zOrderOnTop = 14;
			
			public static int[] SignInButton = new int[] {
					2130771994,
					2130771995,
					2130771996};

			public const int SignInButton_buttonSize = 0;
			
			public const int SignInButton_colorScheme = 1;
			
			public const int SignInButton_scopeUris = 2;
		}
	}
}
#pragma warning restore 1591
