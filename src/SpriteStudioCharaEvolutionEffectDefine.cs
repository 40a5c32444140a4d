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
///SpriteStudioChara::load( "ss/character_pvp_pc/chara_evolution_anime_1.ssa", chara_evolution_anime_1_ssa::getInstance() , "chara_evolution_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/effect_evolution_anime_1.ssa", effect_evolution_anime_1_ssa::getInstance() , "effect_evolution_anime_1_ssa");
/// @endcode
/// 
/// (3)createのcleanupに以下を挿入する
/// @code
/// //character
///SpriteStudioChara::clear( bg_evolution_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( chara_evolution_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( effect_evolution_anime_1_ssa::getInstance() );
/// @endcode
/// </summary>
public class SpriteStudioCharaEvolutionEffectDefine { 
	/// <summary>
	/// Index of each animation file for the evolution effect screen, counted from 0 in load order.
	/// The first of these shares its class name with a file in the evolution define but has
	/// different parts.
	/// </summary>
	public const int c_m_bg_evolution_anime_1_ssa  = 0;
	public const int c_m_chara_evolution_anime_1_ssa = 1;
	/// <summary>
	/// Last file index; three files take 0 to 2.
	/// </summary>
	public const int c_m_effect_evolution_anime_1_ssa = 2;

	/// @file CharNames.h
	/// bg_evolution_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class bg_evolution_anime_1_ssa {
		/// <summary>
		/// This bg_evolution_anime_1_ssa is not the one in the evolution define. There, part 0 is
		/// title_evolution; here, part 0 is bg_evolution, so the outer class has to match the
		/// screen in use.
		/// </summary>
		public const int c_m_bg_evolution       =       0;		///< bg_evolution ID for cocos2dx
		public const int c_m_bg_star_m          =       1;		///< bg_star_m ID for cocos2dx
		public const int c_m_bg_star_m_1        =       2;		///< bg_star_m_1 ID for cocos2dx
		public const int c_m_bg_star_m_2        =       3;		///< bg_star_m_2 ID for cocos2dx
		public const int c_m_bg_star_l          =       4;		///< bg_star_l ID for cocos2dx
		public const int c_m_bg_star_l_1        =       5;		///< bg_star_l_1 ID for cocos2dx
		public const int c_m_bg_star_l_2        =       6;		///< bg_star_l_2 ID for cocos2dx
		public const int c_m_light              =       7;		///< light ID for cocos2dx
		/// <summary>
		/// The suffixes on the ball parts do not follow index order; ball_2 is 13, and ball_3 is 16
		/// after ball_4 at 15. Look up each name rather than working it out.
		/// </summary>
		public const int c_m_ball               =       8;		///< ball ID for cocos2dx
		public const int c_m_ball_1             =       9;		///< ball_1 ID for cocos2dx
		public const int c_m_ball_s             =       10;		///< ball_s ID for cocos2dx
		public const int c_m_ball_b             =       11;		///< ball_b ID for cocos2dx
		public const int c_m_ball_b_1           =       12;		///< ball_b_1 ID for cocos2dx
		public const int c_m_ball_2             =       13;		///< ball_2 ID for cocos2dx
		public const int c_m_ball_s_1           =       14;		///< ball_s_1 ID for cocos2dx
		public const int c_m_ball_4             =       15;		///< ball_4 ID for cocos2dx
		public const int c_m_ball_3             =       16;		///< ball_3 ID for cocos2dx
		/// <summary>
		/// Only one motion, 0.
		/// </summary>
		public const int c_m_Define000          =       0;		///< Define000 ID for cocos2dx
	};

	/// @file CharNames.h
	/// chara_evolution_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class chara_evolution_anime_1_ssa {
		/// <summary>
		/// Part indices 0 to 32; the star parts come in r, b, g, y groups of four.
		/// </summary>
		public const int c_m_charaB_null        =       0;		///< charaB_null ID for cocos2dx
		public const int c_m_start_star         =       1;		///< start_star ID for cocos2dx
		/// <summary>
		/// The star groups are not in suffix order. The plain stars take 2 to 5, then _2 takes 6 to
		/// 9, _1 takes 10 to 13 and _3 takes 14 to 17.
		/// </summary>
		public const int c_m_star_r             =       2;		///< star_r ID for cocos2dx
		public const int c_m_star_b             =       3;		///< star_b ID for cocos2dx
		public const int c_m_star_g             =       4;		///< star_g ID for cocos2dx
		public const int c_m_star_y             =       5;		///< star_y ID for cocos2dx
		public const int c_m_star_r_2           =       6;		///< star_r_2 ID for cocos2dx
		public const int c_m_star_b_2           =       7;		///< star_b_2 ID for cocos2dx
		public const int c_m_star_g_2           =       8;		///< star_g_2 ID for cocos2dx
		public const int c_m_star_y_2           =       9;		///< star_y_2 ID for cocos2dx
		public const int c_m_star_r_1           =       10;		///< star_r_1 ID for cocos2dx
		public const int c_m_star_b_1           =       11;		///< star_b_1 ID for cocos2dx
		public const int c_m_star_g_1           =       12;		///< star_g_1 ID for cocos2dx
		public const int c_m_star_y_1           =       13;		///< star_y_1 ID for cocos2dx
		public const int c_m_star_r_3           =       14;		///< star_r_3 ID for cocos2dx
		public const int c_m_star_b_3           =       15;		///< star_b_3 ID for cocos2dx
		public const int c_m_star_g_3           =       16;		///< star_g_3 ID for cocos2dx
		public const int c_m_star_y_3           =       17;		///< star_y_3 ID for cocos2dx
		public const int c_m_base_color         =       18;		///< base_color ID for cocos2dx
		/// <summary>
		/// The cut-in parts run 19 to 32 in three runs, for cut-ins 1, 2 and 3.
		/// </summary>
		public const int c_m_cutin_1            =       19;		///< cutin_1 ID for cocos2dx
		public const int c_m_cutin_base1        =       20;		///< cutin_base1 ID for cocos2dx
		public const int c_m_cutin_star_1a      =       21;		///< cutin_star_1a ID for cocos2dx
		public const int c_m_cutin_star_1b      =       22;		///< cutin_star_1b ID for cocos2dx
		public const int c_m_charaB_evolution1  =       23;		///< charaB_evolution1 ID for cocos2dx
		public const int c_m_cutin_2            =       24;		///< cutin_2 ID for cocos2dx
		public const int c_m_cutin_base1_2      =       25;		///< cutin_base1_2 ID for cocos2dx
		public const int c_m_cutin_star_2a      =       26;		///< cutin_star_2a ID for cocos2dx
		public const int c_m_cutin_star_2b      =       27;		///< cutin_star_2b ID for cocos2dx
		public const int c_m_chara_evolution2   =       28;		///< chara_evolution2 ID for cocos2dx
		public const int c_m_cutin_3            =       29;		///< cutin_3 ID for cocos2dx
		public const int c_m_cutin_base2        =       30;		///< cutin_base2 ID for cocos2dx
		public const int c_m_cutin_star_3       =       31;		///< cutin_star_3 ID for cocos2dx
		public const int c_m_chara_evolution3   =       32;		///< chara_evolution3 ID for cocos2dx
		public const int c_m_Define000          =       0;		///< Define000 ID for cocos2dx
	};

	/// @file CharNames.h
	/// effect_evolution_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class effect_evolution_anime_1_ssa {
		/// <summary>
		/// Part indices 0 to 30. The kira and heart parts are interleaved, so their numbers cannot
		/// be worked out from their suffixes.
		/// </summary>
		public const int c_m_kira_eye1          =       0;		///< kira_eye1 ID for cocos2dx
		public const int c_m_kira_eye2          =       1;		///< kira_eye2 ID for cocos2dx
		public const int c_m_kira_cutin         =       2;		///< kira_cutin ID for cocos2dx
		public const int c_m_kira               =       3;		///< kira ID for cocos2dx
		public const int c_m_kira_1             =       4;		///< kira_1 ID for cocos2dx
		public const int c_m_kira_2             =       5;		///< kira_2 ID for cocos2dx
		public const int c_m_kira_3             =       6;		///< kira_3 ID for cocos2dx
		public const int c_m_kira_4             =       7;		///< kira_4 ID for cocos2dx
		public const int c_m_kira_5             =       8;		///< kira_5 ID for cocos2dx
		public const int c_m_kira_6             =       9;		///< kira_6 ID for cocos2dx
		public const int c_m_kira_7             =       10;		///< kira_7 ID for cocos2dx
		public const int c_m_kira_8             =       11;		///< kira_8 ID for cocos2dx
		public const int c_m_heart_1            =       12;		///< heart_1 ID for cocos2dx
		public const int c_m_heart_2            =       13;		///< heart_2 ID for cocos2dx
		public const int c_m_kira_9             =       14;		///< kira_9 ID for cocos2dx
		public const int c_m_heart_3            =       15;		///< heart_3 ID for cocos2dx
		public const int c_m_kira_10            =       16;		///< kira_10 ID for cocos2dx
		public const int c_m_heart_4            =       17;		///< heart_4 ID for cocos2dx
		public const int c_m_kira_11            =       18;		///< kira_11 ID for cocos2dx
		public const int c_m_base               =       19;		///< base ID for cocos2dx
		public const int c_m_kira_effect        =       20;		///< kira_effect ID for cocos2dx
		public const int c_m_kira_12_1          =       21;		///< kira_12_1 ID for cocos2dx
		public const int c_m_kira_1_1_1         =       22;		///< kira_1_1_1 ID for cocos2dx
		public const int c_m_kira_2_1_1         =       23;		///< kira_2_1_1 ID for cocos2dx
		public const int c_m_kira_3_1_1         =       24;		///< kira_3_1_1 ID for cocos2dx
		public const int c_m_kira_4_1_1         =       25;		///< kira_4_1_1 ID for cocos2dx
		public const int c_m_kira_5_1_1         =       26;		///< kira_5_1_1 ID for cocos2dx
		public const int c_m_kira_6_1_1         =       27;		///< kira_6_1_1 ID for cocos2dx
		public const int c_m_kira_7_1_1         =       28;		///< kira_7_1_1 ID for cocos2dx
		public const int c_m_button_green       =       29;		///< button_green ID for cocos2dx
		public const int c_m_tap_space          =       30;		///< tap_space ID for cocos2dx
		/// <summary>
		/// Only one motion, 0.
		/// </summary>
		public const int c_m_Define000          =       0;		///< Define000 ID for cocos2dx
	};
};
