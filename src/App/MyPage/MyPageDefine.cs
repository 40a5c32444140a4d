namespace App.MyPage
{
	/// <summary>
	/// マイページの定義: MessageId indexes the my page scene message file, DBMessageType the DB
	/// message kinds (11 holds the present reasons, loaded by MenuPresent.getReady).
	/// </summary>
	public static class MyPageDefine
	{
		public enum MessageId
		{
			USER_PRESENT_BUTTON = 450,
			USER_PRESENT_CAPACITY,
			USER_PRESENT_TAKE_CONFIRM,
			USER_PRESENT_TAKE_CONFIRM_TITLE,
			USER_PRESENT_TAKE_CONFIRM_ALL,
			USER_PRESENT_TAKE_CONFIRM_COUNT,
			USER_PRESENT_EMPTY,
			USER_PRESENT_HISTORY_EMPTY,
			USER_PRESENT_RESULT_TITLE,
			USER_PRESENT_WARNING,
			USER_PRESENT_DEADLINE,
			USER_PRESENT_EXPIRATION,
			USER_PRESENT_NOT_FOUND,
			USER_PRESENT_NO_PRESENT,
			USER_PRESENT_FREE_CAPACITY,
			USER_PRESENT_TAKE_TIME,
			USER_PRESENT_DELETE_TIME,
		}

		public enum DBMessageType
		{
			PRESENT_TYPE = 11,
		}
	}

	public partial class MenuPresent
	{
		/// <summary>スクロールバーのアニメーション番号 (present_scrollbar_anime_1_ssa), one per tab.</summary>
		private static class Page
		{
			public static class Parts
			{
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
