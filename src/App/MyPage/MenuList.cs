/*
 * Builds a menu screen whose frame task creates one button task per animation index, moves each
 * under a placeholder part, and polls the buttons every frame. Buttons switch menus, open a web
 * view, return to the title, open the quest menu from the banner, or run a takeover-code check and
 * reissue flow. While any button reports itself locked, the frame disables all menu buttons until
 * it unlocks. Nested button tasks have no reference to the menu, so they send network requests
 * through a static holder. initialize fills that holder and onDestroy clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using SpriteStudio;
using App.MyPage;
using App.Network;
using Common;
using AppSystem;

namespace App.MyPage
{
	/**
	 * メニューリスト
	 */
	public class MenuList : MenuBaseObj {
		/** 通信 */
		public T RequestNetwork<T>( T obj ) where T : App.Network.Obj { return( requestNetwork( obj ) ); }

		/**
		 * メニューオブジェクトインターフェース
		 */
		protected override string getObjName( ) { return( "MenuList" ); }
		protected override void initialize( ) {
			// Stores this menu in the nested static Control so InheritIconTask can call
			// RequestNetwork through it. The Frame task is then added, and its createContentTask
			// builds the buttons.
			Control.SetInstance( this );
			this.addMenuTask( new Frame( ) );
		}
		protected override void start( ) { }
		protected override void onDestroy( ) {
			// Clears the static reference, so a destroyed menu is no longer reachable through
			// Control.RequestNetwork.
			Control.SetInstance( null );
		}
		protected override void preparation( ) {
			// Starts loading the first menu banner resource. isPreparation stays true while that
			// category is still loading.
			loadResource( null, ResourceDefine.ECategory.MENUBANNER, (int)ResourceDefine.EIndexMenuBanner.BANNER000 );
		}
		protected override bool isPreparation( ) { return( ( this.isLoading( ResourceDefine.ECategory.MENUBANNER ) ) ); }
		
		/** メニューフレーム */
		class Frame : MenuTask {
			//! ステップ
			private enum EStep {
				/// <summary>
				/// Polls the buttons for a lock or a tap.
				/// </summary>
				ACTIVE,
				/// <summary>
				/// Waits for the button held in m_ActiveButton to unlock.
				/// </summary>
				IDLE,
			};

			/** バナータスク */
			private BannerTask m_BannerTask;
			/** ボタンタスクリスト */
			private List<ButtonTask> m_ButtonTaskList;
			/** アクティブボタン */
			ButtonTask m_ActiveButton;
			/** ステップ */
			private EStep m_Step;

			/** コンストラクタ */
			public Frame( ) {
				// Filled by addButton while createContentTask runs, in the order the animation
				// indices are created.
				m_ButtonTaskList = new List<ButtonTask>( );
			}
			
			/** バナー情報の設定 */
			public void SetBanner( Texture texture ) {
				// Relies on m_BannerTask, which is set only when createContentTask handles
				// animation index 11.
				m_BannerTask.SetTexture( texture );
			}

			/**
			 * タスク
			 */
			protected override void initialize( ) {
				// Content task 2 holds the placeholder parts. Each call moves content task N under
				// placeholder M, for example content 4 under placeholder 5 and content 5 under
				// placeholder 4.
				MenuObj.MenuBaseTask.MenuPartTask menuCenterParts = this.getContentTask( 2 );
				setParentGameObject( menuCenterParts, 3,  1 );
				setParentGameObject( menuCenterParts, 4,  5 );
				setParentGameObject( menuCenterParts, 5,  4 );
				setParentGameObject( menuCenterParts, 6,  2 );
				setParentGameObject( menuCenterParts, 7,  3 );
				setParentGameObject( menuCenterParts, 8,  6 );
				setParentGameObject( menuCenterParts, 9,  7 );
				setParentGameObject( menuCenterParts, 10, 8 );

				// Attaches the banner to part 2 of content task 1 at its local origin, then hides
				// it.
				m_BannerTask.SetParentGameObject( getContentTask( 1 ).GetPartGameObject( 2 ), Vector3.zero );
				m_BannerTask.SetActiveGameObject( false );
				m_Step = EStep.ACTIVE;
			}
			protected override void exec( ) {
				switch( m_Step ) {
				case EStep.ACTIVE:
					// Stops at the first button in list order that is locked or tapped, so at most
					// one button acts per frame.
					foreach( ButtonTask _task in m_ButtonTaskList ) {
						if( _task.IsLock( ) ) {
							m_ActiveButton = _task;
							// Disables all menu buttons while a button runs its own flow, such as
							// an open web view or the takeover windows.
							App.MyPage.Control.DisableButton( );
							m_Step = EStep.IDLE;
							break;
						}
						// WebViewIconTask and InheritIconTask keep the empty base Transition and
						// handle their taps in their own exec. Only the icon, title and banner
						// buttons act here.
						if( _task.IsTap( ) ) {
							_task.Transition();
							break;
						}
					}
					break;
				case EStep.IDLE:
					// m_ActiveButton was set when this step was entered, so it is non-null here.
					if( m_ActiveButton.IsLock( ) )	break;
					App.MyPage.Control.EnableButton( );
					m_Step = EStep.ACTIVE;
					break;
				}
			}

			/** 読み込み用データのインデックスを返す */
			protected override int getLoadDataIndex( ) { return ( 7 ); }

			/** コンテンツタスク生成 */
			protected override SpriteStudio.CombineTask.ContentTask createContentTask( int iAnimationIndex ) {
				SpriteStudio.CombineTask.ContentTask task;
				// Maps animation indices to button types. Index 9, and any index not listed, goes
				// to the base factory. For example, 6, 7 and 8 become IconTasks that switch to the
				// item list, login bonus and settings menus.
				switch( iAnimationIndex ) {
				case 3:
					// The web view address is the notice URI with the user id appended. Case 4
					// does the same with the help URI.
					task = this.addButton<WebViewIconTask>( new WebViewIconTask( Define.GetWebViewNoticeURI( ) + getWebViewUserId( ) ) );
					break;
				case 4:
					task = this.addButton<WebViewIconTask>( new WebViewIconTask( Define.GetWebViewURI( "WebviewHelp" ) + getWebViewUserId( ) ) );
					break;
				case 5:
					task = this.addButton<InheritIconTask>( new InheritIconTask( ) );
					break;
				case 6:
					task = this.addButton<IconTask>( new IconTask( EMenu.ITEM_LIST ) );
					break;
				case 7:
					task = this.addButton<IconTask>( new IconTask( EMenu.LOGIN_BONUS ) );
					break;
				case 8:
					task = this.addButton<IconTask>( new IconTask( EMenu.SETTINGS ) );
					break;
				case 10:
					task = this.addButton<ReturnTitleIconTask>( new ReturnTitleIconTask( ) );
					break;
				case 11:
					// Kept in a field so that initialize can reparent the banner and SetBanner can
					// change its texture.
					m_BannerTask = this.addButton<BannerTask>( new BannerTask( ) );
					task = m_BannerTask;
					break;
				default:
					task = base.createContentTask( iAnimationIndex );
					break;
				}
				return ( task );
			}
			
			/** ボタンの登録 */
			private void setParentGameObject( MenuObj.MenuBaseTask.MenuPartTask nullPart, int iObjIndex, int iNullIndex ) {
				// Moves content task iObjIndex under part iNullIndex of nullPart.
				MenuObj.MenuBaseTask.MenuPartTask task = this.getContentTask( iObjIndex );
				task.SetParentGameObject( nullPart.GetPartGameObject( iNullIndex ) );

				GameObject obj = task.GetGameObject( );
				Vector3 vPosition = obj.transform.localPosition;
				// Only z is zeroed, so the button keeps its x and y but sits in the same depth
				// plane as its placeholder.
				vPosition.z = 0.0f;
				obj.transform.localPosition = vPosition;
			}

			/** ボタンの追加 */
			private T addButton<T>( T button ) where T : ButtonTask {
				// Registers the button with the base task and also in the local list, so
				// Frame.exec can poll IsLock and IsTap.
				this.addButtonTask( button );
				m_ButtonTaskList.Add( button );

				return ( button );
			}

			/** ボタンタスク */
			private abstract class ButtonTask : ButtonBaseTask {
				/** コンストラクタ */
				protected ButtonTask( ) { }

				/**
				 * ロック状態であるか
				 * @retval	true		: ロック状態である
				 * @retval	false	: ロック状態ではない
				 */
				public virtual bool IsLock( ) { return ( false ); }

				/** 遷移 */
				public virtual void Transition( ) { }
			}

			/** アイコンタスク */
			private class IconTask : ButtonTask {
				//! パーツ番号
				private const int c_m_iPartNo = 0;
				//! プッシュ時アニメーションNo
				private const int c_m_iPushAnimNo = 0;
				//! リリース時アニメーションNo
				private const int c_m_iReleaseAnimNo = 1;

				/** 遷移メニュー */
				private EMenu m_TransitionMenu;

				/** コンストラクタ */
				public IconTask( EMenu transitionMenu ) {
					// The menu to open when Frame.exec sees a tap and calls Transition.
					m_TransitionMenu = transitionMenu;
				}

				/** 遷移メニュー */
				public override void Transition( ) { App.MyPage.Control.ChangeMenu( m_TransitionMenu ); }
				/** プッシュアニメーション */
				protected override int getPushAnimation( ) { return ( c_m_iPushAnimNo ); }
				/** リリースアニメーション */
				protected override int getReleaseAnimation( ) { return ( c_m_iReleaseAnimNo ); }
				/** ボタンパーツ番号 */
				protected override int getButtonPartNo( ) { return ( c_m_iPartNo ); }
			}
			/** アイコンタスク */
			private class WebViewIconTask : ButtonTask {
				//! パーツ番号
				private const int c_m_iPartNo = 0;
				//! プッシュ時アニメーションNo
				private const int c_m_iPushAnimNo = 0;
				//! リリース時アニメーションNo
				private const int c_m_iReleaseAnimNo = 1;

				//! ステップ
				private enum EStep {
					/// <summary>
					/// Normal button input.
					/// </summary>
					ACTIVE,
					/// <summary>
					/// The web view is open. IsLock reports true, and no button input is processed.
					/// </summary>
					VIEW,
				};

				/** URI */
				private string m_Uri;
				/** ステップ */
				private EStep m_Step;
				/** タスク */
				private Task m_Task;

				/** コンストラクタ */
				public WebViewIconTask( string uri ) {
					// The full address, including the user id appended by createContentTask.
					m_Uri = uri;
				}

				/** ロック状態であるか */
				public override bool IsLock( ) { return ( m_Step == EStep.VIEW ); }

				/** 開始処理 */
				protected override void startUp( ) {
					// Resets to ACTIVE whenever the task starts up.
					m_Step = EStep.ACTIVE;
				}
				/** 実行処理 */
				protected override void exec( ) {
					switch( m_Step ) {
					case EStep.ACTIVE:
						// Runs the base button handling only in ACTIVE, so taps are ignored while
						// the web view is open.
						base.exec( );
						if( this.IsTap( ) ) {
							// Sets the home-data update flag before the web view opens.
							MenuBaseObj.getTemporaryData( ).SetUpdateHomeData( true );
							m_Task = this.addTask( MenuCommonControl.CreateWebViewTask( m_Uri ) );
							m_Step = EStep.VIEW;
						}
						break;
					case EStep.VIEW:
						// Stays locked until the web view task reports that it has ended.
						if( !m_Task.IsEnd( ) ) break;
						m_Step = EStep.ACTIVE;
						break;
					}
				}
				/** プッシュアニメーション */
				protected override int getPushAnimation( ) { return ( c_m_iPushAnimNo ); }
				/** リリースアニメーション */
				protected override int getReleaseAnimation( ) { return ( c_m_iReleaseAnimNo ); }
				/** ボタンパーツ番号 */
				protected override int getButtonPartNo( ) { return ( c_m_iPartNo ); }
			}
			/** タイトル戻りアイコンタスク */
			private class ReturnTitleIconTask : ButtonTask {
				//! パーツ番号
				private const int c_m_iPartNo = 0;
				//! プッシュ時アニメーションNo
				private const int c_m_iPushAnimNo = 0;
				//! リリース時アニメーションNo
				private const int c_m_iReleaseAnimNo = 1;

				/** コンストラクタ */
				public ReturnTitleIconTask( ) { }

				/** 遷移メニュー */
				public override void Transition( ) { App.MyPage.Control.TransitionTitleScene( ); }
				/** プッシュアニメーション */
				protected override int getPushAnimation( ) { return ( c_m_iPushAnimNo ); }
				/** リリースアニメーション */
				protected override int getReleaseAnimation( ) { return ( c_m_iReleaseAnimNo ); }
				/** ボタンパーツ番号 */
				protected override int getButtonPartNo( ) { return ( c_m_iPartNo ); }
			}

			//! 引継ぎアイコンタスク
			private class InheritIconTask : ButtonTask {
				//! ステップ
				private enum EStep {
					/// <summary>
					/// Unlocked and accepting taps.
					/// </summary>
					ACTIVE,
					/// <summary>
					/// Waits for m_NetworkObj, then runs m_Callback, which chooses the next step.
					/// </summary>
					COMMUNICATE,
					/// <summary>
					/// Waits for a window callback. IsLock stays true.
					/// </summary>
					IDLE,
				}

				//! パーツ番号
				private const int c_m_iPartNo = 0;
				//! プッシュ時アニメーションNo
				private const int c_m_iPushAnimNo = 0;
				//! リリース時アニメーションNo
				private const int c_m_iReleaseAnimNo = 1;

				//! コールバック
				private System.Action m_Callback;
				//! ネットワークオブジェクト
				private App.Network.Obj m_NetworkObj;
				//! ステップ
				private EStep m_Step;
				
				/** コンストラクタ */
				public InheritIconTask( ) { }

				/** ロック状態であるか */
				public override bool IsLock( ) { return ( m_Step != EStep.ACTIVE ); }

				/** 開始処理 */
				protected override void startUp( ) {
					// Resets to ACTIVE, so IsLock is false at start.
					m_Step = EStep.ACTIVE;
				}
				/** 実行処理 */
				protected override void exec( ) {
					switch( m_Step ) {
					case EStep.ACTIVE:
						base.exec( );
						// A tap starts the chain: check registration, register if needed, then
						// confirm or reissue.
						if( this.IsTap( ) ) communicationCheck( );
						break;
					case EStep.COMMUNICATE:
						if( m_NetworkObj.IsEnd( ) == false ) break;
						// The callback sends another request or opens a window, so it must set
						// m_Step itself. Otherwise this step would call it again on the next
						// frame.
						m_Callback( );
						break;
					}
				}
				/** プッシュアニメーション */
				protected override int getPushAnimation( ) { return ( c_m_iPushAnimNo ); }
				/** リリースアニメーション */
				protected override int getReleaseAnimation( ) { return ( c_m_iReleaseAnimNo ); }
				/** ボタンパーツ番号 */
				protected override int getButtonPartNo( ) { return ( c_m_iPartNo ); }

				//! 登録状態の確認
				private void confirm( App.Network.User.TakeoverData data ) {
					// Darkens the screen behind the code window. closeConfirmWindow fades back in
					// only when the window closes with true.
					App.Control.SetFadeData( SpriteStudio.Define.TopLayer, 0.0f, 0.6f, false );
					App.Control.FadeOut( Color.black, 0.2f );
					App.MenuCommonControl.OpenInheritCodeWindow(
						this.getMessage( 261 ),
						string.Format( this.getMessage( 262 ), data.code, Common.Utility.UnixTimeToDateTime( data.limit_time ).ToString( "yyyy/MM/dd" ) ),
						closeConfirmWindow );
					m_Step = EStep.IDLE;
				}
				//! 登録状態の確認を閉じる
				private void closeConfirmWindow( bool bSelect ) {
					// true fades back in and unlocks the button. false requests a reissue and
					// waits for the reply in COMMUNICATE.
					if( bSelect ) {
						App.Control.FadeIn( Color.black, 0.2f );
						m_Step = EStep.ACTIVE;
					}
					else {
						m_NetworkObj = Control.RequestNetwork<App.Network.User.ReqTakeoverRegister>( new App.Network.User.ReqTakeoverRegister( true ) );
						m_Callback = reIssue;
						m_Step = EStep.COMMUNICATE;
					}
				}

				//! 再発行
				private void reIssue( ) {
					// Picks the window text by status: 1 uses messages 263/264, 4 uses 265/266
					// with renew_ok_time as a yyyy/MM/dd date, and any other status uses 267/268.
					App.Network.User.SResultTakeoverRegister result = m_NetworkObj.GetResponseData<App.Network.User.SResultTakeoverRegister>( );
					string title;
					string summary;
					if( result.status == 1 ) {
						title = this.getMessage( 263 );
						summary = this.getMessage( 264 );
					}
					else if( result.status == 4 ) {
						title = this.getMessage( 265 );
						summary = string.Format( this.getMessage( 266 ), Common.Utility.UnixTimeToDateTime( result.renew_ok_time ).ToString( "yyyy/MM/dd" ) );
					}
					else {
						title = this.getMessage( 267 );
						summary = this.getMessage( 268 );
					}
					App.MenuCommonControl.OpenWindow( title, summary, closeWindow );
					m_Step = EStep.IDLE;
				}
				//! ウィンドウを閉じる
				private void closeWindow( ) {
					// Closing the result window runs the check again, so the confirm window
					// reopens with the current data.
					this.communicationCheck( );
				}

				//! 通信確認
				private void communicationCheck( ) {
					m_NetworkObj = Control.RequestNetwork<App.Network.User.ReqCheckTakeoverRegister>( new App.Network.User.ReqCheckTakeoverRegister( ) );
					m_Callback = communicationConfirm;
					m_Step = EStep.COMMUNICATE;
				}
				//! 通信確認
				private void communicationConfirm( ) {
					App.Network.User.SCheckTakeoverRegister result = m_NetworkObj.GetResponseData<App.Network.User.SCheckTakeoverRegister>( );
					// Any status other than 2 sends a register request with false, and that
					// request's callback checks again. Only a check that returns 2 reaches the
					// confirm window.
					if( result.status != 2 ) {
						m_NetworkObj = Control.RequestNetwork<App.Network.User.ReqTakeoverRegister>( new App.Network.User.ReqTakeoverRegister( false ) );
						m_Callback = communicationCheck;
						m_Step = EStep.COMMUNICATE;
					}
					else {
						confirm( result.data );
					}
				}
			}

			/** バナータスク */
			private class BannerTask : ButtonTask {
				/** コンストラクタ */
				public BannerTask( ) { }

				/** テクスチャの設定 */
				public void SetTexture( Texture texture ) {
					// Replaces the main texture of the renderer's first material, so the renderer
					// needs at least one material.
					MeshRenderer meshRenderer = this.getGameObject( ).GetComponent<MeshRenderer>( );
					Material[] material = meshRenderer.materials;
					material[ 0 ].mainTexture = texture;
				}

				/** 遷移メニュー */
				public override void Transition( ) { App.MyPage.Control.ChangeMenu( EMenu.QUEST ); }
				/** プッシュアニメーション */
				protected override int getPushAnimation( ) { return ( 0 ); }
				/** ボタンパーツ番号 */
				protected override int getButtonPartNo( ) { return ( 0 ); }
			}
		}

		/** インスタンス命令 */
		static class Control {
			//! インスタンス
			static private MenuList s_m_Instance;

			/**
			 * インスタンスのセット
			 * @param	instance	: セットするインスタンス
			 */
			static public void SetInstance( MenuList instance ) { s_m_Instance = instance; }

			/** 通信 */
			static public T RequestNetwork<T>( T obj ) where T : App.Network.Obj { return ( s_m_Instance.RequestNetwork( obj ) ); }
		}
	}
	
	
	
	/**
	 * メニュー差し替えオブジェクト
	 */
	public abstract class MenuReplaceBaseObj : MenuBaseObj {
		/** 終了しているか */
		public abstract bool IsEnd( );
	}
}
