/*
 * Runs the character evolution screen as a per-frame step machine, with wipes covering each screen
 * change. The outer task hands control to DetailTask, which pages through candidate evolved
 * characters, checks their requirements and asks for confirmation. Once confirmed, the outer task
 * sends a communication request, stores the returned coin and home-character values, refreshes the
 * character list and only then adds and runs EffectTask. Both levels share progress through their
 * own m_Step fields and callbacks. m_TransitonFunction is chosen in DETAIL and called only after
 * the covering wipe ends, and evolutionStart, updateSuccess and evolutionEnd must run in that
 * order.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using App.MyPage.Network.Chara;

namespace App.MyPage {
	public partial class MenuChara {
		private partial class Evolution : MenuCharaBase {
			private partial class FrameTask : BaseTask {
//定数
				private const int LoadDataCharaIndex = 19;

//メソッド
				protected override void exec() {
					// Each case mostly waits for a wipe or a child task and then advances m_Step
					// once. Steps with no case here, such as WAIT and EVOLUTION, leave this method
					// idle until a callback changes m_Step.
					switch( m_Step ) {
						case EStep.ACTIVE:
							if( m_BackButtonTask.IsTap() ) {
								m_Step = EStep.BACK;
							}
							break;

						case EStep.DETAIL_WIPE_OUT:
							// While the wipe is still playing the case breaks and is retried next
							// frame; this polling pattern repeats in every wipe step below.
							if( m_IsPlayWipe() ) {
								break;
							}
							// The screen is fully covered at this point, so the common frame is
							// taken out and the detail view swapped in before the wipe opens
							// again.
							Control.CommonFrameScreenOut();
							m_WipeIn();
							m_DetailTask.Active();
							m_NullTask.SetActiveGameObject( false );

							m_Step = EStep.DETAIL_WIPE_IN;
							break;

						case EStep.DETAIL_WIPE_IN:
							if( m_IsPlayWipe() ) {
								break;
							}
							m_DisableWipe();

							m_Step = EStep.DETAIL;
							break;

						case EStep.DETAIL:
							// Evolution is tested before close. The chosen continuation is stored
							// and not called yet, so it runs only after the wipe-out finishes in
							// DETAIL_END_WIPE_OUT.
							if( m_DetailTask.IsEvolution() ) {
								m_TransitonFunction = transitionEvolution;
								m_WipeOut();
								m_Step = EStep.DETAIL_END_WIPE_OUT;
							} else if( m_DetailTask.IsClose() ) {
								m_TransitonFunction = transitionActive;
								m_WipeOut();
								m_Step = EStep.DETAIL_END_WIPE_OUT;
							}
							break;

						case EStep.DETAIL_END_WIPE_OUT:
							if( m_IsPlayWipe() ) {
								break;
							}
							// This case sets no step itself; the stored continuation does, either
							// WIPE_IN through transitionActive or WAIT through
							// transitionEvolution.
							m_DetailTask.Idle();
							m_TransitonFunction();
							break;

						case EStep.WIPE_IN:
							if( m_IsPlayWipe() ) {
								break;
							}
							m_DisableWipe();
							Control.EnableButton();
							// Releases each candidate's loaded resources and empties the detail
							// list, so the next Active builds a fresh page list.
							m_DetailTask.CleanUp( m_ReleaseFunction );

							m_Step = EStep.ACTIVE;
							break;

						case EStep.EVOLUTION_WAIT:
							// Breaks while IsReady() returns true and moves on only once it
							// returns false.
							if( m_EffectTask.IsReady() ) {
								break;
							}
							m_WipeIn();

							m_Step = EStep.EVOLUTION_WIPE_IN;
							break;

						case EStep.EVOLUTION_WIPE_IN:
							if( m_IsPlayWipe() ) {
								break;
							}
							m_DisableWipe();
							// StartUp runs only after the wipe-in ends, so the effect begins on an
							// uncovered screen.
							m_EffectTask.StartUp();

							m_Step = EStep.EVOLUTION;
							break;
					}
				}
				protected override int getLoadDataIndex() {
					return LoadDataCharaIndex;
				}
				/// <summary>
				/// Chooses the content task for each animation slot. Slot 0 is also kept in
				/// m_NullTask for later show and hide calls, slots 10 and 11 get page-change
				/// buttons, slots 7 to 9 get plain original parts and every other slot falls back
				/// to the base class.
				/// </summary>
				protected override SpriteStudio.CombineTask.ContentTask createContentTask(int iAnimationIndex) {
					switch( iAnimationIndex ) {
						case 0 :
							m_NullTask = new NullTask();
							return m_NullTask;

						case 6 :
							return new BgNullTask();

						case 10 :
						case 11 :
							return new ChangeButtonTask();

						case 7 :
						case 8 :
						case 9 :
							return new MenuObj.MenuBaseTask.OriginalPartTask();

						default :
							return base.createContentTask( iAnimationIndex );
					}
				}
				protected override void frameIn() {
					getContentTask( 0 ).PlayAnimation( ( int )EAnimationIndex.FRAME_IN );
				}
				protected override void frameOut() {
					getContentTask( 0 ).PlayAnimation( ( int )EAnimationIndex.FRAME_OUT );
				}
				/// <summary>
				/// Runs after the detail view has closed. It reverses the swap made in
				/// DETAIL_WIPE_OUT, and the WIPE_IN step then re-enables input and cleans up.
				/// </summary>
				private void transitionActive() {
					Control.CommonFrameScreenIn();

					m_WipeIn();
					m_NullTask.SetActiveGameObject( true );
					
					m_Step = EStep.WIPE_IN;
				}
				private void transitionEvolution() {
					// Sends the base character's chara_id and pic_id with the chara_id of the page
					// shown at this moment. evolutionStart is the reply callback.
					Control.RequestCommunication( new Communication( m_DetailTask.GetUniqueId(), m_DetailTask.GetCharaId(), m_DetailTask.GetEvolutionCharaId(), evolutionStart ) );

					// WAIT has no case in exec, so the screen holds still until evolutionStart
					// runs.
					m_Step = EStep.WAIT;
				}
				/// <summary>
				/// Creates the effect task without adding it yet, stores the returned coin amount
				/// and, when m_bChangeHomeChara is set, the home animation. It then continues in
				/// updateSuccess once the character list refresh completes.
				/// </summary>
				private void evolutionStart( int iCharaId, SEvolutionExec data ) {
					m_EffectTask = new EffectTask( iCharaId, data.get_chara, evolutionEnd );

					// 所有ガロ更新
					MenuBaseObj.getTemporaryData().Coin						= data.garo;
					App.MyPage.Control.UpdateCoin();

					// ホームキャラ変更
					if( m_bChangeHomeChara ) {
						MenuBaseObj.getTemporaryData().HomeCharaAnimation	= data.home_status;
					}

					Control.UpdateCharaList( updateSuccess );
				}
				private void updateSuccess() {
					// チャラ情報更新
					if( m_bChangeHomeChara ) {
						m_bChangeHomeChara									= false;
						// The flag is cleared before the home character is replaced, so a later
						// evolution does not change it again unless the flag is set anew.
						MenuBaseObj.getTemporaryData().HomeChara			 = m_DetailTask.GetEvolutionCharaId();
					}

					getContentTask( 0 ).SetText( ( int )EContentTaskTextIndex.NUM_CHARA, getNumCharaStr() );

					// 所有数は消すキャラを考慮しない
					m_iTmpPossesionChara									= MenuBaseObj.getTemporaryData().PossesionChara; // 消す前に所持枚数を退避させておく（見える演出のため）

					// エフェクト開始
					m_EffectTask											= addTask( m_EffectTask );
					// Parents the effect under this frame's object, so it shows inside this
					// screen.
					m_EffectTask.SetParentGameObject( getGameObject() );

					// ステップ進める
					m_Step													= EStep.EVOLUTION_WAIT;
				}
				private void evolutionEnd() {
					MenuBaseObj.getTemporaryData().PossesionChara				= m_iTmpPossesionChara; // 消す前の状態を確実に保持しておくため本当の現在数で上書き(消すキャラを加味しない）エフェクト中に例外が起きても確実に保持する

					// Mirrors transitionActive without a wipe. Both detail and effect resources
					// are released, and the step returns straight to ACTIVE.
					Control.CommonFrameScreenIn();
					m_NullTask.SetActiveGameObject( true );
					m_DetailTask.CleanUp( m_ReleaseFunction );
					m_EffectTask.CleanUp( m_ReleaseFunction );
					
					m_Step = EStep.ACTIVE;
				}
//内部クラス
				private class NullTask : MenuObj.MenuBaseTask.MenuPartTask {
					public NullTask() : base() {}
					/// <summary>
					/// Refreshes the base part and then forces the CHARA and CHARA_NUM text parts
					/// with the value 0.
					/// </summary>
					public void ForceUpdate() {
						base.ForceUpdate();
						textForceUpdate( ( int )EOriginalPartNumber.CHARA, 0 );
						textForceUpdate( ( int )EOriginalPartNumber.CHARA_NUM, 0 );
					}
				}
				/// <summary>
				/// Page arrow button. Its idle animation loops until pressed, then looping is
				/// switched off. Reset, startUp and enable all restart the loop, and disable pauses
				/// it.
				/// </summary>
				private class ChangeButtonTask : MenuObj.MenuBaseTask.ButtonBaseTask {
					public ChangeButtonTask() : base() {}
//定数
					private const int AnimationPushIndex = 0;
					private const int AnimationLoopIndex = 1;

					private const int PartNoButtonImage = 0;
//メソッド
					protected override void press() {
						setLoop( false );
					}
					protected override int getPushAnimation() {
						return AnimationPushIndex;
					}
					protected override int getButtonPartNo() {
						return PartNoButtonImage;
					}
					protected override void startUp() {
						reset();
					}
					protected override void reset() {
						playAnimation( AnimationLoopIndex );
						setLoop(true);
					}
					protected override void enable() {
						reset();
					}
					protected override void disable() {
						pause();
					}
				}
				/// <summary>
				/// Holds the detail page's picture and text parts. IsContainsFlickPoint tests
				/// whether the current push position lies inside the IMAGE_FLICK part, so swipes
				/// elsewhere on screen do not change the page.
				/// </summary>
				private class BgNullTask : MenuObj.MenuBaseTask.MenuPartTask {
					public BgNullTask() : base() {}
//他メソッドからの検索メソッド
					public bool IsContainsFlickPoint() {
						return isContainsPoint( ( int )EOriginalPartNumber.IMAGE_FLICK, getPushLocalPosition() );
					}
				}
				private partial class DetailTask : Task {
//定数
					private const float c_m_fBoardMoveTime = 0.2f;
					/// <summary>
					/// A stored value of 0 under this key makes Active queue the tutorial.
					/// TUTORIAL_WAIT writes 1 before opening it, so it shows once.
					/// </summary>
					private const string c_m_PrefsKey = "TutorialCharaEvolution";
//タスク
					private GameObject m_GameObject;

					private MenuObj.MenuBaseTask.MenuPartTask m_AreaCoin;
					private MenuObj.MenuBaseTask.MenuPartTask m_AreaAffection;
					private MenuObj.MenuBaseTask.MenuPartTask m_AreaMemory;
					private MenuObj.MenuBaseTask.MenuPartTask m_AreaStar;

					private MenuObj.MenuBaseTask.MenuPartTask m_Bg;
					private BgNullTask m_BgInfo;
					private DecisionButtonTask m_Button;
					private BackButtonTask m_BackButton;
					private ChangeButtonTask m_ButtonL;
					private ChangeButtonTask m_ButtonR;

					private MenuObj.MenuBaseTask.MenuPartTask m_Achievement;
					private MenuObj.MenuBaseTask.MenuPartTask m_Memory;
					private MenuObj.MenuBaseTask.MenuPartTask m_Ggauge;
					private MenuBaseObj.MenuTask.SkillBoardTask m_SkillBoard;
					private MenuBaseObj.MenuTask.PresentationCharaBoardTask m_PresentaionBoard;
					private MenuBaseObj.MenuTask.RarityIconTask m_RarityIcon;

					//いろいろ
					private float m_fBoardMove;
					/// <summary>
					/// True while the skill board is at, or sliding toward, its open position.
					/// </summary>
					private bool m_bBoardMove;
					private float m_fMoveTime;
					/// <summary>
					/// Slide speed in units per second, signed by direction.
					/// </summary>
					private float m_fAdd;

					private CategoryAffectionTask	m_AffectionTask;
					private CategoryStardustTask	m_StardustTask;
					private CategoryMemoryTask		m_MemoryTask;
					private CategoryCoinTask		m_CoinTask;

					/// <summary>
					/// One CharaTask per evolution candidate, in evo_chara_list order, so a page
					/// index selects the same entry in both lists.
					/// </summary>
					private List<CharaTask> m_CharaTaskList;
//その他
					private int m_iCurrentPage = 0;
					/// <summary>
					/// Page whose picture fades out while FRAME_OUT plays.
					/// </summary>
					private int m_iOldPage = 0;
					/// <summary>
					/// Set to true by nextPage and false by prevPage. It picks the L or R page
					/// animations.
					/// </summary>
					private bool m_bLeaveL = false;
					private CharaEvolutionInfo m_Data;
//ステップ
					private EStep m_Step;
//メソッド
					public DetailTask( GameObject parentGameObject, MenuBaseTask.MenuPartTask areaCoin, MenuBaseTask.MenuPartTask areaAffection, MenuBaseTask.MenuPartTask areaMemory, MenuBaseTask.MenuPartTask areaStar, MenuBaseTask.MenuPartTask bg, BgNullTask bgInfo, DecisionButtonTask button, BackButtonTask originalBackButton, ChangeButtonTask buttonL, ChangeButtonTask buttonR, MenuBaseTask.MenuPartTask achievement, MenuBaseTask.MenuPartTask memory, MenuBaseTask.MenuPartTask gauge ) {
						// Creates an empty "Detail" container under the parent. The given parts
						// are only stored here and are re-parented in initialize. The back button
						// is a new BackButtonTask copied from the given one on that one's layer,
						// rather than the shared instance.
						m_GameObject									= new GameObject( "Detail" );
						m_GameObject.transform.parent							 = parentGameObject.transform;
						m_GameObject.transform.localPosition					 = Vector3.zero;
						m_GameObject.transform.localScale						 = Vector3.one;

						m_AreaCoin												 = areaCoin;
						m_AreaAffection											 = areaAffection;
						m_AreaMemory											 = areaMemory;
						m_AreaStar												 = areaStar;

						m_Bg													 = bg;
						m_BgInfo												 = bgInfo;
						m_Button												 = button;
						m_BackButton											 = new BackButtonTask();
						m_BackButton.Copy( originalBackButton, originalBackButton.GetGameObject().layer );
						m_ButtonL												 = buttonL;
						m_ButtonR												 = buttonR;

						m_Achievement											 = achievement;
						m_Memory												 = memory;
						m_Ggauge												 = gauge;
					}

					// 外部からのデータアクセス
					public void SetData( CharaEvolutionInfo data ) {
						m_Data													 = data;
					}
					public int GetUniqueId() {
						return m_Data.base_chara.chara_id;
					}
					public int GetCharaId() {
						return m_Data.base_chara.pic_id;
					}
					public int GetEvolutionCharaId() {
						// Reads the current page, so the result depends on which page is shown
						// when transitionEvolution or updateSuccess calls it.
						return m_Data.evo_chara_list[ m_iCurrentPage ].chara_id;
					}

					/// <summary>
					/// Each call appends one CharaTask per candidate, so CleanUp must empty the
					/// list between activations or pages would repeat. The view always opens on
					/// page 0, and with one candidate or none the arrows and page text are hidden.
					/// </summary>
					public void Active() {
						WakeUp();
						m_GameObject.SetActive( true );

						m_Button.Reset();
						m_BackButton.Reset();

						m_BgInfo.PlayAnimation( ( int )AnimationIndex.ObjectBase.FRAME_IN );

						foreach( EvoChara data in m_Data.evo_chara_list ) {
							CharaTask chara							 = addTask( new CharaTask( data ) );
							chara.SetParentGameObject( m_BgInfo.GetPartGameObject( ( int )EOriginalPartNumber.PICTURE ), Vector3.zero );

							m_CharaTaskList.Add( chara );
						}
						m_iCurrentPage = 0;
						// The loop body runs exactly once.
						do {
							int Count									 = m_CharaTaskList.Count;
							if( Count <= 1  ) {
								m_ButtonL.SetActiveGameObject( false );
								m_ButtonR.SetActiveGameObject( false );
								m_BgInfo.SetText( ( int )EOriginalPartNumber.PAGE, string.Empty );
							} else {
								m_ButtonL.SetActiveGameObject( true );
								m_ButtonR.SetActiveGameObject( true );
								setPageNo();
							}

							setCharaData();

							m_SkillBoard.SetPosition( Vector3.zero );
							m_bBoardMove								 = false;

							m_Step										 = EStep.ACTIVE;

							//チュートリアル表示するかどうか
							if( App.Control.GetPrefs( c_m_PrefsKey, 0 ) == 0 ){
								m_Step									 = EStep.TUTORIAL_WAIT;
							}

						} while( false );
					}
					/// <summary>
					/// Hides and sleeps the view. The IDLE step makes IsEvolution and IsClose
					/// false, so the outer task stops reacting to the old result.
					/// </summary>
					public void Idle() {
						Sleep();
						m_GameObject.SetActive( false );

						m_Step = EStep.IDLE;
					}
					public bool IsEvolution() {
						return m_Step == EStep.EVOLUTION;
					}
					public bool IsClose() {
						return m_Step == EStep.CLOSE;
					}
					public int GetCurrentPage() {
						return m_iCurrentPage;
					}
					/// <summary>
					/// Each page's resource is released by its category and id before its task is
					/// removed.
					/// </summary>
					public void CleanUp( Action<ResourceDefine.ECategory, int> releaseFunction ) {
						foreach( var task in m_CharaTaskList ) {
							releaseFunction( task.GetLoadDataCategory(), task.GetId() );
							removeTask( task );
						}
						m_CharaTaskList.Clear();
					}

					/// <summary>
					/// Re-parents every shared part under the container and builds private copies
					/// of the skill, presentation and rarity boards on the page's layer. It also
					/// creates the four requirement tasks and ends in Idle, so the view starts
					/// hidden.
					/// </summary>
					protected override void initialize() {
						m_AreaCoin.SetParentGameObject( m_GameObject );
						m_AreaAffection.SetParentGameObject( m_GameObject );
						m_AreaMemory.SetParentGameObject( m_GameObject );
						m_AreaStar.SetParentGameObject( m_GameObject );

						m_Bg.SetParentGameObject( m_GameObject );
						m_BgInfo.SetParentGameObject( m_GameObject );
						m_Achievement.SetParentGameObject( m_GameObject );
						m_Memory.SetParentGameObject( m_GameObject );
						m_Ggauge.SetParentGameObject( m_GameObject );

						m_AreaCoin.SetText( ( int )EOriginalPartNumber.MESSAGE, getMessage( ( int )EMessageIndex.COMMON_GLOW ) );
						m_Button.SetParentGameObject( m_BgInfo.GetPartGameObject( ( int )EOriginalPartNumber.BUTTON ), Vector3.zero );
						m_BackButton.SetParentGameObject( m_BgInfo.GetPartGameObject( ( int )EOriginalPartNumber.BUTTON_BACK ), Vector3.zero );
						addTask( m_BackButton );
						m_BackButton.Initialize();
						m_ButtonL.SetParentGameObject( m_BgInfo.GetPartGameObject( ( int )EOriginalPartNumber.BUTTON_PAGE_LEFT ), Vector3.zero );
						m_ButtonR.SetParentGameObject( m_BgInfo.GetPartGameObject( ( int )EOriginalPartNumber.BUTTON_PAGE_RIGHT ), Vector3.zero );

						int iLayer									 = m_BgInfo.GetGameObject().layer;
						GameObject skillObject						 = m_BgInfo.GetPartGameObject( ( int )EOriginalPartNumber.SKILL );

						m_SkillBoard								 = new MenuTask.SkillBoardTask();
						MenuCommonControl.CopySkillBoard( m_SkillBoard, iLayer );
						m_SkillBoard.SetParentGameObject( skillObject, Vector3.zero );
						addTask( m_SkillBoard );
						m_SkillBoard.Initialize();

						// For example, a BOARD_MOVE part at x 300 and a SKILL part at x 100 give a
						// slide distance of 200.
						m_fBoardMove = m_BgInfo.GetPartGameObject( ( int )EOriginalPartNumber.BOARD_MOVE ).transform.localPosition.x - skillObject.transform.localPosition.x;
						m_bBoardMove = false;

						m_PresentaionBoard							 = new MenuTask.PresentationCharaBoardTask();
						MenuCommonControl.CopyPresentationCharaBoard( m_PresentaionBoard, iLayer );
						m_PresentaionBoard.SetParentGameObject( m_BgInfo.GetPartGameObject( ( int )EOriginalPartNumber.BOARD ), Vector3.zero );
						addTask( m_PresentaionBoard );
						m_PresentaionBoard.Initialize();

						m_RarityIcon								 = new MenuTask.RarityIconTask();
						MenuCommonControl.CopyRarityIcon( m_RarityIcon, iLayer );
						m_RarityIcon.SetParentGameObject( m_BgInfo.GetPartGameObject( ( int )EOriginalPartNumber.RARITY ), Vector3.zero );
						addTask( m_RarityIcon );
						m_RarityIcon.Initialize();

						m_AffectionTask = addTask( new CategoryAffectionTask( m_AreaAffection, m_Achievement, m_Ggauge ) );
						m_StardustTask = addTask( new CategoryStardustTask( m_AreaStar, m_Achievement, m_Ggauge ) );
						m_MemoryTask = addTask( new CategoryMemoryTask( m_AreaMemory, m_Achievement, m_Memory ) );
						m_CoinTask = addTask( new CategoryCoinTask( m_AreaCoin, m_Achievement ) );

						m_CharaTaskList								 = new List<CharaTask>();

						Idle();
					}
					/// <summary>
					/// In ACTIVE, input is checked in a fixed priority order: back, decide, skill
					/// board, then paging. Paging is checked only when there is more than one
					/// candidate.
					/// </summary>
					protected override void exec() {
						switch( m_Step ) {
							case EStep.ACTIVE:
								if( m_BackButton.IsTap() ) {
									disableButton();
									m_Step					 = EStep.CLOSE;
								} else if( m_Button.IsTap() ) {
									confirm();
								} else if( m_SkillBoard.IsTapBoundingBox() ) {
									playSE( ( int )ESeIndex.DECIDE, 1f, null );
									m_bBoardMove			 = ( m_bBoardMove == false ) ? true : false;
									// With a distance of 200 and a duration of 0.2 the speed is
									// 1000 units per second, negative when the board slides back
									// to 0.
									m_fAdd					 = m_fBoardMove / c_m_fBoardMoveTime * ( ( m_bBoardMove == false ) ? -1 : 1 );
									m_fMoveTime				 = c_m_fBoardMoveTime;
									m_Step					 = EStep.MOVE;
								} else if( m_CharaTaskList.Count > 1 ) {
									if( m_ButtonL.IsTap() ) {
										m_ButtonL.Reset();
										prevPage();
									} else if( isFlick( EInputKey.FLICK_RIGHT ) || isFlick( EInputKey.SWIPE_RIGHT ) ) {
										playSE( ( int )ESeIndex.DECIDE, 1f, null );
										prevPage();
									} else if( m_ButtonR.IsTap() ) {
										m_ButtonR.Reset();
										nextPage();
									} else if( isFlick( EInputKey.FLICK_LEFT ) || isFlick( EInputKey.SWIPE_LEFT ) ) {
										playSE( ( int )ESeIndex.DECIDE, 1f, null );
										nextPage();
									}
								}
								break;

							case EStep.MOVE:
								m_fMoveTime					-= Time.deltaTime;
								Vector3 localPosition			 = m_SkillBoard.GetPosition();
								// The final frame snaps to exactly 0 or m_fBoardMove, so per-frame
								// deltaTime steps cannot leave the board off its target.
								if( m_fMoveTime <= 0.0f ) {
									localPosition.x				 = ( ( m_bBoardMove == false ) ? 0.0f : m_fBoardMove );
									m_Step						 = EStep.ACTIVE;
								} else {
									localPosition.x				+= m_fAdd * Time.deltaTime;
								}
								m_SkillBoard.SetPosition( localPosition );
								break;

							case EStep.FRAME_OUT:
								if( m_BgInfo.IsPlaying() ) {
									// While the page-out animation plays, the PICTURE part's
									// current color is handed to the outgoing page's task every
									// frame.
									m_CharaTaskList[ m_iOldPage ].SetColor( m_BgInfo.GetColor( ( int )EOriginalPartNumber.PICTURE ) );
								} else {
									m_BgInfo.ForceUpdate();
									m_CharaTaskList[ m_iOldPage ].SetColor( m_BgInfo.GetColor( ( int )EOriginalPartNumber.PICTURE ) );
									// The page data is swapped only after the out animation ends,
									// and the in animation then starts from the new page.
									setPage();
									frameIn();
								}
								break;

							case EStep.FRAME_IN:
								if( m_BgInfo.IsPlaying() ) {
									m_CharaTaskList[ m_iCurrentPage ].SetColor( m_BgInfo.GetColor( ( int )EOriginalPartNumber.PICTURE ) );
								} else {
									m_BgInfo.ForceUpdate();
									m_CharaTaskList[ m_iCurrentPage ].SetColor( m_BgInfo.GetColor( ( int )EOriginalPartNumber.PICTURE ) );
									m_Step					 = EStep.ACTIVE;
								}
								break;

							// The tutorial waits until the page frame-in animation and any wipe
							// have finished.
							case EStep.TUTORIAL_WAIT:
								if( m_BgInfo.IsPlaying() ) {
									break;
								}
								if( isPlayingWipe() ) {
									break;
								}

								// The flag is written before the windows open, so the tutorial is
								// not queued again even if the view is left mid-way.
								App.Control.SetPrefs( c_m_PrefsKey, 1 );
								App.Control.SetFadeData( SpriteStudio.Define.TopLayer, -2.0f * SpriteStudio.Define.ObjectSpace, 0.6f, false );
								App.Control.FadeOut( Color.black, c_m_fBoardMoveTime );

								string title					 = getMessage( ( int )EMessageIndex.HOW_TO_TITLE );
								string Message					 = getMessage( ( int )EMessageIndex.EVOLUTION_TUTORIAL );

								// closeTutorialWindow00 opens the second page, and
								// closeTutorialWindow01 restores input and returns to ACTIVE.
								// TUTORIAL has no case in exec, so taps are ignored meanwhile.
								App.MenuCommonControl.OpenWindow( title, Message, closeTutorialWindow00 );

								Control.DisableButton();
								disableButton();

								m_Step							 = EStep.TUTORIAL;
								break;
						}
					}
					private void enableButton() {
						m_Button.Enable();
						m_BackButton.Enable();
					}
					private void disableButton() {
						m_Button.Disable();
						m_BackButton.Disable();
					}
					/// <summary>
					/// Shows only the current page's character object and takes that page's data.
					/// It then fills the name, stats, skill, rarity and each requirement panel,
					/// pairing the base character's owned values with the candidate's required
					/// ones.
					/// </summary>
					private void setCharaData() {
						int Count				 = m_CharaTaskList.Count;
						EvoChara evoChara		 = null;
						for( int i = 0; i < Count; i++ ) {
							if( i == m_iCurrentPage ) {
								evoChara = m_CharaTaskList[ i ].GetData();
								m_CharaTaskList[ i ].SetActiveGameObject( true );
							} else {
								m_CharaTaskList[ i ].SetActiveGameObject( false );
							}
						}

						m_BgInfo.SetText( ( int )EOriginalPartNumber.TEXT_CHARA, getDBMessage( ( int )EDatabaseMessageTable.CHARA_NAME, evoChara.chara_id ) );
						m_PresentaionBoard.SetData( 1, evoChara.init_hp, evoChara.init_atk, evoChara.attr_id );
						MenuTask.setSkillBoard( m_SkillBoard, evoChara.skill );
						m_RarityIcon.SetRarity( ( Define.ERarity )evoChara.rarity );
						m_AffectionTask.SetData( m_Data.base_chara.love_pt,						evoChara.evo_love_pt );
						m_StardustTask.SetData( m_Data.base_chara.star_1, evoChara.evo_star_1,
						                        m_Data.base_chara.star_2, evoChara.evo_star_2,
						                        m_Data.base_chara.star_3, evoChara.evo_star_3,
						                        m_Data.base_chara.star_4, evoChara.evo_star_4 );
						m_MemoryTask.SetData( evoChara.key_memory );
						m_CoinTask.SetData( evoChara.evo_garo, m_Data.garo );
					}
					private void setPageNo() {
						// For example, the second of three pages shows "2/3".
						m_BgInfo.SetText( ( int )EOriginalPartNumber.PAGE, ( m_iCurrentPage + 1 ).ToString() + "/" + m_CharaTaskList.Count.ToString() );
					}
					private void setPage() {
						setCharaData();
						setPageNo();
					}
					private void prevPage() {
						m_iOldPage											 = m_iCurrentPage;
						// Wraps at the start: from page 0 of 3 the index moves to 2.
						if( --m_iCurrentPage < 0 ) {
							m_iCurrentPage									 = m_CharaTaskList.Count - 1;
						}

						m_bBoardMove										 = false;
						// The skill board is put back at rest, so every page opens with it closed.
						m_SkillBoard.SetPosition( Vector3.zero );

						m_bLeaveL											 = false;

						frameOut();
					}
					private void nextPage() {
						m_iOldPage											 = m_iCurrentPage;
						// Wraps at the end: from page 2 of 3 the index moves to 0.
						if( ++m_iCurrentPage >= m_CharaTaskList.Count ) {
							m_iCurrentPage									 = 0;
						}

						m_bBoardMove										 = false;
						m_SkillBoard.SetPosition( Vector3.zero );

						m_bLeaveL											 = true;

						frameOut();
					}
					private bool isFlick( EInputKey key ) {
						if( m_BgInfo.IsContainsFlickPoint() && isPushKey( key ) ) {
							return true;
						}
						return false;
					}

					private void frameIn() {
						m_BgInfo.PlayAnimation( ( ( m_bLeaveL == false )?( int )EAnimationIndex.PAGE_R_FRAME_IN:( int )EAnimationIndex.PAGE_L_FRAME_IN ) );
						m_Step												 = EStep.FRAME_IN;
					}
					private void frameOut() {
						m_BgInfo.PlayAnimation( ( ( m_bLeaveL == false )?( int )EAnimationIndex.PAGE_R_FRAME_OUT:( int )EAnimationIndex.PAGE_L_FRAME_OUT ) );
						m_Step												 = EStep.FRAME_OUT;
					}
					/// <summary>
					/// The screen is faded and both buttons disabled before any window opens.
					/// CONFIRM has no case in exec, so input waits for the window callback. The
					/// checks run in order: unmet requirements, then is_same_party, and only a
					/// candidate passing both gets the select window.
					/// </summary>
					private void confirm() {
						App.Control.SetFadeData( SpriteStudio.Define.TopLayer, -2.0f * SpriteStudio.Define.ObjectSpace, 0.6f, false );
						App.Control.FadeOut( Color.black, c_m_fBoardMoveTime );
						disableButton();

						m_Step																 = EStep.CONFIRM;

						string title														 = string.Empty;
						string Message														 = string.Empty;

						if( isPossible() == false ) {
							title															 = getMessage( ( int )EMessageIndex.EVOLUTION_CANNOT_MATERIAL_OVER_TITLE );
							Message															 = getMessage( ( int )EMessageIndex.EVOLUTION_CANNOT_MATERIAL_OVER );

							App.MenuCommonControl.OpenWindow( title, Message, closeWindow );
							return;
						}

						if( m_Data.evo_chara_list[ m_iCurrentPage ].is_same_party == true ) {
							title															 = getMessage( ( int )EMessageIndex.EVOLUTION_CANNOT_TITLE );
							Message															 = getMessage( ( int )EMessageIndex.EVOLUTION_CANNOT );

							App.MenuCommonControl.OpenWindow( title, Message, closeWindow );
							return;
						}

						// The max-awake message takes priority over the already-owned message, and
						// the generic message names the base and evolved characters.
						if( m_Data.evo_chara_list[m_iCurrentPage].is_awake_max ) {
							title = getMessage( ( int )EMessageIndex.EVOLUTION_CONFIRM );
							Message															 = getMessage( ( int )EMessageIndex.EVOLUTION_CONFIRM_MAX );
						} else if( Control.IsContainsChara( m_Data.evo_chara_list[ m_iCurrentPage ].chara_id ) ) {
							title															 = getMessage( ( int )EMessageIndex.EVOLUTION_CONFIRM );
							Message															 = getMessage( ( int )EMessageIndex.EVOLUTION_CONFIRM_CHARA );
						} else {
							title															 = getMessage( ( int )EMessageIndex.EVOLUTION_CONFIRM );
							Message															 = string.Format( getMessage( ( int )EMessageIndex.EVOLUTION_CONFIRM_DESIGN ),
							                                                                                  getDBMessage( ( int )EDatabaseMessageTable.CHARA_NAME, m_Data.base_chara.chara_id ),
							                                                                                  getDBMessage( ( int )EDatabaseMessageTable.CHARA_NAME, m_Data.evo_chara_list[ m_iCurrentPage ].chara_id )
							                                                                                );
						}
						App.MenuCommonControl.OpenSelectWindow( title, Message, closeSelectWindow );
					}
					private void closeWindow() {
						enableButton();
						Control.EnableButton();
						App.Control.FadeIn( Color.black, c_m_fBoardMoveTime );
						m_Step																 = EStep.ACTIVE;
					}
					/// <summary>
					/// On yes the buttons stay disabled and the step becomes EVOLUTION, which the
					/// outer task reads through IsEvolution. On no, input is restored.
					/// </summary>
					private void closeSelectWindow( bool bSelect ) {
						Control.EnableButton();
						App.Control.FadeIn( Color.black, c_m_fBoardMoveTime );

						if( bSelect == true ) {
							m_Step															 = EStep.EVOLUTION;
						} else {
							enableButton();
							m_Step															 = EStep.ACTIVE;
						}
					}
					private void closeTutorialWindow00() {
						string title = getMessage(( int )EMessageIndex.HOW_TO_TITLE);
						string Message = getMessage(( int )EMessageIndex.EVOLUTION_TUTORIAL2);

						App.MenuCommonControl.OpenWindow(title, Message, closeTutorialWindow01 );
					}
					private void closeTutorialWindow01() {
						Control.EnableButton();
						enableButton();
						App.Control.FadeIn( Color.black, c_m_fBoardMoveTime );
						m_Step = EStep.ACTIVE;
					}

					// 進化条件を満たしているか調べる
					private bool isPossible() {
						if( m_Data.base_chara.love_pt < m_Data.evo_chara_list[ m_iCurrentPage ].evo_love_pt ) {
							return false;
						}

						if( m_Data.base_chara.star_1 < m_Data.evo_chara_list[ m_iCurrentPage ].evo_star_1 ) {
							return false;
						}
						if( m_Data.base_chara.star_2 < m_Data.evo_chara_list[ m_iCurrentPage ].evo_star_2 ) {
							return false;
						}
						if( m_Data.base_chara.star_3 < m_Data.evo_chara_list[ m_iCurrentPage ].evo_star_3 ) {
							return false;
						}
						if( m_Data.base_chara.star_4 < m_Data.evo_chara_list[ m_iCurrentPage ].evo_star_4 ) {
							return false;
						}

						foreach( KeyMemory memory in m_Data.evo_chara_list[ m_iCurrentPage ].key_memory ) {
							if( memory.quest_id == 0 ) {
								continue;
							}

							if( memory.status != 2 ) {
								return false;
							}
						}

						if( m_Data.garo < m_Data.evo_chara_list[ m_iCurrentPage ].evo_garo ) {
							return false;
						}

						return true;
					}
//内部クラス
					private partial class CharaTask : MenuBaseObj.CharaBaseTask {
						private EvoChara m_Data;
						private Color m_Color;

						public CharaTask( EvoChara data ) : base( data.pic_id ) {
							m_Data = data;
						}
						public EvoChara GetData() {
							return m_Data;
						}
						public void SetColor( Color color ) {
							m_Color = color;
						}
					}
				}
			}
		}
	}
}
