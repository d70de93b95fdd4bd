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
			
			public const int MatProgypsTop = 2131230881;
			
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
			
			public const int ActionBarIcon = 2130837701;
			
			public const int Adv_Offset_icon = 2130837702;
			
			public const int Arc_Length_icon = 2130837703;
			
			public const int Area_NEZ_icon = 2130837704;
			
			public const int Area_Surface_icon = 2130837705;
			
			public const int Area_Zones_icon = 2130837706;
			
			public const int Backshot_icon = 2130837707;
			
			public const int Backsight_icon = 2130837708;
			
			public const int Bench_icon = 2130837709;
			
			public const int Calculation_icon = 2130837710;
			
			public const int Calibration_Point_icon = 2130837711;
			
			public const int Calibration_Residual_icon = 2130837712;
			
			public const int callout = 2130837713;
			
			public const int Cloud = 2130837714;
			
			public const int COGO_Arc_icon = 2130837715;
			
			public const int COGO_line_icon = 2130837716;
			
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
			
			public const int Compass_Rule_icon = 2130837717;
			
			public const int cone = 2130837718;
			
			public const int CONEPICKED = 2130837719;
			
			public const int Control_Def_icon = 2130837720;
			
			public const int Control_icon = 2130837721;
			
			public const int Convergence_icon = 2130837722;
			
			public const int DeletedCloudActivity = 2130837723;
			
			public const int DeletedCloudEdit = 2130837724;
			
			public const int Distortion_icon = 2130837725;
			
			public const int DTM_Shots_icon = 2130837726;
			
			public const int Evmeria_Icon_1 = 2130837727;
			
			public const int feature_area = 2130837728;
			
			public const int feature_line = 2130837729;
			
			public const int feature_point = 2130837730;
			
			public const int Field_Software_Line_icon = 2130837731;
			
			public const int file_details_selector = 2130837523;
			
			public const int folder_button_selector = 2130837524;
			
			public const int Free_Station_icon = 2130837732;
			
			public const int googleg_disabled_color_18 = 2130837525;
			
			public const int googleg_standard_color_18 = 2130837526;
			
			public const int GPS_Attributes_icon = 2130837733;
			
			public const int GPS_Baseline_Processing_icon = 2130837734;
			
			public const int GPS_Baseline_Vector_icon = 2130837735;
			
			public const int Horizontal_Angle_icon = 2130837736;
			
			public const int Horizontal_Distance_icon = 2130837737;
			
			public const int Horizontal_Scale_Factor_icon = 2130837738;
			
			public const int HorizontalAngleDistance = 2130837739;
			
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
			
			public const int icon = 2130837740;
			
			public const int icon_24x24_open = 2130837741;
			
			public const int icon_24x24_stats = 2130837742;
			
			public const int icon_blue = 2130837743;
			
			public const int icon_green = 2130837744;
			
			public const int icon_pink = 2130837745;
			
			public const int icon_purple = 2130837746;
			
			public const int icon_yellow = 2130837747;
			
			public const int label_picked = 2130837748;
			
			public const int Leica_PC_Cmd_icon = 2130837749;
			
			public const int listitem_background = 2130837750;
			
			public const int map_pointer_navigate_grn = 2130837751;
			
			public const int Mass_Fill_icon = 2130837752;
			
			public const int MatProgypsDocInPTSmall = 2130837753;
			
			public const int MatProgypsDocNeedDownloadFromPTSmall = 2130837754;
			
			public const int MatProgypsDocNeedUploadToPTSmall = 2130837755;
			
			public const int MatProgypsDocTypeDefaultDefault = 2130837756;
			
			public const int MatProgypsDocTypeSurveyDefault = 2130837757;
			
			public const int MatProgypsFolderDefault = 2130837758;
			
			public const int MatProgypsFolderEntryButton = 2130837759;
			
			public const int MissingCloudActivity = 2130837760;
			
			public const int NewCloudActivity = 2130837761;
			
			public const int NewCloudEdit = 2130837762;
			
			public const int NEZ_offset_icon = 2130837763;
			
			public const int NEZ_referenced_offset_icon = 2130837764;
			
			public const int none_icon = 2130837765;
			
			public const int note_gps = 2130837766;
			
			public const int note_icon = 2130837767;
			
			public const int note_measure_slope = 2130837768;
			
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
			
			public const int Observation_icon = 2130837769;
			
			public const int Offset_Arc_icon = 2130837770;
			
			public const int OldCloudEdit = 2130837771;
			
			public const int pane_separator = 2130837691;
			
			public const int Photo_Vector_icon = 2130837772;
			
			public const int pin = 2130837773;
			
			public const int Plane_icon = 2130837774;
			
			public const int point1_red = 2130837692;
			
			public const int Point_Correction_icon = 2130837775;
			
			public const int Point_icon = 2130837776;
			
			public const int Projection_Origin_icon = 2130837777;
			
			public const int Projection_Params_icon = 2130837778;
			
			public const int Projection_Scalefactor_icon = 2130837779;
			
			public const int Radial_Scale_Factor_icon = 2130837780;
			
			public const int record_item_selector = 2130837693;
			
			public const int Session_icon = 2130837781;
			
			public const int Setup_icon = 2130837782;
			
			public const int Slope_Reduction_icon = 2130837783;
			
			public const int smartlabel9 = 2130837694;
			
			public const int smartlabelselected = 2130837695;
			
			public const int spc_splash = 2130837696;
			
			public const int Station_Correction_icon = 2130837784;
			
			public const int Station_icon = 2130837785;
			
			public const int Swing_icon = 2130837786;
			
			public const int Target_Height_icon = 2130837787;
			
			public const int Target_icon = 2130837788;
			
			public const int TGO_Antenna_Settings_icon = 2130837789;
			
			public const int TGO_File_Adjustment_icon = 2130837790;
			
			public const int TGO_Helper_Baseline_icon = 2130837791;
			
			public const int TGO_Photo_Data_icon = 2130837792;
			
			public const int TGO_Photo_Vector_icon = 2130837793;
			
			public const int TGO_SCS_Adjustments_icon = 2130837794;
			
			public const int TGO_Survey_Style_Library_icon = 2130837795;
			
			public const int TGO_Units_icon = 2130837796;
			
			public const int Third_Party_Comment_icon = 2130837797;
			
			public const int Time_icon = 2130837798;
			
			public const int Trimble_Calc_Header_icon = 2130837799;
			
			public const int Trimble_Event_icon = 2130837800;
			
			public const int Vector_Compass_Rule_icon = 2130837801;
			
			public const int Vertical_Angle_icon = 2130837802;
			
			public const int Vertical_Distance_icon = 2130837803;
			
			public const int Vertical_Scale_Factor_icon = 2130837804;
			
			public const int vertical_separator = 2130837697;
			
			public const int Workflow_Settings_icon = 2130837805;
		}
		
		public partial class Id {
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
			
			public const int action_about = 2131492987;
			
			public const int action_file_browser = 2131492988;
			
			public const int action_logout = 2131492989;
			
			public const int CloudActivityDetailsFragmentLayout = 2131492990;
			
			public const int CloudActivityLinearLayout = 2131492991;
			
			public const int CloudActivityProgressLayout = 2131492992;
			
			public const int container = 2131492993;
			
			public const int details_divider = 2131492994;
			
			public const int details_layout = 2131492995;
			
			public const int detailsLayout = 2131492996;
			
			public const int div_indeterminate_progress = 2131492997;
			
			public const int DocumentListMessage = 2131492998;
			
			public const int DocumentListMessageText = 2131492999;
			
			public const int DocumentListProgress = 2131493000;
			
			public const int DocumentListProgressBar = 2131493001;
			
			public const int DocumentListProgressStatus = 2131493002;
			
			public const int edit_organization = 2131493003;
			
			public const int edit_password = 2131493004;
			
			public const int edit_user = 2131493005;
			
			public const int FilesListItemFileName = 2131493006;
			
			public const int FilesListItemOuterLayout = 2131493007;
			
			public const int FilesListItemStatus = 2131493008;
			
			public const int FilesListItemTypeIcon = 2131493009;
			
			public const int FilesListItemTypeOverlay = 2131493010;
			
			public const int FilesListView = 2131493011;
			
			public const int FilesMenuOptionDeleteSelected = 2131493012;
			
			public const int FilesMenuOptionDownloadSelected = 2131493013;
			
			public const int FilesMenuOptionPTFolderDiscover = 2131493014;
			
			public const int FolderList = 2131493015;
			
			public const int FolderListLayout = 2131493016;
			
			public const int FolderListScroll = 2131493017;
			
			public const int fragment_container = 2131493018;
			
			public const int fragmentPointDetails = 2131493019;
			
			public const int GoogleMapButton = 2131492967;
			
			public const int GoogleMapFragment = 2131493020;
			
			public const int HybridView = 2131492979;
			
			public const int LabelA = 2131492952;
			
			public const int labelA = 2131493021;
			
			public const int LabelB = 2131492953;
			
			public const int labelB = 2131493022;
			
			public const int LabelC = 2131492954;
			
			public const int labelC = 2131493023;
			
			public const int LabelOptions = 2131492986;
			
			public const int LayerOptions = 2131492981;
			
			public const int login_button = 2131493024;
			
			public const int login_organization = 2131493025;
			
			public const int login_password = 2131493026;
			
			public const int login_progress_bar = 2131493027;
			
			public const int login_user = 2131493028;
			
			public const int MapDetailsHost = 2131493029;
			
			public const int MapSettingsButton = 2131492969;
			
			public const int MapSettingsMenuFlagMarkersButton = 2131493030;
			
			public const int MapSettingsMenuLabelsButton = 2131493031;
			
			public const int MapSettingsMenuLayersButton = 2131493032;
			
			public const int MapSettingsMenuLegendButton = 2131493033;
			
			public const int MapSettingsMenuNoMapsButton = 2131493034;
			
			public const int MapSettingsMenuOptionsButton = 2131493035;
			
			public const int MapSettingsMenuRoadMapButton = 2131493036;
			
			public const int MapSettingsMenuSatelliteMapButton = 2131493037;
			
			public const int MapSettingsMenuTerrainMapButton = 2131493038;
			
			public const int message_view = 2131493039;
			
			public const int messageView = 2131493040;
			
			public const int mnuOpenFolderBrowseFiles = 2131493041;
			
			public const int mobile_activity_list = 2131493042;
			
			public const int option_search = 2131493043;
			
			public const int options_filter = 2131493044;
			
			public const int pointdetails = 2131493045;
			
			public const int PointListView = 2131493046;
			
			public const int PointPickList = 2131492960;
			
			public const int position = 2131493047;
			
			public const int progress_layout = 2131493048;
			
			public const int RawDataListView = 2131493049;
			
			public const int record_details_container = 2131493050;
			
			public const int record_items_list = 2131493051;
			
			public const int RecordDetailsListView = 2131493052;
			
			public const int RecordDetailsTabContent = 2131493053;
			
			public const int recordInfoField = 2131493054;
			
			public const int recordLabelField = 2131493055;
			
			public const int recordListItemLayout = 2131493056;
			
			public const int recordSummaryField = 2131493057;
			
			public const int recordTextField = 2131493058;
			
			public const int recordTypeIconField = 2131493059;
			
			public const int recordTypeOverlayField = 2131493060;
			
			public const int recordTypeProgressField = 2131493061;
			
			public const int reset_password = 2131493062;
			
			public const int SatelliteView = 2131492978;
			
			public const int screen_message = 2131493063;
			
			public const int SearchMapTabContent = 2131493064;
			
			public const int SearchPointTabContent = 2131493065;
			
			public const int StreetView = 2131492977;
			
			public const int surface_menu_hybrid = 2131493066;
			
			public const int SurveyFileGoogleMapButton = 2131493067;
			
			public const int SurveyFileMap = 2131493068;
			
			public const int SurveyFileMapButton = 2131493069;
			
			public const int SurveyMapButton = 2131492966;
			
			public const int TerrianView = 2131492980;
			
			public const int ValueA = 2131492956;
			
			public const int valueA = 2131493070;
			
			public const int ValueB = 2131492957;
			
			public const int valueB = 2131493071;
			
			public const int ValueC = 2131492958;
			
			public const int valueC = 2131493072;
			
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
			
			public const int activity_home = 2130968610;
			
			public const int cloud_activity_details_activity = 2130968576;
			
			public const int cloud_activity_details_fragment = 2130968577;
			
			public const int CloudActivityDetailsActivity = 2130968611;
			
			public const int CloudActivityDetailsFragment = 2130968612;
			
			public const int display_item = 2130968578;
			
			public const int DisplayItemListItem = 2130968613;
			
			public const int file_details_adapter = 2130968579;
			
			public const int files_browser_activity = 2130968580;
			
			public const int FilesList = 2130968614;
			
			public const int FilesListItem = 2130968615;
			
			public const int FloatingFragment = 2130968616;
			
			public const int fragment_main_cloudactivity = 2130968617;
			
			public const int fragment_main_login = 2130968618;
			
			public const int fragment_main_splash = 2130968619;
			
			public const int listitem_display_item = 2130968620;
			
			public const int main = 2130968581;
			
			public const int main_file_activity_screen = 2130968582;
			
			public const int main_login_screen = 2130968583;
			
			public const int main_splash_screen = 2130968584;
			
			public const int MapSearchActivityLayout = 2130968621;
			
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
			
			public const int PointDetailsFragmentLayout = 2130968622;
			
			public const int PointSearchActivityLayout = 2130968623;
			
			public const int PointSelectionActivity = 2130968603;
			
			public const int record_details_activity = 2130968604;
			
			public const int record_details_fragment = 2130968605;
			
			public const int RecordDetailsActivityLayout = 2130968624;
			
			public const int RecordDetailsFragmentLayout = 2130968625;
			
			public const int RecordDetailsItemLayout = 2130968626;
			
			public const int RecordItemListView = 2130968627;
			
			public const int survey_file_activity = 2130968606;
			
			public const int survey_file_map_fragment = 2130968607;
			
			public const int survey_file_points_fragment = 2130968608;
			
			public const int survey_file_raw_data_fragment = 2130968609;
			
			public const int SurveyFileLayout = 2130968628;
			
			public const int SurveyFileMap = 2130968629;
			
			public const int SurveyFileRawDatafragment = 2130968630;
			
			public const int view_simpleitem_points = 2130968631;
			
			public const int view_surveyfile_points = 2130968632;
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
			
			public const int FilesActivityMenu = 2131558408;
			
			public const int FilesActivitySelectedMenu = 2131558409;
			
			public const int google_map_menu = 2131558403;
			
			public const int LinearLayoutGoogleMapSettingsOverflowMenu = 2131558410;
			
			public const int LinearLayoutSurveyMapSettingsOverflowMenu = 2131558411;
			
			public const int main_menu = 2131558404;
			
			public const int menu_map = 2131558405;
			
			public const int OpenFolderActionsMenu = 2131558412;
			
			public const int options = 2131558413;
			
			public const int survey_file_menu = 2131558406;
			
			public const int survey_map_menu = 2131558407;
			
			public const int uV_option_menu = 2131558414;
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
			
			public const int CloudActivityNoFilesMessage = 2131165257;
			
			public const int CloudActivityRetryMessagePrompt = 2131165258;
			
			public const int CloudActivityShowProgressMessageTitle = 2131165259;
			
			public const int CloudFileMissing = 2131165260;
			
			public const int CloudFolderSynchronized = 2131165261;
			
			public const int Confirm = 2131165240;
			
			public const int copy_please_wait = 2131165262;
			
			public const int DeleteFilesFromLocalDisk = 2131165241;
			
			public const int DownloadAndOpenFile_CompatibleInstalled_InvalidMimeType = 2131165263;
			
			public const int DownloadAndOpenFile_CompatibleInstalled_NoIntent = 2131165264;
			
			public const int DownloadAndOpenFile_CompatibleInstalled_NoIntentForExtension = 2131165265;
			
			public const int DownloadProgressFormat = 2131165254;
			
			public const int EnterOrganization = 2131165221;
			
			public const int EnterPassword = 2131165223;
			
			public const int EnterUserName = 2131165219;
			
			public const int ErrorLoginFailed = 2131165266;
			
			public const int ErrorNoOrganization = 2131165267;
			
			public const int ErrorNoPassword = 2131165268;
			
			public const int ErrorNoUser = 2131165269;
			
			public const int EvmeriaAndroidMain = 2131165270;
			
			public const int FailedDeleteSomeFiles = 2131165237;
			
			public const int FailedToDownloadFiles = 2131165239;
			
			public const int FailedToLogin = 2131165208;
			
			public const int FailedToOpenFile = 2131165238;
			
			public const int FailedToOpenFileFormat = 2131165235;
			
			public const int FileDeletedOnlineFormat = 2131165234;
			
			public const int FileLinkCopying = 2131165271;
			
			public const int FileListActivityAlertDeleteFilesMessage = 2131165272;
			
			public const int FileListActivityAlertDeleteFilesNoButton = 2131165273;
			
			public const int FileListActivityAlertDeleteFilesTitle = 2131165274;
			
			public const int FileListActivityAlertDeleteFilesYesButton = 2131165275;
			
			public const int FileListActivityDeleteFilesNoToast = 2131165276;
			
			public const int FileListActivityDeleteFilesYesToast = 2131165277;
			
			public const int FileListActivityDownloadFilesErrorToast = 2131165278;
			
			public const int FileListActivityHandlerDownloadMultipleFilesProgress = 2131165279;
			
			public const int FileListActivityHandlerEmptyDocListMessage = 2131165280;
			
			public const int FileListActivityLogonErrorToast = 2131165281;
			
			public const int FolderIsEmpty = 2131165255;
			
			public const int HybridView = 2131165211;
			
			public const int LayersMenu = 2131165217;
			
			public const int LoadingInProgress = 2131165246;
			
			public const int Map = 2131165228;
			
			public const int map_label = 2131165282;
			
			public const int No = 2131165243;
			
			public const int NoAppInstalled = 2131165232;
			
			public const int NoMatchingPoints = 2131165250;
			
			public const int NoMatchingRecords = 2131165252;
			
			public const int non_results = 2131165283;
			
			public const int NoPoints = 2131165251;
			
			public const int NoRecentActivity = 2131165248;
			
			public const int OrganizationTag = 2131165220;
			
			public const int PasswordTag = 2131165222;
			
			public const int point_code = 2131165284;
			
			public const int point_description = 2131165285;
			
			public const int point_name = 2131165286;
			
			public const int PointLabels = 2131165213;
			
			public const int Points = 2131165229;
			
			public const int points_label = 2131165287;
			
			public const int PromptEnterName = 2131165206;
			
			public const int PromptEnterOrg = 2131165205;
			
			public const int PromptEnterPassword = 2131165207;
			
			public const int raw_data_label = 2131165288;
			
			public const int RawData = 2131165230;
			
			public const int RecordSearchHint = 2131165203;
			
			public const int ResetPassword = 2131165224;
			
			public const int SatelliteView = 2131165210;
			
			public const int SearchFormat = 2131165227;
			
			public const int SearchingPointsInProgress = 2131165249;
			
			public const int SearchingRecordsInProgress = 2131165253;
			
			public const int SearchTitle = 2131165289;
			
			public const int ShowLayers = 2131165244;
			
			public const int ShowPointCode = 2131165216;
			
			public const int ShowPointDescription = 2131165215;
			
			public const int ShowPointName = 2131165214;
			
			public const int SignIn = 2131165225;
			
			public const int SignOut = 2131165226;
			
			public const int StreetView = 2131165209;
			
			public const int surveyfilepoints_no_points_found_message = 2131165290;
			
			public const int surveyfilepoints_search_message_view_text = 2131165291;
			
			public const int surveyfilepoints_search_no_results_message = 2131165292;
			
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
