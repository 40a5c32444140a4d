///[SpriteStudioChallengeBattleDefine.cs]
///@brief   SSDefineクラス群定義ファイル
///@date    2015-07-09 11:20:14
///



///SSControlでアクセスしやすいよう、グローバル空間に定義
/// bg_challenge_anime_1_ssa
/// bg_boss_open_anime_1_ssa
/// bg_boss_close_anime_1_ssa
/// board_damage_anime_1_ssa
/// board_record_anime_1_ssa
/// boss_status_anime_1_ssa
/// boss_zokusei_anime_1_ssa
/// button_BP_anime_1_ssa
/// pop_damage_anime_1_ssa
public class SpriteStudioChallengeBattleDefine
{
    /// bg_challenge_anime_1_ssaパックのセルマップ番号
    public const int c_m_bg_challenge_anime_1_ssa = 0; /// bg_challenge_anime_1_ssa
    /// bg_boss_open_anime_1_ssaパックのセルマップ番号
    public const int c_m_bg_boss_open_anime_1_ssa = 1; /// bg_boss_open_anime_1_ssa
    /// bg_boss_close_anime_1_ssaパックのセルマップ番号
    public const int c_m_bg_boss_close_anime_1_ssa = 2; /// bg_boss_close_anime_1_ssa
    /// board_damage_anime_1_ssaパックのセルマップ番号
    public const int c_m_board_damage_anime_1_ssa = 3; /// board_damage_anime_1_ssa
    /// board_record_anime_1_ssaパックのセルマップ番号
    public const int c_m_board_record_anime_1_ssa = 4; /// board_record_anime_1_ssa
    /// boss_status_anime_1_ssaパックのセルマップ番号
    public const int c_m_boss_status_anime_1_ssa = 5; /// boss_status_anime_1_ssa
    /// boss_zokusei_anime_1_ssaパックのセルマップ番号
    public const int c_m_boss_zokusei_anime_1_ssa = 6; /// boss_zokusei_anime_1_ssa
    /// button_BP_anime_1_ssaパックのセルマップ番号
    public const int c_m_button_BP_anime_1_ssa = 7; /// button_BP_anime_1_ssa
    /// pop_damage_anime_1_ssaパックのセルマップ番号
    public const int c_m_pop_damage_anime_1_ssa = 8; /// pop_damage_anime_1_ssa

    ////アニメーションデータパック毎の情報↓↓↓//// 

    /// bg_challenge_anime_1_ssaのデータ群
    public class bg_challenge_anime_1_ssa
    {
        /// bg_challenge_anime_1_ssaパックのパーツ群
        public const int c_m_bg_challenge = 0; /// パーツ

        /// bg_challenge_anime_1_ssaパックのアニメーション情報群
        public const int c_m_Define000 = 0; /// アニメーション
    }

    /// bg_boss_open_anime_1_ssaのデータ群
    public class bg_boss_open_anime_1_ssa
    {
        /// bg_boss_open_anime_1_ssaパックのパーツ群
        public const int c_m_bg_game = 0; /// パーツ
        /// <summary>
        /// Parts run 0 to 14 with no gaps in the order listed.
        /// </summary>
        public const int c_m_line_upper = 1; /// パーツ
        public const int c_m_line_lower = 2; /// パーツ
        public const int c_m_chara_boss = 3; /// パーツ
        /// <summary>
        /// The layout slot parts here (pop_damage, board_record, boss_status, board_damage) have
        /// their own numbers in this pack, not the pack numbers of the same names at the top.
        /// </summary>
        public const int c_m_pop_damage = 4; /// パーツ
        public const int c_m_board_record = 5; /// パーツ
        public const int c_m_boss_status = 6; /// パーツ
        public const int c_m_board_damage = 7; /// パーツ
        public const int c_m_lower = 8; /// パーツ
        /// <summary>
        /// c_m_button_BPn is part 8 + n, for example c_m_button_BP3 is 11.
        /// </summary>
        public const int c_m_button_BP1 = 9; /// パーツ
        public const int c_m_button_BP2 = 10; /// パーツ
        public const int c_m_button_BP3 = 11; /// パーツ
        /// <summary>
        /// c_m_button_mintn is part 11 + n here, but in bg_boss_close_anime_1_ssa it is part 1 + n.
        /// </summary>
        public const int c_m_button_mint1 = 12; /// パーツ
        public const int c_m_button_mint2 = 13; /// パーツ
        public const int c_m_button_mint3 = 14; /// パーツ

        /// bg_boss_open_anime_1_ssaパックのアニメーション情報群
        public const int c_m_framein = 0; /// アニメーション
        /// <summary>
        /// Animations run 0 to 4 in the order listed.
        /// </summary>
        public const int c_m_damage = 1; /// アニメーション
        public const int c_m_leave = 2; /// アニメーション
        public const int c_m_appear = 3; /// アニメーション
        /// <summary>
        /// c_m_loop at 4 is the last animation number.
        /// </summary>
        public const int c_m_loop = 4; /// アニメーション
    }

    /// bg_boss_close_anime_1_ssaのデータ群
    public class bg_boss_close_anime_1_ssa
    {
        /// bg_boss_close_anime_1_ssaパックのパーツ群
        public const int c_m_lower = 0; /// パーツ
        /// <summary>
        /// c_m_board_record is part 1 here, part 5 in bg_boss_open_anime_1_ssa and part 0 in
        /// board_record_anime_1_ssa, so the pack class must match the pack in use.
        /// </summary>
        public const int c_m_board_record = 1; /// パーツ
        /// <summary>
        /// c_m_button_mintn is part 1 + n in this pack, for example c_m_button_mint3 is 4.
        /// </summary>
        public const int c_m_button_mint1 = 2; /// パーツ
        public const int c_m_button_mint2 = 3; /// パーツ
        public const int c_m_button_mint3 = 4; /// パーツ
        public const int c_m_close_window = 5; /// パーツ
        public const int c_m_close_upper = 6; /// パーツ
        /// <summary>
        /// c_m_close_upper_1 at 7 is a separate part from c_m_close_upper at 6.
        /// </summary>
        public const int c_m_close_upper_1 = 7; /// パーツ
        public const int c_m_close_center = 8; /// パーツ
        public const int c_m_text_close = 9; /// パーツ
        /// <summary>
        /// c_m_text_nextplan at 10 is the last part number.
        /// </summary>
        public const int c_m_text_nextplan = 10; /// パーツ

        /// bg_boss_close_anime_1_ssaパックのアニメーション情報群
        public const int c_m_Define000 = 0; /// アニメーション
    }

    /// board_damage_anime_1_ssaのデータ群
    public class board_damage_anime_1_ssa
    {
        /// board_damage_anime_1_ssaパックのパーツ群
        public const int c_m_board_damage = 0; /// パーツ
        /// <summary>
        /// Parts run 0 to 14 in the order listed.
        /// </summary>
        public const int c_m_bonus = 1; /// パーツ
        public const int c_m_text_upper = 2; /// パーツ
        public const int c_m_text_use_BP = 3; /// パーツ
        /// <summary>
        /// Parts 4 to 7 are the first text row with suffix 1, and parts 10 to 13 are the second
        /// row, c_m_text_dmg2 and c_m_text_dmg_number2 followed by c_m_text_nokori and
        /// c_m_text_time, which have no suffix.
        /// </summary>
        public const int c_m_text_dmg1 = 4; /// パーツ
        public const int c_m_text_dmg_number1 = 5; /// パーツ
        public const int c_m_text_nokori1 = 6; /// パーツ
        public const int c_m_text_time1 = 7; /// パーツ
        public const int c_m_text_lower = 8; /// パーツ
        public const int c_m_text_bonus = 9; /// パーツ
        public const int c_m_text_dmg2 = 10; /// パーツ
        public const int c_m_text_dmg_number2 = 11; /// パーツ
        public const int c_m_text_nokori = 12; /// パーツ
        public const int c_m_text_time = 13; /// パーツ
        /// <summary>
        /// c_m_bonus_1 at 14 is a separate part from c_m_bonus at 1.
        /// </summary>
        public const int c_m_bonus_1 = 14; /// パーツ

        /// board_damage_anime_1_ssaパックのアニメーション情報群
        public const int c_m_normal = 0; /// アニメーション
        /// <summary>
        /// Animations run 0 to 3 in the order listed.
        /// </summary>
        public const int c_m_special00 = 1; /// アニメーション
        public const int c_m_special01 = 2; /// アニメーション
        /// <summary>
        /// c_m_none at 3 is the last animation number.
        /// </summary>
        public const int c_m_none = 3; /// アニメーション
    }

    /// board_record_anime_1_ssaのデータ群
    public class board_record_anime_1_ssa
    {
        /// board_record_anime_1_ssaパックのパーツ群
        public const int c_m_board_record = 0; /// パーツ
        /// <summary>
        /// Parts run 0 to 8 in the order listed.
        /// </summary>
        public const int c_m_text_kikan = 1; /// パーツ
        public const int c_m_text_win = 2; /// パーツ
        public const int c_m_text_win_number = 3; /// パーツ
        public const int c_m_text_rank = 4; /// パーツ
        public const int c_m_text_rank_number = 5; /// パーツ
        public const int c_m_text_next = 6; /// パーツ
        public const int c_m_text_item = 7; /// パーツ
        /// <summary>
        /// c_m_text_emy_number at 8 is the last part number.
        /// </summary>
        public const int c_m_text_emy_number = 8; /// パーツ

        /// board_record_anime_1_ssaパックのアニメーション情報群
        public const int c_m_Define000 = 0; /// アニメーション
    }

    /// boss_status_anime_1_ssaのデータ群
    public class boss_status_anime_1_ssa
    {
        /// boss_status_anime_1_ssaパックのパーツ群
        public const int c_m_status_boss = 0; /// パーツ
        /// <summary>
        /// Parts run 0 to 8 in the order listed.
        /// </summary>
        public const int c_m_hp_bar = 1; /// パーツ
        /// <summary>
        /// c_m_boss_zokusei at 2 and c_m_boss_zokusei_b, _g, _y at 6 to 8 are separate parts, and
        /// these part numbers are not the animation numbers of boss_zokusei_anime_1_ssa.
        /// </summary>
        public const int c_m_boss_zokusei = 2; /// パーツ
        public const int c_m_text_bossLV = 3; /// パーツ
        public const int c_m_text_bossNAME = 4; /// パーツ
        public const int c_m_text_bossHP = 5; /// パーツ
        public const int c_m_boss_zokusei_b = 6; /// パーツ
        public const int c_m_boss_zokusei_g = 7; /// パーツ
        public const int c_m_boss_zokusei_y = 8; /// パーツ

        /// boss_status_anime_1_ssaパックのアニメーション情報群
        public const int c_m_Define000 = 0; /// アニメーション
    }

    /// boss_zokusei_anime_1_ssaのデータ群
    public class boss_zokusei_anime_1_ssa
    {
        /// boss_zokusei_anime_1_ssaパックのパーツ群
        public const int c_m_boss_r = 0; /// パーツ
        /// <summary>
        /// Parts 0 to 3 follow the order r, b, g, y, the same order as the animations red 0 to
        /// yellow 3.
        /// </summary>
        public const int c_m_boss_b = 1; /// パーツ
        public const int c_m_boss_g = 2; /// パーツ
        public const int c_m_boss_y = 3; /// パーツ

        /// boss_zokusei_anime_1_ssaパックのアニメーション情報群
        public const int c_m_red = 0; /// アニメーション
        /// <summary>
        /// Color animations 0 to 3 use the same numbers as red to yellow in frame_face_anime_1_ssa.
        /// </summary>
        public const int c_m_blue = 1; /// アニメーション
        public const int c_m_green = 2; /// アニメーション
        /// <summary>
        /// c_m_yellow at 3 is the last animation number.
        /// </summary>
        public const int c_m_yellow = 3; /// アニメーション
    }

    /// button_BP_anime_1_ssaのデータ群
    public class button_BP_anime_1_ssa
    {
        /// button_BP_anime_1_ssaパックのパーツ群
        public const int c_m_button_BP = 0; /// パーツ
        /// <summary>
        /// Parts run 0 to 2 in the order listed.
        /// </summary>
        public const int c_m_text_BP = 1; /// パーツ
        public const int c_m_text_damage = 2; /// パーツ

        /// button_BP_anime_1_ssaパックのアニメーション情報群
        public const int c_m_push = 0; /// アニメーション
        /// <summary>
        /// c_m_release is 1, after c_m_push at 0.
        /// </summary>
        public const int c_m_release = 1; /// アニメーション
    }

    /// pop_damage_anime_1_ssaのデータ群
    public class pop_damage_anime_1_ssa
    {
        /// pop_damage_anime_1_ssaパックのパーツ群
        public const int c_m_pop_damage = 0; /// パーツ
        /// <summary>
        /// c_m_dmg_number is part 1, after c_m_pop_damage at 0.
        /// </summary>
        public const int c_m_dmg_number = 1; /// パーツ

        /// pop_damage_anime_1_ssaパックのアニメーション情報群
        public const int c_m_move000 = 0; /// アニメーション
        /// <summary>
        /// c_m_move001 is 1, after c_m_move000 at 0.
        /// </summary>
        public const int c_m_move001 = 1; /// アニメーション
    }
}
