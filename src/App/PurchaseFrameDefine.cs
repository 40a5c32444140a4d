namespace App
{
	/// <summary>
	/// 課金確認ウィンドウのアニメーション番号とパーツ番号.
	/// </summary>
	public static class PCRE
	{
		public enum EAnimation00
		{
			FRAMEIN = 0,
			FRAMEOUT,
		}

		public enum IDPART02
		{
			DECISIONTEXT_SCT = 1,
			BT2,
		}
	}

	/// <summary>
	/// 課金確認ウィンドウのメッセージ番号 (ETextMessage: system messages, ECommonMessage: common
	/// messages).
	/// </summary>
	public static class PCSC
	{
		public enum ETextMessage
		{
			BACK = 310,
		}

		public enum ECommonMessage
		{
			TITLE_EXPIRED = 311,
			BODY_EXPIRED,
		}
	}
}
