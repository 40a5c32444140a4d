/*
 * Maps three entries to the integers 0 to 2 as constants. For each entry there is a nested class
 * with the matching name that holds its part indices and then a second group that restarts at 0.
 * All members are const int and are copied into callers at compile time.
 */
using UnityEngine;


public class SpriteStudioFriendRequestDefine
{
    // Events
    public const int c_m_bg_brown_anime_1_ssa = 0;

    public const int c_m_bg_request_anime_1_ssa = 1;

    public const int c_m_icon_friend_anime_1_ssa = 2;
    
    
    // Parts each
    public class bg_brown_anime_1_ssa
    {
        public const int c_m_bg_brown = 0;
        public const int c_m_Define000 = 0;
    };

    public class bg_request_anime_1_ssa
    {
        /// <summary>
        /// There are ten parts, numbered 0 to 9.
        /// </summary>
        public const int c_m_title_request = 0;
        public const int c_m_request_textbox = 1;
        public const int c_m_textbox_l = 2;
        public const int c_m_textbox_c = 3;
        public const int c_m_textbox_r = 4;
        public const int c_m_text_request = 5;
        public const int c_m_icon_friend = 6;
        public const int c_m_button_green = 7;
        public const int c_m_button_red = 8;
        public const int c_m_button_green_1 = 9;

        public const int c_m_Define000 = 0;
    };

    public class icon_friend_anime_1_ssa
    {
        /// <summary>
        /// These part names and values, 0 to 12, match icon_friend_anime_1_ssa in the
        /// friend-information constants name for name. The second group here is only c_m_loop at 0.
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

        public const int c_m_loop = 0;
    };

}
