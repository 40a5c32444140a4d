/*
 * Scene data of the battle scene, holding both what the battle started with and what it earned.
 * setAcceptData fills it from a new Game.AcceptData or, for a resumed battle, by copying every
 * field from the earlier Data reached through the ComebackData. While the scene runs, code adds
 * coins, experience, continues, rescued characters and per-member tallies. When the scene is left,
 * getAcceptData turns this state into a MyPage or DownLoad payload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace App.Game
{
	[Serializable]
    public class Data : TemporaryData
    {
        // 結果情報.
		private bool m_bResult = false;
		
		// 画面遷移.
		private bool m_bReturnQuest = false;
		private bool m_bReturnEventQuest = false;
        
		private int m_iGetCoin;
		private int m_iDrawCoin;
		private int m_iGetExp;
		private int m_iMagicStone;
		private int m_iNumEnemy;
		
		/// <summary>
		/// Created empty with the object and filled once by setAcceptData from the sent member
		/// list.
		/// </summary>
		private PartyData m_Party = new PartyData();
		
		private string m_DateTime;
		private SHelperData m_HelperData;
		private bool m_bGuestHelper;
		private bool m_bFriendHelper;
		private long m_lQuestId;
		private int m_iCurrentParty;
		private App.Game.Network.SBattleData m_GameData;
		
		private int m_iNumContinue;
		
		/// <summary>
		/// A non-empty list is reported by getAcceptData as bGetChara; which ids it holds is not
		/// passed on.
		/// </summary>
		[SerializeField]
		private List<int> m_iRescueCharaList = new List<int>();
		
		private bool m_bTutorial;
        private int m_iUseBp;

        // ボスへのダメージ計算用
        private int m_iBossDamage = 0;

		private bool m_bChallengeBattle = false;

		private bool m_bComeback;
		// 戻るボタン終了通知データ.
		private ComebackData m_ComebackData = null;

		//------------------------
		// Property.
		//------------------------
		public int Coin
		{
			set { m_iGetCoin = value; }
			get { return m_iGetCoin; }
		}

		public int DrawCoin
		{
			set { m_iDrawCoin = value; }
			get { return m_iDrawCoin; }
		}

		public int Exp
		{
			set { m_iGetExp = value; }
			get { return m_iGetExp; }
		}

		public int MagicStone
		{
			set { m_iMagicStone = value; }
			get { return m_iMagicStone; }
		}
		
		public int NumEnemy
		{
			set { m_iNumEnemy = value; }
			get { return m_iNumEnemy; }
		}

		/// <summary>
		/// Read-only; the flag comes only from the accept payload or a copied Data.
		/// </summary>
		public bool FriendHelper
		{
			get { return m_bFriendHelper; }
		}

        public int BossDamage
        {
            set { m_iBossDamage = value; }
            get { return m_iBossDamage; }
        }

		public void Clear()
		{
			m_bResult = true;
		}

		/// <summary>
		/// The scene data as this scene's Data.
		/// </summary>
		public static Data GetSceneTemporaryData()
		{
			// Casts the globally stored object, so calling this while another scene's data is
			// current throws InvalidCastException; an empty slot returns null.
			return (Data)App.Data.GetSceneTemporaryData();
		}

		public PartyData GetParty()
		{
			return m_Party;
		}

		public SHelperData GetHelperData()
        {
            return m_HelperData;
        }
        
        public long GetQuestId()
        {
            return m_lQuestId;
        }
        
        public int GetCurrentParty()
        {
            return m_iCurrentParty;
        }
        
        public App.Game.Network.SBattleData GetData()
        {
            return m_GameData;
        }
        public void SetData(App.Game.Network.SBattleData gameData)
        {
            m_GameData = gameData;
        }

        public int GetNumContinue()
        {
            return m_iNumContinue;
        }
        public void AddNumContinue()
        {
            m_iNumContinue++;
        }
        
        public List<int> GetRescueCharaList()
        {
            return m_iRescueCharaList;
        }
        public void AddRescueCharaList(int iId)
        {
            m_iRescueCharaList.Add(iId);
        }

        public bool IsTutorial()
        {
            return m_bTutorial;
        }
        
        public int GetUseBp()
        {
            return m_iUseBp;
        }
        
        public bool IsChallengeBattle()
        {
            return m_bChallengeBattle;
        }

        public bool IsComeback()
        {
        	return m_bComeback;
        }

        public ComebackData GetComebackData()
        {
        	return m_ComebackData;
        }

        public void ReturnQuest()
        {
            m_bReturnQuest = true;
        }

        public void ReturnEventQuest()
        {
            m_bReturnEventQuest = true;
        }

        protected override SceneAcceptData getAcceptData(Define.ESceneKind kind)
        {
            SceneAcceptData acceptData = null;
            
            switch(kind)
            {
            case Define.ESceneKind.MYPAGE:
                // Checked in order: quest-list return, event-quest return, then a cleared result.
                // With none of them set, MYPAGE receives null.
                if (m_bReturnQuest)
                {
                    acceptData = new App.MyPage.ReturnQuestAcceptData();
                }
                else if (m_bReturnEventQuest)
                {
                    acceptData = new App.MyPage.ReturnEventQuestAcceptData();
                }
                else if(m_bResult)
                {
                    App.MyPage.QuestAcceptData myPageData = null;
                    
                    // チュートリアルかどうか.
                    if(m_bTutorial)
                    {
                        myPageData = new App.MyPage.TutorialQuestAcceptData();
                    }
                    else
                    {
						myPageData = new App.MyPage.QuestAcceptData();
                        // チャレンジバトルから来たクエストなら
                        if(IsChallengeBattle())
                        {
                            // Only outside the tutorial does this change the return menu from HOME
                            // to CHALLENGE_BATTLE.
                            myPageData.ReturnChallengeBattle();
                        }
                    }
                    
                    App.MyPage.SQuestResultData questResultData = new App.MyPage.SQuestResultData();
                    System.Collections.Generic.List<MemberData> memberList 
                        = m_Party.GetMemberList();
                    questResultData.charaDataList
                        = new System.Collections.Generic.List<App.MyPage.SQuestResultCharaData>();
                    // One result entry per party member, in party order; e.g. a member with
                    // affection gain 2 and stars {0,1,0,0,0,0} is passed on with exactly those
                    // values.
                    foreach(MemberData data in memberList)
                    {
                    	App.MyPage.SQuestResultCharaData resultData
                            = new App.MyPage.SQuestResultCharaData(
                                data.GetData(),
                                data.GetUpAffection(),
                                data.GetStar());
                        questResultData.charaDataList.Add(resultData);
                    }
                    
                    questResultData.iGetCoin = Coin;
                    questResultData.iGetExp = Exp;
                    questResultData.dateTime
                        = m_DateTime;
                    questResultData.bGetChara
                        = GetRescueCharaList().Count > 0 ? true : false;
                    questResultData.helperData
                        = m_HelperData;
                    questResultData.bGuestHelper
                        = m_bGuestHelper;

                    myPageData.SetResultData(questResultData);
                    
                    // Passes the resume flag on, so MyPage can tell that the result came from a
                    // resumed battle.
                    myPageData.Comeback = m_bComeback;
                    acceptData = myPageData;
                }
                break;
			case Define.ESceneKind.DOWNLOAD:
			{
				// Fixed values in the order of DownLoad.AcceptData's getters: force false,
				// transition scene MYPAGE, tutorial false, update version true, first false, user
				// data 1. DownLoad.Data later casts that 1 to the MyPage start menu.
				acceptData = new App.DownLoad.AcceptData(
					false,
					Define.ESceneKind.MYPAGE,
					false,
					true,
					false,
					1
				);
				break;
			}
            }
            
            return acceptData;
        }
        
        protected override void setAcceptData(SceneAcceptData data)
        {
            // The base cast fails for payloads of other scenes; IsComeback then picks between the
            // resume copy and a fresh fill.
            m_bComeback = ((AcceptDataBase)data).IsComeback();
            if(m_bComeback){
                setComebackData(((ComebackAcceptData)data).GetData());
            } else {
                AcceptData acceptData = (AcceptData)data;
                
                // Appends to the party created with this object, wrapping each sent member in a
                // MemberData.
                m_Party.SetMember(acceptData.GetPartyMember());
                m_DateTime = acceptData.GetDateTime();
                MagicStone = acceptData.GetMagicStone();
                m_HelperData = acceptData.GetHelperData();
                m_bGuestHelper = acceptData.IsGuestHelper();
                m_bFriendHelper = acceptData.IsFriendHelper();
                m_lQuestId = acceptData.GetQuestId();
                m_iCurrentParty = acceptData.GetCurrentParty();
                m_bTutorial = acceptData.IsTutorial();
                m_iUseBp = acceptData.GetUseBp();

                m_bChallengeBattle = acceptData.IsChallengeBattle();

                // 戻るボタン終了通知.
                m_ComebackData = new ComebackData();
                // A fresh resume record pointing at this object, so a later resumed battle can
                // copy from here.
                m_ComebackData.SetPlayData(this);
            }
        }

        // 戻るボタン終了通知の設定.
        private void setComebackData(ComebackData data)
        {
            m_ComebackData = data;
            // The previous Data is reached through the record. The party and rescue list are taken
            // over as the same objects, so later changes show in both Data instances.
            Data olddata = data.GetPlayData();
            m_bResult = olddata.m_bResult;
            m_iGetCoin = olddata.m_iGetCoin;
            m_iDrawCoin = olddata.m_iDrawCoin;
            m_iGetExp = olddata.m_iGetExp;
            m_iMagicStone = olddata.m_iMagicStone;
            m_iNumEnemy = olddata.m_iNumEnemy;
            m_Party = olddata.m_Party;
            m_DateTime = olddata.m_DateTime;
            m_HelperData = olddata.m_HelperData;
            m_bGuestHelper = olddata.m_bGuestHelper;
            m_bFriendHelper = olddata.m_bFriendHelper;
            m_lQuestId = olddata.m_lQuestId;
            m_iCurrentParty = olddata.m_iCurrentParty;
            m_iRescueCharaList = olddata.m_iRescueCharaList;
            m_GameData = olddata.m_GameData;
            m_bTutorial = olddata.m_bTutorial;
            m_iUseBp = olddata.m_iUseBp;
            m_iBossDamage = olddata.m_iBossDamage;
            m_bChallengeBattle = olddata.m_bChallengeBattle;

            m_iNumContinue = olddata.m_iNumContinue;
            // From here on, a further resume copies from this object. The two return flags are not
            // among the copied fields, so they start false.
            m_ComebackData.SetPlayData(this);
        }
    }
}
