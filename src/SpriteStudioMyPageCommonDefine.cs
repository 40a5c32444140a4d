/*
 * Index tables for twenty nested classes, which the top-level constants number 0 to 19 in
 * declaration order. Each nested class holds a first run of entries counted from 0, then a second
 * run that restarts at 0, so a value means something only together with its class and its run.
 * Since the values are const, they are copied into calling code when it is compiled, and inserting
 * an entry shifts every later number in its run.
 */
using UnityEngine;

public class SpriteStudioMyPageCommonDefine {
	public const int c_m_chr_exp_board_anime_1_ssa = 0;
	public const int c_m_chr_hp_board_anime_1_ssa = 1;
	public const int c_m_chr_skl_board_anime_1_ssa = 2;
	public const int c_m_chr_status_borad_anime_1_ssa = 3;
	public const int c_m_chr_zokusei_anime_1_ssa = 4;
	public const int c_m_icon_leader_anime_1_ssa = 5;
	public const int c_m_total_board_anime_1_ssa = 6;
	public const int c_m_love_board_anime_1_ssa = 7;
	public const int c_m_icon_new_chara_anime_1_ssa = 8;
	public const int c_m_iconChr_null_anime_1_ssa = 9;
	public const int c_m_rarity_anime_1_ssa = 10;
	public const int c_m_buy_item_anime_1_ssa = 11;
	public const int c_m_item_scrollbar_anime_1_ssa = 12;
	public const int c_m_icon_buy_item_anime_1_ssa = 13;
	public const int c_m_icon_sale_anime_1_ssa = 14;
	public const int c_m_icon_item_anime_1_ssa = 15;
	public const int c_m_chr_lv1_board_anime_1_ssa = 16;
	public const int c_m_garo_scrollbar_anime_1_ssa = 17;
	public const int c_m_buy_garo_anime_1_ssa = 18;
	public const int c_m_icon_buy_garo_anime_1_ssa = 19;

	/// <summary>
	/// The first run counts 0 to 5, ending at c_m_zokusei_icon. The only second-run entry,
	/// c_m_Define000, shares 0 with c_m_chr_exp_board.
	/// </summary>
	public class chr_exp_board_anime_1_ssa { 
		public const int c_m_chr_exp_board = 0;
		public const int c_m_chr_status_bar = 1;
		public const int c_m_next_exp = 2;
		public const int c_m_lv_number = 3;
		public const int c_m_maxlv_number = 4;
		public const int c_m_zokusei_icon = 5;
		public const int c_m_Define000 = 0;
	}

	public class chr_hp_board_anime_1_ssa { 
		public const int c_m_chr_hp_board = 0;
		public const int c_m_chr_hp = 1;
		public const int c_m_chr_atk = 2;
		public const int c_m_plus_hp = 3;
		public const int c_m_plus_atk = 4;
		public const int c_m_Define000 = 0;
	}

	/// <summary>
	/// The first run has two numbered blocks: c_m_skl_speed is 4 with c_m_skl_speed_k at 4 + k for
	/// k from 1 to 4, and c_m_skl_speed_on is 13 with c_m_skl_speed_on_k at 13 + k for k from 1 to
	/// 5, so c_m_skl_speed_on_5 is 18.
	/// </summary>
	public class chr_skl_board_anime_1_ssa { 
		public const int c_m_skill_board = 0;
		public const int c_m_skl_board_l = 1;
		public const int c_m_skl_board = 2;
		public const int c_m_skl_board_r = 3;
		public const int c_m_skl_speed = 4;
		public const int c_m_skl_speed_1 = 5;
		public const int c_m_skl_speed_2 = 6;
		public const int c_m_skl_speed_3 = 7;
		public const int c_m_skl_speed_4 = 8;
		public const int c_m_skl_speed_font = 9;
		public const int c_m_skill_name = 10;
		public const int c_m_skill_content = 11;
		public const int c_m_skill_level = 12;
		public const int c_m_skl_speed_on = 13;
		public const int c_m_skl_speed_on_1 = 14;
		public const int c_m_skl_speed_on_2 = 15;
		public const int c_m_skl_speed_on_3 = 16;
		public const int c_m_skl_speed_on_4 = 17;
		public const int c_m_skl_speed_on_5 = 18;
		public const int c_m_Define000 = 0;
	}

	/// <summary>
	/// The first run ends at c_m_status_atk with 8. The second run has two values, c_m_normal 0 and
	/// c_m_select 1, which overlap the first two entries of the first run.
	/// </summary>
	public class chr_status_borad_anime_1_ssa { 
		public const int c_m_chr_status_borad = 0;
		public const int c_m_chr_status_bar = 1;
		public const int c_m_chr_status_board_sk = 2;
		public const int c_m_chr_status_bar_sk = 3;
		public const int c_m_zokusei_icon = 4;
		public const int c_m_chara_name = 5;
		public const int c_m_status_lv = 6;
		public const int c_m_status_hp = 7;
		public const int c_m_status_atk = 8;
		public const int c_m_normal = 0;
		public const int c_m_select = 1;
	}

	/// <summary>
	/// Both runs list five entries in the same order, so entry i of one has the same value as entry
	/// i of the other; for example, c_m_zokusei_b and c_m_blue are both 2.
	/// </summary>
	public class chr_zokusei_anime_1_ssa { 
		public const int c_m_zokusei_r = 0;
		public const int c_m_zokusei_g = 1;
		public const int c_m_zokusei_b = 2;
		public const int c_m_zokusei_y = 3;
		public const int c_m_zokusei_p = 4;
		public const int c_m_red = 0;
		public const int c_m_green = 1;
		public const int c_m_blue = 2;
		public const int c_m_yellow = 3;
		public const int c_m_purple = 4;
	}

	public class icon_leader_anime_1_ssa { 
		public const int c_m_party_mark = 0;
		public const int c_m_Define000 = 0;
	}

	public class total_board_anime_1_ssa { 
		public const int c_m_total_board = 0;
		public const int c_m_total_hp = 1;
		public const int c_m_total_atk = 2;
		public const int c_m_party_number = 3;
		public const int c_m_Define000 = 0;
	}

	public class love_board_anime_1_ssa { 
		public const int c_m_love_board = 0;
		public const int c_m_text_love_number = 1;
		public const int c_m_text_next_love = 2;
		public const int c_m_text_get_number = 3;
		public const int c_m_Define000 = 0;
	}

	public class icon_new_chara_anime_1_ssa { 
		public const int c_m_icon_new_chara = 0;
		public const int c_m_Define000 = 0;
	}

	public class iconChr_null_anime_1_ssa { 
		public const int c_m_icon_chara_new = 0;
		public const int c_m_chara_lv = 1;
		public const int c_m_sell_tonedown = 2;
		public const int c_m_Define000 = 0;
	}

	/// <summary>
	/// As in the zokusei table, the two runs have seven entries each and match by position, so
	/// c_m_rarity_Rplus and c_m_rarityrp are both 6.
	/// </summary>
	public class rarity_anime_1_ssa { 
		public const int c_m_rarity_XR = 0;
		public const int c_m_rarity_UR = 1;
		public const int c_m_rarity_SR = 2;
		public const int c_m_rarity_R = 3;
		public const int c_m_rarity_HN = 4;
		public const int c_m_rarity_N = 5;
		public const int c_m_rarity_Rplus = 6;
		public const int c_m_rarityxr = 0;
		public const int c_m_rarityur = 1;
		public const int c_m_raritysr = 2;
		public const int c_m_rarityr = 3;
		public const int c_m_rarityhr = 4;
		public const int c_m_rarityn = 5;
		public const int c_m_rarityrp = 6;
	}

	/// <summary>
	/// c_m_icon_buy_itemN is 9 + N for N from 1 to 4, so the fourth is 13, and c_m_button_red ends
	/// the first run at 14. The second run is c_m_framein 0, c_m_frameout 1 and c_m_loop 2.
	/// </summary>
	public class buy_item_anime_1_ssa { 
		public const int c_m_buy_item = 0;
		public const int c_m_buy_item_up = 1;
		public const int c_m_buy_item_center = 2;
		public const int c_m_buy_item_low = 3;
		public const int c_m_buy_space = 4;
		public const int c_m_item_scroll_space = 5;
		public const int c_m_text_item_number = 6;
		public const int c_m_text_stone_number = 7;
		public const int c_m_item_scrollbar = 8;
		public const int c_m_icon_buy_space = 9;
		public const int c_m_icon_buy_item1 = 10;
		public const int c_m_icon_buy_item2 = 11;
		public const int c_m_icon_buy_item3 = 12;
		public const int c_m_icon_buy_item4 = 13;
		public const int c_m_button_red = 14;
		public const int c_m_framein = 0;
		public const int c_m_frameout = 1;
		public const int c_m_loop = 2;
	}

	public class item_scrollbar_anime_1_ssa { 
		public const int c_m_item_scrollbar = 0;
		public const int c_m_Define000 = 0;
	}

	/// <summary>
	/// The second run pairs each plain state with a sale state: c_m_salepush and c_m_salerelease
	/// are c_m_push and c_m_release plus 2, so release 1 becomes 3. c_m_saleloop is c_m_loop plus
	/// 1.
	/// </summary>
	public class icon_buy_item_anime_1_ssa { 
		public const int c_m_icon_buy_item = 0;
		public const int c_m_text_buy = 1;
		public const int c_m_text_item = 2;
		public const int c_m_text_pieces = 3;
		public const int c_m_icon_item = 4;
		public const int c_m_text_kikan = 5;
		public const int c_m_icon_sale_mark = 6;
		public const int c_m_push = 0;
		public const int c_m_release = 1;
		public const int c_m_salepush = 2;
		public const int c_m_salerelease = 3;
		public const int c_m_loop = 4;
		public const int c_m_saleloop = 5;
	}

	public class icon_sale_anime_1_ssa { 
		public const int c_m_icon_sale_mark = 0;
		public const int c_m_Define000 = 0;
	}

	/// <summary>
	/// Only c_m_item01 is in the first run. The six entries from c_m_chara at 0 to c_m_bronzekey at
	/// 5 form the second run, so c_m_item01 and c_m_chara are both 0.
	/// </summary>
	public class icon_item_anime_1_ssa { 
		public const int c_m_item01 = 0;
		public const int c_m_chara = 0;
		public const int c_m_magicstone = 1;
		public const int c_m_coin = 2;
		public const int c_m_goldkey = 3;
		public const int c_m_silverkey = 4;
		public const int c_m_bronzekey = 5;
	}

	/// <summary>
	/// c_m_LV_number, c_m_HP_number and c_m_ATK_number sit at 2, 3 and 4, after c_m_chr_lv1 and
	/// c_m_zokusei_icon.
	/// </summary>
	public class chr_lv1_board_anime_1_ssa { 
		public const int c_m_chr_lv1 = 0;
		public const int c_m_zokusei_icon = 1;
		public const int c_m_LV_number = 2;
		public const int c_m_HP_number = 3;
		public const int c_m_ATK_number = 4;
		public const int c_m_Define000 = 0;
	}

	public class garo_scrollbar_anime_1_ssa { 
		public const int c_m_garo_scrollbar = 0;
		public const int c_m_Define000 = 0;
	}

	/// <summary>
	/// The first run matches buy_item_anime_1_ssa position for position up to 13, with
	/// c_m_icon_buy_garoN at 9 + N and no c_m_button_red. The second run differs: it puts c_m_loop
	/// at 1 and c_m_frameout at 2.
	/// </summary>
	public class buy_garo_anime_1_ssa { 
		public const int c_m_buy_garo = 0;
		public const int c_m_buy_garo_up = 1;
		public const int c_m_buy_garo_center = 2;
		public const int c_m_buy_garo_low = 3;
		public const int c_m_buy_space = 4;
		public const int c_m_garo_scroll_space = 5;
		public const int c_m_text_garo_number = 6;
		public const int c_m_text_stone_number = 7;
		public const int c_m_garo_scrollbar = 8;
		public const int c_m_icon_buy_space = 9;
		public const int c_m_icon_buy_garo1 = 10;
		public const int c_m_icon_buy_garo2 = 11;
		public const int c_m_icon_buy_garo3 = 12;
		public const int c_m_icon_buy_garo4 = 13;
		public const int c_m_framein = 0;
		public const int c_m_loop = 1;
		public const int c_m_frameout = 2;
	}

	/// <summary>
	/// Numbered entry for entry like icon_buy_item_anime_1_ssa, with c_m_text_garo taking the place
	/// of c_m_text_item at 2.
	/// </summary>
	public class icon_buy_garo_anime_1_ssa { 
		public const int c_m_icon_buy_garo = 0;
		public const int c_m_text_buy = 1;
		public const int c_m_text_garo = 2;
		public const int c_m_text_pieces = 3;
		public const int c_m_icon_item = 4;
		public const int c_m_text_kikan = 5;
		public const int c_m_icon_sale_mark = 6;
		public const int c_m_push = 0;
		public const int c_m_release = 1;
		public const int c_m_salepush = 2;
		public const int c_m_salerelease = 3;
		public const int c_m_loop = 4;
		public const int c_m_saleloop = 5;
	}
}
