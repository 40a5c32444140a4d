/*
 * Index tables for twelve nested classes, which the top-level constants number 0 to 11 in
 * declaration order. c_m_button_menuN_anime_1_ssa is N + 2, so menu 5 is 7. Each nested class
 * numbers a first run of entries from 0 and then a second run that again starts at 0.
 */
using UnityEngine;

public class SpriteStudioMenuListDefine {
	public const int c_m_bg_brown_anime_1_ssa = 0;
	public const int c_m_brown_lower_anime_1_ssa = 1;
	public const int c_m_button_menu_null_anime_1_ssa = 2;
	public const int c_m_button_menu1_anime_1_ssa = 3;
	public const int c_m_button_menu2_anime_1_ssa = 4;
	public const int c_m_button_menu3_anime_1_ssa = 5;
	public const int c_m_button_menu4_anime_1_ssa = 6;
	public const int c_m_button_menu5_anime_1_ssa = 7;
	public const int c_m_button_menu6_anime_1_ssa = 8;
	public const int c_m_button_menu7_anime_1_ssa = 9;
	public const int c_m_button_menu8_anime_1_ssa = 10;
	public const int c_m_menu_banner_anime_1_ssa = 11;

	public class bg_brown_anime_1_ssa { 
		public const int c_m_bg_brown = 0;
		public const int c_m_Define000 = 0;
	}

	/// <summary>
	/// The first run ends with c_m_banner_space at 4, and c_m_Define000 starts the second run, so
	/// it equals c_m_brown_lower.
	/// </summary>
	public class brown_lower_anime_1_ssa { 
		public const int c_m_brown_lower = 0;
		public const int c_m_status_bg = 1;
		public const int c_m_menu_banner = 2;
		public const int c_m_text_infomation = 3;
		public const int c_m_banner_space = 4;
		public const int c_m_Define000 = 0;
	}

	/// <summary>
	/// c_m_part_1 takes 0, so c_m_button_menuN equals N for N from 1 to 15; for example,
	/// c_m_button_menu8 is 8. The list runs past the eight button_menuN classes declared below.
	/// </summary>
	public class button_menu_null_anime_1_ssa { 
		public const int c_m_part_1 = 0;
		public const int c_m_button_menu1 = 1;
		public const int c_m_button_menu2 = 2;
		public const int c_m_button_menu3 = 3;
		public const int c_m_button_menu4 = 4;
		public const int c_m_button_menu5 = 5;
		public const int c_m_button_menu6 = 6;
		public const int c_m_button_menu7 = 7;
		public const int c_m_button_menu8 = 8;
		public const int c_m_button_menu9 = 9;
		public const int c_m_button_menu10 = 10;
		public const int c_m_button_menu11 = 11;
		public const int c_m_button_menu12 = 12;
		public const int c_m_button_menu13 = 13;
		public const int c_m_button_menu14 = 14;
		public const int c_m_button_menu15 = 15;
		public const int c_m_Define000 = 0;
	}

	/// <summary>
	/// Each of the eight button classes has one first-run entry at 0 and a two-value second run:
	/// c_m_push at 0, then the release value at 1.
	/// </summary>
	public class button_menu1_anime_1_ssa { 
		public const int c_m_button_menu1 = 0;
		public const int c_m_push = 0;
		public const int c_m_release = 1;
	}

	public class button_menu2_anime_1_ssa { 
		public const int c_m_button_menu2 = 0;
		public const int c_m_push = 0;
		public const int c_m_release = 1;
	}

	public class button_menu3_anime_1_ssa { 
		public const int c_m_button_menu3 = 0;
		public const int c_m_push = 0;
		public const int c_m_release = 1;
	}

	public class button_menu4_anime_1_ssa { 
		public const int c_m_button_menu4 = 0;
		public const int c_m_push = 0;
		public const int c_m_release = 1;
	}

	/// <summary>
	/// Numbered like the other button classes, but here the value 1 is reached through the name
	/// c_m_relese.
	/// </summary>
	public class button_menu5_anime_1_ssa { 
		public const int c_m_button_menu5 = 0;
		public const int c_m_push = 0;
		public const int c_m_relese = 1;
	}

	public class button_menu6_anime_1_ssa { 
		public const int c_m_button_menu6 = 0;
		public const int c_m_push = 0;
		public const int c_m_release = 1;
	}

	public class button_menu7_anime_1_ssa { 
		public const int c_m_button_menu7 = 0;
		public const int c_m_push = 0;
		public const int c_m_release = 1;
	}

	public class button_menu8_anime_1_ssa { 
		public const int c_m_button_menu8 = 0;
		public const int c_m_push = 0;
		public const int c_m_release = 1;
	}

	public class menu_banner_anime_1_ssa { 
		public const int c_m_menu_banner = 0;
		public const int c_m_Define000 = 0;
	}
}
