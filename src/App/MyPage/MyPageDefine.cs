/*
 * Casts message and DB message enum values into the ids the my page scene uses, and names the
 * animation numbers of the present list's scroll bar. Each MessageId member equals its EMypage
 * source, so it can be cast to int and back without a table. The four tab animations come from a
 * SpriteStudio define and may not be consecutive, so tab n maps to CONTENT_n only by name, not as
 * CONTENT_0 + n.
 */
namespace App.MyPage
{
	/// <summary>
	/// マイページの定義: MessageId indexes the my page scene message file, DBMessageType the DB
	/// message kinds (PRESENT holds the present reasons, loaded by MenuPresent.getReady).
	/// </summary>
	public static class MyPageDefine
	{
		/// <summary>
		/// The members follow PRESENT000 to PRESENT016 in order, but their values are whatever
		/// EMypage assigns.
		/// </summary>
		public enum MessageId
		{
			USER_PRESENT_BUTTON = (int)MessageDefine.EMypage.PRESENT000,
			USER_PRESENT_CAPACITY = (int)MessageDefine.EMypage.PRESENT001,
			USER_PRESENT_TAKE_CONFIRM = (int)MessageDefine.EMypage.PRESENT002,
			USER_PRESENT_TAKE_CONFIRM_TITLE = (int)MessageDefine.EMypage.PRESENT003,
			USER_PRESENT_TAKE_CONFIRM_ALL = (int)MessageDefine.EMypage.PRESENT004,
			USER_PRESENT_TAKE_CONFIRM_COUNT = (int)MessageDefine.EMypage.PRESENT005,
			USER_PRESENT_EMPTY = (int)MessageDefine.EMypage.PRESENT006,
			USER_PRESENT_HISTORY_EMPTY = (int)MessageDefine.EMypage.PRESENT007,
			USER_PRESENT_RESULT_TITLE = (int)MessageDefine.EMypage.PRESENT008,
			USER_PRESENT_WARNING = (int)MessageDefine.EMypage.PRESENT009,
			USER_PRESENT_DEADLINE = (int)MessageDefine.EMypage.PRESENT010,
			USER_PRESENT_EXPIRATION = (int)MessageDefine.EMypage.PRESENT011,
			USER_PRESENT_NOT_FOUND = (int)MessageDefine.EMypage.PRESENT012,
			USER_PRESENT_NO_PRESENT = (int)MessageDefine.EMypage.PRESENT013,
			USER_PRESENT_FREE_CAPACITY = (int)MessageDefine.EMypage.PRESENT014,
			USER_PRESENT_TAKE_TIME = (int)MessageDefine.EMypage.PRESENT015,
			USER_PRESENT_DELETE_TIME = (int)MessageDefine.EMypage.PRESENT016,
		}

		public enum DBMessageType
		{
			/// <summary>
			/// The single member is the EIndexDBMessage slot of the present reasons, cast to int.
			/// </summary>
			PRESENT_TYPE = (int)ResourceDefine.EIndexDBMessage.PRESENT,
		}
	}

	public partial class MenuPresent
	{
		/// <summary>スクロールバーのアニメーション番号 (present_scrollbar_anime_1_ssa), one per tab.</summary>
		private static class Page
		{
			public static class Parts
			{
				/// <summary>
				/// The tabs, in member order, are all, item, chara and history.
				/// </summary>
				public enum EAnimation
				{
					CONTENT_0 = SpriteStudioPresentDefine.present_scrollbar_anime_1_ssa.c_m_all,
					CONTENT_1 = SpriteStudioPresentDefine.present_scrollbar_anime_1_ssa.c_m_item,
					CONTENT_2 = SpriteStudioPresentDefine.present_scrollbar_anime_1_ssa.c_m_chara,
					CONTENT_3 = SpriteStudioPresentDefine.present_scrollbar_anime_1_ssa.c_m_history,
				}
			}
		}
	}
}
