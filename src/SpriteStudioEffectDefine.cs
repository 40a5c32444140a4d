///[SpriteStudioEffectDefine.cs]
///@brief   SSDefineクラス群定義ファイル
///@date    2015-07-09 11:20:14
///



///SSControlでアクセスしやすいよう、グローバル空間に定義
/// kira0001_anime_1_ssa
public class SpriteStudioEffectDefine
{
    /// kira0001_anime_1_ssaパックのセルマップ番号
    public const int c_m_kira0001_anime_1_ssa = 0; /// kira0001_anime_1_ssa

    ////アニメーションデータパック毎の情報↓↓↓//// 

    /// kira0001_anime_1_ssaのデータ群
    public class kira0001_anime_1_ssa
    {
        /// kira0001_anime_1_ssaパックのパーツ群
        public const int c_m_kirakira = 0; /// パーツ
        /// <summary>
        /// The nine kirakira parts run 0 to 8, and c_m_kirakira_n is part number n.
        /// </summary>
        public const int c_m_kirakira_1 = 1; /// パーツ
        public const int c_m_kirakira_2 = 2; /// パーツ
        public const int c_m_kirakira_3 = 3; /// パーツ
        public const int c_m_kirakira_4 = 4; /// パーツ
        public const int c_m_kirakira_5 = 5; /// パーツ
        public const int c_m_kirakira_6 = 6; /// パーツ
        public const int c_m_kirakira_7 = 7; /// パーツ
        /// <summary>
        /// c_m_kirakira_8 at 8 is the highest part number in this pack.
        /// </summary>
        public const int c_m_kirakira_8 = 8; /// パーツ

        /// kira0001_anime_1_ssaパックのアニメーション情報群
        public const int c_m_Define000 = 0; /// アニメーション
    }
}
