namespace App
{
	/// <summary>
	/// 共通の値の表: indices of the system messages (AppSystem.Control.GetMessage) and the common
	/// messages (Control.GetCommonMessage) that the common menu shows.
	/// </summary>
	public static class ValueTable
	{
		public enum EMessage
		{
			COMMON_YES					= 7,
			COMMON_NO					= 8,
			COMMON_OK					= 300,
			COMMON_AGREE,
			COMMON_USERPOLICY,
			COMMON_CLOSE,
			COMMON_REISSUE,
			DEALS_VAL,
			MAGIC_STONE_NUM,
			PURCHASE_ITEM_ID,
			PURCHASE_SUCCESS,
			PURCHASE_SUCCESS_MESSAGE,
			PURCHASE_WARNING_TITLE,
			PURCHASE_WARNING_BODY,
		}
	}
}
