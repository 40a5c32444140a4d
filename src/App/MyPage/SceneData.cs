/*
 * Temporary data for the my page scene. Many properties read and write straight through fields of
 * the SMypageData held in m_MyPageData, so SetMyPageData replaces all of them at once. Other
 * fields hold quest, event, battle and flag state set by callers. getAcceptData turns this state
 * into the handoff object for the next scene. setAcceptData reads the incoming MyPage.AcceptData
 * and then lets it apply itself through Reflection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace App
{
	namespace MyPage
	{
		public class Data : TemporaryData
		{
			/// <summary>
			/// HOME until setAcceptData copies the start menu from the incoming handoff data.
			/// </summary>
			private EMenu m_StartMenu = EMenu.HOME;
			//. データ
			// マイページ
			private MyPage.Network.SMypageData m_MyPageData;									// マイページ情報
			private MyPage.Network.GetChara[] m_aAcquisitionCharaData = null;					// 獲得キャラクター情報
			/// <summary>
			/// Null until SetResultGachaData is called, so callers can check HasValue.
			/// </summary>
			private MyPage.Network.QuestResult.SResultGacha? m_ResultGachaData = null;			// ガチャステップアップスケジューラデータ
			// クエスト
			private SQuestData m_QusetData;		// クエストデータ
			private SQuestResultData? m_QuestResultData = null;	// リザルトデータ
			// イベント
			private SEventResultData m_EventResultData;
			private List<SGameCharaData> m_PartyMemberList = null;
			private SEventCharaData m_EventChara;
			// ゲーム(バトル)
			private TimeSpan m_RecoveryAp;
			private TimeSpan m_FullRecoveryAp;
			private TimeSpan m_RecoveryBp;
			private TimeSpan m_FullRecoveryBp;
			private SHelperData m_HelperData;
			private bool m_bGuestHelper = false;
			// 特徴的なシステム系
			private SSelectQuestData? m_SelectQuestData = null;
			/// <summary>
			/// Both update flags start true and stay that way until callers clear them through
			/// their setters.
			/// </summary>
			private bool m_bUpdateHomeData = true;
			private bool m_bUpdateCharaList = true;
			private bool m_bGetLoginBonus = false;
			// ステータス系
			private DateTime m_CurrentTime;
			private string m_NetworkUniqueCode = string.Empty;
			private int m_iOpenGachaId = -1;
			private int m_iPresent = 0;
			private int m_iFriendApplication = 0;
			private TimeSpan m_DailyMissionLimit;
			private EMenu m_ReturnMenu = EMenu.HOME;
			/// <summary>
			/// Changes only in setAcceptData, when the return menu is CHALLENGE_BATTLE. It is cast
			/// to int for the download handoff.
			/// </summary>
			private EMenu m_DownLoadReturnMenu = EMenu.HOME;
			private bool m_bFirstRun = false;
			// チュートリアル
			private ETutorialStep m_TutorialStep = ETutorialStep.NONE;		// チュートリアルフラグ
			// カムバック
			private bool m_bComeback = false;

			// 友達のお世話か
			private bool m_bFriend = false;
			// チャレンジクエストから
			private bool m_bChallengeBattle = false;
			// 共通
			private static bool s_m_bOpenNotice = false;

			//. プロパティ
			// マイページ
			public int Coin
			{
				get{ return m_MyPageData.user_data.money; }
				set{ m_MyPageData.user_data.money = value; }
			}
			public int MagicStone
			{
				get{ return m_MyPageData.user_data.magic_stone; }
				set{ m_MyPageData.user_data.magic_stone = value; }
			}
			public int CurrentParty
			{
				// The getter converts network ids to app ids and the setter converts back, so
				// callers work in app ids while the stored field keeps the network id.
				get{ return Utility.NetworkIdToAppId(m_MyPageData.sel_party_id); }
				set{ m_MyPageData.sel_party_id = Utility.AppIdToNetworkId(value); }
			}
			public int NextLvExpDifference
			{
				// Example: next_exp 500 and exp 320 give 180.
				get{ return m_MyPageData.user_data.next_exp - m_MyPageData.user_data.exp; }
			}
			public int CurrentExp
			{
				get{ return m_MyPageData.user_data.exp; }
				set{ m_MyPageData.user_data.exp = value; }
			}
			public long TotalExp
			{
				get{ return m_MyPageData.user_data.total_exp; }
			}
			// プレイヤー
			public TimeSpan RecoveryAp
			{
				get{ return m_RecoveryAp; }
				set{ m_RecoveryAp = value; }
			}
			public TimeSpan FullRecoveryAp
			{
				get{ return m_FullRecoveryAp; }
				set{ m_FullRecoveryAp = value; }
			}
			public int Ap
			{
				get { return m_MyPageData.user_data.ap; }
				set { m_MyPageData.user_data.ap = value; }
			}
			public int MaxAp
			{
				get{ return m_MyPageData.user_data.max_ap; }
			}
			public int ApPrice
			{
				get{ return m_MyPageData.ap_recovery_stone; }
			}
			public TimeSpan RecoveryBp
			{
				get{ return m_RecoveryBp; }
				set{ m_RecoveryBp = value; }
			}
			public TimeSpan FullRecoveryBp
			{
				get{ return m_FullRecoveryBp; }
				set{ m_FullRecoveryBp = value; }
			}
			public int Bp
			{
				get { return m_MyPageData.user_data.bp; }
				set { m_MyPageData.user_data.bp = value; }
			}
			public int MaxBp
			{
				get{ return m_MyPageData.user_data.max_bp; }
			}
			public int BpPrice
			{
				get{ return m_MyPageData.bp_recovery_stone; }
			}
			public int BpAdd
			{
				get{ return m_MyPageData.bp_add_num; }
			}
			public int HomeChara
			{
				get{ return m_MyPageData.home_chara.pic_id; }
				set{ m_MyPageData.home_chara.pic_id = value; }
			}
			public int HomeCharaAnimation
			{
				// Any nonzero status reads back as 3 and zero reads as 0. The setter stores the
				// raw value, so setting 1 reads back as 3.
				get{return m_MyPageData.home_chara.status != 0 ? 3 : 0;}
				set{ m_MyPageData.home_chara.status = value; }
			}
			public int PossesionChara
			{
				get {return m_MyPageData.stock_chara_info.stock_num; }
				set { m_MyPageData.stock_chara_info.stock_num = value; }
			}
			public int CapacityPossesionChara
			{
				get { return m_MyPageData.stock_chara_info.max_stock; }
				set { m_MyPageData.stock_chara_info.max_stock = value; }
			}
			public DateTime CurrentTime
			{
				get{ return m_CurrentTime; }
				set{ m_CurrentTime = value; }
			}
			public int NextLoginBonusTime
			{
				get{ return m_MyPageData.login_bonus_time; }
				set{ m_MyPageData.login_bonus_time = value; }
			}
			public int Present
			{
				get{ return m_iPresent; }
				set{ m_iPresent = value; }
			}
			public int FriendApplication
			{
				get{ return m_iFriendApplication; }
				set{ m_iFriendApplication = value; }
			}
			public TimeSpan DailyMissionLimit
			{
				get{ return m_DailyMissionLimit; }
				set{ m_DailyMissionLimit = value; }
			}
			public bool OpenNotice
			{
				get{ return s_m_bOpenNotice; }
				set{ s_m_bOpenNotice = value; }
			}
			public bool FirstRun
			{
				get{ return m_bFirstRun; }
				set{ m_bFirstRun = value; }
			}
			// アセットバンドル処理時に必要な一意コード情報
			public string NetworkUniqueCode
			{
				get{ return m_NetworkUniqueCode; }
				set{ m_NetworkUniqueCode = value; }
			}
			public int OpenGachaId
			{
				get{ return m_iOpenGachaId; }
				set{ m_iOpenGachaId = value; }
			}
			public EMenu GetStartMenu()
			{
				return m_StartMenu;
			}
			public MyPage.Network.SMypageData GetMyPageData()
			{
				return m_MyPageData;
			}
			public void SetMyPageData( MyPage.Network.SMypageData myPageData )
			{
				m_MyPageData = myPageData;
			}
			/// <summary>
			/// The notice list lives inside the my page data, so a later SetMyPageData replaces it.
			/// </summary>
			public MyPage.Network.SNoticeData[] GetInfomationData()
			{
				return m_MyPageData.notice_list;
			}
			public void SetInfomationData( MyPage.Network.SNoticeData[] aData )
			{
				m_MyPageData.notice_list = aData;
			}
			public bool InSessionGachaEvent()
			{
				return m_MyPageData.is_gacha_ev;
			}
			public bool IsOpenChallengeBattle()
			{
				return m_MyPageData.is_cb_open;
			}
			public MyPage.Network.GetChara[] GetAcquisitionChara()
			{
				return m_aAcquisitionCharaData;
			}
			public void SetAcquisitionChara( MyPage.Network.GetChara[] aAcquisitionCharaData )
			{
				m_aAcquisitionCharaData = aAcquisitionCharaData;
			}
			public MyPage.Network.QuestResult.SResultGacha? GetResultGachaData()
			{
				return m_ResultGachaData;
			}
			public void SetResultGachaData(MyPage.Network.QuestResult.SResultGacha resultGachaData)
			{
				m_ResultGachaData	= resultGachaData;
			}
			public SQuestData GetQuestData()
			{
				return m_QusetData;
			}
			public void SetQuestData( SQuestData questData )
			{
				m_QusetData	= questData;
			}
			public SQuestResultData? GetQuestResultData()
			{
				return m_QuestResultData;
			}
			public void SetQuestResultData( SQuestResultData questResultData )
			{
				m_QuestResultData = questResultData;
			}
			public SEventResultData GetEventResultData()
			{
				return m_EventResultData;
			}
			public void SetEventResultData( SEventResultData eventResultData )
			{
				m_EventResultData = eventResultData;
			}
			public void SetPartyMember( List<SGameCharaData> partyMemberList )
			{
				m_PartyMemberList = partyMemberList;
			}
			public SHelperData GetHelperData()
			{
				return m_HelperData;
			}
			public void SetHelperData( SHelperData data )
			{
				m_HelperData = data;
			}
			public void SetGuestHelper( bool bFlag )
			{
				m_bGuestHelper = bFlag;
			}
			public void SetFriendHelper()
			{
				m_bFriend = true;
			}
			public void SetChallengeBattle()
			{
				m_bChallengeBattle = true;
			}
			public EMenu GetReturnMenu()
			{
				return m_ReturnMenu;
			}
			public void SetReturnMenu( EMenu returnMenu )
			{
				m_ReturnMenu = returnMenu;
			}
			public void SetEventChara( SEventCharaData eventChara )
			{
				m_EventChara = eventChara;
			}
			public void SetUpdateHomeData( bool bFlag )
			{
				m_bUpdateHomeData = bFlag;
			}
			public bool IsUpdateHomeData()
			{
				return m_bUpdateHomeData;
			}
			public void SetUpdateCharaList( bool bFlag )
			{
				m_bUpdateCharaList = bFlag;
			}
			public bool IsUpdateCharaList()
			{
				return m_bUpdateCharaList;
			}
			public void SetGetLoginBonus( bool bFlag )
			{
				m_bGetLoginBonus = bFlag;
			}
			/// <summary>
			/// While a tutorial is running this returns false whatever flag was stored.
			/// </summary>
			public bool IsGetLoginBonus()
			{
				// チュートリアル中は取得しない
				if( IsTutorial() ) return false;

				return m_bGetLoginBonus;
			}
			public SSelectQuestData? GetSelectQuestData()
			{
				return m_SelectQuestData;
			}
			public void SetSelectQuestData(SSelectQuestData selectQuestData)
			{
				m_SelectQuestData	= selectQuestData;
			}
			public void ClearSelectQuestData()
			{
				// Resetting to null lets GetSelectQuestData tell "no quest selected" apart from a
				// set value.
				m_SelectQuestData	= null;
			}
			public void AddItem( int iItemId, int iAdd )
			{
				// Only the first entry with a matching item_id changes. An unknown id changes
				// nothing, and a negative iAdd subtracts.
				int	iArraySize	= m_MyPageData.item_list.Length;
				for( int i = 0; i < iArraySize; ++i )
				{
					if( m_MyPageData.item_list[i].item_id == iItemId )
					{
						m_MyPageData.item_list[i].num	+= iAdd;
						break;
					}
				}
			}
			public void SetTutorial( ETutorialStep step )
			{
				m_TutorialStep = step;
			}
			public bool IsTutorial()
			{
				// Any step other than NONE, including FIRST and SECOND, counts as tutorial.
				return ( ( ETutorialStep.NONE == m_TutorialStep ) ? false : true );
			}
			public bool IsTutorialFirst()
			{
				return ( ( ETutorialStep.FIRST == m_TutorialStep ) ? true : false );
			}
			public bool IsTutorialSecond()
			{
				return ( ( ETutorialStep.SECOND == m_TutorialStep ) ? true : false );
			}
			// カムバック
			public bool IsComeback()
			{
				return m_bComeback;
			}
			// 遷移先のシーンの受渡しシーンを返す.
			protected override SceneAcceptData getAcceptData( Define.ESceneKind kind )
			{
				// Kinds other than GAME, EVENT, TITLE and DOWNLOAD return null.
				SceneAcceptData acceptData	= null;
				switch( kind )
				{
				case Define.ESceneKind.GAME:
					acceptData	= getGameAcceptData();
					break;
				case Define.ESceneKind.EVENT:
					acceptData	= getEventAcceptData();
					break;
				case Define.ESceneKind.TITLE:
					{
						acceptData	= new Title.AcceptData();
					}
					break;
				case Define.ESceneKind.DOWNLOAD:
					{
						// Names MYPAGE as the scene to come back to and passes the return menu as
						// an int. The flag arguments differ from the Title scene's download
						// handoff.
						acceptData	= new DownLoad.AcceptData(
							false,
							Define.ESceneKind.MYPAGE,
							false, true, false,
							(int)m_DownLoadReturnMenu
							);
					}
					break;
				}
				return acceptData;
			}
			// このシーンの受渡しデータを設定する.
			protected override void setAcceptData( SceneAcceptData data )
			{
				MyPage.AcceptData acceptData	= (MyPage.AcceptData)data;
				// シーン開始時のメニュー
				m_StartMenu					= acceptData.GetStartMenu();
				// カムバック
				m_bComeback = acceptData.Comeback;
				// Start menu and comeback are copied before Reflection. m_ReturnMenu is checked
				// afterwards, so any value Reflection sets is seen.
				acceptData.Reflection( this );
				if( m_ReturnMenu == EMenu.CHALLENGE_BATTLE )
				{
					// Nothing in this class sets it back to HOME afterwards.
					m_DownLoadReturnMenu = EMenu.CHALLENGE_BATTLE;
				}
			}
			private SceneAcceptData getGameAcceptData()
			{
				Game.AcceptData acceptData	= new Game.AcceptData();
				acceptData.SetPartyMember( m_PartyMemberList );
				acceptData.SetDateTime( m_QusetData.dayData.dateTime );
				acceptData.SetMagicStone( MagicStone );
				acceptData.SetHelperData( m_HelperData );
				acceptData.SetGuestHelper( m_bGuestHelper );
				acceptData.SetFriendHelper( m_bFriend );
				acceptData.SetQuestId( m_QusetData.dayData.data.quest_id );
				// Passes the raw network party id, not the app id that CurrentParty returns.
				acceptData.SetCurrentParty( m_MyPageData.sel_party_id );
				acceptData.SetTutorial( IsTutorial() );
				// Example: with bUseBp set and use_ap 10, the game receives 10; without bUseBp it
				// receives 0.
				acceptData.SetUseBp( m_QusetData.dayData.bUseBp ? m_QusetData.dayData.data.use_ap : 0 );
				acceptData.SetChallengeBattle( m_bChallengeBattle );
				return acceptData;
			}
			private SceneAcceptData getEventAcceptData()
			{
				Event.AcceptData acceptData	= new Event.AcceptData();
				// Uses the character and background id stored by SetEventChara.
				acceptData.SetEventChara( m_EventChara.charaData, m_EventChara.iBgId );
				acceptData.SetDateTime( m_QusetData.dayData.dateTime );
				acceptData.SetQuestId( m_QusetData.dayData.data.quest_id );
				acceptData.SetTutorial( IsTutorial() );
				return acceptData;
			}
		}
	}
}
