/*
 * Drives the moving battle effects of the character menu and the enemy side that supplies their
 * targets. Shot and melee tasks step a sprite along y each frame, choose or sweep Members from a
 * shared target list, call Damage on contact and finish through a MOVE, IMPACT, STOP and END step
 * value. They register with their owning Unit as IMoveObj, which exposes Play, Stop and Erasure.
 * ShotTimerTask instead counts down and hands its line number and data to a callback. EnemyChief
 * turns battle data into successive platoons of Enemy units, hands each platoon to its
 * EnemyCommander and moves through ORGANIZE, PREPARATION, WAIT and WATCH until the last platoon is
 * down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using App.Game.Network;
using AppSystem;
using SpriteStudio;

namespace App.Game
{
	public partial class Menu : MenuObj
	{
		private partial class Chara : MenuObj
		{
			private partial class Effect : MenuObj
			{
				/////////////////////
				// private クラス
				/////////////////////

				/// <summary>
				/// ヒットエフェクトタスク.
				/// </summary>
				private partial class Hit : BaseTask
				{
					protected override void exec()
					{
						// Marks the hit effect finished on the first frame its animation is no
						// longer playing; the m_bEnd check makes this a one-time transition.
						if (!m_bEnd && !isPlaying()) {
							m_bEnd = true;
						}
					}

					protected override int getLoadDataIndex()
					{
						return 1;
					}
				}
				
				/// <summary>
				/// ショット系タスク.
				/// </summary>
				private abstract class ShotTask : BaseTask
				{
					protected override void initialize()
					{
						// Shared shot setup: keeps the task's current z and takes only x and y
						// from the start position, swaps in the animation from m_Data.iImageId,
						// and plays a sound only when getSEId returns something other than TOTAL.
						setMidLayer();
						
						// 配置
						m_vStartPosition.z = getPosition().z;
						setPosition(m_vStartPosition);
						
						replaceAnimation(m_Data.iImageId);

						ResourceDefine.EIndexSE eSE = this.getSEId();
						if (eSE != ResourceDefine.EIndexSE.TOTAL) {
							playSE((int)eSE, null, 1.0f, null);
						}
					}

					protected override int getLoadDataIndex()
					{
						return 1;
					}

					protected virtual ResourceDefine.EIndexSE getSEId()
					{
						// TOTAL acts as the no-sound value; the base version returns it, so a shot
						// is silent unless a subclass overrides this.
						return ResourceDefine.EIndexSE.TOTAL;
					}

					public ShotTask(Vector3 vStartPosition, SShotData data, List<Member> targetList)
					{
						// The target list is a reference type, so Members added to or removed from
						// it by its owner are seen on later frames.
						m_vStartPosition = vStartPosition;
						m_Data = data;
						m_TargetList = targetList;
					}

					protected Vector3 m_vStartPosition;
					protected SShotData m_Data;
					protected List<Member> m_TargetList;
				}

				/// <summary>
				/// ノーマルショットタスク.
				/// </summary>
				private class NormalShotTask : ShotTask, IMoveObj
				{
					/// <summary>
					/// 再生.
					/// </summary>
					public void Play()
					{
						// Only a STOP step resumes to MOVE; calls during IMPACT or END are
						// ignored, so a shot that is exploding or finished is never restarted.
						if (m_Step != EStep.STOP) {
							return;
						}

						m_Step = EStep.MOVE;
					}

					/// <summary>
					/// 停止.
					/// </summary>
					public void Stop()
					{
						// Pausing applies only while moving; during IMPACT the hit animation keeps
						// running and still reaches END.
						if (m_Step != EStep.MOVE) {
							return;
						}

						m_Step = EStep.STOP;
					}

					/// <summary>
					/// 抹消.
					/// </summary>
					public void Erasure()
					{
						// Forces END from any step, and IsEnd reports it at once.
						m_Step = EStep.END;
					}

					/// <summary>
					/// 終了確認.
					/// </summary>
					public override bool IsEnd()
					{
						return m_Step == EStep.END;
					}

					protected override void initialize()
					{
						base.initialize();
						
						// Registers with the owning unit as an IMoveObj; cleanUp removes it again,
						// so the two calls must stay paired.
						m_Attacker.AddMoveObj(this);

						// 上へ進む弾は反転
						if (m_vSpeed.y < 0.0f) {
							setVFlip(true);
						}
					}

					protected override void exec()
					{
						switch (m_Step) {
							case EStep.MOVE:
								// Computes the full frame step as a candidate position, then
								// checks whether that step reaches the nearest target before
								// committing it.
								Vector3 vBeforePosition = getPosition();
								Vector3 vNowPosition = vBeforePosition + m_vSpeed * Time.deltaTime;

								// 最も手前の敵を探す
								Member most = null;
								float fMostPosition = 0.0f;
								foreach(Member member in m_TargetList) {
									if (!member.IsStand() || member.IsStealth()) {
										continue;
									}

									if (most != null) {
										if (m_vSpeed.y > 0.0f) {
											if (member.GetUnit().GetWorldPosition().y < fMostPosition) {
												most = member;
												fMostPosition = most.GetUnit().GetWorldPosition().y;
											}
										}
										else {
											if (member.GetUnit().GetWorldPosition().y > fMostPosition) {
												most = member;
												fMostPosition = most.GetUnit().GetWorldPosition().y;
											}
										}
									}
									else {
										most = member;
										fMostPosition = most.GetUnit().GetWorldPosition().y;
									}
								}

								if (most != null) {
									// Converts the chosen target's world position into chara
									// object local space before comparing its y with the task's
									// own positions.
									Vector2 vHitPosition = Chara.Control.GetWorldToCharaObjectLocalPosition(most.GetUnit().GetWorldPosition());

									// ヒットしたらダメージ
									if ((vHitPosition.y - vBeforePosition.y) * (vNowPosition.y - vBeforePosition.y) <= 0.0f) {
										// The product is zero or negative once the target lies at
										// or behind the step's start relative to its direction.
										// Example: before 100, now 110, target 95 gives -5 × 10 =
										// -50, a hit; target 105 gives 5 × 10 = 50, no hit yet. A
										// zero speed makes the product zero, so it hits at once.
										most.Damage(m_Attacker, m_Data.iAtk, m_Data.attribute, m_Data.fHitStopTime);
										// Snaps to the target's y while keeping x and z, so the
										// impact animation plays on the target.
										setPosition(new Vector3(getPosition().x, vHitPosition.y, getPosition().z));

										// Animation 5 when the target's unit is weak to the shot
										// attribute, 4 otherwise; looping is turned off so
										// isPlaying can end the IMPACT step.
										replaceAnimation(most.GetUnit().IsWeak(m_Data.attribute) ? 5 : 4);
										
										setLoop(false);

										m_Step = EStep.IMPACT;
										// This break leaves the switch and skips
										// setPosition(vNowPosition), keeping the snapped position.
										break;
									}
								}

								setPosition(vNowPosition);
								break;
							case EStep.IMPACT:
								// アニメーション終了確認
								if (!isPlaying()) {
									m_Step = EStep.END;
									break;
								}
								break;
						}
					}

					protected override void lateExec()
					{
						switch (m_Step) {
							case EStep.MOVE:
								// 画面下の場合は終了
								if (Mathf.Abs(getPosition().y) >= 1000.0f) {
									m_Step = EStep.END;
									break;
								}
								break;
						}
					}

					protected override void cleanUp()
					{
						base.cleanUp();
						
						m_Attacker.RemoveMoveObj(this);
					}

					/// <summary>
					/// ステップ.
					/// </summary>
					private enum EStep
					{
						/// <summary>
						/// IMPACT follows a hit; STOP is entered only from MOVE through Stop; END
						/// makes IsEnd true.
						/// </summary>
						MOVE = 0,
						IMPACT,
						STOP,
						END,
					}

					public NormalShotTask(Unit attacker, Vector3 vStartPosition, SShotData data, Vector3 vSpeed, List<Member> targetList)
					 : base(vStartPosition, data, targetList)
					{
						m_Attacker = attacker;
						m_vSpeed = vSpeed;
						// Starts in MOVE, so the shot moves from its first exec without a Play
						// call.
						m_Step = EStep.MOVE;
					}

					private Unit m_Attacker;
					private Vector3 m_vSpeed;
					private EStep m_Step;
				}

				/// <summary>
				/// 貫通ショットタスク.
				/// </summary>
				private class PenetrateShotTask : ShotTask, IMoveObj
				{
					/// <summary>
					/// 再生.
					/// </summary>
					public void Play()
					{
						if (m_Step != EStep.STOP) {
							return;
						}

						m_Step = EStep.MOVE;
					}

					/// <summary>
					/// 停止.
					/// </summary>
					public void Stop()
					{
						if (m_Step != EStep.MOVE) {
							return;
						}

						m_Step = EStep.STOP;
					}

					/// <summary>
					/// 抹消.
					/// </summary>
					public void Erasure()
					{
						m_Step = EStep.END;
					}

					/// <summary>
					/// 終了確認.
					/// </summary>
					public override bool IsEnd()
					{
						return m_Step == EStep.END;
					}

					protected override void initialize()
					{
						base.initialize();
						
						m_Attacker.AddMoveObj(this);
						
						// 上へ進む弾は反転
						if (m_vSpeed.y < 0.0f) {
							setVFlip(true);
						}
						
						// The hit list is created here rather than in the constructor, so exec
						// depends on initialize having run first.
						m_HitList = new List<Member>();
					}

					protected override void exec()
					{
						switch (m_Step) {
							case EStep.MOVE:
								Vector3 vBeforePosition = getPosition();
								Vector3 vNowPosition = vBeforePosition + m_vSpeed * Time.deltaTime;
								
								// Every standing non-stealth Member crossed this frame is damaged,
								// each only once because of m_HitList, and the shot keeps flying
								// afterwards.
								foreach(Member member in m_TargetList) {
									if (m_HitList.Contains(member) || !member.IsStand() || member.IsStealth()) {
										continue;
									}

									Vector2 vHitPosition = Chara.Control.GetWorldToCharaObjectLocalPosition(member.GetUnit().GetWorldPosition());
									
									// ヒットしたらダメージ
									if ((vHitPosition.y - vBeforePosition.y) * (vNowPosition.y - vBeforePosition.y) <= 0.0f) {
										// Passed the same crossing test as the normal shot: spawns
										// the penetrate hit effect at the target, damages it and
										// records it.
										Chara.Control.PenetrateHitEffect(member.GetUnit().GetWorldPosition());
										
										member.Damage(m_Attacker, m_Data.iAtk, m_Data.attribute, m_Data.fHitStopTime);

										m_HitList.Add(member);
									}
								}

								setPosition(vNowPosition);
								break;
						}
					}

					protected override void lateExec()
					{
						switch (m_Step) {
							case EStep.MOVE:
								// 画面下の場合は終了
								if (Mathf.Abs(getPosition().y) >= 1000.0f) {
									// With no IMPACT step, this bound and Erasure are the only
									// ways this shot reaches END.
									m_Step = EStep.END;
									break;
								}
								break;
						}
					}

					protected override void cleanUp()
					{
						base.cleanUp();
						
						m_Attacker.RemoveMoveObj(this);
					}

					/// <summary>
					/// ステップ.
					/// </summary>
					private enum EStep
					{
						/// <summary>
						/// No IMPACT step: hits never stop this shot.
						/// </summary>
						MOVE = 0,
						STOP,
						END,
					}
					
					public PenetrateShotTask(Unit attacker, Vector3 vStartPosition, SShotData data, Vector3 vSpeed, List<Member> targetList)
					 : base(vStartPosition, data, targetList)
					{
						m_Attacker = attacker;
						m_vSpeed = vSpeed;
						m_Step = EStep.MOVE;
					}

					private Unit m_Attacker;
					private Vector3 m_vSpeed;
					private List<Member> m_HitList;
					private EStep m_Step;
				}

				/// <summary>
				/// 格闘タスク.
				/// </summary>
				private class MeleeTask : MenuCharaSBaseTask, IMoveObj
				{
					/// <summary>
					/// Frames 0 to 5 play while approaching and 5 to 10 on contact; damage lands
					/// only after the second segment has finished.
					/// </summary>
					private const float c_m_fFirstFrame = 5.0f;
					private const float c_m_fSecondFrame = 10.0f;
					
					/// <summary>
					/// ステップ.
					/// </summary>
					private enum EStep
					{
						MOVE = 0,
						IMPACT,
						STOP,
						END,
					}
					
					/// <summary>
					/// 再生.
					/// </summary>
					public void Play()
					{
						if (m_Step != EStep.STOP) {
							return;
						}

						m_Step = EStep.MOVE;
					}

					/// <summary>
					/// 停止.
					/// </summary>
					public void Stop()
					{
						if (m_Step != EStep.MOVE) {
							return;
						}

						m_Step = EStep.STOP;
					}

					/// <summary>
					/// 抹消.
					/// </summary>
					public void Erasure()
					{
						m_Step = EStep.END;
					}

					/// <summary>
					/// 終了確認.
					/// </summary>
					public override bool IsEnd()
					{
						return m_Step == EStep.END;
					}

					protected override void initialize()
					{
						base.initialize();

						m_Attacker.AddMoveObj(this);

						setMidLayer();
						
						// 配置
						m_vStartPosition.z = getPosition().z;
						setPosition(m_vStartPosition);
						// Matches the scale of the parent of the owning unit's avatar, then
						// offsets z by two ObjectSpace units.
						setScale(m_Attacker.GetAvatarGameObject().transform.parent.localScale);
						setPosition( getPosition() + new Vector3(0.0f, 0.0f, 2.0f * SpriteStudio.Define.ObjectSpace));
						
						replaceAnimation(8);

						// Plays only the first segment once, so isPlaying can later report its
						// end.
						setStartEndFrame(0.0f, c_m_fFirstFrame);

						setLoop(false);
						
						// Contact distance: 2.5 frames of travel at AppSystem.Define.FPS, negated
						// so the contact point sits short of the target along the travel
						// direction. Example: speed.y 600 and an FPS of 60 give 2.5 × (1/60) × 600
						// × -1 = -25, so when moving up, contact comes 25 units below the target.
						m_fRange = 2.5f * (1.0f / AppSystem.Define.FPS) * m_vSpeed.y * -1.0f;
						
						// 上へ進む弾は反転
						if (m_vSpeed.y < 0.0f) {
							setVFlip(true);
						}

						// 右向きの場合
						if (m_Attacker.IsHFlip()) {
							// Mirrors horizontally when the owning unit is horizontally flipped.
							setHFlip(true);
						}
						
						forceUpdate();
					}

					protected override void exec()
					{
						switch (m_Step) {
							case EStep.MOVE:
								Vector3 vBeforePosition = getPosition();
								Vector3 vNowPosition = vBeforePosition + m_vSpeed * Time.deltaTime;
								
								// 最も手前の敵を探す
								Member most = null;
								// Same nearest-target choice as the normal shot: lowest y when
								// moving up, highest otherwise.
								float fMostPosition = 0.0f;
								foreach(Member member in m_TargetList) {
									if (!member.IsStand() || member.IsStealth()) {
										continue;
									}

									if (most != null) {
										if (m_vSpeed.y > 0.0f) {
											if (member.GetUnit().GetWorldPosition().y < fMostPosition) {
												most = member;
												fMostPosition = most.GetUnit().GetWorldPosition().y;
											}
										}
										else {
											if (member.GetUnit().GetWorldPosition().y > fMostPosition) {
												most = member;
												fMostPosition = most.GetUnit().GetWorldPosition().y;
											}
										}
									}
									else {
										most = member;
										fMostPosition = most.GetUnit().GetWorldPosition().y;
									}
								}
								
								if (most != null) {
									Vector2 vHitPosition = Chara.Control.GetWorldToCharaObjectLocalPosition(most.GetUnit().GetWorldPosition());
									
									// Shifting the target y by m_fRange makes the crossing test
									// below fire before the sprite reaches the target itself.
									vHitPosition.y += m_fRange;
									
									// 接触したら
									if ((vHitPosition.y - vBeforePosition.y) * (vNowPosition.y - vBeforePosition.y) <= 0.0f) {
										// Stops at the contact point, plays frames 5 to 10 from
										// their start and keeps the target for the damage step.
										setPosition(new Vector3(getPosition().x, vHitPosition.y, getPosition().z));
										
										setStartEndFrame(c_m_fFirstFrame, c_m_fSecondFrame);
										resetFrame();
										play();

										m_Target = most;

										m_Step = EStep.IMPACT;
										// Leaves the switch so the unsnapped candidate position is
										// not applied.
										break;
									}
								}

								setPosition(vNowPosition);
								break;
							case EStep.IMPACT:
								// アニメーション終了確認
								if (!isPlaying()) {
									// ターゲットがいないなら終了
									if (!m_Target.IsStand()) {
										m_Step = EStep.END;
										break;
									}

									// Damages the kept target once the strike segment has ended
									// and the target still stands; stealth is not checked again
									// here. A critical effect follows when its unit is weak to the
									// attribute, a normal one otherwise.
									m_Target.Damage(m_Attacker, m_Data.iAtk, m_Data.attribute, m_Data.fHitStopTime);
									if (m_Target.GetUnit().IsWeak(m_Data.attribute)) {
										Chara.Control.CriticalHitEffect(m_Target.GetUnit().GetWorldPosition());
									}
									else {
										Chara.Control.NormalHitEffect(m_Target.GetUnit().GetWorldPosition());
									}

									m_Step = EStep.END;
									break;
								}
								
								break;
						}
					}

					protected override void lateExec()
					{
						switch (m_Step) {
							case EStep.MOVE:
								// 画面下の場合は終了
								if (Mathf.Abs(getPosition().y) >= 1000.0f) {
									m_Step = EStep.END;
									break;
								}
								break;
						}
					}

					protected override void cleanUp()
					{
						// Cleanup consists only of destroying this task's game object.
						UnityEngine.Object.Destroy(getGameObject());
					}

					protected override int getLoadDataIndex()
					{
						// Loads data by the owning unit's avatar id, read once in the constructor.
						return m_iCharaId;
					}

					/// <summary>
					/// Derives from MenuCharaSBaseTask rather than ShotTask, so it keeps its own
					/// copies of the shot fields.
					/// </summary>
					public MeleeTask(Unit attacker, Vector3 vStartPosition, SShotData data, Vector3 vSpeed, List<Member> targetList)
					{
						m_Attacker = attacker;
						m_vStartPosition = vStartPosition;
						m_Data = data;
						m_vSpeed = vSpeed;
						m_TargetList = targetList;
						
						m_iCharaId = attacker.GetAvatarId();
					}
					
					private Unit m_Attacker;
					private Vector3 m_vStartPosition;
					private SShotData m_Data;
					private Vector3 m_vSpeed;
					private List<Member> m_TargetList;

					private int m_iCharaId;
					private float m_fRange;
					
					private Member m_Target;
					private EStep m_Step;
				}

				/// <summary>
				/// ショットタイマータスク.
				/// </summary>
				private class ShotTimerTask : BaseTask, IMoveObj
				{
					/// <summary>
					/// 再生.
					/// </summary>
					public void Play()
					{
						if (m_Step != EStep.STOP) {
							return;
						}

						m_Step = EStep.MOVE;
					}

					/// <summary>
					/// 停止.
					/// </summary>
					public void Stop()
					{
						if (m_Step != EStep.MOVE) {
							return;
						}

						m_Step = EStep.STOP;
					}

					/// <summary>
					/// 抹消.
					/// </summary>
					public void Erasure()
					{
						m_Step = EStep.END;
					}

					/// <summary>
					/// 終了確認.
					/// </summary>
					public override bool IsEnd()
					{
						return m_Step == EStep.END;
					}

					protected override void initialize()
					{
						setMidLayer();
						
						replaceAnimation(m_Data.iImageId);

						// Offsets rather than replaces the current position; the constructor
						// zeroed z, so only the ObjectSpace offset changes depth.
						addPosition(m_vPosition + new Vector3(0.0f, 0.0f, 2.0f * SpriteStudio.Define.ObjectSpace)); 

						m_Attacker.AddMoveObj(this);
						
						// Speed runs along y only, from m_Data.fSpeed; the two-argument Vector3
						// constructor leaves z at 0.
						m_vSpeed = new Vector3(0.0f, m_Data.fSpeed);
						
						if (m_vSpeed.y < 0.0f) {
							setVFlip(true);
						}
						
						// Set here so the timer moves from its first exec.
						m_Step = EStep.MOVE;
					}

					protected override void exec()
					{
						switch (m_Step) {
							case EStep.MOVE:
								// In MOVE the sprite drifts and the wait counts down together;
								// Stop freezes both, so a paused timer fires later by the length
								// of the pause.
								Vector3 vNowPosition = getPosition() + m_vSpeed * Time.deltaTime;
								
								setPosition(vNowPosition);
								
								m_fWaitTime -= Time.deltaTime;
								
								// Fires the callback once with the line number and data, then
								// ends. Example: a wait of 0.5 at 60 frames per second fires on
								// about the 30th exec in MOVE; a zero or negative wait fires on
								// the first.
								if (m_fWaitTime <= 0.0f) {
									m_HitCallback(m_iLineNo, m_Data);
									
									m_Step = EStep.END;
								}

								break;
						}
					}

					protected override void cleanUp()
					{
						base.cleanUp();
						
						m_Attacker.RemoveMoveObj(this);
					}

					protected override int getLoadDataIndex()
					{
						return 1;
					}

					/// <summary>
					/// ステップ.
					/// </summary>
					private enum EStep
					{
						MOVE = 0,
						IMPACT,
						STOP,
						END,
					}

					public ShotTimerTask(Unit attacker, SShotData data, Vector3 vPosition, float fWaitTime, Action<int, SShotData> hitCallback, int iLineNo)
					{
						m_Attacker = attacker;
						m_Data = data;
						m_vPosition = vPosition;
						m_vPosition.z = 0.0f;
						m_fWaitTime = fWaitTime;
						m_HitCallback = hitCallback;
						m_iLineNo = iLineNo;
					}

					private Unit m_Attacker;
					private SShotData m_Data;
					private Vector3 m_vPosition;
					private Vector3 m_vSpeed;
					private float m_fWaitTime;
					private Action<int, SShotData> m_HitCallback;
					private int m_iLineNo;
					private EStep m_Step;
				}
				
				/// <summary>
				/// 全体攻撃エフェクト再生タスク.
				/// </summary>
				private class AllAttackTask : EffectTask
				{
					/// <summary>
					/// Start and end frames per attribute, indexed by the attribute's int value;
					/// row 2, for example, plays frames 60 to 104. A value outside 0 to 5 throws
					/// IndexOutOfRangeException in initialize.
					/// </summary>
					private static readonly float[,] s_m_afAnimationFrame = new float[,]{ 
						{  0.0f, 0.0f },
						{  0.0f, 44.0f },
						{ 60.0f, 104.0f },
						{120.0f, 164.0f },
						{180.0f, 224.0f },
						{240.0f, 284.0f },
					};
					
					protected override void initialize()
					{
						base.initialize();
						
						// Restricts playback to this attribute's range and restarts from its first
						// frame before playing.
						setStartEndFrame( s_m_afAnimationFrame[m_iAttribute, 0], s_m_afAnimationFrame[m_iAttribute, 1]) ;
						resetFrame();

						play();
						
						setUpdateFrame(m_bUpdateFrame);
					}

					public AllAttackTask(Define.EAttribute attribute, bool bUpdateFrame)
					 : base(Vector3.zero, 6)
					{
						m_iAttribute = (int)attribute;
						m_bUpdateFrame = bUpdateFrame;
					}

					private int m_iAttribute;
					private bool m_bUpdateFrame;
				}

				/// <summary>
				/// 攻撃エフェクト再生タスク.
				/// </summary>
				private class AttackEffectTask : EffectTask
				{
					protected override int getLoadDataIndex()
					{
						return 1;
					}
					
					/// <summary>
					/// Passes position and effect id straight to EffectTask; beyond that, this
					/// class changes only the load data index.
					/// </summary>
					public AttackEffectTask(Vector3 vPosition, int iEffectID)
					 : base(vPosition, iEffectID)
					{
					}
				}
			}

			private partial class EnemyChief : Chief
			{
				private const int c_m_iNumLine = 3;	// ラインの数
				
				private EStep m_Step;

				private int m_iPlatoonIndex;
				private float m_fWaitTime;
				private SEnemyGroup[] m_aPlatoon;

				public void SetComebackData(EnemyData data)
				{
					// Stores the current platoon index; ReflectComebackData reads it back so a
					// resumed battle continues from that platoon.
					data.PlatoonIndex = m_iPlatoonIndex;
				}

				public void ReflectComebackData(EnemyData data)
				{
					m_iPlatoonIndex = data.PlatoonIndex;
				}

				public override bool IsDefeat()
				{
					// True only after the step machine reaches DEFEAT.
					if (m_Step != EStep.DEFEAT) {
						return false;
					}
					
					return true;
				}

				protected override void startUp()
				{
					// Registers this chief with Control while the task lives; cleanUp clears it
					// again.
					Control.SetInstance(this);
					
					SBattleData battleData = (App.Data.GetSceneTemporaryData() as Data).GetData();
					m_aPlatoon = battleData.em_grp_list;
					// Scales the static speeds shared by every Enemy by the battle's speed rate.
					Enemy.MultiplySpeed(battleData.em_spd_rate);

					// 敵の総数を保存
					int num = 0;
					// Counts only platoons from m_iPlatoonIndex onward, skipping null slots and
					// adding one per boss. Example: remaining lines [a, null, b] and [c] plus a
					// boss give 4.
					for( int i = m_iPlatoonIndex, num2=m_aPlatoon.Length; i < num2; i++){
						foreach (SEnemyLine line in m_aPlatoon[i].line_list) {
							for( int k = 0 , num3 = line.em_list.Length; k < num3; ++k ){
								if ( null != line.em_list[k] )
								{
									++num;
								}
							}
						}

						if (m_aPlatoon[i].boss != null) {
							num++;
						}
					}

					(App.Data.GetSceneTemporaryData() as Data).NumEnemy = num;

					// Organizing happens on the first update, not here.
					m_Step = EStep.ORGANIZE;
				}

				protected override void update()
				{
					switch (m_Step) {
						case EStep.ORGANIZE:
							organize();
							break;
						case EStep.PREPARATION:
							// 再配置までのウエイト
							m_fWaitTime -= Time.deltaTime;
							if (m_fWaitTime <= 0.0f) {
								EnemyCommander cmd =  getCommander() as EnemyCommander;
								// Once the wait runs out, the commander brings the platoon in.
								cmd.Enter();

								m_Step = EStep.WAIT;
							}
							break;
						case EStep.WAIT:
							// Stays in WAIT while any unit still reports IsReady; the early return
							// skips the step change.
							for (int i = 0, num = getNumUnit(); i < num; i++) {
								if (getUnit(i).IsReady()) {
									return;
								}
							}
							m_Step = EStep.WATCH;
							break;
						case EStep.WATCH:
							// When the commander is defeated and no platoon is left, the chief
							// becomes DEFEAT only if every unit is faint; otherwise it keeps
							// watching. Because organize already advanced m_iPlatoonIndex, an
							// index at or past Length here means the platoon on the field was the
							// last one.
							if (getCommander().IsDefeat()) {
								if (m_iPlatoonIndex >= m_aPlatoon.Length) {
									m_Step = EStep.DEFEAT;

									for (int i = 0, num = getNumUnit(); i < num; i++) {
										if (!getUnit(i).IsFaint()) {
											m_Step = EStep.WATCH;
											break;
										}
									}
								}
								else {
									// 次の隊へ
									m_Step = EStep.ORGANIZE;
								}
							}
							break;
					}
				}

				protected override void cleanUp()
				{
					Control.SetInstance(null);
				}

				protected override App.Game.Menu.Chara.Commander createCommander()
				{
					return new EnemyCommander();
				}

				/// <summary>
				/// 隊編成.
				/// </summary>
				private void organize()
				{
					// Past the last platoon, organize ends the battle directly.
					if (m_iPlatoonIndex >= m_aPlatoon.Length) {
						m_Step = EStep.DEFEAT;
						return;
					}
					
					// チュートリアルの２隊目以降で表示
					if ((App.Data.GetSceneTemporaryData() as Data).IsTutorial() && m_iPlatoonIndex > 0) {
						Menu.Control.OpenTutorialWindow(m_iPlatoonIndex);
					}
				
					// 帰還情報更新
					Menu.Control.WriteComebackData();
					
					// Removes the previous platoon's units before building the next.
					clearUnit();
					
					SEnemyGroup platoon = m_aPlatoon[m_iPlatoonIndex];

					List<Enemy> llist = new List<Enemy>();
					
					int iNo = 0;
					foreach (SEnemyLine line in platoon.line_list) {
						int num = line.em_list.Length;
						int iLine = num - 1;
						while (iLine >= 0) {
							EnemyParam param = line.em_list[iLine];
							
							if (param != null) {
								// Enemies spanning more than one row are built as StrideEnemy.
								if (param.row_w > 1) {
									llist.Add(addUnit(new StrideEnemy(new EnemyParamData(param), iNo)) as Enemy);
								}
								else {
									llist.Add(addUnit(new Enemy(new EnemyParamData(param), iNo)));
								}
							}
							
							iLine--;
							iNo++;
						}
					}

					if (platoon.boss != null) {
						// Boss class follows row_w: 2 and 3 pick their own classes, and any other
						// value picks the one-line boss; each case passes number 0.
						switch (platoon.boss.row_w) {
							case 2:
								llist.Add(addUnit(new TwoLineBoss(new BossParamData(platoon.boss), 0)) as Enemy);
								break;
							case 3:
								llist.Add(addUnit(new ThreeLineBoss(new BossParamData(platoon.boss), 0)) as Enemy);
								break;
							default:
								llist.Add(addUnit(new OneLineBoss(new BossParamData(platoon.boss), 0)) as Enemy);
								break;
						}
						
						Menu.Control.AdventBoss();
					}
					
					// The wait before entry is shortened by the common blow-off time; a result at
					// or below zero makes PREPARATION pass on the next update.
					m_fWaitTime = platoon.itvl - Unit.GetCommonBlowOffTime();

					m_iPlatoonIndex++;
					
					EnemyCommander cmd = getCommander() as EnemyCommander;
					// The commander receives this platoon's enemies, boss included, in creation
					// order.
					cmd.SetUnit(llist);
					m_Step = EStep.PREPARATION;
				}

				/// <summary>
				/// 敵出現.
				/// </summary>
				private void appearEnemy(Enemy enemy, int iLine, float fStartPosition)
				{
					EnemyCommander cmd = getCommander() as EnemyCommander;
							
					// Adds the enemy as a unit and has the commander place it on line iLine at
					// fStartPosition.
					cmd.AppearEnemy(addUnit(enemy), iLine, fStartPosition);
				}
				
				/// <summary>
				/// 敵パラメータデータ.
				/// </summary>
				private class EnemyParamData : IParam
				{
					public EnemyParamData (EnemyParam data)
					{
						// Adapts an EnemyParam to IParam; each getter returns the matching field.
						m_Data = data;
					}
					
					public BaseEnemyParam GetData()
					{
						return m_Data;
					}
					
					public int GetAttribute()
					{
						return m_Data.attr;
					}
					
					public AtkParam GetAttackParam()
					{
						return m_Data.atk_prm;
					}
					
					public int GetNumStar()
					{
						return m_Data.star;
					}
					
					public int GetStarAttribute()
					{
						return m_Data.st_attr;
					}
					
					private EnemyParam m_Data;
				}
				
				/// <summary>
				/// エネミー.
				/// </summary>
				private partial class Enemy : Unit
				{
					private const float c_m_fSpeed = 50.0f;
					private const float c_m_fLaunchSpeed = 350.0f;

					private EStep m_Step;
					
					private IParam m_Param;
					private int m_iNo;
					private float m_fWaitTime;
					private Vector2 m_vSpeed;
					private Vector3 m_vTarget;
					private int m_iLineNo;
					private bool m_bStealth;
					private bool m_bDisappear;
					private float m_fHitStopTime;
					
					public Enemy(IParam param, int iNo)
					{
						m_Param = param;
						m_iNo = iNo;
					}
					/// <summary>
					/// Shared by all enemies; MultiplySpeed sets them from the constants, so
					/// repeated rates do not compound. Example: rate 1.5 gives 75 and 525.
					/// </summary>
					private static float s_m_fSpeed =  c_m_fSpeed;
					private static float s_m_fLaunchSpeed =  c_m_fLaunchSpeed;
					
					/// <summary>
					/// 入場.
					/// </summary>
					public void Enter(Vector3 vTarget)
					{
						m_vTarget = vTarget;
						
						// Distance is the target's y in the avatar's local space, so its sign
						// tells which way to walk.
						float fDistance = getAvatar().GetGameObject().transform.worldToLocalMatrix.MultiplyPoint3x4(vTarget).y;
						
						// Magnitude comes from getSpeed and the sign follows the distance, so
						// m_fWaitTime is the travel time. Example: distance -200 at speed 50 gives
						// m_vSpeed.y -50 and a wait of 4 seconds.
						m_vSpeed = new Vector2(0.0f, getSpeed() * (fDistance < 0.0f ? -1.0f : 1.0f));
						
						m_fWaitTime = fDistance / m_vSpeed.y;
						
						m_Step = EStep.ENTER;

						enter();
					}

					public Vector3 GetPosition()
					{
						return getPosition();
					}

					public void SetPosition(Vector3 vPosition)
					{
						setPosition(vPosition);
					}
					
					public void AddPosition(Vector2 vAdd)
					{
						addPosition(vAdd);
					}
					
					public int GetNo()
					{
						return m_iNo;
					}

					public void SetLineNo(int iLineNo)
					{
						m_iLineNo = iLineNo;
					}

					public void SetStealth(bool bFlag)
					{
						m_bStealth = bFlag;
						// Leaving stealth resets the attack timer; entering it does not.
						if (!m_bStealth) {
							resetAttackTime();
						}
					}
					
					public override Vector2 GetMoveSpeed()
					{
						return m_vSpeed;
					}

					/// <summary>
					/// The base versions of these hooks do nothing or return fixed defaults.
					/// </summary>
					public virtual void SetLinePosition(Vector3 vPosition)
					{

					}
					
					public virtual float GetEnterPosition()
					{
						// Entry point at 43 percent of the base screen height.
						return AppSystem.Define.ScreenBaseHeight * 0.43f;
					}
					
					public virtual void Combat()
					{
					}
					
					public virtual int GetNumStride()
					{
						// Row span read straight from the parameter's row_w.
						return m_Param.GetData().row_w;
					}
					
					public virtual bool IsInvincible(int iLineNo)
					{
						return false;
					}
					
					public virtual void SetDamageLine(int iLineNo)
					{
					}

					public override bool IsDefeat()
					{
						// For a single enemy, being defeated means having fainted.
						return IsFaint();
					}
					
					public static void MultiplySpeed(float fSpeedRate)
					{
						s_m_fSpeed = c_m_fSpeed * fSpeedRate;
						s_m_fLaunchSpeed = c_m_fLaunchSpeed * fSpeedRate;
					}

					protected bool isDisappear()
					{
						return m_bDisappear;
					}
				}
			}
		}
	}
}
