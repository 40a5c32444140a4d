/// <summary>
/// Index tables for the draw-effect screen. The top-level constants number the animation files in
/// this set, 0 to 13. Each nested class, named after one file, numbers that file's parts and then
/// its motions.
/// </summary>
public class SpriteStudioGachaEffectDefine
{
	//セルID
	public const int c_m_gacha_1ren_anime_1_ssa = 0;	//gacha_1ren_anime_1.ssa
	/// <summary>
	/// File indices are consecutive from 0. Inserting a file shifts every later index, so all of
	/// them must be renumbered together.
	/// </summary>
	public const int c_m_gacha_6ren_anime_1_ssa = 1;	//gacha_6ren_anime_1.ssa
	public const int c_m_magic_HN_anime_1_ssa = 2;	//magic_HN_anime_1.ssa
	public const int c_m_magic_R_anime_1_ssa = 3;	//magic_R_anime_1.ssa
	public const int c_m_magic_SR_anime_1_ssa = 4;	//magic_SR_anime_1.ssa
	public const int c_m_magic_UR_anime_1_ssa = 5;	//magic_UR_anime_1.ssa
	public const int c_m_magic_XR_anime_1_ssa = 6;	//magic_XR_anime_1.ssa
	public const int c_m_shootingstar_N_anime_1_ssa = 7;	//shootingstar_N_anime_1.ssa
	public const int c_m_shootingstar_HN_anime_1_ssa = 8;	//shootingstar_HN_anime_1.ssa
	public const int c_m_shootingstar_R_anime_1_ssa = 9;	//shootingstar_R_anime_1.ssa
	public const int c_m_shootingstar_SR_anime_1_ssa = 10;	//shootingstar_SR_anime_1.ssa
	public const int c_m_shootingstar_UR_anime_1_ssa = 11;	//shootingstar_UR_anime_1.ssa
	public const int c_m_shootingstar_XR_anime_1_ssa = 12;	//shootingstar_XR_anime_1.ssa
	/// <summary>
	/// This is the last file index, so the set holds 14 files.
	/// </summary>
	public const int c_m_gacha_effect_anime_1_ssa = 13;	//gacha_effect_anime_1.ssa

	//ゾーン
	public class gacha_1ren_anime_1_ssa
	{
		/// <summary>
		/// Part indices and motion indices share one class and both start at 0. The same number
		/// means different things depending on whether it picks a part or a motion.
		/// </summary>
		public const int c_m_1ren = 0;	// 1ren
		public const int c_m_shootingstar = 1;	// shootingstar
		public const int c_m_magic = 2;	// magic
		public const int c_m_kekka = 3;	// kekka
		// ReSharper disable once InconsistentNaming
		public const int c_m_intro = 0;	// intro
		public const int c_m_result = 1;	// result
		/// <summary>
		/// Three motions, 0 to 2.
		/// </summary>
		public const int c_m_loop = 2;	// loop
	}

	public class gacha_6ren_anime_1_ssa
	{
		/// <summary>
		/// Part indices run 0 to 25. Parts 1 to 18 come in groups of three per draw slot (gacha,
		/// shootingstar, magic), then six kekka parts, then window.
		/// </summary>
		public const int c_m_6ren = 0;	// 6ren
		/// <summary>
		/// Slot n (1 to 6) has its gacha part at 3n-2, its shootingstar part at 3n-1 and its magic
		/// part at 3n. For example, slot 4 gives 10, 11 and 12.
		/// </summary>
		public const int c_m_gacha_1 = 1;	// gacha_1
		public const int c_m_shootingstar_1 = 2;	// shootingstar_1
		public const int c_m_magic_1 = 3;	// magic_1
		public const int c_m_gacha_2 = 4;	// gacha_2
		public const int c_m_shootingstar_2 = 5;	// shootingstar_2
		public const int c_m_magic_2 = 6;	// magic_2
		public const int c_m_gacha_3 = 7;	// gacha_3
		public const int c_m_shootingstar_3 = 8;	// shootingstar_3
		/// <summary>
		/// This slot's third part is named magic_parts_3, unlike magic_n in the other slots. Code
		/// that builds names from the slot number will not find it.
		/// </summary>
		public const int c_m_magic_parts_3 = 9;	// magic_parts_3
		public const int c_m_gacha_4 = 10;	// gacha_4
		public const int c_m_shootingstar_4 = 11;	// shootingstar_4
		public const int c_m_magic_4 = 12;	// magic_4
		public const int c_m_gacha_5 = 13;	// gacha_5
		public const int c_m_shootingstar_5 = 14;	// shootingstar_5
		public const int c_m_magic_5 = 15;	// magic_5
		public const int c_m_gacha_6 = 16;	// gacha_6
		public const int c_m_shootingstar_6 = 17;	// shootingstar_6
		public const int c_m_magic_6 = 18;	// magic_6
		/// <summary>
		/// The kekka part for slot n is at 18+n, so slot 1 is 19 and slot 6 is 24.
		/// </summary>
		public const int c_m_kekka_1 = 19;	// kekka_1
		public const int c_m_kekka_2 = 20;	// kekka_2
		public const int c_m_kekka_3 = 21;	// kekka_3
		public const int c_m_kekka_4 = 22;	// kekka_4
		public const int c_m_kekka_5 = 23;	// kekka_5
		public const int c_m_kekka_6 = 24;	// kekka_6
		public const int c_m_window = 25;	// window
		// ReSharper disable once InconsistentNaming
		public const int c_m_intro = 0;	// intro
		public const int c_m_result = 1;	// result
		public const int c_m_loop = 2;	// loop
	}

	public class magic_HN_anime_1_ssa
	{
		/// <summary>
		/// Part 0 is named after the file's rank suffix. The other nine parts have the same names
		/// and indices in all five magic files, so one index picks the same part in any of them.
		/// </summary>
		public const int c_m_magic_HN = 0;	// magic_HN
		public const int c_m_magic_parts1 = 1;	// magic_parts1
		public const int c_m_magic_parts2 = 2;	// magic_parts2
		public const int c_m_magic_parts3 = 3;	// magic_parts3
		public const int c_m_bom = 4;	// bom
		public const int c_m_bom_2 = 5;	// bom_2
		public const int c_m_bom_1 = 6;	// bom_1
		public const int c_m_bom_3 = 7;	// bom_3
		public const int c_m_bom_3_1 = 8;	// bom_3_1
		public const int c_m_bom_3_2 = 9;	// bom_3_2
		// ReSharper disable once InconsistentNaming
		public const int c_m_Define000 = 0;	// Define000
	}

	public class magic_R_anime_1_ssa
	{
		/// <summary>
		/// This has the same layout as the HN magic file. Only part 0's name differs.
		/// </summary>
		public const int c_m_magic_R = 0;	// magic_R
		public const int c_m_magic_parts1 = 1;	// magic_parts1
		public const int c_m_magic_parts2 = 2;	// magic_parts2
		public const int c_m_magic_parts3 = 3;	// magic_parts3
		public const int c_m_bom = 4;	// bom
		public const int c_m_bom_2 = 5;	// bom_2
		public const int c_m_bom_1 = 6;	// bom_1
		public const int c_m_bom_3 = 7;	// bom_3
		public const int c_m_bom_3_1 = 8;	// bom_3_1
		public const int c_m_bom_3_2 = 9;	// bom_3_2
		// ReSharper disable once InconsistentNaming
		public const int c_m_Define000 = 0;	// Define000
	}

	public class magic_SR_anime_1_ssa
	{
		/// <summary>
		/// This has the same layout as the HN magic file. Only part 0's name differs.
		/// </summary>
		public const int c_m_magic_SR = 0;	// magic_SR
		public const int c_m_magic_parts1 = 1;	// magic_parts1
		public const int c_m_magic_parts2 = 2;	// magic_parts2
		public const int c_m_magic_parts3 = 3;	// magic_parts3
		public const int c_m_bom = 4;	// bom
		public const int c_m_bom_2 = 5;	// bom_2
		public const int c_m_bom_1 = 6;	// bom_1
		public const int c_m_bom_3 = 7;	// bom_3
		public const int c_m_bom_3_1 = 8;	// bom_3_1
		public const int c_m_bom_3_2 = 9;	// bom_3_2
		// ReSharper disable once InconsistentNaming
		public const int c_m_Define000 = 0;	// Define000
	}

	public class magic_UR_anime_1_ssa
	{
		/// <summary>
		/// This has the same layout as the HN magic file. Only part 0's name differs.
		/// </summary>
		public const int c_m_magic_UR = 0;	// magic_UR
		public const int c_m_magic_parts1 = 1;	// magic_parts1
		public const int c_m_magic_parts2 = 2;	// magic_parts2
		public const int c_m_magic_parts3 = 3;	// magic_parts3
		public const int c_m_bom = 4;	// bom
		public const int c_m_bom_2 = 5;	// bom_2
		public const int c_m_bom_1 = 6;	// bom_1
		public const int c_m_bom_3 = 7;	// bom_3
		public const int c_m_bom_3_1 = 8;	// bom_3_1
		public const int c_m_bom_3_2 = 9;	// bom_3_2
		// ReSharper disable once InconsistentNaming
		public const int c_m_Define000 = 0;	// Define000
	}

	public class magic_XR_anime_1_ssa
	{
		/// <summary>
		/// This has the same layout as the HN magic file. Only part 0's name differs.
		/// </summary>
		public const int c_m_magic_XR = 0;	// magic_XR
		public const int c_m_magic_parts1 = 1;	// magic_parts1
		public const int c_m_magic_parts2 = 2;	// magic_parts2
		public const int c_m_magic_parts3 = 3;	// magic_parts3
		public const int c_m_bom = 4;	// bom
		public const int c_m_bom_2 = 5;	// bom_2
		public const int c_m_bom_1 = 6;	// bom_1
		public const int c_m_bom_3 = 7;	// bom_3
		public const int c_m_bom_3_1 = 8;	// bom_3_1
		public const int c_m_bom_3_2 = 9;	// bom_3_2
		// ReSharper disable once InconsistentNaming
		public const int c_m_Define000 = 0;	// Define000
	}

	public class shootingstar_N_anime_1_ssa
	{
		/// <summary>
		/// The N file has 9 parts, fewer than the other shootingstar files, with no kira02, kira03,
		/// en01 or rarity parts. From line01 on, its indices are 2 lower than in those files, for
		/// example frame is 8 here and 10 elsewhere.
		/// </summary>
		public const int c_m_N = 0;	// N
		public const int c_m_base = 1;	// base
		public const int c_m_base_1 = 2;	// base_1
		public const int c_m_kira01 = 3;	// kira01
		public const int c_m_line01 = 4;	// line01
		public const int c_m_line02 = 5;	// line02
		public const int c_m_star = 6;	// star
		public const int c_m_battle_icon = 7;	// battle_icon
		public const int c_m_frame = 8;	// frame
		// ReSharper disable once InconsistentNaming
		public const int c_m_appear = 0;	// appear
		public const int c_m_loop = 1;	// loop
		public const int c_m_result = 2;	// result
	}

	public class shootingstar_HN_anime_1_ssa
	{
		/// <summary>
		/// Parts 0 to 11 match the R, SR, UR and XR files. Parts 12 to 14 are the rarity parts,
		/// whose names differ per file.
		/// </summary>
		public const int c_m_HN = 0;	// HN
		public const int c_m_base = 1;	// base
		public const int c_m_base_1 = 2;	// base_1
		public const int c_m_kira01 = 3;	// kira01
		public const int c_m_kira02 = 4;	// kira02
		public const int c_m_kira03 = 5;	// kira03
		public const int c_m_line01 = 6;	// line01
		public const int c_m_line02 = 7;	// line02
		public const int c_m_star = 8;	// star
		public const int c_m_battle_icon = 9;	// battle_icon
		public const int c_m_frame = 10;	// frame
		public const int c_m_en01 = 11;	// en01
		/// <summary>
		/// This file names its rarity parts rarity_SR, the same names the SR file uses.
		/// </summary>
		public const int c_m_rarity_SR = 12;	// rarity_SR
		public const int c_m_rarity_SR_1 = 13;	// rarity_SR_1
		public const int c_m_rarity_SR_2 = 14;	// rarity_SR_2
		// ReSharper disable once InconsistentNaming
		public const int c_m_appear = 0;	// appear
		public const int c_m_loop = 1;	// loop
		public const int c_m_result = 2;	// result
	}

	public class shootingstar_R_anime_1_ssa
	{
		public const int c_m_R = 0;	// R
		public const int c_m_base = 1;	// base
		public const int c_m_base_1 = 2;	// base_1
		public const int c_m_kira01 = 3;	// kira01
		public const int c_m_kira02 = 4;	// kira02
		public const int c_m_kira03 = 5;	// kira03
		public const int c_m_line01 = 6;	// line01
		public const int c_m_line02 = 7;	// line02
		public const int c_m_star = 8;	// star
		public const int c_m_battle_icon = 9;	// battle_icon
		public const int c_m_frame = 10;	// frame
		public const int c_m_en01 = 11;	// en01
		/// <summary>
		/// Rarity parts sit at 12 to 14 in every shootingstar file except N.
		/// </summary>
		public const int c_m_rarity_R = 12;	// rarity_R
		public const int c_m_rarity_R_1 = 13;	// rarity_R_1
		public const int c_m_rarity_R_2 = 14;	// rarity_R_2
		// ReSharper disable once InconsistentNaming
		public const int c_m_appear = 0;	// appear
		public const int c_m_loop = 1;	// loop
		public const int c_m_result = 2;	// result
	}

	public class shootingstar_SR_anime_1_ssa
	{
		public const int c_m_SR = 0;	// SR
		public const int c_m_base = 1;	// base
		public const int c_m_base_1 = 2;	// base_1
		public const int c_m_kira01 = 3;	// kira01
		public const int c_m_kira02 = 4;	// kira02
		public const int c_m_kira03 = 5;	// kira03
		public const int c_m_line01 = 6;	// line01
		public const int c_m_line02 = 7;	// line02
		public const int c_m_star = 8;	// star
		public const int c_m_battle_icon = 9;	// battle_icon
		public const int c_m_frame = 10;	// frame
		public const int c_m_en01 = 11;	// en01
		public const int c_m_rarity_SR = 12;	// rarity_SR
		public const int c_m_rarity_SR_1 = 13;	// rarity_SR_1
		public const int c_m_rarity_SR_2 = 14;	// rarity_SR_2
		// ReSharper disable once InconsistentNaming
		public const int c_m_appear = 0;	// appear
		public const int c_m_loop = 1;	// loop
		public const int c_m_result = 2;	// result
	}

	public class shootingstar_UR_anime_1_ssa
	{
		public const int c_m_UR = 0;	// UR
		public const int c_m_base = 1;	// base
		public const int c_m_base_1 = 2;	// base_1
		public const int c_m_kira01 = 3;	// kira01
		public const int c_m_kira02 = 4;	// kira02
		public const int c_m_kira03 = 5;	// kira03
		public const int c_m_line01 = 6;	// line01
		public const int c_m_line02 = 7;	// line02
		public const int c_m_star = 8;	// star
		public const int c_m_battle_icon = 9;	// battle_icon
		public const int c_m_frame = 10;	// frame
		public const int c_m_en01 = 11;	// en01
		public const int c_m_rarity_UR = 12;	// rarity_UR
		public const int c_m_rarity_UR_1 = 13;	// rarity_UR_1
		public const int c_m_rarity_UR_2 = 14;	// rarity_UR_2
		// ReSharper disable once InconsistentNaming
		public const int c_m_appear = 0;	// appear
		public const int c_m_loop = 1;	// loop
		public const int c_m_result = 2;	// result
	}

	public class shootingstar_XR_anime_1_ssa
	{
		public const int c_m_XR = 0;	// XR
		public const int c_m_base = 1;	// base
		public const int c_m_base_1 = 2;	// base_1
		public const int c_m_kira01 = 3;	// kira01
		public const int c_m_kira02 = 4;	// kira02
		public const int c_m_kira03 = 5;	// kira03
		public const int c_m_line01 = 6;	// line01
		public const int c_m_line02 = 7;	// line02
		public const int c_m_star = 8;	// star
		public const int c_m_battle_icon = 9;	// battle_icon
		public const int c_m_frame = 10;	// frame
		public const int c_m_en01 = 11;	// en01
		/// <summary>
		/// The XR file names its rarity parts rarity_UR, the same names the UR file uses.
		/// </summary>
		public const int c_m_rarity_UR = 12;	// rarity_UR
		public const int c_m_rarity_UR_1 = 13;	// rarity_UR_1
		public const int c_m_rarity_UR_2 = 14;	// rarity_UR_2
		// ReSharper disable once InconsistentNaming
		public const int c_m_appear = 0;	// appear
		public const int c_m_loop = 1;	// loop
		public const int c_m_result = 2;	// result
	}

	public class gacha_effect_anime_1_ssa
	{
		/// <summary>
		/// Twelve kira parts, 0 to 11. The suffix of kira_n equals its index.
		/// </summary>
		public const int c_m_kira = 0;	// kira
		public const int c_m_kira_1 = 1;	// kira_1
		public const int c_m_kira_2 = 2;	// kira_2
		public const int c_m_kira_3 = 3;	// kira_3
		public const int c_m_kira_4 = 4;	// kira_4
		public const int c_m_kira_5 = 5;	// kira_5
		public const int c_m_kira_6 = 6;	// kira_6
		public const int c_m_kira_7 = 7;	// kira_7
		public const int c_m_kira_8 = 8;	// kira_8
		public const int c_m_kira_9 = 9;	// kira_9
		public const int c_m_kira_10 = 10;	// kira_10
		public const int c_m_kira_11 = 11;	// kira_11
		// ReSharper disable once InconsistentNaming
		public const int c_m_Define000 = 0;	// Define000
	}
}
