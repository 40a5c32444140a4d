/*
 * Drives the gacha screen from one round-trip of gacha data to a finished draw. MenuGacha requests
 * the gacha top list, queues a banner texture for each entry and passes the data to the nested
 * FrameTask. FrameTask builds up to three tabs, each holding a counter panel with start buttons,
 * info buttons and timers. Pressing a start button opens a confirmation, checks the cached magic
 * stone count and calls effectStart, which sends the draw request and runs the wipe and effect
 * sequence before the tabs are rebuilt. Nested tasks reach the screen through the static Control
 * class, which holds the instance from initialize until onDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace App
{
	namespace MyPage
	{
		//----------------------------------------
		// ガチャ画面を定義します.
		//----------------------------------------
		public class MenuGacha : MenuGachaBase
		{
			/// <summary>
			/// Public wrapper around the protected requestCommunication so the static Control
			/// class, and through it the nested tasks, can send requests. It returns whatever the
			/// base call returns, and callers keep that object to poll IsEnd and IsError.
			/// </summary>
			public T RequestCommunication<T>(
				T obj)
				where T : MyPage.Network.ObjBase
			{
				return this.requestCommunication<T>(obj);
			}
			/// <summary>
			/// Wipe wrappers forward to MenuObj; they exist so Control can expose them to nested
			/// tasks that have no direct access to MenuObj.
			/// </summary>
			public void WipeIn() { MenuObj.wipeIn(); }
			public void WipeOut() { MenuObj.wipeOut(); }
			public bool IsPlayingWipe() { return MenuObj.isPlayingWipe(); }
			public void DisableWipe() { MenuObj.disableWipe(); }
			public UnityEngine.Object GetResource(
				ResourceDefine.ECategory category,
				int iIndex)
			{
				// Used by copyBannerTask to fetch the GACHABANNER textures that loadResource
				// queued during preparation.
				return getResource(
					category,
					iIndex);
			}
			public void UpdateReady()
			{
				// exec has no case for UPDATE_READY, so the screen stays in it, and IsUpdatingData
				// stays true, until UpdateData moves it to COMMUNICATION. communicationError uses
				// this to hold the start buttons while its error window is open.
				m_Step = EStep.UPDATE_READY;
			}
			public void UpdateData(
				Action callback)
			{
				// Stores the callback, sends a fresh top-list request through getReady and enters
				// COMMUNICATION; exec then polls until the data and banners are ready and calls
				// the callback. A second call before that point replaces both m_Callback and
				// m_NetworkObj.
				m_Callback = callback;
				getReady();
				m_Step = EStep.COMMUNICATION;
			}
			public bool IsUpdatingData()
			{
				// True in UPDATE_READY, COMMUNICATION and LOAD; StartButtonBaseTask reads it to
				// tell a failed draw during a list refresh from a normal finish.
				return (m_Step != EStep.IDLE);
			}

			//----------------------------------------
			// 派生先で実装が必要な関数.
			//----------------------------------------
			protected sealed override string getObjName() { return "MenuGacha"; }

			//----------------------------------------
			// SpriteStudio.TaskRoot.TaskObjを継承した際に実装が必要な関数.
			//----------------------------------------
			protected sealed override void initialize()
			{
				// The instance must be registered before any nested task calls Control, so it is
				// set before the frame task is created.
				Control.SetInstance(this);
				m_FrameTask = this.addMenuTask<FrameTask>(
					new FrameTask());
			}
			protected sealed override void start()
			{
				// Starts idle; nothing happens in exec until UpdateData is called.
				m_Step = EStep.IDLE;
			}
			protected sealed override void onDestroy()
			{
				// Clears the static reference; any Control call after this dereferences null and
				// throws a NullReferenceException.
				Control.SetInstance(null);
			}

			//----------------------------------------
			// 通信＆リソース読み込みに関する関数.
			//----------------------------------------

			// getReadyのチェック.
			protected sealed override bool isReady()
			{
				// Inverted sense: returns true while the top-list request is still running, and
				// exec treats a false result as the response having arrived.
				return (m_NetworkObj.IsEnd() ? false : true);
			}

			// 通信取得開始.
			protected sealed override void getReady()
			{
				// Each call replaces m_NetworkObj with a new ReqGachaTop; isReady and preparation
				// both read this field, so only the latest request is tracked.
				m_NetworkObj = this.requestCommunication<MyPage.Network.Gacha.ReqGachaTop>(
					new MyPage.Network.Gacha.ReqGachaTop());
			}

			// preparationの実行.
			protected sealed override void preparation()
			{
				// Runs only after the request has ended. It reads the response as SGachaTop,
				// queues a banner load per entry, then hands the same data to FrameTask, whose
				// setCounter builds the tabs from it.
				MyPage.Network.Gacha.SGachaTop	topData = m_NetworkObj.GetResponseData<MyPage.Network.Gacha.SGachaTop>();

				loadResource(topData);

				m_FrameTask.SetData(topData);
			}

			// preparationチェック.
			protected sealed override bool isPreparation()
			{
				// Returns the loading state of the GACHABANNER category, and exec treats false as
				// every queued banner being loaded.
				return isLoading(ResourceDefine.ECategory.GACHABANNER);
			}

			// 実行.
			protected sealed override void exec()
			{
				// COMMUNICATION waits for the request to end, then calls preparation and moves to
				// LOAD. LOAD waits for the banners, then calls the UpdateData callback and returns
				// to IDLE. IDLE and UPDATE_READY do nothing here.
				switch(m_Step) {
				case EStep.COMMUNICATION:
					if(!isReady()) {
						preparation();
						m_Step = EStep.LOAD;
					}
					break;
				case EStep.LOAD:
					if(!isPreparation()) {
						// The callback is the one given to UpdateData, such as
						// FrameTask.updateSuccess or EffectReplaceTask.updateSuccess, and it runs
						// only after the banners can be read through GetResource.
						m_Callback();
						m_Step = EStep.IDLE;
					}
					break;
				}
			}

			// 終了.
			protected sealed override void cleanUp()
			{
				// Destroys the counters held by every tab.
				m_FrameTask.CleanUp();
			}

			//----------------------------------------
			// プライベート関数.
			//----------------------------------------
			private void loadResource(
				MyPage.Network.Gacha.SGachaTop topData)
			{
				// Queues one banner per entry, using the banner_id of the normal or step-up
				// sub-record chosen by gacha_type. Any type other than NORMAL, including an
				// unknown value, reads stepup_gacha. setCounter instead chooses by whether
				// stepup_gacha is null, so the two agree only when the data keeps gacha_type in
				// line with which sub-record is set.
				foreach(MyPage.Network.Gacha.SGachaData data in topData.gacha_data) {
					switch((MyPage.Network.Gacha.SGachaData.EType)data.gacha_type) {
					case MyPage.Network.Gacha.SGachaData.EType.NORMAL:
						// 通常ガチャの場合.
						loadResource(
							null,
							ResourceDefine.ECategory.GACHABANNER,
							data.normal_gacha.banner_id);
						break;
					case MyPage.Network.Gacha.SGachaData.EType.STEPUP:
					default:
						// ステップアップガチャの場合.
						loadResource(
							null,
							ResourceDefine.ECategory.GACHABANNER,
							data.stepup_gacha.banner_id);
						break;
					}
				}
			}

			//----------------------------------------
			// 派生クラスの内部定義.
			//----------------------------------------
			// 内部クラス型を定義.
			private class FrameTask : MenuBaseObj.MenuTask
			{
				/// <summary>
				/// Stores the top-list data that setCounter reads on each rebuild; preparation
				/// calls this again on every refresh, so a rebuild after UpdateData sees the new
				/// list.
				/// </summary>
				public void SetData(
					MyPage.Network.Gacha.SGachaTop data)
				{
					m_Data = data;
				}
				public void CleanUp()
				{
					// Destroys the counter in each of the three tab slots.
					m_TabTask.CleanUp();
				}

				protected sealed override void initialize()
				{
					// Every content task is reparented under a single root object, so exec can
					// hide the whole frame with one SetActive(false) while the draw effect plays,
					// and effectEnd or updateSuccess can show it again.
					m_RootGameObject = new GameObject("root");
					m_RootGameObject.transform.parent = getGameObject().transform;
					m_RootGameObject.transform.localPosition = Vector3.zero;
					m_RootGameObject.transform.localScale = Vector3.one;

					int	iNumContent = getNumContentTask();
					for(int iLoop=0; iLoop<iNumContent; iLoop++) {
						getContentTask(iLoop).SetParentGameObject(m_RootGameObject);
					}

					// タブ.
					m_TabTask = addTask(new TabTask());
					// The casts rely on createContentTask returning tab tasks for animation
					// indices 8, 9 and 10, which fill slots 0 to 2.
					m_TabTask.Add(0, (TabBaseTask)getContentTask(8));
					m_TabTask.Add(1, (TabBaseTask)getContentTask(9));
					m_TabTask.Add(2, (TabBaseTask)getContentTask(10));
					// Init records slot 0's position as the base for the z ordering in setOrder,
					// so it must run after slot 0 is added.
					m_TabTask.Init();
				}
				protected sealed override void startUp()
				{
					// Takes the gacha id requested through the shared temporary data, then resets
					// it to -1 so it applies only once. setCounter opens the tab whose gacha id
					// matches and falls back to tab 0 when none does.
					m_iId = MenuBaseObj.getTemporaryData().OpenGachaId;
					MenuBaseObj.getTemporaryData().OpenGachaId = -1;

					setCounter();

					m_Step = EStep.ACTIVE;
				}
				protected sealed override void exec()
				{
					// WIPE_OUT waits for the wipe started in effectStart, attaches the effect and
					// hides the frame. GETREADY waits until the effect's IsReady returns false,
					// then wipes in. WIPE_IN removes the wipe, starts the effect and parks in WAIT
					// until effectEnd is called back. BONUS_WAIT opens the bonus window once.
					// Every other step is advanced only by callbacks.
					switch(m_Step) {
					case EStep.WIPE_OUT:
						if(!MenuGacha.Control.IsPlayingWipe()) {
							addTask(m_EffectTask);
							m_EffectTask.SetParentGameObject(getGameObject());

							m_RootGameObject.SetActive(false);
							App.MyPage.Control.ShowStatus(false);
							App.MyPage.Control.ShowCategory(false);

							m_Step = EStep.GETREADY;
						}
						break;
					case EStep.GETREADY:
						if(!m_EffectTask.IsReady()) {
							MenuGacha.Control.WipeIn();
							m_Step = EStep.WIPE_IN;
						}
						break;
					case EStep.WIPE_IN:
						if(!MenuGacha.Control.IsPlayingWipe()) {
							MenuGacha.Control.DisableWipe();
							m_EffectTask.StartUp();
							m_Step = EStep.WAIT;
						}
						break;
					case EStep.BONUS_WAIT:
						// Darkens the screen behind the bonus window; closeWindow fades it back
						// in.
						App.Control.SetFadeData(SpriteStudio.Define.TopLayer, -2.0f * SpriteStudio.Define.ObjectSpace, 0.6f, false);
						App.Control.FadeOut(UnityEngine.Color.black, 0.2f);

						string	strTitle = getMessage(165);
						// m_Bonus is filled into message 166, for example "name x3" when the bonus
						// amount is 3.
						string	strBody = String.Format(getMessage(166), m_Bonus);
						App.MenuCommonControl.OpenWindow(
							strTitle,
							strBody,
							closeWindow);

						App.MyPage.Control.DisableButton();

						m_Step = EStep.BONUS;
						break;
					}
				}

				protected sealed override int getLoadDataIndex()
				{
					return 25;
				}
				protected sealed override SpriteStudio.CombineTask.ContentTask createContentTask(
					int iAnimationIndex)
				{
					// Indices 8 to 10 become the tab buttons. Indices 1 to 7, 11 and 12 become
					// templates that later code copies: 1 multi button, 2 single button, 3 step
					// button, 4 banner, 5 mark, 6 pop, 7 digits, 11 step counter, 12 rare counter.
					// Any other index gets the base behaviour.
					switch(iAnimationIndex) {
					case 8:
						return addButtonTask(new FirstTabTask());
					case 9:
						return addButtonTask(new SecondTabTask());
					case 10:
						return addButtonTask(new ThirdTabTask());
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
					case 6:
					case 7:
					case 11:
					case 12:
						return new MenuBaseTask.OriginalPartTask();
					default:
						return base.createContentTask(iAnimationIndex);
					}
				}
				protected sealed override void enableButton()
				{
					// Only the counters in the tabs hold buttons, so enabling goes through TabTask
					// to each tab's counter.
					m_TabTask.EnableButton();
				}
				protected sealed override void disableButton()
				{
					m_TabTask.DisableButton();
				}

				// レアガチャのカウンター作成.
				private RareCounterTask createRareCounterTask(
					MyPage.Network.Gacha.SNoarmalGacha data,
					int iRemainingTime,
					bool bEvent)
				{
					// Builds a rare counter from template 12 and gives it copies of the banner,
					// multi button (template 1), single button (template 2) and pop (template 6).
					// Both buttons push into effectStart through copyButtonTask.
					RareCounterTask	counterTask = new RareCounterTask(getContentTask(12), data, iRemainingTime, bEvent);
					counterTask.SetBanner(copyBannerTask(data.banner_id));

					StartMultiButtonTask	multiButtonTask = copyButtonTask(new StartMultiButtonTask(), 1);
					StartButtonTask			buttonTask = copyButtonTask(new StartButtonTask(), 2);
					MenuBaseTask.MenuPartTask	popTask = new MenuBaseTask.MenuPartTask();
					popTask.Copy(getContentTask(6));

					counterTask.SetParts(multiButtonTask, buttonTask, popTask);

					return counterTask;
				}
				// ステップアップガチャのカウンター作成.
				private StepCounterTask createStepCounterTask(
					MyPage.Network.Gacha.SStepupGacha data,
					int iRemainingTime)
				{
					// Builds a step-up counter from template 11 with a step button copied from
					// template 3. The digit template 7 is passed uncopied, because
					// StepCounterTask.init makes one copy of it per digit.
					StepCounterTask	counterTask = new StepCounterTask(getContentTask(11), data, iRemainingTime);
					counterTask.SetBanner(copyBannerTask(data.banner_id));
					counterTask.SetParts(
						copyButtonTask(new StartStepButtonTask(), 3),
						getContentTask(7));

					return counterTask;
				}
				private BannerTask copyBannerTask(
					int iBannerNo)
				{
					// Each banner is a new copy of template 4 and receives the texture loaded by
					// MenuGacha.loadResource for that banner id. The result of GetResource is cast
					// to Texture.
					BannerTask	bannerTask = new BannerTask();
					bannerTask.Copy(getContentTask(4));
					bannerTask.SetTexture((Texture)MenuGacha.Control.GetResource(ResourceDefine.ECategory.GACHABANNER, iBannerNo));

					return bannerTask;
				}
				private T copyButtonTask<T>(
					T dest,
					int iButtonNo)
					where T : StartButtonBaseTask
				{
					// Copies the given button template into dest, gives it its own mark copied
					// from template 5 and sets the push callback to effectStart. It returns the
					// same instance so callers can keep the concrete type.
					dest.Copy(getContentTask(iButtonNo));

					MarkTask	markTask = new MarkTask();
					markTask.Copy(getContentTask(5));
					dest.SetMark(markTask);
					dest.SetPushCallback(effectStart);

					return dest;
				}

				// ガチャ開始.
				private MyPage.Network.ObjBase effectStart(
					int iId,
					bool bMulti,
					bool bStartUpCampaign,
					int iPrice,
					bool bSpecial,
					bool bRetryCheck)
				{
					// m_iId is later used by setCounter to reopen this gacha's tab and by
					// fixedResult to name the gacha. The step goes to COMMUNICATION_WAIT, which
					// exec ignores, until a success or error callback moves it on.
					m_iId = iId;
					m_Step = EStep.COMMUNICATION_WAIT;

					// Retry path: effectEnd calls TabTask.Retry when the effect reports IsRetry,
					// and that call reaches this method again through the active counter's last
					// button. In that case WipeOut is skipped.
					if(bRetryCheck) {
						bool	bRetrying = false;
						if(m_EffectTask != null && m_EffectTask.IsRetry()) {
							bRetrying = true;
						}

						m_EffectTask = new RetryEffectTask(
							bSpecial,
							effectEnd,
							true,
							iPrice,
							fixedResult);
						if(!bRetrying) {
							MenuGacha.Control.WipeOut();
						}

						// The request is returned to the calling button, which polls it in its
						// COMMUNICATION_WAIT step.
						return MenuGacha.Control.RequestCommunication(
							new RetryGachaCommunication(
								communicationRetryGachaSuccess,
								iId,
								bMulti,
								bStartUpCampaign));
					}

					// Normal path: a plain effect and a Communication request that carries the
					// price so communicationSuccess can deduct it, plus communicationError for the
					// end-of-period response.
					m_EffectTask = new EffectTask(
						bSpecial,
						effectEnd,
						true);
					MenuGacha.Control.WipeOut();

					return MenuGacha.Control.RequestCommunication(
						new Communication(
							communicationSuccess,
							communicationError,
							iId,
							bMulti,
							bStartUpCampaign,
							iPrice));
				}
				private void communicationSuccess(
					MyPage.Network.Gacha.GachaExec data,
					int iPrice)
				{
					// Builds the bonus label: amount 0 gives an empty string and no bonus window,
					// 1 gives the name, and more than 1 appends "x" and the amount, for example 3
					// gives "name x3".
					if(data.bonus.amount > 0) {
						m_Bonus = data.bonus.name;
						if(data.bonus.amount > 1) {
							m_Bonus = m_Bonus + "x" + data.bonus.amount.ToString();
						}
					} else {
						m_Bonus = String.Empty;
					}

					// Deducts the charged price from the locally cached MagicStone count,
					// refreshes the display and flags the character list for reload.
					MenuBaseObj.getTemporaryData().MagicStone = MenuBaseObj.getTemporaryData().MagicStone - iPrice;
					App.MyPage.Control.UpdateMagicStone();
					MenuBaseObj.getTemporaryData().SetUpdateCharaList(true);

					m_EffectTask.SetData(data);

					App.MyPage.Control.DisableButton();

					// The wipe-out was started in effectStart; WIPE_OUT makes exec wait for it
					// before attaching the effect.
					m_Step = EStep.WIPE_OUT;
				}
				private void communicationError()
				{
					// Reached from Communication.error on APP_RET_IS_END. Putting MenuGacha in
					// UPDATE_READY makes the pressed button's exec hold its COMMUNICATION_WAIT
					// instead of going idle, until closeErrorWindow refreshes the list.
					MenuGacha.Control.UpdateReady();
					App.MyPage.Control.DisableButton();

					App.MenuCommonControl.OpenSystemWindow(
						getMessage(169),
						getMessage(170),
						closeErrorWindow);

					m_Step = EStep.WINDOW_WAIT;
				}
				private void communicationRetryGachaSuccess(
					MyPage.Network.Gacha.GachaTry data)
				{
					// No stones are deducted here; the charge is applied in
					// communicationFixedResultSuccess once the player keeps a result.
					m_EffectTask.SetData(data);

					App.MyPage.Control.DisableButton();

					m_Step = EStep.WIPE_OUT;
				}
				private void fixedResult(
					Action successCallback,
					int iPrice)
				{
					// Passed to RetryEffectTask as its fixed callback. The request uses the m_iId
					// stored by effectStart and, on success, calls communicationFixedResultSuccess
					// and then the effect's own success callback.
					MenuGacha.Control.RequestCommunication(
						new FixedResultCommunication(
							communicationFixedResultSuccess,
							successCallback,
							m_iId,
							iPrice));
				}
				private void communicationFixedResultSuccess(
					MyPage.Network.Gacha.GachaExec data,
					int iPrice)
				{
					// Same bonus and stone handling as communicationSuccess, but m_Step is left
					// unchanged because the retry effect is still running and continues through
					// its success callback.
					if(data.bonus.amount > 0) {
						m_Bonus = data.bonus.name;
						if(data.bonus.amount > 1) {
							m_Bonus = m_Bonus + "x" + data.bonus.amount.ToString();
						}
					} else {
						m_Bonus = String.Empty;
					}

					MenuBaseObj.getTemporaryData().MagicStone = MenuBaseObj.getTemporaryData().MagicStone - iPrice;
					App.MyPage.Control.UpdateMagicStone();
					MenuBaseObj.getTemporaryData().SetUpdateCharaList(true);

					m_EffectTask.SetData(data);
				}
				private void effectEnd()
				{
					// For a retry the effect stays up and the same gacha is requested again
					// through the active tab's last button. The frame is not restored in that
					// case.
					if(m_EffectTask.IsRetry()) {
						m_TabTask.Retry();
						return;
					}

					// Rebuilds the tabs from m_Data. During the effect, EffectReplaceTask called
					// UpdateData, so the list may have changed.
					setCounter();

					m_EffectTask = null;
					m_RootGameObject.SetActive(true);
					App.MyPage.Control.ShowStatus(true);
					App.MyPage.Control.ShowCategory(true);

					// A non-empty bonus routes through BONUS_WAIT, where buttons stay disabled
					// until the bonus window closes.
					if(m_Bonus.Length > 0) {
						m_Step = EStep.BONUS_WAIT;
					} else {
						App.MyPage.Control.EnableButton();
						m_Step = EStep.ACTIVE;
					}
				}
				private void setCounter()
				{
					// Destroys the old counters first, so repeated rebuilds do not stack panels.
					m_TabTask.CleanUp();

					int	iNumData = m_Data.gacha_data.Length;
					int	iStartNo = 0;
					// Fills exactly three slots. Slots past the data length get null and are
					// hidden, and entries past the third are not shown. Example: with 2 entries
					// and m_iId matching entry 1, slot 2 is hidden and StartUp(1) runs. If several
					// entries match, the last one wins.
					for(int iLoop=0; iLoop<c_m_iMaxTab; iLoop++) {
						if(iLoop >= iNumData) {
							m_TabTask.SetCounterTask(iLoop, null);
							continue;
						}

						MyPage.Network.Gacha.SGachaData	data = m_Data.gacha_data[iLoop];
						CounterBaseTask	counterTask;
						// A non-null stepup_gacha makes a step-up counter; any other entry is read
						// as a normal gacha with its event flag.
						if(data.stepup_gacha != null) {
							counterTask = createStepCounterTask(data.stepup_gacha, data.remaining_time);
							if(data.stepup_gacha.gacha_id == m_iId) {
								iStartNo = iLoop;
							}
						} else {
							counterTask = createRareCounterTask(data.normal_gacha, data.remaining_time, data.event_gacha);
							if(data.normal_gacha.gacha_id == m_iId) {
								iStartNo = iLoop;
							}
						}
						m_TabTask.SetCounterTask(iLoop, counterTask);
					}

					m_TabTask.StartUp(iStartNo);
				}
				private void closeWindow()
				{
					// Closes the bonus window: restores buttons, clears the fade set in BONUS_WAIT
					// and returns to ACTIVE.
					App.MyPage.Control.EnableButton();
					// フェードを解除しておきます.
					App.Control.FadeIn(UnityEngine.Color.black, 0.2f);

					m_Step = EStep.ACTIVE;
				}
				private void closeErrorWindow()
				{
					// Refreshes the gacha list after the end-of-period error; updateSuccess runs
					// once the new data and banners are ready.
					MenuGacha.Control.UpdateData(updateSuccess);
				}
				private void updateSuccess()
				{
					// Mirrors effectEnd's restore path but also wipes in, because effectStart had
					// already started a wipe-out before the error arrived.
					setCounter();

					m_EffectTask = null;
					m_RootGameObject.SetActive(true);
					App.MyPage.Control.ShowStatus(true);
					App.MyPage.Control.ShowCategory(true);

					MenuGacha.Control.WipeIn();
					App.MyPage.Control.EnableButton();

					m_Step = EStep.ACTIVE;
				}

				//----------------------------------------
				// 派生クラスで使用するメンバ変数.
				//----------------------------------------
				private const int c_m_iMaxTab = 3;

				/// <summary>
				/// Set once in initialize and shared by every rebuild.
				/// </summary>
				private TabTask								m_TabTask;
				private MyPage.Network.Gacha.SGachaTop		m_Data;
				/// <summary>
				/// Null outside a draw. effectStart replaces it, and effectEnd and updateSuccess
				/// clear it, except on a retry where it is kept so effectStart can read IsRetry.
				/// </summary>
				private EffectTask							m_EffectTask;
				private GameObject							m_RootGameObject;
				/// <summary>
				/// Empty means no bonus window after the effect.
				/// </summary>
				private string								m_Bonus;
				/// <summary>
				/// Gacha id of the last start button pressed, or the id taken from OpenGachaId in
				/// startUp.
				/// </summary>
				private int									m_iId;
				/// <summary>
				/// startUp sets ACTIVE again, so this initial value is only the state before
				/// startUp runs.
				/// </summary>
				private EStep								m_Step = EStep.ACTIVE;
				/// <summary>
				/// Signature of effectStart as stored by start buttons: gacha id, multi-draw flag,
				/// campaign flag, charged price, special flag and retry flag.
				/// </summary>
				private delegate App.MyPage.Network.ObjBase PushCallback(
					int iId,
					bool bMulti,
					bool bStartUpCampaign,
					int iPrice,
					bool bSpecial,
					bool bRetryCheck);

				#region FrameTask LocalClass

				// バナー.
				private class BannerTask : MenuBaseTask.MenuPartTask
				{
					public void SetTexture(
						Texture texture)
					{
						// Accessing materials gives this renderer its own material instances, so
						// changing element 0 does not affect other banners copied from the same
						// template.
						MeshRenderer	meshRenderer = getGameObject().GetComponent<MeshRenderer>();
						
						Material[]	tmpMaterials = meshRenderer.materials;
						tmpMaterials[0].mainTexture = texture;
					}
				}

				// マーク.
				private class MarkTask : MenuBaseTask.MenuPartTask
				{
					protected sealed override void initialize()
					{
						base.initialize();

						placeDrawPriority();
					}
				}

				// ガチャ回数（数字）.
				private abstract class NumberBaseTask : MenuBaseTask.MenuPartTask
				{
					protected abstract int getAnimationNo();

					// 表示数字を変更.
					public void SetNumber(
						int iNumber)
					{
						// Plays the digit animation, moves iNumber frames past the current frame
						// and pauses there. For example, a value of 7 stops 7 frames after the
						// animation's start.
						playAnimation(getAnimationNo());
						setFrame(getFrame() + iNumber);
						pause();
					}
				}

				// ガチャ回数（今回振れる回数）.
				private class CurrentNumberTask : NumberBaseTask
				{
					protected sealed override int getAnimationNo()
					{
						return	1;
					}
				}
				// ガチャ回数（挑戦最高回数）.
				private class MaxNumberTask : NumberBaseTask
				{
					protected sealed override int getAnimationNo()
					{
						return	0;
					}
				}

				// ボタン.
				private abstract class CounterButtonBaseTask : MenuBaseTask.CommonButtonTask
				{
					// 実行.
					public abstract void Run();
					// 実行終了か.
					public abstract bool IsEndRun();

					/// <summary>
					/// Does nothing by default. Only StartButtonBaseTask overrides it, so
					/// CounterBaseTask.Retry has no effect when the last button used was a web view
					/// button.
					/// </summary>
					public virtual void Communication()
					{
					}
				}

				// 通常系ボタン（ガチャ開始ボタン）.
				private abstract class StartButtonBaseTask : CounterButtonBaseTask
				{
					protected abstract int getStartTextPartNo();
					protected abstract int getPriceTextPartNo();

					public void SetMark(
						MenuBaseTask.MenuPartTask markTask)
					{
						m_MarkTask = markTask;
					}
					public void SetPushCallback(
						PushCallback callback)
					{
						m_Callback = callback;
					}
					/// <summary>
					/// iPrice is the price shown before any discount and iDiscountPrice is the
					/// price actually charged and checked against stones. Call this before
					/// Initialize, which renders both.
					/// </summary>
					public void SetData(
						int iId,
						int iNumDraw,
						int iPrice,
						int iDiscountPrice,
						bool bStartUpCampaign)
					{
						m_iId = iId;
						m_iNumDraw = iNumDraw;
						m_iPrice = iPrice;
						m_iDiscountPrice = iDiscountPrice;
						m_bStartUpCampaign = bStartUpCampaign;
					}
					public override void Communication()
					{
						// A draw counts as multi only when more than one draw is made. The
						// discounted price is the one sent, so it is also the amount later
						// deducted.
						m_NetworkObj = m_Callback(
							m_iId,
							(m_iNumDraw <= 1 ? false : true),
							m_bStartUpCampaign,
							m_iDiscountPrice,
							isSpecial(),
							isRetryCheck());
						m_Step = EStep.COMMUNICATION_WAIT;
					}
					public override void Run()
					{
						// Darkens the screen and disables buttons before the confirmation opens;
						// windowEnd undoes both.
						App.Control.SetFadeData(SpriteStudio.Define.TopLayer, -2.0f * SpriteStudio.Define.ObjectSpace, 0.6f, false);
						App.Control.FadeOut(UnityEngine.Color.black, 0.2f);

						App.MyPage.Control.DisableButton();

						// The confirmation shows the charged price, the draw count and the cached
						// stone count; runConfirm handles the answer.
						App.MenuCommonControl.OpenSelectWindow(
							getMessage(167),
							String.Format(getMessage(168), m_iDiscountPrice, m_iNumDraw, MenuBaseObj.getTemporaryData().MagicStone),
							runConfirm);

						m_Step = EStep.CONFIRM;
					}
					public override bool IsEndRun()
					{
						// CounterBaseTask polls this and, once it is true, resets the button and
						// accepts taps again; IDLE is reached through windowEnd or after the draw
						// request ends.
						return (m_Step == EStep.IDLE ? true : false);
					}
					
					protected sealed override void initialize()
					{
						base.initialize();

						// 金額表示.
						setText(getPriceTextPartNo(), m_iPrice.ToString());

						// 値引きしている場合は、マークに収めます.
						int	iMarkPartNo = getMarkPartNo();
						// With a mark part, the mark is placed there and shows the discounted
						// price only when it is lower. Example: price 300 and discounted price 250
						// show 300 on the button and 250 on the mark. Without a mark part, the
						// mark is kept but hidden.
						if(iMarkPartNo != -1) {
							// マークが存在する場合.
							m_MarkTask.SetParentGameObject(getPartGameObject(iMarkPartNo), Vector3.zero);
							addTask(m_MarkTask);
							m_MarkTask.Initialize();

							if(m_iDiscountPrice < m_iPrice) {
								// 値引きしている場合はマークを表示し、その値段も表示を行います.
								m_MarkTask.SetText(2, m_iDiscountPrice.ToString());
							} else {
								// 値引きしていない場合は、タスクの表示をオフにしておきます.
								m_MarkTask.SetActiveGameObject(false);
							}
						} else {
							// マークが存在しない場合.
							m_MarkTask.SetParentGameObject(getGameObject());
							m_MarkTask.SetActiveGameObject(false);
						}

						// 回数パーツ.
						setText(getStartTextPartNo(), String.Format(getMessage(162), m_iNumDraw));

						m_Step = EStep.IDLE;
					}
					protected sealed override void exec()
					{
						// TASK_WAIT waits for the stone purchase task, then closes.
						// COMMUNICATION_WAIT waits for the draw request to end. IDLE, WAIT and
						// CONFIRM fall through to the base behaviour.
						switch(m_Step) {
						case EStep.TASK_WAIT:
							if(m_Task.IsEnd()) {
								windowEnd();
							}
							break;
						case EStep.COMMUNICATION_WAIT:
							if(m_NetworkObj.IsEnd()) {
								// A failed request while MenuGacha is refreshing the list keeps
								// the button busy; the refresh rebuilds every counter, replacing
								// this button.
								if(m_NetworkObj.IsError() && MenuGacha.Control.IsUpdatingData()) {
									// ガチャリストを更新中の場合.
									//※更新成功時に初期状態に戻るのでそのままはじきます.
									break;
								}
								m_Step = EStep.IDLE;
							}
							break;
						default:
							base.exec();
							break;
						}
					}
					protected sealed override bool isPlayLoopAnimation()
					{
						return	true;
					}
					protected sealed override int getLoopAnimation()
					{
						return	2;
					}

					// 値引きマークパーツが存在するパーツ番号( 値引きマークパーツが不要な場合は-1を返却 ).
					protected virtual int getMarkPartNo()
					{
						// -1 means the button has no mark part; StartStepButtonTask keeps this
						// default, so its mark is always hidden.
						return -1;
					}
					// 神引きか否か.
					protected virtual bool isSpecial()
					{
						return false;
					}
					/// <summary>
					/// Only StartMultiButtonTask overrides this, using the gacha's is_retry flag,
					/// so only the multi button takes the retry path in effectStart.
					/// </summary>
					protected virtual bool isRetryCheck()
					{
						return false;
					}

					private void closeWindow(bool bSelect)
					{
						// Answer to the stone shortage prompt. Yes opens the purchase task with
						// the current stone count and waits for it, and no just closes.
						if(bSelect) {
							m_Task = addTask(
								App.MenuCommonControl.CreatePurchaseMagicStoneTask(
								    MenuBaseObj.getTemporaryData().MagicStone,
									updateMagicStone));
							m_Step = EStep.TASK_WAIT;
						} else {
							windowEnd();
						}
					}
					private void updateMagicStone(
						int iNum)
					{
						// The purchase task reports the new total, which replaces the cached count
						// rather than adding to it.
						MenuBaseObj.getTemporaryData().MagicStone = iNum;
						MyPage.Control.UpdateMagicStone();
					}
					private void windowEnd()
					{
						// Ends a button run: restores buttons, clears the fade from Run and sets
						// IDLE so IsEndRun becomes true.
						App.MyPage.Control.EnableButton();
						// フェードを解除しておきます.
						App.Control.FadeIn(UnityEngine.Color.black, 0.2f);

						m_Step = EStep.IDLE;
					}
					private void runConfirm(
						bool bSelect)
					{
						// Yes goes on to the stone check in run, and no cancels the run.
						if(bSelect) {
							run();
						} else {
							windowEnd();
						}
					}
					private void run()
					{
						// Compares the cached stones with the discounted price. With 260 stones
						// and a price of 250 the draw goes ahead; with 200 the shortage prompt
						// opens. windowEnd runs before Communication so that Communication's
						// COMMUNICATION_WAIT overrides windowEnd's IDLE and the run stays busy
						// until the request ends.
						if(MenuBaseObj.getTemporaryData().MagicStone >= m_iDiscountPrice) {
							// 所持石達しているとき.
							windowEnd();
							// ガチャ実行.
							Communication();
						} else {
							string	strTitle = App.Control.GetCommonMessage(8);		// 石足らない.
							string	strBody = App.Control.GetCommonMessage(9);		// 石買いに行きますか？.

							App.MenuCommonControl.OpenSelectWindow(
								strTitle,
								strBody,
								closeWindow);
							// WAIT falls through to base behaviour in exec; closeWindow advances
							// it when the shortage prompt closes.
							m_Step = EStep.WAIT;
						}
					}

					private enum EStep
					{
						IDLE = 0,
						WAIT,
						TASK_WAIT,
						COMMUNICATION_WAIT,
						CONFIRM,
					}
					private MenuBaseTask.MenuPartTask	m_MarkTask;
					private PushCallback				m_Callback;
					private int							m_iId;
					private int							m_iNumDraw;
					private int							m_iPrice;
					private int							m_iDiscountPrice;
					private bool						m_bStartUpCampaign;

					private Task						m_Task;
					private MyPage.Network.ObjBase		m_NetworkObj;
					private EStep						m_Step;
				}

				// 通常系ボタン（ガチャ開始ボタン）.
				private class StartButtonTask : StartButtonBaseTask
				{
					//StartButtonBaseTask
					protected sealed override int getMarkPartNo()
					{
						return 3;
					}
					protected sealed override int getStartTextPartNo()
					{
						return 1;
					}
					protected sealed override int getPriceTextPartNo()
					{
						return 2;
					}
				}

				// 連続チャレンジボタン.
				private class StartMultiButtonTask : StartButtonBaseTask
				{
					public void SetRetryCheck(
						bool bRetryCheck)
					{
						// Called after Initialize in RareCounterTask.init, which is enough because
						// the flag is read only when Communication runs.
						m_bRetryCheck = bRetryCheck;
					}

					protected sealed override int getMarkPartNo()
					{
						return 3;
					}
					protected sealed override bool isRetryCheck()
					{
						return m_bRetryCheck;
					}
					protected sealed override int getStartTextPartNo()
					{
						return 1;
					}
					protected sealed override int getPriceTextPartNo()
					{
						return 2;
					}

					private bool	m_bRetryCheck;
				}

				// 必ず当たる系ボタン（ガチャ開始ボタン）.
				private class StartStepButtonTask : StartButtonBaseTask
				{
					//StartButtonBaseTask
					protected sealed override bool isSpecial()
					{
						// The special flag is passed through effectStart as the effect's bSpecial
						// argument.
						return true;
					}
					protected sealed override int getStartTextPartNo()
					{
						return 1;
					}
					protected sealed override int getPriceTextPartNo()
					{
						return 2;
					}
				}

				// WebViewボタン.
				private class WebViewButtonTask : CounterButtonBaseTask
				{
					public void Create(
						int iLayer)
					{
						// Applies the MINT common button appearance on the given layer; the
						// counters call this before Initialize.
						App.MenuCommonControl.CopyButton(
							this,
							iLayer,
							ECommonButtonType.MINT);
					}
					public void SetUri(
						string uri)
					{
						m_Uri = uri;
					}

					//CounterButtonBaseTask
					public override void SetText(
						string text)
					{
						// Web view buttons put their label on part 3, while initialize clears
						// parts 1 and 2.
						setText(3, text);
					}
					public override void Run()
					{
						// Darkens and disables buttons like a start button, but opens a web view
						// on m_Uri instead of a confirmation; exec restores both when the view
						// ends.
						App.Control.SetFadeData(SpriteStudio.Define.TopLayer, -2.0f * SpriteStudio.Define.ObjectSpace, 0.6f, false);
						App.Control.FadeOut(UnityEngine.Color.black, 0.2f);

						m_Task = this.addTask(
							App.MenuCommonControl.CreateWebViewTask(
								m_Uri,
								null));
						
						App.MyPage.Control.DisableButton();

						m_Step = EStep.WAIT;
					}
					public override bool IsEndRun()
					{
						// m_Task is null until Run, and CounterBaseTask calls this only on the
						// button whose Run was called.
						return m_Task.IsEnd();
					}

					protected sealed override void initialize()
					{
						base.initialize();

						setText(2, String.Empty);	// webviewのボタンは金額の表示不要.
						setText(1, String.Empty);

						// Task初期化.
						m_Task = null;

						m_Step = EStep.ACTIVE;
					}
					
					protected sealed override void exec()
					{
						switch(m_Step) {
						case EStep.ACTIVE:
							base.exec();
							break;
						case EStep.WAIT:
							// Once the web view has ended, buttons and fade are restored and the
							// button accepts taps again.
							if(m_Task.IsEnd()) {
								App.MyPage.Control.EnableButton();
								// フェードを解除しておきます.
								App.Control.FadeIn(UnityEngine.Color.black, 0.2f);

								m_Step = EStep.ACTIVE;
							}
							break;
						}
					}

					private enum EStep
					{
						ACTIVE = 0,
						WAIT,
					}
					private Task	m_Task;
					private string	m_Uri;
					private EStep	m_Step;
				}

				// カウンター.
				private abstract class CounterBaseTask : Task
				{
					/// <summary>
					/// nullTask is the counter's template content task (11 or 12); initialize
					/// replaces the reference with its own copy.
					/// </summary>
					public CounterBaseTask(
						MenuBaseTask.MenuPartTask nullTask,
						MyPage.Network.Gacha.SBaseGacha data)
					{
						m_NullTask = nullTask;
						m_Data = data;
					}
					public void SetBanner(
						BannerTask bannerTask)
					{
						m_BannerTask = bannerTask;
					}

					public void Active()
					{
						// Shows the counter and marks it active; m_bActive limits Retry to the
						// counter in the front tab.
						m_GameObject.SetActive(true);
						m_bActive = true;
					}

					public void Idle()
					{
						m_GameObject.SetActive(false);
						m_bActive = false;
					}
					public void SetParentGameObject(
						GameObject parentGameObject)
					{
						// m_GameObject is created in initialize, so this must run after it.
						m_GameObject.transform.parent = parentGameObject.transform;
						m_GameObject.transform.localPosition = Vector3.zero;
						m_GameObject.transform.localScale = Vector3.one;
					}

					public void EnableButton()
					{
						foreach(CounterButtonBaseTask button in m_ButtonList) {
							button.Enable();
						}
					}
					public void DisableButton()
					{
						foreach(CounterButtonBaseTask button in m_ButtonList) {
							button.Disable();
						}
					}

					public string GetName()
					{
						// The tab label comes from the gacha's tab field.
						return m_Data.tab;
					}

					public void Retry()
					{
						// Only the active counter resends, so TabTask.Retry, which visits every
						// tab, affects just the front one.
						if(!m_bActive) {
							return;
						}
						m_ActiveButton.Communication();
					}

					protected MenuBaseTask.MenuPartTask getNullTask()
					{
						return m_NullTask;
					}
					protected T addButtonTask<T>(
						T button)
						where T : CounterButtonBaseTask
					{
						// Registers the button for tap polling and enable or disable, and returns
						// the same instance.
						m_ButtonList.Add(button);
						return button;
					}
					protected MyPage.Network.Gacha.SBaseGacha getData()
					{
						return m_Data;
					}

					protected sealed override void initialize()
					{
						// Builds the counter in a fixed order: its own object, a copy of the
						// template parented to it, the banner on part 0 of that copy, and then the
						// button list, which must exist before the subclass init registers its
						// buttons.
						m_GameObject = new GameObject("counter");

						MenuBaseTask.MenuPartTask	nullTask = new MenuBaseTask.MenuPartTask();
						nullTask.Copy(m_NullTask);
						m_NullTask = addTask(nullTask);
						m_NullTask.Initialize();
						m_NullTask.SetParentGameObject(m_GameObject, Vector3.zero);

						// バナー.
						m_BannerTask.SetParentGameObject(m_NullTask.GetPartGameObject(0), Vector3.zero);
						addTask(m_BannerTask);
						m_BannerTask.Initialize();

						m_ButtonList = new List<CounterButtonBaseTask>();

						init();

						// Counters start inactive; TabTask.setOrder activates the front one.
						m_bActive = false;
						m_Step = EStep.ACTIVE;
					}
					protected sealed override void exec()
					{
						// ACTIVE runs the first tapped button and stores it as m_ActiveButton.
						// WAIT holds until that button reports IsEndRun, then resets it and
						// accepts taps again.
						switch(m_Step) {
						case EStep.ACTIVE:
							foreach(CounterButtonBaseTask button in m_ButtonList) {
								if(button.IsTap()) {
									button.Run();
									m_ActiveButton = button;
									m_Step = EStep.WAIT;
									break;
								}
							}
							break;
						case EStep.WAIT:
							if(m_ActiveButton.IsEndRun()) {
								m_ActiveButton.Reset();
								m_Step = EStep.ACTIVE;
							}
							break;
						}
					}
					protected sealed override void cleanUp()
					{
						// Destroying the root object also removes everything parented under it.
						UnityEngine.Object.Destroy(m_GameObject);
					}

					protected virtual void init()
					{
					}

					/// <summary>
					/// Shows a countdown in a text part of the counter. It starts from whole
					/// seconds, subtracts the frame time each exec, clamps at zero and truncates.
					/// Example: 90 seconds minus 0.5 gives 89.5, shown as 89.
					/// </summary>
					protected class UpdateTask : Task
					{
						public UpdateTask(
							MenuBaseTask.MenuPartTask nullTask,
							int iTextPartNo,
							int iRemainingTime)
						{
							m_NullTask = nullTask;
							m_iTextPartNo = iTextPartNo;
							m_fRemainingTime = iRemainingTime;

							setTime();
						}
						protected sealed override void initialize()
						{
							// The constructor already wrote the time; initialize clears the text,
							// and the next exec writes it again.
							m_NullTask.SetText(m_iTextPartNo, string.Empty);
						}
						protected sealed override void exec()
						{
							m_fRemainingTime -= Time.deltaTime;
							setTime();
						}

						private void setTime()
						{
							float	fRemaining = m_fRemainingTime;
							if(fRemaining <= 0.0f) {
								fRemaining = 0.0f;
							}
							string	strTime = Utility.GetRemainingTimeString((int)fRemaining);
							m_NullTask.SetText(m_iTextPartNo, strTime);
						}
						
						private MenuBaseTask.MenuPartTask	m_NullTask;
						private int							m_iTextPartNo;
						private float						m_fRemainingTime;
					}

					private enum EStep
					{
						ACTIVE = 0,
						WAIT,
					}
					private GameObject								m_GameObject;
					private MenuBaseTask.MenuPartTask				m_NullTask;
					private BannerTask								m_BannerTask;
					private List<CounterButtonBaseTask>				m_ButtonList;
					private CounterButtonBaseTask					m_ActiveButton;
					private MyPage.Network.Gacha.SBaseGacha			m_Data;
					private bool									m_bActive;
					private EStep									m_Step = EStep.ACTIVE;
				}
				// レアガチャ（通常）.
				private class RareCounterTask : CounterBaseTask
				{
					public RareCounterTask(
						MenuBaseTask.MenuPartTask nullTask,
						MyPage.Network.Gacha.SBaseGacha data,
						int iRemainingTime,
						bool bEvent)
						: base(nullTask, data)
					{
						m_iRemainingTime = iRemainingTime;
						m_bEvent = bEvent;
					}
					public void SetParts(
						StartMultiButtonTask multiButtonTask,
						StartButtonTask buttonTask,
						MenuBaseTask.MenuPartTask popTask)
					{
						m_MultiButtonTask = multiButtonTask;
						m_ButtonTask = buttonTask;
						m_PopTask = popTask;
					}

					//CounterBaseTask
					protected sealed override void init()
					{
						MenuBaseTask.MenuPartTask	nullTask = getNullTask();
						// The data is cast to SNoarmalGacha, so a rare counter must be built from
						// normal-gacha data.
						MyPage.Network.Gacha.SNoarmalGacha	gacha = (MyPage.Network.Gacha.SNoarmalGacha)getData();

						// マルチボタン.
						m_MultiButtonTask.SetParentGameObject(nullTask.GetPartGameObject(1), Vector3.zero);
						// 表示(値引き前の金額).
						m_MultiButtonTask.SetData(
							gacha.gacha_id,
							gacha.continuity_num,
							(gacha.continuity_before_cost != -1 ? gacha.continuity_before_cost : gacha.continuity_cost),
							gacha.continuity_cost,
							gacha.is_startup);
						addButtonTask(addTask(m_MultiButtonTask));
						m_MultiButtonTask.Initialize();
						// The retry flag from the data decides whether this button's draws go
						// through the retry effect.
						m_MultiButtonTask.SetRetryCheck(gacha.is_retry);

						// ガチャ開始ボタン.
						m_ButtonTask.SetParentGameObject(nullTask.GetPartGameObject(2), Vector3.zero);
						// 表示(値引き前の金額).
						m_ButtonTask.SetData(
							gacha.gacha_id,
							1,
							(gacha.before_cost != -1 ? gacha.before_cost : gacha.cost),
							gacha.cost,
							gacha.is_startup);
						addButtonTask(addTask(m_ButtonTask));
						m_ButtonTask.Initialize();

						// ポップ.
						m_PopTask.SetParentGameObject(nullTask.GetPartGameObject(3), Vector3.zero);
						addTask(m_PopTask);
						m_PopTask.Initialize();
						// The pop shows the balloon text and loops its animation.
						m_PopTask.SetText(1, gacha.balloon);
						m_PopTask.PlayAnimation();
						m_PopTask.SetAnimationLoop(true);

						// webviewボタン.
						WebViewButtonTask	webView = addButtonTask(new WebViewButtonTask());
						webView.Create(nullTask.GetGameObject().layer);
						webView.SetParentGameObject(nullTask.GetPartGameObject(4), Vector3.zero);
						webView.SetText(getMessage(163));
						addButtonTask(addTask(webView));
						webView.Initialize();
						// The info page address is the content path with the gacha id appended.
						webView.SetUri(Define.GetWebViewURI("WebviewGacha/content/" + gacha.gacha_id.ToString()));

						// Only event gachas show a countdown in part 5; otherwise part 5 is
						// cleared.
						if(m_bEvent) {
							// イベントガチャだった場合は残り時間を表示します.
							addTask(new UpdateTask(
								nullTask,
								5,
								m_iRemainingTime));
						} else {
							// 通常はパーツユーザデータを空にしておきます.
							nullTask.SetText(5, String.Empty);
						}
					}

					private StartMultiButtonTask	m_MultiButtonTask;
					private StartButtonTask			m_ButtonTask;
					private MenuBaseTask.MenuPartTask	m_PopTask;
					private int						m_iRemainingTime;
					private bool					m_bEvent;
				}
				// 必ず当たる系.
				private class StepCounterTask : CounterBaseTask
				{
					public StepCounterTask(
						MenuBaseTask.MenuPartTask nullTask,
						MyPage.Network.Gacha.SBaseGacha data,
						int iRemainingTime)
						: base(nullTask, data)
					{
						m_iRemainingTime = iRemainingTime;
					}
					public void SetParts(
						StartStepButtonTask buttonTask,
						MenuBaseTask.MenuPartTask numberTask)
					{
						m_ButtonTask = buttonTask;
						m_NumberTask = numberTask;
					}

					//CounterBaseTask
					protected sealed override void init()
					{
						MenuBaseTask.MenuPartTask	nullTask = getNullTask();
						// The data is cast to SStepupGacha. The button draws get_num times, and
						// the same cost is used as shown and charged price, so it never shows a
						// discount. Its explain text goes on part 3.
						MyPage.Network.Gacha.SStepupGacha stepGacha = (MyPage.Network.Gacha.SStepupGacha)getData();

						// ガチャ開始ボタン.
						m_ButtonTask.SetParentGameObject(nullTask.GetPartGameObject(1), Vector3.zero);
						m_ButtonTask.SetData(
							stepGacha.gacha_id,
							stepGacha.get_num,
							stepGacha.cost,
							stepGacha.cost,
							false);
						addButtonTask(addTask(m_ButtonTask));
						m_ButtonTask.Initialize();
						m_ButtonTask.SetText(3, stepGacha.explain);

						// webviewボタン.
						WebViewButtonTask	webView = addButtonTask(new WebViewButtonTask());
						webView.Create(nullTask.GetGameObject().layer);
						webView.SetParentGameObject(nullTask.GetPartGameObject(2), Vector3.zero);
						webView.SetText(getMessage(163));
						addButtonTask(addTask(webView));
						webView.Initialize();
						// Two info buttons: part 2 opens the content page and part 3 opens the
						// description page, both keyed by gacha id.
						webView.SetUri(Define.GetWebViewURI("WebviewGacha/content/" + stepGacha.gacha_id.ToString()));
						// ガイドボタン.
						webView = addButtonTask(new WebViewButtonTask());
						webView.Create(nullTask.GetGameObject().layer);
						webView.SetParentGameObject(nullTask.GetPartGameObject(3), Vector3.zero);
						webView.SetText(getMessage(164));
						addButtonTask(addTask(webView));
						webView.Initialize();
						webView.SetUri(Define.GetWebViewURI("WebviewGacha/desc/" + stepGacha.gacha_id.ToString()));

						int	iCount = 0;

						// 回数用数字(現在の数字).
						for(int iLoop=stepGacha.num; iLoop>0; iLoop/=10) {
							// Current count digits are laid out from the last digit leftwards at x
							// = -36 times the digit position. Example: 12 puts 2 at 0 and 1 at
							// -36. A count of 0 produces no digits.
							CurrentNumberTask	task = new CurrentNumberTask();
							task.Copy(m_NumberTask);

							addTask(task);

							task.SetParentGameObject(m_ButtonTask.GetPartGameObject(4));
							task.Initialize();
							task.SetPosition(new Vector3(-36.0f * iCount, 0.0f, 0.0f));
							task.SetNumber(iLoop % 10);

							iCount++;
						}

						List<int>	currentMaxList = new List<int>();
						// 回数用数字(今回及びMAXの数字).
						for(int iLoop=stepGacha.max_num; iLoop>0; iLoop/=10) {
							// Max count digits are collected last digit first, then drawn from the
							// first digit rightwards at x = 29 times the position. Example: 15
							// gives the list [5, 1], and the loop draws 1 at 0 and 5 at 29.
							currentMaxList.Add(iLoop % 10);
						}
						int	currentMaxCount = currentMaxList.Count-1;
						int	currentMaxLoop = 0;
						while(currentMaxCount >= 0)
						{
							MaxNumberTask	task = new MaxNumberTask();
							task.Copy(m_NumberTask);
							
							addTask(task);
							
							task.SetParentGameObject(m_ButtonTask.GetPartGameObject(5));
							task.Initialize();
							task.SetPosition(new Vector3(29.0f * currentMaxLoop, 0.0f, 0.0f));
							task.SetNumber(currentMaxList[currentMaxCount]);

							currentMaxCount --;
							currentMaxLoop ++;
						}

						// 残り時間.
						addTask(new UpdateTask(
							nullTask,
							4,
							m_iRemainingTime));
					}

					private StartStepButtonTask	m_ButtonTask;
					private MenuBaseTask.MenuPartTask	m_NumberTask;
					private int					m_iRemainingTime;
				}
				// 箱ガチャ.
				private class BoxCounterTask : CounterBaseTask
				{
					public BoxCounterTask(
						MenuBaseTask.MenuPartTask nullTask,
						MyPage.Network.Gacha.SBaseGacha data)
						: base(nullTask, data)
					{
					}
				}

				// タブ.
				private abstract class TabBaseTask : MenuBaseTask.ButtonBaseTask
				{
					public void SetCounterTask(
						CounterBaseTask counterTask)
					{
						// A null counter hides the tab; otherwise the counter becomes a child task
						// under the tab, the tab takes its name and is shown.
						if(counterTask == null) {
							m_CounterTask = null;
							SetActiveGameObject(false);
						} else {
							m_CounterTask = addTask(counterTask);
							m_CounterTask.SetParentGameObject(getGameObject());
							setText(getTextPartNo(), counterTask.GetName());

							SetActiveGameObject(true);
						}

					}

					public void Active()
					{
						// Each forwarding method checks for null, because hidden slots hold no
						// counter.
						if(m_CounterTask != null) {
							m_CounterTask.Active();
						}
					}
					public void Idle()
					{
						if(m_CounterTask != null) {
							m_CounterTask.Idle();
						}
					}

					public void EnableButton()
					{
						if(m_CounterTask != null) {
							m_CounterTask.EnableButton();
						}
					}
					public void DisableButton()
					{
						if(m_CounterTask != null) {
							m_CounterTask.DisableButton();
						}
					}

					public void Retry()
					{
						if(m_CounterTask != null) {
							m_CounterTask.Retry();
						}
					}

					public void CleanUp()
					{
						if(m_CounterTask != null) {
							// The counter's cleanUp destroys its object; the reference is dropped
							// so later calls skip this tab.
							m_CounterTask.CleanUp();
							m_CounterTask = null;
						}
					}

					protected abstract int getTextPartNo();

					private CounterBaseTask	m_CounterTask;
				}
				private class FirstTabTask : TabBaseTask
				{
					//TabBaseTask
					protected sealed override int getButtonPartNo()
					{
						return 4;
					}
					protected sealed override int getTextPartNo()
					{
						return 3;
					}
				}
				private class SecondTabTask : TabBaseTask
				{
					//TabBaseTask
					protected sealed override int getButtonPartNo()
					{
						return 5;
					}
					protected sealed override int getTextPartNo()
					{
						return 4;
					}
				}
				private class ThirdTabTask : TabBaseTask
				{
					//TabBaseTask
					protected sealed override int getButtonPartNo()
					{
						return 5;
					}
					protected sealed override int getTextPartNo()
					{
						return 4;
					}
				}

				// タブ制御.
				private class TabTask : Task
				{
					public void Add(
						int iTabNo,
						TabBaseTask tab)
					{
						// The array is created in initialize, so Add must follow it; valid slots
						// are 0 to 2.
						m_aTab[iTabNo] = tab;
					}
					public void SetCounterTask(
						int iTabNo,
						CounterBaseTask counter)
					{
						m_aTab[iTabNo].SetCounterTask(counter);
					}

					public void StartUp(
						int iStartNo)
					{
						// Resets the order to slot order, then brings the start tab to the front,
						// which activates its counter.
						m_OrderList.Clear();
						m_OrderList.AddRange(m_aTab);
		
						tapTab(m_aTab[iStartNo]);
					}

					public void EnableButton()
					{
						foreach(TabBaseTask tab in m_aTab) {
							tab.EnableButton();
						}
					}
					public void DisableButton()
					{
						foreach(TabBaseTask tab in m_aTab) {
							tab.DisableButton();
						}
					}

					public void Retry()
					{
						foreach(TabBaseTask tab in m_aTab) {
							tab.Retry();
						}
					}

					public void Init()
					{
						// Records slot 0's position; setOrder places every tab relative to it.
						m_vDefaultPos = m_aTab[0].GetPosition();
					}
					public void CleanUp()
					{
						foreach(TabBaseTask tab in m_aTab) {
							tab.CleanUp();
						}
					}

					protected sealed override void initialize()
					{
						m_aTab = new TabBaseTask[c_m_iMaxTab];
						m_OrderList = new List<TabBaseTask>();
					}
					protected sealed override void exec()
					{
						// The first tapped tab is reset and brought to the front.
						foreach(TabBaseTask tab in m_aTab) {
							if(tab.IsTap()) {
								tab.Reset();
								tapTab(tab);
								break;
							}
						}
					}

					private void tapTab(
						TabBaseTask tapTab)
					{
						// Moves the tab to the head of the order list; Remove does nothing if the
						// tab is absent, so the list never holds duplicates.
						m_OrderList.Remove(tapTab);
						m_OrderList.Insert(0, tapTab);

						setOrder();
					}
					private void setOrder()
					{
						// All tabs share the default x and y and differ only in z, with the front
						// tab getting ObjectSpace times (count - 1) and the last getting 0.
						// Example: with order [B, A, C], B gets 2 steps and becomes active, while
						// A and C get 1 and 0 and go idle.
						int	iOrder = m_OrderList.Count-1 ;
						bool	bActive = true;
						foreach(TabBaseTask task in m_OrderList) {
							task.SetPosition(new Vector3(0.0f, 0.0f, SpriteStudio.Define.ObjectSpace * iOrder) + m_vDefaultPos);
							
							--iOrder;
							if(bActive) {
								task.Active();
							} else {
								task.Idle();
							}
							bActive = false;
						}
					}

					private TabBaseTask[]	m_aTab;
					private List<TabBaseTask>	m_OrderList;
					private Vector3	m_vDefaultPos;
				}

				// 通信.
				private class Communication : MyPage.Network.Gacha.ReqGachaExec
				{
					public Communication(
						Action<MyPage.Network.Gacha.GachaExec, int> successCallback,
						Action errorCallback,
						int iId,
						bool bMulti,
						bool bStartUpCampaign,
						int iPrice)
						: base(
							  iId,
							  bMulti,
							  bStartUpCampaign)
					{
						m_SuccessCallback = successCallback;
						m_ErrorCallback = errorCallback;
						// Keeps the charged price so the success callback can deduct it.
						m_iPrice = iPrice;
					}

					protected sealed override void success()
					{
						m_SuccessCallback(
							GetResponseData<MyPage.Network.Gacha.GachaExec>(),
							m_iPrice);
					}
					protected sealed override bool error(
						ref bool bOpenWindow,
						ref bool bOpenSelectWindow,
						ref bool bRetry,
						int iResponseId)
					{
						// Only APP_RET_IS_END is handled: it turns off the error window, select
						// window and retry and calls the error callback. Other ids leave the flags
						// as passed. The method returns false in every case.
						switch((MyPage.Network.ObjBase.EResId)iResponseId) {
						case MyPage.Network.ObjBase.EResId.APP_RET_IS_END:	// 終了日.
							bOpenWindow = false;
							bOpenSelectWindow = false;
							bRetry = false;
							m_ErrorCallback();		// ガチャ終了時のエラー.
							break;
						}
						return false;
					}

					private Action<MyPage.Network.Gacha.GachaExec, int>	m_SuccessCallback;
					private Action	m_ErrorCallback;
					private int		m_iPrice;
				}

				// 当たるまで.
				private class RetryGachaCommunication : MyPage.Network.Gacha.ReqRetryGachaExec
				{
					public RetryGachaCommunication(
						Action<MyPage.Network.Gacha.GachaTry> successCallback,
						int iId,
						bool bMulti,
						bool bStartUpCampaign)
						: base(
							  iId,
							  bMulti,
							  bStartUpCampaign)
					{
						m_SuccessCallback = successCallback;
					}
					protected sealed override void success()
					{
						m_SuccessCallback(
							GetResponseData<MyPage.Network.Gacha.GachaTry>());
					}

					private Action<MyPage.Network.Gacha.GachaTry>	m_SuccessCallback;
				}

				// 当たるまでのガチャ結果反映通信.
				private class FixedResultCommunication : MyPage.Network.Gacha.ReqRetryGachaApplyResult
				{
					public FixedResultCommunication(
						Action<MyPage.Network.Gacha.GachaExec, int> successCallback00,
						Action	successCallback01,
						int		iId,
						int		iPrice)
						: base(
							  iId)
					{
						m_SuccessCallback00 = successCallback00;
						m_SuccessCallback01 = successCallback01;
						m_iPrice = iPrice;
					}
					protected sealed override void success()
					{
						// The result data is handed over first, so m_EffectTask has it before the
						// effect's success callback calls getChara.
						m_SuccessCallback00(
							GetResponseData<MyPage.Network.Gacha.GachaExec>(),
							m_iPrice);
						m_SuccessCallback01();
					}

					private Action<MyPage.Network.Gacha.GachaExec, int>	m_SuccessCallback00;
					private Action	m_SuccessCallback01;
					private int		m_iPrice;
				}

				// 演出.
				private class EffectTask : GachaEffectTask
				{
					public EffectTask(
						bool bSpecial,
						Action endCallback,
						bool bWipeIn)
						: base(
							  bSpecial,
							  endCallback,
							  bWipeIn)
					{
					}

					public virtual bool IsRetry()
					{
						// Plain effects never retry; RetryEffectTask overrides this.
						return false;
					}

					protected sealed override ReplaceTask createReplaceTask()
					{
						return new EffectReplaceTask();
					}

					//EffectTask.LocalClass
					private class EffectReplaceTask : ReplaceTask
					{
						public EffectReplaceTask()
						{}

						protected override void wipeOutSecond()
						{
							base.wipeOutSecond();
							// Starts the gacha list refresh during the second wipe-out, so the
							// tabs rebuilt in effectEnd use fresh data.
							MenuGacha.Control.UpdateData(
								updateSuccess);
						}

						protected override bool isPlayingWipeSecond()
						{
							// Reports the wipe as still playing until the refresh callback has
							// fired, which holds the replace sequence until new data is ready.
							if(!m_bUpdate) {
								return true;
							}
							return isPlayingWipe();
						}

						private void updateSuccess()
						{
							m_bUpdate = true;
						}

						private bool	m_bUpdate = false;
					}
				}

				// リトライ演出.
				private class RetryEffectTask : EffectTask
				{
					public RetryEffectTask(
						bool bSpecial,
						Action endCallback,
						bool bWipeIn,
						int iPrice,
						Action<Action, int> fixedCallback)
						: base(
							  bSpecial,
							  endCallback,
							  bWipeIn)
					{
						m_iPrice = iPrice;
						m_FixedCallback = fixedCallback;
					}

					// リトライ挑戦か.
					public sealed override bool IsRetry()
					{
						return m_bRetry;
					}

					// 初期化.
					protected sealed override void initialize()
					{
						base.initialize();

						// m_bRetry starts false and is set only when the player declines the
						// result; FrameTask reads it through IsRetry.
						m_bRetry = false;

						m_WindowTask = new WindowTask();
						// The window task sleeps after its own initialize until Open is called.
						addTask(m_WindowTask);
						
						m_Step = EStep.IDLE;
					}

					// 実行.
					protected sealed override void exec()
					{
						// IDLE runs the normal effect. WINDOW opens the keep-or-retry question
						// once, then waits in WAIT, which exec does not handle, for the answer
						// callback. RETRY waits for the panel wipe, then ends the effect without
						// BGM.
						switch(m_Step) {
						case EStep.IDLE:
							base.exec();
							break;
						case EStep.WINDOW:
							m_WindowTask.Open(
								m_ProductTask.GetWindowParentGameObject(),
								getMessage(269),
								getMessage(270),
								retryCheck
							);
							m_Step = EStep.WAIT;
							break;
						case EStep.RETRY:
							// ワイプ終了待ち.
							if(WipeControl.IsPlaying()) {
								break;
							}
							endNotPlayBGM();
							m_Step = EStep.IDLE;
							break;
						}
					}

					// 終了.
					protected sealed override void cleanUp()
					{
						base.cleanUp();

						// Releases MENU resource 29, the same index WindowTask returns from
						// getLoadDataIndex.
						releaseResource(ResourceDefine.ECategory.MENU, 29);
					}
					// リプレイス演出で終了の場合.
					protected sealed override void replaceEnd()
					{
						end();
					}
					// 演出が終了したか.
					protected sealed override void effectEnd()
					{
						// Instead of ending, the effect asks the player about the result on the
						// next exec.
						m_Step = EStep.WINDOW;
					}
					// エフェクトを作成.
					protected sealed override GachaEffectTask.EffectTask createEffectTask()
					{
						m_ProductTask = new ProductionTask();

						// Kept so the question window can be parented to a part of the effect.
						return m_ProductTask;
					}
					// リトライに切り替えて結果を確認するか判定.
					private void retryCheck(bool bSelect)
					{
						// Yes opens a second confirmation. No wipes the panel out and flags a
						// retry, after which FrameTask.effectEnd requests the same gacha again.
						if(bSelect) {
							m_WindowTask.Open(
								m_ProductTask.GetWindowParentGameObject(),
								getMessage(271),
								getMessage(272),
								confirm
							);
						} else {
							WipeControl.PanelWipeOut();
							m_bRetry = true;
							m_Step = EStep.RETRY;
						}
					}
					// 確認.
					private void confirm(bool bSelect)
					{
						// Yes sends the fixed-result request, and its success switches to the
						// result and returns to IDLE so the normal effect continues. No sets
						// WINDOW, which reopens the first question.
						if(bSelect) {
							m_FixedCallback(
								success,
								m_iPrice);
						} else {
							m_Step = EStep.WINDOW;
						}
					}
					// 通信成功.
					private void success()
					{
						// 結果に切り替える.
						getChara();
						// 再度通常のガチャ演出が行われます.
						m_Step = EStep.IDLE;
					}

					//RetryEffectTask.LocalClass
					// 演出本体.
					private class ProductionTask : GachaEffectTask.EffectTask
					{
						public ProductionTask()
						{}
						public GameObject GetWindowParentGameObject()
						{
							// The question window is parented to part 25 of content task 1.
							return getContentTask(1).GetPartGameObject(25);
						}

						// 星作成.
						protected sealed override StarTask createStarTask(
							MyPage.Network.GetChara data,
							GameObject parentStarGameObject,
							GameObject parentMagicSquareGameObject,
							GameObject parentResultGameObject,
							SParts[] aOriginalParts,
							int iNo)
						{
							// Passes iNo down so every star, and finally the icon, can pass it to
							// the detail view.
							return new RetryStarTask(
								data,
								parentStarGameObject,
								parentMagicSquareGameObject,
								parentResultGameObject,
								aOriginalParts,
								iNo);
						}

						// 星.
						private class RetryStarTask : StarTask
						{
							private int	m_iNo;

							public RetryStarTask(
								MyPage.Network.GetChara data,
								GameObject parentStarGameObject,
								GameObject parentMagicSquareGameObject,
								GameObject parentResultGameObject,
								SParts[] aOriginalParts,
								int iNo)
								: base(
									  data,
									  parentStarGameObject,
									  parentMagicSquareGameObject,
									  parentResultGameObject,
									  aOriginalParts)
							{
								m_iNo = iNo;
							}

							//StarTask
							protected sealed override StarTask.Star createObj(
								int iUniqueId,
								int iCharaId,
								ERarity rarity)
							{
								return new ObjTask(
									iUniqueId,
									iCharaId,
									rarity,
								    m_iNo);
							}
							// 出現演出
							private class ObjTask : StarTask.Star
							{
								private int m_iUniqueId;
								private int m_iNo;

								public ObjTask(
									int iUniqueId,
									int iCharaId,
									ERarity rarity,
									int iNo)
									: base(
										  iCharaId,
										  rarity)
								{
									m_iUniqueId = iUniqueId;
									m_iNo = iNo;
								}

								// アイコン.
								protected sealed override IconTask createIconTask(
									int iCharaId)
								{
									return new Icon(
										m_iUniqueId,
										iCharaId,
									    m_iNo);
								}

								// 演出がOFFのとき.
								protected sealed override void result()
								{
									// Opens the icon directly when the effect is not played.
									OpenIcon();
								}

								// アイコン.
								private class Icon : IconTask
								{
									public Icon(
										int iUniqueId,
										int iCharaId,
										int iNo)
										: base(
											  iCharaId)
									{
										m_iUniqueId = iUniqueId;
										m_iNo = iNo;
									}

									protected sealed override void lateExec()
									{
										// A long press on the icon opens the character detail with
										// the unique id, character id and number, and plays sound
										// effect 101.
										if(IsLongTouchBoundingBox()) {
											// 長押しAreaの判定が有効.
											App.MyPage.Control.ShowGachaCharaDetail(
												m_iUniqueId,
												GetCharaId(),
											    m_iNo);
											playSE(101);
										}
									}
									private int	m_iUniqueId;
									private int	m_iNo;
								}
							}
						}
					}

					// リトライ結果用ウィンドウ.
					private class WindowTask : MenuBaseTask
					{
						public void Open(
							GameObject parentGameObject,
							string title,
							string bodyText,
							Action<bool> closeCallback)
						{
							// Places the window under the given parent, in front along z, plays
							// the open animation and writes the title to part 4 and the body to
							// part 3.
							GameObject	gameObject = m_Task.GetGameObject();
							gameObject.transform.parent = parentGameObject.transform;
							gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, c_m_fAddZ);
							gameObject.transform.localScale = Vector3.one;

							m_Task.PlayAnimation(0);
							m_Task.SetText(4, title);
							m_Task.SetText(3, bodyText);

							// Buttons stay disabled until exec sees the open animation finish.
							// Each Open replaces the previous close callback.
							disableButton();

							m_CloseCallback = closeCallback;
							m_Step = EStep.OPEN;

							wakeUpTask();
						}

						protected sealed override void initialize()
						{
							m_Task = getContentTask(0);
							
							int	iLayer = m_Task.GetGameObject().layer;
							
							// The green yes button goes on part 5 and the red no button on part 6,
							// both on the window's layer.
							m_DecisionButton = new MenuBaseTask.CommonButtonTask();
							App.MenuCommonControl.CopyButton(
								m_DecisionButton,
								iLayer,
								ECommonButtonType.GREEN);
							m_DecisionButton.SetParentGameObject(
								m_Task.GetPartGameObject(5),
								Vector3.zero);
							addTask(m_DecisionButton);
							m_DecisionButton.Initialize();
							m_DecisionButton.SetText(AppSystem.Control.GetMessage(7));		// はい.
							
							m_CancelButton = new MenuBaseTask.CommonButtonTask();
							App.MenuCommonControl.CopyButton(
								m_CancelButton,
								iLayer,
								ECommonButtonType.RED);
							m_CancelButton.SetParentGameObject(
								m_Task.GetPartGameObject(6),
								Vector3.zero);
							addTask(m_CancelButton);
							m_CancelButton.Initialize();
							m_CancelButton.SetText(AppSystem.Control.GetMessage(8));		// いいえ.
							
							// Starts asleep; Open wakes it.
							idle();
						}
						protected sealed override void exec()
						{
							switch(m_Step) {
							case EStep.OPEN:
								if(!m_Task.IsPlaying()) {
									enableButton();
									m_Step = EStep.ACTIVE;
								}
								break;
							case EStep.ACTIVE:
								// Either button closes the window, and the decision is true only
								// if the yes button was tapped.
								if(m_DecisionButton.IsTap() || m_CancelButton.IsTap()) {
									m_bDecision = m_DecisionButton.IsTap();
									
									disableButton();
									
									m_Task.PlayAnimation(1);
									m_Step = EStep.CLOSE;
								}
								break;
							case EStep.CLOSE:
								if(!m_Task.IsPlaying()) {
									// idle runs before the callback because the callback may call
									// Open again, as retryCheck does; in the other order the sleep
									// and IDLE would undo that Open.
									idle();
									m_CloseCallback(m_bDecision);
								}
								break;
							}
						}

						protected sealed override int getLoadDataIndex()
						{
							return		29;
						}

						private void enableButton()
						{
							m_DecisionButton.Enable();
							m_CancelButton.Enable();
						}
						private void disableButton()
						{
							m_DecisionButton.Disable();
							m_CancelButton.Disable();
						}

						private void idle()
						{
							sleepTask();
							m_Step = EStep.IDLE;
						}

						private enum EStep
						{
							IDLE = 0,
							OPEN,
							ACTIVE,
							CLOSE,
						}

						/// <summary>
						/// Z offset that places the window in front of its parent.
						/// </summary>
						private const float	c_m_fAddZ = -450.0f;

						private MenuBaseTask.MenuPartTask		m_Task;
						private MenuBaseTask.CommonButtonTask	m_DecisionButton;
						private MenuBaseTask.CommonButtonTask	m_CancelButton;
						private Action<bool>					m_CloseCallback;
						private bool							m_bDecision;
						private EStep							m_Step;
					}

					private enum EStep
					{
						IDLE = 0,
						WINDOW,
						WAIT,
						RETRY,
					}

					private WindowTask				m_WindowTask;

					private ProductionTask			m_ProductTask;
					private int						m_iPrice;
					private bool					m_bRetry;
					private Action<Action, int>		m_FixedCallback;
					private EStep					m_Step = EStep.IDLE;
				}

				/// <summary>
				/// Steps of FrameTask; exec handles only WIPE_OUT, GETREADY, WIPE_IN and
				/// BONUS_WAIT, and the rest are left by callbacks.
				/// </summary>
				private enum EStep
				{
					ACTIVE = 0,			// アクティブ.

					COMMUNICATION_WAIT,	// 通信待ち.

					WIPE_OUT,			// ワイプアウト中.

					GETREADY,			// 演出の準備中.

					WIPE_IN,			// ワイプイン中.

					WAIT,				// ウエイト中.

					BONUS_WAIT,			// ボーナスウエイト.
					BONUS,				// ガチャボーナス.

					WINDOW_WAIT,		// 通信エラー窓表示.
				}

				#endregion
			}

			//----------------------------------------
			// 派生クラスのインスタンス変数.
			//----------------------------------------
			private FrameTask		m_FrameTask;

			/// <summary>
			/// Latest top-list request from getReady.
			/// </summary>
			private MyPage.Network.ObjBase	m_NetworkObj;

			// Update用.
			private Action		m_Callback;

			/// <summary>
			/// Outer refresh state: IDLE when no refresh is running.
			/// </summary>
			private EStep		m_Step = EStep.IDLE;

			private static class Control
			{
				//----------------------------------------
				// 派生クラスで使用する変数.
				//----------------------------------------
				// インスタンス.
				private static MenuGacha	s_m_Instance = null;
				//----------------------------------------
				// 派生クラスで使用する関数.
				//----------------------------------------
				// インスタンス設定.
				public static void SetInstance(
					MenuGacha instance)
				{
					// Set by initialize and cleared by onDestroy; every other member dereferences
					// it.
					s_m_Instance = instance;
				}
				// 通信リクエストを発行します.
				public static T RequestCommunication<T>(
					T obj) where T : MyPage.Network.ObjBase
				{
					return s_m_Instance.RequestCommunication<T>(obj);
				}
				// 画面をワイプインさせます.
				public static void WipeIn() { s_m_Instance.WipeIn(); }
				// 画面をワイプアウトさせます.
				public static void WipeOut() { s_m_Instance.WipeOut(); }
				// ワイプが実行中かのチェック.
				public static bool IsPlayingWipe() { return s_m_Instance.IsPlayingWipe(); }
				// ワイプを解除.
				public static void DisableWipe() { s_m_Instance.DisableWipe(); }
				// リソースを取得.
				public static UnityEngine.Object GetResource(
					ResourceDefine.ECategory category,
					int iIndex)
				{
					return s_m_Instance.GetResource(
						category,
						iIndex
					);
				}
				// Update情報準備処理へ.
				public static void UpdateReady()
				{
					s_m_Instance.UpdateReady();
				}
				// Updateの実行.
				public static void UpdateData(
					Action callback)
				{
					s_m_Instance.UpdateData(callback);
				}
				public static bool IsUpdatingData()
				{
					return s_m_Instance.IsUpdatingData();
				}
			}

			//----------------------------------------
			// 派生クラスで使用する関数.
			//----------------------------------------
			// 列挙型.
			private enum EStep
			{
				/// <summary>
				/// UPDATE_READY holds the screen busy until UpdateData; COMMUNICATION and LOAD are
				/// advanced by exec.
				/// </summary>
				IDLE = 0,

				UPDATE_READY,

				COMMUNICATION,
				LOAD,
			}
		}
	}
}
