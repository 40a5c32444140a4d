/*
 * Builds the parts of the character menu that handle evolution: a detail panel whose category
 * tasks show requirement gauges, coin and memory lists with per-slot achievement markers; network
 * request wrappers; and an effect task that plays the change from the old character to the new
 * one. The effect task advances one step each time a cue bit appears in its layout part's user
 * flags, or jumps ahead on a touch. It then records the acquired character and hands off to the
 * get-character screen through a white fade replace task. Expulsion forwards frame-in and
 * frame-out calls to its frame task.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SpriteStudio;

namespace App
{
	namespace MyPage
	{
		public partial class MenuChara : MenuBaseObj
		{
			partial class Evolution : MenuCharaBase
			{
				partial class FrameTask : MenuCharaBase.BaseTask
				{
					enum EStep
					{
						ACTIVE																,
						BACK																,
						IDLE																,
						DETAIL_WIPE_OUT														,
						DETAIL_WIPE_IN														,
						DETAIL																,
						DETAIL_END_WIPE_OUT													,
						WIPE_IN																,
						EVOLUTION_WAIT														,
						EVOLUTION_WIPE_IN													,
						EVOLUTION															,
						WAIT																,
					};

					partial class DetailTask : Task
					{
						enum EStep
						{
							IDLE															,
							ACTIVE															,
							MOVE															,
							FRAME_OUT														,
							FRAME_IN														,
							EVOLUTION														,
							CLOSE															,
							CONFIRM															,
							TUTORIAL_WAIT													,
							TUTORIAL														,
						};

						partial class CharaTask : MenuBaseObj.CharaBaseTask
						{
                            /// <summary>
                            /// Starts paused at its parent's origin with an opaque white color;
                            /// exec reapplies that color's alpha every frame.
                            /// </summary>
                            protected override void initialize()
                            {
                                base.initialize();

                                pause();

                                setPosition(Vector3.zero);

                                m_Color = Color.white;
                            }

                            /// <summary>
                            /// Resets the texture alpha and then applies m_Color.a every frame, so
                            /// any change to m_Color's alpha shows on the next update.
                            /// </summary>
                            protected override void exec()
                            {
                                resetTextureAlpha();
                                setTextureAlpha(m_Color.a);

                            }

							protected override ResourceDefine.ECategory getLoadDataCategory()
							{
								return ResourceDefine.ECategory.CHARA_B;
							}
						};

						/// <summary>
						/// Shares one layout part (m_NullTask), whose numbered sub-parts act as
						/// anchors and text slots, and one template achievement part, which is
						/// cloned once per slot. The achievement index used by showAchievement is
						/// the order in which addAchievement was called.
						/// </summary>
						abstract class CategoryBaseTask : Task
						{
							public CategoryBaseTask(MenuBaseTask.MenuPartTask nullTask, MenuBaseTask.MenuPartTask achievement)
							{
								m_NullTask			= nullTask;
								m_Achievement		= achievement;
								m_AchievementList	= new List<MenuBaseTask.MenuPartTask>();
							}

							protected MenuBaseTask.MenuPartTask getNullTask()
							{
								return m_NullTask;
							}

							/// <summary>
							/// Clones the template onto the layout part's layer and attaches it at
							/// the local origin of sub-part iParentIndex. It is registered as a
							/// child task before Initialize and set to loop. The clone is appended
							/// to the list, so the first call becomes index 0.
							/// </summary>
							protected void addAchievement(int iParentIndex)
							{
								MenuBaseTask.MenuPartTask achievement	= new MenuBaseTask.MenuPartTask();

								achievement.Copy(m_Achievement, m_NullTask.GetGameObject().layer);
								achievement.SetParentGameObject(m_NullTask.GetPartGameObject(iParentIndex), Vector3.zero);

								addTask(achievement);

								achievement.Initialize();
								achievement.SetAnimationLoop(true);
								achievement.PlayAnimation();

								m_AchievementList.Add(achievement);
							}

							/// <summary>
							/// Indices past the end of the list are ignored, so a category with
							/// fewer achievements than data slots does nothing for the extra slots.
							/// A negative index throws from the list indexer.
							/// </summary>
							protected void showAchievement(int iIndex, bool bFlag)
							{
								if(iIndex >= m_AchievementList.Count)
								{
									return;
								}

								m_AchievementList[iIndex].SetActiveGameObject(bFlag);
							}

							private MenuBaseTask.MenuPartTask					m_NullTask;
							private MenuBaseTask.MenuPartTask					m_Achievement;
							private List<MenuBaseTask.MenuPartTask>				m_AchievementList;
						}
						/// <summary>
						/// Adds gauges whose list index matches the achievement index. setData for
						/// gauge i also shows or hides achievement i, so subclasses must add gauges
						/// and achievements in the same order.
						/// </summary>
						abstract class CategoryGaugeBaseTask : CategoryBaseTask
						{
							/// <summary>
							/// The numeric value selects a block of 101 frames in the gauge
							/// animation; see Gauge.SetData.
							/// </summary>
							protected enum EGaugeColor
							{
								VERMILION																,
								RED																,
								BLUE																,
								GREEN																,
								YELLOW																,
							}


							public CategoryGaugeBaseTask(MenuBaseTask.MenuPartTask nullTask, MenuBaseTask.MenuPartTask achievement, MenuBaseTask.MenuPartTask gaugeTask) : base(nullTask, achievement)
							{
								m_GaugeTask	= gaugeTask;
							}

							/// <summary>
							/// Called from the sealed initialize only after m_GaugeList exists, so
							/// subclasses add their gauges and achievements here.
							/// </summary>
							protected abstract void init();

							/// <summary>
							/// The gauge's visual clone is made in Gauge.initialize, not here.
							/// addTask returns the gauge, which is stored in call order so its
							/// index is the gauge number.
							/// </summary>
							protected void addGauge(int iParentIndex, int iCurrentTextIndex, int iTargetTextIndex, EGaugeColor color)
							{
								Gauge	gauge	= new Gauge(m_GaugeTask, getNullTask(), iParentIndex, iCurrentTextIndex, iTargetTextIndex, color);

								m_GaugeList.Add(addTask(gauge));
							}

							/// <summary>
							/// An out-of-range gauge number is ignored. Otherwise the texts and bar
							/// are updated and the paired achievement is shown when current is at
							/// least target. For example, 0/0 shows it, and 4/5 hides it.
							/// </summary>
							protected void setData(int iGaugeNo, int iCurrentValue, int iTargetValue)
							{
								if(iGaugeNo >= m_GaugeList.Count)
								{
									return;
								}

								m_GaugeList[iGaugeNo].SetData(iCurrentValue, iTargetValue);

								int		iIndex	= iGaugeNo;
								bool	bFlag	= iCurrentValue >= iTargetValue;
								showAchievement(iIndex, bFlag);
							}

							/// <summary>
							/// Sealed so that the gauge list is always created before any
							/// subclass's init adds to it.
							/// </summary>
							protected sealed override void initialize()
							{
								m_GaugeList	= new List<Gauge>();

								init();
							}

							/// <summary>
							/// Each gauge is a clone of the gauge template attached under one
							/// anchor of the layout part, plus two text slots on that same layout
							/// part for the current and target numbers.
							/// </summary>
							class Gauge : Task
							{
								public Gauge(MenuBaseTask.MenuPartTask originalObj, MenuBaseTask.MenuPartTask parentObj, int iParentIndex, int iCurrentTextIndex, int iTargetTextIndex, EGaugeColor color)
								{
									m_OriginalObj			= originalObj;
									m_ParentObj				= parentObj;

									m_iParentIndex			= iParentIndex;
									m_iCurrentTextIndex		= iCurrentTextIndex;
									m_iTargetTextIndex		= iTargetTextIndex;

									m_Color					= color;
								}

								/// <summary>
								/// The current value gets color-tag markup when below target, and
								/// the target is written as "/ " plus the number. The rate is a
								/// whole percent from 0 to 100 and stays 0 when the target is 0 or
								/// less. The frame is the color block plus the rate, for example
								/// BLUE (2) at 30/60 gives rate 50 and frame 2*101+50 = 252.
								/// Pausing afterwards holds that frame. It relies on m_Obj, so it
								/// must run after initialize.
								/// </summary>
								public void SetData(int iCurrentValue, int iTargetValue)
								{
									string	szCurrentValue	= iCurrentValue.ToString();
									if(iCurrentValue < iTargetValue)
									{
										szCurrentValue			= "[FF0000]" + szCurrentValue + "[-]";	
									}

									m_ParentObj.SetText(m_iCurrentTextIndex,	szCurrentValue);
									m_ParentObj.SetText(m_iTargetTextIndex,		"/ " + iTargetValue.ToString());

									int	iRate	= 0;
									if(iTargetValue > 0)
									{
										if(iCurrentValue >= iTargetValue)
										{
											iRate		= 100;
										}
										else
										{
											// The cast truncates, so 2/3 gives 66, not 67.
											iRate		= (int)((float)iCurrentValue / (float)iTargetValue * 100.0f);
											if(iRate > 100)
											{
												iRate	= 100;
											}
										}
									}

									// Each color owns 101 consecutive frames, for 0 through 100
									// percent: VERMILION 0–100, RED 101–201, and so on.
									int	iAnimationFrame	= (int)m_Color * (100 + 1) + iRate;
									m_Obj.SetAnimationFrame(iAnimationFrame);
									m_Obj.PauseAnimation();
								}

								/// <summary>
								/// Clones the template on the layout part's layer under anchor
								/// m_iParentIndex and initializes it as a child of this gauge task.
								/// </summary>
								protected override void initialize()
								{
									m_Obj	= new MenuBaseTask.MenuPartTask();

									m_Obj.Copy(m_OriginalObj, m_ParentObj.GetGameObject().layer);
									m_Obj.SetParentGameObject(m_ParentObj.GetPartGameObject(m_iParentIndex), Vector3.zero);

									addTask(m_Obj);

									m_Obj.Initialize();
								}

								private MenuBaseTask.MenuPartTask	m_OriginalObj;
								private MenuBaseTask.MenuPartTask	m_ParentObj;

								private int							m_iParentIndex;
								private int							m_iCurrentTextIndex;
								private int							m_iTargetTextIndex;

								private EGaugeColor					m_Color;

								private MenuBaseTask.MenuPartTask	m_Obj;
							}

							private MenuBaseTask.MenuPartTask		m_GaugeTask;
							private List<Gauge>						m_GaugeList;
						}
						/// <summary>
						/// A single gauge and a single achievement, both at index 0.
						/// </summary>
						class CategoryAffectionTask : CategoryGaugeBaseTask
						{
							public CategoryAffectionTask(MenuBaseTask.MenuPartTask nullTask, MenuBaseTask.MenuPartTask achievement, MenuBaseTask.MenuPartTask gaugeTask) : base(nullTask, achievement, gaugeTask)
							{
							}

							public void SetData(int iCurrentValue, int iTargetValue)
							{
								const int	GAUGE_NO	= 0;

								setData(GAUGE_NO, iCurrentValue, iTargetValue);
							}

							/// <summary>
							/// The numbers are sub-part indices in the layout: anchor 4 for the
							/// gauge, texts 5 and 6 for current and target, and anchor 7 for the
							/// achievement.
							/// </summary>
							protected override void init()
							{
								const int	GAUGE_TEXT_COUNT		= 5;
								const int	GAUGE_TEXT_TARGET_COUNT	= 6;

								const int	PARENT_INDEX			= 4;

								addGauge(PARENT_INDEX, GAUGE_TEXT_COUNT, GAUGE_TEXT_TARGET_COUNT, EGaugeColor.VERMILION);

								const int	ACHIEVEMENT_INDEX		= 7;

								addAchievement(ACHIEVEMENT_INDEX);
							}
						}
						/// <summary>
						/// Four gauges, each paired by index with an achievement, in the order red,
						/// blue, green, yellow.
						/// </summary>
						class CategoryStardustTask : CategoryGaugeBaseTask
						{
							public CategoryStardustTask(MenuBaseTask.MenuPartTask nullTask, MenuBaseTask.MenuPartTask achievement, MenuBaseTask.MenuPartTask gaugeTask) : base(nullTask, achievement, gaugeTask)
							{
							}

							public void SetData(	int iCurrentValueRed, int iTargetValueRed,
													int iCurrentValueBlue, int iTargetValueBlue,
													int iCurrentValueGreen, int iTargetValueGreen,
													int iCurrentValueYellow, int iTargetValueYellow)
							{
								const int	GAUGE_NO_RED		= 0;
								const int	GAUGE_NO_BLUE		= 1;
								const int	GAUGE_NO_GREEN		= 2;
								const int	GAUGE_NO_YELLOW		= 3;

								setData(GAUGE_NO_RED,		iCurrentValueRed,		iTargetValueRed);
								setData(GAUGE_NO_BLUE,		iCurrentValueBlue,		iTargetValueBlue);
								setData(GAUGE_NO_GREEN,		iCurrentValueGreen,		iTargetValueGreen);
								setData(GAUGE_NO_YELLOW,	iCurrentValueYellow,	iTargetValueYellow);
							}

							/// <summary>
							/// Each gauge is followed by its achievement, so gauge i and
							/// achievement i share an index that matches the GAUGE_NO constants in
							/// SetData. Anchors run 9–12, current texts 13–16, target texts 17–20
							/// and achievements 21–24.
							/// </summary>
							protected override void init()
							{
								const int	GAUGE_TEXT_COUNT_RED			= 13;
								const int	GAUGE_TEXT_TARGET_COUNT_RED		= 17;

								const int	PARENT_INDEX_RED				= 9;

								addGauge(PARENT_INDEX_RED, GAUGE_TEXT_COUNT_RED, GAUGE_TEXT_TARGET_COUNT_RED, EGaugeColor.RED);

								const int	ACHIEVEMENT_INDEX_RED			= 21;

								addAchievement(ACHIEVEMENT_INDEX_RED);

								const int	GAUGE_TEXT_COUNT_BLUE			= 14;
								const int	GAUGE_TEXT_TARGET_COUNT_BLUE	= 18;

								const int	PARENT_INDEX_BLUE				= 10;

								addGauge(PARENT_INDEX_BLUE, GAUGE_TEXT_COUNT_BLUE, GAUGE_TEXT_TARGET_COUNT_BLUE, EGaugeColor.BLUE);

								const int	ACHIEVEMENT_INDEX_BLUE			= 22;

								addAchievement(ACHIEVEMENT_INDEX_BLUE);

								const int	GAUGE_TEXT_COUNT_GREEN			= 15;
								const int	GAUGE_TEXT_TARGET_COUNT_GREEN	= 19;

								const int	PARENT_INDEX_GREEN				= 11;

								addGauge(PARENT_INDEX_GREEN, GAUGE_TEXT_COUNT_GREEN, GAUGE_TEXT_TARGET_COUNT_GREEN, EGaugeColor.GREEN);

								const int	ACHIEVEMENT_INDEX_GREEN			= 23;

								addAchievement(ACHIEVEMENT_INDEX_GREEN);

								const int	GAUGE_TEXT_COUNT_YELLOW			= 16;
								const int	GAUGE_TEXT_TARGET_COUNT_YELLOW	= 20;

								const int	PARENT_INDEX_YELLOW				= 12;

								addGauge(PARENT_INDEX_YELLOW, GAUGE_TEXT_COUNT_YELLOW, GAUGE_TEXT_TARGET_COUNT_YELLOW, EGaugeColor.YELLOW);

								const int	ACHIEVEMENT_INDEX_YELLOW		= 24;

								addAchievement(ACHIEVEMENT_INDEX_YELLOW);
							}
						}
						/// <summary>
						/// A fixed five slots, each with an icon and an achievement, created in
						/// slot order so that index i refers to the same slot in both lists.
						/// </summary>
						class CategoryMemoryTask : CategoryBaseTask
						{
							private const int	c_m_iMaxValue	= 5;

							public CategoryMemoryTask(MenuBaseTask.MenuPartTask nullTask, MenuBaseTask.MenuPartTask achievement, MenuBaseTask.MenuPartTask originalIconTask) : base(nullTask, achievement)
							{
								m_OriginalIconTask	= originalIconTask;
							}

							/// <summary>
							/// Walks all five slots whatever the array length. Entries past the
							/// fifth are ignored, and slots past the array end or with quest_id 0
							/// are hidden with empty text. A shown slot gets its text from
							/// getDBMessage(12, quest_id). Its achievement is shown only when
							/// status is 2; otherwise the text gets color markup. Texts go to
							/// sub-parts 10–14. For example, two entries where the second has
							/// quest_id 0 show slot 0 only.
							/// </summary>
							public void SetData(App.MyPage.Network.Chara.KeyMemory[] aMemory)
							{
								MenuBaseTask.MenuPartTask	nullTask	= getNullTask();

								int							iTextIndex	= 10;

								int							iSetMemoryCount	= aMemory.Length;
								for(int i = 0; i < c_m_iMaxValue; ++i)
								{
									string		szMemory	= string.Empty;
									if(i < iSetMemoryCount && aMemory[i].quest_id != 0)
									{
										m_IconTaskList[i].SetActiveGameObject(true);

										szMemory	= getDBMessage(12, aMemory[i].quest_id);
										if(aMemory[i].status != 2)
										{
											szMemory	= "[FF0000]" + szMemory + "[-]";	
									
											const bool FLAG	= false;
											showAchievement(i, FLAG);
										}
										else
										{
											const bool FLAG	= true;
											showAchievement(i, FLAG);
										}
									}
									else
									{
										m_IconTaskList[i].SetActiveGameObject(false);

										const bool FLAG	= false;
										showAchievement(i, FLAG);
									}

									nullTask.SetText(iTextIndex + i, szMemory);
								}
							}

							/// <summary>
							/// Icons attach to anchors 5–9 and achievements to 15–19, in slot
							/// order.
							/// </summary>
							protected override void initialize()
							{
								m_IconTaskList	= new List<MenuBaseTask.MenuPartTask>();

								const int	PARENT_INDEX_ICON1	= 5;
								const int	PARENT_INDEX_ICON2	= 6;
								const int	PARENT_INDEX_ICON3	= 7;
								const int	PARENT_INDEX_ICON4	= 8;
								const int	PARENT_INDEX_ICON5	= 9;

								createIcon(PARENT_INDEX_ICON1);
								createIcon(PARENT_INDEX_ICON2);
								createIcon(PARENT_INDEX_ICON3);
								createIcon(PARENT_INDEX_ICON4);
								createIcon(PARENT_INDEX_ICON5);

								const int	ACHIEVEMENT_INDEX_ICON1	= 15;
								const int	ACHIEVEMENT_INDEX_ICON2	= 16;
								const int	ACHIEVEMENT_INDEX_ICON3	= 17;
								const int	ACHIEVEMENT_INDEX_ICON4	= 18;
								const int	ACHIEVEMENT_INDEX_ICON5	= 19;

								addAchievement(ACHIEVEMENT_INDEX_ICON1);
								addAchievement(ACHIEVEMENT_INDEX_ICON2);
								addAchievement(ACHIEVEMENT_INDEX_ICON3);
								addAchievement(ACHIEVEMENT_INDEX_ICON4);
								addAchievement(ACHIEVEMENT_INDEX_ICON5);
							}

							/// <summary>
							/// Same cloning steps as addAchievement: template onto the layout
							/// layer, attached at the anchor's origin, registered as a child task
							/// before Initialize.
							/// </summary>
							private void createIcon(int iPositionIndex)
							{
								MenuBaseTask.MenuPartTask	nullTask	= getNullTask();

								MenuBaseTask.MenuPartTask	icon		= new MenuBaseTask.MenuPartTask();

								icon.Copy(m_OriginalIconTask, nullTask.GetGameObject().layer);
								icon.SetParentGameObject(nullTask.GetPartGameObject(iPositionIndex), Vector3.zero);

								addTask(icon);

								icon.Initialize();

								m_IconTaskList.Add(icon);
							}

							private MenuBaseTask.MenuPartTask					m_OriginalIconTask;
							private List<MenuBaseTask.MenuPartTask>				m_IconTaskList;
						}
						/// <summary>
						/// A single achievement at index 0, attached to anchor 7.
						/// </summary>
						class CategoryCoinTask : CategoryBaseTask
						{
							public CategoryCoinTask(MenuBaseTask.MenuPartTask nullTask, MenuBaseTask.MenuPartTask achievement) : base(nullTask, achievement)
							{
							}

							/// <summary>
							/// Both amounts are followed by common message 13. When the held amount
							/// is below the needed amount, it gets color markup and the achievement
							/// hides. For example, need 500 and hold 300 gives colored "300…" and a
							/// hidden marker, and hold 500 shows it.
							/// </summary>
							public void SetData(int iNeedCoin, int iPossessionCoin)
							{
								const int	TEXT_INDEX_NEED_COIN	= 5;
								const int	TEXT_INDEX_COIN			= 6;

								MenuBaseTask.MenuPartTask	nullTask	= getNullTask();

								string	szCoin;

								string	szCoinMessage	= App.Control.GetCommonMessage(13);

								szCoin	= iNeedCoin.ToString() + szCoinMessage;

								nullTask.SetText(TEXT_INDEX_NEED_COIN, szCoin);

								szCoin	= iPossessionCoin.ToString() + szCoinMessage;

								if(iPossessionCoin < iNeedCoin)
								{
									szCoin	= "[FF0000]" + szCoin + "[-]";	
									
									const int	iIndex	= 0;
									const bool	bFlag	= false;
									showAchievement(iIndex, bFlag);
								}
								else
								{
									const int	iIndex	= 0;
									const bool	bFlag	= true;
									showAchievement(iIndex, bFlag);
								}

								nullTask.SetText(TEXT_INDEX_COIN, szCoin);
							}

							protected override void initialize()
							{
								const int	ACHIEVEMENT_INDEX	= 7;

								addAchievement(ACHIEVEMENT_INDEX);
							}
						}
					}

					/// <summary>
					/// Sends the unique id and the evolved character id to the base request. It
					/// keeps the pre-evolution character id so that the success callback receives
					/// it along with the response.
					/// </summary>
					class Communication : App.MyPage.Network.Chara.ReqEvolutionExec
					{
						public Communication(int iUniqueId, int iCharaId, int iEvolutionCharaId, Action<int, App.MyPage.Network.Chara.SEvolutionExec> callback) : base(iUniqueId, iEvolutionCharaId)
						{
							m_iCharaId		= iCharaId;

							m_Callback		= callback;
						}

						protected override void successFunc()
						{
							m_Callback(m_iCharaId, GetResponseData<App.MyPage.Network.Chara.SEvolutionExec>());
						}

						private int																		m_iCharaId;
						private Action<int, App.MyPage.Network.Chara.SEvolutionExec>					m_Callback;
					}

					/// <summary>
					/// Steps run IDLE, then START (startUp), CUTIN000, CUTIN001, CUTIN002, COMPLETE
					/// and GET_CHARA. replaceStart sets IDLE again and replaceEnd sets END. A touch
					/// on the skip part jumps straight to GET_CHARA from any step but COMPLETE.
					/// </summary>
					class EffectTask : MenuBaseTask
					{
						/// <summary>
						/// The bit tested in a layout sub-part's user flags to detect an animation
						/// cue.
						/// </summary>
						private const int	c_m_iUserFlag	= 0x00010000;


						/// <summary>
						/// The new character id comes from meet.pic_id when type is 1 and from
						/// reinforce.pic_id for any other type.
						/// </summary>
						public EffectTask(int iOldCharaId, App.MyPage.Network.GetChara charaData, Action endCallback)
						{
							m_iOldCharaId		= iOldCharaId;

							m_CharaData			= charaData;
							if(m_CharaData.type == 1)
							{
								m_iNewCharaId	= m_CharaData.meet.pic_id;
							}
							else
							{
								m_iNewCharaId	= m_CharaData.reinforce.pic_id;
							}

							m_EndCallback		= endCallback;
						}

						/// <summary>
						/// Releases the old character's data, the new character's three loads and
						/// this task's own animation data (category plus index 20), and removes the
						/// child tasks.
						/// </summary>
						public void CleanUp(Action<ResourceDefine.ECategory, int> releaseFunction)
						{
							releaseFunction(m_OldCharaTask.GetLoadDataCategory(), m_OldCharaTask.GetId());

							removeTask(m_OldCharaTask);

							m_NewCharaTask.Release(releaseFunction);

							removeTask(m_NewCharaTask);

							releaseFunction(getLoadDataCategory(), getLoadDataIndex());
						}

						public override bool IsEnd()
						{
							return m_Step == EStep.END;
						}

						/// <summary>
						/// Content tasks 0–2 are PartTask instances (see createContentTask), held
						/// paused until startUp. The old character sits on sub-part 0. The new
						/// character's three copies sit on sub-parts 23, 28 and 32, the same parts
						/// whose user flags later drive the step changes.
						/// </summary>
						protected override void initialize()
						{
							m_BgTask		= (PartTask)getContentTask(0);
							m_NullTask		= (PartTask)getContentTask(1);
							m_FrontTask		= (PartTask)getContentTask(2);

							m_BgTask.SetAnimationLoop(false);
							m_BgTask.PauseAnimation();

							m_NullTask.SetAnimationLoop(false);
							m_NullTask.PauseAnimation();

							m_FrontTask.SetAnimationLoop(false);
							m_FrontTask.PauseAnimation();

							const int	TEXT_TOUCH_TO_SKIP	= 29;
							m_FrontTask.SetText(TEXT_TOUCH_TO_SKIP, getMessage(84));

							m_OldCharaTask	= new CharaTask(m_iOldCharaId);
							m_OldCharaTask.SetParentGameObject(m_NullTask.GetPartGameObject(0), Vector3.zero);

							addTask(m_OldCharaTask);

							m_NewCharaTask	= addTask(new NewCharaTask(m_iNewCharaId, m_NullTask.GetPartGameObject(23), m_NullTask.GetPartGameObject(28), m_NullTask.GetPartGameObject(32)));

							App.MyPage.Control.StopBGM(1.0f);

							m_Step	= EStep.IDLE;
						}

						/// <summary>
						/// The sound effect plays on a dedicated child GameObject, so destroying
						/// that object later ends it. The jingle key is kept for deleteJingle on
						/// skip.
						/// </summary>
						protected override void startUp()
						{
							m_BgTask.PlayAnimation();
							m_NullTask.PlayAnimation();
							m_FrontTask.PlayAnimation();

							m_SeGameObject	= new GameObject();
							m_SeGameObject.transform.parent	= getGameObject().transform;

							{
								const int	SE_ID	= 110;
								const float	VOLUME	= 1.0f;
								playSE(SE_ID, m_SeGameObject, VOLUME);
							}

							{
								const int	JINGLE_ID	= 5;
								m_iJingleKey			= playJingle(JINGLE_ID, null);
							}

							m_Step	= EStep.START;
						}

						/// <summary>
						/// While the step is GET_CHARA this branch runs on each late update until
						/// the replace task's start callback sets IDLE. Every other step goes
						/// through effect.
						/// </summary>
						protected override void lateExec()
						{
							switch(m_Step)
							{
							case EStep.GET_CHARA:
								{
									App.MyPage.Network.GetChara[]	aCharaData	= new App.MyPage.Network.GetChara[1];
									aCharaData[0]	= m_CharaData;

									getTemporaryData().SetAcquisitionChara(aCharaData);

									// Only type 2 with a positive add_garo lowers the cached coin
									// count and refreshes the coin display.
									if(m_CharaData.type == 2 && m_CharaData.reinforce.add_garo > 0)
									{
										MenuBaseObj.getTemporaryData().Coin		-= m_CharaData.reinforce.add_garo;

										App.MyPage.Control.UpdateCoin();
									}

									ReplaceTask	replaceTask	= new ReplaceTask(replaceStart, replaceEnd);

									App.MyPage.Control.StartUpGetChara(replaceTask);
								}
								break;
							default:
								effect();
								break;
							}
						}

						protected override int getLoadDataIndex()
						{
							return 20;
						}

						/// <summary>
						/// Indices 0–2 become PartTask so that initialize can cast them and read
						/// user flags. Other indices use the base content task.
						/// </summary>
						protected override ContentTask createContentTask(int iAnimationIndex)
						{
							switch(iAnimationIndex)
							{
							case 0:
							case 1:
							case 2:
								return new PartTask();
							default:
								return base.createContentTask(iAnimationIndex);
							}
						}

						/// <summary>
						/// Reports ready before the character tasks exist. After that, the result
						/// is true as soon as any of the old character, BGM playback or the new
						/// character reports true.
						/// </summary>
						protected override bool isReady()
						{
							bool	bIsReady	= false;

							if(m_OldCharaTask == null || m_NewCharaTask == null)
							{
								return true;
							}

							bIsReady	|= m_OldCharaTask.IsReady();
							bIsReady	|= App.MyPage.Control.IsPlayBGM();
							bIsReady	|= m_NewCharaTask.IsReady();

							return bIsReady;
						}

						/// <summary>
						/// Outside COMPLETE, touching part 30 skips ahead. It plays sound 101,
						/// destroys the effect's sound object and deletes the jingle before the
						/// step switch runs. In COMPLETE the touch is ignored and the step waits
						/// for the background animation to end.
						/// </summary>
						private void effect()
						{
							if(m_Step != EStep.COMPLETE)
							{
								const int		TOUCH_BUTTON_INDEX  = 30;
								
								if(m_FrontTask.IsTouchPart(TOUCH_BUTTON_INDEX))
								{
									m_Step	= EStep.GET_CHARA;

									const int	SE_ID		= 101;
									const float	VOLUME		= 1.0f;
									playSE(SE_ID, null, VOLUME);

									GameObject.Destroy(m_SeGameObject);
									m_SeGameObject		= null;

									deleteJingle(m_iJingleKey);
								}
							}

							switch(m_Step)
							{
							//進化演出.
							case EStep.START:
								// Each cue is the flag bit on a specific sub-part: 23, 28, 32 and
								// then 0. These match the anchors of the new character's copies
								// and the old character's position.
								if((m_NullTask.GetUserFlag(23) & c_m_iUserFlag) > 0)
								{
									m_OldCharaTask.SetActiveGameObject(false);

									m_NewCharaTask.CutIn000Active();

									m_Step	= EStep.CUTIN000;
								}
								break;
							case EStep.CUTIN000:
								if((m_NullTask.GetUserFlag(28) & c_m_iUserFlag) > 0)
								{
									m_NewCharaTask.CutIn001Active();

									m_Step	= EStep.CUTIN001;
								}
								break;
							case EStep.CUTIN001:
								if((m_NullTask.GetUserFlag(32) & c_m_iUserFlag) > 0)
								{
									m_NewCharaTask.CutIn002Active();

									m_Step	= EStep.CUTIN002;
								}
								break;
							case EStep.CUTIN002:
								if((m_NullTask.GetUserFlag(0) & c_m_iUserFlag) > 0)
								{
									// Moves the main new character onto sub-part 0, where the old
									// character stood, and plays its animation 0.
									m_NewCharaTask.CompleteActive(m_NullTask.GetPartGameObject(0));

									m_Step	= EStep.COMPLETE;
								}
								break;
							case EStep.COMPLETE:
								if(!m_BgTask.IsPlaying())
								{
									GameObject.Destroy(m_SeGameObject);
									m_SeGameObject		= null;

									m_Step	= EStep.GET_CHARA;
								}
								break;
							default:
								break;
							}
						}

						/// <summary>
						/// Hides the effect and resets the step to IDLE so that lateExec stops
						/// re-entering GET_CHARA, then shows the status display.
						/// </summary>
						private void replaceStart()
						{
							getGameObject().SetActive(false);

							m_Step	= EStep.IDLE;

							App.MyPage.Control.ShowStatus(true);
						}

						/// <summary>
						/// Hides the status display, notifies the owner, restarts BGM, and sets END
						/// so that IsEnd returns true.
						/// </summary>
						private void replaceEnd()
						{
							App.MyPage.Control.ShowStatus(false);

							m_EndCallback();

							App.MyPage.Control.PlayBGM();

							m_Step	= EStep.END;
						}

						enum EStep
						{
							IDLE																	,
							START																	,
							CUTIN000																,
							CUTIN001																,
							CUTIN002																,
							COMPLETE																,
							GET_CHARA																,
							END																		,
						}

						class PartTask : MenuBaseTask.MenuPartTask
						{
							public PartTask()
							{
							}

							/// <summary>
							/// Exposes the protected user flags so that effect can poll cue bits.
							/// </summary>
							public int GetUserFlag(int iIndex)
							{
								return getUserFlag(iIndex);
							}

							protected override void initialize()
							{
								base.initialize();

								setUpdateFrame(true);
							}
						};

						/// <summary>
						/// The old character is paused in place, and setLayer copies the parent's
						/// layer. This needs the parent attached first, which initialize does right
						/// after construction.
						/// </summary>
						class CharaTask : MenuBaseObj.CharaBaseTask
						{
							public CharaTask(int iId) : base(iId)
							{
							}

							protected override void initialize()
							{
								base.initialize();
								pause();
							}

							protected override void setLayer()
							{
								GameObject	gameObject	= getGameObject();
								gameObject.layer	= gameObject.transform.parent.gameObject.layer;
							}

							protected override ResourceDefine.ECategory getLoadDataCategory()
							{
								return ResourceDefine.ECategory.CHARA_B;
							}
						};

						/// <summary>
						/// Holds three copies of the new character: the main one (CHARA_B) starting
						/// under the first cut-in anchor, and two cut-in copies under the others.
						/// Each starts hidden and is shown by the matching CutIn call.
						/// </summary>
						class NewCharaTask : Task
						{
							public NewCharaTask(int iId, GameObject parentGameObjectCutin000, GameObject parentGameObjectCutin001, GameObject parentGameObjectCutin002)
							{
								m_iId				= iId;

								m_ParentGameObjectCutin000	= parentGameObjectCutin000;
								m_ParentGameObjectCutin001	= parentGameObjectCutin001;
								m_ParentGameObjectCutin002	= parentGameObjectCutin002;
							}

							/// <summary>
							/// Shows the main copy with animation 1.
							/// </summary>
							public void CutIn000Active()
							{
								const int	CHARA_ANIMATION_CUTIN	= 1;

								m_CharaTask.SetActiveGameObject(true);

								m_CharaTask.ReplaceAnimation(CHARA_ANIMATION_CUTIN);
							}

							/// <summary>
							/// Shows the first cut-in copy with animation 1.
							/// </summary>
							public void CutIn001Active()
							{
								const int	CHARA_ANIMATION_DEFAULT	= 1;

								m_CutInCharaTask000.SetActiveGameObject(true);

								m_CutInCharaTask000.ReplaceAnimation(CHARA_ANIMATION_DEFAULT);
							}

							/// <summary>
							/// Shows the second cut-in copy with animation 2.
							/// </summary>
							public void CutIn002Active()
							{
								const int	CHARA_ANIMATION_DEFAULT	= 2;

								m_CutInCharaTask001.SetActiveGameObject(true);

								m_CutInCharaTask001.ReplaceAnimation(CHARA_ANIMATION_DEFAULT);
							}

							/// <summary>
							/// Hides both cut-in copies and moves the main copy to the given parent
							/// with animation 0.
							/// </summary>
							public void CompleteActive(GameObject parentGameObject)
							{
								const int	CHARA_ANIMATION_DEFAULT	= 0;

								m_CutInCharaTask000.SetActiveGameObject(false);
								m_CutInCharaTask001.SetActiveGameObject(false);

								m_CharaTask.ReplaceAnimation(CHARA_ANIMATION_DEFAULT);
								
								m_CharaTask.SetParentGameObject(parentGameObject, Vector3.zero);
							}

							/// <summary>
							/// Releases each copy by its own category and id, so the main copy's
							/// CHARA_B data and the cut-in copies' default-category data are
							/// released separately.
							/// </summary>
							public void Release(Action<ResourceDefine.ECategory, int> releaseFunction)
							{
								releaseFunction(m_CharaTask.GetLoadDataCategory(), m_CharaTask.GetId());
								releaseFunction(m_CutInCharaTask000.GetLoadDataCategory(), m_CutInCharaTask000.GetId());
								releaseFunction(m_CutInCharaTask001.GetLoadDataCategory(), m_CutInCharaTask001.GetId());
							}

							/// <summary>
							/// Checks the copies in order and returns at the first one that reports
							/// ready.
							/// </summary>
							public bool IsReady()
							{
								bool	bIsReady	= false;

								bIsReady	|= m_CharaTask.IsReady();
								if(bIsReady)
								{
									return bIsReady;
								}

								bIsReady	|= m_CutInCharaTask000.IsReady();
								if(bIsReady)
								{
									return bIsReady;
								}

								bIsReady	|= m_CutInCharaTask001.IsReady();
								if(bIsReady)
								{
									return bIsReady;
								}

								return bIsReady;
							}

							/// <summary>
							/// Each copy is attached to its anchor before addTask, so its setLayer
							/// can read the parent's layer.
							/// </summary>
							protected override void initialize()
							{							
								m_CharaTask	= new CharaTask(m_iId);
								m_CharaTask.SetParentGameObject(m_ParentGameObjectCutin000, Vector3.zero);

								addTask(m_CharaTask);

								m_CutInCharaTask000	= new CutInCharaTask(m_iId);
								m_CutInCharaTask000.SetParentGameObject(m_ParentGameObjectCutin001, Vector3.zero);

								addTask(m_CutInCharaTask000);

								m_CutInCharaTask001	= new CutInCharaTask(m_iId);
								m_CutInCharaTask001.SetParentGameObject(m_ParentGameObjectCutin002, Vector3.zero);

								addTask(m_CutInCharaTask001);
							}

							/// <summary>
							/// Non-looping and hidden after initialization until one of the
							/// NewCharaTask activation calls shows it.
							/// </summary>
							class CutInCharaTask : MenuBaseObj.CharaBaseTask
							{
								public CutInCharaTask(int iId) : base(iId)
								{
								}

                                public void ReplaceAnimation(int iIndex)
                                {
                                    replaceAnimation(iIndex);
                                }

								protected override void initialize()
								{
                                    base.initialize();

                                    setLoop(false);
									SetActiveGameObject(false);
								}

								protected override void setLayer()
								{
									GameObject	gameObject	= getGameObject();
									gameObject.layer	= gameObject.transform.parent.gameObject.layer;
								}
							};

							/// <summary>
							/// Same behavior as a cut-in copy but loads from CHARA_B.
							/// </summary>
							class CharaTask : CutInCharaTask
							{
								public CharaTask(int iId) : base(iId)
								{
								}

								protected override ResourceDefine.ECategory getLoadDataCategory()
								{
									return ResourceDefine.ECategory.CHARA_B;
								}
							};

							private int					m_iId;

							private CharaTask			m_CharaTask;

							private CutInCharaTask		m_CutInCharaTask000;
							private CutInCharaTask		m_CutInCharaTask001;

							private GameObject			m_ParentGameObjectCutin000;
							private GameObject			m_ParentGameObjectCutin001;
							private GameObject			m_ParentGameObjectCutin002;
						}

						/// <summary>
						/// Fades the top layer from alpha 0 to 1 in white at speed 0.2, and the
						/// first wipe counts as playing while the fade runs. The replace start and
						/// end hooks call the callbacks given at construction.
						/// </summary>
						class ReplaceTask : MenuReplaceTask
						{
							public ReplaceTask(Action replaceStartCallback, Action replaceEndCallback)
							{
								m_ReplaceStartCallback	= replaceStartCallback;
								m_ReplaceEndCallback	= replaceEndCallback;
							}

							protected override void wipeOutFirst()
							{
								int				LAYER		= SpriteStudio.Define.TopLayer;
								const float		START_ALPHA	= 0.0f;
								const float		END_ALPHA	= 1.0f;
								const bool		BLACK		= false;
								App.Control.SetFadeData(LAYER, START_ALPHA, END_ALPHA, BLACK);

								Color			COLOR		= Color.white;
								const float		SPEED		= 0.2f;
								App.Control.FadeOut(COLOR, SPEED);
							}

							protected override bool isPlayingWipeFirst()
							{
								return App.Control.IsFade();
							}

							protected override void wipeInFirst()
							{
								Color			COLOR		= Color.white;
								const float		SPEED		= 0.2f;
								App.Control.FadeIn(COLOR, SPEED);
							}

							protected override void replaceStart()
							{
								m_ReplaceStartCallback();
							}

							protected override void replaceEnd()
							{
								m_ReplaceEndCallback();
							}

							private Action	m_ReplaceStartCallback;
							private Action	m_ReplaceEndCallback;
						}

						private int								m_iOldCharaId;
						private int								m_iNewCharaId;
						private App.MyPage.Network.GetChara		m_CharaData;

						private PartTask						m_BgTask;
						private PartTask						m_NullTask;
						private PartTask						m_FrontTask;

						private CharaTask						m_OldCharaTask;
						private NewCharaTask					m_NewCharaTask;

						private GameObject						m_SeGameObject;
						private int								m_iJingleKey;

						private EStep							m_Step;
						private Action							m_EndCallback;
					};
				}

				// 進化 - 進化条件取得 - 通信.
				class CommunicationEvolution : App.MyPage.Network.Chara.ReqGetEvolutionInfo
				{
					/// <summary>
					/// On success the callback receives the evolution-info response for this unique
					/// id.
					/// </summary>
					public CommunicationEvolution(int iUniqueId, Action<App.MyPage.Network.Chara.CharaEvolutionInfo> callback) : base(iUniqueId)
					{
						m_Callback = callback;
					}

					protected override void successFunc()
					{
						m_Callback(GetResponseData<App.MyPage.Network.Chara.CharaEvolutionInfo>());
					}

					private Action<App.MyPage.Network.Chara.CharaEvolutionInfo>		m_Callback;
				}
			}

			partial class Expulsion : MenuCharaBase
			{
				public Expulsion()
				{
				}

				/// <summary>
				/// Each member forwards to m_FrameTask, so it must be assigned before any of them
				/// is called.
				/// </summary>
				public void Reset()
				{
					m_FrameTask.Reset();
				}

				public override void FrameIn()
				{
					m_FrameTask.FrameIn();
				}

				public override void FrameOut()
				{
					m_FrameTask.FrameOut();
				}

				public override bool IsFrameIn()
				{
					return m_FrameTask.IsFrameIn();
				}

				public override bool IsFrameOut()
				{
					return m_FrameTask.IsFrameOut();
				}

				private Expulsion.FrameTask		m_FrameTask;
			}
		}
	}
}
