///[SpriteStudioLoadDefine.cs]
///@brief   SSDefineクラス群定義ファイル
///@date    2015-07-09 11:20:14
///



///SSControlでアクセスしやすいよう、グローバル空間に定義
/// load_mark_anime_1_ssa
public class SpriteStudioLoadDefine
{
    /// load_mark_anime_1_ssaパックのセルマップ番号
    public const int c_m_load_mark_anime_1_ssa = 0; /// load_mark_anime_1_ssa

    ////アニメーションデータパック毎の情報↓↓↓//// 

    /// load_mark_anime_1_ssaのデータ群
    public class load_mark_anime_1_ssa
    {
        /// load_mark_anime_1_ssaパックのパーツ群
        public const int c_m_load_mark = 0; /// パーツ

        /// load_mark_anime_1_ssaパックのアニメーション情報群
        public const int c_m_loop = 0; /// アニメーション
    }
}
