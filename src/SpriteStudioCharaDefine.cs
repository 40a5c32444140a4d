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
///SpriteStudioChara::load( "ss/character_pvp_pc/bg_pink03_anime_1.ssa", bg_pink03_anime_1_ssa::getInstance() , "bg_pink03_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/bg_charalist_anime_1.ssa", bg_charalist_anime_1_ssa::getInstance() , "bg_charalist_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/switch_window_anime_1.ssa", switch_window_anime_1_ssa::getInstance() , "switch_window_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/button_tap_L2_anime_1.ssa", button_tap_L2_anime_1_ssa::getInstance() , "button_tap_L2_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/button_tap_R2_anime_1.ssa", button_tap_R2_anime_1_ssa::getInstance() , "button_tap_R2_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/icon_type_anime_1.ssa", icon_type_anime_1_ssa::getInstance() , "icon_type_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/switch_cursor_anime_1.ssa", switch_cursor_anime_1_ssa::getInstance() , "switch_cursor_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/cursor_partyset_anime_1.ssa", cursor_partyset_anime_1_ssa::getInstance() , "cursor_partyset_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/sell_mark_anime_1.ssa", sell_mark_anime_1_ssa::getInstance() , "sell_mark_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/evolution_mark_anime_1.ssa", evolution_mark_anime_1_ssa::getInstance() , "evolution_mark_anime_1_ssa");
/// @endcode
/// 
/// (3)createのcleanupに以下を挿入する
/// @code
///	//character
///SpriteStudioChara::clear( bg_pink03_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( bg_charalist_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( switch_window_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( button_tap_L2_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( button_tap_R2_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( icon_type_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( switch_cursor_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( cursor_partyset_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( sell_mark_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( evolution_mark_anime_1_ssa::getInstance() );
/// @endcode
/// </summary>
public class SpriteStudioCharaDefine { 
	/// <summary>
	/// Index of each animation file loaded for this screen, counted from 0 in the order the load
	/// list above gives. Screen code passes it to pick which file to play, so an inserted or
	/// reordered file has to move every later number here too.
	/// </summary>
	public const int c_m_bg_pink03_anime_1_ssa     = 0;
	public const int c_m_bg_charalist_anime_1_ssa  = 1;
	public const int c_m_switch_window_anime_1_ssa = 2;
	public const int c_m_button_tap_L2_anime_1_ssa = 3;
	public const int c_m_button_tap_R2_anime_1_ssa = 4;
	public const int c_m_icon_type_anime_1_ssa     = 5;
	public const int c_m_switch_cursor_anime_1_ssa = 6;
	public const int c_m_cursor_partyset_anime_1_ssa = 7;
	public const int c_m_sell_mark_anime_1_ssa     = 8;
	/// <summary>
	/// Last file index; ten files take 0 to 9, and a new file would take 10.
	/// </summary>
	public const int c_m_evolution_mark_anime_1_ssa = 9;

	/// @file CharNames.h
	/// bg_pink03_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class bg_pink03_anime_1_ssa {
		/// <summary>
		/// In every nested class the part indices come first and the motion indices follow, and
		/// both count up from 0. A part and a motion can therefore share a value, as here where
		/// both are 0, so the meaning of a number depends on whether it is passed as a part or as a
		/// motion.
		/// </summary>
		public const int c_m_bg_pink_partyset   =       0;		///< bg_pink_partyset ID for cocos2dx
		/// <summary>
		/// Define000 is the only motion in this file, so 0 is the one valid motion index.
		/// </summary>
		public const int c_m_Define000          =       0;		///< Define000 ID for cocos2dx
	};

	/// @file CharNames.h
	/// bg_charalist_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class bg_charalist_anime_1_ssa {
		/// <summary>
		/// Part indices 0 to 44 for the character list file. Each group of ten numbered parts is
		/// contiguous, so code can reach the nth item as the group's first index plus n minus 1.
		/// </summary>
		public const int c_m_button_mint        =       0;		///< button_mint ID for cocos2dx
		public const int c_m_text_page          =       1;		///< text_page ID for cocos2dx
		public const int c_m_button_tap_L2      =       2;		///< button_tap_L2 ID for cocos2dx
		public const int c_m_button_tap_R2      =       3;		///< button_tap_R2 ID for cocos2dx
		/// <summary>
		/// Icons 01 to 10 take 4 to 13; icon_05, for example, is 4 + 5 - 1 = 8.
		/// </summary>
		public const int c_m_icon_01            =       4;		///< icon_01 ID for cocos2dx
		public const int c_m_icon_02            =       5;		///< icon_02 ID for cocos2dx
		public const int c_m_icon_03            =       6;		///< icon_03 ID for cocos2dx
		public const int c_m_icon_04            =       7;		///< icon_04 ID for cocos2dx
		public const int c_m_icon_05            =       8;		///< icon_05 ID for cocos2dx
		public const int c_m_icon_06            =       9;		///< icon_06 ID for cocos2dx
		public const int c_m_icon_07            =       10;		///< icon_07 ID for cocos2dx
		public const int c_m_icon_08            =       11;		///< icon_08 ID for cocos2dx
		public const int c_m_icon_09            =       12;		///< icon_09 ID for cocos2dx
		public const int c_m_icon_10            =       13;		///< icon_10 ID for cocos2dx
		/// <summary>
		/// Party marks 1 to 10 take 14 to 23, ten slots parallel to the ten icons; mark 1 sits at
		/// icon_01 + 10.
		/// </summary>
		public const int c_m_party_mark_1       =       14;		///< party_mark_1 ID for cocos2dx
		public const int c_m_party_mark_2       =       15;		///< party_mark_2 ID for cocos2dx
		public const int c_m_party_mark_3       =       16;		///< party_mark_3 ID for cocos2dx
		public const int c_m_party_mark_4       =       17;		///< party_mark_4 ID for cocos2dx
		public const int c_m_party_mark_5       =       18;		///< party_mark_5 ID for cocos2dx
		public const int c_m_party_mark_6       =       19;		///< party_mark_6 ID for cocos2dx
		public const int c_m_party_mark_7       =       20;		///< party_mark_7 ID for cocos2dx
		public const int c_m_party_mark_8       =       21;		///< party_mark_8 ID for cocos2dx
		public const int c_m_party_mark_9       =       22;		///< party_mark_9 ID for cocos2dx
		public const int c_m_party_mark_10      =       23;		///< party_mark_10 ID for cocos2dx
		/// <summary>
		/// Evolution marks 01 to 10 take 24 to 33, which is icon_01 + 20.
		/// </summary>
		public const int c_m_evolution_mark_01  =       24;		///< evolution_mark_01 ID for cocos2dx
		public const int c_m_evolution_mark_02  =       25;		///< evolution_mark_02 ID for cocos2dx
		public const int c_m_evolution_mark_03  =       26;		///< evolution_mark_03 ID for cocos2dx
		public const int c_m_evolution_mark_04  =       27;		///< evolution_mark_04 ID for cocos2dx
		public const int c_m_evolution_mark_05  =       28;		///< evolution_mark_05 ID for cocos2dx
		public const int c_m_evolution_mark_06  =       29;		///< evolution_mark_06 ID for cocos2dx
		public const int c_m_evolution_mark_07  =       30;		///< evolution_mark_07 ID for cocos2dx
		public const int c_m_evolution_mark_08  =       31;		///< evolution_mark_08 ID for cocos2dx
		public const int c_m_evolution_mark_09  =       32;		///< evolution_mark_09 ID for cocos2dx
		public const int c_m_evolution_mark_10  =       33;		///< evolution_mark_10 ID for cocos2dx
		/// <summary>
		/// Sell marks 01 to 10 take 34 to 43, which is icon_01 + 30.
		/// </summary>
		public const int c_m_sell_mark_01       =       34;		///< sell_mark_01 ID for cocos2dx
		public const int c_m_sell_mark_02       =       35;		///< sell_mark_02 ID for cocos2dx
		public const int c_m_sell_mark_03       =       36;		///< sell_mark_03 ID for cocos2dx
		public const int c_m_sell_mark_04       =       37;		///< sell_mark_04 ID for cocos2dx
		public const int c_m_sell_mark_05       =       38;		///< sell_mark_05 ID for cocos2dx
		public const int c_m_sell_mark_06       =       39;		///< sell_mark_06 ID for cocos2dx
		public const int c_m_sell_mark_07       =       40;		///< sell_mark_07 ID for cocos2dx
		public const int c_m_sell_mark_08       =       41;		///< sell_mark_08 ID for cocos2dx
		public const int c_m_sell_mark_09       =       42;		///< sell_mark_09 ID for cocos2dx
		public const int c_m_sell_mark_10       =       43;		///< sell_mark_10 ID for cocos2dx
		public const int c_m_flick_space_chara  =       44;		///< flick_space_chara ID for cocos2dx
		/// <summary>
		/// Motion indices start again at 0 here, after the last part index 44: framein 0, loop 1,
		/// frameout 2.
		/// </summary>
		public const int c_m_framein            =       0;		///< framein ID for cocos2dx
		public const int c_m_loop               =       1;		///< loop ID for cocos2dx
		public const int c_m_frameout           =       2;		///< frameout ID for cocos2dx
	};

	/// @file CharNames.h
	/// switch_window_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class switch_window_anime_1_ssa { 
		/// <summary>
		/// Part indices 0 to 23 for the switch window. From 4 onward, select and text parts
		/// alternate in pairs.
		/// </summary>
		public const int c_m_switch_window      =       0;		///< switch_window ID for cocos2dx
		public const int c_m_switch_window_L    =       1;		///< switch_window_L ID for cocos2dx
		public const int c_m_switch_window_R    =       2;		///< switch_window_R ID for cocos2dx
		public const int c_m_switch_window_center =       3;		///< switch_window_center ID for cocos2dx
		/// <summary>
		/// Slot n uses select 4 + 2n and text 5 + 2n; slot 3, for example, uses 10 and 11. Slots
		/// run from 0 to 9.
		/// </summary>
		public const int c_m_switch_select_0    =       4;		///< switch_select_0 ID for cocos2dx
		public const int c_m_text_switch_0      =       5;		///< text_switch_0 ID for cocos2dx
		public const int c_m_switch_select_1    =       6;		///< switch_select_1 ID for cocos2dx
		public const int c_m_text_switch_1      =       7;		///< text_switch_1 ID for cocos2dx
		public const int c_m_switch_select_2    =       8;		///< switch_select_2 ID for cocos2dx
		public const int c_m_text_switch_2      =       9;		///< text_switch_2 ID for cocos2dx
		public const int c_m_switch_select_3    =       10;		///< switch_select_3 ID for cocos2dx
		public const int c_m_text_switch_3      =       11;		///< text_switch_3 ID for cocos2dx
		public const int c_m_switch_select_4    =       12;		///< switch_select_4 ID for cocos2dx
		public const int c_m_text_switch_4      =       13;		///< text_switch_4 ID for cocos2dx
		public const int c_m_switch_select_5    =       14;		///< switch_select_5 ID for cocos2dx
		public const int c_m_text_switch_5      =       15;		///< text_switch_5 ID for cocos2dx
		public const int c_m_switch_select_6    =       16;		///< switch_select_6 ID for cocos2dx
		public const int c_m_text_switch_6      =       17;		///< text_switch_6 ID for cocos2dx
		public const int c_m_switch_select_7    =       18;		///< switch_select_7 ID for cocos2dx
		public const int c_m_text_switch_7      =       19;		///< text_switch_7 ID for cocos2dx
		public const int c_m_switch_select_8    =       20;		///< switch_select_8 ID for cocos2dx
		public const int c_m_text_switch_8      =       21;		///< text_switch_8 ID for cocos2dx
		public const int c_m_switch_select_9    =       22;		///< switch_select_9 ID for cocos2dx
		public const int c_m_text_switch_9      =       23;		///< text_switch_9 ID for cocos2dx
		/// <summary>
		/// This file has only two motions, framein 0 and frameout 1, and no loop.
		/// </summary>
		public const int c_m_framein            =       0;		///< framein ID for cocos2dx
		public const int c_m_frameout           =       1;		///< frameout ID for cocos2dx
	};

	/// @file CharNames.h
	/// button_tap_L2_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class button_tap_L2_anime_1_ssa {
		/// <summary>
		/// The single part and the first motion are both 0; push is 0 and loop is 1.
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

	/// @file CharNames.h
	/// icon_type_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class icon_type_anime_1_ssa { 
		/// <summary>
		/// Two parts, icon_free 0 and icon_blank 1, and two motions, normal 0 and tonedown 1. Both
		/// sets use the same numbers, so the part and the motion are chosen separately.
		/// </summary>
		public const int c_m_icon_free          =       0;		///< icon_free ID for cocos2dx
		public const int c_m_icon_blank         =       1;		///< icon_blank ID for cocos2dx
		public const int c_m_normal             =       0;		///< normal ID for cocos2dx
		public const int c_m_tonedown           =       1;		///< tonedown ID for cocos2dx
	};

	/// @file CharNames.h
	/// switch_cursor_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class switch_cursor_anime_1_ssa {
		/// <summary>
		/// One part and one motion, both at index 0.
		/// </summary>
		public const int c_m_switch_cursor      =       0;		///< switch_cursor ID for cocos2dx
		public const int c_m_Define000          =       0;		///< Define000 ID for cocos2dx
	};

	/// @file CharNames.h
	/// cursor_partyset_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class cursor_partyset_anime_1_ssa {
		/// <summary>
		/// One part and one motion, both at index 0.
		/// </summary>
		public const int c_m_chara_cursor       =       0;		///< chara_cursor ID for cocos2dx
		public const int c_m_Define000          =       0;		///< Define000 ID for cocos2dx
	};

	/// @file CharNames.h
	/// sell_mark_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class sell_mark_anime_1_ssa {
		/// <summary>
		/// Two parts, sell_mark 0 and sell_number 1, and a single motion, 0.
		/// </summary>
		public const int c_m_sell_mark          =       0;		///< sell_mark ID for cocos2dx
		public const int c_m_sell_number        =       1;		///< sell_number ID for cocos2dx
		public const int c_m_Define000          =       0;		///< Define000 ID for cocos2dx
	};

	/// @file CharNames.h
	/// evolution_mark_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class evolution_mark_anime_1_ssa {
		/// <summary>
		/// One part and one motion, both at index 0.
		/// </summary>
		public const int c_m_evolution_mark     =       0;		///< evolution_mark ID for cocos2dx
		public const int c_m_Define000          =       0;		///< Define000 ID for cocos2dx
	};
};
