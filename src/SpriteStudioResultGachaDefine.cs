/// <summary>
/// Index tables for the draw result screen. File indices run 0 to 3. Each nested class numbers its
/// parts and then its motions from 0.
/// </summary>
public class SpriteStudioResultGachaDefine
{
	//セルID
	public const int c_m_bg_result_anime_1_ssa = 0;	//bg_result_anime_1.ssa
	public const int c_m_tab_result_anime_1_ssa = 1;	//tab_result_anime_1.ssa
	public const int c_m_button_gacha4_anime_1_ssa = 2;	//button_gacha4_anime_1.ssa
	public const int c_m_up_mark_anime_1_ssa = 3;	//up_mark_anime_1.ssa

	//ゾーン
	public class bg_result_anime_1_ssa
	{
		/// <summary>
		/// Six parts, 0 to 5, and a single motion at 0.
		/// </summary>
		public const int c_m_bg_result = 0;	// bg_result
		public const int c_m_bg_kira = 1;	// bg_kira
		public const int c_m_kira_up = 2;	// kira_up
		public const int c_m_kira_low = 3;	// kira_low
		public const int c_m_status_bg = 4;	// status_bg
		public const int c_m_CharaB = 5;	// CharaB
		// ReSharper disable once InconsistentNaming
		public const int c_m_Define000 = 0;	// Define000
	}

	public class tab_result_anime_1_ssa
	{
		/// <summary>
		/// Ten parts, 0 to 9. Part 8 is named after the button file below, whose parts are numbered
		/// separately.
		/// </summary>
		public const int c_m_tab_result = 0;	// tab_result
		public const int c_m_tab_result_line = 1;	// tab_result_line
		public const int c_m_text_tab_result = 2;	// text_tab_result
		public const int c_m_namebox = 3;	// namebox
		public const int c_m_text_girl_name = 4;	// text_girl_name
		public const int c_m_icon_rarity = 5;	// icon_rarity
		public const int c_m_chr_lv1_board = 6;	// chr_lv1_board
		public const int c_m_chr_skl_board = 7;	// chr_skl_board
		public const int c_m_button_gacha4 = 8;	// button_gacha4
		public const int c_m_button_red_s = 9;	// button_red_s
		// ReSharper disable once InconsistentNaming
		public const int c_m_Define000 = 0;	// Define000
	}

	public class button_gacha4_anime_1_ssa
	{
		/// <summary>
		/// Nine parts, then the same push, release, loop motions as the draw menu buttons.
		/// </summary>
		public const int c_m_button_gacha4 = 0;	// button_gacha4
		public const int c_m_text_gacha4 = 1;	// text_gacha4
		public const int c_m_text_pieces = 2;	// text_pieces
		public const int c_m_text_result = 3;	// text_result
		public const int c_m_up_mark = 4;	// up_mark
		public const int c_m_color_parts_2 = 5;	// color_parts_2
		public const int c_m_kira_1_2 = 6;	// kira_1_2
		public const int c_m_kira_2_2 = 7;	// kira_2_2
		public const int c_m_kira_3_2 = 8;	// kira_3_2
		// ReSharper disable once InconsistentNaming
		public const int c_m_push = 0;	// push
		public const int c_m_release = 1;	// release
		public const int c_m_loop = 2;	// loop
	}

	public class up_mark_anime_1_ssa
	{
		/// <summary>
		/// One part and one motion, both at index 0.
		/// </summary>
		public const int c_m_up_mark = 0;	// up_mark
		// ReSharper disable once InconsistentNaming
		public const int c_m_Define000 = 0;	// Define000
	}
}
