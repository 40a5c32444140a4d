/*
 * Maps fourteen entries to the integers 0 to 13 as compile-time constants. For each entry there is
 * a nested class with the same name minus the c_m_ prefix. Each nested class lists the entry's
 * part indices and then a second group of values that starts again at 0, so the two groups in a
 * class overlap. Nothing is computed or stored at run time. Because every member is const int, the
 * C# compiler copies the literal value into each caller, so changing a value means rebuilding
 * everything that reads it.
 */
using UnityEngine;


public class SpriteStudioEventQuestDefine
{
    // Events
    public const int c_m_bg_yellow_anime_1_ssa = 0;

    public const int c_m_bg_eventquest_anime_1_ssa = 1;

    public const int c_m_quest_banner_anime_1_ssa = 2;

    public const int c_m_quest_scrollbar_anime_1_ssa = 3;

    public const int c_m_tab_battle_anime_1_ssa = 4;

    public const int c_m_button_battle_anime_1_ssa = 5;

    public const int c_m_button_battle_bg_anime_1_ssa = 6;

    public const int c_m_button_page_anime_1_ssa = 7;

    public const int c_m_button_tap_L_anime_1_ssa = 8;

    public const int c_m_button_tap_R_anime_1_ssa = 9;

    public const int c_m_icon_genre_parts_anime_1_ssa = 10;

    public const int c_m_icon_needItem_parts_anime_1_ssa = 11;

    public const int c_m_icon_new_anime_1_ssa = 12;

    /// <summary>
    /// This is the last entry, index 13, and its parts are listed in bg_eventquest2_anime_1_ssa at
    /// the end of this class.
    /// </summary>
    public const int c_m_bg_eventquest2_anime_1_ssa = 13;
    
    
    // Parts each
    public class bg_yellow_anime_1_ssa
    {
        /// <summary>
        /// There are eight parts, numbered 0 to 7. The group that begins at c_m_Define000 reuses 0,
        /// so a bare value doesn't show which group it came from.
        /// </summary>
        public const int c_m_bg = 0;
        public const int c_m_quest_banner_1 = 1;
        public const int c_m_quest_banner_2 = 2;
        public const int c_m_button_mint_1 = 3;
        public const int c_m_button_mint_2 = 4;
        public const int c_m_quest_scrollbar = 5;
        public const int c_m_scrollbar_space = 6;
        public const int c_m_flick_space = 7;

        /// <summary>
        /// This value equals c_m_bg, so one switch can't use both as case labels, because C#
        /// rejects duplicate case values.
        /// </summary>
        public const int c_m_Define000 = 0;
    };

    public class bg_eventquest_anime_1_ssa
    {
        public const int c_m_bg_upper = 0;
        public const int c_m_status_bg = 1;
        public const int c_m_flick_space = 2;

        public const int c_m_Define000 = 0;
    };

    public class quest_banner_anime_1_ssa
    {
        /// <summary>
        /// There are five parts, numbered 0 to 4.
        /// </summary>
        public const int c_m_battle_waku = 0;
        public const int c_m_quest_banner = 1;
        public const int c_m_text_time = 2;
        public const int c_m_text_time2 = 3;
        public const int c_m_button_mint = 4;

        /// <summary>
        /// The second group has three values, 0 to 2, which coincide with part indices
        /// c_m_battle_waku through c_m_text_time.
        /// </summary>
        public const int c_m_loop = 0;
        public const int c_m_framein = 1;
        public const int c_m_frameout = 2;
    };

    public class quest_scrollbar_anime_1_ssa
    {
        public const int c_m_scrollbar = 0;

        public const int c_m_Define000 = 0;
    };

    public class tab_battle_anime_1_ssa
    {
        /// <summary>
        /// There are twenty-four parts, numbered 0 to 23, which is the longest part list in this
        /// class.
        /// </summary>
        public const int c_m_tab_battle = 0;
        public const int c_m_tab_bg = 1;
        public const int c_m_tab_eventbattle = 2;
        public const int c_m_chara_waku = 3;
        public const int c_m_chara_icon = 4;
        public const int c_m_button_blue = 5;
        public const int c_m_button_battle_1 = 6;
        public const int c_m_button_battle_2 = 7;
        public const int c_m_button_battle_3 = 8;
        public const int c_m_button_battle_4 = 9;
        public const int c_m_button_red_s = 10;
        /// <summary>
        /// Index 11 comes before c_m_button_page_1 to _4 (12 to 15), and c_m_page_odd_number at 16
        /// comes before _5 to _7 (17 to 19). Page buttons are therefore not one contiguous run:
        /// c_m_button_page_1 + 4 is 16, which is c_m_page_odd_number, while c_m_button_page_5 is
        /// 17.
        /// </summary>
        public const int c_m_page_evev_number = 11;
        public const int c_m_button_page_1 = 12;
        public const int c_m_button_page_2 = 13;
        public const int c_m_button_page_3 = 14;
        public const int c_m_button_page_4 = 15;
        public const int c_m_page_odd_number = 16;
        public const int c_m_button_page_5 = 17;
        public const int c_m_button_page_6 = 18;
        public const int c_m_button_page_7 = 19;
        /// <summary>
        /// The last four parts, numbered 20 to 23, follow the seventh page button.
        /// </summary>
        public const int c_m_button_tap_L_low = 20;
        public const int c_m_button_tap_R_low = 21;
        public const int c_m_flick_space = 22;
        public const int c_m_tap_space = 23;

        /// <summary>
        /// This second group holds three values, 0 to 2, and is numbered independently of the parts
        /// above.
        /// </summary>
        public const int c_m_framein = 0;
        public const int c_m_frameout = 1;
        public const int c_m_idle = 2;
    };

    public class button_battle_anime_1_ssa
    {
        /// <summary>
        /// There are sixteen parts, numbered 0 to 15.
        /// </summary>
        public const int c_m_button_btl_waku = 0;
        public const int c_m_button_btl_parts = 1;
        public const int c_m_effect01 = 2;
        public const int c_m_effect02 = 3;
        public const int c_m_button_effect = 4;
        public const int c_m_button_battle_bg = 5;
        public const int c_m_icon_genre = 6;
        /// <summary>
        /// c_m_icon_needItem_1 and _2 (7 and 8) match by suffix with c_m_text_needItem_1 and _2 (14
        /// and 15), which sit 7 higher.
        /// </summary>
        public const int c_m_icon_needItem_1 = 7;
        public const int c_m_icon_needItem_2 = 8;
        public const int c_m_icon_new = 9;
        public const int c_m_text_battle = 10;
        public const int c_m_text_ap = 11;
        public const int c_m_text_ap_number = 12;
        public const int c_m_text_battle_name = 13;
        public const int c_m_text_needItem_1 = 14;
        public const int c_m_text_needItem_2 = 15;

        /// <summary>
        /// The second group has three values, 0 to 2.
        /// </summary>
        public const int c_m_loop = 0;
        public const int c_m_push = 1;
        public const int c_m_release = 2;
    };

    public class button_battle_bg_anime_1_ssa
    {
        /// <summary>
        /// There are twelve parts in three runs of four: c_m_button_btl_bg1 at 0, bg2 at 4 and bg3
        /// at 8, each followed by three more parts.
        /// </summary>
        public const int c_m_button_btl_bg1 = 0;
        public const int c_m_button_btl_bg01 = 1;
        public const int c_m_button_btl_bg01_1 = 2;
        public const int c_m_button_btl_bg02 = 3;
        public const int c_m_button_btl_bg2 = 4;
        public const int c_m_button_btl_bg11 = 5;
        public const int c_m_button_btl_bg11_1 = 6;
        public const int c_m_button_btl_bg12 = 7;
        public const int c_m_button_btl_bg3 = 8;
        public const int c_m_button_btl_bg21 = 9;
        public const int c_m_button_btl_bg21_1 = 10;
        public const int c_m_button_btl_bg22 = 11;

        /// <summary>
        /// The second group has only two values, 0 and 1.
        /// </summary>
        public const int c_m_active = 0;
        public const int c_m_lack = 1;
    };

    public class button_page_anime_1_ssa
    {
        public const int c_m_button_page = 0;
        public const int c_m_button_page_select = 1;

        public const int c_m_idle = 0;
        public const int c_m_active = 1;
    };

    public class button_tap_L_anime_1_ssa
    {
        /// <summary>
        /// This layout matches button_tap_R_anime_1_ssa value for value: one part at 0, then
        /// c_m_tap at 0 and c_m_loop at 1.
        /// </summary>
        public const int c_m_button_tap_L = 0;

        public const int c_m_tap = 0;
        public const int c_m_loop = 1;
    };

    public class button_tap_R_anime_1_ssa
    {
        public const int c_m_button_tap_R = 0;

        public const int c_m_tap = 0;
        public const int c_m_loop = 1;
    };

    public class icon_genre_parts_anime_1_ssa
    {
        /// <summary>
        /// There are nine parts, and each numeric suffix equals its value: 000 is 0 and 008 is 8.
        /// </summary>
        public const int c_m_icon_genre_000 = 0;
        public const int c_m_icon_genre_001 = 1;
        public const int c_m_icon_genre_002 = 2;
        public const int c_m_icon_genre_003 = 3;
        public const int c_m_icon_genre_004 = 4;
        public const int c_m_icon_genre_005 = 5;
        public const int c_m_icon_genre_006 = 6;
        public const int c_m_icon_genre_007 = 7;
        public const int c_m_icon_genre_008 = 8;

        public const int c_m_Define000 = 0;
    };

    public class icon_needItem_parts_anime_1_ssa
    {
        /// <summary>
        /// There are four parts, and each suffix equals its value, 0 to 3.
        /// </summary>
        public const int c_m_icon_needItem_0 = 0;
        public const int c_m_icon_needItem_1 = 1;
        public const int c_m_icon_needItem_2 = 2;
        public const int c_m_icon_needItem_3 = 3;

        /// <summary>
        /// The second group has two values, 0 and 1, which overlap the first two parts.
        /// </summary>
        public const int c_m_reward = 0;
        public const int c_m_unlock = 1;
    };

    public class icon_new_anime_1_ssa
    {
        public const int c_m_icon_new = 0;

        public const int c_m_Define000 = 0;
    };

    public class bg_eventquest2_anime_1_ssa
    {
        /// <summary>
        /// There are two parts, 0 and 1, for the entry numbered 13 in the outer list.
        /// </summary>
        public const int c_m_bg_lower = 0;
        public const int c_m_flick_space = 1;

        public const int c_m_Define000 = 0;
    };

}
