/*
 * Scene data of the login scene, set through two write-only properties: a tutorial flag and a
 * saved OutputBase record. getAcceptData uses the flag to build the download payload and forwards
 * the saved record to GAME, EVENT or MYPAGE so that scene can resume. Any other kind gets null.
 */
using UnityEngine;

namespace App.Login
{
    public class Data : TemporaryData
    {
        private bool m_bTutorial;
        //ホーム戻るボタン用の受け渡し.
        private OutputBase m_ComebackData;

        public bool Tutorial
        {
            set
            {
                m_bTutorial = value;
            }
        }

        public OutputBase ComebackData
        {
            set
            {
                m_ComebackData = value;
            }
        }

        protected override SceneAcceptData getAcceptData(Define.ESceneKind kind)
        {
            SceneAcceptData acceptData = null;
            
            switch(kind)
            {
            case Define.ESceneKind.DOWNLOAD:
                // The tutorial flag chooses PROLOGUE over MYPAGE; e.g. with m_bTutorial true the
                // values are false, PROLOGUE, true, true, false, 1.
                acceptData = new App.DownLoad.AcceptData(
                    false,
                    (m_bTutorial ? Define.ESceneKind.PROLOGUE : Define.ESceneKind.MYPAGE),
                    m_bTutorial,
                    true,
                    false,
                    1
                );
                break;
                //戻るボタン
            case Define.ESceneKind.GAME:
                acceptData = new App.Game.ComebackAcceptData(m_ComebackData);
                break;
            case Define.ESceneKind.MYPAGE:
                // The record's own code picks the MyPage payload; codes other than QUEST_RESULT
                // and EVENT_RESULT leave the result null.
                switch (m_ComebackData.GetCode())
                {
                    case Define.EStateCode.QUEST_RESULT:
                    acceptData = new App.MyPage.ComebackQuestResultAcceptData(m_ComebackData);
                    break;
                    case Define.EStateCode.EVENT_RESULT:
                      acceptData = new App.MyPage.ComebackEventResultAcceptData(m_ComebackData);
                    break;
                }
                break;
            case Define.ESceneKind.EVENT:
                acceptData = new App.Event.ComebackAcceptData(m_ComebackData);
                break;
            }
            
            return acceptData;
        }
    }
}
