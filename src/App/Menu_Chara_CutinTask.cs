/*
 * Plays a one-shot character cut-in. The constructor asks for the character message resource,
 * loadSuccess builds the message manager, and initialize adds a hidden character task. startUp
 * places that character on part 2 of the first content animation and puts the character's message
 * in text slot 1. The task ends once that animation stops playing.
 */
using UnityEngine;
using System;
using Text = System.Text;

using AppSystem;
using static App.Define;

namespace App
{
namespace Game
{
public partial class Menu
{
	private partial class Chara
	{
		// カットイン
		private class CutinTask : MenuBaseTask
		{
			private enum EStep
			{
				ACTIVE = 0,
				END,
			}

			private class PartTask : MenuPartTask
			{
				public PartTask()
				{
				}

				protected override void initialize()
				{
					// Not looping, so IsPlaying eventually turns false and exec can end the task.
					setLoop( false );
					setUpdateFrame( true );
				}
			}

			private class CharaTask : Chara.SystemicTask
			{
				public CharaTask( int iId )
					: base( iId )
				{
				}

				protected override void initialize()
				{
					base.initialize();
					// Kept hidden until startUp parents it to the animation.
					SetActiveGameObject( false );
					setUpdateFrame( true );
				}
			}



			private EStep	m_Step;
			private int		m_iFrame;
			private int		m_iCharaId;

			private CharaTask			m_Chara;

			private CharaMessageManager	m_MessageManager;



			public CutinTask( int iCharaId, Action<ResourceLoadSuccessCallback, ResourceDefine.ECategory, int> loadResourceFunction )
			{
				m_iCharaId = iCharaId;
				// loadSuccess receives the loaded object, and m_MessageManager stays null until
				// then.
				loadResourceFunction( loadSuccess, ResourceDefine.ECategory.BATTLECHARAMESSAGE, 1 );
			}

			public override bool IsEnd()
			{
				return ( m_Step == EStep.END ) ? true : false;
			}



			protected override void initialize()
			{
				m_Chara = addTask<CharaTask>( new CharaTask( m_iCharaId ) );
				m_Step = EStep.ACTIVE;
			}

			protected override void startUp()
			{
				// This uses m_MessageManager, so the resource must have loaded by this point.
				m_MessageManager.SetParentGameObject( getGameObject() );

				MenuPartTask partTask = getContentTask( 0 );
				m_Chara.SetParentGameObject( partTask.GetPartGameObject( 2 ), Vector3.zero );
				m_Chara.SetActiveGameObject( true );

				partTask.SetText( 1, m_MessageManager.GetMessage( m_iCharaId ) );
			}

			protected override void exec()
			{
				switch( m_Step )
				{
				case EStep.ACTIVE:
					// IsEnd turns true on the first exec after the animation finishes.
					if( getContentTask( 0 ).IsPlaying() == false )
					{
						m_Step = EStep.END;
					}
					break;
				}
			}

			protected override int getLoadDataIndex()
			{
				return 35;
			}

			protected override MenuBaseTask.ContentTask createContentTask( int iAnimationIndex )
			{
				return new PartTask();
			}

			protected override bool isReady()
			{
				return ( m_MessageManager == null ) ? true : false;
			}

			private void loadSuccess( UnityEngine.Object obj )
			{
				m_MessageManager = new CharaMessageManager();
				m_MessageManager.CreateBehaviour();
				m_MessageManager.SetMessageData( obj );
			}
		}
	}
}

}
}
