/// <summary>
/// Index tables for the draw menu screen. File indices run 0 to 12, and each nested class numbers
/// its parts and then its motions, each sequence starting at 0.
/// </summary>
public class SpriteStudioGachaTopDefine
{
	//セルID
	public const int c_m_bg_pink04_anime_1_ssa = 0;	//bg_pink04_anime_1.ssa
	public const int c_m_button_gacha1_anime_1_ssa = 1;	//button_gacha1_anime_1.ssa
	public const int c_m_button_gacha2_anime_1_ssa = 2;	//button_gacha2_anime_1.ssa
	public const int c_m_button_gacha3_anime_1_ssa = 3;	//button_gacha3_anime_1.ssa
	public const int c_m_gacha_banner_anime_1_ssa = 4;	//gacha_banner_anime_1.ssa
	public const int c_m_gacha_discount_anime_1_ssa = 5;	//gacha_discount_anime_1.ssa
	public const int c_m_gacha_pop_anime_1_ssa = 6;	//gacha_pop_anime_1.ssa
	public const int c_m_step_number_anime_1_ssa = 7;	//step_number_anime_1.ssa
	public const int c_m_tab_yellow_anime_1_ssa = 8;	//tab_yellow_anime_1.ssa
	public const int c_m_tab_orange_anime_1_ssa = 9;	//tab_orange_anime_1.ssa
	public const int c_m_tab_red_anime_1_ssa = 10;	//tab_red_anime_1.ssa
	public const int c_m_gacha_step_anime_1_ssa = 11;	//gacha_step_anime_1.ssa
	/// <summary>
	/// This is the last file index, so the set holds 13 files.
	/// </summary>
	public const int c_m_gacha_rare_anime_1_ssa = 12;	//gacha_rare_anime_1.ssa

	//ゾーン
	public class bg_pink04_anime_1_ssa
	{
		/// <summary>
		/// Two parts. The single motion below reuses index 0.
		/// </summary>
		public const int c_m_bg_gacha = 0;	// bg_gacha
		public const int c_m_status_bg = 1;	// status_bg
		// ReSharper disable once InconsistentNaming
		public const int c_m_Define000 = 0;	// Define000
	}

	public class button_gacha1_anime_1_ssa
	{
		/// <summary>
		/// Parts 0 to 7, then three motions 0 to 2. Push has the same value as the button part, so
		/// motion and part indices must not be mixed.
		/// </summary>
		public const int c_m_button_gacha1 = 0;	// button_gacha1
		public const int c_m_text_gacha1 = 1;	// text_gacha1
		public const int c_m_text_pieces = 2;	// text_pieces
		public const int c_m_gacha_discount = 3;	// gacha_discount
		public const int c_m_color_parts = 4;	// color_parts
		public const int c_m_kira_1 = 5;	// kira_1
		public const int c_m_kira_2 = 6;	// kira_2
		public const int c_m_kira_3 = 7;	// kira_3
		/// <summary>
		/// Motions are push, release, loop in that order in all three draw-button files.
		/// </summary>
		public const int c_m_push = 0;	// push
		public const int c_m_release = 1;	// release
		public const int c_m_loop = 2;	// loop
	}

	public class button_gacha2_anime_1_ssa
	{
		/// <summary>
		/// This file's parts use _1 suffixes where the first button file has none. The indices
		/// still line up with it for parts 2 to 7.
		/// </summary>
		public const int c_m_button_gacha2 = 0;	// button_gacha2
		public const int c_m_text_gacha2 = 1;	// text_gacha2
		public const int c_m_text_pieces = 2;	// text_pieces
		public const int c_m_gacha_discount = 3;	// gacha_discount
		public const int c_m_color_parts_1 = 4;	// color_parts_1
		public const int c_m_kira_1_1 = 5;	// kira_1_1
		public const int c_m_kira_2_1 = 6;	// kira_2_1
		public const int c_m_kira_3_1 = 7;	// kira_3_1
		// ReSharper disable once InconsistentNaming
		public const int c_m_push = 0;	// push
		public const int c_m_release = 1;	// release
		public const int c_m_loop = 2;	// loop
	}

	public class button_gacha3_anime_1_ssa
	{
		/// <summary>
		/// This button has three more parts than the other two, the step parts at 3 to 6. Its color
		/// and kira parts therefore sit at 7 to 10, not 4 to 7.
		/// </summary>
		public const int c_m_button_gacha3 = 0;	// button_gacha3
		public const int c_m_text_gacha3 = 1;	// text_gacha3
		public const int c_m_text_pieces = 2;	// text_pieces
		public const int c_m_text_step = 3;	// text_step
		public const int c_m_step_number = 4;	// step_number
		public const int c_m_step_number_s = 5;	// step_number_s
		public const int c_m_step = 6;	// step
		public const int c_m_color_parts_2 = 7;	// color_parts_2
		public const int c_m_kira_1_2 = 8;	// kira_1_2
		public const int c_m_kira_2_2 = 9;	// kira_2_2
		public const int c_m_kira_3_2 = 10;	// kira_3_2
		// ReSharper disable once InconsistentNaming
		public const int c_m_push = 0;	// push
		public const int c_m_release = 1;	// release
		public const int c_m_loop = 2;	// loop
	}

	public class gacha_banner_anime_1_ssa
	{
		/// <summary>
		/// Two banner parts with a single motion at 0.
		/// </summary>
		public const int c_m_gacha_banner = 0;	// gacha_banner
		public const int c_m_gacha_banner_2nd = 1;	// gacha_banner_2nd
		// ReSharper disable once InconsistentNaming
		public const int c_m_Define000 = 0;	// Define000
	}

	public class gacha_discount_anime_1_ssa
	{
		/// <summary>
		/// Three parts with a single motion at 0.
		/// </summary>
		public const int c_m_gacha_discount = 0;	// gacha_discount
		public const int c_m_discount_mark = 1;	// discount_mark
		public const int c_m_text_discount = 2;	// text_discount
		// ReSharper disable once InconsistentNaming
		public const int c_m_Define000 = 0;	// Define000
	}

	public class gacha_pop_anime_1_ssa
	{
		/// <summary>
		/// Two parts with a single motion at 0.
		/// </summary>
		public const int c_m_pop = 0;	// pop
		public const int c_m_text_pop = 1;	// text_pop
		// ReSharper disable once InconsistentNaming
		public const int c_m_Define000 = 0;	// Define000
	}

	public class step_number_anime_1_ssa
	{
		/// <summary>
		/// Small digits 1 to 9 take parts 0 to 8, so small digit n is at n-1. Large digits 1 to 9
		/// take 9 to 17, so large digit n is at n+8, for example number5 is 13. No digit zero part
		/// is listed.
		/// </summary>
		public const int c_m_number_s1 = 0;	// number_s1
		public const int c_m_number_s2 = 1;	// number_s2
		public const int c_m_number_s3 = 2;	// number_s3
		public const int c_m_number_s4 = 3;	// number_s4
		public const int c_m_number_s5 = 4;	// number_s5
		public const int c_m_number_s6 = 5;	// number_s6
		public const int c_m_number_s7 = 6;	// number_s7
		public const int c_m_number_s8 = 7;	// number_s8
		public const int c_m_number_s9 = 8;	// number_s9
		public const int c_m_number1 = 9;	// number1
		public const int c_m_number2 = 10;	// number2
		public const int c_m_number3 = 11;	// number3
		public const int c_m_number4 = 12;	// number4
		public const int c_m_number5 = 13;	// number5
		public const int c_m_number6 = 14;	// number6
		public const int c_m_number7 = 15;	// number7
		public const int c_m_number8 = 16;	// number8
		public const int c_m_number9 = 17;	// number9
		// ReSharper disable once InconsistentNaming
		public const int c_m_maxstep = 0;	// maxstep
		// ReSharper disable once InconsistentNaming
		public const int c_m_currentstep = 1;	// currentstep
	}

	public class tab_yellow_anime_1_ssa
	{
		/// <summary>
		/// The three tab files differ in part count and order. Yellow has no left part, orange puts
		/// left after line, and red puts left before line. tap_space is 4 here and 5 in the other
		/// two.
		/// </summary>
		public const int c_m_tab_yellow_base = 0;	// tab_yellow_base
		public const int c_m_tab_yellow_line = 1;	// tab_yellow_line
		public const int c_m_tab_yellow = 2;	// tab_yellow
		public const int c_m_text_tab_yellow = 3;	// text_tab_yellow
		public const int c_m_tap_space = 4;	// tap_space
		/// <summary>
		/// Tabs have only one motion, push, at 0.
		/// </summary>
		public const int c_m_push = 0;	// push
	}

	public class tab_orange_anime_1_ssa
	{
		public const int c_m_tab_orange_base = 0;	// tab_orange_base
		public const int c_m_tab_orange_line = 1;	// tab_orange_line
		public const int c_m_tab_orange_left = 2;	// tab_orange_left
		public const int c_m_tab_orange = 3;	// tab_orange
		public const int c_m_text_tab_orange = 4;	// text_tab_orange
		public const int c_m_tap_space = 5;	// tap_space
		public const int c_m_push = 0;	// push
	}

	public class tab_red_anime_1_ssa
	{
		public const int c_m_tab_red_base = 0;	// tab_red_base
		public const int c_m_tab_red_left = 1;	// tab_red_left
		public const int c_m_tab_red_line = 2;	// tab_red_line
		public const int c_m_tab_red = 3;	// tab_red
		public const int c_m_text_tab_red = 4;	// text_tab_red
		public const int c_m_tap_space = 5;	// tap_space
		public const int c_m_push = 0;	// push
	}

	public class gacha_step_anime_1_ssa
	{
		/// <summary>
		/// Layout file for the step draw. Part 1 holds a button_gacha3 instance, which is a
		/// separate file with its own indices.
		/// </summary>
		public const int c_m_gacha_banner = 0;	// gacha_banner
		public const int c_m_button_gacha3 = 1;	// button_gacha3
		public const int c_m_button_mint1 = 2;	// button_mint1
		public const int c_m_button_mint2 = 3;	// button_mint2
		public const int c_m_text_time = 4;	// text_time
		// ReSharper disable once InconsistentNaming
		public const int c_m_Define000 = 0;	// Define000
	}

	public class gacha_rare_anime_1_ssa
	{
		/// <summary>
		/// Layout file for the rare draw. Parts 1 and 2 are named after the first two draw-button
		/// files.
		/// </summary>
		public const int c_m_gacha_banner = 0;	// gacha_banner
		public const int c_m_button_gacha1 = 1;	// button_gacha1
		public const int c_m_button_gacha2 = 2;	// button_gacha2
		public const int c_m_gacha_pop = 3;	// gacha_pop
		public const int c_m_button_mint = 4;	// button_mint
		public const int c_m_text_time = 5;	// text_time
		// ReSharper disable once InconsistentNaming
		public const int c_m_Define000 = 0;	// Define000
	}
}
