/// <summary>
/// Holds CELL indices and file numbers for five .ssa files. Each nested class counts its cells from
/// 0, and the outer constants give the files the numbers 0 to 4 in declaration order. The window
/// class also has a second run of nine names that starts again at 0 beside its cells.
/// </summary>
public class SpriteStudioTutorialDefine
{
    //SSAを作成順で表記
    /// <summary>window_tutorial_anime_1.ssaで定義しているCELL</summary>
    public class window_tutorial_anime_1_ssa { public const int c_m_window_tutorial = 0; public const int c_m_window_upper = 1; public const int c_m_text_title = 2; public const int c_m_window_center = 3; public const int c_m_text_null = 4; public const int c_m_text_null2 = 5; public const int c_m_battle1 = 6; public const int c_m_battle2_1 = 7; public const int c_m_battle2_2 = 8; public const int c_m_battle3_1 = 9; public const int c_m_battle3_2 = 10; public const int c_m_window_lower = 11; public const int c_m_button_green = 12; public const int c_m_risa = 13; public const int c_m_icon_info = 14; public const int c_m_framein = 0; public const int c_m_frameout = 1; public const int c_m_battleframein00 = 2; public const int c_m_battleframeout00 = 3; public const int c_m_battleframein01 = 4; public const int c_m_battleframeout01 = 5; public const int c_m_battleframein02 = 6; public const int c_m_battleframeout02 = 7; public const int c_m_eventframein = 8; }
    /// <summary>
    /// 0 for window_tutorial_anime_1.ssa. Its fifteen cells take 0 to 14. The run c_m_framein to
    /// c_m_eventframein takes 0 to 8, with the battle in and out names for 00 to 02 at 2 to 7.
    /// </summary>
    public const int c_m_window_tutorial_anime_1_ssa = 0;
    /// <summary>risa_anime_1.ssaで定義しているCELL</summary>
    public class risa_anime_1_ssa { public const int c_m_risa = 0; public const int c_m_hand = 1; public const int c_m_weapon = 2; public const int c_m_outer = 3; public const int c_m_Define000 = 0; }
    /// <summary>
    /// 1 for risa_anime_1.ssa. It has four cells at 0 to 3, and c_m_risa is 0 here but 13 as a cell
    /// of the window class.
    /// </summary>
    public const int c_m_risa_anime_1_ssa = 1;
    /// <summary>yubi_battle_anime_1.ssaで定義しているCELL</summary>
    public class yubi_battle_anime_1_ssa { public const int c_m_yajirusi = 0; public const int c_m_yubi1 = 1; public const int c_m_Define000 = 0; }
    /// <summary>
    /// 2 for yubi_battle_anime_1.ssa. Its cells are c_m_yajirusi = 0 and c_m_yubi1 = 1.
    /// </summary>
    public const int c_m_yubi_battle_anime_1_ssa = 2;
    /// <summary>yubi_cursor_anime_1.ssaで定義しているCELL</summary>
    public class yubi_cursor_anime_1_ssa { public const int c_m_yubi_cursor = 0; public const int c_m_Define000 = 0; }
    /// <summary>
    /// 3 for yubi_cursor_anime_1.ssa. Its one cell is 0.
    /// </summary>
    public const int c_m_yubi_cursor_anime_1_ssa = 3;
    /// <summary>yubi_null_anime_1.ssaで定義しているCELL</summary>
    public class yubi_null_anime_1_ssa { public const int c_m_yubi_quest = 0; public const int c_m_yubi_4_1 = 1; public const int c_m_yubi_battle = 2; public const int c_m_yubi_start = 3; public const int c_m_yubi_event = 4; public const int c_m_Define000 = 0; }
    /// <summary>
    /// 4 for yubi_null_anime_1.ssa, the last file. Its five cells take 0 to 4, from c_m_yubi_quest
    /// to c_m_yubi_event.
    /// </summary>
    public const int c_m_yubi_null_anime_1_ssa = 4;

}
