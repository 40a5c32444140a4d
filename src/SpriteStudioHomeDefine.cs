/// <summary>
/// Index tables for the home menu. File indices run 0 to 13, and each nested class numbers its
/// parts and then its motions from 0.
/// </summary>
public class SpriteStudioHomeDefine
{
	//セルID
	public const int c_m_button_clock_anime_1_ssa = 0;	//button_clock_anime_1.ssa
	public const int c_m_button_event_anime_1_ssa = 1;	//button_event_anime_1.ssa
	public const int c_m_button_present_anime_1_ssa = 2;	//button_present_anime_1.ssa
	public const int c_m_event_icon_anime_1_ssa = 3;	//event_icon_anime_1.ssa
	public const int c_m_event_list_anime_1_ssa = 4;	//event_list_anime_1.ssa
	public const int c_m_event_scrollbar_anime_1_ssa = 5;	//event_scrollbar_anime_1.ssa
	public const int c_m_icon_number_anime_1_ssa = 6;	//icon_number_anime_1.ssa
	public const int c_m_button_null_anime_1_ssa = 7;	//button_null_anime_1.ssa
	public const int c_m_banner_anime_1_ssa = 8;	//banner_anime_1.ssa
	public const int c_m_banner_null_anime_1_ssa = 9;	//banner_null_anime_1.ssa
	public const int c_m_button_friend_anime_1_ssa = 10;	//button_friend_anime_1.ssa
	public const int c_m_icon_new_s_anime_1_ssa = 11;	//icon_new_s_anime_1.ssa
	public const int c_m_daily_misson_anime_1_ssa = 12;	//daily_misson_anime_1.ssa
	/// <summary>
	/// This is the last file index, so the set holds 14 files.
	/// </summary>
	public const int c_m_button_eventbtl_anime_1_ssa = 13;	//button_eventbtl_anime_1.ssa

	//ゾーン
	public class button_clock_anime_1_ssa
	{
		/// <summary>
		/// One part, then push and release motions at 0 and 1.
		/// </summary>
		public const int c_m_button_clock = 0;	// button_clock
		public const int c_m_push = 0;	// push
		public const int c_m_release = 1;	// release
	}

	public class button_event_anime_1_ssa
	{
		public const int c_m_button_event = 0;	// button_event
		// ReSharper disable once InconsistentNaming
		public const int c_m_icon_new_s = 1;	// icon_new_s
		/// <summary>
		/// Motions restart at 0, so push equals the button part and release equals the icon part.
		/// </summary>
		public const int c_m_push = 0;	// push
		public const int c_m_release = 1;	// release
	}

	public class button_present_anime_1_ssa
	{
		public const int c_m_button_present = 0;	// button_present
		public const int c_m_icon_number = 1;	// icon_number
		public const int c_m_push = 0;	// push
		public const int c_m_release = 1;	// release
	}

	public class event_icon_anime_1_ssa
	{
		/// <summary>
		/// Five parts, then four motions. The unreleased variants are at 2 and 3, after push and
		/// release.
		/// </summary>
		public const int c_m_event_icon = 0;	// event_icon
		public const int c_m_icon_chara = 1;	// icon_chara
		public const int c_m_icon_new_chara = 2;	// icon_new_chara
		public const int c_m_event_name = 3;	// event_name
		public const int c_m_event_day = 4;	// event_day
		public const int c_m_push = 0;	// push
		public const int c_m_release = 1;	// release
		public const int c_m_unreleasepush = 2;	// unreleasepush
		public const int c_m_unreleaserelease = 3;	// unreleaserelease
	}

	public class event_list_anime_1_ssa
	{
		/// <summary>
		/// Six parts. Parts 3 and 4 are named after the event icon and scrollbar files, which are
		/// numbered separately.
		/// </summary>
		public const int c_m_eventlist = 0;	// eventlist
		public const int c_m_event_space = 1;	// event_space
		public const int c_m_scroll_space = 2;	// scroll_space
		public const int c_m_event_icon = 3;	// event_icon
		public const int c_m_event_scrollbar = 4;	// event_scrollbar
		public const int c_m_event_icon_space = 5;	// event_icon_space
		/// <summary>
		/// Three motions: framein 0, frameout 1, loop 2.
		/// </summary>
		public const int c_m_framein = 0;	// framein
		public const int c_m_frameout = 1;	// frameout
		public const int c_m_loop = 2;	// loop
	}

	public class event_scrollbar_anime_1_ssa
	{
		/// <summary>
		/// One part and one motion, both 0.
		/// </summary>
		public const int c_m_scrollbar = 0;	// scrollbar
		// ReSharper disable once InconsistentNaming
		public const int c_m_Define000 = 0;	// Define000
	}

	public class icon_number_anime_1_ssa
	{
		/// <summary>
		/// Four parts, then three motions. Digit0n is at n, for 0 to 2.
		/// </summary>
		public const int c_m_icon_number_l = 0;	// icon_number_l
		public const int c_m_icon_number = 1;	// icon_number
		public const int c_m_icon_number_r = 2;	// icon_number_r
		public const int c_m_text_icon_number = 3;	// text_icon_number
		public const int c_m_digit00 = 0;	// digit00
		public const int c_m_digit01 = 1;	// digit01
		public const int c_m_digit02 = 2;	// digit02
	}

	public class button_null_anime_1_ssa
	{
		/// <summary>
		/// Seven parts, 0 to 6. The button parts are named after the button files, and
		/// button_eventbtl comes after part_2.
		/// </summary>
		public const int c_m_part_1 = 0;	// part_1
		public const int c_m_button_clock = 1;	// button_clock
		public const int c_m_button_event = 2;	// button_event
		public const int c_m_button_present = 3;	// button_present
		public const int c_m_button_friend = 4;	// button_friend
		public const int c_m_part_2 = 5;	// part_2
		public const int c_m_button_eventbtl = 6;	// button_eventbtl
		/// <summary>
		/// Four motions. The banner variants take 2 and 3.
		/// </summary>
		public const int c_m_framein = 0;	// framein
		public const int c_m_frameout = 1;	// frameout
		public const int c_m_framein_banner = 2;	// framein_banner
		public const int c_m_frameout_banner = 3;	// frameout_banner
	}

	public class banner_anime_1_ssa
	{
		/// <summary>
		/// Three parts, then push and release motions.
		/// </summary>
		public const int c_m_banner = 0;	// banner
		public const int c_m_banner_2nd = 1;	// banner_2nd
		public const int c_m_banner_space = 2;	// banner_space
		public const int c_m_push = 0;	// push
		public const int c_m_release = 1;	// release
	}

	public class banner_null_anime_1_ssa
	{
		/// <summary>
		/// One part, then framein and frameout motions.
		/// </summary>
		public const int c_m_banner = 0;	// banner
		public const int c_m_framein = 0;	// framein
		public const int c_m_frameout = 1;	// frameout
	}

	public class button_friend_anime_1_ssa
	{
		/// <summary>
		/// Part 0 here is named button_event, the same name the event button file uses for its part
		/// 0.
		/// </summary>
		public const int c_m_button_event = 0;	// button_event
		// ReSharper disable once InconsistentNaming
		public const int c_m_icon_new_s = 1;	// icon_new_s
		public const int c_m_push = 0;	// push
		public const int c_m_release = 1;	// release
	}

	public class icon_new_s_anime_1_ssa
	{
		/// <summary>
		/// One part and one motion, both 0.
		/// </summary>
		public const int c_m_icon_new_s = 0;	// icon_new_s
		// ReSharper disable once InconsistentNaming
		public const int c_m_Define000 = 0;	// Define000
	}

	public class daily_misson_anime_1_ssa
	{
		/// <summary>
		/// Parts 0 to 13. Kira and kira_1 to kira_6 take 7 to 13, so kira_n is at n+7.
		/// </summary>
		public const int c_m_daily_misson = 0;	// daily_misson
		public const int c_m_text_time = 1;	// text_time
		public const int c_m_text_present = 2;	// text_present
		public const int c_m_text_misson = 3;	// text_misson
		public const int c_m_clear = 4;	// clear
		public const int c_m_clear_1 = 5;	// clear_1
		public const int c_m_daily_effect = 6;	// daily_effect
		public const int c_m_kira = 7;	// kira
		public const int c_m_kira_1 = 8;	// kira_1
		public const int c_m_kira_2 = 9;	// kira_2
		public const int c_m_kira_3 = 10;	// kira_3
		public const int c_m_kira_4 = 11;	// kira_4
		public const int c_m_kira_5 = 12;	// kira_5
		public const int c_m_kira_6 = 13;	// kira_6
		/// <summary>
		/// Three motions. Cleareffect is at 2, after framein and frameout.
		/// </summary>
		public const int c_m_framein = 0;	// framein
		public const int c_m_frameout = 1;	// frameout
		public const int c_m_cleareffect = 2;	// cleareffect
	}

	public class button_eventbtl_anime_1_ssa
	{
		/// <summary>
		/// Three parts, then push, release and loop motions at 0 to 2.
		/// </summary>
		public const int c_m_button_battle = 0;	// button_battle
		// ReSharper disable once InconsistentNaming
		public const int c_m_icon_gentei = 1;	// icon_gentei
		public const int c_m_monster = 2;	// monster
		public const int c_m_push = 0;	// push
		public const int c_m_release = 1;	// release
		public const int c_m_loop = 2;	// loop
	}
}
