/*
 *	ログインデイレ
 */
using UnityEngine;

namespace App.Login
{
	public class Director : SceneBase
	{
		/// <summary>
		/// exec handles only LOGIN_WAIT, OAUTH_WAIT and WEBVIEW. The other waiting steps advance
		/// through callbacks.
		/// </summary>
		private enum EStep
		{
			LOGIN_WAIT,				//ログイン待機中
			OAUTH_WAIT,				//認証待機中
			COMMUNICATION_WAIT,		//通信待機中
			USER_POLICY,			//ユーザーポリシー
			WEBVIEW,				//ウェブビュー
			INPUT_WAIT,   			// 入力処理中
			END,					//終了
		}
		
		private OBVEVIO.LoginSystem m_LoginSystem;
		private AppSystem.Task  m_Task;
		private OutputBase      m_Data;
		/// <summary>
		/// Used as the destination unless loadSuccess copies m_ReserveTransitionScene into it.
		/// Every other path ends in DOWNLOAD.
		/// </summary>
		private Define.ESceneKind m_TransitionScene = Define.ESceneKind.DOWNLOAD;
		private Define.ESceneKind m_ReserveTransitionScene = Define.ESceneKind.DOWNLOAD;
		//ステップチェンジで変える
		private EStep m_Step;
		
		//--------------------------------
		// Overrideメソッド
		//--------------------------------
		// 終了チェック
		public override bool IsEnd()
		{
			return ( m_Step == EStep.END );
		}
		// 初期化
		protected override void initialize()
		{
			//OBVEVIOLoginを呼ぶ
			createLoginObj();
		}
		// 実行
		protected override void exec()
		{
			switch( m_Step )
			{
			case EStep.LOGIN_WAIT:
				
				// Does nothing while the login system is still working.
				if( m_LoginSystem.IsBusy() )
				{
					break;
				}
				
				//ログイン成功
				if( m_LoginSystem.IsSuccess() )
				{
					//ユーザーデータ保存
					saveUserData();
					// User ID and nickname are read in saveUserData before the login object is
					// destroyed.
					m_LoginSystem.Destroy();
				
					//認証Taskを開始する
					oauth();
				}
				//ログイン失敗・・・とりあえずやり直す
				else
				{
					// On failure, a fresh login object is created and createLoginObj sets
					// LOGIN_WAIT again, so the login repeats.
					m_LoginSystem.Destroy();
					createLoginObj();
				}
				
				break;
				
			case EStep.OAUTH_WAIT:
				
				// Game login starts only after the OAuth task has ended.
				if( !m_Task.IsEnd() )
				{
					break;
				}
				
				//ゲームログイン通信開始
				gameLogin();
				
				break;

			case EStep.WEBVIEW:

				if( !m_Task.IsEnd() )
				{
					break;
				}

				// When the policy web view ends, the user policy window is shown again.
				openWindow();

				break;
				
			}
		}
		
		// 使うメニューを設定
		protected override Scene.SpriteStudioMenu createRootMenu()
		{
			return null;
		}
		
		// デイレクターが終了した場合の遷移先を得る
		protected override Define.ESceneKind getTransitionScene()
		{
			return m_TransitionScene;
		}
		
		//--------------------------------
		// Protectedメソッド
		//--------------------------------
		// テンポラリデータ作成
		protected override TemporaryData createTemporaryData()
		{
			return new Data();
		}

		//--------------------------------
		// Privateメソッド
		//--------------------------------
		//RNFログイン
		private void createLoginObj()
		{
			//オブジェクト作成
			m_LoginSystem = new OBVEVIO.LoginSystem();
			m_LoginSystem.SetParentGameObject( getGameObject() );

			//セッションチェック
			if( m_LoginSystem.IsValidSession() )
			{
				//セッションからログイン
				m_LoginSystem.LoginFromSession();
			}
			else
			{
				//デバイスIDでログイン
				m_LoginSystem.Login( OBVEVIO.LoginSystem.EType.DEVICE );
			}
			
			m_Step = EStep.LOGIN_WAIT;
		}
		
		//ユーザーデータ保存
		private void saveUserData()
		{
			App.User.Data data = App.Data.GetUserData();
			data.UserId = m_LoginSystem.GetOBVEVIOUserId();
			data.Nickname = m_LoginSystem.GetOBVEVIONickname();
		}
		
		//認証
		private void oauth()
		{
			//認証Taskを開始する
			m_Task = addTask( new App.Network.OAuthTask() );
			
			m_Step = EStep.OAUTH_WAIT;
		}
		
		//初期ログイン
		private void gameLogin()
		{
			// Communication.success passes the parsed SResultLogin to communicationEnd.
			requestNetwork( new Communication( this.communicationEnd ) );
			
			m_Step = EStep.COMMUNICATION_WAIT;
		}

		//-------------------------------------
		// ゲームログイン通信
		//-------------------------------------
		private class Communication : App.Network.User.ReqUserLogin
		{
			private System.Action<App.Network.User.SResultLogin> m_Callback;
			
			public Communication( System.Action<App.Network.User.SResultLogin> callback )
			{
				m_Callback = callback;
			}
			
			protected override void success()
			{
				//作ったデータでCallback(関数呼ぶ)
				m_Callback( GetResponseData<App.Network.User.SResultLogin>() );
			}
		}
			
		//ログイン通信終了（ｺｰﾙﾊﾞｯｸ
		private void communicationEnd(App.Network.User.SResultLogin data)
		{
			App.Data.GetUserData().Flag = data.user_flgs;

			// Bit 0 clear means the tutorial is pending: flags 6 give 6 & 1 = 0, which is
			// tutorial, while 7 gives 1, which is not.
			bool bTutorial = (data.user_flgs & 1) == 0;

			if( bTutorial )
			{
				// ユーザーポリシー
				openWindow();
			}
			//セーブして復帰データがあるなら
			else if( isExistSaveStateCode() )
			{
				// The step is set before inputData, because its input or error callback can change
				// it again.
				m_Step = EStep.INPUT_WAIT;
				inputData( input, error );
			}
			else
			{
				m_Step = EStep.END;
			}
			
			((Data)App.Data.GetSceneTemporaryData()).Tutorial = bTutorial;
		}


		private void openWindow()
		{
			string title = AppSystem.Control.GetMessage( 10 );
			string message = AppSystem.Control.GetMessage( 11 );

			// closeWindow receives the player's choice.
			MenuCommonControl.OpenUserPolicyWindow(
				title,
				message,
				closeWindow
			);

			m_Step = EStep.USER_POLICY;
		}


		private void closeWindow( bool bSelect )
		{
			//本当に同意するを選んでいたら
			if( bSelect )
			{
				// Agreeing ends the scene with the default DOWNLOAD transition.
				m_Step = EStep.END;
			}
			else
			{
				//webviewを開く
				m_Task = addTask( MenuCommonControl.CreateWebViewTask(
					Define.GetWebViewURI("WebviewHelp/policies"),
					null
				) );

				// Declining opens the policies web view; exec reopens this window once it ends.
				m_Step = EStep.WEBVIEW;
			}
		}


		//入力データ
		private void input(OutputBase data)
		{
			m_Data = data;
			int resourceNameID = 0;
			int resourceSEID   = 0;
			
			// Each saved state code picks a reserved destination scene and a title and message
			// pair. An unknown code clears the saved state and ends through error.
			switch( m_Data.GetCode() )
			{
			case Define.EStateCode.GAME:
				m_ReserveTransitionScene = Define.ESceneKind.GAME;
				resourceNameID = 34;
				resourceSEID   = 35;
				break;
			
			case Define.EStateCode.QUEST_RESULT:
				m_ReserveTransitionScene = Define.ESceneKind.MYPAGE;
				resourceNameID = 38;
				resourceSEID   = 39;
				break;
			
			case Define.EStateCode.EVENT:
				m_ReserveTransitionScene = Define.ESceneKind.EVENT;
				resourceNameID = 36;
				resourceSEID   = 37;
				break;
			
			case Define.EStateCode.EVENT_RESULT:
				m_ReserveTransitionScene = Define.ESceneKind.MYPAGE;
				resourceNameID = 40;
				resourceSEID   = 41;
				break;
			
			default:
				clearSaveStateCode();
				error();
				return;
			}
			
			string title = AppSystem.Control.GetMessage( resourceNameID );
			string message = AppSystem.Control.GetMessage( resourceSEID );

			MenuCommonControl.OpenSystemSelectWindow(
				title,
				message,
				closeComebackWindow
			);
		}

		//復帰時に問題があってどうにもならんときは終了する
		private void error()
		{
			// Ends with m_TransitionScene unchanged, which is DOWNLOAD unless loadSuccess already
			// ran.
			m_Step = EStep.END;
		}

		//おかえりなさいウィンドウを閉じる
		private void closeComebackWindow(bool bSelect)
		{
			//復帰を選択していたら
			if( bSelect )
			{
				// リソース情報の読み込み
				AppSystem.Control.LoadResourceInfo(loadSuccess, error);
			}
			else
			{
				// Declining the resume discards the saved state, so it is not offered on the next
				// login.
				clearSaveStateCode();

				m_Step = EStep.END;
			}
		}
		
		private void loadSuccess()
		{
			//復帰データの保存
			((App.Login.Data)App.Data.GetSceneTemporaryData()).ComebackData = m_Data;

			// The reserved scene becomes the transition only after resource info loads
			// successfully.
			m_TransitionScene = m_ReserveTransitionScene;

			m_Step = EStep.END;
		}
	}
}
