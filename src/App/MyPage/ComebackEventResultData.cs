/*
 * Saved record of an event result, reported as EStateCode.EVENT_RESULT. Only the SEventResultData
 * is serialized, and ComebackEventResultAcceptData restores it.
 */
using System;
using UnityEngine;

namespace App.MyPage
{
    [Serializable]
    public class ComebackEventResultData : OutputBase
    {
        const int c_m_iVersion = 4096;

        [SerializeField]
        private SEventResultData m_Data;

        public SEventResultData Data
        {
            set { m_Data = value; }
            get { return m_Data; }
        }
            

        public override Define.EStateCode GetCode()
        {
            return Define.EStateCode.EVENT_RESULT;
        }

        protected override int getVersion()
        {
            return c_m_iVersion;
        }
    }
}
