/// <summary>
/// cocos2dxのプロジェクトへの組み込み方法
/// 以下の手順で組み込む
/// 
/// (1)このファイルの頭に以下の行を挿入する
/// @code
/// #include "ss/ss_player/SpriteStudio.h"
/// @endcode
/// 
/// (2)createの初期化処理に以下を挿入する
/// @code
/// //character
///SpriteStudioChara::load( "ss/character_pvp_pc/bg_evolution_anime_1.ssa", bg_evolution_anime_1_ssa::getInstance() , "bg_evolution_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/area_garo_anime_1.ssa", area_garo_anime_1_ssa::getInstance() , "area_garo_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/area_love_anime_1.ssa", area_love_anime_1_ssa::getInstance() , "area_love_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/area_memory_anime_1.ssa", area_memory_anime_1_ssa::getInstance() , "area_memory_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/area_star_anime_1.ssa", area_star_anime_1_ssa::getInstance() , "area_star_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/bg_violet01_anime_1.ssa", bg_violet01_anime_1_ssa::getInstance() , "bg_violet01_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/bg_evolution_info_anime_1.ssa", bg_evolution_info_anime_1_ssa::getInstance() , "bg_evolution_info_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/clear_mark_anime_1.ssa", clear_mark_anime_1_ssa::getInstance() , "clear_mark_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/mark_memory_anime_1.ssa", mark_memory_anime_1_ssa::getInstance() , "mark_memory_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/point_gauge_anime_1.ssa", point_gauge_anime_1_ssa::getInstance() , "point_gauge_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/button_tap_L2_anime_1.ssa", button_tap_L2_anime_1_ssa::getInstance() , "button_tap_L2_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/button_tap_R2_anime_1.ssa", button_tap_R2_anime_1_ssa::getInstance() , "button_tap_R2_anime_1_ssa");
/// @endcode
/// 
/// (3)createのcleanupに以下を挿入する
/// @code
/// //character
///SpriteStudioChara::clear( bg_evolution_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( area_garo_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( area_love_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( area_memory_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( area_star_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( bg_violet01_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( bg_evolution_info_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( clear_mark_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( mark_memory_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( point_gauge_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( button_tap_L2_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( button_tap_R2_anime_1_ssa::getInstance() );
/// @endcode
/// </summary>
public class SpriteStudioCharaEvolutionDefine { 
	/// <summary>
	/// Index of each animation file for the evolution screen, counted from 0 in load order; twelve
	/// files take 0 to 11.
	/// </summary>
	public const int c_m_bg_evolution_anime_1_ssa  = 0;
	public const int c_m_area_garo_anime_1_ssa     = 1;
	public const int c_m_area_love_anime_1_ssa     = 2;
	public const int c_m_area_memory_anime_1_ssa   = 3;
	public const int c_m_area_star_anime_1_ssa     = 4;
	public const int c_m_bg_violet01_anime_1_ssa   = 5;
	public const int c_m_bg_evolution_info_anime_1_ssa = 6;
	public const int c_m_clear_mark_anime_1_ssa    = 7;
	public const int c_m_mark_memory_anime_1_ssa   = 8;
	public const int c_m_point_gauge_anime_1_ssa   = 9;
	public const int c_m_button_tap_L2_anime_1_ssa = 10;
	/// <summary>
	/// The tap buttons take 10 and 11 here, while in the character list define they take 3 and 4.
	/// The number for a file depends on which screen's class it comes from.
	/// </summary>
	public const int c_m_button_tap_R2_anime_1_ssa = 11;

	/// @file CharNames.h
	/// bg_evolution_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class bg_evolution_anime_1_ssa {
		/// <summary>
		/// Four parts, 0 to 3, then three motions: framein 0, loop 1 and frameout 2.
		/// </summary>
		public const int c_m_title_evolution    =       0;		///< title_evolution ID for cocos2dx
		public const int c_m_text_evolution     =       1;		///< text_evolution ID for cocos2dx
		public const int c_m_text_people        =       2;		///< text_people ID for cocos2dx
		public const int c_m_button_red_s       =       3;		///< button_red_s ID for cocos2dx
		public const int c_m_framein            =       0;		///< framein ID for cocos2dx
		public const int c_m_loop               =       1;		///< loop ID for cocos2dx
		public const int c_m_frameout           =       2;		///< frameout ID for cocos2dx
	};

	/// @file CharNames.h
	/// area_garo_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class area_garo_anime_1_ssa {
		/// <summary>
		/// Part indices 0 to 7 and a single motion, 0.
		/// </summary>
		public const int c_m_area_garo          =       0;		///< area_garo ID for cocos2dx
		public const int c_m_area_garo_ok       =       1;		///< area_garo_ok ID for cocos2dx
		public const int c_m_index_garo         =       2;		///< index_garo ID for cocos2dx
		public const int c_m_mark_garo          =       3;		///< mark_garo ID for cocos2dx
		public const int c_m_text_use           =       4;		///< text_use ID for cocos2dx
		public const int c_m_text_use_number    =       5;		///< text_use_number ID for cocos2dx
		public const int c_m_text_garo_number   =       6;		///< text_garo_number ID for cocos2dx
		public const int c_m_null_clear_mark    =       7;		///< null_clear_mark ID for cocos2dx
		public const int c_m_Define000          =       0;		///< Define000 ID for cocos2dx
	};

	/// @file CharNames.h
	/// area_love_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class area_love_anime_1_ssa {
		/// <summary>
		/// Part indices 0 to 7 and a single motion, 0.
		/// </summary>
		public const int c_m_area_love          =       0;		///< area_love ID for cocos2dx
		public const int c_m_area_love_ok       =       1;		///< area_love_ok ID for cocos2dx
		public const int c_m_index_love         =       2;		///< index_love ID for cocos2dx
		public const int c_m_mark_love          =       3;		///< mark_love ID for cocos2dx
		public const int c_m_point_gauge        =       4;		///< point_gauge ID for cocos2dx
		public const int c_m_text_love          =       5;		///< text_love ID for cocos2dx
		public const int c_m_text_love_max      =       6;		///< text_love_max ID for cocos2dx
		public const int c_m_null_clear_mark    =       7;		///< null_clear_mark ID for cocos2dx
		public const int c_m_Define000          =       0;		///< Define000 ID for cocos2dx
	};

	/// @file CharNames.h
	/// area_memory_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class area_memory_anime_1_ssa {
		/// <summary>
		/// Part indices 0 to 19. Each run of five numbered parts is contiguous.
		/// </summary>
		public const int c_m_area_memory        =       0;		///< area_memory ID for cocos2dx
		public const int c_m_area_memory_r      =       1;		///< area_memory_r ID for cocos2dx
		public const int c_m_area_memory_ok     =       2;		///< area_memory_ok ID for cocos2dx
		public const int c_m_area_memory_ok_r   =       3;		///< area_memory_ok_r ID for cocos2dx
		public const int c_m_index_memory       =       4;		///< index_memory ID for cocos2dx
		/// <summary>
		/// Marks 1 to 5 take 5 to 9, texts take 10 to 14, and clear marks take 15 to 19. Item n of
		/// a run is the run's base + n - 1; text_memory3 is 10 + 3 - 1 = 12.
		/// </summary>
		public const int c_m_mark_memory1       =       5;		///< mark_memory1 ID for cocos2dx
		public const int c_m_mark_memory2       =       6;		///< mark_memory2 ID for cocos2dx
		public const int c_m_mark_memory3       =       7;		///< mark_memory3 ID for cocos2dx
		public const int c_m_mark_memory4       =       8;		///< mark_memory4 ID for cocos2dx
		public const int c_m_mark_memory5       =       9;		///< mark_memory5 ID for cocos2dx
		public const int c_m_text_memory1       =       10;		///< text_memory1 ID for cocos2dx
		public const int c_m_text_memory2       =       11;		///< text_memory2 ID for cocos2dx
		public const int c_m_text_memory3       =       12;		///< text_memory3 ID for cocos2dx
		public const int c_m_text_memory4       =       13;		///< text_memory4 ID for cocos2dx
		public const int c_m_text_memory5       =       14;		///< text_memory5 ID for cocos2dx
		public const int c_m_null_clear_mark1   =       15;		///< null_clear_mark1 ID for cocos2dx
		public const int c_m_null_clear_mark2   =       16;		///< null_clear_mark2 ID for cocos2dx
		public const int c_m_null_clear_mark3   =       17;		///< null_clear_mark3 ID for cocos2dx
		public const int c_m_null_clear_mark4   =       18;		///< null_clear_mark4 ID for cocos2dx
		public const int c_m_null_clear_mark5   =       19;		///< null_clear_mark5 ID for cocos2dx
		public const int c_m_Define000          =       0;		///< Define000 ID for cocos2dx
	};

	/// @file CharNames.h
	/// area_star_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class area_star_anime_1_ssa {
		/// <summary>
		/// Part indices 0 to 24. The colour groups always run in the order r, b, g, y.
		/// </summary>
		public const int c_m_area_star          =       0;		///< area_star ID for cocos2dx
		public const int c_m_area_star_r        =       1;		///< area_star_r ID for cocos2dx
		public const int c_m_area_star_ok       =       2;		///< area_star_ok ID for cocos2dx
		public const int c_m_area_star_ok_1     =       3;		///< area_star_ok_1 ID for cocos2dx
		public const int c_m_index_star         =       4;		///< index_star ID for cocos2dx
		/// <summary>
		/// Colour k, counted 0 to 3 in r, b, g, y order, sits at base + k in each group; the green
		/// gauge is 9 + 2 = 11.
		/// </summary>
		public const int c_m_mark_star_r        =       5;		///< mark_star_r ID for cocos2dx
		public const int c_m_mark_star_b        =       6;		///< mark_star_b ID for cocos2dx
		public const int c_m_mark_star_g        =       7;		///< mark_star_g ID for cocos2dx
		public const int c_m_mark_star_y        =       8;		///< mark_star_y ID for cocos2dx
		public const int c_m_point_gauge_r      =       9;		///< point_gauge_r ID for cocos2dx
		public const int c_m_point_gauge_b      =       10;		///< point_gauge_b ID for cocos2dx
		public const int c_m_point_gauge_g      =       11;		///< point_gauge_g ID for cocos2dx
		public const int c_m_point_gauge_y      =       12;		///< point_gauge_y ID for cocos2dx
		/// <summary>
		/// The texts use the same colour order: the plain texts take 13 to 16, and the max texts
		/// take 17 to 20.
		/// </summary>
		public const int c_m_text_red           =       13;		///< text_red ID for cocos2dx
		public const int c_m_text_blue          =       14;		///< text_blue ID for cocos2dx
		public const int c_m_text_green         =       15;		///< text_green ID for cocos2dx
		public const int c_m_text_yellow        =       16;		///< text_yellow ID for cocos2dx
		public const int c_m_text_red_max       =       17;		///< text_red_max ID for cocos2dx
		public const int c_m_text_blue_max      =       18;		///< text_blue_max ID for cocos2dx
		public const int c_m_text_green_max     =       19;		///< text_green_max ID for cocos2dx
		public const int c_m_text_yellow_max    =       20;		///< text_yellow_max ID for cocos2dx
		/// <summary>
		/// The clear marks take 21 to 24, in r, b, g, y order.
		/// </summary>
		public const int c_m_null_clear_mark_r  =       21;		///< null_clear_mark_r ID for cocos2dx
		public const int c_m_null_clear_mark_b  =       22;		///< null_clear_mark_b ID for cocos2dx
		public const int c_m_null_clear_mark_g  =       23;		///< null_clear_mark_g ID for cocos2dx
		public const int c_m_null_clear_mark_y  =       24;		///< null_clear_mark_y ID for cocos2dx
		public const int c_m_Define000          =       0;		///< Define000 ID for cocos2dx
	};

	/// @file CharNames.h
	/// bg_violet01_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class bg_violet01_anime_1_ssa {
		/// <summary>
		/// One part and one motion, both at index 0.
		/// </summary>
		public const int c_m_bg_violet01        =       0;		///< bg_violet01 ID for cocos2dx
		public const int c_m_Define000          =       0;		///< Define000 ID for cocos2dx
	};

	/// @file CharNames.h
	/// bg_evolution_info_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class bg_evolution_info_anime_1_ssa {
		/// <summary>
		/// Part indices 0 to 13 for the evolution info screen.
		/// </summary>
		public const int c_m_title_evolution    =       0;		///< title_evolution ID for cocos2dx
		public const int c_m_text_girl_name     =       1;		///< text_girl_name ID for cocos2dx
		public const int c_m_icon_rarity        =       2;		///< icon_rarity ID for cocos2dx
		public const int c_m_cutin_chara        =       3;		///< cutin_chara ID for cocos2dx
		public const int c_m_button_green_L     =       4;		///< button_green_L ID for cocos2dx
		public const int c_m_button_red_s       =       5;		///< button_red_s ID for cocos2dx
		public const int c_m_text_page          =       6;		///< text_page ID for cocos2dx
		public const int c_m_button_tap_L2      =       7;		///< button_tap_L2 ID for cocos2dx
		public const int c_m_button_tap_R2      =       8;		///< button_tap_R2 ID for cocos2dx
		public const int c_m_chr_lv1_board      =       9;		///< chr_lv1_board ID for cocos2dx
		public const int c_m_chr_skl_board      =       10;		///< chr_skl_board ID for cocos2dx
		public const int c_m_chr_skl_board_move =       11;		///< chr_skl_board_move ID for cocos2dx
		public const int c_m_evolution_board    =       12;		///< evolution_board ID for cocos2dx
		public const int c_m_flick_space        =       13;		///< flick_space ID for cocos2dx
		/// <summary>
		/// Five motions, 0 to 4. The second in/out pair, 01, comes after loop, so framein01 is 3,
		/// not 2.
		/// </summary>
		public const int c_m_framein00          =       0;		///< framein00 ID for cocos2dx
		public const int c_m_loop               =       1;		///< loop ID for cocos2dx
		public const int c_m_frameout00         =       2;		///< frameout00 ID for cocos2dx
		public const int c_m_framein01          =       3;		///< framein01 ID for cocos2dx
		public const int c_m_frameout01         =       4;		///< frameout01 ID for cocos2dx
	};

	/// @file CharNames.h
	/// clear_mark_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class clear_mark_anime_1_ssa {
		/// <summary>
		/// One part and one motion, both at index 0.
		/// </summary>
		public const int c_m_clear_mark         =       0;		///< clear_mark ID for cocos2dx
		public const int c_m_Define000          =       0;		///< Define000 ID for cocos2dx
	};

	/// @file CharNames.h
	/// mark_memory_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class mark_memory_anime_1_ssa {
		/// <summary>
		/// One part and one motion, both at index 0.
		/// </summary>
		public const int c_m_mark_memory        =       0;		///< mark_memory ID for cocos2dx
		public const int c_m_Define000          =       0;		///< Define000 ID for cocos2dx
	};

	/// @file CharNames.h
	/// point_gauge_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class point_gauge_anime_1_ssa {
		/// <summary>
		/// Two parts, bar_base 0 and point_gauge 1, and a single motion, 0.
		/// </summary>
		public const int c_m_bar_base           =       0;		///< bar_base ID for cocos2dx
		public const int c_m_point_gauge        =       1;		///< point_gauge ID for cocos2dx
		public const int c_m_Define000          =       0;		///< Define000 ID for cocos2dx
	};

	/// @file CharNames.h
	/// button_tap_L2_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class button_tap_L2_anime_1_ssa {
		/// <summary>
		/// Same layout as the copies in the other screens' classes: part 0, with motions push 0 and
		/// loop 1.
		/// </summary>
		public const int c_m_button_tap_L2      =       0;		///< button_tap_L2 ID for cocos2dx
		public const int c_m_push               =       0;		///< push ID for cocos2dx
		public const int c_m_loop               =       1;		///< loop ID for cocos2dx
	};

	/// @file CharNames.h
	/// button_tap_R2_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class button_tap_R2_anime_1_ssa {
		/// <summary>
		/// Same layout as the left button: part 0, with motions push 0 and loop 1.
		/// </summary>
		public const int c_m_button_tap_R2      =       0;		///< button_tap_R2 ID for cocos2dx
		public const int c_m_push               =       0;		///< push ID for cocos2dx
		public const int c_m_loop               =       1;		///< loop ID for cocos2dx
	};
};
