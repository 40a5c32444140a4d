/*
 * Game menu tasks for character scenes. HeartTask parents a heart sprite to a given object. It
 * bounces the sprite on a floor with gravity, then glides it to the parent's origin at unit scale.
 * SystemicTask loads a character resource by id and starts it paused on the near layer. Unit is
 * the abstract base for battle units: awake builds the avatar and parameters, and exec runs a
 * per-frame step machine covering attacks, rest healing and recovery from damage or revival.
 * Damage, buffs and skills change the shared parameters and rates that exec and the shot helpers
 * read. Both move-object callbacks must be set before awake and before destruction, because awake
 * and onDestroy invoke them directly.
 */
using UnityEngine;
using System.Collections.Generic;
using App;
using SpriteStudio;
using App.Game.Network;


namespace App {
namespace Game {
public partial class Menu : MenuObj 
{
	private partial class Chara : MenuObj
	{
		private partial class Item : MenuObj
		{
			private partial class Heart : ItemObj
			{
				/// <summary>
				/// Drives one heart through BOUND, WAIT and MOVE to END, or jumps straight to END
				/// when created direct.
				/// </summary>
				private class HeartTask : BaseTask
				{
					private enum EStep
					{
						BOUND,
						WAIT,
						MOVE,
						END
					}

					private const float c_m_fGravity = 300f;
					private const float c_m_fBoundTime = 0.5f;
					private const float c_m_fMoveTime = 0.15f;
					private const float c_m_fWaitTime = 0.5f;
					private const float c_m_fScale = 1.5f;
					private const float c_m_fMaxAddScale = 0.5f;
					private const float c_m_fCoefficientOfRestitution = 0.5f;

					/// <summary>
					/// Rows are indexed by the grade passed to the constructor, so the grade must
					/// be 0 to 4; column 0 is the start frame and column 1 the end frame.
					/// </summary>
					private static readonly float[,] s_m_afAnimationFrame = new float[,] 
					{ { 0f, 0f },
					  { 2f, 2f },
					  { 1f, 1f },
					  { 0f, 0f },
					  { 3f, 3f }};

					private Vector3 m_vPosition;
					private GameObject m_ParentGameObject;
					private int m_iGrade;
					private bool m_bDirect;

					private float m_fWaitTime;

					private Vector2 m_vSpeed;
					private float m_fAddScale;
					private float m_fDecreaseScale;
					private EStep m_Step;

					private float m_fGravity;
					private int m_iBound;
					private float m_fFloorY;

					public HeartTask(Vector3 vPosition, GameObject parentGameObject, int iGrade, bool bDirect)
					{
						m_vPosition = vPosition;
						m_ParentGameObject = parentGameObject;
						m_iGrade = iGrade;
						m_bDirect = bDirect;
					}
					
					protected override void initialize()
					{
						setMidLayer();

						replaceAnimation(1);
						setStartEndFrame(s_m_afAnimationFrame[m_iGrade, 0], s_m_afAnimationFrame[m_iGrade, 1]);
						GameObject obj = getGameObject();
						obj.transform.parent = m_ParentGameObject.transform;

						// A direct heart is placed at the parent's origin at unit scale with no
						// animation; exec has no END case, so it then stays idle.
						if (m_bDirect) {
							setPosition(Vector3.zero);
							setScale(Vector3.one);
							m_Step = EStep.END;
						} else {
							// The world position is converted into the parent's local space, and z
							// is zeroed so the sprite sits on the parent's plane.
							Vector3 vLocalPosition = m_ParentGameObject.transform.worldToLocalMatrix.MultiplyPoint3x4(m_vPosition);
							vLocalPosition.z = 0f;
							obj.transform.localPosition	= vLocalPosition;
							obj.transform.localScale = new Vector3(c_m_fScale, c_m_fScale, 1f);
							
							m_vSpeed.x = 0f;
							// Initial upward speed is random between 1000 and 1300. Gravity is set
							// to -2v/0.5, so the first arc returns to the floor after exactly
							// c_m_fBoundTime. For example, v = 1200 gives gravity -4800, and the
							// speed reaches zero after 0.25 s.
							m_vSpeed.y = Random.Range(0f, c_m_fGravity) + 1000f;
							m_fGravity = -2f * m_vSpeed.y / c_m_fBoundTime;
							m_fAddScale = 10f;
							// Scale uses the same scheme as height: it grows at 10 per second and
							// slows at -40 per second², so with no landing it would peak at +1.25
							// after 0.25 s.
							m_fDecreaseScale = -2f * m_fAddScale / c_m_fBoundTime;
							// The starting local height becomes the floor that every later bounce
							// is tested against.
							m_fFloorY = obj.transform.localPosition.y;
							m_iBound = 0;
							
							m_Step = EStep.BOUND;
						}
					}
					
					protected override void exec()
					{
						switch (m_Step) {
							case EStep.BOUND:
								bound();
								break;
							case EStep.WAIT:
								m_fWaitTime -= Time.deltaTime;
								if (m_fWaitTime <= 0f) {
									// The wait timer is reused as the MOVE countdown of 0.15 s.
									// Velocity is set to -position/0.15 so the sprite reaches the
									// origin when the timer runs out. For example, position (30,
									// -60) gives velocity (-200, 400).
									m_fWaitTime = c_m_fMoveTime;
									m_vSpeed = (Vector2)getPosition() * -1f / m_fWaitTime;
									// The scale rate is (1 - scale.x)/0.15, so a scale of 1.5
									// shrinks by about 3.33 per second to reach 1.
									m_fAddScale = ((getScale() - Vector3.one) * -1f / m_fWaitTime).x;
									m_Step = EStep.MOVE;
								}
								break;
							case EStep.MOVE:
								m_fWaitTime -= Time.deltaTime;
								if (m_fWaitTime <= 0f) {
									// The final snap removes any overshoot or shortfall left by
									// the variable frame time.
									setPosition(Vector3.zero);
									setScale(Vector3.one);
									m_Step = EStep.END;
								} else {
									addPosition(m_vSpeed * Time.deltaTime);
									Vector3 vAdd = getScale();
									vAdd += new Vector3(m_fAddScale * Time.deltaTime, m_fAddScale * Time.deltaTime, 0f);
									setScale(vAdd);
								}
								break;
						}
					}

					private void bound()
					{
						// The step uses the average of the old and new velocity. The old-velocity
						// displacement is taken first, then half of the change after gravity is
						// added, which keeps arcs steady across frame rates.
						Vector3 vAdd = (Vector3)m_vSpeed * Time.deltaTime;
						float fAdd2y = (float)m_fGravity * Time.deltaTime;
						m_vSpeed.y += fAdd2y;
						vAdd.y += (m_vSpeed.y * Time.deltaTime - vAdd.y) * 0.5f;
						Vector3 vNext = getPosition();
						vNext += vAdd;

						// Scale is integrated with the same averaging, using m_fDecreaseScale as
						// its acceleration.
						vAdd = new Vector3(m_fAddScale, m_fAddScale, 0f) * Time.deltaTime;
						float fAdd2Scale = m_fDecreaseScale * Time.deltaTime;
						m_fAddScale += fAdd2Scale;
						vAdd += (new Vector3(1f, 1f, 0f) * (m_fAddScale * Time.deltaTime - vAdd.x)) * 0.5f;
						Vector3 vNextScale = getScale();
						vNextScale += vAdd;
						
						if (vNext.y <= m_fFloorY) {
							// On landing, speed reverses at half magnitude and the scale rate does
							// the same, while position and scale reset to the floor and 1.5. With
							// gravity unchanged, each bounce lasts half as long as the one before.
							m_vSpeed.y *= -c_m_fCoefficientOfRestitution;
							vNext.y = m_fFloorY;
							vNextScale = new Vector3(c_m_fScale, c_m_fScale, 1f);
							m_fAddScale *= -c_m_fCoefficientOfRestitution;
							// Post-increment means the test passes on the third landing, when the
							// count is already 2, and only then does the heart move to WAIT.
							if (m_iBound++ > 1) {
								m_fWaitTime = c_m_fWaitTime;
								m_Step = EStep.WAIT;
							}
						}
						
						setPosition(vNext);
						setScale(vNextScale);
					}
				}
			}
		}
				
		
		/// <summary>
		/// Character task that loads its data from the CHARA_B category, using the id given at
		/// construction as the index.
		/// </summary>
		private class SystemicTask : MenuCharaBaseTask
		{
			private int m_iId;

			public SystemicTask(int iId)
			{
				m_iId = iId;
			}
			
			protected override void initialize()
			{
				base.initialize(); 
				// Pausing right after base initialization keeps the loaded character from
				// animating until something resumes it.
				pause();
				getGameObject().layer = SpriteStudio.Define.NearLayer;
			}

			protected override ResourceDefine.ECategory getLoadDataCategory()
			{
				return ResourceDefine.ECategory.CHARA_B;
			}
			
			protected override int getLoadDataIndex()
			{
				return m_iId;
			}
		}

		private abstract partial class Unit : MenuObj, IMoveObj
		{
			private const float c_m_fAttackWaitTime = 0.8f;
			private const float c_m_fBlowOffTime = 1f;
			/// <summary>
			/// tan 45° is 1.
			/// </summary>
			private static readonly float s_m_fBlowOffAngle = Mathf.Tan(Mathf.Deg2Rad * 45);
			private const float c_m_fBlowOffLengthRate = 1.8f;
			private const float c_m_fBlowOffEffectTime = 0.3f;

			/// <summary>
			/// Multipliers applied to incoming damage by the defender's weakness or strength to the
			/// attack attribute; any other attribute uses the normal rate.
			/// </summary>
			private const float c_m_fWeakRate = 1f;
			private const float c_m_fNormalRate = 0.2f;
			private const float c_m_fStrongRate = 0.1f;

			private SUnitParameter m_Parameter;

			private Avatar m_Avatar;
			private Vector3 m_vMove;
			private float m_fGravity;

			private List<Chara.Member> m_TargetList;

			private EStep m_Step;
			/// <summary>
			/// Holds the step to return to when Play() resumes a unit stopped by Stop().
			/// </summary>
			private EStep m_TmpStep;
			private bool m_bStop;

			/// <summary>
			/// Scales the per-frame movement in exec; Stop sets it to 0 and Play sets it back to 1.
			/// </summary>
			private float m_fMoveRate;
			private float m_fWaitTime;
			private float m_fAttackWaitTime;
			private float m_fBlowOffEffectTime;

			private bool m_bInvocationSkill;
			private bool m_bPenetrate;
			private bool m_bSuperArmor;

			private System.Func<List<Unit>> m_OpponentUnitCallback;
			private System.Action<IMoveObj> m_MoveObjAddCallback;
			private System.Action<IMoveObj> m_MoveObjRemoveCallback;

			private float m_fEnchant;
			private float m_fCoinRate;
			private float m_fPenetrateRate;
			private float m_fEnchantFreezeTime;
			private float m_fReloadRate;
			private float m_fReloadRateSupport;
			private float m_fSuperArmor;
			/// <summary>
			/// Per-attribute multipliers indexed by (int)attribute. awake allocates six entries, so
			/// attribute values must be 0 to 5.
			/// </summary>
			private float[] m_afResist;
			private float[] m_afResistSupport;
			private float[] m_afDrain;

			public void SetPosition(GameObject position)
			{
				m_Avatar.SetPosition(position);
			}
			
			public Vector3 GetWorldPosition()
			{
				return m_Avatar.GetWorldPosition();
			}

			/// <summary>
			/// Only the first list entry is treated as the current target; a null or empty list
			/// yields null.
			/// </summary>
			public Member GetTarget()
			{
				if (m_TargetList == null) {
					return null;
				} else if (m_TargetList.Count == 0) {
					return null;
				} else {
					return m_TargetList[0];
				}
			}

			public void Participate()
			{
				// Fallen units and units still playing their revival are ignored here; exec moves
				// a reviving unit to footwork itself when its animation ends.
				if (!IsStand()) {
					return;
				}
				if (isRevive()) {
					return;
				}

				footwork();
			}

			public void Rest()
			{
				// Clearing the targets makes isNoneAttackTarget true, so Attack() refuses to fire
				// while resting.
				m_TargetList = null;
				m_Avatar.SetParentGameObject(getGameObject());

				if (IsStand()) {
					changeStep(EStep.REST);
				}
			}

			public bool IsOffense()
			{
				return m_Step == EStep.FOOTWORK || m_Step == EStep.ATTACK;
			}

			public bool IsRest()
			{
				return m_Step == EStep.REST;
			}

			public bool IsFaint()
			{
				return m_Step == EStep.FAINT;
			}

			public bool IsStand()
			{
				if (m_Parameter.iHp <= 0) {
					return false;
				}
				return true;
			}

			public void Damage(Unit attacker, int iAtk, Define.EAttribute attribute, float fHitStopTime)
			{
				if (!IsStand()) {
					return;
				}

				if (isInvincible()) {
					return;
				}

				// Damage starts from the raw attack, takes the affinity rate, a random factor from
				// 0.90 to 1.10 (integer Random.Range excludes 111), then resistances and super
				// armor, and rounds half up. For example, attack 100 against a weakness with roll
				// 105 deals 105, and the same hit on a normal attribute with roll 90 deals 18.
				float fResultAtk = (float)iAtk;
				Color popupColor = new Color(1f, 0.5f, 0f);
				Vector3 popupScale = Vector3.one;
				
				// The sound id changes to 202 for hits on a weakness.
				int iLike = 201;
				if (IsWeak(attribute)) {
					fResultAtk *= c_m_fWeakRate;
					popupColor = Color.red;
					popupScale = new Vector3(1.5f, 1.5f, 1f);
					iLike = 202;
				} else if (IsStrong(attribute)) {
					fResultAtk *= c_m_fStrongRate;
					popupColor = Color.blue;
				} else {
					fResultAtk *= c_m_fNormalRate;
				}

				fResultAtk *= Random.Range(90, 111) * 0.01f;
				fResultAtk *= m_afResist[(int)attribute] * m_afResistSupport[(int)attribute] * m_fSuperArmor;
				int iDamageAtk = (int)(fResultAtk + 0.5f);
				m_Parameter.iHp -= iDamageAtk;
				// Undead units are held at 1 HP instead of falling.
				if (isUnDead() && (m_Parameter.iHp <= 0)) {
					m_Parameter.iHp = 1;
				}

				damagePopup(iDamageAtk, popupColor, popupScale);
				damage(attribute, fHitStopTime);
				if (isPlayDamageSE()) {
					playSE(iLike);
				}

				if (attacker != null) {
					// The attacker heals if it drains the defender's attribute; otherwise its
					// NONE-slot drain is tried.
					if (attacker.IsDrain(GetAttribute())) {
						attacker.Drain(GetAttribute());
					} else if (attacker.IsDrain(Define.EAttribute.NONE)) {
						attacker.Drain(Define.EAttribute.NONE);
					}
				}

				if (m_Parameter.iHp > 0) {
					// A surviving unit gets the damage animation and step only when neither
					// super-armor check holds.
					if (!isSuperArmor() && !IsSuperArmor()) {
						m_Avatar.PlayDamageAnimation();
						changeStep(EStep.DAMAGE);
					}
				} else {
					m_Parameter.iHp = 0;
					dropItem(attacker == null ? 1f : attacker.GetCoinRate());
					blowOff();
					// The current step is saved into m_TmpStep so that Play(), if the unit was
					// stopped, resumes into this step rather than the one saved by Stop().
					m_TmpStep = m_Step;
					Play();
				}
			}

			public bool Attack()
			{
				if (IsFaint()) {
					return false;
				}
				if (isNoneAttackTarget()) {
					return false;
				}

				attack();
				return true;
			}


			public int GetHP()
			{
				return m_Parameter.iHp;
			}

			public void SetHP(int iHp)
			{
				m_Parameter.iHp = iHp;
			}

			public int GetHPMax()
			{
				return m_Parameter.iHpMax;
			}

			public int GetAP()
			{
				return m_Parameter.iAp;
			}

			public void SetAP(int iAp)
			{
				m_Parameter.iAp = iAp;
			}

			public void ResetAP()
			{
				m_Parameter.iAp = 0;
				m_Parameter.fApChargeTime = 0f;
			}

			public int GetAtk()
			{
				// Enchant scales the base attack with rounding: attack 120 at enchant 1.5 gives
				// 180.
				return (int)(m_Parameter.iAtk * m_fEnchant + 0.5f);
			}

			public void SetEnchant(float fEnchant)
			{
				m_fEnchant = fEnchant;
				if (IsEnchant()) {
					addTask(new AttackUpEffectTask(this));
				}
			}

			public bool IsEnchant()
			{
				return m_fEnchant > 1f;
			}

			public void SetResist(float fResist, Define.EAttribute attribute)
			{
				m_afResistSupport[(int)attribute] = fResist;
				// The effect is shown only when the support value introduces a reduction, that is
				// when the base resistance for that attribute is not already below 1.
				if ((m_afResistSupport[(int)attribute] < 1f) && (m_afResist[(int)attribute] >= 1f)) {
					addTask(new DamageDownEffectTask(this, attribute));
				}
			}

			public bool IsResist(Define.EAttribute attribute)
			{
				return m_afResist[(int)attribute] * m_afResistSupport[(int)attribute] < 1f;
			}

			public float GetCoinRate()
			{
				return m_fCoinRate;
			}

			public void SetCoinRate(float fCoinRate)
			{
				m_fCoinRate = fCoinRate;
				if (IsCoinUp()) {
					addTask(new CoinUpEffectTask(this));
				}
			}

			public bool IsCoinUp()
			{
				return m_fCoinRate > 1f;
			}

			public void SetReloadRate(float fValue, float fTime)
			{
				// The visual effect is added only when the rate is not already raised, but the
				// timed coroutine starts on every call.
				if (!IsReloadUp()) {
					addTask(new ReloadUpEffectTask(this));
				}
				setCoroutine(reloadUp(fValue, fTime));
			}

			public void SetSuperArmor(float fValue, float fTime)
			{
				if (!IsSuperArmor()) {
					addTask(new SuperArmorEffectTask(this, GetAttribute()));
				}
				setCoroutine(superArmor(fValue, fTime));
			}

			public bool IsSuperArmor()
			{
				return m_bSuperArmor;
			}
			
			public bool IsWeak(Define.EAttribute attribute) 
			{
				return s_m_aCriticalData[(int)GetAttribute()].weak == attribute;
			}
			
			public bool IsStrong(Define.EAttribute attribute) 
			{
				return s_m_aCriticalData[(int)GetAttribute()].strong == attribute;
			}
			
			public bool IsInvocationSkill()
			{
				return m_bInvocationSkill;
			}

			public bool Skill()
			{
				// A unit with no skill reports success without doing anything. An unknown skill
				// type returns false, and REVIVAL and ATK_UP_JOIN take no action here.
				if (!m_Parameter.skill.HasValue) {
					return true;
				}

				App.Game.Network.SSkill skill = m_Parameter.skill.Value;
				App.Game.Network.SSkill.EType eType = (App.Game.Network.SSkill.EType)skill.type;
				switch (eType) {
					case App.Game.Network.SSkill.EType.RECOVERY_SELF:
						playSE(408);
						// Heals a fraction of max HP, rounded: max 500 with value 0.3 heals 150.
						int iCure = (int)(GetHPMax() * skill.value + 0.5f);
						Cure(iCure, true);
						break;
					case App.Game.Network.SSkill.EType.DRAIN:
						setCoroutine(drain(skill));
						break;
					case App.Game.Network.SSkill.EType.REVIVAL:
						break;
					case App.Game.Network.SSkill.EType.ATK_UP_JOIN:
						break;
					case App.Game.Network.SSkill.EType.DMG_DOWN_SELF:
						setCoroutine(resist(skill));
						break;
					case App.Game.Network.SSkill.EType.PENETRATION:
						setCoroutine(penetration(skill));
						break;
					case App.Game.Network.SSkill.EType.HIT_STOP:
						setCoroutine(enchantFreeze(skill));
						break;
					case App.Game.Network.SSkill.EType.RELOAD_UP:
						setCoroutine(reloadUp(skill));
						break;
					default:
						return false;
				}
				return true;
			}

			public void EndSkill()
			{
				m_bInvocationSkill = false;
				ShowAvatar();
				endSkill();
			}
			
			public bool IsHFlip()
			{
				return m_Avatar.IsHFlip();
			}

			public int GetAvatarId()
			{
				return m_Avatar.GetID();
			}

			public GameObject GetAvatarGameObject()
			{
				return m_Avatar.GetGameObject();
			}

			public GameObject GetGameObject()
			{
				return getGameObject();
			}

			public void ChargeAp(float fChargeSpeed)
			{
				if (!m_Parameter.skill.HasValue) {
					return;
				}
				// AP is capped at 100, and skills with no positive charge time never charge.
				if (m_Parameter.iAp >= 100) {
					return;
				}
				
				App.Game.Network.SSkill skill = m_Parameter.skill.Value;
				if ((skill.charge > 0f) && (m_Parameter.fApChargeTime < skill.charge)) {
					// Charge time accumulates by frame time times speed and is clamped to the
					// skill's charge. AP is the rounded percentage, so charge 10 s with 2.5 s
					// accumulated gives AP 25.
					m_Parameter.fApChargeTime += Time.deltaTime * fChargeSpeed;
					if (m_Parameter.fApChargeTime > skill.charge) {
						m_Parameter.fApChargeTime = skill.charge;
					}
					m_Parameter.iAp = (int)(m_Parameter.fApChargeTime / skill.charge * 100f + 0.5f);
				}
			}

			public void SetOpponentUnitCallback(System.Func<List<Unit>> callback)
			{
				m_OpponentUnitCallback = callback;
			}

			public void SetMoveObjectCallback(System.Action<IMoveObj> moveObjAddCallback, System.Action<IMoveObj> moveObjRemoveCallback)
			{
				m_MoveObjAddCallback = moveObjAddCallback;
				m_MoveObjRemoveCallback = moveObjRemoveCallback;
			}

			public App.Game.Network.SSkill GetSkillData()
			{
				// Nullable.Value throws when the unit has no skill, so callers must check first,
				// for example with IsSkillHolder.
				return m_Parameter.skill.Value;
			}

			public void Cure(int iValue, bool bSkill)
			{
				// HP is clamped to max, so healing beyond max is lost.
				m_Parameter.iHp += iValue;
				if (m_Parameter.iHp > m_Parameter.iHpMax) {
					m_Parameter.iHp = m_Parameter.iHpMax;
				}

				// The heal effect and green popup appear only for skill heals while not resting.
				// The effect scale comes from the avatar parent's local scale, or zero when it has
				// no parent.
				if (!IsRest()) {
					if (bSkill) {
						Vector3 vScale = Vector3.zero;
						if (GetAvatarGameObject().transform.parent != null) {
							vScale = GetAvatarGameObject().transform.parent.localScale;
						}
						Control.CureEffect(GetWorldPosition(), vScale);
						GameObject obj = m_Avatar.GetGameObject();
						Vector3 pos = (obj.transform.parent != null) ? obj.transform.parent.position : obj.transform.position;
						Menu.Control.Popup(iValue.ToString(), Color.green, MenuObj.worldPositionToCameraLocalPosition(obj, pos), Vector3.one);
					}
				}

				// The cure hook runs for every skill heal, resting or not.
				if (bSkill) {
					cure(iValue, Color.green);
				}
			}

			public void Revive(int iValue)
			{
				// Passing false restores HP without any heal effect or popup.
				Cure(iValue, false);
				m_Avatar.SetPosition(Vector3.zero);
				revive();
				changeStep(EStep.REVIVE);
			}

			public bool IsDrain(Define.EAttribute attribute)
			{
				return m_afDrain[(int)attribute] > 0f;
			}

			public void Drain(Define.EAttribute attribute)
			{
				// Drain heals a share of max HP rounded half up: max 400 with 0.05 drain heals 20.
				Cure((int)(GetHPMax() * m_afDrain[(int)attribute] + 0.5f), true);
			}

			public bool IsPenetrate()
			{
				return m_bPenetrate;
			}

			public bool IsEnchantFreeze()
			{
				return m_fEnchantFreezeTime > 0f;
			}

			public bool IsReloadUp()
			{
				return getReloadRate() > 1f;
			}

			public void Play()
			{
				// Only a unit stopped by Stop() resumes. It restores the saved step, animation and
				// movement.
				if (!m_bStop) {
					return;
				}
				m_Avatar.PlayAnimation();
				m_fMoveRate = 1f;
				m_Step = m_TmpStep;
				m_bStop = false;
			}

			public void Stop()
			{
				// Fallen units are not stopped, so their steps keep running.
				if (!IsStand()) {
					return;
				}
				m_Avatar.PauseAnimation();
				m_fMoveRate = 0f;
				m_TmpStep = m_Step;
				m_Step = EStep.STOP;
				m_bStop = true;
			}

			public void Erasure()
			{

			}

			public void AddMoveObj(IMoveObj obj)
			{
				m_MoveObjAddCallback(obj);
			}

			public void RemoveMoveObj(IMoveObj obj)
			{
				m_MoveObjRemoveCallback(obj);
			}

			public bool IsStop()
			{
				return m_Step == EStep.STOP;
			}

			public void CopyParameter(ref SUnitParameter parameter)
			{
				parameter = m_Parameter;
			}

			public void ReflectParameter(SUnitParameter parameter)
			{
				m_Parameter = parameter;
				// Loading a parameter set with no HP puts the unit straight into the faint step.
				if (m_Parameter.iHp <= 0) {
					faint();
				}
			}

			public bool IsSkillHolder()
			{
				if (!m_Parameter.skill.HasValue) {
					return false;
				}
				
				// A unit counts as holding a skill only if the skill has a positive charge time.
				return m_Parameter.skill.Value.charge > 0f;
			}

			public virtual void SetTargetList(List<Member> targetList)
			{
				m_TargetList = targetList;
			}
			
			public virtual bool IsPush()
			{
				return m_Avatar.IsPush();
			}
			
			public virtual Vector2 GetMoveSpeed()
			{
				return Vector2.zero;
			}
			
			public virtual void ShowAvatar()
			{
				m_Avatar.Show();
			}
			
			public virtual void HideAvatar()
			{
				m_Avatar.Hide();
			}

			public virtual bool IsReadySkill()
			{
				return false;
			}

			public virtual void PlayClearAnimation()
			{

			}
			
			public virtual Define.EAttribute GetAttribute()
			{
				return m_Parameter.attribute;
			}

			public virtual bool IsDefeat()
			{
				return !IsStand();
			}

			public static float GetCommonBlowOffTime()
			{
				return c_m_fBlowOffTime;
			}
			
			protected abstract Avatar createAvatar();
			protected abstract SUnitParameter getParameter();

			protected Avatar getAvatar()
			{
				return m_Avatar;
			}

			protected Vector3 getPosition()
			{
				return m_Avatar.GetPosition();
			}

			protected void setPosition(Vector3 vPosition)
			{
				m_Avatar.SetPosition(vPosition);
			}

			protected void addPosition(Vector2 vAdd)
			{
				m_Avatar.AddPosition(vAdd);
			}

			protected List<Unit> getOpponentUnit()
			{
				return m_OpponentUnitCallback.Invoke();
			}

			/// <summary>
			/// Zeroes HP and hides the avatar before switching to FAINT, which exec has no case
			/// for.
			/// </summary>
			protected void faint()
			{
				SetHP(0);
				m_Avatar.Hide();
				changeStep(EStep.FAINT);
				swoon();
			}

			protected void normalShot(SShotData data)
			{
				// Penetration multiplies the enchanted attack further: 100 at enchant 1.2 with
				// penetrate rate 1.5 gives 180. Hit-stop time comes from the enchant-freeze buff.
				data.iAtk = (int)(data.iAtk * m_fEnchant * (m_bPenetrate ? m_fPenetrateRate : 1f) + 0.5f);
				data.fHitStopTime = m_fEnchantFreezeTime;
				m_Avatar.PlayAttackAnimation();
				Control.NormalShot(this, data, m_TargetList, m_bPenetrate);
				// Firing restarts the attack cooldown and enters ATTACK, where exec counts the
				// cooldown down again.
				m_fAttackWaitTime = getAttackWaitTime();
				changeStep(EStep.ATTACK);
			}

			protected void melee(SShotData data)
			{
				data.iAtk = (int)(data.iAtk * m_fEnchant + 0.5f);
				data.fHitStopTime = m_fEnchantFreezeTime;
				m_Avatar.PlayAttackAnimation();
				Control.Melee(this, data, m_TargetList);
				m_fAttackWaitTime = getAttackWaitTime();
				changeStep(EStep.ATTACK);
			}

			protected void shot(SShotData data, Vector3 vWorldPosition, float fWaitTime, System.Action<int, SShotData> hitCallback, int iLineNo)
			{
				data.iAtk = (int)(data.iAtk * m_fEnchant + 0.5f);
				data.fHitStopTime = m_fEnchantFreezeTime;
				m_Avatar.PlayAttackAnimation();
				Control.Shot(this, data, vWorldPosition, fWaitTime, hitCallback, iLineNo);
				m_fAttackWaitTime = getAttackWaitTime();
				changeStep(EStep.ATTACK);
			}

			protected float getAttackTime()
			{
				return m_fAttackWaitTime;
			}

			protected void resetAttackTime()
			{
				m_fAttackWaitTime = getAttackWaitTime();
			}

			protected void clearAttackTime()
			{
				m_fAttackWaitTime = 0f;
			}

			protected void hitEffect(Unit target, Define.EAttribute attackAttribute)
			{
				// No effect is spawned for fallen targets or for targets that hide hit effects; a
				// hit on a weakness uses the critical effect.
				if (!target.IsStand()) {
					return;
				}
				if (!target.isShowHitEffect()) {
					return;
				}
				
				if (target.IsWeak(attackAttribute)) {
					Control.CriticalHitEffect(target.GetWorldPosition());
				} else {
					Control.NormalHitEffect(target.GetWorldPosition());
				}
			}

			protected bool isRevive()
			{
				return m_Step == EStep.REVIVE;
			}

			protected void readySkill()
			{
				m_bInvocationSkill = true;
			}

			protected void invocationSkill()
			{
				HideAvatar();
			}

			protected sealed override void awake()
			{
				// The avatar and parameters must exist before anything below reads them.
				m_Avatar = addMenuTask(createAvatar());
				m_Parameter = getParameter();
				m_fAttackWaitTime = getAttackWaitTime();
				m_bInvocationSkill = false;
				m_bPenetrate = false;
				m_fEnchant = 1f;
				m_fCoinRate = 1f;
				m_fPenetrateRate = 1f;
				m_fEnchantFreezeTime = 0f;
				m_fReloadRate = 1f;
				m_fReloadRateSupport = 0f;
				m_fSuperArmor = 1f;
				m_bSuperArmor = false;
				m_afResist = new float[6];
				m_afResistSupport = new float[6];
				m_afDrain = new float[6];
				for (int i = 0; i < 6; ++i) {
					m_afResist[i] = 1f;
					m_afResistSupport[i] = 1f;
					m_afDrain[i] = 0f;
				}
				m_fMoveRate = 1f;
				m_bStop = false;

				// Rest() runs before init(), so a standing unit starts in the REST step and a
				// fallen one keeps the step it already had.
				Rest();

				init();
				// Registration happens here, so the add callback must already be set or the call
				// throws.
				m_MoveObjAddCallback((IMoveObj)this);
				m_TmpStep = m_Step;
			}
			
			protected override void exec()
			{
				// Movement is applied in every step and scaled by m_fMoveRate, so a stopped unit
				// does not move.
				addPosition(GetMoveSpeed() * Time.deltaTime * m_fMoveRate);

				switch (m_Step) {
					case EStep.FOOTWORK:
						// The cooldown falls faster as the reload rate rises; at rate 2 the 0.8 s
						// wait passes in 0.4 s.
						m_fAttackWaitTime -= Time.deltaTime * getReloadRate();
						if (isAttack()) {
							Attack();
						}
						break;
					case EStep.ATTACK:
						m_fAttackWaitTime -= Time.deltaTime * getReloadRate();
						if (isAttack()) {
							Attack();
						}
						// Once the attack animation finishes, the unit returns to footwork.
						if (!m_Avatar.IsAnimationPlaying()) {
							footwork();
						}
						break;
					case EStep.DAMAGE:
						if (!m_Avatar.IsAnimationPlaying()) {
							footwork();
						}
						break;
					case EStep.BLOW_OFF:
						blowOffExec();
						break;
					case EStep.REST:
						// Units heal only while below max HP. The countdown restarts at
						// fRestTimeMax minus the overshoot value, so max 3 with fRestTime at -0.02
						// gives 3.02.
						if (m_Parameter.iHp < m_Parameter.iHpMax) {
							m_Parameter.fRestTime -= Time.deltaTime;
							if (m_Parameter.fRestTime <= 0f) {
								m_Parameter.fRestTime = m_Parameter.fRestTimeMax - m_Parameter.fRestTime;
								Cure(m_Parameter.iRestHp, false);
							}
						}
						break;
					case EStep.REVIVE:
						if (!m_Avatar.IsAnimationPlaying()) {
							footwork();
						}
						break;
				}
			}

			protected override void lateExec()
			{

			}

			protected override void onDestroy()
			{
				// The avatar's object is destroyed with the unit, and the unit is unregistered
				// from the move-object list.
				UnityEngine.Object.Destroy(GetAvatarGameObject());
				m_MoveObjRemoveCallback((IMoveObj)this);
			}

			protected virtual void init()
			{

			}

			protected virtual bool isAttack()
			{
				return m_fAttackWaitTime <= 0f;
			}

			protected virtual float getAttackWaitTime()
			{
				return c_m_fAttackWaitTime;
			}

			/// <summary>
			/// Only the first target is checked: stealthed or fallen first targets block attacks
			/// even if other targets remain.
			/// </summary>
			protected virtual bool isNoneAttackTarget()
			{
				if (m_TargetList == null) {
					return true;
				} else if (m_TargetList.Count == 0) {
					return true;
				} else if (m_TargetList[0].IsStealth()) {
					return true;
				} else if (!m_TargetList[0].IsStand()) {
					return true;
				}
				return false;
			}
			
			protected virtual void attack()
			{

			}

			protected virtual void damage(Define.EAttribute attribute, float fHitStopTime)
			{

			}

			protected virtual bool isPlayDamageSE()
			{
				return true;
			}

			protected virtual void dropItem(float fCoinRate)
			{

			}
		}
	}
}

}
}
