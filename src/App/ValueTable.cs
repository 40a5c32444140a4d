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
			COMMON_OK					= MessageDefine.ESystem.BUTTON000,
			COMMON_YES					= MessageDefine.ESystem.BUTTON001,
			COMMON_NO					= MessageDefine.ESystem.BUTTON002,
			COMMON_CLOSE				= MessageDefine.ESystem.BUTTON003,
			COMMON_AGREE				= MessageDefine.ESystem.USER_POLICY002,
			COMMON_USERPOLICY			= MessageDefine.ESystem.USER_POLICY003,
			COMMON_REISSUE				= 300,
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
