namespace App.MenuParts.common
{
	/// <summary>
	/// 共通メニューのパーツ表: part numbers (EParts, ETag: the part a text sits on) and animation
	/// numbers of the common menu's animations.
	/// </summary>
	public static class music_filter_btn_07_blue
	{
		public enum ETag
		{
			TAP = 1,
		}
	}

	public static class bonusbox_window_price_03
	{
		public enum EParts
		{
			PANEL = 0,
			LIMIT_01,
		}

		public enum ETag
		{
			TEXT = 2,
			PRICE,
			TIME,
			DEALS,
		}
	}

	public static class bonusbox_window_stone_06
	{
		public enum ETag
		{
			TEXT = 1,
		}
	}

	public static class bonusbox_window_06
	{
		public enum EParts
		{
			TOUCH_AREA = 1,
			SCROLL_BAR,
			SCROLL_TOUCH_AREA,
			DUMMY_02,
			DUMMY_03,
		}
	}

	public static class bonus_box_window_list_06
	{
		public enum EAnimationNo
		{
			ACTIVE = 0,
			FRAME_IN,
			FRAME_OUT,
		}
	}
}
