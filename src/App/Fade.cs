/*
 * Drives screen transitions using a plain color fade by default or a one-shot wipe of one of three
 * kinds, and also shows a loading icon. FadeControl holds the Fade registered in start so other
 * code can select a wipe statically. WipeLoad requests menu resource 3, whose callback requests
 * menu resource 2, whose callback sets a flag. On the next update, the Wipe and LoadTask are built
 * from both resources, the resources are released, and the update callback unregisters itself.
 * Until then m_WipeObj is null, so Enable*Wipe calls are ignored and only the color fade runs.
 */
using UnityEngine;

namespace App
{
	/// <summary>
	/// フェードインスタンスの登録を管理する.
	/// </summary>
	public static class FadeControl
	{
		public static void SetInstance(Fade fadeInstance)
		{
			s_m_FadeInstance = fadeInstance;
		}
		/// <summary>
		/// These forward to the registered instance, so Fade.start must have called SetInstance
		/// first.
		/// </summary>
		public static void EnableQuestWipe()
		{
			s_m_FadeInstance.EnableQuestWipe();
		}
		public static void EnableEventWipe()
		{
			s_m_FadeInstance.EnableEventWipe();
		}
		public static void EnablePanelWipe()
		{
			s_m_FadeInstance.EnablePanelWipe();
		}
		
		private static Fade s_m_FadeInstance;
	}

	/// <summary>
	/// 画面遷移時の演出実行.
	/// </summary>
	public class Fade : AppSystem.Base
	{
		/// <summary>
		/// ロード中表示.
		/// </summary>
		private class LoadTask : SpriteStudio.MenuTask
		{
			public LoadTask( SpriteStudioData data ) : base(data)
			{}
			public void SetActiveGameObject( bool bFlag )
			{
				getGameObject().SetActive( bFlag );
			}
			protected override void initialized()
			{
				// The first content cell is put on the system layer at the sprite object depth,
				// then hidden until EnableLoadIcon shows it.
				GameObject goCell = getContentTask(0).GetGameObject();
				goCell.layer = AppSystem.Define.Layer;
				goCell.transform.localPosition = new Vector3( 0.0f, 0.0f, SpriteStudio.Define.ObjectSpace );
				SetActiveGameObject( false );
			}
		}

		/// <summary>
		/// FadeのStep.
		/// </summary>
		private enum EStep
		{
			WIPE_OUT,
			WIPE_IN,
			IDLE,
		};
		
		/// <summary>
		/// フェードタイプ.
		/// </summary>
		private enum EWipe
		{
			NONE = 0,
			QUEST,
			EVENT,
			PANEL,
		};
		

		/// <summary>
		/// 指定の色でフェードイン開始する.
		/// </summary>
		public void FadeIn( Color color, float fTime )
		{
			// When a wipe is selected, color and time are ignored. The final else covers PANEL.
			if(m_Wipe != EWipe.NONE)
			{
				if (m_Wipe == EWipe.QUEST)
				{
					m_WipeObj.QuestWipeIn();
				}
				else if(m_Wipe == EWipe.EVENT)
				{
					m_WipeObj.EventWipeIn();
				}
				else
				{
					m_WipeObj.PanelWipeIn();
				}
				m_Step = EStep.WIPE_IN;
			}
			else
			{
				m_Fade.FadeIn( color, fTime );
			}
		}

		/// <summary>
		/// 指定の色でフェードアウト開始する.
		/// </summary>
		public void FadeOut( Color color, float fTime )
		{
			if(m_Wipe != EWipe.NONE)
			{
				if (m_Wipe == EWipe.QUEST)
				{
					m_WipeObj.QuestWipeOut();
				}
				else if(m_Wipe == EWipe.EVENT)
				{
					m_WipeObj.EventWipeOut();
				}
				else
				{
					m_WipeObj.PanelWipeOut();
				}
				// lateUpdate has no WIPE_OUT case, so the selected wipe stays set until the
				// following wipe-in finishes.
				m_Step = EStep.WIPE_OUT;
			}
			else
			{
				m_Fade.FadeOut( color, fTime );
			}
		}

		/// <summary>
		/// フェード実行中かどうか.
		/// </summary>
		public bool IsFade()
		{
			// Which object answers depends on m_Wipe, so these report the wipe only while a wipe
			// kind is selected.
			return m_Wipe == EWipe.NONE ? m_Fade.IsFade() : m_WipeObj.IsPlaying();
		}

		/// <summary>
		/// 描画するかどうか.
		/// </summary>
		public bool IsDraw()
		{
			return m_Wipe == EWipe.NONE ? m_Fade.IsDraw() : m_WipeObj.IsActive();
		}

		/// <summary>
		/// ワイプ・ローディング用リソースのロード.
		/// </summary>
		public void WipeLoad()
		{
			AppSystem.Control.LoadResource( wipeMenuLoad, ResourceDefine.ECategory.MENU, 3 );
		}
		/// <summary>
		/// クエストフェーズワイプの有効化
		/// </summary>
		public void EnableQuestWipe()
		{
			if (m_WipeObj == null)
			{
				return;
			}
			m_Wipe = EWipe.QUEST;
		}
		/// <summary>
		/// イベントフェーズワイプの有効化
		/// </summary>
		public void EnableEventWipe()
		{
			if (m_WipeObj == null)
			{
				return;
			}
			m_Wipe = EWipe.EVENT;
		}
		/// <summary>
		/// ガチャ演出ワイプの有効化
		/// </summary>
		public void EnablePanelWipe()
		{
			if (m_WipeObj == null)
			{
				return;
			}
			m_Wipe = EWipe.PANEL;
		}

		/// <summary>
		/// ロード中アイコン表示
		/// </summary>
		public void EnableLoadIcon()
		{
			// Acts only when the load task exists and reports active. Before the wipe resources
			// are built, this does nothing.
			if( m_LoadTask != null && m_LoadTask.IsActive() )
			{
				m_LoadTask.SetActiveGameObject( true );
			}
		}
		/// <summary>
		/// ロード中アイコン非表示
		/// </summary>
		public void DisableLoadIcon()
		{
			if( m_LoadTask != null && m_LoadTask.IsActive() )
			{
				m_LoadTask.SetActiveGameObject( false );
			}
		}

		/// <summary>
		/// Behaviour作成.
		/// </summary>
		protected override void createBehaviour()
		{
			setCallback( BehaviourObj.ECallbackType.START,			start );
			setCallback( BehaviourObj.ECallbackType.UPDATE,			update );
			setCallback( BehaviourObj.ECallbackType.LATE_UPDATE,	lateUpdate );
		}

		/// <summary>
		/// オブジェクト名を取得.
		/// </summary>
		protected override string getObjName()
		{
			return "FadeRoot";
		}

		/// <summary>
		/// 初回のみ1回実行される処理.
		/// </summary>
		private void start()
		{
			m_Fade = new AppSystem.Fade();
			m_Fade.CreateBehaviour();
			m_Fade.SetParentGameObject( getGameObject() );
			m_bWipeLoad = false;
			m_Wipe = EWipe.NONE;
			m_Step = EStep.IDLE;

			// From here on, FadeControl forwards its wipe selections to this instance.
			FadeControl.SetInstance(this);
		}

		/// <summary>
		/// 毎Update実行される処理.
		/// </summary>
		private void update()
		{
			if ( !m_bWipeLoad )
			{
				return;
			}

			// Runs once, after both menu resources have loaded. The wipe receives both objects,
			// and the load task uses the SpriteStudioData on the load object.
			m_WipeObj = new Wipe();
			m_WipeObj.CreateBehaviour();
			m_WipeObj.SetParentGameObject( getGameObject() );
			Object objWipe = AppSystem.Control.GetResource( ResourceDefine.ECategory.MENU, 3 );
			Object objLoad = AppSystem.Control.GetResource( ResourceDefine.ECategory.MENU, 2 );
			m_WipeObj.SetData( objWipe, objLoad );
			m_LoadTask = new LoadTask( ( ( GameObject )objLoad ).GetComponent<SpriteStudioData>() );
			m_LoadTask.Init();
			m_LoadTask.SetParentGameObject( getGameObject() );
			// Both resources are released only after Wipe and LoadTask have been given them.
			AppSystem.Control.ReleaseResource( ResourceDefine.ECategory.MENU, 3 );
			AppSystem.Control.ReleaseResource( ResourceDefine.ECategory.MENU, 2 );

			// 完了.
			m_bWipeLoad = false;
			// Removing the UPDATE callback stops this build step from running again.
			setCallback( BehaviourObj.ECallbackType.UPDATE, null );
		}

		/// <summary>
		/// 毎レイトUpdate実行される処理.
		/// </summary>
		private void lateUpdate()
		{
			switch ( m_Step )
			{
				case EStep.WIPE_IN:
				{
					// When the wipe-in animation ends, the active wipe kind is disabled and m_Wipe
					// returns to NONE. Each Enable*Wipe selection therefore covers one out/in
					// pair, and later fades use the color fade again.
					if ( !m_WipeObj.IsPlaying() )
					{
						if (m_Wipe == EWipe.QUEST)
						{
							m_WipeObj.QuestDisable();
						}
						else if(m_Wipe == EWipe.EVENT)
						{
							m_WipeObj.EventDisable();
						}
						else
						{
							m_WipeObj.PanelDisable();
						}
						m_Wipe = EWipe.NONE;
						m_Step = EStep.IDLE;
					}
				}
				break;
			}

			if ( m_LoadTask != null )
			{
				// Once the load task exists, it is updated every frame whatever the step.
				m_LoadTask.Update();
			}
			
		}

		/// <summary>
		/// ワイプメニュー読込み完了.
		/// </summary>
		private void wipeMenuLoad( Object obj )
		{
			// Chains the second load so that loadMenuLoad fires only after both menu resources
			// have loaded.
			AppSystem.Control.LoadResource( loadMenuLoad, ResourceDefine.ECategory.MENU, 2 );
		}

		/// <summary>
		/// ロードメニュー読込み完了.
		/// </summary>
		private void loadMenuLoad( Object obj )
		{
			m_bWipeLoad = true;
		}


		private AppSystem.Fade m_Fade;
		private Wipe m_WipeObj;
		private LoadTask m_LoadTask;
		private bool m_bWipeLoad;
		private EWipe m_Wipe;
		private EStep m_Step;
	}
}
