/*
 * Carries the return scene and tutorial flag into the prologue. Prologue.Data copies both from
 * AcceptData in setAcceptData and builds the handoff for MYPAGE (a tutorial accept object) or
 * TITLE; any other scene gets null.
 */
using UnityEngine;

namespace App
{
	namespace Prologue
	{
		// 遷移先のデータ
		public class AcceptData : SceneAcceptData
		{
			//. メンバ変数
			private Define.ESceneKind m_TransitionScene;
			private bool m_bTutorial;

			//. メソッド
			public AcceptData( Define.ESceneKind transitionScene, bool bTutorial )
			{
				m_TransitionScene	= transitionScene;
				m_bTutorial		= bTutorial;
			}
			public Define.ESceneKind GetTransitionScene()
			{
				return m_TransitionScene;
			}
			public bool IsTutorial()
			{
				return m_bTutorial;
			}
		}
		public class Data : TemporaryData
		{
			// 読み込むメニューデータ.
			public enum EFileKind
			{
				/// <summary>
				/// Takes its value from the prologue entry of the resource menu index.
				/// </summary>
				CHAP_1 = (int)ResourceDefine.EIndexMenu.PROLOGUE,
			}

			//. メンバ変数
			private Define.ESceneKind m_TransitionScene;
			private bool m_bTutorial;

			//. メソッド
			public Define.ESceneKind GetTransitionScene()
			{
				return m_TransitionScene;
			}
			public bool IsTutorial()
			{
				return m_bTutorial;
			}

			// TemporaryData
			// 遷移先のシーンの受渡しシーンを返す.
			protected override SceneAcceptData getAcceptData( Define.ESceneKind kind )
			{
				SceneAcceptData acceptData	= null;
				switch( kind )
				{
				case Define.ESceneKind.MYPAGE:
					{
						acceptData	= new MyPage.TutorialAcceptData();
					}
					break;
				case Define.ESceneKind.TITLE:
					{
						acceptData	= new Title.AcceptData();
					}
					break;
				}
				return acceptData;
			}
			// このシーンの受渡しデータを設定する.
			protected override void setAcceptData( SceneAcceptData data )
			{
				// The cast throws InvalidCastException if handoff data of another type is passed.
				AcceptData acceptData	= (AcceptData)data;
				m_TransitionScene	= acceptData.GetTransitionScene();
				m_bTutorial			= acceptData.IsTutorial();
			}
		}
	}
}
