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
/// //character_pvp_pc
///SpriteStudioChara::load( "ss/character_pvp_pc/bg_partyset_anime_1.ssa", bg_partyset_anime_1_ssa::getInstance() , "bg_partyset_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/button_tap_L2_anime_1.ssa", button_tap_L2_anime_1_ssa::getInstance() , "button_tap_L2_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/button_tap_R2_anime_1.ssa", button_tap_R2_anime_1_ssa::getInstance() , "button_tap_R2_anime_1_ssa");
///SpriteStudioChara::load( "ss/character_pvp_pc/cursor_minichara_anime_1.ssa", cursor_minichara_anime_1_ssa::getInstance() , "cursor_minichara_anime_1_ssa");
/// @endcode
/// 
/// (3)createのcleanupに以下を挿入する
/// @code
/// //character_pvp_pc
///SpriteStudioChara::clear( bg_partyset_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( button_tap_L2_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( button_tap_R2_anime_1_ssa::getInstance() );
///SpriteStudioChara::clear( cursor_minichara_anime_1_ssa::getInstance() );
/// @endcode
/// </summary>
public class SpriteStudioCharaCommandDefine { 
	/// <summary>
	/// Index of each animation file for this screen, counted from 0 in load order. This class
	/// carries its own numbering, separate from the other screens' classes.
	/// </summary>
	public const int c_m_bg_partyset_anime_1_ssa   = 0;
	public const int c_m_button_tap_L2_anime_1_ssa = 1;
	public const int c_m_button_tap_R2_anime_1_ssa = 2;
	/// <summary>
	/// Last file index; four files take 0 to 3.
	/// </summary>
	public const int c_m_cursor_minichara_anime_1_ssa = 3;

	/// @file CharNames.h
	/// bg_partyset_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class bg_partyset_anime_1_ssa {
		/// <summary>
		/// Part indices 0 to 20 for the party setup background.
		/// </summary>
		public const int c_m_partyset_upper     =       0;		///< partyset_upper ID for cocos2dx
		public const int c_m_bg_null            =       1;		///< bg_null ID for cocos2dx
		public const int c_m_under_line         =       2;		///< under_line ID for cocos2dx
		public const int c_m_total_board        =       3;		///< total_board ID for cocos2dx
		public const int c_m_button_tap_L2_upper=       4;		///< button_tap_L2_upper ID for cocos2dx
		public const int c_m_button_tap_R2_upper=       5;		///< button_tap_R2_upper ID for cocos2dx
		/// <summary>
		/// The four status boards, minicharas and cursors each come in contiguous runs of four, so
		/// slot n uses base + n - 1; minichara3 is 10 + 3 - 1 = 12.
		/// </summary>
		public const int c_m_chr_status_board1  =       6;		///< chr_status_board1 ID for cocos2dx
		public const int c_m_chr_status_board2  =       7;		///< chr_status_board2 ID for cocos2dx
		public const int c_m_chr_status_board3  =       8;		///< chr_status_board3 ID for cocos2dx
		public const int c_m_chr_status_board4  =       9;		///< chr_status_board4 ID for cocos2dx
		public const int c_m_minichara1         =       10;		///< minichara1 ID for cocos2dx
		public const int c_m_minichara2         =       11;		///< minichara2 ID for cocos2dx
		public const int c_m_minichara3         =       12;		///< minichara3 ID for cocos2dx
		public const int c_m_minichara4         =       13;		///< minichara4 ID for cocos2dx
		/// <summary>
		/// Cursor slot n is minichara n + 4; cursor_minichara2 is 11 + 4 = 15.
		/// </summary>
		public const int c_m_cursor_minichara1  =       14;		///< cursor_minichara1 ID for cocos2dx
		public const int c_m_cursor_minichara2  =       15;		///< cursor_minichara2 ID for cocos2dx
		public const int c_m_cursor_minichara3  =       16;		///< cursor_minichara3 ID for cocos2dx
		public const int c_m_cursor_minichara4  =       17;		///< cursor_minichara4 ID for cocos2dx
		public const int c_m_button_green_L     =       18;		///< button_green_L ID for cocos2dx
		public const int c_m_button_red_s       =       19;		///< button_red_s ID for cocos2dx
		public const int c_m_flick_space_party  =       20;		///< flick_space_party ID for cocos2dx
		/// <summary>
		/// Motions 0 to 3; the button frame-in and frame-out motions follow the two screen frame
		/// motions.
		/// </summary>
		public const int c_m_framein            =       0;		///< framein ID for cocos2dx
		public const int c_m_frameout           =       1;		///< frameout ID for cocos2dx
		public const int c_m_buttonframein      =       2;		///< buttonframein ID for cocos2dx
		public const int c_m_buttonframeout     =       3;		///< buttonframeout ID for cocos2dx
	};

	/// @file CharNames.h
	/// button_tap_L2_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class button_tap_L2_anime_1_ssa {
		/// <summary>
		/// This nested class repeats the one of the same name in the character list define, with
		/// the same values. Each copy lives in a different outer class, so the two names do not
		/// clash.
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
	/// cursor_minichara_anime_1_ssa SSAnime Conversion Macros
	/// (SS Converter ver.3.6.0)
	public class cursor_minichara_anime_1_ssa {
		/// <summary>
		/// Three parts, 0 to 2, and a single motion, 0.
		/// </summary>
		public const int c_m_cursor_minichara   =       0;		///< cursor_minichara ID for cocos2dx
		public const int c_m_cursor_up          =       1;		///< cursor_up ID for cocos2dx
		public const int c_m_cursor_low         =       2;		///< cursor_low ID for cocos2dx
		public const int c_m_Define000          =       0;		///< Define000 ID for cocos2dx
	};
};
