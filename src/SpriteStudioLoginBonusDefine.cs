/*
 * Index tables of the same shape as the other define classes. Eight top-level constants number the
 * nested classes 0 to 7 in declaration order. Each nested class holds a first run of entries
 * counted from 0, then a second run that restarts at 0. The same second-run name can carry
 * different numbers in different classes, so callers must read it through its own class.
 */
using UnityEngine;

public class SpriteStudioLoginBonusDefine {
	public const int c_m_button_ok_anime_1_ssa = 0;
	public const int c_m_chara_null_anime_1_ssa = 1;
	public const int c_m_complete_anime_1_ssa = 2;
	public const int c_m_fukidasi_anime_1_ssa = 3;
	public const int c_m_icon_hanko_anime_1_ssa = 4;
	public const int c_m_ita_base_anime_1_ssa = 5;
	public const int c_m_ita_up_anime_1_ssa = 6;
	public const int c_m_item_parts_anime_1_ssa = 7;

	/// <summary>
	/// The second run here is c_m_framein 0, c_m_frameout 1, c_m_loop 2, whereas
	/// item_parts_anime_1_ssa swaps the first two and gives c_m_frameout 0 and c_m_framein 1.
	/// </summary>
	public class button_ok_anime_1_ssa { 
		public const int c_m_button_green = 0;
		public const int c_m_framein = 0;
		public const int c_m_frameout = 1;
		public const int c_m_loop = 2;
	}

	public class chara_null_anime_1_ssa { 
		public const int c_m_chara_null = 0;
		public const int c_m_frameout = 0;
	}

	/// <summary>
	/// c_m_eff_star is 2 and c_m_eff_star_k is 2 + k for k from 1 to 9, so c_m_eff_star_9 is 11.
	/// </summary>
	public class complete_anime_1_ssa { 
		public const int c_m_complete = 0;
		public const int c_m_complete_1 = 1;
		public const int c_m_eff_star = 2;
		public const int c_m_eff_star_1 = 3;
		public const int c_m_eff_star_2 = 4;
		public const int c_m_eff_star_3 = 5;
		public const int c_m_eff_star_4 = 6;
		public const int c_m_eff_star_5 = 7;
		public const int c_m_eff_star_6 = 8;
		public const int c_m_eff_star_7 = 9;
		public const int c_m_eff_star_8 = 10;
		public const int c_m_eff_star_9 = 11;
		public const int c_m_animation000 = 0;
	}

	public class fukidasi_anime_1_ssa { 
		public const int c_m_fukidasi = 0;
		public const int c_m_fukidasi_l = 1;
		public const int c_m_fukidasi_c = 2;
		public const int c_m_fukidasi_r = 3;
		public const int c_m_text_fukidasi = 4;
		public const int c_m_framein = 0;
		public const int c_m_frameout = 1;
	}

	public class icon_hanko_anime_1_ssa { 
		public const int c_m_part_1 = 0;
		public const int c_m_icon_hanko = 1;
		public const int c_m_icon_hanko2 = 2;
		public const int c_m_icon_hanko2_1 = 3;
		public const int c_m_framein = 0;
		public const int c_m_frameout = 1;
	}

	public class ita_base_anime_1_ssa { 
		public const int c_m_ita_base = 0;
		public const int c_m_ita_base_low = 1;
		public const int c_m_FrameOut = 0;
	}

	/// <summary>
	/// The first run has two numbered blocks: c_m_bonusItem_k is 2 + k and c_m_bonus_k is 10 + k
	/// for k from 1 to 7, so k = 3 gives 5 and 13. c_m_count closes the first run at 18.
	/// </summary>
	public class ita_up_anime_1_ssa { 
		public const int c_m_ita_up = 0;
		public const int c_m_ita_title = 1;
		public const int c_m_item_null = 2;
		public const int c_m_bonusItem_1 = 3;
		public const int c_m_bonusItem_2 = 4;
		public const int c_m_bonusItem_3 = 5;
		public const int c_m_bonusItem_4 = 6;
		public const int c_m_bonusItem_5 = 7;
		public const int c_m_bonusItem_6 = 8;
		public const int c_m_bonusItem_7 = 9;
		public const int c_m_number_null = 10;
		public const int c_m_bonus_1 = 11;
		public const int c_m_bonus_2 = 12;
		public const int c_m_bonus_3 = 13;
		public const int c_m_bonus_4 = 14;
		public const int c_m_bonus_5 = 15;
		public const int c_m_bonus_6 = 16;
		public const int c_m_bonus_7 = 17;
		public const int c_m_count = 18;
		public const int c_m_FrameOut = 0;
		public const int c_m_itemframeout = 1;
		public const int c_m_itemframein = 2;
	}

	/// <summary>
	/// c_m_frameout comes before c_m_framein in this class, the reverse of button_ok_anime_1_ssa,
	/// fukidasi_anime_1_ssa and icon_hanko_anime_1_ssa, so the same name maps to a different number
	/// here.
	/// </summary>
	public class item_parts_anime_1_ssa { 
		public const int c_m_part_1 = 0;
		public const int c_m_icon_chara = 1;
		public const int c_m_icon_coin = 2;
		public const int c_m_icon_stone = 3;
		public const int c_m_icon_gift = 4;
		public const int c_m_frameout = 0;
		public const int c_m_framein = 1;
	}
}
