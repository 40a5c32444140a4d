/*
 * Gives plain int names to indices kept elsewhere: the character detail menu's resource slot and
 * its SpriteStudio content numbers, the DB message categories holding character text, and two
 * sound ids. Each member is a const copied from an enum or define value, so callers index and
 * compare with ints.
 */
namespace App.MyPage
{
	/// <summary>
	/// MyPage menu content numbers (ssa index in the menu's SpriteStudioData).
	/// </summary>
	public static partial class MenuDefine
	{
		public static class ECharaDetailScene
		{
			/// <summary>
			/// Unlike the other members here, this is a slot of ResourceDefine.EIndexMenu, not an
			/// ssa number inside the loaded data.
			/// </summary>
			public const int LOADDATA_INDEX					= (int)ResourceDefine.EIndexMenu.CHARA_DETAIL;
			public const int MENU_STATUS_NULL				= SpriteStudioCharaDetailDefine.c_m_bg_info_status_anime_1_ssa;
			public const int MENU_PROFILE_NULL				= SpriteStudioCharaDetailDefine.c_m_bg_info_profile_anime_1_ssa;
			public const int FAVORITE_TOGGLE				= SpriteStudioCharaDetailDefine.c_m_button_favorite_anime_1_ssa;
			public const int FAVORITE_HOME_CHARA_TOGGLE		= SpriteStudioCharaDetailDefine.c_m_button_homechara_anime_1_ssa;
			public const int FAVORITE_PROFILE_CHARA_TOGGLE	= SpriteStudioCharaDetailDefine.c_m_button_mychara_anime_1_ssa;
			public const int PROFILE_VOICE_BUTTON			= SpriteStudioCharaDetailDefine.c_m_button_voice_anime_1_ssa;
			public const int OVERLAP_BOARD					= SpriteStudioCharaDetailDefine.c_m_kizuna_board_anime_1_ssa;
			public const int RARITY							= SpriteStudioCharaDetailDefine.c_m_star_board_anime_1_ssa;
			/// <summary>
			/// POWERUP_NULL and POWERUP_BUTTON point at differently named ssa entries, so go by the
			/// initialiser, not the member name.
			/// </summary>
			public const int POWERUP_NULL					= SpriteStudioCharaDetailDefine.c_m_pop_raidkiller_anime_1_ssa;
			public const int POWERUP_BUTTON					= SpriteStudioCharaDetailDefine.c_m_button_tokko_anime_1_ssa;
		}
	}

	/// <summary>
	/// DB message categories (ResourceDefine.EIndexDBMessage).
	/// </summary>
	public static partial class DBMessageDefine
	{
		public static class ECategory
		{
			/// <summary>
			/// CHARA is the description category; the name text is the separate CHARA_NAME
			/// category.
			/// </summary>
			public const int CHARA			= (int)ResourceDefine.EIndexDBMessage.CHARA_DESCRIPTION;
			public const int CHARA_NAME		= (int)ResourceDefine.EIndexDBMessage.CHARA_NAME;
			public const int CV				= (int)ResourceDefine.EIndexDBMessage.CV;
			public const int ILLUSTRATOR	= (int)ResourceDefine.EIndexDBMessage.ILLUSTRATOR;
			public const int STELLA			= (int)ResourceDefine.EIndexDBMessage.STELLA;
			/// <summary>
			/// SCL_ABI reads the POWERUP category.
			/// </summary>
			public const int SCL_ABI		= (int)ResourceDefine.EIndexDBMessage.POWERUP;
		}
	}

	/// <summary>
	/// Sound numbers of menu parts (ResourceDefine.EIndexSE).
	/// </summary>
	public static partial class PartsDefine
	{
		public static class EPartVoice
		{
			public const int SYS_MOVE_PAGE			= (int)ResourceDefine.EIndexSE.PUSH;
			/// <summary>
			/// Both sounds come from the shared SE table: a page move plays PUSH, and this member
			/// plays DECISION.
			/// </summary>
			public const int SYS_STAR_REVERSAL_1_L	= (int)ResourceDefine.EIndexSE.DECISION;
		}
	}
}
