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
///SpriteStudioChara::load( "ss/character_pvp_pc/bg_purple01_anime_1.ssa", bg_purple01_anime_1_ssa::getInstance() , "bg_purple01_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/bg_info_status_anime_1.ssa", bg_info_status_anime_1_ssa::getInstance() , "bg_info_status_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/bg_info_profile_anime_1.ssa", bg_info_profile_anime_1_ssa::getInstance() , "bg_info_profile_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/button_favorite_anime_1.ssa", button_favorite_anime_1_ssa::getInstance() , "button_favorite_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/button_homechara_anime_1.ssa", button_homechara_anime_1_ssa::getInstance() , "button_homechara_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/button_mychara_anime_1.ssa", button_mychara_anime_1_ssa::getInstance() , "button_mychara_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/button_voice_anime_1.ssa", button_voice_anime_1_ssa::getInstance() , "button_voice_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/kizuna_board_anime_1.ssa", kizuna_board_anime_1_ssa::getInstance() , "kizuna_board_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/star_board_anime_1.ssa", star_board_anime_1_ssa::getInstance() , "star_board_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/pop_raidkiller_anime_1.ssa", pop_raidkiller_anime_1_ssa::getInstance() , "pop_raidkiller_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/button_tokko_anime_1.ssa", button_tokko_anime_1_ssa::getInstance() , "button_tokko_anime_1_ssa");
/// @endcode
/// 
/// (3)createのcleanupに以下を挿入する
/// @code
/// //character
///SpriteStudioChara::clear( bg_purple01_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( bg_info_status_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( bg_info_profile_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( button_favorite_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( button_homechara_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( button_mychara_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( button_voice_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( kizuna_board_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( star_board_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( pop_raidkiller_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( button_tokko_anime_1_ssa::getInstance() );
/// @endcode
/// </summary>
public class SpriteStudioCharaDetailDefine { 
	/// <summary>
	/// Index of each animation file for the character details screen, counted from 0 in load order;
	/// eleven files take 0 to 10.
	/// </summary>
	public const int c_m_bg_purple01_anime_1_ssa   = 0;
	public const int c_m_bg_info_status_anime_1_ssa = 1;
	public const int c_m_bg_info_profile_anime_1_ssa = 2;
	public const int c_m_button_favorite_anime_1_ssa = 3;
	public const int c_m_button_homechara_anime_1_ssa = 4;
	public const int c_m_button_mychara_anime_1_ssa = 5;
	public const int c_m_button_voice_anime_1_ssa  = 6;
	public const int c_m_kizuna_board_anime_1_ssa  = 7;
	public const int c_m_star_board_anime_1_ssa    = 8;
	public const int c_m_pop_raidkiller_anime_1_ssa = 9;
	/// <summary>
	/// Last file index.
	/// </summary>
	public const int c_m_button_tokko_anime_1_ssa  = 10;

	/// @file CharNames.h
	/// bg_purple01_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class bg_purple01_anime_1_ssa {
		/// <summary>
		/// One part and one motion, both at index 0.
		/// </summary>
		public const int c_m_bg_purple01        =       0;		///< bg_purple01 ID for cocos2dx
		public const int c_m_Define000          =       0;		///< Define000 ID for cocos2dx
	};

	/// @file CharNames.h
	/// bg_info_status_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class bg_info_status_anime_1_ssa {
		/// <summary>
		/// Part indices 0 to 15. The parts 0 to 4 have the same names and values as in the profile
		/// file.
		/// </summary>
		public const int c_m_title_infomation   =       0;		///< title_infomation ID for cocos2dx
		public const int c_m_text_girl_name     =       1;		///< text_girl_name ID for cocos2dx
		public const int c_m_icon_rarity        =       2;		///< icon_rarity ID for cocos2dx
		public const int c_m_button_red_s       =       3;		///< button_red_s ID for cocos2dx
		public const int c_m_button_purple_s    =       4;		///< button_purple_s ID for cocos2dx
		public const int c_m_home_chara         =       5;		///< home_chara ID for cocos2dx
		public const int c_m_chr_exp_board      =       6;		///< chr_exp_board ID for cocos2dx
		public const int c_m_chr_hp_board       =       7;		///< chr_hp_board ID for cocos2dx
		public const int c_m_chr_skl_board      =       8;		///< chr_skl_board ID for cocos2dx
		public const int c_m_kizuna_board       =       9;		///< kizuna_board ID for cocos2dx
		public const int c_m_love_board         =       10;		///< love_board ID for cocos2dx
		public const int c_m_button_favorite    =       11;		///< button_favorite ID for cocos2dx
		public const int c_m_button_homechara   =       12;		///< button_homechara ID for cocos2dx
		public const int c_m_button_mychara     =       13;		///< button_mychara ID for cocos2dx
		public const int c_m_star_board         =       14;		///< star_board ID for cocos2dx
		public const int c_m_button_tokko       =       15;		///< button_tokko ID for cocos2dx
		/// <summary>
		/// Two motions: framein 0 and frameout 1.
		/// </summary>
		public const int c_m_framein            =       0;		///< framein ID for cocos2dx
		public const int c_m_frameout           =       1;		///< frameout ID for cocos2dx
	};

	/// @file CharNames.h
	/// bg_info_profile_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class bg_info_profile_anime_1_ssa {
		/// <summary>
		/// Parts 0 to 4 match the status file, so shared header code can use the same part index on
		/// either file.
		/// </summary>
		public const int c_m_title_infomation   =       0;		///< title_infomation ID for cocos2dx
		public const int c_m_text_girl_name     =       1;		///< text_girl_name ID for cocos2dx
		public const int c_m_icon_rarity        =       2;		///< icon_rarity ID for cocos2dx
		public const int c_m_button_red_s       =       3;		///< button_red_s ID for cocos2dx
		public const int c_m_button_purple_s    =       4;		///< button_purple_s ID for cocos2dx
		public const int c_m_cutin_chara        =       5;		///< cutin_chara ID for cocos2dx
		public const int c_m_profile_box        =       6;		///< profile_box ID for cocos2dx
		public const int c_m_button_voice       =       7;		///< button_voice ID for cocos2dx
		public const int c_m_text_profile       =       8;		///< text_profile ID for cocos2dx
		public const int c_m_text_illust        =       9;		///< text_illust ID for cocos2dx
		public const int c_m_text_voice         =       10;		///< text_voice ID for cocos2dx
		public const int c_m_profile_upper      =       11;		///< profile_upper ID for cocos2dx
		public const int c_m_profile_parts      =       12;		///< profile_parts ID for cocos2dx
		public const int c_m_profile_parts_1    =       13;		///< profile_parts_1 ID for cocos2dx
		public const int c_m_text_birthday      =       14;		///< text_birthday ID for cocos2dx
		public const int c_m_text_stella        =       15;		///< text_stella ID for cocos2dx
		public const int c_m_text_age           =       16;		///< text_age ID for cocos2dx
		/// <summary>
		/// Two motions: framein 0 and frameout 1.
		/// </summary>
		public const int c_m_framein            =       0;		///< framein ID for cocos2dx
		public const int c_m_frameout           =       1;		///< frameout ID for cocos2dx
	};

	/// @file CharNames.h
	/// button_favorite_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class button_favorite_anime_1_ssa { 
		/// <summary>
		/// This toggle layout is shared by three button files. The two parts take 0 and 1, and so
		/// do the motions off and on.
		/// </summary>
		public const int c_m_mychara_off        =       0;		///< mychara_off ID for cocos2dx
		public const int c_m_mychara_on         =       1;		///< mychara_on ID for cocos2dx
		public const int c_m_off                =       0;		///< off ID for cocos2dx
		public const int c_m_on                 =       1;		///< on ID for cocos2dx
	};

	/// @file CharNames.h
	/// button_homechara_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class button_homechara_anime_1_ssa { 
		/// <summary>
		/// Same part names and values as the favorite button, within a separate class.
		/// </summary>
		public const int c_m_mychara_off        =       0;		///< mychara_off ID for cocos2dx
		public const int c_m_mychara_on         =       1;		///< mychara_on ID for cocos2dx
		public const int c_m_off                =       0;		///< off ID for cocos2dx
		public const int c_m_on                 =       1;		///< on ID for cocos2dx
	};

	/// @file CharNames.h
	/// button_mychara_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class button_mychara_anime_1_ssa { 
		/// <summary>
		/// Same part names and values as the favorite button, within a separate class.
		/// </summary>
		public const int c_m_mychara_off        =       0;		///< mychara_off ID for cocos2dx
		public const int c_m_mychara_on         =       1;		///< mychara_on ID for cocos2dx
		public const int c_m_off                =       0;		///< off ID for cocos2dx
		public const int c_m_on                 =       1;		///< on ID for cocos2dx
	};

	/// @file CharNames.h
	/// button_voice_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class button_voice_anime_1_ssa {
		/// <summary>
		/// One part, 0, and two motions, push 0 and release 1.
		/// </summary>
		public const int c_m_button_back        =       0;		///< button_back ID for cocos2dx
		public const int c_m_push               =       0;		///< push ID for cocos2dx
		public const int c_m_release            =       1;		///< release ID for cocos2dx
	};

	/// @file CharNames.h
	/// kizuna_board_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class kizuna_board_anime_1_ssa {
		/// <summary>
		/// Three parts, 0 to 2, and a single motion, 0.
		/// </summary>
		public const int c_m_kizuna_board       =       0;		///< kizuna_board ID for cocos2dx
		public const int c_m_maxKP_number       =       1;		///< maxKP_number ID for cocos2dx
		public const int c_m_KP_number          =       2;		///< KP_number ID for cocos2dx
		public const int c_m_Define000          =       0;		///< Define000 ID for cocos2dx
	};

	/// @file CharNames.h
	/// star_board_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class star_board_anime_1_ssa {
		/// <summary>
		/// The colour numbers take 1 to 4 in red, blue, green, yellow order, which matches the r,
		/// b, g, y order used in the evolution area.
		/// </summary>
		public const int c_m_star_board         =       0;		///< star_board ID for cocos2dx
		public const int c_m_red_number         =       1;		///< red_number ID for cocos2dx
		public const int c_m_blue_number        =       2;		///< blue_number ID for cocos2dx
		public const int c_m_green_number       =       3;		///< green_number ID for cocos2dx
		public const int c_m_yellow_number      =       4;		///< yellow_number ID for cocos2dx
		public const int c_m_Define000          =       0;		///< Define000 ID for cocos2dx
	};

	/// @file CharNames.h
	/// pop_raidkiller_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class pop_raidkiller_anime_1_ssa { 
		/// <summary>
		/// Part indices 0 to 18. The six targets take 6 to 11 and the six contents take 13 to 18.
		/// </summary>
		public const int c_m_pop_raidkiller     =       0;		///< pop_raidkiller ID for cocos2dx
		public const int c_m_tokko_upper        =       1;		///< tokko_upper ID for cocos2dx
		public const int c_m_tokko_center       =       2;		///< tokko_center ID for cocos2dx
		public const int c_m_tokko_lower        =       3;		///< tokko_lower ID for cocos2dx
		public const int c_m_text_kikan         =       4;		///< text_kikan ID for cocos2dx
		public const int c_m_text_target        =       5;		///< text_target ID for cocos2dx
		/// <summary>
		/// Target n is 5 + n, and content n is 12 + n; target 4 is 9 and content 4 is 16.
		/// </summary>
		public const int c_m_target1            =       6;		///< target1 ID for cocos2dx
		public const int c_m_target2            =       7;		///< target2 ID for cocos2dx
		public const int c_m_target3            =       8;		///< target3 ID for cocos2dx
		public const int c_m_target4            =       9;		///< target4 ID for cocos2dx
		public const int c_m_target5            =       10;		///< target5 ID for cocos2dx
		public const int c_m_target6            =       11;		///< target6 ID for cocos2dx
		public const int c_m_text_content       =       12;		///< text_content ID for cocos2dx
		public const int c_m_content1           =       13;		///< content1 ID for cocos2dx
		public const int c_m_content2           =       14;		///< content2 ID for cocos2dx
		public const int c_m_content3           =       15;		///< content3 ID for cocos2dx
		public const int c_m_content4           =       16;		///< content4 ID for cocos2dx
		public const int c_m_content5           =       17;		///< content5 ID for cocos2dx
		public const int c_m_content6           =       18;		///< content6 ID for cocos2dx
		/// <summary>
		/// Two motions: framein 0 and frameout 1.
		/// </summary>
		public const int c_m_framein            =       0;		///< framein ID for cocos2dx
		public const int c_m_frameout           =       1;		///< frameout ID for cocos2dx
	};

	/// @file CharNames.h
	/// button_tokko_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class button_tokko_anime_1_ssa {
		/// <summary>
		/// Four parts, 0 to 3, then three motions: push 0, release 1 and loop 2.
		/// </summary>
		public const int c_m_button_tokko       =       0;		///< button_tokko ID for cocos2dx
		public const int c_m_color_parts        =       1;		///< color_parts ID for cocos2dx
		public const int c_m_kira_1             =       2;		///< kira_1 ID for cocos2dx
		public const int c_m_kira_2             =       3;		///< kira_2 ID for cocos2dx
		public const int c_m_push               =       0;		///< push ID for cocos2dx
		public const int c_m_release            =       1;		///< release ID for cocos2dx
		public const int c_m_loop               =       2;		///< loop ID for cocos2dx
	};
};
