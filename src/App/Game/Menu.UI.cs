/*
 * Builds the in-battle menu's UI pieces: a pause window with skill icons per character, a pause
 * and resign confirmation flow, a clock, a combo counter with rank text, a game-over continue
 * flow, and short text popups. Most pieces are tasks advanced each frame through a small step
 * enum, moving on when their animation stops playing. Pausing and game over stop game time through
 * Menu.Control.TimeStop, and their exits restart it with TimeStart. Network requests from nested
 * tasks go through the static Control, which forwards them to the Menu.UI registered with
 * SetInstance. CharaMessageManager separately loads lines per character from a text asset and
 * returns one of them at random.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App
{
	namespace Game
	{
		public partial class Menu : MenuObj
		{
			/// <summary>
			/// Interface for the clock display: callers can frame it in and out, run a countdown,
			/// poll its animation and show or hide it. ClockTask implements it.
			/// </summary>
			private interface IClock
			{
				void FrameIn();
				void FrameOut();
				void CountDown( float fSecond );

				bool IsPlaying();
				void SetActiveGameObject( bool bFlag );
			}

			private partial class UI : MenuObj
			{
				private static class Control
				{
					/// <summary>
					/// Set by SetInstance. RequestCommunication dereferences it, so it throws a
					/// NullReferenceException if called before an instance is registered.
					/// </summary>
					private static Menu.UI s_m_Instance = null;

					static Control()
					{
					}

					public static void SetInstance( Menu.UI instance )
					{
						s_m_Instance = instance;
					}

					/// <summary>
					/// Lets nested tasks that hold no reference to the UI send a request; it
					/// returns whatever the registered instance returns for obj.
					/// </summary>
					public static T RequestCommunication<T>( T obj ) where T : App.Network.Obj
					{
						return s_m_Instance.RequestCommunication<T>( obj );
					}
				}

				private partial class UITask : MenuObj.MenuBaseTask
				{
					// ステップ
					private enum EStep
					{
						ACTIVE,
						FRAME_IN,
						WAIT,
						FRAME_OUT,
						PAUSE,
						RESIGN,
						IDLE,
						END
					}

					private partial class PauseWindowTask : MenuObj.MenuBaseTask.MenuPartTask
					{
						/// <summary>
						/// Tappable icon for one character in the pause window. Its animation is
						/// chosen from the character's attribute, and the same number is replayed
						/// as the push animation.
						/// </summary>
						private class IconTask : MenuObj.MenuBaseTask.ButtonBaseTask
						{
							private class CharaIconTask : App.MenuObj.SsSpriteBaseTask
							{
								private int									m_iCharaID;
								private int									m_iLayer;

								public CharaIconTask( int iCharaID, int iLayer )
								{
									m_iCharaID								= iCharaID;
									m_iLayer								= iLayer;
								}

								protected override void initialize()
								{
									base.initialize();

									// The character sprite takes the layer of the button that
									// created it.
									getGameObject().layer					= m_iLayer;
								}

								/// <summary>
								/// The sprite is loaded from the character battle icon category,
								/// using the character ID as the index.
								/// </summary>
								protected override ResourceDefine.ECategory getLoadDataCategory()
								{
									return ResourceDefine.ECategory.CHARABATTLEICON;
								}

								protected override int getLoadDataIndex()
								{
									return m_iCharaID;
								}
							}

							private SGameCharaData							m_Data;
							private int										m_iAnimationNo;
							/// <summary>
							/// Slot of this icon in the window; selectIcon adds it to 12 to find
							/// the part the cursor attaches to.
							/// </summary>
							private int										m_iNo;

							public IconTask( SGameCharaData data, int iNo )
							{
								m_Data										= data;
								m_iNo										= iNo;
							}

							public int GetNo()
							{
								return m_iNo;
							}

							public SCharaSkill GetSkillData()
							{
								return m_Data.skill;
							}

							protected override void initialize()
							{
								// FIRE maps to 0, WATER to 1, WIND to 2 and HOLY to 3; DARK and
								// any other attribute fall back to 4.
								switch( m_Data.attribute )
								{
								case Define.EAttribute.FIRE:
									m_iAnimationNo						    = 0;
									break;

								case Define.EAttribute.WATER:
									m_iAnimationNo						    = 1;
									break;

								case Define.EAttribute.WIND:
									m_iAnimationNo						    = 2;
									break;

								case Define.EAttribute.HOLY:
									m_iAnimationNo						    = 3;
									break;

								case Define.EAttribute.DARK:
								default:
									m_iAnimationNo						    = 4;
									break;
								}

								playAnimation( m_iAnimationNo );
								setLoop( false );

								// アイコン
								CharaIconTask task							= addTask( new CharaIconTask( m_Data.charaData.iCharaId, getGameObject().layer ) );
								// The character image is placed under part 1 of the button.
								task.SetParentGameObject( getPartGameObject( 1 ) );

								setUpdateFrame( true );
							}

							protected override int getPushAnimation()
							{
								return m_iAnimationNo;
							}

							/// <summary>
							/// Reports part 2 to the base button task as its button part.
							/// </summary>
							protected override int getButtonPartNo()
							{
								return 2;
							}
						}

						// ステップ
						private enum EStep
						{
							FRAME_IN,
							ACTIVE,
							FRAME_OUT,
							IDLE
						}

						/// <summary>
						/// In FRAME_IN, input is enabled only after the animation ends. In ACTIVE,
						/// the close button is checked before the icons, so a close tap wins over
						/// an icon tap in the same frame.
						/// </summary>
						protected override void exec()
						{
							switch( m_Step )
							{
							case EStep.FRAME_IN:
								if( isPlaying() == false )
								{
									buttonEnable();
									m_Step									= EStep.ACTIVE;
								}
								break;

							case EStep.ACTIVE:
								// 閉じるか
								if( m_ButtonTask.IsTap() == true )
								{
									FrameOut();
								}
								else
								{
									// Only the first tapped icon in list order is handled this
									// frame. Reset is called on it before its skill is shown.
									foreach( IconTask iconTask in m_IconTaskList )
									{
										if( iconTask.IsTap() == true )
										{
											iconTask.Reset();
											selectIcon( iconTask );
											break;
										}
									}
								}
								break;

							case EStep.FRAME_OUT:
								if( isPlaying() == false )
								{
									m_Step									= EStep.IDLE;
								}
								break;
							}
						}

						/// <summary>
						/// Enables and disables the close button and every icon together.
						/// </summary>
						private void buttonEnable()
						{
							m_ButtonTask.Enable();
							foreach( IconTask task in m_IconTaskList )
							{
								task.Enable();
							}
						}

						private void buttonDisable()
						{
							m_ButtonTask.Disable();
							foreach( IconTask task in m_IconTaskList )
							{
								task.Disable();
							}
						}

						/// <summary>
						/// The cursor moves to part 12 plus the slot, so slot 0 uses part 12 and
						/// slot 2 uses part 14. Text part 7 gets the description and part 6 the
						/// name. Part 8 shows "Lv" plus the level only when iSpeed is above zero:
						/// iSpeed 3 with iLv 2 shows "Lv2", while iSpeed 0 leaves it empty.
						/// </summary>
						private void selectIcon( IconTask selectIcon )
						{
							m_CursorTask.SetParentGameObject( getPartGameObject( 12 + selectIcon.GetNo() ), Vector3.zero );
							SCharaSkill data							= selectIcon.GetSkillData();

							setText(  7, data.desc, 0 );
							if( data.iSpeed > 0 )
							{
								setText(  8, "Lv" + data.iLv.ToString(), 0 );
							}
							else
							{
								setText(  8, string.Empty, 0 );
							}
							setText(  6, data.name, 0 );
							// The gauge jumps to the frame equal to iSpeed and is paused there, so
							// it shows a fixed reading instead of animating.
							m_Gauge.SetAnimationFrame( data.iSpeed );
							m_Gauge.PauseAnimation();
						}
					}

					/// <summary>
					/// Pause window for tutorials. It never reports a tap and hides its object as
					/// soon as it is initialized.
					/// </summary>
					private class TutorialPauseWindowTask : PauseWindowTask
					{
						public TutorialPauseWindowTask()
						{
						}

						public override bool IsTap()
						{
							return false;
						}

						protected override void initialize()
						{
							base.initialize();

							SetActiveGameObject( false );
						}
					}

					/// <summary>
					/// Runs the pause flow. WINDOW is used while the pause window is up, CONFIRM
					/// while the resign question is open, and RESIGN once the player agrees;
					/// otherwise the task is IDLE.
					/// </summary>
					private class PauseTask : App.Task
					{
						private enum EStep
						{
							WINDOW,
							CONFIRM,
							RESIGN,

							IDLE
						}

						private PauseWindowTask									m_WindowTask;

						private EStep											m_Step;

						public PauseTask( PauseWindowTask windowTask )
						{
							m_WindowTask										= windowTask;
						}

						public void FrameIn()
						{
							// Sets up the screen fade on the top layer and fades to black over 0.2
							// seconds before stopping time and showing the window.
							App.Control.SetFadeData( SpriteStudio.Define.TopLayer, - 4.0f * SpriteStudio.Define.ObjectSpace, true, 0.6f );
							App.Control.FadeOut( Color.black, 0.2f );

							// ポーズ
							Menu.Control.TimeStop();

							m_WindowTask.FrameIn();

							m_Step												= EStep.WINDOW;
						}

						public void FrameOut()
						{
							// How the pause is undone depends on what is open. WINDOW frames the
							// pause window out and CONFIRM closes the select window; both fade
							// back in and restart time. In RESIGN or IDLE nothing happens, so
							// after a resign time stays stopped until cleanUp.
							switch( m_Step )
							{
							case EStep.WINDOW:
								App.Control.FadeIn( Color.black, 0.2f );

								// 解除
								Menu.Control.TimeStart();

								m_WindowTask.FrameOut();
								m_Step											= EStep.IDLE;
								break;

							case EStep.CONFIRM:
								App.Control.FadeIn( Color.black, 0.2f );

								// 解除
								Menu.Control.TimeStart();

								MenuCommonControl.CloseWindow();
								m_Step											= EStep.IDLE;
								break;
							}
						}

						public bool IsResign()
						{
							return ( m_Step == EStep.RESIGN );
						}

						protected override void initialize()
						{
							m_Step												= EStep.IDLE;
						}

						/// <summary>
						/// When the pause window reports it has closed, the resign confirmation
						/// opens rather than the game resuming.
						/// </summary>
						protected override void exec()
						{
							EStep step											= m_Step;

							switch( step )
							{
							case EStep.WINDOW:
								if( m_WindowTask.IsClose() == true )
								{
									confirm();
								}
								break;
							}
						}

						/// <summary>
						/// Time is restarted here only for RESIGN, because FrameOut already
						/// restarts it for WINDOW and CONFIRM.
						/// </summary>
						protected override void cleanUp()
						{
							// ポーズを解除
							if( m_Step == EStep.RESIGN )
							{
								Menu.Control.TimeStart();
							}
						}

						private void confirm()
						{
							string strMessage									= getMessage( 2 );

							// The OK label is message 3 in a normal battle and message 7 in a
							// challenge battle.
							string strOK										= getMessage( ( ((Data)App.Data.GetSceneTemporaryData()).IsChallengeBattle() == false ) ? 3 : 7 );
							MenuCommonControl.OpenSelectWindow( strMessage, strOK, closeWindow );

							m_Step												= EStep.CONFIRM;
						}

						/// <summary>
						/// Choosing yes fades back in and sets RESIGN for IsResign to report,
						/// leaving time stopped. Choosing no reopens the pause window and returns
						/// to WINDOW.
						/// </summary>
						private void closeWindow( bool bSelect )
						{
							if( bSelect == true )
							{
								App.Control.FadeIn( Color.black, 0.2f );

								m_Step											= EStep.RESIGN;
							}
							else
							{
								m_WindowTask.FrameIn();
								m_Step											= EStep.WINDOW;
							}
						}
					}

					private class ClockTask : App.Task, IClock
					{
						// ステップ
						private enum EStep
						{
							IDLE,
							FRAME_IN,
							ACTIVE,
							FRAME_OUT
						}

						/// <summary>
						/// Base speed factor, 100 divided by the frame rate. For example, with an
						/// FPS of 60 it is about 1.667.
						/// </summary>
						private static readonly float							s_m_fDefaultCountDownTime				= 100.0f / ( AppSystem.Define.FPS );

						private MenuObj.MenuBaseTask.MenuPartTask				m_Clock;
						private EStep											m_Step;

						public ClockTask( MenuObj.MenuBaseTask.MenuPartTask clock )
						{
							m_Clock												= clock;
						}

						/// <summary>
						/// Plays animation 0 at normal speed and shows the clock; exec moves to
						/// ACTIVE when that animation ends.
						/// </summary>
						public void FrameIn()
						{
							m_Clock.PlayAnimation( 0 );
							m_Clock.SetAnimationSpeed(1);
							SetActiveGameObject( true );

							m_Step												= EStep.FRAME_IN;
						}

						public void FrameOut()
						{
							m_Clock.PlayAnimation( 1 );
							m_Clock.SetAnimationSpeed(1);
							m_Step												= EStep.FRAME_OUT;
						}
						public void CountDown( float fSecond )
						{
							m_Clock.PlayAnimation( 2 );
							// Speed is the base factor divided by the seconds, so longer
							// countdowns run slower: a base of 1.667 with 10 seconds gives about
							// 0.167. Zero or negative seconds count as 1, which avoids dividing by
							// zero. The step is not changed.
							float fSpeed										= s_m_fDefaultCountDownTime / ( ( fSecond > 0.0f ) ? fSecond : 1 );
							m_Clock.SetAnimationSpeed( fSpeed );
						}

						public bool IsPlaying()
						{
							return m_Clock.IsPlaying();
						}

						public void SetActiveGameObject( bool bFlag )
						{
							m_Clock.SetActiveGameObject( bFlag );
						}

						/// <summary>
						/// Starts the frame-in animation, pauses it and forces one update so the
						/// paused pose is applied. It then hides the clock and waits in IDLE until
						/// FrameIn is called.
						/// </summary>
						protected override void initialize()
						{
							FrameIn();
							m_Clock.PauseAnimation();
							m_Clock.ForceUpdate();
							SetActiveGameObject( false );
							m_Step												= EStep.IDLE;
						}

						protected override void exec()
						{
							EStep step											= m_Step;

							switch( step )
							{
							case EStep.FRAME_IN:
								if( m_Clock.IsPlaying() == false )
								{
									m_Step											= EStep.ACTIVE;
								}
								break;

							case EStep.ACTIVE:
								break;

							// Once the frame-out animation ends, the clock is hidden again.
							case EStep.FRAME_OUT:
								if( m_Clock.IsPlaying() == false )
								{
									SetActiveGameObject( false );
									m_Step											= EStep.IDLE;
								}
								break;
							}
						}
					}

					/// <summary>
					/// Combo rank text; the caller chooses which animation it plays to enter and to
					/// leave. In FRAME_OUT the object is hidden after the animation ends, and the
					/// step stays FRAME_OUT.
					/// </summary>
					private class ComboTextTask : MenuPartTask
					{
						private enum EStep
						{
							FRAME_IN,
							ACTIVE,
							FRAME_OUT,
							IDLE,
						}

						private EStep											m_Step;

						public ComboTextTask()
						{
						}

						public void FrameIn( int iAnimationNo )
						{
							playAnimation( iAnimationNo );
							SetActiveGameObject( true );
							m_Step												= EStep.FRAME_IN;
						}

						public void FrameOut( int iAnimationNo )
						{
							playAnimation( iAnimationNo );
							m_Step												= EStep.FRAME_OUT;
						}

						protected override void initialize()
						{
							base.initialize();

							m_Step												= EStep.IDLE;
							SetActiveGameObject( false );
						}

						protected override void exec()
						{
							switch( m_Step )
							{
							case EStep.FRAME_IN:
								if( isPlaying() == false )
								{
									m_Step										= EStep.ACTIVE;
								}
								break;

							case EStep.ACTIVE:
								break;

							case EStep.FRAME_OUT:
								if( isPlaying() == false )
								{
									SetActiveGameObject( false );
								}
								break;
							}
						}

					}

					/// <summary>
					/// Shows up to three combo digits that count up one value at a time toward the
					/// target. Rank text is triggered as thresholds are passed.
					/// </summary>
					private class ComboTask : App.Task
					{
						/// <summary>
						/// A single digit. It plays the number animation for its value and calls
						/// the callback when that animation stops.
						/// </summary>
						private class CountUpTask : Task
						{
							private enum EStep
							{
								COUNTUP,
								IDLE,
							}

							private GameObject									m_GameObject;
							private MenuPartTask								m_OriginalTask;
							private MenuPartTask								m_NumberTask;
							private EStep										m_Step;
							private System.Action								m_CountUpCallback;
							private int											m_iNumber;

							public CountUpTask( GameObject parentGameObject, Vector3 vPos, MenuPartTask originalTask )
							{
								// Each digit has its own GameObject under the combo object, so it
								// can be positioned and hidden separately.
								m_GameObject									= new GameObject( "digit" );
								m_GameObject.transform.parent					= parentGameObject.transform;
								m_GameObject.transform.localPosition			= vPos;
								m_GameObject.transform.localScale				= Vector3.one;
								m_OriginalTask									= originalTask;

								m_CountUpCallback								= null;
							}

							public void SetCountUpCallback( System.Action countUpCallback )
							{
								m_CountUpCallback								= countUpCallback;
							}

							/// <summary>
							/// The call is ignored while a count-up animation is still playing, or
							/// when the digit already shows that value. Otherwise it plays the
							/// animation numbered by the digit value, 0 to 9, at the given speed.
							/// </summary>
							public void SetNumber( int iNumber, float fSpeed )
							{
								if( m_Step == EStep.COUNTUP )
								{
									return;
								}

								if( iNumber == m_iNumber )
								{
									return;
								}

								m_iNumber										= iNumber;
								m_NumberTask.PlayAnimation( iNumber );
								m_NumberTask.SetAnimationSpeed( fSpeed );
								m_GameObject.SetActive( true );
								m_Step											= EStep.COUNTUP;
							}

							public void Clear()
							{
								m_GameObject.SetActive( false );
								// -1 means no digit is shown, so the next SetNumber with any
								// value, including 0, plays.
								m_iNumber										= -1;
								m_Step											= EStep.IDLE;
							}

							protected override void initialize()
							{
								// The number part is built from a copy of the shared original, so
								// each digit animates independently of the others.
								m_NumberTask									= new MenuPartTask();
								m_NumberTask.Copy( m_OriginalTask );
								m_NumberTask.SetParentGameObject( m_GameObject );
								this.addTask( m_NumberTask );
								m_NumberTask.Initialize();
								Clear();
								m_Step											= EStep.IDLE;
							}

							protected override void exec()
							{
								switch( m_Step )
								{
								case EStep.COUNTUP:
									if( m_NumberTask.IsPlaying() == false )
									{
										m_Step									= EStep.IDLE;
										if( m_CountUpCallback != null )
										{
											m_CountUpCallback();
										}
									}
									break;

								case EStep.IDLE:
									break;
								}
							}
						}

						/// <summary>
						/// At most three digits, each 32 units further left than the last; combos
						/// are capped at 999 to fit them.
						/// </summary>
						private const int c_m_iMaxDigit = 3;
						private const float c_m_fAddPos = - 32.0f;
						private const int c_m_iMaxCombo = 999;

						private GameObject				m_GameObject;
						private CountUpTask[]			m_aDigitTask;
						private Menu.UI.UITask.MenuPart	m_NullTask;
						private MenuPartTask			m_OriginalTask;
						private ComboTextTask			m_ComboTextTask;

						private int						m_iCombo;
						private int						m_iComboTarget;
						private int						m_iComboStep;
						private bool					m_bCountUp;
						private float					m_fSpecialCoinRate;

						/// <summary>
						/// One row per rank: the threshold, the frame-in animation and the
						/// frame-out animation. Ranks are reached at 2, 4, 6 and 8.
						/// </summary>
						private static readonly int[,]	s_m_aiComboData							= { { 2, 0, 1 }, { 4, 2, 3 }, { 6, 4, 5 }, { 8, 6, 7 } };

						public ComboTask( Menu.UI.UITask.MenuPart nullTask, MenuPartTask originalTask, ComboTextTask comboTextTask )
						{
							m_NullTask						= nullTask;
							m_OriginalTask					= originalTask;
							m_ComboTextTask					= comboTextTask;
						}

						/// <summary>
						/// Values of zero or less clear the combo, and values above 999 are capped.
						/// A combo of 1 calls countUp directly. For 2 or more, the shown value is
						/// set to 2 when the target is 2, and a count-up starts only if none is
						/// running. A running count-up reads the new target in countUp.
						/// </summary>
						public void SetCombo( int iCombo )
						{
							if( iCombo <= 0 )
							{
								ClearCombo();
								return;
							}
							else if( iCombo > c_m_iMaxCombo )
							{
								iCombo						= c_m_iMaxCombo;
							}

							m_iComboTarget					= iCombo;

							if( iCombo > 1 )
							{
								if( iCombo == 2 )
								{
									m_iCombo				= iCombo;
								}
								if( m_bCountUp == false )
								{
									setNumber();
								}
								m_NullTask.ComboFrameIn();
							}
							else
							{
								countUp();
							}
						}

						/// <summary>
						/// Hides all digits and the combo frame, frames out the text of the highest
						/// rank reached using column 2 of its row, and resets the count, rank and
						/// flag. The coin rate goes back to 1. initialize calls this after building
						/// m_aDigitTask, which it iterates.
						/// </summary>
						public void ClearCombo()
						{
							foreach( CountUpTask task in m_aDigitTask )
							{
								task.Clear();
							}

							m_NullTask.ComboFrameOut();
							if( m_iComboStep > 0 )
							{
								m_ComboTextTask.FrameOut( s_m_aiComboData[ m_iComboStep - 1, 2 ] );
							}

							m_iCombo				= 0;
							m_iComboStep			= 0;
							m_bCountUp				= false;
							m_fSpecialCoinRate		= 1.0f;
						}

						public float SpecialCoinRate()
						{
							return m_fSpecialCoinRate;
						}

						protected override void initialize()
						{
							m_GameObject								= new GameObject( "Combo" );
							// The digits hang under part 7 of the null task, and the rank text
							// under part 8.
							m_GameObject.transform.parent				= m_NullTask.GetPartGameObject( 7 ).transform;
							m_GameObject.transform.localPosition		= Vector3.zero;
							m_GameObject.transform.localScale			= Vector3.one;

							m_aDigitTask								= new CountUpTask[ c_m_iMaxDigit ];
							Vector3 vPos									= Vector3.zero;
							// Digit 0 is the ones place at x 0; the tens and hundreds are at -32
							// and -64.
							for( int i = 0; i < c_m_iMaxDigit; i++ )
							{
								m_aDigitTask[ i ]	= addTask( new CountUpTask( m_GameObject, vPos, m_OriginalTask ) );

								vPos.x	+= c_m_fAddPos;
							}

							// Only the ones digit drives the count-up chain, because it changes on
							// every step.
							m_aDigitTask[ 0 ].SetCountUpCallback( countUp );

							m_ComboTextTask.SetParentGameObject( m_NullTask.GetPartGameObject( 8 ), Vector3.zero );

							ClearCombo();
						}

						private void setNumber()
						{
							// Speed grows with how far the display lags behind the target, capped
							// at 5. A target of 3 with m_iCombo 3 gives 3 - 2 = 1; a target of 10
							// with m_iCombo 4 gives 7, which is capped to 5.
							float fSpeed = ( m_iComboTarget - ( m_iCombo - 1 ));
							if( fSpeed > 5.0f )
							{
								fSpeed = 5.0f;
							}

							int iVal								= m_iCombo;
							// Digits are written from the lowest up, so 47 sends 7 to digit 0 and
							// 4 to digit 1. The loop stops once the quotient reaches zero, so no
							// leading zeros are set.
							for( int i = 0; i < c_m_iMaxDigit; i++ )
							{
								if( iVal <= 0 )
								{
									break;
								}

								m_aDigitTask[ i ].SetNumber( iVal % 10, fSpeed );

								iVal								/= 10;
							}
						}

						/// <summary>
						/// Called when digit 0 finishes an animation, and also directly for a first
						/// combo of 1. m_iCombo moves one past the value just shown, and while it
						/// is still below the target the next value is shown. iNum is the value
						/// just shown: m_iCombo - 1, or m_iCombo itself below 2. For example, after
						/// showing 2, m_iCombo becomes 3 and iNum is 2, which reaches the first
						/// threshold. At most one rank advances per call.
						/// </summary>
						private void countUp()
						{
							if( ( ++m_iCombo ) < m_iComboTarget )
							{
								m_bCountUp						= true;
								setNumber();
							}
							else
							{
								m_bCountUp						= false;
							}

							if( m_iComboStep < s_m_aiComboData.GetLength( 0 ) )
							{
								int iNum						= ( m_iCombo < 2 ) ? m_iCombo : ( m_iCombo - 1 );
								if( iNum >= s_m_aiComboData[ m_iComboStep, 0 ] )
								{
									m_ComboTextTask.FrameIn( s_m_aiComboData[ m_iComboStep, 1 ] );
									++m_iComboStep;
									// Reaching the last rank sets the coin rate to 20, which stays
									// until ClearCombo, and triggers the combo attack.
									if( m_iComboStep >= s_m_aiComboData.GetLength( 0 ) )
									{
										m_fSpecialCoinRate						= 20.0f;
										Menu.Control.ComboAttack();
									}
								}
							}
						}
					}

					/// <summary>
					/// Game-over screen that stops time on frame-in. After the frame-out animation,
					/// a challenge battle simply ends. Otherwise the player is offered a continue
					/// paid with magic stones, with a purchase if they are short, or can resign.
					/// </summary>
					private class GameOverContent : Menu.UI.UITask.ResultBase
					{
						private enum EStep
						{
							ANIMATION_WAIT,
							TASK_WAIT,
							IDLE,
							WAIT,
							END,
						}

						private const int c_m_iFrameInAnimation				= 0;
						private const int c_m_iFrameOutAnimation			= 1;
						private const int c_m_iLoopAnimation				= 2;

						/// <summary>
						/// Continue request that hands the parsed SResultContinue to the given
						/// callback on success.
						/// </summary>
						private class Communication : App.Game.Network.ReqContinue
						{
							private System.Action<App.Game.Network.SResultContinue>						m_Callback;

							public Communication( int iContinue, System.Action<App.Game.Network.SResultContinue> callback ) : base( iContinue )
							{
								m_Callback								= callback;
							}

							protected override void success()
							{
								m_Callback.Invoke( GetResponseData<App.Game.Network.SResultContinue>() );
							}
						}

						private EStep												m_Step;
						private Task												m_Task;

						/// <summary>
						/// Stone cost of a continue, read once in initialize from the scene data.
						/// </summary>
						private int													m_iUseMagicStone;

						public GameOverContent() : base()
						{
						}

						public override void FrameIn()
						{
							playAnimation( c_m_iFrameInAnimation );
							playJingle( 1, null );
							playVoice( 8, null );

							// ポーズ
							Menu.Control.TimeStop();

							setLoop( false );
							m_Step													= EStep.IDLE;
						}

						public override void FrameOut()
						{
							playAnimation( c_m_iFrameOutAnimation );
							setLoop( false );
							m_Step													= EStep.ANIMATION_WAIT;
						}

						public override bool IsFrameOut()
						{
							return ( m_Step != EStep.END );
						}

						public override void Loop()
						{
							playAnimation( c_m_iLoopAnimation );
							setLoop( true );
						}

						protected override void initialize()
						{
							base.initialize();

							setUpdateFrame( true );

							m_iUseMagicStone										= ((Data)App.Data.GetSceneTemporaryData()).GetData().continue_stone;
							m_Step													= EStep.IDLE;
						}
						protected override void exec()
						{
							switch( m_Step )
							{
							case EStep.ANIMATION_WAIT:
								if( isPlaying() == false )
								{
									// A challenge battle offers no continue, so time resumes and
									// the screen ends.
									if(((Data)App.Data.GetSceneTemporaryData()).IsChallengeBattle() == true )
									{
										// ポーズ解除
										Menu.Control.TimeStart();

										m_Step									= EStep.END;
									}
									else
									{
										resurrectionWindow();
									}
								}
								break;

							// When the purchase task ends, the continue window reopens with the
							// possibly updated stone count.
							case EStep.TASK_WAIT:
								if( m_Task.IsEnd() == true )
								{
									openResurrectionWindow();
									m_Step											= EStep.IDLE;
								}
								break;
							}
						}

						private void resurrectionWindow()
						{
							// Dims the screen with a fade on the top layer and opens the continue
							// window. The step returns to IDLE because the select window's
							// callback drives what happens next.
							App.Control.SetFadeData( SpriteStudio.Define.TopLayer, - 1.0f * SpriteStudio.Define.ObjectSpace, true, 0.6f );
							App.Control.FadeOut( Color.black, 0.2f );

							openResurrectionWindow();
							m_Step												= EStep.IDLE;
						}

						/// <summary>
						/// If yes is chosen with too few stones, a purchase task opens and the step
						/// waits in TASK_WAIT; for example, a cost of 5 with 3 owned leads to the
						/// purchase. Owning 5 or more sends the continue request and waits in WAIT
						/// for continueSuccess. Choosing no asks for resign confirmation instead.
						/// </summary>
						private void closeResurrectionWindow( bool bSelect )
						{
							if( bSelect == true )
							{
								int iNum = ((Data)App.Data.GetSceneTemporaryData()).MagicStone;
								if(  iNum < m_iUseMagicStone )
								{
									//不足の場合は、購入ウィンドウを出す
									m_Task											= addTask( MenuCommonControl.CreatePurchaseMagicStoneTask( iNum, updateMagicStone ) );
									m_Step											= EStep.TASK_WAIT;
								}
								else
								{
									UI.Control.RequestCommunication( new Communication( ((Data)App.Data.GetSceneTemporaryData()).GetNumContinue(),
																						continueSuccess ) );
									m_Step											= EStep.WAIT;
								}
							}
							else
							{
								string strMessage									= getMessage( 2 );
								string strOK										= getMessage( 3 );
								MenuCommonControl.OpenSelectWindow( strMessage, strOK, closeResignWindow );
							}
						}

						/// <summary>
						/// Confirming the resign fades in, restarts time and ends the screen;
						/// declining returns to the continue window.
						/// </summary>
						private void closeResignWindow( bool bSelect )
						{
							if( bSelect == true )
							{
								App.Control.FadeIn( Color.black, 0.2f );

								// ポーズ解除
								Menu.Control.TimeStart();

								m_Step												= EStep.END;
							}
							else
							{
								openResurrectionWindow();
							}
						}

						/// <summary>
						/// 復活ウィンドウを開く
						/// </summary>
						private void openResurrectionWindow()
						{
							string strMessage										= getMessage( 0 );
							// Message 1 is formatted with the cost as the first argument and the
							// owned stone count as the second.
							string strOK											= string.Format( getMessage( 1 ), m_iUseMagicStone, ((Data)App.Data.GetSceneTemporaryData()).MagicStone );
							MenuCommonControl.OpenSelectWindow( strMessage, strOK, closeResurrectionWindow );
						}

						/// <summary>
						/// 魔石の数を更新
						/// </summary>
						/// <param name="iNum">魔石数</param>
						private void updateMagicStone( int iNum )
						{
							((Data)App.Data.GetSceneTemporaryData()).MagicStone	= iNum;
						}

						/// <summary>
						/// コンティニューが成功
						/// </summary>
						/// <param name="data">コンティニューデータ</param>
						private void continueSuccess( App.Game.Network.SResultContinue data )
						{
							// The stone count is taken from the server response rather than
							// subtracted locally.
							updateMagicStone( data.new_magic_stone );
							((Data)App.Data.GetSceneTemporaryData()).AddNumContinue();

							// フェードイン
							App.Control.FadeIn( Color.black, 0.2f );

							// ポーズ解除
							Menu.Control.TimeStart();

							// 復帰
							Menu.Control.Comeback();

							m_Step												= EStep.END;
						}
					}

					/// <summary>
					/// One-shot text popup. It is placed at the given position with z forced to 0,
					/// scaled by the given size, and shown until its animation stops. It is
					/// destroyed in cleanUp.
					/// </summary>
					private class PopupTask : MenuObj.MenuBaseTask.MenuPartTask
					{
						private EStep				m_Step;

						private string				m_Str;
						private Color				m_Color;
						private Vector3				m_vPosition;
						private Vector3				m_vSize;
						private bool				m_bEnd;

						public PopupTask( string str, Color color, Vector3 vPosition, Vector3 vSize )
						{
							m_Str					= str;
							m_Color					= color;
							m_vPosition				= vPosition;
							m_vPosition.z			= 0.0f;
							m_vSize					= vSize;
						}

						public override bool IsEnd()
						{
							return m_bEnd;
						}

						protected override void initialize()
						{
							setLoop( false );


							Transform tPauseWindow						= getGameObject().transform;
							tPauseWindow.localPosition					= m_vPosition;
							// The size multiplies the existing scale on x and y: a size of (2,
							// 0.5) on a scale of (1, 1) gives (2, 0.5, 1). The z scale is always
							// 1.
							tPauseWindow.localScale						= new Vector3( m_vSize.x * tPauseWindow.localScale.x, m_vSize.y * tPauseWindow.localScale.y, 1.0f );
							setText( 1, m_Str, 0 );
							setTextColor( 1, m_Color, 0 );
						}

						protected override void exec()
						{
							// IsEnd turns true once the popup's non-looping animation has
							// finished.
							if( isPlaying() == false )
							{
								m_bEnd					= true;
							}
						}

						protected override void cleanUp()
						{
							// The popup owns its GameObject and destroys it when the task is
							// cleaned up.
							Object.Destroy( getGameObject() );
						}
					}
				}
			}
		}

		/// <summary>
		/// 汎用メッセージ管理
		/// </summary>
		public class CharaMessageManager : AppSystem.Base
		{
			/// <summary>
			/// Stays null until SetMessageData runs, and GetMessage returns an empty string until
			/// then.
			/// </summary>
			Dictionary<int, List<string>>						m_ManagerDic						= null;	// キャラクターごとのメッセージデータ

			public CharaMessageManager()
			{
			}

			/// <summary>
			/// 1行 1メッセージで書かれたファイルを分析してテーブルの用意
			/// </summary>
			public void SetMessageData( Object obj )
			{
				// Each call replaces any table loaded before.
				m_ManagerDic									= new Dictionary<int, List<string>>();

				TextAsset textAsset								= (TextAsset)obj;
				// Each non-empty line is an id, a comma and a message, and carriage returns are
				// removed first so CRLF and LF files split the same way. Text after a second comma
				// is dropped. A line without a comma throws IndexOutOfRangeException, and a
				// non-numeric id makes int.Parse throw.
				string[] lineArray								= textAsset.text.Replace( "\r", "" ).Split( '\n' );

				foreach( string line in lineArray )
				{
					if( line.Length <= 0 )
					{
						continue;
					}

					string[] splitAray							= line.Split( ',' );
					int iChrId									= int.Parse( splitAray[ 0 ] );
					string strMessage							= splitAray[ 1 ];

					// Repeated ids append, so each character keeps all of its lines in file order.
					if( m_ManagerDic.ContainsKey( iChrId ) == false )
					{
						m_ManagerDic[ iChrId ] = new List<string>();
					}
					m_ManagerDic[ iChrId ].Add( strMessage );
				}
			}

			/// <summary>
			/// そのキャラクターからメッセージを1つランダムで取得する
			/// </summary>
			public string GetMessage( int iId )
			{
				if( m_ManagerDic == null )
				{
					return string.Empty;
				}

				if( m_ManagerDic.ContainsKey(iId) == false )
				{
					return string.Empty;
				}

				int iValue										= m_ManagerDic[ iId ].Count;

				// Random.Range with int arguments excludes the maximum, so any index from 0 to
				// Count - 1 can be chosen. Lists are only created when a line is added, so Count
				// is at least 1.
				return m_ManagerDic[ iId ][ UnityEngine.Random.Range( 0, iValue ) ];
			}

			/// <summary>
			/// オブジェクト名を取得
			/// </summary>
			/// <returns>オブジェクト名</returns>
			protected override string getObjName()
			{
				return "CharaMessageManager";
			}
		}
	}
}
