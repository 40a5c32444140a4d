/*
 * Two payload kinds enter the event scene, told apart by IsComeback. AcceptData carries a fresh
 * event's character, background id, date string, quest id and tutorial flag set through setters.
 * ComebackAcceptData wraps a saved ComebackData so an interrupted event can resume.
 * Event.Data.setAcceptData asks IsComeback first and then casts to the matching class.
 */
using UnityEngine;

namespace App.Event
{
    /// <summary>
    /// Common base so the receiving scene can test IsComeback before choosing which concrete class
    /// to cast to.
    /// </summary>
    public abstract class AcceptDataBase : SceneAcceptData
    {
        public abstract bool IsComeback();
    }

    public class AcceptData : AcceptDataBase
    {
        private SCharaData m_EventChara;
        private int m_iBgId;
        private string m_DateTime;
        private long m_lQuestId;
        private bool m_bTutorial;

        public SCharaData GetEventChara()
        {
            return m_EventChara;
        }
        public void SetEventChara(SCharaData eventChara, int iBgId)
        {
            m_EventChara = eventChara;
        }

        public int GetEventBg()
        {
            return m_iBgId;
        }
        public void SetEventBg(int iBgId)
        {
            m_iBgId = iBgId;
        }

        public string GetDateTime()
        {
            return m_DateTime;
        }
        public void SetDateTime(string dateTime)
        {
            m_DateTime = dateTime;
        }

        public long GetQuestId()
        {
            return m_lQuestId;
        }
        public void SetQuestId(long lQuestId)
        {
            m_lQuestId = lQuestId;
        }

        public void SetTutorial(bool bTutorial)
        {
            m_bTutorial = bTutorial;
        }
        public bool IsTutorial()
        {
            return m_bTutorial;
        }

        public override bool IsComeback()
        {
            return false;
        }
    }

    public class ComebackAcceptData : AcceptDataBase
    {
        private ComebackData m_ComebackData;

        /// <summary>
        /// Takes the base OutputBase and casts at once, so a record of any other output class fails
        /// here with InvalidCastException.
        /// </summary>
        public ComebackAcceptData(OutputBase comeBackData)
        {
            m_ComebackData = (ComebackData)comeBackData;
        }

        public ComebackData GetData()
        {
            return m_ComebackData;
        }

        public override bool IsComeback()
        {
            return true;
        }
    }
}
