/*
 * Saved record of a quest result, reported as EStateCode.QUEST_RESULT. Only the SQuestResultData
 * is serialized, and ComebackQuestResultAcceptData restores it.
 */
using System;
using UnityEngine;

namespace App.MyPage
{
    [Serializable]
    public class ComebackQuestResultData : OutputBase
    {
        const int c_m_iVersion = 4096;

        [SerializeField]
        private SQuestResultData m_Data;

        public SQuestResultData Data
        {
            set { m_Data = value; }
            get { return m_Data; }
        }
            

        public override Define.EStateCode GetCode()
        {
            return Define.EStateCode.QUEST_RESULT;
        }

        protected override int getVersion()
        {
            return c_m_iVersion;
        }
    }
}
