/// <summary>
/// Holds the same kind of constants for three .ssa files. Each nested class lists its file's CELL
/// indices from 0, and each outer constant gives a file a number from 0 to 2 in declaration order.
/// </summary>
public class SpriteStudioSettingsDefine
{
    //SSAを作成順で表記
    /// <summary>bg_brown_anime_1.ssaで定義しているCELL</summary>
    public class bg_brown_anime_1_ssa { public const int c_m_bg_brown = 0; public const int c_m_Define000 = 0; }
    /// <summary>
    /// 0 for bg_brown_anime_1.ssa. Its one cell and c_m_Define000 are both 0.
    /// </summary>
    public const int c_m_bg_brown_anime_1_ssa = 0;

    /// <summary>bg_setting_anime_1.ssaで定義しているCELL</summary>
    public class bg_setting_anime_1_ssa { public const int c_m_title_setting = 0; public const int c_m_brown_lower = 1; public const int c_m_setting_upper = 2; public const int c_m_setting_center = 3; public const int c_m_setting_lower = 4; public const int c_m_font_BGM = 5; public const int c_m_font_SE = 6; public const int c_m_font_VOICE = 7; public const int c_m_volume_BGM = 8; public const int c_m_volume_SE = 9; public const int c_m_volume_VOICE = 10; public const int c_m_bgm1 = 11; public const int c_m_bgm2 = 12; public const int c_m_bgm3 = 13; public const int c_m_bgm4 = 14; public const int c_m_bgm5 = 15; public const int c_m_se1 = 16; public const int c_m_se2 = 17; public const int c_m_se3 = 18; public const int c_m_se4 = 19; public const int c_m_se5 = 20; public const int c_m_voice1 = 21; public const int c_m_voice2 = 22; public const int c_m_voice3 = 23; public const int c_m_voice4 = 24; public const int c_m_voice5 = 25; public const int c_m_Define000 = 0; }
    /// <summary>
    /// 1 for bg_setting_anime_1.ssa. Its 26 cells run 0 to 25, with the marks in groups of five:
    /// c_m_bgm1 to 5 at 11 to 15, c_m_se1 to 5 at 16 to 20, c_m_voice1 to 5 at 21 to 25.
    /// </summary>
    public const int c_m_bg_setting_anime_1_ssa = 1;

    /// <summary>volome_cursor_anime_1.ssaで定義しているCELL</summary>
    public class volome_cursor_anime_1_ssa { public const int c_m_volume_cursor = 0; public const int c_m_Define000 = 0; }
    /// <summary>
    /// 2 for volome_cursor_anime_1.ssa. Its cell c_m_volume_cursor is 0.
    /// </summary>
    public const int c_m_volome_cursor_anime_1_ssa = 2;
}
