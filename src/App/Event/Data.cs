/*
 * Scene data of the event scene. setAcceptData fills it from a fresh Event.AcceptData, or, for a
 * resume, copies the fields of the earlier Data that the received ComebackData still points to.
 * Each Data keeps a ComebackData pointing back at itself for a later resume. When leaving for
 * MYPAGE, getAcceptData picks a MyPage payload from the tutorial and return flags; other
 * destinations get null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace App.Event
{
	/// <summary>
	/// One entry of the serialized answer list, wrapping its number.
	/// </summary>
	[Serializable]
	public struct SAnswer
	{
		public SAnswer(int _iNo)
		{
			iNo = _iNo;
		}
		
		public int iNo;
	}
	
	/// <summary>
	/// Group and frame pair stored in the branch list of Event.ComebackData.
	/// </summary>
	[Serializable]
	public struct SBranchData
	{
		public SBranchData(
			int _iGroup, 
			int _iFrame)
		{
			iGroup = _iGroup;
			iFrame = _iFrame;
		}
		
		public int iGroup;
		public int iFrame;
	}
	
    [Serializable]
    public class Data : TemporaryData
    {
        private SCharaData m_EventChara;
        private int m_iBgId;
        private string m_DateTime;
        private long m_lQuestId;
		private bool m_bTutorial;
		
		// 戻るボタン終了通知データ.
		private ComebackData m_ComebackData = null;
        
    	[SerializeField]
        private List<SAnswer> m_AnswerList = new List<SAnswer>();

		/// <summary>
		/// Set only by setAcceptData from the payload's IsComeback, and forwarded to the MyPage
		/// payload as its Comeback flag.
		/// </summary>
		private bool m_bComeback;
		private bool m_bReturnQuest;
		private bool m_bReturnEventQuest;

		// 受渡しデータ無しで開始(シーン名から直接)しても保存できるように.
		public Data()
		{
			// Gives even a Data created without a payload a resume record pointing back at it, so
			// GetComebackData has an object to return before setAcceptData runs.
			m_ComebackData = new ComebackData();
			m_ComebackData.SetPlayData(this);
		}

        public long GetQuestId()
        {
            return m_lQuestId;
        }

        public List<SAnswer> GetAnswerList()
        {
			return m_AnswerList;
        }
		public void AddAnswer(int iNo)
		{
			m_AnswerList.Add(new SAnswer(iNo));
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
            {
                App.MyPage.EventAcceptData myPageData = null;
                
                // チュートリアルかどうか.
                if(m_bTutorial)
                {
                    myPageData = new App.MyPage.TutorialEventAcceptData();
                }
                else
                {
                    // Outside the tutorial, a quest-list return wins over an event-quest return.
                    // Either one sends a bare payload with no result or Comeback flag, and break
                    // leaves the switch at once, skipping the result fill below.
                    if (m_bReturnQuest)
                    {
                        acceptData = new App.MyPage.ReturnQuestAcceptData();
                        break;
                    }
                    else
                    if (m_bReturnEventQuest)
                    {
                        acceptData = new App.MyPage.ReturnEventQuestAcceptData();
                        break;
                    }
                    else
                    {
                        // ノーマルイベント.
                        myPageData = new App.MyPage.EventAcceptData();
                    }
                }

                // Reached only for the tutorial and normal event payloads; the tutorial path
                // ignores both return flags.
                App.MyPage.SEventResultData eventResultData = new App.MyPage.SEventResultData();
                eventResultData.charaData
                        = new App.MyPage.SEventResultCharaData(
                            m_EventChara);
                eventResultData.iBgId = m_iBgId;
                eventResultData.dateTime = m_DateTime;
                myPageData.SetResultData(eventResultData);
                myPageData.Comeback = m_bComeback;

                acceptData = myPageData;
            }
            break;
            }
            
            return acceptData;
        }
        
        protected override void setAcceptData(SceneAcceptData data)
        {
            // The cast to AcceptDataBase throws for a payload from another scene's namespace; the
            // IsComeback answer then decides which concrete class the second cast assumes.
            m_bComeback = ((App.Event.AcceptDataBase)data).IsComeback();
            if(m_bComeback){
                setComebackData(((App.Event.ComebackAcceptData)data).GetData());
            } else {
                AcceptData acceptData = (AcceptData)data;
                
                m_EventChara = acceptData.GetEventChara();
                m_iBgId = acceptData.GetEventBg();
                m_DateTime = acceptData.GetDateTime();
                m_lQuestId = acceptData.GetQuestId();
                m_bTutorial = acceptData.IsTutorial();

				// 戻るボタン終了通知.
				m_ComebackData = new ComebackData();
				// Replaces the record made by the constructor with a fresh one, so the resume
				// record starts empty for this event.
				m_ComebackData.SetPlayData(this);
            }
        }

        // 戻るボタン終了通知の設定.
        private void setComebackData(ComebackData data)
        {
            m_ComebackData = data;
            // The old Data is reached through the record, and its private fields are readable
            // because it is the same class. m_AnswerList is taken over by reference, so both
            // objects share one list.
            Data olddata = data.GetPlayData();
            m_EventChara = olddata.m_EventChara;
            m_iBgId = olddata.m_iBgId;
            m_DateTime = olddata.m_DateTime;
            m_lQuestId = olddata.m_lQuestId;
			m_bTutorial = olddata.m_bTutorial;

			m_AnswerList = olddata.m_AnswerList;

            // After this, a further resume copies from this newest Data rather than from the old
            // one.
            m_ComebackData.SetPlayData(this);
        }
    }
}
