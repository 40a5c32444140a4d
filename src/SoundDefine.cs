/// <summary>
/// サウンド定義. A BGM id of -1 means no BGM, as in App.Define's scene table.
/// </summary>
public static class SoundDefine
{
	public enum EBgmType
	{
		NONE = -1,
	}
	// SE ids (ResourceDefine.EIndexSE). SE_LOVE: the date event font's sound, 104 as in MenuQuestResult.
	public enum ESEList
	{
		SE_LOVE = (int)ResourceDefine.EIndexSE.EVENT,
	}
}
