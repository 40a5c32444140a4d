/*
 * Runs the asset download scene as a step machine that exec polls every frame. initialize keeps
 * the screen awake and requests asset bundle info. successGetInfo stores the asset URI and list
 * name, then starts the list download. Once the list finishes, exec either shows the progress menu
 * and starts the file download, or ends at once when no files are needed. Disk-full errors go
 * through downLoadError and a message window whose close callback advances m_ErrorStep. end()
 * marks the scene finished and may request a version update, and onDestroy restores the sleep
 * setting.
 */
using App.Network.System;
using App.Network.User;
using AppSystem;
using Scene;
using SpriteStudio;
using System;
using UnityEngine;

namespace App
{
	namespace DownLoad
	{
		public class Director : SceneBase
		{
			//. メンバ変数
			private Menu									m_Menu;
			/// <summary>
			/// Moves WAIT_INFO -&gt; WAIT_LIST -&gt; WAIT_FILE -&gt; END, and IsEnd reports END.
			/// </summary>
			private EStep									m_Step;
			/// <summary>
			/// Disk-full dialog state: NONE -&gt; WINDOW_WAIT (openWindow) -&gt; END (closeWindow)
			/// -&gt; NONE again when downLoadError gives up.
			/// </summary>
			private EErrorStep								m_ErrorStep;

			//. メソッド
			public Director()
			{
			}
			public override bool IsEnd()
			{
				return m_Step == EStep.END;
			}
			protected override void initialize()
			{
				// Stays on for the whole scene and is reset to the system setting in onDestroy.
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
				requestNetwork<CommunicationInfo>(
					new CommunicationInfo( successGetInfo )	// 成功時デリゲート
					);
				// exec has no WAIT_INFO case, so nothing advances until the info request succeeds
				// and downLoadList runs.
				m_Step	= EStep.WAIT_INFO;
			}
			protected override void exec()
			{
				switch( m_Step )
				{
				case EStep.WAIT_LIST:
					{
						// While the list download is still running, wait and poll again next
						// frame.
						if( isDownLoad() ) break;
						int	iNumDownLoadFile	= getNumDownLoadFile();
						if( iNumDownLoadFile > 0 )
						{
							disableLoadIcon();
							// Passes the method group as a delegate, so the menu pulls the live
							// downloaded count each frame instead of being pushed updates.
							m_Menu.Active( iNumDownLoadFile, getNumDownLoadedFile );
							m_ErrorStep	= EErrorStep.NONE;
							// The first argument is the negated tutorial flag, and downLoadError
							// is the callback for IO errors during the file download.
							downLoadFileStart( ! ((Data)App.Data.GetSceneTemporaryData()).IsTutorial(), downLoadError );
							m_Step	= EStep.WAIT_FILE;
						}
						else
						{
							// With zero files to fetch, the menu is never activated and the scene
							// finishes straight from WAIT_LIST.
							end();
						}
					}
					break;
				case EStep.WAIT_FILE:
					if( isDownLoad() ) break;
					end();
					break;
				}
			}
			protected override void onDestroy()
			{
				Screen.sleepTimeout	= SleepTimeout.SystemSetting;
			}
			// MenuSystem.SceneBase
			protected override SpriteStudioMenu createRootMenu()
			{
				return new Menu();
			}
			protected override void preparation()
			{
			}
			protected override Define.ESceneKind getTransitionScene()
			{
				return ((Data)App.Data.GetSceneTemporaryData()).GetTransitionScene();
			}
			protected override TemporaryData createTemporaryData()
			{
				return new Data();
			}
			// 通信成功時
			private void successGetInfo( App.Network.System.SResultAssetBundleInfo data )
			{
				// These static settings are written before downLoadList starts the list download.
				AppSystem.Define.AssetURI = data.asset_uri;
				AppSystem.Define.AssetListName = data.asset_list_name;
				downLoadList();
			}
			private void downLoadList()
			{
				// Tutorial runs pass 4 as the list kind and others pass -5, together with the
				// force flag from the scene data.
				int iListKind = ((Data)App.Data.GetSceneTemporaryData()).IsTutorial() ? 4 : -5;
				downLoadStart( ((Data)App.Data.GetSceneTemporaryData()).GetForce(), iListKind );

				// m_Menu is fetched here, before WAIT_LIST, so exec can activate it as soon as the
				// list is done.
				m_Menu	= (Menu)getRootMenu();
				m_Step	= EStep.WAIT_LIST;
			}
			private void end()
			{
				m_Step	= EStep.END;
				// END is set first, so IsEnd is already true when the optional version update
				// request is sent. Its result is not waited on here.
				if( ((Data)App.Data.GetSceneTemporaryData()).IsUpdateVersion() )
				{
					requestNetwork<ReqUpdateAssetBundleVersion>( new ReqUpdateAssetBundleVersion() );
				}
			}
			/// <summary>
			/// For DISC_FULL it returns true while the user has not yet acknowledged the window:
			/// true in NONE (which opens it) and true in WINDOW_WAIT. In END it resets to NONE and
			/// returns false. Every other error code returns false at once. bRetry is left
			/// untouched.
			/// </summary>
			private bool downLoadError( ref bool bRetry, EIOErrorCode errorCode )
			{
				switch( errorCode )
				{
				case EIOErrorCode.DISC_FULL:
					switch( m_ErrorStep )
					{
					case EErrorStep.NONE:
						{
							openWindow();
						}break;
					case EErrorStep.END:
						// OKが押されたので中断
						m_ErrorStep	= EErrorStep.NONE;
						return false;
					}
					return true;
				}
				return false;
			}
			private void openWindow()
			{
				// Dims the screen behind the message window, and closeWindow fades it back in.
				Control.SetFadeData( SpriteStudio.Define.TopLayer, 0.0f, 0.6f, false );
				Control.FadeOut( Color.black, 0.2f );

				string title	= AppSystem.Control.GetMessage( 16 );
				string mes		= AppSystem.Control.GetMessage( 17 );
				MenuCommonControl.OpenWindow( title, mes, closeWindow );
				m_ErrorStep		= EErrorStep.WINDOW_WAIT;
			}
			private void closeWindow()
			{
				Control.FadeIn( Color.black, 0.2f );
				m_ErrorStep	= EErrorStep.END;
			}

			//. メンバクラス
			private enum EStep
			{
				WAIT_INFO,
				WAIT_LIST,
				WAIT_FILE,
				END,
			}
			private enum EErrorStep
			{
				NONE,
				WINDOW_WAIT,
				END,
			}
			// アセットバンドル情報取得
			private class CommunicationInfo : ReqAssetBundleInfo
			{
				//. メンバ変数
				private System.Action<App.Network.System.SResultAssetBundleInfo>	m_Callback;

				// コンストラクタ
				public CommunicationInfo( System.Action<App.Network.System.SResultAssetBundleInfo> callack )
				{
					m_Callback	= callack;
				}
				// 成功時に呼ばれる
				protected override void success()
				{
					// Reads the typed response and hands it to the constructor's callback, which
					// is successGetInfo in this scene.
					m_Callback( GetResponseData<App.Network.System.SResultAssetBundleInfo>() );
				}
			}
		}
	}
}
