namespace App
{
	/// <summary>
	/// ワイプメニュー (ResourceDefine.EIndexMenu.WIPE) のアニメーション番号; LOAD is the loading
	/// menu's (EIndexMenu.LOAD) animation.
	/// </summary>
	public enum EAnimationPattern
	{
		PANEL = 0,
		QUEST,
		EVENT,
		CAGE,
		ICON,
		LOAD = SpriteStudioLoadDefine.c_m_load_mark_anime_1_ssa,
	}

	/// <summary>
	/// クエスト開始ワイプのパーツ番号.
	/// </summary>
	public enum EQuestStartAnimationParts
	{
		BUTTON_WAITING_ICON = 1,
	}

	/// <summary>
	/// イベント開始ワイプのパーツ番号.
	/// </summary>
	public enum EEventStartAnimationParts
	{
		BUTTON_WAITING_ICON = 1,
	}
}
