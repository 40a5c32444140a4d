/**
 * SpriteStudioPresent.cs
 * presentのSpriteStudioアニメ動画のデファインファイル
 */
public
class SpriteStudioPresentDefine
{
	/// <summary>
	/// Indices 0 through 8, one for each nested class below and in the order those classes are
	/// declared. Each name is c_m_ plus the matching class name, so c_m_icon_goods_anime_1_ssa (7)
	/// goes with icon_goods_anime_1_ssa.
	/// </summary>
	public const int c_m_bg_present_anime_1_ssa = 0;
	public const int c_m_bg_tab_anime_1_ssa = 1;
	public const int c_m_tab_all_anime_1_ssa = 2;
	public const int c_m_tab_item_anime_1_ssa = 3;
	public const int c_m_tab_chara_anime_1_ssa = 4;
	public const int c_m_tab_get_anime_1_ssa = 5;
	public const int c_m_button_get_anime_1_ssa = 6;
	public const int c_m_icon_goods_anime_1_ssa = 7;
	public const int c_m_present_scrollbar_anime_1_ssa = 8;

	public
	class bg_present_anime_1_ssa
	{
		public const int c_m_bg_present = 0;
		public const int c_m_brown_lower = 1;
		public const int c_m_title_present = 2;
		public const int c_m_icon_goods1 = 3;
		public const int c_m_icon_goods2 = 4;
		public const int c_m_flick_space = 5;
		public const int c_m_text_attention = 6;
		public const int c_m_text_no_present = 7;
		public const int c_m_button_green = 8;
		/// <summary>
		/// The second run restarts at 0 and holds four entries. c_m_loop (1) comes before
		/// c_m_frameout (2), and c_m_noneloop is last at 3.
		/// </summary>
		public const int c_m_framein = 0;
		public const int c_m_loop = 1;
		public const int c_m_frameout = 2;
		public const int c_m_noneloop = 3;
	}

	public
	class bg_tab_anime_1_ssa
	{
		public const int c_m_tab_bg = 0;
		/// <summary>
		/// bg_tab_anime_1_ssa and present_scrollbar_anime_1_ssa share the same second run: c_m_all
		/// 0, c_m_item 1, c_m_chara 2, c_m_history 3. A tab value taken from one class therefore
		/// has the same number in the other.
		/// </summary>
		public const int c_m_all = 0;
		public const int c_m_item = 1;
		public const int c_m_chara = 2;
		public const int c_m_history = 3;
	}

	public
	class tab_all_anime_1_ssa
	{
		public const int c_m_all_line = 0;
		public const int c_m_tab_all = 1;
		public const int c_m_tab_scroll = 2;
		public const int c_m_tab_lower = 3;
		public const int c_m_star_left = 4;
		public const int c_m_star_right = 5;
		public const int c_m_icon_goods1 = 6;
		public const int c_m_icon_goods2 = 7;
		public const int c_m_present_scrollbar = 8;
		public const int c_m_scrollbar_space = 9;
		public const int c_m_flick_space = 10;
		public const int c_m_tap_space = 11;
		public const int c_m_Define000 = 0;
	}

	/// <summary>
	/// tab_item, tab_chara and tab_get share one 13-entry layout (0 to 12) whose second entry is a
	/// *_left name. tab_all lacks that entry and runs 0 to 11, so every name they share is one
	/// lower in tab_all; for example, c_m_tab_scroll is 2 there and 3 here.
	/// </summary>
	public
	class tab_item_anime_1_ssa
	{
		public const int c_m_item_line = 0;
		public const int c_m_item_left = 1;
		public const int c_m_tab_item = 2;
		public const int c_m_tab_scroll = 3;
		public const int c_m_tab_lower = 4;
		public const int c_m_star_left = 5;
		public const int c_m_star_right = 6;
		public const int c_m_icon_goods1 = 7;
		public const int c_m_icon_goods2 = 8;
		public const int c_m_present_scrollbar = 9;
		public const int c_m_scrollbar_space = 10;
		public const int c_m_flick_space = 11;
		public const int c_m_tap_space = 12;
		public const int c_m_Define000 = 0;
	}

	public
	class tab_chara_anime_1_ssa
	{
		public const int c_m_chara_line = 0;
		public const int c_m_chara_left = 1;
		public const int c_m_tab_chara = 2;
		public const int c_m_tab_scroll = 3;
		public const int c_m_tab_lower = 4;
		public const int c_m_star_left = 5;
		public const int c_m_star_right = 6;
		public const int c_m_icon_goods1 = 7;
		public const int c_m_icon_goods2 = 8;
		public const int c_m_present_scrollbar = 9;
		public const int c_m_scrollbar_space = 10;
		public const int c_m_flick_space = 11;
		public const int c_m_tap_space = 12;
		public const int c_m_Define000 = 0;
	}

	public
	class tab_get_anime_1_ssa
	{
		public const int c_m_get_line = 0;
		public const int c_m_get_left = 1;
		public const int c_m_tab_get = 2;
		public const int c_m_tab_scroll = 3;
		public const int c_m_tab_lower = 4;
		public const int c_m_star_left = 5;
		public const int c_m_star_right = 6;
		public const int c_m_icon_goods1 = 7;
		public const int c_m_icon_goods2 = 8;
		public const int c_m_present_scrollbar = 9;
		public const int c_m_scrollbar_space = 10;
		public const int c_m_flick_space = 11;
		public const int c_m_tap_space = 12;
		public const int c_m_Define000 = 0;
	}

	public
	class button_get_anime_1_ssa
	{
		public const int c_m_button_get = 0;
		/// <summary>
		/// c_m_push and c_m_release restart at 0 and 1 after the single part c_m_button_get, so
		/// c_m_push has the same value as c_m_button_get.
		/// </summary>
		public const int c_m_push = 0;
		public const int c_m_release = 1;
	}

	public
	class icon_goods_anime_1_ssa
	{
		public const int c_m_goods = 0;
		public const int c_m_icon_item = 1;
		public const int c_m_button_null = 2;
		public const int c_m_text_item_name = 3;
		public const int c_m_text_info = 4;
		public const int c_m_text_hozon = 5;
		public const int c_m_text_have = 6;
		public const int c_m_text_have_number= 7;
		/// <summary>
		/// The second run mixes item and chara entries: item takes 0, 1 and 4, and chara takes 2, 3
		/// and 5. c_m_frameinchara is 2, two above c_m_frameinitem at 0, while c_m_loopchara is 5,
		/// only one above c_m_loopitem at 4.
		/// </summary>
		public const int c_m_frameinitem = 0;
		public const int c_m_frameoutitem = 1;
		public const int c_m_frameinchara = 2;
		public const int c_m_frameoutchara = 3;
		public const int c_m_loopitem = 4;
		public const int c_m_loopchara = 5;
	}

	public
	class present_scrollbar_anime_1_ssa
	{
		/// <summary>
		/// The second run repeats bg_tab_anime_1_ssa value for value, from c_m_all 0 to c_m_history
		/// 3.
		/// </summary>
		public const int c_m_present_scrollbar = 0;
		public const int c_m_all = 0;
		public const int c_m_item = 1;
		public const int c_m_chara = 2;
		public const int c_m_history = 3;
	}

}
