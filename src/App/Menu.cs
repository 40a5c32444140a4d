/*
 * Draws the download progress screen. Menu adds a single FrameTask in initialize and forwards
 * Director's Active call to it. FrameTask builds its content tasks hidden, with the gauge attached
 * under a part of the null task and the ticker attached under the gauge. Active stores the file
 * total and the count callback, shows the parts and switches to ACTIVE. In ACTIVE, each frame
 * either opens an offline window or sets the gauge to downloaded / total; closing the window
 * returns to ACTIVE.
 */
using SpriteStudio;
using System;
using UnityEngine;

namespace App
{
	namespace DownLoad
	{
		public class Menu : MenuObj
		{
			//. メンバ変数
			private FrameTask								m_FrameTask;

			//. メソッド
			protected override string getObjName()
			{
				return "Menu";
			}
			public void Active( int iNumDownLoadFile, Func<int> getNumDownLoadedFileFunction )
			{
				// m_FrameTask is assigned only in initialize, so Active must come after
				// initialization.
				m_FrameTask.Active( iNumDownLoadFile, getNumDownLoadedFileFunction );
			}
			protected override void initialize()
			{
				m_FrameTask	= addMenuTask<FrameTask>( new FrameTask() );
			}

			//. メンバクラス
			private class FrameTask : MenuBaseTask
			{
				//. メンバ変数
				private MenuPartTask					m_NullTask;
				private MenuPartTask					m_GaugeTask;

				private int								m_iNumDownLoadFile;
				private Func<int>                       m_GetNumDownLoadedFileFunction;
				/// <summary>
				/// IDLE until Active is called, so exec does nothing before that. WINDOW stops
				/// gauge updates and reachability checks until closeWindow.
				/// </summary>
				private EStep							m_Step;

				//. メソッド
				public void Active( int iNumDownLoadFile, Func<int> getNumDownLoadedFileFunction )
				{
					m_iNumDownLoadFile				= iNumDownLoadFile;
					m_GetNumDownLoadedFileFunction	= getNumDownLoadedFileFunction;

					// NetworkLoad通信中
					MenuPartTask	loadTask	= getContentTask( 0 );
					loadTask.SetActiveGameObject( true );
					loadTask.SetAnimationLoop( true );
					// If IsFirst is false, part 1 of the loading task is hidden and its animation
					// paused.
					if( ! ( (Data)App.Data.GetSceneTemporaryData() ).IsFirst() )
					{
						loadTask.GetPartGameObject( 1 ).SetActive( false );
						loadTask.PauseAnimation();
					}

					m_NullTask.SetActiveGameObject( true );

					m_Step	= EStep.ACTIVE;
				}
				// 初期化.
				protected override void initialize()
				{
					// 大きいローディング
					MenuPartTask loadTask = getContentTask(0);
					loadTask.SetActiveGameObject(false);

					// NetworkLoad！が書いている部分.
					m_NullTask	= getContentTask(1);
					m_NullTask.SetActiveGameObject(false);
					m_NullTask.SetAnimationLoop(true);
					m_NullTask.PlayAnimation();
					m_NullTask.SetText(9, AppSystem.Control.GetMessage(15));

					// 途中経過のパーコード.
					m_GaugeTask = getContentTask(2);
					// Parents the gauge to part 7 of the null task with zero offset, so it is
					// shown and hidden with that task.
					m_GaugeTask.SetParentGameObject(m_NullTask.GetPartGameObject(7), Vector3.zero);
					// Resets the gauge and its text to 0 before any download starts.
					setGauge(0.0f);

					// Now Loadingが流れるタスク.
					MenuPartTask tickTask = getContentTask(3);
					tickTask.SetAnimationLoop(true);
					tickTask.PlayAnimation();
					tickTask.SetParentGameObject(m_GaugeTask.GetPartGameObject(1), Vector3.zero);

					m_Step = EStep.IDLE;
				}
				protected override void exec()
				{
					switch( m_Step )
					{
					case EStep.ACTIVE:
						// Checked every ACTIVE frame. Switching to WINDOW stops more windows from
						// opening while one is shown.
						if( Application.internetReachability == NetworkReachability.NotReachable )
						{
							Control.SetFadeData( SpriteStudio.Define.TopLayer, -2.0f * SpriteStudio.Define.ObjectSpace, 0.6f, false );
							Control.FadeOut( Color.black, 0.2f );
							string title	= AppSystem.Control.GetMessage( 18 );
							string mes		= AppSystem.Control.GetMessage( 19 );
							MenuCommonControl.OpenSystemWindow( title, mes, closeWindow );
							m_Step	= EStep.WINDOW;
						}
						else
						{
							// The float cast keeps the fraction: 3 of 12 files gives 0.25.
							// Director only calls Active when the total is above zero.
							setGauge( (float)m_GetNumDownLoadedFileFunction() / m_iNumDownLoadFile );
						}
						break;
					}
				}
				// 読み込むデータのインデックスを返す
				protected override int getLoadDataIndex()
				{
					return 45;
				}
				//. ContentTasks
				protected override SpriteStudio.CombineTask.ContentTask createContentTask( int iAnimationIndex )
				{
					return new PartTask();
				}
				//. メソッド
				// ゲージを設定
				private void setGauge( float fRate )
				{
					// Truncates toward zero: a rate of 0.257 gives 25, which is used both as the
					// gauge animation frame and as the number formatted into message 14.
					int	iGauge	= (int)( fRate * 100.0f );
					m_GaugeTask.SetAnimationFrame( iGauge );
					m_GaugeTask.PauseAnimation();
					m_NullTask.SetText( 8, string.Format( AppSystem.Control.GetMessage( 14 ), iGauge ) );
				}
				private void closeWindow()
				{
					Control.FadeIn( Color.black, 0.2f );
					// Going back to ACTIVE means reachability is checked again next frame, and the
					// window reopens if the device is still offline.
					m_Step	= EStep.ACTIVE;
				}

				//. メンバクラス
				private class PartTask : MenuPartTask
				{
					//. メソッド
					// 初期化.
					protected override void initialize()
					{
					}
				}

				//. 列挙
				private enum EStep
				{
					IDLE,
					ACTIVE,
					WINDOW,
				}
			}
		}
	}
}
