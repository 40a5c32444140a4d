///[SpriteStudioCutinDefine.cs]
///@brief   SSDefineクラス群定義ファイル
///@date    2015-07-09 11:20:14
///



///SSControlでアクセスしやすいよう、グローバル空間に定義
/// cutin001_anime_1_ssa
public class SpriteStudioCutinDefine
{
    /// cutin001_anime_1_ssaパックのセルマップ番号
    public const int c_m_cutin001_anime_1_ssa = 0; /// cutin001_anime_1_ssa

    ////アニメーションデータパック毎の情報↓↓↓//// 

    /// cutin001_anime_1_ssaのデータ群
    public class cutin001_anime_1_ssa
    {
        /// cutin001_anime_1_ssaパックのパーツ群
        public const int c_m_fukidashi = 0; /// パーツ
        /// <summary>
        /// Parts run 0 to 2 in the order listed.
        /// </summary>
        public const int c_m_text_skill = 1; /// パーツ
        /// <summary>
        /// The only animation in this pack is c_m_Define000, number 0.
        /// </summary>
        public const int c_m_charaB = 2; /// パーツ

        /// cutin001_anime_1_ssaパックのアニメーション情報群
        public const int c_m_Define000 = 0; /// アニメーション
    }
}
