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
///SpriteStudioChara::load( "ss/character_pvp_pc/bg_sell_anime_1.ssa", bg_sell_anime_1_ssa::getInstance() , "bg_sell_anime_1_ssa");
/// @endcode
/// 
/// (3)createのcleanupに以下を挿入する
/// @code
/// //character
///SpriteStudioChara::clear( bg_sell_anime_1_ssa::getInstance() );
/// @endcode
/// </summary>
public class SpriteStudioCharaExpulsionDefine { 
	/// <summary>
	/// Only one animation file is used here, so the sole file index is 0.
	/// </summary>
	public const int c_m_bg_sell_anime_1_ssa       = 0;

	/// @file CharNames.h
	/// bg_sell_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class bg_sell_anime_1_ssa {
		/// <summary>
		/// Part indices 0 to 11 for the sell screen.
		/// </summary>
		public const int c_m_title_sell         =       0;		///< title_sell ID for cocos2dx
		public const int c_m_sell_box           =       1;		///< sell_box ID for cocos2dx
		public const int c_m_sell_box_L         =       2;		///< sell_box_L ID for cocos2dx
		public const int c_m_sell_box_R         =       3;		///< sell_box_R ID for cocos2dx
		public const int c_m_sell_box_center    =       4;		///< sell_box_center ID for cocos2dx
		public const int c_m_text_get_garo      =       5;		///< text_get_garo ID for cocos2dx
		public const int c_m_text_get_number    =       6;		///< text_get_number ID for cocos2dx
		public const int c_m_text_garo          =       7;		///< text_garo ID for cocos2dx
		public const int c_m_text_garo_number   =       8;		///< text_garo_number ID for cocos2dx
		public const int c_m_text_people        =       9;		///< text_people ID for cocos2dx
		public const int c_m_button_green_L     =       10;		///< button_green_L ID for cocos2dx
		public const int c_m_button_red_s       =       11;		///< button_red_s ID for cocos2dx
		/// <summary>
		/// Motions 0 to 4: framein, loop and frameout, then buttonframein 3 and buttonframeout 4.
		/// </summary>
		public const int c_m_framein            =       0;		///< framein ID for cocos2dx
		public const int c_m_loop               =       1;		///< loop ID for cocos2dx
		public const int c_m_frameout           =       2;		///< frameout ID for cocos2dx
		public const int c_m_buttonframein      =       3;		///< buttonframein ID for cocos2dx
		public const int c_m_buttonframeout     =       4;		///< buttonframeout ID for cocos2dx
	};
};
