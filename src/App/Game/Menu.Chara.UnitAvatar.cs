/*
 * Controls how a battle unit reacts to hits and buffs, and how the player side sets up and drives
 * its party. A blow-off launches the unit on an arc and faints it when its timer runs out. Timed
 * buffs are coroutines that set a field on the unit, wait out the skill duration, then restore the
 * neutral value. Buff effect tasks sit on the avatar and poll the unit each frame to show, hide or
 * end themselves. Avatar animates the character through a separate wrapper object, so moving or
 * reparenting the unit moves the sprite with it. PlayerChief builds Player and Helper units from
 * party and battle data, hands them to a CharaBoard, and passes battle phases on to it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace App
{
	namespace Game
	{
		public partial class Menu : MenuObj
		{
			private partial class Chara : MenuObj
			{
				private abstract partial class Unit : MenuObj, IMoveObj
				{
					/// <summary>
					/// Does nothing here; being virtual, a derived unit can supply its own healing
					/// display.
					/// </summary>
					protected virtual void cure(int iValue, Color color)
					{
					}

					/// <summary>
					/// オーラなしダメージポップ
					/// </summary>
					protected virtual void damagePopup(int iValue, Color color, Vector3 vSize)
					{
						// Shows the value as text in the given colour and size at this unit's
						// world position.
						Menu.Control.Popup(iValue.ToString(), color, this.GetWorldPosition(), vSize);
					}

					/// <summary>
					/// スーパーアーマー判定
					/// </summary>
					protected virtual bool isSuperArmor()
					{
						// The base unit reports no super armor; a derived unit has to override
						// this to resist knockback.
						return false;
					}

					/// <summary>
					/// アンデット判定
					/// </summary>
					protected virtual bool isUnDead()
					{
						return false;
					}

					/// <summary>
					/// 無敵判定
					/// </summary>
					protected virtual bool isInvincible()
					{
						return false;
					}

					/// <summary>
					/// 気絶演出
					/// </summary>
					protected virtual void swoon()
					{
					}

					/// <summary>
					/// 復活演出
					/// </summary>
					protected virtual void revive()
					{
					}

					/// <summary>
					/// 敵キャラのヒットエフェクト表示判定
					/// </summary>
					protected virtual bool isShowHitEffect()
					{
						// Hit effects are shown by default unless a derived unit returns false.
						return true;
					}

					/// <summary>
					/// スキル終了
					/// </summary>
					protected virtual void endSkill()
					{
					}

					/// <summary>
					/// フットワーク
					/// </summary>
					protected virtual void footwork()
					{
						m_Avatar.PlayFootworkAnimation();
						// If the unit is in STOP, changeStep ignores this step, so the looping
						// footwork animation plays but the step stays STOP.
						changeStep(EStep.FOOTWORK);
					}

					/// <summary>
					/// 吹っ飛び
					/// </summary>
					protected virtual void blowOffInit()
					{
						m_Avatar.PlayBlowOffAnimation();

						// The screen corners are found by converting the base screen's half width
						// and height, so the arc is measured against the visible screen edges.
						Vector2 vOwnScreenPos = m_Avatar.GetScreenPosition();
						float fCenterX = AppSystem.Define.ScreenBaseWidth * 0.5f;
						float fCenterY = AppSystem.Define.ScreenBaseHeight * 0.5f;
						Vector2 vRightTop = MenuObj.worldPositionToScreenPosition(getGameObject(), new Vector3(fCenterX, fCenterY, 0.0f));
						Vector2 vLeftDown = MenuObj.worldPositionToScreenPosition(getGameObject(), new Vector3(-fCenterX, -fCenterY, 0.0f));

						// Biases the flight direction by the unit's side of the screen. If the
						// unit's distance to the right edge is half of fCenterX, fScreenRate is
						// 15, the threshold is 65, and Random.Range(0, 100) (integers 0 to 99)
						// gives 35 chances in 100 of flying right. On the left half the distance
						// is negative, so the threshold drops below 50 and flying right becomes
						// more likely.
						float fScreenRate = 30.0f * (vOwnScreenPos.x > 0 ? vRightTop.x - vOwnScreenPos.x : vLeftDown.x - vOwnScreenPos.x) / fCenterX;
						bool bAngleLtoR = Random.Range(0, 100) >= 50 + fScreenRate;
						// This is the horizontal distance to the chosen screen edge, scaled by
						// c_m_fBlowOffLengthRate, so it is negative when the unit flies left.
						float fLength = (bAngleLtoR ? vRightTop.x - vOwnScreenPos.x : vLeftDown.x - vOwnScreenPos.x) * c_m_fBlowOffLengthRate;
						// The upward component scales with the size of fLength and not its sign,
						// so a leftward and a rightward flight rise by the same amount.
						float fRad = Mathf.Abs(fLength) * s_m_fBlowOffAngle;

						// 移動ベクトルを作る
						m_vMove = new Vector3(fLength, fRad);

						// GameObject上のローカル座標に変換してデータを補正
						m_vMove = MenuObj.screenPositionToLocalPosition(m_Avatar.GetGameObject(), (Vector2)m_vMove + vOwnScreenPos);
						// z is zeroed so the flight stays flat. The gravity set next is -2 times
						// the starting upward speed. For an upward speed of 100 it is -200, so the
						// speed reaches 0 at 0.5 s and the height returns to its start at 1.0 s,
						// which is when m_fWaitTime runs out.
						m_vMove = new Vector3(m_vMove.x / 1.0f, m_vMove.y / 1.0f, 0.0f);
						// 重力（1秒で0にするやつ）
						m_fGravity = -2 * m_vMove.y / 1.0f;
						// 余韻時間（撃破演出時間と合わせてみた）
						m_fWaitTime = 1.0f;

						// 前に持ってくる
						Vector3 vChangePos = m_Avatar.GetPosition();
						vChangePos.z = -20.0f;
						// Goes through the avatar, so once it has its wrapper object only that
						// wrapper moves.
						m_Avatar.SetPosition(vChangePos);

						// タイマー初期化
						m_fBlowOffEffectTime = 0.0f;
					}

					protected virtual void blowOffExec()
					{
						// m_fBlowOffEffectTime starts at 0, so the first frame that is still
						// within the wait time spawns a twinkle at once.
						float fPreYMove = m_vMove.y * Time.deltaTime;
						m_vMove.y += m_fGravity * Time.deltaTime;
						float fNextYMove = m_vMove.y * Time.deltaTime;

						// Adding half of (old step minus new step) turns the move into the average
						// of the old and new speeds times deltaTime. This keeps the arc exact
						// under constant gravity at any frame rate.
						addPosition(new Vector2(m_vMove.x * Time.deltaTime, m_vMove.y * Time.deltaTime + (fPreYMove - fNextYMove) * 0.5f));

						m_fWaitTime -= Time.deltaTime;
						m_fBlowOffEffectTime -= Time.deltaTime;
						// Fainting takes priority, so no twinkle is spawned on the frame the wait
						// ends; otherwise a twinkle repeats every c_m_fBlowOffEffectTime seconds.
						if (m_fWaitTime <= 0.0f)
						{
							faint();
						}
						else if (m_fBlowOffEffectTime <= 0.0f)
						{
							// キラキラ回数の調整
							Control.TwinkleEffect(m_Avatar.GetWorldPosition());
							m_fBlowOffEffectTime = c_m_fBlowOffEffectTime;
						}
					}

					/// <summary>
					/// ダメージによる吹っ飛び
					/// </summary>
					private void blowOff()
					{
						// The motion is set up before the step changes, so the first BLOW_OFF
						// update already has a velocity and gravity.
						blowOffInit();
						changeStep(EStep.BLOW_OFF);
					}

					/// <summary>
					/// アニメ更新
					/// </summary>
					private void changeStep(EStep step)
					{
						// STOP can be left only for BLOW_OFF, and that step is also saved in
						// m_TmpStep; every other request made while stopped is dropped.
						if (m_Step == EStep.STOP)
						{
							if (step != EStep.BLOW_OFF)
							{
								return;
							}
							m_TmpStep = step;
						}
						m_Step = step;
					}

					/// <summary>
					/// 属性効果値を減らす継続処理
					/// </summary>
					private IEnumerator resist(App.Game.Network.SSkill skillData)
					{
						playSE(410);
						// The resist value is a damage multiplier for the target attribute, so a
						// skill value of 0.3 gives 0.7. tgt_attr indexes the array directly and
						// has to be a valid index.
						m_afResist[skillData.tgt_attr] = 1.0f - skillData.value;
						// The reduction effect is added only while the support value for that
						// attribute is at least 1.0.
						if (m_afResist[skillData.tgt_attr] < 1.0f && m_afResistSupport[skillData.tgt_attr] >= 1.0f)
						{
							addTask<DamageDownEffectTask>(new DamageDownEffectTask(this, (Define.EAttribute)skillData.tgt_attr));
						}

						yield return new WaitForSeconds(skillData.duration);

						// This restores the neutral 1.0 rather than an earlier value. If the same
						// attribute is hit again before this ends, the first coroutine to finish
						// resets it.
						m_afResist[skillData.tgt_attr] = 1.0f;
					}

					/// <summary>
					/// 属性ドレイン効果値を増やす継続処理
					/// </summary>
					private IEnumerator drain(App.Game.Network.SSkill skillData)
					{
						playSE(406);
						// A non-zero drain value keeps DrainEffectTask alive through IsDrain until
						// it is zeroed below.
						m_afDrain[skillData.tgt_attr] = skillData.value;
						addTask<DrainEffectTask>(new DrainEffectTask(this, (Define.EAttribute)skillData.tgt_attr));

						yield return new WaitForSeconds(skillData.duration);

						m_afDrain[skillData.tgt_attr] = 0;
					}

					/// <summary>
					/// 貫通効果増加の継続処理
					/// </summary>
					private IEnumerator penetration(App.Game.Network.SSkill skillData)
					{
						playSE(410);
						// The rate and the flag are set together and cleared together, so
						// PenetrateEffectTask ends when the flag drops.
						m_fPenetrateRate = skillData.value;
						m_bPenetrate = true;
						addTask<PenetrateEffectTask>(new PenetrateEffectTask(this));

						yield return new WaitForSeconds(skillData.duration);

						m_bPenetrate = false;
						m_fPenetrateRate = 1.0f;
					}

					/// <summary>
					/// 追加ダメージの増加量を増やす継続処理
					/// </summary>
					private IEnumerator enchantFreeze(App.Game.Network.SSkill skillData)
					{
						playSE(410);
						// The skill value is scaled by 100, so 0.5 becomes 50.
						m_fEnchantFreezeTime = skillData.value * 100.0f;
						addTask<EnchantFreezeEffectTask>(new EnchantFreezeEffectTask(this));

						yield return new WaitForSeconds(skillData.duration);

						m_fEnchantFreezeTime = 0.0f;
					}

					/// <summary>
					/// 再発動時間の減少量を増やす継続処理
					/// </summary>
					private IEnumerator reloadUp(App.Game.Network.SSkill skillData)
					{
						playSE(410);
						// The reload rate becomes 1 plus the skill value, so 0.2 gives 1.2.
						m_fReloadRate = 1.0f + skillData.value;
						addTask<ReloadUpEffectTask>(new ReloadUpEffectTask(this));

						yield return new WaitForSeconds(skillData.duration);

						m_fReloadRate = 1.0f;
					}

					private IEnumerator reloadUp(float fValue, float fTime)
					{
						// This overload adds to and subtracts from a separate support sum, so
						// overlapping calls stack and each one removes only its own amount.
						m_fReloadRateSupport += fValue;
						yield return new WaitForSeconds(fTime);
						m_fReloadRateSupport -= fValue;
					}

					private float getReloadRate()
					{
						// The skill rate and the support sum add together, so 1.2 with 0.3 of
						// support gives 1.5.
						return m_fReloadRate + m_fReloadRateSupport;
					}

					/// <summary>
					/// スーパーアーマー継続処理
					/// </summary>
					private IEnumerator superArmor(float fValue, float fTime)
					{
						// The armor value is a multiplier, so a value of 0.4 leaves 0.6; the flag
						// is cleared again after fTime.
						m_fSuperArmor = 1.0f - fValue;
						m_bSuperArmor = true;

						yield return new WaitForSeconds(fTime);

						m_fSuperArmor = 1.0f;
						m_bSuperArmor = false;
					}

					/// <summary>
					/// Sprite task for a character body. Derived classes supply the four animation
					/// indices and, optionally, sound and voice hooks.
					/// </summary>
					protected abstract class Avatar : MenuCharaSBaseTask
					{
						protected abstract int getFootWorkAnimationIndex();
						protected abstract int getAttackAnimationIndex();
						protected abstract int getDamageAnimationIndex();
						protected abstract int getBlowOffAnimationIndex();

						public Avatar(int iCharaID)
						{
							// The character ID also picks the data this task loads, through
							// getLoadDataIndex.
							m_iCharaID = iCharaID;
						}

						public GameObject GetGameObject()
						{
							return m_GameObject;
						}

						public Vector3 GetWorldPosition()
						{
							// Reads the wrapper object, so it is only valid after initialize has
							// created it.
							return MenuObj.worldPositionToCameraLocalPosition(m_GameObject, m_GameObject.transform.position);
						}

						/// <summary>
						/// 親のオブジェクトにアタッチ
						/// </summary>
						public void SetPosition(GameObject parentGameObject)
						{
							// The sprite is zeroed, attached to the new parent, given the parent's
							// layer so the same camera draws it, and then started.
							setPosition(Vector3.zero);
							SetParentGameObject(parentGameObject);
							this.getGameObject().layer = parentGameObject.layer;
							play();
						}

						public bool IsHFlip()
						{
							return isHFlip();
						}

						public Vector2 GetScreenPosition()
						{
							return getScreenPosition();
						}

						public bool IsPush()
						{
							// True when the push point lies inside this sprite's bounds.
							return isContainsPoint(getPushWorldPosition());
						}

						public void PlayAnimation()
						{
							play();
						}

						public void PauseAnimation()
						{
							pause();
						}

						public int GetID()
						{
							return m_iCharaID;
						}

						/// <summary>
						/// m_GameObjectは吹っ飛び用なので、切り替える
						/// </summary>
						public void SetParentGameObject(GameObject parentGameObject)
						{
							// Before initialize there is no wrapper, so the task itself is
							// reparented. After that, the wrapper is moved instead and its local
							// position and scale are restored, because setting transform.parent
							// keeps the world transform.
							if (m_GameObject == null)
							{
								base.SetParentGameObject(parentGameObject);
							}
							else
							{
								Vector3 
								vLocalPosition = m_GameObject.transform.localPosition;
								Vector3 
								vLocalScale = m_GameObject.transform.localScale;

								m_GameObject.transform.parent = parentGameObject.transform;
								m_GameObject.transform.localPosition = vLocalPosition;
								m_GameObject.transform.localScale = vLocalScale;
							}
						}

						/// <summary>
						/// Same as the overload above, but the wrapper takes the given local
						/// position instead of keeping its own.
						/// </summary>
						public void SetParentGameObject(GameObject parentGameObject, Vector3 vPosition)
						{
							if (m_GameObject == null)
							{
								base.SetParentGameObject(parentGameObject, vPosition);
							}
							else
							{
								Vector3
								vLocalScale = m_GameObject.transform.localScale;

								m_GameObject.transform.parent = parentGameObject.transform;
								m_GameObject.transform.localPosition = vPosition;
								m_GameObject.transform.localScale = vLocalScale;
							}
						}

						public Vector3 GetPosition()
						{
							// Gives the wrapper's local position once it exists, so blow-off
							// movement and reparenting work on the same object.
							if (m_GameObject == null)
							{
								return base.GetPosition();
							}
							return m_GameObject.transform.localPosition;
						}

						public void SetPosition(Vector3 vPosition)
						{
							if (m_GameObject == null)
							{
								base.SetPosition(vPosition);
							}
							else
							{
								m_GameObject.transform.localPosition = vPosition;
							}
						}

						public void AddPosition(Vector3 vAdd)
						{
							// Built on GetPosition and SetPosition, so it moves whichever object
							// those two use.
							Vector3 vPosition = GetPosition();
							vPosition += vAdd;
							SetPosition(vPosition);
						}

						/// <summary>
						/// フットワークアニメーションの再生
						/// </summary>
						public virtual void PlayFootworkAnimation()
						{
							// Slots 0 to 3 follow the EAnimation order filled in initialize.
							// Footwork and blow-off loop, while attack and damage play once.
							replaceAnimation(m_aiAnimationIndex[0]);
							setLoop(true);
						}

						/// <summary>
						/// 攻撃アニメーションの再生
						/// </summary>
						public virtual void PlayAttackAnimation()
						{
							replaceAnimation(m_aiAnimationIndex[1]);
							setLoop(false);
							// -1 means no sound effect; the voice hook is called either way.
							if (getAttackSEIndex() != -1)
							{
								playSE(getAttackSEIndex());
							}
							getAttackVoice();
						}

						/// <summary>
						/// ダメージアニメーションの再生
						/// </summary>
						public virtual void PlayDamageAnimation()
						{
							replaceAnimation(m_aiAnimationIndex[2]);
							setLoop(false);
							if (getDamageSEIndex() != -1)
							{
								playSE(getDamageSEIndex());
							}
							getDamageVoice();
						}

						/// <summary>
						/// 吹っ飛びアニメーションの再生
						/// </summary>
						public virtual void PlayBlowOffAnimation()
						{
							replaceAnimation(m_aiAnimationIndex[3]);
							setLoop(true);
							if (getBlowOffSEIndex() != -1)
							{
								playSE(getBlowOffSEIndex());
							}
							getBlowOffVoice();
						}

						//----- virtual関数
						protected override void initialize()
						{
							// Hides the avatar, fills the animation table and creates the "avatar"
							// wrapper as a sibling of this task's object. The sprite is then
							// placed under the wrapper. The cast calls the base
							// SetParentGameObject, because this class's own version would move the
							// new wrapper instead of the sprite.
							base.initialize();

							Hide();

							m_aiAnimationIndex = new int[(int)EAnimation.TOTAL];
							m_aiAnimationIndex[(int)EAnimation.FOOTWORK00] = getFootWorkAnimationIndex();
							m_aiAnimationIndex[(int)EAnimation.ATTACK00] = getAttackAnimationIndex();
							m_aiAnimationIndex[(int)EAnimation.DAMAGE] = getDamageAnimationIndex();
							m_aiAnimationIndex[(int)EAnimation.BLOWOFF] = getBlowOffAnimationIndex();

							// オブジェクト初期化
							m_GameObject = new GameObject("avatar");
							m_GameObject.transform.parent = getGameObject().transform.parent;
							m_GameObject.transform.localPosition = Vector3.zero;
							m_GameObject.transform.localScale = Vector3.one;
							((SpriteStudio.Task)this).SetParentGameObject(m_GameObject);
						}

						protected override int getLoadDataIndex()
						{
							return m_iCharaID;
						}

						//--- オーバーライド用
						protected virtual int getAttackSEIndex()
						{
							// -1 is the "no sound" value checked by the Play methods.
							return -1;
						}
						protected virtual int getDamageSEIndex()
						{
							return -1;
						}
						protected virtual int getBlowOffSEIndex()
						{
							return -1;
						}

						protected virtual void getAttackVoice()
						{
						}
						protected virtual void getDamageVoice()
						{
						}
						protected virtual void getBlowOffVoice()
						{
						}

						/// <summary>
						/// The order has to match the slots 0 to 3 used by the Play methods; TOTAL
						/// is the table size.
						/// </summary>
						private enum EAnimation
						{
							FOOTWORK00 = 0,
							ATTACK00,
							DAMAGE,
							BLOWOFF,

							TOTAL,
						};

						//----- 以降変数置き場
						private int m_iCharaID;
						private int[] m_aiAnimationIndex;
						private GameObject m_GameObject;
					}

					/// <summary>
					/// Status effect drawn on a unit's avatar. It hides while the unit rests or is
					/// not standing, and subclasses decide through IsEnd when the unit's state has
					/// ended.
					/// </summary>
					private abstract class BuffTask : SsaListBaseTask
					{
						public BuffTask(Unit unit, int iEffectID)
						{
							m_Unit = unit;
							m_iEffectID = iEffectID;
						}

						public SpriteStudio.Task GetTask()
						{
							return this;
						}

						protected Unit getUnit()
						{
							return m_Unit;
						}

						protected override void initialize()
						{
							// 上位に出す
							setMidLayer();

							// ステータスアフェクトはアバターに張り付くので、
							// 奥でもぐり込むので手前に出す
							setPosition(new Vector3(0.0f, 0.0f, SpriteStudio.Define.ObjectSpace * 2));
							// The effect is offset by twice ObjectSpace in z and parented to the
							// avatar, so it follows the body and is drawn in front of it.
							SetParentGameObject(m_Unit.GetAvatarGameObject());

							// 指定したエフェクトに差し替え
							replaceAnimation(m_iEffectID);

							setLoop(true);

							// A unit that is already resting gets the effect hidden from the
							// start, and exec shows it again later.
							if (m_Unit.IsRest())
							{
								SetActiveGameObject(false);
								m_Step = EStep.IDLE;
							}
							else
							{
								m_Step = EStep.ACTIVE;
							}

							// The row is picked by the attribute's integer value. In the 20-frame
							// tables, value 2 selects frames 20 to 39, and row 0 is {0, 0}.
							float[,] table = getAnimationTable();
							int index = (int)getAttribute();
							setStartEndFrame(table[index, 0], table[index, 1]);
							resetFrame();

							play();
						}

						protected override void exec()
						{
							// Switches between shown and hidden each frame. It hides when the unit
							// rests or is not standing, and shows again only when both conditions
							// clear.
							switch (m_Step)
							{
								//----- これ出してるときの状態処理
								case EStep.ACTIVE:
									if (m_Unit.IsRest() || !m_Unit.IsStand())
									{
										SetActiveGameObject(false);
										m_Step = EStep.IDLE;
									}
									break;

								//----- 待機
								case EStep.IDLE:
									if (m_Unit.IsStand() && !m_Unit.IsRest())
									{
										SetActiveGameObject(true);
										m_Step = EStep.ACTIVE;
									}
									break;
							};
						}

						protected override void cleanUp()
						{
							// Destroys this effect's object when the task is cleaned up.
							GameObject.Destroy(getGameObject());
						}

						protected override ResourceDefine.ECategory getLoadDataCategory()
						{
							return ResourceDefine.ECategory.EFFECT;
						}

						protected override int getLoadDataIndex()
						{
							// Every buff loads the same effect data entry, and the constructor's
							// effect ID then picks the animation inside it.
							return 0;
						}

						private enum EStep
						{
							ACTIVE = 0,	// 回復中演出してます
							IDLE,		// してない
						}

						protected virtual Define.EAttribute getAttribute()
						{
							// Uses the unit's own attribute unless a subclass overrides it, as
							// DamageDownEffectTask does.
							return m_Unit.GetAttribute();
						}

						protected abstract float [,]getAnimationTable();

						//----- 以降変数置き場
						private Unit m_Unit = null;
						private int m_iEffectID;
						private EStep m_Step = EStep.ACTIVE;
					}

					private class AttackUpEffectTask : BuffTask
					{
						public AttackUpEffectTask(Unit unit) : base(unit, 3)	// 3 : player_eff_att
						{
						}

						public override bool IsEnd()
						{
							// Ends as soon as the unit is no longer enchanted.
							return getUnit().IsEnchant() == false;
						}

						static readonly float[,] s_m_afAnimationFrame = new float[,]{
							{ 0, 0},	// 常時表示
							{ 0, 19},	// 火
							{ 20, 39},	// 水
							{ 40, 59},	// 風
							{ 60, 79},	// 光
							{ 80, 99},	// 闇
						};

						protected override float [,]getAnimationTable()
						{
							return s_m_afAnimationFrame;
						}
					}

					private class DamageDownEffectTask : BuffTask
					{
						/// <summary>
						/// Keeps the attribute it was given, so the frame row follows the resisted
						/// attribute rather than the unit's own; its rows are 30 frames long.
						/// </summary>
						public DamageDownEffectTask(Unit unit, Define.EAttribute attribute) : base(unit, 5)	// 5 : player_df_down
						{
							m_Attribute = attribute;
						}

						public override bool IsEnd()
						{
							// Stays alive only while the unit still resists this attribute, which
							// resist ends when it restores 1.0.
							if (getUnit().IsResist(m_Attribute))
							{
								return false;
							}
							return true;
						}

						static readonly float[,] s_m_afAnimationFrame = new float[,]{
							{ 0, 0},	// 常時表示
							{ 0, 29},
							{ 30, 59},
							{ 60, 89},
							{ 90, 119},
							{ 120, 149},
						};

						protected override Define.EAttribute getAttribute()
						{
							return m_Attribute;
						}

						protected override float [,]getAnimationTable()
						{
							return s_m_afAnimationFrame;
						}
						private Define.EAttribute m_Attribute;
					}

					private class CoinUpEffectTask : BuffTask
					{
						public CoinUpEffectTask(Unit unit) : base(unit, 4)	// 4 : buffEffect_coin
						{
						}

						public override bool IsEnd()
						{
							// Ends as soon as the unit's coin-up state ends.
							return getUnit().IsCoinUp() == false;
						}

						static readonly float[,] s_m_afAnimationFrame = new float[,]{
							{ 0, 0},	// 常時表示
							{ 0, 19},	// 火
							{ 20, 39},	// 水
							{ 40, 59},	// 風
							{ 60, 79},	// 光
							{ 80, 99},	// 闇
						};

						protected override float [,]getAnimationTable()
						{
							return s_m_afAnimationFrame;
						}
					}

					private class DrainEffectTask : BuffTask
					{
						public DrainEffectTask(Unit unit, Define.EAttribute attribute) : base(unit, 3)	// 3 : player_eff_att
						{
							m_Attribute = attribute;
						}

						public override bool IsEnd()
						{
							// Ends once the drain value for this attribute is back at 0.
							return getUnit().IsDrain(m_Attribute) == false;
						}

						static readonly float[,] s_m_afAnimationFrame = new float[,]{
							{ 0, 0},	// 常時表示
							{ 0, 19},	// 火
							{ 20, 39},	// 水
							{ 40, 59},	// 風
							{ 60, 79},	// 光
							{ 80, 99},	// 闇
						};

						protected override float [,]getAnimationTable()
						{
							return s_m_afAnimationFrame;
						}

						private Define.EAttribute m_Attribute;
					}

					private class PenetrateEffectTask : BuffTask
					{
						public PenetrateEffectTask(Unit unit) : base(unit, 3)	// 3 : player_eff_att
						{
						}

						public override bool IsEnd()
						{
							// Ends when the penetration flag is cleared.
							return getUnit().IsPenetrate() == false;
						}

						static readonly float[,] s_m_afAnimationFrame = new float[,]{
							{ 0, 0},	// 常時表示
							{ 0, 19},	// 火
							{ 20, 39},	// 水
							{ 40, 59},	// 風
							{ 60, 79},	// 光
							{ 80, 99},	// 闇
						};

						protected override float [,]getAnimationTable()
						{
							return s_m_afAnimationFrame;
						}
					}

					private class EnchantFreezeEffectTask : BuffTask
					{
						public EnchantFreezeEffectTask(Unit unit) : base(unit, 3)	// 3 : player_eff_att
						{
						}

						public override bool IsEnd()
						{
							// Ends once the unit no longer reports enchant freeze.
							return getUnit().IsEnchantFreeze() == false;
						}

						static readonly float[,] s_m_afAnimationFrame = new float[,]{
							{ 0, 0},	// 常時表示
							{ 0, 19},	// 火
							{ 20, 39},	// 水
							{ 40, 59},	// 風
							{ 60, 79},	// 光
							{ 80, 99},	// 闇
						};

						protected override float [,]getAnimationTable()
						{
							return s_m_afAnimationFrame;
						}
					}

					private class ReloadUpEffectTask : BuffTask
					{
						public ReloadUpEffectTask(Unit unit) : base(unit, 3)	// 3 : player_eff_att
						{
						}

						public override bool IsEnd()
						{
							// Ends once the unit no longer reports reload up.
							return getUnit().IsReloadUp() == false;
						}

						static readonly float[,] s_m_afAnimationFrame = new float[,]{
							{ 0, 0},	// 常時表示
							{ 0, 19},	// 火
							{ 20, 39},	// 水
							{ 40, 59},	// 風
							{ 60, 79},	// 光
							{ 80, 99},	// 闇
						};

						protected override float [,]getAnimationTable()
						{
							return s_m_afAnimationFrame;
						}
					}

					/// <summary>
					/// Reuses the damage-down effect, frames and attribute, but its lifetime
					/// follows the super armor state instead of resistance.
					/// </summary>
					private class SuperArmorEffectTask : DamageDownEffectTask
					{
						public SuperArmorEffectTask(Unit unit, Define.EAttribute attribute) : base(unit, attribute)
						{
						}

						public override bool IsEnd()
						{
							return getUnit().IsSuperArmor() == false;
						}
					}

					private enum EStep
					{
						FOOTWORK = 0,
						ATTACK,
						DAMAGE,
						BLOW_OFF,
						FAINT,
						REST,
						STOP,
						REVIVE,
					}
				}

				private partial class PlayerChief : Chief
				{
					private partial class Player : Unit
					{
						/// <summary>
						/// The statics are shared by every Player; PlayerChief.init sets them
						/// through SetAffectionData before any player is built.
						/// </summary>
						static Player()
						{
							s_m_fAffectionUpTime = 0.0f;
							s_m_iUpUpperLimitAffection = 0;
						}

						/// <summary>
						/// Only stores its arguments; the popup callback lets the board show this
						/// player's damage numbers.
						/// </summary>
						public Player(SUnitData data, System.Action<Player, int, Color> popupCallback, VoiceList damageVoice, VoiceList skillVoice)
						{
							m_Data = data;
							m_DamageVoice = damageVoice;
							m_SkillVoice = skillVoice;
							m_PopupCallback = popupCallback;
						}

						public void SetAvatarParentGameObject(GameObject parentObject)
						{
							((PlayerAvatar)getAvatar()).SetParentGameObject(parentObject);
							// The coffin follows the avatar to the same parent.
							m_CoffinTask.SetParentGameObject(parentObject);
						}

						public void SetCoffinParentGameObject(GameObject parentObject)
						{
							m_CoffinTask.SetParentGameObject(parentObject);
						}

						private const float c_m_fClearWaitTime = 1.0f;	// 全滅後に挑戦するまでの時間

						private SUnitData m_Data;
						private VoiceList m_DamageVoice;
						private VoiceList m_SkillVoice;
						private EStep m_Step;
						private bool m_BattleMember;	// 戦った判定（経験値獲得基準になる）
						private float m_fParticipationTime;	// 戦闘時間
						private int m_iUpAffection;
						private bool m_bSuperArmor;

						private CoffinTask m_CoffinTask;
						private System.Action<Player, int, Color> m_PopupCallback;

						private SkillEffectTask m_SkillEffect;
						private PowerUpEffectTask m_PowerUpEffectTask;

						private float m_fClearWaitTime;
						private bool m_bClear;
						private bool m_bUndead;
						private bool m_bAffectionStop;

						private static float s_m_fAffectionUpTime;
						private static int s_m_iUpUpperLimitAffection;	// 全回復外での好感度増加値上限
					}

					public PlayerChief()
					{
					}

					/// <summary>
					/// ドラッグ先のUIのStarAnimation座標登録
					/// </summary>
					public void SetSubstitutePosition(GameObject position)
					{
						m_CharaBoard.SetParentGameObject(position);
					}

					/// <summary>
					/// 全体演出用キャラIndex描画座標
					/// </summary>
					public void SetCharaBoardFramePosition(GameObject position)
					{
						m_CharaBoard.SetFramePosition(position);
					}

					/// <summary>
					/// アクセサリ（星）を集めた
					/// </summary>
					public void AddStar(int iLineNo, int iAmount, Define.EAttribute attribute)
					{
						// The line number is resolved to a battle member by the board, not by
						// indexing m_aPlayer.
						Player player = m_CharaBoard.GetBattleMember(iLineNo);
						player.AddStar(iAmount, attribute);
					}

					/// <summary>
					/// ボーナスエフェクト用のオブジェクト
					/// </summary>
					public GameObject GetBonusEffectParentGameObject(int iCharaNo)
					{
						return m_CharaBoard.GetBonusEffectParentGameObject(iCharaNo);
					}

					/// <summary>
					/// ボーナスエフェクト用のオブジェクト
					/// </summary>
					public Unit GetBonusUnit(int iCharaNo)
					{
						// Unlike the method above, this indexes the party array directly in party
						// order.
						return m_aPlayer[iCharaNo];
					}

					/// <summary>
					/// スキルゲージ更新
					/// </summary>
					public void UpdateSkillGauge(int iCharaNo)
					{
						m_CharaBoard.UpdateSkillGauge(iCharaNo);
					}

					/// <summary>
					/// 全員のアニメーションを再生
					/// </summary>
					public void Play()
					{
						m_CharaBoard.Play();
					}

					/// <summary>
					/// 全員のアニメーションを停止
					/// </summary>
					public void Pause()
					{
						m_CharaBoard.Pause();
					}

					public void SetComebackData(PlayerData data)
					{
						int iLength = m_aPlayer.Length;
						SUnitParameter[] data_ = new SUnitParameter[iLength];
						// Copies each player's parameters into a new array, in party order, and
						// stores it in the comeback data.
						for (int i = 0; i < iLength; i++)
						{
							m_aPlayer[i].CopyParameter(ref data_[i]);
						}
						data.SetParameterArray(data_);
					}

					public void ReflectComebackData(PlayerData data)
					{
						SUnitParameter[] data_ = data.GetParameterArray();
						if (data_ == null)
						{
							return;
						}

						// Uses the shorter of the two lengths, so 5 saved entries for 4 players
						// restore 4; a null array restores nothing.
						int iLoopLength = data_.Length >= m_aPlayer.Length ? m_aPlayer.Length : data_.Length;
						for (int i = 0; i < iLoopLength; i++)
						{
							m_aPlayer[i].ReflectParameter(data_[i]);
						}
					}

					/// <summary>
					/// 全員攻撃開始時ロック
					/// </summary>
					public void StartAllAttack()
					{
						m_CharaBoard.TouchLock();
					}

					/// <summary>
					/// 全員攻撃終了時アンロック
					/// </summary>
					public void EndAllAttack()
					{
						m_CharaBoard.TouchUnLock();
					}

					/// <summary>
					/// スキル終了
					/// </summary>
					public override void EndSkill()
					{
						// The board ends its skill display before the base class ends the skill.
						m_CharaBoard.EndSkill();
						base.EndSkill();
					}

					protected override void init()
					{
						// ハートMAXか
						{
							Data data_ = (Data)App.Data.GetSceneTemporaryData();
							// Affection limits are set on the Player statics before any player is
							// created.
							Player.SetAffectionData(data_.GetData().love_time, data_.GetData().love_max);
						}

						PartyData party = ((Data)App.Data.GetSceneTemporaryData()).GetParty();
						List<MemberData> memberList = party.GetMemberList();
						int iCount = memberList.Count;
						m_aPlayer = new Player[iCount];

						//----- 一時データにして、助っ人かどうか判定するために作る
						App.Game.Network.SBattleData battleData = ((Data)App.Data.GetSceneTemporaryData()).GetData();
						// Index iCount - 1 is always set from help_chara after the loop,
						// overwriting anything the loop put there.
						SUnitData[] unitData = new SUnitData[iCount];
						for (int i = 0; i < battleData.membar_list.Length; i++)
						{
							unitData[i] = new SUnitData(memberList[i], battleData.membar_list[i].skill, battleData.membar_list[i].atk_prm, battleData.membar_list[i].is_ex_effect);
						}
						// 助っ人追加
						unitData[iCount - 1] = new SUnitData(memberList[iCount - 1],
								battleData.help_chara.skill, battleData.help_chara.atk_prm, battleData.help_chara.is_ex_effect);

						// 各キャラにセリフのセリフのリストアタッチ
						for (int i = 0; i < iCount; i++)
						{
							VoiceList dVoiceList = null;
							VoiceList sVoiceList = null;

							// 各キャラに攻撃セリフのリストアタッチ
							int uunique_id = unitData[i].unitData.GetData().iUniqueId;
							// A voice list stays null when no resource exists for that unique ID.
							if (isExistsResourceInfo(ResourceDefine.ECategory.DAMAGEVOICELIST, uunique_id))
							{
								dVoiceList = getResource(ResourceDefine.ECategory.DAMAGEVOICELIST, uunique_id) as VoiceList;
							}
							// 各キャラにスキルセリフのリストアタッチ
							if (isExistsResourceInfo(ResourceDefine.ECategory.SKILLVOICELIST, uunique_id))
							{
								sVoiceList = getResource(ResourceDefine.ECategory.SKILLVOICELIST, uunique_id) as VoiceList;
							}

							// 助っ人
							if (i == iCount - 1)
							{
								// Only the last slot becomes a Helper; all earlier slots are
								// Players.
								m_aPlayer[i] = addUnit<Helper>(new Helper(unitData[i], charaBoardPopup, dVoiceList, sVoiceList));
							}
							else
							{
								m_aPlayer[i] = addUnit<Player>(new Player(unitData[i], charaBoardPopup, dVoiceList, sVoiceList));
							}
						}

						// The board is built after every player exists, because it takes the
						// finished array.
						m_CharaBoard = addMenu<CharaBoard>(new CharaBoard(m_aPlayer));
					}

					protected override void startUp()
					{
						// Avatars stay inactive from start-up until battleStart shows them again.
						m_CharaBoard.SetBattleMemberCallback(setBattleMember);

						foreach (Player player in m_aPlayer)
						{
							player.GetAvatarGameObject().SetActive(false);
						}
					}

					protected override void battleStart()
					{
						foreach (Player player in m_aPlayer)
						{
							player.GetAvatarGameObject().SetActive(true);
						}

						((PlayerCommander)getCommander()).BattleStart();
						// A tutorial battle delays the board's start through waitEnter; otherwise
						// it starts at once.
						playSE(208);

						// チュートリアルバトルかどうか
						if (((Data)App.Data.GetSceneTemporaryData()).IsTutorial())
						{
							// 入場アニメーション待ち
							setCoroutine(waitEnter());
						}
						else
						{
							// 通常バトル開始
							m_CharaBoard.Start();
						}
					}

					protected override void revive()
					{
						m_CharaBoard.Revive();
					}

					protected override void gameSet()
					{
						m_CharaBoard.GameSet();
					}

					protected override void comeBackReStart()
					{
						m_CharaBoard.ClearGameSet();
					}

					protected override void update()
					{
					}

					protected override void lateUpdate()
					{
						// 向こうのペイン入れ替え前にフレーム内に合わせたキャラ名に対して不利属性を固定するのでこっち
						PlayerCommander commander = (PlayerCommander)getCommander();
						// Each frame the board blinks the members that have an advantage against
						// the commander's current targets.
						m_CharaBoard.BlinkAdvantageMember(commander.GetTargets());
					}

					protected override Commander createCommander()
					{
						return new PlayerCommander();
					}

					private struct SUnitData
					{
						/// <summary>
						/// Groups one member with its skill, attack parameters and power-up flag
						/// for the Player constructor.
						/// </summary>
						public SUnitData(MemberData _unitData, App.Game.Network.SSkill _skillData, App.Game.Network.AtkParam _attackParam, bool _bPowerUp)
						{
							unitData = _unitData;
							skillData = _skillData;
							attackParam = _attackParam;
							bPowerUp = _bPowerUp;
						}

						public MemberData unitData;
						public App.Game.Network.SSkill skillData;
						public App.Game.Network.AtkParam attackParam;
						public bool bPowerUp;
					}

					private void setBattleMember(Player[] aBattleMember, List<Player> playerList, int iMoveBlock)
					{
						PlayerCommander commander = (PlayerCommander)getCommander();
						commander.SetUnit(aBattleMember, playerList, iMoveBlock);
						// The board stays locked until the commander reports that the change is
						// finished.
						m_CharaBoard.Lock();
						setCoroutine(waitCharaChange());
					}

					private System.Collections.IEnumerator waitCharaChange()
					{
						// Checks the commander once per frame and unlocks the board when it stops
						// changing.
						while (((PlayerCommander)getCommander()).IsChange())
						{
							yield return null;
						}
						m_CharaBoard.UnLock();
					}

					private void charaBoardPopup(Player player, int iValue, Color color)
					{
						m_CharaBoard.Popup(player, iValue, color);
					}

					/// <summary>
					/// 入場アニメーション待ち
					/// </summary>
					private IEnumerator waitEnter()
					{
						// Waits half a second for the entry animation, starts the board, then
						// opens the first tutorial window.
						yield return new WaitForSeconds(0.5f);
						// バトル開始
						m_CharaBoard.Start();

						// チュートリアルウインドウ表示
						Menu.Control.OpenTutorialWindow(0);
					}

					/// <summary>
					/// Holds the party in party order, with the helper always in the last slot.
					/// </summary>
					private Player[] m_aPlayer;
					private Player m_DragTarget;
					private CharaBoard m_CharaBoard;
				}
			}
		}
	}
}
