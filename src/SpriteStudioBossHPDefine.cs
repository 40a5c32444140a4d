///[SpriteStudioBossHPDefine.cs]
///@brief   SSDefineクラス群定義ファイル
///@date    2015-07-09 11:20:14
///



///SSControlでアクセスしやすいよう、グローバル空間に定義
/// bossHP_bar_anime_1_ssa
/// bossHP_gauge_anime_1_ssa
public class SpriteStudioBossHPDefine
{
    /// bossHP_bar_anime_1_ssaパックのセルマップ番号
    public const int c_m_bossHP_bar_anime_1_ssa = 0; /// bossHP_bar_anime_1_ssa
    /// bossHP_gauge_anime_1_ssaパックのセルマップ番号
    public const int c_m_bossHP_gauge_anime_1_ssa = 1; /// bossHP_gauge_anime_1_ssa

    ////アニメーションデータパック毎の情報↓↓↓//// 

    /// bossHP_bar_anime_1_ssaのデータ群
    public class bossHP_bar_anime_1_ssa
    {
        /// bossHP_bar_anime_1_ssaパックのパーツ群
        public const int c_m_bossHP_bar = 0; /// パーツ
        /// <summary>
        /// c_m_HPbar_l_1 at 2 is its own part, separate from c_m_HPbar_l at 1.
        /// </summary>
        public const int c_m_HPbar_l = 1; /// パーツ
        public const int c_m_HPbar_l_1 = 2; /// パーツ
        public const int c_m_HPbar_c = 3; /// パーツ
        /// <summary>
        /// c_m_bossHP_gauge is part 4 here but part 0 in bossHP_gauge_anime_1_ssa, so the pack
        /// class must match the pack in use.
        /// </summary>
        public const int c_m_bossHP_gauge = 4; /// パーツ
        public const int c_m_text_bossHP = 5; /// パーツ

        /// bossHP_bar_anime_1_ssaパックのアニメーション情報群
        public const int c_m_normal = 0; /// アニメーション
        /// <summary>
        /// c_m_blink is 1, after c_m_normal at 0.
        /// </summary>
        public const int c_m_blink = 1; /// アニメーション
    }

    /// bossHP_gauge_anime_1_ssaのデータ群
    public class bossHP_gauge_anime_1_ssa
    {
        /// bossHP_gauge_anime_1_ssaパックのパーツ群
        public const int c_m_bossHP_gauge = 0; /// パーツ

        /// bossHP_gauge_anime_1_ssaパックのアニメーション情報群
        public const int c_m_Define000 = 0; /// アニメーション
    }
}
