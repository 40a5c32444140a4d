/*
 * Payloads entering the battle scene. AcceptData is a setter-filled set of values for a new
 * battle: party members, date string, magic stone count, helper data with guest and friend flags,
 * quest id, current party index, tutorial and challenge flags, and BP used. ComebackAcceptData
 * instead wraps a saved Game.ComebackData so a battle can resume. Game.Data.setAcceptData asks
 * IsComeback and casts to the matching class.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App.Game
{
    /// <summary>
    /// Lets the receiver test IsComeback before casting; the two subclasses share no other members.
    /// </summary>
    public abstract class AcceptDataBase : SceneAcceptData
    {
        public abstract bool IsComeback();
    }

    public class AcceptData : AcceptDataBase
    {
        /// <summary>
        /// Stored by reference. Game.Data passes it to PartyData.SetMember, whose foreach throws
        /// NullReferenceException on null, so it must be set before sending.
        /// </summary>
        private List<SGameCharaData> m_PartyMemberList;
        private string m_DateTime;
        private int m_iMagicStone;
        private SHelperData m_HelperData;
        private bool m_bGuest;
        private bool m_bFriend;
        /// <summary>
        /// Starts at 0 and the challenge flag at false; the other fields keep C# defaults until
        /// their setters run.
        /// </summary>
        private long m_lQuestId = 0;
        private int m_iCurrentParty;
         private bool m_bTutorial;
        private int m_iUseBp;
        private bool m_bChallengeBattle = false;

        public List<SGameCharaData> GetPartyMember()
        {
            return m_PartyMemberList;
        }
        public void SetPartyMember(List<SGameCharaData> partyMemberList)
        {
            m_PartyMemberList = partyMemberList;
        }
        
        public string GetDateTime()
        {
            return m_DateTime;
        }
        public void SetDateTime(string dateTime)
        {
            m_DateTime = dateTime;
        }

        public int GetMagicStone()
        {
            return m_iMagicStone;
        }
        public void SetMagicStone(int iMagicStone)
        {
            m_iMagicStone = iMagicStone;
        }

        public SHelperData GetHelperData()
        {
            return m_HelperData;
        }
        public void SetHelperData(SHelperData data)
        {
            m_HelperData = data;
        }

        public bool IsGuestHelper()
        {
            return m_bGuest;
        }
        public void SetGuestHelper(bool bFlag)
        {
            m_bGuest = bFlag;
        }

        public bool IsFriendHelper()
        {
            return m_bFriend;
        }
        public void SetFriendHelper(bool bFlag)
        {
            m_bFriend = bFlag;
        }

        public long GetQuestId()
        {
            return m_lQuestId;
        }
        public void SetQuestId(long lQuestId)
        {
            m_lQuestId = lQuestId;
        }

        public int GetCurrentParty()
        {
            return m_iCurrentParty;
        }
        public void SetCurrentParty(int iCurrentParty)
        {
            m_iCurrentParty = iCurrentParty;
        }

        public void SetTutorial(bool bTutorial)
        {
            m_bTutorial = bTutorial;
        }
        public bool IsTutorial()
        {
            return m_bTutorial;
        }

        public void SetUseBp(int iUseBp)
        {
            m_iUseBp = iUseBp;
        }
        public int GetUseBp()
        {
            return m_iUseBp;
        }

        public void SetChallengeBattle(bool bFlag)
        {
            m_bChallengeBattle = bFlag;
        }
        public bool IsChallengeBattle()
        {
            return m_bChallengeBattle;
        }

        /// <summary>
        /// False, so Game.Data copies the fields above instead of resuming.
        /// </summary>
        public override bool IsComeback()
        {
            return false;
        }
    }

    public class ComebackAcceptData : AcceptDataBase
    {
        private ComebackData m_ComebackData;

        /// <summary>
        /// Casts immediately, so an OutputBase of any other class, such as an event record, throws
        /// InvalidCastException here.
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
