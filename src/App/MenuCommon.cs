/*
 * Builds one shared menu object that holds template parts (dialog window, coloured buttons, sale
 * icon, magic stone list, purchase frame, web view frame) and hands out copies or tasks built from
 * them. initialize registers the instance with MenuCommonControl, creates a one-page TextManager
 * and then the inner Menu task. Every public method forwards to that Menu, so none of them may be
 * called before initialize. Inside Menu, WindowTask shows modal dialogs by spawning a BaseTask
 * subclass per open that steps OPEN, ACTIVE, CLOSE, END. PurchaseMagicStoneTask chains server
 * requests with the store object, and WebViewTask runs a web view inside a frame, forwarding typed
 * keys to the Android activity.
 */
namespace App
{
	/// <summary>
	/// 共通メニュー。
	/// </summary>
	public class MenuCommon : MenuObj
	{
		//==========================================================
		// memves.
		//----------------------------------------------------------

		/// <summary>テキストレイヤ(Z方向)</summary>
		private static readonly float s_m_fTextPosition = (5.0f * SpriteStudio.Define.ObjectSpace);

		/// <summary>メニュー</summary>
		private Menu m_Menu;

		/// <summary>アニメデータ</summary>
		private SpriteStudioData m_Data;

		//==========================================================
		// initialize.
		//----------------------------------------------------------

		/// <summary>
		/// コンストラクト.
		/// 
		/// 本質的に、アニメデータは依存させたくはないのだけど、しょうがないか…
		/// </summary>
		public MenuCommon( SpriteStudioData data ) :
			base()
		{
			// データ保存.
			this.m_Data = data;
		}

		/// <summary>
		/// ウインドウ展開.
		/// </summary>
		public void OpenWindow( string title, string bodyText, System.Action closeCallback )
		{
			// m_Menu is assigned only in initialize, so this and the other forwarding methods
			// throw NullReferenceException if called earlier; the callback runs after the close
			// animation, not when the window opens.
			this.m_Menu.OpenWindow( title, bodyText, closeCallback );
		}

		/// <summary>
		/// ウインドウ展開.
		/// </summary>
		public void OpenSelectWindow( string title, string bodyText, System.Action<bool> closeCallback )
		{
			// closeCallback receives true only when the button in the YES slot was tapped; a tap
			// on the NO slot gives false.
			this.m_Menu.OpenSelectWindow( title, bodyText, closeCallback );
		}

		/// <summary>
		/// システムウインドウ展開.
		/// </summary>
		public void OpenSystemWindow( string title, string bodyText, System.Action closeCallback )
		{
			// Same as OpenWindow except the window is moved onto AppSystem.Define.Layer and pushed
			// to the system Z position first.
			this.m_Menu.OpenSystemWindow( title, bodyText, closeCallback );
		}

		/// <summary>
		/// システムウインドウ展開.
		/// </summary>
		public void OpenSystemSelectWindow( string title, string bodyText, System.Action<bool> closeCallback )
		{
			// Two-button variant of OpenSystemWindow; the bool result follows the same YES-slot
			// rule as OpenSelectWindow.
			this.m_Menu.OpenSystemSelectWindow( title, bodyText, closeCallback );
		}

		/// <summary>
		/// ユーザポリシー展開.
		/// </summary>
		public void OpenUserPolicyWindow( string title, string bodyText, System.Action<bool> closeCallback )
		{
			// Always opens on the system layer; the agree button fills the YES slot and the user
			// policy button the NO slot, so true means agree was tapped.
			this.m_Menu.OpenUserPolicyWindow( title, bodyText, closeCallback );
		}

		/// <summary>
		/// InheritCode展開.
		/// </summary>
		public void OpenInheritCodeWindow( string title, string bodyText, System.Action<bool> closeCallback )
		{
			// Opens on the default layer; the close button fills the YES slot and the reissue
			// button the NO slot, so true means close was tapped and false means reissue.
			this.m_Menu.OpenInheritCodeWindow( title, bodyText, closeCallback );
		}

		/// <summary>
		/// ウインドウを閉じる.
		/// </summary>
		public void CloseWindow()
		{
			// Ignored when no window is open; otherwise the window plays its out animation and
			// ends without invoking the pending close callback.
			this.m_Menu.CloseWindow();
		}

		/// <summary>
		/// ボタンコピー.
		/// </summary>
		public void CopyButton( SpriteStudio.Task dest, int iLayer, ECommonButtonType buttonType, SpriteStudio.TextManager textManager )
		{
			// Copies the template button chosen by buttonType into dest; passing -1 as iLayer
			// keeps the template's own layer.
			this.m_Menu.CopyButton( dest, iLayer, buttonType, textManager );
		}

		/// <summary>
		/// OKボタンコピー.
		/// </summary>
		public void CopyOkButton( SpriteStudio.Task dest, int iLayer, SpriteStudio.TextManager textManager )
		{
			// Copies a green button and, when dest is a CommonButtonTask, labels it with the
			// common OK message.
			this.m_Menu.CopyOkButton( dest, iLayer, textManager );
		}

		/// <summary>
		/// ソートボタンコピー.
		/// </summary>
		public void CopySortButton( SpriteStudio.Task dest, int iLayer, SpriteStudio.TextManager textManager )
		{
			// Sort buttons are plain copies of the MINT template with no text set.
			this.m_Menu.CopySortButton( dest, iLayer, textManager );
		}

		/// <summary>
		/// ウィンドウコピー.
		/// </summary>
		public void CopyWindow( SpriteStudio.Task dest, int iLayer, SpriteStudio.TextManager textManager )
		{
			// Copies the large WINDOW template into dest; a null textManager falls back to the
			// menu's own text manager.
			this.m_Menu.CopyWindow( dest, iLayer, textManager );
		}

		//==========================================================
		// functions.
		//----------------------------------------------------------

		/// <summary>
		/// オブジェクトの名前を取得.
		/// </summary>
		protected override string getObjName()
		{
			// Name under which this menu object identifies itself to the base class.
			return( "MenuCommon" );
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		protected override void initialize()
		{
			// 制御を登録.
			MenuCommonControl.SetInstance( this );

			// フォント自体は1ページ分のみの使用.
			int iFontPageCount = 1;
			// One slot per font page; only page 0 of the FONT resource category is loaded.
			UnityEngine.Object[] aFontData = new UnityEngine.Object[ iFontPageCount ];
			// With iFontPageCount at 1 this loop runs once, fetching font resource index 0.
			for( int i=0; i<iFontPageCount; i++ ){
				// フォントはリソースから取得.
				aFontData[ i ] = AppSystem.Control.GetResource( ResourceDefine.ECategory.FONT, i );
			}

			// テキストマネージャ作成.
			TextManager textManager = new TextManager( aFontData );
			textManager.CreateBehaviour();	// 先んじて初期化する必要あり.
			// Text renders on AppSystem.Define.Layer at Z = 5 × SpriteStudio.Define.ObjectSpace,
			// the value in s_m_fTextPosition.
			textManager.SetLayer( AppSystem.Define.Layer, MenuCommon.s_m_fTextPosition );
			// Parenting the text manager under this object's game object ties its hierarchy to
			// this menu.
			textManager.SetParentGameObject( this.getGameObject() );

			// メニュー作成.
			this.m_Menu = new Menu( this.m_Data, textManager );
			// addMenuTask's return value replaces the field, so later calls go through the
			// instance it returns.
			this.m_Menu = this.addMenuTask<Menu>( this.m_Menu );
		}

		/// <summary>
		/// 解体.
		/// </summary>
		protected override void onDestroy()
		{
			// 制御から解除.
			MenuCommonControl.SetInstance( null );
		}

		/// <summary>
		/// 課金確認ウィンドウの作成.
		/// </summary>
		public Task GetPurchaseFrame( UnityEngine.GameObject parentGameObject )
		{
			// Assembles the purchase frame, its OK button and a red cancel button into a
			// CommonPurchaseFrameTask for the caller to run.
			return( this.m_Menu.GetPurchaseFrame( parentGameObject ) );
		}

		/// <summary>
		/// マジックストーン課金タスクの作成.
		/// </summary>
		public Task CreatePurchaseMagicStoneTask( int iTotalStone, System.Action<int> successCallback )
		{
			// The returned task shares the single magic stone list and store object held by Menu,
			// so only one such task should be active at a time.
			return( this.m_Menu.CreatePurchaseMagicStoneTask( iTotalStone, successCallback ) );
		}

		/// <summary>
		/// Copies the sale icon template into dest; dest must be a MenuPartTask or nothing happens.
		/// </summary>
		public void CopySaleIcon( SpriteStudio.Task dest )
		{
			this.m_Menu.CopySaleIcon( dest );
		}

		/// <summary>
		/// Returns a new WebViewTask that uses the shared WEB_NULL frame; the caller must add and
		/// run it.
		/// </summary>
		public Task CreateWebViewTask( string uri, WebViewMessageProcess messageCallback )
		{
			return( this.m_Menu.CreateWebViewTask( uri, messageCallback ) );
		}

		//==========================================================
		// classes.
		//----------------------------------------------------------

		private class Menu : MenuObj.MenuBaseTask
		{
			//----------------------------------------

			/// <summary>表示パーツ基本タスク</summary>
			private class PartTask : MenuObj.MenuBaseTask.MenuPartTask
			{
				/// <summary>
				/// Plain part used for template parts that start hidden.
				/// </summary>
				public PartTask() :
					base()
				{
				}

				/// <summary>
				/// Base initialization runs first so the game object exists before it is hidden.
				/// </summary>
				protected override void initialize()
				{
					base.initialize();
					// Template parts start inactive; only copies or tasks that activate them are
					// shown.
					this.SetActiveGameObject( false );
				}
			}

			/// <summary>ウィンドウタスク</summary>
			private class WindowTask : MenuCommon.Menu.PartTask
			{
				//--------------------------------------------

				/// <summary>アニメーション番号</summary>
				public enum EAnimationNo
				{
					/// <summary>
					/// Played by BaseTask.initialize when a window opens.
					/// </summary>
					IN = 0,
					/// <summary>
					/// Played when a button is tapped; BaseTask.Close plays the same index as the
					/// literal 1.
					/// </summary>
					OUT,
				}

				/// <summary>パーツ番号</summary>
				private enum EParts
				{
					/// <summary>
					/// Part indexes inside the window animation; WINDOW anchors the upper part and
					/// TEXT_BODY the lower part.
					/// </summary>
					WINDOW = 0,
					TEXT_BODY,
					/// <summary>
					/// The ACTION_BTN values are also used as part indexes on the lower part, where
					/// createButton attaches the buttons.
					/// </summary>
					ACTION_BTN_01,
					ACTION_BTN_02,
					ACTION_BTN_03,
				}

				/// <summary>テキスト番号</summary>
				private enum ETag
				{
					/// <summary>
					/// The body text tag shares its number with the TEXT_BODY part.
					/// </summary>
					TEXT_BODY = EParts.TEXT_BODY,
				}

				/// <summary>パーツ帰化ボタンタスク</summary>
				private abstract class BaseTask : Task
				{
					//---------------------------------------

					/// <summary>ボタンタスク</summary>
					protected enum EButtonType
					{
						/// <summary>
						/// Slot indexes into m_aButton and m_abTap; the YES and NO slots may hold
						/// other buttons such as agree, policy, close or reissue.
						/// </summary>
						OK = 0,
						YES,
						NO,
				
						/// <summary>
						/// Array length for both per-slot arrays, three in total.
						/// </summary>
						TOTAL,
					}

					//---------------------------------------

					/// <summary>ステップ</summary>
					private enum EStep
					{
						/// <summary>
						/// OPEN waits for the in animation, ACTIVE waits for a tap, CLOSE and
						/// FORCE_CLOSE wait for the out animation, and END is what IsEnd reports.
						/// </summary>
						OPEN,
						ACTIVE,
						CLOSE,
						FORCE_CLOSE,
				
						END,
					}

					//---------------------------------------

					/// <summary>ウィンドウ</summary>
					private WindowTask m_Window;

					/// <summary>ボタン</summary>
					private MenuObj.MenuBaseTask.CommonButtonTask[] m_aButton;

					/// <summary>ボタンがタップされた</summary>
					private bool[] m_abTap;

					/// <summary>ステップ</summary>
					private EStep m_Step;

					/// <summary>コンストラクト</summary>
					public BaseTask(
						WindowTask window,
						MenuObj.MenuBaseTask.CommonButtonTask buttonOk,
						MenuObj.MenuBaseTask.CommonButtonTask buttonYes,
						MenuObj.MenuBaseTask.CommonButtonTask buttonNo )
					{
						// 保存.
						this.m_Window = window;

						// Slots are filled by EButtonType value, so each button's slot is fixed by
						// the constructor argument it came in through.
						this.m_aButton = new MenuObj.MenuBaseTask.CommonButtonTask[ (int)EButtonType.TOTAL ];
						this.m_aButton[ (int)EButtonType.OK ] = buttonOk;
						this.m_aButton[ (int)EButtonType.YES ] = buttonYes;
						this.m_aButton[ (int)EButtonType.NO ] = buttonNo;
					}

					/// <summary>
					/// 処理から外部閉じる.
					/// </summary>
					public void Close()
					{
						// アニメ停止.
						this.m_Window.PlayAnimation( 1 );

						// ステップ移行.
						this.m_Step = EStep.FORCE_CLOSE;
					}

					/// <summary>
					/// 終了チェック.
					/// </summary>
					public override bool IsEnd()
					{
						// WindowTask polls this in lateExec to put itself back to sleep.
						return( this.m_Step == EStep.END );
					}

					/// <summary>
					/// Single-button layout: only OK is shown and enabled, the other two are
					/// hidden.
					/// </summary>
					protected void enableSimpleButton()
					{
						this.m_aButton[ (int)EButtonType.OK ].SetActiveGameObject( true );
						this.m_aButton[ (int)EButtonType.OK ].Enable();
						this.m_aButton[ (int)EButtonType.YES ].SetActiveGameObject( false );
						this.m_aButton[ (int)EButtonType.NO ].SetActiveGameObject( false );
					}
					/// <summary>
					/// Two-button layout: OK is hidden, while the YES and NO slots are shown and
					/// enabled.
					/// </summary>
					protected void enableSelectButton()
					{
						this.m_aButton[ (int)EButtonType.OK ].SetActiveGameObject( false );
						this.m_aButton[ (int)EButtonType.YES ].SetActiveGameObject( true );
						this.m_aButton[ (int)EButtonType.YES ].Enable();
						this.m_aButton[ (int)EButtonType.NO ].SetActiveGameObject( true );
						this.m_aButton[ (int)EButtonType.NO ].Enable();
					}
					/// <summary>
					/// m_abTap is created in initialize, so this may only be called after the task
					/// has started.
					/// </summary>
					protected bool isTap( EButtonType type ){ return( this.m_abTap[ (int)type ] ); }

					//---------------------------------------

					/// <summary>
					/// 初期化.
					/// </summary>
					protected override void initialize()
					{
						// 開く.
						this.m_Window.SetActiveGameObject( true );
						// The window is activated before the in animation so the animation is
						// visible.
						this.m_Window.PlayAnimation( (int)WindowTask.EAnimationNo.IN );
						// The subclass picks the one-button or two-button layout.
						this.enableButton();

						// Every slot starts untapped; a fresh task is created for each open, so
						// flags never carry over between windows.
						this.m_abTap = new bool[ (int)EButtonType.TOTAL ];
						for( int i=0; i<(int)EButtonType.TOTAL; i++ ){
							this.m_abTap[ i ] = false;
						}

						// ステップ移行.
						this.m_Step = EStep.OPEN;
					}

					/// <summary>
					/// 実行.
					/// </summary>
					protected override void exec()
					{
						// Advances one step per frame; FORCE_CLOSE can be entered from any step by
						// Close.
						switch( this.m_Step ){
							case EStep.OPEN:
								// Taps are not read until the in animation has finished.
								if( this.m_Window.IsPlaying() == true ){	// 再生終了待ち.
									break;
								}

								// ステップ移行.
								this.m_Step = EStep.ACTIVE;
								break;

							// Buttons hidden by the layout are still polled; only a reported tap
							// changes state.
							case EStep.ACTIVE:
								// 入力終了待ち.
								for( int i=0; i<(int)EButtonType.TOTAL; i++ ){
									// Each tapped button is flagged; if two are tapped in the same
									// frame both flags are set and the out animation is started
									// twice.
									if( this.m_aButton[ i ].IsTap() == true ){
										this.m_abTap[ i ] = true;

										// 閉じる.
										this.m_Window.PlayAnimation( (int)WindowTask.EAnimationNo.OUT );		// 閉じるアニメ再生.
				
										// ステップ移行.
										this.m_Step = EStep.CLOSE;
									}
								}
								// Without a tap the task stays in ACTIVE.
								break;

							// The callback waits until the out animation has finished.
							case EStep.CLOSE:
								// Same wait as FORCE_CLOSE; IsPlaying goes false when the out
								// animation ends.
								if( this.m_Window.IsPlaying() == true ){	// 再生終了待ち.
									break;
								}

								// Buttons are hidden before the callback so a window opened from
								// inside the callback starts from a clean layout.
								this.buttonDisable();
								// Invokes the subclass callback, which reads m_abTap to decide the
								// result.
								this.close();

								// ステップ移行.
								this.m_Step = EStep.END;
								// Reaching END lets WindowTask sleep again.
								break;

							// Entered only through Close; it shares CLOSE's wait.
							case EStep.FORCE_CLOSE:
								// Waits for the out animation started by Close.
								if( this.m_Window.IsPlaying() == true ){	// 再生終了待ち.
									break;
								}

								// Unlike CLOSE, close() is skipped here, so an externally closed
								// window never reports to its callback.
								this.buttonDisable();
		
								// ステップ移行.
								this.m_Step = EStep.END;
								// Ends the task the same way CLOSE does.
								break;
					  	}
					}

					//---------------------------------------

					private void buttonDisable()
					{
						// Hides all three slots; they stay hidden until the next task's
						// enableButton.
						this.m_aButton[ (int)EButtonType.OK ].SetActiveGameObject( false );
						this.m_aButton[ (int)EButtonType.YES ].SetActiveGameObject( false );
						this.m_aButton[ (int)EButtonType.NO ].SetActiveGameObject( false );
					}

					/// <summary>ボタン外部有効化.</summary>
					protected abstract void enableButton();

					/// <summary>閉じる.</summary>
					protected abstract void close();
				}

				/// <summary>オープンタスク</summary>
				private class OpenTask : MenuCommon.Menu.WindowTask.BaseTask
				{
					/// <summary>
					/// Parameterless callback for single-button windows.
					/// </summary>
					private System.Action m_CloseCallback;

					/// <summary>コンストラクト</summary>
					public OpenTask(
						System.Action closeCallback, WindowTask window,
						MenuObj.MenuBaseTask.CommonButtonTask buttonOk,
						MenuObj.MenuBaseTask.CommonButtonTask buttonYes,
						MenuObj.MenuBaseTask.CommonButtonTask buttonNo ) :
						base( window, buttonOk,
							  buttonYes, buttonNo )
					{
						// Stored here and invoked once from close after the out animation.
						this.m_CloseCallback = closeCallback;
					}

					/// <summary>
					/// Only the OK button is shown.
					/// </summary>
					protected override void enableButton(){ this.enableSimpleButton(); }

					protected override void close()
					{
						// Runs once, when the CLOSE step completes.
						this.m_CloseCallback.Invoke();
					}
				}

				/// <summary>セレクトオープンタスク</summary>
				private class OpenSlectTask : MenuCommon.Menu.WindowTask.BaseTask
				{
					/// <summary>
					/// Receives whether the YES slot was tapped.
					/// </summary>
					private System.Action<bool> m_CloseCallback;

					/// <summary>コンストラクト</summary>
					public OpenSlectTask(
						System.Action<bool> closeCallback, WindowTask window,
						MenuObj.MenuBaseTask.CommonButtonTask buttonOk,
						MenuObj.MenuBaseTask.CommonButtonTask buttonYes,
						MenuObj.MenuBaseTask.CommonButtonTask buttonNo ) :
						base( window, buttonOk,
							  buttonYes, buttonNo )
					{
						// Invoked once when the window finishes closing through a tap.
						this.m_CloseCallback = closeCallback;
					}

					/// <summary>
					/// Shows the two buttons passed in the YES and NO slots.
					/// </summary>
					protected override void enableButton(){ this.enableSelectButton(); }

					protected override void close()
					{
						// Example: tapping the NO slot leaves m_abTap[YES] false, so the callback
						// receives false.
						this.m_CloseCallback.Invoke( isTap( EButtonType.YES )==true );
					}
				}

				//--------------------------------------------
				
				/// <summary>パーツ</summary>
				private MenuObj.MenuBaseTask.MenuPartTask m_UpperPart;
				/// <summary>
				/// Lower part that hosts the body text and the button anchors.
				/// </summary>
				private MenuObj.MenuBaseTask.MenuPartTask m_LowerPart;

				/// <summary>ボタンタスク</summary>
				private MenuObj.MenuBaseTask.CommonButtonTask m_ButtonOk;
				/// <summary>
				/// Green YES button under ACTION_BTN_01.
				/// </summary>
				private MenuObj.MenuBaseTask.CommonButtonTask m_ButtonYes;
				/// <summary>
				/// Red NO button under ACTION_BTN_02.
				/// </summary>
				private MenuObj.MenuBaseTask.CommonButtonTask m_ButtonNo;

				/// <summary>
				/// Agree, policy, close and reissue buttons reuse the ACTION_BTN_01 and
				/// ACTION_BTN_02 anchors and are swapped in by the open methods.
				/// </summary>
				private MenuObj.MenuBaseTask.CommonButtonTask m_ButtonAgree;
				/// <summary>
				/// Fills the NO slot in the user policy window.
				/// </summary>
				private MenuObj.MenuBaseTask.CommonButtonTask m_ButtonUserPolicy;
				/// <summary>
				/// Fills the YES slot in the inherit code window.
				/// </summary>
				private MenuObj.MenuBaseTask.CommonButtonTask m_ButtonClose;
				/// <summary>
				/// Fills the NO slot in the inherit code window.
				/// </summary>
				private MenuObj.MenuBaseTask.CommonButtonTask m_ButtonReIssue;

				/// <summary>デフォルトのレイヤ</summary>
				private int m_iDefaultLayer;

				//--------------------------------------------
				private enum EStep
				{
					/// <summary>
					/// IDLE means asleep with no dialog; TASK_WAIT means a BaseTask is running.
					/// </summary>
					IDLE = 0,
					/// <summary>
					/// Close only acts in this step.
					/// </summary>
					TASK_WAIT,
				}

				//--------------------------------------------
				private EStep m_Step;

				/// <summary>
				/// Dialog task for the current open; replaced on every open.
				/// </summary>
				private BaseTask m_Task;

				/// <summary>
				/// Text manager used when copying button templates.
				/// </summary>
				private SpriteStudio.TextManager m_TextManager;

				//--------------------------------------------
				public WindowTask( SpriteStudio.TextManager textManager ) : base()
				{
					// The text manager is needed later by createButton during initialize.
					this.m_TextManager = textManager;
				}

				/// <summary>
				/// パーツのセット.
				/// </summary>
				public void SetParts( MenuObj.MenuBaseTask.MenuPartTask upperPart, MenuObj.MenuBaseTask.MenuPartTask lowerPart )
				{
					// Must be called before initialize, which parents these parts and their
					// buttons.
					this.m_UpperPart = upperPart;
					this.m_LowerPart = lowerPart;
				}

				/// <summary>
				/// ウィンドウを開く.
				/// </summary>
				public void Open( string title, string bodyText, System.Action closeCallback, bool bSystem )
				{
					// System windows move to the system layer; other windows return to the layer
					// recorded at initialize.
					if( bSystem == true ){
						this.setSystemLayer();
					} else {
						this.SetLayer( this.m_iDefaultLayer );
					}

					// テキスト設定.
					this.m_UpperPart.SetText( (int)MenuParts.common.music_filter_btn_07_blue.ETag.TAP, title );
					// Title goes on the upper part's TAP tag, and the body goes on this window's
					// TEXT_BODY tag.
					this.setText( (int)ETag.TEXT_BODY, bodyText );

					// ステップ設定.
					this.m_Task = this.addTask<OpenTask>( new OpenTask( closeCallback, this, this.m_ButtonOk,
																		this.m_ButtonYes, this.m_ButtonNo ) );
					// lateExec watches this step to put the window to sleep when the task ends.
					this.m_Step = EStep.TASK_WAIT;
					// The window task sleeps between dialogs and must be woken for the new child
					// task to run.
					this.wakeUpTask();	// 起動状態化.
				}

				/// <summary>
				/// ウィンドウを開く.
				/// </summary>
				public void OpenSelect( string title, string bodyText, System.Action<bool> closeCallback, bool bSystem )
				{
					// Same layer choice as Open.
					if( bSystem == true ){
						this.setSystemLayer();
					} else {
						this.SetLayer( this.m_iDefaultLayer );
					}

					// テキスト設定.
					this.m_UpperPart.SetText( (int)MenuParts.common.music_filter_btn_07_blue.ETag.TAP, title );
					// Body text goes on the window's own tag.
					this.setText( (int)ETag.TEXT_BODY, bodyText );

					// ステップ設定.
					this.m_Task = this.addTask<OpenSlectTask>( new OpenSlectTask( closeCallback, this, this.m_ButtonOk,
																				  this.m_ButtonYes, this.m_ButtonNo ) );
					// Marks a dialog in progress so Close can act on it.
					this.m_Step = EStep.TASK_WAIT;
					// Wakes the window so the select task runs.
					this.wakeUpTask();	// 起動状態化.
				}

				/// <summary>
				/// ウィンドウを開く.
				/// </summary>
				public void OpenUserPolicy( string title, string bodyText, System.Action<bool> closeCallback)
				{
					// User policy windows always use the system layer and position.
					this.setSystemLayer();

					// テキスト設定.
					this.m_UpperPart.SetText( (int)MenuParts.common.music_filter_btn_07_blue.ETag.TAP, title );
					this.setText( (int)ETag.TEXT_BODY, bodyText );

					// ステップ設定.
					this.m_Task = this.addTask<OpenSlectTask>( new OpenSlectTask( closeCallback, this, this.m_ButtonOk,
						this.m_ButtonAgree, this.m_ButtonUserPolicy ) );
					// Sets the step so lateExec can detect the end of this dialog.
					this.m_Step = EStep.TASK_WAIT;
					// Wakes the window so its task runs.
					this.wakeUpTask();	// 起動状態化.
				}

				/// <summary>
				/// ウィンドウを開く.
				/// </summary>
				public void OpenInheritCode( string title, string bodyText, System.Action<bool> closeCallback )
				{
					// Inherit code windows always return to the default layer.
					this.SetLayer( this.m_iDefaultLayer );

					// テキスト設定.
					this.m_UpperPart.SetText( (int)MenuParts.common.music_filter_btn_07_blue.ETag.TAP, title );
					this.setText( (int)ETag.TEXT_BODY, bodyText );

					// ステップ設定.
					this.m_Task = this.addTask<OpenSlectTask>( new OpenSlectTask( closeCallback, this, this.m_ButtonOk,
																				  this.m_ButtonClose, this.m_ButtonReIssue ) );
					// Lets Close and lateExec track this dialog.
					this.m_Step = EStep.TASK_WAIT;
					// Wakes the window so the task runs.
					this.wakeUpTask();	// 起動状態化.
				}

				/// <summary>
				/// 外部から閉じる.
				/// </summary>
				public void Close()
				{
					// With no dialog running there is no task to close.
					if( this.m_Step != EStep.TASK_WAIT ){
						return;
					}


					// Starts the forced close; the step changes back to IDLE later in lateExec.
					this.m_Task.Close();
				}

				//--------------------------------------------
				protected override void initialize()
				{
					// Base PartTask initialization hides this window until a dialog opens it.
					base.initialize();
					// Every part and button below is set to update each frame in the same way.
					this.setUpdateFrame( true );	// 1Fで更新させる.

					// 上段文字.
					this.m_UpperPart.SetParentGameObject( this.getPartGameObject( (int)EParts.WINDOW ), UnityEngine.Vector3.zero );
					// The upper part follows the WINDOW part of this animation at zero offset.
					this.m_UpperPart.SetUpdateFrame( true );	// 1Fで更新させる.

					// 下段文字.
					this.m_LowerPart.SetParentGameObject( this.getPartGameObject( (int)EParts.TEXT_BODY ), UnityEngine.Vector3.zero );
					// The lower part follows TEXT_BODY, and it hosts the button anchors used by
					// createButton.
					this.m_LowerPart.SetUpdateFrame( true );	// 1Fで更新させる.

					// レイヤー情報保存.
					this.m_iDefaultLayer = this.getGameObject().layer;
					// All buttons are created on this original layer.
					int iLayer = this.m_iDefaultLayer;

					// OKボタン.
					this.m_ButtonOk = new MenuObj.MenuBaseTask.CommonButtonTask();
					// OK sits alone under ACTION_BTN_03, apart from the two-button anchors.
					this.createButton( this.m_ButtonOk, iLayer, ECommonButtonType.GREEN, (int)EParts.ACTION_BTN_03 );
					this.m_ButtonOk.SetText( AppSystem.Control.GetMessage( (int)ValueTable.EMessage.COMMON_OK ) );
					this.m_ButtonOk.SetUpdateFrame( true );	// 1Fで更新させる.
		
					// YESボタン.
					this.m_ButtonYes = new MenuObj.MenuBaseTask.CommonButtonTask();
					// YES, agree and close all share the ACTION_BTN_01 anchor; only one of them is
					// shown at a time.
					this.createButton( this.m_ButtonYes, iLayer, ECommonButtonType.GREEN, (int)EParts.ACTION_BTN_01 );
					this.m_ButtonYes.SetText( AppSystem.Control.GetMessage( (int)ValueTable.EMessage.COMMON_YES ) );
					this.m_ButtonYes.SetUpdateFrame( true );	// 1Fで更新させる.

					// NOボタン.
					this.m_ButtonNo = new MenuObj.MenuBaseTask.CommonButtonTask();
					// NO, user policy and reissue share the ACTION_BTN_02 anchor.
					this.createButton( this.m_ButtonNo, iLayer, ECommonButtonType.RED, (int)EParts.ACTION_BTN_02 );
					this.m_ButtonNo.SetText( AppSystem.Control.GetMessage( (int)ValueTable.EMessage.COMMON_NO ) );
					this.m_ButtonNo.SetUpdateFrame( true );	// 1Fで更新させる.

					// 同意するボタン.
					this.m_ButtonAgree = new MenuObj.MenuBaseTask.CommonButtonTask();
					// Agree replaces YES only in the user policy window.
					this.createButton( this.m_ButtonAgree, iLayer, ECommonButtonType.GREEN, (int)EParts.ACTION_BTN_01 );
					this.m_ButtonAgree.SetText( AppSystem.Control.GetMessage( (int)ValueTable.EMessage.COMMON_AGREE ) );
					this.m_ButtonAgree.SetUpdateFrame( true );	// 1Fで更新させる.
					// ユーザポリシーボタン.
					this.m_ButtonUserPolicy = new MenuObj.MenuBaseTask.CommonButtonTask();
					// Blue button that fills the NO slot for the user policy window.
					this.createButton(this.m_ButtonUserPolicy, iLayer, ECommonButtonType.BLUE, (int)EParts.ACTION_BTN_02);
					this.m_ButtonUserPolicy.SetText(AppSystem.Control.GetMessage((int)ValueTable.EMessage.COMMON_USERPOLICY));
					this.m_ButtonUserPolicy.SetUpdateFrame(true);
					//閉じるボタン.
					this.m_ButtonClose = new MenuObj.MenuBaseTask.CommonButtonTask();
					// Close is red even though it fills the YES slot.
					this.createButton( this.m_ButtonClose, iLayer, ECommonButtonType.RED, (int)EParts.ACTION_BTN_01 );
					this.m_ButtonClose.SetText( AppSystem.Control.GetMessage( (int)ValueTable.EMessage.COMMON_CLOSE ) );
					this.m_ButtonClose.SetUpdateFrame( true );	// 1Fで更新させる.
					// 再発行するボタン.
					this.m_ButtonReIssue = new MenuObj.MenuBaseTask.CommonButtonTask();
					// Blue button that fills the NO slot for the inherit code window.
					this.createButton(this.m_ButtonReIssue, iLayer, ECommonButtonType.BLUE, (int)EParts.ACTION_BTN_02);
					this.m_ButtonReIssue.SetText(AppSystem.Control.GetMessage((int)ValueTable.EMessage.COMMON_REISSUE));
					this.m_ButtonReIssue.SetUpdateFrame(true);

					// スリープ状態に.
					this.sleepTask();
					// The window sleeps until one of the open methods wakes it.
					this.m_Step = EStep.IDLE;
				}

				/// <summary>
				/// Runs after the child task's exec in the same frame.
				/// </summary>
				protected override void lateExec()
				{
					// IDLE needs no handling.
					switch( this.m_Step ){
						case EStep.TASK_WAIT:
							// Waits until the dialog task reaches END through either a tap or
							// Close.
							if( this.m_Task.IsEnd() == false ){
								break;
							}

							// スリープ状態化.
							this.sleepTask();
					
							// ステップ移行.
							this.m_Step = EStep.IDLE;
							break;
					}
				}

				//--------------------------------------------

				/// <summary>ボタン作成.</summary>
				private void createButton( MenuObj.MenuBaseTask.CommonButtonTask buttonTask, int iLayer, ECommonButtonType buttonType, int iParentPartNo )
				{
					// Goes through MenuCommonControl, which needs the instance registered in
					// MenuCommon.initialize.
					MenuCommonControl.CopyButton( buttonTask, iLayer, buttonType, this.m_TextManager );
					// Each button is attached to the lower part's anchor with the given EParts
					// index.
					buttonTask.SetParentGameObject( this.m_LowerPart.GetPartGameObject( iParentPartNo ), UnityEngine.Vector3.zero );
					// The button becomes a child task so it updates together with this window.
					this.addTask<MenuObj.MenuBaseTask.CommonButtonTask>( buttonTask );
					// Initialize runs after parenting, so the button starts under its anchor.
					buttonTask.Initialize();
					// Buttons start hidden; enableSimpleButton or enableSelectButton shows the
					// right ones.
					buttonTask.SetActiveGameObject( false );
				}

				/// <summary>システムレイヤの設定.</summary>
				private void setSystemLayer()
				{
					// システムレイヤー設定.
					this.setPosition( new UnityEngine.Vector3( 0.0f, 0.0f, SpriteStudio.Define.ObjectSpace * 3.0f ) );
					// Z moves to 3 × ObjectSpace before the layer change.
					UnityEngine.GameObject rootObject = this.getGameObject();
					// The root's layer is set first, and the loop below repeats it for every
					// descendant.
					rootObject.layer = AppSystem.Define.Layer;

					// 子オブジェにも設定.
					UnityEngine.Transform[] aChild = rootObject.GetComponentsInChildren<UnityEngine.Transform>( true );
					// GetComponentsInChildren was called with true, so inactive children such as
					// hidden buttons are included, along with the root itself.
					for( int i=0; i<aChild.Length; i++ ){
						aChild[ i ].gameObject.layer = AppSystem.Define.Layer;
					}
				}
			}

			/// <summary>マジックストーンリストタスク</summary>
			private class MagicStoneListTask : MenuObj.MenuBaseTask.ProductListWindowBaseTask
			{
				//--------------------------------------------

				/// <summary>パネルタスク</summary>
				protected class PanelTask : MenuObj.MenuBaseTask.ScrollWindowBaseTask.PanelBaseTask
				{
					//----------------------------------------

					/// <summary>パネルのアニメーション.</summary>
					private const int c_m_iPushNo = 0;
					/// <summary>
					/// Release animation for normal panels.
					/// </summary>
					private const int c_m_iReleaseNo = 1;
					/// <summary>
					/// Sale panels use their own push, release and loop animations.
					/// </summary>
					private const int c_m_iSalePushNo = 2;
					/// <summary>
					/// Release animation for sale panels.
					/// </summary>
					private const int c_m_iSaleReleaseNo = 3;
					/// <summary>
					/// Idle loop for normal panels.
					/// </summary>
					private const int c_m_iLoopNo = 4;
					/// <summary>
					/// Idle loop for sale panels.
					/// </summary>
					private const int c_m_iSaleLoopNo = 5;

					//----------------------------------------

					/// <summary>データ</summary>
					private App.Network.Stone.BuyStone m_Data;

					//----------------------------------------

					public PanelTask( App.Network.Stone.BuyStone data ) : base()
					{
						// データ設定.
						this.m_Data = data;
					}

					protected override void initialize()
					{
						base.initialize();

						// The panel type picks the sale or normal idle loop.
						this.playAnimation( (this.m_Data.type==(int)App.Network.Stone.BuyStone.EType.Sale) ? c_m_iSaleLoopNo : c_m_iLoopNo );

						// 数字.
						string value = string.Format( Control.GetCommonMessage( (int)ValueTable.EMessage.MAGIC_STONE_NUM ), m_Data.value );
						// The stone count is formatted through the MAGIC_STONE_NUM message.
						this.setText( (int)MenuParts.common.bonusbox_window_price_03.ETag.TEXT, value );

						// 値段.
						value = this.m_Data.price.ToString();
						// Price is shown as the raw number from the data.
						this.setText( (int)MenuParts.common.bonusbox_window_price_03.ETag.PRICE, value );

						// 割引(制限時間).
						value = "";
						// Only sale panels get a remaining time and a sale icon; other panels set
						// an empty string so the field shows nothing.
						if( this.m_Data.type == (int)App.Network.Stone.BuyStone.EType.Sale ){
							value = Utility.GetRemainingTimeString( m_Data.sale_time );

							// オファーマーク更新.
							MenuObj.MenuBaseTask.MenuPartTask saleIconTask = new MenuObj.MenuBaseTask.MenuPartTask();
							// A new sale icon copy is made for each sale panel.
							MenuCommonControl.CopySaleIcon( saleIconTask );
							saleIconTask.SetParentGameObject( this.GetPartGameObject( (int)MenuParts.common.bonusbox_window_price_03.EParts.LIMIT_01 ) );
							// The icon's render queue is matched to the panel so it draws with the
							// panel.
							this.setRenderQueue( saleIconTask.GetGameObject().GetComponent<UnityEngine.MeshRenderer>() );
						}
						// Non-sale panels pass an empty string here.
						this.setText( (int)MenuParts.common.bonusbox_window_price_03.ETag.TIME, value );

						// 割引(％).
						value = "";
						// A discount label appears only for a positive deals_val; zero or negative
						// leaves it empty.
						if( this.m_Data.deals_val > 0 ){
							value = string.Format( Control.GetCommonMessage( (int)ValueTable.EMessage.DEALS_VAL ), this.m_Data.deals_val );
						}
						// Always set, so a panel without a discount shows an empty field.
						this.setText( (int)MenuParts.common.bonusbox_window_price_03.ETag.DEALS, value );
					}

					/// <summary>
					/// Push animation follows the same sale check as the loop.
					/// </summary>
					protected override int getPushAnimation(){ return( (this.m_Data.type==(int)App.Network.Stone.BuyStone.EType.Sale) ? c_m_iSalePushNo : c_m_iPushNo ); }
					/// <summary>
					/// Release animation follows the same sale check.
					/// </summary>
					protected override int getReleaseAnimation(){ return( (this.m_Data.type==(int)App.Network.Stone.BuyStone.EType.Sale) ? c_m_iSaleReleaseNo : c_m_iReleaseNo ); }
					/// <summary>
					/// The PANEL part is the touch target for the panel.
					/// </summary>
					protected override int getButtonPartNo(){ return( (int)MenuParts.common.bonusbox_window_price_03.EParts.PANEL ); }
				}

				//--------------------------------------------
				private float m_fPanelSpace;
				/// <summary>
				/// Stone products set by SetData; panel count and content come from here.
				/// </summary>
				private App.Network.Stone.BuyStone[] m_aData;

				//--------------------------------------------
				public MagicStoneListTask() : base()
				{
				}

				/// <summary>
				/// データセット.
				/// </summary>
				public void SetData( App.Network.Stone.BuyStone[] aData )
				{
					// Must be called before the list builds its panels, since getNumPanel and
					// createPanelTask read this array.
					this.m_aData = aData;
				}

				/// <summary>
				/// ストーン数セット.
				/// </summary>
				/// <param name="iTotalStone"></param>
				public void SetTotalStone( int iTotalStone )
				{
					// Shows the current total stones as plain digits.
					this.setText( (int)App.MenuParts.common.bonusbox_window_stone_06.ETag.TEXT, iTotalStone.ToString() );
				}

				protected override void initialize()
				{
					// Panel spacing is the vertical distance between two dummy parts; for example,
					// y values of 120 and -20 give 140.
					this.m_fPanelSpace = System.Math.Abs(
						this.getPartGameObject((int)MenuParts.common.bonusbox_window_06.EParts.DUMMY_03).transform.localPosition.y
						- this.getPartGameObject((int)MenuParts.common.bonusbox_window_06.EParts.DUMMY_02).transform.localPosition.y
					);
				}

				/// <summary>
				/// Every animation and part number below comes from the list window's MenuParts
				/// definitions.
				/// </summary>
				protected override int getActiveAnimationNo(){ return( (int)MenuParts.common.bonus_box_window_list_06.EAnimationNo.ACTIVE ); }
				protected override int getPanelPositioinPartIndex(){ return( (int)MenuParts.common.bonusbox_window_06.EParts.DUMMY_02 ); }
				/// <summary>
				/// Panel count equals the number of products, so SetData must come first.
				/// </summary>
				protected override int getNumPanel(){ return( this.m_aData.Length ); }
				/// <summary>
				/// Uses the spacing measured in initialize.
				/// </summary>
				protected override float getPanelHeight(){ return( this.m_fPanelSpace ); }
				protected override int getPanelAreaPartIndex(){ return( (int)MenuParts.common.bonusbox_window_06.EParts.TOUCH_AREA ); }
				protected override int getScrollBarPositionPartIndex(){ return( (int)MenuParts.common.bonusbox_window_06.EParts.SCROLL_BAR ); }
				protected override int getScrollBarAreaPartIndex(){ return( (int)MenuParts.common.bonusbox_window_06.EParts.SCROLL_TOUCH_AREA ); }
				protected override int getFrameInAnimationNo(){ return( (int)MenuParts.common.bonus_box_window_list_06.EAnimationNo.FRAME_IN ); }
				protected override int getFrameOutAnimationNo(){ return( (int)MenuParts.common.bonus_box_window_list_06.EAnimationNo.FRAME_OUT ); }
				/// <summary>
				/// Panel iPanelNo shows product iPanelNo of m_aData.
				/// </summary>
				protected override MenuObj.MenuBaseTask.ScrollWindowBaseTask.PanelBaseTask createPanelTask( int iPanelNo ){ return( new PanelTask( this.m_aData[ iPanelNo ] ) ); }
			}

			/// <summary>課金(マジックストーン)タスク</summary>
			private class PurchaseMagicStoneTask : MenuObj.MenuBaseTask.PurchaseTask
			{
				//----------------------------------------

				/// <summary>初回起動時のユーザにストア利用の注意を促すPrefsのキー.</summary>
				private const string c_m_PrefsKey = "PurchaseWarning";

				//----------------------------------------

				/// <summary>初期化用通信</summary>
				private class StartUpCommunication : App.Network.Stone.ReqGetBuyStoneList
				{
					/// <summary>
					/// Receives the product list when the request succeeds.
					/// </summary>
					private System.Action<App.Network.Stone.SBuyStoneList> m_SuccessCallback;

					/// <summary>
					/// The list request carries no parameters.
					/// </summary>
					public StartUpCommunication( System.Action<App.Network.Stone.SBuyStoneList> successCallback ) : base()
					{
						this.m_SuccessCallback = successCallback;
					}

					/// <summary>
					/// Called on a successful response.
					/// </summary>
					protected override void success()
					{
						// Decodes the response as SBuyStoneList before passing it on.
						this.m_SuccessCallback.Invoke( this.GetResponseData<App.Network.Stone.SBuyStoneList>() );
					}
				}

				/// <summary>購入データチェック通信</summary>
				private class CheckDataCommunication : App.Network.Stone.ReqCheckBuyStone
				{
					/// <summary>
					/// Takes the tapped panel number, so a success can go on to the purchase.
					/// </summary>
					private System.Action<int> m_SuccessCallback;
					/// <summary>
					/// Called when the product has expired.
					/// </summary>
					private System.Action m_ErrorCallback;
					private int m_iTapPanelNo;

					/// <summary>
					/// iId is the product's stone_id, passed to the request's base constructor.
					/// </summary>
					public CheckDataCommunication( System.Action<int> successCallback, System.Action errorCallback, int iTapPanelNo, int iId ) : base( iId )
					{
						this.m_SuccessCallback = successCallback;
						// Error path used only for ERROR_EXPIRATION.
						this.m_ErrorCallback = errorCallback;
						// Kept so the success path can continue with the same panel.
						this.m_iTapPanelNo = iTapPanelNo;
					}

					/// <summary>
					/// Only an ERROR_EXPIRATION result stops the purchase; every other result
					/// continues.
					/// </summary>
					protected override void success()
					{
						// Compares the decoded SCheckResult result field against ERROR_EXPIRATION.
						if( this.GetResponseData<App.Network.Stone.SCheckResult>().result == (int)App.Network.Stone.SCheckResult.EResult.ERROR_EXPIRATION ){
							this.m_ErrorCallback.Invoke();
						} else {
							// Continues with requestPurchase for the tapped panel.
							this.m_SuccessCallback.Invoke( this.m_iTapPanelNo );
						}
					}
				}

				/// <summary>リザルト用通信</summary>
				private class Communication : App.Network.Stone.ReqSync
				{
					/// <summary>
					/// Receives the new stone total.
					/// </summary>
					private System.Action<int> m_SuccessCallback;

					public Communication( System.Action<int> successCallback ) : base()
					{
						this.m_SuccessCallback = successCallback;
					}

					/// <summary>
					/// Runs after the purchase result is synced.
					/// </summary>
					protected override void success()
					{
						App.Network.Stone.SResultStone responseData = this.GetResponseData<App.Network.Stone.SResultStone>();
						// The total passed on is paid plus free; for example, 30 paid and 5 free
						// gives 35.
						this.m_SuccessCallback.Invoke( responseData.paid + responseData.free );
					}
				}

				//----------------------------------------

				/// <summary>マジックストーンリスト</summary>
				private MagicStoneListTask m_ListTask;

				/// <summary>ストアオブジェクト</summary>
				private OBVEVIO.StoreSystem m_StoreObject;

				/// <summary>成功フラグ</summary>
				private bool m_bSuccess;

				/// <summary>キャンセルフラグ(ストア)</summary>
				private bool m_bCancel;

				/// <summary>成功時のリアクション処理</summary>
				private System.Action<int> m_SuccessCallback;

				private App.Network.Stone.SBuyStoneList m_Data;

				private int m_iNum;

				private int m_iTapNo;

				//----------------------------------------

				public PurchaseMagicStoneTask( MagicStoneListTask listTask, UnityEngine.GameObject parentGameObject, OBVEVIO.StoreSystem storeObject, int iTotalStone, System.Action<int> successCallback ) : 
					base( parentGameObject )
				{
					// The list task is shared and reused across purchase tasks.
					this.m_ListTask = listTask;
					// The total shows on the list before startUp runs.
					this.m_ListTask.SetTotalStone( iTotalStone );
					// Shared store singleton from Menu.
					this.m_StoreObject = storeObject;
					// Called from reflection with the synced total.
					this.m_SuccessCallback = successCallback;
				}

				/// <summary>
				/// The success callback is cleared, while the complete and phase callbacks stay
				/// attached to the store.
				/// </summary>
				protected override void cleanUp()
				{
					// ストア削除.
					this.m_StoreObject.SetActiveGameObject( false );
					// Passing null here stops purchaseSuccessCallback from firing after this task
					// is cleaned up.
					this.m_StoreObject.SetCallbackPurchaseSuccess( null );
				}

				/// <summary>
				/// Attaches the list and enables the store before any purchase request.
				/// </summary>
				protected override void startUp()
				{
					// リスト作成.
					this.addTask<MagicStoneListTask>( this.m_ListTask );

					// ストア作成.
					this.m_StoreObject.SetActiveGameObject( true );
					// Reports the payment for the tapped product.
					this.m_StoreObject.SetCallbackPurchaseSuccess( this.purchaseSuccessCallback );
					// Completion sets m_bSuccess, which isPurchase reports.
					this.m_StoreObject.SetCallbackPurchaseComplete( this.completeCallback );
					// Error and cancel phases set m_bCancel.
					this.m_StoreObject.SetCallbackPhaseChange( this.changeStateCallback );

					// フラグ初期化.
					this.m_bSuccess = false;
					// Both flags start false for this purchase session.
					this.m_bCancel = false;
				}

				/// <summary>
				/// Clears both flags so a later purchase in the same task starts fresh.
				/// </summary>
				protected override void reset()
				{
					// フラグ初期化.
					this.m_bSuccess = false;
					// Clears the cancel flag.
					this.m_bCancel = false;
				}

				/// <summary>
				/// Runs after the sync; m_iNum holds the paid plus free total from Communication.
				/// </summary>
				protected override void reflection()
				{
					// A null callback is allowed and simply skipped.
					if( this.m_SuccessCallback != null ){
						// Passes the new total to the caller.
						this.m_SuccessCallback.Invoke( this.m_iNum );
					}
				}

				/// <summary>
				/// The base class drives this list window.
				/// </summary>
				protected override ProductListWindowBaseTask getProductListWindow(){ return( this.m_ListTask ); }
				/// <summary>
				/// Runs when a product panel is tapped; the panel number drives every later step.
				/// </summary>
				protected override void confirm( int iTapPanelNo )
				{
					// Kept for checkData and purchaseSuccessCallback.
					this.m_iTapNo = iTapPanelNo;

					// A stored value above 0 means the warning has already been shown, so the data
					// check runs directly.
					if( Control.GetPrefs( PurchaseMagicStoneTask.c_m_PrefsKey, 0 ) > 0 ){
						this.checkData();
					} else {
						// The flag is saved before the warning opens, so the warning appears only
						// once.
						Control.SetPrefs( PurchaseMagicStoneTask.c_m_PrefsKey, 1 );
						// checkData runs as this window's close callback, after the user dismisses
						// the warning.
						MenuCommonControl.OpenWindow(
							Control.GetCommonMessage( (int)ValueTable.EMessage.PURCHASE_WARNING_TITLE ),
							Control.GetCommonMessage( (int)ValueTable.EMessage.PURCHASE_WARNING_BODY ),
							this.checkData );
					}
				}
				/// <summary>
				/// True after the store reports completion.
				/// </summary>
				protected override bool isPurchase(){ return( this.m_bSuccess ); }
				/// <summary>
				/// True after any error or cancel phase.
				/// </summary>
				protected override bool isCancel(){ return( this.m_bCancel ); }
				/// <summary>
				/// The first request loads the product list.
				/// </summary>
				protected override App.Network.Obj createStartUpCommunication(){ return( new StartUpCommunication( this.startUpSuccessCallback ) ); }
				/// <summary>
				/// The sync request after a purchase updates m_iNum.
				/// </summary>
				protected override App.Network.Obj createCommunication(){ return( new Communication( this.successCallback ) ); }
				/// <summary>
				/// Title of the success window.
				/// </summary>
				protected override string successWindowTitle(){ return( Control.GetCommonMessage( (int)ValueTable.EMessage.PURCHASE_SUCCESS ) ); }
				/// <summary>
				/// Body of the success window.
				/// </summary>
				protected override string successWindowBody(){ return(  Control.GetCommonMessage( (int)ValueTable.EMessage.PURCHASE_SUCCESS_MESSAGE ) ); }
				/// <summary>
				/// Plays a sound effect before the base success handling.
				/// </summary>
				protected override void successStart()
				{
					// Plays sound effect 105 at volume 1.0.
					this.playSE( 105, 1.0f );
					base.successStart();
				}

				/// <summary>
				/// Handles the product list response.
				/// </summary>
				private void startUpSuccessCallback( App.Network.Stone.SBuyStoneList data )
				{
					// Stored for checkData, requestPurchase and purchaseSuccessCallback, which
					// index buy_stone_list.
					this.m_Data = data;
					// Gives the products to the list before its panels are created.
					this.m_ListTask.SetData( this.m_Data.buy_stone_list );
					// The store is initialized with the product IDs from the server.
					this.m_StoreObject.RequestInit( this.m_Data.init_productIds );
				}

				private void successCallback( int iNum )
				{
					// Kept until reflection passes it to the caller.
					this.m_iNum = iNum;
				}

				/// <summary>
				/// The product string from the store is not read; the tapped panel decides the
				/// reported item.
				/// </summary>
				private void purchaseSuccessCallback( string product )
				{
					// With no product list there is nothing to report.
					if( this.m_Data.buy_stone_list == null ){
						return;
					}
					// An index past the list returns without reporting.
					if( this.m_iTapNo >= this.m_Data.buy_stone_list.Length ){
						return;
					}

					// Sends one unit with currency "JPY" and the listed price; the item name is
					// the item ID message followed by the formatted stone count.
					Partytrack.sendPayment(
						Control.GetCommonMessage( (int)ValueTable.EMessage.PURCHASE_ITEM_ID ) +
						string.Format( Control.GetCommonMessage( (int)ValueTable.EMessage.MAGIC_STONE_NUM ), this.m_Data.buy_stone_list[ this.m_iTapNo ].value ),
						1, "JPY", this.m_Data.buy_stone_list[ this.m_iTapNo ].price );
				}

				/// <summary>
				/// Store completion marks the purchase as successful.
				/// </summary>
				private void completeCallback()
				{
					// isPurchase reads this flag.
					this.m_bSuccess = true;
				}

				/// <summary>
				/// Every listed phase counts as a cancel.
				/// </summary>
				private void changeStateCallback( OBVEVIO.StoreSystem.EPhase phase )
				{
					switch( phase ){
						// The error and cancel phases fall through to one shared handler.
						case OBVEVIO.StoreSystem.EPhase.EVENTRY_ERROR:
						case OBVEVIO.StoreSystem.EPhase.PURCHASE_CANCEL:
						case OBVEVIO.StoreSystem.EPhase.PURCHASE_ERROR:
						case OBVEVIO.StoreSystem.EPhase.INIT_STORE_ERROR:
						case OBVEVIO.StoreSystem.EPhase.CONSUME_ERROR:
							// isCancel reports this flag.
							this.m_bCancel = true;
							break;
					}
				}

				/// <summary>
				/// Called after the data check passes.
				/// </summary>
				private void requestPurchase( int iTapPanelNo )
				{
					// Buys the product_id of the tapped product.
					this.m_StoreObject.RequestPurchase( this.m_Data.buy_stone_list[ iTapPanelNo ].product_id );
				}

				/// <summary>
				/// Checks that the product is still valid before buying.
				/// </summary>
				private void checkData()
				{
					// On success this continues to requestPurchase with m_iTapNo; on
					// ERROR_EXPIRATION it calls expiration.
					this.requestNetwork(
						new CheckDataCommunication( this.requestPurchase, this.expiration, this.m_iTapNo, this.m_Data.buy_stone_list[ this.m_iTapNo ].stone_id ) );
				}
			}

			/// <summary>
			/// Shows a web view inside the WEB_NULL frame with a red close button; steps run in
			/// lateExec from FRAME_IN through ACTIVE to FRAME_OUT and END, or through WINDOW_WAIT
			/// and WINDOW when a page asks to open a link outside.
			/// </summary>
			private class WebViewTask : Task
			{
				/// <summary>
				/// Starts as the page to load; an external message overwrites it with the link to
				/// open.
				/// </summary>
				private string m_Uri;
				/// <summary>
				/// Optional handler for web messages; it may be null.
				/// </summary>
				private WebViewMessageProcess m_MessageCallback;
				/// <summary>
				/// Holder object created under the frame; the web view is reparented onto it.
				/// </summary>
				private UnityEngine.GameObject m_GameObject;
				/// <summary>
				/// Close button copied from the red template.
				/// </summary>
				private MenuObj.MenuBaseTask.CommonButtonTask m_ButtonTask;
				/// <summary>
				/// Shared frame part whose animations 0 and 1 are the in and out transitions.
				/// </summary>
				private MenuObj.MenuBaseTask.MenuPartTask m_NullTask;
				/// <summary>
				/// Used when copying the close button.
				/// </summary>
				private SpriteStudio.TextManager m_TextManager;

				/// <summary>
				/// Nothing is built until initialize.
				/// </summary>
				public WebViewTask( string uri, WebViewMessageProcess messageCallback, MenuObj.MenuBaseTask.MenuPartTask nullTask, SpriteStudio.TextManager textManager )
				{
					this.m_Uri = uri;
					this.m_MessageCallback = messageCallback;
					this.m_NullTask = nullTask;
					this.m_TextManager = textManager;
				}

				//---------------------------------------

				private enum EStep
				{
					/// <summary>
					/// FRAME_IN waits for the in animation, and ACTIVE handles input and messages.
					/// </summary>
					FRAME_IN,
					/// <summary>
					/// Only ACTIVE polls the close button and web messages.
					/// </summary>
					ACTIVE,
					/// <summary>
					/// FRAME_OUT waits for the out animation, then closes.
					/// </summary>
					FRAME_OUT,
					/// <summary>
					/// WINDOW_WAIT waits for the out animation, then opens the link.
					/// </summary>
					WINDOW_WAIT,
					/// <summary>
					/// lateExec has no case for WINDOW; the step stays here until openUri sets END.
					/// </summary>
					WINDOW,
					/// <summary>
					/// IsEnd becomes true only here.
					/// </summary>
					END
				}

				//---------------------------------------

				private EStep m_Step;

				//---------------------------------------

				public override bool IsEnd()
				{
					// True after a normal close, or once OpenURL reports back through openUri.
					return( this.m_Step == EStep.END );
				}

				//---------------------------------------

				protected override void initialize()
				{
					// The shared frame is activated and centred before anything is parented to it.
					this.m_NullTask.SetActiveGameObject(true);
					// Sets the frame to the origin.
					this.m_NullTask.SetPosition(UnityEngine.Vector3.zero);

					// The holder object takes the frame's layer.
					UnityEngine.GameObject parent = this.m_NullTask.GetGameObject();
					// The new object is named "WebView".
					this.m_GameObject = new UnityEngine.GameObject("WebView");
					this.m_GameObject.transform.parent = parent.transform;
					this.m_GameObject.layer = parent.layer;
					// Zero local position and unit scale place the holder exactly on the frame.
					this.m_GameObject.transform.localPosition = UnityEngine.Vector3.zero;
					this.m_GameObject.transform.localScale = UnityEngine.Vector3.one;

					// The web view is installed, loaded, shown and then parented under the holder.
					WebMediator.Install();
					WebMediator.LoadUrl(this.m_Uri);
					WebMediator.Show();
					// Parenting under the holder lets close remove everything by destroying
					// m_GameObject.
					WebMediator.GetGameObject().transform.parent = this.m_GameObject.transform;

					// The close button sits on part 1 of the frame and uses that part's layer.
					parent = this.m_NullTask.GetPartGameObject(1);
					this.m_ButtonTask = new MenuObj.MenuBaseTask.CommonButtonTask();
					// Template copy goes through MenuCommonControl.
					MenuCommonControl.CopyButton( this.m_ButtonTask, parent.layer, ECommonButtonType.RED, this.m_TextManager );
					this.m_ButtonTask.SetParentGameObject( parent, UnityEngine.Vector3.zero );
					// The button is a child task so it updates with this task.
					this.addTask<MenuObj.MenuBaseTask.CommonButtonTask>( this.m_ButtonTask );
					// Initialized after parenting.
					this.m_ButtonTask.Initialize();
					// Labelled with the common close message.
					this.m_ButtonTask.SetText( AppSystem.Control.GetMessage( (int)ValueTable.EMessage.COMMON_CLOSE ) );

					// Starts the in animation and sets the FRAME_IN step, with the button
					// disabled.
					this.frameIn();

					// The frame jumps to the animation's end frame and updates before
					// updateWindowSize reads the world bounds, so the margins come from that final
					// frame.
					this.m_NullTask.SetAnimationFrame( this.m_NullTask.GetAnimationEndFrame() );
					// Forces an update so the bounds read next are current.
					this.m_NullTask.ForceUpdate();

					// Sizes the web view to the frame.
					this.updateWindowSize();
				}

				/// <summary>
				/// Runs once per frame through the steps.
				/// </summary>
				protected override void lateExec()
				{
					switch( this.m_Step ){
						case EStep.FRAME_IN:
							// Waits for the in animation.
							if( this.m_NullTask.IsPlaying() ){
								break;
							}
						
							// The button is enabled only after the in animation ends.
							this.m_NullTask.ForceUpdate();
							this.m_ButtonTask.Enable();
							// Input and messages are handled from the next frame on.
							this.m_Step = EStep.ACTIVE;
							break;

						case EStep.ACTIVE:
							// A close tap wins over input and messages for that frame.
							if( this.m_ButtonTask.IsTap() ){
								this.frameOut();
								break;
							}

							// Forwards typed characters to the activity.
							this.inputProcess();
							// Handles at most one web message per frame.
							this.messageProcess();
							break;

						case EStep.FRAME_OUT:
							// Waits for the out animation.
							if( this.m_NullTask.IsPlaying() ){
								break;
							}

							// Tears down the web view and button, then ends.
							this.close();
							this.m_Step = EStep.END;
							break;

						// Reached only from an external message.
						case EStep.WINDOW_WAIT:
							if( this.m_NullTask.IsPlaying() ){
								break;
							}

							// The view is torn down before the link opens.
							this.close();
							// openUri sets END when OpenURL calls back, whatever bool it receives.
							Control.OpenURL( this.m_Uri, openUri );
							// Waits for that callback.
							this.m_Step = EStep.WINDOW;
							break;
					}
				}

				private void messageProcess()
				{
					// Returns at most one message each call.
					WebMediatorMessage message = WebMediator.PollMessage();
					if( message == null ){
						return;
					}

					// The handler may set bClose even when it returns false.
					bool bClose = false;
					bool bHandled = false;
					// A true return from the handler skips the built-in path parsing.
					if( (this.m_MessageCallback != null) && this.m_MessageCallback( ref bClose, message ) ){
						bHandled = true;
					}

					// Built-in handling reads the first path segment as a key.
					if( bHandled == false ){
						int next = 0;
						// Searches from index 1 to skip the leading slash; for "/external/abc" it
						// stops at index 9.
						for( int i=1; i<message.path.Length; i++ ){
							if( message.path[ i ] == '/' ){
								next = i;
								break;
							}
						}

						// The path is expected to look like "/key/rest": the key runs from index 1
						// up to the second slash. With no second slash, next stays 0 and the key
						// is empty, so no key matches.
						string key = ( next > 0 )? message.path.Substring( 1, (next - 1) ): string.Empty;
						// For "/external/abc" the key is "external", and m_Uri becomes "abc".
						switch( key ){
							// Only "external" has built-in handling.
							case "external":
								// Everything after the second slash becomes the link to open.
								this.m_Uri = message.path.Substring( (next + 1) );
								this.frameOut();
								this.m_Step = EStep.WINDOW_WAIT;
								// Sets WINDOW_WAIT after frameOut, replacing FRAME_OUT, and
								// returns before bClose is checked.
								return;
						}
					}

					// Reached when no external key matched; bClose comes only from the handler.
					if( bClose ){
						this.frameOut();
					}
				}

				/// <summary>
				/// Keys sent as integer codes through onWebviewInputKeyCode rather than as
				/// characters.
				/// </summary>
				private static System.Collections.Generic.Dictionary<UnityEngine.KeyCode, int> androidKeyCodeList = new System.Collections.Generic.Dictionary<UnityEngine.KeyCode, int>()
				{
					{ UnityEngine.KeyCode.Return, 66 },
					{ UnityEngine.KeyCode.Backspace, 67 },
				};

				/// <summary>
				/// Printable symbol keys mapped to single-character strings for
				/// onWebviewInputCharaCode.
				/// </summary>
				private static System.Collections.Generic.Dictionary<UnityEngine.KeyCode, string> androidCharaCodeList = new System.Collections.Generic.Dictionary<UnityEngine.KeyCode, string>()
				{
					{ UnityEngine.KeyCode.Space, C(' ') },
					{ UnityEngine.KeyCode.Exclaim, C('!') },
					{ UnityEngine.KeyCode.DoubleQuote, C('"') },
					{ UnityEngine.KeyCode.Hash, C('#') },
					{ UnityEngine.KeyCode.Dollar, C('$') },
					{ UnityEngine.KeyCode.Percent, C('%') },
					{ UnityEngine.KeyCode.Ampersand, C('&') },
					{ UnityEngine.KeyCode.Quote, C('\'') },
					{ UnityEngine.KeyCode.LeftParen, C('(') },
					{ UnityEngine.KeyCode.RightParen, C(')') },
					{ UnityEngine.KeyCode.Asterisk, C('*') },
					{ UnityEngine.KeyCode.Plus, C('+') },
					{ UnityEngine.KeyCode.Comma, C(',') },
					{ UnityEngine.KeyCode.Minus, C('-') },
					{ UnityEngine.KeyCode.Period, C('.') },
					{ UnityEngine.KeyCode.Slash, C('/') },
					{ UnityEngine.KeyCode.Colon, C(':') },
					{ UnityEngine.KeyCode.Semicolon, C(';') },
					{ UnityEngine.KeyCode.Less, C('<') },
					{ UnityEngine.KeyCode.Equals, C('=') },
					{ UnityEngine.KeyCode.Greater, C('>') },
					{ UnityEngine.KeyCode.Question, C('?') },
					{ UnityEngine.KeyCode.At, C('@') },
					{ UnityEngine.KeyCode.LeftBracket, C('[') },
					{ UnityEngine.KeyCode.Backslash, C('\\') },
					{ UnityEngine.KeyCode.RightBracket, C(']') },
					{ UnityEngine.KeyCode.Caret, C('^') },
					{ UnityEngine.KeyCode.Underscore, C('_') },
					{ UnityEngine.KeyCode.BackQuote, C('`') },
					{ UnityEngine.KeyCode.LeftCurlyBracket, C('{') },
					{ UnityEngine.KeyCode.Pipe, C('|') },
					{ UnityEngine.KeyCode.RightCurlyBracket, C('}') },
					{ UnityEngine.KeyCode.Tilde, C('~') },
				};

				/// <summary>
				/// Forwards each character Unity received this frame.
				/// </summary>
				private void inputProcess()
				{
					// inputString holds the characters typed since the previous frame.
					string input = UnityEngine.Input.inputString;
					// With no input this frame, no Java objects are created.
					if( string.IsNullOrEmpty( input ) ){
						return;
					}

					// The Java objects are disposed by the using blocks after each frame's
					// characters are sent.
					using( UnityEngine.AndroidJavaClass cls = new UnityEngine.AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
					using( UnityEngine.AndroidJavaObject activity = cls.GetStatic<UnityEngine.AndroidJavaObject>( "currentActivity" ) ){
						for( int i=0; i< input.Length; i++ ) {
							// Each character is cast straight to KeyCode, so 'a' becomes KeyCode.A
							// and '\r' becomes KeyCode.Return.
							UnityEngine.KeyCode code = (UnityEngine.KeyCode)input[ i ];

							// Key codes are checked first, so Return and Backspace never fall
							// through to the character lookup.
							int keycode = getAndroidKeyCode( code );
							// -1 means no key code was found.
							if( 0 <= keycode ) {
								activity.Call( "onWebviewInputKeyCode", keycode );
								continue;
							}

							// Returns null for characters outside the tables and ranges.
							string charaCode = getAndroidCharaCode( code );
							// A non-null result is sent as a character.
							if( charaCode != null ) {
								activity.Call( "onWebviewInputCharaCode", charaCode );
								continue;
							}

							// Anything else is only logged.
							UnityEngine.Debug.LogWarning( "Untreated Key:" + code );
						}
					}
				}

				/// <summary>
				/// Turns a character code into a one-character string.
				/// </summary>
				private static string C( int code ) {
					// Example: C(97) returns "a".
					return ( (char)code ).ToString();
				}

				/// <summary>
				/// Looks up androidKeyCodeList.
				/// </summary>
				private static int getAndroidKeyCode( UnityEngine.KeyCode keyCode )
				{
					int output;

					// Returns the mapped integer when the key is listed.
					if( androidKeyCodeList.TryGetValue( keyCode, out output ) ) {
						return output;
					}

					// -1 is the not-found value tested by inputProcess.
					return -1;
				}

				/// <summary>
				/// Table lookup first, then digits, lowercase letters and uppercase letters.
				/// </summary>
				private static string getAndroidCharaCode( UnityEngine.KeyCode keyCode )
				{
					string output;

					// Returns the table entry when one exists.
					if( androidCharaCodeList.TryGetValue( keyCode, out output ) ) {
						return output;
					}

					// Example: '5' is KeyCode.Alpha5, which maps to "5".
					if( ( UnityEngine.KeyCode.Alpha0 <= keyCode ) && ( keyCode <= UnityEngine.KeyCode.Alpha9 ) ) {
						// '0' plus the offset from Alpha0 gives the digit.
						return C( '0' + ( keyCode - UnityEngine.KeyCode.Alpha0 ) );
					}

					// Example: 'q' casts to KeyCode.Q, and 'a' plus 16 gives "q".
					if( ( UnityEngine.KeyCode.A <= keyCode ) && ( keyCode <= UnityEngine.KeyCode.Z ) ) {
						// The offset from KeyCode.A becomes the lowercase letter.
						return C( 'a' + ( keyCode - UnityEngine.KeyCode.A ) );
					}

					// Uppercase input casts to values outside KeyCode.A–Z, so it is matched on the
					// raw code; 'Q' gives "Q".
					if( ( 'A' <= (int)keyCode ) && ( (int)keyCode <= 'Z' ) ) {
						// The character is rebuilt unchanged from its own code.
						return C( 'A' + ( (int)keyCode - 'A' ) );
					}

					// No match, so inputProcess logs the key.
					return null;
				}

				/// <summary>
				/// Plays the in animation with the button disabled until lateExec enables it.
				/// </summary>
				private void frameIn()
				{
					// Animation 0 of the frame is the in transition.
					this.m_NullTask.PlayAnimation(0);
					// The button stays disabled until the in animation ends.
					this.m_ButtonTask.Disable();
					// Sets FRAME_IN.
					this.m_Step = EStep.FRAME_IN;
				}

				/// <summary>
				/// Used for button, handler and external closes alike.
				/// </summary>
				private void frameOut()
				{
					// Animation 1 of the frame is the out transition.
					this.m_NullTask.PlayAnimation(1);
					// The web view is hidden at once and loads about:blank, so the page leaves the
					// screen while the frame animates.
					WebMediator.Hide();
					// Loads a blank page.
					WebMediator.LoadUrl( "about:blank" );
					// Disables the button so no second close tap is read.
					this.m_ButtonTask.Disable();
					// The external path overwrites this step with WINDOW_WAIT.
					this.m_Step = EStep.FRAME_OUT;
				}

				/// <summary>
				/// Converts the frame's bounds from base-screen units centred on the origin into
				/// pixel margins.
				/// </summary>
				private void updateWindowSize()
				{
					// Entry 0 gives the left and top edges, and entry 2 gives the right and bottom
					// edges.
					UnityEngine.Vector3[] bound = this.m_NullTask.GetWorldBounds( 0 );

					// Half the base size moves the centred origin to a screen edge.
					float w = ( AppSystem.Define.ScreenBaseWidth * 0.5f );
					float h = ( AppSystem.Define.ScreenBaseHeight * 0.5f );
					// Example with a base width of 640, a screen width of 1080 and bound[0].x of
					// -300: (320 - 300) / 640 × 1080 = 33.75, cast to 33 pixels of left margin.
					WebMediator.SetMargin(
						  (int)( ( w + bound[0].x ) / AppSystem.Define.ScreenBaseWidth * UnityEngine.Screen.width ),
						  (int)( ( h - bound[0].y ) / AppSystem.Define.ScreenBaseHeight * UnityEngine.Screen.height ),
						  (int)( ( w - bound[2].x ) / AppSystem.Define.ScreenBaseWidth * UnityEngine.Screen.width ),
						  (int)( ( h + bound[2].y ) / AppSystem.Define.ScreenBaseHeight * UnityEngine.Screen.height )
						);
				}

				/// <summary>
				/// The frame is updated before the web view is uninstalled and the objects are
				/// destroyed.
				/// </summary>
				private void close()
				{
					// Forces an update of the frame.
					this.m_NullTask.ForceUpdate();
					// Uninstalls the web view.
					WebMediator.unInstall();
					// Destroys the close button's object and the holder that carries the web view.
					UnityEngine.Object.Destroy( this.m_ButtonTask.GetGameObject() );
					UnityEngine.Object.Destroy(this.m_GameObject);
					// The shared frame is hidden again so the next WebViewTask can reuse it.
					this.m_NullTask.SetActiveGameObject( false );
				}

				/// <summary>
				/// The bool is not read; any result ends the task.
				/// </summary>
				private void openUri( bool bSelect )
				{
					// Ends the WINDOW step.
					this.m_Step = EStep.END;
				}
			}

			/// <summary>
			/// メンバ.
			/// ※順番変更不可.
			/// </summary>
			private enum EPart
			{
				/// <summary>
				/// Values are compared with the animation index in createContentTask and passed to
				/// getContentTask, so each value must match the animation at the same position.
				/// </summary>
				PURCHASE_BUTTON_OK = 0,
				/// <summary>
				/// List window for the magic stone list.
				/// </summary>
				MAGIC_STONE_WINDOW_LIST,
				/// <summary>
				/// Template copied into the shared MagicStoneListTask.
				/// </summary>
				MAGIC_STONE_ITEM,
				/// <summary>
				/// Passed to the list as its bar part.
				/// </summary>
				MAGIC_STONE_BAR,

				/// <summary>
				/// Copied by CopySaleIcon for each sale panel.
				/// </summary>
				SALE_ICON,
				/// <summary>
				/// Becomes the WindowTask, and also serves as the CopyWindow template.
				/// </summary>
				WINDOW,
				/// <summary>
				/// Passed to WindowTask as its lower part.
				/// </summary>
				WINDOW_LOWER,
				/// <summary>
				/// Passed to WindowTask as its upper part.
				/// </summary>
				WINDOW_SMALL,

				/// <summary>
				/// Button templates chosen by CopyButton through ECommonButtonType.
				/// </summary>
				BUTTON_BLUE_S,
				/// <summary>
				/// GREEN template, also used for OK, YES and agree.
				/// </summary>
				BUTTON_GREEN,
				/// <summary>
				/// GREEN_L template.
				/// </summary>
				BUTTON_GREEN_L,
				/// <summary>
				/// MINT template, used for sort buttons.
				/// </summary>
				BUTTON_MINT,
				/// <summary>
				/// MINT_S template.
				/// </summary>
				BUTTON_MINT_S,
				/// <summary>
				/// ORANGE template.
				/// </summary>
				BUTTON_ORANGE,
				/// <summary>
				/// ORANGE_S template.
				/// </summary>
				BUTTON_ORANGE_S,
				/// <summary>
				/// PURPLE_S template.
				/// </summary>
				BUTTON_PURPLE_S,
				/// <summary>
				/// RED template, used for NO, close and cancel buttons.
				/// </summary>
				BUTTON_RED,
				/// <summary>
				/// RED_S template, also the fallback for unmatched types.
				/// </summary>
				BUTTON_RED_S,
				/// <summary>
				/// Created as a hiding PartTask, unlike most other button templates.
				/// </summary>
				BUTTON_LIME_SS,
				/// <summary>
				/// Also created through the default PartTask path.
				/// </summary>
				BUTTON_MINT_SS,

				/// <summary>
				/// Copied as the purchase frame.
				/// </summary>
				PURCHASE_WINDOW,
				/// <summary>
				/// Frame for WebViewTask.
				/// </summary>
				WEB_NULL,
				/// <summary>
				/// BLUE template, used for the user policy and reissue buttons.
				/// </summary>
				BUTTON_BLUE,

				/// <summary>
				/// Count of entries, not a real part.
				/// </summary>
				TOTAL,
			}

			/// <summary>
			/// Set in createContentTask when the WINDOW part is created.
			/// </summary>
			private WindowTask m_WindowTask;

			/// <summary>テキスト表示用テクスチャマネージャー</summary>
			private SpriteStudio.TextManager m_TextManager;

			/// <summary>
			/// Built once in initializeMagicStoneList and shared with every purchase task.
			/// </summary>
			private MenuCommon.Menu.MagicStoneListTask m_MagicStoneListTask;

			/// <summary>
			/// Store singleton obtained in initializeMagicStoneList.
			/// </summary>
			private OBVEVIO.StoreSystem m_StoreObject;

			/// <summary>
			/// コンストラクト.
			/// </summary>
			public Menu( SpriteStudioData data, SpriteStudio.TextManager textManager ) :
				base( data )
			{
				// The text manager is kept for content tasks and copies.
				this.m_TextManager = textManager;
			}

			/// <summary>
			/// 開く.
			/// </summary>
			public void OpenWindow( string title, string bodyText, System.Action closeCallback )
			{
				// Opens on the default layer.
				this.m_WindowTask.Open( title, bodyText, closeCallback, false );
			}

			/// <summary>
			/// 選択可能ウィンドウを開く.
			/// </summary>
			public void OpenSelectWindow( string title, string bodyText, System.Action<bool> closeCallback )
			{
				// Opens a two-button window on the default layer.
				this.m_WindowTask.OpenSelect( title, bodyText, closeCallback, false );
			}

			/// <summary>
			/// システムウィンドウを開く.
			/// </summary>
			public void OpenSystemWindow( string title, string bodyText, System.Action closeCallback )
			{
				// Opens a single-button window on the system layer.
				this.m_WindowTask.Open( title, bodyText, closeCallback, true );
			}

			/// <summary>
			/// システムウィンドウを開く.
			/// </summary>
			public void OpenSystemSelectWindow( string title, string bodyText, System.Action<bool> closeCallback )
			{
				// Opens a two-button window on the system layer.
				this.m_WindowTask.OpenSelect( title, bodyText, closeCallback, true );
			}

			/// <summary>
			/// ユーザポリシーウィンドウを開く.
			/// </summary>
			public void OpenUserPolicyWindow( string title, string bodyText, System.Action<bool> closeCallback )
			{
				// Uses the agree and user policy buttons.
				this.m_WindowTask.OpenUserPolicy( title, bodyText, closeCallback );
			}

			/// <summary>
			/// InheritCodeウィンドウを開く.
			/// </summary>
			public void OpenInheritCodeWindow(string title, string bodyText, System.Action<bool> closeCallback)
			{
				// Uses the close and reissue buttons.
				this.m_WindowTask.OpenInheritCode(title, bodyText, closeCallback);
			}


			/// <summary>
			/// 外部からウィンドウを閉じる.
			/// </summary>
			public void CloseWindow()
			{
				// Forwards to the window, which ignores the call unless a dialog is running.
				this.m_WindowTask.Close();
			}

			/// <summary>
			/// Returns false, copying nothing, when dest is not a ButtonBaseTask.
			/// </summary>
			public bool CopyButton( SpriteStudio.Task dest, int iLayer, ECommonButtonType buttonType, SpriteStudio.TextManager textManager )
			{
				// The cast decides whether dest can take a button copy.
				MenuObj.MenuBaseTask.ButtonBaseTask src = dest as MenuObj.MenuBaseTask.ButtonBaseTask;
				if( src == null ){
					return( false );
				}

				// Each colour picks its EPart template.
				int iSrcPartNo;
				switch( buttonType ){
					case ECommonButtonType.GREEN:	iSrcPartNo = (int)EPart.BUTTON_GREEN;	break;
					case ECommonButtonType.GREEN_L:	iSrcPartNo = (int)EPart.BUTTON_GREEN_L;	break;
					case ECommonButtonType.LIME_SS:	iSrcPartNo = (int)EPart.BUTTON_LIME_SS;	break;
					case ECommonButtonType.MINT:	iSrcPartNo = (int)EPart.BUTTON_MINT;	break;
					case ECommonButtonType.MINT_S:	iSrcPartNo = (int)EPart.BUTTON_MINT_S;	break;
					case ECommonButtonType.MINT_SS:	iSrcPartNo = (int)EPart.BUTTON_MINT_SS;	break;
					case ECommonButtonType.ORANGE:	iSrcPartNo = (int)EPart.BUTTON_ORANGE;	break;
					case ECommonButtonType.ORANGE_S:iSrcPartNo = (int)EPart.BUTTON_ORANGE_S;break;
					case ECommonButtonType.PURPLE_S:iSrcPartNo = (int)EPart.BUTTON_PURPLE_S;break;
					case ECommonButtonType.RED:		iSrcPartNo = (int)EPart.BUTTON_RED;		break;
					case ECommonButtonType.BLUE_S:	iSrcPartNo = (int)EPart.BUTTON_BLUE_S;	break;
					case ECommonButtonType.BLUE:	iSrcPartNo = (int)EPart.BUTTON_BLUE;	break;
					// RED_S and any unlisted type both use the RED_S template.
					case ECommonButtonType.RED_S:
					default:						iSrcPartNo = (int)EPart.BUTTON_RED_S;	break;
				}
				// Template task created for that part.
				MenuObj.MenuBaseTask.MenuPartTask srcTask = this.getContentTask( iSrcPartNo );
				// An iLayer of -1 keeps the template's own layer.
				src.Copy( srcTask, ( ( iLayer != -1 ) ? iLayer : srcTask.GetGameObject().layer ), textManager );
				// True tells CopyOkButton the copy happened.
				return( true );
			}

			/// <summary>
			/// Copies the green button, then sets the OK label.
			/// </summary>
			public void CopyOkButton( SpriteStudio.Task dest, int iLayer, SpriteStudio.TextManager textManager )
			{
				// The label is set only when the copy succeeded.
				if( this.CopyButton( dest, iLayer, ECommonButtonType.GREEN, textManager ) == true ){
					// Only a CommonButtonTask can take the text.
					MenuObj.MenuBaseTask.CommonButtonTask src = dest as MenuObj.MenuBaseTask.CommonButtonTask;
					if( src == null ){
						return;
					}
					
					// Sets the common OK message as the label.
					src.SetText( AppSystem.Control.GetMessage( (int)ValueTable.EMessage.COMMON_OK ) );
				}
			}

			public void CopySortButton( SpriteStudio.Task dest, int iLayer, SpriteStudio.TextManager textManager )
			{
				// The result is ignored, so a dest of the wrong type is silently skipped.
				this.CopyButton( dest, iLayer, ECommonButtonType.MINT, textManager );
			}

			/// <summary>
			/// Copies the WINDOW template.
			/// </summary>
			public void CopyWindow( SpriteStudio.Task dest, int iLayer, SpriteStudio.TextManager textManager )
			{
				// The cast decides whether dest can take the copy.
				MenuObj.MenuBaseTask.MenuPartTask src = dest as MenuObj.MenuBaseTask.MenuPartTask;
				if( src == null ){
					return;
				}

				// Copies the WINDOW part's template.
				MenuObj.MenuBaseTask.MenuPartTask srcTask = this.getContentTask( (int)EPart.WINDOW );
				// -1 keeps the template layer, and a null text manager falls back to
				// m_TextManager.
				src.Copy( srcTask, ( ( iLayer != -1 ) ? iLayer : srcTask.GetGameObject().layer ), ( ( textManager != null ) ? textManager : this.m_TextManager ) );
			}

			//-------------------------
			protected override void initialize()
			{
				// Relies on createContentTask having created m_WindowTask for EPart.WINDOW.
				this.m_WindowTask.SetParts( this.getContentTask( (int)EPart.WINDOW_SMALL ), this.getContentTask( (int)EPart.WINDOW_LOWER ) );
				// Builds the shared list and takes the store singleton.
				this.initializeMagicStoneList();
			}

			/// <summary>
			/// The same text manager is used for every layer.
			/// </summary>
			protected override SpriteStudio.TextManager getTextManager( int iLayer ){ return( this.m_TextManager ); }

			/// <summary>
			/// Chooses the task type for each animation part.
			/// </summary>
			protected override SpriteStudio.CombineTask.ContentTask createContentTask( int iAnimationIndex )
			{
				switch( iAnimationIndex ){
					// Keeps the window task in m_WindowTask.
					case (int)EPart.WINDOW:
						this.m_WindowTask = new WindowTask( this.m_TextManager );
						return( this.m_WindowTask );

					// Plain parts later handed to WindowTask through SetParts.
					case (int)EPart.WINDOW_LOWER:
					case (int)EPart.WINDOW_SMALL:
						return( new MenuPartTask() );
						
					// Stone parts and most buttons use OriginalPartTask.
					case (int)EPart.PURCHASE_BUTTON_OK:
					case (int)EPart.MAGIC_STONE_WINDOW_LIST:
					case (int)EPart.MAGIC_STONE_ITEM:
					case (int)EPart.MAGIC_STONE_BAR:
					case (int)EPart.BUTTON_BLUE_S:
					case (int)EPart.BUTTON_GREEN:
					case (int)EPart.BUTTON_GREEN_L:
					case (int)EPart.BUTTON_MINT:
					case (int)EPart.BUTTON_MINT_S:
					case (int)EPart.BUTTON_ORANGE:
					case (int)EPart.BUTTON_ORANGE_S:
					case (int)EPart.BUTTON_PURPLE_S:
					case (int)EPart.BUTTON_RED:
					case (int)EPart.BUTTON_RED_S:
					case (int)EPart.BUTTON_BLUE:
						// OriginalPartTask for the parts listed above.
						return( new MenuObj.MenuBaseTask.OriginalPartTask() );

					// SALE_ICON, PURCHASE_WINDOW, WEB_NULL, BUTTON_LIME_SS and BUTTON_MINT_SS take
					// this path and start hidden.
					default:
						return( new PartTask() );
				}
			}

			/// <summary>
			/// 課金確認ウィンドウの作成.
			/// </summary>
			public Task GetPurchaseFrame( UnityEngine.GameObject parentGameObject )
			{
				// 購入ウィンドウ全体.
				MenuPartTask purchaseFrame = new MenuPartTask();
				// Copies the purchase window template.
				purchaseFrame.Copy( this.getContentTask( (int)EPart.PURCHASE_WINDOW ) );

				// 確認ボタン.
				CommonButtonTask purchaseOkButton = new CommonButtonTask();
				// Copies the confirm button from its own template.
				purchaseOkButton.Copy( this.getContentTask( (int)EPart.PURCHASE_BUTTON_OK ) );

				CommonButtonTask purchaseCancelButton = new CommonButtonTask();
				// The red cancel button is placed on the frame's layer.
				this.CopyButton( purchaseCancelButton, purchaseFrame.GetGameObject().layer, ECommonButtonType.RED, this.m_TextManager );

				// まとめて購入ウィンドウ作成.
				CommonPurchaseFrameTask task = new CommonPurchaseFrameTask(
					parentGameObject, purchaseFrame, purchaseOkButton, purchaseCancelButton );

				// The caller owns the frame task and runs it.
				return( task );
			}

			/// <summary>
			/// マジックストーン課金タスクの作成.
			/// </summary>
			public Task CreatePurchaseMagicStoneTask( int iTotalStone, System.Action<int> successCallback )
			{
				// Passes the shared list, the menu object as parent, and the store.
				return( new MenuCommon.Menu.PurchaseMagicStoneTask(
					this.m_MagicStoneListTask, this.getGameObject(),
					this.m_StoreObject, iTotalStone, successCallback
				) );
			}

			/// <summary>
			/// Requires a MenuPartTask destination.
			/// </summary>
			public void CopySaleIcon( SpriteStudio.Task dest )
			{
				// The cast decides whether dest can take the icon.
				MenuPartTask src = dest as MenuPartTask;
				if( src == null ){
					return;
				}

				// The template's own layer is kept.
				MenuPartTask srcTask = this.getContentTask( (int)EPart.SALE_ICON );
				src.Copy( srcTask, srcTask.GetGameObject().layer );
			}

			/// <summary>
			/// Builds the list once from the item template, then takes the store singleton.
			/// </summary>
			private void initializeMagicStoneList()
			{
				// Template for the list copy.
				MenuPartTask srcTask = this.getContentTask( (int)EPart.MAGIC_STONE_ITEM );
				this.m_MagicStoneListTask = new MagicStoneListTask();
				// The copy takes the template's layer and the menu's text manager.
				this.m_MagicStoneListTask.Copy( srcTask, ( srcTask.GetGameObject().layer ), this.m_TextManager );
				// Both parts are cast to OriginalPartTask, matching the type createContentTask
				// gives them.
				this.m_MagicStoneListTask.SetParts( (MenuObj.MenuBaseTask.OriginalPartTask)this.getContentTask( (int)EPart.MAGIC_STONE_BAR), (MenuObj.MenuBaseTask.OriginalPartTask)this.getContentTask( (int)EPart.MAGIC_STONE_WINDOW_LIST ) );
				// Parents the list under the menu and places it at the template's position.
				this.m_MagicStoneListTask.SetParentGameObject( this.getGameObject() );
				this.m_MagicStoneListTask.SetPosition( srcTask.GetPosition() );
				// Initialized once here; later purchase tasks only add it as a child.
				this.m_MagicStoneListTask.Initialize();

				// The store singleton is reparented under this menu and stays hidden until startUp
				// activates it.
				this.m_StoreObject = OBVEVIO.StoreSystem.instance;
				this.m_StoreObject.SetParentGameObject( this.getGameObject() );
				// Hidden until a purchase task starts.
				this.m_StoreObject.SetActiveGameObject( false );
			}

			/// <summary>
			/// Each call builds a new task, though all of them use the same WEB_NULL frame.
			/// </summary>
			public Task CreateWebViewTask( string uri, WebViewMessageProcess messageCallback )
			{
				// Passes the WEB_NULL template as the frame.
				return( new WebViewTask( uri, messageCallback, this.getContentTask( (int)EPart.WEB_NULL ), this.m_TextManager ) );
			}
		}

		/// <summary>
		/// テキスト用テクスチャマネージャー.
		///  簡易的にラップしているだけ.
		/// </summary>
		private class TextManager : SpriteStudio.TextManager
		{
			//==========================================================
			public TextManager( UnityEngine.Object[] aFontData ) : base( aFontData )
			{
			}

			/// <summary>
			/// Sends Start to the new game object right after the base behaviour is created.
			/// </summary>
			protected override void createBehaviour()
			{
				// The base creates the game object first.
				base.createBehaviour();

				// Start関数.
				this.getGameObject().SendMessage( "Start" );	// スクリプトの起動させる必要あり.
				// After the manual Start, the START callback is set to null.
				this.setCallback( BehaviourObj.ECallbackType.START, null );
			}
		}
	}
}
