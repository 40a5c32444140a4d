/*
 * Scene data for the download scene. setAcceptData copies the six values of a DownLoad.AcceptData
 * into fields, and getAcceptData later turns them into the payload for the following scene. Only
 * MYPAGE, TITLE and PROLOGUE produce a payload; any other kind yields null.
 */
using UnityEngine;

namespace App.DownLoad
{
    public class Data : TemporaryData
    {
        private bool m_bForce;
        private Define.ESceneKind m_TransitionScene;
        private bool m_bTutorial;
        private bool m_bUpdateVersion;
        private bool m_bFirst;
		/// <summary>
		/// Read only when leaving for MYPAGE, where it becomes the MyPage start menu.
		/// </summary>
		private int m_iUserData = 0;
        
        public bool GetForce()
        {
            return m_bForce;
        }
        
        public Define.ESceneKind GetTransitionScene()
        {
            return m_TransitionScene;
        }
        
        public bool IsTutorial()
        {
            return m_bTutorial;
        }
        
        public bool IsUpdateVersion()
        {
            return m_bUpdateVersion;
        }
        
        public bool IsFirst()
        {
            return m_bFirst;
        }
        
        protected override SceneAcceptData getAcceptData(Define.ESceneKind kind)
        {
            SceneAcceptData acceptData = null;
            
            App.MyPage.EMenu menu;

            switch(kind)
            {
            case Define.ESceneKind.MYPAGE:
				// The stored int is cast straight to EMenu; e.g. the value 1 sent by Login.Data
				// becomes whichever EMenu member has the value 1.
				menu = (App.MyPage.EMenu)m_iUserData;
				acceptData = new App.MyPage.FirstAcceptData(menu);
				break;
            case Define.ESceneKind.TITLE:
                acceptData = new App.Title.AcceptData();
                break;
            case Define.ESceneKind.PROLOGUE:
                acceptData = new App.Prologue.AcceptData(
                    Define.ESceneKind.MYPAGE, 
                    true);
                break;
            }
            
            return acceptData;
        }
        
        protected override void setAcceptData(SceneAcceptData data)
        {
            // The cast throws InvalidCastException when another payload type arrives, so only a
            // DownLoad.AcceptData may be sent to this scene.
            AcceptData toneData = (AcceptData)data;
            
            m_bForce = toneData.GetForce();
            m_TransitionScene = toneData.GetTransitionScene();
            m_bTutorial = toneData.IsTutorial();
            m_bUpdateVersion = toneData.IsUpdateVersion();
			m_bFirst = toneData.IsFirst();
			m_iUserData = toneData.GetUserData();
        }
    }
}
