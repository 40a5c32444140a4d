/*
 * Builds a MenuCommon from the given sprite data. On an update where the menu is not ready, it
 * puts the menu under this object's parent, starts it and destroys its own game object.
 */
namespace App
{
	public class MenuCommonCreater : AppSystem.Base
	{
		private MenuCommon	m_Menu;
		private SpriteStudioData	m_Data;

		public MenuCommonCreater( SpriteStudioData data )
		{
			m_Data = data;
		}
		protected override void createBehaviour()
		{
			m_Menu = new MenuCommon( m_Data );
			m_Menu.CreateBehaviour();
			setCallback( BehaviourObj.ECallbackType.UPDATE, update );
		}

		protected override string getObjName(){ return "MenuCommonCreater"; }

		private void update()
		{
			if( m_Menu.IsReady() == true ){ return; }
			var	self = getGameObject();
			// The parent is read before Destroy removes this object.
			m_Menu.SetParentGameObject( self.transform.parent.gameObject );	// 親を設定。
			m_Menu.StartUp();
			UnityEngine.Object.Destroy( self );
		}
	}
}
