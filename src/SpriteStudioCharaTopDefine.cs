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
///SpriteStudioChara::load( "ss/character_pvp_pc/bg_charatop_anime_1.ssa", bg_charatop_anime_1_ssa::getInstance() , "bg_charatop_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/top_party_set_anime_1.ssa", top_party_set_anime_1_ssa::getInstance() , "top_party_set_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/top_evolution_anime_1.ssa", top_evolution_anime_1_ssa::getInstance() , "top_evolution_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/top_sell_anime_1.ssa", top_sell_anime_1_ssa::getInstance() , "top_sell_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/top_limit_up_anime_1.ssa", top_limit_up_anime_1_ssa::getInstance() , "top_limit_up_anime_1_ssa");
/// @endcode
/// 
/// (3)createのcleanupに以下を挿入する
/// @code
/// //character
///SpriteStudioChara::clear( bg_charatop_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( top_party_set_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( top_evolution_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( top_sell_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( top_limit_up_anime_1_ssa::getInstance() );
/// @endcode
/// </summary>
public class SpriteStudioCharaTopDefine { 
	/// <summary>
	/// Index of each animation file for the character menu, counted from 0 in load order; five
	/// files take 0 to 4.
	/// </summary>
	public const int c_m_bg_charatop_anime_1_ssa   = 0;
	public const int c_m_top_party_set_anime_1_ssa = 1;
	public const int c_m_top_evolution_anime_1_ssa = 2;
	public const int c_m_top_sell_anime_1_ssa      = 3;
	public const int c_m_top_limit_up_anime_1_ssa  = 4;

	/// @file CharNames.h
	/// bg_charatop_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class bg_charatop_anime_1_ssa { 
		/// <summary>
		/// Parts 1 to 4 carry the names of the menu button files loaded as file indices 1 to 4, and
		/// they appear in the same order.
		/// </summary>
		public const int c_m_pink_lower         =       0;		///< pink_lower ID for cocos2dx
		public const int c_m_top_party_set      =       1;		///< top_party_set ID for cocos2dx
		public const int c_m_top_evolution      =       2;		///< top_evolution ID for cocos2dx
		public const int c_m_top_sell           =       3;		///< top_sell ID for cocos2dx
		public const int c_m_top_limit_up       =       4;		///< top_limit_up ID for cocos2dx
		public const int c_m_text_people        =       5;		///< text_people ID for cocos2dx
		/// <summary>
		/// Three motions: framein 0, loop 1 and frameout 2.
		/// </summary>
		public const int c_m_framein            =       0;		///< framein ID for cocos2dx
		public const int c_m_loop               =       1;		///< loop ID for cocos2dx
		public const int c_m_frameout           =       2;		///< frameout ID for cocos2dx
	};

	/// @file CharNames.h
	/// top_party_set_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class top_party_set_anime_1_ssa {
		/// <summary>
		/// One part, 0, and two motions, push 0 and release 1.
		/// </summary>
		public const int c_m_top_party_set      =       0;		///< top_party_set ID for cocos2dx
		public const int c_m_push               =       0;		///< push ID for cocos2dx
		public const int c_m_release            =       1;		///< release ID for cocos2dx
	};

	/// @file CharNames.h
	/// top_evolution_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class top_evolution_anime_1_ssa {
		/// <summary>
		/// The part name is spelled top_evolutoin in this constant, unlike the file name; any
		/// lookup by the generated name has to use this spelling.
		/// </summary>
		public const int c_m_top_evolutoin      =       0;		///< top_evolutoin ID for cocos2dx
		public const int c_m_push               =       0;		///< push ID for cocos2dx
		public const int c_m_release            =       1;		///< release ID for cocos2dx
	};

	/// @file CharNames.h
	/// top_sell_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class top_sell_anime_1_ssa {
		/// <summary>
		/// One part, 0, and two motions, push 0 and release 1.
		/// </summary>
		public const int c_m_top_sell           =       0;		///< top_sell ID for cocos2dx
		public const int c_m_push               =       0;		///< push ID for cocos2dx
		public const int c_m_release            =       1;		///< release ID for cocos2dx
	};

	/// @file CharNames.h
	/// top_limit_up_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class top_limit_up_anime_1_ssa {
		/// <summary>
		/// One part, 0, and two motions, push 0 and release 1.
		/// </summary>
		public const int c_m_top_limit_up       =       0;		///< top_limit_up ID for cocos2dx
		public const int c_m_push               =       0;		///< push ID for cocos2dx
		public const int c_m_release            =       1;		///< release ID for cocos2dx
	};
};
