/*
 * Shows the login bonus screen. It either claims today's bonus through a server request and plays
 * the stamp effect, or only fetches the current stamp sheet so the player can view it. The outer
 * menu picks the request in getReady from a flag in the temporary data. It turns the response into
 * one SLoginBonusData in start and hands that data, with the acquisition flag, to LoginBonusTask.
 * LoginBonusTask builds its part tasks in createContentTask, fills them in startUp and then runs a
 * step machine in exec every frame. After a claim it writes the next bonus time back to the
 * temporary data and returns to the home menu.
 */
using System.Collections.Generic;
using UnityEngine;
using App;
using SpriteStudio;
using static ResourceDefine;
using App.MyPage;
using App.MyPage.Network;


namespace App.MyPage
{
	//.................................
	//.................................
	public class MenuLoginBonus : MenuBaseObj
	{
		/// <summary>
		/// Set in getReady to either the claim request or the sheet request. start reads its
		/// response as the matching struct, so m_bGet must keep the value it had in getReady.
		/// </summary>
		private App.MyPage.Network.ObjBase	m_NetworkObj ;		// 通信オブジェクト
		private LoginBonusTask				m_BonusTask ;		// ログインボーナスタスク
		/// <summary>
		/// Copied from the temporary data in getReady. It picks both the request that is sent and
		/// the way start reads the response.
		/// </summary>
		private bool						m_bGet ;			// ログインボーナス獲得かどうか

		//.................................................................
		//.................................................................
		protected override string	getObjName()	{ return ( "MenuLoginBonus" ) ; }

		//.................................................................
		//.................................................................
		protected override void	initialize()
		{
			// The task is created here so that start, preparation and cleanUp can use m_BonusTask
			// later.
			m_BonusTask		= addMenuTask( new LoginBonusTask() ) ;
		}

		//.................................................................
		//.................................................................
		protected override void	start()
		{
			// The flag is passed before the data. LoginBonusTask.startUp needs both: the flag
			// picks the first step, and the data fills the sheet.
			m_BonusTask.SetAcquisition( m_bGet ) ;
			// In the claim case the server response already has the shape LoginBonusTask expects,
			// including get_item, next_sheet and next_time, so it is passed on unchanged.
			if( m_bGet == true)
			{
				// ログインボーナス獲得受信データ
				App.MyPage.Network.LoginBonus.SLoginBonusData rd	= m_NetworkObj.GetResponseData<App.MyPage.Network.LoginBonus.SLoginBonusData>() ;
				m_BonusTask.SetData( rd ) ;
			}
			else
			{
				// ログインボーナスシート受信データ
				App.MyPage.Network.LoginBonus.SLoginBonusSheet	sheet	= m_NetworkObj.GetResponseData<App.MyPage.Network.LoginBonus.SLoginBonusSheet>() ;
				// In the view-only case an SLoginBonusData is built by hand from the sheet.
				// get_item is never read because the acquisition flag is false.
				App.MyPage.Network.LoginBonus.SLoginBonusData	bonusData	= new App.MyPage.Network.LoginBonus.SLoginBonusData() ;
				bonusData.stamp_idx	= sheet.stamp_idx ;
				// A negative index is kept as it is. Any other index is raised by one. For
				// example, a sheet with stamp_idx 2 becomes 3, so startUp places stamps on slots 0
				// to 3.
				if( bonusData.stamp_idx >= 0 )
				{
					bonusData.stamp_idx	= bonusData.stamp_idx+1 ;
				}
				bonusData.sheet		= sheet.sheet ;
				// next_sheet is left null, so LoginBonusTask sets m_bComplete to false. In this
				// mode a tap therefore leads straight back to the menu list and never shows the
				// next-sheet effect.
				bonusData.next_sheet= null ;
				m_BonusTask.SetData( bonusData ) ;
			}
		}

		// 準備完了
		protected override bool	isReady()
		{
			return ( (m_NetworkObj.IsEnd() == true)? ( false ): ( true ) ) ;
		}

		//.................................................................
		// 処理を起動する前に行う処理
		protected override void	getReady()
		{
			// The temporary-data flag decides the request type. FRAME_OUT in the task clears this
			// flag after a claim, so later visits open the view-only sheet.
			m_bGet	= ( getTemporaryData().IsGetLoginBonus() ) ;
			if( m_bGet == true )
			{
				// ログインボーナス獲得通信
				m_NetworkObj	= requestCommunication<App.MyPage.Network.LoginBonus.UpdateLoginBonus>( new App.MyPage.Network.LoginBonus.UpdateLoginBonus() ) ;
			}
			else
			{
				// ログインボーナスシート取得通信
				m_NetworkObj	= requestCommunication<App.MyPage.Network.LoginBonus.ReqGetLoginBonusSheet>( new App.MyPage.Network.LoginBonus.ReqGetLoginBonusSheet() ) ;
			}
		}

		/// <summary>
		/// Passes the base class's releaseResource so the favorite-character part can free the
		/// resources of a character that is no longer the home character before it builds the new
		/// one.
		/// </summary>
		protected override void	preparation()
		{
			// キャラ解放
			m_BonusTask.SetChara( releaseResource ) ;
		}

		// 準備完了確認
		protected override bool	isPreparation()
		{
			// Waits on the task, whose own readiness depends on the favorite-character part.
			return ( m_BonusTask.IsReady() ) ;
		}

		// 終了時に呼ばれる
		protected override void cleanUp()
		{
			// Removes every stamp created in startUp, so the next startUp begins with an empty
			// stamp list.
			m_BonusTask.CleanUp() ;
		}

		//.........................................
		// タスククラス
		private class LoginBonusTask : MenuTask
		{
			/// <summary>
			/// Steps in claim mode run WAIT, GRANT, optionally COMPLETE, then FRAME_IN and ACTIVE.
			/// From ACTIVE they go either through HIDE_BONUS, CHANGE_BONUS and CHANGE_BONUS_WAIT,
			/// or straight on, to FRAME_OUT and END. View-only mode starts at ACTIVE.
			/// </summary>
			private enum EStep
			{
				WAIT,
				GRANT,
				FRAME_IN,
				COMPLETE,
				ACTIVE,
				HIDE_BONUS,
				CHANGE_BONUS,
				CHANGE_BONUS_WAIT,
				FRAME_OUT,
				END
			}
			// ボーナス種別
			private enum EItemID
			{
				DUMMY					=	0,		// データ破損
				GIRL					=	1,		// 女の子
				ITEM					=	2,		// アイテム
				COIN					=	3,		// コイン
				STONE					=	4,		// ジェム
				EXP						=	5,		// 経験値
				ITEM_PACK				=	6,		// アイテムセット
				ENEMY					=	7,		// 敵
			}
			// アイコン
			private enum EIconID
			{
				GIRL					=	0,		// 女の子
				ITEM					=	1,		// アイテム
				COIN					=	2,		// コイン
				STONE					=	3,		// ジェム
				TOTAL					=	4		// 総数
			}

			/// <summary>
			/// Item slots 0 to 6 use parts 3 to 9 of content task 6 as their parents. Sheets with
			/// more items are cut to this count.
			/// </summary>
			private const	int				c_m_iNumItem		=	7 ;			// 入手できるアイテムの数
			/// <summary>
			/// Starting value of m_fTime. The WAIT step counts it down before the stamp animation
			/// plays.
			/// </summary>
			private const	float			c_m_fWaitTime		=	1.5f ;		// ボーナス入手演出開始時間

			private App.MyPage.Network.LoginBonus.SLoginBonusData	m_Data ;	// 取得したログインボーナスです
			private EStep					m_Step ;						// 処理フロー用
			private int						m_iNumStamp ;					// スタンプ数
			private bool					m_bComplete ;					// 報酬獲得完了フラグ

			// UI用
			private NextButtonTask			m_Button ;						// 進むボタン
			private IconTask				m_Icon ;						// アイコン
			private StampTask				m_Stamp ;						// スタンプ
			private CompleteTask			m_Complete ;					// ボーナス完了アニメーション演出
			private WindowTask				m_Window ;						// メッセージウィンドウ
			private FavoriteCharaTask		m_Chara ;						// お気に入り女の子
			private Board					m_Board		= new Board() ;		// ショートインフォとアイテムボード
			private float					m_fTime ;						// 経過時間

			/// <summary>
			/// True in claim mode. It picks the WAIT or ACTIVE start in startUp and, in ACTIVE,
			/// whether a tap closes the screen or returns to the menu list.
			/// </summary>
			private bool					m_bAcquisition ;				// 獲得演出かどうか

			public LoginBonusTask()
			{
				m_Chara	= null ;
			}

			public void SetData( App.MyPage.Network.LoginBonus.SLoginBonusData data )
			{
				m_Data	= data ;
			}

			public void SetAcquisition( bool bFlag )
			{
				m_bAcquisition	= bFlag ;
			}

			//.........................................
			public void SetChara( System.Action<ECategory,int> releaseFunction )
			{
				m_Chara.Set( releaseFunction ) ;
			}

			//..........................................
			// スタンプを片付けます
			public void	CleanUp()
			{
				m_Stamp.CleanUp() ;
			}

			//.........................................
			// 初期化
			protected override void initialize()
			{
				// Runs once. It creates one Icon per slot under parts 3 to 9 of content task 6, so
				// IconTask holds exactly c_m_iNumItem icons.
				ContentTask	contentTask	= getContentTask( 6 )	;

				for( int iLoop = 0 ; iLoop < c_m_iNumItem ; iLoop ++ )
				{
					// アイコンタスクを作成してセットする
					GameObject	parent	= contentTask.GetPartGameObject( iLoop + 3 ) ;
					m_Icon.SetIcon( parent ) ;
				}
			}

			//.........................................
			// このリソース表示終了時に呼ばれる
			protected override void startUp()
			{
				// ボタンタスクをリセットする
				m_Button.Reset() ;

				// スタンプ数
				m_iNumStamp	= m_Data.stamp_idx ;

				// 入手できるシートデータセット
				App.MyPage.Network.LoginBonus.Sheet	sheet	= m_Data.sheet ;
				// The item count is clamped to c_m_iNumItem. For example, a sheet with 9 items
				// fills only slots 0 to 6.
				int	iItemNum	= sheet.item_list.Length ;
				if( iItemNum > c_m_iNumItem )
				{
					iItemNum	= c_m_iNumItem ;
				}

				// 各種UIの反映
				for( int iLoop = 0 ; iLoop < iItemNum ; iLoop ++ )
				{
					// 獲得アイテムアイコン表示
					m_Icon.SetIcon( iLoop, getIconId( sheet.item_list[iLoop].type ) ) ;
					// Quantities of 1 or less leave the count text empty. See Board.SetItemNumber.
					m_Board.SetItemNumber( iLoop, sheet.item_list[iLoop].value ) ;
				
					// スタンプ演出
					if( iLoop <= m_iNumStamp )
					{
						ContentTask	contentTask	= getContentTask( 6 )	;
						GameObject	parent	= contentTask.GetPartGameObject( iLoop + 3 ) ;
						m_Stamp.SetStamp( parent, ( (iLoop == m_iNumStamp)? true: false ) ) ;
					}
				}

				// 獲得演出かどうかで初期化を分ける
				if( m_bAcquisition == true )
				{
					// ボーナス獲得をプレイヤーに表示するための文字列
					string	itemName	= m_Data.get_item.name ;
					// The quantity is added only when it is above 1, so one coin is shown as the
					// bare name.
					if( m_Data.get_item.value > 1 )
					{
						itemName	+= "x" + m_Data.get_item.value.ToString() ;
					}
					// Message 5 is used as a format string, with the item text inserted at {0}.
					m_Window.SetText( string.Format( getMessage(5), itemName ) ) ;

					// 次へボタンを消す
					m_Button.GetGameObject().SetActive(false) ;
					// The next button stays hidden until GRANT or COMPLETE brings it in after the
					// stamp animation.
					m_Step	= EStep.WAIT ;
				}
				else
				{
					// In view-only mode the button is shown at once with its looping animation,
					// and input is taken straight away in ACTIVE.
					m_Button.Loop() ;
					m_Button.GetGameObject().SetActive(true) ;

					// 即開始
					m_Step	= EStep.ACTIVE ;
				}
				// 報酬獲得回数表示
				m_Board.SetRound( sheet.laps ) ;

				// 演出始める
				m_Board.StartUp() ;

				// ボーナス獲得完了か
				m_bComplete	= ( ( m_Data.next_sheet == null )? ( false ): ( true ) ) ;
				m_fTime	= c_m_fWaitTime ;
			}

			//.........................................
			// 更新
			protected override void exec()
			{
				switch( m_Step )
				{
				case EStep.WAIT:
					{
						// 一定時間経過で
						if( m_fTime <= 0 )
						{
							// Plays only the stamp created as pushed; the others are already at
							// their end frame.
							m_Stamp.Play() ;
							m_Step	= EStep.GRANT ;
						}
						m_fTime	-= Time.deltaTime ;
					}	break ;
				case EStep.GRANT:
					{
						// Stays in GRANT until every stamp has stopped, so the button and window
						// appear only after the stamp lands.
						if( m_Stamp.IsAnimation() == true)
						{
							break ;
						}
						// A finished sheet first plays the completion effect and its sound. A
						// sheet that is not finished brings in the button and window directly.
						if( m_bComplete == true )
						{
							// 報酬獲得完了演出
							playSE( 106 ) ;
							m_Complete.FrameIn() ;
							m_Step	= EStep.COMPLETE ;
						}
						else
						{
							m_Button.FrameIn() ;
							m_Window.FrameIn() ;
							m_Step	= EStep.FRAME_IN ;
						}
					}	break ;
				case EStep.COMPLETE:
					{
						if( m_Complete.IsPlaying() == true)
						{
							break ;
						}
						// 表示
						m_Button.FrameIn() ;
						m_Window.FrameIn() ;
						m_Step	= EStep.FRAME_IN ;
					}	break ;
				case EStep.FRAME_IN:
					{
						// Waits until both the button and the window have finished their opening
						// animations before it takes taps.
						if( m_Button.IsPlaying() == true)
						{
							break ;
						}
						if( m_Window.IsPlaying() == true)
						{
							break ;
						}
						m_Step	= EStep.ACTIVE ;
					}	break ;
				case EStep.ACTIVE:
					{
						if( m_Button.IsTap() == true )
						{
							// The branches are checked in order. A finished sheet swaps to the
							// next sheet, a plain claim closes the screen, and view-only mode goes
							// back to the menu list.
							if( m_bComplete == true )
							{
								// ボーナス完了かどうかで
								m_Window.FrameOut() ;
								// Only the item board plays its exit here, with the stamps and the
								// completion effect. The button and the favorite character stay on
								// screen for the next sheet.
								m_Board.FrameOutItem() ;
								m_Stamp.Hide() ;
								m_Complete.FrameOut() ;
								m_Step	= EStep.HIDE_BONUS ;
							}
							else if( m_bAcquisition == true )
							{
								m_Button.FrameOut() ;
								m_Board.FrameOut() ;
								m_Window.FrameOut() ;
								m_Chara.FrameOut() ;
								m_Step	= EStep.FRAME_OUT ;
							}
							else
							{
								Control.ChangeMenu( EMenu.MENU_LIST ) ;
								m_Step	= EStep.END ;
							}
						}
					}	break ;
				case EStep.HIDE_BONUS:
					{
						// HIDE_BONUS waits for every board task, including the item board's exit,
						// before it rewrites the slots.
						if( m_Board.IsPlaying() == true)
						{
							break ;
						}
						// 次のシートデータセット
						App.MyPage.Network.LoginBonus.Sheet	sheet	= m_Data.next_sheet ;
						// The next sheet is clamped and filled the same way as in startUp. No
						// stamps are placed for it.
						int	iItemNum	= sheet.item_list.Length ;
						if( iItemNum > c_m_iNumItem )
						{
							iItemNum	= c_m_iNumItem ;
						}

						// 各種UIの反映
						for( int iLoop = 0 ; iLoop < iItemNum ; iLoop ++ )
						{
							// 獲得アイテムアイコン表示
							m_Icon.SetIcon( iLoop, getIconId( sheet.item_list[iLoop].type ) ) ;
							m_Board.SetItemNumber( iLoop, sheet.item_list[iLoop].value ) ;
						}

						// アイテム一覧復活演出
						m_Board.FrameInItem() ;

						// 報酬獲得回数表示
						m_Board.SetRound( sheet.laps ) ;

						m_Step	= EStep.CHANGE_BONUS ;
					}	break ;
				case EStep.CHANGE_BONUS:
					{
						// Waits for both the window's exit and the board's re-entry before the
						// button is reset.
						if( m_Window.IsPlaying() == true)
						{
							break ;
						}
						if( m_Board.IsPlaying() == true)
						{
							break ;
						}
						// The button is reset so the tap that started the sheet change does not
						// count again in CHANGE_BONUS_WAIT.
						m_Button.Reset() ;
						m_Step	= EStep.CHANGE_BONUS_WAIT ;
					}	break ;
				case EStep.CHANGE_BONUS_WAIT:
					{
						if( m_Button.IsTap() == true)
						{
							m_Button.FrameOut() ;
							m_Board.FrameOut() ;
							m_Chara.FrameOut() ;
							m_Step	= EStep.FRAME_OUT ;
						}
					}	break ;
				case EStep.FRAME_OUT:
					{
						// Each of the four parts that may still be animating must stop before the
						// screen leaves.
						if( m_Button.IsPlaying() == true)
						{
							break ;
						}
						if( m_Window.IsPlaying() == true)
						{
							break ;
						}
						if( m_Board.IsPlaying() == true)
						{
							break ;
						}
						if( m_Chara.IsPlaying() == true)
						{
							break ;
						}

						// Clears the claim flag and stores next_time, so the next visit opens in
						// view-only mode. It also flags the home screen to open the notice and
						// refresh its data before the menu changes to HOME.
						getTemporaryData().SetGetLoginBonus( false ) ;
						getTemporaryData().NextLoginBonusTime	= m_Data.next_time ;
						getTemporaryData().OpenNotice			= true ;
						getTemporaryData().SetUpdateHomeData( true ) ;
						Control.ReStartLoginBonus() ;
						Control.DisableWipe() ;
						Control.ChangeMenu( EMenu.HOME ) ;
						m_Step	= EStep.END ;
					}	break ;
				}
			}

			//.........................................
			protected override int		getLoadDataIndex()	{ return ( 6 ) ; }

			// コンテンツアニメーションインデックスの順
			protected override SpriteStudio.CombineTask.ContentTask	createContentTask( int iAnimationIndex )
			{
				// Each animation index gets its own part task. The matching field is set here, and
				// the other methods rely on those fields. Indexes 5 and 6 both go to Board, and
				// any index not listed gets a plain MenuPartTask.
				switch( iAnimationIndex )
				{
				case 0:	// 進むボタン
					m_Button	= new NextButtonTask() ;
					return ( m_Button ) ;
				case 7:	// 獲得アイコン
					m_Icon		= new IconTask() ;
					return ( m_Icon ) ;
				case 4:	// スタンプ
					m_Stamp		= new StampTask() ;
					return ( m_Stamp ) ;
				case 2:	// ボーナス獲得完了
					m_Complete	= new CompleteTask() ;
					return ( m_Complete ) ;
				case 3:	// メッセージウィンドウ
					m_Window	= new WindowTask() ;
					return ( m_Window ) ;
				case 1:	// お気に入りの女の子
					m_Chara		= new FavoriteCharaTask() ;
					return ( m_Chara ) ;
				case 5:	// ボーナスボード
				case 6:
					return ( m_Board.CreateTask( iAnimationIndex ) ) ;
				default:
					return ( new MenuPartTask() ) ;
				}
			}

			/// <summary>
			/// Depends on the favorite-character part, which bases its answer on whether its
			/// character is active.
			/// </summary>
			protected override bool		isReady()	{ return ( m_Chara.IsReady() ) ;	}

			// 獲得アイテム画像ID ( EIconID ) を返します
			private EIconID	getIconId( int iItemType )
			{
				EIconID	iconId	= EIconID.GIRL ;
				// The cast accepts any number. GIRL, ITEM, ITEM_PACK and COIN have their own icon,
				// and every other value, including STONE, EXP, ENEMY and DUMMY, shows the STONE
				// icon. For example, type 6 gives ITEM.
				switch( (EItemID)iItemType )
				{
				case EItemID.GIRL	:	iconId	= EIconID.GIRL ;	break ;	// 女の子
				case EItemID.ITEM	:
				case EItemID.ITEM_PACK	:	iconId	= EIconID.ITEM ;	break ;	// アイテム
				case EItemID.COIN	:	iconId	= EIconID.COIN ;	break ;	// コイン
				default				:	iconId	= EIconID.STONE ;	break ;	// ジェム
				}
				return ( iconId ) ;
			}
			//.....................................
			// パーツタスク
			//.....................................
			private class NextButtonTask : MenuPartTask
			{
				private CommonButtonTask		m_ButtonTask ;

				public NextButtonTask()
				{
				}

				// ボタンが押されたかどうか
				public bool	IsTap()		{ return ( m_ButtonTask.IsTap() ) ; }

				// リセットする
				public void	Reset()
				{
					m_ButtonTask.Reset() ;
				}

				//.........................................
				// ループアニメ
				public void	Loop()
				{
					playAnimation( 2 ) ;
				}
				
				// アニメーションを再生する
				public override void	FrameIn()
				{
					playAnimation( 0 ) ;
					getGameObject().SetActive(true) ;
				}

				// アニメーションを再生する
				public override void	FrameOut()
				{
					// データ 1番目のアニメを指定
					playAnimation( 1 ) ;
				}

				//.........................................
				// 初期化
				protected override void initialize()
				{
					// Plays animation 0, forces one update and then pauses, which leaves the
					// button drawn at its first frame, hidden until FrameIn.
					playAnimation( 0 ) ;
					forceUpdate() ;
					pause() ;
					setLoop( false ) ;
					getGameObject().SetActive(false) ;

					// 決定ボタン
					m_ButtonTask	= new CommonButtonTask() ;
					// The shared OK button is copied in, placed under part 0 and added as a child
					// task, so it is updated along with this part.
					App.MenuCommonControl.CopyOkButton( m_ButtonTask, getGameObject().layer ) ;
					m_ButtonTask.SetParentGameObject( getPartGameObject( 0 ) ) ;
					this.addTask( m_ButtonTask ) ;

					// 初期化
					m_ButtonTask.Initialize() ;

					// Starts hidden; show switches it on and off afterwards.
					m_ButtonTask.SetActiveGameObject( false ) ;
				}

				// 外部からの表示可能状態の設定
				protected override void		show( bool bFlag )
				{
					m_ButtonTask.SetActiveGameObject( bFlag ) ;
				}
			}

			//.....................................
			private class IconTask : MenuPartTask
			{
				public class Icon : MenuPartTask
				{
					/// <summary>
					/// Index in the icon list. It sets the z offset and gives the icon its place in
					/// the row.
					/// </summary>
					int						m_iNo ;
					/// <summary>
					/// Holds the icon currently shown. TOTAL means none is shown yet, so the first
					/// ShowIcon has nothing to hide.
					/// </summary>
					EIconID					m_IconId	= EIconID.TOTAL ;

					public Icon( int iNo )
					{
						m_iNo	= iNo ;
					}

					// アイコン表示
					public void	ShowIcon( EIconID iconId )
					{
						// 現在表示しているアイコンを消す
						if(m_IconId != EIconID.TOTAL )
						{
							// Only the previous icon part is switched off, so exactly one of parts
							// 1 to 4 is active after each call.
							getPartGameObject( convIconNo( m_IconId ) ).SetActive( false ) ;
						}

						// 新たなアイコンを表示させる
						getPartGameObject( convIconNo( iconId ) ).SetActive( true ) ;

						m_IconId	= iconId ;
					}

					//............................
					// 再生
					public void	Play( float fStartFrame, float fEndFrame )
					{
						// Plays only the given frame range. IconTask uses this to share one
						// animation's range across every icon.
						setStartEndFrame( fStartFrame, fEndFrame ) ;
						resetFrame() ;
						play() ;
					}

					//.........................................
					// 初期化
					protected override void initialize()
					{
						// Z位置補正
						setPosition( getPosition() + new Vector3( 0.0f, 0.0f, m_iNo * SpriteStudio.Define.ObjectSpace ) ) ;

						pause() ;
						setLoop( false ) ;

						// All four icon parts start hidden until ShowIcon picks one.
						getPartGameObject( 1 ).SetActive( false ) ;
						getPartGameObject( 2 ).SetActive( false ) ;
						getPartGameObject( 3 ).SetActive( false ) ;
						getPartGameObject( 4 ).SetActive( false ) ;
					}

					// EIconID で指定された値を、Partインデックスに変更して返します
					private int		convIconNo( EIconID iconId )
					{
						// GIRL maps to part 1, COIN to 2, STONE to 3 and ITEM to 4. TOTAL falls
						// through to part 0.
						int	iIconNo	= 0 ;
						switch( iconId )
						{
						case EIconID.GIRL	:	iIconNo	= 1 ;	break ;	// 女の子
						case EIconID.ITEM	:	iIconNo	= 4 ;	break ;	// アイテム
						case EIconID.COIN	:	iIconNo	= 2 ;	break ;	// コイン
						case EIconID.STONE	:	iIconNo	= 3 ;	break ;	// ジェム
						}
						return ( iIconNo ) ;
					}
				}

				private List<Icon>		m_IconList	= new List<Icon>() ;

				public IconTask()
				{
				}

				public void SetIcon( int iIndex, EIconID iconId )
				{
					// An index outside the list is ignored. This covers slots beyond the icons
					// created in initialize.
					if( (iIndex < 0)||(iIndex >= m_IconList.Count) )
					{
						return ;
					}
					m_IconList[iIndex].ShowIcon( iconId ) ;
				}

				//...............................
				// アイテムを作成する
				//...............................
				public void	SetIcon( GameObject parentGameObject )
				{
					// アイコン
					Icon	icon	= new Icon( m_IconList.Count ) ;
					icon.Copy( this ) ;
					icon.SetParentGameObject( parentGameObject ) ;
					addTask( icon ) ;
					m_IconList.Add( icon ) ;

					// 初期化
					icon.Initialize() ;
				}

				//.........................................
				// 再生中かどうか
				public bool	IsPlaying()
				{
					foreach( Icon icon in m_IconList )
					{
						if( icon.IsPlaying() == true)
						{
							return ( true ) ;
						}
					}
					return ( false ) ;
				}

				// アニメーションを再生する
				public override void	FrameIn()
				{
					// Reads the frame range of this task's animation 1 and plays it on every icon.
					// FrameOut does the same with animation 0.
					float	fStartFrame	= getAnimationStartFrame( 1 ) ;
					float	fEndFrame	= getAnimationEndFrame( 1 ) ;
					foreach( Icon icon in m_IconList )
					{
						icon.Play( fStartFrame, fEndFrame ) ;
					}
				}

				// アニメーションを再生する
				public override void	FrameOut()
				{
					float	fStartFrame	= getAnimationStartFrame( 0 ) ;
					float	fEndFrame	= getAnimationEndFrame( 0 ) ;
					foreach( Icon icon in m_IconList )
					{
						icon.Play( fStartFrame, fEndFrame ) ;
					}
				}

				//.........................................
				// 初期化
				protected override void	initialize()
				{
					// The container object stays inactive; the icons are controlled one by one
					// through show.
					getGameObject().SetActive(false) ;
				}

				// 外部からの表示可能状態の設定
				protected override void		show( bool bFlag )
				{
					foreach( Icon icon in m_IconList )
					{
						icon.SetActiveGameObject( bFlag ) ;
					}
				}
			}

			//.....................................
			// スタンプ
			private class StampTask : OriginalPartTask
			{
				//.........................................
				// スタンプ一つ分の動作
				public class Stamp : MenuPartTask
				{
					int						m_iNo ;			// パーツ並び番号
					/// <summary>
					/// True only for the stamp being pressed now. It decides whether the stamp
					/// waits at its first frame to animate or jumps to its end frame.
					/// </summary>
					bool					m_bPush ;		// スタンプが押されたかどうか

					public Stamp( int iNo, bool bPush )
					{
						m_iNo	= iNo ;
						m_bPush	= bPush ;
					}

					//.........................................
					// 隠す
					public void	Hide()
					{
						getGameObject().SetActive(false) ;
					}

					//.........................................
					// アニメーションを再生する
					public void	Play()
					{
						// A stamp that is already on the sheet does not replay and plays no sound.
						if( m_bPush == true)
						{
							play() ;
							playSE( 105 ) ;	// スタンプSE
						}
					}

					//.........................................
					// 初期化
					protected override void initialize()
					{
						// Z位置補正
						setPosition( getPosition() + new Vector3( 0.0f, 0.0f,
									(float)( 7 ) * SpriteStudio.Define.ObjectSpace
									+ ( m_iNo * SpriteStudio.Define.ObjectSpace )
									+ ( SpriteStudio.Define.NearTextLayerPositionZ - SpriteStudio.Define.NearLayerPositionZ ) ) ) ;

						setLoop( false ) ;
						playAnimation( 0 ) ;
						pause() ;
						if( m_bPush == false)
						{
							// スタンプを受け取った場合は最後まで進めておきます
							setFrame( getEndFrame() ) ;
						}
					}

					/// <summary>
					/// Destroys the stamp's GameObject when the task is cleaned up, so removed
					/// stamps leave no object in the scene.
					/// </summary>
					protected sealed override void cleanUp()
					{
						GameObject.Destroy( getGameObject() ) ;
					}
				}
				private List<Stamp>		m_StampList	= new List<Stamp>() ;

				//.........................................
				public StampTask()
				{
				}

				// スタンプを作成して置く
				public void	SetStamp( GameObject parentObject, bool bPush )
				{
					// スタンプ
					Stamp	stamp	= new Stamp( m_StampList.Count, bPush ) ;
					stamp.Copy( this ) ;
					stamp.SetParentGameObject( parentObject ) ;
					addTask( stamp ) ;
					m_StampList.Add( stamp ) ;

					// 初期化
					stamp.Initialize() ;
				}

				//.........................................
				// 隠す
				public void	Hide()
				{
					foreach( Stamp stamp in m_StampList )
					{
						stamp.Hide() ;
					}
				}

				//.........................................
				// アニメを始める
				public void	Play()
				{
					foreach( Stamp stamp in m_StampList )
					{
						stamp.Play() ;
					}
				}

				// アニメ中かどうかの判定
				public bool	IsAnimation()
				{
					// True while any stamp is still playing. GRANT waits on this.
					foreach( Stamp stamp in m_StampList )
					{
						if( stamp.IsPlaying() == true)
						{
							return ( true ) ;
						}
					}
					return ( false ) ;
				}

				//.........................................
				// スタンプを片付ける
				public void	CleanUp()
				{
					// Each stamp is removed as a task and the list is cleared, so stamps from one
					// startUp do not carry into the next.
					foreach( Stamp stamp in m_StampList )
					{
						removeTask( stamp ) ;
					}
					m_StampList.Clear() ;
				}

				//.........................................
				// 外部からの表示可能状態の設定
				protected override void		show( bool bFlag )
				{
					foreach( Stamp stamp in m_StampList )
					{
						stamp.SetActiveGameObject( bFlag ) ;
					}
				}
			}

			//.....................................
			private class CompleteTask : MenuPartTask
			{
				public CompleteTask()
				{
				}

				//.........................................
				// アニメーションを再生する
				public override void	FrameIn()
				{
					// Rewinds the completion animation and shows the object. COMPLETE waits on
					// IsPlaying until it ends.
					playAnimation( 0 ) ;
					setLoop( false ) ;
					getGameObject().SetActive(true) ;
				}

				//.........................................
				// 初期化
				protected override void initialize()
				{
					pause() ;
					setLoop( false ) ;
					// Hidden at first. Its z offset puts it 19 ObjectSpace steps forward plus the
					// near text layer gap.
					getGameObject().SetActive(false) ;

					// Z位置補正
					setPosition( getPosition() + new Vector3( 0.0f, 0.0f,
								(float)( 19 ) * SpriteStudio.Define.ObjectSpace
								+ ( SpriteStudio.Define.NearTextLayerPositionZ - SpriteStudio.Define.NearLayerPositionZ ) ) ) ;
				}
			}

			//.....................................
			private class WindowTask : MenuPartTask
			{
				public WindowTask()
				{
				}

				public void	SetText( string str )
				{
					// The message goes to text part 4 of the window animation.
					setText( 4, str ) ;
				}

				//.........................................
				// アニメーションを再生する
				// 開きはじめ
				public override void	FrameIn()
				{
					// 開きはじめ
					playAnimation( 0 ) ;
				}

				// アニメーションを再生する
				// 閉じはじめ
				public override void	FrameOut()
				{
					// 閉じはじめ
					playAnimation( 1 ) ;
				}

				//.........................................
				// 初期化
				protected override void initialize()
				{
					// Starts the opening animation, pauses it and forces one update, which leaves
					// the window posed at its first frame until FrameIn plays it.
					FrameIn() ;
					pause() ;
					setLoop( false ) ;
					forceUpdate() ;
				}
			}

			//.....................................
			private class FavoriteCharaTask : MenuPartTask
			{
				private class Chara : CharaBaseTask
				{
					int	m_iAnimationNo ;

					public Chara( int iId, int iAnimationNo ) : base ( iId )
					{
						m_iAnimationNo	= iAnimationNo ;
					}

					//.........................................
					protected override void	initialize()
					{
						base.initialize() ;
						// The animation is swapped to the home character's animation number taken
						// from the temporary data.
						replaceAnimation( m_iAnimationNo ) ;
						forceUpdate() ;

						// ユーザーフラグは表示しない
						hideUserFlagParts() ;

						// 初期は使用しない
						SetActiveGameObject( false ) ;
					}

					protected override void	setLayer()
					{
						// レイヤ調整は親の値を設定する
						GameObject obj = getGameObject() ;
						// Copies the parent's layer, so the character is drawn with the menu's
						// camera layer.
						obj.layer	= obj.transform.parent.gameObject.layer ;
					}
				}

				// キャラクタ
				Chara	m_Chara ;

				public FavoriteCharaTask()
				{
				}

				//.........................................
				// 設定する
				public void	Set( System.Action<ResourceDefine.ECategory,int> releaseFunction )
				{
					// 今のキャラと変わっているなら削除する
					if( (m_Chara != null )&&(m_Chara.GetId() != getTemporaryData().HomeChara ) )
					{
						releaseFunction( m_Chara.GetLoadDataCategory(), m_Chara.GetId() ) ;
						removeTask( m_Chara ) ;
						m_Chara	= null ;
					}
					if( m_Chara == null )
					{
						// キャラ
						createChara() ;
					}
				}

				//.........................................
				// 準備完了かどうかの判定
				public bool	IsReady()
				{
					// True while the character is not active, and false once it has become active.
					return ( ( m_Chara.IsActive() == true)? (  false ): ( true ) ) ;
				}

				//.........................................
				public override void	StartUp()
				{
					// Poses this part at the start of animation 0, then shows the character.
					FrameOut() ;
					pause() ;
					forceUpdate() ;

					// 表示OK
					m_Chara.SetActiveGameObject( true ) ;
				}

				// アニメーションを再生する
				public override void	FrameOut()
				{
					playAnimation( 0 ) ;
				}

				//.........................................
				// 初期化
				protected override void initialize()
				{
					// Builds the character from the home character id and animation in the
					// temporary data, under part 0, with no offset.
					createChara() ;
					pause() ;
					setLoop( false ) ;
				}

				// 外部からの表示可能状態の設定
				protected override void		show( bool bFlag )
				{
					// SetActiveGameObjectに移行していきます
					SetActiveGameObject( bFlag ) ;
				}

				//.........................................
				// キャラを作成する
				private void	createChara()
				{
					// キャラ
					m_Chara	= new Chara( getTemporaryData().HomeChara, getTemporaryData().HomeCharaAnimation ) ;
					GameObject	partRootGameObject	= GetPartGameObject( 0 ) ;
					m_Chara.SetParentGameObject( partRootGameObject, Vector3.zero ) ;
					addTask( m_Chara ) ;
				}
			}

			//.....................................
			private class Board
			{
				/// <summary>
				/// Holds both tasks built for indexes 5 and 6. StartUp, FrameOut and IsPlaying act
				/// on all of them.
				/// </summary>
				private List<Task>	m_TaskList ;

				/// <summary>
				/// Task for index 6, which holds the item quantities, the lap count and the item
				/// exit and return animations. The item methods use it only.
				/// </summary>
				private Task		m_ItemBoardTask ;

				public Board()
				{
					m_TaskList	= new List<Task>() ;
				}

				//.........................................
				public void	StartUp()
				{
					// Each board task is posed at the start of its animation 0 and paused until
					// FrameOut plays it.
					foreach( Task task in m_TaskList )
					{
						task.FrameOut() ;
						task.PauseAnimation() ;
						task.ForceUpdate() ;
					}
				}

				//.........................................
				public ContentTask	CreateTask( int iAnimationIndex )
				{
					Task	task	= new Task() ;
					m_TaskList.Add( task ) ;

					// Only index 6 becomes the item board. If it is never created, the item
					// methods have no target.
					if( iAnimationIndex == 6 )
					{
						// アイテムボード
						m_ItemBoardTask	= task ;
					}
					return ( task ) ;
				}

				//.........................................
				public void	FrameOut()
				{
					foreach( Task task in m_TaskList )
					{
						task.FrameOut() ;
					}
				}

				//.........................................
				// アイテムの関連の演出をする
				public void	FrameOutItem()
				{
					// Animation 1 of the item board hides the item list during the sheet change,
					// and animation 2 in FrameInItem brings it back.
					m_ItemBoardTask.PlayAnimation( 1 ) ;
				}

				//.........................................
				// アイテム一覧を復活
				public void	FrameInItem()
				{
					m_ItemBoardTask.PlayAnimation( 2 ) ;
				}
				
				//.........................................
				// 再生中かどうか
				public bool	IsPlaying()
				{
					foreach( Task task in m_TaskList )
					{
						if( task.IsPlaying() == true)
						{
							return ( true ) ;
						}
					}
					return ( false ) ;
				}

				//.........................................
				// 進捗を設定する
				public void	SetRound( int iRound )
				{
					// The lap count goes to text part 18 of the item board.
					m_ItemBoardTask.SetText( 18, iRound.ToString() ) ;
				}

				//.........................................
				// アイテム数量を設定する
				public void	SetItemNumber( int iIndex, int iNum )
				{
					// Slot texts are parts 11 to 17. For example, slot 2 with a value of 5 writes
					// "x5" to part 13, while a value of 1 clears it.
					if( iNum <= 1 )
					{
						// 数量は表示しない
						m_ItemBoardTask.SetText( 11 + iIndex, string.Empty ) ;
					}
					else
					{
						m_ItemBoardTask.SetText( 11 + iIndex, string.Format( "x{0}", iNum.ToString() ) ) ;
					}
				}

				//.............................
				private class Task : MenuPartTask
				{
					//.........................................
					public Task()
					{
					}

					//.........................................
					// アニメーションを再生する
					public override void	FrameOut()
					{
						// Plays animation 0 for both the entry pose in StartUp and the exit in
						// FrameOut.
						playAnimation( 0 ) ;
					}
				}
			}
		}
	}
}
