///[SpriteStudioMenuDefine.cs]
///@brief   SSDefineクラス群定義ファイル
///@date    2015-07-09 11:20:14
///



///SSControlでアクセスしやすいよう、グローバル空間に定義
/// menu_base_ssa
/// failed_in_ssa
/// succeed_in_ssa
/// popup_Number_ssa
/// combo_number_anime_1_ssa
/// game_null_ssa
/// combo_text_anime_1_ssa
/// reel_space_ssa
/// skill_text_anime_1_ssa
/// coin_effect_anime_1_ssa
/// TimeStop_anime_1_ssa
/// pause_board_anime_1_ssa
/// skl_gauge_anime_1_ssa
/// cursor_face_anime_1_ssa
/// frame_face_anime_1_ssa
/// slide_mark_anime_1_ssa
/// boss_failed_in_ssa
/// boss_succeed_in_ssa
public class SpriteStudioMenuDefine
{
    /// menu_base_ssaパックのセルマップ番号
    public const int c_m_menu_base_ssa = 0; /// menu_base_ssa
    /// failed_in_ssaパックのセルマップ番号
    public const int c_m_failed_in_ssa = 1; /// failed_in_ssa
    /// succeed_in_ssaパックのセルマップ番号
    public const int c_m_succeed_in_ssa = 2; /// succeed_in_ssa
    /// popup_Number_ssaパックのセルマップ番号
    public const int c_m_popup_Number_ssa = 3; /// popup_Number_ssa
    /// combo_number_anime_1_ssaパックのセルマップ番号
    public const int c_m_combo_number_anime_1_ssa = 4; /// combo_number_anime_1_ssa
    /// game_null_ssaパックのセルマップ番号
    public const int c_m_game_null_ssa = 5; /// game_null_ssa
    /// combo_text_anime_1_ssaパックのセルマップ番号
    public const int c_m_combo_text_anime_1_ssa = 6; /// combo_text_anime_1_ssa
    /// reel_space_ssaパックのセルマップ番号
    public const int c_m_reel_space_ssa = 7; /// reel_space_ssa
    /// skill_text_anime_1_ssaパックのセルマップ番号
    public const int c_m_skill_text_anime_1_ssa = 8; /// skill_text_anime_1_ssa
    /// coin_effect_anime_1_ssaパックのセルマップ番号
    public const int c_m_coin_effect_anime_1_ssa = 9; /// coin_effect_anime_1_ssa
    /// TimeStop_anime_1_ssaパックのセルマップ番号
    public const int c_m_TimeStop_anime_1_ssa = 10; /// TimeStop_anime_1_ssa
    /// pause_board_anime_1_ssaパックのセルマップ番号
    public const int c_m_pause_board_anime_1_ssa = 11; /// pause_board_anime_1_ssa
    /// skl_gauge_anime_1_ssaパックのセルマップ番号
    public const int c_m_skl_gauge_anime_1_ssa = 12; /// skl_gauge_anime_1_ssa
    /// cursor_face_anime_1_ssaパックのセルマップ番号
    public const int c_m_cursor_face_anime_1_ssa = 13; /// cursor_face_anime_1_ssa
    /// frame_face_anime_1_ssaパックのセルマップ番号
    public const int c_m_frame_face_anime_1_ssa = 14; /// frame_face_anime_1_ssa
    /// slide_mark_anime_1_ssaパックのセルマップ番号
    public const int c_m_slide_mark_anime_1_ssa = 15; /// slide_mark_anime_1_ssa
    /// boss_failed_in_ssaパックのセルマップ番号
    public const int c_m_boss_failed_in_ssa = 16; /// boss_failed_in_ssa
    /// boss_succeed_in_ssaパックのセルマップ番号
    public const int c_m_boss_succeed_in_ssa = 17; /// boss_succeed_in_ssa

    ////アニメーションデータパック毎の情報↓↓↓//// 

    /// menu_base_ssaのデータ群
    public class menu_base_ssa
    {
        /// menu_base_ssaパックのパーツ群
        public const int c_m_soukan = 0; /// パーツ
        /// <summary>
        /// Parts run from 0 to 13 in the order listed.
        /// </summary>
        public const int c_m_soukan02 = 1; /// パーツ
        public const int c_m_ita = 2; /// パーツ
        public const int c_m_coin = 3; /// パーツ
        public const int c_m_text = 4; /// パーツ
        public const int c_m_game_mark = 5; /// パーツ
        public const int c_m_font_combo = 6; /// パーツ
        /// <summary>
        /// c_m_combo_number is part 7 here but part 0 in combo_number_anime_1_ssa, so the pack
        /// class must match.
        /// </summary>
        public const int c_m_combo_number = 7; /// パーツ
        public const int c_m_combo_text = 8; /// パーツ
        public const int c_m_skill_text = 9; /// パーツ
        /// <summary>
        /// c_m_TimeStop is part 10 here but part 0 in TimeStop_anime_1_ssa.
        /// </summary>
        public const int c_m_TimeStop = 10; /// パーツ
        /// <summary>
        /// c_m_slide_mark is part 11 here but part 0 in slide_mark_anime_1_ssa.
        /// </summary>
        public const int c_m_slide_mark = 11; /// パーツ
        public const int c_m_emy_mark = 12; /// パーツ
        /// <summary>
        /// c_m_emy_number at 13 is the last part number in this pack.
        /// </summary>
        public const int c_m_emy_number = 13; /// パーツ

        /// menu_base_ssaパックのアニメーション情報群
        public const int c_m_loop = 0; /// アニメーション
        /// <summary>
        /// c_m_comboframein is 1 and c_m_comboframeout is 2, both after c_m_loop at 0.
        /// </summary>
        public const int c_m_comboframein = 1; /// アニメーション
        public const int c_m_comboframeout = 2; /// アニメーション
    }

    /// failed_in_ssaのデータ群
    public class failed_in_ssa
    {
        /// failed_in_ssaパックのパーツ群
        public const int c_m_failed = 0; /// パーツ
        /// <summary>
        /// Parts run 0 to 7 in the order listed.
        /// </summary>
        public const int c_m_failed_ge = 1; /// パーツ
        public const int c_m_failed_bar = 2; /// パーツ
        public const int c_m_failed_mu = 3; /// パーツ
        public const int c_m_failed_o = 4; /// パーツ
        /// <summary>
        /// c_m_failed_bar_1 at 5 and c_m_failed_bar_2 at 7 are separate parts from c_m_failed_bar
        /// at 2.
        /// </summary>
        public const int c_m_failed_bar_1 = 5; /// パーツ
        public const int c_m_failed_ba = 6; /// パーツ
        public const int c_m_failed_bar_2 = 7; /// パーツ

        /// failed_in_ssaパックのアニメーション情報群
        public const int c_m_fadein = 0; /// アニメーション
        /// <summary>
        /// Animations are fadein 0, fadeout 1, loop 2, the same numbers as in succeed_in_ssa and
        /// the two boss result packs.
        /// </summary>
        public const int c_m_fadeout = 1; /// アニメーション
        public const int c_m_loop = 2; /// アニメーション
    }

    /// succeed_in_ssaのデータ群
    public class succeed_in_ssa
    {
        /// succeed_in_ssaパックのパーツ群
        public const int c_m_succeed = 0; /// パーツ
        /// <summary>
        /// c_m_succeed_n is part number n for n from 1 to 3.
        /// </summary>
        public const int c_m_succeed_1 = 1; /// パーツ
        public const int c_m_succeed_2 = 2; /// パーツ
        public const int c_m_succeed_3 = 3; /// パーツ
        public const int c_m_succeed_ku = 4; /// パーツ
        public const int c_m_succeed_e = 5; /// パーツ
        public const int c_m_succeed_su = 6; /// パーツ
        public const int c_m_succeed_to = 7; /// パーツ
        public const int c_m_succeed_ku_1 = 8; /// パーツ
        public const int c_m_succeed_ri = 9; /// パーツ
        public const int c_m_succeed_a = 10; /// パーツ
        /// <summary>
        /// The kira parts begin at 11: c_m_kira_n is 11 + n, for example c_m_kira_6 is 17.
        /// </summary>
        public const int c_m_kira = 11; /// パーツ
        public const int c_m_kira_1 = 12; /// パーツ
        public const int c_m_kira_2 = 13; /// パーツ
        public const int c_m_kira_3 = 14; /// パーツ
        public const int c_m_kira_4 = 15; /// パーツ
        public const int c_m_kira_5 = 16; /// パーツ
        public const int c_m_kira_6 = 17; /// パーツ
        /// <summary>
        /// c_m_kira_bn is 17 + n, for example c_m_kira_b5 is 22, the last part.
        /// </summary>
        public const int c_m_kira_b1 = 18; /// パーツ
        public const int c_m_kira_b2 = 19; /// パーツ
        public const int c_m_kira_b3 = 20; /// パーツ
        public const int c_m_kira_b4 = 21; /// パーツ
        public const int c_m_kira_b5 = 22; /// パーツ

        /// succeed_in_ssaパックのアニメーション情報群
        public const int c_m_fadein = 0; /// アニメーション
        /// <summary>
        /// Animation numbers run 0 to 2, the same as in failed_in_ssa.
        /// </summary>
        public const int c_m_fadeout = 1; /// アニメーション
        public const int c_m_loop = 2; /// アニメーション
    }

    /// popup_Number_ssaのデータ群
    public class popup_Number_ssa
    {
        /// popup_Number_ssaパックのパーツ群
        public const int c_m_top = 0; /// パーツ
        /// <summary>
        /// c_m_number is part 1, after c_m_top at 0.
        /// </summary>
        public const int c_m_number = 1; /// パーツ

        /// popup_Number_ssaパックのアニメーション情報群
        public const int c_m_Define000 = 0; /// アニメーション
    }

    /// combo_number_anime_1_ssaのデータ群
    public class combo_number_anime_1_ssa
    {
        /// combo_number_anime_1_ssaパックのパーツ群
        public const int c_m_combo_number = 0; /// パーツ
        /// <summary>
        /// Parts run 0 to 1.
        /// </summary>
        public const int c_m_combo_effect = 1; /// パーツ

        /// combo_number_anime_1_ssaパックのアニメーション情報群
        public const int c_m_countup0 = 0; /// アニメーション
        public const int c_m_countup1 = 1; /// アニメーション
        public const int c_m_countup2 = 2; /// アニメーション
        public const int c_m_countup3 = 3; /// アニメーション
        public const int c_m_countup4 = 4; /// アニメーション
        public const int c_m_countup5 = 5; /// アニメーション
        public const int c_m_countup6 = 6; /// アニメーション
        public const int c_m_countup7 = 7; /// アニメーション
        public const int c_m_countup8 = 8; /// アニメーション
        /// <summary>
        /// Animation numbers stop at 9, so any value outside 0 to 9 has no animation here.
        /// </summary>
        public const int c_m_countup9 = 9; /// アニメーション
    }

    /// game_null_ssaのデータ群
    public class game_null_ssa
    {
        /// game_null_ssaパックのパーツ群
        public const int c_m_charaS_null_1 = 0; /// パーツ
        /// <summary>
        /// c_m_charaS_null_n is part n - 1 for n from 1 to 3.
        /// </summary>
        public const int c_m_charaS_null_2 = 1; /// パーツ
        public const int c_m_charaS_null_3 = 2; /// パーツ
        public const int c_m_substitute_null = 3; /// パーツ
        public const int c_m_frame_null = 4; /// パーツ
        /// <summary>
        /// c_m_enemy_null_n is part n + 4, for example c_m_enemy_null_3 is 7.
        /// </summary>
        public const int c_m_enemy_null_1 = 5; /// パーツ
        public const int c_m_enemy_null_2 = 6; /// パーツ
        public const int c_m_enemy_null_3 = 7; /// パーツ

        /// game_null_ssaパックのアニメーション情報群
        public const int c_m_Define000 = 0; /// アニメーション
    }

    /// combo_text_anime_1_ssaのデータ群
    public class combo_text_anime_1_ssa
    {
        /// combo_text_anime_1_ssaパックのパーツ群
        public const int c_m_nice = 0; /// パーツ
        /// <summary>
        /// Each label is an even part number and its effect part is the next odd number, for
        /// example c_m_great 4 and c_m_great_eff 5.
        /// </summary>
        public const int c_m_nice_eff = 1; /// パーツ
        public const int c_m_good = 2; /// パーツ
        public const int c_m_good_eff = 3; /// パーツ
        public const int c_m_great = 4; /// パーツ
        public const int c_m_great_eff = 5; /// パーツ
        public const int c_m_excellent = 6; /// パーツ
        /// <summary>
        /// c_m_excellent_eff at 7 is the last part number.
        /// </summary>
        public const int c_m_excellent_eff = 7; /// パーツ

        /// combo_text_anime_1_ssaパックのアニメーション情報群
        public const int c_m_niceframein = 0; /// アニメーション
        public const int c_m_niceframeout = 1; /// アニメーション
        public const int c_m_goodframein = 2; /// アニメーション
        public const int c_m_goodframeout = 3; /// アニメーション
        public const int c_m_greatframein = 4; /// アニメーション
        public const int c_m_greatframeout = 5; /// アニメーション
        public const int c_m_excellentframein = 6; /// アニメーション
        /// <summary>
        /// c_m_excellentframeout at 7 is the last animation number.
        /// </summary>
        public const int c_m_excellentframeout = 7; /// アニメーション
    }

    /// reel_space_ssaのデータ群
    public class reel_space_ssa
    {
        /// reel_space_ssaパックのパーツ群
        public const int c_m_body = 0; /// パーツ

        /// reel_space_ssaパックのアニメーション情報群
        public const int c_m_Define000 = 0; /// アニメーション
    }

    /// skill_text_anime_1_ssaのデータ群
    public class skill_text_anime_1_ssa
    {
        /// skill_text_anime_1_ssaパックのパーツ群
        public const int c_m_skl_HP = 0; /// パーツ
        /// <summary>
        /// Parts run 0 to 12, and each part has the same number as the animation listed at the same
        /// position below.
        /// </summary>
        public const int c_m_skl_AllAtk = 1; /// パーツ
        public const int c_m_skl_TimeStop = 2; /// パーツ
        public const int c_m_skl_DmgDown = 3; /// パーツ
        public const int c_m_skl_AtkUp = 4; /// パーツ
        public const int c_m_skl_ChgUp = 5; /// パーツ
        public const int c_m_skl_GaroUp = 6; /// パーツ
        public const int c_m_skl_Drain = 7; /// パーツ
        public const int c_m_skl_Rebirth = 8; /// パーツ
        public const int c_m_skl_KantuShot = 9; /// パーツ
        public const int c_m_skl_StopShot = 10; /// パーツ
        public const int c_m_skl_ReloadUp = 11; /// パーツ
        /// <summary>
        /// c_m_skl_SpArmour at 12 is the last part number.
        /// </summary>
        public const int c_m_skl_SpArmour = 12; /// パーツ

        /// skill_text_anime_1_ssaパックのアニメーション情報群
        public const int c_m_cure = 0; /// アニメーション
        public const int c_m_allattack = 1; /// アニメーション
        public const int c_m_stop = 2; /// アニメーション
        public const int c_m_resist = 3; /// アニメーション
        public const int c_m_enchant = 4; /// アニメーション
        public const int c_m_chargespeed = 5; /// アニメーション
        public const int c_m_coinup = 6; /// アニメーション
        public const int c_m_drain = 7; /// アニメーション
        public const int c_m_revive = 8; /// アニメーション
        public const int c_m_penetration = 9; /// アニメーション
        public const int c_m_hitstop = 10; /// アニメーション
        public const int c_m_reloadup = 11; /// アニメーション
        /// <summary>
        /// c_m_superarmor at 12 is the last animation number.
        /// </summary>
        public const int c_m_superarmor = 12; /// アニメーション
    }

    /// coin_effect_anime_1_ssaのデータ群
    public class coin_effect_anime_1_ssa
    {
        /// coin_effect_anime_1_ssaパックのパーツ群
        public const int c_m_coin_effect = 0; /// パーツ
        /// <summary>
        /// Parts run 0 to 6 in the order listed, which is not kira1, kira2, kira3 order: c_m_kira2
        /// is 6.
        /// </summary>
        public const int c_m_maru = 1; /// パーツ
        public const int c_m_kira1 = 2; /// パーツ
        public const int c_m_kira3 = 3; /// パーツ
        public const int c_m_kira1_1 = 4; /// パーツ
        public const int c_m_kira3_1 = 5; /// パーツ
        /// <summary>
        /// c_m_kira2 at 6 is the last part number.
        /// </summary>
        public const int c_m_kira2 = 6; /// パーツ

        /// coin_effect_anime_1_ssaパックのアニメーション情報群
        public const int c_m_Define000 = 0; /// アニメーション
    }

    /// TimeStop_anime_1_ssaのデータ群
    public class TimeStop_anime_1_ssa
    {
        /// TimeStop_anime_1_ssaパックのパーツ群
        public const int c_m_TimeStop = 0; /// パーツ
        /// <summary>
        /// Parts run 0 to 4 in the order listed.
        /// </summary>
        public const int c_m_timer = 1; /// パーツ
        public const int c_m_hari = 2; /// パーツ
        public const int c_m_timer_1 = 3; /// パーツ
        /// <summary>
        /// c_m_hari_1 at 4 is a separate part from c_m_hari at 2.
        /// </summary>
        public const int c_m_hari_1 = 4; /// パーツ

        /// TimeStop_anime_1_ssaパックのアニメーション情報群
        public const int c_m_framein = 0; /// アニメーション
        public const int c_m_frameout = 1; /// アニメーション
        /// <summary>
        /// c_m_countdown is 2, after c_m_framein 0 and c_m_frameout 1.
        /// </summary>
        public const int c_m_countdown = 2; /// アニメーション
    }

    /// pause_board_anime_1_ssaのデータ群
    public class pause_board_anime_1_ssa
    {
        /// pause_board_anime_1_ssaパックのパーツ群
        public const int c_m_pause_board = 0; /// パーツ
        /// <summary>
        /// Parts run 0 to 23 with no gaps in the order listed.
        /// </summary>
        public const int c_m_pause_l = 1; /// パーツ
        public const int c_m_pause = 2; /// パーツ
        public const int c_m_pause_r = 3; /// パーツ
        public const int c_m_skl_speed = 4; /// パーツ
        public const int c_m_skl_gauge = 5; /// パーツ
        public const int c_m_skill_name = 6; /// パーツ
        public const int c_m_skill_content = 7; /// パーツ
        public const int c_m_skill_level = 8; /// パーツ
        public const int c_m_text_pause1 = 9; /// パーツ
        public const int c_m_text_pause2 = 10; /// パーツ
        public const int c_m_button_red = 11; /// パーツ
        /// <summary>
        /// c_m_frame_facen is part 11 + n for n from 1 to 5, for example c_m_frame_face3 is 14.
        /// </summary>
        public const int c_m_frame_face1 = 12; /// パーツ
        public const int c_m_frame_face2 = 13; /// パーツ
        public const int c_m_frame_face3 = 14; /// パーツ
        public const int c_m_frame_face4 = 15; /// パーツ
        public const int c_m_frame_face5 = 16; /// パーツ
        public const int c_m_cursor_face = 17; /// パーツ
        /// <summary>
        /// c_m_tap_spacen is part 17 + n for n from 1 to 5, for example c_m_tap_space1 is 18.
        /// </summary>
        public const int c_m_tap_space1 = 18; /// パーツ
        public const int c_m_tap_space2 = 19; /// パーツ
        public const int c_m_tap_space3 = 20; /// パーツ
        public const int c_m_tap_space4 = 21; /// パーツ
        public const int c_m_tap_space5 = 22; /// パーツ
        /// <summary>
        /// c_m_menu_button at 23 is the last part number.
        /// </summary>
        public const int c_m_menu_button = 23; /// パーツ

        /// pause_board_anime_1_ssaパックのアニメーション情報群
        public const int c_m_framein = 0; /// アニメーション
        /// <summary>
        /// c_m_frameout is 1, after c_m_framein at 0.
        /// </summary>
        public const int c_m_frameout = 1; /// アニメーション
    }

    /// skl_gauge_anime_1_ssaのデータ群
    public class skl_gauge_anime_1_ssa
    {
        /// skl_gauge_anime_1_ssaパックのパーツ群
        public const int c_m_skl_gauge = 0; /// パーツ
        /// <summary>
        /// c_m_skl_speed_on is part 1 and c_m_skl_speed_on_n is part n + 1, for example
        /// c_m_skl_speed_on_5 is 6.
        /// </summary>
        public const int c_m_skl_speed_on = 1; /// パーツ
        public const int c_m_skl_speed_on_1 = 2; /// パーツ
        public const int c_m_skl_speed_on_2 = 3; /// パーツ
        public const int c_m_skl_speed_on_3 = 4; /// パーツ
        public const int c_m_skl_speed_on_4 = 5; /// パーツ
        /// <summary>
        /// c_m_skl_speed_on_5 at 6 is the last part number.
        /// </summary>
        public const int c_m_skl_speed_on_5 = 6; /// パーツ

        /// skl_gauge_anime_1_ssaパックのアニメーション情報群
        public const int c_m_Define000 = 0; /// アニメーション
    }

    /// cursor_face_anime_1_ssaのデータ群
    public class cursor_face_anime_1_ssa
    {
        /// cursor_face_anime_1_ssaパックのパーツ群
        public const int c_m_cursor_face = 0; /// パーツ
        /// <summary>
        /// Parts run 0 to 2 in the order listed.
        /// </summary>
        public const int c_m_cursor_face_up = 1; /// パーツ
        public const int c_m_cursor_face_low = 2; /// パーツ

        /// cursor_face_anime_1_ssaパックのアニメーション情報群
        public const int c_m_Define000 = 0; /// アニメーション
    }

    /// frame_face_anime_1_ssaのデータ群
    public class frame_face_anime_1_ssa
    {
        /// frame_face_anime_1_ssaパックのパーツ群
        public const int c_m_frame_face = 0; /// パーツ
        /// <summary>
        /// Parts run 0 to 2 in the order listed.
        /// </summary>
        public const int c_m_BattleIcon = 1; /// パーツ
        public const int c_m_tap_space = 2; /// パーツ

        /// frame_face_anime_1_ssaパックのアニメーション情報群
        public const int c_m_red = 0; /// アニメーション
        /// <summary>
        /// Color animations run 0 to 4 in the order red, blue, green, yellow, purple.
        /// </summary>
        public const int c_m_blue = 1; /// アニメーション
        public const int c_m_green = 2; /// アニメーション
        public const int c_m_yellow = 3; /// アニメーション
        /// <summary>
        /// c_m_purple at 4 has no matching animation in boss_zokusei_anime_1_ssa, which stops at
        /// c_m_yellow 3.
        /// </summary>
        public const int c_m_purple = 4; /// アニメーション
    }

    /// slide_mark_anime_1_ssaのデータ群
    public class slide_mark_anime_1_ssa
    {
        /// slide_mark_anime_1_ssaパックのパーツ群
        public const int c_m_slide_mark = 0; /// パーツ
        /// <summary>
        /// c_m_slide_mark_L is 1 and c_m_slide_mark_R is 2, after the base part at 0.
        /// </summary>
        public const int c_m_slide_mark_L = 1; /// パーツ
        public const int c_m_slide_mark_R = 2; /// パーツ

        /// slide_mark_anime_1_ssaパックのアニメーション情報群
        public const int c_m_Define000 = 0; /// アニメーション
    }

    /// boss_failed_in_ssaのデータ群
    public class boss_failed_in_ssa
    {
        /// boss_failed_in_ssaパックのパーツ群
        public const int c_m_boss_failed = 0; /// パーツ
        /// <summary>
        /// Parts run 0 to 8 in the order listed.
        /// </summary>
        public const int c_m_failed_fu = 1; /// パーツ
        public const int c_m_failed_u = 2; /// パーツ
        public const int c_m_failed_i = 3; /// パーツ
        public const int c_m_failed_n = 4; /// パーツ
        public const int c_m_failed_si = 5; /// パーツ
        public const int c_m_failed_tu = 6; /// パーツ
        public const int c_m_failed_pa = 7; /// パーツ
        /// <summary>
        /// c_m_failed_i_1 at 8 is a separate part from c_m_failed_i at 3.
        /// </summary>
        public const int c_m_failed_i_1 = 8; /// パーツ

        /// boss_failed_in_ssaパックのアニメーション情報群
        public const int c_m_fadein = 0; /// アニメーション
        /// <summary>
        /// The animation numbers are the same as in failed_in_ssa, so play code can switch packs
        /// without changing them.
        /// </summary>
        public const int c_m_fadeout = 1; /// アニメーション
        public const int c_m_loop = 2; /// アニメーション
    }

    /// boss_succeed_in_ssaのデータ群
    public class boss_succeed_in_ssa
    {
        /// boss_succeed_in_ssaパックのパーツ群
        public const int c_m_boss_succeed = 0; /// パーツ
        /// <summary>
        /// Parts run 0 to 23, one more in total than succeed_in_ssa, so the shared names have
        /// different numbers here.
        /// </summary>
        public const int c_m_succeed_fu = 1; /// パーツ
        public const int c_m_succeed_u = 2; /// パーツ
        public const int c_m_succeed_i = 3; /// パーツ
        public const int c_m_succeed_n = 4; /// パーツ
        public const int c_m_succeed_se = 5; /// パーツ
        public const int c_m_succeed_i_1 = 6; /// パーツ
        public const int c_m_succeed_ko = 7; /// パーツ
        public const int c_m_succeed_u_1 = 8; /// パーツ
        /// <summary>
        /// c_m_succeed_n is part 8 + n here, for example c_m_succeed_1 is 9, but in succeed_in_ssa
        /// it is part n.
        /// </summary>
        public const int c_m_succeed_1 = 9; /// パーツ
        public const int c_m_succeed_2 = 10; /// パーツ
        public const int c_m_succeed_3 = 11; /// パーツ
        /// <summary>
        /// c_m_kira_n is 12 + n here, one more than in succeed_in_ssa, for example c_m_kira_6 is 18
        /// here and 17 there.
        /// </summary>
        public const int c_m_kira = 12; /// パーツ
        public const int c_m_kira_1 = 13; /// パーツ
        public const int c_m_kira_2 = 14; /// パーツ
        public const int c_m_kira_3 = 15; /// パーツ
        public const int c_m_kira_4 = 16; /// パーツ
        public const int c_m_kira_5 = 17; /// パーツ
        public const int c_m_kira_6 = 18; /// パーツ
        /// <summary>
        /// c_m_kira_bn is 18 + n, for example c_m_kira_b5 is 23, the last part.
        /// </summary>
        public const int c_m_kira_b1 = 19; /// パーツ
        public const int c_m_kira_b2 = 20; /// パーツ
        public const int c_m_kira_b3 = 21; /// パーツ
        public const int c_m_kira_b4 = 22; /// パーツ
        public const int c_m_kira_b5 = 23; /// パーツ

        /// boss_succeed_in_ssaパックのアニメーション情報群
        public const int c_m_fadein = 0; /// アニメーション
        /// <summary>
        /// The animation numbers are the same as in succeed_in_ssa.
        /// </summary>
        public const int c_m_fadeout = 1; /// アニメーション
        public const int c_m_loop = 2; /// アニメーション
    }
}
