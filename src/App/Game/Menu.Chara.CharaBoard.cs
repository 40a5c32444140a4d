/*
 * Builds and drives a player character's status board in a battle menu, and gives static access to
 * the active Menu. StatusTask moves its own GameObject and forwards commands and queries to a
 * BoardTask. BoardTask creates its animated parts by index: the board body, HP frame, two HP
 * gauges, AP gauge, pedestal, gray tone and skill-ready magic square. At initialize it re-parents
 * most of them to anchor objects inside the board body. Each part polls the Player in its exec and
 * switches animations when HP, rest state, AP or movement change. Control forwards every instance
 * call to one static Menu, which SetInstance must set first.
 */
using UnityEngine;
using System;

namespace App
{
	namespace Game
	{
		public partial class Menu : MenuObj
		{
			private partial class Chara : MenuObj
			{
				private enum EStep
				{
					INTRODUCTION_WAIT,
					INTRODUCTION,
					NORMAL,
					SKILL_WAIT,
					SKILL,
					GAME_SET
				}

				private partial class PlayerChief : Chief
				{
					/// <summary>
					/// キャラクター情報盤
					/// </summary>
					private partial class CharaBoard : MenuObj
					{
						/// <summary>
						/// ステータスを司るタスク群
						/// </summary>
						private partial class StatusTask : Task
						{
							/// <summary>
							/// 次に稼働するタスク群を返す
							/// </summary>
							public StatusTask GetNext()
							{
								// StatusTask objects form a singly linked chain through m_Next.
								// The caller is responsible for keeping that chain in the intended
								// order.
								return m_Next;
							}

							/// <summary>
							/// 自身の次に稼働するタスク群を指定する
							/// </summary>
							public void SetNext(StatusTask next)
							{
								// This only replaces this object's link. Whatever m_Next pointed
								// to before is dropped from the chain unless the caller re-links
								// it.
								m_Next = next;
							}

							/// <summary>
							/// ローカル座標上の位置を返す
							/// </summary>
							public Vector3 GetPosition()
							{
								// The value is relative to the parent transform. Participate,
								// Leave and SkillReady use it to change only y and z while keeping
								// x.
								return m_GameObject.transform.localPosition;
							}

							/// <summary>
							/// ローカル座標上の位置を指定する
							/// </summary>
							public void SetPosition(Vector3 vPosition)
							{
								m_GameObject.transform.localPosition = vPosition;
							}

							/// <summary>
							/// 位置を加算する
							/// </summary>
							public void AddPosition(Vector3 vAdd)
							{
								// The vector is added to the current local position, so repeated
								// calls accumulate.
								m_GameObject.transform.localPosition += vAdd;
							}

							/// <summary>
							/// 親のゲームオブジェクトのワールド座標上の位置を返す
							/// </summary>
							public Vector3 GetWorldPosition()
							{
								// The result is in world space, unlike GetPosition, and includes
								// every parent transform.
								return m_GameObject.transform.position;
							}

							/// <summary>
							/// プレイヤーアバターのワールド座標上の位置を返す
							/// </summary>
							public Vector3 GetAvatarPosition()
							{
								// The position comes from the Player avatar, not from the board's
								// own GameObject.
								return m_Player.GetPosition();
							}

							/// <summary>
							/// プレイヤーアバターのワールド座標上の位置を指定する
							/// </summary>
							public void SetAvatarPosition(Vector3 vPosition)
							{
								m_Player.SetPosition(vPosition);
								return;
							}

							/// <summary>
							/// ボードのスプライトの隅の設定を返す
							/// </summary>
							public Vector2[] GetBounds()
							{
								// The corners come from the BOARD content part of m_BoardTask, not
								// from this task's own GameObject.
								return m_BoardTask.GetBounds();
							}

							/// <summary>
							/// ワールド座標上のボードのスプライトの隅の設定を返す
							/// </summary>
							public Vector3[] GetWorldBounds()
							{
								return m_BoardTask.GetWorldBounds();
							}

							/// <summary>
							/// HP回復時の位置を返す
							/// </summary>
							public Vector3 GetCurePosition()
							{
								// The result is the world position of the CURE_EFFECT anchor
								// inside the board body part.
								return m_BoardTask.GetCurePosition();
							}

							/// <summary>
							/// 参戦
							/// </summary>
							public void Participate()
							{
								// The local y becomes 20 and z becomes 0, and x is kept. For
								// example, (150, -20, -30) after SkillReady becomes (150, 20, 0).
								Vector3 v = GetPosition();
								v.y = 20.0f;
								v.z = 0.0f;
								SetPosition(v);

								// The pedestal animation starts playing after the board has been
								// moved.
								m_BoardTask.Participate();
							}

							/// <summary>
							/// 離脱
							/// </summary>
							public void Leave()
							{
								// The board returns to y = 0, z = 0, for example (150, 20, 0)
								// becomes (150, 0, 0). The pedestal animation is then rewound and
								// paused.
								Vector3 v = GetPosition();
								v.y = 0.0f;
								v.z = 0.0f;
								SetPosition(v);

								m_BoardTask.Leave();
							}

							/// <summary>
							/// 必殺スキルが発動可能になった時の処理
							/// </summary>
							public void SkillReady()
							{
								// The board moves to y = -20, z = -30 and the board parts are not
								// touched. A later Participate or Leave puts z back to 0.
								Vector3 v = GetPosition();
								v.y = -20.0f;
								v.z = -30.0f;
								SetPosition(v);
							}

							/// <summary>
							/// スキル発動
							/// </summary>
							public void Skill()
							{
								// This only triggers the avatar. The AP gauge keeps its LOOP state
								// until EndSkill restarts charging.
								m_Player.Skill();
								return;
							}

							/// <summary>
							/// スキル発動完了
							/// </summary>
							public void EndSkill()
							{
								// This restarts the AP gauge's CHARGE step. UseableSkill then
								// returns false until AP reaches 100 again and the CHANGE
								// animation finishes.
								m_BoardTask.EndSkill();
								return;
							}

							/// <summary>
							/// スキルは繰り出し可能か
							/// </summary>
							public bool UseableSkill()
							{
								// A skill is usable only if the avatar is standing and the AP
								// gauge has reached its LOOP step.
								if(m_Player.IsStand() == false)
									return false;

								return m_BoardTask.UseableSkill();
							}

							/// <summary>
							/// スキル発動可能通知エフェクトの表示指定
							/// </summary>
							public void ShowSkillReadyEffect(bool bFlag)
							{
								// Passing true plays the magic square's appear animation and
								// passing false plays its disappear animation.
								m_BoardTask.ShowSkillReadyEffect(bFlag);
							}

							/// <summary>
							/// 味方のアバターを返す
							/// </summary>
							public Player GetPlayer()
							{
								return m_Player;
							}

							/// <summary>
							/// 押したか
							/// </summary>
							public bool IsPush()
							{
								// A push means a touch on the BODY part of the board.
								return m_BoardTask.IsPush();
							}

							/// <summary>
							/// レベルを表示する
							/// </summary>
							public void ShowLv()
							{
								m_BoardTask.ShowLv();
							}

							/// <summary>
							/// レベルを非表示にする
							/// </summary>
							public void HideLv()
							{
								m_BoardTask.HideLv();
							}

							/// <summary>
							/// 点滅する
							/// </summary>
							public void Blink()
							{
								m_BoardTask.Blink();
								return;
							}

							/// <summary>
							/// 点滅キャンセル
							/// </summary>
							public void BlinkCancel()
							{
								m_BoardTask.BlinkCancel();
								return;
							}

							/// <summary>
							/// 移動開始
							/// </summary>
							public void MoveStart()
							{
								m_BoardTask.MoveStart();
								return;
							}

							/// <summary>
							/// 移動終了
							/// </summary>
							public void MoveEnd()
							{
								m_BoardTask.MoveEnd();
								return;
							}

							/// <summary>
							/// 準備出来たか
							/// </summary>
							public bool IsReady()
							{
								// Readiness is reported as the board task no longer being active.
								return m_BoardTask.IsActive() == false ? true : false;
							}

							/// <summary>
							/// ボーナスエフェクトの親を取得
							/// </summary>
							public GameObject GetBonusEffectParentGameObject()
							{
								// The returned object is the BONUS_EFFECT_PARENT anchor inside the
								// board body part.
								return m_BoardTask.GetBonusEffectParentGameObject();
							}

							/// <summary>
							/// スキルのゲージを更新
							/// </summary>
							public void UpdateSkillGauge()
							{
								// The AP gauge frame is set from the player's AP immediately,
								// without waiting for the gauge's own exec.
								m_BoardTask.UpdateSkillGauge();
							}

							protected override void initialize()
							{
								// Parenting the board task under m_GameObject makes all board
								// parts follow the position changes made by SetPosition,
								// Participate, Leave and SkillReady.
								m_BoardTask.SetParentGameObject(m_GameObject);
							}

							/// <summary>
							/// ボードを司るタスク群
							/// </summary>
							private class BoardTask : MenuBaseTask
							{
								/// <summary>
								/// These values are the animation indices passed to
								/// createContentTask and getContentTask. Each value must match a
								/// case there, or the casts below yield null.
								/// </summary>
								private enum EParts
								{
									BOARD = 0,
									FRAME = 1,
									AP = 2,
									HP_GAUGE = 3,
									HP_GAUGE_TONE_DOWN = 4,
									PEDESTAL = 5,
									GLAY_TONE = 6,
									MAGIC_SQUARE = 7
								}

								private PlayerChief.Player m_Player;
								private IconTask m_IconTask;

								/// <summary>
								/// Only the player is stored here; the child icon task is created
								/// later in Awake.
								/// </summary>
								public BoardTask(PlayerChief.Player player)
								{
									m_Player = player;
									return;
								}

								public void Awake()
								{
									// The icon task is created with the player's chara ID. Awake
									// must run before initialize and isReady, because both
									// dereference m_IconTask.
									m_IconTask = addTask<IconTask>( new IconTask(m_Player.GetCharaID()) );
								}

								public void Start()
								{
									(getContentTask((int)EParts.AP) as APTask).Start();
									return;
								}

								public bool IsPush()
								{
									// The `as` cast gives null if the BOARD part is not a
									// BoardPartTask, so a mismatch in createContentTask would
									// surface here as a NullReferenceException.
									return (getContentTask((int)EParts.BOARD) as BoardPartTask).IsPush();
								}

								public void ShowLv()
								{
									(getContentTask((int)EParts.BOARD) as BoardPartTask).ShowLv();
									return;
								}

								public void HideLv()
								{
									(getContentTask((int)EParts.BOARD) as BoardPartTask).HideLv();
									return;
								}

								public void EndSkill()
								{
									(getContentTask((int)EParts.AP) as APTask).Charge();
									return;
								}

								public bool UseableSkill()
								{
									return (getContentTask((int)EParts.AP) as APTask).UseableSkill();
								}

								public void ShowSkillReadyEffect(bool bFlag)
								{
									// The MAGIC_SQUARE part provides both the appear and disappear
									// animations.
									MagicSquare square = getContentTask((int)EParts.MAGIC_SQUARE) as MagicSquare;

									if(bFlag == true)
										square.Appear();
									else
										square.Disappear();
								}

								public void Participate()
								{
									(getContentTask((int)EParts.PEDESTAL) as Pedestal).Participate();
									return;
								}

								public void Leave()
								{
									(getContentTask((int)EParts.PEDESTAL) as Pedestal).Leave();
									return;
								}

								public void Blink()
								{
									(getContentTask((int)EParts.BOARD) as BoardPartTask).Blink();
									return;
								}

								public void BlinkCancel()
								{
									(getContentTask((int)EParts.BOARD) as BoardPartTask).BlinkCancel();
									return;
								}

								public void MoveStart()
								{
									(getContentTask((int)EParts.AP) as APTask).MoveStart();
									return;
								}

								public void MoveEnd()
								{
									(getContentTask((int)EParts.AP) as APTask).MoveEnd();
									return;
								}

								public Vector2[] GetBounds()
								{
									return getContentTask((int)EParts.BOARD).GetBounds();
								}

								public Vector3[] GetWorldBounds()
								{
									// The world bounds are taken from the BOARD part using index
									// 0.
									return getContentTask((int)EParts.BOARD).GetWorldBounds(0);
								}

								public Vector3 GetCurePosition()
								{
									// The HP recovery effect position is the world position of the
									// CURE_EFFECT anchor in the board body.
									return getContentTask((int)EParts.BOARD).GetPartGameObject((int)BoardPartTask.EParts.CURE_EFFECT).transform.position;
								}

								public GameObject GetBonusEffectParentGameObject()
								{
									return getContentTask((int)EParts.BOARD).GetPartGameObject((int)BoardPartTask.EParts.BONUS_EFFECT_PARENT);
								}

								public void UpdateSkillGauge()
								{
									(getContentTask((int)EParts.AP) as APTask).UpdateFrame();
								}

								protected override void initialize()
								{
									// The board body must already exist, because its anchors are
									// the new parents for the other parts.
									BoardPartTask boardPartTask = getContentTask((int)EParts.BOARD) as BoardPartTask;
									// The icon, the HP frame, both HP gauges and the AP gauge are
									// parented to anchors inside the board body, so they move with
									// it.
									m_IconTask.SetParentGameObject( boardPartTask.GetPartGameObject((int)BoardPartTask.EParts.ICON) );
									(getContentTask((int)EParts.FRAME) as BaseTask).SetParentGameObject( boardPartTask.GetPartGameObject((int)BoardPartTask.EParts.FRAME) );
									(getContentTask((int)EParts.HP_GAUGE) as HPGauge).SetParentGameObject( boardPartTask.GetPartGameObject((int)BoardPartTask.EParts.HP_GAUGE) );
									(getContentTask((int)EParts.HP_GAUGE_TONE_DOWN) as HPGauge).SetParentGameObject( boardPartTask.GetPartGameObject((int)BoardPartTask.EParts.HP_GAUGE) );

									// HPゲージの色帯はデフォルトと少しズレた位置にいるので位置をずらす
									getContentTask((int)EParts.HP_GAUGE_TONE_DOWN).AddPosition( new Vector3(0.0f, 0.0f, -10.0f) );

									// The AP gauge is attached through the two-argument
									// SetParentGameObject on the content task as returned, not
									// through BaseTask's one-argument version.
									getContentTask((int)EParts.AP).SetParentGameObject( boardPartTask.GetPartGameObject((int)BoardPartTask.EParts.AP), Vector3.zero );
									return;
								}

								protected override void initialized()
								{
									// The level text starts hidden and the gray tone starts
									// invisible. GlayTone.exec shows the gray tone later, once HP
									// is 0 or below.
									HideLv();
									getContentTask((int)EParts.GLAY_TONE).Show(false);
									return;
								}

								protected override int getLoadDataIndex()
								{
									return 34;
								}

								/// <summary>
								/// Each EParts index maps to its own part type, and any other index
								/// falls back to the base class. The red gauge waits 0.5 s and then
								/// slides over 0.1 s. The white gauge has no delay and no duration,
								/// so it snaps to the new HP on the first DECREASE frame.
								/// </summary>
								protected override SpriteStudio.CombineTask.ContentTask createContentTask(int iAnimationIndex)
								{
									switch(iAnimationIndex)
									{
									case (int)EParts.BOARD:
										return new BoardPartTask(m_Player);
									case (int)EParts.FRAME:
										return new HPFrame(m_Player);
									case (int)EParts.HP_GAUGE:
										return new HPGauge(m_Player, 0.1f, 0.5f, Color.red);
									case (int)EParts.HP_GAUGE_TONE_DOWN:
										return new HPGauge(m_Player, 0.0f, 0.0f, Color.white);
									case (int)EParts.AP:
										return new APTask(m_Player);
									case (int)EParts.PEDESTAL:
										return new Pedestal(m_Player);
									case (int)EParts.GLAY_TONE:
										return new GlayTone(m_Player);
									case (int)EParts.MAGIC_SQUARE:
										return new MagicSquare();
									default:
										return base.createContentTask(iAnimationIndex);
									}
								}

								protected override bool isReady()
								{
									// The board counts as ready once the icon task is no longer
									// active.
									return m_IconTask.IsActive() == false ? true : false;
								}

								/// <summary>
								/// アイコンを司るタスク
								/// </summary>
								private class IconTask : SsSpriteBaseTask
								{
									private int m_iCharaID;

									public IconTask(int iCharaID)
									{
										m_iCharaID = iCharaID;
										return;
									}

									/// <summary>
									/// After re-parenting, the icon takes on its anchor's Unity
									/// layer so both sit on the same layer.
									/// </summary>
									public void SetParentGameObject(GameObject parentGameObject)
									{
										base.SetParentGameObject(parentGameObject);

										getGameObject().layer = parentGameObject.layer;
										return;
									}

									protected override void initialize()
									{
										base.initialize();

										// The icon's sprite starts disabled right after base
										// initialization.
										enableSprite(false);
										return;
									}

									protected override ResourceDefine.ECategory getLoadDataCategory()
									{
										// The icon is loaded from the CHARABATTLEICON category,
										// using the chara ID as the index.
										return ResourceDefine.ECategory.CHARABATTLEICON;
									}

									protected override int getLoadDataIndex()
									{
										return m_iCharaID;
									}
								}

								/// <summary>
								/// ボード本体
								/// </summary>
								private class BoardPartTask : MenuPartTask
								{
									/// <summary>
									/// These are indices of sub-parts inside the board body
									/// animation. BoardTask uses them as anchor objects and touch
									/// targets.
									/// </summary>
									public enum EParts
									{
										BODY = 0,
										ICON = 1,
										FRAME = 2,
										AP = 3,
										LV_TEXT = 4,
										LV = 5,
										HP_GAUGE = 6,
										CURE_EFFECT = 7,
										BONUS_EFFECT_PARENT = 8
									}

									/// <summary>
									/// Each blink index equals its plain index plus 6, for example
									/// HOLY 4 becomes HOLY_BLINK 10. Indices 3 and 9 have no entry.
									/// </summary>
									private enum EAnimation
									{
										FIRE = 0,
										WATER = 1,
										WIND = 2,
										HOLY = 4,
										DARK = 5,
										FIRE_BLINK = 6,
										WATER_BLINK = 7,
										WIND_BLINK = 8,
										HOLY_BLINK = 10,
										DARK_BLINK = 11
									}

									private PlayerChief.Player m_Player;
									/// <summary>
									/// This flag is true while the looping blink animation plays.
									/// It makes repeated Blink calls do nothing.
									/// </summary>
									private bool m_bBlink;

									public BoardPartTask(PlayerChief.Player player)
									{
										m_Player = player;
										return;
									}

									public bool IsPush()
									{
										// Only a touch on the BODY part counts as a push.
										return IsTouchPart((int)EParts.BODY);
									}

									public void ShowLv()
									{
										// The "Lv" label and the level value are shown or hidden
										// together.
										showText((int)EParts.LV_TEXT, true);
										showText((int)EParts.LV, true);
										return;
									}

									public void HideLv()
									{
										showText((int)EParts.LV_TEXT, false);
										showText((int)EParts.LV, false);
										return;
									}

									public void Blink()
									{
										blink();
										return;
									}

									public void BlinkCancel()
									{
										// Cancelling replays the attribute's non-looping color
										// animation, which also clears m_bBlink.
										setColor();
										return;
									}

									protected override void initialize()
									{
										// The board body sits at its parent's origin and is paused
										// before its color animation is chosen.
										setPosition(Vector3.zero);
										placeDrawPriority();
										pause();
										setColor();

										setTextAffectParentColor((int)EParts.LV_TEXT, false);
										setText((int)EParts.LV_TEXT, "Lv");

										setTextAffectParentColor((int)EParts.LV, false);
										// The level is written once, at initialize. Nothing in
										// this class updates the text when the level changes
										// later.
										setText((int)EParts.LV, m_Player.GetLv().ToString());
										return;
									}

									private void setColor()
									{
										// If the attribute is not one of the five listed,
										// iAnimation stays 0, the FIRE animation.
										int iAnimation = 0;

										switch( m_Player.GetAttribute() )
										{
										case Define.EAttribute.FIRE:
											iAnimation = (int)EAnimation.FIRE;
											break;
										case Define.EAttribute.WATER:
											iAnimation = (int)EAnimation.WATER;
											break;
										case Define.EAttribute.WIND:
											iAnimation = (int)EAnimation.WIND;
											break;
										case Define.EAttribute.HOLY:
											iAnimation = (int)EAnimation.HOLY;
											break;
										case Define.EAttribute.DARK:
											iAnimation = (int)EAnimation.DARK;
											break;
										}

										playAnimation(iAnimation);
										setLoop(false);

										m_bBlink = false;
										return;
									}

									private void blink()
									{
										// This early return keeps a second Blink call from
										// restarting the blink loop from its first frame.
										if(m_bBlink == true)
											return;

										// As in setColor, an unlisted attribute leaves iAnimation
										// at 0.
										int iAnimation = 0;

										switch( m_Player.GetAttribute() )
										{
										case Define.EAttribute.FIRE:
											iAnimation = (int)EAnimation.FIRE_BLINK;
											break;
										case Define.EAttribute.WATER:
											iAnimation = (int)EAnimation.WATER_BLINK;
											break;
										case Define.EAttribute.WIND:
											iAnimation = (int)EAnimation.WIND_BLINK;
											break;
										case Define.EAttribute.HOLY:
											iAnimation = (int)EAnimation.HOLY_BLINK;
											break;
										case Define.EAttribute.DARK:
											iAnimation = (int)EAnimation.DARK_BLINK;
											break;
										}

										playAnimation(iAnimation);
										setLoop(true);

										m_bBlink = true;
										return;
									}
								}

								/// <summary>
								/// 台座などのベースを司るタスク
								/// </summary>
								private class BaseTask : MenuPartTask
								{
									public void SetParentGameObject(GameObject gameObject)
									{
										// The object is re-parented and then reset to local origin
										// and unit scale. Any offset must therefore be applied
										// after this call.
										getGameObject().transform.parent = gameObject.transform;
										setPosition(Vector3.zero);
										setScale(Vector3.one);
										return;
									}
								}

								/// <summary>
								/// HP枠を司るタスク
								/// </summary>
								private class HPFrame : BaseTask
								{
									private enum EStep
									{
										IDLE,
										REST
									}

									private enum EAnimation
									{
										DEFAULT = 0,
										HEEL = 1
									}

									private PlayerChief.Player m_Player;
									private EStep m_Step;

									public HPFrame(PlayerChief.Player player)
									{
										m_Player = player;
										return;
									}

									protected override void initialize()
									{
										playDefaultAnimation();
										m_Step = EStep.IDLE;
										return;
									}

									/// <summary>
									/// In IDLE, the frame switches to the looping heal animation
									/// once the player is resting with HP below max. In REST, it
									/// returns to the hidden default as soon as either condition
									/// fails, for example when HP reaches max while still resting.
									/// </summary>
									protected override void exec()
									{
										switch(m_Step)
										{
										case EStep.IDLE:
											if(m_Player.IsRest() == true &&
											   m_Player.GetHP() < m_Player.GetHPMax() )
											{
												playHeelAnimation();
												m_Step = EStep.REST;
											}
											break;
										case EStep.REST:
											if(m_Player.IsRest() == true &&
											   m_Player.GetHP() < m_Player.GetHPMax() )
											{
												break;
											}

											playDefaultAnimation();
											m_Step = EStep.IDLE;
											break;
										}
										return;
									}

									/// <summary>
									/// The default animation is paused, forced to update so its
									/// frame is applied, and then its sprite is hidden. The frame
									/// is therefore invisible outside rest.
									/// </summary>
									private void playDefaultAnimation()
									{
										playAnimation((int)EAnimation.DEFAULT);
										setLoop(false);
										pause();
										forceUpdate();
										enableSprite(false);
										return;
									}

									/// <summary>
									/// The heal animation loops and its sprite is shown. It stays
									/// that way until exec calls playDefaultAnimation.
									/// </summary>
									private void playHeelAnimation()
									{
										playAnimation((int)EAnimation.HEEL);
										setLoop(true);
										enableSprite(true);
										return;
									}
								}

								/// <summary>
								/// HPゲージを司るタスク
								/// </summary>
								private class HPGauge : BaseTask
								{
									private enum EStep
									{
										IDLE,
										WAIT,
										DECREASE
									}

									private enum EParts
									{
										GAUGE = 0
									}

									private PlayerChief.Player m_Player;
									/// <summary>
									/// This is the number of seconds over which the displayed HP
									/// slides to the new value.
									/// </summary>
									private float m_fUpdateTime;
									/// <summary>
									/// This is the number of seconds to wait before sliding starts.
									/// </summary>
									private float m_fDelay;
									private float m_fWaitTime;
									/// <summary>
									/// This is the HP value currently drawn. It is kept apart from
									/// the player's live HP so the gauge can lag behind.
									/// </summary>
									private int m_iHp;
									/// <summary>
									/// This is the last value passed to setGauge, which lets
									/// unchanged values skip setFrame.
									/// </summary>
									private int m_iOldHp;
									/// <summary>
									/// This is the fractional HP during the slide. m_iHp is its
									/// value truncated to an int.
									/// </summary>
									private float m_fCalcHp;
									/// <summary>
									/// This is the slide rate in HP per second, computed once when
									/// sliding starts.
									/// </summary>
									private float m_fAddHp;
									private Color m_Color;
									private EStep m_Step;

									public HPGauge(PlayerChief.Player player, float fUpdateTime, float fDelay, Color color)
									{
										m_Player = player;
										m_fUpdateTime = fUpdateTime;
										m_fDelay = fDelay;
										m_Color = color;
										return;
									}

									protected override void initialize()
									{
										setLoop(false);
										m_iHp = m_Player.GetHP();
										// Setting this to -1 makes the first setGauge call redraw,
										// unless the HP is also -1.
										m_iOldHp = -1;
										setGauge(m_iHp);

										// White means keep the animation's own color, so no tint
										// is applied.
										if(m_Color != Color.white)
											setColor((int)EParts.GAUGE, m_Color);

										enableSprite(false);
										m_Step = EStep.IDLE;
										return;
									}

									/// <summary>
									/// In IDLE, any HP change starts either WAIT or DECREASE. For
									/// example, on the red gauge, HP dropping from 100 to 60 waits
									/// 0.5 s, then slides at -400 HP/s and finishes after 0.1 s.
									/// </summary>
									protected override void exec()
									{
										switch(m_Step)
										{
										case EStep.IDLE:
											if(m_Player.GetHP() != m_iHp)
											{
												m_fWaitTime = 0;
												m_fCalcHp = m_iHp;

												if(m_fDelay > 0.0f)
												{
													m_Step = EStep.WAIT;
												}
												else
												{
													// If the update time is 0 or less, the divisor
													// becomes 1. DECREASE then ends on its first frame
													// anyway, because m_fWaitTime >= 0 holds at once.
													m_fAddHp = (m_Player.GetHP() - m_iHp) / (m_fUpdateTime > 0.0f ? m_fUpdateTime : 1.0f);
													m_Step = EStep.DECREASE;
												}
											}
											break;
										case EStep.WAIT:
											m_fWaitTime += Time.deltaTime;

											if(m_fWaitTime >= m_fDelay)
											{
												m_fWaitTime = 0.0f;
												// The rate is taken from the HP at the end of the
												// wait, so changes made during the wait merge into
												// one slide.
												m_fAddHp = (m_Player.GetHP() - m_iHp) / (m_fUpdateTime > 0.0f ? m_fUpdateTime : 1.0f);
												m_Step = EStep.DECREASE;
											}
											break;
										case EStep.DECREASE:
											m_fWaitTime += Time.deltaTime;
											// The cast truncates toward zero. For example, 92.4
											// becomes 92, and -0.5 becomes 0.
											m_fCalcHp += m_fAddHp * Time.deltaTime;
											m_iHp = (int)m_fCalcHp;

											// At the end, the gauge snaps to the player's current
											// HP, even if HP changed during the slide. If it
											// differs from the slide's target, the next IDLE frame
											// does not see a change, because m_iHp already equals
											// it.
											if(m_fWaitTime >= m_fUpdateTime)
											{
												m_iHp = m_Player.GetHP();
												m_Step = EStep.IDLE;
											}

											setGauge(m_iHp);
											break;
										}

										return;
									}

									private void setGauge(int iHp)
									{
										if(iHp == m_iOldHp)
											return;

										// For example, HP 45 with max 90 gives a rate of 0.5 and
										// frame 50. A max of 0 is treated as 1 to avoid dividing
										// by zero.
										float fRate = (float)iHp / (float)(m_Player.GetHPMax() != 0 ? m_Player.GetHPMax() : 1);
										setFrame(fRate * 100.0f);
										forceUpdate();
										m_iOldHp = iHp;
										return;
									}
								}

								/// <summary>
								/// APゲージを司るタスク
								/// </summary>
								private class APTask : BaseTask
								{
									/// <summary>
									/// INTRODUCTION does nothing until Start or Charge. The cycle
									/// then runs CHARGE, then CHANGE, then LOOP. From LOOP it goes
									/// to FAINT when HP drops to 0 or below, and back to CHARGE
									/// when the board moves.
									/// </summary>
									private enum EStep
									{
										INTRODUCTION,
										CHARGE,
										CHANGE,
										LOOP,
										FAINT,
									}

									private enum EAnimation
									{
										CHARGE = 0,
										CHANGE = 1,
										LOOP = 2
									}

									private PlayerChief.Player m_Player;
									/// <summary>
									/// This is set by MoveStart and cleared by MoveEnd. It blocks
									/// arming and drops a LOOP gauge back to CHARGE.
									/// </summary>
									private bool m_bMove;
									private EStep m_Step;

									public APTask(PlayerChief.Player player)
									{
										m_Player = player;
										return;
									}

									public void Start()
									{
										Charge();
										return;
									}

									public void Charge()
									{
										playAnimation((int)EAnimation.CHARGE);
										setLoop(false);
										m_Step = EStep.CHARGE;
										return;
									}

									public bool UseableSkill()
									{
										// Only the LOOP step, reached after AP hit 100 and the
										// CHANGE animation finished, counts as usable.
										return m_Step == EStep.LOOP ? true : false;
									}

									public void UpdateFrame()
									{
										// The AP value is used directly as the animation frame, so
										// AP 0 to 100 maps to frames 0 to 100.
										setFrame(m_Player.GetAP());
										return;
									}

									public void MoveStart()
									{
										m_bMove = true;
										return;
									}

									public void MoveEnd()
									{
										m_bMove = false;
										return;
									}

									protected override void initialize()
									{
										playAnimation((int)EAnimation.CHARGE);
										pause();

										// Players without a skill have their AP gauge object
										// deactivated.
										if(m_Player.IsSkillHolder() == false)
											SetActiveGameObject(false);

										m_bMove = false;
										m_Step = EStep.INTRODUCTION;
										return;
									}

									protected override void exec()
									{
										switch(m_Step)
										{
										// While charging, the frame follows AP every tick. The
										// CHANGE animation starts only when AP is at least 100,
										// the player is standing and the board is not moving.
										case EStep.CHARGE:
											setFrame(m_Player.GetAP());

											if(m_Player.GetAP() >= 100 &&
											   m_Player.IsStand() == true &&
											   m_bMove != true)
											{
												playAnimation((int)EAnimation.CHANGE);
												setLoop(false);
												m_Step = EStep.CHANGE;
											}
											break;
										case EStep.CHANGE:
											// The step waits here until the one-shot CHANGE
											// animation stops playing.
											if(isPlaying() == true)
												break;

											playAnimation((int)EAnimation.LOOP);
											setLoop(true);
											m_Step = EStep.LOOP;
											break;
										case EStep.LOOP:
											// Fainting takes priority over movement. Both cases
											// rewind to the paused CHARGE frame for the current
											// AP.
											if(m_Player.GetHP() <= 0)
											{
												reset();
												m_Step = EStep.FAINT;
											}
											else if(m_bMove == true)
											{
												reset();
												m_Step = EStep.CHARGE;
											}
											break;
										case EStep.FAINT:
											// On revival, the gauge goes straight back to LOOP
											// without recharging.
											if(m_Player.GetHP() > 0)
											{
												playAnimation((int)EAnimation.LOOP);
												m_Step = EStep.LOOP;
											}
											break;
										}

										return;
									}

									/// <summary>
									/// The CHARGE animation is shown paused at the frame equal to
									/// the current AP, so the gauge reads as a static fill.
									/// </summary>
									private void reset()
									{
										playAnimation((int)EAnimation.CHARGE);
										forceUpdate();
										pause();
										setFrame(m_Player.GetAP());
										return;
									}
								}

								/// <summary>
								/// 前衛か後衛かを表す台座タスク
								/// </summary>
								private class Pedestal : MenuPartTask
								{
									/// <summary>
									/// These indices match BoardPartTask's plain color animations
									/// and also leave 3 unused.
									/// </summary>
									private enum EAnimation
									{
										FIRE = 0,
										WATER = 1,
										WIND = 2,
										HOLY = 4,
										DARK = 5
									}

									private PlayerChief.Player m_Player;
									private bool m_bShow;

									public Pedestal(PlayerChief.Player player)
									{
										m_Player = player;
										return;
									}

									public void Participate()
									{
										play();
										return;
									}

									public void Leave()
									{
										// The pedestal is rewound to its first frame, forced to
										// update so that frame is drawn, and then paused.
										resetFrame();
										forceUpdate();
										pause();
										return;
									}

									protected override void initialize()
									{
										setPosition(Vector3.zero);
										placeDrawPriority();
										setLoop(false);

										int iAnimation = 0;

										// An attribute not listed keeps animation 0.
										switch( m_Player.GetAttribute() )
										{
										case Define.EAttribute.FIRE:
											iAnimation = (int)EAnimation.FIRE;
											break;
										case Define.EAttribute.WATER:
											iAnimation = (int)EAnimation.WATER;
											break;
										case Define.EAttribute.WIND:
											iAnimation = (int)EAnimation.WIND;
											break;
										case Define.EAttribute.HOLY:
											iAnimation = (int)EAnimation.HOLY;
											break;
										case Define.EAttribute.DARK:
											iAnimation = (int)EAnimation.DARK;
											break;
										}

										playAnimation(iAnimation);
										pause();
										m_bShow = true;
										return;
									}

									protected override void exec()
									{
										// m_bShow limits Show calls to transitions. The pedestal
										// hides when HP drops to 0 or below and reappears when HP
										// goes above 0.
										if(m_bShow == true)
										{
											if(m_Player.GetHP() <= 0)
											{
												Show(false);
												m_bShow = false;
											}
										}
										else
										{
											if(m_Player.GetHP() > 0)
											{
												Show(true);
												m_bShow = true;
											}
										}

										return;
									}
								}

								/// <summary>
								/// HPが0になったアバターと同じ色調にするタスク
								/// </summary>
								private class GlayTone : MenuPartTask
								{
									private PlayerChief.Player m_Player;
									private bool m_bShow;

									public GlayTone(PlayerChief.Player player)
									{
										m_Player = player;
										return;
									}

									protected override void initialize()
									{
										setLoop(false);
										pause();
										// The gray tone starts flagged as hidden, matching the
										// Show(false) in BoardTask.initialized.
										m_bShow = false;
										return;
									}

									protected override void exec()
									{
										if(m_bShow == false)
										{
											if(m_Player.GetHP() <= 0)
											{
												Vector3 v = getPosition();

												// 表示領域が足りないので位置をずらす
												v.z = SpriteStudio.Define.ObjectSpace * 2.0f;
												setPosition(v);

												Show(true);
												m_bShow = true;
											}
										}
										else
										{
											// The gray tone hides again once HP goes above 0.
											if(m_Player.GetHP() > 0)
											{
												Show(false);
												m_bShow = false;
											}
										}

										return;
									}
								}

								/// <summary>
								/// 必殺スキル発動可能通知エフェクトを司るタスク
								/// </summary>
								private class MagicSquare : MenuPartTask
								{
									private enum EStep
									{
										IDLE,
										APPEAR,
										LOOP,
										DISAPPEAR
									}

									private enum EAnimation
									{
										APPEAR = 0,
										LOOP = 1,
										DISAPPEAR = 2
									}

									/// <summary>
									/// This step is advanced by Appear and Disappear. exec then
									/// moves it on once each one-shot animation finishes.
									/// </summary>
									private EStep m_Step;

									public MagicSquare()
									{
										return;
									}

									public void Appear()
									{
										Vector3 v = getPosition();
										Vector3 p = getWorldPosition();
										// The local z becomes the old local z minus the world z.
										// With parents that have no rotation and a z scale of 1,
										// this puts the square at world z = 0. For example, local
										// -30 and world -50 become local 20.
										v.z = v.z - p.z;
										setPosition(v);

										// The object is activated before playing, because
										// initialize left it inactive.
										SetActiveGameObject(true);
										show(true);
										setLoop(false);
										playAnimation((int)EAnimation.APPEAR);
										m_Step = EStep.APPEAR;
										return;
									}

									public void Disappear()
									{
										// Unlike Appear, this does not reactivate the object. It
										// only starts the one-shot disappear animation.
										setLoop(false);
										playAnimation((int)EAnimation.DISAPPEAR);
										m_Step = EStep.DISAPPEAR;
										return;
									}

									protected override void initialize()
									{
										pause();
										// The square starts paused and inactive in IDLE until
										// Appear is called.
										setUpdateFrame(true);

										SetActiveGameObject(false);
										m_Step = EStep.IDLE;
										return;
									}

									protected override void exec()
									{
										// APPEAR switches to the looping animation once the
										// one-shot ends. DISAPPEAR hides and deactivates the
										// object and returns to IDLE. LOOP and IDLE do nothing
										// here.
										switch(m_Step)
										{
										case EStep.APPEAR:
											if(isPlaying() == true)
												break;

											setLoop(true);
											playAnimation((int)EAnimation.LOOP);
											m_Step = EStep.LOOP;
											break;
										case EStep.DISAPPEAR:
											if(isPlaying() == true)
												break;

											show(false);
											SetActiveGameObject(false);
											m_Step = EStep.IDLE;
											break;
										}

										return;
									}
								}
							}
						}

						/// <summary>
						/// フレームのゲームオブジェクトを司るタスク
						/// </summary>
						private class FrameTask : MenuBaseTask
						{
							private enum EParts
							{
								FRAME = 0
							}

							private enum EAnimation
							{
								DEFAULT = 0
							}

							public FrameTask()
							{
								return;
							}

							public void SetActiveGameObject(bool bFlag)
							{
								// This toggles the loaded GameObject directly, which also affects
								// its children.
								getGameObject().SetActive(bFlag);
								return;
							}

							public void SetParentGameObject(GameObject parentGameObject)
							{
								// After re-parenting, the frame takes on the parent's Unity layer.
								base.SetParentGameObject(parentGameObject);

								getGameObject().layer = parentGameObject.layer;
								return;
							}

							protected override void initialized()
							{
								// Once loading is done, content part 0 is placed at the origin
								// with its default animation looping.
								MenuPartTask task = getContentTask((int)EParts.FRAME);
								task.SetPosition( Vector3.zero );
								task.PlayAnimation( (int)EAnimation.DEFAULT );
								task.SetAnimationLoop(true);
								return;
							}

							protected override int getLoadDataIndex()
							{
								return 36;
							}
						}
					}
				}

				private interface IBuff
				{
					SpriteStudio.Task GetTask();
				}

				private interface IMoveObj
				{
					void Play();
					void Stop();
					void Erasure();
				}
			}

			/// <summary>
			/// モジュールのインスタンスにアクセスする
			/// </summary>
			private static partial class Control
			{
				/// <summary>
				/// This is the single Menu every Control method forwards to, except the BGM calls.
				/// SetInstance must run before any of them, or they throw NullReferenceException.
				/// </summary>
				private static Menu s_m_Instance;

				/// <summary>
				/// インスタンスを指定
				/// </summary>
				public static void SetInstance(Menu instance)
				{
					s_m_Instance = instance;
					return;
				}

				/// <summary>
				/// 経過時間計測開始
				/// </summary>
				public static void TimeStart()
				{
					// The game-wide timer starts first, then the menu resumes. TimeStop mirrors
					// this order with pause.
					Game.Control.TimeStart();
					s_m_Instance.play();
					return;
				}

				/// <summary>
				/// 経過時間計測停止
				/// </summary>
				public static void TimeStop()
				{
					Game.Control.TimeStop();
					s_m_Instance.pause();
					return;
				}

				/// <summary>
				/// BGM再生
				/// </summary>
				public static void PlayBGM()
				{
					// The BGM calls go only to Game.Control and never touch s_m_Instance, so they
					// work even before SetInstance.
					Game.Control.PlayBGM();
				}

				/// <summary>
				/// BGM停止
				/// </summary>
				public static void StopBGM()
				{
					Game.Control.StopBGM();
				}

				/// <summary>
				/// コンボのカウント
				/// </summary>
				public static void CountUpCombo()
				{
					s_m_Instance.countUpCombo();
					return;
				}

				/// <summary>
				/// コンボのクリア
				/// </summary>
				public static void ClearCombo()
				{
					s_m_Instance.clearCombo();
					return;
				}

				/// <summary>
				/// コンボの数を取得
				/// </summary>
				public static int GetComboCount()
				{
					return s_m_Instance.getComboCount();
				}

				/// <summary>
				/// 指定した属性のコインが手に入りやすくなるという情報を返す
				/// </summary>
				public static float SpecialCoinRate()
				{
					return s_m_Instance.specialCoinRate();
				}

				/// <summary>
				/// 発動したスキルのテキストの追加
				/// </summary>
				public static void AddSkillText(int iSkill)
				{
					s_m_Instance.addSkillText(iSkill);
					return;
				}

				/// <summary>
				/// ドロップ率アップエフェクトを表示
				/// </summary>
				public static void CoinUpEffect()
				{
					s_m_Instance.coinUpEffect();
					return;
				}

				/// <summary>
				/// ドロップ率アップエフェクトを非表示
				/// </summary>
				public static void ClearCoinUpEffect()
				{
					s_m_Instance.clearCoinUpEffect();
					return;
				}

				/// <summary>
				/// 時計を表示
				/// </summary>
				public static IClock ShowClock()
				{
					// The clock interface returned by the menu instance is passed on unchanged.
					return s_m_Instance.showClock();
				}

				/// <summary>
				/// ポップアップを表示
				/// </summary>
				public static void Popup(string str, Color color, Vector3 vWorldPosition, Vector3 vSize)
				{
					// The text, color, world position and size are passed straight to the menu's
					// popup.
					s_m_Instance.popup(str, color, vWorldPosition, vSize);
					return;
				}

				/// <summary>
				/// UI表示/更新スタート
				/// </summary>
				public static void EnableUI()
				{
					s_m_Instance.enableUI();
					return;
				}

				/// <summary>
				/// UI更新ストップ
				/// </summary>
				public static void DisableUI()
				{
					s_m_Instance.disableUI();
					return;
				}

				/// <summary>
				/// BG停止
				/// </summary>
				public static void BGStop(bool bFlag)
				{
					s_m_Instance.bgStop(bFlag);
					return;
				}

				/// <summary>
				/// 撤退
				/// </summary>
				public static void Comeback()
				{
					s_m_Instance.comeBack();
					return;
				}

				/// <summary>
				/// ボス登場
				/// </summary>
				public static void AdventBoss()
				{
					s_m_Instance.adventBoss();
					return;
				}

				/// <summary>
				/// ボス消失
				/// </summary>
				public static void RetreatBoss(Action callback)
				{
					// The callback is passed through unchanged. When it runs is decided by the
					// menu instance.
					s_m_Instance.retreatBoss(callback);
					return;
				}

				/// <summary>
				/// チュートリアルのウインドウを開く
				/// </summary>
				public static void OpenTutorialWindow(int iNo)
				{
					s_m_Instance.openTutorialWindow(iNo);
					return;
				}
			}
		}
	}
}
