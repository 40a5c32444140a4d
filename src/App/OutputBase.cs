/*
 * Base of the saved records used to resume a scene. Each subclass reports its state code and
 * supplies a version number through getVersion, which CreateVersion copies into m_iVersion. Before
 * that call, GetVersion returns 0.
 */
using System;
using UnityEngine;

namespace App
{
	[Serializable]
	public abstract class OutputBase
	{
		public abstract Define.EStateCode GetCode();
        
		[SerializeField]
		private int m_iKey = 0;
		public int Key
        {
            get { return m_iKey; }
            set { m_iKey = value; }
        }
        
        private int m_iVersion = 0;
        public void CreateVersion()
        {
	        m_iVersion = getVersion();
        }
        public int GetVersion()
        {
            return m_iVersion;
        }
        protected abstract int getVersion();
	}
}
