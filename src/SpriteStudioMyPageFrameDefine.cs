/**
 * SpriteStudioMyPage.cs
 * MyPageのSpriteStudioアニメ動画のデファインファイル
 */
public
class SpriteStudioMyPageFrameDefine
{
	/// <summary>
	/// Indices 0 through 21, one for each nested class below and in the order those classes are
	/// declared. Each name is c_m_ followed by the matching class name, so
	/// c_m_status_bg_anime_1_ssa (0) pairs with status_bg_anime_1_ssa and
	/// c_m_button_user_anime_1_ssa (21) with the last class. Being const, these values are compiled
	/// into each place that reads them, so renumbering one means rebuilding everything that uses
	/// it.
	/// </summary>
	public const int c_m_status_bg_anime_1_ssa = 0;
	public const int c_m_button_coin_anime_1_ssa = 1;
	public const int c_m_button_exp_anime_1_ssa = 2;
	public const int c_m_button_stone_anime_1_ssa = 3;
	public const int c_m_button_under1_anime_1_ssa = 4;
	public const int c_m_button_under2_anime_1_ssa = 5;
	public const int c_m_button_under3_anime_1_ssa = 6;
	public const int c_m_button_under4_anime_1_ssa = 7;
	public const int c_m_button_under5_anime_1_ssa = 8;
	public const int c_m_icon_new_anime_1_ssa = 9;
	public const int c_m_home_bg_anime_1_ssa = 10;
	public const int c_m_userboard_anime_1_ssa = 11;
	public const int c_m_status_menu_null_anime_1_ssa = 12;
	public const int c_m_textbox_base_anime_1_ssa = 13;
	public const int c_m_textbox_mask_anime_1_ssa = 14;
	public const int c_m_icon_gacha_anime_1_ssa = 15;
	public const int c_m_status_bg_null_anime_1_ssa = 16;
	public const int c_m_buy_exp_anime_1_ssa = 17;
	public const int c_m_icon_buy_exp_anime_1_ssa = 18;
	public const int c_m_user_levelup_anime_1_ssa = 19;
	public const int c_m_button_under6_anime_1_ssa = 20;
	public const int c_m_button_user_anime_1_ssa = 21;

	/// <summary>
	/// Like the other nested classes, this one holds only constants, in two runs that each count up
	/// from 0. The first run goes from c_m_status_bg to c_m_text_bp (0 to 22); the second is
	/// c_m_Define000 alone at 0. The runs overlap, so a bare 0 could mean c_m_status_bg or
	/// c_m_Define000, and only the constant name used tells them apart.
	/// </summary>
	public
	class status_bg_anime_1_ssa
	{
		public const int c_m_status_bg = 0;
		public const int c_m_exp_base = 1;
		public const int c_m_exp_bar = 2;
		public const int c_m_exp_bar_1= 3;
		/// <summary>
		/// c_m_exp_bar_n equals 2 + n. For example, c_m_exp_bar_3 is 5, and the five numbered bars
		/// fill 3 to 7 right after c_m_exp_bar at 2.
		/// </summary>
		public const int c_m_exp_bar_2= 4;
		public const int c_m_exp_bar_3= 5;
		public const int c_m_exp_bar_4= 6;
		public const int c_m_exp_bar_5= 7;
		public const int c_m_text_ap = 8;
		public const int c_m_text_coin = 9;
		public const int c_m_text_exp = 10;
		public const int c_m_text_lv = 11;
		public const int c_m_text_title = 12;
		public const int c_m_text_stone = 13;
		public const int c_m_text_ap_time = 14;
		/// <summary>
		/// The same names also appear in the button classes with other values. c_m_button_coin is
		/// 15 here but 0 in button_coin_anime_1_ssa, so each one has to be read through its own
		/// class.
		/// </summary>
		public const int c_m_button_coin = 15;
		public const int c_m_button_exp = 16;
		public const int c_m_button_stone = 17;
		public const int c_m_textbox_base = 18;
		public const int c_m_textbox_mask = 19;
		public const int c_m_button_user = 20;
		public const int c_m_text_bp_max = 21;
		public const int c_m_text_bp = 22;
		public const int c_m_Define000 = 0;
	}

	/// <summary>
	/// The second run restarts at 0, so c_m_push equals c_m_button_coin and c_m_release equals
	/// c_m_tap_space. The exp and stone classes that follow use exactly this four-entry layout.
	/// </summary>
	public
	class button_coin_anime_1_ssa
	{
		public const int c_m_button_coin = 0;
		public const int c_m_tap_space = 1;
		public const int c_m_push = 0;
		public const int c_m_release = 1;
	}

	public
	class button_exp_anime_1_ssa
	{
		public const int c_m_button_exp = 0;
		public const int c_m_tap_space = 1;
		public const int c_m_push = 0;
		public const int c_m_release = 1;
	}

	public
	class button_stone_anime_1_ssa
	{
		public const int c_m_button_stone = 0;
		public const int c_m_tap_space = 1;
		public const int c_m_push = 0;
		public const int c_m_release = 1;
	}

	/// <summary>
	/// The five under-button classes all have the part at 0, c_m_push at 0 and c_m_release at 1.
	/// under2 and under4 add one more part at 1 (c_m_icon_new, c_m_icon_gacha), which has the same
	/// value as c_m_release.
	/// </summary>
	public
	class button_under1_anime_1_ssa
	{
		public const int c_m_button_under1 = 0;
		public const int c_m_push = 0;
		public const int c_m_release = 1;
	}

	public
	class button_under2_anime_1_ssa
	{
		public const int c_m_button_under2 = 0;
		public const int c_m_icon_new = 1;
		public const int c_m_push = 0;
		public const int c_m_release = 1;
	}

	public
	class button_under3_anime_1_ssa
	{
		public const int c_m_button_under3 = 0;
		public const int c_m_push = 0;
		public const int c_m_release = 1;
	}

	public
	class button_under4_anime_1_ssa
	{
		public const int c_m_button_under4 = 0;
		public const int c_m_icon_gacha = 1;
		public const int c_m_push = 0;
		public const int c_m_release = 1;
	}

	public
	class button_under5_anime_1_ssa
	{
		public const int c_m_button_under5 = 0;
		public const int c_m_push = 0;
		public const int c_m_release = 1;
	}

	public
	class icon_new_anime_1_ssa
	{
		public const int c_m_icon_new = 0;
		public const int c_m_Define000 = 0;
	}

	public
	class home_bg_anime_1_ssa
	{
		public const int c_m_home_bg = 0;
		public const int c_m_Define000 = 0;
	}

	public
	class userboard_anime_1_ssa
	{
		/// <summary>
		/// Each label is followed directly by a _number entry one higher; for example, c_m_next_AP
		/// is 6 and c_m_next_AP_number is 7. The second run holds only c_m_framein 0 and
		/// c_m_frameout 1.
		/// </summary>
		public const int c_m_userboard = 0;
		public const int c_m_title_of_honor = 1;
		public const int c_m_next_LV = 2;
		public const int c_m_next_LV_number= 3;
		public const int c_m_just_EXP = 4;
		public const int c_m_just_EXP_number= 5;
		public const int c_m_next_AP = 6;
		public const int c_m_next_AP_number= 7;
		public const int c_m_next_BP = 8;
		public const int c_m_next_BP_number= 9;
		public const int c_m_framein = 0;
		public const int c_m_frameout = 1;
	}

	public
	class status_menu_null_anime_1_ssa
	{
		/// <summary>
		/// c_m_button_underN equals N for N from 1 to 6, with plain c_m_button_under at 0, so a
		/// button number can be used directly as its value in this class.
		/// </summary>
		public const int c_m_button_under = 0;
		public const int c_m_button_under1 = 1;
		public const int c_m_button_under2 = 2;
		public const int c_m_button_under3 = 3;
		public const int c_m_button_under4 = 4;
		public const int c_m_button_under5 = 5;
		public const int c_m_button_under6 = 6;
		public const int c_m_framein = 0;
		public const int c_m_frameout = 1;
		public const int c_m_loop = 2;
	}

	public
	class textbox_base_anime_1_ssa
	{
		public const int c_m_textbox_base = 0;
		public const int c_m_text_information = 1;
		public const int c_m_text_stop = 2;
		public const int c_m_Define000 = 0;
	}

	public
	class textbox_mask_anime_1_ssa
	{
		public const int c_m_textbox_mask = 0;
		public const int c_m_Define000 = 0;
	}

	public
	class icon_gacha_anime_1_ssa
	{
		public const int c_m_icon_gacha = 0;
		public const int c_m_gacha_R = 1;
		public const int c_m_gacha_SR = 2;
		public const int c_m_lv_eff_0 = 3;
		public const int c_m_lv_eff_0_1= 4;
		public const int c_m_Define000 = 0;
	}

	public
	class status_bg_null_anime_1_ssa
	{
		public const int c_m_status_bg = 0;
		/// <summary>
		/// In this class c_m_frameout is 1 and c_m_loop is 2, while buy_exp_anime_1_ssa below has
		/// c_m_loop 1 and c_m_frameout 2. A shared name does not mean a shared number across
		/// classes.
		/// </summary>
		public const int c_m_framein = 0;
		public const int c_m_frameout = 1;
		public const int c_m_loop = 2;
	}

	public
	class buy_exp_anime_1_ssa
	{
		public const int c_m_buy_exp = 0;
		public const int c_m_buy_exp_up = 1;
		public const int c_m_buy_exp_center = 2;
		public const int c_m_buy_exp_low = 3;
		public const int c_m_icon_buy_space = 4;
		public const int c_m_icon_buy_exp = 5;
		public const int c_m_text_exp_number = 6;
		public const int c_m_text_attention = 7;
		/// <summary>
		/// The second run has three entries, ordered c_m_framein, c_m_loop, c_m_frameout; they
		/// overlap the part values 0 to 2 of the first run.
		/// </summary>
		public const int c_m_framein = 0;
		public const int c_m_loop = 1;
		public const int c_m_frameout = 2;
	}

	public
	class icon_buy_exp_anime_1_ssa
	{
		public const int c_m_icon_buy_exp = 0;
		public const int c_m_text_nextLV = 1;
		public const int c_m_text_point = 2;
		public const int c_m_text_pieces = 3;
		public const int c_m_icon_item = 4;
		public const int c_m_push = 0;
		public const int c_m_release = 1;
	}

	public
	class user_levelup_anime_1_ssa
	{
		/// <summary>
		/// c_m_part_k is 3k - 1 for k from 1 to 7, and its two lv_eff entries follow at 3k and 3k +
		/// 1. For k = 4, c_m_part_4 is 11, c_m_lv_eff_1_1_1_1 is 12 and c_m_lv_eff_2_1_1_1 is 13.
		/// The second run is c_m_lvup alone at 0.
		/// </summary>
		public const int c_m_levelup = 0;
		public const int c_m_levelup_1 = 1;
		public const int c_m_part_1 = 2;
		public const int c_m_lv_eff_1 = 3;
		public const int c_m_lv_eff_2 = 4;
		public const int c_m_part_2 = 5;
		public const int c_m_lv_eff_1_1= 6;
		public const int c_m_lv_eff_2_1= 7;
		public const int c_m_part_3 = 8;
		public const int c_m_lv_eff_1_1_1= 9;
		public const int c_m_lv_eff_2_1_1= 10;
		public const int c_m_part_4 = 11;
		public const int c_m_lv_eff_1_1_1_1= 12;
		public const int c_m_lv_eff_2_1_1_1= 13;
		public const int c_m_part_5 = 14;
		public const int c_m_lv_eff_1_1_1_1_1= 15;
		public const int c_m_lv_eff_2_1_1_1_1= 16;
		public const int c_m_part_6 = 17;
		public const int c_m_lv_eff_1_1_1_1_1_1= 18;
		public const int c_m_lv_eff_2_1_1_1_1_1= 19;
		public const int c_m_part_7 = 20;
		public const int c_m_lv_eff_1_1_1_1_1_1_1= 21;
		public const int c_m_lv_eff_2_1_1_1_1_1_1= 22;
		public const int c_m_lvup = 0;
	}

	/// <summary>
	/// The first run matches button_under2_anime_1_ssa, with c_m_icon_new at 1. The second run,
	/// however, is c_m_Define000 alone instead of c_m_push and c_m_release.
	/// </summary>
	public
	class button_under6_anime_1_ssa
	{
		public const int c_m_button_under6 = 0;
		public const int c_m_icon_new = 1;
		public const int c_m_Define000 = 0;
	}

	/// <summary>
	/// The first run has the same shape as the coin, exp and stone button classes, with
	/// c_m_tap_space at 1. The second run is c_m_Define000 alone rather than a push/release pair.
	/// </summary>
	public
	class button_user_anime_1_ssa
	{
		public const int c_m_button_user = 0;
		public const int c_m_tap_space = 1;
		public const int c_m_Define000 = 0;
	}

}
