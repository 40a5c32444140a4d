/**
 * SpriteStudioQuestResult.cs
 * QuestResultのSpriteStudioアニメ動画のデファインファイル
 */
public
class SpriteStudioQuestResultDefine
{
	/// <summary>
	/// Indices 0 through 5, one for each nested class below and in the order those classes are
	/// declared. Each name is c_m_ plus the matching class name, so c_m_text_up_null_anime_1_ssa
	/// (3) goes with text_up_null_anime_1_ssa.
	/// </summary>
	public const int c_m_result_textbox_anime_1_ssa = 0;
	public const int c_m_bg_result_anime_1_ssa = 1;
	public const int c_m_result_title_anime_1_ssa = 2;
	public const int c_m_text_up_null_anime_1_ssa = 3;
	public const int c_m_event_font_anime_1_ssa = 4;
	public const int c_m_bonus_font_anime_1_ssa = 5;

	public
	class result_textbox_anime_1_ssa
	{
		public const int c_m_result_textbox = 0;
		public const int c_m_text_box_l = 1;
		public const int c_m_text_box_l_1 = 2;
		public const int c_m_text_box = 3;
		public const int c_m_text_info = 4;
		public const int c_m_next_page = 5;
		/// <summary>
		/// The second run is c_m_framein 0 and c_m_loop 1, with no frameout entry.
		/// </summary>
		public const int c_m_framein = 0;
		public const int c_m_loop = 1;
	}

	public
	class bg_result_anime_1_ssa
	{
		public const int c_m_bg_orange = 0;
		public const int c_m_bg_orange_lower = 1;
		public const int c_m_Define000 = 0;
	}

	public
	class result_title_anime_1_ssa
	{
		/// <summary>
		/// This class has the largest run in the file, 0 through 57, while its second run is
		/// c_m_framein alone at 0.
		/// </summary>
		public const int c_m_result_info = 0;
		public const int c_m_result_upper = 1;
		public const int c_m_result_lower = 2;
		public const int c_m_board_love1 = 3;
		public const int c_m_board_love2 = 4;
		public const int c_m_board_love3 = 5;
		public const int c_m_board_love4 = 6;
		public const int c_m_result_textbox = 7;
		public const int c_m_button_green = 8;
		public const int c_m_text_quest_clear = 9;
		public const int c_m_text_quest_day = 10;
		public const int c_m_icon_get_garo = 11;
		public const int c_m_text_get_garo = 12;
		public const int c_m_text_garo_number= 13;
		public const int c_m_icon_get_exp = 14;
		public const int c_m_text_get_exp = 15;
		public const int c_m_text_exp_number= 16;
		/// <summary>
		/// The four-member blocks follow one pattern: chr_status_boardN is 16 + N, minichara N is
		/// 20 + N, text_lovepoint N is 24 + N, and text_up N is 28 + N. c_m_status_bg at 33 pushes
		/// text_levelup N to 33 + N.
		/// </summary>
		public const int c_m_chr_status_board1 = 17;
		public const int c_m_chr_status_board2 = 18;
		public const int c_m_chr_status_board3 = 19;
		public const int c_m_chr_status_board4 = 20;
		public const int c_m_minichara1 = 21;
		public const int c_m_minichara2 = 22;
		public const int c_m_minichara3 = 23;
		public const int c_m_minichara4 = 24;
		public const int c_m_text_lovepoint1 = 25;
		public const int c_m_text_lovepoint2 = 26;
		public const int c_m_text_lovepoint3 = 27;
		public const int c_m_text_lovepoint4 = 28;
		public const int c_m_text_up1 = 29;
		public const int c_m_text_up2 = 30;
		public const int c_m_text_up3 = 31;
		public const int c_m_text_up4 = 32;
		public const int c_m_status_bg = 33;
		public const int c_m_text_levelup1 = 34;
		public const int c_m_text_levelup2 = 35;
		public const int c_m_text_levelup3 = 36;
		public const int c_m_text_levelup4 = 37;
		/// <summary>
		/// Each board_starN block has five entries: c_m_board_starN at 38 + 5(N - 1), then red,
		/// blue, green and yellow at +1 to +4. For N = 3, c_m_board_star3 is 48 and c_m_text_green3
		/// is 51.
		/// </summary>
		public const int c_m_board_star1 = 38;
		public const int c_m_text_red1 = 39;
		public const int c_m_text_blue1 = 40;
		public const int c_m_text_green1 = 41;
		public const int c_m_text_yellow1 = 42;
		public const int c_m_board_star2 = 43;
		public const int c_m_text_red2 = 44;
		public const int c_m_text_blue2 = 45;
		public const int c_m_text_green2 = 46;
		public const int c_m_text_yellow2 = 47;
		public const int c_m_board_star3 = 48;
		public const int c_m_text_red3 = 49;
		public const int c_m_text_blue3 = 50;
		public const int c_m_text_green3 = 51;
		public const int c_m_text_yellow3 = 52;
		public const int c_m_board_star4 = 53;
		public const int c_m_text_red4 = 54;
		public const int c_m_text_blue4 = 55;
		public const int c_m_text_green4 = 56;
		public const int c_m_text_yellow4 = 57;
		public const int c_m_framein = 0;
	}

	public
	class text_up_null_anime_1_ssa
	{
		public const int c_m_text_up = 0;
		public const int c_m_text_levelup = 1;
		/// <summary>
		/// c_m_levelup in the second run is 2, but c_m_text_levelup in the first run is 1. The two
		/// names are not interchangeable.
		/// </summary>
		public const int c_m_framein = 0;
		public const int c_m_frameout = 1;
		public const int c_m_levelup = 2;
	}

	public
	class event_font_anime_1_ssa
	{
		/// <summary>
		/// After c_m_event_font_1 at 1, c_m_event_fontN is N + 1 for N from 1 to 7. c_m_effect_2 is
		/// at 9, and c_m_effect_2_n is 9 + n.
		/// </summary>
		public const int c_m_event_font = 0;
		public const int c_m_event_font_1 = 1;
		public const int c_m_event_font1 = 2;
		public const int c_m_event_font2 = 3;
		public const int c_m_event_font3 = 4;
		public const int c_m_event_font4 = 5;
		public const int c_m_event_font5 = 6;
		public const int c_m_event_font6 = 7;
		public const int c_m_event_font7 = 8;
		public const int c_m_effect_2 = 9;
		public const int c_m_effect_2_1 = 10;
		public const int c_m_effect_2_2 = 11;
		public const int c_m_effect_2_3 = 12;
		public const int c_m_effect_2_4 = 13;
		public const int c_m_effect_2_5 = 14;
		public const int c_m_effect_2_6 = 15;
		public const int c_m_effect_2_7 = 16;
		public const int c_m_Define000 = 0;
	}

	public
	class bonus_font_anime_1_ssa
	{
		/// <summary>
		/// After c_m_bonus_font_1 at 1, c_m_bonus_fontNN is NN + 1 for 01 to 11. c_m_effect_2 is at
		/// 13 and c_m_effect_2_n is 13 + n, so c_m_effect_2_1 is 14 here but 10 in
		/// event_font_anime_1_ssa.
		/// </summary>
		public const int c_m_bonus_font = 0;
		public const int c_m_bonus_font_1 = 1;
		public const int c_m_bonus_font01 = 2;
		public const int c_m_bonus_font02 = 3;
		public const int c_m_bonus_font03 = 4;
		public const int c_m_bonus_font04 = 5;
		public const int c_m_bonus_font05 = 6;
		public const int c_m_bonus_font06 = 7;
		public const int c_m_bonus_font07 = 8;
		public const int c_m_bonus_font08 = 9;
		public const int c_m_bonus_font09 = 10;
		public const int c_m_bonus_font10 = 11;
		public const int c_m_bonus_font11 = 12;
		public const int c_m_effect_2 = 13;
		public const int c_m_effect_2_1 = 14;
		public const int c_m_effect_2_2 = 15;
		public const int c_m_effect_2_3 = 16;
		public const int c_m_effect_2_4 = 17;
		public const int c_m_effect_2_5 = 18;
		public const int c_m_effect_2_6 = 19;
		public const int c_m_effect_2_7 = 20;
		public const int c_m_Define000 = 0;
	}

}
