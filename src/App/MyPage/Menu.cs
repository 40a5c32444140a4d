/*
 * Drives a set of switchable screen menus as a per-frame state machine. A coroutine first builds
 * the shared frame, the overlay menus and the category menus, then prepares the start menu. Each
 * switch runs through exit, frame-out, preparation and frame-in steps. Category menus are looked
 * up by casting EMenu to an int index, so their order matters. Detail and get-chara screens are
 * pushed over the current menu through a nested task that keeps a stack of replace tasks and
 * reports when it is empty. Most public methods forward to the frame, the chara menu or the
 * tutorial overlay and are gated on the current step.
 */
using UnityEngine;
using System.Collections;using System.Collections.Generic;

namespace App
{
namespace MyPage
{
	public class Menu : MenuObj
	{
		public Menu()
		{		
			
		}

		/// <summary>
		/// Read only when initCoroutine reaches ADDMENU, so it has to be set before that step runs.
		/// </summary>
		public void SetStartMenu( EMenu startMenu )
		{
			m_StartMenu = startMenu;
		}

		/// <summary>
		/// Ignored while a replace overlay is open; otherwise changeCurrentMenu starts the exit of
		/// the current menu, or diverts to the login-bonus window.
		/// </summary>
		public void ChangeMenu( EMenu menu )
		{
			if( m_Step == EStep.REPLACE )
			{
				return;
			}

			changeCurrentMenu( menu );
		}
		
		/// <summary>
		/// Switches without waiting for the current menu to exit. Any replace stack is cancelled
		/// first. m_Step is set to FRAMEOUT_WAIT before DisableButton, so that call does not reach
		/// the cancelled replace task. DisableButton still targets the old menu because
		/// m_CurrentMenu is assigned afterwards.
		/// </summary>
		public void ChangeWipeInMenu( EMenu menu )
		{
			if( m_Step == EStep.REPLACE )
			{
				m_ReplaceManagerTask.Cancel();
			}

			m_Step = EStep.FRAMEOUT_WAIT;
			DisableButton();
	
			m_CurrentMenu = menu;
			getMenu( (int)m_CurrentMenu ).GetReady();
		}

		/// <summary>
		/// Index 4 is MenuChara because the frame is added first, then home, quest, quest confirm
		/// and chara in ADDMENU. The same order gives 1 for MenuHome and 3 for MenuQuestConfirm.
		/// The command menu is opened before the switch starts, so the chara menu already has it
		/// set when it gets ready.
		/// </summary>
		public void OpenCommandMenu()
		{
			( (MenuChara)getMenu( 4 ) ).OpenCommandMenu();
			ChangeMenu( EMenu.CHARA );
		}

		public void UpdateFavoriteCharaFlag( int iUniqueId ,bool bFlag)
		{
			( (MenuChara)getMenu( 4 ) ).UpdateFavoriteFlag( iUniqueId, bFlag );
		}

		public void UpdateHomeCharaFlag( int iUniqueId )
		{
			( (MenuChara)getMenu( 4 ) ).UpdateHomeCharaFlag( iUniqueId );
		}
		
		public void UpdateProfileCharaFlag( int iUniqueId )
		{
			( (MenuChara)getMenu( 4 ) ).UpdateProfileCharaFlag( iUniqueId );
		}

		public void UpdateNewCharaFlag( int iUniqueId )
		{
			( (MenuChara)getMenu( 4 ) ).UpdateNewFlag( iUniqueId );
		}
		
		public void SetQuestConfirmReturnMenu( EMenu menu )
		{
			( (MenuQuestConfirm)getMenu( 3 ) ).SetReturnMenu( menu );
		}
		
		/// <summary>
		/// The non-force frame and category animations run only in ACTIVE, so calls made during a
		/// transition or overlay are dropped; the Force variants below skip that check.
		/// </summary>
		public void FrameInFrame()
		{
			if( m_Step != EStep.ACTIVE )
			{
				return;
			}

			m_Frame.FrameIn();
		}
		
		public void FrameOutFrame()
		{
			if( m_Step != EStep.ACTIVE )
			{
				return;
			}
			m_Frame.FrameOut();
		}
		
		public void ForceFrameOutFrame()
		{
			m_Frame.ForceFrameOut();
		}

		public void FrameInCategory()
		{
			if( m_Step != EStep.ACTIVE )
			{
				return;
			}
			m_Frame.FrameInCategory();
		}
		
		public void FrameOutCategory()
		{
			if( m_Step != EStep.ACTIVE )
			{
				return;
			}
			m_Frame.FrameOutCategory();
		}
		
		public void ForceFrameInCategory()
		{
			m_Frame.FrameInCategory();
		}
		
		public void ForceFrameOutCategory()
		{
			m_Frame.FrameOutCategory();
		}

		public void ShowCategory( bool bFlag )
		{
			m_Frame.ShowCategoryIcon( bFlag );
		}

		public bool IsShowCategory()
		{
			return m_Frame.IsShowCategoryIcon();
		}

		public void ShowStatus( bool bFlag )
		{
			m_Frame.ShowStatus( bFlag );
		}
		
		public bool IsShowStatus()
		{
			return m_Frame.IsShowStatus();
		}
		
		/// <summary>
		/// Frame button toggling is likewise ignored outside ACTIVE; EnableButton and DisableButton
		/// below are ungated and also reach the current menu.
		/// </summary>
		public void EnableFrameButton()
		{
			if( m_Step != EStep.ACTIVE )
			{
				return;
			}
			m_Frame.EnableButton();
		}
		
		public void DisableFrameButton()
		{
			if( m_Step != EStep.ACTIVE )
			{
				return;
			}
			m_Frame.DisableButton();
		}
		
		/// <summary>
		/// During REPLACE the top replace task is toggled too, so the overlay's buttons follow the
		/// frame and menu.
		/// </summary>
		public void EnableButton()
		{
			m_Frame.EnableButton();
			getMenu( (int)m_CurrentMenu ).EnableButton();

			if( m_Step == EStep.REPLACE )
			{
				m_ReplaceManagerTask.EnableButton();
			}
		}
		
		public void DisableButton()
		{
			m_Frame.DisableButton();
			getMenu( (int)m_CurrentMenu ).DisableButton();

			if( m_Step == EStep.REPLACE )
			{
				m_ReplaceManagerTask.DisableButton();
			}
		}

		/// <summary>
		/// Allowed from ACTIVE or REPLACE, so a detail can be stacked on an open overlay. Add
		/// refuses when the top replace task is not active, and then nothing changes. Data is set
		/// only after a successful Add, and the step stays REPLACE until the stack empties.
		/// </summary>
		public void ShowCharaDetail( string friendId, int iUniqueId, int iCharaId )
		{
			if( m_Step != EStep.ACTIVE && m_Step != EStep.REPLACE )
			{
				return;
			}

			if( !m_ReplaceManagerTask.Add( m_MenuCharaDetail, getMenu( (int)m_CurrentMenu ), new MenuReplaceTask() ) )
			{
				return;
			}

			m_MenuCharaDetail.SetData( friendId, iUniqueId, iCharaId );
			m_Step = EStep.REPLACE;
		}
		
		/// <summary>
		/// Same flow as ShowCharaDetail, using the three-argument SetData overload.
		/// </summary>
		public void ShowGachaCharaDetail( int iUniqueId, int iCharaId , int iNo )
		{
			if( m_Step != EStep.ACTIVE && m_Step != EStep.REPLACE )
			{
				return;
			}

			if( !m_ReplaceManagerTask.Add( m_MenuCharaDetail, getMenu( (int)m_CurrentMenu ), new MenuReplaceTask() ) )
			{
				return;
			}
			
			m_MenuCharaDetail.SetData( iUniqueId, iCharaId ,iNo);
			m_Step = EStep.REPLACE;
		}
		 
		/// <summary>
		/// Unlike the detail views, it starts only from ACTIVE and uses the caller's replace task
		/// instead of a new one.
		/// </summary>
		public void StartUpGetChara( MenuReplaceTask replaceTask )
		{
			if( m_Step != EStep.ACTIVE )
			{
				return;
			}

			if( !m_ReplaceManagerTask.Add( m_MenuGetChara, getMenu( (int)m_CurrentMenu ), replaceTask ) )
			{
				return;
			}

			m_Step = EStep.REPLACE;
		}
		
		public void UpdateMagicStone()
		{
			m_Frame.UpdateMagicStone();
		}

		public void UpdateCoin()
		{
			m_Frame.UpdateCoin();
		}

		public void UpdateAp()
		{
			m_Frame.UpdateAp();
		}

		public void UpdateBp()
		{
			m_Frame.UpdateBp();
		}

		public void SetUserData( int iLv, int iAp, int iMaxAp, int iBp, int iMaxBp )
		{
			m_Frame.SetUserData( iLv, iAp, iMaxAp, iBp, iMaxBp );
		}

		public void SetExpGauge( int iRate )
		{
			m_Frame.SetExpGauge( iRate );
		}

		public void UserLvUp( int iLv, int iMaxAp, int iBp, int iMaxBp, bool bJingle )
		{
			m_Frame.UserLvUp( iLv, iMaxAp, iBp, iMaxBp, bJingle );
		}
		
		/// <summary>
		/// Affects only the next transition: FRAMEIN_WAIT01 sets m_bEnableWipe back to true once
		/// the new menu is active.
		/// </summary>
		public void DisableWipe()
		{
			m_bEnableWipe = false;
		}

		/// <summary>
		/// m_MenuTutorial exists only when the scene data reported a tutorial at creation, so every
		/// tutorial call is a no-op otherwise.
		/// </summary>
		public void TutorialHome( System.Action closeCallback )
		{
			if( m_MenuTutorial == null )
			{
				return;
			}
			
			m_MenuTutorial.SetHome( closeCallback );
		}

		public void TutorialQuest( System.Action closeCallback )
		{
			if( m_MenuTutorial == null )
			{
				return;
			}

			m_MenuTutorial.SetQuest( closeCallback );
		}

		public void TutorialQuestConfirm( System.Action closeCallback )
		{
			if( m_MenuTutorial == null )
			{
				return;
			}
			
			m_MenuTutorial.SetQuestConfirm( closeCallback );
		}

		public void TutorialQuestResult( System.Action closeCallback )
		{
			if( m_MenuTutorial == null )
			{
				return;
			}
			
			m_MenuTutorial.SetQuestResult( closeCallback );
		}

		public void TutorialEvent( System.Action closeCallback )
		{
			if( m_MenuTutorial == null )
			{
				return;
			}
			
			m_MenuTutorial.SetEvent( closeCallback );
		}

		public void TutorialCategoryCursor()
		{
			if( m_MenuTutorial == null )
			{
				return;
			}
			
			m_MenuTutorial.SetCategoryCursor();
		}

		public void TutorialQuestCursor00()
		{
			if( m_MenuTutorial == null )
			{
				return;
			}
			
			m_MenuTutorial.SetQuestCursor00();
		}

		public void TutorialQuestCursor01()
		{
			if( m_MenuTutorial == null )
			{
				return;
			}
			
			m_MenuTutorial.SetQuestCursor01();
		}

		public void TutorialQuestCursor02()
		{
			if( m_MenuTutorial == null )
			{
				return;
			}
			
			m_MenuTutorial.SetQuestCursor02();
		}

		public void TutorialQuestConfirmCursor()
		{
			if( m_MenuTutorial == null )
			{
				return;
			}
			
			m_MenuTutorial.SetQuestConfirmCursor();
		}

		public void TutorialHideCursor()
		{
			if( m_MenuTutorial == null )
			{
				return;
			}
			
			m_MenuTutorial.HideCursor();
		}

		public void TutorialShowEventHelp()
		{
			if( m_MenuTutorial == null )
			{
				return;
			}

			m_MenuTutorial.ShowEventHelp();
		}

		public void TutorialHideEventHelp()
		{
			if( m_MenuTutorial == null )
			{
				return;
			}

			m_MenuTutorial.HideEventHelp();
		}

		public void EnableTutorialCategoryButton()
		{
			m_Frame.EnableTutorialButton();
		}

		public Task OpenExpPurchase()
		{
			return m_Frame.OpenExpPurchase();
		}
		
		public Task OpenCoinPurchase()
		{
			return m_Frame.OpenCoinPurchase();
		}

		public Task OpenMagicStonePurchase()
		{
			return m_Frame.OpenMagicStonePurchase();
		}

		public void UpdateExpulsionCharaList()
		{
			( (MenuChara)getMenu( 4 ) ).UpdateExpulsionCharaList();
		}
		
		public void LockHomeMenu()
		{
			( (MenuHome)getMenu( 1 ) ).Lock();
		}
		
		public void UnLockHomeMenu()
		{
			( (MenuHome)getMenu( 1 ) ).UnLock();
		}

		public void CloseChallengeBattle()
		{
			m_Frame.CloseChallengeBattle();
		}

		/// <summary>
		/// Picks status and category icon visibility from the incoming menu. It then adjusts the
		/// frame for the outgoing menu, which the frame still holds as its current one. m_OldMenu
		/// records that outgoing menu before the frame moves on, so FRAMEIN_WAIT01 can clean it up
		/// when no wipe was used. Ends in FRAMEIN, which lateExec advances over two frames.
		/// </summary>
		public override void FrameIn()
		{
			switch( m_CurrentMenu )
			{
			case EMenu.QUEST:
			case EMenu.QUEST_CONFIRM:
			case EMenu.RESULT_GACHA:
				m_Frame.ShowStatus( true );
				m_Frame.ShowCategoryIcon( false );
				break;
			case EMenu.LOGIN_BONUS:
			case EMenu.FRIEND_REQUEST:
				m_Frame.ShowStatus( false );
				m_Frame.ShowCategoryIcon( false );
				break;
			case EMenu.CHARA:
			case EMenu.FRIEND:
			case EMenu.PRESENT:
			case EMenu.SETTINGS:
				m_Frame.ShowStatus( false );
				m_Frame.ShowCategoryIcon( true );
				break;
			default:
				m_Frame.ShowStatus( true );
				m_Frame.ShowCategoryIcon( true );
				break;
			}
			
			switch( m_Frame.GetCurrentMenu() )
			{
			// Leaving login bonus without a wipe: the frame is brought in, refreshed and
			// re-enabled here directly.
			case EMenu.LOGIN_BONUS:
				if( !m_bEnableWipe )
				{
					m_Frame.FrameIn();
					m_Frame.ForceUpdate();
					m_Frame.EnableButton();
				}
				break;
			case EMenu.QUEST_RESULT:
			case EMenu.EVENT_RESULT:
			case EMenu.RESULT_GACHA:
				m_Frame.FrameInCategory();
				break;
			}

			m_OldMenu = m_Frame.GetCurrentMenu();
			m_Frame.SetCurrentMenu( m_CurrentMenu );
			getMenu( (int)m_CurrentMenu ).StartUp();
			m_Step = EStep.FRAMEIN;
		}

		/// <summary>
		/// True while any visible menu is still framing in; exec waits as long as this holds.
		/// Hidden menus are skipped.
		/// </summary>
		public override bool IsFrameIn()
		{
			int numMenu = getNumMenu();

			for( int i = 0; i < numMenu; ++i )
			{
				if( !getMenu( i ).IsActiveGameObject() )
				{
					continue;
				}

				if( getMenu( i ).IsFrameIn() )
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Same scan for frame-out; with no visible menu it returns false, so the wait ends at
		/// once.
		/// </summary>
		public override bool IsFrameOut() 
		{
			int numMenu = getNumMenu();
			
			for( int i = 0; i < numMenu; ++i )
			{
				if( !getMenu( i ).IsActiveGameObject() )
				{
					continue;
				}
				
				if( getMenu( i ).IsFrameOut() )
				{
					return true;
				}
			}

			return false;
		}

		protected override string getObjName()
		{
			return "Menu";
		}

		/// <summary>
		/// Hides the base accessor to return MenuBaseObj, so the step methods below can be called
		/// without casts.
		/// </summary>
		protected new MenuBaseObj getMenu( int iIndex )
		{
			return (MenuBaseObj)base.getMenu( iIndex );
		}

		/// <summary>
		/// Setup is spread over frames by initCoroutine; isReady keeps reporting true until it
		/// reaches END.
		/// </summary>
		protected override void initialize()
		{
			m_ReplaceManagerTask = addTask<ReplaceManagerTask>( new ReplaceManagerTask() );
			m_InitStep = EInitStep.FIRST;
			setCoroutine( initCoroutine() );
		}

	
		
		/// <summary>
		/// startUpMenu shows the current menu and sets MENU_READY, so the next exec runs FrameIn
		/// and wipeIn for it; the frame animation depends on which menu that is.
		/// </summary>
		protected override void startUp()
		{
			startUpMenu();
			switch( m_CurrentMenu )
			{
			case EMenu.LOGIN_BONUS:
				m_Frame.PauseAnimation();
				break;
			case EMenu.QUEST_RESULT:
			case EMenu.EVENT_RESULT:
				m_Frame.FrameInStatus();
				break;
			default:
				m_Frame.PlayLoopAnimation();
				break;
			}
		}

		/// <summary>
		/// Moves one step per call: EXIT_WAIT, FRAMEOUT_WAIT, MENU_READY, then FrameIn sets
		/// FRAMEIN, which lateExec moves through FRAMEIN_WAIT00 to FRAMEIN_WAIT01, which ends in
		/// ACTIVE. Each waiting case breaks and retries next frame while its check returns true or
		/// a forced transition is running.
		/// </summary>
		protected override void exec()
		{
			switch( m_Step )
			{
			case EStep.EXIT_WAIT:
				if( !isExit() )
				{
					break;
				}
				
				// With the wipe disabled no wipe-out plays, and the outgoing menu stays visible
				// until the new one has framed in.
				if( m_bEnableWipe )
				{
					wipeOut();
				}
				
				m_Step = EStep.FRAMEOUT_WAIT;
				break;
			case EStep.FRAMEOUT_WAIT:
				if( IsFrameOut() )
				{
					break;
				}

				if( isPlayingWipe() )
				{
					break;
				}
				
				if( getMenu( (int)m_CurrentMenu ).IsReady() )
				{
					break;
				}

				if( Control.IsForceTransition() )
				{
					break;
				}

				// The frame still holds the outgoing menu here. With a wipe, that menu is hidden
				// and cleaned up now, behind the wipe; without one this is left to FRAMEIN_WAIT01.
				if( m_Frame.GetCurrentMenu() != m_CurrentMenu )
				{
					if( m_bEnableWipe )
					{
						getMenu( (int)m_Frame.GetCurrentMenu() ).SetActiveGameObject( false );
						getMenu( (int)m_Frame.GetCurrentMenu() ).CleanUp();
					}
				}

				getMenu( (int)m_CurrentMenu ).Preparation();
				m_Step = EStep.MENU_READY;
				break;
			case EStep.MENU_READY:
				if( getMenu( (int)m_CurrentMenu ).IsPreparation() )
				{
					break;
				}

				if( Control.IsForceTransition() )
				{
					break;
				}

				FrameIn();
				wipeIn();
				break;
			case EStep.FRAMEIN_WAIT01:
				if( IsFrameIn() )
				{
					break;
				}

				if( isPlayingWipe() )
				{
					break;
				}

				if( getMenu( (int)m_CurrentMenu ).IsStartUp() )
				{
					break;
				}

				disableWipe();
				// Without a wipe the old menu stayed on screen during the frame-in and is removed
				// only now. When m_OldMenu equals m_CurrentMenu the same menu was re-entered, so
				// it stays active.
				if( !m_bEnableWipe && m_OldMenu != m_CurrentMenu )
				{
					getMenu( (int)m_OldMenu ).SetActiveGameObject( false );
					getMenu( (int)m_OldMenu ).CleanUp();
				}
				// Resetting here limits DisableWipe to a single transition.
				m_bEnableWipe = true;

				m_Frame.Reset();
				// Buttons return only after the frame reset, just before the new menu starts.
				EnableButton();
				
				getMenu( (int)m_CurrentMenu ).MenuStart();
				m_Step = EStep.ACTIVE;
				break;
			// Waits for the current menu to be ready, then frames it in without a wipe.
			case EStep.READY:
				if( getMenu( (int)m_CurrentMenu ).IsReady() )
				{
					break;
				}

				if( Control.IsForceTransition() )
				{
					break;
				}

				FrameIn();
				break;
			case EStep.FRAMEIN:
			case EStep.FRAMEIN_WAIT00:
			case EStep.REPLACE:
				break;
			// Parks while the login-bonus window is open; closeChangeDateWindow leaves this step.
			case EStep.WINDOW_WAIT:
				break;
			// ACTIVE: a category change requested through the frame is picked up here.
			default:
				if( m_Frame.IsChange() )
				{
					changeCurrentMenu( m_Frame.GetNextMenu() );
				}
				break;
			}
		}

		/// <summary>
		/// FRAMEIN and FRAMEIN_WAIT00 each last one call. The new menu's buttons are therefore
		/// disabled one frame after FrameIn, before FRAMEIN_WAIT01 starts its checks. REPLACE
		/// returns to ACTIVE once the replace stack is empty.
		/// </summary>
		protected override void lateExec()
		{
			switch( m_Step )
			{
			case EStep.FRAMEIN:
				m_Step = EStep.FRAMEIN_WAIT00;
				break;
			case EStep.FRAMEIN_WAIT00:
				getMenu( (int)m_CurrentMenu ).DisableButton();
				m_Step = EStep.FRAMEIN_WAIT01;
				break;
			case EStep.REPLACE:
				if( m_ReplaceManagerTask.IsEnd() )
				{
					m_Step = EStep.ACTIVE;
				}
				break;
			}
		}
		
		/// <summary>
		/// True while initialization is still running, false once initCoroutine reaches END.
		/// </summary>
		protected override bool isReady()
		{
			return ( m_InitStep == EInitStep.END )? false: true;
		}
		
		private void changeCurrentMenu( EMenu currentMenu )
		{
			// TOTAL means no menu has been shown yet, so the first change skips the exit and goes
			// straight to FRAMEOUT_WAIT.
			if( m_CurrentMenu != EMenu.TOTAL )
			{
				// Diverts the switch when a login bonus is pending, this is not a comeback, and
				// the target neither is the login bonus screen nor opts out. The screen fades, a
				// window opens, and the step parks in WINDOW_WAIT without exiting the current menu
				// or changing m_CurrentMenu. Closing the window retries with LOGIN_BONUS, which
				// passes this check.
				if( ((Data)App.Data.GetSceneTemporaryData()).IsGetLoginBonus() && 
				    currentMenu != EMenu.LOGIN_BONUS && 
				    !((Data)App.Data.GetSceneTemporaryData()).IsComeback() && 
				    !getMenu( (int)currentMenu).IsDisableLoginBonus() )
				{
					App.Control.SetFadeData( SpriteStudio.Define.TopLayer, -2.0f * SpriteStudio.Define.ObjectSpace, 0.6f, false );
					App.Control.FadeOut( Color.black, 0.2f );
					App.MenuCommonControl.OpenWindow( getMessage( 6 ), getMessage( 7 ), closeChangeDateWindow );
					DisableButton();

					m_Step = EStep.WINDOW_WAIT;
					return;
				}
				else
				{
					getMenu( (int)m_CurrentMenu ).Exit();
				}

				m_Step = EStep.EXIT_WAIT;
			}
			else
			{
				m_Step = EStep.FRAMEOUT_WAIT;
			}
			
			// Called before m_CurrentMenu changes, so the outgoing menu's buttons are the ones
			// switched off.
			DisableButton();
			
			m_CurrentMenu = currentMenu;
			getMenu( (int)m_CurrentMenu ).GetReady();
		}
		
		/// <summary>
		/// True once every visible menu reports exit; hidden menus are skipped, so with none
		/// visible it is true.
		/// </summary>
		private bool isExit()
		{
			int numMenu = getNumMenu();
			
			for( int i = 0; i < numMenu; ++i )
			{
				if( !getMenu( i ).IsActiveGameObject() )
				{
					continue;
				}
				
				if( !getMenu( i ).IsExit() )
				{
					return false;
				}
			}
			
			return true;
		}
		
		private void createCommonMenu()
		{
			m_MenuCommon = new MenuCommon();
			m_MenuCommon.CreateBehaviour();
			m_MenuCommon.SetParentGameObject( getGameObject() );
		}

		private void createCharaDetail()
		{
			m_MenuCharaDetail = new MenuCharaDetail();
			m_MenuCharaDetail.CreateBehaviour();
			m_MenuCharaDetail.SetParentGameObject( getGameObject() );
		}

		/// <summary>
		/// Unlike the other overlays, the get-chara menu is hidden right after creation; the detail
		/// menu is hidden in THIRD after its loading wait.
		/// </summary>
		private void createGetChara()
		{
			m_MenuGetChara = new MenuGetChara();
			m_MenuGetChara.CreateBehaviour();
			m_MenuGetChara.SetParentGameObject( getGameObject() );
			m_MenuGetChara.SetActiveGameObject( false );
		}

		private void createTutorial()
		{
			if( !((Data)App.Data.GetSceneTemporaryData()).IsTutorial() )
			{
				return;
			}

			m_MenuTutorial = new MenuTutorial();
			m_MenuTutorial.CreateBehaviour();
			m_MenuTutorial.SetParentGameObject( getGameObject() );
		}

		private void startUpMenu()
		{
			MenuBaseObj menu = getMenu( (int)m_CurrentMenu );
			menu.SetActiveGameObject( true );
			m_Step = EStep.MENU_READY;
		}

		/// <summary>
		/// Runs one step per frame. A break inside the switch only ends that step, and the loop
		/// yields unless END was reached. Each waiting step re-checks next frame while IsReady or
		/// IsPreparation returns true or a forced transition runs.
		/// </summary>
		private IEnumerator initCoroutine()
		{
			while( true )
			{
				switch( m_InitStep )
				{
				case EInitStep.FIRST:
					createCommonMenu();
					m_InitStep = EInitStep.SECOND;
					break;
				case EInitStep.SECOND:
					if( m_MenuCommon.IsReady() )
					{
						break;
					}

					if( Control.IsForceTransition() )
					{
						break;
					}
					
					createCharaDetail();
					createGetChara();
					createTutorial();

					// The frame is the first menu added, which places it before the category menus
					// in the index order.
					m_Frame = addMenu<MenuFrame>( new MenuFrame() );

					m_InitStep = EInitStep.THIRD;
					break;
				case EInitStep.THIRD:
					if( m_MenuCharaDetail.IsReady() )
					{
						break;
					}

					if( m_MenuTutorial != null && m_MenuTutorial.IsReady() )
					{
						break;
					}

					if( m_Frame.IsReady() )
					{
						break;
					}
					
					if( Control.IsForceTransition() )
					{
						break;
					}
					
					m_MenuCharaDetail.SetActiveGameObject( false );

					m_InitStep = EInitStep.ADDMENU;
					break;
				case EInitStep.ADDMENU:
					// The order of these seventeen calls is the index order used by
					// getMenu((int)EMenu) and by the fixed indices 1, 3 and 4, so EMenu values and
					// this list have to stay aligned.
					addMenu<MenuHome>( new MenuHome() ).SetActiveGameObject( false );
					addMenu<MenuQuest>( new MenuQuest() ).SetActiveGameObject( false );
					addMenu<MenuQuestConfirm>( new MenuQuestConfirm() ).SetActiveGameObject( false );
					addMenu<MenuChara>( new MenuChara() ).SetActiveGameObject( false );
					addMenu<MenuGacha>( new MenuGacha() ).SetActiveGameObject( false );
					addMenu<MenuList>( new MenuList() ).SetActiveGameObject( false );
					addMenu<MenuQuestResult>( new MenuQuestResult() ).SetActiveGameObject( false );
					addMenu<MenuEventResult>( new MenuEventResult() ).SetActiveGameObject( false );
					addMenu<MenuLoginBonus>( new MenuLoginBonus() ).SetActiveGameObject( false );
					addMenu<MenuItemList>( new MenuItemList() ).SetActiveGameObject( false );
					addMenu<MenuFriend>( new MenuFriend() ).SetActiveGameObject( false );
					addMenu<MenuPresent>( new MenuPresent() ).SetActiveGameObject( false );
					addMenu<MenuResultGacha>( new MenuResultGacha() ).SetActiveGameObject( false );
					addMenu<MenuRequestFriend>( new MenuRequestFriend() ).SetActiveGameObject( false );
					addMenu<MenuSettings>( new MenuSettings() ).SetActiveGameObject( false );
					addMenu<MenuEventQuest>( new MenuEventQuest() ).SetActiveGameObject( false );
					addMenu<MenuChallengeBattle>( new MenuChallengeBattle() ).SetActiveGameObject( false );

					m_CurrentMenu = m_StartMenu;
					// m_OldMenu starts equal to the start menu, so the first FRAMEIN_WAIT01 does
					// not hide anything when no wipe was used.
					m_OldMenu = m_CurrentMenu;
					getMenu( (int)m_CurrentMenu ).GetReady();
					m_InitStep = EInitStep.READY;
					if( m_MenuTutorial != null )
					{
						m_MenuTutorial.StartUp();
					}
					break;
				case EInitStep.READY:
					if( getMenu( (int)m_CurrentMenu ).IsReady() )
					{
						break;
					}
					
					if( Control.IsForceTransition() )
					{
						break;
					}

					getMenu( (int)m_CurrentMenu ).Preparation();

					m_InitStep = EInitStep.PREPARATION;
					break;
				case EInitStep.PREPARATION:
					if( getMenu( (int)m_CurrentMenu ).IsPreparation() )
					{
						break;
					}

					if( Control.IsForceTransition() )
					{
						break;
					}

					// The start menu is prepared here and then hidden; startUpMenu shows it again
					// later.
					getMenu( (int)m_CurrentMenu ).SetActiveGameObject( false );

					m_InitStep = EInitStep.END;
					break;
				}

				if( m_InitStep == EInitStep.END )
				{
					break;
				}

				yield return null;
			}
		}

		/// <summary>
		/// Callback of the login-bonus window: it restores buttons, fades back in and retries the
		/// change with LOGIN_BONUS, which the pending-bonus check lets through.
		/// </summary>
		private void closeChangeDateWindow()
		{
			EnableButton();
			
			App.Control.FadeIn( Color.black, 0.2f );
			
			changeCurrentMenu( EMenu.LOGIN_BONUS );
		}
		
		/// <summary>
		/// TOTAL acts as the no-menu value until initCoroutine assigns the start menu.
		/// </summary>
		private EMenu m_CurrentMenu = EMenu.TOTAL;
		private EMenu m_OldMenu = EMenu.TOTAL;
		/// <summary>
		/// Starts in ACTIVE, so before init ends the public gates let calls through, and exec
		/// treats it as the polling state.
		/// </summary>
		private EStep m_Step = EStep.ACTIVE;
		private EInitStep m_InitStep;
		private MenuFrame m_Frame;
		private MenuCommon m_MenuCommon;
		private MenuCharaDetail m_MenuCharaDetail;
		private MenuGetChara m_MenuGetChara;
		private MenuTutorial m_MenuTutorial;
		private EMenu m_StartMenu;
		private bool m_bEnableWipe = true;
		private ReplaceManagerTask m_ReplaceManagerTask;

		/// <summary>
		/// Keeps a stack of replace tasks; only the top one runs, and the ones beneath sleep until
		/// it ends.
		/// </summary>
		private class ReplaceManagerTask : Task
		{
			private enum EStep
			{
				IDLE = 0,
				ACTIVE,
				WAIT,
			}
			
			public ReplaceManagerTask()
			{
				
			}
			
			/// <summary>
			/// Pushes a replace task. If a task is already on top it has to be active, otherwise
			/// false is returned and nothing is pushed. The top task is then put to sleep, and its
			/// replace object is what the new task is set against, instead of the category menu.
			/// </summary>
			public bool Add( MenuReplaceBaseObj replaceObj, MenuBaseObj currentObj, MenuReplaceTask replaceTask )
			{
				if( m_CurrentTask != null )
				{
					if( !m_CurrentTask.IsActive() )
					{
						return false;
					}
					
					currentObj = m_CurrentTask.GetReplaceObj();
					m_CurrentTask.Sleep();
				}
				replaceTask.SetObj( replaceObj, currentObj );
				m_CurrentTask = addTask<MenuReplaceTask>( replaceTask );
				
				m_TaskList.Add( m_CurrentTask );
				
				m_Step = EStep.ACTIVE;
				
				WakeUp();
				
				return true;
			}
			
			/// <summary>
			/// Sleeps and removes every stacked task, then enters WAIT; the next lateExec idles the
			/// manager, and only then does IsEnd return true.
			/// </summary>
			public void Cancel()
			{
				foreach( MenuReplaceTask task in m_TaskList )
				{
					task.Sleep();
					removeTask( task );
				}

				m_TaskList.Clear();
				m_CurrentTask = null;

				m_Step = EStep.WAIT;
			}
			
			public void EnableButton()
			{
				if( m_CurrentTask == null )
				{
					return;
				}
				
				m_CurrentTask.EnableButton();
			}
			
			public void DisableButton()
			{
				if( m_CurrentTask == null )
				{
					return;
				}
				
				m_CurrentTask.DisableButton();
			}
			
			/// <summary>
			/// True only in IDLE, which is reached after the last task ended or after a cancel was
			/// processed.
			/// </summary>
			public bool IsEnd()
			{
				return ( m_Step == EStep.IDLE )? true: false;
			}
		
			/// <summary>
			/// Starts idle and asleep until the first Add wakes it.
			/// </summary>
			protected override void initialize()
			{
				m_TaskList = new List<MenuReplaceTask>();
				m_CurrentTask = null;	
				
				idle();
			}
			
			protected override void lateExec()
			{
				switch( m_Step )
				{
				case EStep.ACTIVE:
					// When the top task ends it is popped and the new top, if any, is woken. An
					// empty stack idles the manager, which ends Menu's REPLACE step.
					if( m_CurrentTask.IsEnd() )
					{
						m_TaskList.Remove( m_CurrentTask );
						removeTask( m_CurrentTask );
						
						if( m_TaskList.Count > 0 )
						{
							m_CurrentTask = m_TaskList[ m_TaskList.Count -1 ];
							m_CurrentTask.WakeUp();
						}
						else
						{
							idle();
						}
					}
					break;
				case EStep.WAIT:
					idle();
					break;
				}
			}

			private void idle()
			{
				m_CurrentTask = null;
				m_Step = EStep.IDLE;
				
				Sleep();
			}

			private List<MenuReplaceTask> m_TaskList;
			private MenuReplaceTask m_CurrentTask;
			private EStep m_Step;
		}

		
		/// <summary>
		/// Steps of the switch machine in exec and lateExec; ACTIVE falls to the default case of
		/// exec, where frame change requests are polled.
		/// </summary>
		private enum EStep
		{
			ACTIVE = 0,
			EXIT_WAIT,
			FRAMEOUT_WAIT,
			MENU_READY,
			FRAMEIN,
			FRAMEIN_WAIT00,
			FRAMEIN_WAIT01,
			READY,
			REPLACE,
			WINDOW_WAIT,
		}

		/// <summary>
		/// Stages of initCoroutine, taken in this order; END stops the coroutine.
		/// </summary>
		private enum EInitStep
		{
			FIRST = 0,
			SECOND,
			THIRD,
			ADDMENU,
			READY,
			PREPARATION,
			END,
		}
	}
}
}
