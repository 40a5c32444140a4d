/*
 * Builds a flat, index-addressed list of Obj wrappers for every Transform under a UI root. Callers
 * can fetch an entry, clone one, or attach a new GameObject under one. New entries are only
 * appended, so indices returned earlier stay valid and the constructor's numbering does not shift.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NGUI
{
    /// <summary>
    /// ルート.
    /// </summary>
    public class Root
    {
        /// <summary>
        /// オブジェクトリスト.
        /// </summary>
        private List<NGUI.Obj> m_ObjList = null;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public Root( GameObject rootObj )
        {
            // すべての子オブジェクトをリストにいれる
            Transform[] aTransform = rootObj.GetComponentsInChildren<Transform>( true );
            // Passing true includes inactive objects, and the list also contains the root itself.
            int iObjNum = aTransform.Length;
            m_ObjList = new List<Obj>();
            for( int i = 0; i < iObjNum; i++ )
            {
                GameObject obj = aTransform[ i ].gameObject;
                Obj load = new Obj( obj );
                // Every collected object is activated, so hidden children become visible when the
                // Root is built.
                load.SetActive( true );
                m_ObjList.Add( load );
            }
        }

        /// <summary>
        /// オブジェクトの取得.
        /// </summary>
        public Obj GetObj( int iObjNo )
        {
            if( iObjNo >= m_ObjList.Count )
            {
                return null;
            }
            return m_ObjList[ iObjNo ];
        }

		/// <summary>
		/// オブジェクトのクローンを作成する.
		/// </summary>
		public int CloneObj( int iObjNo )
		{
			if( iObjNo >= m_ObjList.Count )
			{
				return -1;
			}

			GameObject objBase = m_ObjList[ iObjNo ].GetGameObject();
			GameObject objClone = UnityEngine.Object.Instantiate( objBase ) as GameObject;
			
			// Instantiate leaves the copy without a parent, and setting the parent keeps its world
			// transform. Local position and scale are copied afterwards so the clone sits where
			// the original does relative to the shared parent.
			objClone.transform.parent = objBase.transform.parent;
			objClone.transform.localPosition = objBase.transform.localPosition;
			objClone.transform.localScale = objBase.transform.localScale;
			// Only the clone's root is wrapped, and its children get no entries. The method
			// returns the new index, or -1 when iObjNo is past the end.
			m_ObjList.Add( new Obj( objClone ) );
			
			return m_ObjList.Count - 1;
		}

		/// <summary>
		/// 親にオブジェクトを追加する.
		/// </summary>
		public int AddObj( int iObjNo, GameObject obj )
		{
			if( iObjNo >= m_ObjList.Count )
			{
				return -1;
			}
			
			GameObject objParrent = m_ObjList[ iObjNo ].GetGameObject();
			
			// Local values are read before reparenting and written back afterwards, so obj keeps
			// the same offset under its new parent instead of keeping its world placement.
			Vector3 pos = obj.transform.localPosition;
			Vector3 scale = obj.transform.localScale;
			
			obj.transform.parent = objParrent.transform;
			obj.transform.localPosition = pos;
			obj.transform.localScale = scale;
			
			m_ObjList.Add( new NGUI.Obj( obj ) );
			
			return m_ObjList.Count - 1;
		}

	}

}

// EOF
