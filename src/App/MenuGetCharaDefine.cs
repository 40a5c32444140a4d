/*
 * Names the character-get screen's message numbers as int constants, each cast from a
 * MessageDefine.EMypage value, so code that needs a plain int can use them.
 */
namespace Meige
{
	/// <summary>
	/// Scene (MyPage) message numbers used by the character get screen.
	/// </summary>
	public static class eText_Common
	{
		public const int eText_DrivingSkill_Lv	= (int)MessageDefine.EMypage.GET_CHARA005;
	}

	public static class eText_MyPage
	{
		/// <summary>
		/// These five and eText_Common's one constant cover GET_CHARA000 through GET_CHARA005 once
		/// each.
		/// </summary>
		public const int eGet_Normal			= (int)MessageDefine.EMypage.GET_CHARA000;
		public const int eGet_Status			= (int)MessageDefine.EMypage.GET_CHARA001;
		public const int eGet_Tuto				= (int)MessageDefine.EMypage.GET_CHARA002;
		public const int eCoin_Light_Title		= (int)MessageDefine.EMypage.GET_CHARA003;
		public const int eCoin_Light_Mssage		= (int)MessageDefine.EMypage.GET_CHARA004;
	}
}
