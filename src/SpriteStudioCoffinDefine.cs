///[SpriteStudioCoffinDefine.cs]
///@brief   SSDefineクラス群定義ファイル
///@date    2015-07-09 11:20:14
///



///SSControlでアクセスしやすいよう、グローバル空間に定義
/// coffin_anime_1_ssa
public class SpriteStudioCoffinDefine
{
    /// coffin_anime_1_ssaパックのセルマップ番号
    public const int c_m_coffin_anime_1_ssa = 0; /// coffin_anime_1_ssa

    ////アニメーションデータパック毎の情報↓↓↓//// 

    /// coffin_anime_1_ssaのデータ群
    public class coffin_anime_1_ssa
    {
        /// coffin_anime_1_ssaパックのパーツ群
        public const int c_m_footwork = 0; /// パーツ
        /// <summary>
        /// The two parts are numbered 0 and 1.
        /// </summary>
        public const int c_m_in_effect = 1; /// パーツ

        /// coffin_anime_1_ssaパックのアニメーション情報群
        public const int c_m_appear = 0; /// アニメーション
        /// <summary>
        /// c_m_loop follows c_m_appear, numbered 1 after 0.
        /// </summary>
        public const int c_m_loop = 1; /// アニメーション
    }
}
