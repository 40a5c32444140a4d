/*
 * Implements the boss enemies of the enemy platoon. A Boss occupies every line, but only the lines
 * covered by its current position can be hit. initialize sets ENTER and lets the subclass choose a
 * start position through init. Combat then computes the reachable positions, attaches the HP gauge
 * and the seal effect, applies change data 0 and starts moving. lateExec cycles through moving,
 * waiting, attacking and changing. damage records BossDamage and starts a change at fixed HP
 * fractions. After being knocked out, the boss sparkles, retreats and then drops its items and
 * faints. The three subclasses differ only in line width, start position and whether they move.
 */
using System.Collections.Generic;
using UnityEngine;
using BossHPSs = SpriteStudioBossHPDefine;

namespace App.Game
{
	public partial class Menu : MenuObj
	{
		private partial class Chara : MenuObj
		{
			private partial class EnemyChief : Chief
			{
				/// <summary>
				/// 小隊のステップ.
				/// </summary>
				private enum EStep
				{
					ORGANIZE,		// 隊編成
					PREPARATION,	// 入場までの待ち
					WAIT,			// 準備待ち
					WATCH,			// 全滅監視
					DEFEAT,			// 全滅
				}

				/// <summary>
				/// 敵パラメータ(ザコとボス共通).
				/// </summary>
				private interface IParam
				{
					Network.BaseEnemyParam GetData();
					int GetAttribute();
					Network.AtkParam GetAttackParam();
					int GetNumStar();
					int GetStarAttribute();
				}

				/// <summary>
				/// 1列のボス. 3列の間を移動する.
				/// </summary>
				private class OneLineBoss : Boss
				{
					public OneLineBoss(IParam param, int iNo) : base(param, iNo) {}
					protected override int getLineWidth() { return 1; }
					/// <summary>
					/// Starts at position 1, and moveRandom picks a different position after each
					/// wait.
					/// </summary>
					protected override void init() { setPositionNo(1); }
					protected override void lateUpdate() { moveRandom(); }
				}

				/// <summary>
				/// 2列のボス. 左右2か所の間を移動する.
				/// </summary>
				private class TwoLineBoss : Boss
				{
					public TwoLineBoss(IParam param, int iNo) : base(param, iNo) {}
					protected override int getLineWidth() { return 2; }
					/// <summary>
					/// Random.Range with int bounds excludes the upper bound, so the start is
					/// position 0 or 1.
					/// </summary>
					protected override void init() { setPositionNo(Random.Range(0, 2)); }
					protected override void lateUpdate() { moveRandom(); }
				}

				/// <summary>
				/// 3列のボス. 全列を塞ぐので動かない.
				/// </summary>
				private class ThreeLineBoss : Boss
				{
					public ThreeLineBoss(IParam param, int iNo) : base(param, iNo) {}
					protected override int getLineWidth() { return 3; }
					protected override void init() { setPositionNo(0); }
					/// <summary>
					/// Has no movement. moveRandom would also return early, since it needs at least
					/// two positions.
					/// </summary>
					protected override void lateUpdate() {}
				}

				/// <summary>
				/// ボス. 全列にメンバーを持ち、今いる列以外は無敵(狙えない). HPが減るごとに変身し
				/// (変身中は封印され無敵)、列ごとに遠距離攻撃か敵の召喚をする. 倒れると遠景を戻して退場する.
				/// </summary>
				private abstract partial class Boss : StrideEnemy
				{
					private const float c_m_fMoveSpeed = 300f;			// 横移動の速さ
					private const float c_m_fBlowOffEffectTime = 0.1f;	// 撃破演出のキラキラ間隔
					private const int c_m_iSealedEffectID = 5;			// 封印エフェクト(player_df_down)

					private enum EStep
					{
						ENTER,		// 入場
						WAIT,		// 待機
						MOVE,		// 横移動
						ATTACK,		// 攻撃
						CHANGE,		// 変身(封印中)
						BLOW_OFF,	// 撃破
					}

					private enum EBlowOffStep
					{
						BLOW_OFF,	// 吹き飛び
						RETREAT,	// 遠景を戻す
						END,
					}

					/// <summary>
					/// 列ごとの攻撃. bEnemy なら entry から敵を召喚、でなければ atkParam の弾を撃つ.
					/// </summary>
					private struct SEnemyShotdata
					{
						public bool bEnemy;
						public Network.AtkParam atkParam;
						public Network.BossParam.EnemyEntryTable entry;
						/// <summary>
						/// Stays at c_m_fInvalidAttackTime when the row's attack type or atk_id
						/// matches nothing in setChangeData.
						/// </summary>
						public float fInterval;
					}

					/// <summary>
					/// ボスが撃ち出した(召喚した)敵.
					/// </summary>
					private class EnemyShot : Enemy
					{
						private float m_fSpeedRate;

						public EnemyShot(IParam param, int iNo, float fSpeedRate) : base(param, iNo)
						{
							// A speed rate of zero or less falls back to 1, so a summoned enemy
							// never stalls or reverses.
							m_fSpeedRate = (fSpeedRate > 0f) ? fSpeedRate : 1f;
						}

						// ボスと一緒に消える
						public void Vanish()
						{
							if (IsStand()) { faint(); }
						}

						protected override float getSpeed()
						{
							return base.getSpeed() * m_fSpeedRate;
						}

						// 隊の敵数に入っていないので数えない
						protected override void outProcedure()
						{
						}
					}

					/// <summary>
					/// ボスのHPゲージ.
					/// </summary>
					private class HpTask : MenuBaseTask
					{
						private Unit m_Unit;
						/// <summary>
						/// -1 marks that nothing has been drawn yet, so the first exec sets the
						/// gauge without blinking.
						/// </summary>
						private int m_iHp = -1;
						private bool m_bShow;
						private bool m_bBlink;

						public HpTask(Unit unit)
						{
							m_Unit = unit;
						}

						public void Show(bool bFlag)
						{
							m_bShow = bFlag;
							// Before the menu is loaded the flag is only stored, and initialized
							// applies it.
							if (getGameObject() != null) { getGameObject().SetActive(bFlag); }
						}

						protected override void initialized()
						{
							MenuPartTask bar = getContentTask(BossHPSs.c_m_bossHP_bar_anime_1_ssa);
							getContentTask(BossHPSs.c_m_bossHP_gauge_anime_1_ssa).SetParentGameObject(bar.GetPartGameObject(BossHPSs.bossHP_bar_anime_1_ssa.c_m_bossHP_gauge), Vector3.zero);
							bar.PlayAnimation(BossHPSs.bossHP_bar_anime_1_ssa.c_m_normal);
							bar.SetAnimationLoop(true);
							getGameObject().SetActive(m_bShow);
						}

						protected override void exec()
						{
							MenuPartTask bar = getContentTask(BossHPSs.c_m_bossHP_bar_anime_1_ssa);
							// The blink plays once without looping. When it stops, the looping
							// normal animation resumes.
							if (m_bBlink && !bar.IsPlaying())
							{
								bar.PlayAnimation(BossHPSs.bossHP_bar_anime_1_ssa.c_m_normal);
								bar.SetAnimationLoop(true);
								m_bBlink = false;
							}

							// Negative HP is clamped to 0 so the gauge does not go below empty.
							int iHp = System.Math.Max(m_Unit.GetHP(), 0);
							if (iHp == m_iHp) { return; }

							// ダメージで点滅
							if (m_iHp >= 0 && iHp < m_iHp)
							{
								bar.PlayAnimation(BossHPSs.bossHP_bar_anime_1_ssa.c_m_blink);
								bar.SetAnimationLoop(false);
								m_bBlink = true;
							}
							m_iHp = iHp;

							// 残りHPの割合をフレーム(0～100)で表す
							MenuPartTask gauge = getContentTask(BossHPSs.c_m_bossHP_gauge_anime_1_ssa);
							// For example, 250 of 1000 HP gives frame 25. HPMax is clamped to 1 to
							// avoid dividing by zero. The animation is paused and forced to update
							// so it holds that frame.
							gauge.SetAnimationFrame((float)iHp / System.Math.Max(m_Unit.GetHPMax(), 1) * 100f);
							gauge.PauseAnimation();
							gauge.ForceUpdate();
						}

						protected override int getLoadDataIndex()
						{
							return (int)ResourceDefine.EIndexMenu.BOSS_HP;
						}
					}

					/// <summary>
					/// 封印中(変身中)のエフェクト.
					/// </summary>
					private class SealedEffectTask : SsaListBaseTask
					{
						private Unit m_Unit;
						private bool m_bShow;
						/// <summary>
						/// Set once initialize has run, so an earlier Show is stored and applied
						/// there.
						/// </summary>
						private bool m_bInit;

						public SealedEffectTask(Unit unit)
						{
							m_Unit = unit;
						}

						public void Show(bool bFlag)
						{
							m_bShow = bFlag;
							if (m_bInit) { SetActiveGameObject(bFlag); }
						}

						protected override void initialize()
						{
							setMidLayer();
							setPosition(new Vector3(0f, 0f, SpriteStudio.Define.ObjectSpace * 2));
							SetParentGameObject(m_Unit.GetAvatarGameObject());
							replaceAnimation(c_m_iSealedEffectID);
							setLoop(true);

							// 属性ごとに30フレーム(属性なしは0フレームのみ)
							int iAttribute = (int)m_Unit.GetAttribute();
							// For example, attribute 2 loops frames 30 to 59, while attribute 0
							// stays on frame 0.
							setStartEndFrame(iAttribute > 0 ? (iAttribute - 1) * 30f : 0f, iAttribute > 0 ? iAttribute * 30f - 1f : 0f);
							resetFrame();
							play();

							m_bInit = true;
							SetActiveGameObject(m_bShow);
						}

						protected override void cleanUp()
						{
							// The effect is parented to the boss avatar, so its GameObject is
							// destroyed explicitly.
							GameObject.Destroy(getGameObject());
						}

						protected override ResourceDefine.ECategory getLoadDataCategory()
						{
							return ResourceDefine.ECategory.EFFECT;
						}

						protected override int getLoadDataIndex()
						{
							return (int)ResourceDefine.EIndexEffect.EFFECT000;
						}
					}

					/// <summary>
					/// ボスのアバター (ECategory.BOSS). 待機と攻撃は変身データのアニメーション番号で再生する.
					/// </summary>
					private class BossAvatar : EnemyAvatar
					{
						private int m_iWaitAnimation;
						private int m_iAttackAnimation;

						public BossAvatar(int iCharaID, int iWaitAnimation, int iAttackAnimation) : base(iCharaID)
						{
							m_iWaitAnimation = iWaitAnimation;
							m_iAttackAnimation = iAttackAnimation;
						}

						public void PlayWait(int iAnimation)
						{
							replaceAnimation(iAnimation);
							setLoop(true);
						}

						public void PlayAttack(int iAnimation)
						{
							replaceAnimation(iAnimation);
							setLoop(false);
							// Clearing the user flags makes IsAttackTiming reflect only this
							// playback of the attack.
							resetUserFlag();
						}

						// 攻撃アニメーションの発射フレームか
						public bool IsAttackTiming()
						{
							return (getUserFlag(0) & c_m_iAttackUserFlag) != 0;
						}

						protected override ResourceDefine.ECategory getLoadDataCategory() { return ResourceDefine.ECategory.BOSS; }
						protected override int getFootWorkAnimationIndex() { return m_iWaitAnimation; }
						protected override int getAttackAnimationIndex() { return m_iAttackAnimation; }
					}

					private int m_iPositionNo;
					private int m_iHp;
					private float m_fEffectTime;
					private bool m_bFire;
					/// <summary>
					/// Every target list passed to SetTargetList, each kept once by reference. hit
					/// searches these for a member on the struck line.
					/// </summary>
					private List<List<Member>> m_LineTargetList = new List<List<Member>>();

					protected Boss(IParam param, int iNo) : base(param, iNo)
					{
						// The cast requires the boss's IParam to return a BossParam.
						m_Param = (Network.BossParam)param.GetData();
					}

					// ボスは全列にメンバーを置く
					public override int GetNumStride()
					{
						return c_m_iNumLine;
					}

					// 今いない列と、変身中・撃破後は狙えない
					public override bool IsInvincible(int iLineNo)
					{
						if (m_Step == EStep.CHANGE || m_Step == EStep.BLOW_OFF) { return true; }
						int iNo = getPositionNo();
						return iLineNo < iNo || iLineNo >= iNo + getLineWidth();
					}

					// 入場を終えて戦闘開始
					public override void Combat()
					{
						// Runs only once, from ENTER, because it sets the step to MOVE through
						// moveTo.
						if (m_Step != EStep.ENTER) { return; }

						// 存在し得る位置: 1列目を原点に列の間隔で並べる
						Matrix4x4 mLocal = GetAvatarGameObject().transform.parent.worldToLocalMatrix;
						List<Vector3> lineList = getLinePositionList();
						m_fWidth = mLocal.MultiplyPoint3x4(lineList[1]).x - mLocal.MultiplyPoint3x4(lineList[0]).x;
						// There are (lines - width + 1) positions, each centred over the lines it
						// covers. With 3 lines and width 2 that gives x = 0.5 and 1.5 line
						// spacings.
						m_avPosition = new Vector3[c_m_iNumLine - getLineWidth() + 1];
						for (int i = 0; i < m_avPosition.Length; i++)
						{
							m_avPosition[i] = new Vector3((i + (getLineWidth() - 1) * 0.5f) * m_fWidth, 0f, 0f);
						}

						m_HpTask.SetParentGameObject(GetAvatarGameObject(), new Vector3(0f, 250f, -SpriteStudio.Define.ObjectSpace));
						m_HpTask.Show(true);
						// The seal task exists only after Combat, which is why blowOffInit checks
						// it for null.
						m_SealedTask = addTask(new SealedEffectTask(this));

						setChangeData(0);
						// Moves to the position chosen by init. setChangeData has already started
						// the wait animation and the attack timers.
						moveTo(m_iPositionNo);
					}

					public override Vector2 GetMoveSpeed()
					{
						switch (m_Step)
						{
						case EStep.ENTER:
							return base.GetMoveSpeed();
						case EStep.MOVE:
							// The sign points toward m_fOffset. lateExec snaps the boss onto it
							// once it is within one frame's travel.
							return new Vector2((m_fOffset > GetPosition().x) ? c_m_fMoveSpeed : -c_m_fMoveSpeed, 0f);
						}
						return Vector2.zero;
					}

					// 撃たれた列の属性
					public override Define.EAttribute GetAttribute()
					{
						Network.BossParam.SChangeData.SRowData[] rowList = m_Param.chng_data_list[m_iCurrentData].row_list;
						int iRow = System.Math.Max(0, System.Math.Min(getDamageLineNo() - getPositionNo(), rowList.Length - 1));
						return (Define.EAttribute)rowList[iRow].attr;
					}

					public override void SetTargetList(List<Member> targetList)
					{
						base.SetTargetList(targetList);
						if (!m_LineTargetList.Contains(targetList)) { m_LineTargetList.Add(targetList); }
					}

					// 位置番号(左から)
					protected int getPositionNo()
					{
						// Before Combat there are no positions or spacing, so the number set by
						// init is returned.
						if (m_avPosition == null || m_fWidth == 0f) { return m_iPositionNo; }
						// Inverts the position formula: x divided by the spacing, minus (width -
						// 1) / 2, rounded and clamped into range.
						int iNo = (int)System.Math.Round(GetPosition().x / m_fWidth - (getLineWidth() - 1) * 0.5f);
						return System.Math.Max(0, System.Math.Min(iNo, m_avPosition.Length - 1));
					}

					protected void setPositionNo(int iNo)
					{
						m_iPositionNo = iNo;
					}

					// 待ち時間が終わったら別の位置へ移動
					protected void moveRandom()
					{
						if (m_Step != EStep.WAIT || m_fWaitTime > 0f || m_avPosition.Length < 2) { return; }
						// Adding 1 to n-1 modulo n always gives a different position. With 3
						// positions, from 2 with a roll of 2 it moves to 1.
						int iNo = (getPositionNo() + Random.Range(1, m_avPosition.Length)) % m_avPosition.Length;
						moveTo(iNo);
					}

					protected override void initialize()
					{
						base.initialize();
						m_aAttackParam = m_Param.atk_prm_list;
						m_EnemyShotList = new List<EnemyShot>();
						m_HpTask = addTask(new HpTask(this));
						m_iHp = GetHP();
						m_Step = EStep.ENTER;
						// init runs last so the subclass's start position is in place before
						// Combat reads it.
						init();
					}

					protected override void lateExec()
					{
						// The target list is cleared every frame, even when the steps below are
						// skipped.
						getTargetList().Clear();
						// Nothing runs until Combat has built the positions.
						if (IsStop() || !IsStand() || m_avPosition == null) { return; }

						float fDeltaTime = Time.deltaTime;
						switch (m_Step)
						{
						case EStep.WAIT:
							m_fWaitTime -= fDeltaTime;
							bool bAttack = false;
							// Every row timer ticks. Any timer reaching zero starts a single
							// attack animation for all rows.
							for (int i = 0; i < m_afAttackWaitTime.Length; i++)
							{
								m_afAttackWaitTime[i] -= fDeltaTime;
								bAttack |= m_afAttackWaitTime[i] <= 0f;
							}
							if (bAttack)
							{
								getBossAvatar().PlayAttack(getChangeData().atk_anim_no);
								m_bFire = false;
								m_Step = EStep.ATTACK;
							}
							break;
						case EStep.MOVE:
							// Snaps to the target once within one frame's travel, so it never
							// overshoots, then starts a new wait.
							if (Mathf.Abs(m_fOffset - GetPosition().x) <= c_m_fMoveSpeed * fDeltaTime)
							{
								Vector3 vPosition = GetPosition();
								vPosition.x = m_fOffset;
								SetPosition(vPosition);
								m_fWaitTime = getWaitTime();
								m_Step = EStep.WAIT;
							}
							break;
						case EStep.ATTACK:
							// 発射フレームか、アニメーションの終わりで撃つ
							bool bEnd = !getAvatar().IsAnimationPlaying();
							// Fires at most once per attack animation, at the flagged frame or at
							// the end. Only rows whose timer ran out fire, and their timers
							// restart from their intervals.
							if (!m_bFire && (bEnd || getBossAvatar().IsAttackTiming()))
							{
								for (int i = 0; i < m_afAttackWaitTime.Length; i++)
								{
									if (m_afAttackWaitTime[i] > 0f) { continue; }
									fire(i);
									m_afAttackWaitTime[i] = m_aEnemyShotData[i].fInterval;
								}
								m_bFire = true;
							}
							if (bEnd)
							{
								getBossAvatar().PlayWait(getChangeData().wait_anim_no);
								m_Step = EStep.WAIT;
							}
							break;
						case EStep.CHANGE:
							// Waits for the damage animation to finish. Then the next change data
							// fires every row at once, whatever its timer.
							if (getAvatar().IsAnimationPlaying()) { break; }

							// ブレイク: 封印を解き、次の変身データの攻撃を一斉に撃つ
							m_SealedTask.Show(false);
							setChangeData(m_iCurrentData + 1);
							for (int i = 0; i < m_aEnemyShotData.Length; i++) { fire(i); }
							m_Step = EStep.WAIT;
							break;
						}

						// The subclass's movement runs after the step. An expired wait that it did
						// not turn into a move is refilled so the boss waits again.
						lateUpdate();
						if (m_Step == EStep.WAIT && m_fWaitTime <= 0f) { m_fWaitTime = getWaitTime(); }
					}

					protected override void enter()
					{
						m_Step = EStep.ENTER;
					}

					// 変身中は無敵
					protected override bool isInvincible()
					{
						return m_Step == EStep.CHANGE;
					}

					// 攻撃はアニメーションで止めない
					protected override bool isSuperArmor()
					{
						return true;
					}

					// 与えたダメージを記録し、HPの区切りで変身する
					protected override void damage(Define.EAttribute attribute, float fHitStopTime)
					{
						base.damage(attribute, fHitStopTime);

						int iHp = System.Math.Max(GetHP(), 0);
						if (iHp < m_iHp)
						{
							((Data)App.Data.GetSceneTemporaryData()).BossDamage += m_iHp - iHp;
							m_iHp = iHp;
						}

						// 変身データ n 番目は HP が最大の (総数 - n) / 総数 以下で始まる
						int iNum = m_Param.chng_data_list.Length;
						int iNext = m_iCurrentData + 1;
						if (iHp > 0 && m_avPosition != null && m_Step != EStep.CHANGE && iNext < iNum &&
							iHp * iNum <= GetHPMax() * (iNum - iNext))
						{
							m_SealedTask.Show(true);
							getAvatar().PlayDamageAnimation();
							playSE((int)ResourceDefine.EIndexSE.RESIST);
							m_Step = EStep.CHANGE;
						}
					}

					// ドロップは撃破演出の後
					protected override void dropItem(float fCoinRate)
					{
						// Only the rate is stored. base.dropItem runs at END of the knock-out.
						m_fCoinRate = fCoinRate;
					}

					// 今いる列にだけ星を落とす
					protected override void dropStar(Vector3 vTarget, Vector2 vSpeed, int iAmount, Define.EAttribute attribute, int iLineNo)
					{
						int iNo = getPositionNo();
						Vector3 vPosition = GetWorldPosition();
						foreach (Network.BossParam.SDropStarData star in m_Param.drop_star_list)
						{
							// Each star entry drops once on every line the boss currently covers.
							for (int i = iNo; i < iNo + getLineWidth(); i++)
							{
								Chara.Control.DropStar(this, new Vector3(getLinePositionList()[i].x, vPosition.y, vPosition.z), vTarget, vSpeed, star.val, (Define.EAttribute)star.attr, i);
							}
						}
					}

					protected override void blowOffInit()
					{
						getAvatar().PlayBlowOffAnimation();
						m_HpTask.Show(false);
						if (m_SealedTask != null) { m_SealedTask.Show(false); }
						// Summoned enemies that are still standing disappear along with the boss.
						foreach (EnemyShot shot in m_EnemyShotList) { shot.Vanish(); }

						m_fWaitTime = GetCommonBlowOffTime();
						m_fEffectTime = 0f;
						m_BlowOffStep = EBlowOffStep.BLOW_OFF;
						m_Step = EStep.BLOW_OFF;
					}

					protected override void blowOffExec()
					{
						switch (m_BlowOffStep)
						{
						case EBlowOffStep.BLOW_OFF:
							m_fWaitTime -= Time.deltaTime;
							m_fEffectTime -= Time.deltaTime;
							if (m_fEffectTime <= 0f)
							{
								// 体の幅の中にキラキラ
								float fHalf = m_fWidth * getLineWidth() * 0.5f;
								Chara.Control.TwinkleEffect(GetWorldPosition() + new Vector3(Random.Range(-fHalf, fHalf), Random.Range(-100f, 100f), 0f));
								m_fEffectTime = c_m_fBlowOffEffectTime;
							}
							if (m_fWaitTime <= 0f)
							{
								getAvatar().Hide();
								m_BlowOffStep = EBlowOffStep.RETREAT;
								// RETREAT has no case, so nothing happens until the retreat
								// callback sets END.
								Menu.Control.RetreatBoss(() => m_BlowOffStep = EBlowOffStep.END);
							}
							break;
						case EBlowOffStep.END:
							base.dropItem(m_fCoinRate);
							faint();
							break;
						}
					}

					protected override Unit.Avatar createAvatar()
					{
						Network.BossParam.SChangeData data = m_Param.chng_data_list[0];
						// The avatar starts with the wait and attack animations of the first
						// change data.
						return new BossAvatar(m_Param.pic_id, data.wait_anim_no, data.atk_anim_no);
					}

					// HPは現在のHPから(0なら最大から)
					protected override SUnitParameter getParameter()
					{
						SUnitParameter param = base.getParameter();
						param.iHpMax = m_Param.hp;
						// A positive now_hp resumes a boss that was already damaged. Otherwise it
						// starts at full HP.
						param.iHp = (m_Param.now_hp > 0) ? m_Param.now_hp : m_Param.hp;
						return param;
					}

					private BossAvatar getBossAvatar()
					{
						return (BossAvatar)getAvatar();
					}

					private Network.BossParam.SChangeData getChangeData()
					{
						return m_Param.chng_data_list[m_iCurrentData];
					}

					private void moveTo(int iNo)
					{
						m_fOffset = m_avPosition[iNo].x;
						m_Step = EStep.MOVE;
					}

					// 変身データの列ごとの攻撃を準備
					private void setChangeData(int iIndex)
					{
						m_iCurrentData = iIndex;
						Network.BossParam.SChangeData data = getChangeData();
						// Only as many rows as the boss covers are used, up to row_list's length.
						// Timers start at the interval, so there is no immediate attack.
						int iNum = System.Math.Min(data.row_list.Length, getLineWidth());
						m_aEnemyShotData = new SEnemyShotdata[iNum];
						m_afAttackWaitTime = new float[iNum];
						for (int i = 0; i < iNum; i++)
						{
							Network.BossParam.SChangeData.SRowData row = data.row_list[i];
							SEnemyShotdata shot = new SEnemyShotdata();
							shot.fInterval = c_m_fInvalidAttackTime;
							switch ((Network.BossParam.SChangeData.SRowData.EAtkType)row.atk_type)
							{
							case Network.BossParam.SChangeData.SRowData.EAtkType.LONG_RANGE_ATK:
								if (m_aAttackParam != null && row.atk_id >= 0 && row.atk_id < m_aAttackParam.Length)
								{
									shot.atkParam = m_aAttackParam[row.atk_id];
									shot.fInterval = shot.atkParam.itvl;
								}
								break;
							case Network.BossParam.SChangeData.SRowData.EAtkType.ENEMY_FIRE:
								if (m_Param.em_entry_list != null && row.atk_id >= 0 && row.atk_id < m_Param.em_entry_list.Length)
								{
									shot.bEnemy = true;
									shot.entry = m_Param.em_entry_list[row.atk_id];
									shot.fInterval = shot.entry.itvl;
								}
								break;
							}
							m_aEnemyShotData[i] = shot;
							m_afAttackWaitTime[i] = shot.fInterval;
						}
						m_fWaitTime = getWaitTime();
						getBossAvatar().PlayWait(data.wait_anim_no);
					}

					// 待機時間 + 待機テーブルから重みで選んだ秒数
					private float getWaitTime()
					{
						Network.BossParam.SChangeData data = getChangeData();
						float fTime = data.itvl;
						if (m_Param.wait_tbl_list == null) { return fTime; }
						foreach (Network.BossParam.WaitTable table in m_Param.wait_tbl_list)
						{
							if (table.wait_tbl_id != data.wait_tbl_id || table.data_list == null) { continue; }
							int iTotal = 0;
							foreach (Network.BossParam.WaitTable.Data d in table.data_list) { iTotal += d.wt; }
							// Weighted pick: with weights 1 and 3 the total is 4, a roll of 0
							// picks the first and 1 to 3 the second. The first table with a
							// matching id decides.
							int iValue = Random.Range(0, iTotal);
							foreach (Network.BossParam.WaitTable.Data d in table.data_list)
							{
								iValue -= d.wt;
								if (iValue < 0) { return fTime + d.sec; }
							}
						}
						return fTime;
					}

					// 今いる位置から数えて iRow 列目へ撃つ
					private void fire(int iRow)
					{
						// Rows count from the boss's leftmost covered line.
						int iLineNo = getPositionNo() + iRow;
						SEnemyShotdata data = m_aEnemyShotData[iRow];
						Vector3 vPosition = GetWorldPosition();
						if (data.bEnemy)
						{
							summon(data.entry, iLineNo, vPosition.y);
						}
						else if (data.atkParam != null)
						{
							Network.AtkParam param = data.atkParam;
							// The target's local y gives the direction. With a positive launch
							// speed and rate, distance divided by the signed speed is the positive
							// flight time passed to Shot.
							float fDist = GetAvatarGameObject().transform.worldToLocalMatrix.MultiplyPoint3x4(getTargetPosition()).y;
							SShotData shotData = new SShotData(getLaunchSpeed() * (fDist < 0 ? -1 : 1) * param.spd_rate, param.pow, (Define.EAttribute)param.attr, networkIdToAppId(param.pic_id));
							Chara.Control.Shot(this, shotData, new Vector3(getLinePositionList()[iLineNo].x, vPosition.y, vPosition.z), fDist / shotData.fSpeed, hit, iLineNo);
						}
					}

					// 登場テーブルから重みで選んだ敵を撃ち出す
					private void summon(Network.BossParam.EnemyEntryTable entry, int iLineNo, float fStartPosition)
					{
						if (entry.data_list == null) { return; }
						int iTotal = 0;
						foreach (Network.BossParam.EnemyEntryTable.Data d in entry.data_list) { iTotal += d.wt; }
						int iValue = Random.Range(0, iTotal);
						foreach (Network.BossParam.EnemyEntryTable.Data d in entry.data_list)
						{
							iValue -= d.wt;
							// If the picked entry has no enemy, the roll stays negative and the
							// next entry that has one is summoned.
							if (iValue >= 0 || d.em == null) { continue; }

							int iLine = System.Math.Max(0, System.Math.Min(iLineNo, c_m_iNumLine - d.em.row_w));
							EnemyShot shot = new EnemyShot(new EnemyParamData(d.em), iLine, entry.spd_rate);
							m_EnemyShotList.Add(shot);
							Control.AppearEnemy(shot, iLine, fStartPosition);
							return;
						}
					}

					// 弾が届いた列のプレイヤーにダメージ
					private void hit(int iLineNo, SShotData data)
					{
						foreach (List<Member> memberList in m_LineTargetList)
						{
							if (memberList.Count == 0) { continue; }
							Member member = memberList[0];
							// Only the first member of each list is checked. The first one
							// standing on the line and not in stealth takes the hit, and no one
							// else does.
							if (member.GetLineNo() != iLineNo || !member.IsStand() || member.IsStealth()) { continue; }

							member.Damage(this, data.iAtk, data.attribute, data.fHitStopTime);
							hitEffect(member.GetUnit(), data.attribute);
							return;
						}
					}
				}
			}
		}
	}
}
