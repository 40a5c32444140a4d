///[SpriteStudioBoardDefine.cs]
///@brief   SSDefineクラス群定義ファイル
///@date    2015-07-09 11:20:14
///



///SSControlでアクセスしやすいよう、グローバル空間に定義
/// board_base_ssa
/// HP_bar_base_ssa
/// AS_bar_base_ssa
/// HP_gauge_base_ssa
/// HP_gauge_base_ssa001
/// stage_base_ssa
/// board_gray_base_ssa
/// board_eff02_anime_1_ssa
public class SpriteStudioBoardDefine
{
    /// board_base_ssaパックのセルマップ番号
    public const int c_m_board_base_ssa = 0; /// board_base_ssa
    /// HP_bar_base_ssaパックのセルマップ番号
    public const int c_m_HP_bar_base_ssa = 1; /// HP_bar_base_ssa
    /// AS_bar_base_ssaパックのセルマップ番号
    public const int c_m_AS_bar_base_ssa = 2; /// AS_bar_base_ssa
    /// HP_gauge_base_ssaパックのセルマップ番号
    public const int c_m_HP_gauge_base_ssa = 3; /// HP_gauge_base_ssa
    /// HP_gauge_base_ssa001パックのセルマップ番号
    public const int c_m_HP_gauge_base_ssa001 = 4; /// HP_gauge_base_ssa001
    /// stage_base_ssaパックのセルマップ番号
    public const int c_m_stage_base_ssa = 5; /// stage_base_ssa
    /// board_gray_base_ssaパックのセルマップ番号
    public const int c_m_board_gray_base_ssa = 6; /// board_gray_base_ssa
    /// board_eff02_anime_1_ssaパックのセルマップ番号
    public const int c_m_board_eff02_anime_1_ssa = 7; /// board_eff02_anime_1_ssa

    ////アニメーションデータパック毎の情報↓↓↓//// 

    /// board_base_ssaのデータ群
    public class board_base_ssa
    {
        /// board_base_ssaパックのパーツ群
        public const int c_m_board = 0; /// パーツ
        /// <summary>
        /// Part numbers run from 0 to 13 in the order listed, and c_m_board stays 0.
        /// </summary>
        public const int c_m_icon = 1; /// パーツ
        public const int c_m_HP_bar = 2; /// パーツ
        public const int c_m_AS_bar = 3; /// パーツ
        public const int c_m_LV = 4; /// パーツ
        public const int c_m_number = 5; /// パーツ
        public const int c_m_HP_gauge = 6; /// パーツ
        public const int c_m_HP_heal = 7; /// パーツ
        public const int c_m_bonus_effect = 8; /// パーツ
        /// <summary>
        /// c_m_board_2 to c_m_board_6 are numbers 9 to 13, so for board n above 1 the part number
        /// is n + 7, for example board 4 gives 11.
        /// </summary>
        public const int c_m_board_2 = 9; /// パーツ
        public const int c_m_board_3 = 10; /// パーツ
        public const int c_m_board_4 = 11; /// パーツ
        public const int c_m_board_5 = 12; /// パーツ
        public const int c_m_board_6 = 13; /// パーツ

        /// board_base_ssaパックのアニメーション情報群
        public const int c_m_fire = 0; /// アニメーション
        /// <summary>
        /// The six element animations fill numbers 0 to 5 in the order fire, water, wind, earth,
        /// holy, dark.
        /// </summary>
        public const int c_m_water = 1; /// アニメーション
        public const int c_m_wind = 2; /// アニメーション
        public const int c_m_earth = 3; /// アニメーション
        public const int c_m_holy = 4; /// アニメーション
        public const int c_m_dark = 5; /// アニメーション
        /// <summary>
        /// Each blink animation is its plain animation plus 6, for example c_m_fire 0 gives
        /// c_m_blink_fire 6 and c_m_dark 5 gives c_m_blink_dark 11.
        /// </summary>
        public const int c_m_blink_fire = 6; /// アニメーション
        public const int c_m_blink_water = 7; /// アニメーション
        public const int c_m_blink_wind = 8; /// アニメーション
        public const int c_m_blink_earth = 9; /// アニメーション
        public const int c_m_blink_holy = 10; /// アニメーション
        public const int c_m_blink_dark = 11; /// アニメーション
    }

    /// HP_bar_base_ssaのデータ群
    public class HP_bar_base_ssa
    {
        /// HP_bar_base_ssaパックのパーツ群
        public const int c_m_HP_bar = 0; /// パーツ

        /// HP_bar_base_ssaパックのアニメーション情報群
        public const int c_m_default = 0; /// アニメーション
        /// <summary>
        /// c_m_heel is number 1, right after c_m_default at 0.
        /// </summary>
        public const int c_m_heel = 1; /// アニメーション
    }

    /// AS_bar_base_ssaのデータ群
    public class AS_bar_base_ssa
    {
        /// AS_bar_base_ssaパックのパーツ群
        public const int c_m_AS_bar = 0; /// パーツ
        public const int c_m_AS_gauge = 1; /// パーツ
        public const int c_m_AS_button = 2; /// パーツ
        /// <summary>
        /// c_m_AS_button_1 is a separate part, number 3, not an alias of c_m_AS_button at 2.
        /// </summary>
        public const int c_m_AS_button_1 = 3; /// パーツ

        /// AS_bar_base_ssaパックのアニメーション情報群
        public const int c_m_gauge = 0; /// アニメーション
        public const int c_m_change = 1; /// アニメーション
        /// <summary>
        /// Animations run 0 to 2 in the order gauge, change, loop.
        /// </summary>
        public const int c_m_loop = 2; /// アニメーション
    }

    /// HP_gauge_base_ssaのデータ群
    public class HP_gauge_base_ssa
    {
        /// HP_gauge_base_ssaパックのパーツ群
        public const int c_m_HP_gauge = 0; /// パーツ

        /// HP_gauge_base_ssaパックのアニメーション情報群
        public const int c_m_Define000 = 0; /// アニメーション
    }

    /// HP_gauge_base_ssa001のデータ群
    public class HP_gauge_base_ssa001
    {
        /// HP_gauge_base_ssa001パックのパーツ群
        public const int c_m_HP_gauge = 0; /// パーツ

        /// HP_gauge_base_ssa001パックのアニメーション情報群
        public const int c_m_Define000 = 0; /// アニメーション
    }

    /// stage_base_ssaのデータ群
    public class stage_base_ssa
    {
        /// stage_base_ssaパックのパーツ群
        public const int c_m_stage_1 = 0; /// パーツ
        /// <summary>
        /// c_m_stage_n is part number n - 1, for example c_m_stage_4 is 3.
        /// </summary>
        public const int c_m_stage_2 = 1; /// パーツ
        public const int c_m_stage_3 = 2; /// パーツ
        public const int c_m_stage_4 = 3; /// パーツ
        public const int c_m_stage_5 = 4; /// パーツ
        public const int c_m_stage_6 = 5; /// パーツ

        /// stage_base_ssaパックのアニメーション情報群
        public const int c_m_fire = 0; /// アニメーション
        /// <summary>
        /// Animations 0 to 5 keep the same element order as c_m_fire to c_m_dark in board_base_ssa,
        /// so one element number serves both packs.
        /// </summary>
        public const int c_m_water = 1; /// アニメーション
        public const int c_m_wind = 2; /// アニメーション
        public const int c_m_earth = 3; /// アニメーション
        public const int c_m_holy = 4; /// アニメーション
        public const int c_m_dark = 5; /// アニメーション
    }

    /// board_gray_base_ssaのデータ群
    public class board_gray_base_ssa
    {
        /// board_gray_base_ssaパックのパーツ群
        public const int c_m_board_lost = 0; /// パーツ

        /// board_gray_base_ssaパックのアニメーション情報群
        public const int c_m_Define000 = 0; /// アニメーション
    }

    /// board_eff02_anime_1_ssaのデータ群
    public class board_eff02_anime_1_ssa
    {
        /// board_eff02_anime_1_ssaパックのパーツ群
        public const int c_m_eff_skl_jin01 = 0; /// パーツ
        /// <summary>
        /// Parts run 0 to 3 with no gaps.
        /// </summary>
        public const int c_m_eff_skl_jin02 = 1; /// パーツ
        public const int c_m_eff_skl_maru = 2; /// パーツ
        public const int c_m_eff_skl_maru_1 = 3; /// パーツ

        /// board_eff02_anime_1_ssaパックのアニメーション情報群
        public const int c_m_appear = 0; /// アニメーション
        /// <summary>
        /// Animations run in play order: appear 0, loop 1, disappear 2.
        /// </summary>
        public const int c_m_loop = 1; /// アニメーション
        public const int c_m_disappear = 2; /// アニメーション
    }
}
