/*
 * Holds one instantiated stage prefab. SetObject creates the instance. When the START callback
 * fires, the instance is parented under this object's GameObject, placed at the local origin with
 * unit scale, and its animation is played. SetObject must run before START, or start dereferences
 * a null m_StageObject.
 */
using UnityEngine;


namespace App.Game
{
	public class Stage : AppSystem.Base
	{
		//インスタンス化本体
		private GameObject m_StageObject;
		
		//LANDから受け取った受け渡す
		public void SetObject( UnityEngine.Object obj )
		{
			// The as cast yields null if the instantiated object is not a GameObject.
			m_StageObject = GameObject.Instantiate( obj ) as GameObject;
		}
		
		protected override void createBehaviour()
		{
			//スタート設定
			setCallback(BehaviourObj.ECallbackType.START, start);
		}
		
		protected override string getObjName()
		{
			return "Stage";
		}
		
		//スタート
		private void start()
		{
			//親設定
			m_StageObject.transform.parent = getGameObject().transform;
			//座標0
			m_StageObject.transform.localPosition = Vector3.zero;
			//サイズは1
			m_StageObject.transform.localScale = Vector3.one;

			m_StageObject.animation.Play();
		}
	}
}
