/*
 * Maps fifteen entries to the integers 0 to 14 as constants. For each entry there is a nested
 * class with the same name minus the c_m_ prefix. Each nested class gives part indices from 0 and
 * then a second group that also starts at 0. Several part names appear in more than one class with
 * different values, so a value has to be read together with the class it came from. All members
 * are const int and are copied into callers at compile time.
 */
using UnityEngine;


public class SpriteStudioFriendInfomationDefine
{
    // Events
    public const int c_m_bg_user_anime_1_ssa = 0;

    public const int c_m_bg_tab_base_anime_1_ssa = 1;

    public const int c_m_bg_friend_anime_1_ssa = 2;

    public const int c_m_bg_accept_anime_1_ssa = 3;

    public const int c_m_bg_search_anime_1_ssa = 4;

    public const int c_m_send_accept_anime_1_ssa = 5;

    public const int c_m_send_request_anime_1_ssa = 6;

    public const int c_m_send_stop_anime_1_ssa = 7;

    public const int c_m_send_reset_anime_1_ssa = 8;

    public const int c_m_switch_window_s_anime_1_ssa = 9;

    public const int c_m_switch_cursor_anime_1_ssa = 10;

    public const int c_m_icon_friend_anime_1_ssa = 11;

    public const int c_m_bg_brown_lower_anime_1_ssa = 12;

    public const int c_m_button_edit_anime_1_ssa = 13;

    public const int c_m_bg_sinsei_anime_1_ssa = 14;
    
    
    // Parts each
    public class bg_user_anime_1_ssa
    {
        /// <summary>
        /// There are twelve parts, numbered 0 to 11. c_m_button_edit is 1 here but 0 in
        /// button_edit_anime_1_ssa.
        /// </summary>
        public const int c_m_brown_upper = 0;
        public const int c_m_button_edit = 1;
        public const int c_m_icon_chara = 2;
        public const int c_m_text_user_level = 3;
        public const int c_m_text_user_name = 4;
        public const int c_m_text_user_id = 5;
        public const int c_m_text_user_login = 6;
        public const int c_m_text_user_greeting = 7;
        public const int c_m_text_user_hp = 8;
        public const int c_m_text_user_atk = 9;
        public const int c_m_text_user_sk = 10;
        public const int c_m_tap_space = 11;

        public const int c_m_Define000 = 0;
    };

    public class bg_tab_base_anime_1_ssa
    {
        /// <summary>
        /// The parts and the second group line up one for one: c_m_tab_friend_bg and c_m_friend are
        /// both 0, the accept pair is 1, and the search pair is 2.
        /// </summary>
        public const int c_m_tab_friend_bg = 0;
        public const int c_m_tab_accept_bg = 1;
        public const int c_m_tab_search_bg = 2;

        public const int c_m_friend = 0;
        public const int c_m_accept = 1;
        public const int c_m_search = 2;
    };

    public class bg_friend_anime_1_ssa
    {
        /// <summary>
        /// There are eight parts, numbered 0 to 7, and the second group has only c_m_loop at 0.
        /// </summary>
        public const int c_m_tab_friend_line = 0;
        public const int c_m_tab_friend = 1;
        public const int c_m_button_mint = 2;
        public const int c_m_text_people = 3;
        public const int c_m_icon_friend_1 = 4;
        public const int c_m_icon_friend_2 = 5;
        public const int c_m_flick_space = 6;
        public const int c_m_tap_space = 7;

        public const int c_m_loop = 0;
    };

    public class bg_accept_anime_1_ssa
    {
        /// <summary>
        /// There are eight parts, numbered 0 to 7, with the same count as bg_friend_anime_1_ssa.
        /// </summary>
        public const int c_m_tab_accept_line = 0;
        public const int c_m_tab_accept_left = 1;
        public const int c_m_tab_accept = 2;
        public const int c_m_text_wait = 3;
        public const int c_m_icon_friend_1 = 4;
        public const int c_m_icon_friend_2 = 5;
        public const int c_m_flick_space = 6;
        public const int c_m_tap_space = 7;

        public const int c_m_loop = 0;
    };

    public class bg_search_anime_1_ssa
    {
        /// <summary>
        /// There are thirteen parts, numbered 0 to 12. c_m_tap_space is 11 here, while in
        /// bg_friend_anime_1_ssa it is 7.
        /// </summary>
        public const int c_m_tab_search_line = 0;
        public const int c_m_tab_search_left = 1;
        public const int c_m_tab_search = 2;
        public const int c_m_id_box = 3;
        public const int c_m_id_box_l = 4;
        public const int c_m_id_box_r = 5;
        public const int c_m_id_box_c = 6;
        public const int c_m_text_id_number = 7;
        public const int c_m_text_search = 8;
        public const int c_m_button_orange = 9;
        public const int c_m_icon_friend_id = 10;
        public const int c_m_tap_space = 11;
        public const int c_m_ID_space = 12;

        public const int c_m_loop = 0;
    };

    public class send_accept_anime_1_ssa
    {
        /// <summary>
        /// The four send classes share one shape: a single part at 0, then c_m_push at 0 and
        /// c_m_release at 1.
        /// </summary>
        public const int c_m_send_accept = 0;

        public const int c_m_push = 0;
        public const int c_m_release = 1;
    };

    public class send_request_anime_1_ssa
    {
        public const int c_m_send_request = 0;

        public const int c_m_push = 0;
        public const int c_m_release = 1;
    };

    public class send_stop_anime_1_ssa
    {
        public const int c_m_send_stop = 0;

        public const int c_m_push = 0;
        public const int c_m_release = 1;
    };

    public class send_reset_anime_1_ssa
    {
        public const int c_m_send_reset = 0;

        public const int c_m_push = 0;
        public const int c_m_release = 1;
    };

    public class switch_window_s_anime_1_ssa
    {
        /// <summary>
        /// There are sixteen parts. After the first four (0 to 3) come six pairs, where
        /// c_m_switch_parts_n is 2n+2 and c_m_text_switch_n is 2n+3. For n = 3 this gives 8 and 9.
        /// </summary>
        public const int c_m_switch_window_s = 0;
        public const int c_m_switch_window_l = 1;
        public const int c_m_switch_window_r = 2;
        public const int c_m_switch_window_c = 3;
        public const int c_m_switch_parts_1 = 4;
        public const int c_m_text_switch_1 = 5;
        public const int c_m_switch_parts_2 = 6;
        public const int c_m_text_switch_2 = 7;
        public const int c_m_switch_parts_3 = 8;
        public const int c_m_text_switch_3 = 9;
        public const int c_m_switch_parts_4 = 10;
        public const int c_m_text_switch_4 = 11;
        public const int c_m_switch_parts_5 = 12;
        public const int c_m_text_switch_5 = 13;
        public const int c_m_switch_parts_6 = 14;
        public const int c_m_text_switch_6 = 15;

        /// <summary>
        /// The second group has two values, 0 and 1.
        /// </summary>
        public const int c_m_framein = 0;
        public const int c_m_frameout = 1;
    };

    public class switch_cursor_anime_1_ssa
    {
        public const int c_m_switch_cursor = 0;

        public const int c_m_Define000 = 0;
    };

    public class icon_friend_anime_1_ssa
    {
        /// <summary>
        /// There are thirteen parts, numbered 0 to 12.
        /// </summary>
        public const int c_m_icon_friend = 0;
        public const int c_m_icon_guest = 1;
        public const int c_m_face_icon = 2;
        public const int c_m_send_button = 3;
        public const int c_m_icon_chara = 4;
        public const int c_m_text_friend_level = 5;
        public const int c_m_text_friend_name = 6;
        public const int c_m_text_friend_id = 7;
        public const int c_m_text_friend_login = 8;
        public const int c_m_text_friend_greeting = 9;
        public const int c_m_text_friend_hp = 10;
        public const int c_m_text_friend_atk = 11;
        public const int c_m_text_friend_sk = 12;

        /// <summary>
        /// The second group has six values, 0 to 5: c_m_friend and c_m_guest come first, then the
        /// friend in/out pair at 2 and 3, then the guest pair at 4 and 5.
        /// </summary>
        public const int c_m_friend = 0;
        public const int c_m_guest = 1;
        public const int c_m_friendframein = 2;
        public const int c_m_friendframeout = 3;
        public const int c_m_guestframein = 4;
        public const int c_m_guestframeout = 5;
    };

    public class bg_brown_lower_anime_1_ssa
    {
        /// <summary>
        /// c_m_icon_friend_1 and _2 are 1 and 2 here, but 4 and 5 in bg_friend_anime_1_ssa.
        /// </summary>
        public const int c_m_brown_lower = 0;
        public const int c_m_icon_friend_1 = 1;
        public const int c_m_icon_friend_2 = 2;
        public const int c_m_flick_space = 3;

        public const int c_m_Define000 = 0;
    };

    public class button_edit_anime_1_ssa
    {
        /// <summary>
        /// There is one part at 0, then c_m_push at 0 and c_m_release at 1, the same shape as the
        /// send classes.
        /// </summary>
        public const int c_m_button_edit = 0;

        public const int c_m_push = 0;
        public const int c_m_release = 1;
    };

    public class bg_sinsei_anime_1_ssa
    {
        /// <summary>
        /// There are nine parts, numbered 0 to 8. This class has the same names as
        /// bg_friend_anime_1_ssa plus an extra part at 1, so from c_m_button_mint onward every
        /// shared name is one higher: c_m_button_mint is 3 here and 2 there.
        /// </summary>
        public const int c_m_tab_friend_line = 0;
        public const int c_m_tab_sinsei_left = 1;
        public const int c_m_tab_sinsei = 2;
        public const int c_m_button_mint = 3;
        public const int c_m_text_people = 4;
        public const int c_m_icon_friend_1 = 5;
        public const int c_m_icon_friend_2 = 6;
        public const int c_m_flick_space = 7;
        public const int c_m_tap_space = 8;

        public const int c_m_loop = 0;
    };

}
