#pragma warning disable 1591

namespace PriteDor.Droid {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.0.99")]
	public partial class Resource {
		
		public partial class Drawable {
			
			public const int abc_ab_share_pack_mtrl_alpha = 2131165190;
			
			public const int abc_action_bar_item_background_material = 2131165191;
			
			public const int abc_btn_borderless_material = 2131165192;
			
			public const int abc_btn_check_material = 2131165193;
			
			public const int abc_btn_check_material_anim = 2131165194;
			
			public const int abc_btn_check_to_on_mtrl_000 = 2131165195;
			
			public const int abc_btn_check_to_on_mtrl_015 = 2131165196;
			
			public const int abc_btn_colored_material = 2131165197;
			
			public const int abc_btn_default_mtrl_shape = 2131165198;
			
			public const int abc_btn_radio_material = 2131165199;
			
			public const int abc_btn_radio_material_anim = 2131165200;
			
			public const int abc_btn_radio_to_on_mtrl_000 = 2131165201;
			
			public const int abc_btn_radio_to_on_mtrl_015 = 2131165202;
			
			public const int abc_btn_switch_to_on_mtrl_00001 = 2131165203;
			
			public const int abc_btn_switch_to_on_mtrl_00012 = 2131165204;
			
			public const int abc_cab_background_internal_bg = 2131165205;
			
			public const int abc_cab_background_top_material = 2131165206;
			
			public const int abc_cab_background_top_mtrl_alpha = 2131165207;
			
			public const int abc_control_background_material = 2131165208;
			
			public const int abc_dialog_material_background = 2131165209;
			
			public const int abc_edit_text_material = 2131165210;
			
			public const int abc_ic_ab_back_material = 2131165211;
			
			public const int abc_ic_arrow_drop_right_black_24dp = 2131165212;
			
			public const int abc_ic_clear_material = 2131165213;
			
			public const int abc_ic_commit_search_api_mtrl_alpha = 2131165214;
			
			public const int abc_ic_go_search_api_material = 2131165215;
			
			public const int abc_ic_menu_copy_mtrl_am_alpha = 2131165216;
			
			public const int abc_ic_menu_cut_mtrl_alpha = 2131165217;
			
			public const int abc_ic_menu_overflow_material = 2131165218;
			
			public const int abc_ic_menu_paste_mtrl_am_alpha = 2131165219;
			
			public const int abc_ic_menu_selectall_mtrl_alpha = 2131165220;
			
			public const int abc_ic_menu_share_mtrl_alpha = 2131165221;
			
			public const int abc_ic_search_api_material = 2131165222;
			
			public const int abc_ic_voice_search_api_material = 2131165223;
			
			public const int abc_item_background_holo_dark = 2131165224;
			
			public const int abc_item_background_holo_light = 2131165225;
			
			public const int abc_list_divider_material = 2131165226;
			
			public const int abc_list_divider_mtrl_alpha = 2131165227;
			
			public const int abc_list_focused_holo = 2131165228;
			
			public const int abc_list_longpressed_holo = 2131165229;
			
			public const int abc_list_pressed_holo_dark = 2131165230;
			
			public const int abc_list_pressed_holo_light = 2131165231;
			
			public const int abc_list_selector_background_transition_holo_dark = 2131165232;
			
			public const int abc_list_selector_background_transition_holo_light = 2131165233;
			
			public const int abc_list_selector_disabled_holo_dark = 2131165234;
			
			public const int abc_list_selector_disabled_holo_light = 2131165235;
			
			public const int abc_list_selector_holo_dark = 2131165236;
			
			public const int abc_list_selector_holo_light = 2131165237;
			
			public const int abc_menu_hardkey_panel_mtrl_mult = 2131165238;
			
			public const int abc_popup_background_mtrl_mult = 2131165239;
			
			public const int abc_ratingbar_indicator_material = 2131165240;
			
			public const int abc_ratingbar_material = 2131165241;
			
			public const int abc_ratingbar_small_material = 2131165242;
			
			public const int abc_scrubber_control_off_mtrl_alpha = 2131165243;
			
			public const int abc_scrubber_control_to_pressed_mtrl_000 = 2131165244;
			
			public const int abc_scrubber_control_to_pressed_mtrl_005 = 2131165245;
			
			public const int abc_scrubber_primary_mtrl_alpha = 2131165246;
			
			public const int abc_scrubber_track_mtrl_alpha = 2131165247;
			
			public const int abc_seekbar_thumb_material = 2131165248;
			
			public const int abc_seekbar_tick_mark_material = 2131165249;
			
			public const int abc_seekbar_track_material = 2131165250;
			
			public const int abc_spinner_mtrl_am_alpha = 2131165251;
			
			public const int abc_spinner_textfield_background_material = 2131165252;
			
			public const int abc_star_black_48dp = 2131165253;
			
			public const int abc_star_half_black_48dp = 2131165254;
			
			public const int abc_switch_thumb_material = 2131165255;
			
			public const int abc_switch_track_mtrl_alpha = 2131165256;
			
			public const int abc_tab_indicator_material = 2131165257;
			
			public const int abc_tab_indicator_mtrl_alpha = 2131165258;
			
			public const int abc_textfield_activated_mtrl_alpha = 2131165263;
			
			public const int abc_textfield_default_mtrl_alpha = 2131165264;
			
			public const int abc_textfield_search_activated_mtrl_alpha = 2131165265;
			
			public const int abc_textfield_search_default_mtrl_alpha = 2131165266;
			
			public const int abc_textfield_search_material = 2131165267;
			
			public const int abc_text_cursor_material = 2131165259;
			
			public const int abc_text_select_handle_left_mtrl = 2131165260;
			
			public const int abc_text_select_handle_middle_mtrl = 2131165261;
			
			public const int abc_text_select_handle_right_mtrl = 2131165262;
			
			public const int abc_vector_test = 2131165268;
			
			public const int avd_hide_password = 2131165269;
			
			public const int avd_show_password = 2131165270;
			
			public const int btn_checkbox_checked_mtrl = 2131165271;
			
			public const int btn_checkbox_checked_to_unchecked_mtrl_animation = 2131165272;
			
			public const int btn_checkbox_unchecked_mtrl = 2131165273;
			
			public const int btn_checkbox_unchecked_to_checked_mtrl_animation = 2131165274;
			
			public const int btn_radio_off_mtrl = 2131165275;
			
			public const int btn_radio_off_to_on_mtrl_animation = 2131165276;
			
			public const int btn_radio_on_mtrl = 2131165277;
			
			public const int btn_radio_on_to_off_mtrl_animation = 2131165278;
			
			public const int design_fab_background = 2131165279;
			
			public const int design_ic_visibility = 2131165280;
			
			public const int design_ic_visibility_off = 2131165281;
			
			public const int design_password_eye = 2131165282;
			
			public const int design_snackbar_background = 2131165283;
			
			public const int ic_arrow_down_24dp = 2131165284;
			
			public const int ic_clock_black_24dp = 2131165285;
			
			public const int ic_keyboard_black_24dp = 2131165286;
			
			public const int ic_launcher = 2131165287;
			
			public const int ic_mtrl_checked_circle = 2131165288;
			
			public const int ic_mtrl_chip_checked_black = 2131165289;
			
			public const int ic_mtrl_chip_checked_circle = 2131165290;
			
			public const int ic_mtrl_chip_close_circle = 2131165291;
			
			public const int MaterialDesignIcons_action_ic_assignment_returned_black = 2131165302;
			
			public const int MaterialDesignIcons_action_ic_assignment_returned_grey = 2131165303;
			
			public const int MaterialDesignIcons_action_ic_assignment_returned_red = 2131165304;
			
			public const int MaterialDesignIcons_action_ic_assignment_returned_white = 2131165305;
			
			public const int MaterialDesignIcons_action_ic_assignment_turned_in_black = 2131165306;
			
			public const int MaterialDesignIcons_action_ic_assignment_turned_in_grey = 2131165307;
			
			public const int MaterialDesignIcons_action_ic_assignment_turned_in_red = 2131165308;
			
			public const int MaterialDesignIcons_action_ic_assignment_turned_in_white = 2131165309;
			
			public const int MaterialDesignIcons_action_ic_autorenew_black = 2131165310;
			
			public const int MaterialDesignIcons_action_ic_autorenew_grey = 2131165311;
			
			public const int MaterialDesignIcons_action_ic_autorenew_red = 2131165312;
			
			public const int MaterialDesignIcons_action_ic_autorenew_white = 2131165313;
			
			public const int MaterialDesignIcons_action_ic_credit_card_black = 2131165314;
			
			public const int MaterialDesignIcons_action_ic_credit_card_white = 2131165315;
			
			public const int MaterialDesignIcons_action_ic_delete_black = 2131165316;
			
			public const int MaterialDesignIcons_action_ic_delete_forever_black = 2131165317;
			
			public const int MaterialDesignIcons_action_ic_delete_forever_grey = 2131165318;
			
			public const int MaterialDesignIcons_action_ic_delete_forever_red = 2131165319;
			
			public const int MaterialDesignIcons_action_ic_delete_forever_white = 2131165320;
			
			public const int MaterialDesignIcons_action_ic_delete_grey = 2131165321;
			
			public const int MaterialDesignIcons_action_ic_delete_red = 2131165322;
			
			public const int MaterialDesignIcons_action_ic_delete_white = 2131165323;
			
			public const int MaterialDesignIcons_action_ic_done_all_black = 2131165324;
			
			public const int MaterialDesignIcons_action_ic_done_all_grey = 2131165325;
			
			public const int MaterialDesignIcons_action_ic_done_all_red = 2131165326;
			
			public const int MaterialDesignIcons_action_ic_done_all_white = 2131165327;
			
			public const int MaterialDesignIcons_action_ic_get_app_black = 2131165328;
			
			public const int MaterialDesignIcons_action_ic_get_app_grey = 2131165329;
			
			public const int MaterialDesignIcons_action_ic_get_app_red = 2131165330;
			
			public const int MaterialDesignIcons_action_ic_get_app_white = 2131165331;
			
			public const int MaterialDesignIcons_action_ic_info_black = 2131165332;
			
			public const int MaterialDesignIcons_action_ic_info_grey = 2131165333;
			
			public const int MaterialDesignIcons_action_ic_info_red = 2131165334;
			
			public const int MaterialDesignIcons_action_ic_info_white = 2131165335;
			
			public const int MaterialDesignIcons_action_ic_lock_black = 2131165336;
			
			public const int MaterialDesignIcons_action_ic_lock_grey = 2131165337;
			
			public const int MaterialDesignIcons_action_ic_lock_open_black = 2131165338;
			
			public const int MaterialDesignIcons_action_ic_lock_open_grey = 2131165339;
			
			public const int MaterialDesignIcons_action_ic_lock_open_red = 2131165340;
			
			public const int MaterialDesignIcons_action_ic_lock_open_white = 2131165341;
			
			public const int MaterialDesignIcons_action_ic_lock_red = 2131165342;
			
			public const int MaterialDesignIcons_action_ic_lock_white = 2131165343;
			
			public const int MaterialDesignIcons_action_ic_pan_tool_black = 2131165344;
			
			public const int MaterialDesignIcons_action_ic_pan_tool_grey = 2131165345;
			
			public const int MaterialDesignIcons_action_ic_pan_tool_red = 2131165346;
			
			public const int MaterialDesignIcons_action_ic_pan_tool_white = 2131165347;
			
			public const int MaterialDesignIcons_action_ic_perm_data_setting_black = 2131165348;
			
			public const int MaterialDesignIcons_action_ic_perm_data_setting_grey = 2131165349;
			
			public const int MaterialDesignIcons_action_ic_perm_data_setting_red = 2131165350;
			
			public const int MaterialDesignIcons_action_ic_perm_data_setting_white = 2131165351;
			
			public const int MaterialDesignIcons_action_ic_print_black = 2131165352;
			
			public const int MaterialDesignIcons_action_ic_print_grey = 2131165353;
			
			public const int MaterialDesignIcons_action_ic_print_red = 2131165354;
			
			public const int MaterialDesignIcons_action_ic_print_white = 2131165355;
			
			public const int MaterialDesignIcons_action_ic_redeem_black = 2131165356;
			
			public const int MaterialDesignIcons_action_ic_redeem_white = 2131165357;
			
			public const int MaterialDesignIcons_action_ic_search_black = 2131165358;
			
			public const int MaterialDesignIcons_action_ic_search_grey = 2131165359;
			
			public const int MaterialDesignIcons_action_ic_search_red = 2131165360;
			
			public const int MaterialDesignIcons_action_ic_search_white = 2131165361;
			
			public const int MaterialDesignIcons_action_ic_settings_black = 2131165362;
			
			public const int MaterialDesignIcons_action_ic_settings_grey = 2131165363;
			
			public const int MaterialDesignIcons_action_ic_settings_overscan_black = 2131165364;
			
			public const int MaterialDesignIcons_action_ic_settings_overscan_grey = 2131165365;
			
			public const int MaterialDesignIcons_action_ic_settings_overscan_red = 2131165366;
			
			public const int MaterialDesignIcons_action_ic_settings_overscan_white = 2131165367;
			
			public const int MaterialDesignIcons_action_ic_settings_red = 2131165368;
			
			public const int MaterialDesignIcons_action_ic_settings_white = 2131165369;
			
			public const int MaterialDesignIcons_action_ic_touch_app_black = 2131165370;
			
			public const int MaterialDesignIcons_action_ic_touch_app_grey = 2131165371;
			
			public const int MaterialDesignIcons_action_ic_touch_app_red = 2131165372;
			
			public const int MaterialDesignIcons_action_ic_touch_app_white = 2131165373;
			
			public const int MaterialDesignIcons_action_ic_view_carousel_black = 2131165374;
			
			public const int MaterialDesignIcons_action_ic_view_carousel_grey = 2131165375;
			
			public const int MaterialDesignIcons_action_ic_view_carousel_red = 2131165376;
			
			public const int MaterialDesignIcons_action_ic_view_carousel_white = 2131165377;
			
			public const int MaterialDesignIcons_action_ic_view_day_black = 2131165378;
			
			public const int MaterialDesignIcons_action_ic_view_day_grey = 2131165379;
			
			public const int MaterialDesignIcons_action_ic_view_day_red = 2131165380;
			
			public const int MaterialDesignIcons_action_ic_view_day_white = 2131165381;
			
			public const int MaterialDesignIcons_action_ic_view_stream_black = 2131165382;
			
			public const int MaterialDesignIcons_action_ic_view_stream_grey = 2131165383;
			
			public const int MaterialDesignIcons_action_ic_view_stream_red = 2131165384;
			
			public const int MaterialDesignIcons_action_ic_view_stream_white = 2131165385;
			
			public const int MaterialDesignIcons_av_ic_av_timer_black = 2131165386;
			
			public const int MaterialDesignIcons_av_ic_av_timer_grey = 2131165387;
			
			public const int MaterialDesignIcons_av_ic_av_timer_red = 2131165388;
			
			public const int MaterialDesignIcons_av_ic_av_timer_white = 2131165389;
			
			public const int MaterialDesignIcons_av_ic_fast_forward_black = 2131165390;
			
			public const int MaterialDesignIcons_av_ic_fast_forward_grey = 2131165391;
			
			public const int MaterialDesignIcons_av_ic_fast_forward_red = 2131165392;
			
			public const int MaterialDesignIcons_av_ic_fast_forward_white = 2131165393;
			
			public const int MaterialDesignIcons_av_ic_featured_play_list_black = 2131165394;
			
			public const int MaterialDesignIcons_av_ic_featured_play_list_white = 2131165395;
			
			public const int MaterialDesignIcons_av_ic_featured_video_black = 2131165396;
			
			public const int MaterialDesignIcons_av_ic_featured_video_white = 2131165397;
			
			public const int MaterialDesignIcons_av_ic_fiber_manual_record_black = 2131165398;
			
			public const int MaterialDesignIcons_av_ic_fiber_manual_record_grey = 2131165399;
			
			public const int MaterialDesignIcons_av_ic_fiber_manual_record_red = 2131165400;
			
			public const int MaterialDesignIcons_av_ic_fiber_manual_record_white = 2131165401;
			
			public const int MaterialDesignIcons_av_ic_play_arrow_black = 2131165402;
			
			public const int MaterialDesignIcons_av_ic_play_arrow_grey = 2131165403;
			
			public const int MaterialDesignIcons_av_ic_play_arrow_red = 2131165404;
			
			public const int MaterialDesignIcons_av_ic_play_arrow_white = 2131165405;
			
			public const int MaterialDesignIcons_av_ic_play_circle_outline_black = 2131165406;
			
			public const int MaterialDesignIcons_av_ic_play_circle_outline_grey = 2131165407;
			
			public const int MaterialDesignIcons_av_ic_play_circle_outline_red = 2131165408;
			
			public const int MaterialDesignIcons_av_ic_play_circle_outline_white = 2131165409;
			
			public const int MaterialDesignIcons_av_ic_replay_black = 2131165410;
			
			public const int MaterialDesignIcons_av_ic_replay_grey = 2131165411;
			
			public const int MaterialDesignIcons_av_ic_replay_red = 2131165412;
			
			public const int MaterialDesignIcons_av_ic_replay_white = 2131165413;
			
			public const int MaterialDesignIcons_av_ic_shuffle_black = 2131165414;
			
			public const int MaterialDesignIcons_av_ic_shuffle_grey = 2131165415;
			
			public const int MaterialDesignIcons_av_ic_shuffle_red = 2131165416;
			
			public const int MaterialDesignIcons_av_ic_shuffle_white = 2131165417;
			
			public const int MaterialDesignIcons_av_ic_stop_black = 2131165418;
			
			public const int MaterialDesignIcons_av_ic_stop_grey = 2131165419;
			
			public const int MaterialDesignIcons_av_ic_stop_red = 2131165420;
			
			public const int MaterialDesignIcons_av_ic_stop_white = 2131165421;
			
			public const int MaterialDesignIcons_av_ic_subtitles_black = 2131165422;
			
			public const int MaterialDesignIcons_av_ic_subtitles_grey = 2131165423;
			
			public const int MaterialDesignIcons_av_ic_subtitles_red = 2131165424;
			
			public const int MaterialDesignIcons_av_ic_subtitles_white = 2131165425;
			
			public const int MaterialDesignIcons_av_ic_volume_mute_black = 2131165426;
			
			public const int MaterialDesignIcons_av_ic_volume_mute_grey = 2131165427;
			
			public const int MaterialDesignIcons_av_ic_volume_mute_red = 2131165428;
			
			public const int MaterialDesignIcons_av_ic_volume_mute_white = 2131165429;
			
			public const int MaterialDesignIcons_av_ic_volume_off_black = 2131165430;
			
			public const int MaterialDesignIcons_av_ic_volume_off_grey = 2131165431;
			
			public const int MaterialDesignIcons_av_ic_volume_off_red = 2131165432;
			
			public const int MaterialDesignIcons_av_ic_volume_off_white = 2131165433;
			
			public const int MaterialDesignIcons_av_ic_volume_up_black = 2131165434;
			
			public const int MaterialDesignIcons_av_ic_volume_up_grey = 2131165435;
			
			public const int MaterialDesignIcons_av_ic_volume_up_red = 2131165436;
			
			public const int MaterialDesignIcons_av_ic_volume_up_white = 2131165437;
			
			public const int MaterialDesignIcons_communication_ic_phone_black = 2131165438;
			
			public const int MaterialDesignIcons_communication_ic_phone_grey = 2131165439;
			
			public const int MaterialDesignIcons_communication_ic_phone_red = 2131165440;
			
			public const int MaterialDesignIcons_communication_ic_phone_white = 2131165441;
			
			public const int MaterialDesignIcons_content_ic_add_black = 2131165442;
			
			public const int MaterialDesignIcons_content_ic_add_grey = 2131165443;
			
			public const int MaterialDesignIcons_content_ic_add_red = 2131165444;
			
			public const int MaterialDesignIcons_content_ic_add_white = 2131165445;
			
			public const int MaterialDesignIcons_content_ic_archive_black = 2131165446;
			
			public const int MaterialDesignIcons_content_ic_archive_grey = 2131165447;
			
			public const int MaterialDesignIcons_content_ic_archive_red = 2131165448;
			
			public const int MaterialDesignIcons_content_ic_archive_white = 2131165449;
			
			public const int MaterialDesignIcons_content_ic_create_black = 2131165450;
			
			public const int MaterialDesignIcons_content_ic_create_grey = 2131165451;
			
			public const int MaterialDesignIcons_content_ic_create_red = 2131165452;
			
			public const int MaterialDesignIcons_content_ic_create_white = 2131165453;
			
			public const int MaterialDesignIcons_content_ic_mail_black = 2131165454;
			
			public const int MaterialDesignIcons_content_ic_mail_grey = 2131165455;
			
			public const int MaterialDesignIcons_content_ic_mail_red = 2131165456;
			
			public const int MaterialDesignIcons_content_ic_mail_white = 2131165457;
			
			public const int MaterialDesignIcons_content_ic_redo_black = 2131165458;
			
			public const int MaterialDesignIcons_content_ic_redo_white = 2131165459;
			
			public const int MaterialDesignIcons_content_ic_remove_black = 2131165460;
			
			public const int MaterialDesignIcons_content_ic_remove_grey = 2131165461;
			
			public const int MaterialDesignIcons_content_ic_remove_red = 2131165462;
			
			public const int MaterialDesignIcons_content_ic_remove_white = 2131165463;
			
			public const int MaterialDesignIcons_content_ic_reply_black = 2131165464;
			
			public const int MaterialDesignIcons_content_ic_reply_grey = 2131165465;
			
			public const int MaterialDesignIcons_content_ic_reply_red = 2131165466;
			
			public const int MaterialDesignIcons_content_ic_reply_white = 2131165467;
			
			public const int MaterialDesignIcons_content_ic_save_black = 2131165468;
			
			public const int MaterialDesignIcons_content_ic_save_grey = 2131165469;
			
			public const int MaterialDesignIcons_content_ic_save_red = 2131165470;
			
			public const int MaterialDesignIcons_content_ic_save_white = 2131165471;
			
			public const int MaterialDesignIcons_content_ic_send_black = 2131165472;
			
			public const int MaterialDesignIcons_content_ic_send_grey = 2131165473;
			
			public const int MaterialDesignIcons_content_ic_send_red = 2131165474;
			
			public const int MaterialDesignIcons_content_ic_send_white = 2131165475;
			
			public const int MaterialDesignIcons_editor_ic_format_line_spacing_black = 2131165476;
			
			public const int MaterialDesignIcons_editor_ic_format_line_spacing_grey = 2131165477;
			
			public const int MaterialDesignIcons_editor_ic_format_line_spacing_red = 2131165478;
			
			public const int MaterialDesignIcons_editor_ic_format_line_spacing_white = 2131165479;
			
			public const int MaterialDesignIcons_editor_ic_format_list_numbered_black = 2131165480;
			
			public const int MaterialDesignIcons_editor_ic_format_list_numbered_white = 2131165481;
			
			public const int MaterialDesignIcons_editor_ic_highlight_black = 2131165482;
			
			public const int MaterialDesignIcons_editor_ic_highlight_grey = 2131165483;
			
			public const int MaterialDesignIcons_editor_ic_highlight_red = 2131165484;
			
			public const int MaterialDesignIcons_editor_ic_highlight_white = 2131165485;
			
			public const int MaterialDesignIcons_editor_ic_insert_drive_file_black = 2131165486;
			
			public const int MaterialDesignIcons_editor_ic_insert_drive_file_grey = 2131165487;
			
			public const int MaterialDesignIcons_editor_ic_insert_drive_file_red = 2131165488;
			
			public const int MaterialDesignIcons_editor_ic_insert_drive_file_white = 2131165489;
			
			public const int MaterialDesignIcons_editor_ic_vertical_align_bottom_black = 2131165490;
			
			public const int MaterialDesignIcons_editor_ic_vertical_align_bottom_grey = 2131165491;
			
			public const int MaterialDesignIcons_editor_ic_vertical_align_bottom_red = 2131165492;
			
			public const int MaterialDesignIcons_editor_ic_vertical_align_bottom_white = 2131165493;
			
			public const int MaterialDesignIcons_editor_ic_vertical_align_top_black = 2131165494;
			
			public const int MaterialDesignIcons_editor_ic_vertical_align_top_grey = 2131165495;
			
			public const int MaterialDesignIcons_editor_ic_vertical_align_top_red = 2131165496;
			
			public const int MaterialDesignIcons_editor_ic_vertical_align_top_white = 2131165497;
			
			public const int MaterialDesignIcons_file_ic_file_download_black = 2131165498;
			
			public const int MaterialDesignIcons_file_ic_file_download_grey = 2131165499;
			
			public const int MaterialDesignIcons_file_ic_file_download_red = 2131165500;
			
			public const int MaterialDesignIcons_file_ic_file_download_white = 2131165501;
			
			public const int MaterialDesignIcons_file_ic_file_upload_black = 2131165502;
			
			public const int MaterialDesignIcons_file_ic_file_upload_grey = 2131165503;
			
			public const int MaterialDesignIcons_file_ic_file_upload_red = 2131165504;
			
			public const int MaterialDesignIcons_file_ic_file_upload_white = 2131165505;
			
			public const int MaterialDesignIcons_file_ic_folder_shared_black = 2131165506;
			
			public const int MaterialDesignIcons_file_ic_folder_shared_white = 2131165507;
			
			public const int MaterialDesignIcons_hardware_ic_keyboard_arrow_down_black = 2131165508;
			
			public const int MaterialDesignIcons_hardware_ic_keyboard_arrow_down_grey = 2131165509;
			
			public const int MaterialDesignIcons_hardware_ic_keyboard_arrow_down_red = 2131165510;
			
			public const int MaterialDesignIcons_hardware_ic_keyboard_arrow_down_white = 2131165511;
			
			public const int MaterialDesignIcons_hardware_ic_keyboard_arrow_left_black = 2131165512;
			
			public const int MaterialDesignIcons_hardware_ic_keyboard_arrow_left_grey = 2131165513;
			
			public const int MaterialDesignIcons_hardware_ic_keyboard_arrow_left_red = 2131165514;
			
			public const int MaterialDesignIcons_hardware_ic_keyboard_arrow_left_white = 2131165515;
			
			public const int MaterialDesignIcons_image_ic_edit_black = 2131165516;
			
			public const int MaterialDesignIcons_image_ic_edit_grey = 2131165517;
			
			public const int MaterialDesignIcons_image_ic_edit_red = 2131165518;
			
			public const int MaterialDesignIcons_image_ic_edit_white = 2131165519;
			
			public const int MaterialDesignIcons_image_ic_filter_none_black = 2131165520;
			
			public const int MaterialDesignIcons_image_ic_filter_none_grey = 2131165521;
			
			public const int MaterialDesignIcons_image_ic_filter_none_red = 2131165522;
			
			public const int MaterialDesignIcons_image_ic_filter_none_white = 2131165523;
			
			public const int MaterialDesignIcons_image_ic_flash_off_black = 2131165524;
			
			public const int MaterialDesignIcons_image_ic_flash_off_grey = 2131165525;
			
			public const int MaterialDesignIcons_image_ic_flash_off_red = 2131165526;
			
			public const int MaterialDesignIcons_image_ic_flash_off_white = 2131165527;
			
			public const int MaterialDesignIcons_image_ic_flash_on_black = 2131165528;
			
			public const int MaterialDesignIcons_image_ic_flash_on_grey = 2131165529;
			
			public const int MaterialDesignIcons_image_ic_flash_on_red = 2131165530;
			
			public const int MaterialDesignIcons_image_ic_flash_on_white = 2131165531;
			
			public const int MaterialDesignIcons_image_ic_navigate_next_black = 2131165532;
			
			public const int MaterialDesignIcons_image_ic_navigate_next_grey = 2131165533;
			
			public const int MaterialDesignIcons_image_ic_navigate_next_red = 2131165534;
			
			public const int MaterialDesignIcons_image_ic_navigate_next_white = 2131165535;
			
			public const int MaterialDesignIcons_image_ic_remove_red_eye_black = 2131165536;
			
			public const int MaterialDesignIcons_image_ic_remove_red_eye_white = 2131165537;
			
			public const int MaterialDesignIcons_image_ic_transform_black = 2131165538;
			
			public const int MaterialDesignIcons_image_ic_transform_grey = 2131165539;
			
			public const int MaterialDesignIcons_image_ic_transform_red = 2131165540;
			
			public const int MaterialDesignIcons_image_ic_transform_white = 2131165541;
			
			public const int MaterialDesignIcons_image_ic_tune_black = 2131165542;
			
			public const int MaterialDesignIcons_image_ic_tune_grey = 2131165543;
			
			public const int MaterialDesignIcons_image_ic_tune_red = 2131165544;
			
			public const int MaterialDesignIcons_image_ic_tune_white = 2131165545;
			
			public const int MaterialDesignIcons_maps_ic_beenhere_black = 2131165546;
			
			public const int MaterialDesignIcons_maps_ic_beenhere_grey = 2131165547;
			
			public const int MaterialDesignIcons_maps_ic_beenhere_red = 2131165548;
			
			public const int MaterialDesignIcons_maps_ic_beenhere_white = 2131165549;
			
			public const int MaterialDesignIcons_maps_ic_directions_black = 2131165550;
			
			public const int MaterialDesignIcons_maps_ic_directions_grey = 2131165551;
			
			public const int MaterialDesignIcons_maps_ic_directions_red = 2131165552;
			
			public const int MaterialDesignIcons_maps_ic_directions_white = 2131165553;
			
			public const int MaterialDesignIcons_maps_ic_stop_black = 2131165554;
			
			public const int MaterialDesignIcons_maps_ic_stop_grey = 2131165555;
			
			public const int MaterialDesignIcons_maps_ic_stop_red = 2131165556;
			
			public const int MaterialDesignIcons_maps_ic_stop_white = 2131165557;
			
			public const int MaterialDesignIcons_maps_ic_train_black = 2131165558;
			
			public const int MaterialDesignIcons_maps_ic_train_grey = 2131165559;
			
			public const int MaterialDesignIcons_maps_ic_train_red = 2131165560;
			
			public const int MaterialDesignIcons_maps_ic_train_white = 2131165561;
			
			public const int MaterialDesignIcons_navigation_ic_chevron_left_black = 2131165562;
			
			public const int MaterialDesignIcons_navigation_ic_chevron_left_grey = 2131165563;
			
			public const int MaterialDesignIcons_navigation_ic_chevron_left_red = 2131165564;
			
			public const int MaterialDesignIcons_navigation_ic_chevron_left_white = 2131165565;
			
			public const int MaterialDesignIcons_navigation_ic_chevron_right_black = 2131165566;
			
			public const int MaterialDesignIcons_navigation_ic_chevron_right_grey = 2131165567;
			
			public const int MaterialDesignIcons_navigation_ic_chevron_right_red = 2131165568;
			
			public const int MaterialDesignIcons_navigation_ic_chevron_right_white = 2131165569;
			
			public const int MaterialDesignIcons_navigation_ic_menu_black = 2131165570;
			
			public const int MaterialDesignIcons_navigation_ic_menu_grey = 2131165571;
			
			public const int MaterialDesignIcons_navigation_ic_menu_red = 2131165572;
			
			public const int MaterialDesignIcons_navigation_ic_menu_white = 2131165573;
			
			public const int MaterialDesignIcons_notification_ic_airline_seat_legroom_reduced_black = 2131165574;
			
			public const int MaterialDesignIcons_notification_ic_airline_seat_legroom_reduced_white = 2131165575;
			
			public const int MaterialDesignIcons_notification_ic_network_check_black = 2131165576;
			
			public const int MaterialDesignIcons_notification_ic_network_check_grey = 2131165577;
			
			public const int MaterialDesignIcons_notification_ic_network_check_red = 2131165578;
			
			public const int MaterialDesignIcons_notification_ic_network_check_white = 2131165579;
			
			public const int MaterialDesignIcons_notification_ic_power_black = 2131165580;
			
			public const int MaterialDesignIcons_notification_ic_power_grey = 2131165581;
			
			public const int MaterialDesignIcons_notification_ic_power_red = 2131165582;
			
			public const int MaterialDesignIcons_notification_ic_power_white = 2131165583;
			
			public const int MaterialDesignIcons_notification_ic_system_update_black = 2131165584;
			
			public const int MaterialDesignIcons_notification_ic_system_update_grey = 2131165585;
			
			public const int MaterialDesignIcons_notification_ic_system_update_red = 2131165586;
			
			public const int MaterialDesignIcons_notification_ic_system_update_white = 2131165587;
			
			public const int MaterialDesignIcons_notification_ic_wifi_black = 2131165588;
			
			public const int MaterialDesignIcons_notification_ic_wifi_grey = 2131165589;
			
			public const int MaterialDesignIcons_notification_ic_wifi_red = 2131165590;
			
			public const int MaterialDesignIcons_notification_ic_wifi_white = 2131165591;
			
			public const int MaterialDesignIcons_notification_power_off_black = 2131165592;
			
			public const int MaterialDesignIcons_notification_power_off_white = 2131165593;
			
			public const int MaterialDesignIcons_social_ic_notifications_active_black = 2131165594;
			
			public const int MaterialDesignIcons_social_ic_notifications_active_grey = 2131165595;
			
			public const int MaterialDesignIcons_social_ic_notifications_active_red = 2131165596;
			
			public const int MaterialDesignIcons_social_ic_notifications_active_white = 2131165597;
			
			public const int MaterialDesignIcons_social_ic_notifications_none_black = 2131165598;
			
			public const int MaterialDesignIcons_social_ic_notifications_none_grey = 2131165599;
			
			public const int MaterialDesignIcons_social_ic_notifications_none_red = 2131165600;
			
			public const int MaterialDesignIcons_social_ic_notifications_none_white = 2131165601;
			
			public const int MaterialDesignIcons_social_ic_public_black = 2131165602;
			
			public const int MaterialDesignIcons_social_ic_public_grey = 2131165603;
			
			public const int MaterialDesignIcons_social_ic_public_red = 2131165604;
			
			public const int MaterialDesignIcons_social_ic_public_white = 2131165605;
			
			public const int MaterialDesignIcons_social_ic_share_black = 2131165606;
			
			public const int MaterialDesignIcons_social_ic_share_grey = 2131165607;
			
			public const int MaterialDesignIcons_social_ic_share_red = 2131165608;
			
			public const int MaterialDesignIcons_social_ic_share_white = 2131165609;
			
			public const int material_cursor_drawable = 2131165292;
			
			public const int material_ic_calendar_black_24dp = 2131165293;
			
			public const int material_ic_clear_black_24dp = 2131165294;
			
			public const int material_ic_edit_black_24dp = 2131165295;
			
			public const int material_ic_keyboard_arrow_left_black_24dp = 2131165296;
			
			public const int material_ic_keyboard_arrow_next_black_24dp = 2131165297;
			
			public const int material_ic_keyboard_arrow_previous_black_24dp = 2131165298;
			
			public const int material_ic_keyboard_arrow_right_black_24dp = 2131165299;
			
			public const int material_ic_menu_arrow_down_black_24dp = 2131165300;
			
			public const int material_ic_menu_arrow_up_black_24dp = 2131165301;
			
			public const int mtrl_dialog_background = 2131165610;
			
			public const int mtrl_dropdown_arrow = 2131165611;
			
			public const int mtrl_ic_arrow_drop_down = 2131165612;
			
			public const int mtrl_ic_arrow_drop_up = 2131165613;
			
			public const int mtrl_ic_cancel = 2131165614;
			
			public const int mtrl_ic_error = 2131165615;
			
			public const int mtrl_navigation_bar_item_background = 2131165616;
			
			public const int mtrl_popupmenu_background = 2131165617;
			
			public const int mtrl_popupmenu_background_dark = 2131165618;
			
			public const int mtrl_tabs_default_indicator = 2131165619;
			
			public const int navigation_empty_icon = 2131165620;
			
			public const int notification_action_background = 2131165621;
			
			public const int notification_bg = 2131165622;
			
			public const int notification_bg_low = 2131165623;
			
			public const int notification_bg_low_normal = 2131165624;
			
			public const int notification_bg_low_pressed = 2131165625;
			
			public const int notification_bg_normal = 2131165626;
			
			public const int notification_bg_normal_pressed = 2131165627;
			
			public const int notification_icon_background = 2131165628;
			
			public const int notification_template_icon_bg = 2131165629;
			
			public const int notification_template_icon_low_bg = 2131165630;
			
			public const int notification_tile_bg = 2131165631;
			
			public const int notify_panel_notification_icon_bg = 2131165632;
			
			public const int SolderaAccessorySymbols_accessory_00_00_black = 2131165633;
			
			public const int SolderaAccessorySymbols_accessory_00_00_grey = 2131165634;
			
			public const int SolderaAccessorySymbols_accessory_00_00_red = 2131165635;
			
			public const int SolderaAccessorySymbols_accessory_00_00_white = 2131165636;
			
			public const int SolderaAccessorySymbols_accessory_00_01_black = 2131165637;
			
			public const int SolderaAccessorySymbols_accessory_00_01_grey = 2131165638;
			
			public const int SolderaAccessorySymbols_accessory_00_01_red = 2131165639;
			
			public const int SolderaAccessorySymbols_accessory_00_01_white = 2131165640;
			
			public const int SolderaAccessorySymbols_accessory_01_00_black = 2131165641;
			
			public const int SolderaAccessorySymbols_accessory_01_00_grey = 2131165642;
			
			public const int SolderaAccessorySymbols_accessory_01_00_red = 2131165643;
			
			public const int SolderaAccessorySymbols_accessory_01_00_white = 2131165644;
			
			public const int SolderaAccessorySymbols_accessory_01_01_black = 2131165645;
			
			public const int SolderaAccessorySymbols_accessory_01_01_grey = 2131165646;
			
			public const int SolderaAccessorySymbols_accessory_01_01_red = 2131165647;
			
			public const int SolderaAccessorySymbols_accessory_01_01_white = 2131165648;
			
			public const int SolderaAccessorySymbols_accessory_02_00_black = 2131165649;
			
			public const int SolderaAccessorySymbols_accessory_02_00_grey = 2131165650;
			
			public const int SolderaAccessorySymbols_accessory_02_00_red = 2131165651;
			
			public const int SolderaAccessorySymbols_accessory_02_00_white = 2131165652;
			
			public const int SolderaAccessorySymbols_accessory_02_01_black = 2131165653;
			
			public const int SolderaAccessorySymbols_accessory_02_01_grey = 2131165654;
			
			public const int SolderaAccessorySymbols_accessory_02_01_red = 2131165655;
			
			public const int SolderaAccessorySymbols_accessory_02_01_white = 2131165656;
			
			public const int SolderaAccessorySymbols_accessory_02_02_black = 2131165657;
			
			public const int SolderaAccessorySymbols_accessory_02_02_grey = 2131165658;
			
			public const int SolderaAccessorySymbols_accessory_02_02_red = 2131165659;
			
			public const int SolderaAccessorySymbols_accessory_02_02_white = 2131165660;
			
			public const int SolderaAccessorySymbols_accessory_03_00_black = 2131165661;
			
			public const int SolderaAccessorySymbols_accessory_03_00_grey = 2131165662;
			
			public const int SolderaAccessorySymbols_accessory_03_00_red = 2131165663;
			
			public const int SolderaAccessorySymbols_accessory_03_00_white = 2131165664;
			
			public const int SolderaAccessorySymbols_accessory_03_01_black = 2131165665;
			
			public const int SolderaAccessorySymbols_accessory_03_01_grey = 2131165666;
			
			public const int SolderaAccessorySymbols_accessory_03_01_red = 2131165667;
			
			public const int SolderaAccessorySymbols_accessory_03_01_white = 2131165668;
			
			public const int SolderaAccessorySymbols_accessory_04_00_black = 2131165669;
			
			public const int SolderaAccessorySymbols_accessory_04_00_grey = 2131165670;
			
			public const int SolderaAccessorySymbols_accessory_04_00_red = 2131165671;
			
			public const int SolderaAccessorySymbols_accessory_04_00_white = 2131165672;
			
			public const int SolderaAccessorySymbols_accessory_04_01_black = 2131165673;
			
			public const int SolderaAccessorySymbols_accessory_04_01_grey = 2131165674;
			
			public const int SolderaAccessorySymbols_accessory_04_01_red = 2131165675;
			
			public const int SolderaAccessorySymbols_accessory_04_01_white = 2131165676;
			
			public const int SolderaAccessorySymbols_accessory_04_02_black = 2131165677;
			
			public const int SolderaAccessorySymbols_accessory_04_02_grey = 2131165678;
			
			public const int SolderaAccessorySymbols_accessory_04_02_red = 2131165679;
			
			public const int SolderaAccessorySymbols_accessory_04_02_white = 2131165680;
			
			public const int SolderaAccessorySymbols_accessory_04_03_black = 2131165681;
			
			public const int SolderaAccessorySymbols_accessory_04_03_grey = 2131165682;
			
			public const int SolderaAccessorySymbols_accessory_04_03_red = 2131165683;
			
			public const int SolderaAccessorySymbols_accessory_04_03_white = 2131165684;
			
			public const int SolderaAccessorySymbols_accessory_19_00_black = 2131165685;
			
			public const int SolderaAccessorySymbols_accessory_19_00_grey = 2131165686;
			
			public const int SolderaAccessorySymbols_accessory_19_00_red = 2131165687;
			
			public const int SolderaAccessorySymbols_accessory_19_00_white = 2131165688;
			
			public const int SolderaAccessorySymbols_accessory_19_01_black = 2131165689;
			
			public const int SolderaAccessorySymbols_accessory_19_01_grey = 2131165690;
			
			public const int SolderaAccessorySymbols_accessory_19_01_red = 2131165691;
			
			public const int SolderaAccessorySymbols_accessory_19_01_white = 2131165692;
			
			public const int SolderaAccessorySymbols_accessory_20_00_black = 2131165693;
			
			public const int SolderaAccessorySymbols_accessory_20_00_grey = 2131165694;
			
			public const int SolderaAccessorySymbols_accessory_20_00_red = 2131165695;
			
			public const int SolderaAccessorySymbols_accessory_20_00_white = 2131165696;
			
			public const int SolderaAccessorySymbols_accessory_20_01_black = 2131165697;
			
			public const int SolderaAccessorySymbols_accessory_20_01_grey = 2131165698;
			
			public const int SolderaAccessorySymbols_accessory_20_01_red = 2131165699;
			
			public const int SolderaAccessorySymbols_accessory_20_01_white = 2131165700;
			
			public const int SolderaFunctionSymbols_func_02_black = 2131165701;
			
			public const int SolderaFunctionSymbols_func_02_grey = 2131165702;
			
			public const int SolderaFunctionSymbols_func_02_off_black = 2131165703;
			
			public const int SolderaFunctionSymbols_func_02_off_grey = 2131165704;
			
			public const int SolderaFunctionSymbols_func_02_off_red = 2131165705;
			
			public const int SolderaFunctionSymbols_func_02_off_white = 2131165706;
			
			public const int SolderaFunctionSymbols_func_02_red = 2131165707;
			
			public const int SolderaFunctionSymbols_func_02_white = 2131165708;
			
			public const int SolderaFunctionSymbols_func_03_black = 2131165709;
			
			public const int SolderaFunctionSymbols_func_03_grey = 2131165710;
			
			public const int SolderaFunctionSymbols_func_03_off_black = 2131165711;
			
			public const int SolderaFunctionSymbols_func_03_off_grey = 2131165712;
			
			public const int SolderaFunctionSymbols_func_03_off_red = 2131165713;
			
			public const int SolderaFunctionSymbols_func_03_off_white = 2131165714;
			
			public const int SolderaFunctionSymbols_func_03_red = 2131165715;
			
			public const int SolderaFunctionSymbols_func_03_white = 2131165716;
			
			public const int SolderaFunctionSymbols_func_04_black = 2131165717;
			
			public const int SolderaFunctionSymbols_func_04_grey = 2131165718;
			
			public const int SolderaFunctionSymbols_func_04_off_black = 2131165719;
			
			public const int SolderaFunctionSymbols_func_04_off_grey = 2131165720;
			
			public const int SolderaFunctionSymbols_func_04_off_red = 2131165721;
			
			public const int SolderaFunctionSymbols_func_04_off_white = 2131165722;
			
			public const int SolderaFunctionSymbols_func_04_red = 2131165723;
			
			public const int SolderaFunctionSymbols_func_04_white = 2131165724;
			
			public const int SolderaFunctionSymbols_func_05_black = 2131165725;
			
			public const int SolderaFunctionSymbols_func_05_grey = 2131165726;
			
			public const int SolderaFunctionSymbols_func_05_off_black = 2131165727;
			
			public const int SolderaFunctionSymbols_func_05_off_grey = 2131165728;
			
			public const int SolderaFunctionSymbols_func_05_off_red = 2131165729;
			
			public const int SolderaFunctionSymbols_func_05_off_white = 2131165730;
			
			public const int SolderaFunctionSymbols_func_05_red = 2131165731;
			
			public const int SolderaFunctionSymbols_func_05_white = 2131165732;
			
			public const int SolderaFunctionSymbols_func_06_black = 2131165733;
			
			public const int SolderaFunctionSymbols_func_06_grey = 2131165734;
			
			public const int SolderaFunctionSymbols_func_06_off_black = 2131165735;
			
			public const int SolderaFunctionSymbols_func_06_off_grey = 2131165736;
			
			public const int SolderaFunctionSymbols_func_06_off_red = 2131165737;
			
			public const int SolderaFunctionSymbols_func_06_off_white = 2131165738;
			
			public const int SolderaFunctionSymbols_func_06_red = 2131165739;
			
			public const int SolderaFunctionSymbols_func_06_white = 2131165740;
			
			public const int SolderaFunctionSymbols_func_07_black = 2131165741;
			
			public const int SolderaFunctionSymbols_func_07_grey = 2131165742;
			
			public const int SolderaFunctionSymbols_func_07_off_black = 2131165743;
			
			public const int SolderaFunctionSymbols_func_07_off_grey = 2131165744;
			
			public const int SolderaFunctionSymbols_func_07_off_red = 2131165745;
			
			public const int SolderaFunctionSymbols_func_07_off_white = 2131165746;
			
			public const int SolderaFunctionSymbols_func_07_red = 2131165747;
			
			public const int SolderaFunctionSymbols_func_07_white = 2131165748;
			
			public const int SolderaFunctionSymbols_func_08_black = 2131165749;
			
			public const int SolderaFunctionSymbols_func_08_grey = 2131165750;
			
			public const int SolderaFunctionSymbols_func_08_off_black = 2131165751;
			
			public const int SolderaFunctionSymbols_func_08_off_grey = 2131165752;
			
			public const int SolderaFunctionSymbols_func_08_off_red = 2131165753;
			
			public const int SolderaFunctionSymbols_func_08_off_white = 2131165754;
			
			public const int SolderaFunctionSymbols_func_08_red = 2131165755;
			
			public const int SolderaFunctionSymbols_func_08_white = 2131165756;
			
			public const int SolderaFunctionSymbols_func_09_black = 2131165757;
			
			public const int SolderaFunctionSymbols_func_09_grey = 2131165758;
			
			public const int SolderaFunctionSymbols_func_09_off_black = 2131165759;
			
			public const int SolderaFunctionSymbols_func_09_off_grey = 2131165760;
			
			public const int SolderaFunctionSymbols_func_09_off_red = 2131165761;
			
			public const int SolderaFunctionSymbols_func_09_off_white = 2131165762;
			
			public const int SolderaFunctionSymbols_func_09_red = 2131165763;
			
			public const int SolderaFunctionSymbols_func_09_white = 2131165764;
			
			public const int SolderaFunctionSymbols_func_10_black = 2131165765;
			
			public const int SolderaFunctionSymbols_func_10_grey = 2131165766;
			
			public const int SolderaFunctionSymbols_func_10_off_black = 2131165767;
			
			public const int SolderaFunctionSymbols_func_10_off_grey = 2131165768;
			
			public const int SolderaFunctionSymbols_func_10_off_red = 2131165769;
			
			public const int SolderaFunctionSymbols_func_10_off_white = 2131165770;
			
			public const int SolderaFunctionSymbols_func_10_red = 2131165771;
			
			public const int SolderaFunctionSymbols_func_10_white = 2131165772;
			
			public const int SolderaFunctionSymbols_func_11_black = 2131165773;
			
			public const int SolderaFunctionSymbols_func_11_grey = 2131165774;
			
			public const int SolderaFunctionSymbols_func_11_off_black = 2131165775;
			
			public const int SolderaFunctionSymbols_func_11_off_grey = 2131165776;
			
			public const int SolderaFunctionSymbols_func_11_off_red = 2131165777;
			
			public const int SolderaFunctionSymbols_func_11_off_white = 2131165778;
			
			public const int SolderaFunctionSymbols_func_11_red = 2131165779;
			
			public const int SolderaFunctionSymbols_func_11_white = 2131165780;
			
			public const int SolderaFunctionSymbols_func_12_black = 2131165781;
			
			public const int SolderaFunctionSymbols_func_12_grey = 2131165782;
			
			public const int SolderaFunctionSymbols_func_12_off_black = 2131165783;
			
			public const int SolderaFunctionSymbols_func_12_off_grey = 2131165784;
			
			public const int SolderaFunctionSymbols_func_12_off_red = 2131165785;
			
			public const int SolderaFunctionSymbols_func_12_off_white = 2131165786;
			
			public const int SolderaFunctionSymbols_func_12_red = 2131165787;
			
			public const int SolderaFunctionSymbols_func_12_white = 2131165788;
			
			public const int SolderaFunctionSymbols_func_13_black = 2131165789;
			
			public const int SolderaFunctionSymbols_func_13_grey = 2131165790;
			
			public const int SolderaFunctionSymbols_func_13_off_black = 2131165791;
			
			public const int SolderaFunctionSymbols_func_13_off_grey = 2131165792;
			
			public const int SolderaFunctionSymbols_func_13_off_red = 2131165793;
			
			public const int SolderaFunctionSymbols_func_13_off_white = 2131165794;
			
			public const int SolderaFunctionSymbols_func_13_red = 2131165795;
			
			public const int SolderaFunctionSymbols_func_13_white = 2131165796;
			
			public const int SolderaFunctionSymbols_func_14_black = 2131165797;
			
			public const int SolderaFunctionSymbols_func_14_grey = 2131165798;
			
			public const int SolderaFunctionSymbols_func_14_off_black = 2131165799;
			
			public const int SolderaFunctionSymbols_func_14_off_grey = 2131165800;
			
			public const int SolderaFunctionSymbols_func_14_off_red = 2131165801;
			
			public const int SolderaFunctionSymbols_func_14_off_white = 2131165802;
			
			public const int SolderaFunctionSymbols_func_14_red = 2131165803;
			
			public const int SolderaFunctionSymbols_func_14_white = 2131165804;
			
			public const int SolderaFunctionSymbols_func_15_black = 2131165805;
			
			public const int SolderaFunctionSymbols_func_15_grey = 2131165806;
			
			public const int SolderaFunctionSymbols_func_15_off_black = 2131165807;
			
			public const int SolderaFunctionSymbols_func_15_off_grey = 2131165808;
			
			public const int SolderaFunctionSymbols_func_15_off_red = 2131165809;
			
			public const int SolderaFunctionSymbols_func_15_off_white = 2131165810;
			
			public const int SolderaFunctionSymbols_func_15_red = 2131165811;
			
			public const int SolderaFunctionSymbols_func_15_white = 2131165812;
			
			public const int SolderaFunctionSymbols_func_16_black = 2131165813;
			
			public const int SolderaFunctionSymbols_func_16_grey = 2131165814;
			
			public const int SolderaFunctionSymbols_func_16_off_black = 2131165815;
			
			public const int SolderaFunctionSymbols_func_16_off_grey = 2131165816;
			
			public const int SolderaFunctionSymbols_func_16_off_red = 2131165817;
			
			public const int SolderaFunctionSymbols_func_16_off_white = 2131165818;
			
			public const int SolderaFunctionSymbols_func_16_red = 2131165819;
			
			public const int SolderaFunctionSymbols_func_16_white = 2131165820;
			
			public const int SolderaFunctionSymbols_func_17_black = 2131165821;
			
			public const int SolderaFunctionSymbols_func_17_grey = 2131165822;
			
			public const int SolderaFunctionSymbols_func_17_off_black = 2131165823;
			
			public const int SolderaFunctionSymbols_func_17_off_grey = 2131165824;
			
			public const int SolderaFunctionSymbols_func_17_off_red = 2131165825;
			
			public const int SolderaFunctionSymbols_func_17_off_white = 2131165826;
			
			public const int SolderaFunctionSymbols_func_17_red = 2131165827;
			
			public const int SolderaFunctionSymbols_func_17_white = 2131165828;
			
			public const int SolderaFunctionSymbols_func_18_black = 2131165829;
			
			public const int SolderaFunctionSymbols_func_18_grey = 2131165830;
			
			public const int SolderaFunctionSymbols_func_18_off_black = 2131165831;
			
			public const int SolderaFunctionSymbols_func_18_off_grey = 2131165832;
			
			public const int SolderaFunctionSymbols_func_18_off_red = 2131165833;
			
			public const int SolderaFunctionSymbols_func_18_off_white = 2131165834;
			
			public const int SolderaFunctionSymbols_func_18_red = 2131165835;
			
			public const int SolderaFunctionSymbols_func_18_white = 2131165836;
			
			public const int SolderaFunctionSymbols_func_19_black = 2131165837;
			
			public const int SolderaFunctionSymbols_func_19_grey = 2131165838;
			
			public const int SolderaFunctionSymbols_func_19_off_black = 2131165839;
			
			public const int SolderaFunctionSymbols_func_19_off_grey = 2131165840;
			
			public const int SolderaFunctionSymbols_func_19_off_red = 2131165841;
			
			public const int SolderaFunctionSymbols_func_19_off_white = 2131165842;
			
			public const int SolderaFunctionSymbols_func_19_red = 2131165843;
			
			public const int SolderaFunctionSymbols_func_19_white = 2131165844;
			
			public const int SolderaFunctionSymbols_func_20_black = 2131165845;
			
			public const int SolderaFunctionSymbols_func_20_grey = 2131165846;
			
			public const int SolderaFunctionSymbols_func_20_off_black = 2131165847;
			
			public const int SolderaFunctionSymbols_func_20_off_grey = 2131165848;
			
			public const int SolderaFunctionSymbols_func_20_off_red = 2131165849;
			
			public const int SolderaFunctionSymbols_func_20_off_white = 2131165850;
			
			public const int SolderaFunctionSymbols_func_20_red = 2131165851;
			
			public const int SolderaFunctionSymbols_func_20_white = 2131165852;
			
			public const int SolderaFunctionSymbols_func_21_black = 2131165853;
			
			public const int SolderaFunctionSymbols_func_21_grey = 2131165854;
			
			public const int SolderaFunctionSymbols_func_21_off_black = 2131165855;
			
			public const int SolderaFunctionSymbols_func_21_off_grey = 2131165856;
			
			public const int SolderaFunctionSymbols_func_21_off_red = 2131165857;
			
			public const int SolderaFunctionSymbols_func_21_off_white = 2131165858;
			
			public const int SolderaFunctionSymbols_func_21_red = 2131165859;
			
			public const int SolderaFunctionSymbols_func_21_white = 2131165860;
			
			public const int SolderaFunctionSymbols_func_22_black = 2131165861;
			
			public const int SolderaFunctionSymbols_func_22_grey = 2131165862;
			
			public const int SolderaFunctionSymbols_func_22_off_black = 2131165863;
			
			public const int SolderaFunctionSymbols_func_22_off_grey = 2131165864;
			
			public const int SolderaFunctionSymbols_func_22_off_red = 2131165865;
			
			public const int SolderaFunctionSymbols_func_22_off_white = 2131165866;
			
			public const int SolderaFunctionSymbols_func_22_red = 2131165867;
			
			public const int SolderaFunctionSymbols_func_22_white = 2131165868;
			
			public const int SolderaFunctionSymbols_func_23_black = 2131165869;
			
			public const int SolderaFunctionSymbols_func_23_grey = 2131165870;
			
			public const int SolderaFunctionSymbols_func_23_off_black = 2131165871;
			
			public const int SolderaFunctionSymbols_func_23_off_grey = 2131165872;
			
			public const int SolderaFunctionSymbols_func_23_off_red = 2131165873;
			
			public const int SolderaFunctionSymbols_func_23_off_white = 2131165874;
			
			public const int SolderaFunctionSymbols_func_23_red = 2131165875;
			
			public const int SolderaFunctionSymbols_func_23_white = 2131165876;
			
			public const int SolderaFunctionSymbols_func_24_black = 2131165877;
			
			public const int SolderaFunctionSymbols_func_24_grey = 2131165878;
			
			public const int SolderaFunctionSymbols_func_24_off_black = 2131165879;
			
			public const int SolderaFunctionSymbols_func_24_off_grey = 2131165880;
			
			public const int SolderaFunctionSymbols_func_24_off_red = 2131165881;
			
			public const int SolderaFunctionSymbols_func_24_off_white = 2131165882;
			
			public const int SolderaFunctionSymbols_func_24_red = 2131165883;
			
			public const int SolderaFunctionSymbols_func_24_white = 2131165884;
			
			public const int SolderaFunctionSymbols_func_25_black = 2131165885;
			
			public const int SolderaFunctionSymbols_func_25_grey = 2131165886;
			
			public const int SolderaFunctionSymbols_func_25_off_black = 2131165887;
			
			public const int SolderaFunctionSymbols_func_25_off_grey = 2131165888;
			
			public const int SolderaFunctionSymbols_func_25_off_red = 2131165889;
			
			public const int SolderaFunctionSymbols_func_25_off_white = 2131165890;
			
			public const int SolderaFunctionSymbols_func_25_red = 2131165891;
			
			public const int SolderaFunctionSymbols_func_25_white = 2131165892;
			
			public const int SolderaFunctionSymbols_func_26_black = 2131165893;
			
			public const int SolderaFunctionSymbols_func_26_grey = 2131165894;
			
			public const int SolderaFunctionSymbols_func_26_off_black = 2131165895;
			
			public const int SolderaFunctionSymbols_func_26_off_grey = 2131165896;
			
			public const int SolderaFunctionSymbols_func_26_off_red = 2131165897;
			
			public const int SolderaFunctionSymbols_func_26_off_white = 2131165898;
			
			public const int SolderaFunctionSymbols_func_26_red = 2131165899;
			
			public const int SolderaFunctionSymbols_func_26_white = 2131165900;
			
			public const int SolderaFunctionSymbols_func_27_black = 2131165901;
			
			public const int SolderaFunctionSymbols_func_27_grey = 2131165902;
			
			public const int SolderaFunctionSymbols_func_27_off_black = 2131165903;
			
			public const int SolderaFunctionSymbols_func_27_off_grey = 2131165904;
			
			public const int SolderaFunctionSymbols_func_27_off_red = 2131165905;
			
			public const int SolderaFunctionSymbols_func_27_off_white = 2131165906;
			
			public const int SolderaFunctionSymbols_func_27_red = 2131165907;
			
			public const int SolderaFunctionSymbols_func_27_white = 2131165908;
			
			public const int SolderaFunctionSymbols_func_28_black = 2131165909;
			
			public const int SolderaFunctionSymbols_func_28_grey = 2131165910;
			
			public const int SolderaFunctionSymbols_func_28_off_black = 2131165911;
			
			public const int SolderaFunctionSymbols_func_28_off_grey = 2131165912;
			
			public const int SolderaFunctionSymbols_func_28_off_red = 2131165913;
			
			public const int SolderaFunctionSymbols_func_28_off_white = 2131165914;
			
			public const int SolderaFunctionSymbols_func_28_red = 2131165915;
			
			public const int SolderaFunctionSymbols_func_28_white = 2131165916;
			
			public const int SolderaFunctionSymbols_func_29_black = 2131165917;
			
			public const int SolderaFunctionSymbols_func_29_grey = 2131165918;
			
			public const int SolderaFunctionSymbols_func_29_off_black = 2131165919;
			
			public const int SolderaFunctionSymbols_func_29_off_grey = 2131165920;
			
			public const int SolderaFunctionSymbols_func_29_off_red = 2131165921;
			
			public const int SolderaFunctionSymbols_func_29_off_white = 2131165922;
			
			public const int SolderaFunctionSymbols_func_29_red = 2131165923;
			
			public const int SolderaFunctionSymbols_func_29_white = 2131165924;
			
			public const int SolderaFunctionSymbols_func_30_black = 2131165925;
			
			public const int SolderaFunctionSymbols_func_30_grey = 2131165926;
			
			public const int SolderaFunctionSymbols_func_30_off_black = 2131165927;
			
			public const int SolderaFunctionSymbols_func_30_off_grey = 2131165928;
			
			public const int SolderaFunctionSymbols_func_30_off_red = 2131165929;
			
			public const int SolderaFunctionSymbols_func_30_off_white = 2131165930;
			
			public const int SolderaFunctionSymbols_func_30_red = 2131165931;
			
			public const int SolderaFunctionSymbols_func_30_white = 2131165932;
			
			public const int SolderaFunctionSymbols_func_31_black = 2131165933;
			
			public const int SolderaFunctionSymbols_func_31_grey = 2131165934;
			
			public const int SolderaFunctionSymbols_func_31_off_black = 2131165935;
			
			public const int SolderaFunctionSymbols_func_31_off_grey = 2131165936;
			
			public const int SolderaFunctionSymbols_func_31_off_red = 2131165937;
			
			public const int SolderaFunctionSymbols_func_31_off_white = 2131165938;
			
			public const int SolderaFunctionSymbols_func_31_red = 2131165939;
			
			public const int SolderaFunctionSymbols_func_31_white = 2131165940;
			
			public const int SolderaFunctionSymbols_func_32_black = 2131165941;
			
			public const int SolderaFunctionSymbols_func_32_grey = 2131165942;
			
			public const int SolderaFunctionSymbols_func_32_off_black = 2131165943;
			
			public const int SolderaFunctionSymbols_func_32_off_grey = 2131165944;
			
			public const int SolderaFunctionSymbols_func_32_off_red = 2131165945;
			
			public const int SolderaFunctionSymbols_func_32_off_white = 2131165946;
			
			public const int SolderaFunctionSymbols_func_32_red = 2131165947;
			
			public const int SolderaFunctionSymbols_func_32_white = 2131165948;
			
			public const int SolderaFunctionSymbols_func_33_black = 2131165949;
			
			public const int SolderaFunctionSymbols_func_33_grey = 2131165950;
			
			public const int SolderaFunctionSymbols_func_33_off_black = 2131165951;
			
			public const int SolderaFunctionSymbols_func_33_off_grey = 2131165952;
			
			public const int SolderaFunctionSymbols_func_33_off_red = 2131165953;
			
			public const int SolderaFunctionSymbols_func_33_off_white = 2131165954;
			
			public const int SolderaFunctionSymbols_func_33_red = 2131165955;
			
			public const int SolderaFunctionSymbols_func_33_white = 2131165956;
			
			public const int SolderaFunctionSymbols_func_34_black = 2131165957;
			
			public const int SolderaFunctionSymbols_func_34_grey = 2131165958;
			
			public const int SolderaFunctionSymbols_func_34_off_black = 2131165959;
			
			public const int SolderaFunctionSymbols_func_34_off_grey = 2131165960;
			
			public const int SolderaFunctionSymbols_func_34_off_red = 2131165961;
			
			public const int SolderaFunctionSymbols_func_34_off_white = 2131165962;
			
			public const int SolderaFunctionSymbols_func_34_red = 2131165963;
			
			public const int SolderaFunctionSymbols_func_34_white = 2131165964;
			
			public const int SolderaFunctionSymbols_func_35_black = 2131165965;
			
			public const int SolderaFunctionSymbols_func_35_grey = 2131165966;
			
			public const int SolderaFunctionSymbols_func_35_off_black = 2131165967;
			
			public const int SolderaFunctionSymbols_func_35_off_grey = 2131165968;
			
			public const int SolderaFunctionSymbols_func_35_off_red = 2131165969;
			
			public const int SolderaFunctionSymbols_func_35_off_white = 2131165970;
			
			public const int SolderaFunctionSymbols_func_35_red = 2131165971;
			
			public const int SolderaFunctionSymbols_func_35_white = 2131165972;
			
			public const int SolderaFunctionSymbols_func_36_black = 2131165973;
			
			public const int SolderaFunctionSymbols_func_36_grey = 2131165974;
			
			public const int SolderaFunctionSymbols_func_36_off_black = 2131165975;
			
			public const int SolderaFunctionSymbols_func_36_off_grey = 2131165976;
			
			public const int SolderaFunctionSymbols_func_36_off_red = 2131165977;
			
			public const int SolderaFunctionSymbols_func_36_off_white = 2131165978;
			
			public const int SolderaFunctionSymbols_func_36_red = 2131165979;
			
			public const int SolderaFunctionSymbols_func_36_white = 2131165980;
			
			public const int SolderaFunctionSymbols_func_38_black = 2131165981;
			
			public const int SolderaFunctionSymbols_func_38_grey = 2131165982;
			
			public const int SolderaFunctionSymbols_func_38_off_black = 2131165983;
			
			public const int SolderaFunctionSymbols_func_38_off_grey = 2131165984;
			
			public const int SolderaFunctionSymbols_func_38_off_red = 2131165985;
			
			public const int SolderaFunctionSymbols_func_38_off_white = 2131165986;
			
			public const int SolderaFunctionSymbols_func_38_red = 2131165987;
			
			public const int SolderaFunctionSymbols_func_38_white = 2131165988;
			
			public const int SolderaFunctionSymbols_func_40_black = 2131165989;
			
			public const int SolderaFunctionSymbols_func_40_grey = 2131165990;
			
			public const int SolderaFunctionSymbols_func_40_off_black = 2131165991;
			
			public const int SolderaFunctionSymbols_func_40_off_grey = 2131165992;
			
			public const int SolderaFunctionSymbols_func_40_off_red = 2131165993;
			
			public const int SolderaFunctionSymbols_func_40_off_white = 2131165994;
			
			public const int SolderaFunctionSymbols_func_40_red = 2131165995;
			
			public const int SolderaFunctionSymbols_func_40_white = 2131165996;
			
			public const int SolderaFunctionSymbols_func_44_black = 2131165997;
			
			public const int SolderaFunctionSymbols_func_44_grey = 2131165998;
			
			public const int SolderaFunctionSymbols_func_44_off_black = 2131165999;
			
			public const int SolderaFunctionSymbols_func_44_off_grey = 2131166000;
			
			public const int SolderaFunctionSymbols_func_44_off_red = 2131166001;
			
			public const int SolderaFunctionSymbols_func_44_off_white = 2131166002;
			
			public const int SolderaFunctionSymbols_func_44_red = 2131166003;
			
			public const int SolderaFunctionSymbols_func_44_white = 2131166004;
			
			public const int SolderaFunctionSymbols_func_45_black = 2131166005;
			
			public const int SolderaFunctionSymbols_func_45_grey = 2131166006;
			
			public const int SolderaFunctionSymbols_func_45_off_black = 2131166007;
			
			public const int SolderaFunctionSymbols_func_45_off_grey = 2131166008;
			
			public const int SolderaFunctionSymbols_func_45_off_red = 2131166009;
			
			public const int SolderaFunctionSymbols_func_45_off_white = 2131166010;
			
			public const int SolderaFunctionSymbols_func_45_red = 2131166011;
			
			public const int SolderaFunctionSymbols_func_45_white = 2131166012;
			
			public const int SolderaFunctionSymbols_func_47_black = 2131166013;
			
			public const int SolderaFunctionSymbols_func_47_grey = 2131166014;
			
			public const int SolderaFunctionSymbols_func_47_off_black = 2131166015;
			
			public const int SolderaFunctionSymbols_func_47_off_grey = 2131166016;
			
			public const int SolderaFunctionSymbols_func_47_off_red = 2131166017;
			
			public const int SolderaFunctionSymbols_func_47_off_white = 2131166018;
			
			public const int SolderaFunctionSymbols_func_47_red = 2131166019;
			
			public const int SolderaFunctionSymbols_func_47_white = 2131166020;
			
			public const int SolderaFunctionSymbols_func_48_black = 2131166021;
			
			public const int SolderaFunctionSymbols_func_48_grey = 2131166022;
			
			public const int SolderaFunctionSymbols_func_48_off_black = 2131166023;
			
			public const int SolderaFunctionSymbols_func_48_off_grey = 2131166024;
			
			public const int SolderaFunctionSymbols_func_48_off_red = 2131166025;
			
			public const int SolderaFunctionSymbols_func_48_off_white = 2131166026;
			
			public const int SolderaFunctionSymbols_func_48_red = 2131166027;
			
			public const int SolderaFunctionSymbols_func_48_white = 2131166028;
			
			public const int SolderaFunctionSymbols_func_57_black = 2131166029;
			
			public const int SolderaFunctionSymbols_func_57_grey = 2131166030;
			
			public const int SolderaFunctionSymbols_func_57_off_black = 2131166031;
			
			public const int SolderaFunctionSymbols_func_57_off_grey = 2131166032;
			
			public const int SolderaFunctionSymbols_func_57_off_red = 2131166033;
			
			public const int SolderaFunctionSymbols_func_57_off_white = 2131166034;
			
			public const int SolderaFunctionSymbols_func_57_red = 2131166035;
			
			public const int SolderaFunctionSymbols_func_57_white = 2131166036;
			
			public const int SolderaFunctionSymbols_func_58_black = 2131166037;
			
			public const int SolderaFunctionSymbols_func_58_grey = 2131166038;
			
			public const int SolderaFunctionSymbols_func_58_off_black = 2131166039;
			
			public const int SolderaFunctionSymbols_func_58_off_grey = 2131166040;
			
			public const int SolderaFunctionSymbols_func_58_off_red = 2131166041;
			
			public const int SolderaFunctionSymbols_func_58_off_white = 2131166042;
			
			public const int SolderaFunctionSymbols_func_58_red = 2131166043;
			
			public const int SolderaFunctionSymbols_func_58_white = 2131166044;
			
			public const int SolderaFunctionSymbols_func_59_black = 2131166045;
			
			public const int SolderaFunctionSymbols_func_59_grey = 2131166046;
			
			public const int SolderaFunctionSymbols_func_59_off_black = 2131166047;
			
			public const int SolderaFunctionSymbols_func_59_off_grey = 2131166048;
			
			public const int SolderaFunctionSymbols_func_59_off_red = 2131166049;
			
			public const int SolderaFunctionSymbols_func_59_off_white = 2131166050;
			
			public const int SolderaFunctionSymbols_func_59_red = 2131166051;
			
			public const int SolderaFunctionSymbols_func_59_white = 2131166052;
			
			public const int SolderaFunctionSymbols_func_60_black = 2131166053;
			
			public const int SolderaFunctionSymbols_func_60_grey = 2131166054;
			
			public const int SolderaFunctionSymbols_func_60_off_black = 2131166055;
			
			public const int SolderaFunctionSymbols_func_60_off_grey = 2131166056;
			
			public const int SolderaFunctionSymbols_func_60_off_red = 2131166057;
			
			public const int SolderaFunctionSymbols_func_60_off_white = 2131166058;
			
			public const int SolderaFunctionSymbols_func_60_red = 2131166059;
			
			public const int SolderaFunctionSymbols_func_60_white = 2131166060;
			
			public const int SolderaFunctionSymbols_func_61_black = 2131166061;
			
			public const int SolderaFunctionSymbols_func_61_grey = 2131166062;
			
			public const int SolderaFunctionSymbols_func_61_off_black = 2131166063;
			
			public const int SolderaFunctionSymbols_func_61_off_grey = 2131166064;
			
			public const int SolderaFunctionSymbols_func_61_off_red = 2131166065;
			
			public const int SolderaFunctionSymbols_func_61_off_white = 2131166066;
			
			public const int SolderaFunctionSymbols_func_61_red = 2131166067;
			
			public const int SolderaFunctionSymbols_func_61_white = 2131166068;
			
			public const int SolderaInformationSymbols_administration_bboe = 2131166069;
			
			public const int SolderaInformationSymbols_administration_cd = 2131166070;
			
			public const int SolderaInformationSymbols_administration_db = 2131166071;
			
			public const int SolderaInformationSymbols_administration_db_ag = 2131166072;
			
			public const int SolderaInformationSymbols_administration_dr = 2131166073;
			
			public const int SolderaInformationSymbols_administration_drg = 2131166074;
			
			public const int SolderaInformationSymbols_administration_dsb = 2131166075;
			
			public const int SolderaInformationSymbols_administration_fs = 2131166076;
			
			public const int SolderaInformationSymbols_administration_mav = 2131166077;
			
			public const int SolderaInformationSymbols_administration_ns = 2131166078;
			
			public const int SolderaInformationSymbols_administration_oebb = 2131166079;
			
			public const int SolderaInformationSymbols_administration_pkp = 2131166080;
			
			public const int SolderaInformationSymbols_administration_sbb = 2131166081;
			
			public const int SolderaInformationSymbols_administration_sncb = 2131166082;
			
			public const int SolderaInformationSymbols_administration_sncf = 2131166083;
			
			public const int SolderaInformationSymbols_decoder_xp_51 = 2131166084;
			
			public const int SolderaInformationSymbols_electrical_system_1 = 2131166085;
			
			public const int SolderaInformationSymbols_electrical_system_2 = 2131166086;
			
			public const int SolderaInformationSymbols_era_i = 2131166087;
			
			public const int SolderaInformationSymbols_era_ii = 2131166088;
			
			public const int SolderaInformationSymbols_era_iii = 2131166089;
			
			public const int SolderaInformationSymbols_era_iv = 2131166090;
			
			public const int SolderaInformationSymbols_era_v = 2131166091;
			
			public const int SolderaInformationSymbols_era_vi = 2131166092;
			
			public const int SolderaInformationSymbols_feature_sound = 2131166093;
			
			public const int SolderaInformationSymbols_socket_651 = 2131166094;
			
			public const int SolderaInformationSymbols_socket_652 = 2131166095;
			
			public const int SolderaInformationSymbols_socket_65812 = 2131166096;
			
			public const int SolderaInformationSymbols_socket_65816 = 2131166097;
			
			public const int SolderaInformationSymbols_socket_65822 = 2131166098;
			
			public const int SolderaInformationSymbols_socket_660 = 2131166099;
			
			public const int SolderaInformationSymbols_socket_662 = 2131166100;
			
			public const int SolderaInformationSymbols_socket_6621 = 2131166101;
			
			public const int SolderaInformationSymbols_socket_functiondecoder = 2131166102;
			
			public const int SolderaLogoWelcome = 2131166103;
			
			public const int preference_list_divider_material = 2131166104;
			
			public const int splashscreen = 2131166107;
			
			public const int splashscreenLandscape = 2131166108;
			
			public const int splash_screen = 2131166105;
			
			public const int splash_screen_land = 2131166106;
			
			public const int test_custom_background = 2131166109;
			
			public const int tooltip_frame_dark = 2131166110;
			
			public const int tooltip_frame_light = 2131166111;
		}
	}
}
#pragma warning restore 1591
