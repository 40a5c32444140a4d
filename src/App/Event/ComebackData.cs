/*
 * Resume record for the event scene, reported as EStateCode.EVENT. Script id, frame and branch
 * list are serialized fields, while the live Event.Data it points back to is kept only in memory.
 * Event.Data reads that back-reference to restore its state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace App.Event
{
    [Serializable]
    public class ComebackData : OutputBase
    {
        const int c_m_iVersion = 4096;

        [SerializeField]
        private int m_iScriptId = 0;
        public int ScriptId
        {
            set { m_iScriptId = value; }
            get { return m_iScriptId; }
        }
        
        [SerializeField]
        private int m_iFrame = 0;
        public int Frame
        {
            set { m_iFrame = value; }
            get { return m_iFrame; }
        }

        /// <summary>
        /// Private and not marked SerializeField, so Unity serialization does not store it.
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

        [SerializeField]
        private List<SBranchData> m_BranchList = new List<SBranchData>();
        public List<SBranchData> GetBranchList()
        {
            return m_BranchList;
        }
        public void AddBranchList(SBranchData data)
        {
            m_BranchList.Add(data);
        }

        public override Define.EStateCode GetCode()
        {
            return Define.EStateCode.EVENT;
        }

        protected override int getVersion()
        {
            return c_m_iVersion;
        }
    }
}
