/*
 * Runs the enemy side of a menu battle. Enemy units wait out an entry timer, then attack with a
 * projectile or blow themselves up, react to hits with hit stop or combo changes, and on defeat
 * drop coins, stars and rescued allies into the scene's temporary data. StrideEnemy covers several
 * adjacent lines, and its shared unit collects one target list per line each frame, which lateExec
 * then clears. EnemyCommander creates one BattleMember per occupied line and places them once no
 * enemy reports IsReady. After Enter, each member descends to its entry height, becomes visible
 * and starts combat. The static Control class forwards appearance requests to a single registered
 * EnemyChief, and BossParamData adapts boss network data to IParam with no attack parameter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Game;
using App.Game.Network;


namespace App.Game
{
	public partial class Menu
	{
		// キャラ処理
		private partial class Chara : MenuObj
		{
			/// <summary>
			/// 小隊
			/// </summary>
			private partial class EnemyChief : Chara.Chief
			{
				/// <summary>
				/// 敵ユニット操作クラス
				/// </summary>
				private partial class Enemy : Chara.Unit
				{
					/// <summary>
					/// ステップ
					/// </summary>
					private enum EStep
					{
						ENTER,          // 入場
						ACTIVE,         // アクティブ
						/// <summary>
						/// STOP is set only by the hitStop coroutine. While it lasts, isSuperArmor
						/// is true and further hits add stop time; when it ends the step goes back
						/// to ENTER, not ACTIVE.
						/// </summary>
						STOP,			// ヒットストップ
					}

					//
					// 操作メソッド
					//
					protected Network.AtkParam getAttackParameter() { return m_Param.GetAttackParam(); }
					
					// 飛び道具の速度
					protected float getLaunchSpeed() { return s_m_fLaunchSpeed; }

					// 位置
					protected Vector3 getTargetPosition() { return m_vTarget; }

					// プレイヤー全体にダメージ
					protected void allAttack(int iAtk, Define.EAttribute attribute) 
					{
						// Splits iAtk evenly over the opponents that are standing, then damages
						// every opponent in the list. For example, 100 attack against 4 opponents
						// with 1 not standing gives iNum 3 and integer damage 33 each.
						List<Unit> targetList = getOpponentUnit();
						int iCount = targetList.Count;

						// 全体攻撃対象数、ダメージ計算
						int iNum = iCount;
						for (int i = 0; i < iCount; i++)
						{
							if (!targetList[i].IsStand())
							{
								iNum--;
							}
						}
						// When no opponent stands, iNum is 0, so the division is skipped and the
						// full iAtk is used.
						if (iNum > 0)
						{
							iAtk /= iNum;
						}
						// Damage never drops below 1. For example, 2 split across 3 standing
						// opponents gives 0, which becomes 1.
						if (iAtk <= 0)
                        {
							iAtk = 1;
                        }

						for (int i = 0; i < iCount; i++)
						{
							targetList[i].Damage(this, iAtk, attribute, 0f);
							hitEffect(targetList[i], attribute);
						}
					}

					// 列番号
					protected int getLineNo() { return m_iLineNo; }

					// ステルスの確認
					protected bool isStealth() { return m_bStealth; }

					//
					// 派生メソッド
					//

					// オブジェクト名
					protected override string getObjName() { return "Enemy"; }
					
					// 後処理
					protected override void lateExec()
					{
						// All step logic is skipped for the frame while IsStop reports true.
						if (IsStop())
						{
							return;
						}

						switch (m_Step)
						{
							// ENTER is the only step handled here. A unit that isn't standing
							// moves straight to ACTIVE; a standing one counts m_fWaitTime down by
							// frame time until it reaches zero.
							case EStep.ENTER:
								if (!IsStand())
								{
									m_Step = EStep.ACTIVE;
								}
								else
								{
									m_fWaitTime -= Time.deltaTime;
									if( m_fWaitTime <= 0f )
									{
										// 攻撃開始
										m_vSpeed = Vector2.zero;
										// Setting this flag switches attack() to the explosion
										// path and makes isNoneAttackTarget report true once the
										// base finds no target.
										m_bDisappear = true;
										// If Attack fails, the unit falls back to an all-opponent
										// attack when it has no locked target, then faints and
										// retreats. Either way the step becomes ACTIVE, so this
										// branch runs once per entry.
										if (!Attack())
										{
											// 画面上に敵がいなかったら全体攻撃
											if (isNoneTarget())
											{
												allAttack();
											}


											faint();
											outProcedure();
										}

										m_Step = EStep.ACTIVE;
									}
								}
								break;
						}
					}

					// 初期化
					protected override void init()
					{
						m_vSpeed = Vector2.zero;
						m_bStealth = false;
						m_bDisappear = false;
						m_vSpeed = Vector3.zero;
						// The unit starts in ACTIVE, so the ENTER countdown in lateExec runs only
						// after the step is set to ENTER, as hitStop does when it finishes.
						m_Step = EStep.ACTIVE;
					}

					// 攻撃フラグ
					protected override bool isAttack()
					{
						// Stealthed units and units without an attack parameter never attack;
						// otherwise the base class decides.
						if (m_bStealth)
						{
							return false;
						}
						if (m_Param.GetAttackParam() == null)
						{
							return false;
						}

						return base.isAttack();
					}

					// 攻撃間隔
					protected override float getAttackWaitTime() 
                    {
						// Without an attack parameter, the interval is a very long 9999 seconds.
						if (m_Param.GetAttackParam() != null)
						{
							return m_Param.GetAttackParam().itvl;
						}
						return 9999f;
					}

					// 対象がいない場合の動作
					protected override bool isNoneAttackTarget() 
					{
						// Returns true only when the base finds no target and the unit is either
						// disappearing or has no attack parameter.
						if (!base.isNoneAttackTarget())
						{
							return false;
						}
						if (m_bDisappear)
						{
							return true;
						}
						if (m_Param.GetAttackParam() != null)
						{
							return false;
						}
						return true;
					}

					// 攻撃アクション
					protected override void attack()
					{
						// Self-destruct: explodes at the unit's own position toward the locked
						// target, passing whether that target's unit is weak to this unit's
						// attribute, then faints and retreats.
						if (m_bDisappear)
						{
							// 消滅攻撃
							Chara.Control.Explosion(this, GetWorldPosition(), GetTarget(), GetTarget().GetUnit().IsWeak(GetAttribute()));
							faint();
							outProcedure();
						}
						else if (m_Param.GetAttackParam() != null)
						{
							// fDist is the target's y in the avatar's local space. Its sign sets
							// the shot direction and fTime is the flight time. For example, fDist
							// -300 with a signed speed of -600 gives 0.5; the signs always match,
							// so the time is non-negative.
							float fDist = GetAvatarGameObject().transform.worldToLocalMatrix.MultiplyPoint3x4(getTargetPosition()).y;

							// 飛び道具を打つ
							Network.AtkParam param = m_Param.GetAttackParam();
							SShotData shotData = new SShotData(
								s_m_fLaunchSpeed * (fDist < 0 ? -1 : 1) * param.spd_rate,
								param.pow,
								(Define.EAttribute)param.attr,
								networkIdToAppId(param.pic_id)
							);
							float fTime = fDist / shotData.fSpeed;
							// hit is passed as the callback that applies the shot's damage.
							shot(shotData, GetWorldPosition(), fTime, hit, m_iLineNo);
						}
					}

					// ダメージ処理
					protected override void damage(Define.EAttribute attribute, float fHitStopTime)
					{
						// A unit that isn't standing only changes the combo: an attribute for
						// which IsStrong holds clears it, and one for which IsWeak holds counts it
						// up. A standing unit only gets hit stop.
						if (!IsStand())
						{
							if (IsStrong(attribute))
							{
								Menu.Control.ClearCombo();
							}
							else if (IsWeak(attribute))
							{
								Menu.Control.CountUpCombo();
							}
						}
						else
						{
							// ヒットストップ（出現中のときのみ。誤動作の原因）
							if (fHitStopTime > 0.0f && !isDisableHitStop())
							{
								// A hit during an active stop extends the remaining time, for
								// example 0.2 left plus 0.3 gives 0.5. A second coroutine would
								// save the already zeroed speed and restore that.
								if (m_Step == EStep.STOP)
								{
									m_fHitStopTime += fHitStopTime;
								}
								else
								{
									setCoroutine(hitStop(fHitStopTime));
								}
							}
						}
					}

					// アイテムをドロップ
					protected override void dropItem(float fCoinRate)
					{
						Data data = (Data)App.Data.GetSceneTemporaryData();

						Vector3 vWorldPos = GetWorldPosition();
						// Coins are garo × (1 + combo_rate × combo count) × fCoinRate ×
						// SpecialCoinRate, truncated to int. For example, garo 10, combo_rate 0.1
						// and combo 5, with both rates at 1, gives 15.
						int iCoin = (int)(m_Param.GetData().garo * (1 + data.GetData().combo_rate * Menu.Control.GetComboCount()) * fCoinRate * Menu.Control.SpecialCoinRate());
						// Only a positive amount spawns a coin drop, but data.Coin below is
						// increased by iCoin either way.
						if (iCoin > 0)
						{
							Chara.Control.DropCoin(vWorldPos, iCoin);
						}

						// スター（必ずドロップ）
						if (m_Param.GetNumStar() > 0)
						{
							// Stars fly toward m_vTarget at the current speed; StrideEnemy
							// overrides dropStar to spawn one drop per line.
							dropStar(m_vTarget, m_vSpeed, m_Param.GetNumStar(), (Define.EAttribute)m_Param.GetStarAttribute(), m_iLineNo);
						}

						// 仲間ドロップ
						if (m_Param.GetData().grade > 0)
                        {
							// A positive grade drops a heart and adds that grade to the scene's
							// rescue list.
							Chara.Control.DropHeart(vWorldPos, m_Param.GetData().grade);
							data.AddRescueCharaList(m_Param.GetData().grade);
						}

						// 所持品へ加算
						data.Coin += iCoin;
						data.Exp += m_Param.GetData().exp;

						// Every defeat or self-destruct path in this class ends with one
						// outProcedure call, which keeps the scene's enemy count in step.
						outProcedure();
					}

					// スーパーアーマーか
					protected override bool isSuperArmor()
					{
						// During hit stop the unit always has armor; otherwise armor depends on
						// having an attack parameter.
						if (m_Step == EStep.STOP)
						{
							return true;
						}
						else if(m_Param.GetAttackParam() == null)
						{
							// 攻撃力がないのでけられてもOK
							return false;
						}
                        else
                        {
							// 攻撃力があるのでアーマーあり
							return true;
						}
					}

					protected override Unit.Avatar createAvatar()
					{
						// The enemy data's pic_id becomes the avatar's character id.
						return new EnemyAvatar(m_Param.GetData().pic_id);
					}

					// パラメータ取得
					protected override SUnitParameter getParameter()
					{
						// Stats come from network data: hp fills both current and maximum HP, and
						// dmg becomes attack. AP, rest values and skill are zero or null.
						SUnitParameter param = new SUnitParameter();
						param.iHp = m_Param.GetData().hp;
						param.iHpMax = param.iHp;
						param.iAp = 0;
						param.fApChargeTime = 0.0f;
						param.iAtk = m_Param.GetData().dmg;
						param.attribute = (Define.EAttribute)m_Param.GetAttribute();
						param.fRestTime = 0.0f;
						param.fRestTimeMax = 0.0f;
						param.iRestHp = 0;
						param.skill = null;
						return param;
					}
					
					// 戦闘準備
					protected virtual void enter(){}

					// 対象がいない場合
					protected virtual bool isNoneTarget()
					{
						// Here "no target" means no locked target; StrideEnemy redefines it as
						// every per-line list being empty.
						return (GetTarget() == null);
					}

					// スタードロップ
					protected virtual void dropStar(Vector3 vTarget, Vector2 vSpeed, int iAmount, Define.EAttribute attribute, int iLineNo)
					{
						Chara.Control.DropStar(this, GetWorldPosition(), vTarget, vSpeed, iAmount, attribute, iLineNo);
					}

					protected virtual float getSpeed()
					{
						// Returns the shared static speed, so every Enemy moves at the same speed
						// unless a subclass overrides this.
						return s_m_fSpeed;
					}

					// 撤退処理
					protected virtual void outProcedure()
					{
						Data data = (Data)App.Data.GetSceneTemporaryData();
						// Decrements the enemy counter held in the scene's temporary data.
						data.NumEnemy--;
					}

					// ヒットストップを出来ないかどうか
					protected virtual bool isDisableHitStop()
                    {
						return false;
                    }

					//
					// プライベートメソッド
					//

					// 対象がいなかった場合の攻撃
					private void allAttack()
					{
						// A fainted unit skips the fallback; otherwise its own attack and
						// attribute are split across the standing opponents.
						if (IsFaint())
						{
							return;
						}
						allAttack(GetAtk(), GetAttribute());
					}
					
					// ヒット
					private void hit(int iLineNo, SShotData data)
					{
						// Shot-arrival callback. It damages the locked target when that target has
						// a unit; otherwise the shot's power is spread over all opponents through
						// allAttack.
						bool bHit = false;

						// ターゲットをロックしてればそれを狙う
						Member target = GetTarget();
						if (target != null)
						{
							Unit targetUnit = target.GetUnit();
							if (targetUnit != null)
							{
								target.Damage(this, data.iAtk, data.attribute, data.fHitStopTime);
								hitEffect(targetUnit, data.attribute);
                                bHit = true;
							}
                        }
						if (!bHit)
						{
							allAttack(data.iAtk, data.attribute);
						}
					}

					// ヒットストップ
					private IEnumerator hitStop(float fHitStopTime)
					{
						// Saves the current speed, freezes movement and animation, and counts
						// m_fHitStopTime down each frame. damage() may add to the time while this
						// runs.
						m_fHitStopTime = fHitStopTime;
						Unit.Avatar avatar = getAvatar();
						Vector2 vTmp = m_vSpeed;

						m_vSpeed = Vector2.zero;
						avatar.PauseAnimation();
						m_Step = EStep.STOP;

						while(m_fHitStopTime > 0)
						{
							yield return null;
							m_fHitStopTime -= Time.deltaTime;
						}

						m_vSpeed = vTmp;
						avatar.PlayAnimation();
						// Returning to ENTER restarts the wait countdown in lateExec. If
						// m_fWaitTime is already at or below zero, the self-destruct attack starts
						// the next time lateExec runs.
						m_Step = EStep.ENTER;
					}

					/// <summary>
					/// 敵のアバター
					/// </summary>
					protected class EnemyAvatar : Unit.Avatar
					{
						public EnemyAvatar(int iCharaID)
							: base(iCharaID)
						{
						}
						/// <summary>
						/// Enemy avatars load from the ENEMY resource category; the fixed indices
						/// below select its sound and animation slots.
						/// </summary>
						protected override ResourceDefine.ECategory getLoadDataCategory() { return ResourceDefine.ECategory.ENEMY; }
						protected override int getBlowOffSEIndex() { return 203; }
						protected override int getFootWorkAnimationIndex() { return 3; }
						protected override int getAttackAnimationIndex() { return 0; }
						protected override int getDamageAnimationIndex() { return 1; }
						protected override int getBlowOffAnimationIndex() { return 2; }

					}
				}

				/// <summary>
				/// ストライド辺の団長
				/// </summary>
				private class StrideEnemy : Enemy
				{
					//
					// メンバ変数
					//

					List<List<Menu.Chara.Member>> m_TargetList;
					/// <summary>
					/// Holds the world position of each occupied line in the order it was added; it
					/// is never cleared here and is indexed by line offset.
					/// </summary>
					List<Vector3> m_vLinePositionList;
					/// <summary>
					/// The last line a BattleMember recorded before passing damage on; damagePopup
					/// reads it.
					/// </summary>
					int m_iDamageLineNo;
					
					public StrideEnemy(IParam param, int iNo)
						: base(param, iNo)
					{
					}

					public override void SetTargetList(List<Menu.Chara.Member> targetList)
                    {
						// Appends instead of replacing, so each standing member adds its own
						// line's list until lateExec clears them.
						m_TargetList.Add(targetList);
					}

					public override void SetLinePosition(Vector3 vPosition)
                    {
						m_vLinePositionList.Add(vPosition);
					}

					public override void SetDamageLine(int iLineNo)
					{
						m_iDamageLineNo = iLineNo;
					}

					//
					// プロパティ
					//

					protected List<List<Member>> getTargetList() { return m_TargetList; }
					protected List<Vector3> getLinePositionList() { return m_vLinePositionList; }
					protected int getDamageLineNo() { return m_iDamageLineNo; }


					//
					// 派生メソッド
					//

					protected override void initialize()
					{
						// The lists must exist before any Set* call; the constructor leaves them
						// null.
						base.initialize();
						m_TargetList = new List<List<Member>>();
						m_vLinePositionList = new List<Vector3>();
						m_iDamageLineNo = 0;
					}

					protected override void lateExec()
					{
						base.lateExec();
						// The lists are cleared after base.lateExec has used them, so the next
						// frame starts from only the lists pushed that frame.
						m_TargetList.Clear();
					}
					
					// 対象がいない場合の動作
					protected override bool isNoneAttackTarget()
					{
						// A target exists if any line's first member is present, not stealthed and
						// standing; only index 0 of each list is checked. An attack parameter also
						// keeps this false.
						foreach (List<Chara.Member> memberList in m_TargetList)
						{
							if (memberList == null)
								continue;
							if (memberList.Count == 0)
								continue;
							if (memberList[0].IsStealth())
								continue;
							if (!memberList[0].IsStand())
								continue;

							return false;
						}

						if (getAttackParameter() != null)
						{
							return false;
						}

						return true;
					}

					// 攻撃アクション
					protected override void attack()
					{
						if (isDisappear())
						{
							// 消滅攻撃
							Vector3 vPosition = GetWorldPosition();
							// In a self-destruct, one explosion is made per valid line, at that
							// line target's x but at the enemy's own y and z.
							foreach (List<Chara.Member> memberList in m_TargetList)
							{
								if (memberList == null)
									continue;
								if (memberList.Count == 0)
									continue;
								if (memberList[0].IsStealth())
									continue;
								if (!memberList[0].IsStand())
									continue;

								Unit unit = memberList[0].GetUnit();
								Chara.Control.Explosion(this, new Vector3(unit.GetWorldPosition().x, vPosition.y, vPosition.z), memberList[0], unit.IsWeak(GetAttribute()));
							}
							faint();
							outProcedure();
						}
						else if (getAttackParameter() != null)
						{
							// 飛び道具を打つ
							Network.AtkParam param = getAttackParameter();
							// Same shot setup as Enemy.attack, read through the accessors.
							float fDist = GetAvatarGameObject().transform.worldToLocalMatrix.MultiplyPoint3x4(getTargetPosition()).y;
							SShotData shotData = new SShotData(
								getLaunchSpeed() * (fDist < 0 ? -1 : 1) * param.spd_rate,
								param.pow,
								(Define.EAttribute)param.attr,
								networkIdToAppId(param.pic_id)
							);
							float fTime = fDist / shotData.fSpeed;
							shot(shotData, GetWorldPosition(), fTime, hit, getLineNo());
						}
					}

					// ダメージポップ
					protected override void damagePopup(int iValue, Color color, Vector3 vSize)
                    {
						// 生成位置（Ｘ軸は接触位置）
						Vector3 vWPos = GetWorldPosition();
						int iOffsetLine = getDamageLineNo() - getLineNo();
						Vector3 vPos = MenuObj.worldPositionToCameraLocalPosition(getGameObject(), new Vector3(m_vLinePositionList[iOffsetLine].x, vWPos.y, vWPos.z));
						
						// ポップアップ
						Menu.Control.Popup(iValue.ToString(), color, vPos, vSize);
					}

					// ターゲットが居ないか
					protected override bool isNoneTarget()
					{
						// Unlike isNoneAttackTarget, any non-empty line counts here, even if its
						// members are stealthed or not standing.
						foreach (List<Chara.Member> memberList in m_TargetList)
						{
							if (memberList == null)
								continue;
							if (memberList.Count > 0)
								return false;
						}
						return true;
					}

					// スタードロップ
					protected override void dropStar(Vector3 vTarget, Vector2 vSpeed, int iAmount, Define.EAttribute attribute, int iLineNo)
					{
						// Makes one drop per stored line position, each at that line's x and
						// tagged with line iLineNo + i. The total is iAmount × lines, for example
						// 2 stars on 3 lines gives 6.
						int iLine = m_vLinePositionList.Count;
						Vector3 vPos = GetWorldPosition();
						for (int i = 0; i < iLine; i++)
						{
							Chara.Control.DropStar(this, new Vector3(m_vLinePositionList[i].x, vPos.y, vPos.z), vTarget, vSpeed, iAmount, attribute, iLineNo + i);
						}
					}
					

					//
					// プライベートメソッド
					//

					// ヒット
					private void hit(int iLineNo, SShotData data)
					{
						bool bHit = false;
						// Every valid line's first member takes the full shot damage, so one shot
						// can hit several lines. Only when none was hit is the damage spread
						// through allAttack.
						foreach (List<Chara.Member> memberList in m_TargetList)
						{
							if (memberList == null)
								continue;

							if (memberList.Count == 0)
								continue;
							if (memberList[0].IsStealth())
								continue;
							if (!memberList[0].IsStand())
								continue;

							Unit unit = memberList[0].GetUnit();
							if (unit == null)
								continue;
							
							memberList[0].Damage(this, data.iAtk, data.attribute, data.fHitStopTime);
							hitEffect(unit, data.attribute);
							bHit = true;
						}

						// 対象がいない場合
						if (!bHit)
						{
							allAttack(data.iAtk, data.attribute);
						}
					}
				}

				/// <summary>
				/// 指揮官クラスもどき
				/// </summary>
				private class EnemyCommander : Commander
				{
					//
					// 定数
					//
					private const float c_m_fAddRow = 150f;

					/// <summary>
					/// ステップ
					/// </summary>
					private enum EStep
					{
						/// <summary>
						/// Moves from ARRANGE_WAIT until arrangeUnit succeeds, to ENTER_WAIT until
						/// Enter() grants permission, to ACTIVE, where base.exec runs. startUp also
						/// sets ACTIVE directly.
						/// </summary>
						ARRANGE_WAIT,   // 配置待ち
						ENTER_WAIT,     // 入場待ち
						ACTIVE,         // アクティブ
					}

					//
					// 架空クラス
					//

					/// <summary>
					/// バトルメンバー
					/// </summary>
					private class BattleMember : Member
					{
						/// <summary>
						/// ステップ
						/// </summary>
						private enum EStep
						{
							ENTER,          // 侵入
							ACTIVE,         // アクティブ
							/// <summary>
							/// IDLE is set by initialize and does nothing in exec until Enter
							/// switches to ENTER.
							/// </summary>
							IDLE,
						}

						//
						// メンバ変数
						//
						private EStep m_Step;								// ステップ
						/// <summary>
						/// The destination handed to the unit when Enter is called.
						/// </summary>
						private Vector3 m_vTarget = Vector3.zero;			// 目的地
						
						//
						// パブリックメソッド
						//

						// 入場
						public void Enter()
                        {
							((Enemy)GetUnit()).Enter(m_vTarget);
							m_Step = EStep.ENTER;
						}

						// 目的地
						public void SetTarget(Vector3 vTarget)
                        {
							m_vTarget = vTarget;
                        }

						// 座標の増加
						public void AddPosition(Vector2 vAdd)
                        {
							if (GetUnit() == null)
							{
								return;
							}

							((Enemy)GetUnit()).AddPosition(vAdd);
						}

						// ステルスフラグ設定
						public void Stealth(bool bFlag)
						{
							// Sets the member's own stealth and mirrors it on the unit, hiding or
							// showing its avatar. The members of a striding enemy share one unit,
							// so any of them toggles the shared avatar.
							SetStealth(bFlag);

							Enemy enemy = (Enemy)GetUnit();
							if (enemy != null)
							{
								enemy.SetStealth(bFlag);
								if (bFlag)
								{
									enemy.HideAvatar();
								}
								else
								{
									enemy.ShowAvatar();
								}
							}
						}

						// ダメージを受ける
						public override void Damage(Unit attacker, int iAtk, Define.EAttribute attribute, float fHitStopTime)
						{
							Enemy enemy = (Enemy)GetUnit();
							if (enemy != null)
							{
								// The line is recorded before base damage so that
								// StrideEnemy.damagePopup places the number over this member's
								// line.
								enemy.SetDamageLine(GetLineNo());
							}
							base.Damage(attacker, iAtk, attribute, fHitStopTime);
						}

						// 初期化
						protected override void initialize()
						{
							base.initialize();
							// Members start hidden and idle until their commander calls Enter.
							Stealth(true);
							m_Step = EStep.IDLE;
						}

						// 始動
						protected override void startUp()
						{
							if (GetUnit() != null)
							{
								((Enemy)GetUnit()).StartUp();
							}
						}
						
						// 実行
						protected override void exec()
						{
							switch (m_Step)
							{
								case EStep.ENTER:
									{
										Enemy enemy = (Enemy)GetUnit();
										// Waits until the unit's world y reaches its entry height,
										// then reveals it. Stealth then follows the unit's
										// invincibility on this line, combat starts and the step
										// becomes ACTIVE.
										if (enemy.GetWorldPosition().y <= enemy.GetEnterPosition())
										{
											Stealth(false);
											
											SetStealth(((Enemy)GetUnit()).IsInvincible(GetLineNo()));
											enemy.Combat();
											m_Step = EStep.ACTIVE;
										}
									}
									break;

								case EStep.ACTIVE:
									// Stealth is re-evaluated every frame from the unit's
									// invincibility on this line before the base logic runs.
									SetStealth(((Enemy)GetUnit()).IsInvincible(GetLineNo()));
									base.exec();
									break;

							}
						}

						// 攻撃対象リストをセットする
						protected override void setUnit()
						{
							// Only standing members push their target list. Each member of a
							// striding enemy pushes into the shared unit, which is how StrideEnemy
							// gets one list per line.
							if (!IsStand())
								return;
							
							Unit unit = GetUnit();
							unit.SetTargetList(GetTargetList());
						}
					}

					//
					// メンバ変数
					//
					private GameObject[] m_aPosition;               // 生成座標
					/// <summary>
					/// Enemy order here must match member creation order, because arrangeUnit walks
					/// members with a running index.
					/// </summary>
					private List<Enemy> m_EnemyList;                // 敵リスト
					private EStep m_Step;                           // ステップ
					private Vector3 m_vTarget = Vector3.zero;		// 目的地
					/// <summary>
					/// Set by Enter() and read in ENTER_WAIT.
					/// </summary>
					private bool m_bEnter;                              // 侵入許可

					public void SetUnit(List<Menu.Chara.EnemyChief.Enemy> enemyList)
					{
						// Rebuilds the members with one per stride line of each enemy. For
						// example, strides 1 and 3 give 4 members: index 0 for the first enemy and
						// 1 to 3 for the second.
						m_EnemyList = enemyList;
						clearMember();
						foreach (Enemy enemy in m_EnemyList)
						{
							int iNum = enemy.GetNumStride();
							for (int j = 0; j < iNum; j++)
							{
								addMember();
							}
						}
						// Resetting to ARRANGE_WAIT makes exec run arrangement again for the new
						// list.
						m_Step = EStep.ARRANGE_WAIT;
						m_bEnter = false;
					}

					// 侵入を許可
					public void Enter()
					{
						m_bEnter = true;
					}

					//
					// プロパティ
					//
					
					/// <summary>
					/// 指定した列に敵団長を出現させる
					/// </summary>
					public void AppearEnemy(Enemy enemy, int iLine, float fStartPosition)
                    {
						// Runs as a coroutine because appearance waits across frames for readiness
						// and defeat.
						setCoroutine(waitAppearEnemy(enemy, iLine, fStartPosition));
					}

					// 位置設定
					public override void SetPosition(GameObject[] aPosition)
					{
						m_aPosition = aPosition;
					}

					// 始動
					protected override void startUp()
					{
						// 目的地
						Member target = getOpponent(0);
						// The first opponent's unit position becomes m_vTarget, which arrangement
						// and waitAppearEnemy give to members as their destination.
						m_vTarget = target.GetUnit().GetWorldPosition();

						m_Step = EStep.ACTIVE;
					}

					// 実行
					protected override void exec()
					{
						switch (m_Step)
						{
							case EStep.ARRANGE_WAIT:
								// Arrangement is retried every frame until it succeeds.
								if (arrangeUnit())
								{
									m_Step = EStep.ENTER_WAIT;
								}
								break;

							case EStep.ENTER_WAIT:
								if (m_bEnter)
								{
									enter();
									m_Step = EStep.ACTIVE;
								}
								break;

							default:
								base.exec();
								break;
						}
					}

					// メンバ作成
					protected override Member createMember()
					{
						return new BattleMember();
					}

					// 敵を配置
					private bool arrangeUnit()
					{
						// 用意してない敵がいるか
						foreach (Enemy enemy in m_EnemyList)
						{
							// Placement is postponed while any enemy still reports IsReady.
							if (enemy.IsReady())
							{
								return false;
							}
						}

						int iPositionNum = m_aPosition.Length;
						int iMemberIndex = 0;
						foreach (Enemy enemy in m_EnemyList)
						{
							int iNo = enemy.GetNo();
							int iLine = iNo % iPositionNum;
							int iRow = iNo / iPositionNum;

							enemy.SetLineNo(iLine);

							// 配置
							int iNum = enemy.GetNumStride();
							if (iNum > 1)
                            {
								if (iLine > iPositionNum - iNum)
								{
									DebugLog.PrintError("enemy placement error stride(" + iNum.ToString() + ") line(" + iLine + ")", DebugLog.ECategory.ALL);
								}
                            }

							// Each stride line takes the next member. Only the first (i == 0)
							// enrolls the enemy, positions it and parents it under its member, so
							// the unit sits on its leftmost line.
							for (int i = 0; i < iNum; i++)
							{
								BattleMember member = (BattleMember)getMember(iMemberIndex);
								iMemberIndex++;
								member.SetPosition(m_aPosition[iLine + i]);
								member.SetUnit(enemy);
								member.Stealth(true);
								member.SetLineNo(iLine + i);
								member.SetTarget(m_vTarget);
								member.StartUp();
								enemy.SetLinePosition(m_aPosition[iLine + i].transform.position);
								if (i == 0)
								{
									enemy.Participate();
									enemy.SetPosition(m_aPosition[iLine + i]);
									enemy.SetParentGameObject(member.GetGameObject());
									enemy.ShowAvatar();
								}
							}

							// 列の幅
							Vector3 vEnd = m_aPosition[iLine + iNum - 1].transform.localPosition;
							// The span from the first to the last occupied position; half of it
							// centres the unit. For example, positions at x -200 and 0 give width
							// 200 and a shift of 100.
							float fWidth = vEnd.x - m_aPosition[iLine].transform.localPosition.x;
							// 中心
							enemy.AddPosition(new Vector2(fWidth * 0.5f, c_m_fAddRow * iRow));
						}
						return true;
					}

					// 入場
					private void enter()
					{
						// Every member enters at once, whereas waitAppearEnemy releases its
						// members one by one.
						int iNum = getNumMember();
						for (int i = 0; i < iNum; i++)
						{
							BattleMember member = (BattleMember)getMember(i);
							member.Enter();
						}
					}

					// 指定した列に敵団長を出現させる
					private IEnumerator waitAppearEnemy(Enemy enemy, int iLine, float fStartPosition)
                    {
						// 準備できてなかったら待つ
						while (enemy.IsReady())
						{
							yield return null;
						}

						// New members are added on top of the existing ones, placed as in
						// arrangeUnit but without forced stealth or StartUp. They are tracked
						// locally so they can be removed later.
						int iNum = enemy.GetNumStride();
						List<BattleMember> m_MemberList = new List<BattleMember>();
						for (int i = 0; i < iNum; i++)
						{
							BattleMember member = (BattleMember)addMember();
							member.SetPosition(m_aPosition[iLine + i]);
							member.SetUnit(enemy);
							member.SetLineNo(iLine + i);
							member.SetTarget(m_vTarget);
							enemy.SetLinePosition(m_aPosition[iLine + i].transform.position);
							if (i == 0)
							{
								enemy.Participate();
								enemy.SetPosition(m_aPosition[iLine + i]);
								enemy.SetParentGameObject(member.GetGameObject());
								enemy.ShowAvatar();
							}
							m_MemberList.Add(member);
						}

						// 初期位置
						enemy.SetPosition(new Vector3(0f, fStartPosition - m_aPosition[iLine].transform.position.y, 0f));

						// 始動（１体ずつ出現させる）
						foreach( BattleMember member in m_MemberList )
                        {
							// Each member waits until its own IsReady is false before it starts
							// and enters, so members are released one at a time.
							while (member.IsReady())
							{
								yield return null;
							}
							member.StartUp();
							member.Enter();
						}

						// 倒れるまで待つ
						while(true)
                        {
							// Polls every frame until every member of this enemy reports IsDefeat,
							// then removes them from the commander.
							bool bWait = false;
							foreach (BattleMember member in m_MemberList)
							{
								if(!member.IsDefeat())
                                {
									bWait = true;
									break;
                                }
							}
							if(!bWait)
                            {
								break;
                            }
							yield return null;
						}

						// メンバーから削除
						foreach (BattleMember member in m_MemberList)
						{
							removeMember(member);
						}
					}
				}

				//
				// 構造体
				//

				/// <summary>
				/// ならび
				/// </summary>
				private struct SArrange
				{
					public SArrange(int iLeftID, int iCenterID, int iRightID)
					{
						// Always three entries: left, centre and right.
						aiCharaID = new int[3];
						aiCharaID[0] = iLeftID;
						aiCharaID[1] = iCenterID;
						aiCharaID[2] = iRightID;
					}
					public int[] aiCharaID;                     // 正面横並びの敵のIDリスト
				}

				/// <summary>
				/// 出現する一個体の部隊
				/// </summary>
				private struct SPlatoon
				{
					//
					// コンストラクタ
					//

					public SPlatoon(List<SArrange> _arrangeList, float _fPreparationTime)
					{
						arrangeList = _arrangeList;
						fPreparationTime = _fPreparationTime;
					}


					//
					// メンバ変数
					//

					public List<SArrange> arrangeList;              // 敵の並びリスト
					/// <summary>
					/// Time before the next enemy is generated.
					/// </summary>
					public float fPreparationTime;                  // 次の敵の生成までの間隔
				}

				/// <summary>
				/// 操作クラス
				/// </summary>
				private static class Control
				{
					//
					// メンバ変数
					//
					private static EnemyChief s_m_Instance = null;					// 唯一のインスタンス

					/// <summary>
					/// 唯一のインスタンスを設定
					/// </summary>
					public static void SetInstance(EnemyChief instance)
					{
						// SetInstance must run before AppearEnemy, which dereferences the stored
						// instance.
						s_m_Instance = instance;
					}

					public static void AppearEnemy(Enemy enemy, int iLine, float fStartPosition)
					{
						s_m_Instance.appearEnemy(enemy, iLine, fStartPosition);
					}
				}

				/// <summary>
				/// ボスパラメータ処理
				/// </summary>
				private class BossParamData : IParam
				{
					private App.Game.Network.BossParam m_Data;

					/// <summary>
					/// コンストラクタ
					/// </summary>
					public BossParamData(App.Game.Network.BossParam data)
                    {
						m_Data = data;
					}

					// パラメータ取得
					public Network.BaseEnemyParam GetData()
					{
						// Exposes the boss data through the common enemy-parameter base type.
						return (Network.BaseEnemyParam)m_Data;
					}

					// 属性
					public int GetAttribute()
                    {
						// Takes the attribute from the first row of the first change-data entry;
						// the star methods below likewise read only the first drop_star_list
						// entry.
						return m_Data.chng_data_list[0].row_list[0].attr;
					}

					// 攻撃パラメータ
					public Network.AtkParam GetAttackParam()
                    {
						// Always null, so Enemy code that checks the attack parameter treats the
						// unit as having no projectile attack.
						return null;
					}

					// ドロップしたスター数
					public int GetNumStar()
                    {
						return m_Data.drop_star_list[0].val;
					}

					// ドロップしたスター属性
					public int GetStarAttribute()
					{
						return m_Data.drop_star_list[0].attr;
					}
				}

				/// <summary>
				/// ボス
				/// </summary>
				private abstract partial class Boss : StrideEnemy
				{
					//
					// 定数
					//
					private const float c_m_fInvalidAttackTime = 6000f;
					private const int	c_m_iAttackUserFlag = 65536;
					private const float c_m_fShotOffset = 10f;			// ブレイク時に発射する弾の移動方向のオフセット座標

					//
					// メンバ変数
					//
					private Network.BossParam m_Param;
					/// <summary>
					/// Boss stores its own Network.BossParam alongside the IParam that Enemy
					/// methods read; concrete bosses supply the abstract line width, init and
					/// lateUpdate.
					/// </summary>
					private Network.AtkParam[] m_aAttackParam;
					private SEnemyShotdata[] m_aEnemyShotData;          // 撃つ弾
					private List<EnemyShot> m_EnemyShotList;            // 弾のリスト
					private HpTask m_HpTask;                            // HPゲージタスク
					private int m_iCurrentData;							// 現在のデータ
					private float m_fWaitTime;							// 待ち時間
					private float m_fCoinRate;							// コイン率
					private float[] m_afAttackWaitTime;                 // 攻撃間隔
					private SealedEffectTask m_SealedTask;				// 封印中のエフェクトタスク
					private Vector3[] m_avPosition;                     // 存在し得る座標
					private float m_fWidth;
					private float m_fOffset;

					//
					// メンバ変数
					//
					private EStep m_Step;                               // ステップ
					private EBlowOffStep m_BlowOffStep;                 // 吹き飛ばしステップ

					// 横幅
					protected abstract int getLineWidth();

					//
					// 派生メソッド
					//

					// 初期化
					protected abstract void init();

					// 後処理
					protected abstract void lateUpdate();
				}
			}
		}
	}
}
