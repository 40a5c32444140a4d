///[SpriteStudioIntroductionDefine.cs]
///@brief   SSDefineクラス群定義ファイル
///@date    2015-07-09 11:20:14
///



///SSControlでアクセスしやすいよう、グローバル空間に定義
/// start_talk_anime_1_ssa
public class SpriteStudioIntroductionDefine
{
    /// start_talk_anime_1_ssaパックのセルマップ番号
    public const int c_m_start_talk_anime_1_ssa = 0; /// start_talk_anime_1_ssa

    ////アニメーションデータパック毎の情報↓↓↓//// 

    /// start_talk_anime_1_ssaのデータ群
    public class start_talk_anime_1_ssa
    {
        /// start_talk_anime_1_ssaパックのパーツ群
        public const int c_m_charaB_null = 0; /// パーツ
        /// <summary>
        /// Parts run 0 to 5 with no gaps in the order listed.
        /// </summary>
        public const int c_m_start_window = 1; /// パーツ
        public const int c_m_start_window_up = 2; /// パーツ
        public const int c_m_start_window_c = 3; /// パーツ
        public const int c_m_start_window_low = 4; /// パーツ
        /// <summary>
        /// c_m_text_start_talk is the last part, number 5.
        /// </summary>
        public const int c_m_text_start_talk = 5; /// パーツ

        /// start_talk_anime_1_ssaパックのアニメーション情報群
        public const int c_m_framein = 0; /// アニメーション
        /// <summary>
        /// c_m_frameout is 1, right after c_m_framein at 0.
        /// </summary>
        public const int c_m_frameout = 1; /// アニメーション
    }
}
