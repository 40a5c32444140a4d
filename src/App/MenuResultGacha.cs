/*
 * Runs a gacha offered on a result screen. FrameTask shows the offered character's portrait,
 * stats, skill and rarity, plus a run button labelled with the cost, and the m_Step state machine
 * in exec moves through confirmation windows, the request, wipes and the effect. A successful
 * request lowers the magic stone balance and swaps in the next offer. When the effect ends, a
 * prize leaves the menu and a miss returns to idle for another try. The static Control holds the
 * live MenuResultGacha so nested tasks and request objects can send requests and release
 * resources; initialize registers it and onDestroy clears it.
 */
using UnityEngine;
using App.MyPage.Network;
using App.MyPage.Network.Gacha;
using App.MyPage.Network.QuestResult;

namespace App
{
	namespace MyPage
	{
		public class MenuResultGacha : MenuGachaBase
		{
			public override bool IsDisableLoginBonus()
			{
				return true;
			}

			protected override string getObjName()
			{
				return "MenuResultGacha";
			}

			protected override void initialize()
			{
				// Registration comes before the frame task is added, because FrameTask and its
				// request classes reach this instance only through Control.
				Control.SetInstance(this);

				m_FrameTask = addMenuTask(new FrameTask());
			}

			protected override void onDestroy()
			{
				Control.SetInstance(null);
			}

			/// <summary>
			/// Reports true while the DB message loads queued in getReady are still in progress.
			/// </summary>
			protected override bool isReady()
			{
				if (isLoadingDBMessage())
					return true;

				if (isLoadingDBMessage())
					return true;

				return false;
			}

			/// <summary>
			/// Queues the DB message sets read later through getDBMessage; set 2 supplies the
			/// character name in FrameTask.startUp.
			/// </summary>
			protected override void getReady()
			{
				loadDBMessage(2);
				loadDBMessage(6);
				loadDBMessage(7);
				loadDBMessage(12);
			}
			protected override void cleanUp()
			{
				m_FrameTask.CleanUp();
			}

			private FrameTask m_FrameTask;

			//========================================================================
			// フレーム
			private class FrameTask : MenuTask
			{
				/// <summary>
				/// Releases the character resource through the static Control, so this must run
				/// while the instance is still registered. Nulling m_CharaTask turns a second call
				/// into a no-op.
				/// </summary>
				public void CleanUp()
				{
					if (m_CharaTask != null)
					{
						Control.ReleaseResource(m_CharaTask.GetLoadDataCategory(), m_CharaTask.GetId());
						removeTask(m_CharaTask);
						m_CharaTask = null;
					}
				}

				/// <summary>
				/// Content task 1 is the board: its layer is copied onto every sub-task built here,
				/// and each sub-task is parented to a numbered board part. The status board, skill
				/// board and rarity icon start hidden and are toggled by show.
				/// </summary>
				protected override void initialize()
				{
					base.initialize();

					MenuPartTask board = getContentTask(1);
					int iLayer = board.GetGameObject().layer;

					//→ ボタン
					m_ButtonTask = (ButtonTask)getContentTask(2);
					m_ButtonTask.SetParentGameObject(board.GetPartGameObject(8), Vector3.zero);
					m_ButtonTask.SetText(1, string.Format(getMessage(162), 1));
					//------------
					// 戻るボタン
					m_BackButton = addButtonTask<CommonBackButtonTask>(new CommonBackButtonTask());
					App.MenuCommonControl.CopyButton(
							m_BackButton,
							iLayer,
							ECommonButtonType.RED_S
					);
					m_BackButton.SetParentGameObject(board.GetPartGameObject(9), Vector3.zero);
					addTask(m_BackButton);
					m_BackButton.Initialize();
					m_BackButton.SetText(getMessage(49));

					board.SetText(2, getMessage(50));
					// Content task 3 is moved under the run button; setGachaData then shows it
					// only when campaign_id is above zero.
					getContentTask(3).SetParentGameObject(m_ButtonTask.GetPartGameObject(4), Vector3.zero);

					//==============
					// ＳＴキャラタスク
					m_PresentaionBoard = new PresentationCharaBoardTask();
					MenuCommonControl.CopyPresentationCharaBoard(m_PresentaionBoard, iLayer);
					m_PresentaionBoard.SetParentGameObject(board.GetPartGameObject(6), Vector3.zero);
					this.addTask(m_PresentaionBoard);
					m_PresentaionBoard.Initialize();
					m_PresentaionBoard.SetActiveGameObject(false);

					//==============
					// スキルタスク
					m_SkillBoard = new SkillBoardTask();
					MenuCommonControl.CopySkillBoard(m_SkillBoard, iLayer);
					m_SkillBoard.SetParentGameObject(board.GetPartGameObject(7), Vector3.zero);
					this.addTask(m_SkillBoard);
					m_SkillBoard.Initialize();
					m_SkillBoard.SetActiveGameObject(false);

					//==============
					// レアリティアイコン
					m_RarityIcon = new RarityIconTask();
					MenuCommonControl.CopyRarityIcon(m_RarityIcon, iLayer);
					m_RarityIcon.SetParentGameObject(board.GetPartGameObject(5), Vector3.zero);
					this.addTask(m_RarityIcon);
					m_RarityIcon.Initialize();
					m_RarityIcon.SetActiveGameObject(false);
				}

				protected override void startUp()
				{
					MenuPartTask bg = getContentTask(0);
					MenuPartTask board = getContentTask(1);

					// m_Data must be set before setGachaData, which reads cost, campaign_id and
					// explain from it.
					m_Data = getTemporaryData().GetResultGachaData().Value;
					setGachaData();

					SResultGachaChara charaData = m_Data.chara;

					//================
					// キャラ
					m_CharaTask = new CharaTask(charaData.pic_id);
					m_CharaTask.SetParentGameObject(bg.GetPartGameObject(5), Vector3.zero);
					addTask(m_CharaTask);

					board.SetText(4, getDBMessage(2, charaData.chara_id));
					// ＳＴ
					m_PresentaionBoard.SetData(1, charaData.init_hp, charaData.init_atk, charaData.attr_id);
					setSkillBoard(m_SkillBoard, charaData.skill);
					// レア度
					m_RarityIcon.SetRarity((Define.ERarity)charaData.rarity);
					//--------

					m_bHit = false;

					m_Step = EStep.IDLE;

					// While the tutorial flag is still 0, buttons are disabled here so nothing can
					// be tapped before menuStart opens the tutorial window; windowEnd re-enables
					// them.
					if (App.Control.GetPrefs(c_m_PrefsKey, 0) == 0)
					{
						App.MyPage.Control.DisableButton();
					}

					playJingle(8);
				}

				/// <summary>
				/// On the first visit the flag is written as 1 at once, the screen is dimmed and
				/// the tutorial window opens; its close callback windowEnd brings the step back to
				/// IDLE.
				/// </summary>
				protected override void menuStart()
				{
					if (App.Control.GetPrefs(c_m_PrefsKey, 0) == 0)
					{
						App.Control.SetPrefs(c_m_PrefsKey, 1);

						App.Control.SetFadeData(SpriteStudio.Define.TopLayer, -2f * SpriteStudio.Define.ObjectSpace, 0.6f, false);
						App.Control.FadeOut(Color.black, 0.2f);

						string title = getMessage(256);
						string body = getMessage(252);

						App.MenuCommonControl.OpenWindow(title, body, windowEnd);

						App.MyPage.Control.DisableButton();

						m_Step = EStep.TUTORIAL;
					}
				}

				protected override void exec()
				{
					// WINDOW_WAIT, COMMUNICATION_WAIT, WAIT, END and TUTORIAL have no case, so in
					// those steps nothing moves until a callback changes m_Step.
					switch (m_Step)
					{
						case EStep.IDLE:
							if (m_BackButton.IsTap())
							{
								openSelectWindow(getMessage(52), getMessage(53), returnConfirm);
							}
							else
							if (m_ButtonTask.IsTap() == true)
							{
								// At cost 0 the confirmation is skipped. Otherwise the window
								// shows the cost and current balance, and runConfirm decides.
								if (m_Data.cost > 0)
								{
									openSelectWindow(getMessage(56), string.Format(getMessage(57), m_Data.cost, getTemporaryData().MagicStone), runConfirm);
								}
								else
								{
									run();
								}
							}
							break;

						// Waits for the purchase task started in lackStone.
						case EStep.TASK_WAIT:
							if (m_Task.IsEnd() == false)
								break;

							windowEnd();
							break;

						// Runs after the wipe-out begun in run. The effect task is attached beside
						// the frame, the button labels are refreshed from the m_Data set in
						// success, and the frame and status bar are hidden while the effect plays.
						case EStep.WIPE_OUT:
							if (Control.IsPlayingWipe() == true)
								break;

							addTask(m_EffectTask);
							m_EffectTask.SetParentGameObject(getGameObject().transform.parent.gameObject);

							setGachaData();

							getGameObject().SetActive(false);
							App.MyPage.Control.ShowStatus(false);

							m_Step = EStep.GETREADY;

							break;

						// Stays in this step while m_EffectTask.IsReady() returns true, and starts
						// the wipe-in once it returns false.
						case EStep.GETREADY:
							if (m_EffectTask.IsReady() == true)
								break;

							Control.WipeIn();
							m_Step = EStep.WIPE_IN;
							break;

						// Once the wipe-in ends, the effect starts and the step becomes WAIT,
						// which lasts until effectEnd is called back.
						case EStep.WIPE_IN:
							if (Control.IsPlayingWipe() == true)
								break;

							Control.DisableWipe();
							m_EffectTask.StartUp();

							m_Step = EStep.WAIT;

							break;

						// Entered from reStartSuccess; once its wipe-in ends, windowEnd restores
						// the buttons and IDLE.
						case EStep.RE_START:
							if (Control.IsPlayingWipe() == true)
								break;

							Control.DisableWipe();

							windowEnd();
							break;
					}
				}

				class BgTask : MenuPartTask
				{
					protected override void initialize()
					{
						setLoop(true);
					}
				}
				protected override int getLoadDataIndex()
				{
					return 14;
				}

				/// <summary>
				/// Animation index 0 becomes the looping BgTask and index 2 the run ButtonTask; the
				/// getContentTask indices used above refer to these.
				/// </summary>
				protected override SpriteStudio.CombineTask.ContentTask createContentTask(int iAnimationIndex)
				{
					switch (iAnimationIndex)
					{
						case 0:
							{
								return new BgTask();
							}
						case 2:
							{
								return addButtonTask(new ButtonTask());
							}
						default:
							{
								return base.createContentTask(iAnimationIndex);
							}
					}
				}

				class CharaTask : CharaBaseTask
				{
					public CharaTask(int iId)
						: base(iId)
					{
						return;
					}

					protected override ResourceDefine.ECategory getLoadDataCategory()
					{
						return ResourceDefine.ECategory.CHARA_B;
					}

					/// <summary>
					/// Copies the parent's layer, so the object must already be parented; startUp
					/// parents it before addTask.
					/// </summary>
					protected override void setLayer()
					{
						GameObject obj = getGameObject();
						obj.layer = obj.transform.parent.gameObject.layer;
					}
				}

				/// <summary>
				/// Only the three info boards built in initialize are toggled here.
				/// </summary>
				protected override void show(bool bFlag)
				{
					//--------
					m_PresentaionBoard.SetActiveGameObject(bFlag);
					m_SkillBoard.SetActiveGameObject(bFlag);
					m_RarityIcon.SetActiveGameObject(bFlag);
				}

				/// <summary>
				/// Refreshes the run button from m_Data. Slot 2 gets the cost, or a message text
				/// when the cost is 0; slot 3 gets the explanation. Runs in startUp, in WIPE_OUT
				/// after a success, and after a restart.
				/// </summary>
				private void setGachaData()
				{
					if (m_Data.campaign_id > 0)
					{
						getContentTask(3).SetActiveGameObject(true);
					}
					else
					{
						getContentTask(3).SetActiveGameObject(false);
					}

					string strCost;

					if (m_Data.cost == 0)
					{
						strCost = getMessage(51);
					}
					else
					{
						strCost = m_Data.cost.ToString();
					}

					m_ButtonTask.SetText(2, strCost);
					m_ButtonTask.SetText(3, m_Data.explain);
				}

				/// <summary>
				/// Dims the screen, disables menu buttons and enters WINDOW_WAIT; exec ignores that
				/// step, so only closeCallback moves things on.
				/// </summary>
				private void openSelectWindow(string title, string body, System.Action<bool> closeCallback)
				{
					App.Control.SetFadeData(SpriteStudio.Define.TopLayer, -2f * SpriteStudio.Define.ObjectSpace, 0.6f, false);
					App.Control.FadeOut(Color.black, 0.2f);

					App.MyPage.Control.DisableButton();
					App.MenuCommonControl.OpenSelectWindow(title, body, closeCallback);

					m_Step = EStep.WINDOW_WAIT;
				}

				/// <summary>
				/// Undoes openSelectWindow: re-enables buttons, lifts the fade and returns to IDLE.
				/// </summary>
				private void windowEnd()
				{
					App.MyPage.Control.EnableButton();
					App.Control.FadeIn(Color.black, 0.2f);

					m_Step = EStep.IDLE;
				}

				private void run()
				{
					// For example, a balance of 5 with a cost of 5 passes, while a balance of 4
					// opens the shortage window handled by lackStone. On a pass the wipe-out
					// starts alongside the request, and WIPE_OUT is entered only from success.
					if (getTemporaryData().MagicStone >= m_Data.cost)
					{
						Control.WipeOut();
						Control.RequestCommunication(new Communication(m_Data, success, error));

						m_Step = EStep.COMMUNICATION_WAIT;
					}
					else
					{
						openSelectWindow(App.Control.GetCommonMessage(8), App.Control.GetCommonMessage(9), lackStone);
					}

				}

				/// <summary>
				/// iPrice is the cost stored when the request was built, not the later m_Data.cost.
				/// m_Data is replaced with the next offer, so a repeat run uses it. The effect
				/// task's third argument is the inverse of is_prize.
				/// </summary>
				private void success(SRescueGachaExec result_value, int iPrice)
				{
					getTemporaryData().MagicStone -= iPrice;
					App.MyPage.Control.UpdateMagicStone();
					getTemporaryData().SetUpdateCharaList(true);

					m_Data = result_value.result_gacha;
					m_bHit = result_value.is_prize;
					m_EffectTask = new GachaEffectTask(false, effectEnd, (m_bHit == true) ? false : true);
					m_EffectTask.SetData(result_value);

					App.MyPage.Control.DisableButton();

					m_Step = EStep.WIPE_OUT;
				}

				/// <summary>
				/// Called only for APP_RET_IS_END. The system window's callback, reStart, then
				/// fetches fresh result data.
				/// </summary>
				private void error()
				{
					App.MyPage.Control.DisableButton();
					App.MenuCommonControl.OpenSystemWindow(getMessage(54), getMessage(55), reStart);
					m_Step = EStep.WINDOW_WAIT;
				}

				/// <summary>
				/// Called by the effect task when it finishes. It restores the frame, then a prize
				/// leaves through end and a miss goes back to IDLE.
				/// </summary>
				private void effectEnd()
				{
					m_EffectTask = null;

					getGameObject().SetActive(true);
					App.MyPage.Control.ShowStatus(true);
					App.MyPage.Control.EnableButton();

					if (m_bHit == true)
					{
						end();
					}
					else
					{
						m_Step = EStep.IDLE;
					}
				}

				/// <summary>
				/// A comeback goes to the download scene, a guest-helper quest result goes to the
				/// friend request menu, and anything else goes to the stored return menu. The back
				/// button also arrives here with m_bHit still false, so it takes ChangeMenu rather
				/// than ChangeWipeInMenu.
				/// </summary>
				private void end()
				{
					App.MyPage.Control.ClearComebackData();

					if (getTemporaryData().IsComeback() == true)
					{
						App.MyPage.Control.TransitionDownLoadScene();
					}
					else
					if (getTemporaryData().GetQuestResultData().Value.bGuestHelper == true)
					{
						if (m_bHit == true)
						{
							App.MyPage.Control.ChangeWipeInMenu(EMenu.FRIEND_REQUEST);
						}
						else
						{
							App.MyPage.Control.ChangeMenu(EMenu.FRIEND_REQUEST);
						}
					}
					else
					if (m_bHit == true)
					{
						App.MyPage.Control.ChangeWipeInMenu(getTemporaryData().GetReturnMenu());
					}
					else
					{
						App.MyPage.Control.ChangeMenu(getTemporaryData().GetReturnMenu());
					}

					m_Step = EStep.END;
				}

				/// <summary>
				/// Yes lifts the fade and calls run, which may still open the shortage window; No
				/// closes through windowEnd.
				/// </summary>
				private void runConfirm(bool bSelect)
				{
					if (bSelect == true)
					{
						App.Control.FadeIn(Color.black, 0.2f);
						run();
					}
					else
					{
						windowEnd();
					}
				}

				private void returnConfirm(bool bSelect)
				{
					if (bSelect == true)
					{
						App.Control.FadeIn(Color.black, 0.2f);
						end();
					}
					else
					{
						windowEnd();
					}
				}

				private void lackStone(bool bSelect)
				{
					// Yes starts a purchase task seeded with the current balance, which reports
					// the new count through updateMagicStone; TASK_WAIT then closes the window
					// when the task ends.
					if (bSelect == true)
					{
						m_Task = addTask(App.MenuCommonControl.CreatePurchaseMagicStoneTask(getTemporaryData().MagicStone, updateMagicStone));
						m_Step = EStep.TASK_WAIT;
					}
					else
					{
						windowEnd();
					}
				}

				private void updateMagicStone(int iNum)
				{
					getTemporaryData().MagicStone = iNum;
					App.MyPage.Control.UpdateMagicStone();
				}

				//リトライ成功
				private void reStart()
				{
					Control.RequestCommunication(new CommunicationReStart(reStartSuccess));
				}

				/// <summary>
				/// The data comes from a battle-result request rather than from the failed exec.
				/// The labels are refreshed and a wipe-in starts, which RE_START finishes.
				/// </summary>
				private void reStartSuccess(SResultGacha data)
				{
					m_Data = data;
					setGachaData();

					Control.WipeIn();
					m_Step = EStep.RE_START;
				}

				private class ButtonTask : CommonButtonTask
				{
					protected override bool isPlayLoopAnimation()
					{
						return true;
					}

					protected override int getLoopAnimation()
					{
						return 2;
					}
				}

				private FrameTask.EStep m_Step;

				private CommonBackButtonTask m_BackButton;

				private ButtonTask m_ButtonTask;
				// ＳＴ
				private PresentationCharaBoardTask m_PresentaionBoard;
				//--------
				private SkillBoardTask m_SkillBoard;
				// レアリティ
				private RarityIconTask m_RarityIcon;
				//--------
				private CharaTask m_CharaTask;

				/// <summary>
				/// The current offer: set in startUp and replaced by success and reStartSuccess.
				/// </summary>
				private SResultGacha m_Data;

				private GachaEffectTask m_EffectTask;
				private Task m_Task;
				/// <summary>
				/// Reset to false in startUp and set from is_prize in success; it picks the exit
				/// path in effectEnd and end.
				/// </summary>
				private bool m_bHit;

				/// <summary>
				/// Stored prefs value 0 means the tutorial window has not been shown yet.
				/// </summary>
				private const string c_m_PrefsKey = "TutorialResultGacha";

				private class Communication : ReqRescueGachaExec
				{
					/// <summary>
					/// Builds the exec request from gacha_id, campaign_id and is_first, and keeps
					/// the cost so success reports the price at send time.
					/// </summary>
					public Communication(SResultGacha data, System.Action<SRescueGachaExec, int> successCallback, System.Action errorCallback)
						: base(data.gacha_id, data.campaign_id, data.is_first)
					{
						m_SuccessCallback = successCallback;
						m_ErrorCallback = errorCallback;
						m_iPrice = data.cost;
					}

					protected override void success()
					{
						m_SuccessCallback(GetResponseData<SRescueGachaExec>(), m_iPrice);
					}

					/// <summary>
					/// Only APP_RET_IS_END is handled: the default window and retry are suppressed
					/// and the error callback runs; for other ids the flags are left unchanged.
					/// </summary>
					protected override bool error(ref bool bOpenWindow, ref bool bOpenSelectWindow, ref bool bRetry, int iResponseId)
					{
						switch ((ObjBase.EResId)iResponseId)
						{
							case ObjBase.EResId.APP_RET_IS_END:
							{
								bOpenWindow = false;
								bOpenSelectWindow = false;
								bRetry = false;

								m_ErrorCallback();

								break;
							}
						}

						return false;
					}

					private System.Action<SRescueGachaExec, int> m_SuccessCallback;
					private System.Action m_ErrorCallback;

					private int m_iPrice;
				}

				private class CommunicationReStart : ReqBattleResult
				{
					/// <summary>
					/// Passes only the result_gacha part of the battle-result response to the
					/// callback.
					/// </summary>
					public CommunicationReStart(System.Action<SResultGacha> successCallback)
					{
						m_SuccessCallback = successCallback;
					}

					protected override void successFunc()
					{
						m_SuccessCallback(GetResponseData<BattleResult>().result_gacha);
					}

					private System.Action<SResultGacha> m_SuccessCallback;
				}

				private enum EStep
				{
					IDLE,
					WINDOW_WAIT,
					TASK_WAIT,
					COMMUNICATION_WAIT,
					WIPE_OUT,
					GETREADY,
					WIPE_IN,
					WAIT,
					RE_START,
					END,

					TUTORIAL,
				};
			}

			/// <summary>
			/// RequestCommunication and ReleaseResource need an instance registered with
			/// SetInstance; the wipe calls go straight to MenuObj and need none.
			/// </summary>
			private static class Control
			{
				public static void SetInstance(MenuResultGacha instance)
				{
					s_m_Instance = instance;
				}

				public static T RequestCommunication<T>(T obj) where T : ObjBase
				{
					return (s_m_Instance.requestCommunication<T>(obj));
				}

				public static void WipeIn()
				{
					MenuObj.cageWipeIn();
				}

				public static void WipeOut()
				{
					MenuObj.cageWipeOut();
				}

				public static bool IsPlayingWipe()
				{
					return MenuObj.isPlayingWipe();
				}

				public static void DisableWipe()
				{
					MenuObj.cageDisableWipe();
				}

				public static void ReleaseResource(ResourceDefine.ECategory category, int iIndex)
				{
					s_m_Instance.releaseResource(category, iIndex);
				}

				private static MenuResultGacha s_m_Instance;
			}
		}
	}
}
