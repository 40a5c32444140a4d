/*
 * Maps six entries to the integers 0 to 5 as constants. For each entry there is a nested class
 * with the matching name that lists its part indices and then a second group that restarts at 0.
 * All members are const int, so the compiler copies their values into callers, and renumbering
 * requires rebuilding every user.
 */
using UnityEngine;


public class SpriteStudioEventResultDefine
{
    // Events
    public const int c_m_bg_result_girl_anime_1_ssa = 0;

    public const int c_m_result_girl_title_anime_1_ssa = 1;

    public const int c_m_result_textbox_anime_1_ssa = 2;

    public const int c_m_event_font_anime_1_ssa = 3;

    public const int c_m_effect_heart_anime_1_ssa = 4;

    public const int c_m_bg_result_girl_up_anime_1_ssa = 5;
    
    
    // Parts each
    public class bg_result_girl_anime_1_ssa
    {
        /// <summary>
        /// The only part and the second group's only value are both 0.
        /// </summary>
        public const int c_m_bg_pink_result = 0;
        public const int c_m_Define000 = 0;
    };

    public class result_girl_title_anime_1_ssa
    {
        /// <summary>
        /// There are sixteen parts, numbered 0 to 15, while the second group holds just c_m_framein
        /// at 0.
        /// </summary>
        public const int c_m_result_girl_info = 0;
        public const int c_m_result_girl_upper = 1;
        public const int c_m_result_lower = 2;
        public const int c_m_result_textbox = 3;
        public const int c_m_button_green = 4;
        public const int c_m_icon_rarity = 5;
        public const int c_m_text_girl_name = 6;
        public const int c_m_text_quest_day = 7;
        public const int c_m_icon_get_love = 8;
        public const int c_m_text_get_love = 9;
        public const int c_m_text_love_number = 10;
        public const int c_m_status_bg = 11;
        public const int c_m_love_board = 12;
        public const int c_m_chara_null = 13;
        public const int c_m_eff_space1 = 14;
        public const int c_m_eff_space2 = 15;

        public const int c_m_framein = 0;
    };

    public class result_textbox_anime_1_ssa
    {
        /// <summary>
        /// There are six parts, numbered 0 to 5. The name c_m_result_textbox is 0 here but 3 in
        /// result_girl_title_anime_1_ssa, so a part name only has meaning within its own class.
        /// </summary>
        public const int c_m_result_textbox = 0;
        public const int c_m_text_box_l = 1;
        public const int c_m_text_box_l_1 = 2;
        public const int c_m_text_box = 3;
        public const int c_m_text_info = 4;
        public const int c_m_next_page = 5;

        public const int c_m_framein = 0;
    };

    public class event_font_anime_1_ssa
    {
        /// <summary>
        /// There are seventeen parts. c_m_event_font through c_m_event_font7 take 0 to 8, and
        /// c_m_effect_2 through _2_7 take 9 to 16. The same suffix therefore gives different values
        /// in each run: c_m_event_font3 is 4, while c_m_effect_2_3 is 12.
        /// </summary>
        public const int c_m_event_font = 0;
        public const int c_m_event_font_1 = 1;
        public const int c_m_event_font1 = 2;
        public const int c_m_event_font2 = 3;
        public const int c_m_event_font3 = 4;
        public const int c_m_event_font4 = 5;
        public const int c_m_event_font5 = 6;
        public const int c_m_event_font6 = 7;
        public const int c_m_event_font7 = 8;
        public const int c_m_effect_2 = 9;
        public const int c_m_effect_2_1 = 10;
        public const int c_m_effect_2_2 = 11;
        public const int c_m_effect_2_3 = 12;
        public const int c_m_effect_2_4 = 13;
        public const int c_m_effect_2_5 = 14;
        public const int c_m_effect_2_6 = 15;
        public const int c_m_effect_2_7 = 16;

        public const int c_m_Define000 = 0;
    };

    public class effect_heart_anime_1_ssa
    {
        /// <summary>
        /// There is one part at 0, and c_m_Define000 shares that value.
        /// </summary>
        public const int c_m_effect_heart = 0;

        public const int c_m_Define000 = 0;
    };

    public class bg_result_girl_up_anime_1_ssa
    {
        public const int c_m_bg_pink_meet = 0;
        public const int c_m_Define000 = 0;
    };

}
