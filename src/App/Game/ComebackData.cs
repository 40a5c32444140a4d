/*
 * Resume record for the battle scene, together with the per-member tallies it relies on.
 * ComebackData, reported as EStateCode.GAME, keeps a serialized start flag plus in-memory
 * references to the live Game.Data, a PlayerData holding a unit parameter array, and an EnemyData
 * holding a platoon index. PartyData wraps each SGameCharaData of the chosen party in a
 * MemberData. That MemberData accumulates affection gains and per-attribute star counts during
 * play, which Game.Data later reads to build the quest result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace App.Game
{
    [Serializable]
    public class MemberData
    {
        private SGameCharaData m_Data;
        private int m_iUpAffection;
        private int m_iSpecialAffection;
        /// <summary>
        /// Indexed by casting EAttribute to int, so only attributes whose value lies from 0 to 5
        /// fit; any other value throws IndexOutOfRangeException.
        /// </summary>
        private int[] m_aiStar;

        public MemberData(SGameCharaData data)
        {
            m_Data = data;
            m_iUpAffection = 0;
            m_iSpecialAffection = 0;
            m_aiStar = new int[6];
            // 星アイテムは最初なし.
            for (int i = 0; i < 6; ++i)
            {
                m_aiStar[i] = 0;
            }
        }

        public SGameCharaData GetData()
        {
            return m_Data;
        }

        public int GetUpAffection()
        {
            return m_iUpAffection;
        }
        public void UpAffection(int iAdd)
        {
            m_iUpAffection += iAdd;
        }
        /// <summary>
        /// Shorthand for a gain of one; e.g. three calls after UpAffection(2) leave GetUpAffection
        /// at 5.
        /// </summary>
        public void UpAffection()
        {
            UpAffection(1);
        }

        public int GetSpecialAffection()
        {
            return m_iSpecialAffection;
        }
        public void AddSpecialAffection(int iValue)
        {
            m_iSpecialAffection += iValue;
        }

        public int GetStar(Define.EAttribute attribute)
        {
            return m_aiStar[(int)attribute];
        }
        /// <summary>
        /// Returns the live array, not a copy, so a quest result built from it shares storage with
        /// this member.
        /// </summary>
        public int[] GetStar()
        {
            return m_aiStar;
        }
        public void AddStar(Define.EAttribute attribute, int iAddStar)
        {
            m_aiStar[(int)attribute] += iAddStar;
        }
    }

    [Serializable]
    public class PartyData
    {
        private List<MemberData> m_MemberList;
        
        public PartyData()
        {
            m_MemberList = new List<MemberData>();
        }

        public List<MemberData> GetMemberList()
        {
            return m_MemberList;
        }

        /// <summary>
        /// Appends rather than replaces, so each call adds one MemberData per listed character; a
        /// null list throws NullReferenceException in foreach.
        /// </summary>
        public void SetMember(List<SGameCharaData> memberList)
        {
            foreach(SGameCharaData data in memberList)
            {
                m_MemberList.Add(new MemberData(data));
            }
        }
    }
    
    [Serializable]
    public class PlayerData
    {
        private SUnitParameter[] m_aParameter;

        public PlayerData()
        {
        }

        public SUnitParameter[] GetParameterArray()
        {
            return m_aParameter;
        }

        public void SetParameterArray(SUnitParameter[] aParameter)
        {
            m_aParameter = aParameter;
        }
    }

    [Serializable]
    public class EnemyData
    {
        private int m_iPlatoonIndex;

        public EnemyData()
        {
        }

        public int PlatoonIndex
        {
            set
            {
                m_iPlatoonIndex = value;
            }
            get
            {
                return m_iPlatoonIndex;
            }
        }
    }

    [Serializable]
    public class ComebackData : OutputBase
    {
        const int c_m_iVersion = 4096;

        [SerializeField]
        private bool m_bStart = false;
        public bool Start
        {
            set { m_bStart = value; }
            get{ return m_bStart; }
        }

        /// <summary>
        /// Private without SerializeField, like the player and enemy data below, so Unity
        /// serialization skips it. Game.Data sets it to point back at itself.
        /// </summary>
        private Data m_PlayData = null;
        public Data GetPlayData()
        {
            return m_PlayData;
        }
        public void SetPlayData(Data playData)
        {
            m_PlayData = playData;
        }

        private PlayerData m_PlayerData = new PlayerData();
        public PlayerData GetPlayerData()
        {
            return m_PlayerData;
        }
            
        private EnemyData m_EnemyData = new EnemyData();
        public EnemyData GetEnemyData()
        {
            return m_EnemyData;
        }

        public override Define.EStateCode GetCode()
        {
            return Define.EStateCode.GAME;
        }

        protected override int getVersion()
        {
            return c_m_iVersion;
        }
    }
}
