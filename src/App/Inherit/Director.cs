/*
 * Scene director whose root menu is the Menu class. In IDLE, each exec polls that menu and moves
 * to END once the menu reports it has finished. IsEnd then returns true, and the scene always
 * transitions to TITLE.
 */
using UnityEngine;

using Network;

namespace App.Inherit
{
	//-----------------------------------------
	// デイレ
	//-----------------------------------------
	public class Director : SceneBase
	{
		private enum EStep
		{
			IDLE = 0,
			END,
		}
		
		private Menu m_Menu;
		
		//自分でステップ持つ
		private EStep m_Step;
		
		//--------------------------------
		// Overrideメソッド
		//--------------------------------
		// 終了チェック
		public override bool IsEnd()
		{
			return ( m_Step == EStep.END );
		}
		
		protected override Scene.SpriteStudioMenu createRootMenu()
		{
			return new Menu();
		}
		
		protected override void initialize()
		{
			// The cast relies on the root menu being the Menu built in createRootMenu.
			m_Menu = (Menu)getRootMenu();
			
			//ステップで回す
			m_Step = EStep.IDLE;
		}
		
		protected override void exec()
		{
			//イベントメニュー
			switch( m_Step )
			{
				//置くをタップするかなにかする
			case EStep.IDLE:
				
				// Menu.IsEnd forwards to its frame task, which ends both on the back button and
				// after a successful transfer.
				if(m_Menu.IsEnd())
				{
					m_Step = EStep.END;
				}
				
				break;
			}
		}
		
		protected override Define.ESceneKind getTransitionScene()
		{
			// TITLE is returned however the menu ended.
			return Define.ESceneKind.TITLE;
		}
		//--------------------------------
		// Protectedメソッド
		//--------------------------------
		// テンポラリデータ作成
		protected override TemporaryData createTemporaryData()
		{
			return new Data();
		}
	}
}
