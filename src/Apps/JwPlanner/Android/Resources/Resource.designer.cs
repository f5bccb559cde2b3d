#pragma warning disable 1591

namespace Org.Fenvivel.JwPlanner {

	/// <summary>
	/// Aapt generated file that provides access to all Android application resource identifiers
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
	public class Resource {

		static Resource() {
			Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		public static void UpdateIdValues()
		{
		}

		public class Animation {
			
			// aapt resource value: 2130771968
			public const int fragment_fast_out_extra_slow_in = 2130771968;
			
			// aapt resource value: 2130771969
			public const int page_enter = 2130771969;
			
			// aapt resource value: 2130771970
			public const int page_enter_back = 2130771970;
			
			// aapt resource value: 2130771971
			public const int page_out = 2130771971;
			
			// aapt resource value: 2130771972
			public const int slick_enter = 2130771972;
			
			// aapt resource value: 2130771973
			public const int slick_exit = 2130771973;
			
			
			// aapt resource value: 2130771974
			public const int fragment_close_enter = 2130771974;
			
			// aapt resource value: 2130771975
			public const int fragment_close_exit = 2130771975;
			static Animation() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation() {
			}
		}
		
		public class Animator {
			
			// aapt resource value: 2130837504
			public const int fragment_close_enter = 2130837504;
			
			// aapt resource value: 2130837505
			public const int fragment_close_exit = 2130837505;
			
			// aapt resource value: 2130837506
			public const int fragment_fade_enter = 2130837506;
			
			// aapt resource value: 2130837507
			public const int fragment_fade_exit = 2130837507;
			
			// aapt resource value: 2130837508
			public const int fragment_open_enter = 2130837508;
			
			// aapt resource value: 2130837509
			public const int fragment_open_exit = 2130837509;
			
			static Animator() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animator() {
			}
		}
		
		public class Array {
			
			// aapt resource value: 2130903040
			public const int month_image = 2130903040;
			
			// aapt resource value: 2130903041
			public const int recurring_activate_array = 2130903041;
			
			// aapt resource value: 2130903042
			public const int recurring_array = 2130903042;
			
			// aapt resource value: 2130903043
			public const int recurring_dlg_array = 2130903043;
			
			// aapt resource value: 2130903044
			public const int season_image = 2130903044;
			
			// aapt resource value: 2130903045
			public const int setting_backup = 2130903045;
			
			// aapt resource value: 2130903046
			public const int setting_backups_array = 2130903046;
			
			// aapt resource value: 2130903047
			public const int setting_backups_values_array = 2130903047;
			
			// aapt resource value: 2130903048
			public const int setting_lang_code_array = 2130903048;
			
			// aapt resource value: 2130903049
			public const int setting_lang_title_array = 2130903049;
			
			// aapt resource value: 2130903050
			public const int setting_luminodiode_array = 2130903050;
			
			// aapt resource value: 2130903051
			public const int setting_minutes_array = 2130903051;
			
			// aapt resource value: 2130903052
			public const int setting_minutes_intervals_array = 2130903052;
			
			// aapt resource value: 2130903053
			public const int setting_screen_orientation_array = 2130903053;
			
			// aapt resource value: 2130903054
			public const int setting_vibrate_array = 2130903054;
			
			// aapt resource value: 2130903055
			public const int settings_title_array = 2130903055;
			
			// aapt resource value: 2130903056
			public const int short_week_days = 2130903056;
			
			// aapt resource value: 2130903057
			public const int short_week_days_american = 2130903057;
			
			
			// aapt resource value: 2130903058
			public const int RecurringEventAlert = 2130903058;
			
			// aapt resource value: 2130903059
			public const int message_activate_choose_items = 2130903059;
			
			// aapt resource value: 2130903060
			public const int month_images = 2130903060;
			
			// aapt resource value: 2130903061
			public const int recurringVariantEvent = 2130903061;
			
			// aapt resource value: 2130903062
			public const int season_images = 2130903062;
			
			// aapt resource value: 2130903063
			public const int settings = 2130903063;
			
			// aapt resource value: 2130903064
			public const int settings_time_interval = 2130903064;
			
			// aapt resource value: 2130903065
			public const int settings_time_interval_minutes = 2130903065;
			
			// aapt resource value: 2130903066
			public const int spinner_luminodiode_array = 2130903066;
			
			// aapt resource value: 2130903067
			public const int spinner_signal_screen_array = 2130903067;
			
			// aapt resource value: 2130903068
			public const int spinner_vibration_array = 2130903068;
			
			// aapt resource value: 2130903069
			public const int sync_options = 2130903069;
			static Array() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Array() {
			}
		}
		
		public class Attribute {
			
			// aapt resource value: 2130968576
			public const int alpha = 2130968576;
			
			// aapt resource value: 2130968577
			public const int buttonSize = 2130968577;
			
			// aapt resource value: 2130968578
			public const int circleCrop = 2130968578;
			
			// aapt resource value: 2130968579
			public const int colorScheme = 2130968579;
			
			// aapt resource value: 2130968580
			public const int font = 2130968580;
			
			// aapt resource value: 2130968581
			public const int fontProviderAuthority = 2130968581;
			
			// aapt resource value: 2130968582
			public const int fontProviderCerts = 2130968582;
			
			// aapt resource value: 2130968583
			public const int fontProviderFetchStrategy = 2130968583;
			
			// aapt resource value: 2130968584
			public const int fontProviderFetchTimeout = 2130968584;
			
			// aapt resource value: 2130968585
			public const int fontProviderPackage = 2130968585;
			
			// aapt resource value: 2130968586
			public const int fontProviderQuery = 2130968586;
			
			// aapt resource value: 2130968587
			public const int fontProviderSystemFontFamily = 2130968587;
			
			// aapt resource value: 2130968588
			public const int fontStyle = 2130968588;
			
			// aapt resource value: 2130968589
			public const int fontVariationSettings = 2130968589;
			
			// aapt resource value: 2130968590
			public const int fontWeight = 2130968590;
			
			// aapt resource value: 2130968591
			public const int imageAspectRatio = 2130968591;
			
			// aapt resource value: 2130968592
			public const int imageAspectRatioAdjust = 2130968592;
			
			// aapt resource value: 2130968593
			public const int lStar = 2130968593;
			
			// aapt resource value: 2130968594
			public const int nestedScrollViewStyle = 2130968594;
			
			// aapt resource value: 2130968595
			public const int queryPatterns = 2130968595;
			
			// aapt resource value: 2130968596
			public const int scopeUris = 2130968596;
			
			// aapt resource value: 2130968597
			public const int shortcutMatchRequired = 2130968597;
			
			// aapt resource value: 2130968598
			public const int ttcIndex = 2130968598;
			
			// aapt resource value: 2130968599
			public const int weekendColor = 2130968599;
			
			static Attribute() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Boolean {
			
			// aapt resource value: 2131034112
			public const int portrait_only = 2131034112;
			
			static Boolean() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Boolean() {
			}
		}
		
		public class Color {
			
			// aapt resource value: 2131099648
			public const int androidx_core_ripple_material_light = 2131099648;
			
			// aapt resource value: 2131099649
			public const int androidx_core_secondary_text_default_material_light = 2131099649;
			
			// aapt resource value: 2131099650
			public const int background = 2131099650;
			
			// aapt resource value: 2131099651
			public const int background_light = 2131099651;
			
			// aapt resource value: 2131099652
			public const int call_notification_answer_color = 2131099652;
			
			// aapt resource value: 2131099653
			public const int call_notification_decline_color = 2131099653;
			
			// aapt resource value: 2131099654
			public const int common_google_signin_btn_text_dark = 2131099654;
			
			// aapt resource value: 2131099655
			public const int common_google_signin_btn_text_dark_default = 2131099655;
			
			// aapt resource value: 2131099656
			public const int common_google_signin_btn_text_dark_disabled = 2131099656;
			
			// aapt resource value: 2131099657
			public const int common_google_signin_btn_text_dark_focused = 2131099657;
			
			// aapt resource value: 2131099658
			public const int common_google_signin_btn_text_dark_pressed = 2131099658;
			
			// aapt resource value: 2131099659
			public const int common_google_signin_btn_text_light = 2131099659;
			
			// aapt resource value: 2131099660
			public const int common_google_signin_btn_text_light_default = 2131099660;
			
			// aapt resource value: 2131099661
			public const int common_google_signin_btn_text_light_disabled = 2131099661;
			
			// aapt resource value: 2131099662
			public const int common_google_signin_btn_text_light_focused = 2131099662;
			
			// aapt resource value: 2131099663
			public const int common_google_signin_btn_text_light_pressed = 2131099663;
			
			// aapt resource value: 2131099664
			public const int common_google_signin_btn_tint = 2131099664;
			
			// aapt resource value: 2131099665
			public const int edit_panel = 2131099665;
			
			// aapt resource value: 2131099666
			public const int gray = 2131099666;

			// aapt resource value: 2131099667
			public const int mark_background = 2131099667;
			
			// aapt resource value: 2131099668
			public const int mark_font_color = 2131099668;
			
			// aapt resource value: 2131099669
			public const int notification_action_color_filter = 2131099669;
			
			// aapt resource value: 2131099670
			public const int notification_icon_bg_color = 2131099670;
			
			// aapt resource value: 2131099671
			public const int selector = 2131099671;
			
			// aapt resource value: 2131099672
			public const int text = 2131099672;
			
			// aapt resource value: 2131099673
			public const int text_gray = 2131099673;
			
			// aapt resource value: 2131099674
			public const int white = 2131099674;
			
			
			// aapt resource value: 2131099675
			public const int CurrentMonthViewColor = 2131099675;
			
			// aapt resource value: 2131099676
			public const int black = 2131099676;
			
			// aapt resource value: 2131099677
			public const int complementary = 2131099677;
			
			// aapt resource value: 2131099678
			public const int event_completed = 2131099678;
			
			// aapt resource value: 2131099679
			public const int event_planned = 2131099679;
			
			// aapt resource value: 2131099680
			public const int lightGray = 2131099680;
			
			// aapt resource value: 2131099681
			public const int mark_grey = 2131099681;
			
			// aapt resource value: 2131099682
			public const int mark_red = 2131099682;
			static Color() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public class Dimension {
			
			// aapt resource value: 2131165184
			public const int calenar_item_date = 2131165184;
			
			// aapt resource value: 2131165185
			public const int calenar_item_day_text_size = 2131165185;
			
			// aapt resource value: 2131165186
			public const int calenar_item_mark_size = 2131165186;
			
			// aapt resource value: 2131165187
			public const int calenar_item_month_text_size = 2131165187;
			
			// aapt resource value: 2131165188
			public const int calenar_item_weekday_text_size = 2131165188;
			
			// aapt resource value: 2131165189
			public const int calenar_item_workspace_text_size = 2131165189;
			
			// aapt resource value: 2131165190
			public const int compat_button_inset_horizontal_material = 2131165190;
			
			// aapt resource value: 2131165191
			public const int compat_button_inset_vertical_material = 2131165191;
			
			// aapt resource value: 2131165192
			public const int compat_button_padding_horizontal_material = 2131165192;
			
			// aapt resource value: 2131165193
			public const int compat_button_padding_vertical_material = 2131165193;
			
			// aapt resource value: 2131165194
			public const int compat_control_corner_material = 2131165194;
			
			// aapt resource value: 2131165195
			public const int compat_notification_large_icon_max_height = 2131165195;
			
			// aapt resource value: 2131165196
			public const int compat_notification_large_icon_max_width = 2131165196;
			
			// aapt resource value: 2131165197
			public const int delivery_magazine_height = 2131165197;
			
			// aapt resource value: 2131165198
			public const int delivery_magazine_width = 2131165198;
			
			// aapt resource value: 2131165199
			public const int dialog_buton_height = 2131165199;
			
			// aapt resource value: 2131165200
			public const int dialog_timepicker_size = 2131165200;
			
			// aapt resource value: 2131165201
			public const int dialog_title_size = 2131165201;
			
			// aapt resource value: 2131165202
			public const int dialog_windows_padding = 2131165202;

			// aapt resource value: 2131165203
			public const int event_day_text_size = 2131165203;
			
			// aapt resource value: 2131165204
			public const int event_dialog_day_text_size = 2131165204;
			
			// aapt resource value: 2131165205
			public const int event_dialog_input_text_size = 2131165205;
			
			// aapt resource value: 2131165206
			public const int event_dialog_menu_size = 2131165206;
			
			// aapt resource value: 2131165207
			public const int event_dialog_month_text_size = 2131165207;
			
			// aapt resource value: 2131165208
			public const int event_dialog_padding = 2131165208;
			
			// aapt resource value: 2131165210
			public const int event_dialog_weekdays_width = 2131165210;
			
			// aapt resource value: 2131165209
			public const int event_dialog_weekday_text_size = 2131165209;
			
			// aapt resource value: 2131165211
			public const int event_image_height = 2131165211;
			
			// aapt resource value: 2131165212
			public const int event_item_height = 2131165212;
			
			// aapt resource value: 2131165213
			public const int event_item_padding = 2131165213;
			
			// aapt resource value: 2131165214
			public const int event_month_text_size = 2131165214;
			
			// aapt resource value: 2131165215
			public const int event_nav_size = 2131165215;
			
			// aapt resource value: 2131165216
			public const int menu_icon_padding = 2131165216;
			
			// aapt resource value: 2131165217
			public const int menu_icon_size = 2131165217;
			
			// aapt resource value: 2131165218
			public const int menu_size = 2131165218;
			
			// aapt resource value: 2131165219
			public const int menu_text_size = 2131165219;
			
			// aapt resource value: 2131165220
			public const int menu_text_time_size = 2131165220;
			
			// aapt resource value: 2131165221
			public const int month_calendar_body_text_size = 2131165221;
			
			// aapt resource value: 2131165222
			public const int month_calendar_item_size = 2131165222;
			
			// aapt resource value: 2131165223
			public const int month_calendar_title_text_size = 2131165223;
			
			// aapt resource value: 2131165224
			public const int month_title_img_size = 2131165224;
			
			// aapt resource value: 2131165225
			public const int month_title_padding = 2131165225;
			
			// aapt resource value: 2131165226
			public const int month_title_size = 2131165226;
			
			// aapt resource value: 2131165227
			public const int month_title_text_size = 2131165227;
			
			// aapt resource value: 2131165228
			public const int nav_day_padding = 2131165228;
			
			// aapt resource value: 2131165229
			public const int nav_day_size = 2131165229;
			
			// aapt resource value: 2131165230
			public const int nav_height = 2131165230;
			
			// aapt resource value: 2131165231
			public const int nav_size = 2131165231;
			
			// aapt resource value: 2131165232
			public const int nav_text_size = 2131165232;
			
			// aapt resource value: 2131165233
			public const int notification_action_icon_size = 2131165233;
			
			// aapt resource value: 2131165234
			public const int notification_action_text_size = 2131165234;
			
			// aapt resource value: 2131165235
			public const int notification_big_circle_margin = 2131165235;
			
			// aapt resource value: 2131165236
			public const int notification_content_margin_start = 2131165236;
			
			// aapt resource value: 2131165237
			public const int notification_large_icon_height = 2131165237;
			
			// aapt resource value: 2131165238
			public const int notification_large_icon_width = 2131165238;
			
			// aapt resource value: 2131165239
			public const int notification_main_column_padding_top = 2131165239;
			
			// aapt resource value: 2131165240
			public const int notification_media_narrow_margin = 2131165240;
			
			// aapt resource value: 2131165241
			public const int notification_right_icon_size = 2131165241;
			
			// aapt resource value: 2131165242
			public const int notification_right_side_padding_top = 2131165242;
			
			// aapt resource value: 2131165243
			public const int notification_small_icon_background_padding = 2131165243;
			
			// aapt resource value: 2131165244
			public const int notification_small_icon_size_as_large = 2131165244;
			
			// aapt resource value: 2131165245
			public const int notification_subtext_size = 2131165245;
			
			// aapt resource value: 2131165246
			public const int notification_top_pad = 2131165246;
			
			// aapt resource value: 2131165247
			public const int notification_top_pad_large_text = 2131165247;
			
			// aapt resource value: 2131165248
			public const int person_item_text_size = 2131165248;
			
			// aapt resource value: 2131165249
			public const int service_comment_size = 2131165249;
			
			// aapt resource value: 2131165250
			public const int service_day_weight = 2131165250;
			
			// aapt resource value: 2131165251
			public const int service_dialog_margin_in = 2131165251;
			
			// aapt resource value: 2131165252
			public const int service_dlg_text_size = 2131165252;
			
			// aapt resource value: 2131165253
			public const int service_item_edit_dialog_button_size = 2131165253;
			
			// aapt resource value: 2131165254
			public const int service_item_edit_dialog_number_padding = 2131165254;
			
			// aapt resource value: 2131165255
			public const int service_item_edit_dialog_number_size = 2131165255;
			
			// aapt resource value: 2131165256
			public const int service_item_edit_dialog_number_width = 2131165256;
			
			// aapt resource value: 2131165257
			public const int service_item_edit_dialog_oval_size = 2131165257;
			
			// aapt resource value: 2131165258
			public const int service_item_edit_dialog_subtitle_size = 2131165258;
			
			// aapt resource value: 2131165259
			public const int service_item_height = 2131165259;
			
			// aapt resource value: 2131165260
			public const int service_item_height_01 = 2131165260;
			
			// aapt resource value: 2131165261
			public const int service_item_padding = 2131165261;
			
			// aapt resource value: 2131165262
			public const int service_item_subtitle_size = 2131165262;
			
			// aapt resource value: 2131165263
			public const int service_item_weight = 2131165263;
			
			// aapt resource value: 2131165264
			public const int service_minute_padding = 2131165264;
			
			// aapt resource value: 2131165265
			public const int service_notes_size = 2131165265;
			
			// aapt resource value: 2131165266
			public const int service_numeric_size = 2131165266;
			
			// aapt resource value: 2131165267
			public const int service_title_numeric_size = 2131165267;
			
			// aapt resource value: 2131165268
			public const int service_title_text_size = 2131165268;
			
			// aapt resource value: 2131165269
			public const int service_week_size = 2131165269;
			
			// aapt resource value: 2131165270
			public const int settings_ckb_img_size = 2131165270;
			
			// aapt resource value: 2131165271
			public const int settings_item_padding = 2131165271;
			
			// aapt resource value: 2131165272
			public const int settings_item_subtitle_text_size = 2131165272;
			
			// aapt resource value: 2131165273
			public const int settings_item_title_text_size = 2131165273;
			
			// aapt resource value: 2131165274
			public const int slider_size = 2131165274;
			
			// aapt resource value: 2131165275
			public const int splash_bottom = 2131165275;
			
			// aapt resource value: 2131165276
			public const int splash_top = 2131165276;
			
			// aapt resource value: 2131165277
			public const int year_calendar_body_text_size = 2131165277;
			
			// aapt resource value: 2131165278
			public const int year_calendar_mont_height = 2131165278;
			
			// aapt resource value: 2131165279
			public const int year_calendar_padding = 2131165279;
			
			// aapt resource value: 2131165280
			public const int year_calendar_title_text_size = 2131165280;

			// aapt resource value: 2131165281
			public const int year_title_size = 2131165281;
			
			
			// aapt resource value: 2131165282
			public const int docker_height = 2131165282;
			
			// aapt resource value: 2131165283
			public const int dp_50 = 2131165283;
			
			// aapt resource value: 2131165284
			public const int dropdown_padding_left = 2131165284;
			
			// aapt resource value: 2131165285
			public const int dropdown_padding_top = 2131165285;
			
			// aapt resource value: 2131165286
			public const int fragment_slider_size = 2131165286;
			
			// aapt resource value: 2131165287
			public const int height_panel = 2131165287;
			
			// aapt resource value: 2131165288
			public const int location_footer_height = 2131165288;
			
			// aapt resource value: 2131165289
			public const int my_spacing_normal = 2131165289;
			
			// aapt resource value: 2131165290
			public const int report_footer_height = 2131165290;
			
			// aapt resource value: 2131165291
			public const int size_60dp = 2131165291;
			
			// aapt resource value: 2131165292
			public const int top_bar_height = 2131165292;
			
			// aapt resource value: 2131165293
			public const int viewpagerdb_shadow_width = 2131165293;
			static Dimension() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public class Drawable {
			
			// aapt resource value: 2131230720
			public const int alarm = 2131230720;
			
			// aapt resource value: 2131230721
			public const int btn_default_focused = 2131230721;
			
			// aapt resource value: 2131230722
			public const int btn_default_pressed = 2131230722;
			
			// aapt resource value: 2131230723
			public const int button_selector = 2131230723;

			// aapt resource value: 2131230724
			public const int calendar = 2131230724;
			
			// aapt resource value: 2131230725
			public const int calll = 2131230725;
			
			// aapt resource value: 2131230726
			public const int chb_checked = 2131230726;

			// aapt resource value: 2131230727
			public const int chb_unchecked = 2131230727;
			
			// aapt resource value: 2131230728
			public const int check = 2131230728;
			
			// aapt resource value: 2131230729
			public const int circle = 2131230729;
			
			// aapt resource value: 2131230730
			public const int circle_add = 2131230730;
			
			// aapt resource value: 2131230731
			public const int circle_blank = 2131230731;
			
			// aapt resource value: 2131230732
			public const int circle_check = 2131230732;
			
			// aapt resource value: 2131230733
			public const int circle_delete = 2131230733;
			
			// aapt resource value: 2131230734
			public const int circle_sub = 2131230734;
			
			// aapt resource value: 2131230735
			public const int circledArrowLeft = 2131230735;
			
			// aapt resource value: 2131230736
			public const int circledArrowRight = 2131230736;
			
			// aapt resource value: 2131230737
			public const int common_full_open_on_phone = 2131230737;
			
			// aapt resource value: 2131230738
			public const int common_google_signin_btn_icon_dark = 2131230738;
			
			// aapt resource value: 2131230739
			public const int common_google_signin_btn_icon_dark_focused = 2131230739;
			
			// aapt resource value: 2131230740
			public const int common_google_signin_btn_icon_dark_normal = 2131230740;
			
			// aapt resource value: 2131230741
			public const int common_google_signin_btn_icon_dark_normal_background = 2131230741;
			
			// aapt resource value: 2131230742
			public const int common_google_signin_btn_icon_disabled = 2131230742;
			
			// aapt resource value: 2131230743
			public const int common_google_signin_btn_icon_light = 2131230743;
			
			// aapt resource value: 2131230744
			public const int common_google_signin_btn_icon_light_focused = 2131230744;
			
			// aapt resource value: 2131230745
			public const int common_google_signin_btn_icon_light_normal = 2131230745;
			
			// aapt resource value: 2131230746
			public const int common_google_signin_btn_icon_light_normal_background = 2131230746;
			
			// aapt resource value: 2131230747
			public const int common_google_signin_btn_text_dark = 2131230747;
			
			// aapt resource value: 2131230748
			public const int common_google_signin_btn_text_dark_focused = 2131230748;
			
			// aapt resource value: 2131230749
			public const int common_google_signin_btn_text_dark_normal = 2131230749;
			
			// aapt resource value: 2131230750
			public const int common_google_signin_btn_text_dark_normal_background = 2131230750;
			
			// aapt resource value: 2131230751
			public const int common_google_signin_btn_text_disabled = 2131230751;
			
			// aapt resource value: 2131230752
			public const int common_google_signin_btn_text_light = 2131230752;
			
			// aapt resource value: 2131230753
			public const int common_google_signin_btn_text_light_focused = 2131230753;
			
			// aapt resource value: 2131230754
			public const int common_google_signin_btn_text_light_normal = 2131230754;
			
			// aapt resource value: 2131230755
			public const int common_google_signin_btn_text_light_normal_background = 2131230755;
			
			// aapt resource value: 2131230756
			public const int contacts = 2131230756;
			
			// aapt resource value: 2131230757
			public const int dialog_title_background = 2131230757;
			
			// aapt resource value: 2131230758
			public const int donate = 2131230758;
			
			// aapt resource value: 2131230759
			public const int donate1 = 2131230759;
			
			// aapt resource value: 2131230760
			public const int donate2 = 2131230760;
			
			// aapt resource value: 2131230761
			public const int googleg_disabled_color_18 = 2131230761;
			
			// aapt resource value: 2131230762
			public const int googleg_standard_color_18 = 2131230762;
			
			// aapt resource value: 2131230763
			public const int ic_call_answer = 2131230763;
			
			// aapt resource value: 2131230764
			public const int ic_call_answer_low = 2131230764;
			
			// aapt resource value: 2131230765
			public const int ic_call_answer_video = 2131230765;
			
			// aapt resource value: 2131230766
			public const int ic_call_answer_video_low = 2131230766;
			
			// aapt resource value: 2131230767
			public const int ic_call_decline = 2131230767;
			
			// aapt resource value: 2131230768
			public const int ic_call_decline_low = 2131230768;
			
			// aapt resource value: 2131230769
			public const int icon = 2131230769;
			
			// aapt resource value: 2131230770
			public const int list_selector = 2131230770;
			
			// aapt resource value: 2131230771
			public const int list_selector_grey = 2131230771;
			
			// aapt resource value: 2131230772
			public const int list_selector_selected = 2131230772;
			
			// aapt resource value: 2131230773
			public const int location = 2131230773;
			
			// aapt resource value: 2131230774
			public const int mark1 = 2131230774;
			
			// aapt resource value: 2131230775
			public const int menu = 2131230775;
			
			// aapt resource value: 2131230776
			public const int month_01 = 2131230776;
			
			// aapt resource value: 2131230777
			public const int month_02 = 2131230777;
			
			// aapt resource value: 2131230778
			public const int month_03 = 2131230778;
			
			// aapt resource value: 2131230779
			public const int month_04 = 2131230779;
			
			// aapt resource value: 2131230780
			public const int month_05 = 2131230780;
			
			// aapt resource value: 2131230781
			public const int month_06 = 2131230781;
			
			// aapt resource value: 2131230782
			public const int month_07 = 2131230782;
			
			// aapt resource value: 2131230783
			public const int month_08 = 2131230783;
			
			// aapt resource value: 2131230784
			public const int month_09 = 2131230784;
			
			// aapt resource value: 2131230785
			public const int month_10 = 2131230785;
			
			// aapt resource value: 2131230786
			public const int month_11 = 2131230786;
			
			// aapt resource value: 2131230787
			public const int month_12 = 2131230787;
			
			// aapt resource value: 2131230788
			public const int moveTime = 2131230788;
			
			// aapt resource value: 2131230789
			public const int navAdd = 2131230789;
			
			// aapt resource value: 2131230790
			public const int navAlarm = 2131230790;
			
			// aapt resource value: 2131230791
			public const int navCalendar = 2131230791;
			
			// aapt resource value: 2131230792
			public const int navDeliveries = 2131230792;
			
			// aapt resource value: 2131230793
			public const int navLeft = 2131230793;
			
			// aapt resource value: 2131230794
			public const int navReport = 2131230794;
			
			// aapt resource value: 2131230795
			public const int navReport2 = 2131230795;
			
			// aapt resource value: 2131230796
			public const int navRight = 2131230796;
			
			// aapt resource value: 2131230797
			public const int navRight2 = 2131230797;
			
			// aapt resource value: 2131230798
			public const int navService = 2131230798;
			
			// aapt resource value: 2131230799
			public const int navSettings = 2131230799;
			
			// aapt resource value: 2131230800
			public const int navStand = 2131230800;
			
			// aapt resource value: 2131230801
			public const int navVisit = 2131230801;
			
			// aapt resource value: 2131230802
			public const int notification_action_background = 2131230802;
			
			// aapt resource value: 2131230803
			public const int notification_bg = 2131230803;
			
			// aapt resource value: 2131230804
			public const int notification_bg_low = 2131230804;
			
			// aapt resource value: 2131230805
			public const int notification_bg_low_normal = 2131230805;
			
			// aapt resource value: 2131230806
			public const int notification_bg_low_pressed = 2131230806;
			
			// aapt resource value: 2131230807
			public const int notification_bg_normal = 2131230807;
			
			// aapt resource value: 2131230808
			public const int notification_bg_normal_pressed = 2131230808;
			
			// aapt resource value: 2131230809
			public const int notification_icon_background = 2131230809;
			
			// aapt resource value: 2131230810
			public const int notification_oversize_large_icon_bg = 2131230810;
			
			// aapt resource value: 2131230811
			public const int notification_template_icon_bg = 2131230811;
			
			// aapt resource value: 2131230812
			public const int notification_template_icon_low_bg = 2131230812;
			
			// aapt resource value: 2131230813
			public const int notification_tile_bg = 2131230813;
			
			// aapt resource value: 2131230814
			public const int notify_panel_notification_icon_bg = 2131230814;
			
			// aapt resource value: 2131230815
			public const int oval = 2131230815;
			
			// aapt resource value: 2131230816
			public const int oval_shadow = 2131230816;
			
			// aapt resource value: 2131230817
			public const int panel_gradient = 2131230817;
			
			// aapt resource value: 2131230818
			public const int pencil = 2131230818;
			
			// aapt resource value: 2131230819
			public const int plus = 2131230819;
			
			// aapt resource value: 2131230820
			public const int rectangle_rounded_bottom = 2131230820;
			
			// aapt resource value: 2131230821
			public const int rectangle_rounded_top = 2131230821;
			
			// aapt resource value: 2131230822
			public const int recurring = 2131230822;
			
			// aapt resource value: 2131230823
			public const int recycle = 2131230823;
			
			// aapt resource value: 2131230824
			public const int save = 2131230824;
			
			// aapt resource value: 2131230825
			public const int season_autumn = 2131230825;
			
			// aapt resource value: 2131230826
			public const int season_spring = 2131230826;
			
			// aapt resource value: 2131230827
			public const int season_summer = 2131230827;
			
			// aapt resource value: 2131230828
			public const int season_winter = 2131230828;
			
			// aapt resource value: 2131230829
			public const int send = 2131230829;
			
			// aapt resource value: 2131230830
			public const int slider_gradient_left = 2131230830;
			
			// aapt resource value: 2131230831
			public const int slider_gradient_right = 2131230831;
			
			// aapt resource value: 2131230832
			public const int spinner = 2131230832;
			
			// aapt resource value: 2131230833
			public const int splash = 2131230833;
			
			// aapt resource value: 2131230834
			public const int splash_bottom = 2131230834;
			
			// aapt resource value: 2131230835
			public const int splash_image = 2131230835;
			
			// aapt resource value: 2131230836
			public const int text_black_selector = 2131230836;
			
			// aapt resource value: 2131230837
			public const int text_gray_selector = 2131230837;
			
			// aapt resource value: 2131230838
			public const int text_mark_selector = 2131230838;
			
			// aapt resource value: 2131230839
			public const int text_selector = 2131230839;
			
			// aapt resource value: 2131230840
			public const int text_white_selector = 2131230840;
			
			// aapt resource value: 2131230841
			public const int today = 2131230841;
			
			// aapt resource value: 2131230842
			public const int trash = 2131230842;
			
			// aapt resource value: 2131230843
			public const int view_details = 2131230843;
			
			
			// aapt resource value: 2131230844
			public const int BtnYellowFooterSelector = 2131230844;
			
			// aapt resource value: 2131230845
			public const int BtnYellowSelector = 2131230845;
			
			// aapt resource value: 2131230846
			public const int CalendarBackgroundStyle = 2131230846;
			
			// aapt resource value: 2131230847
			public const int bg_person_itm = 2131230847;
			
			// aapt resource value: 2131230848
			public const int border_indicator = 2131230848;
			
			// aapt resource value: 2131230849
			public const int border_today_indicator = 2131230849;
			
			// aapt resource value: 2131230850
			public const int checkbox_checked_green_material = 2131230850;
			
			// aapt resource value: 2131230851
			public const int checkbox_unchecked_green_material = 2131230851;
			
			// aapt resource value: 2131230852
			public const int ellipsis = 2131230852;
			
			// aapt resource value: 2131230853
			public const int ic_arrow_down = 2131230853;
			
			// aapt resource value: 2131230854
			public const int ic_calendar = 2131230854;
			
			// aapt resource value: 2131230855
			public const int image = 2131230855;
			
			// aapt resource value: 2131230856
			public const int list_menu_add_location = 2131230856;
			
			// aapt resource value: 2131230857
			public const int report_item_background_current_layout = 2131230857;
			
			// aapt resource value: 2131230858
			public const int report_item_background_layout = 2131230858;
			
			// aapt resource value: 2131230859
			public const int viewpagerdb_shadow_left = 2131230859;
			
			// aapt resource value: 2131230860
			public const int viewpagerdb_shadow_right = 2131230860;
			static Drawable() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			// aapt resource value: 2131296256
			public const int EventsCount = 2131296256;
			
			// aapt resource value: 2131296257
			public const int Frame = 2131296257;
			
			// aapt resource value: 2131296258
			public const int Image = 2131296258;
			
			// aapt resource value: 2131296259
			public const int Text = 2131296259;
			
			// aapt resource value: 2131296260
			public const int accessibility_action_clickable_span = 2131296260;
			
			// aapt resource value: 2131296261
			public const int accessibility_custom_action_0 = 2131296261;
			
			// aapt resource value: 2131296262
			public const int accessibility_custom_action_1 = 2131296262;
			
			// aapt resource value: 2131296263
			public const int accessibility_custom_action_10 = 2131296263;
			
			// aapt resource value: 2131296264
			public const int accessibility_custom_action_11 = 2131296264;
			
			// aapt resource value: 2131296265
			public const int accessibility_custom_action_12 = 2131296265;
			
			// aapt resource value: 2131296266
			public const int accessibility_custom_action_13 = 2131296266;
			
			// aapt resource value: 2131296267
			public const int accessibility_custom_action_14 = 2131296267;
			
			// aapt resource value: 2131296268
			public const int accessibility_custom_action_15 = 2131296268;
			
			// aapt resource value: 2131296269
			public const int accessibility_custom_action_16 = 2131296269;
			
			// aapt resource value: 2131296270
			public const int accessibility_custom_action_17 = 2131296270;
			
			// aapt resource value: 2131296271
			public const int accessibility_custom_action_18 = 2131296271;
			
			// aapt resource value: 2131296272
			public const int accessibility_custom_action_19 = 2131296272;
			
			// aapt resource value: 2131296273
			public const int accessibility_custom_action_2 = 2131296273;
			
			// aapt resource value: 2131296274
			public const int accessibility_custom_action_20 = 2131296274;
			
			// aapt resource value: 2131296275
			public const int accessibility_custom_action_21 = 2131296275;
			
			// aapt resource value: 2131296276
			public const int accessibility_custom_action_22 = 2131296276;
			
			// aapt resource value: 2131296277
			public const int accessibility_custom_action_23 = 2131296277;
			
			// aapt resource value: 2131296278
			public const int accessibility_custom_action_24 = 2131296278;
			
			// aapt resource value: 2131296279
			public const int accessibility_custom_action_25 = 2131296279;
			
			// aapt resource value: 2131296280
			public const int accessibility_custom_action_26 = 2131296280;
			
			// aapt resource value: 2131296281
			public const int accessibility_custom_action_27 = 2131296281;
			
			// aapt resource value: 2131296282
			public const int accessibility_custom_action_28 = 2131296282;
			
			// aapt resource value: 2131296283
			public const int accessibility_custom_action_29 = 2131296283;
			
			// aapt resource value: 2131296284
			public const int accessibility_custom_action_3 = 2131296284;
			
			// aapt resource value: 2131296285
			public const int accessibility_custom_action_30 = 2131296285;
			
			// aapt resource value: 2131296286
			public const int accessibility_custom_action_31 = 2131296286;
			
			// aapt resource value: 2131296287
			public const int accessibility_custom_action_4 = 2131296287;
			
			// aapt resource value: 2131296288
			public const int accessibility_custom_action_5 = 2131296288;
			
			// aapt resource value: 2131296289
			public const int accessibility_custom_action_6 = 2131296289;
			
			// aapt resource value: 2131296290
			public const int accessibility_custom_action_7 = 2131296290;
			
			// aapt resource value: 2131296291
			public const int accessibility_custom_action_8 = 2131296291;
			
			// aapt resource value: 2131296292
			public const int accessibility_custom_action_9 = 2131296292;
			
			// aapt resource value: 2131296293
			public const int action_container = 2131296293;
			
			// aapt resource value: 2131296294
			public const int action_divider = 2131296294;
			
			// aapt resource value: 2131296295
			public const int action_image = 2131296295;
			
			// aapt resource value: 2131296296
			public const int action_text = 2131296296;
			
			// aapt resource value: 2131296297
			public const int actions = 2131296297;
			
			// aapt resource value: 2131296298
			public const int adjust_height = 2131296298;
			
			// aapt resource value: 2131296299
			public const int adjust_width = 2131296299;
			
			// aapt resource value: 2131296300
			public const int @async = 2131296300;
			
			// aapt resource value: 2131296301
			public const int attach_contact = 2131296301;
			
			// aapt resource value: 2131296302
			public const int auto = 2131296302;
			
			// aapt resource value: 2131296303
			public const int bActivate = 2131296303;

			// aapt resource value: 2131296304
			public const int bAdd = 2131296304;
			
			// aapt resource value: 2131296305
			public const int bAddMagazines = 2131296305;
			
			// aapt resource value: 2131296306
			public const int bBack = 2131296306;
			
			// aapt resource value: 2131296307
			public const int bCalendar = 2131296307;
			
			// aapt resource value: 2131296308
			public const int bCalendarType = 2131296308;
			
			// aapt resource value: 2131296309
			public const int bCall = 2131296309;
			
			// aapt resource value: 2131296310
			public const int bCancel = 2131296310;
			
			// aapt resource value: 2131296311
			public const int bCheck = 2131296311;
			
			// aapt resource value: 2131296312
			public const int bCircle = 2131296312;
			
			// aapt resource value: 2131296313
			public const int bClear = 2131296313;
			
			// aapt resource value: 2131296314
			public const int bDelete = 2131296314;
			
			// aapt resource value: 2131296315
			public const int bDonate = 2131296315;
			
			// aapt resource value: 2131296316
			public const int bEdit = 2131296316;
			
			// aapt resource value: 2131296317
			public const int bLocation = 2131296317;
			
			// aapt resource value: 2131296318
			public const int bMenu = 2131296318;
			
			// aapt resource value: 2131296319
			public const int bMonth = 2131296319;
			
			// aapt resource value: 2131296320
			public const int bMove = 2131296320;
			
			// aapt resource value: 2131296321
			public const int bNext = 2131296321;
			
			// aapt resource value: 2131296322
			public const int bNotification = 2131296322;
			
			// aapt resource value: 2131296323
			public const int bPlus = 2131296323;
			
			// aapt resource value: 2131296324
			public const int bPrev = 2131296324;
			
			// aapt resource value: 2131296325
			public const int bRecurringType = 2131296325;
			
			// aapt resource value: 2131296326
			public const int bReport = 2131296326;
			
			// aapt resource value: 2131296327
			public const int bSave = 2131296327;
			
			// aapt resource value: 2131296328
			public const int bSend = 2131296328;
			
			// aapt resource value: 2131296329
			public const int bService = 2131296329;
			
			// aapt resource value: 2131296330
			public const int bStand = 2131296330;
			
			// aapt resource value: 2131296331
			public const int bSub = 2131296331;
			
			// aapt resource value: 2131296332
			public const int bToday = 2131296332;

			// aapt resource value: 2131296333
			public const int bView = 2131296333;

			// aapt resource value: 2131296334
			public const int bVisit = 2131296334;
			
			// aapt resource value: 2131296335
			public const int bWeek = 2131296335;
			
			// aapt resource value: 2131296336
			public const int bYear = 2131296336;
			
			// aapt resource value: 2131296337
			public const int blocking = 2131296337;
			
			// aapt resource value: 2131296338
			public const int bottomView = 2131296338;
			
			// aapt resource value: 2131296339
			public const int buttons = 2131296339;
			
			// aapt resource value: 2131296340
			public const int calendar_days_view = 2131296340;
			
			// aapt resource value: 2131296341
			public const int calendar_month_view = 2131296341;
			
			// aapt resource value: 2131296342
			public const int chk00 = 2131296342;
			
			// aapt resource value: 2131296343
			public const int chk01 = 2131296343;
			
			// aapt resource value: 2131296344
			public const int chk02 = 2131296344;
			
			// aapt resource value: 2131296345
			public const int chk03 = 2131296345;
			
			// aapt resource value: 2131296346
			public const int chk04 = 2131296346;
			
			// aapt resource value: 2131296347
			public const int chk05 = 2131296347;
			
			// aapt resource value: 2131296348
			public const int chk06 = 2131296348;
			
			// aapt resource value: 2131296349
			public const int chkApr = 2131296349;
			
			// aapt resource value: 2131296350
			public const int chkAug = 2131296350;
			
			// aapt resource value: 2131296351
			public const int chkDec = 2131296351;
			
			// aapt resource value: 2131296352
			public const int chkFeb = 2131296352;
			
			// aapt resource value: 2131296353
			public const int chkJan = 2131296353;
			
			// aapt resource value: 2131296354
			public const int chkJul = 2131296354;
			
			// aapt resource value: 2131296355
			public const int chkJun = 2131296355;
			
			// aapt resource value: 2131296356
			public const int chkMar = 2131296356;
			
			// aapt resource value: 2131296357
			public const int chkMay = 2131296357;
			
			// aapt resource value: 2131296358
			public const int chkNov = 2131296358;
			
			// aapt resource value: 2131296359
			public const int chkOct = 2131296359;
			
			// aapt resource value: 2131296360
			public const int chkSep = 2131296360;
			
			// aapt resource value: 2131296361
			public const int chronometer = 2131296361;
			
			// aapt resource value: 2131296362
			public const int comment = 2131296362;
			
			// aapt resource value: 2131296363
			public const int comment_edit = 2131296363;
			
			// aapt resource value: 2131296364
			public const int comment_remove = 2131296364;
			
			// aapt resource value: 2131296365
			public const int ctx = 2131296365;
			
			// aapt resource value: 2131296366
			public const int dark = 2131296366;
			
			// aapt resource value: 2131296367
			public const int datePicker = 2131296367;
			
			// aapt resource value: 2131296368
			public const int day = 2131296368;
			
			// aapt resource value: 2131296369
			public const int delivery_second = 2131296369;
			
			// aapt resource value: 2131296370
			public const int dialog_button = 2131296370;
			
			// aapt resource value: 2131296371
			public const int edit = 2131296371;
			
			// aapt resource value: 2131296372
			public const int editText = 2131296372;
			
			// aapt resource value: 2131296373
			public const int edit_text_id = 2131296373;
			
			// aapt resource value: 2131296374
			public const int edtAddress = 2131296374;
			
			// aapt resource value: 2131296375
			public const int edtComment = 2131296375;
			
			// aapt resource value: 2131296376
			public const int edtEmail = 2131296376;
			
			// aapt resource value: 2131296377
			public const int edtFullName = 2131296377;
			
			// aapt resource value: 2131296378
			public const int edtHours = 2131296378;
			
			// aapt resource value: 2131296379
			public const int edtMinutes = 2131296379;
			
			// aapt resource value: 2131296380
			public const int edtNotes = 2131296380;
			
			// aapt resource value: 2131296381
			public const int edtPhone = 2131296381;
			
			// aapt resource value: 2131296382
			public const int edtPublications = 2131296382;
			
			// aapt resource value: 2131296383
			public const int edtStudies = 2131296383;
			
			// aapt resource value: 2131296384
			public const int edtVideo = 2131296384;
			
			// aapt resource value: 2131296385
			public const int edtVisits = 2131296385;
			
			// aapt resource value: 2131296386
			public const int events = 2131296386;
			
			// aapt resource value: 2131296387
			public const int forever = 2131296387;
			
			// aapt resource value: 2131296388
			public const int fragment_container_view_tag = 2131296388;
			
			// aapt resource value: 2131296389
			public const int frameLayout1 = 2131296389;
			
			// aapt resource value: 2131296390
			public const int frameLayout2 = 2131296390;
			
			// aapt resource value: 2131296391
			public const int frameLayout3 = 2131296391;
			
			// aapt resource value: 2131296392
			public const int header = 2131296392;
			
			// aapt resource value: 2131296393
			public const int hide_ime_id = 2131296393;
			
			// aapt resource value: 2131296394
			public const int icon = 2131296394;
			
			// aapt resource value: 2131296395
			public const int icon_group = 2131296395;
			
			// aapt resource value: 2131296396
			public const int icon_only = 2131296396;
			
			// aapt resource value: 2131296397
			public const int image = 2131296397;
			
			// aapt resource value: 2131296398
			public const int imageView1 = 2131296398;
			
			// aapt resource value: 2131296399
			public const int imageView2 = 2131296399;
			
			// aapt resource value: 2131296400
			public const int imageView3 = 2131296400;
			
			// aapt resource value: 2131296401
			public const int imgButton = 2131296401;
			
			// aapt resource value: 2131296402
			public const int imgCalendar = 2131296402;
			
			// aapt resource value: 2131296403
			public const int imgChk = 2131296403;
			
			// aapt resource value: 2131296404
			public const int imgSeason = 2131296404;
			
			// aapt resource value: 2131296405
			public const int imgShadow = 2131296405;
			
			// aapt resource value: 2131296406
			public const int imgType = 2131296406;
			
			// aapt resource value: 2131296407
			public const int include1 = 2131296407;
			
			// aapt resource value: 2131296408
			public const int include2 = 2131296408;
			
			// aapt resource value: 2131296409
			public const int info = 2131296409;
			
			// aapt resource value: 2131296410
			public const int italic = 2131296410;
			
			// aapt resource value: 2131296411
			public const int lb00 = 2131296411;
			
			// aapt resource value: 2131296412
			public const int lb01 = 2131296412;
			
			// aapt resource value: 2131296413
			public const int lb02 = 2131296413;
			
			// aapt resource value: 2131296414
			public const int lb03 = 2131296414;
			
			// aapt resource value: 2131296415
			public const int lb04 = 2131296415;
			
			// aapt resource value: 2131296416
			public const int lb05 = 2131296416;
			
			// aapt resource value: 2131296417
			public const int lb06 = 2131296417;
			
			// aapt resource value: 2131296418
			public const int lbAddress = 2131296418;
			
			// aapt resource value: 2131296419
			public const int lbApr = 2131296419;
			
			// aapt resource value: 2131296420
			public const int lbAttachedContact = 2131296420;
			
			// aapt resource value: 2131296421
			public const int lbAug = 2131296421;
			
			// aapt resource value: 2131296422
			public const int lbCancel = 2131296422;
			
			// aapt resource value: 2131296423
			public const int lbComment = 2131296423;
			
			// aapt resource value: 2131296424
			public const int lbDate = 2131296424;
			
			// aapt resource value: 2131296425
			public const int lbDay = 2131296425;
			
			// aapt resource value: 2131296426
			public const int lbDec = 2131296426;
			
			// aapt resource value: 2131296427
			public const int lbFeb = 2131296427;
			
			// aapt resource value: 2131296428
			public const int lbFinishDate = 2131296428;
			
			// aapt resource value: 2131296429
			public const int lbFullName = 2131296429;
			
			// aapt resource value: 2131296430
			public const int lbJan = 2131296430;
			
			// aapt resource value: 2131296431
			public const int lbJul = 2131296431;
			
			// aapt resource value: 2131296432
			public const int lbJun = 2131296432;
			
			// aapt resource value: 2131296433
			public const int lbLocationName = 2131296433;
			
			// aapt resource value: 2131296434
			public const int lbMar = 2131296434;
			
			// aapt resource value: 2131296435
			public const int lbMay = 2131296435;
			
			// aapt resource value: 2131296436
			public const int lbMinutesIncreased = 2131296436;
			
			// aapt resource value: 2131296437
			public const int lbMinutesReduced = 2131296437;
			
			// aapt resource value: 2131296438
			public const int lbMonth = 2131296438;
			
			// aapt resource value: 2131296439
			public const int lbNotes = 2131296439;
			
			// aapt resource value: 2131296440
			public const int lbNotify = 2131296440;
			
			// aapt resource value: 2131296441
			public const int lbNov = 2131296441;
			
			// aapt resource value: 2131296442
			public const int lbOct = 2131296442;
			
			// aapt resource value: 2131296443
			public const int lbPeriod = 2131296443;
			
			// aapt resource value: 2131296444
			public const int lbPublications = 2131296444;
			
			// aapt resource value: 2131296445
			public const int lbPublications1 = 2131296445;
			
			// aapt resource value: 2131296446
			public const int lbRecurringType = 2131296446;
			
			// aapt resource value: 2131296447
			public const int lbSave = 2131296447;
			
			// aapt resource value: 2131296448
			public const int lbSep = 2131296448;
			
			// aapt resource value: 2131296449
			public const int lbStudies = 2131296449;
			
			// aapt resource value: 2131296450
			public const int lbSubTite = 2131296450;
			
			// aapt resource value: 2131296451
			public const int lbText = 2131296451;
			
			// aapt resource value: 2131296452
			public const int lbTime = 2131296452;
			
			// aapt resource value: 2131296453
			public const int lbTitle = 2131296453;
			
			// aapt resource value: 2131296454
			public const int lbTitleTime = 2131296454;
			
			// aapt resource value: 2131296455
			public const int lbVideo = 2131296455;
			
			// aapt resource value: 2131296456
			public const int lbVisits = 2131296456;
			
			// aapt resource value: 2131296457
			public const int lbWeek = 2131296457;
			
			// aapt resource value: 2131296458
			public const int lbWeekDay = 2131296458;
			
			// aapt resource value: 2131296459
			public const int lbYear = 2131296459;
			
			// aapt resource value: 2131296460
			public const int light = 2131296460;
			
			// aapt resource value: 2131296461
			public const int line1 = 2131296461;
			
			// aapt resource value: 2131296462
			public const int line3 = 2131296462;
			
			// aapt resource value: 2131296463
			public const int linearLayout1 = 2131296463;
			
			// aapt resource value: 2131296464
			public const int linearLayout2 = 2131296464;
			
			// aapt resource value: 2131296465
			public const int linearLayout3 = 2131296465;
			
			// aapt resource value: 2131296466
			public const int linearLayout5 = 2131296466;
			
			// aapt resource value: 2131296467
			public const int linearLayout6 = 2131296467;
			
			// aapt resource value: 2131296468
			public const int linearLayout7 = 2131296468;
			
			// aapt resource value: 2131296469
			public const int linearLayout8 = 2131296469;
			
			// aapt resource value: 2131296470
			public const int list = 2131296470;
			
			// aapt resource value: 2131296471
			public const int listView = 2131296471;
			
			// aapt resource value: 2131296472
			public const int list_frame = 2131296472;
			
			// aapt resource value: 2131296473
			public const int lv = 2131296473;
			
			// aapt resource value: 2131296474
			public const int lvActivation = 2131296474;
			
			// aapt resource value: 2131296475
			public const int lvAttachedContact = 2131296475;
			
			// aapt resource value: 2131296476
			public const int lvAutomatically = 2131296476;

			// aapt resource value: 2131296477
			public const int lvAwake = 2131296477;
			
			// aapt resource value: 2131296478
			public const int lvCount = 2131296478;
			
			// aapt resource value: 2131296479
			public const int lvDate = 2131296479;
			
			// aapt resource value: 2131296480
			public const int lvDay = 2131296480;
			
			// aapt resource value: 2131296481
			public const int lvEvent = 2131296481;

			// aapt resource value: 2131296482
			public const int lvExpiration = 2131296482;
			
			// aapt resource value: 2131296483
			public const int lvHours = 2131296483;
			
			// aapt resource value: 2131296484
			public const int lvMagazines = 2131296484;
			
			// aapt resource value: 2131296485
			public const int lvMenu = 2131296485;
			
			// aapt resource value: 2131296486
			public const int lvMinutes = 2131296486;
			
			// aapt resource value: 2131296487
			public const int lvMinutesIncreased = 2131296487;
			
			// aapt resource value: 2131296488
			public const int lvMinutesReduced = 2131296488;
			
			// aapt resource value: 2131296489
			public const int lvMovingState = 2131296489;
			
			// aapt resource value: 2131296490
			public const int lvNotes = 2131296490;
			
			// aapt resource value: 2131296491
			public const int lvPublications = 2131296491;
			
			// aapt resource value: 2131296492
			public const int lvSave = 2131296492;
			
			// aapt resource value: 2131296493
			public const int lvSaveCancel = 2131296493;
			
			// aapt resource value: 2131296494
			public const int lvSaveTime = 2131296494;
			
			// aapt resource value: 2131296495
			public const int lvTitle = 2131296495;
			
			// aapt resource value: 2131296496
			public const int lvTotal = 2131296496;
			
			// aapt resource value: 2131296497
			public const int lvVideo = 2131296497;
			
			// aapt resource value: 2131296498
			public const int lvView = 2131296498;
			
			// aapt resource value: 2131296499
			public const int lvView3 = 2131296499;
			
			// aapt resource value: 2131296500
			public const int lvView4 = 2131296500;
			
			// aapt resource value: 2131296501
			public const int lvView5 = 2131296501;
			
			// aapt resource value: 2131296502
			public const int lvVisits = 2131296502;
			
			// aapt resource value: 2131296503
			public const int lvWatchtower = 2131296503;
			
			// aapt resource value: 2131296504
			public const int lvWeekDays = 2131296504;
			
			// aapt resource value: 2131296505
			public const int mark = 2131296505;
			
			// aapt resource value: 2131296506
			public const int menuView = 2131296506;
			
			// aapt resource value: 2131296507
			public const int minutes = 2131296507;
			
			// aapt resource value: 2131296508
			public const int minutes_move = 2131296508;
			
			// aapt resource value: 2131296509
			public const int minutes_remove = 2131296509;
			
			// aapt resource value: 2131296510
			public const int month = 2131296510;
			
			// aapt resource value: 2131296511
			public const int monthView = 2131296511;
			
			// aapt resource value: 2131296512
			public const int move_15_min = 2131296512;
			
			// aapt resource value: 2131296513
			public const int move_1_hours = 2131296513;
			
			// aapt resource value: 2131296514
			public const int move_2_hours = 2131296514;
			
			// aapt resource value: 2131296515
			public const int move_3_hours = 2131296515;
			
			// aapt resource value: 2131296516
			public const int move_4_hours = 2131296516;
			
			// aapt resource value: 2131296517
			public const int move_other = 2131296517;
			
			// aapt resource value: 2131296518
			public const int move_today = 2131296518;
			
			// aapt resource value: 2131296519
			public const int move_tomorrow = 2131296519;
			
			// aapt resource value: 2131296520
			public const int navBar = 2131296520;
			
			// aapt resource value: 2131296521
			public const int navCalendar = 2131296521;
			
			// aapt resource value: 2131296522
			public const int navDeliveries = 2131296522;
			
			// aapt resource value: 2131296523
			public const int navReport = 2131296523;
			
			// aapt resource value: 2131296524
			public const int navSettings = 2131296524;
			
			// aapt resource value: 2131296525
			public const int none = 2131296525;
			
			// aapt resource value: 2131296526
			public const int normal = 2131296526;
			
			// aapt resource value: 2131296527
			public const int notification_background = 2131296527;
			
			// aapt resource value: 2131296528
			public const int notification_main_column = 2131296528;
			
			// aapt resource value: 2131296529
			public const int notification_main_column_container = 2131296529;
			
			// aapt resource value: 2131296530
			public const int panel = 2131296530;
			
			// aapt resource value: 2131296531
			public const int panelEdit = 2131296531;
			
			// aapt resource value: 2131296532
			public const int pkDay = 2131296532;
			
			// aapt resource value: 2131296533
			public const int rGroup = 2131296533;

			// aapt resource value: 2131296534
			public const int rbAfter = 2131296534;
			
			// aapt resource value: 2131296535
			public const int rbDay = 2131296535;
			
			// aapt resource value: 2131296536
			public const int rbNever = 2131296536;
			
			// aapt resource value: 2131296537
			public const int rbWeek = 2131296537;
			
			// aapt resource value: 2131296538
			public const int @remove = 2131296538;
			
			// aapt resource value: 2131296539
			public const int remove_contact = 2131296539;
			
			// aapt resource value: 2131296540
			public const int report_drawn = 2131296540;
			
			// aapt resource value: 2131296541
			public const int rgDayWeek = 2131296541;
			
			// aapt resource value: 2131296542
			public const int right_icon = 2131296542;
			
			// aapt resource value: 2131296543
			public const int right_side = 2131296543;
			
			// aapt resource value: 2131296544
			public const int scrollView = 2131296544;
			
			// aapt resource value: 2131296545
			public const int select = 2131296545;
			
			// aapt resource value: 2131296546
			public const int select_location = 2131296546;
			
			// aapt resource value: 2131296547
			public const int send_by_email = 2131296547;
			
			// aapt resource value: 2131296548
			public const int send_by_sms = 2131296548;
			
			// aapt resource value: 2131296549
			public const int send_by_telegram = 2131296549;
			
			// aapt resource value: 2131296550
			public const int send_by_viber = 2131296550;
			
			// aapt resource value: 2131296551
			public const int send_by_whatsapp = 2131296551;
			
			// aapt resource value: 2131296552
			public const int send_report = 2131296552;
			
			// aapt resource value: 2131296553
			public const int service_report = 2131296553;
			
			// aapt resource value: 2131296554
			public const int special_effects_controller_view_tag = 2131296554;
			
			// aapt resource value: 2131296555
			public const int standard = 2131296555;
			
			// aapt resource value: 2131296556
			public const int sub_title = 2131296556;
			
			// aapt resource value: 2131296557
			public const int tag_accessibility_actions = 2131296557;
			
			// aapt resource value: 2131296558
			public const int tag_accessibility_clickable_spans = 2131296558;
			
			// aapt resource value: 2131296559
			public const int tag_accessibility_heading = 2131296559;
			
			// aapt resource value: 2131296560
			public const int tag_accessibility_pane_title = 2131296560;
			
			// aapt resource value: 2131296561
			public const int tag_on_apply_window_listener = 2131296561;
			
			// aapt resource value: 2131296562
			public const int tag_on_receive_content_listener = 2131296562;
			
			// aapt resource value: 2131296563
			public const int tag_on_receive_content_mime_types = 2131296563;
			
			// aapt resource value: 2131296564
			public const int tag_screen_reader_focusable = 2131296564;
			
			// aapt resource value: 2131296565
			public const int tag_state_description = 2131296565;
			
			// aapt resource value: 2131296566
			public const int tag_transition_group = 2131296566;
			
			// aapt resource value: 2131296567
			public const int tag_unhandled_key_event_manager = 2131296567;
			
			// aapt resource value: 2131296568
			public const int tag_unhandled_key_listeners = 2131296568;
			
			// aapt resource value: 2131296569
			public const int tag_window_insets_animation_callback = 2131296569;
			
			// aapt resource value: 2131296570
			public const int text = 2131296570;
			
			// aapt resource value: 2131296571
			public const int text2 = 2131296571;
			
			// aapt resource value: 2131296572
			public const int textView1 = 2131296572;
			
			// aapt resource value: 2131296573
			public const int textView2 = 2131296573;
			
			// aapt resource value: 2131296574
			public const int time = 2131296574;
			
			// aapt resource value: 2131296575
			public const int timePicker = 2131296575;
			
			// aapt resource value: 2131296576
			public const int title = 2131296576;
			
			// aapt resource value: 2131296577
			public const int titleView = 2131296577;
			
			// aapt resource value: 2131296578
			public const int view1 = 2131296578;
			
			// aapt resource value: 2131296579
			public const int view2 = 2131296579;
			
			// aapt resource value: 2131296580
			public const int view3 = 2131296580;
			
			// aapt resource value: 2131296581
			public const int view_tree_lifecycle_owner = 2131296581;
			
			// aapt resource value: 2131296582
			public const int view_tree_on_back_pressed_dispatcher_owner = 2131296582;
			
			// aapt resource value: 2131296583
			public const int view_tree_saved_state_registry_owner = 2131296583;
			
			// aapt resource value: 2131296584
			public const int view_tree_view_model_store_owner = 2131296584;
			
			// aapt resource value: 2131296585
			public const int visible_removing_fragment_view_tag = 2131296585;
			
			// aapt resource value: 2131296587
			public const int weekday = 2131296587;
			
			// aapt resource value: 2131296586
			public const int weekDays = 2131296586;
			
			// aapt resource value: 2131296588
			public const int wide = 2131296588;
			
			
			// aapt resource value: 2131296589
			public const int Btn_Left = 2131296589;
			
			// aapt resource value: 2131296590
			public const int Btn_Right = 2131296590;
			
			// aapt resource value: 2131296591
			public const int ContainerDlg = 2131296591;
			
			// aapt resource value: 2131296592
			public const int DateBorder = 2131296592;
			
			// aapt resource value: 2131296593
			public const int DialogContainer = 2131296593;
			
			// aapt resource value: 2131296594
			public const int ET_Note = 2131296594;
			
			// aapt resource value: 2131296595
			public const int LocationName = 2131296595;
			
			// aapt resource value: 2131296596
			public const int MessageText = 2131296596;
			
			// aapt resource value: 2131296597
			public const int NP_Days = 2131296597;
			
			// aapt resource value: 2131296598
			public const int NavTextViewTitle = 2131296598;
			
			// aapt resource value: 2131296599
			public const int TP_Time = 2131296599;
			
			// aapt resource value: 2131296600
			public const int TV_DateMonth = 2131296600;
			
			// aapt resource value: 2131296601
			public const int TV_DateYear = 2131296601;
			
			// aapt resource value: 2131296602
			public const int TextTitle = 2131296602;
			
			// aapt resource value: 2131296603
			public const int ViewContiner = 2131296603;
			
			// aapt resource value: 2131296604
			public const int actCurrDate = 2131296604;
			
			// aapt resource value: 2131296605
			public const int actCurrDay = 2131296605;
			
			// aapt resource value: 2131296606
			public const int actCurrDayOfWeek = 2131296606;
			
			// aapt resource value: 2131296607
			public const int actSubTitleEvent = 2131296607;
			
			// aapt resource value: 2131296608
			public const int actTitleEvent = 2131296608;
			
			// aapt resource value: 2131296609
			public const int action_change_location = 2131296609;
			
			// aapt resource value: 2131296610
			public const int action_choose_contact = 2131296610;
			
			// aapt resource value: 2131296611
			public const int action_eventmoment10 = 2131296611;
			
			// aapt resource value: 2131296612
			public const int action_eventmoment10h = 2131296612;
			
			// aapt resource value: 2131296613
			public const int action_eventmoment1h = 2131296613;
			
			// aapt resource value: 2131296614
			public const int action_eventmoment2h = 2131296614;
			
			// aapt resource value: 2131296615
			public const int action_eventmoment3h = 2131296615;
			
			// aapt resource value: 2131296616
			public const int action_eventmoment4h = 2131296616;
			
			// aapt resource value: 2131296617
			public const int action_eventmomentAM6PM = 2131296617;
			
			// aapt resource value: 2131296618
			public const int action_eventmomentCustom = 2131296618;
			
			// aapt resource value: 2131296619
			public const int action_remove_contact = 2131296619;
			
			// aapt resource value: 2131296620
			public const int addNewContainer = 2131296620;
			
			// aapt resource value: 2131296621
			public const int bottomContainer = 2131296621;
			
			// aapt resource value: 2131296622
			public const int btnAddEvent = 2131296622;
			
			// aapt resource value: 2131296623
			public const int btnCalendar = 2131296623;
			
			// aapt resource value: 2131296624
			public const int btnCancel = 2131296624;
			
			// aapt resource value: 2131296625
			public const int btnDelete = 2131296625;
			
			// aapt resource value: 2131296626
			public const int btnDonate = 2131296626;
			
			// aapt resource value: 2131296627
			public const int btnEdit = 2131296627;
			
			// aapt resource value: 2131296628
			public const int btnMagRemove = 2131296628;
			
			// aapt resource value: 2131296629
			public const int btnNotification = 2131296629;
			
			// aapt resource value: 2131296630
			public const int btnOptions = 2131296630;
			
			// aapt resource value: 2131296631
			public const int btnPlus = 2131296631;
			
			// aapt resource value: 2131296632
			public const int btnReccuring = 2131296632;
			
			// aapt resource value: 2131296633
			public const int btnReports = 2131296633;
			
			// aapt resource value: 2131296634
			public const int btnSecClose = 2131296634;
			
			// aapt resource value: 2131296635
			public const int btnSecPositive = 2131296635;
			
			// aapt resource value: 2131296636
			public const int btnSelectContact = 2131296636;
			
			// aapt resource value: 2131296637
			public const int btnSelectLocation = 2131296637;
			
			// aapt resource value: 2131296638
			public const int btnSub = 2131296638;
			
			// aapt resource value: 2131296639
			public const int btn_cancel = 2131296639;
			
			// aapt resource value: 2131296640
			public const int btn_change_calendar = 2131296640;
			
			// aapt resource value: 2131296641
			public const int btn_ok = 2131296641;
			
			// aapt resource value: 2131296642
			public const int btn_person_menu = 2131296642;
			
			// aapt resource value: 2131296643
			public const int calendarView = 2131296643;
			
			// aapt resource value: 2131296644
			public const int calendar_button = 2131296644;
			
			// aapt resource value: 2131296645
			public const int calendariActionItemActivity = 2131296645;
			
			// aapt resource value: 2131296646
			public const int calendariActionItemBack = 2131296646;
			
			// aapt resource value: 2131296647
			public const int calendariActionItemCong = 2131296647;
			
			// aapt resource value: 2131296648
			public const int calendariActionItemService = 2131296648;
			
			// aapt resource value: 2131296649
			public const int calendariActionItemVisit = 2131296649;
			
			// aapt resource value: 2131296650
			public const int calendariEditPanelItemActivate = 2131296650;
			
			// aapt resource value: 2131296651
			public const int calendariEditPanelItemCall = 2131296651;
			
			// aapt resource value: 2131296652
			public const int calendariEditPanelItemDelete = 2131296652;
			
			// aapt resource value: 2131296653
			public const int calendariEditPanelItemEdit = 2131296653;
			
			// aapt resource value: 2131296654
			public const int calendariEditPanelItemMoment = 2131296654;
			
			// aapt resource value: 2131296655
			public const int containerMoveMinutes = 2131296655;
			
			// aapt resource value: 2131296656
			public const int containerReducedMinutes = 2131296656;
			
			// aapt resource value: 2131296657
			public const int content = 2131296657;
			
			// aapt resource value: 2131296658
			public const int content_layout = 2131296658;
			
			// aapt resource value: 2131296659
			public const int cycle = 2131296659;
			
			// aapt resource value: 2131296660
			public const int date_calendar = 2131296660;
			
			// aapt resource value: 2131296661
			public const int dayNumberTextView = 2131296661;
			
			// aapt resource value: 2131296662
			public const int deleteButton = 2131296662;
			
			// aapt resource value: 2131296663
			public const int delivery_button = 2131296663;
			
			// aapt resource value: 2131296664
			public const int dialog_add = 2131296664;
			
			// aapt resource value: 2131296665
			public const int dialog_caption = 2131296665;
			
			// aapt resource value: 2131296666
			public const int dialog_clear = 2131296666;
			
			// aapt resource value: 2131296667
			public const int dialog_edittext = 2131296667;
			
			// aapt resource value: 2131296668
			public const int dialog_list_view = 2131296668;
			
			// aapt resource value: 2131296669
			public const int dialog_save = 2131296669;
			
			// aapt resource value: 2131296670
			public const int divider_personal_contact = 2131296670;
			
			// aapt resource value: 2131296671
			public const int drawer = 2131296671;
			
			// aapt resource value: 2131296672
			public const int edit_button = 2131296672;
			
			// aapt resource value: 2131296673
			public const int editedCircle = 2131296673;
			
			// aapt resource value: 2131296674
			public const int etSecHours = 2131296674;
			
			// aapt resource value: 2131296675
			public const int etSecMag = 2131296675;
			
			// aapt resource value: 2131296676
			public const int etSecMins = 2131296676;
			
			// aapt resource value: 2131296677
			public const int etSecNotes = 2131296677;
			
			// aapt resource value: 2131296678
			public const int etSecVideo = 2131296678;
			
			// aapt resource value: 2131296679
			public const int etSecVis = 2131296679;
			
			// aapt resource value: 2131296680
			public const int eventList = 2131296680;
			
			// aapt resource value: 2131296681
			public const int eventsCount = 2131296681;
			
			// aapt resource value: 2131296682
			public const int focusCircleView = 2131296682;
			
			// aapt resource value: 2131296683
			public const int footer = 2131296683;
			
			// aapt resource value: 2131296684
			public const int footerAdLayout = 2131296684;
			
			// aapt resource value: 2131296685
			public const int footerView = 2131296685;
			
			// aapt resource value: 2131296686
			public const int frameHeaderViewGroup = 2131296686;
			
			// aapt resource value: 2131296687
			public const int frameMonthBtnNxet = 2131296687;
			
			// aapt resource value: 2131296688
			public const int frameMonthBtnPrev = 2131296688;
			
			// aapt resource value: 2131296689
			public const int frameMonthDate = 2131296689;
			
			// aapt resource value: 2131296690
			public const int frameMonthGridView = 2131296690;
			
			// aapt resource value: 2131296691
			public const int frameMonthPickDate = 2131296691;
			
			// aapt resource value: 2131296692
			public const int frameMonthPickYear = 2131296692;
			
			// aapt resource value: 2131296693
			public const int frameYearDate = 2131296693;
			
			// aapt resource value: 2131296694
			public const int headerView = 2131296694;
			
			// aapt resource value: 2131296695
			public const int hour = 2131296695;
			
			// aapt resource value: 2131296696
			public const int layout1 = 2131296696;
			
			// aapt resource value: 2131296697
			public const int layoutDate = 2131296697;
			
			// aapt resource value: 2131296698
			public const int layoutDetails = 2131296698;
			
			// aapt resource value: 2131296699
			public const int layout_person_menu = 2131296699;
			
			// aapt resource value: 2131296700
			public const int laywHeader = 2131296700;
			
			// aapt resource value: 2131296701
			public const int lb_exp_date = 2131296701;
			
			// aapt resource value: 2131296702
			public const int lb_title = 2131296702;
			
			// aapt resource value: 2131296703
			public const int lb_type = 2131296703;
			
			// aapt resource value: 2131296704
			public const int linearListViewMain = 2131296704;
			
			// aapt resource value: 2131296705
			public const int linearTitle = 2131296705;
			
			// aapt resource value: 2131296706
			public const int listview = 2131296706;
			
			// aapt resource value: 2131296707
			public const int llButtonPanel = 2131296707;
			
			// aapt resource value: 2131296708
			public const int llDateTimeField = 2131296708;
			
			// aapt resource value: 2131296709
			public const int llEventContent = 2131296709;
			
			// aapt resource value: 2131296710
			public const int llFixedDate = 2131296710;
			
			// aapt resource value: 2131296711
			public const int llSecDetailed = 2131296711;
			
			// aapt resource value: 2131296712
			public const int llSecFields = 2131296712;
			
			// aapt resource value: 2131296713
			public const int llSecInset = 2131296713;
			
			// aapt resource value: 2131296714
			public const int llSecSep = 2131296714;
			
			// aapt resource value: 2131296715
			public const int llStatusEvent = 2131296715;
			
			// aapt resource value: 2131296716
			public const int locationView = 2131296716;
			
			// aapt resource value: 2131296717
			public const int lstEvents = 2131296717;
			
			// aapt resource value: 2131296718
			public const int lstSetting = 2131296718;
			
			// aapt resource value: 2131296719
			public const int lvBackup = 2131296719;
			
			// aapt resource value: 2131296721
			public const int menu_comment = 2131296721;
			
			// aapt resource value: 2131296722
			public const int menu_comment_clear = 2131296722;
			
			// aapt resource value: 2131296723
			public const int menu_comment_edit = 2131296723;
			
			// aapt resource value: 2131296724
			public const int menu_del_address = 2131296724;
			
			// aapt resource value: 2131296725
			public const int menu_edit = 2131296725;
			
			// aapt resource value: 2131296726
			public const int menu_load_address = 2131296726;
			
			// aapt resource value: 2131296727
			public const int menu_move_minutes = 2131296727;
			
			// aapt resource value: 2131296728
			public const int menu_move_minutes_increased = 2131296728;
			
			// aapt resource value: 2131296729
			public const int menu_move_minutes_reduced = 2131296729;
			
			// aapt resource value: 2131296730
			public const int menu_rcpnt_delete = 2131296730;
			
			// aapt resource value: 2131296731
			public const int menu_rcpnt_download = 2131296731;
			
			// aapt resource value: 2131296732
			public const int menu_remove = 2131296732;
			
			// aapt resource value: 2131296733
			public const int menu_report_Telegram = 2131296733;
			
			// aapt resource value: 2131296734
			public const int menu_report_Viber = 2131296734;
			
			// aapt resource value: 2131296735
			public const int menu_report_WhatsApp = 2131296735;
			
			// aapt resource value: 2131296736
			public const int menu_report_email = 2131296736;
			
			// aapt resource value: 2131296737
			public const int menu_report_send = 2131296737;
			
			// aapt resource value: 2131296738
			public const int menu_report_sms = 2131296738;
			
			// aapt resource value: 2131296739
			public const int menu_report_view = 2131296739;
			
			// aapt resource value: 2131296740
			public const int menu_select = 2131296740;
			
			// aapt resource value: 2131296741
			public const int minute = 2131296741;
			
			// aapt resource value: 2131296742
			public const int monthImage = 2131296742;
			
			// aapt resource value: 2131296743
			public const int monthStudyEditText = 2131296743;
			
			// aapt resource value: 2131296744
			public const int next = 2131296744;
			
			// aapt resource value: 2131296745
			public const int npDay = 2131296745;
			
			// aapt resource value: 2131296746
			public const int okButton = 2131296746;
			
			// aapt resource value: 2131296747
			public const int panel_root = 2131296747;
			
			// aapt resource value: 2131296748
			public const int personEditPanel = 2131296748;
			
			// aapt resource value: 2131296749
			public const int personHeaderContainer = 2131296749;
			
			// aapt resource value: 2131296750
			public const int personListView = 2131296750;
			
			// aapt resource value: 2131296751
			public const int personSearchContainer = 2131296751;
			
			// aapt resource value: 2131296752
			public const int person_item_address = 2131296752;
			
			// aapt resource value: 2131296753
			public const int person_item_full_name = 2131296753;
			
			// aapt resource value: 2131296754
			public const int plus = 2131296754;
			
			// aapt resource value: 2131296755
			public const int rd_has_exp_date = 2131296755;
			
			// aapt resource value: 2131296756
			public const int rd_month_day = 2131296756;
			
			// aapt resource value: 2131296757
			public const int rd_month_weekday = 2131296757;
			
			// aapt resource value: 2131296758
			public const int remove_button = 2131296758;
			
			// aapt resource value: 2131296759
			public const int report_header_layout = 2131296759;
			
			// aapt resource value: 2131296760
			public const int report_item_change = 2131296760;
			
			// aapt resource value: 2131296761
			public const int report_item_date_t = 2131296761;
			
			// aapt resource value: 2131296762
			public const int report_item_hours_t = 2131296762;
			
			// aapt resource value: 2131296763
			public const int report_item_inc_ing = 2131296763;
			
			// aapt resource value: 2131296764
			public const int report_item_inc_t = 2131296764;
			
			// aapt resource value: 2131296765
			public const int report_item_note_t = 2131296765;
			
			// aapt resource value: 2131296766
			public const int report_item_publications_t = 2131296766;
			
			// aapt resource value: 2131296767
			public const int report_item_red_ing = 2131296767;
			
			// aapt resource value: 2131296768
			public const int report_item_red_t = 2131296768;
			
			// aapt resource value: 2131296769
			public const int report_item_studies_t = 2131296769;
			
			// aapt resource value: 2131296770
			public const int report_item_video_t = 2131296770;
			
			// aapt resource value: 2131296771
			public const int report_item_visits_t = 2131296771;
			
			// aapt resource value: 2131296772
			public const int seasonImage = 2131296772;
			
			// aapt resource value: 2131296773
			public const int service_day_t = 2131296773;
			
			// aapt resource value: 2131296774
			public const int service_day_week_t = 2131296774;
			
			// aapt resource value: 2131296775
			public const int service_hours_t = 2131296775;
			
			// aapt resource value: 2131296776
			public const int service_note_t = 2131296776;
			
			// aapt resource value: 2131296777
			public const int service_publications_t = 2131296777;
			
			// aapt resource value: 2131296778
			public const int service_video_t = 2131296778;
			
			// aapt resource value: 2131296779
			public const int service_visits_t = 2131296779;
			
			// aapt resource value: 2131296780
			public const int setting_recipient_btn_dlg_negative = 2131296780;
			
			// aapt resource value: 2131296781
			public const int setting_recipient_btn_dlg_positive = 2131296781;
			
			// aapt resource value: 2131296782
			public const int setting_recipient_et_email = 2131296782;
			
			// aapt resource value: 2131296783
			public const int setting_recipient_et_phone = 2131296783;
			
			// aapt resource value: 2131296784
			public const int setting_recipient_iv_image = 2131296784;
			
			// aapt resource value: 2131296785
			public const int setting_recipient_ll_container = 2131296785;
			
			// aapt resource value: 2131296786
			public const int setting_recipient_nl_personal_contact_container = 2131296786;
			
			// aapt resource value: 2131296787
			public const int setting_recipient_tv_caption_name = 2131296787;
			
			// aapt resource value: 2131296788
			public const int setting_recipient_tv_message = 2131296788;
			
			// aapt resource value: 2131296789
			public const int setting_recipient_tv_personal_name = 2131296789;
			
			// aapt resource value: 2131296790
			public const int shadow = 2131296790;
			
			// aapt resource value: 2131296791
			public const int showAllLayout = 2131296791;
			
			// aapt resource value: 2131296792
			public const int sub = 2131296792;
			
			// aapt resource value: 2131296793
			public const int table_month_options = 2131296793;
			
			// aapt resource value: 2131296794
			public const int table_week_days = 2131296794;
			
			// aapt resource value: 2131296795
			public const int tbEventTitle = 2131296795;
			
			// aapt resource value: 2131296796
			public const int textCurrentDateLink = 2131296796;
			
			// aapt resource value: 2131296797
			public const int textDayOfMonth = 2131296797;
			
			// aapt resource value: 2131296798
			public const int textDayOfWeek = 2131296798;
			
			// aapt resource value: 2131296799
			public const int textDescription = 2131296799;
			
			// aapt resource value: 2131296800
			public const int textDonate = 2131296800;
			
			// aapt resource value: 2131296801
			public const int textMonthName = 2131296801;
			
			// aapt resource value: 2131296802
			public const int textNotificationSo = 2131296802;
			
			// aapt resource value: 2131296803
			public const int timeEditInput = 2131296803;
			
			// aapt resource value: 2131296804
			public const int timePickerEventDateTime = 2131296804;
			
			// aapt resource value: 2131296805
			public const int timeView = 2131296805;
			
			// aapt resource value: 2131296806
			public const int timelineListview = 2131296806;
			
			// aapt resource value: 2131296807
			public const int titleContainer = 2131296807;
			
			// aapt resource value: 2131296808
			public const int totalHours = 2131296808;
			
			// aapt resource value: 2131296809
			public const int totalPanel = 2131296809;
			
			// aapt resource value: 2131296810
			public const int totalPublications = 2131296810;
			
			// aapt resource value: 2131296811
			public const int totalStudies = 2131296811;
			
			// aapt resource value: 2131296812
			public const int totalVideo = 2131296812;
			
			// aapt resource value: 2131296813
			public const int totalVisits = 2131296813;
			
			// aapt resource value: 2131296814
			public const int totalview = 2131296814;
			
			// aapt resource value: 2131296815
			public const int tvDateRangeOfRecurring = 2131296815;
			
			// aapt resource value: 2131296816
			public const int tvDay = 2131296816;
			
			// aapt resource value: 2131296817
			public const int tvEventDay = 2131296817;
			
			// aapt resource value: 2131296818
			public const int tvEventDayOfWeek = 2131296818;
			
			// aapt resource value: 2131296819
			public const int tvEventDayProlog = 2131296819;
			
			// aapt resource value: 2131296820
			public const int tvEventMonth = 2131296820;
			
			// aapt resource value: 2131296821
			public const int tvLocationText = 2131296821;
			
			// aapt resource value: 2131296822
			public const int tvMagContent = 2131296822;
			
			// aapt resource value: 2131296823
			public const int tvMonth = 2131296823;
			
			// aapt resource value: 2131296824
			public const int tvNotificationString = 2131296824;
			
			// aapt resource value: 2131296825
			public const int tvReccuringGlobalCaption = 2131296825;
			
			// aapt resource value: 2131296826
			public const int tvStatusRecurring = 2131296826;
			
			// aapt resource value: 2131296827
			public const int txtHeader = 2131296827;
			
			// aapt resource value: 2131296828
			public const int txtMonth = 2131296828;
			
			// aapt resource value: 2131296829
			public const int txtMoveMinutes = 2131296829;
			
			// aapt resource value: 2131296830
			public const int txtReducedMinutes = 2131296830;
			
			// aapt resource value: 2131296831
			public const int txtTime = 2131296831;
			
			// aapt resource value: 2131296832
			public const int txt_address = 2131296832;
			
			// aapt resource value: 2131296833
			public const int txt_exp_date = 2131296833;
			
			// aapt resource value: 2131296834
			public const int txt_full_name = 2131296834;
			
			// aapt resource value: 2131296835
			public const int txtpublications = 2131296835;
			
			// aapt resource value: 2131296836
			public const int txtvideos = 2131296836;
			
			// aapt resource value: 2131296837
			public const int txtvisits = 2131296837;
			
			// aapt resource value: 2131296838
			public const int viewActionGroupLayout = 2131296838;
			
			// aapt resource value: 2131296839
			public const int viewDate = 2131296839;
			
			// aapt resource value: 2131296840
			public const int viewDay = 2131296840;
			
			// aapt resource value: 2131296841
			public const int viewEditPanelContainer = 2131296841;
			
			// aapt resource value: 2131296842
			public const int viewTopControlbar = 2131296842;
			
			// aapt resource value: 2131296843
			public const int weekDay = 2131296843;
			
			// aapt resource value: 2131296844
			public const int week_checkbox_0 = 2131296844;
			
			// aapt resource value: 2131296845
			public const int week_checkbox_1 = 2131296845;
			
			// aapt resource value: 2131296846
			public const int week_checkbox_2 = 2131296846;
			
			// aapt resource value: 2131296847
			public const int week_checkbox_3 = 2131296847;
			
			// aapt resource value: 2131296848
			public const int week_checkbox_4 = 2131296848;
			
			// aapt resource value: 2131296849
			public const int week_checkbox_5 = 2131296849;
			
			// aapt resource value: 2131296850
			public const int week_checkbox_6 = 2131296850;
			
			// aapt resource value: 2131296851
			public const int week_day_0 = 2131296851;
			
			// aapt resource value: 2131296852
			public const int week_day_1 = 2131296852;
			
			// aapt resource value: 2131296853
			public const int week_day_2 = 2131296853;
			
			// aapt resource value: 2131296854
			public const int week_day_3 = 2131296854;
			
			// aapt resource value: 2131296855
			public const int week_day_4 = 2131296855;
			
			// aapt resource value: 2131296856
			public const int week_day_5 = 2131296856;
			
			// aapt resource value: 2131296857
			public const int week_day_6 = 2131296857;
			static Id() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Integer {
			
			// aapt resource value: 2131361792
			public const int google_play_services_version = 2131361792;
			
			// aapt resource value: 2131361793
			public const int maxEvents = 2131361793;
			
			// aapt resource value: 2131361794
			public const int status_bar_notification_info_maxnum = 2131361794;
			
			
			// aapt resource value: 2131361795
			public const int max_events = 2131361795;
			static Integer() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public class Layout {
			
			// aapt resource value: 2131427328
			public const int CalendarItem = 2131427328;
			
			// aapt resource value: 2131427329
			public const int CalendarLayout = 2131427329;
			
			// aapt resource value: 2131427330
			public const int custom_dialog = 2131427330;
			
			// aapt resource value: 2131427331
			public const int DeliveryLayout = 2131427331;
			
			// aapt resource value: 2131427332
			public const int dialog_buttons = 2131427332;
			
			// aapt resource value: 2131427333
			public const int dialog_buttons_save = 2131427333;
			
			// aapt resource value: 2131427334
			public const int dialog_buttons_save_cancel = 2131427334;
			
			// aapt resource value: 2131427335
			public const int dialog_magazines = 2131427335;
			
			// aapt resource value: 2131427336
			public const int dialog_title = 2131427336;
			
			// aapt resource value: 2131427337
			public const int EventDlgDate = 2131427337;
			
			// aapt resource value: 2131427338
			public const int EventDlgEdit = 2131427338;
			
			// aapt resource value: 2131427339
			public const int EventDlgMove = 2131427339;
			
			// aapt resource value: 2131427340
			public const int EventDlgRecurring = 2131427340;
			
			// aapt resource value: 2131427341
			public const int EventItem = 2131427341;
			
			// aapt resource value: 2131427342
			public const int EventLayout = 2131427342;
			
			// aapt resource value: 2131427343
			public const int EventNotification = 2131427343;
			
			// aapt resource value: 2131427344
			public const int ime_base_split_test_activity = 2131427344;
			
			// aapt resource value: 2131427345
			public const int ime_secondary_split_test_activity = 2131427345;
			
			// aapt resource value: 2131427346
			public const int input_backup = 2131427346;
			
			// aapt resource value: 2131427347
			public const int LocationDlg = 2131427347;
			
			// aapt resource value: 2131427348
			public const int LocationItem = 2131427348;
			
			// aapt resource value: 2131427349
			public const int LocationItemEditDialog = 2131427349;
			
			// aapt resource value: 2131427350
			public const int Main = 2131427350;
			
			// aapt resource value: 2131427351
			public const int MonthLayout = 2131427351;
			
			// aapt resource value: 2131427352
			public const int MonthLayoutItem = 2131427352;
			
			// aapt resource value: 2131427353
			public const int NavPanel = 2131427353;
			
			// aapt resource value: 2131427354
			public const int notification_action = 2131427354;
			
			// aapt resource value: 2131427355
			public const int notification_action_tombstone = 2131427355;
			
			// aapt resource value: 2131427356
			public const int notification_template_custom_big = 2131427356;
			
			// aapt resource value: 2131427357
			public const int notification_template_icon_group = 2131427357;
			
			// aapt resource value: 2131427358
			public const int notification_template_part_chronometer = 2131427358;
			
			// aapt resource value: 2131427359
			public const int notification_template_part_time = 2131427359;
			
			// aapt resource value: 2131427360
			public const int PersonItem = 2131427360;
			
			// aapt resource value: 2131427361
			public const int PersonItemEditDialog = 2131427361;
			
			// aapt resource value: 2131427362
			public const int PersonLayout = 2131427362;
			
			// aapt resource value: 2131427363
			public const int ReportItem = 2131427363;
			
			// aapt resource value: 2131427364
			public const int ReportLayout = 2131427364;
			
			// aapt resource value: 2131427365
			public const int ServiceDlgEdit = 2131427365;
			
			// aapt resource value: 2131427366
			public const int ServiceDlgItemEdit = 2131427366;
			
			// aapt resource value: 2131427367
			public const int ServiceItem = 2131427367;
			
			// aapt resource value: 2131427368
			public const int ServiceLayout = 2131427368;
			
			// aapt resource value: 2131427369
			public const int SettingDlgRecipient = 2131427369;
			
			// aapt resource value: 2131427370
			public const int SettingItem = 2131427370;
			
			// aapt resource value: 2131427371
			public const int SettingLayout = 2131427371;
			
			// aapt resource value: 2131427372
			public const int view_calendar = 2131427372;
			
			// aapt resource value: 2131427373
			public const int widget_events = 2131427373;
			
			// aapt resource value: 2131427374
			public const int widget_events_header = 2131427374;
			
			// aapt resource value: 2131427375
			public const int widget_events_item = 2131427375;
			
			// aapt resource value: 2131427376
			public const int widget_events_title = 2131427376;
			
			// aapt resource value: 2131427377
			public const int YearLayout = 2131427377;
			
			// aapt resource value: 2131427378
			public const int YearLayoutItem = 2131427378;
			
			
			// aapt resource value: 2131427379
			public const int LocationsEdit = 2131427379;
			
			// aapt resource value: 2131427380
			public const int Person = 2131427380;
			
			// aapt resource value: 2131427381
			public const int ReportDateLayout = 2131427381;
			
			// aapt resource value: 2131427382
			public const int ReportItemLayout = 2131427382;
			
			// aapt resource value: 2131427383
			public const int ServiceItemLayout = 2131427383;
			
			// aapt resource value: 2131427384
			public const int calendar_swipe = 2131427384;
			
			// aapt resource value: 2131427385
			public const int dialog_backup_setings = 2131427385;
			
			// aapt resource value: 2131427386
			public const int dialog_edit_service_item = 2131427386;
			
			// aapt resource value: 2131427387
			public const int dialog_location = 2131427387;
			
			// aapt resource value: 2131427388
			public const int dlg_edit_person = 2131427388;
			
			// aapt resource value: 2131427389
			public const int dlg_recurring = 2131427389;
			
			// aapt resource value: 2131427390
			public const int event_dlg_edit__ = 2131427390;
			
			// aapt resource value: 2131427391
			public const int fragment_event = 2131427391;
			
			// aapt resource value: 2131427392
			public const int fragment_month = 2131427392;
			
			// aapt resource value: 2131427393
			public const int fragment_settings = 2131427393;
			
			// aapt resource value: 2131427394
			public const int fragment_year = 2131427394;
			
			// aapt resource value: 2131427395
			public const int gridview_month_item = 2131427395;
			
			// aapt resource value: 2131427396
			public const int gridview_year_item = 2131427396;
			
			// aapt resource value: 2131427397
			public const int item_calendar = 2131427397;
			
			// aapt resource value: 2131427398
			public const int item_widget_events = 2131427398;
			
			// aapt resource value: 2131427399
			public const int item_widget_events_title = 2131427399;
			
			// aapt resource value: 2131427400
			public const int layout_widget_events = 2131427400;
			
			// aapt resource value: 2131427401
			public const int location_item = 2131427401;
			
			// aapt resource value: 2131427402
			public const int page_nav_calendar = 2131427402;
			
			// aapt resource value: 2131427403
			public const int reminderlistitem = 2131427403;
			
			// aapt resource value: 2131427404
			public const int service = 2131427404;
			
			// aapt resource value: 2131427405
			public const int setting_addr_rcpnt_dlg = 2131427405;
			
			// aapt resource value: 2131427406
			public const int setting_item = 2131427406;
			
			// aapt resource value: 2131427407
			public const int time_picker = 2131427407;
			static Layout() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class Menu {
			
			// aapt resource value: 2131492864
			public const int event_edit_dlg = 2131492864;
			
			// aapt resource value: 2131492865
			public const int event_edit_move = 2131492865;
			
			// aapt resource value: 2131492866
			public const int location = 2131492866;
			
			// aapt resource value: 2131492867
			public const int service = 2131492867;
			
			// aapt resource value: 2131492868
			public const int service_comment = 2131492868;
			
			// aapt resource value: 2131492869
			public const int service_send = 2131492869;
			
			
			// aapt resource value: 2131492870
			public const int dialog_list_item = 2131492870;
			
			// aapt resource value: 2131492871
			public const int dlg_edit_person = 2131492871;
			
			// aapt resource value: 2131492872
			public const int main_menu_drawer_setting_recipient = 2131492872;
			
			// aapt resource value: 2131492873
			public const int menu_comment = 2131492873;
			
			// aapt resource value: 2131492874
			public const int menu_event_moment = 2131492874;
			
			// aapt resource value: 2131492875
			public const int menu_report = 2131492875;
			
			// aapt resource value: 2131492876
			public const int menu_service = 2131492876;
			
			// aapt resource value: 2131492877
			public const int popup_event = 2131492877;
			static Menu() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu() {
			}
		}
		
		public class Mipmap {
			
			// aapt resource value: 2131951616
			public const int ic_logo = 2131951616;
			
			static Mipmap() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap() {
			}
		}
		
		public class String {
			
			// aapt resource value: 2131558400
			public const int BOOKS = 2131558400;
			
			// aapt resource value: 2131558401
			public const int BROCHURES = 2131558401;
			
			// aapt resource value: 2131558402
			public const int HOURS = 2131558402;
			
			// aapt resource value: 2131558403
			public const int MAGAZINES = 2131558403;
			
			// aapt resource value: 2131558404
			public const int MINUTES = 2131558404;
			
			// aapt resource value: 2131558405
			public const int NOTES = 2131558405;
			
			// aapt resource value: 2131558406
			public const int PUBLICATIONS = 2131558406;
			
			// aapt resource value: 2131558407
			public const int STUDIES = 2131558407;
			
			// aapt resource value: 2131558408
			public const int S_BOOKS = 2131558408;
			
			// aapt resource value: 2131558409
			public const int S_BROCHURES = 2131558409;
			
			// aapt resource value: 2131558410
			public const int S_HOURS = 2131558410;
			
			// aapt resource value: 2131558411
			public const int S_MAGAZINES = 2131558411;
			
			// aapt resource value: 2131558412
			public const int S_MINUTES = 2131558412;
			
			// aapt resource value: 2131558413
			public const int S_NOTES = 2131558413;
			
			// aapt resource value: 2131558414
			public const int S_PUBLICATIONS = 2131558414;
			
			// aapt resource value: 2131558415
			public const int S_STUDIES = 2131558415;
			
			// aapt resource value: 2131558416
			public const int S_VIDEO = 2131558416;
			
			// aapt resource value: 2131558417
			public const int S_VISITS = 2131558417;
			
			// aapt resource value: 2131558418
			public const int VIDEO = 2131558418;
			
			// aapt resource value: 2131558419
			public const int VISITS = 2131558419;
			
			// aapt resource value: 2131558420
			public const int ad_synchronization = 2131558420;

			// aapt resource value: 2131558421
			public const int ad_synchronization_inform_message = 2131558421;
			
			// aapt resource value: 2131558422
			public const int ad_synchronization_loaded = 2131558422;
			
			// aapt resource value: 2131558423
			public const int ad_synchronization_saved = 2131558423;
			
			// aapt resource value: 2131558424
			public const int add_data = 2131558424;
			
			// aapt resource value: 2131558425
			public const int add_magazines = 2131558425;
			
			// aapt resource value: 2131558426
			public const int address = 2131558426;
			
			// aapt resource value: 2131558427
			public const int alarm_reminder = 2131558427;
			
			// aapt resource value: 2131558428
			public const int alert_data_removed = 2131558428;
			
			// aapt resource value: 2131558429
			public const int alert_enjoying = 2131558429;
			
			// aapt resource value: 2131558430
			public const int alert_feedback = 2131558430;
			
			// aapt resource value: 2131558431
			public const int alert_no_thanks = 2131558431;
			
			// aapt resource value: 2131558432
			public const int alert_not_really = 2131558432;
			
			// aapt resource value: 2131558433
			public const int alert_ok_sure = 2131558433;
			
			// aapt resource value: 2131558434
			public const int alert_rate = 2131558434;
			
			// aapt resource value: 2131558435
			public const int alert_warning = 2131558435;
			
			// aapt resource value: 2131558436
			public const int alert_yes = 2131558436;
			
			// aapt resource value: 2131558437
			public const int androidx_startup = 2131558437;
			
			// aapt resource value: 2131558438
			public const int app_name = 2131558438;
			
			// aapt resource value: 2131558439
			public const int approve = 2131558439;
			
			// aapt resource value: 2131558440
			public const int approve_minutes_moving = 2131558440;
			
			// aapt resource value: 2131558441
			public const int approve_removing = 2131558441;
			
			// aapt resource value: 2131558442
			public const int are_you_sure = 2131558442;
			
			// aapt resource value: 2131558443
			public const int attach_contact = 2131558443;
			
			// aapt resource value: 2131558444
			public const int awake = 2131558444;
			
			// aapt resource value: 2131558445
			public const int bible_study = 2131558445;
			
			// aapt resource value: 2131558446
			public const int call_notification_answer_action = 2131558446;
			
			// aapt resource value: 2131558447
			public const int call_notification_answer_video_action = 2131558447;
			
			// aapt resource value: 2131558448
			public const int call_notification_decline_action = 2131558448;
			
			// aapt resource value: 2131558449
			public const int call_notification_hang_up_action = 2131558449;
			
			// aapt resource value: 2131558450
			public const int call_notification_incoming_text = 2131558450;
			
			// aapt resource value: 2131558451
			public const int call_notification_ongoing_text = 2131558451;
			
			// aapt resource value: 2131558452
			public const int call_notification_screening_text = 2131558452;
			
			// aapt resource value: 2131558453
			public const int cancel = 2131558453;
			
			// aapt resource value: 2131558454
			public const int comment = 2131558454;
			
			// aapt resource value: 2131558455
			public const int common_google_play_services_enable_button = 2131558455;
			
			// aapt resource value: 2131558456
			public const int common_google_play_services_enable_text = 2131558456;
			
			// aapt resource value: 2131558457
			public const int common_google_play_services_enable_title = 2131558457;
			
			// aapt resource value: 2131558458
			public const int common_google_play_services_install_button = 2131558458;
			
			// aapt resource value: 2131558459
			public const int common_google_play_services_install_text = 2131558459;
			
			// aapt resource value: 2131558460
			public const int common_google_play_services_install_title = 2131558460;
			
			// aapt resource value: 2131558461
			public const int common_google_play_services_notification_channel_name = 2131558461;
			
			// aapt resource value: 2131558462
			public const int common_google_play_services_notification_ticker = 2131558462;
			
			// aapt resource value: 2131558463
			public const int common_google_play_services_unknown_issue = 2131558463;
			
			// aapt resource value: 2131558464
			public const int common_google_play_services_unsupported_text = 2131558464;
			
			// aapt resource value: 2131558465
			public const int common_google_play_services_update_button = 2131558465;
			
			// aapt resource value: 2131558466
			public const int common_google_play_services_update_text = 2131558466;
			
			// aapt resource value: 2131558467
			public const int common_google_play_services_update_title = 2131558467;
			
			// aapt resource value: 2131558468
			public const int common_google_play_services_updating_text = 2131558468;
			
			// aapt resource value: 2131558469
			public const int common_google_play_services_wear_update_text = 2131558469;
			
			// aapt resource value: 2131558470
			public const int common_open_on_phone = 2131558470;
			
			// aapt resource value: 2131558471
			public const int common_signin_button_text = 2131558471;
			
			// aapt resource value: 2131558472
			public const int common_signin_button_text_long = 2131558472;
			
			// aapt resource value: 2131558473
			public const int create_backup = 2131558473;
			
			// aapt resource value: 2131558474
			public const int date = 2131558474;
			
			// aapt resource value: 2131558475
			public const int day = 2131558475;
			
			// aapt resource value: 2131558476
			public const int deliveries = 2131558476;
			
			// aapt resource value: 2131558477
			public const int donate_dlg_message = 2131558477;
			
			// aapt resource value: 2131558478
			public const int donate_dlg_title = 2131558478;
			
			// aapt resource value: 2131558479
			public const int donate_progress_please_wait = 2131558479;
			
			// aapt resource value: 2131558480
			public const int donate_progress_preparing_for_payment = 2131558480;
			
			// aapt resource value: 2131558481
			public const int edit = 2131558481;
			
			// aapt resource value: 2131558482
			public const int email_subject = 2131558482;
			
			// aapt resource value: 2131558483
			public const int error = 2131558483;
			
			// aapt resource value: 2131558484
			public const int error_already_exists = 2131558484;
			
			// aapt resource value: 2131558485
			public const int error_empty_field = 2131558485;
			
			// aapt resource value: 2131558486
			public const int error_fied_empty = 2131558486;
			
			// aapt resource value: 2131558487
			public const int error_person_name_exists = 2131558487;
			
			// aapt resource value: 2131558488
			public const int error_phone_number_not_found = 2131558488;
			
			// aapt resource value: 2131558489
			public const int error_service_empty = 2131558489;
			
			// aapt resource value: 2131558490
			public const int error_service_time_empty = 2131558490;
			
			// aapt resource value: 2131558491
			public const int error_telegram_not_installed = 2131558491;
			
			// aapt resource value: 2131558492
			public const int error_time_zone_not_found = 2131558492;
			
			// aapt resource value: 2131558493
			public const int error_viber_not_installed = 2131558493;
			
			// aapt resource value: 2131558494
			public const int error_whatsapp_not_installed = 2131558494;
			
			// aapt resource value: 2131558495
			public const int event_call = 2131558495;
			
			// aapt resource value: 2131558496
			public const int event_field_ministry = 2131558496;
			
			// aapt resource value: 2131558497
			public const int event_return_visit = 2131558497;
			
			// aapt resource value: 2131558498
			public const int event_stand = 2131558498;
			
			// aapt resource value: 2131558499
			public const int event_text = 2131558499;
			
			// aapt resource value: 2131558500
			public const int fill_address = 2131558500;
			
			// aapt resource value: 2131558501
			public const int fill_full_name = 2131558501;
			
			// aapt resource value: 2131558502
			public const int free_day = 2131558502;
			
			// aapt resource value: 2131558503
			public const int full_name = 2131558503;
			
			// aapt resource value: 2131558504
			public const int hours_suffix = 2131558504;
			
			// aapt resource value: 2131558505
			public const int lang_da = 2131558505;
			
			// aapt resource value: 2131558506
			public const int lang_de = 2131558506;
			
			// aapt resource value: 2131558507
			public const int lang_en = 2131558507;
			
			// aapt resource value: 2131558508
			public const int lang_es_rES = 2131558508;
			
			// aapt resource value: 2131558509
			public const int lang_es_rUS = 2131558509;
			
			// aapt resource value: 2131558510
			public const int lang_fr = 2131558510;
			
			// aapt resource value: 2131558511
			public const int lang_hy = 2131558511;
			
			// aapt resource value: 2131558512
			public const int lang_it = 2131558512;
			
			// aapt resource value: 2131558513
			public const int lang_ja = 2131558513;
			
			// aapt resource value: 2131558514
			public const int lang_ko = 2131558514;
			
			// aapt resource value: 2131558515
			public const int lang_pl = 2131558515;
			
			// aapt resource value: 2131558516
			public const int lang_pt_rBR = 2131558516;
			
			// aapt resource value: 2131558517
			public const int lang_pt_rPT = 2131558517;
			
			// aapt resource value: 2131558518
			public const int lang_ro = 2131558518;
			
			// aapt resource value: 2131558519
			public const int lang_ru = 2131558519;
			
			// aapt resource value: 2131558520
			public const int lang_tr = 2131558520;
			
			// aapt resource value: 2131558521
			public const int lang_uk = 2131558521;
			
			// aapt resource value: 2131558522
			public const int lang_zh_rCN = 2131558522;
			
			// aapt resource value: 2131558523
			public const int lang_zh_rTW = 2131558523;
			
			// aapt resource value: 2131558524
			public const int location_alert_add_location = 2131558524;
			
			// aapt resource value: 2131558525
			public const int location_enter = 2131558525;
			
			// aapt resource value: 2131558526
			public const int location_title = 2131558526;
			
			// aapt resource value: 2131558527
			public const int minutes_suffix = 2131558527;
			
			// aapt resource value: 2131558528
			public const int move = 2131558528;
			
			// aapt resource value: 2131558529
			public const int move_15_min = 2131558529;
			
			// aapt resource value: 2131558530
			public const int move_1_hours = 2131558530;
			
			// aapt resource value: 2131558531
			public const int move_2_hours = 2131558531;
			
			// aapt resource value: 2131558532
			public const int move_3_hours = 2131558532;
			
			// aapt resource value: 2131558533
			public const int move_4_hours = 2131558533;
			
			// aapt resource value: 2131558534
			public const int move_other = 2131558534;
			
			// aapt resource value: 2131558535
			public const int move_today = 2131558535;
			
			// aapt resource value: 2131558536
			public const int move_tomorrow = 2131558536;
			
			// aapt resource value: 2131558537
			public const int nav_calendar = 2131558537;
			
			// aapt resource value: 2131558538
			public const int nav_deliveries = 2131558538;
			
			// aapt resource value: 2131558539
			public const int nav_report = 2131558539;
			
			// aapt resource value: 2131558540
			public const int nav_settings = 2131558540;
			
			// aapt resource value: 2131558541
			public const int no = 2131558541;
			
			// aapt resource value: 2131558542
			public const int notification = 2131558542;
			
			// aapt resource value: 2131558543
			public const int notify = 2131558543;
			
			// aapt resource value: 2131558544
			public const int notify_before = 2131558544;
			
			// aapt resource value: 2131558545
			public const int ok = 2131558545;
			
			// aapt resource value: 2131558546
			public const int phone_language = 2131558546;
			
			// aapt resource value: 2131558547
			public const int phone_language_default = 2131558547;
			
			// aapt resource value: 2131558548
			public const int recurring_activate_only_today = 2131558548;
			
			// aapt resource value: 2131558549
			public const int recurring_activate_previous = 2131558549;
			
			// aapt resource value: 2131558550
			public const int recurring_activate_title = 2131558550;
			
			// aapt resource value: 2131558551
			public const int recurring_activation = 2131558551;
			
			// aapt resource value: 2131558552
			public const int recurring_after = 2131558552;
			
			// aapt resource value: 2131558553
			public const int recurring_daily = 2131558553;
			
			// aapt resource value: 2131558554
			public const int recurring_dlg_all_events = 2131558554;
			
			// aapt resource value: 2131558555
			public const int recurring_dlg_edit_events = 2131558555;
			
			// aapt resource value: 2131558556
			public const int recurring_dlg_following_events = 2131558556;
			
			// aapt resource value: 2131558557
			public const int recurring_every = 2131558557;
			
			// aapt resource value: 2131558558
			public const int recurring_every_day_of_month = 2131558558;
			
			// aapt resource value: 2131558559
			public const int recurring_every_first_weekday_of_month = 2131558559;
			
			// aapt resource value: 2131558560
			public const int recurring_expiration = 2131558560;
			
			// aapt resource value: 2131558561
			public const int recurring_monthly = 2131558561;
			
			// aapt resource value: 2131558562
			public const int recurring_never = 2131558562;
			
			// aapt resource value: 2131558563
			public const int recurring_once = 2131558563;
			
			// aapt resource value: 2131558564
			public const int recurring_remind = 2131558564;
			
			// aapt resource value: 2131558565
			public const int recurring_to = 2131558565;
			
			// aapt resource value: 2131558566
			public const int recurring_week_days = 2131558566;
			
			// aapt resource value: 2131558567
			public const int recurring_weekly = 2131558567;
			
			// aapt resource value: 2131558568
			public const int @remove = 2131558568;
			
			// aapt resource value: 2131558569
			public const int remove_contact = 2131558569;
			
			// aapt resource value: 2131558570
			public const int report_edit = 2131558570;
			
			// aapt resource value: 2131558571
			public const int restore_backup = 2131558571;
			
			// aapt resource value: 2131558572
			public const int route_delivery = 2131558572;
			
			// aapt resource value: 2131558573
			public const int save = 2131558573;
			
			// aapt resource value: 2131558574
			public const int select = 2131558574;
			
			// aapt resource value: 2131558575
			public const int select_time = 2131558575;
			
			// aapt resource value: 2131558576
			public const int send_by_email = 2131558576;
			
			// aapt resource value: 2131558577
			public const int send_by_sms = 2131558577;
			
			// aapt resource value: 2131558578
			public const int send_by_telegram = 2131558578;
			
			// aapt resource value: 2131558579
			public const int send_by_viber = 2131558579;
			
			// aapt resource value: 2131558580
			public const int send_by_whatsapp = 2131558580;
			
			// aapt resource value: 2131558581
			public const int send_report = 2131558581;
			
			// aapt resource value: 2131558582
			public const int set_date = 2131558582;
			
			// aapt resource value: 2131558583
			public const int setting_screen_orientation_array_auto = 2131558583;
			
			// aapt resource value: 2131558584
			public const int setting_screen_orientation_array_landscape = 2131558584;
			
			// aapt resource value: 2131558585
			public const int setting_screen_orientation_array_portrait = 2131558585;
			
			// aapt resource value: 2131558586
			public const int setting_vibrate_switch_off = 2131558586;
			
			// aapt resource value: 2131558587
			public const int settings_01_minute = 2131558587;
			
			// aapt resource value: 2131558588
			public const int settings_05_copies = 2131558588;
			
			// aapt resource value: 2131558589
			public const int settings_05_minute = 2131558589;
			
			// aapt resource value: 2131558590
			public const int settings_10_copies = 2131558590;
			
			// aapt resource value: 2131558591
			public const int settings_10_minute = 2131558591;
			
			// aapt resource value: 2131558592
			public const int settings_15_copies = 2131558592;
			
			// aapt resource value: 2131558593
			public const int settings_15_minute = 2131558593;
			
			// aapt resource value: 2131558594
			public const int settings_20_copies = 2131558594;
			
			// aapt resource value: 2131558595
			public const int settings_20_minute = 2131558595;
			
			// aapt resource value: 2131558596
			public const int settings_30_copies = 2131558596;
			
			// aapt resource value: 2131558597
			public const int settings_backup_no_backups = 2131558597;
			
			// aapt resource value: 2131558598
			public const int settings_backup_sync_error = 2131558598;
			
			// aapt resource value: 2131558599
			public const int settings_description_backup = 2131558599;
			
			// aapt resource value: 2131558600
			public const int settings_description_backup_automatiс = 2131558600;
			
			// aapt resource value: 2131558601
			public const int settings_description_backup_maxcopies = 2131558601;
			
			// aapt resource value: 2131558602
			public const int settings_description_feedback = 2131558602;
			
			// aapt resource value: 2131558603
			public const int settings_description_moving_minutes_0 = 2131558603;
			
			// aapt resource value: 2131558604
			public const int settings_description_moving_minutes_1 = 2131558604;
			
			// aapt resource value: 2131558605
			public const int settings_description_recipient_reports = 2131558605;
			
			// aapt resource value: 2131558606
			public const int settings_description_remove_all_data = 2131558606;
			
			// aapt resource value: 2131558607
			public const int settings_description_sync = 2131558607;
			
			// aapt resource value: 2131558608
			public const int settings_dlg_recipient_email = 2131558608;
			
			// aapt resource value: 2131558609
			public const int settings_dlg_recipient_phone = 2131558609;
			
			// aapt resource value: 2131558610
			public const int settings_luminodiode_blue = 2131558610;
			
			// aapt resource value: 2131558611
			public const int settings_luminodiode_green = 2131558611;
			
			// aapt resource value: 2131558612
			public const int settings_luminodiode_red = 2131558612;
			
			// aapt resource value: 2131558613
			public const int settings_luminodiode_switch_off = 2131558613;
			
			// aapt resource value: 2131558614
			public const int settings_luminodiode_white = 2131558614;
			
			// aapt resource value: 2131558615
			public const int settings_ringtone_select = 2131558615;
			
			// aapt resource value: 2131558616
			public const int settings_sub_title_insistent = 2131558616;
			
			// aapt resource value: 2131558617
			public const int settings_title_backup = 2131558617;
			
			// aapt resource value: 2131558618
			public const int settings_title_backup_automatiс = 2131558618;
			
			// aapt resource value: 2131558619
			public const int settings_title_backup_maxcopies = 2131558619;
			
			// aapt resource value: 2131558620
			public const int settings_title_feedback = 2131558620;
			
			// aapt resource value: 2131558621
			public const int settings_title_first_week_day = 2131558621;
			
			// aapt resource value: 2131558622
			public const int settings_title_insistent = 2131558622;
			
			// aapt resource value: 2131558623
			public const int settings_title_language = 2131558623;
			
			// aapt resource value: 2131558624
			public const int settings_title_luminodiode = 2131558624;
			
			// aapt resource value: 2131558625
			public const int settings_title_min_time_step = 2131558625;
			
			// aapt resource value: 2131558626
			public const int settings_title_moving_minutes = 2131558626;
			
			// aapt resource value: 2131558627
			public const int settings_title_recipient_reports = 2131558627;
			
			// aapt resource value: 2131558628
			public const int settings_title_remove_all_data = 2131558628;
			
			// aapt resource value: 2131558629
			public const int settings_title_ringtone = 2131558629;
			
			// aapt resource value: 2131558630
			public const int settings_title_screen_orientation = 2131558630;
			
			// aapt resource value: 2131558631
			public const int settings_title_sync = 2131558631;
			
			// aapt resource value: 2131558632
			public const int settings_title_vibrate = 2131558632;
			
			// aapt resource value: 2131558633
			public const int short_week_day_0 = 2131558633;
			
			// aapt resource value: 2131558634
			public const int short_week_day_1 = 2131558634;
			
			// aapt resource value: 2131558635
			public const int short_week_day_2 = 2131558635;
			
			// aapt resource value: 2131558636
			public const int short_week_day_3 = 2131558636;
			
			// aapt resource value: 2131558637
			public const int short_week_day_4 = 2131558637;
			
			// aapt resource value: 2131558638
			public const int short_week_day_5 = 2131558638;
			
			// aapt resource value: 2131558639
			public const int short_week_day_6 = 2131558639;
			
			// aapt resource value: 2131558640
			public const int status_bar_notification_info_overflow = 2131558640;
			
			// aapt resource value: 2131558641
			public const int sync_alert_cannot_sync = 2131558641;
			
			// aapt resource value: 2131558642
			public const int sync_linked = 2131558642;
			
			// aapt resource value: 2131558643
			public const int sync_linked_count = 2131558643;
			
			// aapt resource value: 2131558644
			public const int sync_progress_link_to_db = 2131558644;
			
			// aapt resource value: 2131558645
			public const int sync_progress_please_wait = 2131558645;
			
			// aapt resource value: 2131558646
			public const int sync_progress_sync_with_db = 2131558646;
			
			// aapt resource value: 2131558647
			public const int sync_unlinked = 2131558647;
			
			// aapt resource value: 2131558648
			public const int sync_unlinked_dlg_message = 2131558648;
			
			// aapt resource value: 2131558649
			public const int sync_unlinked_dlg_title = 2131558649;
			
			// aapt resource value: 2131558650
			public const int time = 2131558650;
			
			// aapt resource value: 2131558651
			public const int today = 2131558651;
			
			// aapt resource value: 2131558652
			public const int total = 2131558652;
			
			// aapt resource value: 2131558653
			public const int watchtower = 2131558653;
			
			// aapt resource value: 2131558654
			public const int week = 2131558654;
			
			// aapt resource value: 2131558655
			public const int widget_events_name = 2131558655;
			
			// aapt resource value: 2131558656
			public const int widget_events_text = 2131558656;
			
			// aapt resource value: 2131558657
			public const int year = 2131558657;
			
			// aapt resource value: 2131558658
			public const int year_report_list = 2131558658;
			
			// aapt resource value: 2131558659
			public const int year_report_title = 2131558659;
			
			// aapt resource value: 2131558660
			public const int yes = 2131558660;
			
			
			// aapt resource value: 2131558661
			public const int ActivateEventTitle = 2131558661;
			
			// aapt resource value: 2131558662
			public const int BtnCancel = 2131558662;
			
			// aapt resource value: 2131558663
			public const int Cancel = 2131558663;
			
			// aapt resource value: 2131558664
			public const int DialogMovingMsg = 2131558664;
			
			// aapt resource value: 2131558665
			public const int DialogMovingMsgTitle = 2131558665;
			
			// aapt resource value: 2131558666
			public const int DialogNegative = 2131558666;
			
			// aapt resource value: 2131558667
			public const int DialogPositive = 2131558667;
			
			// aapt resource value: 2131558668
			public const int NotificationInterval = 2131558668;
			
			// aapt resource value: 2131558669
			public const int Ok = 2131558669;
			
			// aapt resource value: 2131558670
			public const int PhoneVisitEvent = 2131558670;
			
			// aapt resource value: 2131558671
			public const int action_edit_delete = 2131558671;
			
			// aapt resource value: 2131558672
			public const int action_eventmoment10 = 2131558672;
			
			// aapt resource value: 2131558673
			public const int action_eventmomentAM6PM = 2131558673;
			
			// aapt resource value: 2131558674
			public const int add = 2131558674;
			
			// aapt resource value: 2131558675
			public const int addNew = 2131558675;
			
			// aapt resource value: 2131558676
			public const int app_move_to_history_label = 2131558676;
			
			// aapt resource value: 2131558677
			public const int app_move_to_history_title = 2131558677;
			
			// aapt resource value: 2131558678
			public const int app_yesterday = 2131558678;
			
			// aapt resource value: 2131558679
			public const int ask_remove = 2131558679;
			
			// aapt resource value: 2131558680
			public const int attention_not_empty = 2131558680;
			
			// aapt resource value: 2131558681
			public const int bibleStudy = 2131558681;
			
			// aapt resource value: 2131558682
			public const int btn_ok = 2131558682;
			
			// aapt resource value: 2131558683
			public const int button_text_cancel = 2131558683;
			
			// aapt resource value: 2131558684
			public const int button_text_ok = 2131558684;
			
			// aapt resource value: 2131558685
			public const int call_message_box_title = 2131558685;
			
			// aapt resource value: 2131558686
			public const int caption_location = 2131558686;
			
			// aapt resource value: 2131558687
			public const int close = 2131558687;
			
			// aapt resource value: 2131558688
			public const int cmn_no = 2131558688;
			
			// aapt resource value: 2131558689
			public const int comboBoxItemServices = 2131558689;
			
			// aapt resource value: 2131558690
			public const int comboBoxItemStands = 2131558690;
			
			// aapt resource value: 2131558691
			public const int comboBoxItemVisit = 2131558691;
			
			// aapt resource value: 2131558692
			public const int day_today = 2131558692;
			
			// aapt resource value: 2131558693
			public const int delete = 2131558693;
			
			// aapt resource value: 2131558694
			public const int deleting_message_box_content = 2131558694;
			
			// aapt resource value: 2131558695
			public const int deleting_message_box_title = 2131558695;
			
			// aapt resource value: 2131558696
			public const int dialogCancel = 2131558696;
			
			// aapt resource value: 2131558697
			public const int dialog_add_location = 2131558697;
			
			// aapt resource value: 2131558698
			public const int dialog_add_location_message = 2131558698;
			
			// aapt resource value: 2131558699
			public const int dialog_caption_location = 2131558699;
			
			// aapt resource value: 2131558700
			public const int dialog_text_cancel = 2131558700;
			
			// aapt resource value: 2131558701
			public const int disable = 2131558701;
			
			// aapt resource value: 2131558702
			public const int dlg_oops = 2131558702;
			
			// aapt resource value: 2131558703
			public const int dlg_recurring_exp_date = 2131558703;
			
			// aapt resource value: 2131558704
			public const int dlg_recurring_monthly_day = 2131558704;
			
			// aapt resource value: 2131558705
			public const int dlg_recurring_monthly_weekday = 2131558705;
			
			// aapt resource value: 2131558706
			public const int dlg_recurring_title = 2131558706;
			
			// aapt resource value: 2131558707
			public const int doubleFullName = 2131558707;
			
			// aapt resource value: 2131558708
			public const int empty_duration = 2131558708;
			
			// aapt resource value: 2131558709
			public const int empty_report = 2131558709;
			
			// aapt resource value: 2131558710
			public const int enable = 2131558710;
			
			// aapt resource value: 2131558711
			public const int expMessage = 2131558711;
			
			// aapt resource value: 2131558712
			public const int feedback_message = 2131558712;
			
			// aapt resource value: 2131558713
			public const int h_alert = 2131558713;
			
			// aapt resource value: 2131558714
			public const int hours = 2131558714;
			
			// aapt resource value: 2131558715
			public const int label_cancel = 2131558715;
			
			// aapt resource value: 2131558716
			public const int label_confirm = 2131558716;
			
			// aapt resource value: 2131558717
			public const int label_delete_database = 2131558717;
			
			// aapt resource value: 2131558718
			public const int label_ok = 2131558718;
			
			// aapt resource value: 2131558719
			public const int label_setting = 2131558719;
			
			// aapt resource value: 2131558720
			public const int line_backups = 2131558720;
			
			// aapt resource value: 2131558721
			public const int meetings_today = 2131558721;
			
			// aapt resource value: 2131558722
			public const int message_activate_select_level = 2131558722;
			
			// aapt resource value: 2131558723
			public const int message_auotomatically_backup = 2131558723;
			
			// aapt resource value: 2131558724
			public const int message_clean_database = 2131558724;
			
			// aapt resource value: 2131558725
			public const int minutes = 2131558725;
			
			// aapt resource value: 2131558726
			public const int msg_donate = 2131558726;
			
			// aapt resource value: 2131558727
			public const int noConfirmationContact = 2131558727;
			
			// aapt resource value: 2131558728
			public const int no_Telegram = 2131558728;
			
			// aapt resource value: 2131558729
			public const int no_Viber = 2131558729;
			
			// aapt resource value: 2131558730
			public const int no_WhatsApp = 2131558730;
			
			// aapt resource value: 2131558731
			public const int no_events = 2131558731;
			
			// aapt resource value: 2131558732
			public const int none = 2131558732;
			
			// aapt resource value: 2131558733
			public const int notificationDescription1 = 2131558733;
			
			// aapt resource value: 2131558734
			public const int notificationDescription2 = 2131558734;
			
			// aapt resource value: 2131558735
			public const int pleaseInsertItemClose = 2131558735;
			
			// aapt resource value: 2131558736
			public const int publications = 2131558736;
			
			// aapt resource value: 2131558737
			public const int questionRecurringEvent = 2131558737;
			
			// aapt resource value: 2131558738
			public const int recipient_caption = 2131558738;
			
			// aapt resource value: 2131558739
			public const int recipient_message = 2131558739;
			
			// aapt resource value: 2131558740
			public const int recipient_phone_choice_caption = 2131558740;
			
			// aapt resource value: 2131558741
			public const int recurDateRange = 2131558741;
			
			// aapt resource value: 2131558742
			public const int recurringDescriptionStatusMonthDay = 2131558742;
			
			// aapt resource value: 2131558743
			public const int recurringDescriptionStatusMonthWeek = 2131558743;
			
			// aapt resource value: 2131558744
			public const int recurringDescriptionStatusWeek = 2131558744;
			
			// aapt resource value: 2131558746
			public const int report_date_title = 2131558746;
			
			// aapt resource value: 2131558747
			public const int returnVisits = 2131558747;
			
			// aapt resource value: 2131558748
			public const int save_tip_recalc = 2131558748;
			
			// aapt resource value: 2131558749
			public const int service = 2131558749;
			
			// aapt resource value: 2131558750
			public const int service_report = 2131558750;
			
			// aapt resource value: 2131558751
			public const int setting_alert_insistent_title = 2131558751;
			
			// aapt resource value: 2131558752
			public const int setting_clean_data = 2131558752;
			
			// aapt resource value: 2131558753
			public const int shouldRating = 2131558753;
			
			// aapt resource value: 2131558754
			public const int shouldRatingFeedback = 2131558754;
			
			// aapt resource value: 2131558755
			public const int shouldRatingMarket = 2131558755;
			
			// aapt resource value: 2131558756
			public const int string_number_of_backups = 2131558756;
			
			// aapt resource value: 2131558757
			public const int synchronization_message = 2131558757;
			
			// aapt resource value: 2131558758
			public const int title_warning = 2131558758;
			
			// aapt resource value: 2131558759
			public const int toast_delete_database = 2131558759;
			
			// aapt resource value: 2131558760
			public const int txt_total = 2131558760;
			
			// aapt resource value: 2131558761
			public const int videos = 2131558761;
			
			// aapt resource value: 2131558762
			public const int backup_choose = 2131558762;
			
			// aapt resource value: 2131558763
			public const int backup_empty = 2131558763;
			
			// aapt resource value: 2131558764
			public const int backup_loaded = 2131558764;
			
			// aapt resource value: 2131558765
			public const int backup_saved = 2131558765;
			static String() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public class Style {
			
			// aapt resource value: 2131623936
			public const int Dialog = 2131623936;
			
			// aapt resource value: 2131623937
			public const int Dialog_FullScreen = 2131623937;
			
			// aapt resource value: 2131623938
			public const int Dialog_Slick = 2131623938;
			
			// aapt resource value: 2131623939
			public const int Dialog_Title = 2131623939;
			
			// aapt resource value: 2131623940
			public const int Dialog_Title_Background = 2131623940;
			
			// aapt resource value: 2131623941
			public const int TextAppearance_Compat_Notification = 2131623941;
			
			// aapt resource value: 2131623942
			public const int TextAppearance_Compat_Notification_Info = 2131623942;
			
			// aapt resource value: 2131623943
			public const int TextAppearance_Compat_Notification_Line2 = 2131623943;
			
			// aapt resource value: 2131623944
			public const int TextAppearance_Compat_Notification_Time = 2131623944;
			
			// aapt resource value: 2131623945
			public const int TextAppearance_Compat_Notification_Title = 2131623945;
			
			// aapt resource value: 2131623946
			public const int Theme_Fullscreen = 2131623946;
			
			// aapt resource value: 2131623947
			public const int Theme_Splash = 2131623947;
			
			// aapt resource value: 2131623948
			public const int Widget_Compat_NotificationActionContainer = 2131623948;
			
			// aapt resource value: 2131623949
			public const int Widget_Compat_NotificationActionText = 2131623949;
			
			// aapt resource value: 2131623950
			public const int animation = 2131623950;
			
			// aapt resource value: 2131623951
			public const int animation_slick = 2131623951;
			
			// aapt resource value: 2131623952
			public const int calendar_item = 2131623952;
			
			// aapt resource value: 2131623953
			public const int calendar_item_day = 2131623953;
			
			// aapt resource value: 2131623954
			public const int calendar_item_expired = 2131623954;
			
			// aapt resource value: 2131623955
			public const int calendar_item_month = 2131623955;
			
			// aapt resource value: 2131623956
			public const int calendar_item_selected = 2131623956;
			
			// aapt resource value: 2131623957
			public const int calendar_item_weekday = 2131623957;
			
			// aapt resource value: 2131623958
			public const int calendar_item_workspace = 2131623958;
			
			// aapt resource value: 2131623959
			public const int calendar_item_workspace_event = 2131623959;
			
			// aapt resource value: 2131623960
			public const int calendar_item_workspace_event_time = 2131623960;
			
			// aapt resource value: 2131623961
			public const int @event = 2131623961;
			
			// aapt resource value: 2131623962
			public const int event_dialog = 2131623962;
			
			// aapt resource value: 2131623963
			public const int event_dialog_day = 2131623963;
			
			// aapt resource value: 2131623964
			public const int event_dialog_location = 2131623964;
			
			// aapt resource value: 2131623965
			public const int event_dialog_month = 2131623965;
			
			// aapt resource value: 2131623966
			public const int event_dialog_weekday = 2131623966;
			
			// aapt resource value: 2131623967
			public const int event_item = 2131623967;
			
			// aapt resource value: 2131623968
			public const int event_item_time = 2131623968;
			
			// aapt resource value: 2131623969
			public const int menu = 2131623969;
			
			// aapt resource value: 2131623970
			public const int menu_title = 2131623970;
			
			// aapt resource value: 2131623971
			public const int month = 2131623971;
			
			// aapt resource value: 2131623972
			public const int month_calendar = 2131623972;
			
			// aapt resource value: 2131623973
			public const int month_calendar_body = 2131623973;
			
			// aapt resource value: 2131623974
			public const int month_calendar_title = 2131623974;
			
			// aapt resource value: 2131623975
			public const int month_title = 2131623975;
			
			// aapt resource value: 2131623976
			public const int navbar = 2131623976;
			
			// aapt resource value: 2131623977
			public const int navbar_background = 2131623977;
			
			// aapt resource value: 2131623978
			public const int navbar_text = 2131623978;
			
			// aapt resource value: 2131623979
			public const int navbar_tint = 2131623979;
			
			// aapt resource value: 2131623980
			public const int person = 2131623980;
			
			// aapt resource value: 2131623981
			public const int person_item = 2131623981;
			
			// aapt resource value: 2131623982
			public const int service = 2131623982;
			
			// aapt resource value: 2131623983
			public const int service_comment = 2131623983;
			
			// aapt resource value: 2131623984
			public const int service_dlg = 2131623984;
			
			// aapt resource value: 2131623985
			public const int service_item = 2131623985;
			
			// aapt resource value: 2131623986
			public const int service_item_numeric = 2131623986;
			
			// aapt resource value: 2131623987
			public const int service_item_week = 2131623987;
			
			// aapt resource value: 2131623988
			public const int service_title = 2131623988;
			
			// aapt resource value: 2131623989
			public const int service_title_total = 2131623989;
			
			// aapt resource value: 2131623990
			public const int settings = 2131623990;
			
			// aapt resource value: 2131623991
			public const int settings_item = 2131623991;
			
			// aapt resource value: 2131623992
			public const int settings_item_subtitle = 2131623992;
			
			// aapt resource value: 2131623993
			public const int settings_item_title = 2131623993;
			
			// aapt resource value: 2131623994
			public const int system = 2131623994;
			
			// aapt resource value: 2131623995
			public const int system_add = 2131623995;
			
			// aapt resource value: 2131623996
			public const int toolbar = 2131623996;
			
			// aapt resource value: 2131623997
			public const int year = 2131623997;
			
			// aapt resource value: 2131623998
			public const int year_calendar = 2131623998;
			
			// aapt resource value: 2131623999
			public const int year_calendar_body = 2131623999;
			
			// aapt resource value: 2131624000
			public const int year_calendar_body_today = 2131624000;
			
			// aapt resource value: 2131624001
			public const int year_calendar_body_weekend = 2131624001;
			
			// aapt resource value: 2131624002
			public const int year_calendar_title = 2131624002;
			
			// aapt resource value: 2131624003
			public const int year_item = 2131624003;
			
			// aapt resource value: 2131624004
			public const int year_item_title = 2131624004;
			
			// aapt resource value: 2131624005
			public const int year_title = 2131624005;
			
			
			// aapt resource value: 2131624006
			public const int CurrentMonthViewStyle = 2131624006;
			
			// aapt resource value: 2131624007
			public const int DialogLockFragment = 2131624007;
			
			// aapt resource value: 2131624008
			public const int FenvivelPanelBoldYellow = 2131624008;
			
			// aapt resource value: 2131624009
			public const int FenvivelPanelYellow = 2131624009;
			
			// aapt resource value: 2131624010
			public const int FooterTextView = 2131624010;
			
			// aapt resource value: 2131624011
			public const int FullScreenDialogStyle = 2131624011;
			
			// aapt resource value: 2131624012
			public const int ListItemText_Button = 2131624012;
			
			// aapt resource value: 2131624013
			public const int ListItemText_Tag = 2131624013;
			
			// aapt resource value: 2131624014
			public const int MonthViewStyle = 2131624014;
			
			// aapt resource value: 2131624015
			public const int MyDialogTheme = 2131624015;
			
			// aapt resource value: 2131624016
			public const int OffDaysMonthViewStyle = 2131624016;
			
			// aapt resource value: 2131624017
			public const int SettingDlg_Color = 2131624017;
			
			// aapt resource value: 2131624018
			public const int TextView_Small = 2131624018;
			
			// aapt resource value: 2131624019
			public const int Theme_Dialog_Translucent = 2131624019;
			
			// aapt resource value: 2131624020
			public const int TransparentBackGroundDialogTheme = 2131624020;
			
			// aapt resource value: 2131624021
			public const int alert_dialog = 2131624021;
			
			// aapt resource value: 2131624022
			public const int day = 2131624022;
			
			// aapt resource value: 2131624023
			public const int eventEmpty = 2131624023;
			
			// aapt resource value: 2131624024
			public const int eventTime = 2131624024;
			
			// aapt resource value: 2131624025
			public const int eventTitle = 2131624025;
			
			// aapt resource value: 2131624026
			public const int monthToday = 2131624026;
			
			// aapt resource value: 2131624027
			public const int weekDay = 2131624027;
			static Style() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public class Styleable {
			
			public static int[] CalendarViewMonth = new int[] {
					2130968599};
			
			// aapt resource value: 0
			public const int CalendarViewMonth_weekendColor = 0;
			
			public static int[] Capability = new int[] {
					2130968595,
					2130968597};
			
			// aapt resource value: 0
			public const int Capability_queryPatterns = 0;
			
			// aapt resource value: 1
			public const int Capability_shortcutMatchRequired = 1;
			
			public static int[] ColorStateListItem = new int[] {
					16843173,
					16843551,
					16844359,
					2130968576,
					2130968593};
			
			// aapt resource value: 3
			public const int ColorStateListItem_alpha = 3;
			
			// aapt resource value: 1
			public const int ColorStateListItem_android_alpha = 1;
			
			// aapt resource value: 0
			public const int ColorStateListItem_android_color = 0;
			
			// aapt resource value: 2
			public const int ColorStateListItem_android_lStar = 2;
			
			// aapt resource value: 4
			public const int ColorStateListItem_lStar = 4;
			
			public static int[] FontFamily = new int[] {
					2130968581,
					2130968582,
					2130968583,
					2130968584,
					2130968585,
					2130968586,
					2130968587};
			
			public static int[] FontFamilyFont = new int[] {
					16844082,
					16844083,
					16844095,
					16844143,
					16844144,
					2130968580,
					2130968588,
					2130968589,
					2130968590,
					2130968598};
			
			// aapt resource value: 0
			public const int FontFamilyFont_android_font = 0;
			
			// aapt resource value: 2
			public const int FontFamilyFont_android_fontStyle = 2;
			
			// aapt resource value: 4
			public const int FontFamilyFont_android_fontVariationSettings = 4;
			
			// aapt resource value: 1
			public const int FontFamilyFont_android_fontWeight = 1;
			
			// aapt resource value: 3
			public const int FontFamilyFont_android_ttcIndex = 3;
			
			// aapt resource value: 5
			public const int FontFamilyFont_font = 5;
			
			// aapt resource value: 6
			public const int FontFamilyFont_fontStyle = 6;
			
			// aapt resource value: 7
			public const int FontFamilyFont_fontVariationSettings = 7;
			
			// aapt resource value: 8
			public const int FontFamilyFont_fontWeight = 8;
			
			// aapt resource value: 9
			public const int FontFamilyFont_ttcIndex = 9;
			
			// aapt resource value: 0
			public const int FontFamily_fontProviderAuthority = 0;
			
			// aapt resource value: 1
			public const int FontFamily_fontProviderCerts = 1;
			
			// aapt resource value: 2
			public const int FontFamily_fontProviderFetchStrategy = 2;
			
			// aapt resource value: 3
			public const int FontFamily_fontProviderFetchTimeout = 3;
			
			// aapt resource value: 4
			public const int FontFamily_fontProviderPackage = 4;
			
			// aapt resource value: 5
			public const int FontFamily_fontProviderQuery = 5;
			
			// aapt resource value: 6
			public const int FontFamily_fontProviderSystemFontFamily = 6;
			
			public static int[] Fragment = new int[] {
					16842755,
					16842960,
					16842961};
			
			public static int[] FragmentContainerView = new int[] {
					16842755,
					16842961};
			
			// aapt resource value: 0
			public const int FragmentContainerView_android_name = 0;
			
			// aapt resource value: 1
			public const int FragmentContainerView_android_tag = 1;
			
			// aapt resource value: 1
			public const int Fragment_android_id = 1;
			
			// aapt resource value: 0
			public const int Fragment_android_name = 0;
			
			// aapt resource value: 2
			public const int Fragment_android_tag = 2;
			
			public static int[] GradientColor = new int[] {
					16843165,
					16843166,
					16843169,
					16843170,
					16843171,
					16843172,
					16843265,
					16843275,
					16844048,
					16844049,
					16844050,
					16844051};
			
			public static int[] GradientColorItem = new int[] {
					16843173,
					16844052};
			
			// aapt resource value: 7
			public const int GradientColor_android_centerColor = 7;
			
			// aapt resource value: 3
			public const int GradientColor_android_centerX = 3;
			
			// aapt resource value: 4
			public const int GradientColor_android_centerY = 4;
			
			// aapt resource value: 1
			public const int GradientColor_android_endColor = 1;
			
			// aapt resource value: 10
			public const int GradientColor_android_endX = 10;
			
			// aapt resource value: 11
			public const int GradientColor_android_endY = 11;
			
			// aapt resource value: 5
			public const int GradientColor_android_gradientRadius = 5;
			
			// aapt resource value: 0
			public const int GradientColor_android_startColor = 0;
			
			// aapt resource value: 8
			public const int GradientColor_android_startX = 8;
			
			// aapt resource value: 9
			public const int GradientColor_android_startY = 9;
			
			// aapt resource value: 6
			public const int GradientColor_android_tileMode = 6;
			
			// aapt resource value: 2
			public const int GradientColor_android_type = 2;
			
			// aapt resource value: 0
			public const int GradientColorItem_android_color = 0;
			
			// aapt resource value: 1
			public const int GradientColorItem_android_offset = 1;
			
			public static int[] LoadingImageView = new int[] {
					2130968578,
					2130968591,
					2130968592};
			
			// aapt resource value: 0
			public const int LoadingImageView_circleCrop = 0;
			
			// aapt resource value: 1
			public const int LoadingImageView_imageAspectRatio = 1;
			
			// aapt resource value: 2
			public const int LoadingImageView_imageAspectRatioAdjust = 2;
			
			public static int[] SignInButton = new int[] {
					2130968577,
					2130968579,
					2130968596};
			
			// aapt resource value: 0
			public const int SignInButton_buttonSize = 0;
			
			// aapt resource value: 1
			public const int SignInButton_colorScheme = 1;
			
			// aapt resource value: 2
			public const int SignInButton_scopeUris = 2;
			
			static Styleable() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
		
		public class Xml {
			
			// aapt resource value: 2131755008
			public const int widget_events_metadata = 2131755008;
			
			static Xml() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
	}
}
#pragma warning restore 1591
