namespace App
{
	/// <summary>
	/// 常駐SEのキー (ResourceDefine.ECategory.SE).
	/// </summary>
	public static class SoundSEDefine
	{
		public enum EType
		{
			MAP_MOVE,
			MAP_KEY_GET,
		}
	}
}
