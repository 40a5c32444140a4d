/**
 * SpriteStudioQuestConfirm.cs
 * QuestConfirmのSpriteStudioアニメ動画のデファインファイル
 */
public
class SpriteStudioQuestConfirmDefine
{
	/// <summary>
	/// Indices 0 through 14, one for each nested class below and in the order those classes are
	/// declared. Each name is c_m_ plus the matching class name, so c_m_button_tap_R_anime_1_ssa
	/// (14) goes with the last class.
	/// </summary>
	public const int c_m_bg_anime_1_ssa = 0;
	public const int c_m_icon_new_parts_anime_1_ssa = 1;
	public const int c_m_icon_genre_parts_anime_1_ssa = 2;
	public const int c_m_icon_needItem_parts_anime_1_ssa = 3;
	public const int c_m_bg_line_anime_1_ssa = 4;
	public const int c_m_day_waku_anime_1_ssa = 5;
	public const int c_m_bg_line_date_anime_1_ssa = 6;
	public const int c_m_info_friend_anime_1_ssa = 7;
	public const int c_m_cursor_friend_anime_1_ssa = 8;
	public const int c_m_friend_board_anime_1_ssa = 9;
	public const int c_m_icon_guest_anime_1_ssa = 10;
	public const int c_m_friend_entry_anime_1_ssa = 11;
	public const int c_m_board_friend_mini_anime_1_ssa = 12;
	public const int c_m_button_tap_L_anime_1_ssa = 13;
	public const int c_m_button_tap_R_anime_1_ssa = 14;

	/// <summary>
	/// The first run holds ten parts from 0 to 9, and the second run is c_m_Define000 alone at 0.
	/// </summary>
	public
	class bg_anime_1_ssa
	{
		public const int c_m_bg = 0;
		public const int c_m_pink01_upper = 1;
		public const int c_m_pink01_lower = 2;
		public const int c_m_button_select_null1 = 3;
		public const int c_m_button_select_null2 = 4;
		public const int c_m_button_selecy_null3 = 5;
		public const int c_m_button_selecy_null4 = 6;
		public const int c_m_text_info_null = 7;
		public const int c_m_button_blue_s = 8;
		public const int c_m_flick_space = 9;
		public const int c_m_Define000 = 0;
	}

	public
	class icon_new_parts_anime_1_ssa
	{
		public const int c_m_icon_new = 0;
		public const int c_m_Define000 = 0;
	}

	public
	class icon_genre_parts_anime_1_ssa
	{
		/// <summary>
		/// c_m_icon_genre_NNN equals its three-digit suffix, from 0 through 8. The second run, 0 to
		/// 6 from c_m_birthday to c_m_rewardbattle, overlaps it, so c_m_battle and
		/// c_m_icon_genre_004 are both 4.
		/// </summary>
		public const int c_m_icon_genre_000 = 0;
		public const int c_m_icon_genre_001 = 1;
		public const int c_m_icon_genre_002 = 2;
		public const int c_m_icon_genre_003 = 3;
		public const int c_m_icon_genre_004 = 4;
		public const int c_m_icon_genre_005 = 5;
		public const int c_m_icon_genre_006 = 6;
		public const int c_m_icon_genre_007 = 7;
		public const int c_m_icon_genre_008 = 8;
		public const int c_m_birthday = 0;
		public const int c_m_userbirthday = 1;
		public const int c_m_date = 2;
		public const int c_m_event = 3;
		public const int c_m_battle = 4;
		public const int c_m_eventbattle = 5;
		public const int c_m_rewardbattle = 6;
	}

	public
	class icon_needItem_parts_anime_1_ssa
	{
		/// <summary>
		/// c_m_icon_needItem_n equals its suffix, from 0 through 5. The second run, c_m_reward to
		/// c_m_coin, counts 0 to 3 again, so c_m_stone and c_m_icon_needItem_2 are both 2.
		/// </summary>
		public const int c_m_icon_needItem_0 = 0;
		public const int c_m_icon_needItem_1 = 1;
		public const int c_m_icon_needItem_2 = 2;
		public const int c_m_icon_needItem_3 = 3;
		public const int c_m_icon_needItem_4 = 4;
		public const int c_m_icon_needItem_5 = 5;
		public const int c_m_reward = 0;
		public const int c_m_unlock = 1;
		public const int c_m_stone = 2;
		public const int c_m_coin = 3;
	}

	public
	class bg_line_anime_1_ssa
	{
		/// <summary>
		/// This class has the largest first run in the file, 0 through 40. Numbered names sit in
		/// consecutive blocks: c_m_chr_status_board1 to 4 at 10 to 13, c_m_minichara1 to 4 at 15 to
		/// 18, and c_m_text_lovepoint1 to 4 at 19 to 22. Member n of a block is therefore the
		/// block's first value plus n - 1.
		/// </summary>
		public const int c_m_bg_line = 0;
		public const int c_m_bg_title = 1;
		public const int c_m_board_lovepoint1 = 2;
		public const int c_m_board_lovepoint2 = 3;
		public const int c_m_board_lovepoint3 = 4;
		public const int c_m_board_lovepoint4 = 5;
		public const int c_m_status_bg = 6;
		public const int c_m_total_board = 7;
		public const int c_m_button_tap_L = 8;
		public const int c_m_button_tap_R = 9;
		public const int c_m_chr_status_board1 = 10;
		public const int c_m_chr_status_board2 = 11;
		public const int c_m_chr_status_board3 = 12;
		public const int c_m_chr_status_board4 = 13;
		public const int c_m_chr_skill_board = 14;
		public const int c_m_minichara1 = 15;
		public const int c_m_minichara2 = 16;
		public const int c_m_minichara3 = 17;
		public const int c_m_minichara4 = 18;
		public const int c_m_text_lovepoint1 = 19;
		public const int c_m_text_lovepoint2 = 20;
		public const int c_m_text_lovepoint3 = 21;
		public const int c_m_text_lovepoint4 = 22;
		public const int c_m_day_waku = 23;
		public const int c_m_button_green_L = 24;
		public const int c_m_button_red_s = 25;
		public const int c_m_button_purple_s = 26;
		public const int c_m_button_orange_s = 27;
		public const int c_m_button_orange_s2 = 28;
		public const int c_m_icon_chara = 29;
		public const int c_m_icon_chara_2 = 30;
		public const int c_m_icon_chara_3 = 31;
		public const int c_m_cursor_friend = 32;
		public const int c_m_flick_space = 33;
		public const int c_m_flick_space_party = 34;
		public const int c_m_flick_space_friend = 35;
		public const int c_m_button_swipe_L = 36;
		public const int c_m_button_swipe_R = 37;
		public const int c_m_text_username = 38;
		public const int c_m_text_friendselect = 39;
		public const int c_m_tap_space_icon = 40;
		/// <summary>
		/// The second run has five entries. c_m_friendlistin (2) and c_m_friendlistout (3) sit
		/// between c_m_frameout (1) and c_m_loop (4).
		/// </summary>
		public const int c_m_framein = 0;
		public const int c_m_frameout = 1;
		public const int c_m_friendlistin = 2;
		public const int c_m_friendlistout = 3;
		public const int c_m_loop = 4;
	}

	public
	class day_waku_anime_1_ssa
	{
		/// <summary>
		/// c_m_day_waku is 0 here, but the same name is 23 in bg_line_anime_1_ssa and 3 in
		/// bg_line_date_anime_1_ssa. The value depends on the class it is read from.
		/// </summary>
		public const int c_m_day_waku = 0;
		public const int c_m_day_parts1 = 1;
		public const int c_m_day_parts2 = 2;
		public const int c_m_day_parts1_1= 3;
		public const int c_m_icon_genre_null = 4;
		public const int c_m_icon_needItem_null = 5;
		public const int c_m_icon_new_null = 6;
		public const int c_m_text_event_day = 7;
		public const int c_m_text_2_name_null = 8;
		public const int c_m_text_2_ap_null = 9;
		public const int c_m_text_2_needItem_null = 10;
		public const int c_m_text_2_haveItem_null = 11;
		public const int c_m_ap_2_null = 12;
		public const int c_m_text_1_name_null = 13;
		/// <summary>
		/// The second run counts 0 to 3. c_m_date is 2 here, and it is also 2 in
		/// icon_genre_parts_anime_1_ssa.
		/// </summary>
		public const int c_m_none = 0;
		public const int c_m_dedicate = 1;
		public const int c_m_date = 2;
		public const int c_m_datededicate= 3;
	}

	public
	class bg_line_date_anime_1_ssa
	{
		/// <summary>
		/// Several names from bg_line_anime_1_ssa return here with other values: c_m_status_bg is 2
		/// instead of 6, and c_m_button_green_L is 5 instead of 24.
		/// </summary>
		public const int c_m_bg_line = 0;
		public const int c_m_bg_title = 1;
		public const int c_m_status_bg = 2;
		public const int c_m_day_waku = 3;
		public const int c_m_chara_null = 4;
		public const int c_m_button_green_L = 5;
		public const int c_m_button_red_s = 6;
		public const int c_m_Define000 = 0;
	}

	public
	class info_friend_anime_1_ssa
	{
		public const int c_m_info_friend = 0;
		public const int c_m_board_friend_mini = 1;
		public const int c_m_friend_skill_board = 2;
		public const int c_m_text_username = 3;
		public const int c_m_info_friend_move = 4;
		/// <summary>
		/// The second run is the framein 0 / frameout 1 pair, the same pair used in
		/// friend_entry_anime_1_ssa.
		/// </summary>
		public const int c_m_framein = 0;
		public const int c_m_frameout = 1;
	}

	public
	class cursor_friend_anime_1_ssa
	{
		public const int c_m_cursor_friend = 0;
		public const int c_m_cursor_up = 1;
		public const int c_m_cursor_low = 2;
		public const int c_m_Define000 = 0;
	}

	public
	class friend_board_anime_1_ssa
	{
		public const int c_m_friend_board = 0;
		public const int c_m_guest_board = 1;
		/// <summary>
		/// c_m_skl_speed_on is at 2, and each _n variant equals 2 + n, filling 3 to 6.
		/// </summary>
		public const int c_m_skl_speed_on = 2;
		public const int c_m_skl_speed_on_1= 3;
		public const int c_m_skl_speed_on_2= 4;
		public const int c_m_skl_speed_on_3= 5;
		public const int c_m_skl_speed_on_4= 6;
		public const int c_m_icon_chara = 7;
		public const int c_m_icon_face = 8;
		public const int c_m_text_username = 9;
		public const int c_m_text_introduction = 10;
		public const int c_m_text_fri_hp = 11;
		public const int c_m_text_fri_atk = 12;
		public const int c_m_text_fri_skill_name= 13;
		public const int c_m_text_fri_skill = 14;
		public const int c_m_text_fri_skill_lv= 15;
		/// <summary>
		/// The second run has two entries, c_m_frined 0 and c_m_guest 1. These equal
		/// c_m_friend_board and c_m_guest_board in the first run.
		/// </summary>
		public const int c_m_frined = 0;
		public const int c_m_guest = 1;
	}

	public
	class icon_guest_anime_1_ssa
	{
		public const int c_m_icon_guest = 0;
		public const int c_m_Define000 = 0;
	}

	public
	class friend_entry_anime_1_ssa
	{
		public const int c_m_friend_board = 0;
		public const int c_m_friend_board_1 = 1;
		public const int c_m_font_entry = 2;
		public const int c_m_font_entry_1 = 3;
		public const int c_m_text_chara_name = 4;
		public const int c_m_framein = 0;
		public const int c_m_frameout = 1;
	}

	public
	class board_friend_mini_anime_1_ssa
	{
		public const int c_m_board_friend_mini = 0;
		public const int c_m_text_charaname = 1;
		public const int c_m_text_hp = 2;
		public const int c_m_text_atk = 3;
		public const int c_m_Define000 = 0;
	}

	public
	class button_tap_L_anime_1_ssa
	{
		/// <summary>
		/// button_tap_L and button_tap_R have the same layout: one part at 0, then c_m_push 0 and
		/// c_m_loop 1. The second run ends in c_m_loop, not the c_m_release used by other button
		/// classes.
		/// </summary>
		public const int c_m_button_tap_L = 0;
		public const int c_m_push = 0;
		public const int c_m_loop = 1;
	}

	public
	class button_tap_R_anime_1_ssa
	{
		public const int c_m_button_tap_R = 0;
		public const int c_m_push = 0;
		public const int c_m_loop = 1;
	}

}
