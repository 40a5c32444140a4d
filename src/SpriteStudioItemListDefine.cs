/*
 * Holds integer index tables. The top-level constants number the six nested classes 0 to 5 in the
 * order they are declared. Each nested class numbers its entries in two runs that both start at 0.
 * Because the second run restarts, equal values carry different meanings, so a value means
 * something only together with its class and its run.
 */
using UnityEngine;

public class SpriteStudioItemListDefine {
	public const int c_m_bg_shop_anime_1_ssa = 0;
	public const int c_m_bg_tab_anime_1_ssa = 1;
	public const int c_m_button_add_anime_1_ssa = 2;
	public const int c_m_icon_goods_anime_1_ssa = 3;
	public const int c_m_shop_scrollbar_anime_1_ssa = 4;
	public const int c_m_tab_shop_anime_1_ssa = 5;

	/// <summary>
	/// The first six entries count 0 to 5, and c_m_Define000 starts the second run, so it shares
	/// the value 0 with c_m_bg_item.
	/// </summary>
	public class bg_shop_anime_1_ssa { 
		public const int c_m_bg_item = 0;
		public const int c_m_brown_lower = 1;
		public const int c_m_status_bg = 2;
		public const int c_m_icon_goods1 = 3;
		public const int c_m_icon_goods2 = 4;
		public const int c_m_flick_space = 5;
		public const int c_m_Define000 = 0;
	}

	public class bg_tab_anime_1_ssa { 
		public const int c_m_tab_bg = 0;
		public const int c_m_loop = 0;
	}

	public class button_add_anime_1_ssa { 
		public const int c_m_button_add = 0;
		public const int c_m_push = 0;
		public const int c_m_release = 1;
	}

	public class icon_goods_anime_1_ssa { 
		public const int c_m_goods = 0;
		public const int c_m_icon_item = 1;
		public const int c_m_button_null = 2;
		public const int c_m_text_item_name = 3;
		public const int c_m_text_info = 4;
		public const int c_m_text_hozon = 5;
		public const int c_m_text_have = 6;
		public const int c_m_text_have_number = 7;
		public const int c_m_framein = 0;
		public const int c_m_frameout = 1;
		public const int c_m_loop = 2;
	}

	public class shop_scrollbar_anime_1_ssa { 
		public const int c_m_shop_scrollbar = 0;
		public const int c_m_Define000 = 0;
	}

	/// <summary>
	/// c_m_icon_goods1 and c_m_icon_goods2 sit at 3 and 4 here, as in bg_shop_anime_1_ssa, but
	/// c_m_flick_space is 6 here and 5 there, so values from the two classes are not
	/// interchangeable.
	/// </summary>
	public class tab_shop_anime_1_ssa { 
		public const int c_m_item_line = 0;
		public const int c_m_tab_item_b = 1;
		public const int c_m_scroll_base = 2;
		public const int c_m_icon_goods1 = 3;
		public const int c_m_icon_goods2 = 4;
		public const int c_m_scrollbar_space = 5;
		public const int c_m_flick_space = 6;
		public const int c_m_tap_space = 7;
		public const int c_m_shop_scrollbar = 8;
		public const int c_m_Define000 = 0;
	}
}
