/*
 * Plays the bonus effects and the character introduction that open a battle's character menu.
 * initialize reads the party and battle data, applies friend, birthday and special affection
 * bonuses, builds one effect list per bonus kind, picks a character to introduce and chooses the
 * first step. startUp starts that step. exec then advances through SPECIAL_BONUS, FRIEND_BONUS,
 * BIRTHDAY_BONUS, INTRO and END in that order, skipping bonus kinds that did not occur and moving
 * on only when every effect in the current list has ended.
 */
using UnityEngine;
using System.Collections.Generic;
using SpriteStudio;

namespace App
{
	namespace Game
	{
		public partial class Menu : MenuObj
		{
			private partial class Chara : MenuObj
			{
				private partial class IntroductionTask : MenuObj.MenuBaseTask
				{
					/// <summary>
					/// Steps run in declaration order; a bonus step whose flag is false is skipped
					/// both when initialize picks the first step and when exec moves on.
					/// </summary>
					private enum EStep
					{
						SPECIAL_BONUS,
						FRIEND_BONUS,
						BIRTHDAY_BONUS,
						INTRO,
						END
					}

					protected override void initialize()
					{
						Data temporaryData = (Data)App.Data.GetSceneTemporaryData();
						// memberList and data.membar_list are walked in parallel, so index i names
						// the same member in both and the same effect slot in Control.
						List<MemberData>	memberList = temporaryData.GetParty().GetMemberList();
						List<MemberData>	birthDayList = new List<MemberData>();
						Network.SBattleData	data = temporaryData.GetData();

						m_FriendBonusList = new List<EffectTask>();
						m_BirthdayBonusList = new List<EffectTask>();
						m_SpecialBonusList = new List<EffectTask>();
						int iCount = data.membar_list.Length;
						m_bFriendBonus = false;
						m_bBirthdayBonus = false;
						m_bSpecialBonus = false;
						// Keyed by character id, so each character gets at most one special effect
						// however many bonuses name it.
						Dictionary<int, EffectTask>	specialBonusDictionary = new Dictionary<int, EffectTask>();
						for ( int i = 0; i < iCount; ++i )
						{
							// A member matching the helper character gets friend_bonus affection
							// and an effect on its own slot; the helper's own effect is added
							// after the loop.
							if ( data.membar_list[i].chara_id == data.help_chara.chara_id )
							{
								memberList[i].UpAffection( data.friend_bonus );
								m_FriendBonusList.Add( new FriendBonusEffectTask( Control.GetBonusEffectParentGameObject( i ) ) );
								m_bFriendBonus = true;
							}
							if ( data.membar_list[i].is_birthday )
							{
								birthDayList.Add( memberList[i] );
								m_BirthdayBonusList.Add( new BirthdayBonusEffectTask( Control.GetBonusUnit( i ), i, Control.GetBonusEffectParentGameObject( i ) ) );
								m_bBirthdayBonus = true;
							}
							// A type 1 bonus grants affection to the first member whose character
							// id is its target, then breaks. Example: if A and B both target C, C
							// gains A's value, but when i is B the dictionary already holds C, so
							// B's value is not added, though B still gets its own effect.
							if ( null != data.membar_list[i].extra_data && 1 == data.membar_list[i].extra_data.type )
							{
								for ( int j = 0; j < iCount; ++j )
								{
									if ( data.membar_list[j].chara_id == data.membar_list[i].extra_data.tgt_chara_id )
									{
										if ( false == specialBonusDictionary.ContainsKey( data.membar_list[j].chara_id ) )
										{
											memberList[j].AddSpecialAffection( data.membar_list[i].extra_data.val );
											specialBonusDictionary[data.membar_list[j].chara_id] = new SpecialBonusEffectTask( Control.GetBonusEffectParentGameObject( j ) );
										}
										if ( false == specialBonusDictionary.ContainsKey( data.membar_list[i].chara_id ) )
										{
											specialBonusDictionary[data.membar_list[i].chara_id] = new SpecialBonusEffectTask( Control.GetBonusEffectParentGameObject( i ) );
										}
										m_bSpecialBonus = true;

										break;
									}
								}
							}
						}
						// With no birthday members the pick falls back to the whole party with
						// upper bound Count - 1; integer Random.Range excludes its maximum, so
						// with five members only indexes 0 to 3 can come up.
						if ( 0 == birthDayList.Count )
						{
							birthDayList = memberList;
							iCount = memberList.Count - 1;
						}
						else
						{
							iCount = birthDayList.Count;
						}
						m_iCharaId = birthDayList[Random.Range( 0, iCount )].GetData().charaData.iCharaId;
						m_Chara = addTask<CharaTask>( new CharaTask( m_iCharaId ) );
						// The helper's type 1 bonus adds affection to every matching member with
						// no dictionary guard, and each match queues an extra effect on the last
						// slot, the slot also used for the helper's friend effect.
						if ( null != data.help_chara.extra_data && 1 == data.help_chara.extra_data.type )
						{
							// iCount now holds the size of the list the pick came from, so this
							// loop scans the full member list instead.
							for ( int i = 0; i < data.membar_list.Length; ++i )
							{
								if ( data.membar_list[i].chara_id == data.help_chara.extra_data.tgt_chara_id )
								{
									memberList[i].AddSpecialAffection( data.help_chara.extra_data.val );
									if ( false == specialBonusDictionary.ContainsKey( data.membar_list[i].chara_id ) )
									{
										specialBonusDictionary[data.membar_list[i].chara_id] = new SpecialBonusEffectTask( Control.GetBonusEffectParentGameObject( i ) );
									}
									m_SpecialBonusList.Add( new SpecialBonusEffectTask( Control.GetBonusEffectParentGameObject( memberList.Count - 1 ) ) );
									m_bSpecialBonus = true;
								}
							}
						}
						if ( false != m_bFriendBonus )
						{
							m_FriendBonusList.Add( new FriendBonusEffectTask( Control.GetBonusEffectParentGameObject( memberList.Count - 1 ) ) );
						}

						if ( false != m_bSpecialBonus )
						{
							foreach ( KeyValuePair<int, EffectTask> kvp in specialBonusDictionary )
							{
								m_SpecialBonusList.Add( kvp.Value );
							}
							m_Step = EStep.SPECIAL_BONUS;
						}
						else if ( false != m_bFriendBonus )
						{
							m_Step = EStep.FRIEND_BONUS;
						}
						else if ( false != m_bBirthdayBonus )
						{
							m_Step = EStep.BIRTHDAY_BONUS;
						}
						else
						{
							m_Step = EStep.INTRO;
						}
					}

					/// <summary>
					/// Calls into m_MessageManager, which loadSuccess creates, so that must have
					/// run first.
					/// </summary>
					protected override void startUp()
					{
						m_MessageManager.SetParentGameObject( getGameObject() );
						switch ( m_Step )
						{
						case EStep.SPECIAL_BONUS:
							setSpecialBonus();
							break;
						case EStep.FRIEND_BONUS:
							setFriendBonus();
							break;
						case EStep.BIRTHDAY_BONUS:
							setBirthdayBonus();
							break;
						case EStep.INTRO:
							setIntro();
							break;
						}
					}

					/// <summary>
					/// Each bonus case returns early while any effect in its list is still running,
					/// so the next step starts on the first exec call after all have ended.
					/// </summary>
					protected override void exec()
					{
						switch ( m_Step )
						{
						case EStep.SPECIAL_BONUS:
							foreach ( EffectTask task in m_SpecialBonusList )
							{
								if ( false == task.IsEnd() )
								{
									return;
								}
							}
							if ( false != m_bFriendBonus )
							{
								setFriendBonus();
								m_Step = EStep.FRIEND_BONUS;
							}
							else if ( false != m_bBirthdayBonus )
							{
								setBirthdayBonus();
								m_Step = EStep.BIRTHDAY_BONUS;
							}
							else
							{
								setIntro();
								m_Step = EStep.INTRO;
							}
							break;
						case EStep.FRIEND_BONUS:
							foreach ( EffectTask task in m_FriendBonusList )
							{
								if ( false == task.IsEnd() )
								{
									return;
								}
							}
							if ( false != m_bBirthdayBonus )
							{
								setBirthdayBonus();
								m_Step = EStep.BIRTHDAY_BONUS;
							}
							else
							{
								setIntro();
								m_Step = EStep.INTRO;
							}
							break;
						case EStep.BIRTHDAY_BONUS:
							foreach ( EffectTask task in m_BirthdayBonusList )
							{
								if ( false == task.IsEnd() )
								{
									return;
								}
							}
							setIntro();
							m_Step = EStep.INTRO;
							break;
						case EStep.INTRO:
							// The introduction ends once the animation of content part 0, started
							// in setIntro, stops.
							if ( true == getContentTask( 0 ).IsPlaying() )
							{
								break;
							}
							m_Step = EStep.END;
							break;
						}
					}

					protected override int getLoadDataIndex()
					{
						return 38;
					}

					protected override bool isReady()
					{
						return ( null == m_MessageManager ? true : false );
					}

					private void loadSuccess( Object obj )
					{
						m_MessageManager = new CharaMessageManager();
						m_MessageManager.CreateBehaviour();
						m_MessageManager.SetMessageData( obj );
					}

					/// <summary>
					/// All three setters add each prepared effect as a child task and play sound
					/// effect 210 once for the group.
					/// </summary>
					private void setFriendBonus()
					{
						foreach ( EffectTask effectTask in m_FriendBonusList )
						{
							addTask<EffectTask>( effectTask );
						}
						playSE( 210, null, 1.0f, null );
					}

					private void setBirthdayBonus()
					{
						foreach ( EffectTask effectTask in m_BirthdayBonusList )
						{
							addTask<EffectTask>( effectTask );
						}
						playSE( 210, null, 1.0f, null );
					}

					private void setSpecialBonus()
					{
						foreach ( EffectTask effectTask in m_SpecialBonusList )
						{
							addTask<EffectTask>( effectTask );
						}
						playSE( 210, null, 1.0f, null );
					}

					/// <summary>
					/// Attaches the chosen character to the part's first object at its origin,
					/// shows it, and puts its message into text slot 5.
					/// </summary>
					private void setIntro()
					{
						MenuBaseTask.MenuPartTask	task = getContentTask( 0 );
						task.PlayAnimation();
						m_Chara.SetParentGameObject( task.GetPartGameObject( 0 ), Vector3.zero );
						m_Chara.SetActiveGameObject( true );
						task.SetText( 5, m_MessageManager.GetMessage( m_iCharaId ) );
					}
					
					private class CharaTask : Chara.SystemicTask
					{
						public CharaTask( int iId )
						:	base( iId )
						{
						}
						
						protected override void initialize()
						{
							base.initialize();
							// Kept hidden until setIntro shows it, so it stays off screen during
							// the bonus effects.
							SetActiveGameObject( false );
						}
					}

					/// <summary>
					/// Base for bonus effects: it plays one non-looping animation, picked by the id
					/// each subclass passes, under a given parent, and reports end once that
					/// animation stops.
					/// </summary>
					private abstract class EffectTask : MenuObj.SsaListBaseTask
					{
						private int			m_iId;
						private GameObject	m_ParentGameObject;
						private bool		m_bEnd;

						public EffectTask( int iId, GameObject parentGameObject )
						{
							m_iId = iId;
							m_ParentGameObject = parentGameObject;
						}

						public override bool IsEnd()
						{
							return m_bEnd;
						}

						protected override void initialize()
						{
							setMidLayer();
							setPosition( new Vector3( 0f, 0f, SpriteStudio.Define.ObjectSpace * 2f ) );
							SetParentGameObject( m_ParentGameObject );
							replaceAnimation( m_iId );
							setLoop( false );
						}

						protected override void exec()
						{
							if ( false == isPlaying() )
							{
								m_bEnd = true;
							}
						}

						protected override ResourceDefine.ECategory getLoadDataCategory()
						{
							return ResourceDefine.ECategory.EFFECT;
						}
					}

					private class FriendBonusEffectTask : EffectTask
					{
						public FriendBonusEffectTask( GameObject parentGameObject )
						:	base( 10, parentGameObject )
						{
						}
					}

					/// <summary>
					/// After its animation, fills the member's skill gauge AP from 0 to 100 over
					/// c_m_fChargeTime; IsEnd is overridden so the effect ends after the charge,
					/// not when the animation stops.
					/// </summary>
					private class BirthdayBonusEffectTask : EffectTask
					{
						private enum EStep
						{
							EFFECT,
							CHARGE,
							END
						}
						
						private const float	c_m_fChargeTime	= 0.5f;
						
						private EStep			m_Step;
						private Menu.Chara.Unit	m_BonusUnit;
						private int				m_iCharaNo;
						private float			m_fAp;
						private float			m_fAddAp;
						private float			m_fTime;

						public BirthdayBonusEffectTask( Menu.Chara.Unit bonusUnit, int iCharaNo, GameObject parentGameObject )
						:	base( 11, parentGameObject )
						{
							m_BonusUnit = bonusUnit;
							m_iCharaNo = iCharaNo;
						}

						public override bool IsEnd()
						{
							return ( EStep.END == m_Step ) ? true : false;
						}

						protected override void initialize()
						{
							base.initialize();
							m_fTime = c_m_fChargeTime;
							m_fAp = 0;
							// AP per second: 100 / 0.5 = 200, so a 0.1 s frame adds 20 AP.
							m_fAddAp = 100.0f / m_fTime;

							m_Step = EStep.EFFECT;
						}

						protected override void exec()
						{
							switch ( m_Step )
							{
							case EStep.EFFECT:
								if ( false == isPlaying() )
								{
									m_Step = EStep.CHARGE;
								}
								break;
							case EStep.CHARGE:
								m_fTime -= Time.deltaTime;
								// The frame that runs out the timer sets AP to exactly 100 instead
								// of adding a partial step, so the gauge always ends full.
								if ( 0f >= m_fTime )
								{
									m_fAp = 100;
									m_Step = EStep.END;
								}
								else
								{
									m_fAp += m_fAddAp * Time.deltaTime;
								}
								m_BonusUnit.SetAP( (int)m_fAp );
								Control.UpdateSkillGauge( m_iCharaNo );
								break;
							}
						}
					}

					private class SpecialBonusEffectTask : EffectTask
					{
						public SpecialBonusEffectTask( GameObject parentGameObject )
						:	base( 12, parentGameObject )
						{
						}
					}
				}
			}
		}
	}
}
