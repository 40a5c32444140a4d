///[SpriteStudioEventWindowDefine.cs]
///@brief   SSDefineクラス群定義ファイル
///@date    2015-07-09 11:20:14
///



///SSControlでアクセスしやすいよう、グローバル空間に定義
/// button_tap_next_anime_1_ssa
/// messege_window_anime_1_ssa
public class SpriteStudioEventWindowDefine
{
    /// button_tap_next_anime_1_ssaパックのセルマップ番号
    public const int c_m_button_tap_next_anime_1_ssa = 0; /// button_tap_next_anime_1_ssa
    /// messege_window_anime_1_ssaパックのセルマップ番号
    public const int c_m_messege_window_anime_1_ssa = 1; /// messege_window_anime_1_ssa

    ////アニメーションデータパック毎の情報↓↓↓//// 

    /// button_tap_next_anime_1_ssaのデータ群
    public class button_tap_next_anime_1_ssa
    {
        /// button_tap_next_anime_1_ssaパックのパーツ群
        public const int c_m_button_tap_next = 0; /// パーツ

        /// button_tap_next_anime_1_ssaパックのアニメーション情報群
        public const int c_m_push = 0; /// アニメーション
        /// <summary>
        /// Animation numbers count from 0 in a separate series from the part numbers, so c_m_loop
        /// and c_m_button_tap_next can both be picked without clashing.
        /// </summary>
        public const int c_m_loop = 1; /// アニメーション
    }

    /// messege_window_anime_1_ssaのデータ群
    public class messege_window_anime_1_ssa
    {
        /// messege_window_anime_1_ssaパックのパーツ群
        public const int c_m_messege_window = 0; /// パーツ
        /// <summary>
        /// Part numbers run 0 to 5 with no gaps, so a new part inserted mid-list shifts every later
        /// number.
        /// </summary>
        public const int c_m_messege_name = 1; /// パーツ
        public const int c_m_voice_mark = 2; /// パーツ
        public const int c_m_text_chara_name = 3; /// パーツ
        public const int c_m_text_messege = 4; /// パーツ
        /// <summary>
        /// This part shares its name with the part in button_tap_next_anime_1_ssa but is numbered 5
        /// here, not 0, so always qualify it by the pack class.
        /// </summary>
        public const int c_m_button_tap_next = 5; /// パーツ

        /// messege_window_anime_1_ssaパックのアニメーション情報群
        public const int c_m_framein = 0; /// アニメーション
        /// <summary>
        /// c_m_framein and c_m_frameout are 0 and 1 in this pack, in the same order as in
        /// start_talk_anime_1_ssa.
        /// </summary>
        public const int c_m_frameout = 1; /// アニメーション
    }
}
