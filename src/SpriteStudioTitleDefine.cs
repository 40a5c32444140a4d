/// <summary>
/// Gives three .ssa files the numbers 0 to 2 in declaration order. Each file has a nested class
/// with its CELL indices from 0 and a c_m_Define000 of 0.
/// </summary>
public class SpriteStudioTitleDefine
{
    //SSAを作成順で表記
    /// <summary>game_start_anime_1.ssaで定義しているCELL</summary>
    public class game_start_anime_1_ssa { public const int c_m_game_start = 0; public const int c_m_Define000 = 0; }
    /// <summary>
    /// 0 for game_start_anime_1.ssa. Its single cell is 0.
    /// </summary>
    public const int c_m_game_start_anime_1_ssa = 0;
    /// <summary>title_bg_anime_1.ssaで定義しているCELL</summary>
    public class title_bg_anime_1_ssa { public const int c_m_title_bg = 0; public const int c_m_title_logo = 1; public const int c_m_company_name = 2; public const int c_m_text_version = 3; public const int c_m_game_start = 4; public const int c_m_button_mint1 = 5; public const int c_m_button_mint2 = 6; public const int c_m_Define000 = 0; }
    /// <summary>
    /// 1 for title_bg_anime_1.ssa. It has seven cells at 0 to 6, where c_m_game_start is 4, not the
    /// 0 it has in the game_start class.
    /// </summary>
    public const int c_m_title_bg_anime_1_ssa = 1;
    /// <summary>company_logo_anime_1.ssaで定義しているCELL</summary>
    public class company_logo_anime_1_ssa { public const int c_m_teldanor_logo = 0; public const int c_m_Define000 = 0; }
    /// <summary>
    /// 2 for company_logo_anime_1.ssa. Its one cell is 0.
    /// </summary>
    public const int c_m_company_logo_anime_1_ssa = 2;

}
