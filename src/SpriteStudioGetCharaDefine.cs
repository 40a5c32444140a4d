/// <summary>
/// Index tables for the new-character reveal. File indices run 0 to 8, and each nested class
/// numbers its parts and then its motions from 0.
/// </summary>
public class SpriteStudioGetCharaDefine
{
	//セルID
	public const int c_m_bg_meet_girl_anime_1_ssa = 0;	//bg_meet_girl_anime_1.ssa
	public const int c_m_effect_heart_anime_1_ssa = 1;	//effect_heart_anime_1.ssa
	public const int c_m_effect_meet_anime_1_ssa = 2;	//effect_meet_anime_1.ssa
	public const int c_m_meet_namebox_anime_1_ssa = 3;	//meet_namebox_anime_1.ssa
	public const int c_m_meet_textbox_anime_1_ssa = 4;	//meet_textbox_anime_1.ssa
	public const int c_m_meet_girl_title_anime_1_ssa = 5;	//meet_girl_title_anime_1.ssa
	public const int c_m_text_meet_null_anime_1_ssa = 6;	//text_meet_null_anime_1.ssa
	public const int c_m_text_up_null_anime_1_ssa = 7;	//text_up_null_anime_1.ssa
	public const int c_m_event_font_anime_1_ssa = 8;	//event_font_anime_1.ssa

	//ゾーン
	public class bg_meet_girl_anime_1_ssa
	{
		/// <summary>
		/// Single part and single motion, both 0.
		/// </summary>
		public const int c_m_bg_pink_meet = 0;	// bg_pink_meet
		// ReSharper disable once InconsistentNaming
		public const int c_m_Define000 = 0;	// Define000
	}

	public class effect_heart_anime_1_ssa
	{
		public const int c_m_effect_heart = 0;	// effect_heart
		// ReSharper disable once InconsistentNaming
		public const int c_m_Define000 = 0;	// Define000
	}

	public class effect_meet_anime_1_ssa
	{
		/// <summary>
		/// Three parts and a single motion at 0.
		/// </summary>
		public const int c_m_effect_1 = 0;	// effect_1
		public const int c_m_effect_s = 1;	// effect_s
		public const int c_m_effect_ss = 2;	// effect_ss
		// ReSharper disable once InconsistentNaming
		public const int c_m_Define000 = 0;	// Define000
	}

	public class meet_namebox_anime_1_ssa
	{
		/// <summary>
		/// Seven parts, 0 to 6, and two motions, framein and frameout.
		/// </summary>
		public const int c_m_get_namebox = 0;	// get_namebox
		public const int c_m_girl_name_l = 1;	// girl_name_l
		public const int c_m_girl_name_l_1 = 2;	// girl_name_l_1
		public const int c_m_girl_name = 3;	// girl_name
		public const int c_m_text_girl_name = 4;	// text_girl_name
		public const int c_m_icon_rarity = 5;	// icon_rarity
		public const int c_m_icon_rarity_eff = 6;	// icon_rarity_eff
		public const int c_m_framein = 0;	// framein
		public const int c_m_frameout = 1;	// frameout
	}

	public class meet_textbox_anime_1_ssa
	{
		public const int c_m_text_waku = 0;	// text_waku
		public const int c_m_text_info = 1;	// text_info
		// ReSharper disable once InconsistentNaming
		public const int c_m_Define000 = 0;	// Define000
	}

	public class meet_girl_title_anime_1_ssa
	{
		/// <summary>
		/// Twelve parts, 0 to 11. Parts 4 and 5 are named after the name box and text box files,
		/// which keep their own indices.
		/// </summary>
		public const int c_m_result_girl_upper = 0;	// result_girl_upper
		public const int c_m_status_bg = 1;	// status_bg
		public const int c_m_text_1st_meet = 2;	// text_1st_meet
		public const int c_m_chara_null = 3;	// chara_null
		public const int c_m_meet_namebox = 4;	// meet_namebox
		public const int c_m_meet_textbox = 5;	// meet_textbox
		public const int c_m_button_green = 6;	// button_green
		public const int c_m_button_purple_s = 7;	// button_purple_s
		public const int c_m_love_board = 8;	// love_board
		public const int c_m_chr_exp_board = 9;	// chr_exp_board
		public const int c_m_chr_hp_board = 10;	// chr_hp_board
		public const int c_m_text_levelup = 11;	// text_levelup
		/// <summary>
		/// Nine motions, 0 to 8. Framein00 to framein04 take 0 to 4, so framein0n is at n. The
		/// three out and in motions that follow take 5 to 8.
		/// </summary>
		public const int c_m_framein00 = 0;	// framein00
		public const int c_m_framein01 = 1;	// framein01
		public const int c_m_framein02 = 2;	// framein02
		public const int c_m_framein03 = 3;	// framein03
		public const int c_m_framein04 = 4;	// framein04
		public const int c_m_frameout = 5;	// frameout
		// ReSharper disable once InconsistentNaming
		public const int c_m_titleframeout = 6;	// titleframeout
		// ReSharper disable once InconsistentNaming
		public const int c_m_windowframein = 7;	// windowframein
		// ReSharper disable once InconsistentNaming
		public const int c_m_windowframeout = 8;	// windowframeout
	}

	public class text_meet_null_anime_1_ssa
	{
		// ReSharper disable once InconsistentNaming
		public const int c_m_text_2nd_meet = 0;	// text_2nd_meet
		public const int c_m_2nd_meet_null = 1;	// 2nd_meet_null
		public const int c_m_number_null = 2;	// number_null
		// ReSharper disable once InconsistentNaming
		public const int c_m_loop = 0;	// loop
		// ReSharper disable once InconsistentNaming
		public const int c_m_countup = 1;	// countup
	}

	public class text_up_null_anime_1_ssa
	{
		/// <summary>
		/// Two parts and two motions. Framein and frameout reuse 0 and 1.
		/// </summary>
		public const int c_m_text_up = 0;	// text_up
		public const int c_m_text_levelup = 1;	// text_levelup
		public const int c_m_framein = 0;	// framein
		public const int c_m_frameout = 1;	// frameout
	}

	public class event_font_anime_1_ssa
	{
		/// <summary>
		/// Seventeen parts. Event_font1 to event_font7 are at n+1, for example event_font3 is 4.
		/// Effect_2_1 to effect_2_7 are at n+9, so effect_2_5 is 14.
		/// </summary>
		public const int c_m_event_font = 0;	// event_font
		public const int c_m_event_font_1 = 1;	// event_font_1
		public const int c_m_event_font1 = 2;	// event_font1
		public const int c_m_event_font2 = 3;	// event_font2
		public const int c_m_event_font3 = 4;	// event_font3
		public const int c_m_event_font4 = 5;	// event_font4
		public const int c_m_event_font5 = 6;	// event_font5
		public const int c_m_event_font6 = 7;	// event_font6
		public const int c_m_event_font7 = 8;	// event_font7
		public const int c_m_effect_2 = 9;	// effect_2
		public const int c_m_effect_2_1 = 10;	// effect_2_1
		public const int c_m_effect_2_2 = 11;	// effect_2_2
		public const int c_m_effect_2_3 = 12;	// effect_2_3
		public const int c_m_effect_2_4 = 13;	// effect_2_4
		public const int c_m_effect_2_5 = 14;	// effect_2_5
		public const int c_m_effect_2_6 = 15;	// effect_2_6
		public const int c_m_effect_2_7 = 16;	// effect_2_7
		// ReSharper disable once InconsistentNaming
		public const int c_m_Define000 = 0;	// Define000
	}
}
