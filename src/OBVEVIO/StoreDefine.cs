namespace OBVEVIO
{
	/// <summary>
	/// ストアの定義.
	/// </summary>
	public static class StoreDefine
	{
		public const string StoreKey = "YOUR_STORE_KEY";
	}
}
