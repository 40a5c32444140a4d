/// <summary>
/// Gathers integer constants for 21 .ssa sprite files, with no methods or state. Each nested class
/// is named after one file. It lists that file's CELL indices from 0 upward, and most classes
/// follow them with a second run of names that starts again at 0. Each outer c_m_…_ssa constant
/// gives a file a number from 0 to 20 in declaration order. Because both runs in a class start at
/// 0, one value can belong to two names, so a name's run decides what its number refers to.
/// </summary>
public class SpriteStudioQuestSelectDefine
{
    //SSAを作成順で表記
    /// <summary>bg_anime_1.ssaで定義しているCELL</summary>
    public class bg_anime_1_ssa { public const int c_m_bg = 0; public const int c_m_pink01_upper = 1; public const int c_m_pink01_lower = 2; public const int c_m_button_select_null1 = 3; public const int c_m_button_select_null2 = 4; public const int c_m_button_selecy_null3 = 5; public const int c_m_button_selecy_null4 = 6; public const int c_m_text_info_null = 7; public const int c_m_button_blue_s = 8; public const int c_m_flick_space = 9; public const int c_m_push000 = 0; public const int c_m_release000 = 1; public const int c_m_push001 = 2; public const int c_m_release001 = 3; public const int c_m_push002 = 4; public const int c_m_release002 = 5; public const int c_m_push003 = 6; public const int c_m_release = 7; }
    /// <summary>
    /// 0 for bg_anime_1.ssa. Its class gives cells c_m_bg through c_m_flick_space the values 0 to
    /// 9, then a second run c_m_push000 to c_m_release at 0 to 7, so c_m_bg and c_m_push000 are
    /// both 0.
    /// </summary>
    public const int c_m_bg_anime_1_ssa = 0;
    /// <summary>bg_selectMonth_anime_1.ssaで定義しているCELL</summary>
    public class bg_selectMonth_anime_1_ssa { public const int c_m_bg_selectMonth = 0; public const int c_m_cursor_selectMonth_null = 1; public const int c_m_selectMonth_space = 2; public const int c_m_framein = 0; public const int c_m_frameout = 1; public const int c_m_active = 2; }
    /// <summary>
    /// 1 for bg_selectMonth_anime_1.ssa. Its three cells take 0 to 2 and the run c_m_framein,
    /// c_m_frameout, c_m_active also takes 0 to 2, so c_m_active equals c_m_selectMonth_space.
    /// </summary>
    public const int c_m_bg_selectMonth_anime_1_ssa = 1;
    /// <summary>bg_title_anime_1.ssaで定義しているCELL</summary>
    public class bg_title_anime_1_ssa { public const int c_m_bg_title = 0; public const int c_m_number_month_null = 1; public const int c_m_button_tap_L = 2; public const int c_m_button_tap_R = 3; public const int c_m_status_bg = 4; public const int c_m_button_lime_ss = 5; public const int c_m_button_lime_ss_1 = 6; public const int c_m_button_mint_ss = 7; public const int c_m_pause = 0; public const int c_m_change = 1; }
    /// <summary>
    /// 2 for bg_title_anime_1.ssa. Its cells run 0 to 7, ending at c_m_button_mint_ss, and the
    /// second run holds only c_m_pause = 0 and c_m_change = 1.
    /// </summary>
    public const int c_m_bg_title_anime_1_ssa = 2;
    /// <summary>button_select_anime_1.ssaで定義しているCELL</summary>
    public class button_select_anime_1_ssa { public const int c_m_part_1 = 0; public const int c_m_button_select_bg_null = 1; public const int c_m_icon_genre_null = 2; public const int c_m_icon_needItem_null = 3; public const int c_m_text_1_name_null = 4; public const int c_m_text_2_name_null = 5; public const int c_m_text_1_ap_null = 6; public const int c_m_text_2_ap_null = 7; public const int c_m_text_2_needItem_null = 8; public const int c_m_ap_1_null = 9; public const int c_m_ap_2_null = 10; public const int c_m_icon_new_null = 11; public const int c_m_button_select_waku = 12; public const int c_m_button_select_parts2 = 13; public const int c_m_effect01 = 14; public const int c_m_effect02 = 15; public const int c_m_button_effect = 16; public const int c_m_mainquestdedicate = 0; public const int c_m_mainquest = 1; public const int c_m_subquestdedicate = 2; public const int c_m_subquest = 3; public const int c_m_pushmain00 = 4; public const int c_m_releasemain00 = 5; public const int c_m_pushmain01 = 6; public const int c_m_releasemain01 = 7; public const int c_m_pushsub00 = 8; public const int c_m_releasesub00 = 9; public const int c_m_pushsub01 = 10; public const int c_m_release01 = 11; }
    /// <summary>
    /// 3 for button_select_anime_1.ssa, the largest class here. It has 17 cells at 0 to 16, from
    /// c_m_part_1 to c_m_button_effect, then twelve second-run names at 0 to 11, from
    /// c_m_mainquestdedicate to c_m_release01.
    /// </summary>
    public const int c_m_button_select_anime_1_ssa = 3;
    /// <summary>button_select_bg_parts_anime_1.ssaで定義しているCELL</summary>
    public class button_select_bg_parts_anime_1_ssa { public const int c_m_button_select_bg_0 = 0; public const int c_m_button_select_bg_0_3 = 1; public const int c_m_button_select_bg_0_1 = 2; public const int c_m_button_select_bg_0_1_1 = 3; public const int c_m_button_select_bg_1 = 4; public const int c_m_button_select_bg_0_3_1 = 5; public const int c_m_button_select_bg_0_1_2 = 6; public const int c_m_button_select_bg_0_1_1_2 = 7; public const int c_m_button_select_bg_2 = 8; public const int c_m_button_select_bg_0_3_1_1 = 9; public const int c_m_button_select_bg_0_1_2_1 = 10; public const int c_m_button_select_bg_0_1_1_2_1 = 11; public const int c_m_moyou = 12; public const int c_m_active = 0; public const int c_m_lack = 1; public const int c_m_lock = 2; }
    /// <summary>
    /// 4 for button_select_bg_parts_anime_1.ssa. Its thirteen cells run 0 to 12, ending at
    /// c_m_moyou, and the run c_m_active, c_m_lack, c_m_lock takes 0, 1, 2.
    /// </summary>
    public const int c_m_button_select_bg_parts_anime_1_ssa = 4;
    /// <summary>button_tap_L_anime_1.ssaで定義しているCELL</summary>
    public class button_tap_L_anime_1_ssa { public const int c_m_button_tap_L = 0; public const int c_m_push = 0; public const int c_m_loop = 1; }
    /// <summary>
    /// 5 for button_tap_L_anime_1.ssa. Its only cell and the second-run name c_m_push are both 0,
    /// with c_m_loop at 1.
    /// </summary>
    public const int c_m_button_tap_L_anime_1_ssa = 5;
    /// <summary>button_tap_R_anime_1.ssaで定義しているCELL</summary>
    public class button_tap_R_anime_1_ssa { public const int c_m_button_tap_R = 0; public const int c_m_push = 0; public const int c_m_loop = 1; }
    /// <summary>
    /// 6 for button_tap_R_anime_1.ssa. Its class has the same values as the L class: cell 0,
    /// c_m_push 0, c_m_loop 1.
    /// </summary>
    public const int c_m_button_tap_R_anime_1_ssa = 6;
    /// <summary>cursor_parts_anime_1.ssaで定義しているCELL</summary>
    public class cursor_parts_anime_1_ssa { public const int c_m_cursor = 0; public const int c_m_Define000 = 0; }
    /// <summary>
    /// 7 for cursor_parts_anime_1.ssa. Its single cell c_m_cursor and c_m_Define000 are both 0, and
    /// every class in this file that has c_m_Define000 gives it 0.
    /// </summary>
    public const int c_m_cursor_parts_anime_1_ssa = 7;
    /// <summary>day_anime_1.ssaで定義しているCELL</summary>
    public class day_anime_1_ssa { public const int c_m_part_1 = 0; public const int c_m_day_bg = 1; public const int c_m_day_bgState_null = 2; public const int c_m_number_day_null = 3; public const int c_m_icon_event_null = 4; public const int c_m_icon_dateEvent_in_null = 5; public const int c_m_icon_new_null = 6; public const int c_m_cursor_null = 7; public const int c_m_active = 0; public const int c_m_fadeout = 1; public const int c_m_fadein = 2; }
    /// <summary>
    /// 8 for day_anime_1.ssa. Cells c_m_part_1 to c_m_cursor_null take 0 to 7, and the run
    /// c_m_active, c_m_fadeout, c_m_fadein takes 0 to 2.
    /// </summary>
    public const int c_m_day_anime_1_ssa = 8;
    /// <summary>day_bg_anime_1.ssaで定義しているCELL</summary>
    public class day_bg_anime_1_ssa { public const int c_m_day_bg = 0; public const int c_m_bg_month = 1; public const int c_m_day_null = 2; public const int c_m_star1 = 3; public const int c_m_star2 = 4; public const int c_m_star3 = 5; public const int c_m_Define000 = 0; }
    /// <summary>
    /// 9 for day_bg_anime_1.ssa. It has six cells at 0 to 5, with c_m_star1 to c_m_star3 at 3 to 5.
    /// </summary>
    public const int c_m_day_bg_anime_1_ssa = 9;
    /// <summary>day_bgState_parts_anime_1.ssaで定義しているCELL</summary>
    public class day_bgState_parts_anime_1_ssa { public const int c_m_day_nextMonth = 0; public const int c_m_day_notOpen = 1; public const int c_m_day_new = 2; public const int c_m_notselect = 0; public const int c_m_lock = 1; public const int c_m_unlock = 2; public const int c_m_versionlock = 3; }
    /// <summary>
    /// 10 for day_bgState_parts_anime_1.ssa. It has three cells at 0 to 2 and a four-name run at 0
    /// to 3, so c_m_versionlock = 3 has no cell with the same value.
    /// </summary>
    public const int c_m_day_bgState_parts_anime_1_ssa = 10;
    /// <summary>day_hasen_anime_1.ssaで定義しているCELL</summary>
    public class day_hasen_anime_1_ssa { public const int c_m_day_hasen = 0; public const int c_m_day_hasen2 = 1; public const int c_m_day_hasen_1 = 2; public const int c_m_day_hasen_1_1 = 3; public const int c_m_day_hasen_1_1_1 = 4; public const int c_m_day_hasen_1_1_1_1 = 5; public const int c_m_day_hasen2_1 = 6; public const int c_m_hasen_tate = 7; public const int c_m_day_hasen_2 = 8; public const int c_m_day_hasen_2_1 = 9; public const int c_m_day_hasen_2_1_1 = 10; public const int c_m_day_hasen_2_1_1_1 = 11; public const int c_m_day_hasen_2_1_1_1_1 = 12; public const int c_m_day_hasen_2_1_1_1_1_1 = 13; public const int c_m_Define000 = 0; }
    /// <summary>
    /// 11 for day_hasen_anime_1.ssa. Its fourteen cells take 0 to 13 by declaration order alone,
    /// for example c_m_hasen_tate is 7, between c_m_day_hasen2_1 and c_m_day_hasen_2.
    /// </summary>
    public const int c_m_day_hasen_anime_1_ssa = 11;
    /// <summary>day_kage_anime_1.ssaで定義しているCELL</summary>
    public class day_kage_anime_1_ssa { public const int c_m_day_kage = 0; public const int c_m_text_select_day = 1; public const int c_m_Define000 = 0; }
    /// <summary>
    /// 12 for day_kage_anime_1.ssa. It has two cells, c_m_day_kage = 0 and c_m_text_select_day = 1.
    /// </summary>
    public const int c_m_day_kage_anime_1_ssa = 12;
    /// <summary>icon_genre_parts_anime_1.ssaで定義しているCELL</summary>
    public class icon_genre_parts_anime_1_ssa { public const int c_m_icon_genre_000 = 0; public const int c_m_icon_genre_001 = 1; public const int c_m_icon_genre_002 = 2; public const int c_m_icon_genre_003 = 3; public const int c_m_icon_genre_004 = 4; public const int c_m_icon_genre_005 = 5; public const int c_m_icon_genre_006 = 6; public const int c_m_icon_genre_007 = 7; public const int c_m_icon_genre_008 = 8; public const int c_m_birthday = 0; public const int c_m_userbirthday = 1; public const int c_m_date = 2; public const int c_m_event = 3; public const int c_m_battle = 4; public const int c_m_eventbattle = 5; public const int c_m_rewardbattle = 6; public const int c_m_item = 7; }
    /// <summary>
    /// 13 for icon_genre_parts_anime_1.ssa. Nine cells, c_m_icon_genre_000 to _008, equal their
    /// suffix, 0 to 8, while eight names, c_m_birthday to c_m_item, take 0 to 7.
    /// </summary>
    public const int c_m_icon_genre_parts_anime_1_ssa = 13;
    /// <summary>icon_needItem_parts_anime_1.ssaで定義しているCELL</summary>
    public class icon_needItem_parts_anime_1_ssa { public const int c_m_icon_needItem_0 = 0; public const int c_m_icon_needItem_1 = 1; public const int c_m_icon_needItem_2 = 2; public const int c_m_icon_needItem_3 = 3; public const int c_m_icon_needItem_4 = 4; public const int c_m_icon_needItem_5 = 5; public const int c_m_reward = 0; public const int c_m_unlock = 1; public const int c_m_stone = 2; public const int c_m_coin = 3; }
    /// <summary>
    /// 14 for icon_needItem_parts_anime_1.ssa. Six cells equal their suffix, 0 to 5, and
    /// c_m_reward, c_m_unlock, c_m_stone, c_m_coin take 0 to 3.
    /// </summary>
    public const int c_m_icon_needItem_parts_anime_1_ssa = 14;
    /// <summary>icon_new_parts_anime_1.ssaで定義しているCELL</summary>
    public class icon_new_parts_anime_1_ssa { public const int c_m_icon_new = 0; public const int c_m_loop = 0; }
    /// <summary>
    /// 15 for icon_new_parts_anime_1.ssa. The cell c_m_icon_new and the name c_m_loop are both 0.
    /// </summary>
    public const int c_m_icon_new_parts_anime_1_ssa = 15;
    /// <summary>number_month_parts_anime_1.ssaで定義しているCELL</summary>
    public class number_month_parts_anime_1_ssa { public const int c_m_number_month_01 = 0; public const int c_m_number_month_02 = 1; public const int c_m_number_month_03 = 2; public const int c_m_number_month_04 = 3; public const int c_m_number_month_05 = 4; public const int c_m_number_month_06 = 5; public const int c_m_number_month_07 = 6; public const int c_m_number_month_08 = 7; public const int c_m_number_month_09 = 8; public const int c_m_number_month_10 = 9; public const int c_m_number_month_11 = 10; public const int c_m_number_month_12 = 11; public const int c_m_Define000 = 0; }
    /// <summary>
    /// 16 for number_month_parts_anime_1.ssa. Each cell is its two-digit suffix minus one, for
    /// example c_m_number_month_01 = 0 and c_m_number_month_12 = 11.
    /// </summary>
    public const int c_m_number_month_parts_anime_1_ssa = 16;
    /// <summary>toneDown_anime_1.ssaで定義しているCELL</summary>
    public class toneDown_anime_1_ssa { public const int c_m_toneDown = 0; public const int c_m_framein = 0; public const int c_m_frameout = 1; }
    /// <summary>
    /// 17 for toneDown_anime_1.ssa. It has one cell at 0, then c_m_framein = 0 and c_m_frameout =
    /// 1, the same values the selectMonth class gives these names.
    /// </summary>
    public const int c_m_toneDown_anime_1_ssa = 17;
    /// <summary>cursor_selectMonth_parts_anime_1.ssaで定義しているCELL</summary>
    public class cursor_selectMonth_parts_anime_1_ssa { public const int c_m_cursor_selectMonth_off = 0; public const int c_m_cursor_selectMonth_3 = 1; public const int c_m_cursor_selectMonth_2 = 2; public const int c_m_cursor_selectMonth_3_1 = 3; public const int c_m_cursor_selectMonth_on = 4; public const int c_m_cursor_selectMonth_3_2 = 5; public const int c_m_cursor_selectMonth_2_1 = 6; public const int c_m_cursor_selectMonth_3_1_1 = 7; public const int c_m_Define000 = 0; }
    /// <summary>
    /// 18 for cursor_selectMonth_parts_anime_1.ssa. It has eight cells at 0 to 7 in declaration
    /// order, for example c_m_cursor_selectMonth_off = 0 and c_m_cursor_selectMonth_on = 4.
    /// </summary>
    public const int c_m_cursor_selectMonth_parts_anime_1_ssa = 18;
    /// <summary>button_page_anime_1.ssaで定義しているCELL</summary>
    public class button_page_anime_1_ssa { public const int c_m_button_page = 0; public const int c_m_button_page_select = 1; public const int c_m_notselect = 0; public const int c_m_select = 1; }
    /// <summary>
    /// 19 for button_page_anime_1.ssa. Cells c_m_button_page = 0 and c_m_button_page_select = 1
    /// share their values with c_m_notselect = 0 and c_m_select = 1.
    /// </summary>
    public const int c_m_button_page_anime_1_ssa = 19;
    /// <summary>button_page_null_anime_1.ssaで定義しているCELL</summary>
    public class button_page_null_anime_1_ssa { public const int c_m_page_evev_number = 0; public const int c_m_button_page_1 = 1; public const int c_m_button_page_2 = 2; public const int c_m_button_page_3 = 3; public const int c_m_button_page_4 = 4; public const int c_m_page_odd_number = 5; public const int c_m_button_page_5 = 6; public const int c_m_button_page_6 = 7; public const int c_m_button_page_7 = 8; public const int c_m_button_tap_L_low = 9; public const int c_m_button_tap_R_low = 10; public const int c_m_Define000 = 0; }
    /// <summary>
    /// 20 for button_page_null_anime_1.ssa. Its eleven cells take 0 to 10, and a page cell does not
    /// always equal its page number: c_m_button_page_1 = 1, but c_m_button_page_5 = 6 because
    /// c_m_page_odd_number = 5 comes before it.
    /// </summary>
    public const int c_m_button_page_null_anime_1_ssa = 20;

}
