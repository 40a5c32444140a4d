/*
 * Runs one side of a battle that is laid out in lines. A Commander owns Members, each Member holds
 * a Unit at one line's position, and two commanders are linked by SetOpponent. While active,
 * Commander.exec charges AP on each standing unit once per frame. Each frame Member.exec rebuilds
 * its target list from the opponent's members on its line, and Member.lateExec hands that list to
 * its unit, runs queued damage and tracks fainting. The commander plays the all-out attack and
 * charge-up skills itself as coroutines and leaves other skill kinds to the unit or the chief,
 * while Control forwards effect and shot calls to the Chara given to SetInstance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace App.Game
{
	public partial class Menu : MenuObj
	{
		private partial class Chara : MenuObj
		{
			/// <summary>
			/// 弾データ.
			/// </summary>
			private struct SShotData
			{
				public float				fSpeed;			// 速度
				public int					iAtk;			// 威力
				public Define.EAttribute	attribute;		// 属性
				public int					iImageId;		// 弾のアニメーション番号
				public float				fHitStopTime;	// ヒットストップ時間

				/// <summary>
				/// fHitStopTime always starts at 0 here, so a shot that should pause on hit needs
				/// the field set after construction.
				/// </summary>
				public SShotData( float _fSpeed, int _iAtk, Define.EAttribute _attribute, int _iImageId )
				{
					fSpeed = _fSpeed;
					iAtk = _iAtk;
					attribute = _attribute;
					iImageId = _iImageId;
					fHitStopTime = 0f;
				}
			}

			/// <summary>
			/// 属性の相性. strong: 効きにくい属性, weak: 効きやすい属性.
			/// </summary>
			private struct SCriticalData
			{
				public Define.EAttribute	strong;
				public Define.EAttribute	weak;

				public SCriticalData( Define.EAttribute _strong, Define.EAttribute _weak )
				{
					strong = _strong;
					weak = _weak;
				}
			}

			/// <summary>
			/// 指揮官. 列(ライン)ごとのメンバーを持ち、相手の指揮官のメンバーを攻撃対象として割り当てる.
			/// </summary>
			private abstract class Commander : MenuObj
			{
				/// <summary>
				/// One entry per line slot, in the order addMember made them. The same Unit can sit
				/// in more than one member when it spans lines, which is why getUnitList drops
				/// repeats.
				/// </summary>
				private List<Member>	m_MemberList = new List<Member>();
				/// <summary>
				/// Null until SetOpponent is called. GetOpponentLine and attackAll then leave the
				/// other side alone, but getOpponent indexes it directly, so SetOpponent must run
				/// before that is used.
				/// </summary>
				private Commander		m_Opponent;
				/// <summary>
				/// Gates AP charging in exec. It starts false, Start and ComebackReStart set it,
				/// and GemeSet clears it.
				/// </summary>
				private bool			m_bActive;
				/// <summary>
				/// AP added to each standing unit per exec call. chargeUp adds its value for the
				/// skill's duration and later subtracts the same value, so overlapping boosts
				/// stack: two boosts of 0.5 give 2, then 1.5 when the first ends, then 1 again.
				/// </summary>
				private float			m_fChargeSpeed = 1f;

				public void SetOpponent( Commander opponent )
				{
					m_Opponent = opponent;
				}

				// 位置設定
				public virtual void SetPosition( GameObject[] aPosition )
				{
				}

				// 開始
				public void Start()
				{
					m_bActive = true;
				}

				// ゲームセット
				public void GemeSet()
				{
					m_bActive = false;
				}

				// 凱旋リスタート
				public void ComebackReStart()
				{
					m_bActive = true;
				}

				// 全メンバー敗北か
				public bool IsDefeat()
				{
					// A member without a unit counts as defeated, so an empty list, or one holding
					// only empty slots, returns true.
					foreach( Member member in m_MemberList )
					{
						if( !member.IsDefeat() ){ return false; }
					}
					return true;
				}

				// 発動型スキル発動中か
				public bool IsInvocationSkill()
				{
					return getInvocationUnit() != null;
				}

				// スキル発動準備中か(準備中はtrue)
				public bool IsReadySkill()
				{
					// False when no unit is invoking a skill; otherwise the invoking unit's own
					// ready state decides.
					Unit unit = getInvocationUnit();
					return ( unit != null ) && unit.IsReadySkill();
				}

				public int GetInvocationSkillCharaId()
				{
					Unit unit = getInvocationUnit();
					// Returns -1 when no member's unit is invoking a skill.
					return ( unit != null ) ? unit.GetAvatarId() : -1;
				}

				public Network.SSkill? GetInvocationSkillData()
				{
					Unit unit = getInvocationUnit();
					// Null both when nobody is invoking and when the invoking unit holds no skill,
					// so the result alone does not tell the two cases apart.
					if( unit == null || !unit.IsSkillHolder() ){ return null; }
					return unit.GetSkillData();
				}

				/// <summary>
				/// Fires the skill of the unit that readied it. The unit applies its own kinds; the
				/// commander applies the whole-side attack and the charge up and returns true; false
				/// leaves the party-wide kinds to the chief.
				/// </summary>
				public bool InvocationSkill()
				{
					Unit unit = getInvocationUnit();
					// With no invoking unit or no skill data, true is returned so the caller
					// applies no party-wide kind either.
					if( unit == null || !unit.IsSkillHolder() ){ return true; }

					Network.SSkill skill = unit.GetSkillData();
					Menu.Control.AddSkillText( skill.type );
					// AP is reset before the kind is chosen, so every path past this point,
					// including the kinds handed back with false, spends the unit's AP.
					unit.ResetAP();

					// Only these two kinds are played by the commander. Each starts a coroutine
					// and returns at once, so the effect is still running when the caller gets
					// true.
					switch( (Network.SSkill.EType)skill.type )
					{
					case Network.SSkill.EType.ALL_ATK:
						setCoroutine( AllAttack( unit, skill.value ) );
						return true;
					case Network.SSkill.EType.CHARGE_UP:
						playSE( 410 );
						setCoroutine( chargeUp( skill.value, skill.duration ) );
						return true;
					}

					// Every other kind goes to the unit, and false tells the caller that the
					// party-wide part is its job.
					unit.Skill();
					return false;
				}

				// スキル終了
				public void EndSkill()
				{
					Unit unit = getInvocationUnit();
					if( unit != null ){ unit.EndSkill(); }
				}

				// 全体攻撃: 攻撃者の攻撃力 x fRate を相手全員に与える
				public IEnumerator AllAttack( Unit attacker, float fRate )
				{
					// Rounds half up for positive values. Attack 90 at rate 1.25 gives 112.5 + 0.5
					// = 113.0, which casts to 113; attack 90 at rate 1.2 gives 108.5, which casts
					// to 108.
					int iAtk = (int)( attacker.GetAtk() * fRate + 0.5f );
					yield return setCoroutine( attackAll( attacker, iAtk, attacker.GetAttribute() ) );
				}

				// コンボ攻撃
				public IEnumerator ComboAttack( int iAtk )
				{
					// A combo hit has no attacker unit and no attribute, so it reaches each target
					// with a null attacker and NONE.
					yield return setCoroutine( attackAll( null, iAtk, Define.EAttribute.NONE ) );
				}

				protected virtual Member createMember()
				{
					return new Member();
				}

				protected Member addMember()
				{
					// The commander is bound right after creation, because the member's exec
					// leaves its target list empty until SetCommander has run.
					Member member = addMenu( createMember() );
					member.SetCommander( this );
					m_MemberList.Add( member );
					return member;
				}

				protected void removeMember( Member member )
				{
					// Unlike clearMember, this leaves the member's GameObject alive.
					m_MemberList.Remove( member );
					removeMenu( member );
				}

				protected void clearMember()
				{
					// Each member leaves the menu and has its GameObject destroyed before the list
					// is cleared. The list is only cleared after the loop, since a List must not
					// change during foreach.
					foreach( Member member in m_MemberList )
					{
						removeMenu( member );
						UnityEngine.Object.Destroy( member.GetGameObject() );
					}
					m_MemberList.Clear();
				}

				protected Member getMember( int iNo )
				{
					// Throws ArgumentOutOfRangeException when iNo is outside 0 to getNumMember() -
					// 1.
					return m_MemberList[iNo];
				}

				protected int getNumMember()
				{
					return m_MemberList.Count;
				}

				protected Member getOpponent( int iNo )
				{
					// Follows the same index rule as getMember, but on the opponent's list, which
					// needs SetOpponent first.
					return m_Opponent.getMember( iNo );
				}

				protected override string getObjName()
				{
					return "Commander";
				}

				// 戦闘中はメンバーのAPをチャージする
				protected override void exec()
				{
					if( !m_bActive ){ return; }

					// Passing false lets stealthy units charge too. A unit spanning several lines
					// charges once per frame, not once per line, and IsStand skips fainted units.
					foreach( Unit unit in getUnitList( m_MemberList, false ) )
					{
						if( unit.IsStand() ){ unit.ChargeAp( m_fChargeSpeed ); }
					}
				}

				// 相手の同じ列のメンバーを取得
				public void GetOpponentLine( int iLineNo, List<Member> list )
				{
					if( m_Opponent == null ){ return; }
					// Adds to the list without clearing it, so the caller must empty it first, as
					// Member.exec does. Members with no unit are left out, while stealthy and
					// fainted ones stay in for the caller to sort last.
					foreach( Member member in m_Opponent.m_MemberList )
					{
						if( member.GetLineNo() == iLineNo && member.GetUnit() != null ){ list.Add( member ); }
					}
				}

				private Unit getInvocationUnit()
				{
					foreach( Member member in m_MemberList )
					{
						Unit unit = member.GetUnit();
						// The first match in member order wins, so when two units invoke at once
						// only the earlier member's unit is seen.
						if( unit != null && unit.IsInvocationSkill() ){ return unit; }
					}
					return null;
				}

				// 一体につき一回だけ並べる(幅のある敵は複数の列にまたがる)
				private static List<Unit> getUnitList( List<Member> memberList, bool bVisibleOnly )
				{
					List<Unit> list = new List<Unit>();
					foreach( Member member in memberList )
					{
						Unit unit = member.GetUnit();
						// A unit is added once, from the first member that passes both checks.
						// With bVisibleOnly, a wide unit whose first member is stealthy is still
						// added from a later visible member.
						if( unit == null || list.Contains( unit ) ){ continue; }
						if( bVisibleOnly && member.IsStealth() ){ continue; }
						list.Add( unit );
					}
					return list;
				}

				private IEnumerator attackAll( Unit attacker, int iAtk, Define.EAttribute attribute )
				{
					Chara.Control.StartAllAttack();
					MenuObj.SsaListBaseTask effect = Chara.Control.AllAttackEffect( attribute, false );
					// Damage waits until the effect task reports its end, checking once per frame.
					while( !effect.IsEnd() ){ yield return null; }

					if( m_Opponent != null )
					{
						// Only units on a visible member are hit, each once and only while
						// standing, with no hit stop.
						foreach( Unit unit in getUnitList( m_Opponent.m_MemberList, true ) )
						{
							if( unit.IsStand() ){ unit.Damage( attacker, iAtk, attribute, 0f ); }
						}
					}
					Chara.Control.EndAllAttack();
				}

				private IEnumerator chargeUp( float fValue, float fTime )
				{
					m_fChargeSpeed += fValue;
					// WaitForSeconds uses scaled time, so the boost lasts fTime seconds of game
					// time and stretches when timeScale is lowered.
					yield return new WaitForSeconds( fTime );
					m_fChargeSpeed -= fValue;
				}
			}

			/// <summary>
			/// 列に立つメンバー. ユニットをその列の位置に置き、同じ列の相手メンバーを近い順に攻撃対象として渡す.
			/// </summary>
			private class Member : MenuObj
			{
				private Commander		m_Commander;
				private Unit			m_Unit;
				private GameObject		m_Position;
				private int				m_iLineNo;
				private bool			m_bStealth;
				/// <summary>
				/// True once faint() has run for the current faint, so faint() runs once per faint
				/// rather than every frame.
				/// </summary>
				private bool			m_bFaint;
				/// <summary>
				/// Cleared and refilled in place by exec each frame. setUnit and lateExec hand this
				/// same list object to the unit, and GetTarget reads its head.
				/// </summary>
				private List<Member>	m_TargetList = new List<Member>();
				/// <summary>
				/// Damage queued by SetDamageCallback, which lateExec runs and empties.
				/// </summary>
				private List<Action>	m_DamageList = new List<Action>();

				public void SetCommander( Commander commander )
				{
					m_Commander = commander;
				}

				public Unit GetUnit()
				{
					return m_Unit;
				}

				public void SetUnit( Unit unit )
				{
					// Setting a unit resets the faint flag. A null unit empties the slot without
					// touching position or targets.
					m_Unit = unit;
					m_bFaint = false;
					// setUnit places the unit at m_Position, so SetPosition must come before
					// SetUnit for the unit to land on this line.
					if( m_Unit != null ){ setUnit(); }
				}

				public void SetPosition( GameObject position )
				{
					m_Position = position;
					// Also makes this member's object a child of the position object.
					SetParentGameObject( position );
				}

				public GameObject GetGameObject()
				{
					return getGameObject();
				}

				public int GetLineNo()
				{
					return m_iLineNo;
				}

				public void SetLineNo( int iLineNo )
				{
					m_iLineNo = iLineNo;
				}

				public bool IsStealth()
				{
					return m_bStealth;
				}

				public void SetStealth( bool bFlag )
				{
					m_bStealth = bFlag;
				}

				public bool IsStand()
				{
					return ( m_Unit != null ) && m_Unit.IsStand();
				}

				public bool IsDefeat()
				{
					return ( m_Unit == null ) || m_Unit.IsDefeat();
				}

				// 攻撃対象(一番手前)
				public Member GetTarget()
				{
					// After exec's sort the head is the nearest standing, visible member. When
					// none qualifies, the head may be fainted or stealthy, and the result is null
					// only for an empty list.
					return ( m_TargetList.Count > 0 ) ? m_TargetList[0] : null;
				}

				public List<Member> GetTargetList()
				{
					return m_TargetList;
				}

				public virtual void Damage( Unit attacker, int iAtk, Define.EAttribute attribute, float fHitStopTime )
				{
					if( m_Unit == null ){ return; }
					m_Unit.Damage( attacker, iAtk, attribute, fHitStopTime );
				}

				// ダメージは次の更新で与える
				public void SetDamageCallback( Unit attacker, int iAtk, Define.EAttribute attribute, float fHitStopTime )
				{
					// The arguments are captured now and applied in this member's next lateExec,
					// in the order they were queued.
					m_DamageList.Add( () => Damage( attacker, iAtk, attribute, fHitStopTime ) );
				}

				protected GameObject getPosition()
				{
					return m_Position;
				}

				// ユニットをこの列に置き、攻撃対象リストを渡す
				protected virtual void setUnit()
				{
					m_Unit.SetPosition( m_Position );
					m_Unit.SetTargetList( m_TargetList );
				}

				// 倒れたメンバーは狙われない
				protected virtual void faint()
				{
					// Stealth makes opponents sort this member last and keeps attackAll off its
					// unit.
					SetStealth( true );
				}

				protected override string getObjName()
				{
					return "Member";
				}

				protected override void exec()
				{
					// Cleared first because GetOpponentLine only appends. With no commander the
					// list stays empty.
					m_TargetList.Clear();
					if( m_Commander == null ){ return; }
					m_Commander.GetOpponentLine( m_iLineNo, m_TargetList );
					// With no unit the list is filled but left unsorted, since there is no
					// position to measure from.
					if( m_Unit == null ){ return; }

					// 立っていて見える相手を先に、その中で近い順に並べる
					float fY = m_Unit.GetWorldPosition().y;
					// Example with own y at 0: standing A at y 3, standing B at y -1 and fainted C
					// at y 0.5 sort to B (distance 1), A (distance 3), then C. GetUnit is non-null
					// here because GetOpponentLine skips empty members. List.Sort is not stable,
					// so equal distances may come out in either order.
					m_TargetList.Sort( ( a, b ) =>
					{
						bool bA = a.IsStand() && !a.IsStealth();
						bool bB = b.IsStand() && !b.IsStealth();
						if( bA != bB ){ return bA ? -1 : 1; }
						return Mathf.Abs( a.GetUnit().GetWorldPosition().y - fY ).CompareTo( Mathf.Abs( b.GetUnit().GetWorldPosition().y - fY ) );
					} );
				}

				// 攻撃対象は毎フレーム渡す(幅のある敵は列ごとに受け取り、自分の後更新で捨てる)
				protected override void lateExec()
				{
					// The list is re-handed only while this member's unit stands.
					if( IsStand() ){ m_Unit.SetTargetList( m_TargetList ); }

					if( m_DamageList.Count > 0 )
					{
						// The queue is copied and cleared before running, since changing a List
						// inside foreach throws. Damage queued while these run waits for the next
						// lateExec.
						List<Action> list = new List<Action>( m_DamageList );
						m_DamageList.Clear();
						foreach( Action damage in list ){ damage(); }
					}

					if( m_Unit == null ){ return; }
					// faint() fires on the first frame the unit is seen fainted, after this
					// frame's queued damage. The flag drops once the unit stands again, so a later
					// faint fires it again.
					if( !m_bFaint && m_Unit.IsFaint() )
					{
						m_bFaint = true;
						faint();
					}
					else if( m_bFaint && m_Unit.IsStand() )
					{
						m_bFaint = false;
					}
				}
			}

			/// <summary>
			/// キャラ処理へのアクセス.
			/// </summary>
			private static class Control
			{
				/// <summary>
				/// Set by SetInstance. Every forwarder except Popup, IsTapLeftArrow and
				/// IsTapRightArrow calls through it, so those others throw NullReferenceException
				/// until it is set.
				/// </summary>
				private static Chara s_m_Instance;

				public static void SetInstance( Chara instance )
				{
					s_m_Instance = instance;
				}

				public static void NormalShot( Unit attacker, SShotData data, List<Member> targetList, bool bPenetrate )
				{
					s_m_Instance.normalShot( attacker, data, targetList, bPenetrate );
				}

				public static void Melee( Unit attacker, SShotData data, List<Member> targetList )
				{
					s_m_Instance.melee( attacker, data, targetList );
				}

				public static void Shot( Unit attacker, SShotData data, Vector3 vWorldPosition, float fWaitTime, Action<int, SShotData> hitCallback, int iLineNo )
				{
					s_m_Instance.shot( attacker, data, vWorldPosition, fWaitTime, hitCallback, iLineNo );
				}

				public static void Explosion( Unit attacker, Vector3 vWorldPosition, Member target, bool bCritical )
				{
					s_m_Instance.explosion( attacker, vWorldPosition, target, bCritical );
				}

				public static MenuObj.SsaListBaseTask AllAttackEffect( Define.EAttribute attribute, bool bUpdateFrame )
				{
					return s_m_Instance.allAttackEffect( attribute, bUpdateFrame );
				}

				public static void NormalHitEffect( Vector3 vWorldPosition )
				{
					s_m_Instance.normalHitEffect( vWorldPosition );
				}

				public static void CriticalHitEffect( Vector3 vWorldPosition )
				{
					s_m_Instance.criticalHitEffect( vWorldPosition );
				}

				public static void PenetrateHitEffect( Vector3 vWorldPosition )
				{
					s_m_Instance.penetrateHitEffect( vWorldPosition );
				}

				public static void DropCoin( Vector3 vWorldPosition, int iAmount )
				{
					s_m_Instance.dropCoin( vWorldPosition, iAmount );
				}

				public static void DropStar( Unit parentUnit, Vector3 vWorldPosition, Vector3 vTarget, Vector2 vSpeed, int iAmount, Define.EAttribute attribute, int iLineNo )
				{
					s_m_Instance.dropStar( parentUnit, vWorldPosition, vTarget, vSpeed, iAmount, attribute, iLineNo );
				}

				public static void DropHeart( Vector3 vWorldPosition, int iGrade )
				{
					s_m_Instance.dropHeart( vWorldPosition, iGrade );
				}

				public static void TwinkleEffect( Vector3 vWorldPosition )
				{
					s_m_Instance.twinkleEffect( vWorldPosition );
				}

				/// <summary>
				/// Forwards to worldToLocalPosition and returns the position as a Vector2.
				/// </summary>
				public static Vector2 GetWorldToCharaObjectLocalPosition( Vector3 vWorldPosition )
				{
					return s_m_Instance.worldToLocalPosition( vWorldPosition );
				}

				public static void AddStar( int iLineNo, int iAmount, Define.EAttribute attribute )
				{
					s_m_Instance.addStar( iLineNo, iAmount, attribute );
				}

				public static void StartEffect( Vector3 vWorldPosition )
				{
					s_m_Instance.startEffect( vWorldPosition );
				}

				public static void GetItemEffect( Vector3 vWorldPosition )
				{
					s_m_Instance.getItemEffect( vWorldPosition );
				}

				public static void CureEffect( Vector3 vWorldPosition, Vector3 vScale )
				{
					s_m_Instance.cureEffect( vWorldPosition, vScale );
				}

				public static GameObject GetBonusEffectParentGameObject( int iCharaNo )
				{
					return s_m_Instance.getBonusEffectParentGameObject( iCharaNo );
				}

				public static Unit GetBonusUnit( int iCharaNo )
				{
					return s_m_Instance.getBonusUnit( iCharaNo );
				}

				public static void UpdateSkillGauge( int iCharaNo )
				{
					s_m_Instance.updateSkillGauge( iCharaNo );
				}

				public static void StartAllAttack()
				{
					s_m_Instance.startAllAttack();
				}

				public static void EndAllAttack()
				{
					s_m_Instance.endAllAttack();
				}

				public static void Popup( string str, Color color, Vector3 vWorldPosition, Vector3 vSize )
				{
					Menu.Control.Popup( str, color, vWorldPosition, vSize );
				}

				public static bool IsTapLeftArrow()
				{
					return Menu.Control.IsTapLeftArrow();
				}

				public static bool IsTapRightArrow()
				{
					return Menu.Control.IsTapRightArrow();
				}
			}
		}
	}
}
