///[SpriteStudioFrameDefine.cs]
///@brief   SSDefineクラス群定義ファイル
///@date    2015-07-09 11:20:14
///



///SSControlでアクセスしやすいよう、グローバル空間に定義
/// frame_root_ssa
public class SpriteStudioFrameDefine
{
    /// frame_root_ssaパックのセルマップ番号
    public const int c_m_frame_root_ssa = 0; /// frame_root_ssa

    ////アニメーションデータパック毎の情報↓↓↓//// 

    /// frame_root_ssaのデータ群
    public class frame_root_ssa
    {
        /// frame_root_ssaパックのパーツ群
        public const int c_m_body = 0; /// パーツ

        /// frame_root_ssaパックのアニメーション情報群
        public const int c_m_Define000 = 0; /// アニメーション
    }
}
