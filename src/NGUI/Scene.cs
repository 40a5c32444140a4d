/*
 * Maps packed object ids onto root objects found in the scene by name. An id holds a root number
 * in bits 24 and up and an object number in its low 24 bits. GetObj, CloneObj and AddObj split the
 * id, check the root number against the roots and pass the object number to that Root.
 */
using UnityEngine;

namespace NGUI
{
    public class Scene
    {
        /// <summary>
        /// One Root per name, in name order, so a name's index is its root number in ids.
        /// </summary>
        public Scene(string[] aRootName)
        {
            int iNumRoot = aRootName.Length;
            m_aRoot = new Root[iNumRoot];

            for(int i = 0;i<iNumRoot;++i)
            {
                m_aRoot[i] = new Root(GameObject.Find(aRootName[i]));
            }
        }

        public Obj GetObj(int iObjId)
        {
            int iRootNo = getRootNo(iObjId);

            if( m_aRoot.Length <= iRootNo ){
                return null;
            }

            return m_aRoot[iRootNo].GetObj( getObjNo(iObjId) );
        }

        public int CloneObj(int iObjId)
        {
            int iRootNo = getRootNo(iObjId);

            if( m_aRoot.Length <= iRootNo ){
                return -1;
            }

            // ORs the root id back in so the caller gets a full id; e.g. root 2, object 5 gives
            // 0x02000005.
            return m_aRoot[iRootNo].CloneObj( getObjNo(iObjId) ) | getRootId(iRootNo);
        }

        public int AddObj(int iObjId, GameObject obj)
        {
            int iRootNo = getRootNo(iObjId);

            if( m_aRoot.Length <= iRootNo ){
                return -1;
            }

            return m_aRoot[iRootNo].AddObj( getObjNo(iObjId), obj ) | getRootId(iRootNo);
        }

        public void SetParentObj(GameObject obj)
        {
            // Reparents object number 0 of every root under obj.
            for(int i = m_aRoot.Length ,objNo = 0;objNo<i;objNo++)
            {
                GameObject attachObj = m_aRoot[objNo].GetObj(0).GetGameObject();
                attachObj.transform.parent = obj.transform;
            }
        }

        public static int getRootId(int iRootNo)
        {
            return iRootNo << c_m_iShiftRootId;
        }

        private int getRootNo(int iObjId)
        {
            return iObjId >> c_m_iShiftRootId;
        }

        private int getObjNo(int iObjId)
        {
            return iObjId & 0x00ffffff;
        }

        private const int c_m_iShiftRootId = 24;
        private Root[] m_aRoot;
    }

}
