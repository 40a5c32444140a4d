/*
 * Maps two entries, 0 and 1, to nested classes of part indices. Each class has the same second
 * group: c_m_intro at 0, c_m_result at 1 and c_m_loop at 2. All members are const int and are
 * copied into callers at compile time.
 */
using UnityEngine;


public class SpriteStudioGachaEffectBgNormalDefine
{
    // Events
    public const int c_m_gacha_bg01_anime_1_ssa = 0;

    public const int c_m_gacha_parts01_anime_1_ssa = 1;
    
    
    // Parts each
    public class gacha_bg01_anime_1_ssa
    {
        /// <summary>
        /// There are eleven parts, numbered 0 to 10.
        /// </summary>
        public const int c_m_bg = 0;
        public const int c_m_bg_1 = 1;
        public const int c_m_bg_2 = 2;
        public const int c_m_bg_effect = 3;
        public const int c_m_line = 4;
        public const int c_m_square = 5;
        public const int c_m_square_1 = 6;
        public const int c_m_square_2 = 7;
        public const int c_m_square_3 = 8;
        public const int c_m_magic = 9;
        public const int c_m_magic_eff = 10;

        public const int c_m_intro = 0;
        public const int c_m_result = 1;
        public const int c_m_loop = 2;
    };

    public class gacha_parts01_anime_1_ssa
    {
        /// <summary>
        /// There are five parts, numbered 0 to 4, and the second group repeats the three values of
        /// gacha_bg01_anime_1_ssa.
        /// </summary>
        public const int c_m_castle = 0;
        public const int c_m_text_skip = 1;
        public const int c_m_tap_space = 2;
        public const int c_m_text_info = 3;
        public const int c_m_white = 4;

        public const int c_m_intro = 0;
        public const int c_m_result = 1;
        public const int c_m_loop = 2;
    };

}
