/*
 * Builds two screens of the character menu and the menu ids they report. Top offers buttons that
 * lead to other menus, plus one that raises a character upper limit for magic stones. Expulsion
 * shows a price from tapped icons and confirms a sale that pays coins. In each screen the outer
 * class creates a FrameTask in initialize and passes frame-in/out, force and transition queries to
 * it. Each FrameTask runs a step machine in exec, driven by button taps, window callbacks and
 * animation playback. Opening a window is paired with FadeOut and Control.DisableButton, and the
 * matching callback later undoes both with FadeIn and EnableButton.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace App
{
	namespace MyPage
	{
		//### クラス▼ ##############################################################

		public partial class MenuChara : MenuBaseObj
		{
			//### クラス▼ #########################################################

			// メニューID
			private enum EMenu
			{
				/// <summary>
				/// Values reported by GetTransitionMenu. NONE means stay on this screen, and in Top
				/// it also marks the upper-limit button.
				/// </summary>
				TOP,		// 進化、合成ボタン
				COMMAND,	// 進化、合成メニュー
				EVOLUTION,	//進化選択画面
				EXPULSION,	// 合成メニュー
				NONE,		// 閉じる
			}

			// 進化・合成選択
			private class Top : MenuCharaBase
			{
				//### クラス▼ ######################################################

				// フレームタスク
				private class FrameTask : BaseTask
				{
					//### クラス▼ ###################################################

					// ステータス
					private enum EStep
					{
						/// <summary>
						/// UPPERLIMIT and TUTORIAL have no case in exec, so the task does nothing
						/// there until a window callback calls active().
						/// </summary>
						ACTIVE,
						UPPERLIMIT,
						FRAME_IN,
						COMMUNICATION,
						TASK_WAIT,
						TUTORIAL_WAIT,
						TUTORIAL,
					}

					// ボタンタスク
					private class ButtonTask : ButtonBaseTask
					{
						/// <summary>
						/// Menu reported when this button is tapped; NONE starts the upper-limit
						/// flow instead of a transition.
						/// </summary>
						private EMenu m_TransitionMenu;

						public ButtonTask( EMenu transitionMenu )
						{
							m_TransitionMenu = transitionMenu;
						}

						public EMenu GetTransitionMenu()
						{
							return( m_TransitionMenu );
						}

						//### Protected メソッド ＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝

						protected override int getPushAnimation()
						{
							// Animation and part indices read by ButtonBaseTask: push plays
							// animation 0, release plays animation 1, both on part 0.
							return( 0 );
						}

						protected override int getReleaseAnimation()
						{
							return( 1 );
						}

						protected override int getButtonPartNo()
						{
							return( 0 );
						}
					}

					// 通信
					private class Communication : App.MyPage.Network.Chara.ReqStockUp
					{
						/// <summary>
						/// Receives the decoded stock-up result; in Top this is communicationEnd.
						/// </summary>
						System.Action<App.MyPage.Network.Chara.SStockUpResult> m_Callback = null;

						public Communication( System.Action<App.MyPage.Network.Chara.SStockUpResult> callback )
						{
							m_Callback = callback;
						}

						protected override void success()
						{
							// Called on a successful request and passes the response data, read as
							// SStockUpResult, to the stored callback.
							m_Callback( GetResponseData<App.MyPage.Network.Chara.SStockUpResult>() );
						}
					}


					//### 変数＆プロパティ ＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝

					private const string c_m_PrefsKey = "TutorialCharaTop";

					/// <summary>
					/// Filled by createButton as content tasks 1 to 4 are made, and scanned in
					/// order each frame while ACTIVE.
					/// </summary>
					private List<ButtonTask>		m_ButtonTaskList = new List<ButtonTask>();

					private EStep					m_Step;
					/// <summary>
					/// Reset to NONE on each startUp, so a stale choice from an earlier visit is
					/// not reported again.
					/// </summary>
					private EMenu					m_TransitionMenu;

					/// <summary>
					/// How much the next expansion adds. A value of zero or less makes upperLimit
					/// show the cannot-expand window instead of the purchase prompt; it is replaced
					/// by next_up_num after each purchase.
					/// </summary>
					private int						m_iUpper;
					/// <summary>
					/// Magic stone cost of the next expansion, compared against the current stone
					/// count in closeWindow.
					/// </summary>
					private int						m_iPrice;

					/// <summary>
					/// Purchase task created in closeBuyConfirmWindow and polled in the TASK_WAIT
					/// step.
					/// </summary>
					private Task					m_Task;

					//### Public メソッド ＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝

					public EMenu GetTransitionMenu()
					{
						return( m_TransitionMenu );
					}

					public void ForceFrameIn()
					{
						// Jumps animation 0 to its end frame and forces an update, so the frame
						// appears fully open without playing the animation.
						var task = getContentTask( 0 );
						task.PlayAnimation( 0 );
						task.SetAnimationFrame( task.GetAnimationEndFrame() );
						task.ForceUpdate();
					}

					public void ForceFrameOut()
					{
						// Same as ForceFrameIn, but for the out animation (index 2).
						var task = getContentTask( 0 );
						task.PlayAnimation( 2 );
						task.SetAnimationFrame( task.GetAnimationEndFrame() );
						task.ForceUpdate();
					}

					//### Public メソッド ＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝

					public override bool IsFrameIn()
					{
						// Both IsFrameIn and IsFrameOut return true while content 0 is still
						// animating, so callers wait until they turn false.
						return( getContentTask( 0 ).IsPlaying() );
					}

					public override bool IsFrameOut()
					{
						return( getContentTask( 0 ).IsPlaying() );
					}

					//### Protected メソッド ＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝

					protected override void initialize()
					{
						var parts = getContentTask( 0 );
						// Attaches the four buttons (contents 1 to 4) to parts 1 to 4 of the main
						// frame, so they move with its animations.
						getContentTask( 1 ).SetParentGameObject( parts.GetPartGameObject( 1 ), Vector3.zero );
						getContentTask( 2 ).SetParentGameObject( parts.GetPartGameObject( 2 ), Vector3.zero );
						getContentTask( 3 ).SetParentGameObject( parts.GetPartGameObject( 3 ), Vector3.zero );
						getContentTask( 4 ).SetParentGameObject( parts.GetPartGameObject( 4 ), Vector3.zero );
						m_Step = EStep.ACTIVE;
					}

					protected override void startUp()
					{
						// ACTIVE here means initialize has just run or the screen was left idle,
						// and animation 1 is then played on the frame.
						if( m_Step == EStep.ACTIVE )
						{
							getContentTask( 0 ).PlayAnimation( 1 );
						}
						setNumChara();

						// Limit and price are read fresh on every startUp; later purchases update
						// m_iUpper and Control directly.
						m_iUpper = Control.GetAddUpperLimit();
						m_iPrice = Control.GetAddUpperLimitPrice();

						m_TransitionMenu = EMenu.NONE;
						m_Step = EStep.ACTIVE;

						// A prefs value of 0 means the tutorial has not been shown. TUTORIAL_WAIT
						// writes 1, so the tutorial window opens only once.
						if( App.Control.GetPrefs( c_m_PrefsKey, 0 ) == 0 )
						{
							m_Step = EStep.TUTORIAL_WAIT;
						}
					}

					protected override void exec()
					{
						switch( m_Step )
						{
						case EStep.ACTIVE:
							// Only the first tapped button is handled per frame, because of the
							// inner break.
							foreach( ButtonTask task in m_ButtonTaskList )
							{
								if( task.IsTap() )
								{
									m_TransitionMenu = task.GetTransitionMenu();
									// The NONE button never causes a transition; it opens the
									// expansion window, and m_TransitionMenu stays NONE.
									if( m_TransitionMenu == EMenu.NONE )
									{
										//上限拡張かメニューを閉じる
										upperLimit();
									}
									break;
								}
							}
							break;

						case EStep.FRAME_IN:
							// frameIn sets this step. Taps are ignored until the in animation
							// ends.
							if( getContentTask( 0 ).IsPlaying() ){ break; }
							m_Step = EStep.ACTIVE;
							break;

						case EStep.TASK_WAIT:
							// Returns to ACTIVE once the stone purchase screen ends. The expansion
							// prompt is not reopened; the user must tap again.
							if( !m_Task.IsEnd() ){ break; }
							active();
							break;

						case EStep.TUTORIAL_WAIT:
							// Waits for the screen wipe to finish before darkening the screen and
							// opening the tutorial window. Closing it calls active().
							if( isPlayingWipe() ){ break; }

							App.Control.SetPrefs( c_m_PrefsKey, 1 );
							App.Control.SetFadeData( SpriteStudio.Define.TopLayer, -2f * SpriteStudio.Define.ObjectSpace, 0.6f, false );
							App.Control.FadeOut( Color.black, 0.2f );

							string messageTitle = getMessage( 256 );
							string messageBody  = getMessage( 246 );
							App.MenuCommonControl.OpenWindow( messageTitle, messageBody, active );

							Control.DisableButton();
							m_Step = EStep.TUTORIAL;
							break;
						}
					}

					protected override int getLoadDataIndex()
					{
						// Load data index 17 selects this frame's assets; the Expulsion frame uses
						// 21.
						return( 17 );
					}

					protected override SpriteStudio.CombineTask.ContentTask createContentTask( int iAnimationIndex )
					{
						switch( iAnimationIndex )
						{
						// Indices 1 to 4 match the parts used in initialize. Index 0, the main
						// frame, is built by the base class.
						case 1:	return( createButton( EMenu.COMMAND ) );
						case 2:	return( createButton( EMenu.EVOLUTION ) );
						case 3:	return( createButton( EMenu.EXPULSION ) );
						case 4:	return( createButton( EMenu.NONE ) );
						}
						return( base.createContentTask( iAnimationIndex ) );
					}

					protected override void frameIn()
					{
						// Sets FRAME_IN so exec blocks taps during the animation. frameOut does
						// not change the step.
						getContentTask( 0 ).PlayAnimation( 0 );
						m_Step = EStep.FRAME_IN;
					}

					protected override void frameOut()
					{
						getContentTask( 0 ).PlayAnimation( 2 );
					}

					private ButtonTask createButton( EMenu transitionMenu )
					{
						// Registers the button with the base task and also keeps it in
						// m_ButtonTaskList for tap checks.
						var task = addButtonTask<ButtonTask>( new ButtonTask( transitionMenu ) );
						m_ButtonTaskList.Add( task );
						return( task );
					}

					private void upperLimit()
					{
						string title;
						string body;
						// With expansion available, a yes/no window shows message 91, formatted
						// with {0}=price, {1}=amount added and {2}=current stones, and its answer
						// goes to closeWindow. Otherwise an info window goes to limitUpEnd.
						if( m_iUpper > 0 )
						{
							title = getMessage( 90 );
							body  = string.Format(getMessage( 91 ), m_iPrice, m_iUpper, getTemporaryData().MagicStone );
							App.MenuCommonControl.OpenSelectWindow( title, body, closeWindow );
						}
						else
						{
							title = getMessage( 94 );
							body  = getMessage( 95 );
							App.MenuCommonControl.OpenWindow( title, body, limitUpEnd );
						}
						App.Control.SetFadeData( SpriteStudio.Define.TopLayer, -2f * SpriteStudio.Define.ObjectSpace, 0.6f, false );
						App.Control.FadeOut( Color.black, 0.2f );

						Control.DisableButton();
						// Leaves exec idle until one of the window callbacks runs.
						m_Step = EStep.UPPERLIMIT;
					}

					private void closeWindow( bool bSelect )
					{
						if( bSelect )
						{
							// Example: price 100 with 80 stones opens the stone purchase prompt
							// instead of sending the request. Cancel at either window returns to
							// ACTIVE through active().
							if( getTemporaryData().MagicStone >= m_iPrice )
							{
								//OK
								Control.RequestCommunication<Communication>( new Communication( communicationEnd ) );
							}
							else
							{
								//ジェム購入確認ウィンドウ（OK:ジェム購入画面、キャンセル：選択ウィンドウ）
								string title = App.Control.GetCommonMessage( 8 );
								string body  = App.Control.GetCommonMessage( 9 );
								App.MenuCommonControl.OpenSelectWindow( title, body, closeBuyConfirmWindow );
							}
						}
						else
						{
							//キャンセル
							active();
						}
					}

					private void closeBuyConfirmWindow( bool bSelect )
					{
						if( bSelect )
						{
							// Starts the stone purchase screen with the current stone count;
							// updateMagicStone stores the new total when it changes.
							m_Task = App.MenuCommonControl.CreatePurchaseMagicStoneTask( getTemporaryData().MagicStone, updateMagicStone );
							addTask( m_Task );
							m_Step = EStep.TASK_WAIT;
						}
						else
						{
							//キャンセル
							active();
						}
					}

					private void communicationEnd( App.MyPage.Network.Chara.SStockUpResult data )
					{
						//ウィンドウを表示
						string title = getMessage( 92 );
						// Formats the success message with m_iUpper before it is overwritten by
						// next_up_num below, so the text shows the amount just added.
						string body  = string.Format(getMessage( 93 ), m_iUpper );
						App.MenuCommonControl.OpenWindow( title, body, limitUpEnd );

						Control.UpperLimitUp();
						
						// The stone count comes from the server result, not from subtracting the
						// price locally.
						getTemporaryData().MagicStone = data.new_magic_stone;
						App.MyPage.Control.UpdateMagicStone();

						m_iUpper = data.next_up_num;
						Control.SetAddUpperLimit( m_iUpper );

						playSE( 105, null );

						// Buttons stay disabled until the success window closes and limitUpEnd
						// calls active().
						Control.DisableButton();
					}

					private void limitUpEnd()
					{
						// Redraws the character count, because UpperLimitUp changes the limit
						// shown, then restores the idle state.
						setNumChara();
						active();
					}

					private void setNumChara()
					{
						// Text slot 5 of the main frame holds the character count string.
						getContentTask( 0 ).SetText( 5, getNumCharaStr() );
					}

					private void active()
					{
						// Undoes the DisableButton and FadeOut done before each window, and
						// returns exec to tap handling.
						Control.EnableButton();

						App.Control.FadeIn( Color.black, 0.2f );

						m_Step = EStep.ACTIVE;
					}

					private void updateMagicStone( int iNum )
					{
						// Called by the purchase task; updates stored stones and the on-screen
						// total.
						getTemporaryData().MagicStone = iNum;
						App.MyPage.Control.UpdateMagicStone();
					}
				}


				//### 変数＆プロパティ ＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝

				private FrameTask			m_FrameTask;


				//### Public メソッド ＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝

				public override void FrameIn()
				{
					m_FrameTask.FrameIn();
					// Moves the category display in and out together with the frame.
					App.MyPage.Control.FrameInCategory();
				}

				public override void FrameOut()
				{
					m_FrameTask.FrameOut();
					App.MyPage.Control.FrameOutCategory();
				}

				public override bool IsFrameIn()
				{
					return( m_FrameTask.IsFrameIn() );
				}

				public override bool IsFrameOut()
				{
					return( m_FrameTask.IsFrameOut() );
				}

				public override EMenu GetTransitionMenu()
				{
					return( m_FrameTask.GetTransitionMenu() );
				}

				public override void ForceFrameIn()
				{
					m_FrameTask.ForceFrameIn();
				}

				public override void ForceFrameOut()
				{
					m_FrameTask.ForceFrameOut();
				}

				//### Protected メソッド ＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝

				protected override string getObjName()
				{
					return( "Top" );
				}

				protected override void initialize()
				{
					// Creates the frame task that all forwarding methods use, so it must run
					// before any of them.
					m_FrameTask = addMenuTask<FrameTask>( new FrameTask() );
				}
			}

			// 合成
			private partial class Expulsion : MenuCharaBase
			{

				//### クラス▼ ######################################################

				// フレームタスク
				private class FrameTask : BaseTask
				{

					//### クラス▼ ###################################################

					// コインフェードクラス
					private class UpdateCoinTask : Task
					{
						//### 定数＆列挙型▼ ===========================================================

						// 経過時間
						float c_m_fTime = 0.2f;
						//=============================================================================


						//### 変数＆プロパティ ＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝

						System.Action	m_UpdateCallback	= null;		// 更新処理コールバック
						/// <summary>
						/// Coin count at initialize; each frame writes this plus the amount added
						/// so far, rather than adding to the live value.
						/// </summary>
						int				m_iCoin;						// 始点となるコイン数
						int				m_iAddCoin;						// 増加コイン数
						float			m_fTotalAdd			= 0f;		// 加算済みコイン数
						float			m_fTime;						// 残り時間

						//### Public メソッド ＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝

						// コンストラクタ
						public UpdateCoinTask( System.Action updateCallback, int iAddCoin )
						{
							m_UpdateCallback = updateCallback;
							m_iAddCoin = iAddCoin;
						}

						//### Public メソッド ＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝

						// 実行後処理
						public override bool IsEnd()
						{
							// Finishes once the 0.2 s countdown reaches zero.
							return( m_fTime <= 0f );
						}

						//### Protected メソッド ＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝
						// 初期処理
						protected override void initialize()
						{
							m_iCoin   = getTemporaryData().Coin;
							m_fTime   = c_m_fTime;
							m_fTotalAdd = 0f;
						}

						// 実行
						protected override void exec()
						{
							// Adds a share of m_iAddCoin proportional to elapsed time. Example:
							// 100 coins with 0.05 s frames adds 25 per frame. The last frame sets
							// the exact total so float error cannot leave it short; the int cast
							// truncates the coins shown in between.
							m_fTime -= Time.deltaTime;
							if( m_fTime <= 0f )
							{
								m_fTotalAdd = m_iAddCoin;
							}
							else
							{
								m_fTotalAdd += m_iAddCoin * ( Time.deltaTime / c_m_fTime );
							}
							getTemporaryData().Coin = m_iCoin + (int)m_fTotalAdd;
							m_UpdateCallback();

							//更新
							App.MyPage.Control.UpdateCoin();
						}
					}

					// ステータス
					private enum EStep
					{
						/// <summary>
						/// BACK is reported through IsBack. CONFIRM and COMMUNICATION have no exec
						/// case and wait for window callbacks.
						/// </summary>
						IDLE,
						BACK,
						WAIT,
						CONFIRM,
						COMMUNICATION,
					}

					// Null
					private class NullTask : MenuPartTask
					{
						public void ForceUpdate()
						{
							// Besides the base update, forces texts 7, 8 and 9 to refresh, so
							// label, coin and count changes show at once.
							base.ForceUpdate();
							textForceUpdate( 7 );
							textForceUpdate( 8 );
							textForceUpdate( 9 );
						}
					}

					//### 変数＆プロパティ ＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝

					private DecisionButtonTask		m_DecisionButtonTask;
					private BackButtonTask			m_BackButtonTask;

					private int						m_iPrice;
					/// <summary>
					/// Whether the decision button is shown; SetPrice plays an animation only when
					/// this changes.
					/// </summary>
					private bool					m_bButton;

					private EStep					m_Step;

					//### Public メソッド ＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝

					public FrameTask()
					{
					}

					public bool IsBack()
					{
						return( m_Step == EStep.BACK );
					}

					public void SetPrice( int iPrice )
					{
						// Example: button hidden and price 300 plays the button-in animation and
						// shows it. Price 0 while shown plays the out animation and disables
						// input. Either change enters WAIT; otherwise only the price text changes.
						setPrice( iPrice );
						if( m_bButton )
						{
							if( iPrice <= 0 )
							{
								frameOutButton();
								m_bButton = false;
								Control.DisableButton();

								m_Step = EStep.WAIT;
							}
						}
						else
						{
							if( iPrice > 0 )
							{
								frameInButton();
								m_bButton = true;
								m_DecisionButtonTask.SetActiveGameObject( true );

								m_Step = EStep.WAIT;
							}
						}
					}

					public void ForceFrameIn()
					{
						var task = getContentTask( 0 );
						task.PlayAnimation( 0 );
						task.SetAnimationFrame( task.GetAnimationEndFrame() );
						task.ForceUpdate();
					}

					public void ForceFrameOut()
					{
						var task = getContentTask( 0 );
						task.PlayAnimation( 2 );
						task.SetAnimationFrame( task.GetAnimationEndFrame() );
						task.ForceUpdate();
					}

					public void Reset()
					{
						// Clears the price and hides the decision button at once, with no
						// animation or step change.
						setPrice( 0 );
						m_DecisionButtonTask.SetActiveGameObject( false );
						m_bButton = false;
					}

					//### Public メソッド ＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝

					public override bool IsFrameIn()
					{
						return( getContentTask( 0 ).IsPlaying() );
					}

					public override bool IsFrameOut()
					{
						return( getContentTask( 0 ).IsPlaying() );
					}

					//### Protected メソッド ＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝
						protected override void initialize()
						{
							// Content 0 is always a NullTask because createContentTask builds it
							// for index 0. The buttons sit on parts 11 and 10 in the frame's
							// layer.
							NullTask task = (NullTask)getContentTask( 0 );

							int layer = task.GetGameObject().layer;

							m_BackButtonTask		= createBackButton(		task.GetPartGameObject( 11 ), layer );
							m_DecisionButtonTask	= createDecisionButton(	task.GetPartGameObject( 10 ), layer );
							task.SetText( 7, getMessage( 73 ) );
							task.SetText( 5, getMessage( 74 ) );

							// Shows the first frame of the in animation, paused, until frameIn
							// plays it.
							task.PlayAnimation( 0 );
							task.PauseAnimation();
							task.ForceUpdate();
						}

						protected override void startUp()
						{
							setCoin();
							setPrice( 0 );
							setNumChara();

							// Clears leftover tap state and hides the decision button until a
							// priced icon is tapped.
							m_BackButtonTask.Reset();
							m_DecisionButtonTask.Reset();
							m_DecisionButtonTask.SetActiveGameObject( false );

							m_bButton = false;

							m_Step = EStep.IDLE;
						}

						// 実行
						protected override void exec()
						{
							switch( m_Step )
							{
							case EStep.IDLE:
								// Back is checked first, so if both are tapped in one frame, back
								// wins. The decision button is reset so its tap is not read again.
								if( m_BackButtonTask.IsTap() )
								{
									m_Step = EStep.BACK;
								}
								else if( m_DecisionButtonTask.IsTap() )
								{
									m_DecisionButtonTask.Reset();
									confirm();
								}
								break;
							case EStep.WAIT:
								// After the button animation, input is re-enabled. A hidden
								// button's object is turned off only now, so its out animation can
								// finish.
								if( getContentTask( 0 ).IsPlaying() ){ break; }
								Control.EnableButton();

								if( m_bButton == false )
								{
									m_DecisionButtonTask.SetActiveGameObject( false );
								}

								m_Step = EStep.IDLE;
								break;
							}
						}

						protected override int getLoadDataIndex()
						{
							return( 21 );
						}

						protected override SpriteStudio.CombineTask.ContentTask createContentTask( int iAnimationIndex )
						{
							switch( iAnimationIndex )
							{
							case 0: return( new NullTask() );
							}
							return( base.createContentTask( iAnimationIndex ) );
						}

						protected override void frameIn()
						{
							getContentTask( 0 ).PlayAnimation( 0 );
						}

						protected override void frameOut()
						{
							getContentTask( 0 ).PlayAnimation( 2 );
						}

						private void setCoin()
						{
							getContentTask( 0 ).SetText( 8, string.Format(getMessage( 75 ), getTemporaryData().Coin ) );
						}

						private void setPrice( int iPrice )
						{
							m_iPrice = iPrice;
							// Message 75 formats both the price (slot 6) and the coin total (slot
							// 8).
							getContentTask( 0 ).SetText( 6, string.Format(getMessage( 75 ), m_iPrice ) );
						}

						private void setNumChara()
						{
							getContentTask( 0 ).SetText( 9, getNumCharaStr() );
						}

						private void frameInButton()
						{
							getContentTask( 0 ).PlayAnimation( 3 );
						}

						private void frameOutButton()
						{
							getContentTask( 0 ).PlayAnimation( 4 );
						}

						private void confirm()
						{
							string title = getMessage( 89 );
							// The confirmation text is built by Control from the current
							// selection.
							string body  = Control.GetExpulsionString();

							App.MenuCommonControl.OpenSelectWindow( title, body, closeWindow );
							App.Control.SetFadeData( SpriteStudio.Define.TopLayer, -2f * SpriteStudio.Define.ObjectSpace, 0.6f, false );
							App.Control.FadeOut( Color.black, 0.2f );
							Control.DisableButton();
							m_Step = EStep.CONFIRM;
						}

						private void closeWindow( bool bSelect )
						{
							// Yes sends the sale through Control, with expulsionSuccess as the
							// callback. No undoes the fade and returns to IDLE.
							if( bSelect )
							{
								Control.CommunicationExpulsion( expulsionSuccess );
								m_Step = EStep.COMMUNICATION;
							}
							else
							{
								//フェード開始
								App.Control.FadeIn( Color.black, 0.2f );
								Control.EnableButton();
								m_Step = EStep.IDLE;
							}
						}
						
						private void expulsionSuccess()
						{
							App.Control.FadeIn( Color.black, 0.2f );

							Control.UpdateCharaIcon();
							frameOutButton();
							m_bButton = false;

							m_Step = EStep.WAIT;
							// Stores the new character count after the sale.
							getTemporaryData().PossesionChara = getNumChara();
							// The coin task captures m_iPrice here, before setPrice(0) clears it,
							// so the coins rise by the sale price over 0.2 s.
							addTask( new UpdateCoinTask( setCoin, m_iPrice ) );
							setCoin();
							setPrice( 0 );
							setNumChara();

						}				
					}

				//### Public メソッド ＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝

				public override void TapIcon( int iData )
				{
					// The tapped icon data is used directly as the sale price.
					m_FrameTask.SetPrice( iData );
				}

				public override EMenu GetTransitionMenu()
				{
					// Back leads to the Top menu; otherwise there is no transition.
					return( m_FrameTask.IsBack() ? EMenu.TOP : EMenu.NONE );
				}

				public override void ForceFrameIn()
				{
					m_FrameTask.ForceFrameIn();
				}

				public override void ForceFrameOut()
				{
					m_FrameTask.ForceFrameOut();
				}
				//### Protected メソッド ＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝

				protected override string getObjName()
				{
					return( "Expulsion" );
				}

				protected override void initialize()
				{
					// Creates the frame task used by TapIcon and the forwarding methods.
					m_FrameTask = addMenuTask<FrameTask>( new FrameTask() );
				}
			}

			// ステータス
			private enum EPreStep
			{
				INIT_WAIT,	// 初期処理待ち
				INIT,		// 初期処理
				READY,		// 準備完了
				WAIT,		// 処理完了待ち
				END,		// 処理終了
			}

			// ステータス
			private enum EStep
			{
				PREPARATION,	// ウェイト解除前の準備
				IDLE,			// アイドル中
				FRAME_OUT,
				READY,
				STARTUP_WAIT,
				STARTUP,
				FRAME_IN,
				END,
			}
			//=================================================================================
		}
		//#########################################################################################
	}
}
