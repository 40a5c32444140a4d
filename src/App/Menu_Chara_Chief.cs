/*
 * Drives one side of a battle. An abstract chief owns a Commander built by the subclass, a list of
 * Units, and a link to the opposing chief. It turns invoked skills into timed effects on its own
 * units or, for time stop, on the opponent. awake sets up per-attribute buff lists and starts in
 * INTRODUCTION, Start moves to ACTIVE, and exec and lateExec forward to the update hooks only
 * while ACTIVE. SetOpponent must run before any skill, comeback or opponent-unit lookup, since
 * those read the opponent's units, move objects and stop state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AppSystem;
using static App.Define;
using Network = App.Game.Network;

namespace App
{
namespace Game
{
public partial class Menu
{
	private partial class Chara
	{
		private abstract partial class Chief : MenuObj
		{
			/// <summary>
			/// STOP is entered only by the time-stop coroutine, and it keeps the per-frame hooks
			/// from running until the step returns to ACTIVE.
			/// </summary>
			private enum EStep
			{
				INTRODUCTION = 0,

				ACTIVE,
				STOP,
			}



			/// <summary>
			/// Also links the two commanders; the opponent is not linked back here, so each side
			/// needs its own call.
			/// </summary>
			public void SetOpponent( Chief opponentChief )
			{
				m_OpponentChief = opponentChief;
				m_Commander.SetOpponent( m_OpponentChief.m_Commander );
			}

			// 発動型スキル発動中か？
			public bool IsInvocationSkill()
			{
				return m_Commander.IsInvocationSkill();
			}
			// スキル使用可能か？
			public bool IsReadySkill()
			{
				return m_Commander.IsReadySkill();
			}
			// 発動型スキル発動キャラ取得
			public int GetInvocationSkillCharaId()
			{
				return m_Commander.GetInvocationSkillCharaId();
			}

			// 発動型スキル発動
			public void InvocationSkill()
			{
				// Effects are applied only when the commander's InvocationSkill returns false; a
				// missing skill payload does nothing.
				if( m_Commander.InvocationSkill() == false )
				{
					Network.SSkill?	skillData = m_Commander.GetInvocationSkillData();
					if( skillData.HasValue == false )
					{
						return;
					}

					// スキル
					switch( (Network.SSkill.EType)skillData.Value.type )
					{
					case Network.SSkill.EType.STOP:				// 時間停止
						// Time stop acts on the opponent. If no stop is running, its counter is
						// set and its stop coroutine begins on this chief's coroutine host. If one
						// is running, the remaining time is replaced by the new duration rather
						// than added to it, so 1.5 s left and a 3 s skill gives 3 s.
						if( m_OpponentChief.getStopTime() <= 0.0f )
						{
							m_OpponentChief.setStopTime( skillData.Value.duration );
							setCoroutine( m_OpponentChief.stop() );
						}
						else
						{
							m_OpponentChief.setStopTime( skillData.Value.duration );
						}
						break;
					case Network.SSkill.EType.RECOVERY_ATTR:	// 属性回復
						cure( skillData.Value );
						break;
					case Network.SSkill.EType.DMG_DOWN:			// 属性ダウン
						setCoroutine( resist( skillData.Value ) );
						break;
					case Network.SSkill.EType.ATK_UP:			// 属性アップ
						setCoroutine( enchant( skillData.Value ) );
						break;
					case Network.SSkill.EType.REVIVAL:			// 属性復帰
						revive( skillData.Value );
						break;
					case Network.SSkill.EType.ATK_UP_JOIN:
						setCoroutine( linkEnchant( skillData.Value ) );
						break;
					case Network.SSkill.EType.GARO_UP:			// コインアップ
						setCoroutine( coinUp( skillData.Value ) );
						break;
					case Network.SSkill.EType.HASTEGA:			// 加速
						hastega( skillData.Value );
						break;
					case Network.SSkill.EType.SUPER_ARMOR:		// スーパーアーマー
						superArmor( skillData.Value );
						break;
					}
				}
			}

			// 開始
			public void Start()
			{
				m_Commander.Start();
				battleStart();
				// exec and lateExec stay idle until this step change.
				m_Step = EStep.ACTIVE;
			}

			// ゲームセット
			public void GemeSet()
			{
				m_Commander.GemeSet();
				gameSet();
			}

			// 凱旋
			public void Comeback( Action callback )
			{
				setCoroutine( comeBack( callback ) );
			}

			// 凱旋リスタート
			public void ComebackReStart()
			{
				m_Commander.ComebackReStart();
				comeBackReStart();
			}

			// 屈服
			public bool IsFaint()
			{
				// True only when every unit is faint, so an empty unit list also counts as faint.
				foreach( Unit unit in m_UnitList )
				{
					if( unit.IsFaint() == false )
					{
						return false;
					}
				}
				return true;
			}
			// クリア演出再生
			public void PlayClearAnimation()
			{
				foreach( Unit unit in m_UnitList )
				{
					unit.PlayClearAnimation();
				}
			}

			// コンボ攻撃発動
			public void ComboAttack()
			{
				setCoroutine( comboAttack() );
			}
			// スキル終了
			public virtual void EndSkill()
			{
				m_Commander.EndSkill();
			}

			// 敗北か？
			public virtual bool IsDefeat()
			{
				// Defeat means no unit is standing; with no units this is true as well.
				foreach( Unit unit in m_UnitList )
				{
					if( unit.IsStand() == true )
					{
						return false;
					}
				}
				return true;
			}



			// 位置設定
			public void SetPosition( GameObject[] aPosition )
			{
				m_Commander.SetPosition( aPosition );
			}

			// 指揮官取得
			protected Commander getCommander()
			{
				return m_Commander;
			}

			// ユニット追加
			protected T addUnit<T>( T unit )
				where T : Unit
			{
				// These callbacks let a unit read the opposing side's units and register or drop
				// the moving objects that time stop freezes.
				unit.SetOpponentUnitCallback( getOpponentUnit );
				unit.SetMoveObjectCallback( addMoveObj, removeMoveObj );
				m_UnitList.Add( addMenu( unit ) );

				return unit;
			}

			// ユニット全削除
			protected void clearUnit()
			{
				foreach( Unit unit in m_UnitList )
				{
					// Destroys each unit's GameObject before emptying the list, so no scene object
					// is left without a holder.
					UnityEngine.Object.Destroy( unit.GetGameObject() );
				}
				m_UnitList.Clear();
			}

			// ユニット数取得
			protected int getNumUnit()
			{
				return m_UnitList.Count;
			}

			// ユニット取得
			protected Unit getUnit( int iNo )
			{
				// Indices at or past the count yield null.
				if( iNo >= getNumUnit() )
				{
					return null;
				}
				return m_UnitList[iNo];
			}

			// オブジェクト名取得
			protected override string getObjName()
			{
				return "Chief";
			}

			// 初期化
			protected sealed override void awake()
			{
				// The subclass supplies the commander through createCommander before init runs, so
				// init can already use getCommander.
				m_Commander = addMenu<Commander>( createCommander() );
				m_UnitList = new List<Unit>();
				// Six slots per list, indexed directly by the skill's target attribute, so
				// tgt_attr must lie in 0..5.
				m_afResist = new List<float>[6];
				m_afEnchant = new List<float>[6];
				m_afLinkEnchant = new List<float>[6];
				m_afCoinRateList = new List<float>[6];
				m_afHasteList = new List<float>[6];
				for( int i = 0; i < 6; i++ )
				{
					m_afResist[i] = new List<float>();
					m_afEnchant[i] = new List<float>();
					m_afLinkEnchant[i] = new List<float>();
					m_afCoinRateList[i] = new List<float>();
					m_afHasteList[i] = new List<float>();
				}
				m_MoveObjList = new List<IMoveObj>();
				m_fStopTime = 0.0f;
				m_Clock = null;

				// Subclass setup runs after all lists exist.
				init();

				m_Step = EStep.INTRODUCTION;
			}
			// 実行
			protected sealed override void exec()
			{
				// INTRODUCTION and STOP both skip update; only ACTIVE runs it.
				switch( m_Step )
				{
				case EStep.INTRODUCTION:
					break;
				case EStep.ACTIVE:
					update();
					break;
				}
			}
			// 実行
			protected sealed override void lateExec()
			{
				switch( m_Step )
				{
				case EStep.INTRODUCTION:
					break;
				case EStep.ACTIVE:
					lateUpdate();
					break;
				}
			}

			// 指揮官生成
			protected abstract Commander createCommander();

			// 初期化
			protected virtual void init()
			{
			}

			// バトル開始
			protected virtual void battleStart()
			{
			}

			// 復活
			protected virtual void revive()
			{
			}

			// ゲームセット
			protected virtual void gameSet()
			{
			}

			// 凱旋リスタート
			protected virtual void comeBackReStart()
			{
			}

			// 更新
			protected virtual void update()
			{
			}

			// 最終更新
			protected virtual void lateUpdate()
			{
			}

			private List<Unit> getOpponentUnit()
			{
				return m_OpponentChief.m_UnitList;
			}

			private float getStopTime()
			{
				return m_fStopTime;
			}
			/// <summary>
			/// While a clock is showing, a new time also restarts its countdown display.
			/// </summary>
			private void setStopTime( float fStopTime )
			{
				m_fStopTime = fStopTime;
				if( m_Clock != null )
				{
					m_Clock.CountDown( m_fStopTime );
				}
			}

			// 動作全停止
			private IEnumerator stop()
			{
				// Runs on the chief being stopped: its own update is suspended, the background is
				// halted and a clock is shown.
				m_Step = EStep.STOP;
				Menu.Control.BGStop( true );
				IClock clock = Menu.Control.ShowClock();
				clock.FrameIn();
				// Waits for the clock's frame-in to finish before counting. setStopTime calls made
				// meanwhile only change m_fStopTime, which is read on the countdown line below.
				while( clock.IsPlaying() == true )
				{
					yield return null;
				}
				m_Clock = clock;
				m_Clock.CountDown( m_fStopTime );
				// Freezes every move object that units registered through addMoveObj.
				foreach( IMoveObj obj in m_MoveObjList )
				{
					obj.Stop();
				}
				// Starting at zero makes the tick sound play on the first frame of the countdown
				// and then once per second, so a 3 s stop plays it at about 0, 1 and 2 seconds.
				float fSETime = 0.0f;
				while( m_fStopTime > 0.0f )
				{
					yield return null;
					m_fStopTime -= UnityEngine.Time.deltaTime;
					fSETime -= UnityEngine.Time.deltaTime;
					if( fSETime <= 0.0f )
					{
						playSE( 411 );
						fSETime = 1.0f;
					}
				}
				// Resumes the move objects, hides the clock and clears it so later setStopTime
				// calls skip the display, then returns to ACTIVE.
				foreach( IMoveObj obj in m_MoveObjList )
				{
					obj.Play();
				}
				m_Clock.FrameOut();
				m_Clock = null;
				Menu.Control.BGStop( false );
				m_Step = EStep.ACTIVE;
			}

			// 回復
			private void cure( Network.SSkill skillData )
			{
				playSE( 408 );
				foreach( Unit unit in m_UnitList )
				{
					// Target attribute 0 means every unit, and only standing units are healed.
					if( (int)unit.GetAttribute() == skillData.tgt_attr || skillData.tgt_attr == 0 )
					{
						if( unit.IsStand() == true )
						{
							// The heal is HPMax times value, rounded to nearest: HPMax 333 with
							// value 0.5 gives 166.5 + 0.5 = 167.
							unit.Cure( (int)(unit.GetHPMax() * skillData.value + 0.5f), true );
						}
					}
				}
			}

			// 属性ダウン
			private IEnumerator resist( Network.SSkill skillData )
			{
				playSE( 410 );
				// Active resist values for an attribute combine as a product of (1 - f), so two
				// 0.2 resists give 0.8 × 0.8 = 0.64.
				m_afResist[skillData.tgt_attr].Add( skillData.value );
				float fResist = 1.0f;
				foreach( float f in m_afResist[skillData.tgt_attr] )
				{
					fResist *= 1.0f - f;
				}
				foreach( Unit unit in m_UnitList )
				{
					// Every unit receives the factor together with the attribute it concerns.
					unit.SetResist( fResist, (EAttribute)skillData.tgt_attr );
				}
				yield return new WaitForSeconds( skillData.duration );
				// List.Remove drops the first equal value, so overlapping skills with the same
				// value each remove one entry.
				m_afResist[skillData.tgt_attr].Remove( skillData.value );
				fResist = 1.0f;
				foreach( float f in m_afResist[skillData.tgt_attr] )
				{
					fResist *= 1.0f - f;
				}
				foreach( Unit unit in m_UnitList )
				{
					unit.SetResist( fResist, (EAttribute)skillData.tgt_attr );
				}
			}

			// 属性アップ
			private IEnumerator enchant( Network.SSkill skillData )
			{
				playSE( 409 );
				// Enchant factors are stored as 1 + value and multiplied with the link factors of
				// the same attribute: a 0.2 enchant and a 1.21 link give 1.2 × 1.21 = 1.452.
				float fValue = 1.0f + skillData.value;
				m_afEnchant[skillData.tgt_attr].Add( fValue );
				float fEnchant = 1.0f;
				foreach( float f in m_afEnchant[skillData.tgt_attr] )
				{
					fEnchant *= f;
				}
				foreach( float f in m_afLinkEnchant[skillData.tgt_attr] )
				{
					fEnchant *= f;
				}
				foreach( Unit unit in m_UnitList )
				{
					// Only units whose attribute equals tgt_attr are affected; 0 here is not a
					// wildcard.
					if( (int)unit.GetAttribute() == skillData.tgt_attr )
					{
						unit.SetEnchant( fEnchant );
					}
				}
				yield return new WaitForSeconds( skillData.duration );
				m_afEnchant[skillData.tgt_attr].Remove( fValue );
				fEnchant = 1.0f;
				foreach( float f in m_afEnchant[skillData.tgt_attr] )
				{
					fEnchant *= f;
				}
				foreach( float f in m_afLinkEnchant[skillData.tgt_attr] )
				{
					fEnchant *= f;
				}
				foreach( Unit unit in m_UnitList )
				{
					if( (int)unit.GetAttribute() == skillData.tgt_attr )
					{
						unit.SetEnchant( fEnchant );
					}
				}
			}

			// 属性復帰
			private void revive( Network.SSkill skillData )
			{
				// Revives downed units of the target attribute, or of every attribute for 0, with
				// HP rounded from HPMax times value.
				bool bRevive = false;
				foreach( Unit unit in m_UnitList )
				{
					if( (int)unit.GetAttribute() == skillData.tgt_attr || skillData.tgt_attr == 0 )
					{
						if( unit.IsStand() == false )
						{
							unit.Revive( (int)(unit.GetHPMax() * skillData.value + 0.5f) );
							bRevive = true;
						}
					}
				}

				// The sound and the virtual revive hook fire only if at least one unit came back.
				if( bRevive == true )
				{
					playSE( 403 );
					revive();
				}
			}

			// 属性リンク
			private IEnumerator linkEnchant( Network.SSkill skillData )
			{
				playSE( 409 );
				float fValue = 1.0f;
				// The link factor grows with the number of units sharing the attribute: three such
				// units with value 0.1 give 1.1³ = 1.331.
				float fTmp = 1.0f + skillData.value;
				foreach( Unit unit in m_UnitList )
				{
					if( (int)unit.GetAttribute() == skillData.tgt_attr )
					{
						fValue *= fTmp;
					}
				}
				// The factor is fixed when the skill starts, so the same value is removed after
				// the duration even if the unit count changes meanwhile.
				m_afLinkEnchant[skillData.tgt_attr].Add( fValue );
				float fEnchant = 1.0f;
				foreach( float f in m_afEnchant[skillData.tgt_attr] )
				{
					fEnchant *= f;
				}
				foreach( float f in m_afLinkEnchant[skillData.tgt_attr] )
				{
					fEnchant *= f;
				}
				foreach( Unit unit in m_UnitList )
				{
					if( (int)unit.GetAttribute() == skillData.tgt_attr )
					{
						unit.SetEnchant( fEnchant );
					}
				}
				yield return new WaitForSeconds( skillData.duration );
				m_afLinkEnchant[skillData.tgt_attr].Remove( fValue );
				fEnchant = 1.0f;
				foreach( float f in m_afEnchant[skillData.tgt_attr] )
				{
					fEnchant *= f;
				}
				foreach( float f in m_afLinkEnchant[skillData.tgt_attr] )
				{
					fEnchant *= f;
				}
				foreach( Unit unit in m_UnitList )
				{
					if( (int)unit.GetAttribute() == skillData.tgt_attr )
					{
						unit.SetEnchant( fEnchant );
					}
				}
			}

			// コインアップ
			private IEnumerator coinUp( Network.SSkill skillData )
			{
				playSE( 405 );
				bool bAlready = false;
				// The coin effect starts only if no coin buff is active on any attribute. It is
				// cleared at the end only when all six lists are empty again, so overlapping coin
				// skills share one effect.
				foreach( List<float> list in m_afCoinRateList)
				{
					if( list.Count > 0 )
					{
						bAlready = true;
						break;
					}
				}
				if( bAlready == false )
				{
					Menu.Control.CoinUpEffect();
				}
				// The coin rate is the product of 1 + value over the active buffs on that
				// attribute, so two 0.5 buffs give 2.25.
				float fValue = 1.0f + skillData.value;
				m_afCoinRateList[skillData.tgt_attr].Add( fValue );
				float fRate = 1.0f;
				foreach( float f in m_afCoinRateList[skillData.tgt_attr] )
				{
					fRate *= f;
				}
				foreach( Unit unit in m_UnitList )
				{
					if( (int)unit.GetAttribute() == skillData.tgt_attr )
					{
						unit.SetCoinRate( fRate );
					}
				}

				yield return new WaitForSeconds( skillData.duration );

				m_afCoinRateList[skillData.tgt_attr].Remove( fValue );
				fRate = 1.0f;
				foreach( float f in m_afCoinRateList[skillData.tgt_attr] )
				{
					fRate *= f;
				}
				foreach( Unit unit in m_UnitList )
				{
					if( (int)unit.GetAttribute() == skillData.tgt_attr )
					{
						unit.SetCoinRate( fRate );
					}
				}
				bAlready = false;
				foreach( List<float> list in m_afCoinRateList)
				{
					if( list.Count > 0 )
					{
						bAlready = true;
						break;
					}
				}
				if( bAlready == false )
				{
					Menu.Control.ClearCoinUpEffect();
				}
			}

			// 加速
			private void hastega( Network.SSkill skillData )
			{
				playSE( 410 );
				foreach( Unit unit in m_UnitList )
				{
					if( (int)unit.GetAttribute() == skillData.tgt_attr || skillData.tgt_attr == 0 )
					{
						// Rate and duration are handed to the unit; no list here tracks them.
						unit.SetReloadRate( skillData.value, skillData.duration );
					}
				}
			}

			// スーパーアーマー
			private void superArmor( Network.SSkill skillData )
			{
				playSE( 410 );
				foreach( Unit unit in m_UnitList )
				{
					if( (int)unit.GetAttribute() == skillData.tgt_attr || skillData.tgt_attr == 0 )
					{
						// As with haste, the value and duration go straight to each matching unit.
						unit.SetSuperArmor( skillData.value, skillData.duration );
					}
				}
			}

			// 凱旋
			private IEnumerator comeBack( Action callback )
			{
				// Waits for the commander's all-out attack from the first unit, so the unit list
				// must not be empty; the opponent's moving objects are then erased.
				yield return setCoroutine( m_Commander.AllAttack( m_UnitList[0], 9999.0f ) );
				foreach( IMoveObj obj in m_OpponentChief.m_MoveObjList )
				{
					obj.Erasure();
				}

				// Value 1 with attribute 0 revives every downed unit at full HPMax.
				Network.SSkill	skillData = new Network.SSkill();
				skillData.tgt_attr = 0;
				skillData.value = 1;
				revive( skillData );
				foreach( Unit unit in m_UnitList )
				{
					unit.SetAP( 100 );
				}

				// Refreshes the skill gauge for each member in the scene's battle data and
				// restarts the BGM before calling back.
				Data		tmpData = (Data)App.Data.GetSceneTemporaryData();
				Network.SBattleData d = tmpData.GetData();
				int	iNum = d.membar_list.Length;
				for( int i = 0; i < iNum; i++ )
				{
					Chara.Control.UpdateSkillGauge( i );
				}
				Menu.Control.PlayBGM();

				callback();
			}



			private void addMoveObj( IMoveObj obj )
			{
				m_MoveObjList.Add( obj );
			}
			private void removeMoveObj( IMoveObj obj )
			{
				m_MoveObjList.Remove( obj );
			}

			// コンボ攻撃発動
			private IEnumerator comboAttack()
			{
				int	iAtk = 0;
				int	iNum = m_UnitList.Count;
				for( int i = 0; i < iNum; i++ )
				{
					iAtk += m_UnitList[i].GetAtk();
				}
				// Average attack times four, rounded: attacks 100 and 150 give 250 / 2 × 4 + 0.5,
				// truncated to 500.
				iAtk = (int)((float)iAtk / (float)iNum * 4 + 0.5f);
				yield return setCoroutine( m_Commander.ComboAttack( iAtk ) );
			}

			private EStep				m_Step;
			private Commander			m_Commander;
			/// <summary>
			/// Set by SetOpponent, and read by skills, getOpponentUnit and comeBack.
			/// </summary>
			private Chief				m_OpponentChief;
			private List<Unit>			m_UnitList;
			private List<float>[]		m_afResist;
			private List<float>[]		m_afEnchant;
			private List<float>[]		m_afLinkEnchant;
			private List<float>[]		m_afCoinRateList;
			private List<float>[]		m_afHasteList;
			/// <summary>
			/// Filled through unit callbacks, then frozen and resumed by stop.
			/// </summary>
			private List<IMoveObj>		m_MoveObjList;
			/// <summary>
			/// Seconds of time stop left for this chief; above zero while a stop coroutine is
			/// counting down.
			/// </summary>
			private float				m_fStopTime;
			/// <summary>
			/// Set to the shown clock once its frame-in finishes and cleared after its frame-out,
			/// so it is null while no countdown is displayed.
			/// </summary>
			private IClock				m_Clock;
		}
	}
}

}
}
