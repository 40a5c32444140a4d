/*
 * Maps numbers from the FRAME menu resource's SpriteStudio define onto private enums of MenuFrame:
 * which resource to load, which ssa content inside it, which parts belong to each content, and
 * which message ids label them. The enums are layered. eContent picks an ssa from the loaded
 * resource. Each part enum holds indices valid only inside the one ssa named in its initialisers,
 * such as status_bg, userboard, buy_exp or icon_buy_exp. A part value therefore means nothing
 * unless it is paired with its own content. MY_TEXT turns message enum values into ints for
 * lookup.
 */
using F = SpriteStudioMyPageFrameDefine;

namespace App.MyPage
{
	/// <summary>
	/// フレームの定義: content (ssa) and part numbers of the FRAME menu resource
	/// (SpriteStudioMyPageFrameDefine) and the frame's message ids.
	/// </summary>
	public partial class MenuFrame
	{
		/// <summary>
		/// The only member is the EIndexMenu slot cast to int, so that it can sit in an enum.
		/// </summary>
		private enum eLoadData
		{
			CATEGORY = (int)ResourceDefine.EIndexMenu.FRAME,
		}

		/// <summary>
		/// Several names differ from their ssa. CATEGORY_CHALLENGE_BATTLE is the icon_new ssa,
		/// CATEGORY_STATUS_NEW_ITEN is the gacha icon, and CATEGORY_STATUS_WHITE_BOARD is
		/// icon_buy_exp, the content whose parts EPanelPart lists.
		/// </summary>
		private enum eContent
		{
			CATEGORY_STATUS = F.c_m_status_bg_anime_1_ssa,
			CATEGORY_STATUS_COIN_BUTTON = F.c_m_button_coin_anime_1_ssa,
			CATEGORY_STATUS_EXP_BUTTON = F.c_m_button_exp_anime_1_ssa,
			CATEGORY_STATUS_STONE_BUTTON = F.c_m_button_stone_anime_1_ssa,
			CATEGORY_HOME_ICON = F.c_m_button_under1_anime_1_ssa,
			CATEGORY_QUEST_ICON = F.c_m_button_under2_anime_1_ssa,
			CATEGORY_CHARA_ICON = F.c_m_button_under3_anime_1_ssa,
			CATEGORY_GACHA_ICON = F.c_m_button_under4_anime_1_ssa,
			CATEGORY_MENU_ICON = F.c_m_button_under5_anime_1_ssa,
			CATEGORY_CHALLENGE_BATTLE = F.c_m_icon_new_anime_1_ssa,
			CATEGORY_STATUS_DETAIL = F.c_m_userboard_anime_1_ssa,
			/// <summary>
			/// CATEGORY is the status_menu_null ssa, the content that holds the six button parts of
			/// ECategoryPart.
			/// </summary>
			CATEGORY = F.c_m_status_menu_null_anime_1_ssa,
			CATEGORY_STATUS_INFORMATION = F.c_m_textbox_base_anime_1_ssa,
			CATEGORY_STATUS_WALLET = F.c_m_textbox_mask_anime_1_ssa,
			CATEGORY_STATUS_NEW_ITEN = F.c_m_icon_gacha_anime_1_ssa,
			CATEGORY_STATUS_FRAME = F.c_m_status_bg_null_anime_1_ssa,
			CATEGORY_STATUS_EXP_PURCHASE = F.c_m_buy_exp_anime_1_ssa,
			CATEGORY_STATUS_WHITE_BOARD = F.c_m_icon_buy_exp_anime_1_ssa,
			CATEGORY_STATUS_LV_UP_ANIMATION = F.c_m_user_levelup_anime_1_ssa,
			CATEGORY_CHALLENGE_BATTLE_ICON = F.c_m_button_under6_anime_1_ssa,
			CATEGORY_STATUS_BUTTON = F.c_m_button_user_anime_1_ssa,
		}

		/// <summary>
		/// These are part indices inside status_menu_null, one per bottom button, with under1 to
		/// under6 in the order HOME to CHALLENGE_BATTLE.
		/// </summary>
		private enum ECategoryPart
		{
			HOME = F.status_menu_null_anime_1_ssa.c_m_button_under1,
			QUEST = F.status_menu_null_anime_1_ssa.c_m_button_under2,
			CHARA = F.status_menu_null_anime_1_ssa.c_m_button_under3,
			GACHA = F.status_menu_null_anime_1_ssa.c_m_button_under4,
			MENU = F.status_menu_null_anime_1_ssa.c_m_button_under5,
			CHALLENGE_BATTLE = F.status_menu_null_anime_1_ssa.c_m_button_under6,
		}

		/// <summary>
		/// BADGE is a part of button_under2's ssa, so it only addresses that one content.
		/// </summary>
		private enum ECategoryIconPart
		{
			BADGE = F.button_under2_anime_1_ssa.c_m_icon_new,
		}

		/// <summary>
		/// EStatusFramePart.STATUS and EButtonPart.STATUS both name a c_m_status_bg part, but in
		/// different ssa (status_bg_null and status_bg), so their values need not match.
		/// </summary>
		private enum EStatusFramePart
		{
			STATUS = F.status_bg_null_anime_1_ssa.c_m_status_bg,
		}

		private enum EButtonPart
		{
			STATUS = F.status_bg_anime_1_ssa.c_m_status_bg,
		}

		/// <summary>
		/// These are parts of status_bg. INFORMATION is the c_m_button_user part, not the textbox.
		/// </summary>
		private enum EStatusPart
		{
			COIN = F.status_bg_anime_1_ssa.c_m_button_coin,
			EXP = F.status_bg_anime_1_ssa.c_m_button_exp,
			STONE = F.status_bg_anime_1_ssa.c_m_button_stone,
			INFORMATION_ATTACHMENT = F.status_bg_anime_1_ssa.c_m_textbox_base,
			WALLET = F.status_bg_anime_1_ssa.c_m_textbox_mask,
			INFORMATION = F.status_bg_anime_1_ssa.c_m_button_user,
		}

		/// <summary>
		/// These are text parts of status_bg. OVER_BP_NUM takes the ap_time part and OVER_BP_PRE
		/// the bp_max part.
		/// </summary>
		private enum EStatusTextPart
		{
			AP_NUM = F.status_bg_anime_1_ssa.c_m_text_ap,
			COIN_NUM = F.status_bg_anime_1_ssa.c_m_text_coin,
			LV_NUM = F.status_bg_anime_1_ssa.c_m_text_lv,
			NAME = F.status_bg_anime_1_ssa.c_m_text_title,
			MAGIC_STONE_NUM = F.status_bg_anime_1_ssa.c_m_text_stone,
			OVER_BP_NUM = F.status_bg_anime_1_ssa.c_m_text_ap_time,
			OVER_BP_PRE = F.status_bg_anime_1_ssa.c_m_text_bp_max,
			BP_NUM = F.status_bg_anime_1_ssa.c_m_text_bp,
		}

		/// <summary>
		/// These are userboard text parts in label/value pairs: each *_NAME_TEXT has a *_TEXT
		/// number part beside it.
		/// </summary>
		private enum EDetailStatusTextPart
		{
			LV_NAME_TEXT = F.userboard_anime_1_ssa.c_m_next_LV,
			LV_TEXT = F.userboard_anime_1_ssa.c_m_next_LV_number,
			EXP_NAME_TEXT = F.userboard_anime_1_ssa.c_m_just_EXP,
			EXP_TEXT = F.userboard_anime_1_ssa.c_m_just_EXP_number,
			AP_NAME_TEXT = F.userboard_anime_1_ssa.c_m_next_AP,
			AP_TEXT = F.userboard_anime_1_ssa.c_m_next_AP_number,
			BP_NAME_TEXT = F.userboard_anime_1_ssa.c_m_next_BP,
			BP_TEXT = F.userboard_anime_1_ssa.c_m_next_BP_number,
		}

		/// <summary>
		/// ATTACHMENT here and INFORMATION_TEXT in EInformationText are the same
		/// c_m_text_information part of textbox_base, so the two members hold equal values.
		/// </summary>
		private enum EInformationPart
		{
			CLIP = F.textbox_base_anime_1_ssa.c_m_textbox_base,
			ATTACHMENT = F.textbox_base_anime_1_ssa.c_m_text_information,
		}

		private enum EInformationText
		{
			INFORMATION_TEXT = F.textbox_base_anime_1_ssa.c_m_text_information,
		}

		/// <summary>
		/// SCROLL_BAR, PANEL and POSITION are parts of buy_exp, the content of
		/// CATEGORY_STATUS_EXP_PURCHASE.
		/// </summary>
		private enum EPurchaseListPart
		{
			SCROLL_BAR = F.buy_exp_anime_1_ssa.c_m_buy_exp,
			PANEL = F.buy_exp_anime_1_ssa.c_m_icon_buy_space,
			POSITION = F.buy_exp_anime_1_ssa.c_m_icon_buy_exp,
		}

		/// <summary>
		/// The magic stone amount is written into buy_exp's c_m_text_exp_number part.
		/// </summary>
		private enum EMoneyTextPart
		{
			MAGIC_STONE_TEXT = F.buy_exp_anime_1_ssa.c_m_text_exp_number,
		}

		private enum EPurchaseListText
		{
			DESCRIPTION_TEXT = F.buy_exp_anime_1_ssa.c_m_text_attention,
		}

		/// <summary>
		/// These are animation entries of buy_exp: framein, loop and frameout. They are taken from
		/// the same define class as the parts, so they are not part indices.
		/// </summary>
		private enum EPurchaseListAnimation
		{
			OPEN = F.buy_exp_anime_1_ssa.c_m_framein,
			MENU_ITEM_OPEN = F.buy_exp_anime_1_ssa.c_m_loop,
			CLOSE = F.buy_exp_anime_1_ssa.c_m_frameout,
		}

		/// <summary>
		/// These are icon_buy_exp indices. BUTTON is the panel's part, and PUSH and RELEASE come
		/// from the same ssa.
		/// </summary>
		private enum EPanelPart
		{
			BUTTON = F.icon_buy_exp_anime_1_ssa.c_m_icon_buy_exp,
			PUSH = F.icon_buy_exp_anime_1_ssa.c_m_push,
			RELEASE = F.icon_buy_exp_anime_1_ssa.c_m_release,
		}

		private enum EPanelTextPart
		{
			TITLE = F.icon_buy_exp_anime_1_ssa.c_m_text_nextLV,
			PRICE = F.icon_buy_exp_anime_1_ssa.c_m_text_point,
			DESCRIPTION = F.icon_buy_exp_anime_1_ssa.c_m_text_pieces,
		}

		/// <summary>Message ids: my page scene file, but NO_SELECT_* index the common file.</summary>
		private static class MY_TEXT
		{
			/// <summary>
			/// These are MessageDefine.EMypage entries cast to int. The member order does not
			/// follow the USER_BOARD numbering; LV is 000 and BP is 006.
			/// </summary>
			public const int BP = (int)MessageDefine.EMypage.USER_BOARD006;
			public const int BP_UP = (int)MessageDefine.EMypage.USER_BOARD007;
			public const int OVER_BP = (int)MessageDefine.EMypage.USER_BOARD008;
			public const int LV = (int)MessageDefine.EMypage.USER_BOARD000;
			public const int EXP = (int)MessageDefine.EMypage.USER_BOARD001;
			public const int RECOVERY_TIME_AP = (int)MessageDefine.EMypage.USER_BOARD002;
			public const int RECOVERY_TIME_BP = (int)MessageDefine.EMypage.USER_BOARD005;
			public const int SECOND = (int)MessageDefine.EMypage.USER_BOARD003;
			public const int BUY_EXP = (int)MessageDefine.EMypage.PURCHASE_EXP000;
			public const int ONE_LV_UP_COST = (int)MessageDefine.EMypage.PURCHASE_EXP001;
			public const int NEXT_LV_UP_EXP = (int)MessageDefine.EMypage.PURCHASE_EXP002;
			public const int FINISH_ADD_EXP = (int)MessageDefine.EMypage.PURCHASE_EXP003;
			public const int AP_INCREASED = (int)MessageDefine.EMypage.PURCHASE_EXP004;
			public const int SURVIVE_ARMY_COUNT = (int)MessageDefine.EMypage.PURCHASE_EXP005;
			public const int FRIEND_RECRUIT = (int)MessageDefine.EMypage.PURCHASE_EXP006;
			public const int WITH_CHANGE = (int)MessageDefine.EMypage.PURCHASE_EXP007;
			public const int THANKS_BUY = (int)MessageDefine.EMypage.PURCHASE_EXP008;
			public const int CLOSE = (int)MessageDefine.EMypage.PURCHASE_EXP009;
			public const int CONFIRM_TITLE = (int)MessageDefine.EMypage.PURCHASE_EXP010;
			public const int CONFIRM_MESSAGE = (int)MessageDefine.EMypage.PURCHASE_EXP011;
			public const int CONFIRM_ERROR_FULL_LV_TITLE = (int)MessageDefine.EMypage.PURCHASE_EXP012;
			public const int CONFIRM_ERROR_FULL_LV_MESSAGE = (int)MessageDefine.EMypage.PURCHASE_EXP013;
			public const int NO_SELECT_TITLE = (int)MessageDefine.ECommon.COMMON_PURCHASE009;
			public const int NO_SELECT_MESSAGE = (int)MessageDefine.ECommon.COMMON_PURCHASE010;
		}
	}
}
