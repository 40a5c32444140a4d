/*
 * Builds the event quest menu: a scrolling list of event banner panels, each counting down its
 * remaining time, and a board that opens for the tapped event and shows its quests four to a page.
 * MenuEventQuest requests the event list, loads DB messages and one banner per event, hands the
 * list to FrameTask, and releases those banners on clean-up. The nested Control class lets the
 * inner tasks reach the live instance for resources, web views and requests. FrameTask frames the
 * panels out before activating BoardTask, and frames them back in once the board returns to IDLE.
 * A tapped quest becomes SQuestData that a CheckTask handles before the menu moves to quest
 * confirmation.
 */
using System;
using System.Collections.Generic;
using SpriteStudio;

namespace App
{
	namespace MyPage
	{
		public class MenuEventQuest : MenuBaseObj
		{
			/// <summary>
			/// Owns the list of event panels and the single BoardTask, and moves between list
			/// selection, board, check, web view and message window through its own EStep.
			/// </summary>
			private class FrameTask : MenuTask
			{
				/// <summary>
				/// One event banner in the list, or the single copy shown on the board. It keeps
				/// the event data, a detail button and a countdown of remaining seconds that it
				/// decrements itself from the wall clock.
				/// </summary>
				private class PanelTask : MenuBaseTask.ButtonBaseTask
				{
					private enum EStep
					{
						IDLE = 0,
						FRAME_IN,
						FRAME_OUT
					}

					/// <summary>
					/// World-space bounds of the visible list area, passed in by FrameTask; taps on
					/// the panel count only inside these bounds.
					/// </summary>
					private UnityEngine.Vector3[] m_avBounds;
					private App.MyPage.Network.EventQuest.SEventData m_EventData;
					private MenuObj.MenuBaseTask.CommonButtonTask m_ButtonTask;
					/// <summary>
					/// Wall-clock time of the last countdown step; exec subtracts the elapsed time
					/// since then.
					/// </summary>
					private System.DateTime m_OldTime;
					/// <summary>
					/// Seconds left for the event; zero or less makes IsClosed true and shows the
					/// closed message instead of a time.
					/// </summary>
					private double m_dRemainingTime;
					/// <summary>
					/// Input gate checked by isTapPart; kept in step with the detail button by
					/// enable and disable.
					/// </summary>
					private bool m_bEnable;
					private PanelTask.EStep m_Step;
					public PanelTask(UnityEngine.Vector3[] avBounds)
					{
						this.m_avBounds = avBounds;
					}
					public App.MyPage.Network.EventQuest.SEventData GetData()
					{
						return this.m_EventData;
					}
					/// <summary>
					/// Needs initialize to have run first, because m_ButtonTask is created there;
					/// addPanel and BoardTask both call Initialize before SetData. The banner
					/// texture is looked up through Control, so the owning MenuEventQuest must be
					/// registered and the banner already loaded by preparation.
					/// </summary>
					public void SetData(App.MyPage.Network.EventQuest.SEventData eventData)
					{
						this.m_EventData = eventData;
						this.m_dRemainingTime = (double)this.m_EventData.remaining_time;
						this.setRemainingTime();
						// The detail button is shown only when the event data asks for it.
						this.m_ButtonTask.SetActiveGameObject(this.m_EventData.is_show_desc);
						UnityEngine.MeshRenderer meshRenderer = base.getGameObject().GetComponent<UnityEngine.MeshRenderer>();
						UnityEngine.Material[] materials = meshRenderer.materials;
						// Replaces the texture of the first material on this panel's mesh with the
						// event's banner resource.
						materials[0].mainTexture = (UnityEngine.Texture)MenuEventQuest.Control.GetResource(ResourceDefine.ECategory.EVENTQUESTBANNER, this.m_EventData.banner_id);
					}
					public double GetRemainingTime()
					{
						return this.m_dRemainingTime;
					}
					/// <summary>
					/// Used by BoardTask each frame to mirror the countdown of the list panel the
					/// board was opened from.
					/// </summary>
					public void SetRemainingTime(double dRemainingTime)
					{
						this.m_dRemainingTime = dRemainingTime;
						this.setRemainingTime();
					}
					public bool IsTapDetailButton()
					{
						return this.m_ButtonTask.IsTap();
					}
					public bool IsTouchDetailButton()
					{
						return this.m_ButtonTask.IsTouch();
					}
					public bool IsDetailButtonTapAnimation()
					{
						return this.m_ButtonTask.IsTapAnimation();
					}
					public void EnableDetailButton()
					{
						this.m_ButtonTask.Enable();
					}
					public void DisableDetailButton()
					{
						this.m_ButtonTask.Disable();
					}
					/// <summary>
					/// True once the countdown reaches zero or below; FrameTask then shows a window
					/// instead of opening or starting the event.
					/// </summary>
					public bool IsClosed()
					{
						return this.m_dRemainingTime <= 0.0;
					}
					/// <summary>
					/// Plays the enter animation with input disabled; lateExec re-enables input and
					/// returns to IDLE as the step check there allows.
					/// </summary>
					public override void FrameIn()
					{
						base.playAnimation(1);
						base.Disable();
						this.m_Step = PanelTask.EStep.FRAME_IN;
					}
					public override void FrameOut()
					{
						base.playAnimation(2);
						base.Disable();
						this.m_Step = PanelTask.EStep.FRAME_OUT;
					}
					/// <summary>
					/// Creates the detail button as a copy of the common button type, on the
					/// parent's layer and attached under part 4. Its texts are cleared except one
					/// set from a menu message. The countdown starts at zero and the animation does
					/// not loop.
					/// </summary>
					protected override void initialize()
					{
						base.playAnimation(0);
						this.m_ButtonTask = new MenuObj.MenuBaseTask.CommonButtonTask();
						App.MenuCommonControl.CopyButton(this.m_ButtonTask, base.getGameObject().transform.parent.gameObject.layer, ECommonButtonType.MINT);
						this.m_ButtonTask.SetParentGameObject(base.getPartGameObject(4), UnityEngine.Vector3.zero);
						base.addTask(this.m_ButtonTask);
						this.m_ButtonTask.Initialize();
						this.m_ButtonTask.SetText(2, string.Empty);
						this.m_ButtonTask.SetText(1, string.Empty);
						this.m_ButtonTask.SetText(3, base.getMessage(273));
						this.m_OldTime = System.DateTime.Now;
						this.m_dRemainingTime = 0.0;
						base.setLoop(false);
						this.m_bEnable = true;
						this.m_Step = PanelTask.EStep.IDLE;
					}
					/// <summary>
					/// Counts down in whole-second steps or more: when at least 1 s has passed, the
					/// full elapsed time is subtracted. For example, 1.3 s elapsed with 10 s left
					/// gives 8.7 s, and m_OldTime restarts from now. Nothing changes once the time
					/// reaches zero.
					/// </summary>
					protected override void exec()
					{
						base.exec();
						if (this.m_dRemainingTime > 0.0)
						{
							double totalSeconds = (System.DateTime.Now - this.m_OldTime).TotalSeconds;
							if (totalSeconds >= 1.0)
							{
								this.m_OldTime = System.DateTime.Now;
								this.m_dRemainingTime -= totalSeconds;
								this.setRemainingTime();
							}
						}
					}
					/// <summary>
					/// While in FRAME_IN or FRAME_OUT, the first frame where base.isPlaying()
					/// reports true re-enables input and drops back to IDLE.
					/// </summary>
					protected override void lateExec()
					{
						switch (this.m_Step)
						{
						case PanelTask.EStep.FRAME_IN:
						case PanelTask.EStep.FRAME_OUT:
							if (base.isPlaying())
							{
								this.Enable();
								this.m_Step = PanelTask.EStep.IDLE;
							}
							break;
						}
					}
					/// <summary>
					/// Destroys the panel's GameObject when the task is removed, which is how
					/// FrameTask.CleanUp gets rid of list panels.
					/// </summary>
					protected override void cleanUp()
					{
						UnityEngine.Object.Destroy(base.getGameObject());
					}
					/// <summary>
					/// A tap hits a part only if input is enabled, the TAP key was pressed, and the
					/// press lies both inside the visible list bounds and inside that part's world
					/// bounds. Panels scrolled outside the list area therefore cannot be tapped.
					/// </summary>
					protected override bool isTapPart(int iIndex)
					{
						bool result;
						if (!this.m_bEnable)
						{
							result = false;
						}
						else if (!base.isPressKey(EInputKey.TAP))
						{
							result = false;
						}
						else
						{
							UnityEngine.Vector2 pushWorldPosition = base.getPushWorldPosition();
							if (!base.isContainsPoint(this.m_avBounds, pushWorldPosition))
							{
								result = false;
							}
							else
							{
								result = base.isContainsPoint(this.GetWorldBounds(iIndex), pushWorldPosition);
							}
						}
						return result;
					}
					protected override void enable()
					{
						this.m_ButtonTask.Enable();
						this.m_bEnable = true;
					}
					protected override void disable()
					{
						this.m_ButtonTask.Disable();
						this.m_bEnable = false;
					}
					protected override int getButtonPartNo()
					{
						return 1;
					}
					/// <summary>
					/// Shows the closed message for zero or less; otherwise adds 60 s before
					/// truncating to int for the formatter. For example, 30.4 s left passes 90, and
					/// 3599.9 s passes 3659.
					/// </summary>
					private void setRemainingTime()
					{
						if (this.m_dRemainingTime <= 0.0)
						{
							base.setText(2, base.getMessage(275), 0);
						}
						else
						{
							double num = this.m_dRemainingTime + 60.0;
							base.setText(2, Utility.GetRemainingTimeString((int)num), 0);
						}
					}
				}
				/// <summary>
				/// Left or right page arrow on the board; part 0 is the hit area and loop animation
				/// 1 plays continuously.
				/// </summary>
				private class PageButtonTask : MenuBaseTask.ButtonBaseTask
				{
					private const int c_m_iLoopAnimationNo = 1;
					private const int c_m_iPartNo = 0;
					public PageButtonTask()
					{
					}
					protected override bool isPlayLoopAnimation()
					{
						return true;
					}
					protected override int getLoopAnimation()
					{
						return 1;
					}
					protected override int getButtonPartNo()
					{
						return 0;
					}
				}
				/// <summary>
				/// The detail board for one event: a copy of that event's panel, an optional
				/// character icon, a common link button, a back button and four quest buttons paged
				/// four at a time. EStep drives it through frame-in, active input, frame-out,
				/// decision, web view and detail-button wait.
				/// </summary>
				private class BoardTask : MenuBaseTask.MenuPartTask
				{
					/// <summary>
					/// One quest slot on the board, built from template parts copied in initialize;
					/// it shows AP cost, name, reward and requirement, and tints its background by
					/// whether the quest can be entered.
					/// </summary>
					private class QuestButtonTask : Task
					{
						/// <summary>
						/// The tappable part of a quest slot, with loop, push and release
						/// animations 0, 1 and 2 on part 0.
						/// </summary>
						private class ButtonTask : MenuBaseTask.ButtonBaseTask
						{
							public ButtonTask()
							{
							}
							protected override bool isPlayLoopAnimation()
							{
								return true;
							}
							protected override int getLoopAnimation()
							{
								return 0;
							}
							protected override int getPushAnimation()
							{
								return 1;
							}
							protected override int getReleaseAnimation()
							{
								return 2;
							}
							protected override int getButtonPartNo()
							{
								return 0;
							}
						}
						private UnityEngine.GameObject m_ParentGameObject;
						private MenuBaseTask.MenuPartTask m_ButtonTask;
						private MenuBaseTask.MenuPartTask m_ButtonBgTask;
						private MenuBaseTask.MenuPartTask m_GenreTask;
						private MenuBaseTask.MenuPartTask m_ItemTask00;
						private MenuBaseTask.MenuPartTask m_ItemTask01;
						private MenuBaseTask.MenuPartTask m_NewIconTask;
						private App.MyPage.Network.EventQuest.EventQuestData m_Data;
						private bool m_bEnable;
						private bool m_bCheck;
						/// <summary>
						/// The arguments are templates, not live parts; initialize replaces each
						/// field with a fresh copy. Both item fields start from the same item
						/// template and become two separate copies under parts 7 and 8.
						/// </summary>
						public QuestButtonTask(UnityEngine.GameObject parentGameObject, MenuBaseTask.MenuPartTask originalButtonTask, MenuBaseTask.MenuPartTask originalButtonBgTask, MenuBaseTask.MenuPartTask originalGenreTask, MenuBaseTask.MenuPartTask originalItemTask, MenuBaseTask.MenuPartTask originalNewIconTask)
						{
							this.m_ParentGameObject = parentGameObject;
							this.m_ButtonTask = originalButtonTask;
							this.m_ButtonBgTask = originalButtonBgTask;
							this.m_GenreTask = originalGenreTask;
							this.m_ItemTask00 = originalItemTask;
							this.m_ItemTask01 = originalItemTask;
							this.m_NewIconTask = originalNewIconTask;
						}
						public void SetActiveGameObject(bool bFlag)
						{
							this.m_ButtonTask.SetActiveGameObject(bFlag);
						}
						public App.MyPage.Network.EventQuest.EventQuestData GetData()
						{
							return this.m_Data;
						}
						/// <summary>
						/// Fills the slot from one quest. The four date-type genres get one label
						/// message and all others another. When the quest cannot be entered yet,
						/// m_bCheck is set so exec keeps re-checking and switches the background
						/// once it can.
						/// </summary>
						public void SetData(App.MyPage.Network.EventQuest.EventQuestData data)
						{
							this.m_Data = data;
							switch ((EQuestIconType)this.m_Data.genre_type)
							{
							case EQuestIconType.DATE:
							case EQuestIconType.EVENT_DATE:
							case EQuestIconType.BIRTHDAY:
							case EQuestIconType.USER_BIRTHDAY:
								this.m_ButtonTask.SetText(10, getMessage(260));
								break;
							default:
								this.m_ButtonTask.SetText(10, getMessage(259));
								break;
							}
							this.m_ButtonTask.SetText(12, this.m_Data.use_ap.ToString());
							this.m_ButtonTask.SetText(13, getDBMessage(12, this.m_Data.quest_id));
							// Slot 14 shows the reward item and slot 15 the required item; a null
							// item clears the text and hides the icon.
							this.setItem(this.m_ItemTask00, 14, this.m_Data.reward_item);
							this.setItem(this.m_ItemTask01, 15, this.m_Data.need_item);
							// Part 1 of the button is shown only for quests with a required item.
							if (this.m_Data.need_item != null)
							{
								this.m_ButtonTask.GetPartGameObject(1).SetActive(true);
							}
							else
							{
								this.m_ButtonTask.GetPartGameObject(1).SetActive(false);
							}
							this.m_NewIconTask.SetActiveGameObject(this.m_Data.new_flg);
							if (this.isEnter())
							{
								this.m_ButtonBgTask.PlayAnimation(0);
							}
							else
							{
								this.m_ButtonBgTask.PlayAnimation(1);
								this.m_bCheck = true;
							}
						}
						/// <summary>
						/// Casts to ButtonTask, which holds only after initialize has replaced the
						/// template with a ButtonTask copy.
						/// </summary>
						public void EnableButton()
						{
							((QuestButtonTask.ButtonTask)this.m_ButtonTask).Enable();
							this.m_bEnable = true;
						}
						public void DisableButton()
						{
							((QuestButtonTask.ButtonTask)this.m_ButtonTask).Disable();
							this.m_bEnable = false;
						}
						public bool IsTap()
						{
							return ((QuestButtonTask.ButtonTask)this.m_ButtonTask).IsTap();
						}
						/// <summary>
						/// Copies each template onto the button's layer. The button copy is
						/// parented to the slot object, and the other parts are parented under the
						/// copied button's parts 5 to 9. The order matters because those parents
						/// exist only after the button copy is made.
						/// </summary>
						protected override void initialize()
						{
							int layer = this.m_ButtonTask.GetGameObject().layer;
							this.m_ButtonTask = this.copy(new QuestButtonTask.ButtonTask(), this.m_ButtonTask, layer, this.m_ParentGameObject);
							this.m_ButtonBgTask = this.copy(new MenuBaseTask.MenuPartTask(), this.m_ButtonBgTask, layer, this.m_ButtonTask.GetPartGameObject(5));
							this.m_GenreTask = this.copy(new MenuBaseTask.MenuPartTask(), this.m_GenreTask, layer, this.m_ButtonTask.GetPartGameObject(6));
							this.m_ItemTask00 = this.copy(new MenuBaseTask.MenuPartTask(), this.m_ItemTask00, layer, this.m_ButtonTask.GetPartGameObject(7));
							this.m_ItemTask01 = this.copy(new MenuBaseTask.MenuPartTask(), this.m_ItemTask01, layer, this.m_ButtonTask.GetPartGameObject(8));
							this.m_NewIconTask = this.copy(new MenuBaseTask.MenuPartTask(), this.m_NewIconTask, layer, this.m_ButtonTask.GetPartGameObject(9));
							this.m_NewIconTask.SetAnimationLoop(true);
							this.m_NewIconTask.PlayAnimation();
							this.m_ButtonTask.SetText(11, "AP");
							this.m_bEnable = true;
							this.m_bCheck = false;
						}
						/// <summary>
						/// Re-checks entry each frame only while a not-yet-enterable quest is shown
						/// and input is enabled; once isEnter passes, the background switches to
						/// animation 0 and checking stops.
						/// </summary>
						protected override void exec()
						{
							if (this.m_bCheck && this.m_bEnable && this.isEnter())
							{
								this.m_ButtonBgTask.PlayAnimation(0);
								this.m_bCheck = false;
							}
						}
						/// <summary>
						/// Copies src onto dest on the given layer, registers dest as a child task,
						/// parents it and initializes it, in that order.
						/// </summary>
						private MenuBaseTask.MenuPartTask copy(MenuBaseTask.MenuPartTask dest, MenuBaseTask.MenuPartTask src, int iLayer, UnityEngine.GameObject parentGameObject)
						{
							dest.Copy(src, iLayer);
							base.addTask(dest);
							dest.SetParentGameObject(parentGameObject);
							dest.Initialize();
							return dest;
						}
						/// <summary>
						/// Builds the item label as the object name, with "x" and the count
						/// appended when the count exceeds 1. For example, a value of 3 gives the
						/// name followed by "x3", and 1 gives the bare name. Item type 1 selects
						/// icon animation 1, any other type animation 0.
						/// </summary>
						private void setItem(MenuBaseTask.MenuPartTask itemTask, int iTextPartNo, App.MyPage.Network.QuestItemData data)
						{
							if (data != null)
							{
								string text = MenuBaseObj.MenuTask.getObjectName(data.obj_id);
								if (data.value > 1)
								{
									string str = text;
									text = str + "x" + data.value.ToString();
								}
								this.m_ButtonTask.SetText(iTextPartNo, text);
								itemTask.SetActiveGameObject(true);
								int iAnimationNo;
								if (data.type == 1)
								{
									iAnimationNo = 1;
								}
								else
								{
									iAnimationNo = 0;
								}
								itemTask.PlayAnimation(iAnimationNo);
							}
							else
							{
								this.m_ButtonTask.SetText(iTextPartNo, string.Empty);
								itemTask.SetActiveGameObject(false);
							}
						}
						/// <summary>
						/// A quest can be entered only if its AP cost fits within max AP and
						/// current AP. A type-1 required item must also be held in enough quantity:
						/// object type 2 checks the inventory count, 4 the magic stones and 3 the
						/// coins; other object types add no check. For example, a cost of 10 with 8
						/// AP and 50 max AP fails.
						/// </summary>
						private bool isEnter()
						{
							bool result;
							if (MenuBaseObj.getTemporaryData().MaxAp < this.m_Data.use_ap)
							{
								result = false;
							}
							else
							{
								if (this.m_Data.need_item != null)
								{
									if (this.m_Data.need_item.type == 1)
									{
										int iType = Utility.ConvDBObjectType(this.m_Data.need_item.obj_id);
										if (iType == 2)
										{
											int numObject = MenuBaseObj.MenuTask.getNumObject(this.m_Data.need_item.obj_id);
											if (numObject < this.m_Data.need_item.value)
											{
												return false;
											}
										}
										if (iType == 4 && MenuBaseObj.getTemporaryData().MagicStone < this.m_Data.need_item.value)
										{
											return false;
										}
										if (iType == 3 && MenuBaseObj.getTemporaryData().Coin < this.m_Data.need_item.value)
										{
											return false;
										}
									}
								}
								if (MenuBaseObj.getTemporaryData().Ap < this.m_Data.use_ap)
								{
									result = false;
								}
								else
								{
									result = true;
								}
							}
							return result;
						}
					}
					/// <summary>
					/// Character icon on the board. A long tap opens the character detail when the
					/// player has the character, or otherwise a message window behind a fade.
					/// </summary>
					private class CharaIconTask : MenuBaseObj.MenuTask.CharaIconBaseTask
					{
						private int m_iUniqueId;
						private bool m_bAffiliation;
						private string m_WindowTitle;
						private string m_WindowBody;
						public CharaIconTask(int iUniqueId, bool bAffiliation, int iId, string windowTitle, string windowBody) : base(iId)
						{
							this.m_iUniqueId = iUniqueId;
							this.m_bAffiliation = bAffiliation;
							this.m_WindowTitle = windowTitle;
							this.m_WindowBody = windowBody;
						}
						/// <summary>
						/// The base class calls this for a long tap; showDetail then picks between
						/// the two paths.
						/// </summary>
						protected override System.Action getLongTapCallback()
						{
							return new System.Action(this.showDetail);
						}
						private void showDetail()
						{
							if (this.m_bAffiliation)
							{
								App.MyPage.Control.ShowCharaDetail(null, this.m_iUniqueId, base.GetId());
							}
							else
							{
								// Fades the screen out and disables the page's buttons while the
								// window is open; closeWindow re-enables them and fades back in.
								App.Control.SetFadeData(SpriteStudio.Define.TopLayer, -2f * SpriteStudio.Define.ObjectSpace, 0.6f, false);
								App.Control.FadeOut(UnityEngine.Color.black, 0.2f);
								App.MenuCommonControl.OpenWindow(this.m_WindowTitle, this.m_WindowBody, new System.Action(this.closeWindow));
								App.MyPage.Control.DisableButton();
							}
						}
						private void closeWindow()
						{
							App.MyPage.Control.EnableButton();
							App.Control.FadeIn(UnityEngine.Color.black, 0.2f);
						}
					}
					/// <summary>
					/// IDLE is both the hidden state and the signal IsBack reports to FrameTask;
					/// DECISION waits for FrameTask to call Reset after the quest check.
					/// </summary>
					private enum EStep
					{
						IDLE = 0,
						FRAME_IN,
						ACTIVE,
						FRAME_OUT,
						DECISION,
						WEBVIEW,
						WAIT
					}
					private struct SPageData
					{
						public List<App.MyPage.Network.EventQuest.EventQuestData> dataList;
					}
					/// <summary>
					/// Quest buttons per page; Active and initialize use the literal 4 for the same
					/// count.
					/// </summary>
					private const int c_m_iMaxButton = 4;
					/// <summary>
					/// Number of page-indicator icons created.
					/// </summary>
					private const int c_m_iMaxPage = 4;
					private MenuEventQuest.FrameTask.PanelTask m_PanelTask;
					private MenuEventQuest.FrameTask.PageButtonTask m_LButtonTask;
					private MenuEventQuest.FrameTask.PageButtonTask m_RButtonTask;
					private MenuBaseTask.MenuPartTask m_OriginalPageIcon;
					private MenuBaseTask.MenuPartTask m_OriginalButtonTask;
					private MenuBaseTask.MenuPartTask m_OriginalButtonBgTask;
					private MenuBaseTask.MenuPartTask m_OriginalGenreTask;
					private MenuBaseTask.MenuPartTask m_OriginalItemTask;
					private MenuBaseTask.MenuPartTask m_OriginalNewIconTask;
					private MenuBaseTask.CommonButtonTask m_ButtonTask;
					private MenuBaseTask.CommonBackButtonTask m_BackButtonTask;
					private MenuEventQuest.FrameTask.BoardTask.QuestButtonTask[] m_aButtonTask;
					private MenuBaseTask.MenuPartTask[] m_aPageIconTask;
					private MenuEventQuest.FrameTask.BoardTask.CharaIconTask m_CharaIconTask;
					private App.MyPage.Network.EventQuest.SEventData m_EventData;
					/// <summary>
					/// Returns the remaining time of the list panel the board was opened from;
					/// lateExec copies it into the board's own panel each frame.
					/// </summary>
					private Func<double> m_RemainingTimeFunction;
					/// <summary>
					/// Quest button chosen in the ACTIVE step; GetQuestData reads it, so it is
					/// valid only after a DECISION.
					/// </summary>
					private MenuEventQuest.FrameTask.BoardTask.QuestButtonTask m_SelectButton;
					/// <summary>
					/// Quest data split into pages of up to four, rebuilt on every Active call.
					/// </summary>
					private List<MenuEventQuest.FrameTask.BoardTask.SPageData> m_PageDataList;
					/// <summary>
					/// Gates the flick and swipe paging and the tap-outside back gesture; updated
					/// by enableButton and disableButton.
					/// </summary>
					private bool m_bButtonEnable;
					private int m_iCurrentPage;
					private MenuEventQuest.FrameTask.BoardTask.EStep m_Step;
					public BoardTask()
					{
					}
					/// <summary>
					/// Must run before this task's initialize, which adds m_PanelTask and copies
					/// the templates supplied here. The page buttons are attached to parts 20 and
					/// 21.
					/// </summary>
					public void SetObj(MenuEventQuest.FrameTask.PanelTask panelTask, MenuEventQuest.FrameTask.PageButtonTask lButtonTask, MenuEventQuest.FrameTask.PageButtonTask rButtonTask, MenuBaseTask.MenuPartTask originalPageIcon, MenuBaseTask.MenuPartTask originalButtonTask, MenuBaseTask.MenuPartTask originalButtonBgTask, MenuBaseTask.MenuPartTask originalGenreTask, MenuBaseTask.MenuPartTask originalItemTask, MenuBaseTask.MenuPartTask originalNewIconTask)
					{
						this.m_PanelTask = panelTask;
						this.m_LButtonTask = lButtonTask;
						this.m_LButtonTask.SetParentGameObject(base.getPartGameObject(20), UnityEngine.Vector3.zero);
						this.m_RButtonTask = rButtonTask;
						this.m_RButtonTask.SetParentGameObject(base.getPartGameObject(21), UnityEngine.Vector3.zero);
						this.m_OriginalPageIcon = originalPageIcon;
						this.m_OriginalButtonTask = originalButtonTask;
						this.m_OriginalButtonBgTask = originalButtonBgTask;
						this.m_OriginalGenreTask = originalGenreTask;
						this.m_OriginalItemTask = originalItemTask;
						this.m_OriginalNewIconTask = originalNewIconTask;
					}
					/// <summary>
					/// Opens the board for one event. It shows and fills the panel copy, keeps or
					/// rebuilds the character icon, sets the common button, splits the quests into
					/// pages, places the page icons, shows page 0 and starts the frame-in. The
					/// delegate must stay callable while the board is active, since lateExec calls
					/// it every frame.
					/// </summary>
					public void Active(App.MyPage.Network.EventQuest.SEventData eventData, Func<double> remainingTimeFunction)
					{
						this.m_EventData = eventData;
						this.m_RemainingTimeFunction = remainingTimeFunction;
						base.SetActiveGameObject(true);
						this.m_PanelTask.SetActiveGameObject(true);
						this.m_PanelTask.SetData(this.m_EventData);
						this.m_PanelTask.SetRemainingTime(this.m_RemainingTimeFunction());
						// The existing character icon is kept only when the new event has a
						// character with the same pic_id; otherwise it is removed so a matching
						// one can be created below.
						if (this.m_CharaIconTask != null)
						{
							bool flag = false;
							if (this.m_EventData.chara == null)
							{
								flag = true;
							}
							else if (this.m_CharaIconTask.GetId() != this.m_EventData.chara.pic_id)
							{
								flag = true;
							}
							if (flag)
							{
								base.removeTask(this.m_CharaIconTask);
								this.m_CharaIconTask = null;
							}
						}
						if (this.m_CharaIconTask == null)
						{
							if (this.m_EventData.chara != null)
							{
								// The icon is keyed by chara_id and pic_id, and is told whether
								// the player has the character. Its fallback window text is
								// formatted with the character's DB name.
								this.m_CharaIconTask = base.addTask(new MenuEventQuest.FrameTask.BoardTask.CharaIconTask(this.m_EventData.chara.chara_id, this.m_EventData.is_have_chara, this.m_EventData.chara.pic_id, base.getMessage(276), string.Format(base.getMessage(277), base.getDBMessage(2, this.m_EventData.chara.chara_id))));
								this.m_CharaIconTask.SetParentGameObject(base.getPartGameObject(4));
							}
						}
						if (this.m_EventData.is_show_cmn_btn)
						{
							this.m_ButtonTask.SetText(this.m_EventData.cmn_btn_text);
							this.m_ButtonTask.SetActiveGameObject(true);
						}
						else
						{
							this.m_ButtonTask.SetActiveGameObject(false);
						}
						// The page count is the quest count divided by four, rounded up, with a
						// floor of one. For example, 9 quests give 2 + 1 = 3 pages, and 0 quests
						// give one empty page so setPage(0) still has a page to read.
						int num = this.m_EventData.quest_list.Length;
						int num2 = num / 4 + ((num % 4 <= 0) ? 0 : 1);
						if (num2 <= 0)
						{
							num2 = 1;
						}
						this.m_PageDataList = new List<MenuEventQuest.FrameTask.BoardTask.SPageData>();
						int num3 = 0;
						for (int i = 0; i < num2; i++)
						{
							MenuEventQuest.FrameTask.BoardTask.SPageData item = default(MenuEventQuest.FrameTask.BoardTask.SPageData);
							item.dataList = new List<App.MyPage.Network.EventQuest.EventQuestData>();
							// The index runs past the list end on the last page, so that page
							// simply holds fewer than four entries; 9 quests fill pages of 4, 4
							// and 1.
							for (int j = 0; j < 4; j++)
							{
								if (num3 < num)
								{
									item.dataList.Add(this.m_EventData.quest_list[num3]);
								}
								num3++;
							}
							this.m_PageDataList.Add(item);
						}
						int num4;
						// Picks the first part that the page icons attach to from the page count:
						// 13 for two pages, 17 for three, and 12 otherwise. Icon j goes under part
						// num4 + j.
						if (num2 == 2)
						{
							num4 = 13;
						}
						else if (num2 == 3)
						{
							num4 = 17;
						}
						else
						{
							num4 = 12;
						}
						for (int j = 0; j < 4; j++)
						{
							// Page icons are shown only when there is more than one page, and then
							// one per page.
							if (num2 > 1 && j < num2)
							{
								this.m_aPageIconTask[j].SetActiveGameObject(true);
								this.m_aPageIconTask[j].SetParentGameObject(base.getPartGameObject(num4 + j));
							}
							else
							{
								this.m_aPageIconTask[j].SetActiveGameObject(false);
							}
						}
						this.setPage(0);
						this.frameIn();
						this.wakeUpTask();
					}
					/// <summary>
					/// Called by FrameTask once the quest check task has ended, to take the board
					/// out of DECISION and back to input.
					/// </summary>
					public void Reset()
					{
						this.m_Step = MenuEventQuest.FrameTask.BoardTask.EStep.ACTIVE;
					}
					public bool IsDecision()
					{
						return this.m_Step == MenuEventQuest.FrameTask.BoardTask.EStep.DECISION;
					}
					public bool IsBack()
					{
						return this.m_Step == MenuEventQuest.FrameTask.BoardTask.EStep.IDLE;
					}
					public void EnableButton()
					{
						this.enableButton();
					}
					public void DisableButton()
					{
						this.disableButton();
					}
					public App.MyPage.Network.EventQuest.SEventData GetData()
					{
						return this.m_EventData;
					}
					/// <summary>
					/// Converts the selected quest into the SQuestData used by the check and
					/// confirmation screens. The item is the required item, or the reward when
					/// there is none. bLock marks quests with a required item. The calendar flag is
					/// set for the four date-type genres. Valid only after a DECISION.
					/// </summary>
					public SQuestData GetQuestData()
					{
						App.MyPage.Network.EventQuest.EventQuestData data = this.m_SelectButton.GetData();
						bool bValidCalendar = false;
						switch ((EQuestIconType)data.genre_type)
						{
						case EQuestIconType.DATE:
						case EQuestIconType.EVENT_DATE:
						case EQuestIconType.BIRTHDAY:
						case EQuestIconType.USER_BIRTHDAY:
							bValidCalendar = true;
							break;
						}
						SQuestDayData sQuestDayData = default(SQuestDayData);
						sQuestDayData.data = new App.MyPage.Network.QuestCalendar.QuestData();
						sQuestDayData.data.quest_id = data.quest_id;
						sQuestDayData.data.genre_type = data.genre_type;
						sQuestDayData.data.use_ap = data.use_ap;
						sQuestDayData.data.new_flg = data.new_flg;
						sQuestDayData.data.item = data.need_item;
						if (sQuestDayData.data.item == null)
						{
							sQuestDayData.data.item = data.reward_item;
						}
						sQuestDayData.dateTime = string.Empty;
						sQuestDayData.days = string.Empty;
						sQuestDayData.stageName = this.m_EventData.name;
						sQuestDayData.questName = string.Empty;
						sQuestDayData.bLock = (data.need_item != null);
						sQuestDayData.bUseBp = false;
						return new SQuestData(sQuestDayData, bValidCalendar);
					}
					/// <summary>
					/// Hides the panel and common button, forces the board to animation 2's pose at
					/// once, and drops the character icon so the next Active builds a fresh one.
					/// </summary>
					public void CleanUp()
					{
						this.m_PanelTask.SetActiveGameObject(false);
						this.m_ButtonTask.SetActiveGameObject(false);
						this.playAnimation(2);
						this.forceUpdate();
						base.removeTask(this.m_CharaIconTask);
						this.m_CharaIconTask = null;
					}
					/// <summary>
					/// Poses the panel copy on its frame-in animation and pauses it there, then
					/// hides and sleeps the board until Active.
					/// </summary>
					public override void StartUp()
					{
						this.m_CharaIconTask = null;
						this.m_PanelTask.FrameIn();
						this.m_PanelTask.ForceUpdate();
						this.m_PanelTask.PauseAnimation();
						this.idle();
					}
					/// <summary>
					/// Registers the panel copy as a child task, and creates the common and back
					/// buttons under parts 5 and 10. It builds four quest slots under parts 6 to 9
					/// and four hidden page icons copied from the template.
					/// </summary>
					protected override void initialize()
					{
						base.initialize();
						base.addTask(this.m_PanelTask);
						this.m_PanelTask.Initialize();
						int layer = base.getGameObject().layer;
						this.m_ButtonTask = (MenuBaseTask.CommonButtonTask)this.copyButton(new MenuBaseTask.CommonButtonTask(), layer, ECommonButtonType.BLUE, 5);
						this.m_BackButtonTask = (MenuBaseTask.CommonBackButtonTask)this.copyButton(new MenuBaseTask.CommonBackButtonTask(), layer, ECommonButtonType.RED_S, 10);
						this.m_BackButtonTask.SetText(base.getMessage(274));
						this.m_aButtonTask = new MenuEventQuest.FrameTask.BoardTask.QuestButtonTask[4];
						for (int i = 0; i < 4; i++)
						{
							this.m_aButtonTask[i] = base.addTask(new MenuEventQuest.FrameTask.BoardTask.QuestButtonTask(base.getPartGameObject(6 + i), this.m_OriginalButtonTask, this.m_OriginalButtonBgTask, this.m_OriginalGenreTask, this.m_OriginalItemTask, this.m_OriginalNewIconTask));
						}
						this.m_aPageIconTask = new MenuBaseTask.MenuPartTask[4];
						for (int j = 0; j < 4; j++)
						{
							this.m_aPageIconTask[j] = new MenuBaseTask.MenuPartTask();
							this.m_aPageIconTask[j].Copy(this.m_OriginalPageIcon, layer);
							base.addTask(this.m_aPageIconTask[j]);
							this.m_aPageIconTask[j].Initialize();
							this.m_aPageIconTask[j].SetActiveGameObject(false);
						}
						this.m_bButtonEnable = true;
					}
					/// <summary>
					/// FRAME_IN and FRAME_OUT wait for the board animation to finish. ACTIVE checks
					/// input in priority order: detail button, back, common link button, quest
					/// buttons, then paging; only the first match acts in a frame. DECISION and
					/// WEBVIEW do nothing here and are left by Reset or closeWebView.
					/// </summary>
					protected override void exec()
					{
						switch (this.m_Step)
						{
						case MenuEventQuest.FrameTask.BoardTask.EStep.FRAME_IN:
							if (!this.isPlaying())
							{
								this.enableButton();
								this.m_Step = MenuEventQuest.FrameTask.BoardTask.EStep.ACTIVE;
							}
							break;
						case MenuEventQuest.FrameTask.BoardTask.EStep.ACTIVE:
							// A touch on the detail button only starts the WAIT step; the web view
							// opens after release, and only if the button's tap animation is
							// running.
							if (this.m_PanelTask.IsTouchDetailButton())
							{
								this.m_Step = MenuEventQuest.FrameTask.BoardTask.EStep.WAIT;
							}
							else if (this.isBack())
							{
								this.frameOut();
							}
							else if (this.m_ButtonTask.IsTap())
							{
								// The link address is the event's common button path resolved by
								// Define.GetWebViewURI, followed by the user id.
								MenuEventQuest.Control.OpenWebView(Define.GetWebViewURI(this.m_EventData.cmn_btn_url) + App.MyPage.MenuEventQuest.MenuTask.getWebViewUserId(), new Action(this.closeWebView));
								this.m_Step = MenuEventQuest.FrameTask.BoardTask.EStep.WEBVIEW;
							}
							else
							{
								MenuEventQuest.FrameTask.BoardTask.QuestButtonTask[] array = this.m_aButtonTask;
								for (int i = 0; i < array.Length; i++)
								{
									MenuEventQuest.FrameTask.BoardTask.QuestButtonTask questButtonTask = array[i];
									if (questButtonTask.IsTap())
									{
										this.m_SelectButton = questButtonTask;
										this.m_Step = MenuEventQuest.FrameTask.BoardTask.EStep.DECISION;
										// Returns at once so paging is not checked in the same
										// frame as a quest selection.
										return;
									}
								}
								this.selectPage();
							}
							break;
						case MenuEventQuest.FrameTask.BoardTask.EStep.WAIT:
							if (!this.m_PanelTask.IsTouchDetailButton())
							{
								if (this.m_PanelTask.IsDetailButtonTapAnimation())
								{
									string str = "WebviewEventQuest/desc/";
									App.MyPage.Network.EventQuest.SEventData data = this.m_PanelTask.GetData();
									MenuEventQuest.Control.OpenWebView(Define.GetWebViewURI(str + data.ev_id) + App.MyPage.MenuEventQuest.MenuTask.getWebViewUserId(), new Action(this.closeWebView));
									this.m_Step = MenuEventQuest.FrameTask.BoardTask.EStep.WEBVIEW;
								}
								else
								{
									this.m_Step = MenuEventQuest.FrameTask.BoardTask.EStep.ACTIVE;
								}
							}
							break;
						// After the frame-out finishes, the back button is reset and the board
						// goes to IDLE, which FrameTask sees through IsBack.
						case MenuEventQuest.FrameTask.BoardTask.EStep.FRAME_OUT:
							if (!this.isPlaying())
							{
								this.m_BackButtonTask.Reset();
								this.idle();
							}
							break;
						}
					}
					/// <summary>
					/// Keeps the panel copy's countdown equal to the list panel's while the board
					/// is in use.
					/// </summary>
					protected override void lateExec()
					{
						MenuEventQuest.FrameTask.BoardTask.EStep step = this.m_Step;
						if (step != MenuEventQuest.FrameTask.BoardTask.EStep.IDLE)
						{
							this.m_PanelTask.SetRemainingTime(this.m_RemainingTimeFunction());
						}
					}
					/// <summary>
					/// Copies a common button of the given type onto the layer, parents it under
					/// the given part, registers it and initializes it.
					/// </summary>
					private MenuBaseTask.ButtonBaseTask copyButton(MenuBaseTask.ButtonBaseTask buttonTask, int iLayer, ECommonButtonType buttonType, int iParentPartNo)
					{
						App.MenuCommonControl.CopyButton(buttonTask, iLayer, buttonType);
						buttonTask.SetParentGameObject(base.getPartGameObject(iParentPartNo), UnityEngine.Vector3.zero);
						base.addTask(buttonTask);
						buttonTask.Initialize();
						return buttonTask;
					}
					/// <summary>
					/// Turns on every board input and sets m_bButtonEnable; disableButton below is
					/// its exact mirror and runs during frame-in and frame-out.
					/// </summary>
					private void enableButton()
					{
						this.m_PanelTask.EnableDetailButton();
						this.m_ButtonTask.Enable();
						this.m_BackButtonTask.Enable();
						this.m_LButtonTask.Enable();
						this.m_RButtonTask.Enable();
						if (this.m_CharaIconTask != null)
						{
							this.m_CharaIconTask.Enable();
						}
						MenuEventQuest.FrameTask.BoardTask.QuestButtonTask[] array = this.m_aButtonTask;
						for (int i = 0; i < array.Length; i++)
						{
							MenuEventQuest.FrameTask.BoardTask.QuestButtonTask questButtonTask = array[i];
							questButtonTask.EnableButton();
						}
						this.m_bButtonEnable = true;
					}
					private void disableButton()
					{
						this.m_PanelTask.DisableDetailButton();
						this.m_ButtonTask.Disable();
						this.m_BackButtonTask.Disable();
						this.m_LButtonTask.Disable();
						this.m_RButtonTask.Disable();
						if (this.m_CharaIconTask != null)
						{
							this.m_CharaIconTask.Disable();
						}
						MenuEventQuest.FrameTask.BoardTask.QuestButtonTask[] array = this.m_aButtonTask;
						for (int i = 0; i < array.Length; i++)
						{
							MenuEventQuest.FrameTask.BoardTask.QuestButtonTask questButtonTask = array[i];
							questButtonTask.DisableButton();
						}
						this.m_bButtonEnable = false;
					}
					private void idle()
					{
						this.m_PanelTask.SetActiveGameObject(false);
						base.SetActiveGameObject(false);
						base.sleepTask();
						this.m_Step = MenuEventQuest.FrameTask.BoardTask.EStep.IDLE;
					}
					private void frameIn()
					{
						this.m_PanelTask.FrameIn();
						base.playAnimation(0);
						this.disableButton();
						this.m_Step = MenuEventQuest.FrameTask.BoardTask.EStep.FRAME_IN;
					}
					private void frameOut()
					{
						this.m_PanelTask.FrameOut();
						base.playAnimation(1);
						this.disableButton();
						this.m_Step = MenuEventQuest.FrameTask.BoardTask.EStep.FRAME_OUT;
					}
					/// <summary>
					/// Shows one page. Slots past the page's entry count are hidden and the rest
					/// are filled. With more than one page, the left arrow is hidden on the first
					/// page and the right arrow on the last. Each page icon plays animation 1 for
					/// the current page and 0 for the others.
					/// </summary>
					private void setPage(int iPage)
					{
						this.m_iCurrentPage = iPage;
						MenuEventQuest.FrameTask.BoardTask.SPageData sPageData = this.m_PageDataList[this.m_iCurrentPage];
						int count = sPageData.dataList.Count;
						for (int i = 0; i < 4; i++)
						{
							if (i >= count)
							{
								this.m_aButtonTask[i].SetActiveGameObject(false);
							}
							else
							{
								this.m_aButtonTask[i].SetActiveGameObject(true);
								this.m_aButtonTask[i].SetData(this.m_PageDataList[this.m_iCurrentPage].dataList[i]);
							}
						}
						int count2 = this.m_PageDataList.Count;
						if (count2 > 1)
						{
							if (this.m_iCurrentPage == 0)
							{
								this.m_LButtonTask.SetActiveGameObject(false);
								this.m_RButtonTask.SetActiveGameObject(true);
							}
							else if (this.m_iCurrentPage == count2 - 1)
							{
								this.m_LButtonTask.SetActiveGameObject(true);
								this.m_RButtonTask.SetActiveGameObject(false);
							}
							else
							{
								this.m_LButtonTask.SetActiveGameObject(true);
								this.m_RButtonTask.SetActiveGameObject(true);
							}
							for (int i = 0; i < count2; i++)
							{
								if (i == this.m_iCurrentPage)
								{
									this.m_aPageIconTask[i].PlayAnimation(1);
								}
								else
								{
									this.m_aPageIconTask[i].PlayAnimation(0);
								}
							}
						}
						else
						{
							this.m_LButtonTask.SetActiveGameObject(false);
							this.m_RButtonTask.SetActiveGameObject(false);
						}
					}
					/// <summary>
					/// Moves one page back or forward. The arrow buttons have priority. Otherwise,
					/// while input is enabled, a press inside part 22 with a rightward flick or
					/// swipe goes back and a leftward one goes forward, each only if such a page
					/// exists. Arrows need no range check, since setPage hides them at the ends.
					/// </summary>
					private void selectPage()
					{
						int num = 0;
						if (this.m_LButtonTask.IsTap())
						{
							num--;
						}
						else if (this.m_RButtonTask.IsTap())
						{
							num++;
						}
						else if (this.m_bButtonEnable && base.isContainsPoint(22, this.getPushLocalPosition()))
						{
							if (this.m_iCurrentPage > 0 && (this.isPushKey(EInputKey.FLICK_RIGHT) || this.isPushKey(EInputKey.SWIPE_RIGHT)))
							{
								num--;
							}
							else if (this.m_iCurrentPage < this.m_PageDataList.Count - 1 && (this.isPushKey(EInputKey.FLICK_LEFT) || this.isPushKey(EInputKey.SWIPE_LEFT)))
							{
								num++;
							}
						}
						if (num != 0)
						{
							this.setPage(this.m_iCurrentPage + num);
						}
					}
					/// <summary>
					/// Goes back on the back button, or, while input is enabled, on a tap on part
					/// 23, which also plays sound effect 102.
					/// </summary>
					private bool isBack()
					{
						bool result;
						if (this.m_BackButtonTask.IsTap())
						{
							result = true;
						}
						else
						{
							if (this.m_bButtonEnable)
							{
								if (base.IsTapPart(23))
								{
									base.playSE(102, null, 1f, null);
									result = true;
									return result;
								}
							}
							result = false;
						}
						return result;
					}
					private void closeWebView()
					{
						this.m_Step = MenuEventQuest.FrameTask.BoardTask.EStep.ACTIVE;
					}
				}
				/// <summary>
				/// Quest check task that sends its network requests through the owning
				/// MenuEventQuest.
				/// </summary>
				private class CheckTask : MenuBaseObj.QuestCheckTask
				{
					public CheckTask(SQuestData data, Action<SQuestData> transitionCallback) : base(data, transitionCallback)
					{
					}
					protected override void requestCommunication(App.MyPage.Network.ObjBase obj)
					{
						MenuEventQuest.Control.RequestCommunication<App.MyPage.Network.ObjBase>(obj);
					}
				}
				/// <summary>
				/// CHECK waits for the CheckTask to end. WINDOW and END take no action in exec;
				/// they are left only through the window callback or a menu change.
				/// </summary>
				private enum EStep
				{
					SELECT_CATEGORY = 0,
					SELECT_WAIT,
					SELECT_BATTLE,
					CHECK,
					WEBVIEW,
					WINDOW,
					END
				}
				private const string c_m_DetailBaseUri = "WebviewEventQuest/desc/";
				private ScrollArea m_ScrollArea;
				private MenuBaseTask.MenuPartTask m_ScrollBarTask;
				private List<MenuEventQuest.FrameTask.PanelTask> m_PanelList;
				private MenuEventQuest.FrameTask.PanelTask m_SelectPanel;
				private MenuEventQuest.FrameTask.BoardTask m_BoardTask;
				private UnityEngine.Vector3[] m_avBounds;
				/// <summary>
				/// Offset between list rows, taken from the distance between content parts 2 and 1;
				/// row i is placed at i times its y.
				/// </summary>
				private UnityEngine.Vector3 m_vAddPanelPos;
				/// <summary>
				/// Height available for the list, worked out in initialize from the list bounds,
				/// the first row position and half a panel's height.
				/// </summary>
				private float m_fPanelDrawHeight;
				/// <summary>
				/// Furthest scroll offset: the draw height minus the y step times the row count,
				/// floored at 0. A value of 0 means the list fits and the scroll bar is not moved.
				/// </summary>
				private float m_fBottom;
				/// <summary>
				/// Distance the scroll bar can travel: the track height times one minus the bar's
				/// scale.
				/// </summary>
				private float m_fScrollBottom;
				private App.MyPage.Network.EventQuest.SEventData[] m_aEventData;
				private Task m_Task;
				private MenuEventQuest.FrameTask.EStep m_Step;
				public FrameTask()
				{
				}
				public void SetData(App.MyPage.Network.EventQuest.SEventData[] aEventData)
				{
					this.m_aEventData = aEventData;
				}
				/// <summary>
				/// Removes every list panel, whose own cleanUp destroys its GameObject, and clears
				/// the board. startUp calls this first, so each start rebuilds the list from
				/// m_aEventData.
				/// </summary>
				public void CleanUp()
				{
					List<MenuEventQuest.FrameTask.PanelTask>.Enumerator enumerator = this.m_PanelList.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							MenuEventQuest.FrameTask.PanelTask current = enumerator.Current;
							base.removeTask(current);
						}
					}
					finally
					{
						((IDisposable)enumerator).Dispose();
					}
					this.m_PanelList.Clear();
					this.m_BoardTask.CleanUp();
				}
				/// <summary>
				/// Measures the list layout from content parts, sets up the scroll area and scroll
				/// bar, and creates the board's panel copy from the panel template. That copy is
				/// not added to m_PanelList. Its objects and the templates go to the board through
				/// SetObj, before the board's own initialize runs.
				/// </summary>
				protected override void initialize()
				{
					MenuBaseTask.MenuPartTask contentTask = base.getContentTask(0);
					UnityEngine.GameObject partGameObject = contentTask.GetPartGameObject(1);
					UnityEngine.GameObject partGameObject2 = contentTask.GetPartGameObject(2);
					UnityEngine.Vector3[] bounds = contentTask.GetBounds(7);
					MenuBaseTask.MenuPartTask contentTask2 = base.getContentTask(2);
					contentTask2.PlayAnimation(0);
					contentTask2.ForceUpdate();
					UnityEngine.Vector2[] bounds2 = contentTask2.GetBounds();
					// Uses content 2 forced to animation 0 to get the panel height for this layout
					// calculation.
					this.m_fPanelDrawHeight = bounds[3].y - bounds[0].y + (bounds[0].y - (partGameObject.transform.localPosition.y + UnityEngine.Mathf.Abs(bounds2[3].y - bounds2[0].y) * 0.5f));
					this.m_ScrollArea = new ScrollArea(partGameObject);
					this.m_ScrollArea.SetTouchArea(bounds);
					this.m_ScrollBarTask = base.getContentTask(3);
					this.m_ScrollBarTask.SetParentGameObject(base.getContentTask(0).GetPartGameObject(5));
					this.m_avBounds = contentTask.GetWorldBounds(7);
					this.m_vAddPanelPos = partGameObject2.transform.localPosition - partGameObject.transform.localPosition;
					this.m_PanelList = new List<MenuEventQuest.FrameTask.PanelTask>();
					this.m_BoardTask = (MenuEventQuest.FrameTask.BoardTask)base.getContentTask(4);
					MenuEventQuest.FrameTask.PanelTask panelTask = new MenuEventQuest.FrameTask.PanelTask(this.m_avBounds);
					panelTask.Copy(contentTask2, contentTask2.GetGameObject().layer);
					panelTask.SetParentGameObject(partGameObject, UnityEngine.Vector3.zero);
					this.m_BoardTask.SetObj(panelTask, (MenuEventQuest.FrameTask.PageButtonTask)base.getContentTask(8), (MenuEventQuest.FrameTask.PageButtonTask)base.getContentTask(9), base.getContentTask(7), base.getContentTask(5), base.getContentTask(6), base.getContentTask(10), base.getContentTask(11), base.getContentTask(12));
				}
				/// <summary>
				/// SetData must have supplied the event array before this runs; a panel is created
				/// for each event in order.
				/// </summary>
				protected override void startUp()
				{
					this.CleanUp();
					this.m_ScrollArea.Reset();
					MenuBaseTask.MenuPartTask contentTask = base.getContentTask(2);
					int layer = contentTask.GetGameObject().layer;
					int num = this.m_aEventData.Length;
					for (int i = 0; i < num; i++)
					{
						this.addPanel(i, contentTask, layer, this.m_aEventData[i]);
					}
					float num2 = this.m_vAddPanelPos.y * (float)num;
					this.m_fBottom = (num2 - this.m_fPanelDrawHeight) * -1f;
					if (this.m_fBottom < 0f)
					{
						this.m_fBottom = 0f;
					}
					this.m_ScrollArea.SetScrollArea(new UnityEngine.Vector2[]
					{
						new UnityEngine.Vector2(0f, 0f),
						new UnityEngine.Vector2(0f, this.m_fBottom)
					});
					// The scroll bar's scale is the visible fraction of the list, draw height over
					// total row span, or 1 when nothing scrolls.
					float num3 = 1f;
					if (this.m_fBottom > 0f)
					{
						num3 = this.m_fPanelDrawHeight / num2;
					}
					this.m_ScrollBarTask.SetPosition(UnityEngine.Vector3.zero);
					this.m_ScrollBarTask.SetScale(new UnityEngine.Vector3(1f, num3, 1f));
					UnityEngine.Vector3[] worldBounds = base.getContentTask(0).GetWorldBounds(6);
					float num4 = UnityEngine.Mathf.Abs(worldBounds[3].y - worldBounds[0].y);
					this.m_fScrollBottom = num4 - num4 * num3;
					this.m_Step = MenuEventQuest.FrameTask.EStep.SELECT_CATEGORY;
				}
				/// <summary>
				/// SELECT_CATEGORY handles scrolling and panel taps. SELECT_WAIT waits for every
				/// panel's frame-out to finish before opening the board. SELECT_BATTLE waits for
				/// the board to go back or to pick a quest. CHECK waits for the check task to end.
				/// </summary>
				protected override void exec()
				{
					switch (this.m_Step)
					{
					case MenuEventQuest.FrameTask.EStep.SELECT_CATEGORY:
					{
						this.m_ScrollArea.Update();
						if (this.m_fBottom > 0f)
						{
							UnityEngine.Vector2 vector = this.m_ScrollBarTask.GetPosition();
							// Maps the scroll offset onto the bar's travel. For example, with a
							// travel of 300 and the list scrolled halfway, so that the offset over
							// m_fBottom is 0.5, the bar's y becomes -150.
							vector.y = this.m_fScrollBottom * (this.m_ScrollArea.GetGameObject().transform.localPosition.y / this.m_fBottom) * -1f;
							this.m_ScrollBarTask.SetPosition(vector);
						}
						List<MenuEventQuest.FrameTask.PanelTask>.Enumerator enumerator = this.m_PanelList.GetEnumerator();
						try
						{
							while (enumerator.MoveNext())
							{
								MenuEventQuest.FrameTask.PanelTask current = enumerator.Current;
								if (current.IsTap())
								{
									// A closed event opens the message window, whose close reloads
									// this menu, instead of opening the board.
									if (current.IsClosed())
									{
										this.openWindow(base.getMessage(278), base.getMessage(279));
										break;
									}
									this.m_SelectPanel = current;
									this.selectBattle();
									break;
								}
								else if (current.IsTapDetailButton())
								{
									string str = "WebviewEventQuest/desc/";
									App.MyPage.Network.EventQuest.SEventData data = current.GetData();
									MenuEventQuest.Control.OpenWebView(Define.GetWebViewURI(str + data.ev_id) + App.MyPage.MenuEventQuest.MenuTask.getWebViewUserId(), new Action(this.closeWebView));
									this.m_Step = MenuEventQuest.FrameTask.EStep.WEBVIEW;
									break;
								}
							}
						}
						finally
						{
							((IDisposable)enumerator).Dispose();
						}
						break;
					}
					case MenuEventQuest.FrameTask.EStep.SELECT_WAIT:
					{
						bool flag = false;
						List<MenuEventQuest.FrameTask.PanelTask>.Enumerator enumerator = this.m_PanelList.GetEnumerator();
						try
						{
							while (enumerator.MoveNext())
							{
								MenuEventQuest.FrameTask.PanelTask current2 = enumerator.Current;
								if (current2.IsPlaying())
								{
									flag = true;
									break;
								}
							}
						}
						finally
						{
							((IDisposable)enumerator).Dispose();
						}
						if (!flag)
						{
							// The board shares the tapped panel's countdown through its
							// GetRemainingTime method, so both show the same time.
							this.m_BoardTask.Active(this.m_SelectPanel.GetData(), new Func<double>(this.m_SelectPanel.GetRemainingTime));
							this.m_Step = MenuEventQuest.FrameTask.EStep.SELECT_BATTLE;
						}
						break;
					}
					case MenuEventQuest.FrameTask.EStep.SELECT_BATTLE:
						if (this.m_BoardTask.IsBack())
						{
							List<MenuEventQuest.FrameTask.PanelTask>.Enumerator enumerator = this.m_PanelList.GetEnumerator();
							try
							{
								while (enumerator.MoveNext())
								{
									MenuEventQuest.FrameTask.PanelTask current3 = enumerator.Current;
									current3.FrameIn();
								}
							}
							finally
							{
								((IDisposable)enumerator).Dispose();
							}
							this.m_Step = MenuEventQuest.FrameTask.EStep.SELECT_CATEGORY;
						}
						else if (this.m_BoardTask.IsDecision())
						{
							// The event can close while the board is open; then the window opens
							// instead of starting the check.
							if (this.m_SelectPanel.IsClosed())
							{
								this.openWindow(base.getMessage(278), base.getMessage(279));
							}
							else
							{
								this.m_Task = base.addTask(new MenuEventQuest.FrameTask.CheckTask(this.m_BoardTask.GetQuestData(), new Action<SQuestData>(this.transitionQuest)));
								this.m_Step = MenuEventQuest.FrameTask.EStep.CHECK;
							}
						}
						break;
					case MenuEventQuest.FrameTask.EStep.CHECK:
						// When the check task ends without leaving the menu, the board is returned
						// to input.
						if (this.m_Task.IsEnd())
						{
							this.m_BoardTask.Reset();
							this.m_Step = MenuEventQuest.FrameTask.EStep.SELECT_BATTLE;
						}
						break;
					}
				}
				protected override int getLoadDataIndex()
				{
					return 9;
				}
				/// <summary>
				/// Chooses the task type for each content index. Index 4 is the board, 8 and 9 the
				/// page arrows, and 2, 5, 6, 7, 10, 11 and 12 plain template parts; the indices
				/// match the getContentTask calls in initialize.
				/// </summary>
				protected override SpriteStudio.CombineTask.ContentTask createContentTask(int iAnimationIndex)
				{
					SpriteStudio.CombineTask.ContentTask result;
					switch (iAnimationIndex)
					{
					case 4:
						result = new MenuEventQuest.FrameTask.BoardTask();
						break;
					case 2:
					case 5:
					case 6:
					case 7:
					case 10:
					case 11:
					case 12:
						result = new MenuBaseTask.OriginalPartTask();
						break;
					case 8:
					case 9:
						result = new MenuEventQuest.FrameTask.PageButtonTask();
						break;
					default:
						result = base.createContentTask(iAnimationIndex);
						break;
					}
					return result;
				}
				/// <summary>
				/// Overrides of the base enable and disable hooks that forward to every list panel
				/// and to the board.
				/// </summary>
				protected override void enableButton()
				{
					this.enablePanel();
					this.m_BoardTask.EnableButton();
				}
				protected override void disableButton()
				{
					this.disablePanel();
					this.m_BoardTask.DisableButton();
				}
				/// <summary>
				/// Copies the panel template onto the layer, registers it and places it in the
				/// scroll area at row iNo, offset by m_vAddPanelPos.y times iNo. Initialize must
				/// come before SetData, because the panel creates its detail button there.
				/// </summary>
				private void addPanel(int iNo, MenuBaseTask.MenuPartTask originalPanelTask, int iLayer, App.MyPage.Network.EventQuest.SEventData eventData)
				{
					MenuEventQuest.FrameTask.PanelTask panelTask = new MenuEventQuest.FrameTask.PanelTask(this.m_avBounds);
					panelTask.Copy(originalPanelTask, iLayer);
					base.addTask(panelTask);
					panelTask.SetParentGameObject(this.m_ScrollArea.GetGameObject(), new UnityEngine.Vector3(0f, this.m_vAddPanelPos.y * (float)iNo, 0f));
					panelTask.Initialize();
					panelTask.SetData(eventData);
					this.m_PanelList.Add(panelTask);
				}
				private void enablePanel()
				{
					List<MenuEventQuest.FrameTask.PanelTask>.Enumerator enumerator = this.m_PanelList.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							MenuEventQuest.FrameTask.PanelTask current = enumerator.Current;
							current.Enable();
						}
					}
					finally
					{
						((IDisposable)enumerator).Dispose();
					}
				}
				private void disablePanel()
				{
					List<MenuEventQuest.FrameTask.PanelTask>.Enumerator enumerator = this.m_PanelList.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							MenuEventQuest.FrameTask.PanelTask current = enumerator.Current;
							current.Disable();
						}
					}
					finally
					{
						((IDisposable)enumerator).Dispose();
					}
				}
				/// <summary>
				/// Fades out, opens a message window and disables the page's buttons; closeWindow
				/// reverses this and reloads the event quest menu.
				/// </summary>
				private void openWindow(string title, string body)
				{
					App.Control.SetFadeData(SpriteStudio.Define.TopLayer, -2f * SpriteStudio.Define.ObjectSpace, 0.6f, false);
					App.Control.FadeOut(UnityEngine.Color.black, 0.2f);
					App.MenuCommonControl.OpenWindow(title, body, new Action(this.closeWindow));
					App.MyPage.Control.DisableButton();
					this.m_Step = MenuEventQuest.FrameTask.EStep.WINDOW;
				}
				private void closeWindow()
				{
					App.MyPage.Control.EnableButton();
					App.Control.FadeIn(UnityEngine.Color.black, 0.2f);
					App.MyPage.Control.ChangeMenu(EMenu.EVENT_QUEST);
					this.m_Step = MenuEventQuest.FrameTask.EStep.END;
				}
				/// <summary>
				/// Frames out all list panels; exec then waits in SELECT_WAIT until none is still
				/// playing.
				/// </summary>
				private void selectBattle()
				{
					List<MenuEventQuest.FrameTask.PanelTask>.Enumerator enumerator = this.m_PanelList.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							MenuEventQuest.FrameTask.PanelTask current = enumerator.Current;
							current.FrameOut();
						}
					}
					finally
					{
						((IDisposable)enumerator).Dispose();
					}
					this.m_Step = MenuEventQuest.FrameTask.EStep.SELECT_WAIT;
				}
				private void closeWebView()
				{
					this.m_Step = MenuEventQuest.FrameTask.EStep.SELECT_CATEGORY;
				}
				/// <summary>
				/// Stores the quest for the confirmation screen, makes that screen return here, and
				/// switches menus.
				/// </summary>
				private void transitionQuest(SQuestData data)
				{
					MenuBaseObj.getTemporaryData().SetQuestData(data);
					App.MyPage.Control.SetQuestConfirmReturnMenu(EMenu.EVENT_QUEST);
					App.MyPage.Control.ChangeMenu(EMenu.QUEST_CONFIRM);
					this.m_Step = MenuEventQuest.FrameTask.EStep.END;
				}
			}
			private enum EStep
			{
				IDLE = 0,
				WEBVIEW
			}
			/// <summary>
			/// Static bridge that lets the nested tasks reach the current MenuEventQuest. It is set
			/// in initialize and cleared in onDestroy, so it works only while an instance is
			/// registered.
			/// </summary>
			private static class Control
			{
				private static MenuEventQuest s_m_Instance;
				static Control()
				{
					MenuEventQuest.Control.s_m_Instance = null;
				}
				public static void SetInstance(MenuEventQuest instance)
				{
					MenuEventQuest.Control.s_m_Instance = instance;
				}
				public static UnityEngine.Object GetResource(ResourceDefine.ECategory category, int iIndex)
				{
					return MenuEventQuest.Control.s_m_Instance.getResource(category, iIndex);
				}
				public static void OpenWebView(string uri, Action closeCallback)
				{
					MenuEventQuest.Control.s_m_Instance.OpenWebView(uri, closeCallback);
				}
				public static T RequestCommunication<T>(T obj) where T : App.MyPage.Network.ObjBase
				{
					return MenuEventQuest.Control.s_m_Instance.requestCommunication<T>(obj);
				}
			}
			private MenuEventQuest.FrameTask m_FrameTask;
			private App.MyPage.Network.ObjBase m_NetworkObj;
			private Task m_Task;
			private Action m_CloseCallback;
			private MenuEventQuest.EStep m_Step;
			public MenuEventQuest()
			{
			}
			/// <summary>
			/// Only one web view callback is held at a time. exec restores the buttons and fade
			/// when the web view task ends, then calls it.
			/// </summary>
			public void OpenWebView(string uri, Action closeCallback)
			{
				this.m_CloseCallback = closeCallback;
				App.Control.SetFadeData(SpriteStudio.Define.TopLayer, -2f * SpriteStudio.Define.ObjectSpace, 0.6f, false);
				App.Control.FadeOut(UnityEngine.Color.black, 0.2f);
				this.m_Task = base.addTask<Task>(App.MenuCommonControl.CreateWebViewTask(uri, null));
				App.MyPage.Control.DisableButton();
				this.m_Step = MenuEventQuest.EStep.WEBVIEW;
			}
			protected override string getObjName()
			{
				return "MenuEventQuest";
			}
			protected override void initialize()
			{
				MenuEventQuest.Control.SetInstance(this);
				this.m_FrameTask = base.addMenuTask<MenuEventQuest.FrameTask>(new MenuEventQuest.FrameTask());
			}
			protected override void start()
			{
				// Reads the event list from the response to the request made in getReady.
				App.MyPage.Network.EventQuest.SEventQuestTop responseData = this.m_NetworkObj.GetResponseData<App.MyPage.Network.EventQuest.SEventQuestTop>();
				this.m_FrameTask.SetData(responseData.event_list);
				this.m_Step = MenuEventQuest.EStep.IDLE;
			}
			/// <summary>
			/// Only the WEBVIEW step does work, finishing the web view opened through OpenWebView.
			/// </summary>
			protected override void exec()
			{
				MenuEventQuest.EStep step = this.m_Step;
				if (step == MenuEventQuest.EStep.WEBVIEW)
				{
					if (this.m_Task.IsEnd())
					{
						App.MyPage.Control.EnableButton();
						App.Control.FadeIn(UnityEngine.Color.black, 0.2f);
						this.m_CloseCallback();
						this.m_Step = MenuEventQuest.EStep.IDLE;
					}
				}
			}
			protected override void onDestroy()
			{
				MenuEventQuest.Control.SetInstance(null);
			}
			protected override bool isReady()
			{
				return !this.m_NetworkObj.IsEnd();
			}
			/// <summary>
			/// Sends the event quest top request; preparation and start read its response later.
			/// </summary>
			protected override void getReady()
			{
				this.m_NetworkObj = this.requestCommunication<App.MyPage.Network.EventQuest.ReqEventQuestTop>(new App.MyPage.Network.EventQuest.ReqEventQuestTop());
			}
			/// <summary>
			/// Loads the three DB message groups used by the board and quest slots, and requests
			/// one banner per event. isPreparation waits for both to finish.
			/// </summary>
			protected override void preparation()
			{
				base.loadDBMessage(9);
				base.loadDBMessage(12);
				base.loadDBMessage(2);
				App.MyPage.Network.EventQuest.SEventQuestTop responseData = this.m_NetworkObj.GetResponseData<App.MyPage.Network.EventQuest.SEventQuestTop>();
				App.MyPage.Network.EventQuest.SEventData[] event_list = responseData.event_list;
				for (int i = 0; i < event_list.Length; i++)
				{
					App.MyPage.Network.EventQuest.SEventData sEventData = event_list[i];
					this.loadResource((AppSystem.ResourceLoadSuccessCallback)null, ResourceDefine.ECategory.EVENTQUESTBANNER, sEventData.banner_id);
				}
			}
			protected override bool isPreparation()
			{
				bool result;
				if (base.isLoadingDBMessage())
				{
					result = true;
				}
				else
				{
					result = this.isLoading(ResourceDefine.ECategory.EVENTQUESTBANNER);
				}
				return result;
			}
			/// <summary>
			/// Clears the list and board, then releases each banner loaded in preparation. Banners
			/// are released only when a request was made, since the list comes from that response.
			/// </summary>
			protected override void cleanUp()
			{
				this.m_FrameTask.CleanUp();
				if (this.m_NetworkObj != null)
				{
					App.MyPage.Network.EventQuest.SEventQuestTop responseData = this.m_NetworkObj.GetResponseData<App.MyPage.Network.EventQuest.SEventQuestTop>();
					App.MyPage.Network.EventQuest.SEventData[] event_list = responseData.event_list;
					for (int i = 0; i < event_list.Length; i++)
					{
						App.MyPage.Network.EventQuest.SEventData sEventData = event_list[i];
						this.releaseResource(ResourceDefine.ECategory.EVENTQUESTBANNER, sEventData.banner_id);
					}
				}
			}
		}
	}
}
