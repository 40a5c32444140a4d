/*
 * Plays the quest result screen. The outer menu object loads the small portraits of the quest's
 * characters, requests the battle result and loads message set 3. It then hands the response to
 * FrameTask, which steps through a chain of stages using m_Callback and m_Step: coin count,
 * experience count-up for the user and four party members, an optional level-up plate, an
 * affection count-up, an optional event animation and tutorial window, then result pages paged
 * with the OK button, and finally a menu change. The stages share the quest result data held in
 * the temporary data store.
 */
using UnityEngine;

namespace App
{
	namespace MyPage
	{
		public class MenuQuestResult : MenuBaseObj
		{
			FrameTask			m_FrameTask;
			Network.ObjBase		m_NetworkObj;

			protected override string getObjName()
			{
				return "MenuQuestResult";
			}

			protected override void initialize()
			{
				m_FrameTask = addMenuTask( new FrameTask( releaseResource ) );
			}

			protected override void exec()
			{
			}

			/// <summary>
			/// Returns true while either the message load or the battle-result request is still
			/// pending. It assumes getReady reached the request, since m_NetworkObj is only
			/// assigned there.
			/// </summary>
			protected override bool isReady()
			{
				if( isLoadingDBMessage() )
				{
					return true;
				}
				return( m_NetworkObj.IsEnd() == false );
			}

			/// <summary>
			/// Returns before loading or requesting anything when no quest result is stored.
			/// Otherwise each character's CHARA_S resource is loaded by its chara id;
			/// PartyTask.CleanUp releases these under the same category and id.
			/// </summary>
			protected override void getReady()
			{
				System.Nullable<SQuestResultData> questData = MenuBaseObj.getTemporaryData().GetQuestResultData();
				if( questData.HasValue == false )
				{
					return;
				}

				foreach( SQuestResultCharaData charaData in questData.Value.charaDataList )
				{
					loadResource( null, ResourceDefine.ECategory.CHARA_S, charaData.data.charaData.iCharaId );
				}
				m_NetworkObj = requestCommunication( new Network.QuestResult.ReqBattleResult() );
				loadDBMessage( 3 );
			}

			/// <summary>
			/// Stores a ComebackQuestResultData copy of the quest result whenever one exists, then
			/// passes the parsed BattleResult to the frame task. FrameTask.startUp reads that data,
			/// so SetData has to run first.
			/// </summary>
			protected override void preparation()
			{
				System.Nullable<SQuestResultData> questData = MenuBaseObj.getTemporaryData().GetQuestResultData();
				if( questData.HasValue )
				{
					ComebackQuestResultData comebackData = new ComebackQuestResultData();
					comebackData.Data = questData.Value;
					Control.OutputData( comebackData );
				}
				m_FrameTask.SetData( m_NetworkObj.GetResponseData<Network.QuestResult.BattleResult>() );
			}

			protected override void cleanUp()
			{
				m_FrameTask.CleanUp();
			}

			#region カスタムメソッド

			/// <summary>
			/// Runs the result sequence. Each stage method starts its work and then sets m_Callback
			/// to the next stage. With m_Step at TASK_WAIT the callback fires once m_Task reports
			/// IsEnd. With ACTIVE it fires every frame and polls an animation itself. TUTORIAL and
			/// END call nothing, so the chain stays parked there.
			/// </summary>
			private class FrameTask : MenuTask
			{
				private enum EStep
				{
					TASK_WAIT = 0,
					ACTIVE,
					TUTORIAL,
					END,
				}

				private enum EWaitStep
				{
					ITEM = 0,
					BONUS,
					END,
				}

				private class PartyTask : Task
				{
					private struct SCharaData
					{
						public Network.QuestResult.SResultChara		charaData;
						public string								name;
						public Define.EAttribute					attribute;
						public int									iCharaId;
						public int									iUniqueId;

						public SCharaData( Network.QuestResult.SResultChara _charaData, string _name,
							Define.EAttribute _attribute, int _iCharaId, int _iUniqueId )
						{
							charaData = _charaData;
							name = _name;
							attribute = _attribute;
							iCharaId = _iCharaId;
							iUniqueId = _iUniqueId;
						}
					}

					/// <summary>
					/// One party member's portrait with its status board, level-up text and
					/// affection text. It animates level progress through lv_list, the server's
					/// per-level snapshots, and counts affection up to the amount gained.
					/// </summary>
					private class Chara : CharaSBaseTask
					{
						private enum EStep
						{
							IDLE = 0,
							AFFECTION,
							LVUP,
						}

						private const float								c_m_fAddAffectionPerSecond = 30.0f;
						private const float								c_m_fLvUpDetailTime = 1.0f;

						private SCharaData								m_Data;
						private int										m_iMemberId;
						private MenuTask.StatusBoardTask				m_StatusBoardTask;
						private MenuBaseTask.MenuPartTask				m_LevelUpTextTask;
						private MenuBaseTask.MenuPartTask				m_AffectionTextTask;
						private float									m_fExp;
						private int										m_iAffection;
						private int										m_iAddAffection;
						private float									m_fCount;
						private EStep									m_Step;
						private int										m_iLvStep;
						private float									m_fWaitTime;
						private System.Action<int,int>					m_Callback;

						public Chara( SCharaData data, int iMemberId, MenuTask.StatusBoardTask statusBoardTask,
							MenuBaseTask.MenuPartTask levelUpTextTask, MenuBaseTask.MenuPartTask affectionTextTask )
							: base( data.iCharaId )
						{
							m_Data = data;
							m_iMemberId = iMemberId;
							m_StatusBoardTask = statusBoardTask;
							m_LevelUpTextTask = levelUpTextTask;
							m_AffectionTextTask = affectionTextTask;
						}

						/// <summary>
						/// Advances the displayed experience by fAdd and crosses at most one level
						/// per call. For example, with next_exp 100, a current 90 and fAdd 20, the
						/// total reaches 110, so 10 carries over, m_iLvStep moves on and lvUp shows
						/// the stat deltas. A next_exp of 0 pins the gauge at 100 and adds nothing.
						/// </summary>
						public void AddExp( float fAdd )
						{
							if( m_Data.charaData.lv_list[m_iLvStep].next_exp == 0 )
							{
								m_StatusBoardTask.SetExpRate( 100 );
								return;
							}

							m_fExp += fAdd;
							// On the final snapshot the experience is capped at that entry's exp
							// value, so the gauge stops where the server says the quest ended.
							if( m_iLvStep == m_Data.charaData.lv_list.Length - 1 && m_fExp >= m_Data.charaData.lv_list[m_iLvStep].exp )
							{
								m_fExp = m_Data.charaData.lv_list[m_iLvStep].exp;
							}
							else
							{
								if( m_fExp >= m_Data.charaData.lv_list[m_iLvStep].next_exp )
								{
									m_fExp -= m_Data.charaData.lv_list[m_iLvStep].next_exp;
									m_iLvStep++;
									lvUp( m_Data.charaData.lv_list[m_iLvStep], m_Data.charaData.lv_list[m_iLvStep - 1] );
									playSE( 3 );
								}

								if( m_Data.charaData.lv_list[m_iLvStep].next_exp == 0 )
								{
									m_StatusBoardTask.SetExpRate( 100 );
									return;
								}
							}

							// The gauge is a whole percentage of progress into the current level.
							// For example, 10 out of a next_exp of 200 gives 5.
							m_StatusBoardTask.SetExpRate( (int)( m_fExp / m_Data.charaData.lv_list[m_iLvStep].next_exp * 100.0f ) );
						}

						public void ShowAffection()
						{
							m_AffectionTextTask.PlayAnimation( 0 );
							m_fCount = 0.0f;
							m_Step = EStep.AFFECTION;
						}

						/// <summary>
						/// Skips straight to the final snapshot. The gauge comes from that entry's
						/// exp over next_exp. If levels remain, a single lvUp shows the combined hp
						/// and atk gain from the current entry to the last one.
						/// </summary>
						public void AddExpEnd()
						{
							int step =  m_Data.charaData.lv_list.Length - 1;
							if( m_Data.charaData.lv_list[step].next_exp == 0 )
							{
								m_StatusBoardTask.SetExpRate( 100 );
							}
							else
							{
								m_StatusBoardTask.SetExpRate( (int)( (float)m_Data.charaData.lv_list[step].exp / m_Data.charaData.lv_list[step].next_exp * 100.0f ) );
							}

							if( m_Data.charaData.lv_list[step].lv > m_Data.charaData.lv_list[m_iLvStep].lv )
							{
								lvUp( m_Data.charaData.lv_list[step], m_Data.charaData.lv_list[m_iLvStep] );
								m_iLvStep = step;
							}
						}

						/// <summary>
						/// Only sets the counter to its target. The next AFFECTION frame in exec
						/// sees the target reached, writes the final text, reports the total and
						/// returns to IDLE. Outside that step it has no visible effect.
						/// </summary>
						public void AddAffectionEnd()
						{
							m_fCount = m_iAddAffection;
						}

						public bool IsIdle()
						{
							return( m_Step == EStep.IDLE );
						}

						public void SetTotalAffectionCallback( System.Action<int,int> callback )
						{
							m_Callback = callback;
						}

						/// <summary>
						/// Also copies the parent's layer onto the portrait object, so the portrait
						/// renders with the board it is attached to.
						/// </summary>
						public new void SetParentGameObject( GameObject parentGameObject )
						{
							base.SetParentGameObject( parentGameObject );
							getGameObject().layer = parentGameObject.layer;
						}

						/// <summary>
						/// The starting affection is love_pt minus get_love_pt, the value before
						/// this quest. The gained part is animated later by ShowAffection.
						/// SetTotalAffectionCallback has to have been called before this runs,
						/// because m_Callback is invoked here without a null check.
						/// </summary>
						protected override void initialize()
						{
							base.initialize();
							m_iAffection = m_Data.charaData.love_pt - m_Data.charaData.get_love_pt;
							m_iAddAffection = m_Data.charaData.get_love_pt;
							Network.QuestResult.SCharaLvData data = m_Data.charaData.lv_list[0];
							addTask( m_StatusBoardTask );
							m_StatusBoardTask.Initialize();
							m_StatusBoardTask.SetData( m_Data.name, data.lv, data.hp, data.atk, (int)m_Data.attribute );
							m_iLvStep = 0;
							m_fExp = data.exp;
							// Adding zero only draws the starting gauge, or pins it at 100 when
							// the first snapshot has no next_exp.
							AddExp( 0.0f );
							addTask( m_LevelUpTextTask );
							m_LevelUpTextTask.Initialize();
							m_LevelUpTextTask.SetText( 1, getMessage( 48 ) );
							addTask( m_AffectionTextTask );
							m_AffectionTextTask.Initialize();
							m_AffectionTextTask.SetText( 0, "+0" );
							m_Callback( m_iMemberId, m_iAffection );
							m_Step = EStep.IDLE;
						}

						protected override void exec()
						{
							switch( m_Step )
							{
							case EStep.AFFECTION:
								// Counts at 30 points per second, so 45 gained affection takes 1.5
								// seconds. Each frame the text shows the truncated count and the
								// header total receives the base plus that count.
								m_fCount += c_m_fAddAffectionPerSecond * Time.deltaTime;
								if( m_fCount >= m_iAddAffection )
								{
									m_fCount = m_iAddAffection;
									m_Step = EStep.IDLE;
								}
								m_AffectionTextTask.SetText( 0, "+" + ( (int)m_fCount ).ToString() );
								m_Callback( m_iMemberId, m_iAffection + (int)m_fCount );
								break;
							case EStep.LVUP:
								// After the one-second delay the yellow "+delta" values from lvUp
								// are replaced by the new absolute hp and atk of the current
								// snapshot, wrapped in a different markup tag.
								m_fWaitTime -= Time.deltaTime;
								if( m_fWaitTime <= 0.0f )
								{
									m_StatusBoardTask.SetData( "[40FE26]" + m_Data.charaData.lv_list[m_iLvStep].hp.ToString() + "[-]",
										"[40FE26]" + m_Data.charaData.lv_list[m_iLvStep].atk.ToString() + "[-]" );
									m_Step = EStep.IDLE;
								}
								break;
							}
						}

						/// <summary>
						/// Long tap is disabled during the tutorial; otherwise it opens the
						/// character detail for this unique id.
						/// </summary>
						protected override System.Action getLongTapCallback()
						{
							if( MenuBaseObj.getTemporaryData().IsTutorial() == true )
							{
								return null;
							}
							return showDetail;
						}

						private void showDetail()
						{
							Control.ShowCharaDetail( null, m_Data.iUniqueId, GetId() );
						}

						/// <summary>
						/// Shows level-up text animation 2, sets the new level, shows the hp and
						/// atk gained as "+n" and enters LVUP for c_m_fLvUpDetailTime seconds.
						/// While that runs IsIdle is false, which holds back GetExpTask.IsEnd.
						/// </summary>
						private void lvUp( Network.QuestResult.SCharaLvData nextData, Network.QuestResult.SCharaLvData oldData )
						{
							m_LevelUpTextTask.PlayAnimation( 2 );
							m_StatusBoardTask.SetLv( nextData.lv );
							int iSetting = nextData.hp - oldData.hp;
							int iAttack = nextData.atk - oldData.atk;
							m_StatusBoardTask.SetData( "[FFFF00]+" + iSetting.ToString() + "[-]", "[FFFF00]+" + iAttack.ToString() + "[-]" );
							m_fWaitTime = c_m_fLvUpDetailTime;
							m_Step = EStep.LVUP;
						}
					}

					/// <summary>
					/// m_NullTask is the header content part that all member boards and texts hang
					/// under. m_OriginalTask is the template copied for each level-up and affection
					/// text.
					/// </summary>
					private MenuBaseTask.MenuPartTask			m_NullTask;
					private MenuBaseTask.MenuPartTask			m_OriginalTask;
					private Chara[]								m_aChara;

					public PartyTask( MenuBaseTask.MenuPartTask nullTask, MenuBaseTask.MenuPartTask originalTask )
					{
						m_NullTask = nullTask;
						m_OriginalTask = originalTask;
					}

					/// <summary>
					/// Releases every member's CHARA_S resource by its chara id and removes its
					/// task. StartUp must have run, since m_aChara is read without a check.
					/// </summary>
					public void CleanUp( System.Action<ResourceDefine.ECategory,int> releaseFunction )
					{
						int iLength = m_aChara.Length;
						for( int i = 0; i < iLength; i++ )
						{
							releaseFunction( ResourceDefine.ECategory.CHARA_S, m_aChara[i].GetId() );
							removeTask( m_aChara[i] );
						}
						m_aChara = null;
					}

					public void AddExp( float fAdd )
					{
						foreach( Chara character in m_aChara )
						{
							character.AddExp( fAdd );
						}
					}

					public void ShowAffection()
					{
						foreach( Chara character in m_aChara )
						{
							character.ShowAffection();
						}
					}

					public void AddExpEnd()
					{
						foreach( Chara character in m_aChara )
						{
							character.AddExpEnd();
						}
					}

					public void AddAffectionEnd()
					{
						foreach( Chara character in m_aChara )
						{
							character.AddAffectionEnd();
						}
					}

					/// <summary>
					/// True only when every member is idle. No member is active between stages, so
					/// the exp and affection tasks use this to wait out level-up and count
					/// animations.
					/// </summary>
					public bool IsIdle()
					{
						foreach( Chara character in m_aChara )
						{
							if( character.IsIdle() == false )
							{
								return false;
							}
						}
						return true;
					}

					/// <summary>
					/// Builds c_m_iNumMember members from chara_list and the stored charaDataList,
					/// indexed in parallel, so both need at least four entries. Member i uses
					/// header parts 17+i for its board, 34+i for level-up text, 29+i for affection
					/// text and 21+i for the portrait. It also uses four star value texts at 39+5i
					/// to 42+5i, so member 1 uses 44 to 47.
					/// </summary>
					public void StartUp( Network.QuestResult.BattleResult data )
					{
						System.Collections.Generic.List<SQuestResultCharaData> charaDataList =
							MenuBaseObj.getTemporaryData().GetQuestResultData().Value.charaDataList;
						int iLayer = m_NullTask.GetGameObject().layer;
						m_aChara = new Chara[c_m_iNumMember];
						for( int i = 0; i < c_m_iNumMember; i++ )
						{
							MenuTask.StatusBoardTask board = new MenuTask.StatusBoardTask();
							MenuCommonControl.CopyStatusBoard( board, iLayer );
							board.SetParentGameObject( m_NullTask.GetPartGameObject( 17 + i ) );
							GameObject parentGameObject = m_NullTask.GetPartGameObject( 34 + i );
							MenuBaseTask.MenuPartTask levelUpTextTask = new MenuBaseTask.MenuPartTask();
							levelUpTextTask.Copy( m_OriginalTask, parentGameObject.layer );
							levelUpTextTask.SetParentGameObject( parentGameObject );
							parentGameObject = m_NullTask.GetPartGameObject( 29 + i );
							MenuBaseTask.MenuPartTask affectionTextTask = new MenuBaseTask.MenuPartTask();
							affectionTextTask.Copy( m_OriginalTask, parentGameObject.layer );
							affectionTextTask.SetParentGameObject( parentGameObject );
							for( int j = 1; j < 5; j++ )
							{
								// Fills the four star value texts from get_star_list entries 0 to
								// 3.
								m_NullTask.SetText( 39 + i * 5 + ( j - 1 ), data.chara_list[i].get_star_list[j - 1].get_val.ToString() );
							}
							m_aChara[i] = new Chara( new SCharaData( data.chara_list[i],
								getDBMessage( 3, charaDataList[i].data.iUniqueId ), charaDataList[i].data.attribute,
								charaDataList[i].data.charaData.iCharaId, charaDataList[i].data.iUniqueId ), i, board, levelUpTextTask, affectionTextTask );
							m_aChara[i].SetTotalAffectionCallback( setTotalAffection );
							addTask( m_aChara[i] );
							m_aChara[i].SetParentGameObject( m_NullTask.GetPartGameObject( 21 + i ) );
							// Each portrait gets a different depth offset, 2, 4, 6 and 8 for
							// members 0 to 3.
							m_aChara[i].SetPosition( new Vector3( 0.0f, 0.0f, 2.0f * ( i + 1 ) ) );
						}
					}

					protected override void exec()
					{
					}

					/// <summary>
					/// iId is the member index, so the totals go to header texts 25 to 28, which
					/// FrameTask.initialize set to "0".
					/// </summary>
					private void setTotalAffection( int iId, int iAffection )
					{
						m_NullTask.SetText( 25 + iId, iAffection.ToString() );
					}
				}

				/// <summary>
				/// Briefly shows the coin total without this quest's earnings, then after
				/// c_m_fWaitTime writes the earned amount to header text 13 and restores the total.
				/// IsEnd turns true once that wait has run out.
				/// </summary>
				private class GetCoinTask : Task
				{
					private const float					c_m_fWaitTime = 0.5f;

					private MenuBaseTask.MenuPartTask	m_NullTask;
					private int							m_iCoin;
					private float						m_fTime;

					public GetCoinTask( MenuBaseTask.MenuPartTask nullTask, int iCoin )
					{
						m_NullTask = nullTask;
						m_iCoin = iCoin;
					}

					public override bool IsEnd()
					{
						return( m_fTime <= 0.0f );
					}

					protected override void initialize()
					{
						MenuBaseObj.getTemporaryData().Coin -= m_iCoin;
						Control.UpdateCoin();
						m_fTime = c_m_fWaitTime;
					}

					protected override void exec()
					{
						m_fTime -= Time.deltaTime;
						if( m_fTime <= 0.0f )
						{
							m_NullTask.SetText( 13, m_iCoin.ToString() );
							MenuBaseObj.getTemporaryData().Coin += m_iCoin;
							Control.UpdateCoin();
						}
					}
				}

				/// <summary>
				/// Counts the quest's experience up on header text 16 while feeding the same
				/// amounts to every member and to the user level gauge. A tap jumps straight to the
				/// final state.
				/// </summary>
				private class GetExpTask : Task
				{
					private const float						c_m_fMaxWaitTime = 3.0f;
					private const int						c_m_iAddExpPerSecond = 500;

					private MenuBaseTask.MenuPartTask		m_NullTask;
					private PartyTask						m_PartyTask;
					private int								m_iExp;
					private float							m_fAddExpPerSecond;
					private float							m_fAddTotalExp;
					private float							m_fTime;
					private Network.SUserLvData[]			m_aUserData;
					private int								m_iUserDataStep;
					private float							m_fUserExp;
					private bool							m_bJingle;
					private bool							m_bEnd;

					public GetExpTask( MenuBaseTask.MenuPartTask nullTask, PartyTask partyTask, int iExp, Network.SUserLvData[] aUserData )
					{
						m_NullTask = nullTask;
						m_PartyTask = partyTask;
						m_iExp = iExp;
						m_aUserData = aUserData;
					}

					/// <summary>
					/// The task does not end until every member is idle, so a level-up shown on the
					/// last frame still finishes its delay.
					/// </summary>
					public override bool IsEnd()
					{
						if( ! m_PartyTask.IsIdle() )
						{
							return false;
						}
						return m_bEnd;
					}

					/// <summary>
					/// The duration is experience over 500 per second, capped at 3 seconds, and the
					/// rate is spread over that time. For example, 600 experience takes 1.2 seconds
					/// at 500 per second, while 3000 is capped at 3 seconds at 1000 per second.
					/// With zero experience the time is 0, so the first exec takes the final branch
					/// at once.
					/// </summary>
					protected override void initialize()
					{
						m_fTime = m_iExp / (float)c_m_iAddExpPerSecond;
						if( m_fTime <= 0.0f )
						{
							m_fAddExpPerSecond = (float)m_iExp;
						}
						else
						{
							if( m_fTime > c_m_fMaxWaitTime )
							{
								m_fTime = c_m_fMaxWaitTime;
							}
							m_fAddExpPerSecond = m_iExp / m_fTime;
						}
						m_fAddTotalExp = 0.0f;
						m_iUserDataStep = 0;
						// User progress starts from the first user level snapshot, and a zero add
						// draws the initial gauge.
						m_fUserExp = m_aUserData[m_iUserDataStep].exp;
						updateUserBoard( 0.0f );
						// m_bJingle lets only the first user level-up of this task pass true to
						// UserLvUp; later ones pass false.
						m_bJingle = true;
						m_bEnd = false;
					}

					protected override void exec()
					{
						if( m_bEnd == true )
						{
							return;
						}

						if( isPushKey( EInputKey.TAP ) )
						{
							m_fTime = 0.0f;
							m_NullTask.SetText( 16, m_iExp.ToString() );
							m_PartyTask.AddExpEnd();
							updateUserBoard();
							m_bEnd = true;
						}
						else
						{
							m_fTime -= Time.deltaTime;
							float fAdd = m_fAddExpPerSecond * Time.deltaTime;
							// On the last timed frame the add becomes whatever remains plus 0.5,
							// and the displayed total is set exactly to m_iExp.
							if( m_fTime <= 0.0f )
							{
								fAdd = m_iExp - m_fAddTotalExp + 0.5f;
								m_fAddTotalExp = m_iExp;

								m_bEnd = true;
							}
							else
							{
								m_fAddTotalExp += fAdd;
								if( m_fAddTotalExp >= m_iExp )
								{
									fAdd = m_iExp - m_fAddTotalExp;
									m_fAddTotalExp = m_iExp;
								}
							}
							m_NullTask.SetText( 16, ( (int)m_fAddTotalExp ).ToString() );
							m_PartyTask.AddExp( fAdd );
							updateUserBoard( fAdd );
						}
					}

					/// <summary>
					/// Same per-snapshot stepping as Chara.AddExp, applied to the user level. It
					/// crosses at most one level per call and reports each new level with its
					/// max_ap and the current bp values.
					/// </summary>
					private void updateUserBoard( float fAdd )
					{
						if( m_aUserData[m_iUserDataStep].next_exp == 0 )
						{
							Control.SetExpGauge( 100 );
							return;
						}

						m_fUserExp += fAdd;
						if( m_fUserExp >= m_aUserData[m_iUserDataStep].next_exp )
						{
							m_fUserExp -= m_aUserData[m_iUserDataStep].next_exp;
							m_iUserDataStep++;
							Network.SGameUserParam gameData = MenuBaseObj.getTemporaryData().GetMyPageData().user_data;
							Control.UserLvUp( m_aUserData[m_iUserDataStep].lv, m_aUserData[m_iUserDataStep].max_ap, gameData.bp, gameData.max_bp, m_bJingle );
							m_bJingle = false;
						}

						if( m_aUserData[m_iUserDataStep].next_exp == 0 )
						{
							Control.SetExpGauge( 100 );
						}
						else
						{
							Control.SetExpGauge( (int)( m_fUserExp / m_aUserData[m_iUserDataStep].next_exp * 100.0f ) );
						}
					}

					/// <summary>
					/// Jumps to the final user snapshot. It sets the gauge from that entry and
					/// reports a single level-up when the last level is above the current one.
					/// </summary>
					private void updateUserBoard()
					{
						int step = m_aUserData.Length - 1;
						if( m_aUserData[step].next_exp == 0 )
						{
							Control.SetExpGauge( 100 );
						}
						else
						{
							Control.SetExpGauge( (int)( (float)m_aUserData[step].exp / m_aUserData[step].next_exp * 100.0f ) );
						}

						if( m_aUserData[step].lv > m_aUserData[m_iUserDataStep].lv )
						{
							Network.SGameUserParam gameData = MenuBaseObj.getTemporaryData().GetMyPageData().user_data;
							Control.UserLvUp( m_aUserData[step].lv, m_aUserData[step].max_ap, gameData.bp, gameData.max_bp, m_bJingle );
							m_bJingle = false;
						}
					}
				}

				/// <summary>
				/// Starts every member's affection count and ends once all of them are idle again.
				/// A tap sends AddAffectionEnd, which finishes the counts on their next frame.
				/// </summary>
				private class GetAffectionTask : Task
				{
					private PartyTask						m_PartyTask;
					private bool							m_bEnd;

					public GetAffectionTask( PartyTask partyTask )
					{
						m_PartyTask = partyTask;
					}

					public override bool IsEnd()
					{
						return m_bEnd;
					}

					protected override void initialize()
					{
						m_PartyTask.ShowAffection();
						m_bEnd = false;
					}

					protected override void exec()
					{
						if( m_PartyTask.IsIdle() )
						{
							m_bEnd = true;
						}
						else if( isPushKey( EInputKey.TAP ) )
						{
							m_PartyTask.AddAffectionEnd();
						}
					}
				}

				private const int							c_m_iNumMember = 4;
				private const int							c_m_iBGNo = 1002;

				private EStep								m_Step;
				private EWaitStep							m_WaitStep;
				private PartyTask							m_PartyTask;
				private BGTask								m_BGTask;

				private Task								m_Task;
				private bool								m_bLevelUp;
				private bool								m_bGetItem;
				private bool								m_bBonus;
				private System.Action						m_Callback;

				private System.Action<ResourceDefine.ECategory,int>		m_ReleaseFunction;
				private MenuBaseTask.CommonButtonTask		m_ButtonTask;
				private Network.QuestResult.BattleResult	m_Data;

				public FrameTask( System.Action<ResourceDefine.ECategory,int> releaseFunction )
				{
					m_ReleaseFunction = releaseFunction;
				}

				public void SetData( Network.QuestResult.BattleResult data )
				{
					m_Data = data;
					Control.SetUserData( m_Data.user_lv_list[0].lv, MenuBaseObj.getTemporaryData().Ap, m_Data.user_lv_list[0].max_ap,
						MenuBaseObj.getTemporaryData().Bp, MenuBaseObj.getTemporaryData().MaxBp );
					if( m_Data.user_lv_list[0].next_exp == 0 )
					{
						Control.SetExpGauge( 100 );
					}
					else
					{
						Control.SetExpGauge( (int)( (float)m_Data.user_lv_list[0].exp / m_Data.user_lv_list[0].next_exp * 100.0f ) );
					}
				}

				/// <summary>
				/// Releases the party's portraits and then the background by its id. It relies on
				/// initialize having created both tasks.
				/// </summary>
				public void CleanUp()
				{
					m_PartyTask.CleanUp( m_ReleaseFunction );
					m_ReleaseFunction( ResourceDefine.ECategory.BG, m_BGTask.GetId() );
					removeTask( m_BGTask );
					m_BGTask = null;
				}

				/// <summary>
				/// Positions the OK button under header part 8 and pauses it on animation 2 until
				/// resultWindow replays it. It also places the plate under header part 7, sets the
				/// header labels, zeroes the coin, exp and affection texts, and hides content parts
				/// 4 and 5 until the event or bonus needs them.
				/// </summary>
				protected override void initialize()
				{
					MenuBaseTask.MenuPartTask headerTask = getContentTask( 2 );
					m_ButtonTask = addButtonTask<MenuBaseTask.CommonButtonTask>( new MenuBaseTask.CommonButtonTask() );
					App.MenuCommonControl.CopyOkButton( m_ButtonTask, headerTask.GetGameObject().layer );
					m_ButtonTask.SetParentGameObject( headerTask.GetPartGameObject( 8 ), Vector3.zero );
					addTask( m_ButtonTask );
					m_ButtonTask.Initialize();
					m_ButtonTask.PlayAnimation( 2 );
					m_ButtonTask.PauseAnimation();

					MenuBaseTask.MenuPartTask plateTask = getContentTask( 0 );
					plateTask.SetParentGameObject( headerTask.GetPartGameObject( 7 ), Vector3.zero );
					headerTask.SetText( 9, getMessage( 44 ) );
					headerTask.SetText( 12, getMessage( 45 ) );
					headerTask.SetText( 15, getMessage( 46 ) );
					headerTask.SetText( 13, "0" );
					headerTask.SetText( 16, "0" );

					for( int i = 0; i < c_m_iNumMember; i++ )
					{
						headerTask.SetText( 25 + i, "0" );
					}

					m_PartyTask = new PartyTask( headerTask, getContentTask( 3 ) );
					addTask( m_PartyTask );

					m_BGTask = addTask( new BGTask( c_m_iBGNo ) );
					m_BGTask.SetParentGameObject( getGameObject() );

					MenuBaseTask.MenuPartTask losTask;
					losTask = getContentTask( 4 );
					losTask.SetActiveGameObject( false );
					losTask = getContentTask( 5 );
					losTask.SetActiveGameObject( false );
				}

				/// <summary>
				/// Reads m_Data, so SetData must already have been called. It begins the chain with
				/// the coin stage. A level-up is judged from user_lv_list entries 0 and 1, so that
				/// list needs at least two entries.
				/// </summary>
				protected override void startUp()
				{
					getCoin();
					m_bLevelUp = ( m_Data.user_lv_list[1].lv > m_Data.user_lv_list[0].lv );
					SQuestResultData questResultData = MenuBaseObj.getTemporaryData().GetQuestResultData().Value;
					m_bGetItem = ( m_Data.clear_bonus_item != null );
					m_bBonus = ( m_Data.limited_bonus != null );
					MenuBaseTask.MenuPartTask headerTask = getContentTask( 2 );
					headerTask.SetText( 10, questResultData.dateTime );
					m_PartyTask.StartUp( m_Data );
				}

				/// <summary>
				/// TASK_WAIT fires the callback once m_Task ends. ACTIVE fires it every frame, and
				/// each ACTIVE stage polls its own animation and returns early until it is done.
				/// </summary>
				protected override void exec()
				{
					switch( m_Step )
					{
					case EStep.TASK_WAIT:
						if( m_Task.IsEnd() )
						{
							m_Callback();
						}
						break;
					case EStep.ACTIVE:
						m_Callback();
						break;
					}
				}

				protected override int getLoadDataIndex()
				{
					return( 12 );
				}

				/// <summary>
				/// Content 3 is built as an OriginalPartTask. It is the template that PartyTask
				/// copies for its text parts.
				/// </summary>
				protected override SpriteStudio.CombineTask.ContentTask createContentTask( int iAnimationIndex )
				{
					switch( iAnimationIndex )
					{
					case 3:
						return new MenuBaseTask.OriginalPartTask();
					default:
						break;
					}

					return base.createContentTask( iAnimationIndex );
				}

				private void getCoin()
				{
					m_Task = addTask( new GetCoinTask( getContentTask( 2 ), m_Data.get_garo ) );
					m_Callback = getExp;
					m_Step = EStep.TASK_WAIT;
				}

				/// <summary>
				/// After the exp count-up the chain goes through the level-up plate only when
				/// startUp found the user level rose. Otherwise it goes straight to affection.
				/// </summary>
				private void getExp()
				{
					m_Task = addTask( new GetExpTask( getContentTask( 2 ), m_PartyTask, m_Data.get_exp, m_Data.user_lv_list ) );
					if( m_bLevelUp == true )
					{
						m_Callback = levelUp;
					}
					else
					{
						m_Callback = getAffection;
					}
					m_Step = EStep.TASK_WAIT;
				}

				/// <summary>
				/// Opens the plate with a message from the first to the last user level. It adds
				/// lines for max AP, max stock and max friend only where these grew.
				/// </summary>
				private void levelUp()
				{
					MenuBaseTask.MenuPartTask plateTask = getContentTask( 0 );
					plateTask.PlayAnimation( 0 );

					Network.SUserLvData beforeData = m_Data.user_lv_list[0];
					Network.SUserLvData afterData = m_Data.user_lv_list[m_Data.user_lv_list.Length - 1];

					string strMessage = string.Format( getMessage( 327 ), beforeData.lv, afterData.lv );

					if( afterData.max_ap > beforeData.max_ap )
					{
						strMessage += ( "\n" + string.Format( getMessage( 41 ), afterData.max_ap, ( afterData.max_ap - beforeData.max_ap ) ) );
					}

					if( afterData.max_stock > beforeData.max_stock )
					{
						strMessage += ( "\n" + string.Format( getMessage( 42 ), afterData.max_stock, ( afterData.max_stock - beforeData.max_stock ) ) );
					}

					if( afterData.max_friend > beforeData.max_friend )
					{
						strMessage += ( "\n" + string.Format( getMessage( 43 ), afterData.max_friend, ( afterData.max_friend - beforeData.max_friend ) ) );
					}

					plateTask.SetText( 4, strMessage );

					// Plate part 5 is hidden when neither an item nor a bonus page will follow.
					// buttonWait hides it in the same way before the last page.
					if( m_bGetItem == false && m_bBonus == false )
					{
						plateTask.ShowPart( 5, false );
					}

					m_Callback = levelUpWait;
					m_Step = EStep.ACTIVE;
				}

				/// <summary>
				/// Waits for the plate's opening animation, then loops animation 1. m_Task still
				/// holds the finished exp task, so the TASK_WAIT step calls getAffection on the
				/// next frame.
				/// </summary>
				private void levelUpWait()
				{
					MenuBaseTask.MenuPartTask plateTask = getContentTask( 0 );
					if( plateTask.IsPlaying() )
					{
						return;
					}
					plateTask.PlayAnimation( 1 );
					plateTask.SetAnimationLoop( true );

					m_Callback = getAffection;
					m_Step = EStep.TASK_WAIT;
				}

				private void getAffection()
				{
					m_Task = addTask( new GetAffectionTask( m_PartyTask ) );
					m_Callback = affectionEnd;
					m_Step = EStep.TASK_WAIT;
				}

				/// <summary>
				/// With an event entry, content 4 is shown and animated with a sound, and
				/// eventOccur waits for it. Otherwise the result window follows directly.
				/// </summary>
				private void affectionEnd()
				{
					if( m_Data.is_ev_entry == true )
					{
						MenuBaseTask.MenuPartTask  losTask = getContentTask( 4 );
						losTask.SetActiveGameObject( true );
						losTask.PlayAnimation( 0 );
						playSE( 104 );
						m_Callback = eventOccur;
						m_Step = EStep.ACTIVE;
					}
					else
					{
						resultWindow();
					}
				}

				/// <summary>
				/// During the tutorial the TUTORIAL step stops the chain until the tutorial
				/// window's callback reaches resultWindow.
				/// </summary>
				private void eventOccur()
				{
					MenuBaseTask.MenuPartTask losTask = getContentTask( 4 );
					if( losTask.IsPlaying() == true )
					{
						return;
					}

					if( MenuBaseObj.getTemporaryData().IsTutorial() == true )
					{
						Control.TutorialQuestResult( closeTutorialWindow );
						m_Step = EStep.TUTORIAL;
					}
					else
					{
						resultWindow();
					}
				}

				/// <summary>
				/// After a level-up the plate is already open with the level-up text, and any item
				/// or bonus becomes a later page. Without one, the first page is shown here, item
				/// before bonus. In every case the OK button replays disabled, and frameInWait
				/// enables it afterwards.
				/// </summary>
				private void resultWindow()
				{
					if( m_bGetItem == true )
					{
						if( m_bLevelUp == false )
						{
							MenuBaseTask.MenuPartTask plateTask = getContentTask( 0 );
							plateTask.PlayAnimation( 0 );
							if( m_bBonus == false )
							{
								plateTask.ShowPart( 5, false );
							}
							setGetItemText();
						}
					}
					else if( m_bBonus == true && m_bLevelUp == false )
					{
						MenuBaseTask.MenuPartTask plateTask = getContentTask( 0 );
						plateTask.PlayAnimation( 0 );
						plateTask.ShowPart( 5, false );
						setBonusText();
					}

					m_ButtonTask.Disable();
					m_ButtonTask.PlayAnimation();

					m_Callback = frameInWait;
					m_Step = EStep.ACTIVE;
				}

				/// <summary>
				/// Picks the first page the button will show. A level-up plus an item starts at
				/// ITEM. A bonus alongside an item or a level-up starts at BONUS, because
				/// resultWindow already showed the item when there was no level-up. Anything else
				/// goes to END. For example, item and bonus without a level-up give BONUS.
				/// </summary>
				private void frameInWait()
				{
					if( m_ButtonTask.IsPlaying() == true )
					{
						return;
					}

					m_ButtonTask.Enable();
					m_Callback = buttonWait;
					if( m_bGetItem == true && m_bLevelUp == true )
					{
						m_WaitStep = EWaitStep.ITEM;
					}
					else if( m_bBonus == true && ( m_bGetItem == true || m_bLevelUp == true ) )
					{
						m_WaitStep = EWaitStep.BONUS;
					}
					else
					{
						m_WaitStep = EWaitStep.END;
					}
					m_Step = EStep.ACTIVE;
				}

				/// <summary>
				/// Each tap resets the button and shows the next page, ITEM then BONUS, and part 5
				/// is hidden once no page remains. A tap at END starts the transition and parks the
				/// step at END.
				/// </summary>
				private void buttonWait()
				{
					if( m_ButtonTask.IsPlaying() == true )
					{
						return;
					}

					if( m_ButtonTask.IsTap() == true )
					{
						switch( m_WaitStep )
						{
						case EWaitStep.ITEM:
							m_ButtonTask.Reset();
							setGetItemText();
							m_WaitStep = ( m_bBonus == false ) ? EWaitStep.END : EWaitStep.BONUS;
							if( m_bBonus == false )
							{
								getContentTask( 0 ).ShowPart( 5, false );
							}
							break;
						case EWaitStep.BONUS:
							m_ButtonTask.Reset();
							setBonusText();
							getContentTask( 0 ).ShowPart( 5, false );
							m_WaitStep = EWaitStep.END;
							break;
						default:
							transition();
							m_Step = EStep.END;
							break;
						}
					}
				}

				/// <summary>
				/// Appends "x" and the count only for more than one item, then formats the result
				/// into message 47.
				/// </summary>
				private void setGetItemText()
				{
					string strText = m_Data.clear_bonus_item.name;
					if( m_Data.clear_bonus_item.value > 1 )
					{
						strText += "x" + m_Data.clear_bonus_item.value.ToString();
					}
					strText = string.Format( getMessage( 47 ), strText );
					getContentTask( 0 ).SetText( 4, strText );
				}

				/// <summary>
				/// Writes the limited bonus message with its remaining time, text and value. It
				/// also reveals and animates content 5 with the same sound as the event.
				/// </summary>
				private void setBonusText()
				{
					string strBonus = string.Format( getMessage( 325 ), getRemainingTimeString( m_Data.limited_bonus.duration ), m_Data.limited_bonus.text, m_Data.limited_bonus.val );
					getContentTask( 0 ).SetText( 4, strBonus );
					MenuBaseTask.MenuPartTask losTask = getContentTask( 5 );
					losTask.SetActiveGameObject( true );
					losTask.PlayAnimation( 0 );
					playSE( 104 );
				}

				/// <summary>
				/// Checks in this order: a character obtained goes to the result gacha with
				/// m_Data.result_gacha, a comeback goes to the download scene and keeps the
				/// comeback data, and a guest helper goes to the friend request menu. Otherwise the
				/// stored return menu is used. The last two clear the comeback data first.
				/// </summary>
				private void transition()
				{
					System.Nullable<SQuestResultData> questData = MenuBaseObj.getTemporaryData().GetQuestResultData();
					SQuestResultData data = questData.Value;
					if( data.bGetChara == true )
					{
						MenuBaseObj.getTemporaryData().SetResultGachaData( m_Data.result_gacha );
						Control.ChangeMenu( EMenu.RESULT_GACHA );
					}
					else if( MenuBaseObj.getTemporaryData().IsComeback() == true )
					{
						Control.TransitionDownLoadScene();
						return;
					}
					else if( MenuBaseObj.getTemporaryData().GetQuestResultData().Value.bGuestHelper == true )
					{
						Control.ClearComebackData();
						Control.ChangeMenu( EMenu.FRIEND_REQUEST );
					}
					else
					{
						Control.ClearComebackData();
						Control.ChangeMenu( MenuBaseObj.getTemporaryData().GetReturnMenu() );
					}
				}

				private void closeTutorialWindow()
				{
					resultWindow();
				}

				/// <summary>
				/// Negative seconds are treated as 0. The value is turned into a TimeSpan and shown
				/// in truncated whole days, hours or minutes, whichever unit comes first at one or
				/// more. For example, 90000 seconds gives 1 day, 5400 gives 1 hour and 120 gives 2
				/// minutes.
				/// </summary>
				private string getRemainingTimeString( int iRemainingTime )
				{
					if( iRemainingTime < 0 )
					{
						iRemainingTime = 0;
					}

					string strTime;
					System.DateTime dateTime = new System.DateTime();
					dateTime = dateTime.AddSeconds( iRemainingTime );
					System.TimeSpan value = dateTime - new System.DateTime();
					if( value.TotalDays >= 1.0 )
					{
						strTime = string.Format( getMessage( 328 ), (int)value.TotalDays );
					}
					else if( value.TotalHours >= 1.0 )
					{
						strTime = string.Format( getMessage( 329 ), (int)value.TotalHours );
					}
					else
					{
						strTime = string.Format( getMessage( 330 ), (int)value.TotalMinutes );
					}

					return strTime;
				}
			}
		#endregion

		}
	}
}
