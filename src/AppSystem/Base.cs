/*
 * Gives a plain C# class a Unity GameObject carrying a BehaviourObj. CreateBehaviour must run
 * before the helpers do anything, and subclasses hook in through createBehaviour. An empty name
 * leaves the behaviour null, so the callback, coroutine, invoke and resident helpers do nothing,
 * setCoroutine returns null and getGameObject returns null.
 */
using UnityEngine;
using System.Collections;

namespace AppSystem
{
	/// <summary>
	/// ベース.
	/// </summary>
	public abstract class Base
	{
		private BehaviourObj m_Behaviour = null;

		public Base()
		{
			m_Behaviour = null;
		}

		protected abstract string getObjName();

		public void CreateBehaviour()
		{
			// An empty name means the object gets no GameObject at all.
			if( getObjName() == string.Empty ){
				// 名称で有効か判定.
				return;
			}

			m_Behaviour = new GameObject( getObjName() ).AddComponent<BehaviourObj>();
			// Runs after the component exists, so subclasses can register callbacks on it here.
			createBehaviour();
		}

		public void SetActiveGameObject( bool bFlag )
		{
			getGameObject().SetActive( bFlag );
		}

		public void SetParentGameObject( GameObject parentGameObject )
		{
			if( m_Behaviour == null ){
				return;
			}

			if( parentGameObject == null ){
				return;
			}

			// Assigning transform.parent keeps the world position and changes the local values.
			// Saving and restoring them keeps the same local offset and scale under the new
			// parent.
			GameObject gameObject = getGameObject();
			Vector3 pos = gameObject.transform.localPosition;
			Vector3 scl = gameObject.transform.localScale;
			gameObject.transform.parent = parentGameObject.transform;
			gameObject.transform.localPosition = pos;
			gameObject.transform.localScale = scl;
		}

		public void Destroy()
		{
			UnityEngine.Object.Destroy( getGameObject() );
		}

		protected void setCallback( BehaviourObj.ECallbackType callbackType, System.Action callback )
		{
			if( m_Behaviour == null ){
				return;
			}

			m_Behaviour.SetCallback( callbackType, callback );
		}

		protected Coroutine setCoroutine( IEnumerator coroutine )
		{
			if( m_Behaviour == null ){
				return null;
			}

			return m_Behaviour.StartCoroutine( coroutine );
		}

		protected void invoke( System.Action callback, float fTime )
		{
			if( m_Behaviour == null ){
				return;
			}

			// Registers the callback under INVOKE, then asks the behaviour to fire it after fTime.
			m_Behaviour.SetCallback( BehaviourObj.ECallbackType.INVOKE, callback );
			m_Behaviour.Invoke( fTime );
		}

		protected void resident()
		{
			if( m_Behaviour == null ){
				return;
			}

			m_Behaviour.Resident();
		}

		protected virtual void createBehaviour(){}

		protected GameObject getGameObject()
		{
			if( m_Behaviour == null ){
				return null;
			}

			return m_Behaviour.gameObject;
		}
	}
}
