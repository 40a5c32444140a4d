namespace Meige
{
	/// <summary>
	/// Scene (MyPage) message numbers used by the character get screen.
	/// </summary>
	public static class eText_Common
	{
		public const int eText_DrivingSkill_Lv	= 576;
	}

	public static class eText_MyPage
	{
		public const int eGet_Normal			= 577;
		public const int eGet_Status			= 578;
		public const int eGet_Tuto				= 579;
		public const int eCoin_Light_Title		= 580;
		public const int eCoin_Light_Mssage		= 581;
	}
}
