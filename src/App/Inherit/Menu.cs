/*
 * Menu screen where a 16-character code is typed on the on-screen keyboard, checked with
 * ReqCheckTakeoverCode, confirmed in a select window and applied with ReqApplyTakeover. Menu
 * registers itself in the static Control in initialize and clears it in onDestroy, so the nested
 * FrameTask can send network requests through it. FrameTask runs a step machine: exec polls
 * ACTIVE, INPUT and COMMUNICATE, while window callbacks drive the remaining transitions. Three
 * error windows replace the normal return with a window that quits the application.
 */
using UnityEngine;

namespace App.Inherit
{
	//-----------------------------------------
	// メニュー
	//-----------------------------------------
	public class Menu : MenuObj
	{
		//--------------------------------
		// IntroMenu用の通信システムのインスタンス基板
		//--------------------------------
		private static class Control
		{
			private static Menu s_m_Instance;
			public static void SetInstance(Menu instance) { s_m_Instance = instance; }
			/// <summary>
			/// Forwards to the registered Menu; calling it before initialize or after onDestroy
			/// dereferences null.
			/// </summary>
			public static T RequestNetwork<T>(T obj) where T : App.Network.Obj { return s_m_Instance.RequestNetwork(obj); }
		}
		//--------------------------------
		// IntroMenu用プレーントラック
		//--------------------------------
		private class FrameTask : MenuObj.MenuBaseTask
		{
			//コードの長さ
			private const int c_m_iCodeLength = 16;
			//強制終了用
			private const int c_m_iForcedTermination = 3;

			//各タスク本体用
			private MenuPartTask  m_NullTask;
			private CommonButtonTask m_SubmitButton;
			private CommonButtonTask m_BackButton;
			//Keyのボード
			private TouchScreenKeyboard m_Keyboard;
			//コード本体
			private string m_Code;
			
			//通信用インスタンス
			private App.Network.Obj m_NetworkObj;
			//コールバック
			private System.Action m_Callback;
			//エラー回数
			private int m_iNumError;
			
			//ステートコード
			private enum EStep
			{
				ACTIVE,			// アクティブ
				INPUT,			// 入力中
				COMMUNICATE,	// 通信中
				/// <summary>
				/// exec has no case for WINDOW_WAIT, so this state is left only through the window
				/// close callbacks.
				/// </summary>
				WINDOW_WAIT,	// ウィンドウ待機
				END,			// 終了
			}
			
			//ステートコード
			private EStep m_Step;
			
			//終わってるかどうか
			public bool IsEnd()
			{
				//m_Stepが終了に行くと終了する
				return (m_Step == EStep.END);
			}
			
			//立ち上げ
			//FrameTaskの初期化 MenuObjのStartUp
			protected override void initialize()
			{
				//コンテントタスク(ボタンやらゲージやら初期化)
				m_NullTask = getContentTask(0);
				
				//submitボタン作成と初期化
				m_SubmitButton = new CommonButtonTask();
				// The submit button is parented to content part 7 and the back button to part 8.
				// Each button is added as a task before Initialize is called.
				MenuCommonControl.CopyButton(m_SubmitButton,m_NullTask.GetGameObject().layer,ECommonButtonType.GREEN);
				m_SubmitButton.SetParentGameObject( m_NullTask.GetPartGameObject( 7 ), Vector3.zero );
				addTask( m_SubmitButton );
				m_SubmitButton.Initialize();
				//ボタンのテキストを入力に
				m_SubmitButton.SetText( AppSystem.Control.GetMessage( 47 ) );

				//ボタンの作成と初期化
				m_BackButton = new CommonButtonTask();
				MenuCommonControl.CopyButton(m_BackButton,m_NullTask.GetGameObject().layer,ECommonButtonType.RED_S);
				m_BackButton.SetParentGameObject( m_NullTask.GetPartGameObject( 8 ), Vector3.zero );
				addTask( m_BackButton );
				m_BackButton.Initialize();
				//ボタンのテキストを戻るに
				m_BackButton.SetText( AppSystem.Control.GetMessage( 48 ) );

				//引継ぎする機種はー	引継ぎコードテスト中	引継ぎコード　注意
				m_NullTask.SetText( 4, AppSystem.Control.GetMessage( 44 ) );
				m_NullTask.SetText( 5, AppSystem.Control.GetMessage( 45 ) );
				m_NullTask.SetText( 6, AppSystem.Control.GetMessage( 46 ) );
				
				// Starting with an empty code means pressing submit before any input fails the
				// length check in submit.
				setCode( string.Empty );
			}

			//立ち上げ2(初期化完了後
			//+ボタンの初期化
			protected override void startUp()
			{
				//まだエラーなし
				m_iNumError = 0;
				
				//入力中に
				m_Step = EStep.ACTIVE;
			}
			
			//執拗に実行
			protected override void exec()
			{
				switch( m_Step )
				{
					// The back button is checked before the keyboard part 9 and then submit, so at
					// most one action is taken per frame.
					case EStep.ACTIVE:
						
						if( m_BackButton.IsTap() )
						{
							//ボタン無効
							disableButton();
							//終了
							m_Step = EStep.END;
						}
						else if( m_NullTask.IsTapPart(9) )
						{
							//サウンド
							playSE( 101 );
							//キーボード本体を生成し呼び出す
							m_Keyboard = TouchScreenKeyboard.Open( m_Code, TouchScreenKeyboardType.URL );
							//ボタン無効
							disableButton();
							
							//入力中に
							m_Step = EStep.INPUT;
						}
						else if( m_SubmitButton.IsTap() )
						{
							//決定
							submit();
						}
						
						break;
						
					case EStep.INPUT:
						
						// Only a finished keyboard replaces the code. Cancelling or hiding the
						// keyboard returns to ACTIVE with the previous code kept.
						if( m_Keyboard.done )
						{
							//入力されたテキストの取得
							string code = m_Keyboard.text;

							setCode( code );

							//ボタン有効
							enableButton();

							m_Step = EStep.ACTIVE;
						}
						else if( m_Keyboard.wasCanceled || !TouchScreenKeyboard.visible )
						{
							//ボタン有効
							enableButton();
							
							m_Step = EStep.ACTIVE;
						}
						else if( m_Keyboard.text.Length > c_m_iCodeLength )
						{
							//商品のコードの長さ分カット
							m_Keyboard.text = m_Keyboard.text.Substring( 0, c_m_iCodeLength );//場所は0から　長さはcodeLength
						}
						
						break;
						
					case EStep.COMMUNICATE:
						
						// m_Callback is confirm after the check request and communicateEnd after
						// the apply request. Both always move m_Step to WINDOW_WAIT, so each runs
						// once per request.
						if( m_NetworkObj.IsEnd() )
						{
							m_Callback();
						}
						
						break;
				}
			}
			
			//プレハブの設定
			protected override int getLoadDataIndex()
			{
				return 49;
			}
			
			//ボタン有効
			private void enableButton()
			{
				m_SubmitButton.Enable();
				m_BackButton.Enable();
			}

			//ボタン無効
			private void disableButton()
			{
				m_SubmitButton.Disable();
				m_BackButton.Disable();
			}
			
			//コード設定
			private void setCode( string code )
			{
				m_Code = code;
				
				// Content text part 3 shows the current code.
				m_NullTask.SetText( 3, m_Code );
			}
			
			//フェードアウト
			private void fadeOut()
			{
				App.Control.SetFadeData( SpriteStudio.Define.TopLayer, 0, 0.6f, false );
				App.Control.FadeOut( Color.black, 0.2f );
			}

			//フェードイン
			private void fadeIn()
			{
				App.Control.FadeIn( Color.black, 0.2f );
			}
			
			//通信とか
			private void submit()
			{
				//ボタン無効
				disableButton();
				//フェードアウト開始
				fadeOut();

				// The fade-out starts before this check, so the error path is also faded; active
				// fades back in. A 15-character code opens the error window without any request.
				if( m_Code.Length != c_m_iCodeLength )
				{
					//ウィンドウを開く
					openErrorWindow( AppSystem.Control.GetMessage( 54 ) );
				}
				else
				{
					//ネットワークスタート
					m_NetworkObj  = Control.RequestNetwork(new App.Network.System.ReqCheckTakeoverCode(m_Code));
					//Communicationに移ってねコールバックされる
					m_Callback    = confirm;
					
					// exec now polls m_NetworkObj until it ends, then calls confirm.
					m_Step        = EStep.COMMUNICATE;
				}
			}

			//めっせーじとか
			private void confirm()
			{
				//引き継ぎコードチェック結果
				App.Network.System.SCheckTakeoverCode res = m_NetworkObj.GetResponseData<App.Network.System.SCheckTakeoverCode>();

				// Status 1 opens a confirmation showing the returned user_id, nickname and lv.
				// Statuses 3, 4 and 5 each get their own error message, and any other status
				// shares message 54 with the bad-length case.
				if( res.status == 1 )
				{
					//本当によろしいですか
					string title   = AppSystem.Control.GetMessage( 49 );
					//アカウント情報が一致してます
					string message = string.Format( AppSystem.Control.GetMessage( 50 ), res.data.user_id, res.data.nickname, res.data.lv );

					MenuCommonControl.OpenSelectWindow(
						title,
						message,
						closeSelectWindow
					);
					
					m_Step = EStep.WINDOW_WAIT;
				}
				else if( res.status == 3 )
				{
					openErrorWindow( AppSystem.Control.GetMessage( 58 ) );
				}
				else if( res.status == 4 )
				{
					openErrorWindow( AppSystem.Control.GetMessage( 52 ) );
				}
				else if( res.status == 5 )
				{
					openErrorWindow( AppSystem.Control.GetMessage( 53 ) );
				}
				else
				{
					openErrorWindow( AppSystem.Control.GetMessage( 54 ) );
				}
			}
			
			//ウィンドウ選択で戻ってきた時
			private void closeSelectWindow( bool bSelect )
			{
				// Agreeing sends the apply request with the same code. Declining returns to ACTIVE
				// through active without counting an error.
				if( bSelect )
				{
					//引継ぎ実行
					m_NetworkObj  = Control.RequestNetwork(new App.Network.System.ReqApplyTakeover(m_Code));
					m_Callback    = communicateEnd;
					
					m_Step        = EStep.COMMUNICATE;
				}
				else
				{
					//アクティブ
					active();
				}
			}

			//終わりのコールバック
			private void communicateEnd()
			{
				//引継ぎデータ上書き結果
				App.Network.System.SResultApplyTakeover res = m_NetworkObj.GetResponseData<App.Network.System.SResultApplyTakeover>();
				
				// Any status other than 1 opens an error window, which counts toward the
				// forced-quit limit.
				if( res.status == 1 )
				{
					//成功した
					openSuccessWindow();
				}
				else
				{
					//ウィンドウを開く
					openErrorWindow( AppSystem.Control.GetMessage( 59 ) );
				}
			}
			
			//成功ウィンドウ
			private void openSuccessWindow()
			{
				MenuCommonControl.OpenWindow(
					AppSystem.Control.GetMessage( 55 ),
					AppSystem.Control.GetMessage( 56 ),
					closeSuccessWindow
				);

				m_Step = EStep.WINDOW_WAIT;
			}
			
			private void closeSuccessWindow()
			{
				//フェードイン
				fadeIn();
				
				//引継ぎ成功、終了
				m_Step = EStep.END;
			}
			
			//書いてある通り、エラーウィンドウを開く
			private void openErrorWindow( string str )
			{
				// The count is raised for every error window, including length failures, and is
				// reset only in startUp.
				++m_iNumError;

				MenuCommonControl.OpenWindow(
					AppSystem.Control.GetMessage( 51 ),
					str,
					closeErrorWindow
				);
				
				m_Step = EStep.WINDOW_WAIT;
			}
			
			//上記のクローズ
			private void closeErrorWindow()
			{
				// After the third error window (m_iNumError reaches 3), closing it opens a final
				// window whose callback quits the application. m_Step stays WINDOW_WAIT until
				// then.
				if( m_iNumError >= c_m_iForcedTermination )
				{
					//ウィンドウを開く
					MenuCommonControl.OpenWindow(
						AppSystem.Control.GetMessage( 60 ),
						AppSystem.Control.GetMessage( 61 ),
						quitApplication
					);
				}
				else
				{
					active();
				}
			}

			//アクティブ
			private void active()
			{
				//フェードイン
				fadeIn();
				
				//ボタン有効
				enableButton();
				
				m_Step = EStep.ACTIVE;
			}
			
			//アプリ終了
			private void quitApplication()
			{
				Application.Quit();
			}
		}
		
		//--------------------------------
		// メンバ変数
		//--------------------------------
		private FrameTask m_FrameTask;
		
		//各種操作
		//--------------------------------
		// Publicメソッド
		//--------------------------------
		public T RequestNetwork<T>(T obj)
			where T : App.Network.Obj
		{
			// Exposes the protected requestNetwork so the static Control can reach it.
			return requestNetwork(obj);
		}
		//--------------------------------
		// Overrideメソッド
		//--------------------------------
		// 終了チェック
		public bool IsEnd()
		{
			return m_FrameTask.IsEnd();
		}
		
		//オブジェクトの名前を決める
		protected override string getObjName()
		{
			return "Menu";
		}
		//実体を作る
		protected override void initialize()
		{
			// Registering before adding the FrameTask ensures Control has an instance before the
			// task can submit.
			Control.SetInstance(this);
			
			m_FrameTask = addMenuTask(new FrameTask());
		}
		protected override void onDestroy()
		{
			// Clearing stops the static Control from holding a destroyed menu.
			Control.SetInstance(null);
		}
	}
}
