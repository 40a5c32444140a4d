/*
 * Plays the result screen for newly acquired or reinforced characters. startUp reads the
 * acquisition records from temporary data, clears them there, and groups consecutive records into
 * batches that close at each record whose is_next_same is false. Each batch becomes a
 * ProductionTask in a queue. FrameTask builds one shared set of UI parts in initialize and hands
 * the same instances to every production, so it runs them strictly one after another: menuStart
 * dequeues the first, and exec starts each one and moves on when it ends. Each ProductionTask
 * walks a step machine of frame-in animations, awakening count-up, an optional coin window, board
 * display, a wait for the OK tap, and frame-out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SpriteStudio;
using App.MyPage.Network;
using Meige;

namespace App
{
	namespace MyPage
	{
		public class MenuGetChara : MenuReplaceBaseObj
		{
			public override bool IsEnd()
			{
				// The menu ends only when the frame task reaches END, which happens after its
				// production queue has drained.
				return m_FrameTask.IsEnd();
			}

			protected override string getObjName() { return ( "MenuGetChara" ) ; }

			protected override void initialize() {
				// releaseResource is handed down so the frame task can release the background and
				// each production can release its character resource during clean-up.
				m_FrameTask = addMenuTask( new FrameTask( releaseResource ) ) ;
			}

			protected override void cleanUp()
			{
				m_FrameTask.CleanUp();
				
				// Flags the home data for update, because startUp changed the possession count and
				// closeWindow may have changed the coin total in temporary data.
				getTemporaryData().SetUpdateHomeData( true );
			}

			private FrameTask m_FrameTask = null ;

			private class FrameTask : MenuTask
			{
				/// <summary>
				/// Character view that defers its blend color. Colors supplied before initialize
				/// are stored and applied once initialize runs, and forced updates are ignored
				/// until then.
				/// </summary>
				private class CharaTask : CharaBaseTask
				{
					public CharaTask( int iId ) : base( iId )
					{
						m_bInit = false ;
						// The stored default is white with zero alpha and full texture alpha, used
						// if no color arrives before initialize.
						m_InitColor = new SBlendColor() ;
						m_InitColor.color = Color.white ;
						m_InitColor.color.a = 0.0f ;
						m_InitColor.fTextureAlpha = 1.0f ;
						return ;
					}

					public void SetBlendColor( SBlendColor color )
					{
						// Before initialize the color is only remembered. After it, the previous
						// blend is reset before the new one is applied, so colors replace each
						// other rather than stack.
						if ( !m_bInit ) {
							m_InitColor = color ;
						} else {
							resetBlendColor() ;
							setBlendColor( color ) ;
						}
						return ;
					}

					public void ForceUpdate()
					{
						if ( !m_bInit ) {
							return ;
						}

						forceUpdate() ;

						return ;
					}

					protected override void initialize()
					{
						base.initialize() ;

						setPosition( Vector3.zero ) ;
						m_bInit = true ;
						// Must come after m_bInit is set, so SetBlendColor takes the apply branch
						// instead of storing the pending color again.
						SetBlendColor( m_InitColor ) ;
						forceUpdate() ;
						pause() ;
						hideUserFlagParts() ;
						return ;
					}
					
					private SBlendColor m_InitColor ;
					private bool m_bInit ;
				}

				/// <summary>
				/// Spawns copies of a template part under one container GameObject. The copies are
				/// scattered twinkles whose count the production sets from rarity.
				/// </summary>
				private class RarityEffectTask : Task
				{
					private class EffectTask : MenuPartTask
					{
						private enum EStep
						{
							WAIT = 0,
							ACTIVE,
						}

						public EffectTask() : base() { }

						/// <summary>
						/// Each copy starts paused at a random position with a random delay of 0 to
						/// 3 seconds, so the copies do not fire in unison.
						/// </summary>
						protected override void initialize() {
							m_Trans = getGameObject().transform ;
							resetPosition();
							pause();
							setLoop( false );
							m_fWaitTime = UnityEngine.Random.Range( 0.0f, 3.0f );
							m_Step = EStep.WAIT;
						}
						
						/// <summary>
						/// WAIT counts the delay down by frame time. At 60 fps, a delay of 1.2
						/// seconds lasts about 72 frames before the first play. In ACTIVE, each
						/// finished non-looping play is restarted at a new random position.
						/// </summary>
						protected override void exec() {
							const int   iAnimationId = 0;
							
							switch( m_Step )
							{
							case EStep.WAIT:
								m_fWaitTime -= Time.deltaTime;
								if ( m_fWaitTime <= 0.0f) {
									playAnimation( iAnimationId );
									m_Step = EStep.ACTIVE;
								}
								break;
								
							case EStep.ACTIVE:
								if ( !isPlaying() )
								{
									playAnimation( iAnimationId );
									resetPosition();
								}
								break;
							}
						}

						private void resetPosition()
						{
							// Picks x and y uniformly within half the base screen width and height
							// around the container's origin, with z at 0.
							m_Trans.localPosition = new Vector3( UnityEngine.Random.Range( AppSystem.Define.ScreenBaseWidth * -0.5f, AppSystem.Define.ScreenBaseWidth * 0.5f ),
							   									UnityEngine.Random.Range( AppSystem.Define.ScreenBaseHeight * -0.5f, AppSystem.Define.ScreenBaseHeight * 0.5f ),
															 	0.0f );
							return;
						}

						private Transform m_Trans = null;
						private EStep m_Step;
						private float m_fWaitTime;
					}
					
					public RarityEffectTask( MenuPartTask originalTask, int iLayer )
					{
						m_OriginalTask = originalTask;
						
						m_GameObject = new GameObject( "effect" );
						m_GameObject.layer = iLayer;
					}
					
					/// <summary>
					/// Each copy clones the template, is parented to the container, and is
					/// registered with the task system before Initialize. Calling Start twice
					/// without Clear adds to the existing copies.
					/// </summary>
					public void Start( int iNum )
					{
						for( int i = 0; i < iNum; ++i )
						{
							EffectTask	task = new EffectTask();
							task.Copy( m_OriginalTask );
							task.SetParentGameObject( m_GameObject );
							m_TaskList.Add( task );
							addTask( task );
							task.Initialize();
						}
					}
					
					/// <summary>
					/// Removes and destroys the copies in reverse order and then empties the list.
					/// With no copies it does nothing, so the production can call it before every
					/// Start.
					/// </summary>
					public void Clear()
					{
						for( int i = m_TaskList.Count - 1; i >= 0; --i )
						{
							removeTask( m_TaskList[ i ] );
							GameObject.Destroy( m_TaskList[ i ].GetGameObject() );
						}
						m_TaskList.Clear();
					}
					
					public void SetParentGameObject( GameObject parentGameObject )
					{
						m_GameObject.transform.parent		= parentGameObject.transform;
						// Offsets the container by one ObjectSpace toward negative z relative to
						// its parent, at unit scale.
						m_GameObject.transform.localPosition = new Vector3( 0, 0, SpriteStudio.Define.ObjectSpace * -1.0f );
						m_GameObject.transform.localScale	= Vector3.one;
					}

					public void CleanUp()
					{
						Clear ();
					}

					protected override void initialize() {
						m_TaskList = new List<EffectTask>();
					}
					
					private MenuPartTask    m_OriginalTask          = null;
					
					private GameObject      m_GameObject            = null;
					private List<EffectTask>	m_TaskList              = null;
				}
				
				/// <summary>
				/// Rarity icon whose override color is reapplied after the base exec on every
				/// frame. This lets the production keep the badge's color matched to the name
				/// window's part color.
				/// </summary>
				private class RarityBadgeTask : RarityIconTask
				{
					public RarityBadgeTask() : base() { }

					public void SetColor( Color color )
					{
						m_Color = color ;
						return ;
					}

					protected override void exec() {
						base.exec() ;
						
						setOverWriteColor( m_Color );
						
						return ;
					}

					private Color m_Color = Color.white ;
				}

				private class TitleTask : MenuPartTask
				{
					public TitleTask() : base(){}
				
					public void SetTextColor( Color color )
					{
						m_Color = color ;
						return ;
					}

					/// <summary>
					/// Applies the stored color to text slots 2 and 1 on every frame. The
					/// production feeds it the null task's part color, so the title fades with that
					/// animation.
					/// </summary>
					protected override void exec() {
						base.exec() ;
						
						setTextColor( 2, m_Color, 0 );
						setTextColor( 1, m_Color, 0 );
						return ;
					}

					private Color m_Color = Color.white ;
				}

				/// <summary>
				/// Presents one batch of records for one character. It borrows parts owned by
				/// FrameTask, so only one production may be live at a time.
				/// </summary>
				private class ProductionTask : Task	{
					public ProductionTask( List<GetChara> dataList,
										   MenuPartTask nullTask, MenuPartTask nameWindowTask, MenuPartTask fontTask,
							 			   CommonButtonTask buttonTask, CommonButtonTask detailButtonTask,
										   RarityBadgeTask rarityTask, RarityEffectTask rarityEffectTask,
										   
										   MenuPartTask windowTask,
										   TitleTask strengthTitleTask, MenuPartTask lvUpTask,
										   ParameterBoardTask parameterBoardTask, LvBoardTask lvBoardTask, AffectionBoardTask affectionBoardTask,

										   Action<ResourceDefine.ECategory, int> releaseFunction ) {
						m_DataList              = dataList;

						m_NullTask              = nullTask ;
						m_NameWindowTask        = nameWindowTask ;

						m_FontTask              = fontTask ;

						m_ButtonTask            = buttonTask ;
						m_DetailButtonTask      = detailButtonTask ;
						
						m_RarityTask            = rarityTask;
						m_RarityEffectTask      = rarityEffectTask;
						
						m_WindowTask            = windowTask ;

						m_StrengthTitleTask     = strengthTitleTask ;
						m_LvUpTask              = lvUpTask ;

						m_ParameterBoardTask    = parameterBoardTask ;
						m_LvBoardTask           = lvBoardTask ;

						m_AffectionBoardTask    = affectionBoardTask ;

						m_ReleaseFunction       = releaseFunction;
					}

					public bool IsReady(){ return ( m_Step == EStep.READY ) ? true : false; }
					/// <summary>
					/// Called by FrameTask once this task has left READY. It starts the opening
					/// animations and jingle and hands control to FRAME_IN_000.
					/// </summary>
					public void Start()
					{
						m_NullTask.PlayAnimation( 0 );
						m_NameWindowTask.PlayAnimation( 0 );

						m_FontTask.SetActiveGameObject( false );

						playJingle( 3, null );

						m_Step = EStep.FRAME_IN_000;
						return ;
					}

					public override bool IsEnd(){ return ( m_Step == EStep.END ) ? true : false; }

					protected override void initialize()
					{
						// Folds the batch into display values. A type-1 record sets identity and
						// the introduction and marks m_bFirst. Other records read their reinforce
						// data.
						int           iPicId = 1 ;
						string        strIntroduction = string.Empty ;

						int           iHp = 0 ;
						int           iAdditionalHp = 0 ;

						int           iAtk = 0 ;
						int           iAdditionalAtk = 0 ;

						int           iLevel = 0 ;
						int           iLevelMax = 0 ;
						int           iAdditionalLevelMax = 0 ;

						int           iNeedExp = 0 ;
						float         iExpRate = 0 ;
						int           iType = 0 ;

						int           iLove = 0 ;
						int           iAdditionalLove = 0 ;
						int           iLevelUp = 0 ;
						string        strDate = string.Empty ;
						
						m_Name = string.Empty ;
						m_iCount = 0 ;
						m_bFirst = false ;
						m_bSkill = false ;
						m_bEvent = false ;
						m_iAddCoin = 0 ;
						
						m_CurrentData = null ;

						// For reinforce records, base stats, level and love are overwritten, so
						// the last record wins. The added hp, atk and love are summed. For
						// example, add_hp values of 10 and 15 show as "(+25)". add_lv is
						// overwritten, so only the last record's value decides the green level.
						// The coin is summed, and m_iCount counts the records that gave coin.
						foreach( GetChara data in m_DataList ) {
							if ( data.type == 1 ) {
								iPicId = data.meet.pic_id ;
								m_iUniqueId = data.meet.chara_id ;
								m_Name = data.meet.name;
								m_iRarity = data.meet.rarity;
								
								m_bFirst = true ;
								strIntroduction = data.meet.introduction;
							} else {
								iPicId = data.reinforce.pic_id ;
								m_iUniqueId = data.reinforce.chara_id ;
								m_Name = data.reinforce.name ;
								m_iRarity = data.reinforce.rarity ;

								iHp = data.reinforce.hp ;
								iAdditionalHp += data.reinforce.add_hp ;

								iAtk = data.reinforce.atk ;
								iAdditionalAtk += data.reinforce.add_atk ;

								iLevel = data.reinforce.lv ;
								iLevelMax = data.reinforce.max_lv ;
								iAdditionalLevelMax = data.reinforce.add_lv ;
								iNeedExp = data.reinforce.need_exp ;
								iExpRate = data.reinforce.exp_rate ;
								iType = data.reinforce.attr_id ;

								iLove = data.reinforce.love_pt ;
								iAdditionalLove += data.reinforce.get_love_pt ;
								iLevelUp = data.reinforce.skill_lv ;
								// Reads the last entry of the condition list, so each reinforce
								// record needs a non-empty list. A length above 1 also sets
								// m_bEvent below.
								strDate = MenuBaseObj.MenuTask.getAffectionString( data.reinforce.date_event_condition_list[ data.reinforce.date_event_condition_list.Length - 1 ] ) ;

								m_iAddCoin += data.reinforce.add_garo ;
								if ( data.reinforce.add_garo > 0 )
								{
									m_iCount ++ ;
								}
								if ( data.reinforce.add_skill_lv > 0 )
								{
									m_bSkill = true ;
								}
								if ( data.reinforce.date_event_condition_list.Length > 1 )
								{
									m_bEvent = true ;
								}
								// m_CurrentData keeps the first reinforce record. COUNT_UP later
								// walks it forward through the list by index.
								if ( m_CurrentData == null ) {
									m_CurrentData = data.reinforce ;
								}
							}
						}

						// The character is created from the last record's pic_id and hung on part
						// 3 of the null task.
						m_CharaTask = addTask( new CharaTask( iPicId ) ) ;
						m_CharaTask.SetParentGameObject( m_NullTask.GetPartGameObject( 3 ), Vector3.zero ) ;

						setCharaColor() ;

						m_CharaTask.ForceUpdate() ;

						m_NameWindowTask.PlayAnimation( 0 );
						m_NameWindowTask.PauseAnimation();
						m_NameWindowTask.ForceUpdate();
						m_NameWindowTask.SetText( 4, m_Name );

						m_FontTask.PlayAnimation( 0 ) ;
						m_FontTask.PauseAnimation() ;
						m_FontTask.ForceUpdate() ;
						m_FontTask.SetActiveGameObject( false ) ;

						m_RarityTask.SetRarity((Define.ERarity)m_iRarity);
						m_RarityTask.ForceUpdate();

						// The strength title starts fully transparent. FRAME_IN_002 fades it in by
						// copying the null task's part-2 color.
						m_StrengthTitleTask.SetTextColor( new Color( 1.0f, 1.0f, 1.0f, 0.0f ) ) ;

						m_WindowTask.SetActiveGameObject( false ) ;
						m_LvUpTask.SetActiveGameObject( false ) ;

						// Runs only if the batch holds at least one reinforce record.
						if (m_CurrentData != null) {
							setTitle() ;

							// A zero gain shows as a plain "(+0)". A positive gain such as 12
							// becomes "[00FF00](+12)[-]", which colors it green.
							string    addHp = "(+" + iAdditionalHp.ToString() + ")" ;
							if ( iAdditionalHp > 0 ) {
								addHp = "[00FF00]" + addHp + "[-]" ;
							}
							string    addAtk = "(+" + iAdditionalAtk.ToString() + ")" ;
							if ( iAdditionalAtk > 0 ) {
								addAtk = "[00FF00]" + addAtk + "[-]" ;
							}
							m_ParameterBoardTask.SetData( iHp.ToString(), addHp, iAtk.ToString(), addAtk ) ;

							// When the level cap rose, the level is passed as a green-tagged
							// string; otherwise the integer overload is used. The exp rate becomes
							// a truncated percent, so 0.456 gives 45.
							if ( iAdditionalLevelMax > 0 ) {
								m_LvBoardTask.SetData( "[00FF00]" + iLevel.ToString() + "[-]", iLevelMax.ToString(), iNeedExp, (int)( iExpRate*100.0f ), iType ) ;
							} else {
								m_LvBoardTask.SetData( iLevel, iLevelMax, iNeedExp, (int)( iExpRate*100.0f ), iType ) ;
							}

							m_AffectionBoardTask.SetData( iLove, strDate ) ;

							string    addLove = "(+" + iAdditionalLove.ToString() + ")" ;
							if ( iAdditionalLove > 0 ) {
								addLove = "[00FF00]" + addLove + "[-]" ;
							}
							m_AffectionBoardTask.SetAddValue( addLove ) ;

							m_LvUpTask.SetText( 1, string.Format( getMessage( eText_Common.eText_DrivingSkill_Lv ), iLevelUp ) ) ;

							m_StrengthTitleTask.SetActiveGameObject( true ) ;

							m_ParameterBoardTask.SetActiveGameObject( true ) ;
							m_LvBoardTask.SetActiveGameObject( true ) ;
							m_AffectionBoardTask.SetActiveGameObject( true ) ;
						}

						// For a first acquisition, the introduction window replaces the boards.
						// Without reinforce data, slot 2 of the null task shows the normal-get
						// message instead of the strength title. WINDOW_FRAMEOUT later swaps back
						// to the boards.
						if ( m_bFirst ) {
							if ( m_CurrentData == null ) {
								m_NullTask.SetText( 2, getMessage( eText_MyPage.eGet_Normal ) ) ;
								m_StrengthTitleTask.SetActiveGameObject( false ) ;
							} else {
								setTitle() ;
								m_StrengthTitleTask.SetActiveGameObject( true ) ;
							}
							m_WindowTask.SetText( 1, strIntroduction );
							m_ParameterBoardTask.SetActiveGameObject( false ) ;
							m_LvBoardTask.SetActiveGameObject( false ) ;
							m_AffectionBoardTask.SetActiveGameObject( false ) ;
						}
						
						m_iIndex = 0 ;
						m_Step = EStep.READY ;
						return ;
					}

					/// <summary>
					/// The steps run in this order: READY waits for the character, FrameTask calls
					/// Start, and the frame-in steps then hand off to COUNT_UP, FRAME_IN_003/004,
					/// ACTIVE and FRAME_OUT. Each animation step re-checks IsPlaying every frame
					/// and advances only once the null task's animation has finished.
					/// </summary>
					protected override void exec()
					{
						switch( m_Step ) {
						case EStep.READY:
							if ( !m_CharaTask.IsActive() ) break ;
							m_Step = EStep.IDLE ;
							break ;

						// The character blend and badge color are refreshed every frame while
						// animation 0 plays. Afterwards the effects count is (rarity - 1) * 5:
						// rarity 3 gives 10 twinkles and rarity 1 gives none.
						case EStep.FRAME_IN_000:
							setCharaColor() ;
							m_NameWindowTask.ForceUpdate();
							m_RarityTask.SetColor(m_NameWindowTask.GetColor(5));

							if ( m_NullTask.IsPlaying() ) break ;

							m_NullTask.PlayAnimation( 1 ) ;
							m_RarityEffectTask.Clear() ;
							m_RarityEffectTask.Start( ( m_iRarity - 1 ) * 5 ) ;

							if ( m_bEvent ) {
								m_FontTask.SetActiveGameObject( true ) ;
								m_FontTask.PlayAnimation( 0 );

								playSE( 104, 1.0f, null );
							}

							m_Step = EStep.FRAME_IN_001 ;
							break ;

						case EStep.FRAME_IN_001:
							setCharaColor() ;

							if ( m_NullTask.IsPlaying() ) break ;
							
							m_NullTask.PlayAnimation( 2 ) ;
							m_Step = EStep.FRAME_IN_002 ;
							break ;

						case EStep.FRAME_IN_002:
							m_StrengthTitleTask.SetTextColor( m_NullTask.GetColor( 2 ) ) ;

							if ( m_NullTask.IsPlaying() ) break ;

							// m_iIndex is still 0 here, so a first acquisition never counts up at
							// this point. When m_bFirst is false every record is a reinforce
							// record, so m_CurrentData has been set.
							if ( !m_bFirst || m_iIndex == 1 ) {
								if ( m_CurrentData.add_awake_pt > 0 ) {
									countUpTitle() ;
								}
							}
							m_Step = EStep.COUNT_UP ;
							break ;

						// Each time the title animation finishes, the next record is loaded. If it
						// added awakening points, its count-up plays and the step repeats. For
						// example, three records each with add_awake_pt 1 count up at FRAME_IN_002
						// and at indices 1 and 2. The walk leaves at the first later record with
						// no points, or at the end of the list.
						case EStep.COUNT_UP:
							if ( m_StrengthTitleTask.IsPlaying() ) break ;
							if ( ++m_iIndex < m_DataList.Count ) {
								m_CurrentData = m_DataList[ m_iIndex ].reinforce ;
								if ( m_CurrentData.add_awake_pt > 0 ) {
									countUpTitle() ;
									m_Step = EStep.COUNT_UP ;
									return ;
								}
							}
							// With coin gained, the step becomes UPPER_LIMIT, which exec does not
							// handle, so the task idles until closeWindow runs frameInBoard.
							if ( m_iAddCoin > 0 ) {
								upeerLimit() ;
							} else {
							    frameInBoard() ;
							}
							break ;

						// Plays animation 4 with both buttons disabled. FRAME_IN_004 then enables
						// control input and enters ACTIVE once it finishes.
						case EStep.FRAME_IN_003:
							if ( m_NullTask.IsPlaying() ) break ;

							m_NullTask.PlayAnimation( 4 ) ;
						
							m_ButtonTask.Disable() ;
							m_DetailButtonTask.Disable() ;

							m_Step = EStep.FRAME_IN_004 ;
							break ;

						case EStep.FRAME_IN_004:
							if ( m_NullTask.IsPlaying() ) break ;
							
							Control.EnableButton() ;
							
							m_Step = EStep.ACTIVE ;
							break ;

						// Reached from ACTIVE when a first acquisition has further records. After
						// animation 8 it swaps the introduction window for the boards and clears
						// m_bFirst, so the next OK tap frames out. It then returns through
						// FRAME_IN_004 to re-enable input.
						case EStep.WINDOW_FRAMEOUT:
							if ( m_NullTask.IsPlaying() ) break ;

							m_NullTask.PlayAnimation( 7 );

							m_bFirst = false ;
							m_WindowTask.SetActiveGameObject( false );
							m_ParameterBoardTask.SetActiveGameObject( true );
							m_LvBoardTask.SetActiveGameObject( true );
							m_AffectionBoardTask.SetActiveGameObject( true );
							if ( m_bSkill ) {
								m_LvUpTask.SetActiveGameObject( true );
								m_LvUpTask.PlayAnimation( 0 );
							}
							m_Step = EStep.FRAME_IN_004 ;
							break ;
						
						// An OK tap either turns the introduction page into the boards or starts
						// the frame-out. A detail tap opens the character detail and stays in
						// ACTIVE.
						case EStep.ACTIVE:
							if( m_ButtonTask.IsTap() ) {
								m_ButtonTask.Reset();
								
								Control.DisableButton();

								if ( m_bFirst && m_DataList.Count > 1 ) {
									m_NullTask.PlayAnimation( 8 ) ;
									m_Step = EStep.WINDOW_FRAMEOUT ;
									return ;
								}

								m_RarityEffectTask.Clear();
								
								m_NullTask.PlayAnimation( 5 ) ;
								m_NameWindowTask.PlayAnimation( 1 ) ;
								if ( m_bSkill ) {
									m_LvUpTask.PlayAnimation( 1 ) ;
								}

								m_Step = EStep.FRAME_OUT ;

							} else if( m_DetailButtonTask.IsTap() ) {

								m_DetailButtonTask.Reset();

								Control.ShowCharaDetail( null, m_iUniqueId, m_CharaTask.GetId() ) ;
							}
							break ;

						// Colors keep following animation 5 until it ends. END then lets FrameTask
						// dequeue the next production.
						case EStep.FRAME_OUT:
							setCharaColor() ;

							m_NameWindowTask.ForceUpdate();
							m_RarityTask.SetColor(m_NameWindowTask.GetColor(5));

							m_StrengthTitleTask.SetTextColor( m_NullTask.GetColor( 2 ) ) ;

							if ( m_NullTask.IsPlaying() ) break ;
							
							m_Step = EStep.END;
							break;
						}
					}

					protected override void cleanUp() {
						// Releases this production's character resource through the callback,
						// using the character task's category and id.
						m_ReleaseFunction( m_CharaTask.GetLoadDataCategory(), m_CharaTask.GetId() ) ;
						m_CharaTask = null ;
					}

					private void setCharaColor()
					{
						m_CharaTask.SetBlendColor( m_NullTask.GetBlendColor( 3 ) ) ;
						return ;
					}

					private void setTitle()
					{
						m_NullTask.SetText( 2, "" ) ;
						m_StrengthTitleTask.SetActiveGameObject( true ) ;
						// Shows the awakening value from before this record's gain. With awake_pt
						// 3 and add_awake_pt 2 it shows "2", and countUpTitle later shows a green
						// "4".
						m_StrengthTitleTask.SetText( 2, ( m_CurrentData.awake_pt - m_CurrentData.add_awake_pt + 1 ).ToString() ) ;
						return ;
					}

					private void countUpTitle()
					{
						m_StrengthTitleTask.SetText( 2, "[00FF00]" + ( m_CurrentData.awake_pt + 1 ).ToString() + "[-]" ) ;
						m_StrengthTitleTask.PlayAnimation( 1 ) ;
						return ;
					}

					/// <summary>
					/// Fades the screen out behind a window that reports the name, the number of
					/// coin-giving records and the coin total. The coin itself is credited only
					/// when the window closes.
					/// </summary>
					private void upeerLimit()
					{
						App.Control.SetFadeData( SpriteStudio.Define.TopLayer, -2 * SpriteStudio.Define.ObjectSpace, 0.6f, false ) ;
						App.Control.FadeOut( Color.black, 0.2f ) ;
						App.MenuCommonControl.OpenWindow( getMessage( eText_MyPage.eCoin_Light_Title ), string.Format( getMessage( eText_MyPage.eCoin_Light_Mssage ), m_Name, m_iCount, m_iAddCoin ), closeWindow ) ;
						m_Step = EStep.UPPER_LIMIT ;
						return ;
					}

					private void closeWindow()
					{
						App.Control.FadeIn( Color.black, 0.2f ) ;
						// Credits the summed coin to temporary data and refreshes the coin display
						// before the boards appear.
						getTemporaryData().Coin = getTemporaryData().Coin + m_iAddCoin ;
						Control.UpdateCoin() ;
					    frameInBoard() ;
						return ;
					}
			
					/// <summary>
					/// Plays animation 3. A first acquisition shows the introduction window;
					/// otherwise a raised skill level shows the level-up part.
					/// </summary>
					private void frameInBoard()
					{
						m_NullTask.PlayAnimation( 3 ) ;
						if ( m_bFirst ) {
							m_WindowTask.SetActiveGameObject( true ) ;
						} else if( m_bSkill ) {
							m_LvUpTask.SetActiveGameObject( true ) ;
							m_LvUpTask.PlayAnimation( 0 ) ;
						}
						m_Step = EStep.FRAME_IN_003 ;
						return ;
					}

					private enum EStep
					{
						READY = 0,
						IDLE,
						FRAME_IN_000,
						FRAME_IN_001,
						FRAME_IN_002,
						COUNT_UP,
						UPPER_LIMIT,
						FRAME_IN_003,
						FRAME_IN_004,
						WINDOW_FRAMEOUT,
						ACTIVE,
						FRAME_OUT,
						END,
					};

					private List<GetChara>						m_DataList;
					
					private MenuPartTask                	m_NullTask;
					private MenuPartTask						m_NameWindowTask;
					private MenuPartTask						m_FontTask;

					private CommonButtonTask                	m_ButtonTask;
					private CommonButtonTask					m_DetailButtonTask;
					
					private RarityBadgeTask						m_RarityTask;
					private RarityEffectTask					m_RarityEffectTask;

					private MenuPartTask						m_WindowTask;
					private TitleTask							m_StrengthTitleTask;
					private MenuPartTask						m_LvUpTask;

					private ParameterBoardTask					m_ParameterBoardTask ;
					private LvBoardTask							m_LvBoardTask ;
					private AffectionBoardTask					m_AffectionBoardTask ;
					
					private Action<ResourceDefine.ECategory, int> m_ReleaseFunction ;
					private CharaTask							m_CharaTask;
					private int									m_iUniqueId;
				
					private string                          	m_Name;
					private int								    m_iCount ;
					private int                         	    m_iRarity;
				
					private int								  	m_iIndex;
					private bool						      	m_bFirst;
					private bool								m_bSkill;
					private bool								m_bEvent;
					private int									m_iAddCoin;
					private ReinforceChara						m_CurrentData;
					
				    private EStep                           	m_Step;
				}

				private enum EStep
				{
					IDLE = 0,
					READY,
					ACTIVE,
					END
				};

				private const int c_m_iBgId = 1004;
				/// <summary>
				/// new hides the base class's background field, so this background is tracked
				/// separately.
				/// </summary>
				private new BGTask m_BGTask = null;

				private Action<ResourceDefine.ECategory, int> m_ReleaseFunction = null ;
				
				private CommonButtonTask            m_ButtonTask = null;
				private CommonButtonTask	        m_DetailButtonTask = null;
				
        		private RarityEffectTask			m_RarityEffectTask = null;
				private RarityBadgeTask				m_RarityTask = null;

				private MenuPartTask				m_NullTask = null;
				private MenuPartTask				m_NameWindowTask = null;
				private MenuPartTask				m_FontTask = null;

				private ParameterBoardTask			m_ParameterBoardTask = null ;
				private LvBoardTask					m_LvBoardTask = null ;
				private AffectionBoardTask			m_AffectionBoardTask = null ;
				
				/// <summary>
				/// Holds one production per character batch, consumed by menuStart and then exec.
				/// </summary>
				private Queue<ProductionTask>       m_TaskQueue = null;
				private ProductionTask              m_Task = null;

				private EStep                       m_Step = EStep.IDLE;

				public FrameTask( Action<ResourceDefine.ECategory, int> releaseFunction ) {
					m_ReleaseFunction = releaseFunction ;
				}

				public bool IsEnd() {return ( m_Step == EStep.END ) ? true : false;}
				
				/// <summary>
				/// Releases the background, destroys any remaining rarity effects, then unloads
				/// assets.
				/// </summary>
				public void CleanUp() {
					m_ReleaseFunction( m_BGTask.GetLoadDataCategory(), m_BGTask.GetId() ) ;
					m_RarityEffectTask.CleanUp();
				unloadAssets() ;
				}
				
				/// <summary>
				/// Builds every shared part once and parents each onto a numbered part slot of
				/// content 5, which acts as the anchor for the whole screen. Buttons and the badge
				/// stay hidden until show.
				/// </summary>
				protected override void initialize()
				{
					m_BGTask = addTask( new BGTask( c_m_iBgId ) ) ;
					m_BGTask.SetParentGameObject( getGameObject() ) ;
					m_BGTask.Show( false ) ;
					
					m_NullTask = getContentTask( 5 ) ;
						
					MenuPartTask windowTask = getContentTask( 4 ) ;
					windowTask.SetParentGameObject( m_NullTask.GetPartGameObject( 5 ), Vector3.zero ) ;

					m_ButtonTask = addButtonTask( new CommonButtonTask() ) ;
					// Copies the OK button onto the null task's layer, so it renders together with
					// the parts it is parented to.
					App.MenuCommonControl.CopyOkButton( m_ButtonTask, m_NullTask.GetGameObject().layer ) ;
					m_ButtonTask.SetParentGameObject( m_NullTask.GetPartGameObject( 6 ), Vector3.zero ) ;
					addTask( m_ButtonTask ) ;
					m_ButtonTask.Initialize();
					m_ButtonTask.SetActiveGameObject(false);

					m_DetailButtonTask = addButtonTask( new CommonButtonTask() ) ;
					App.MenuCommonControl.CopyButton( m_DetailButtonTask, m_NullTask.GetGameObject().layer, ECommonButtonType.PURPLE_S ) ;
					m_DetailButtonTask.SetParentGameObject( m_NullTask.GetPartGameObject( 7 ), Vector3.zero ) ;
					addTask( m_DetailButtonTask ) ;
					m_DetailButtonTask.Initialize();
					m_DetailButtonTask.SetText( getMessage( eText_MyPage.eGet_Status ) ) ;
					m_DetailButtonTask.SetActiveGameObject(false);

					MenuPartTask windowText = getContentTask( 6 ) ;
					windowText.SetParentGameObject( m_NullTask.GetPartGameObject( 2 ) ) ;
					windowText.SetText( 1, getMessage( eText_MyPage.eGet_Tuto ) ) ;
					windowText.SetActiveGameObject(false);

					m_NameWindowTask = getContentTask( 3 );
					m_NameWindowTask.SetParentGameObject( m_NullTask.GetPartGameObject( 4 ), Vector3.zero ) ;

					m_FontTask = getContentTask( 8 ) ;
					m_FontTask.SetActiveGameObject(false);

					MenuPartTask rarityEffectWindow = getContentTask( 7 ) ;
					rarityEffectWindow.SetParentGameObject( m_NullTask.GetPartGameObject( 11 ) );

					// Content 2, created as an OriginalPartTask, is the template cloned for each
					// twinkle.
					m_RarityEffectTask = addTask( new RarityEffectTask( getContentTask( 2 ), m_NullTask.GetGameObject().layer ) ) ;
					m_RarityEffectTask.SetParentGameObject( m_NullTask.GetPartGameObject( 3 ) ) ;

					m_RarityTask = new RarityBadgeTask();
					MenuCommonControl.CopyRarityIcon( m_RarityTask, m_NameWindowTask.GetGameObject().layer );
					m_RarityTask.SetParentGameObject( m_NameWindowTask.GetPartGameObject( 5 ), Vector3.zero );

					addTask( m_RarityTask ) ;
					m_RarityTask.Initialize();
					
					m_RarityTask.SetColor( m_NameWindowTask.GetColor( 5 ) );
					m_RarityTask.SetActiveGameObject(false);

					m_ParameterBoardTask = new ParameterBoardTask() ;
					MenuCommonControl.CopyParameterBoard( m_ParameterBoardTask, m_NullTask.GetGameObject().layer ) ;
					m_ParameterBoardTask.SetParentGameObject( m_NullTask.GetPartGameObject( 10 ), Vector3.zero ) ;
					addTask( m_ParameterBoardTask ) ;
					m_ParameterBoardTask.Initialize() ;
					m_ParameterBoardTask.SetAnimationFrame( 1.0f ) ;

					m_LvBoardTask = new LvBoardTask() ;
					MenuCommonControl.CopyLvBoard( m_LvBoardTask, m_NullTask.GetGameObject().layer ) ;
					m_LvBoardTask.SetParentGameObject( m_NullTask.GetPartGameObject( 9 ), Vector3.zero ) ;
					addTask( m_LvBoardTask ) ;
					m_LvBoardTask.Initialize() ;

					m_AffectionBoardTask = new AffectionBoardTask() ;
					MenuCommonControl.CopyAffectionBoard( m_AffectionBoardTask, m_NullTask.GetGameObject().layer ) ;
					m_AffectionBoardTask.SetParentGameObject( m_NullTask.GetPartGameObject( 8 ), Vector3.zero ) ;
					addTask( m_AffectionBoardTask ) ;
					m_AffectionBoardTask.Initialize() ;

					m_TaskQueue = new Queue<ProductionTask>();
				}

				/// <summary>
				/// Takes the acquisition records and clears them in temporary data, so they are
				/// consumed once. For example, records A (is_next_same true), A (false), B (false)
				/// give two productions, [A, A] and [B]. Each type-1 record also increments the
				/// possession count.
				/// </summary>
				protected override void startUp() {
					
					GetChara[]                  chara = getTemporaryData().GetAcquisitionChara();
					
					getTemporaryData().SetAcquisitionChara(null);
					
					m_TaskQueue.Clear();

					int length = chara.Length;

					List<GetChara>		dataList = null ;
					MenuPartTask	getTask = getContentTask( 4 ) ;
					// The cast holds because createContentTask returns a TitleTask for index 6.
					// These are the same part instances configured in initialize.
					TitleTask		titleTask = (TitleTask)getContentTask( 6 ) ;
					MenuPartTask	lvUpTask = getContentTask( 7 ) ;

					//１キャラ毎ごとに分けていく
					for ( int i = 0 ; i < length ; i++ ) {
						if ( dataList == null ) {
							dataList = new List<GetChara>() ;
						}
						dataList.Add( chara[ i ] ) ;

						if ( !chara[ i ].is_next_same ) {
							m_TaskQueue.Enqueue(new ProductionTask( dataList, m_NullTask, m_NameWindowTask, m_FontTask,
							                                        m_ButtonTask,
										 							m_DetailButtonTask,
									 								m_RarityTask,
						                                        	m_RarityEffectTask, 

																	getTask, titleTask, lvUpTask,

																	m_ParameterBoardTask, m_LvBoardTask, m_AffectionBoardTask,

									 								m_ReleaseFunction
								                                     ) );
							dataList = null ;
						}

						if ( chara[ i ].type == 1 ) {
							getTemporaryData().PossesionChara ++ ;
						}
					}

					m_Step = EStep.IDLE ;
					return ;
				}

				/// <summary>
				/// READY returns while the production is still in its own READY step, that is,
				/// until its character is active. It then calls Start exactly once. ACTIVE replaces
				/// a finished production with the next queued one or ends the frame task.
				/// </summary>
				protected override void exec()
				{
					switch (m_Step) {
					case EStep.READY:
						if (m_Task.IsReady()) {return;}

						m_Task.Start();
						
						m_Step = EStep.ACTIVE;
						break;
						
					case EStep.ACTIVE:
						if (m_Task.IsEnd()) {
							
							m_Task = null;
							if (m_TaskQueue.Count > 0) {
								m_Task = m_TaskQueue.Dequeue();
								
								addTask(m_Task);
								
								m_Step = EStep.READY;
							} else {
								m_Step = EStep.END;
							}
						}
						break;
					}
				}
				
				protected override int getLoadDataIndex(){return 15;}

				/// <summary>
				/// Indices 1 and 2 become OriginalPartTask and 6 becomes TitleTask; every other
				/// index uses the base factory.
				/// </summary>
				protected override ContentTask createContentTask(int iAnimationIndex) {
					switch( iAnimationIndex )
					{
                    case 1:
                    case 2:
                        return new OriginalPartTask();

                    case 6:
                        return new TitleTask();

					case 3:
					case 5:
					default:
						break ;
					}
					return base.createContentTask(iAnimationIndex);
				}

				protected override void show( bool bFlag )
				{
					m_ButtonTask.SetActiveGameObject( bFlag ) ;
					m_DetailButtonTask.SetActiveGameObject( bFlag ) ;
					m_BGTask.Show( bFlag );
					m_RarityTask.SetActiveGameObject( bFlag ) ;
				}

				/// <summary>
				/// Needs startUp to have queued at least one production, because Queue.Dequeue
				/// throws on an empty queue.
				/// </summary>
				protected override void menuStart()
				{
					m_Task = m_TaskQueue.Dequeue() ;
					addTask( m_Task ) ;
					
					m_Step = EStep.READY ;
					return ;
				}
			}
		}
	}
}
