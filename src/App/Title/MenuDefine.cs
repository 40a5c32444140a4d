namespace App.Title
{
	/// <summary>
	/// タイトルメニューのアニメーション(ssa)番号.
	/// </summary>
	public enum ELocaleType
	{
		COPYRIGHT	= SpriteStudioTitleDefine.c_m_game_start_anime_1_ssa,
		BG			= SpriteStudioTitleDefine.c_m_title_bg_anime_1_ssa,
		LOGO		= SpriteStudioTitleDefine.c_m_company_logo_anime_1_ssa,
	}

	/// <summary>
	/// title_bg_anime_1.ssa のパーツ番号.
	/// </summary>
	public enum EPartIndex
	{
		BOARD		= SpriteStudioTitleDefine.title_bg_anime_1_ssa.c_m_title_bg,
		VERSION		= SpriteStudioTitleDefine.title_bg_anime_1_ssa.c_m_text_version,
		DOWN_LOAD	= SpriteStudioTitleDefine.title_bg_anime_1_ssa.c_m_button_mint1,
		INHERIT		= SpriteStudioTitleDefine.title_bg_anime_1_ssa.c_m_button_mint2,
	}

	/// <summary>
	/// タイトルのメッセージ番号 (scene message 1).
	/// </summary>
	public enum EMessageIndex
	{
		VERSION,
		DOWN_LOAD,
		INHERIT,
		DOWN_LOAD_CAUTION,
		DOWN_LOAD_MESSAGE,
	}

	/// <summary>
	/// タイトルのボイス. A to A+2 are the logo voices, C to C+3 the title voices.
	/// </summary>
	public enum EVoiceIndex
	{
		A = 1,
		C = 4,
	}

	/// <summary>
	/// 共通ボタンのラベル番号.
	/// </summary>
	public enum ECommonLabelIndex
	{
		ICON_TEXT,
		LABEL_TEXT,
		RIGHT_SPECIAL_TEXT,
	}

	/// <summary>
	/// タイトルメニューのデータ (ResourceDefine.ECategory.MENU key).
	/// </summary>
	public enum ELoadData
	{
		CHARA = ResourceDefine.EIndexMenu.TITLE,
	}
}
