/*
 * Keeps the persistent menu frame on screen: a row of category icons for switching menus, a status
 * panel with level, AP, BP, coin and magic stone counts plus purchase buttons, a detail popup, and
 * a scrolling notice ticker. MenuFrame forwards each public call to one FrameTask, whose exec is a
 * step machine: ACTIVE polls icon and status taps, DETAIL waits for the popup to close, FRAME_IN
 * waits for both frame animations, and TASK_WAIT waits for a purchase task. createContentTask
 * builds the sub-tasks and keeps references to them, and initialize later reparents them under
 * parts of the frame. Purchases go through purchase(), which disables buttons until the created
 * task ends. The experience purchase runs a product list, a confirmation, a network request and an
 * animated exp gauge.
 */
using App.MyPage.Network;
using App.MyPage.Network.User;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace App
{
	namespace MyPage
	{
		public partial class MenuFrame : MenuBaseObj
		{
			/// <summary>
			/// The one task that every public method forwards to. It is assigned only in
			/// initialize, so a forwarding call made before initialize dereferences null.
			/// </summary>
			private FrameTask m_Frame;
			/// <summary>
			/// True once a tapped category icon has moved the step to CHANGE. It stays true until
			/// Reset puts the step back to ACTIVE.
			/// </summary>
			public bool IsChange()
			{
				return m_Frame.IsChange();
			}
			public void Reset()
			{
				m_Frame.Reset();
			}
			public EMenu GetCurrentMenu()
			{
				return m_Frame.GetCurrentMenu();
			}
			public void SetCurrentMenu(EMenu currentMenu)
			{
				m_Frame.SetCurrentMenu(currentMenu);
			}
			/// <summary>
			/// The menu chosen by the last icon tap. It is only updated in the ACTIVE step, so it
			/// is meaningful while IsChange is true.
			/// </summary>
			public EMenu GetNextMenu()
			{
				return m_Frame.GetNextMenu();
			}
			public void PauseAnimation()
			{
				m_Frame.PauseAnimation();
			}
			public void ShowCategoryIcon(bool bFlag)
			{
				m_Frame.ShowCategoryIcon(bFlag);
			}
			public bool IsShowCategoryIcon()
			{
				return m_Frame.IsShowCategoryIcon();
			}
			public void ShowStatus(bool bFlag)
			{
				m_Frame.ShowStatus(bFlag);
			}
			public bool IsShowStatus()
			{
				return m_Frame.IsShowStatus();
			}
			public void FrameInStatus()
			{
				m_Frame.FrameInStatus();
			}
			public void FrameInCategory()
			{
				m_Frame.FrameInCategory();
			}
			public void FrameOutCategory()
			{
				m_Frame.FrameOutCategory();
			}
			public void UpdateMagicStone()
			{
				m_Frame.UpdateMagicStone();
			}
			public void UpdateCoin()
			{
				m_Frame.UpdateCoin();
			}
			public void UpdateAp()
			{
				m_Frame.UpdateAp();
			}
			public void UpdateBp()
			{
				m_Frame.UpdateBp();
			}
			/// <summary>
			/// Writes the values straight to the status labels. The temporary data is not changed.
			/// </summary>
			public void SetUserData(int iLv, int iAp, int iMaxAp, int iBp, int iMaxBp)
			{
				m_Frame.SetUserData(iLv, iAp, iMaxAp, iBp, iMaxBp);
			}
			public void SetExpGauge(int iRate)
			{
				m_Frame.SetExpGauge(iRate);
			}
			public void UserLvUp(int iLv, int iMaxAp, int iBp, int iMaxBp, bool bJingle)
			{
				m_Frame.UserLvUp(iLv, iMaxAp, iBp, iMaxBp, bJingle);
			}
			public void PlayLoopAnimation()
			{
				m_Frame.PlayLoopAnimation();
			}
			public void ForceUpdate()
			{
				m_Frame.ForceUpdate();
			}
			public void EnableTutorialButton()
			{
				m_Frame.EnableTutorialButton();
			}
			/// <summary>
			/// Returns the created purchase task, so a caller can poll it for completion as the
			/// frame does in TASK_WAIT.
			/// </summary>
			public Task OpenExpPurchase()
			{
				return m_Frame.OpenExpPurchase();
			}
			public Task OpenCoinPurchase()
			{
				return m_Frame.OpenCoinPurchase();
			}
			public Task OpenMagicStonePurchase()
			{
				return m_Frame.OpenMagicStonePurchase();
			}
			public void ForceFrameOut()
			{
				m_Frame.ForceFrameOut();
			}
			public void CloseChallengeBattle()
			{
				m_Frame.CloseChallengeBattle();
			}
			public override void FrameIn()
			{
				m_Frame.FrameIn();
			}
			public override void FrameOut()
			{
				m_Frame.FrameOut();
			}
			public override bool IsFrameOut()
			{
				return m_Frame.IsFrameOut();
			}
			// MenuBaseObj から継承された関数.
			protected override string getObjName()
			{
				return "MenuFrame";
			}
			// MenuBaseObj から継承された関数.
			protected override void initialize()
			{
				// タスクアニメーション作成.
				m_Frame = addMenuTask(new FrameTask());
			}
			private class FrameTask : MenuBaseObj.MenuTask
			{
				/// <summary>
				/// Current step of the frame state machine. CHANGE is never assigned directly here;
				/// it arrives through CategoryIconTask.GetStep, and every icon is built with
				/// CHANGE.
				/// </summary>
				private EStep m_Step;
				/// <summary>
				/// Filled by createContentTask, one entry per category icon content, in the order
				/// the contents are created.
				/// </summary>
				private List<CategoryIconTask> m_CategoryIconList = new List<CategoryIconTask>();
				private EMenu m_CurrentMenu;
				private EMenu m_NextMenu;
				private StatusTask m_Status;
				private DetailStatusTask m_Detail;
				/// <summary>
				/// Stays null in tutorial mode, because the status button is then a
				/// TutorialPurchaseButtonTask. exec checks for null before using it.
				/// </summary>
				private MenuObj.MenuBaseTask.CommonButtonTask m_StatusButtonTask;
				/// <summary>
				/// The purchase task started last by purchase(). The TASK_WAIT step polls it.
				/// </summary>
				private Task m_Task;
				/// <summary>
				/// Mirrors the last ShowCategoryIcon or ShowStatus argument and starts true from
				/// initialize.
				/// </summary>
				private bool m_bShowCategory;
				private bool m_bShowStatus;
				public bool IsChange()
				{
					return (m_Step == EStep.CHANGE);
				}
				/// <summary>
				/// Disables the icon of the menu already shown so it cannot be chosen again, and
				/// resets all others to their untapped state. Setting ACTIVE afterwards ends the
				/// CHANGE step, so IsChange turns false.
				/// </summary>
				public void Reset()
				{
					for (int i = 0; i < m_CategoryIconList.Count; i++)
					{
						CategoryIconTask iconTask = m_CategoryIconList[i];
						if (iconTask.GetMenu() == m_CurrentMenu)
						{
							iconTask.Disable();
						}
						else
						{
							iconTask.Reset();
						}
					}
					m_Step = EStep.ACTIVE;
				}
				public EMenu GetCurrentMenu()
				{
					return m_CurrentMenu;
				}
				/// <summary>
				/// Unlike Reset, the other icons are enabled rather than reset, so any pending tap
				/// state on them is left as it was.
				/// </summary>
				public void SetCurrentMenu(EMenu currentMenu)
				{
					m_CurrentMenu = currentMenu;
					for (int i = 0; i < m_CategoryIconList.Count; i++)
					{
						CategoryIconTask iconTask = m_CategoryIconList[i];
						if (iconTask.GetMenu() == m_CurrentMenu)
						{
							iconTask.Disable();
						}
						else
						{
							iconTask.Enable();
						}
					}
				}
				public EMenu GetNextMenu()
				{
					return m_NextMenu;
				}
				/// <summary>
				/// Only the CATEGORY content is paused; the status frame animation keeps running.
				/// </summary>
				public void PauseAnimation()
				{
					getContentTask((int)eContent.CATEGORY).PauseAnimation();
				}
				/// <summary>
				/// Toggles the game object of each icon individually; the CATEGORY content itself
				/// is left active.
				/// </summary>
				public void ShowCategoryIcon(bool bFlag)
				{
					for (int i = 0; i < m_CategoryIconList.Count; i++)
					{
						CategoryIconTask iconTask = m_CategoryIconList[i];
						iconTask.SetActiveGameObject(bFlag);
					}
					m_bShowCategory = bFlag;
				}
				public bool IsShowCategoryIcon()
				{
					return m_bShowCategory;
				}
				/// <summary>
				/// Besides hiding the status frame, the status task is put to sleep or woken, so
				/// its lateExec button polling follows visibility.
				/// </summary>
				public void ShowStatus(bool bFlag)
				{
					getContentTask((int)eContent.CATEGORY_STATUS_FRAME).SetActiveGameObject(bFlag);
					m_bShowStatus = bFlag;
					if (bFlag)
					{
						m_Status.WakeUp();
					}
					else
					{
						m_Status.Sleep();
					}
				}
				public bool IsShowStatus()
				{
					return m_bShowStatus;
				}
				/// <summary>
				/// Only the status frame animates here. The FRAME_IN step in exec still waits on
				/// CATEGORY as well, so a playing category animation also delays the return to
				/// ACTIVE.
				/// </summary>
				public void FrameInStatus()
				{
					getContentTask((int)eContent.CATEGORY_STATUS_FRAME).PlayAnimation((int)MenuObj.MenuBaseTask.MenuPartTask.EType.FRAME_IN);
					m_Step = EStep.FRAME_IN;
				}
				public void FrameInCategory()
				{
					getContentTask((int)eContent.CATEGORY).PlayAnimation((int)MenuObj.MenuBaseTask.MenuPartTask.EType.FRAME_IN);
					m_Step = EStep.FRAME_IN;
				}
				/// <summary>
				/// The step becomes ACTIVE at once, without waiting for the frame-out animation, so
				/// icon taps are polled during it.
				/// </summary>
				public void FrameOutCategory()
				{
					getContentTask((int)eContent.CATEGORY).PlayAnimation((int)MenuObj.MenuBaseTask.MenuPartTask.EType.FRAME_OUT);
					m_Step = EStep.ACTIVE;
				}
				public void UpdateMagicStone()
				{
					m_Status.UpdateMagicStone();
				}
				public void UpdateCoin()
				{
					m_Status.UpdateCoin();
				}
				public void UpdateAp()
				{
					m_Status.UpdateAp();
				}
				public void UpdateBp()
				{
					m_Status.UpdateBp();
				}
				public void SetUserData(int iLv, int iAp, int iMaxAp, int iBp, int iMaxBp)
				{
					m_Status.SetUserData(iLv, iAp, iMaxAp, iBp, iMaxBp);
				}
				public void SetExpGauge(int iRate)
				{
					m_Status.SetExpGauge(iRate);
				}
				public void UserLvUp(int iLv, int iMaxAp, int iBp, int iMaxBp, bool bJingle)
				{
					m_Status.UserLvUp(iLv, iMaxAp, iBp, iMaxBp, bJingle);
				}
				/// <summary>
				/// Switches both parts to their CONTINUE animation and enables the status task,
				/// which sets its m_bEnable so purchase buttons start responding in lateExec.
				/// </summary>
				public void PlayLoopAnimation()
				{
					getContentTask((int)eContent.CATEGORY).PlayAnimation((int)MenuObj.MenuBaseTask.MenuPartTask.EType.CONTINUE);
					getContentTask((int)eContent.CATEGORY_STATUS_FRAME).PlayAnimation((int)MenuObj.MenuBaseTask.MenuPartTask.EType.CONTINUE);
					m_Status.Enable();
				}
				public void ForceUpdate()
				{
					getContentTask((int)eContent.CATEGORY).ForceUpdate();
					getContentTask((int)eContent.CATEGORY_STATUS_FRAME).ForceUpdate();
				}
				/// <summary>
				/// Enables only the first icon whose menu is QUEST; the other icons keep their
				/// current state.
				/// </summary>
				public void EnableTutorialButton()
				{
					for (int i = 0; i < m_CategoryIconList.Count; i++)
					{
						CategoryIconTask iconTask = m_CategoryIconList[i];
						if (iconTask.GetMenu() == EMenu.QUEST)
						{
							iconTask.Enable();
							break;
						}
					}
				}
				public Task OpenExpPurchase()
				{
					return purchase(EPurchaseButton.EXP);
				}
				public Task OpenCoinPurchase()
				{
					return purchase(EPurchaseButton.COIN);
				}
				public Task OpenMagicStonePurchase()
				{
					return purchase(EPurchaseButton.STONE);
				}
				/// <summary>
				/// Each part plays FRAME_OUT, then jumps to the last frame and is force-updated.
				/// The frame therefore looks fully out in the same frame, with no animation to wait
				/// for.
				/// </summary>
				public void ForceFrameOut()
				{
					var task = getContentTask((int)eContent.CATEGORY);
					task.PlayAnimation((int)MenuObj.MenuBaseTask.MenuPartTask.EType.FRAME_OUT);
					task.SetAnimationFrame(task.GetAnimationEndFrame());
					task.ForceUpdate();
					task = getContentTask((int)eContent.CATEGORY_STATUS_FRAME);
					task.PlayAnimation((int)MenuObj.MenuBaseTask.MenuPartTask.EType.FRAME_OUT);
					task.SetAnimationFrame(task.GetAnimationEndFrame());
					task.ForceUpdate();
					m_Step = EStep.ACTIVE;
				}
				public void CloseChallengeBattle()
				{
					getContentTask((int)eContent.CATEGORY_CHALLENGE_BATTLE).SetActiveGameObject(false);
				}
				/// <summary>
				/// Both IsFrameIn and IsFrameOut report whether the CATEGORY animation is still
				/// playing, whichever animation that is.
				/// </summary>
				public override bool IsFrameIn()
				{
					return getContentTask((int)eContent.CATEGORY).IsPlaying();
				}
				public override bool IsFrameOut()
				{
					return getContentTask((int)eContent.CATEGORY).IsPlaying();
				}
				/// <summary>
				/// Relies on createContentTask having already run for the status content, because
				/// m_Status is dereferenced here. Each setParentGameObject call attaches a content
				/// task to a named part of another content task.
				/// </summary>
				protected override void initialize()
				{
					MenuObj.MenuBaseTask.MenuPartTask category = getContentTask((int)eContent.CATEGORY);
					setParentGameObject(category, (int)eContent.CATEGORY_HOME_ICON, (int)ECategoryPart.HOME);
					setParentGameObject(category, (int)eContent.CATEGORY_QUEST_ICON, (int)ECategoryPart.QUEST);
					setParentGameObject(category, (int)eContent.CATEGORY_CHARA_ICON, (int)ECategoryPart.CHARA);
					setParentGameObject(category, (int)eContent.CATEGORY_GACHA_ICON, (int)ECategoryPart.GACHA);
					setParentGameObject(category, (int)eContent.CATEGORY_MENU_ICON, (int)ECategoryPart.MENU);
					setParentGameObject(category, (int)eContent.CATEGORY_CHALLENGE_BATTLE_ICON, (int)ECategoryPart.CHALLENGE_BATTLE);
					MenuObj.MenuBaseTask.MenuPartTask categoryStatus = getContentTask((int)eContent.CATEGORY_STATUS);
					setParentGameObject(categoryStatus, (int)eContent.CATEGORY_STATUS_COIN_BUTTON, (int)EStatusPart.COIN);
					setParentGameObject(categoryStatus, (int)eContent.CATEGORY_STATUS_EXP_BUTTON, (int)EStatusPart.EXP);
					setParentGameObject(categoryStatus, (int)eContent.CATEGORY_STATUS_STONE_BUTTON, (int)EStatusPart.STONE);
					setParentGameObject(categoryStatus, (int)eContent.CATEGORY_STATUS_BUTTON, (int)EStatusPart.INFORMATION);
					// The casts hold in tutorial mode too, because TutorialPurchaseButtonTask
					// derives from PurchaseButtonTask, which derives from CommonButtonTask.
					m_Status.SetPart(
						(MenuObj.MenuBaseTask.CommonButtonTask)getContentTask((int)eContent.CATEGORY_STATUS_COIN_BUTTON),
						(MenuObj.MenuBaseTask.CommonButtonTask)getContentTask((int)eContent.CATEGORY_STATUS_EXP_BUTTON),
						(MenuObj.MenuBaseTask.CommonButtonTask)getContentTask((int)eContent.CATEGORY_STATUS_STONE_BUTTON),
						(LvUpTask)getContentTask((int)eContent.CATEGORY_STATUS_LV_UP_ANIMATION));
					// CATEGORY_CHALLENGE_BATTLE is passed to setParentGameObject twice, first
					// under the quest icon badge and then under the challenge battle icon badge.
					// The later call runs last.
					setParentGameObject(getContentTask((int)eContent.CATEGORY_QUEST_ICON), (int)eContent.CATEGORY_CHALLENGE_BATTLE, (int)ECategoryIconPart.BADGE);
					setParentGameObject(getContentTask((int)eContent.CATEGORY_GACHA_ICON), (int)eContent.CATEGORY_STATUS_NEW_ITEN, (int)ECategoryIconPart.BADGE);
					setParentGameObject(getContentTask((int)eContent.CATEGORY_CHALLENGE_BATTLE_ICON), (int)eContent.CATEGORY_CHALLENGE_BATTLE, (int)ECategoryIconPart.BADGE);
					setParentGameObject(getContentTask((int)eContent.CATEGORY_STATUS_FRAME), (int)eContent.CATEGORY_STATUS, (int)EStatusFramePart.STATUS);
					// Badge visibility is read from the temporary data once, at initialization.
					// CloseChallengeBattle can hide the challenge badge later.
					getContentTask((int)eContent.CATEGORY_STATUS_NEW_ITEN).SetActiveGameObject(getTemporaryData().InSessionGachaEvent());
					getContentTask((int)eContent.CATEGORY_CHALLENGE_BATTLE).SetActiveGameObject(getTemporaryData().IsOpenChallengeBattle());
					// The world z of the notice object is saved before reparenting, because
					// setParentGameObject zeroes the local z. The next lines then shift the local
					// z by the change in world z, restoring the old depth. For example, if world z
					// was 5 before and 2 after reparenting, local z grows by 3.
					GameObject newsObj = getContentTask((int)eContent.CATEGORY_STATUS_INFORMATION).GetGameObject();
					float newsPosZ = newsObj.transform.position.z;
					setParentGameObject(categoryStatus, (int)eContent.CATEGORY_STATUS_INFORMATION, (int)EStatusPart.INFORMATION_ATTACHMENT);
					newsObj.transform.localPosition += new Vector3(0f, 0f, newsPosZ - newsObj.transform.position.z);
					setParentGameObject(categoryStatus, (int)eContent.CATEGORY_STATUS_WALLET, (int)EStatusPart.WALLET);
					// Runs the notice ticker as a child task on the information content.
					addTask(new InformationTask(getContentTask((int)eContent.CATEGORY_STATUS_INFORMATION)));
					((ExpListTask)getContentTask((int)eContent.CATEGORY_STATUS_EXP_PURCHASE)).SetParts(
						(MenuObj.MenuBaseTask.OriginalPartTask)getContentTask((int)eContent.CATEGORY_STATUS_WHITE_BOARD), null);
					// Starting state: both parts shown, HOME as both current and next menu, and
					// ACTIVE.
					m_bShowCategory = true;
					m_bShowStatus = true;
					m_CurrentMenu = EMenu.HOME;
					m_NextMenu = EMenu.HOME;
					m_Step = EStep.ACTIVE;
				}
				// MenuBaseTask から継承された関数.
				protected override void startUp()
				{
					// Both badge animations are set to loop, so they keep playing for as long as
					// the badges are active.
					MenuObj.MenuBaseTask.MenuPartTask newItem = getContentTask((int)eContent.CATEGORY_STATUS_NEW_ITEN);
					newItem.SetAnimationLoop(true);
					newItem.PlayAnimation();
					MenuObj.MenuBaseTask.MenuPartTask challengeBattle = getContentTask((int)eContent.CATEGORY_CHALLENGE_BATTLE);
					challengeBattle.SetAnimationLoop(true);
					challengeBattle.PlayAnimation();
				}
				// MenuBaseTask から継承された関数.
				protected override void exec()
				{
					switch (m_Step)
					{
						case EStep.ACTIVE:
							{
								for (int i = 0; i < m_CategoryIconList.Count; i++)
								{
									CategoryIconTask iconTask = m_CategoryIconList[i];
									// The icon for the current menu is skipped, and the first
									// other icon found tapped decides the next menu.
									if (iconTask.GetMenu() != m_CurrentMenu && iconTask.IsTap())
									{
										m_NextMenu = iconTask.GetMenu();
										m_Step = iconTask.GetStep();
										break;
									}
								}
								// Leaving here means a status tap in the same frame as an icon tap
								// is ignored.
								if (m_Step != EStep.ACTIVE)
								{
									break;
								}
								// ステータスに表示されているタッチ部分がタップされたか.
								if (m_StatusButtonTask != null && m_StatusButtonTask.IsTap() == true)
								{
									m_Detail.StartUp();
									m_Detail.SetActiveGameObject(true);
									m_Step = EStep.DETAIL;
								}
							}
							break;
						case EStep.DETAIL:
							{
								// 現在の状態を表示する処理が終了したか.
								if (m_Detail.IsEnd() == true)
								{
									// The button is reset so the tap that opened the popup is not
									// read again on the next ACTIVE pass.
									m_StatusButtonTask.Reset();
									m_Step = EStep.ACTIVE;
								}
							}
							break;
						case EStep.FRAME_IN:
							{
								// Buttons are enabled only after both the status frame and the
								// category animations have stopped.
								if (getContentTask((int)eContent.CATEGORY_STATUS_FRAME).IsPlaying() == true)
								{
									break;
								}

								if (getContentTask((int)eContent.CATEGORY).IsPlaying() == true)
								{
									break;
								}

								EnableButton();
								m_Step = EStep.ACTIVE;
							}
							break;
						case EStep.TASK_WAIT:
							{
								// Keeps the buttons disabled by purchase() until the purchase task
								// reports its end.
								if (m_Task.IsEnd() == false)
								{
									break;
								}
								Control.EnableButton();
								m_Step = EStep.ACTIVE;
							}
							break;
						default:
							{
							}
							break;
					}
				}
				// MenuBaseObj から継承された関数.
				protected override int getLoadDataIndex()
				{
					return (int)eLoadData.CATEGORY;
				}
				// MenuBaseObj から継承された関数.
				protected override SpriteStudio.CombineTask.ContentTask createContentTask(int iAnimationIndex)
				{
					SpriteStudio.CombineTask.ContentTask task;
					eContent eIndex = (eContent)iAnimationIndex;
					switch (eIndex)
					{
						case eContent.CATEGORY_STATUS:
							// The status task gets purchase as its callback, so its buttons use
							// the same path as the public Open methods.
							m_Status = addButtonTask(new StatusTask(purchase));
							task = m_Status;
							break;
						case eContent.CATEGORY_HOME_ICON:
							task = addButtonTask(new CategoryIconTask(EMenu.HOME, EStep.CHANGE));
							m_CategoryIconList.Add((CategoryIconTask)task);
							break;
						case eContent.CATEGORY_QUEST_ICON:
							task = addButtonTask(new CategoryIconTask(EMenu.QUEST, EStep.CHANGE));
							m_CategoryIconList.Add((CategoryIconTask)task);
							break;
						case eContent.CATEGORY_CHARA_ICON:
							task = addButtonTask(new CategoryIconTask(EMenu.CHARA, EStep.CHANGE));
							m_CategoryIconList.Add((CategoryIconTask)task);
							break;
						case eContent.CATEGORY_GACHA_ICON:
							task = addButtonTask(new CategoryIconTask(EMenu.GACHA, EStep.CHANGE));
							m_CategoryIconList.Add((CategoryIconTask)task);
							break;
						case eContent.CATEGORY_MENU_ICON:
							task = addButtonTask(new CategoryIconTask(EMenu.MENU_LIST, EStep.CHANGE));
							m_CategoryIconList.Add((CategoryIconTask)task);
							break;
						case eContent.CATEGORY_CHALLENGE_BATTLE_ICON:
							task = addButtonTask(new CategoryIconTask(EMenu.CHALLENGE_BATTLE, EStep.CHANGE));
							m_CategoryIconList.Add((CategoryIconTask)task);
							break;
						case eContent.CATEGORY_STATUS_COIN_BUTTON:
							// In tutorial mode these buttons are plain tasks not registered
							// through addButtonTask. Their touch and tap checks always return
							// false.
							if (getTemporaryData().IsTutorial() == true)
							{
								task = new TutorialPurchaseButtonTask();
							}
							else
							{
								task = addButtonTask(new PurchaseButtonTask());
							}
							break;
						case eContent.CATEGORY_STATUS_EXP_BUTTON:
							if (getTemporaryData().IsTutorial() == true)
							{
								task = new TutorialPurchaseButtonTask();
							}
							else
							{
								task = addButtonTask(new PurchaseButtonTask());
							}
							break;
						case eContent.CATEGORY_STATUS_STONE_BUTTON:
							if (getTemporaryData().IsTutorial() == true)
							{
								task = new TutorialPurchaseButtonTask();
							}
							else
							{
								task = addButtonTask(new PurchaseButtonTask());
							}
							break;
						// In tutorial mode m_StatusButtonTask stays null, so the detail popup
						// cannot be opened from exec.
						case eContent.CATEGORY_STATUS_BUTTON:
							if (getTemporaryData().IsTutorial() == true)
							{
								task = new TutorialPurchaseButtonTask();
							}
							else
							{
								m_StatusButtonTask = addButtonTask(new MenuObj.MenuBaseTask.CommonButtonTask());
								task = m_StatusButtonTask;
							}
							break;
						case eContent.CATEGORY_STATUS_DETAIL:
							m_Detail = new DetailStatusTask();
							task = m_Detail;
							break;
						case eContent.CATEGORY_STATUS_EXP_PURCHASE:
							task = new ExpListTask();
							break;
						case eContent.CATEGORY_STATUS_WHITE_BOARD:
							task = new MenuObj.MenuBaseTask.OriginalPartTask();
							break;
						case eContent.CATEGORY_STATUS_LV_UP_ANIMATION:
							task = new LvUpTask();
							break;
						default:
							task = base.createContentTask(iAnimationIndex);
							break;
					}
					return task;
				}
				// MenuBaseTask から継承された関数.
				protected override void frameIn()
				{
					// Both parts frame in, and the FRAME_IN step keeps buttons off until both
					// finish.
					getContentTask((int)eContent.CATEGORY).PlayAnimation((int)MenuObj.MenuBaseTask.MenuPartTask.EType.FRAME_IN);
					getContentTask((int)eContent.CATEGORY_STATUS_FRAME).PlayAnimation((int)MenuObj.MenuBaseTask.MenuPartTask.EType.FRAME_IN);
					m_Step = EStep.FRAME_IN;
				}
				// MenuBaseTask から継承された関数.
				protected override void frameOut()
				{
					getContentTask((int)eContent.CATEGORY).PlayAnimation((int)MenuObj.MenuBaseTask.MenuPartTask.EType.FRAME_OUT);
					getContentTask((int)eContent.CATEGORY_STATUS_FRAME).PlayAnimation((int)MenuObj.MenuBaseTask.MenuPartTask.EType.FRAME_OUT);
					// As with FrameOutCategory, the step becomes ACTIVE immediately.
					m_Step = EStep.ACTIVE;
				}
				// MenuBaseTask から継承された関数.
				protected override void enableButton()
				{
					for (int i = 0; i < m_CategoryIconList.Count; i++)
					{
						CategoryIconTask iconTask = m_CategoryIconList[i];
						if (iconTask.GetMenu() == m_CurrentMenu)
						{
							iconTask.Disable();
						}
						else
						{
							iconTask.Enable();
						}
					}
				}
				/// <summary>
				/// Moves the content at iObjIndex under part iNullIndex of nullPart. The local z is
				/// zeroed, so the child lies on its parent's plane while keeping its local x and y.
				/// </summary>
				private void setParentGameObject(MenuObj.MenuBaseTask.MenuPartTask nullPart, int iObjIndex, int iNullIndex)
				{
					MenuObj.MenuBaseTask.MenuPartTask partTask = getContentTask(iObjIndex);
					partTask.SetParentGameObject(nullPart.GetPartGameObject(iNullIndex));
					GameObject obj = partTask.GetGameObject();
					Vector3 pos = obj.transform.localPosition;
					pos.z = 0f;
					obj.transform.localPosition = pos;
				}
				/// <summary>
				/// STONE and any unlisted value both start the magic stone purchase. The task is
				/// added as a child, all buttons are disabled through Control, and the step becomes
				/// TASK_WAIT until the task ends. The same task is returned to the caller.
				/// </summary>
				private Task purchase(EPurchaseButton button)
				{
					switch (button)
					{
						case EPurchaseButton.COIN:
							{
								m_Task = MenuCommonControl.CreatePurchaseCoinTask(updateCoin);
							}
							break;
						case EPurchaseButton.EXP:
							{
								m_Task = new PurchaseExpTask((ExpListTask)(getContentTask((int)eContent.CATEGORY_STATUS_EXP_PURCHASE)), getGameObject());
							}
							break;
						case EPurchaseButton.STONE:
						default:
							{
								m_Task = App.MenuCommonControl.CreatePurchaseMagicStoneTask(getTemporaryData().MagicStone, updateMagicStone);
							}
							break;
					}
					addTask(m_Task);
					Control.DisableButton();
					m_Step = EStep.TASK_WAIT;
					return m_Task;
				}
				/// <summary>
				/// The coin purchase reports totals for both coin and magic stone, so both values
				/// are stored and both labels refreshed.
				/// </summary>
				private void updateCoin(int iTotalCoin, int iTotalStone)
				{
					getTemporaryData().Coin = iTotalCoin;
					Control.UpdateCoin();
					getTemporaryData().MagicStone = iTotalStone;
					UpdateMagicStone();
				}
				private void updateMagicStone(int iNum)
				{
					getTemporaryData().MagicStone = iNum;
					UpdateMagicStone();
				}
				/// <summary>
				/// A one-shot overlay: hidden at initialization, shown and played by Play, and
				/// hidden again in exec once the animation stops.
				/// </summary>
				private class LvUpTask : MenuObj.MenuBaseTask.MenuPartTask
				{
					public LvUpTask()
					{
					}
					public void Play()
					{
						playAnimation(0);
						SetActiveGameObject(true);
					}
					// MenuPartTask から継承された関数.
					protected override void initialize()
					{
						base.initialize();
						SetActiveGameObject(false);
					}
					// MenuPartTask から継承された関数.
					protected override void exec()
					{
						if (isPlaying() == false)
						{
							SetActiveGameObject(false);
						}
					}
				}
				/// <summary>
				/// The status panel. It shows user values from the temporary data and turns taps on
				/// its three purchase buttons into calls of the purchase callback.
				/// </summary>
				private class StatusTask : MenuObj.MenuBaseTask.ButtonBaseTask
				{
					public StatusTask(Func<EPurchaseButton, Task> callback)
					{
						m_Callback = callback;
					}
					/// <summary>
					/// Array slots are indexed by EPurchaseButton. They stay null until this is
					/// called, and enable, disable and lateExec iterate over all of them.
					/// </summary>
					public void SetPart(MenuObj.MenuBaseTask.CommonButtonTask iconCoin, MenuObj.MenuBaseTask.CommonButtonTask iconExp, MenuObj.MenuBaseTask.CommonButtonTask iconStone, LvUpTask lvUpAnimation)
					{
						m_aButton[(int)EPurchaseButton.COIN] = iconCoin;
						m_aButton[(int)EPurchaseButton.EXP] = iconExp;
						m_aButton[(int)EPurchaseButton.STONE] = iconStone;
						m_LvUpAnimation = lvUpAnimation;
					}
					public void UpdateMagicStone()
					{
						setText((int)EStatusTextPart.MAGIC_STONE_NUM, getTemporaryData().MagicStone.ToString());
					}
					public void UpdateCoin()
					{
						setText((int)EStatusTextPart.COIN_NUM, getTemporaryData().Coin.ToString());
					}
					/// <summary>
					/// AP is read from the my page user data, while UpdateBp reads Bp and MaxBp
					/// from the temporary data object.
					/// </summary>
					public void UpdateAp()
					{
						SGameUserParam user = getTemporaryData().GetMyPageData().user_data;
						setAp(user.ap, user.max_ap);
					}
					public void UpdateBp()
					{
						Data temporaryData = getTemporaryData();
						setBp(temporaryData.Bp, temporaryData.MaxBp);
					}
					public void SetUserData(int iLv, int iAp, int iMaxAp, int iBp, int iMaxBp)
					{
						setText((int)EStatusTextPart.LV_NUM, iLv.ToString());
						setAp(iAp, iMaxAp);
						setBp(iBp, iMaxBp);
					}
					/// <summary>
					/// The rate is used as the gauge animation frame, with 100 as full, matching
					/// the 100 used in initialize.
					/// </summary>
					public void SetExpGauge(int iRate)
					{
						setFrame(iRate);
					}
					/// <summary>
					/// The shown AP is the new maximum plus any overflow the stored AP already has
					/// over its old maximum. With ap 130 and max_ap 120, iOver is 10, so a new max
					/// of 125 shows 135 / 125. With ap 80, iOver is negative and the display is 125
					/// / 125.
					/// </summary>
					public void UserLvUp(int iLv, int iMaxAp, int iBp, int iMaxBp, bool bJingle)
					{
						SGameUserParam user = getTemporaryData().GetMyPageData().user_data;
						int iOver = (user.ap - user.max_ap);
						SetUserData(iLv, iMaxAp + (iOver <= 0 ? 0 : iOver), iMaxAp, iBp, iMaxBp);
						m_LvUpAnimation.Play();
						if (bJingle == true)
						{
							playJingle(2);
						}
					}
					// MenuBaseTask から継承された関数.
					protected override void initialize()
					{
						SGameUserParam user = getTemporaryData().GetMyPageData().user_data;
						setAp(user.ap, user.max_ap);
						setBp(user.bp, user.max_bp);
						UpdateCoin();
						setText((int)EStatusTextPart.LV_NUM, user.lv.ToString());
						setText((int)EStatusTextPart.NAME, user.nickname);
						UpdateMagicStone();
						pause();
						if (user.next_exp == 0)
						{
							setFrame(100.0f);
						}
						else
						{
							setFrame((int)(((float)user.exp / (float)user.next_exp) * 100.0f));
						}
						forceUpdate();
						m_bEnable = false;
					}
					// MenuBaseTask から継承された関数.
					protected override void startUp()
					{
					}
					// MenuBaseTask から継承された関数.
					protected override void exec()
					{
					}
					// MenuBaseTask から継承された関数.
					protected override void lateExec()
					{
						if (m_bEnable == false)
						{
							return;
						}
						for (int i = 0; i < (int)EPurchaseButton.TOTAL; i++)
						{
							if (m_aButton[i].IsTouch() || m_aButton[i].IsTap())
							{
								if (m_aButton[i].IsTap() == true)
								{
									m_aButton[i].Reset();
									m_Callback((EPurchaseButton)i);
								}
								break;
							}
						}
					}
					// ButtonBase から継承された関数.
					protected override void enable()
					{
						foreach (MenuObj.MenuBaseTask.CommonButtonTask task in m_aButton)
						{
							task.Enable();
						}
						m_bEnable = true;
					}
					// ButtonBase から継承された関数.
					protected override void disable()
					{
						foreach (MenuObj.MenuBaseTask.CommonButtonTask task in m_aButton)
						{
							task.Disable();
						}
						m_bEnable = false;
					}
					// ButtonBase から継承された関数.
					protected override int getButtonPartNo()
					{
						return (int)EButtonPart.STATUS;
					}
					private void setAp(int iAp, int iMaxAp)
					{
						setText((int)EStatusTextPart.AP_NUM, iAp.ToString() + " / " + iMaxAp.ToString());
					}
					/// <summary>
					/// When BP exceeds its maximum, the normal label is cleared and the two
					/// over-max labels are filled. For example, iBp 12 with iMaxBp 10 puts 10 in
					/// the prefix and 12 in the number. At or below the maximum, only the normal
					/// label is set.
					/// </summary>
					private void setBp(int iBp, int iMaxBp)
					{
						if (iBp > iMaxBp)
						{
							setText((int)EStatusTextPart.BP_NUM, string.Empty);
							setText((int)EStatusTextPart.OVER_BP_PRE, string.Format(getMessage(MY_TEXT.BP_UP), iMaxBp));
							setText((int)EStatusTextPart.OVER_BP_NUM, string.Format(getMessage(MY_TEXT.OVER_BP), iBp));
						}
						else
						{
							string text = string.Format(getMessage(MY_TEXT.BP), iBp, iMaxBp);
							setText((int)EStatusTextPart.BP_NUM, text);
							setText((int)EStatusTextPart.OVER_BP_PRE, string.Empty);
							setText((int)EStatusTextPart.OVER_BP_NUM, string.Empty);
						}
					}
					private EStep m_Step;
					private bool m_bEnable;
					private Func<EPurchaseButton, Task> m_Callback;
					private MenuObj.MenuBaseTask.CommonButtonTask[] m_aButton = new MenuObj.MenuBaseTask.CommonButtonTask[(int)EPurchaseButton.TOTAL];
					private LvUpTask m_LvUpAnimation;
				}
				/// <summary>
				/// The popup opened by tapping the status panel. IDLE means closed; StartUp moves
				/// it through FRAME_IN to ACTIVE, and a tap outside it leads through FRAME_OUT back
				/// to IDLE.
				/// </summary>
				private class DetailStatusTask : MenuObj.MenuBaseTask.MenuPartTask
				{
					public DetailStatusTask()
					{
					}
					/// <summary>
					/// Fills the level and total exp texts, locks the home menu, and starts the
					/// frame-in. The lock is released only when the FRAME_OUT animation has
					/// finished in exec.
					/// </summary>
					public void StartUp()
					{
						Data temporaryData = getTemporaryData();
						setText((int)EDetailStatusTextPart.LV_TEXT, temporaryData.NextLvExpDifference.ToString());
						setText((int)EDetailStatusTextPart.EXP_TEXT, temporaryData.TotalExp.ToString());
						updateRecoveryTime();
						Control.LockHomeMenu();
						frameIn();
					}
					/// <summary>
					/// Also true before the first StartUp, since initialize sets IDLE.
					/// </summary>
					public bool IsEnd()
					{
						return (m_Step == EStep.IDLE);
					}
					// MenuPartTask から継承された関数.
					protected override void initialize()
					{
						base.initialize();
						SetActiveGameObject(false);
						setText((int)EDetailStatusTextPart.LV_NAME_TEXT, getMessage(MY_TEXT.LV));
						setText((int)EDetailStatusTextPart.EXP_NAME_TEXT, getMessage(MY_TEXT.EXP));
						setText((int)EDetailStatusTextPart.AP_NAME_TEXT, getMessage(MY_TEXT.RECOVERY_TIME_AP));
						setText((int)EDetailStatusTextPart.BP_NAME_TEXT, getMessage(MY_TEXT.RECOVERY_TIME_BP));
						m_Step = EStep.IDLE;
					}
					// MenuPartTask から継承された関数.
					protected override void exec()
					{
						// Recovery times are refreshed on every exec, whatever the step.
						updateRecoveryTime();

						switch (m_Step)
						{
							case EStep.FRAME_IN:
								{
									if (isPlaying() == true)
									{
										break;
									}
									m_Step = EStep.ACTIVE;
								}
								break;
							case EStep.ACTIVE:
								{
									// Only a tap outside the popup's bounding box closes it.
									if (isPushKey(EInputKey.TAP) == true && IsTapBoundingBox() == false)
									{
										frameOut();
									}
								}
								break;
							case EStep.FRAME_OUT:
								{
									if (isPlaying() == true)
									{
										break;
									}
									Control.UnLockHomeMenu();
									m_Step = EStep.IDLE;
								}
								break;
						}
					}
					/// <summary>
					/// TimeSpan.Minutes and Seconds are components, not totals. A span of 1 h 5 min
					/// 3 s is therefore formatted with 5 and 3.
					/// </summary>
					private void updateRecoveryTime()
					{
						Data data = getTemporaryData();
						TimeSpan span = data.RecoveryAp;
						int iMinute = span.Minutes;
						int iSecond = span.Seconds;
						string text = string.Format(getMessage(MY_TEXT.SECOND), iMinute, iSecond);
						setText((int)EDetailStatusTextPart.AP_TEXT, text);

						span = data.RecoveryBp;
						iMinute = span.Minutes;
						iSecond = span.Seconds;
						text = string.Format(getMessage(MY_TEXT.SECOND), iMinute, iSecond);
						setText((int)EDetailStatusTextPart.BP_TEXT, text);
					}
					private void frameIn()
					{
						playAnimation((int)EType.FRAME_IN);
						m_Step = EStep.FRAME_IN;
					}
					private void frameOut()
					{
						playAnimation((int)EType.FRAME_OUT);
						m_Step = EStep.FRAME_OUT;
					}
					private enum EStep
					{
						IDLE = 0,
						FRAME_IN,
						ACTIVE,
						FRAME_OUT,
					}
					private const float c_m_fMinTime = 0.5f;
					private EStep m_Step;
				}
				/// <summary>
				/// Holds the menu it selects and the step it hands to FrameTask when tapped.
				/// startUp disables it, so it stays inactive until enabled.
				/// </summary>
				private class CategoryIconTask : MenuObj.MenuBaseTask.ButtonBaseTask
				{
					public CategoryIconTask(EMenu menu, EStep step)
					{
						m_Menu = menu;
						m_Step = step;
					}
					public EMenu GetMenu()
					{
						return m_Menu;
					}
					public EStep GetStep()
					{
						return m_Step;
					}
					// ButtonBaseTask から継承された関数.
					protected override int getPushAnimation()
					{
						return c_m_iPushAnimNo;
					}
					// ButtonBaseTask から継承された関数.
					protected override int getReleaseAnimation()
					{
						return c_m_iReleaseAnimNo;
					}
					// ButtonBaseTask から継承された関数.
					protected override int getButtonPartNo()
					{
						return c_m_iPartNo;
					}
					// ButtonBase から継承された関数.
					protected override void startUp()
					{
						Disable();
					}
					private const int c_m_iPartNo = 0;
					private const int c_m_iPushAnimNo = 0;
					private const int c_m_iReleaseAnimNo = 1;

					private EMenu m_Menu;
					private EStep m_Step;
				}
				/// <summary>
				/// Scrolls one notice at a time across the clip area: SET picks the text, FRAME_IN
				/// slides it in, WAIT holds it, FRAME_OUT slides it out, and then SET picks the
				/// next notice.
				/// </summary>
				private class InformationTask : Task
				{
					public InformationTask(MenuObj.MenuBaseTask.MenuPartTask node)
					{
						m_Node = node;
					}
					// Task から継承された関数.
					protected override void initialize()
					{
						m_NodeGameObject = m_Node.GetPartGameObject((int)EInformationPart.ATTACHMENT);
						// GetComponentsInChildren includes the object's own Transform first, so
						// index 1 is its first descendant; that child is what moves.
						m_NodeGameObject = m_NodeGameObject.GetComponentsInChildren<Transform>(true)[1].gameObject;
						Vector3[] aWorldPostion = m_Node.GetWorldBounds((int)EInformationPart.CLIP);
						// The clip area width gives both the start offset and the frame-in speed.
						// A width of 400 starts the text 400 units right and moves it at 400 units
						// per second for the one-second frame-in.
						float fWidth = Mathf.Abs(aWorldPostion[1].x - aWorldPostion[0].x);
						m_vStartPosition = new Vector3(fWidth, 0f, 0f);
						m_fFrameInSpeed = fWidth / c_m_fFrameInTime;
						m_fFrameOutSpeed = c_m_fFrameOutSpeed;
						m_iTextNo = 0;
						m_Step = EStep.SET;
					}
					// Task から継承された関数.
					protected override void exec()
					{
						switch (m_Step)
						{
							case EStep.SET:
								{
									string text = string.Empty;
									// Builds a rotation order starting at m_iTextNo. With 4
									// notices and m_iTextNo 2, the order is 2, 3, 0, 1.
									SNoticeData[] aData = getTemporaryData().GetMyPageData().notice_list;
									int iTotalCount = aData.Length;
									if (iTotalCount > 0)
									{
										int[] aNoticeNo = new int[iTotalCount];
										int iNoticeStep = 0;
										for (int i = m_iTextNo; i < iTotalCount; i++)
										{
											aNoticeNo[iNoticeStep] = i;
											++iNoticeStep;
										}
										for (int i = 0; i < m_iTextNo; i++)
										{
											aNoticeNo[iNoticeStep] = i;
											++iNoticeStep;
										}
										for (int i = 0; i < iTotalCount; i++)
										{
											// The first notice in rotation order with start at
											// most zero and end above zero is shown, and m_iTextNo
											// moves past it. If none match, the text is empty and
											// m_iTextNo is unchanged.
											if (aData[aNoticeNo[i]].start <= 0 && aData[aNoticeNo[i]].end > 0)
											{
												text = aData[aNoticeNo[i]].content;
												m_iTextNo = aNoticeNo[i] + 1;
												break;
											}
										}
									}
									m_Node.SetText((int)EInformationText.INFORMATION_TEXT, text);
									// The text width plus one trailing space is the distance
									// FRAME_OUT will scroll.
									m_fEndPositionDistance = m_Node.GetTextSize((int)EInformationText.INFORMATION_TEXT, text + " ").x;
									
									m_NodeGameObject.transform.localPosition = m_vStartPosition;
									m_fAdd = m_fFrameInSpeed;
									m_fTime = c_m_fFrameInTime;
									m_Step = EStep.FRAME_IN;
								}
								break;
							case EStep.FRAME_IN:
								{
									// After one second the text snaps to local zero, removing any
									// drift left by per-frame steps.
									m_fTime -= Time.deltaTime;
									if (m_fTime <= 0f)
									{
										m_fTime = c_m_fWaitTime;
										m_NodeGameObject.transform.localPosition = Vector3.zero;
										m_Step = EStep.WAIT;
										break;
									}
									addPosition(m_fAdd * Time.deltaTime);
								}
								break;
							case EStep.WAIT:
								{
									// After the 3-second hold, the frame-out duration is the
									// scroll distance divided by the fixed speed. A 600-unit text
									// takes 6 seconds at 100 units per second.
									if (m_fTime <= 0f)
									{
										m_fAdd = m_fFrameOutSpeed;
										m_fTime = m_fEndPositionDistance / m_fAdd;
										m_Step = EStep.FRAME_OUT;
										break;
									}
									m_fTime -= Time.deltaTime;
								}
								break;
							case EStep.FRAME_OUT:
								{
									m_fTime -= Time.deltaTime;
									if (m_fTime <= 0f)
									{
										m_Step = EStep.SET;
										break;
									}
									addPosition(m_fAdd * Time.deltaTime);
								}
								break;
						}
					}
					/// <summary>
					/// Positive amounts move the text left, toward and past the start of the clip
					/// area.
					/// </summary>
					private void addPosition(float fAdd)
					{
						Vector3 position = m_NodeGameObject.transform.localPosition;
						position.x -= fAdd;
						m_NodeGameObject.transform.localPosition = position;
					}
					private enum EStep
					{
						SET = 0,
						FRAME_IN,
						FRAME_OUT,

						WAIT,
					}
					private const float c_m_fFrameInTime = 1f;
					private const float c_m_fWaitTime = 3f;
					private const float c_m_fFrameOutSpeed = 100f;

					private MenuObj.MenuBaseTask.MenuPartTask m_Node;
					private GameObject m_NodeGameObject;
					private Vector3 m_vStartPosition;
					private int m_iTextNo;
					private EStep m_Step;
					private float m_fAdd;
					private float m_fFrameInSpeed;
					private float m_fFrameOutSpeed;
					private float m_fEndPositionDistance;
					private float m_fTime;
				}
				private class PurchaseButtonTask : MenuObj.MenuBaseTask.CommonButtonTask
				{
					// ButtonBaseTask から継承された関数.
					protected override int getButtonPartNo()
					{
						return c_m_iButtonPartNo;
					}
					private const int c_m_iButtonPartNo = 1;
				}
				/// <summary>
				/// Touch and tap never report true, so StatusTask.lateExec never fires the purchase
				/// callback for these buttons.
				/// </summary>
				private class TutorialPurchaseButtonTask : PurchaseButtonTask
				{
					// MenuButtonTask から継承された関数.
					protected override bool isTouchPart(int iIndex)
					{
						return false;
					}
					// MenuButtonTask から継承された関数.
					protected override bool isTapPart(int iIndex)
					{
						return false;
					}
				}
				/// <summary>
				/// A single-panel product list for buying a level. SetTotalStone refreshes the
				/// magic stone count shown in it.
				/// </summary>
				private class ExpListTask : MenuObj.MenuBaseTask.ProductListWindowBaseTask
				{
					public void SetTotalStone(int iTotalStone)
					{
						setText((int)EMoneyTextPart.MAGIC_STONE_TEXT, iTotalStone.ToString());
					}
					// ProductListWindowBaseTask から継承された関数.
					protected override void init()
					{
						setText((int)EPurchaseListText.DESCRIPTION_TEXT, getMessage(MY_TEXT.BUY_EXP));
					}
					// ProductListWindowBaseTask から継承された関数.
					protected override int getActiveAnimationNo()
					{
						return (int)EPurchaseListAnimation.MENU_ITEM_OPEN;
					}
					// ProductListWindowBaseTask から継承された関数.
					protected override int getPanelPositioinPartIndex()
					{
						return (int)EPurchaseListPart.POSITION;
					}
					// ProductListWindowBaseTask から継承された関数.
					protected override int getNumPanel()
					{
						return 1;
					}
					// ProductListWindowBaseTask から継承された関数.
					protected override float getPanelHeight()
					{
						return 0f;
					}
					// ProductListWindowBaseTask から継承された関数.
					protected override int getPanelAreaPartIndex()
					{
						return (int)EPurchaseListPart.PANEL;
					}
					// ProductListWindowBaseTask から継承された関数.
					protected override int getScrollBarPositionPartIndex()
					{
						return (int)EPurchaseListPart.SCROLL_BAR;
					}
					// ProductListWindowBaseTask から継承された関数.
					protected override int getScrollBarAreaPartIndex()
					{
						return (int)EPurchaseListPart.SCROLL_BAR;
					}
					// ProductListWindowBaseTask から継承された関数.
					protected override int getFrameInAnimationNo()
					{
						return (int)EPurchaseListAnimation.OPEN;
					}
					// ProductListWindowBaseTask から継承された関数.
					protected override int getFrameOutAnimationNo()
					{
						return (int)EPurchaseListAnimation.CLOSE;
					}
					// ListWindowTask から継承された関数.
					protected override MenuObj.MenuBaseTask.ScrollWindowBaseTask.PanelBaseTask createPanelTask(int iPanelNo)
					{
						return new PanelTask();
					}

					/// <summary>
					/// The only panel shows add_lv_cost as its price and NextLvExpDifference in its
					/// description.
					/// </summary>
					protected class PanelTask : MenuObj.MenuBaseTask.ScrollWindowBaseTask.PanelBaseTask
					{
						// PanelBaseTask から継承された関数.
						protected override void initialize()
						{
							base.initialize();

							SGameUserParam user = getTemporaryData().GetMyPageData().user_data;

							string text = user.add_lv_cost.ToString();
							setText((int)EPanelTextPart.PRICE, text);

							text = getMessage(MY_TEXT.ONE_LV_UP_COST);
							setText((int)EPanelTextPart.TITLE, text);

							setText((int)EPanelTextPart.DESCRIPTION, string.Format(getMessage(MY_TEXT.NEXT_LV_UP_EXP), getTemporaryData().NextLvExpDifference));
						}
						// PanelBaseTask から継承された関数.
						protected override int getPushAnimation()
						{
							return (int)EPanelPart.PUSH;
						}
						// PanelBaseTask から継承された関数.
						protected override int getReleaseAnimation()
						{
							return (int)EPanelPart.RELEASE;
						}
						// PanelBaseTask から継承された関数.
						protected override int getButtonPartNo()
						{
							return (int)EPanelPart.BUTTON;
						}
					}
				}
				/// <summary>
				/// Drives the exp purchase: startUp adds the list, confirm runs on a panel tap,
				/// confirmEnd sets m_bPurchase or m_bCancel, createCommunication builds the
				/// request, and successStart applies the response and starts the gauge animation.
				/// </summary>
				private class PurchaseExpTask : MenuObj.MenuBaseTask.PurchaseTask
				{
					/// <summary>
					/// Request carrying the current level and cost. On success it hands the parsed
					/// SExpPurchase to the callback.
					/// </summary>
					private class Communication : ReqPurchaseExp
					{
						public Communication(int iLv, int iCost, Action<SExpPurchase> successCallback)
							: base(iLv, iCost)
						{
							m_SuccessCallback = successCallback;
						}
						// Obj から継承された関数.
						protected override void success()
						{
							m_SuccessCallback(GetResponseData<SExpPurchase>());
						}
						private Action<SExpPurchase> m_SuccessCallback;
					}
					/// <summary>
					/// Fades in, adds the bought exp to the gauge over 0.5 seconds, levelling up as
					/// thresholds are crossed, then fades out and shows a summary window. The task
					/// ends when that window is closed.
					/// </summary>
					private class GetExpTask : Task
					{
						private enum EStep
						{
							FADE = 0,
							LV_UP,
							WAIT,
							WINDOW_WAIT,
							END,
						}

						private const float c_m_fWaitTime = 0.5f;
						private const float c_m_fLvUpWaitTime = 1f;
						private const int c_m_iAddExpPerSecond = 300;

						public GetExpTask(int iExp, SUserLvData[] aUserData, Action callback)
						{
							m_iExp = iExp;
							m_aUserData = aUserData;
							m_Callback = callback;
						}
						// Task から継承された関数.
						public override bool IsEnd()
						{
							return (m_Step == EStep.END);
						}
						// Task から継承された関数.
						protected override void initialize()
						{
							// The rate spreads all exp over the wait time. For example, 300 exp
							// over 0.5 s gives 600 per second. updateUserBoard(0) draws the
							// starting gauge before the fade.
							m_fTime = c_m_fWaitTime;
							m_fAddExpPerSecond = m_iExp / m_fTime;
							m_fAddTotalExp = 0;

							m_iUserDataStep = 0;
							m_fUserExp = m_aUserData[m_iUserDataStep].exp;
							updateUserBoard(0f);
							App.Control.FadeIn(Color.black, 0.2f);
							m_Step = EStep.FADE;
						}
						// Task から継承された関数.
						protected override void exec()
						{
							switch (m_Step)
							{
								case EStep.FADE:
									{
										if (App.Control.IsFade() == true)
										{
											break;
										}
										m_Step = EStep.LV_UP;
									}
									break;
								case EStep.LV_UP:
									{
										// When time runs out, whatever remains plus 0.5 is added
										// in one step. Otherwise the per-frame amount is clamped
										// so the running total never exceeds m_iExp. For example,
										// with 300 exp and 290.2 added so far, the last step adds
										// 10.3.
										m_fTime -= Time.deltaTime;

										float fAdd = m_fAddExpPerSecond * Time.deltaTime;
										if (m_fTime <= 0f)
										{
											fAdd = m_iExp - m_fAddTotalExp + 0.5f;
											m_fAddTotalExp = m_iExp;
											m_fTime = c_m_fLvUpWaitTime;
											m_Step = EStep.WAIT;
										}
										else
										{
											m_fAddTotalExp += fAdd;
											if (m_fAddTotalExp >= m_iExp)
											{
												fAdd -= m_fAddTotalExp - m_iExp;
												m_fAddTotalExp = m_iExp;
											}
										}

										updateUserBoard(fAdd);
									}
									break;
								case EStep.WAIT:
									{
										m_fTime -= Time.deltaTime;
										if (m_fTime > 0f)
										{
											break;
										}
										App.Control.FadeOut(Color.black, 0.2f);
										string title = getMessage(MY_TEXT.FINISH_ADD_EXP);
										string message = string.Empty;
										// Compares the first and last level entries. Only
										// increased values get a line, and a raised max_stock is
										// also stored in the temporary data.
										SUserLvData before = m_aUserData[0];
										SUserLvData after = m_aUserData[m_aUserData.Length - 1];
										if (after.max_ap > before.max_ap)
										{
											message += getMessage(MY_TEXT.AP_INCREASED) + "             " + string.Format(getMessage(MY_TEXT.WITH_CHANGE), after.max_ap, after.max_ap - before.max_ap) + "\n";
										}
										if (after.max_stock > before.max_stock)
										{
											message += getMessage(MY_TEXT.SURVIVE_ARMY_COUNT) + "   " + string.Format(getMessage(MY_TEXT.WITH_CHANGE), after.max_stock, after.max_stock - before.max_stock) + "\n";
											getTemporaryData().CapacityPossesionChara = after.max_stock;
										}
										if (after.max_friend > before.max_friend)
										{
											message += getMessage(MY_TEXT.FRIEND_RECRUIT) + "      " + string.Format(getMessage(MY_TEXT.WITH_CHANGE), after.max_friend, after.max_friend - before.max_friend) + "\n";
										}
										if (message.Length > 0)
										{
											message += "\n";
										}
										message += getMessage(MY_TEXT.THANKS_BUY) + "\n";
										message += getMessage(MY_TEXT.CLOSE);
										// The window's close callback sets END, which ends the
										// task.
										App.MenuCommonControl.OpenWindow(title, message, closeWindow);
										m_Step = EStep.WINDOW_WAIT;
									}
									break;
							}
						}
						// Task から継承された関数.
						protected override void cleanUp()
						{
							// Calls the callback passed in, which is successEnd for the instance
							// created in successStart.
							m_Callback();
						}
						/// <summary>
						/// The entry index advances at most one level per call. For example, with
						/// next_exp 100, exp 90 and an add of 25, the total reaches 115, so 15
						/// carries into the next entry and UserLvUp is called with that entry's
						/// level. A next_exp of 0 shows a full gauge.
						/// </summary>
						private void updateUserBoard(float fAdd)
						{
							if (m_aUserData[m_iUserDataStep].next_exp == 0)
							{
								Control.SetExpGauge(100);
								return;
							}
							m_fUserExp += fAdd;
							if (m_fUserExp >= m_aUserData[m_iUserDataStep].next_exp)
							{
								m_fUserExp -= m_aUserData[m_iUserDataStep].next_exp;
								++m_iUserDataStep;
								SGameUserParam user = getTemporaryData().GetMyPageData().user_data;
								Control.UserLvUp(m_aUserData[m_iUserDataStep].lv, m_aUserData[m_iUserDataStep].max_ap, user.bp, user.max_bp, true);
								Control.FullRecoveryAp();
							}
							if (m_aUserData[m_iUserDataStep].next_exp == 0)
							{
								Control.SetExpGauge(100);
								return;
							}
							Control.SetExpGauge((int)((m_fUserExp / m_aUserData[m_iUserDataStep].next_exp) * 100));
						}
						private void closeWindow()
						{
							m_Step = EStep.END;
						}
						private EStep m_Step;
						private int m_iExp;
						private SUserLvData[] m_aUserData;
						private Action m_Callback;

						private float m_fAddExpPerSecond;
						private float m_fAddTotalExp;
						private float m_fTime;

						private int m_iUserDataStep;
						private float m_fUserExp;
					}
					/// <summary>
					/// Wraps the shared magic stone purchase flow. The task ends when the inner
					/// task ends, and cleanUp then calls the end callback.
					/// </summary>
					private class MagicStoneTask : Task
					{
						// Task から継承された関数.
						public override bool IsEnd()
						{
							return m_bEnd;
						}
						// Task から継承された関数.
						protected override void initialize()
						{
							m_Task = addTask(App.MenuCommonControl.CreatePurchaseMagicStoneTask(getTemporaryData().MagicStone, m_UpdateCallback));
							m_bEnd = false;
						}
						// Task から継承された関数.
						protected override void exec()
						{
							if (m_Task.IsEnd() == true)
							{
								m_bEnd = true;
							}
						}
						// Task から継承された関数.
						protected override void cleanUp()
						{
							m_EndCallback();
						}
						public MagicStoneTask(Action<int> updateCallback, Action endCallback)
						{
							m_UpdateCallback = updateCallback;
							m_EndCallback = endCallback;
						}
						private Action<int> m_UpdateCallback;
						private Action m_EndCallback;
						private Task m_Task;
						private bool m_bEnd;
					}
					public PurchaseExpTask(ExpListTask listTask, GameObject parentGameObject)
						: base(parentGameObject)
					{
						m_ListTask = listTask;
						// The stone count in the list is set once here; updateMagicStone keeps it
						// current afterwards.
						m_ListTask.SetTotalStone(getTemporaryData().MagicStone);
					}
					// PurchaseTask から継承された関数.
					protected override void startUp()
					{
						addTask(m_ListTask);
						m_bPurchase = false;
						m_bCancel = false;
					}
					// PurchaseTask から継承された関数.
					protected override void reset()
					{
						m_bPurchase = false;
						m_bCancel = false;
					}
					// PurchaseTask から継承された関数.
					protected override void reflection()
					{
						// Re-applies the current stone count to the temporary data, the frame and
						// the list.
						updateMagicStone(getTemporaryData().MagicStone);
					}
					// PurchaseTask から継承された関数.
					protected override bool isShowSCTButton()
					{
						return false;
					}
					// PurchaseTask から継承された関数.
					protected override void successStart()
					{
						// The remaining exp to the next level is read before the response replaces
						// user_data, so the animation adds exactly that amount.
						int iOldExp = getTemporaryData().NextLvExpDifference;
						SMypageData mypageData = getTemporaryData().GetMyPageData();
						mypageData.user_data = m_Data.user_data;
						getTemporaryData().SetMyPageData(mypageData);
						addTask(new GetExpTask(iOldExp, m_Data.user_lv_list, successEnd));
					}
					// PurchaseTask から継承された関数.
					protected override MenuObj.MenuBaseTask.ProductListWindowBaseTask getProductListWindow()
					{
						return m_ListTask;
					}
					// PurchaseTask から継承された関数.
					protected override void confirm(int iTapPanelNo)
					{
						m_bPurchase = false;
						m_bCancel = false;
						// A remaining difference of zero or less means no level can be bought, so
						// an error window opens whose close sets m_bCancel.
						if (getTemporaryData().NextLvExpDifference <= 0)
						{
							string title = getMessage(MY_TEXT.CONFIRM_ERROR_FULL_LV_TITLE);
							string message = getMessage(MY_TEXT.CONFIRM_ERROR_FULL_LV_MESSAGE);
							App.MenuCommonControl.OpenWindow(title, message, closeWindow);
						}
						else
						{
							string title = getMessage(MY_TEXT.CONFIRM_TITLE);
							string message = string.Format(getMessage(MY_TEXT.CONFIRM_MESSAGE), getTemporaryData().GetMyPageData().user_data.add_lv_cost, getTemporaryData().NextLvExpDifference, getTemporaryData().MagicStone);
							App.MenuCommonControl.OpenSelectWindow(title, message, confirmEnd);
						}
					}
					// PurchaseTask から継承された関数.
					protected override bool isPurchase()
					{
						return m_bPurchase;
					}
					// PurchaseTask から継承された関数.
					protected override bool isCancel()
					{
						return m_bCancel;
					}
					// PurchaseTask から継承された関数.
					protected override App.Network.Obj createStartUpCommunication()
					{
						return null;
					}
					// PurchaseTask から継承された関数.
					protected override App.Network.Obj createCommunication()
					{
						SGameUserParam user = getTemporaryData().GetMyPageData().user_data;
						return new Communication(user.lv, user.add_lv_cost, successCallback);
					}
					// PurchaseTask から継承された関数.
					protected override string successWindowTitle()
					{
						return getMessage(MY_TEXT.FINISH_ADD_EXP);
					}
					// PurchaseTask から継承された関数.
					protected override string successWindowBody()
					{
						return getMessage(MY_TEXT.AP_INCREASED);
					}
					private void successCallback(SExpPurchase data)
					{
						m_Data = data;
					}
					private void closeWindow()
					{
						m_bCancel = true;
					}
					/// <summary>
					/// With yes and enough stones, m_bPurchase is set. With yes and too few, for
					/// example 50 stones against a cost of 80, a prompt offers to buy stones. With
					/// no, m_bCancel is set.
					/// </summary>
					private void confirmEnd(bool bSelect)
					{
						if (bSelect == true)
						{
							int iStone = getTemporaryData().MagicStone;
							SMypageData mypageData = getTemporaryData().GetMyPageData();
							if (iStone < mypageData.user_data.add_lv_cost)
							{
								string title = App.Control.GetCommonMessage(MY_TEXT.NO_SELECT_TITLE);
								string message = App.Control.GetCommonMessage(MY_TEXT.NO_SELECT_MESSAGE);
								App.MenuCommonControl.OpenSelectWindow(title, message, closeBuyConfirmWindow);
							}
							else
							{
								m_bPurchase = true;
							}
						}
						else
						{
							m_bCancel = true;
						}
					}
					/// <summary>
					/// Keeps the temporary data, the frame's stone label and the list's stone text
					/// in step.
					/// </summary>
					private void updateMagicStone(int iNum)
					{
						getTemporaryData().MagicStone = iNum;
						Control.UpdateMagicStone();
						m_ListTask.SetTotalStone(iNum);
					}
					private void closeBuyConfirmWindow(bool bSelect)
					{
						// After the stone purchase task finishes, buyMagicStone sets m_bCancel, so
						// this pass ends without buying exp.
						if (bSelect == true)
						{
							addTask(new MagicStoneTask(updateMagicStone, buyMagicStone));
						}
						else
						{
							m_bCancel = true;
						}
					}
					private void buyMagicStone()
					{
						m_bCancel = true;
					}
					private ExpListTask m_ListTask;
					private bool m_bPurchase;
					private bool m_bCancel;
					private SExpPurchase m_Data;
				}
				/// <summary>
				/// The values index StatusTask.m_aButton, and TOTAL gives both the array size and
				/// the bound of its loops.
				/// </summary>
				private enum EPurchaseButton
				{
					COIN = 0,
					EXP,
					STONE,

					TOTAL,
				}
				/// <summary>
				/// Steps of the frame machine. CHANGE is entered only through a tapped icon, and
				/// Reset leaves it.
				/// </summary>
				private enum EStep
				{
					ACTIVE = 0,
					DETAIL,
					CHANGE,
					FRAME_IN,
					TASK_WAIT,
				}
			}
		}
	}
}
