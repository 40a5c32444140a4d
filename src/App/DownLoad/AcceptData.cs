/*
 * Payload sent into the download scene. All six values are fixed by the constructor and are only
 * read back through getters, which DownLoad.Data.setAcceptData copies one by one.
 */
using UnityEngine;

namespace App.DownLoad
{
    public class AcceptData : SceneAcceptData
    {
        private bool m_bForce;
        private Define.ESceneKind m_TransitionScene;
        private bool m_bTutorial;
        private bool m_bUpdateVersion = false;
        private bool m_bFirst = false;
        private int m_iUserData = 0;
        
        /// <summary>
        /// Login.Data and Game.Data both pass false for bForce and bFirst, true for bUpdateVersion
        /// and 1 for iUserData; only the scene kind and tutorial flag differ between them.
        /// </summary>
        public AcceptData(bool bForce, Define.ESceneKind transitionScene, bool bTutorial, bool bUpdateVersion, bool bFirst, int iUserData)
        {
            m_bForce = bForce;
            m_TransitionScene = transitionScene;
            m_bTutorial = bTutorial;
            m_bUpdateVersion = bUpdateVersion;
            m_bFirst = bFirst;
            m_iUserData = iUserData;
        }
        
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
        
        public int GetUserData()
        {
            return m_iUserData;
        }
    }
}
