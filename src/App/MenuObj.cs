using UnityEngine;
using System.Collections.Generic;
using SpriteStudio;
using AppSystem;
using Camera = UnityEngine.Camera;
using App.Network;

namespace App
{
/// <summary>
/// メニューオブジェクト.
/// </summary>
public abstract class MenuObj : Scene.SpriteStudioMenu
{
	//============================================================
	//	メソッド(protected).
	//============================================================
	/// <summary>
	/// ボタンインターフェース.
	/// </summary>
	protected interface IButton
	{
		/// <summary>
		/// 有効にする.
		/// </summary>
		void Enable();

		/// <summary>
		/// 無効にする.
		/// </summary>
		void Disable();
	}

	/// <summary>
	/// インターフェース.
	/// </summary>
	protected interface IMenu
	{
		/// <summary>
		/// 起動処理.
		/// </summary>
		void StartUp();

		/// <summary>
		/// 準備できているか.
		/// </summary>
		bool IsReady();

		/// <summary>
		/// 表示.
		/// </summary>
		void Show();

		/// <summary>
		/// 非表示.
		/// </summary>
		void Hide();

		/// <summary>
		/// 終了しているか.
		/// </summary>
		/// <returns></returns>
		bool IsEnd();

		/// <summary>
		/// 起動.
		/// </summary>
		void WakeUp();
	}

	//============================================================
	//	定数(private).
	//============================================================
	/// <summary>
	/// ステップ種別.
	/// </summary>
	private enum EStep
	{
		/// <summary>
		/// INITIALIZE is value 0, so a freshly built menu sits here until the sealed start() runs;
		/// IsReady reports true in this step, and neither update nor lateUpdate acts on it.
		/// </summary>
		INITIALIZE,	//< 初期化.
		TRANSITION, //< 遷移中.
		STARTUP,	//< 起動.
		ACTIVE,		//< アクティブ.
		/// <summary>
		/// IDLE is where start() leaves the menu after initialize(); per frame only ended menus are
		/// pruned here, until StartUp() moves the menu on to TRANSITION.
		/// </summary>
		IDLE,		//< 保留.
	}

	//============================================================
	//	変数(private).
	//============================================================
	/// <summary>
	/// ステップ.
	/// </summary>
	private EStep m_Step;

	/// <summary>
	/// メニューリスト.
	/// </summary>
	private List<IMenu> m_MenuList = new List<IMenu>();

	/// <summary>
	/// 起動メニューリスト.
	/// </summary>
	private List<IMenu> m_StartUpMenuList = new List<IMenu>();

	//============================================================
	//	メソッド(public).
	//============================================================
	/// <summary>
	/// メニューObjの起動.
	/// </summary>
	public void StartUp()
	{
		// Only records the request; the real startup happens over later update and lateUpdate
		// passes. If this is called in frame N before this task's lateUpdate, lateUpdate N turns
		// TRANSITION into STARTUP, update N+1 runs startUp() and wakes the registered menus,
		// lateUpdate N+1 switches to ACTIVE, and exec() first runs in update N+2.
		m_Step = EStep.TRANSITION;
	}

	/// <summary>
	/// 起動しているか？.
	/// </summary>
	/// <returns></returns>
	public bool IsStartUp()
	{
		// Both TRANSITION and STARTUP count as starting, so a caller polling this sees false again
		// only once lateUpdate has moved the menu to ACTIVE, or before StartUp() was ever called.
		if(m_Step == EStep.TRANSITION)
		{
			return true;
		}

		if(m_Step == EStep.STARTUP)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// 準備できているか.
	/// </summary>
	public bool IsReady()
	{
		// An inactive game object is never ready, whatever its step or its parts report; this
		// check comes first, so the loops below are skipped for hidden menus.
		if(!IsActiveGameObject())
		{
			return false;
		}

		// Before start() has run, the step still holds its default INITIALIZE, and the menu is
		// reported ready without asking the subclass or any part.
		if(m_Step == EStep.INITIALIZE)
		{
			return true;
		}

		// Readiness is an OR over three sources: the subclass hook, each registered IMenu task,
		// and each child menu reached through getMenu; the first true answer ends the search. With
		// no registered tasks, no child menus and the default isReady(), the result is false.
		if(isReady())
		{
			return true;
		}

		// The part classes' IsReady return true when their own task is inactive, so a single
		// inactive registered part is enough to make this whole menu report ready.
		foreach(var menu in m_MenuList)
		{
			if(menu.IsReady())
			{
				return true;
			}
		}

		//アクティブでないオブジェクトもチェックする.
		//1フレームで取得できない場合があるのでメニュー中に途中で現れるオブジェクトはおかしな動きをすることがある.
		{
			// getNumMenu and getMenu walk the child menus known to the base scene class, which can
			// include menus never registered through addMenuTask; each is cast to MenuObj and its
			// own IsReady applies these same rules recursively.
			int iCount = getNumMenu();
			for(int i = 0; i < iCount; i++)
			{
				if(getMenu(i).IsReady())
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// フレームイン.
	/// </summary>
	public virtual void FrameIn()
	{
	}

	/// <summary>
	/// フレームアウト.
	/// </summary>
	public virtual void FrameOut()
	{
	}

	/// <summary>
	/// フレームインしているか？.
	/// </summary>
	/// <returns></returns>
	public virtual bool IsFrameIn()
	{
		// Default for menus with no frame-in effect; subclasses that animate in override FrameIn
		// and this query together.
		return false;
	}

	/// <summary>
	/// フレームアウトしているか？.
	/// </summary>
	/// <returns></returns>
	public virtual bool IsFrameOut()
	{
		// Default for menus with no frame-out effect; subclasses that animate out override
		// FrameOut and this query together.
		return false;
	}

	//============================================================
	//	メソッド(protected).
	//============================================================
	/// <summary>
	/// メニューTaskの取得(拡張性重視型).
	/// </summary>
	/// <param name="iIndex">取得インデックス.</param>
	protected MenuObj getMenu(int iIndex)
	{
		// Hides the base getMenu and casts its result to MenuObj, so every child menu reached
		// through it has to derive from MenuObj, or the cast throws InvalidCastException.
		return (MenuObj)base.getMenu(iIndex);
	}

	/// <summary>
	/// メニューObjのタスクの追加.
	/// </summary>
	/// <typeparam name="T">タスクのタイプ.</typeparam>
	/// <param name="task">追加するタスク.</param>
	/// <returns>追加したタスク.</returns>
	protected T addMenuTask<T>(T task)
		where T : AppSystem.Task, SpriteStudio.IParentObject, IMenu
	{
		// The task goes into both lists: m_MenuList keeps it for Show, Hide, IsReady and end
		// pruning until it ends, while m_StartUpMenuList holds it only until update starts and
		// wakes it.
		m_MenuList.Add((IMenu)task);
		m_StartUpMenuList.Add((IMenu)task);
		// Sleep keeps the new task idle until update calls its WakeUp, either in the STARTUP pass
		// or, for tasks added once the menu is ACTIVE, in the first ACTIVE pass that finds it not
		// ready.
		task.Sleep();

		// Registration with the sprite task system comes last, and its return value is handed back
		// so a caller can assign the result of addMenuTask directly to a field.
		return addSpriteStudioTask<T>(task);
	}

	/// <summary>
	/// メニューObjのタスクの取得.
	/// </summary>
	/// <param name="iIndex">インデックス.</param>
	/// <returns>該当するメニューObjのタスク,不正だったらnull.</returns>
	protected AppSystem.Task getMenuTask(int iIndex)
	{
		// Negative or past-the-end indexes give null instead of throwing; indexes follow
		// m_MenuList, which shrinks as ended tasks are pruned in lateUpdate, so the same index can
		// name a different task from one frame to the next.
		if(iIndex < 0 || iIndex >= m_MenuList.Count)
		{
			return null;
		}

		// Casting back to AppSystem.Task relies on addMenuTask's constraint that every entry is
		// both a Task and an IMenu.
		return (AppSystem.Task)m_MenuList[iIndex];
	}

	/// <summary>
	/// 追加されているメニューObjのタスクの個数を取得.
	/// </summary>
	/// <returns>追加されているメニューObjのタスクの個数.</returns>
	protected int getNumMenuTask()
	{
		return m_MenuList.Count;
	}

	/// <summary>
	/// リソースの取得.
	/// </summary>
	protected void loadResource(AppSystem.ResourceLoadSuccessCallback successCallback, ResourceDefine.ECategory category, int iIndex)
	{
		// The resource, input, sound and message helpers from here on forward to Control with
		// their arguments unchanged, so their behavior on bad indexes or missing data is whatever
		// Control does.
		Control.LoadResource(successCallback, category, iIndex);
	}

	/// <summary>
	/// 外部データパスからリソースの取得.
	/// </summary>
	/// <param name="dataPath"></param>
	protected int loadResource(AppSystem.ResourceLoadSuccessCallback successCallback, string dataPath)
	{
		return Control.LoadResource(successCallback, dataPath);
	}

	/// <summary>
	/// メニューで使用するリソースの取得.
	/// </summary>
	/// <param name="successCallback">読み込み成功時コールバック.</param>
	/// <param name="iIndex">ResourceDefine.EMenuインデックス.</param>
	protected void loadMenu(AppSystem.ResourceLoadSuccessCallback successCallback, int iIndex)
	{
		Control.LoadMenuResource(successCallback, iIndex);
	}

	/// <summary>
	/// DBデータの読み込み.
	/// </summary>
	protected void loadDBMessage(int iIndex)
	{
		Control.LoadDBMessageResource(iIndex);
	}

	/// <summary>
	/// リソースの取得.
	/// </summary>
	protected Object getResource(ResourceDefine.ECategory category, int iIndex)
	{
		return Control.GetResource(category, iIndex);
	}

	/// <summary>
	/// ローディング中か.
	/// </summary>
	protected bool isLoading(ResourceDefine.ECategory category)
	{
		return Control.IsLoading(category);
	}

	/// <summary>
	/// ローディング中か.
	/// </summary>
	protected bool isLoadingDBMessage()
	{
		return Control.IsLoadingDBMessage();
	}

	/// <summary>
	///  読み込み完了しているか.
	/// </summary>
	protected bool isExistsResourceInfo(ResourceDefine.ECategory category, int iIndex)
	{
		return Control.IsExistsResourceInfo(category, iIndex);
	}

	/// <summary>
	/// リソースの破棄.
	/// </summary>
	protected void releaseResource(ResourceDefine.ECategory category, int iIndex)
	{
		Control.ReleaseResource(category, iIndex);
	}

	/// <summary>
	/// (紐付けている)リソースの破棄.
	/// </summary>
	/// <param name="iKey">破棄するキー.</param>
	protected void releaseResource(int iKey)
	{
		Control.ReleaseResource(iKey);
	}

	/// <summary>
	/// ネットワーク生成リクエスト.
	/// </summary>
	/// <param name="obj">ネットワークオブジェクト.</param>
	/// <returns>生成されたネットワークオブジェクト.</returns>
	protected T requestNetwork<T>(T obj) where T : App.Network.Obj
	{
		return Control.RequestNetwork<T>(obj);
	}

	/// <summary>
	/// キーを押したか？.
	/// </summary>
	/// <returns>押したか？.</returns>
	protected bool isPushKey(EInputKey key)
	{
		return Control.IsPushKey(key);
	}

	/// <summary>
	/// キーを押しているか？.
	/// </summary>
	/// <returns>押しているか？.</returns>
	protected bool isPressKey(EInputKey key)
	{
		return Control.IsPressKey(key);
	}

	/// <summary>
	/// キーを押すのをやめたか？.
	/// </summary>
	/// <returns>押すのをやめたか？.</returns>
	protected bool isReleaseKey(EInputKey key)
	{
		return Control.IsReleaseKey(key);
	}

	/// <summary>
	/// 押下ワールド座標を取得.
	/// </summary>
	/// <returns>押下ワールド座標.</returns>
	protected Vector2 getPushWorldPosition()
	{
		// The push position Control reports is converted with the camera chosen for this menu's
		// layer into camera-local coordinates; the Vector2 return drops z.
		return screenPositionToWorldPosition(getGameObject(), AppSystem.Control.GetPushPosition());
	}

	/// <summary>
	/// タッチしているワールド座標を取得.
	/// </summary>
	/// <returns>タッチしているワールド座標.</returns>
	protected Vector2 getTouchWorldPosition()
	{
		return screenPositionToWorldPosition(getGameObject(), AppSystem.Control.GetTouchPosition());
	}

	/// <summary>
	/// メニュー表示.
	/// </summary>
	protected void menuShow()
	{
		// Show and Hide only reach tasks registered through addMenuTask that have not yet been
		// pruned as ended; child menus reached through getMenu are not touched.
		foreach(var menu in m_MenuList)
		{
			menu.Show();
		}
	}

	/// <summary>
	/// メニュー非表示.
	/// </summary>
	protected void menuHide()
	{
		foreach(var menu in m_MenuList)
		{
			menu.Hide();
		}
	}

	/// <summary>
	/// SE再生.
	/// </summary>
	protected void playSE(int iId, GameObject parentGameObject = null, float fVolume = 1.0f, System.Action playEndCallback = null)
	{
		// The parameter order differs from Control.PlaySE: the callback comes before the volume
		// there, so callers here can leave the callback off and still pass a volume.
		Control.PlaySE(iId, parentGameObject, playEndCallback, fVolume);
	}

	/// <summary>
	/// ジングル再生.
	/// </summary>
	/// <param name="iId">SEデータインデックス.</param>
	/// <param name="playEndCallback">再生終了時のコールバック.</param>
	/// <returns>再生している管理番号 : 失敗時"-1".</returns>
	protected int playJingle(int iId, System.Action playEndCallback = null)
	{
		// Returns Control's handle unchanged; the documented failure value is -1, and deleteJingle
		// takes the same handle.
		return Control.PlayJingle(iId, playEndCallback);
	}

	/// <summary>
	/// ジングル再生停止.
	/// </summary>
	/// <param name="iKey">SE管理番号.</param>
	protected void deleteJingle(int iKey)
	{
		Control.DeleteJingle(iKey);
	}

	/// <summary>
	/// ボイス再生.
	/// </summary>
	protected int playVoice(AudioClip audioClip, System.Action playEndCallback = null)
	{
		return Control.PlayVoice(audioClip, playEndCallback);
	}

	/// <summary>
	/// ボイス再生.
	/// </summary>
	/// <param name="iId">SEデータインデックス.</param>
	/// <param name="playEndCallback">再生終了時のコールバック.</param>
	/// <returns>再生している管理番号 : 失敗時"-1".</returns>
	protected int playVoice(int iId, System.Action playEndCallback = null)
	{
		return Control.PlayVoice(iId, playEndCallback);
	}

	/// <summary>
	/// ボイス再生停止.
	/// </summary>
	/// <param name="iKey">SE管理番号.</param>
	protected void deleteVoice(int iKey)
	{
		Control.DeleteVoice(iKey);
	}

	/// <summary>
	/// メッセージデータの取得.
	/// </summary>
	/// <param name="iId">ID.</param>
	/// <returns>取得したメッセージデータ.</returns>
	protected string getMessage(int iMessageIndex)
	{
		return Control.GetMessage(iMessageIndex);
	}

	/// <summary>
	/// DBメッセージデータの取得.
	/// </summary>
	/// <param name="iId">ID.</param>
	/// <returns>取得したメッセージデータ.</returns>
	protected string getDBMessage(int iIndex, long lMessageId)
	{
		return Control.GetDBMessage(iIndex, lMessageId);
	}

	//============================================================
	//	メソッド(protected).
	//============================================================
	/// <summary>
	/// タスク情報の作成・更新用関数(封印).
	/// </summary>
	protected sealed override void start()
	{
		// start() is sealed so subclasses cannot skip this order: initialize() runs once, then the
		// menu waits in IDLE until StartUp() is called.
		initialize();

		m_Step = EStep.IDLE;
	}

	/// <summary>
	/// タスク情報の作成・更新用関数(封印).
	/// </summary>
	protected override sealed void update()
	{
		// Only STARTUP and ACTIVE do work in update; TRANSITION, IDLE and INITIALIZE fall through,
		// so exec() never runs before the startup pass has finished.
		switch(m_Step)
		{
			case EStep.STARTUP:
				// The subclass hook runs before the parts are started, so state set up in
				// startUp() is already in place when the parts' own StartUp runs.
				startUp();

				foreach(var menu in m_MenuList)
				{
					// StartUp runs before WakeUp for each registered task, so its setup is done
					// before the task leaves the sleep that addMenuTask put it in.
					menu.StartUp();
					menu.WakeUp();
				}

				// Active child menus are pushed straight to STARTUP, skipping their TRANSITION
				// frame, so their own update runs the startup pass without a StartUp() call of
				// their own; inactive child menus keep their current step.
				int iCount = getNumMenu();
				for(int i = 0; i < iCount; i++)
				{
					if(getMenu(i).IsActiveGameObject())
					{
						getMenu(i).m_Step = EStep.STARTUP;
					}
				}
				break;
			case EStep.ACTIVE:
				// Tasks added through addMenuTask after the startup pass are started here; walking
				// backward lets Remove drop entries without shifting those still to visit. A task
				// that already reports ready stays in the list and is checked again next frame.
				for(int i = m_StartUpMenuList.Count - 1; i >= 0; --i)
				{
					if(!m_StartUpMenuList[i].IsReady())
					{
						m_StartUpMenuList[i].StartUp();
						m_StartUpMenuList[i].WakeUp();
						// The entry is removed only after its StartUp and WakeUp calls, so each
						// pending entry triggers one startup through this loop.
						m_StartUpMenuList.Remove(m_StartUpMenuList[i]);
					}
				}

				// exec() runs after this frame's late-added tasks have been started, so it sees
				// them awake.
				exec();
				break;
		}
	}

	/// <summary>
	/// タスク情報の作成・更新用関数(封印).
	/// </summary>
	protected override sealed void lateUpdate()
	{
		// Step changes happen in lateUpdate, so other tasks' update in the following frame is the
		// first to see the new step.
		switch(m_Step)
		{
			case EStep.TRANSITION:
				//遷移の後、初期化で作成した物が表示されないので起動状態にする.
				m_Step = EStep.STARTUP;
				break;
			case EStep.STARTUP:
				// Tasks already started by the STARTUP pass are dropped from the pending list
				// here; from now on the ACTIVE loop in update only finds tasks added later.
				m_StartUpMenuList.Clear();
				m_Step = EStep.ACTIVE;
				break;
			case EStep.ACTIVE:
				// lateExec runs only once the menu is ACTIVE, pairing with exec in update.
				lateExec();
				break;
		}

		// Runs in every step: tasks whose IsEnd is true are removed from m_MenuList so later Show,
		// Hide and IsReady calls skip them; the backward walk keeps indexes valid while removing.
		// m_StartUpMenuList is not pruned here.
		for(int i = m_MenuList.Count - 1; i >= 0; --i)
		{
			if(m_MenuList[i].IsEnd())
			{
				m_MenuList.Remove(m_MenuList[i]);
			}
		}
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	protected virtual void initialize()
	{
	}

	/// <summary>
	/// 更新処理(はじめ).
	/// </summary>
	protected virtual void startUp()
	{
	}

	/// <summary>
	/// 更新処理.
	/// </summary>
	protected virtual void exec()
	{
	}

	/// <summary>
	/// 後更新処理.
	/// </summary>
	protected virtual void lateExec()
	{
	}

	/// <summary>
	/// 準備できているか(個別作成(封印)).
	/// </summary>
	/// <returns>準備できちゃった.</returns>
	protected virtual bool isReady()
	{
		// With this default, the menu's own readiness comes only from its registered parts and
		// child menus unless a subclass overrides it.
		return false;
	}

	/// <summary>
	/// カメラを基準にローカル座標変換.
	/// </summary>
	/// <param name="gameObject">GameObject.</param>
	/// <param name="vPoint">ワールド座標.</param>
	/// <returns>カメラを基準にしたローカル座標.</returns>
	static protected Vector3 worldPositionToCameraLocalPosition(GameObject gameObject, Vector3 vPoint)
	{
		// The camera transform's worldToLocalMatrix maps a world point into the camera's own local
		// axes; MultiplyPoint3x4 applies position, rotation and scale but no projection.
		return getCamera(gameObject).transform.worldToLocalMatrix.MultiplyPoint3x4(vPoint);
	}

	/// <summary>
	/// スクリーン座標をワールド座標に変換.
	/// </summary>
	/// <param name="gameObject">GameObject.</param>
	/// <param name="vPoint">スクリーン座標.</param>
	/// <returns>ワールド座標.</returns>
	static protected Vector2 screenPositionToWorldPosition(GameObject gameObject, Vector2 vPoint)
	{
		// vPoint is a Vector2, so its z is 0 once it becomes a Vector3, and ScreenToWorldPoint
		// takes that z as the distance from the camera.
		var vPosition = getCamera(gameObject).ScreenToWorldPoint(vPoint);
		// The world point is then expressed relative to the camera, and the Vector2 return drops
		// z, so the result is camera-local rather than world space.
		return worldPositionToCameraLocalPosition(gameObject, vPosition);
	}

	/// <summary>
	/// スクリーン座標をローカル座標に変換.
	/// </summary>
	/// <param name="gameObject">GameObject.</param>
	/// <param name="vPoint">スクリーン座標.</param>
	/// <returns>ローカル座標.</returns>
	static protected Vector2 screenPositionToLocalPosition(GameObject gameObject, Vector2 vPoint)
	{
		var vPosition = screenPositionToWorldPosition(gameObject, vPoint);
		var m1 = getCamera(gameObject).transform.parent.localToWorldMatrix;	//カメラを基準にして親オブジェクトのローカル座標を変換.
		var m2 = gameObject.transform.worldToLocalMatrix;					//ワールド座標を自身の親オブジェクトのローカル座標に変換.
		// (m1 * m2) applies m2 first: the camera-local point goes through this object's
		// worldToLocalMatrix, then through the camera parent's localToWorldMatrix, and the Vector2
		// return drops z.
		return (m1 * m2).MultiplyPoint3x4(vPosition);
	}

	/// <summary>
	/// ワールド座標をスクリーン座標に変換.
	/// </summary>
	/// <param name="gameObject">GameObject.</param>
	/// <param name="vPoint">ワールド座標.</param>
	/// <returns>スクリーン座標.</returns>
	static protected Vector2 worldPositionToScreenPosition(GameObject gameObject, Vector3 vPoint)
	{
		// WorldToScreenPoint puts depth in z, which the Vector2 return drops, leaving pixel x and
		// y.
		return getCamera(gameObject).WorldToScreenPoint(vPoint);
	}

	/// <summary>
	/// ネットワーク用IDをアプリ用に変換.
	/// </summary>
	/// <param name="iId">ネットワークID.</param>
	/// <returns>アプリID.</returns>
	static protected int networkIdToAppId(int iId)
	{
		return Utility.NetworkIdToAppId(iId);
	}

	/// <summary>
	/// アプリ用IDをネットワーク用に変換.
	/// </summary>
	/// <param name="iId">アプリID.</param>
	/// <returns>ネットワークID.</returns>
	static protected int appIdToNetworkId(int iId)
	{
		return Utility.AppIdToNetworkId(iId);
	}

	/// <summary>
	/// 端末比率に合わせた倍率の取得.
	/// </summary>
	/// <returns>端末比率から算出した逆数.</returns>
	static protected Vector2 getInvalidScreenRate()
	{
		Vector2 vScreenRate = AppSystem.Control.GetScreenRate();

		// Each axis becomes its reciprocal, so a rate of (2.0, 1.25) gives (0.5, 0.8); a zero
		// component gives float infinity rather than an exception.
		return new Vector2(1.0f / vScreenRate.x, 1.0f / vScreenRate.y);
	}

	/// <summary>
	/// ワイプインの開始.
	/// </summary>
	static protected void wipeIn()
	{
		// The wipe helpers forward to WipeControl: the Panel calls drive one wipe and the Cage
		// calls another, and isPlayingWipe asks WipeControl whether any is playing.
		WipeControl.PanelWipeIn();
	}

	/// <summary>
	/// ワイプアウトの開始.
	/// </summary>
	static protected void wipeOut()
	{
		WipeControl.PanelWipeOut();
	}

	/// <summary>
	/// Messageワイプインの開始.
	/// </summary>
	static protected void cageWipeIn()
	{
		WipeControl.CageWipeIn();
	}

	/// <summary>
	/// Messageワイプアウトの開始.
	/// </summary>
	static protected void cageWipeOut()
	{
		WipeControl.CageWipeOut();
	}

	/// <summary>
	/// 再生中のワイプがあるか.
	/// </summary>
	/// <returns>再生中か.</returns>
	static protected bool isPlayingWipe()
	{
		return WipeControl.IsPlaying();
	}

	/// <summary>
	/// ワイプを閉じる.
	/// </summary>
	static protected void disableWipe()
	{
		WipeControl.PanelDisable();
	}

	/// <summary>
	/// メッセージワイプを閉じる.
	/// </summary>
	static protected void cageDisableWipe()
	{
		WipeControl.CageDisable();
	}

	/// <summary>
	/// 不要なリソースを解放.
	/// </summary>
	static protected void unloadAssets()
	{
		// Resources.UnloadUnusedAssets starts an asynchronous unload and its returned operation is
		// discarded, so callers cannot wait for completion through this method.
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// 長押しタップが有効範囲か.
	/// </summary>
	/// <returns>有効範囲か.</returns>
	static protected bool getLongTouchValid()
	{
		// A long press stays valid while the total drag distance is at most 5% of width plus
		// height in pixels; on a 1080 by 1920 screen that is (1080 + 1920) × 0.05 = 150 pixels,
		// and a drift of 151 rejects it.
		if(AppSystem.Control.GetTouchTotalMove() <= (Screen.width + Screen.height) * 0.05f)
		{
			return true;
		}

		return false;
	}

	//============================================================
	//	メソッド(static).
	//============================================================
	/// <summary>
	/// 4点配置の四角形内に、ほかの点があるかを判定.
	/// </summary>
	/// <param name="avPoint">頂点情報.</param>
	/// <param name="vPoint">点の位置.</param>
	/// <returns></returns>
	static protected bool isContainsPoint(Vector3[] avPoint, Vector3 vPoint)
	{
		// The caller's array is changed in place: the four z values are zeroed so depth
		// differences between vertices do not count in the degenerate check below. At least four
		// elements are needed, fewer throw IndexOutOfRangeException, and extra elements are
		// ignored.
		avPoint[0].z = 0.0f;
		avPoint[1].z = 0.0f;
		avPoint[2].z = 0.0f;
		avPoint[3].z = 0.0f;

		// Each entry is the vector from the tested point to one vertex; cross products of
		// consecutive entries below tell on which side of each edge the point lies.
		Vector3[] avPointToCheck =
		{
			avPoint[0] - vPoint,
			avPoint[1] - vPoint,
			avPoint[2] - vPoint,
			avPoint[3] - vPoint,
		};

		//頂点情報の入力チェック.
		for(int i = 1; i < 4; i++)
		{
			// Any vertex within about 0.032 of vertex 0 (squared distance 0.001) makes the quad
			// count as degenerate, and the test reports outside instead of continuing.
			Vector3 vPointSub = avPoint[i] - avPoint[0];
			if(Mathf.Abs(vPointSub.sqrMagnitude) <= 0.001f)
			{
				//計算式内 0で分割しているので処理落とし.
				return false;
			}
		}

		Vector3 vWorkV;
		// Cross(a, b).z is a.x·b.y − a.y·b.x, using only x and y. The point is inside only when
		// every pair 0→1, 1→2, 2→3, 3→0 gives z ≤ 0, i.e. vertices run clockwise with y up.
		// Example: corners (−1,1), (1,1), (1,−1), (−1,−1) and point (0,0) give −2 for every pair,
		// so true; point (2,0) makes pair 1→2 give (−1)(−1) − 1·(−1) = 2, so false. A
		// counter-clockwise quad fails for every interior point.
		vWorkV = Vector3.Cross(avPointToCheck[0], avPointToCheck[1]);
		if(vWorkV.z > 0.0f)
		{
			return false;
		}

		vWorkV = Vector3.Cross(avPointToCheck[1], avPointToCheck[2]);
		if(vWorkV.z > 0.0f)
		{
			return false;
		}

		vWorkV = Vector3.Cross(avPointToCheck[2], avPointToCheck[3]);
		if(vWorkV.z > 0.0f)
		{
			return false;
		}

		vWorkV = Vector3.Cross(avPointToCheck[3], avPointToCheck[0]);
		if(vWorkV.z > 0.0f)
		{
			return false;
		}

		// Zero cross products pass too, so a point lying exactly on an edge's line counts as
		// inside.
		return true;
	}

	/// <summary>
	/// カメラを基準にした座標の取得.
	/// </summary>
	/// <param name="gameObject">GameObject.</param>
	/// <param name="avBounds">ローカル座標情報.</param>
	static protected Vector3[] getCameraWorldBounds(GameObject gameObject, Vector2[] avBounds)
	{
		// The caller's avBounds array is transformed in place by the object's worldToLocalMatrix;
		// results are stored back into Vector2 slots, so z is dropped before the second transform.
		var m1 = gameObject.transform.worldToLocalMatrix;
		int iCount = avBounds.Length;
		for(int i = 0; i < iCount; i++)
		{
			avBounds[i] = m1.MultiplyPoint3x4(avBounds[i]);
		}

		// m2 takes the object's local coordinates to world space and then, through the inverse of
		// the camera parent's localToWorldMatrix, into the camera parent's local space.
		var m2 = getCamera(gameObject).transform.parent.localToWorldMatrix.inverse * gameObject.transform.localToWorldMatrix;
		Vector3[] avWorldBounds = new Vector3[iCount];
		for(int i = 0; i < iCount; i++)
		{
			// Values are copied into a new Vector3 array, with z 0 from the Vector2, before the
			// second transform, so the returned array is separate from avBounds and has the same
			// length.
			avWorldBounds[i] = avBounds[i];
			avWorldBounds[i] = m2.MultiplyPoint3x4(avWorldBounds[i]);
		}

		return avWorldBounds;
	}

	//============================================================
	//	プロパティ(static).
	//============================================================
	/// <summary>
	/// カメラの取得.
	/// </summary>
	/// <param name="gameObject">ゲームオブジェクト.</param>
	/// <returns>GameObjectのレイヤー指定に応じたカメラ.</returns>
	static private Camera getCamera(GameObject gameObject)
	{
		// The camera choice is a two-way switch: Control.GetCamera receives true when the object's
		// layer equals AppSystem.Define.Layer, and false for every other layer.
		return Control.GetCamera(AppSystem.Define.Layer == gameObject.layer);
	}

	//============================================================
	//	クラス(protected).
	//============================================================
	/// <summary>
	/// SsSpriteを使用した部品クラス.
	/// </summary>
	abstract protected class SsSpriteBaseTask : SsSpriteTask, IMenu
	{
		#region IMenu:Interface
		/// <summary>
		/// 起動処理.
		/// </summary>
		public void StartUp()
		{
			// The IMenu entry points forward to protected hooks, so subclasses override startUp
			// and isReady instead of the interface methods.
			startUp();
		}

		/// <summary>
		/// 準備できているか.
		/// </summary>
		public bool IsReady()
		{
			// An inactive task answers true, which alone is enough to make the owning
			// MenuObj.IsReady true.
			if(!IsActive())
			{
				return true;
			}

			return isReady();
		}

		/// <summary>
		/// 表示.
		/// </summary>
		public void Show()
		{
			// The sprite and its text are switched by the same flag, so Show and Hide always
			// change both together.
			show(true);
			showText(true);
		}

		/// <summary>
		/// 非表示.
		/// </summary>
		public void Hide()
		{
			show(false);
			showText(false);
		}
		#endregion

		#region IButton:Interface
		/// <summary>
		/// タップしているか.
		/// </summary>
		public bool IsTapBoundingBox()
		{
			// Reports a tap only when Control has a TAP push and the push position falls inside
			// this sprite's bounds as mapped by getCameraWorldBounds.
			if(!Control.IsPushKey(EInputKey.TAP))
			{
				return false;
			}

			Vector3[] avWorldBounds = getWorldBounds();

			return MenuObj.isContainsPoint(avWorldBounds, getPushWorldPosition());
		}

		/// <summary>
		/// タップしているか.
		/// </summary>
		public bool IsLongTapBoundingBox()
		{
			if(!Control.IsPushKey(EInputKey.LONG_TAP))
			{
				return false;
			}
			// LONG_TAP is also rejected once the finger has drifted past getLongTouchValid's
			// threshold, so a long drag is not taken as a long tap.
			if(!getLongTouchValid())
			{
				return false;
			}

			Vector3[] avWorldBounds = getWorldBounds();

			return MenuObj.isContainsPoint(avWorldBounds, getPushWorldPosition());
		}

		/// <summary>
		/// 押しているか.
		/// </summary>
		public bool IsTouchBoundingBox()
		{
			// The touch variants use IsPressKey and the current touch position instead of the push
			// position, so they keep answering true while the finger is held inside the bounds.
			if(!Control.IsPressKey(EInputKey.TOUCH))
			{
				return false;
			}

			Vector3[] avWorldBounds = getWorldBounds();

			return MenuObj.isContainsPoint(avWorldBounds, getTouchWorldPosition());
		}

		/// <summary>
		/// 押しているか.
		/// </summary>
		public bool IsLongTouchBoundingBox()
		{
			if(!Control.IsPressKey(EInputKey.LONG_TOUCH))
			{
				return false;
			}

			if(!getLongTouchValid())
			{
				return false;
			}

			Vector3[] avWorldBounds = getWorldBounds();

			return MenuObj.isContainsPoint(avWorldBounds, getTouchWorldPosition());
		}

		/// <summary>
		/// リソースのカテゴリ.
		/// </summary>
		public ResourceDefine.ECategory GetLoadDataCategory()
		{
			return getLoadDataCategory();
		}
		#endregion

		//============================================================
		//	メソッド(protected).
		//============================================================
		/// <summary>
		/// 押下ローカル座標を取得.
		/// </summary>
		/// <returns>押下ローカル座標.</returns>
		protected Vector2 getPushWorldPosition()
		{
			return screenPositionToWorldPosition(getGameObject(), AppSystem.Control.GetPushPosition());
		}

		/// <summary>
		/// タッチしているローカル座標を取得.
		/// </summary>
		/// <returns>タッチしているローカル座標.</returns>
		protected Vector2 getTouchWorldPosition()
		{
			return screenPositionToWorldPosition(getGameObject(), AppSystem.Control.GetTouchPosition());
		}

		/// <summary>
		/// SE再生.
		/// </summary>
		protected void playSE(int iId, GameObject parentGameObject = null, float fVolume = 1.0f, System.Action playEndCallback = null)
		{
			Control.PlaySE(iId, parentGameObject, playEndCallback, fVolume);
		}

		/// <summary>
		/// ジングル再生.
		/// </summary>
		/// <param name="iId">SEデータインデックス.</param>
		/// <param name="playEndCallback">再生終了時のコールバック.</param>
		/// <returns>再生している管理番号 : 失敗時"-1".</returns>
		protected int playJingle(int iId, System.Action playEndCallback = null)
		{
			return Control.PlayJingle(iId, playEndCallback);
		}

		/// <summary>
		/// ジングル再生停止.
		/// </summary>
		/// <param name="iKey">SE管理番号.</param>
		protected void deleteJingle(int iKey)
		{
			Control.DeleteJingle(iKey);
		}

		//============================================================
		//	メソッド(protected).
		//============================================================
		/// <summary>
		/// 起動処理(封印).
		/// </summary>
		protected sealed override void start()
		{
			// start() is sealed so setup always goes through initialize(); startUp is not called
			// here but from IMenu.StartUp, when the owning menu starts its parts.
			initialize();
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		protected virtual void initialize()
		{
		}

		/// <summary>
		/// 起動.
		/// </summary>
		protected virtual void startUp()
		{
		}

		/// <summary>
		/// 準備できているか.
		/// </summary>
		/// <returns></returns>
		protected virtual bool isReady()
		{
			return false;
		}

		/// <summary>
		/// 矩形の取得.
		/// </summary>
		/// <returns>矩形.</returns>
		private Vector3[] getWorldBounds()
		{
			// The array from getBounds() goes straight to getCameraWorldBounds, which rewrites it
			// in place.
			return MenuObj.getCameraWorldBounds(getGameObject(), getBounds());
		}
	}

	/// <summary>
	/// SsaListを使用した部品クラス.
	/// </summary>
	abstract protected class SsaListBaseTask : SsaListTask, IMenu
	{
		#region IMenu:Interface
		/// <summary>
		/// 起動処理.
		/// </summary>
		public void StartUp()
		{
			startUp();
		}

		/// <summary>
		/// 準備できているか.
		/// </summary>
		public bool IsReady()
		{
			// Same rule as the sprite-based part: an inactive list task answers ready.
			if(!IsActive())
			{
				return true;
			}

			return isReady();
		}

		/// <summary>
		/// 表示.
		/// </summary>
		public void Show()
		{
			// Only the animation is toggled; unlike the sprite-based part there is no separate
			// text layer to switch.
			show(true);
		}

		/// <summary>
		/// 非表示.
		/// </summary>
		public void Hide()
		{
			show(false);
		}
		#endregion
		#region Accesor
		/// <summary>
		/// アニメーションが再生中か.
		/// </summary>
		public bool IsAnimationPlaying()
		{
			return isPlaying();
		}
		#endregion

		//============================================================
		//	メソッド(protected).
		//============================================================
		/// <summary>
		/// SE再生.
		/// </summary>
		protected void playSE(int iId, GameObject parentGameObject = null, float fVolume = 1.0f, System.Action playEndCallback = null)
		{
			Control.PlaySE(iId, parentGameObject, playEndCallback, fVolume);
		}

		/// <summary>
		/// ジングル再生.
		/// </summary>
		/// <param name="iId">SEデータインデックス.</param>
		/// <param name="playEndCallback">再生終了時のコールバック.</param>
		/// <returns>再生している管理番号 : 失敗時"-1".</returns>
		protected int playJingle(int iId, System.Action playEndCallback = null)
		{
			return Control.PlayJingle(iId, playEndCallback);
		}

		/// <summary>
		/// ジングル再生停止.
		/// </summary>
		/// <param name="iKey">SE管理番号.</param>
		protected void deleteJingle(int iKey)
		{
			Control.DeleteJingle(iKey);
		}

		/// <summary>
		/// 矩形の取得.
		/// </summary>
		/// <param name="iIndex">インデックス.</param>
		/// <returns>矩形.</returns>
		protected Vector3[] getWorldBounds(int iIndex)
		{
			// Part bounds from getBounds(iIndex) are mapped from the object's local space through
			// world space into the camera parent's space, inside the array getBounds returned.
			Vector3[] avWorldBounds = getBounds(iIndex);

			Matrix4x4 m = getCamera(getGameObject()).transform.parent.localToWorldMatrix.inverse * getGameObject().transform.localToWorldMatrix;
			for(int i = 0; i < avWorldBounds.Length; i++)
			{
				avWorldBounds[i] = m.MultiplyPoint3x4(avWorldBounds[i]);
			}

			return avWorldBounds;
		}

		/// <summary>
		/// メッセージデータの取得.
		/// </summary>
		/// <param name="iId">ID.</param>
		/// <returns>取得したメッセージデータ.</returns>
		protected string getMessage(int iMessageIndex)
		{
			return Control.GetMessage(iMessageIndex);
		}

		/// <summary>
		/// 起動.
		/// </summary>
		protected virtual void startUp()
		{
		}

		/// <summary>
		/// 準備できているか.
		/// </summary>
		/// <returns>準備できているか.</returns>
		protected virtual bool isReady()
		{
			return false;
		}
	}

	/// <summary>
	/// MenuChara基底クラス.
	/// </summary>
	abstract protected class MenuCharaBaseTask : SsaListBaseTask
	{
		/// <summary>
		/// Remembers the last requested visibility so initialize() can apply it even when
		/// SetActiveGameObject was called before the game object existed.
		/// </summary>
		private bool m_bShow = true;

		#region IButton:Interface
		/// <summary>
		/// タップしているか.
		/// </summary>
		public bool IsTapBoundingBox()
		{
			if(!Control.IsPushKey(EInputKey.TAP))
			{
				return false;
			}

			// Same tap test as the sprite part, against the character's overall bounds and the
			// push position.
			return MenuObj.isContainsPoint(getWorldBounds(), screenPositionToWorldPosition(getGameObject(), AppSystem.Control.GetPushPosition()));
		}
		/// <summary>
		/// タップしているか.
		/// </summary>
		public bool IsLongTapBoundingBox()
		{
			if(!Control.IsPushKey(EInputKey.LONG_TAP))
			{
				return false;
			}
			if(!getLongTouchValid())
			{
				return false;
			}

			return MenuObj.isContainsPoint(getWorldBounds(), screenPositionToWorldPosition(getGameObject(), AppSystem.Control.GetPushPosition()));
		}

		/// <summary>
		/// 押しているか.
		/// </summary>
		public bool IsTouchBoundingBox()
		{
			if(!Control.IsPressKey(EInputKey.TOUCH))
			{
				return false;
			}

			return MenuObj.isContainsPoint(getWorldBounds(), screenPositionToWorldPosition(getGameObject(), AppSystem.Control.GetTouchPosition()));
		}

		/// <summary>
		/// 押しているか.
		/// </summary>
		public bool IsLongTouchBoundingBox()
		{
			if(!Control.IsPressKey(EInputKey.LONG_TOUCH))
			{
				return false;
			}

			if(!getLongTouchValid())
			{
				return false;
			}

			return MenuObj.isContainsPoint(getWorldBounds(), screenPositionToWorldPosition(getGameObject(), AppSystem.Control.GetTouchPosition()));
		}

		/// <summary>
		/// 離れた位置から移動してきたかの判定.
		/// </summary>
		/// <returns></returns>
		public bool IsReleaseBoundingBox()
		{
			// True while TOUCH is held and the current touch position lies inside the character's
			// bounds.
			if(!Control.IsPressKey(EInputKey.TOUCH))
			{
				return false;
			}

			return MenuObj.isContainsPoint(getWorldBounds(), screenPositionToWorldPosition(getGameObject(), AppSystem.Control.GetTouchPosition()));
		}

		public Vector3 GetPosition()
		{
			return getPosition();
		}

		public void SetPosition(Vector3 vPosition)
		{
			setPosition(vPosition);
		}

		public void AddPosition(Vector3 vAdd)
		{
			// Adds an offset to the current position; adding (10, 0, 0) to (100, 50, 0) gives
			// (110, 50, 0).
			Vector3 vPosition = getPosition();
			vPosition += vAdd;
			setPosition(vPosition);
		}

		/// <summary>
		/// リソースのカテゴリ.
		/// </summary>
		public ResourceDefine.ECategory GetLoadDataCategory()
		{
			return getLoadDataCategory();
		}

		/// <summary>
		/// GameObjectの表示設定.
		/// </summary>
		public void SetActiveGameObject(bool bFlag)
		{
			// The game object can be null before the task is built; then only the flag is stored,
			// and initialize() applies it later.
			if(getGameObject() != null)
			{
				getGameObject().SetActive(bFlag);
			}
			m_bShow = bFlag;
		}
		#endregion

		//============================================================
		//	メソッド(protected).
		//============================================================
		/// <summary>
		/// ローカル位置の取得.
		/// </summary>
		/// <returns>ローカル位置</returns>
		protected Vector2 getPushLocalPosition()
		{
			return screenPositionToLocalPosition(getGameObject(), AppSystem.Control.GetPushPosition());
		}

		/// <summary>
		/// 押下ワールド座標を取得.
		/// </summary>
		/// <returns>押下ワールド座標.</returns>
		protected Vector2 getPushWorldPosition()
		{
			return screenPositionToWorldPosition(getGameObject(), AppSystem.Control.GetPushPosition());
		}

		/// <summary>
		/// ローカル位置の取得.
		/// </summary>
		/// <returns>ローカル位置</returns>
		protected Vector2 getTouchLocalPosition()
		{
			return screenPositionToLocalPosition(getGameObject(), AppSystem.Control.GetTouchPosition());
		}

		/// <summary>
		/// タッチしているワールド座標を取得.
		/// </summary>
		/// <returns>タッチしているワールド座標.</returns>
		protected Vector2 getTouchWorldPosition()
		{
			return screenPositionToWorldPosition(getGameObject(), AppSystem.Control.GetTouchPosition());
		}

		/// <summary>
		/// スクリーン座標の取得.
		/// </summary>
		protected Vector2 getScreenPosition()
		{
			// The world position goes through the layer's camera to screen pixels; depth is
			// dropped by the Vector2 return.
			return worldPositionToScreenPosition(getGameObject(), getWorldPosition());
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		protected override void initialize()
		{
			// カメラに合わせて拡大.
			setScale(getInvalidScreenRate());

			// The stored visibility is applied after scaling, so a SetActiveGameObject(false) made
			// before the game object existed still hides the character once it is built.
			SetActiveGameObject(m_bShow);
		}

		/// <summary>
		/// リソースのカテゴリ.
		/// </summary>
		protected override ResourceDefine.ECategory getLoadDataCategory()
		{
			// Selects the resource category the character data loads from; MenuCharaSBaseTask
			// changes only this value.
			return ResourceDefine.ECategory.CHARA;
		}

		/// <summary>
		/// 矩形の取得.
		/// </summary>
		/// <returns>矩形.</returns>
		private Vector3[] getWorldBounds()
		{
			return MenuObj.getCameraWorldBounds(getGameObject(), getBounds());
		}
	}

	/// <summary>
	/// MenuChara基底クラス.
	/// </summary>
	abstract protected class MenuCharaSBaseTask : MenuCharaBaseTask
	{
		//============================================================
		//	メソッド(protected).
		//============================================================
		/// <summary>
		/// リソースのカテゴリ.
		/// </summary>
		protected override ResourceDefine.ECategory getLoadDataCategory()
		{
			return ResourceDefine.ECategory.CHARA_S;
		}
	}

	/// <summary>
	/// メニューパーツを使用した部品クラス.
	/// </summary>
	abstract protected class MenuBaseTask : MenuTask, IMenu
	{
		public MenuBaseTask()
		{
		}
		public MenuBaseTask(SpriteStudioData data)
			: base(data)
		{
		}
		#region IMenu:Interface
		/// <summary>
		/// 起動処理.
		/// </summary>
		public void StartUp()
		{
			// The menu part's own startUp hook runs before the content parts' StartUp, so each
			// part sees any setup done in it.
			startUp();

			// Content parts are read through the getContentTask cast below, so each has to be a
			// MenuPartTask, which createContentTask supplies.
			int iCount = getNumContentTask();

			for(int i = 0; i < iCount; i++)
			{
				getContentTask(i).StartUp();
			}
		}

		/// <summary>
		/// 準備できているか.
		/// </summary>
		public bool IsReady()
		{
			if(!IsActive())
			{
				return true;
			}

			return isReady();
		}

		/// <summary>
		/// 表示.
		/// </summary>
		public void Show()
		{
			// Show turns on every content part first and then calls this task's show hook with the
			// same flag; Hide mirrors it with false.
			int iCount = getNumContentTask();

			for(int i = 0; i < iCount; i++)
			{
				getContentTask(i).Show(true);
			}

			show(true);
		}

		/// <summary>
		/// 非表示.
		/// </summary>
		public void Hide()
		{
			int iCount = getNumContentTask();

			for(int i = 0; i < iCount; i++)
			{
				getContentTask(i).Show(false);
			}

			show(false);
		}
		#endregion

		//============================================================
		//	メソッド(protected).
		//============================================================
		/// <summary>
		/// SE再生.
		/// </summary>
		protected void playSE(int iId, GameObject parentGameObject = null, float fVolume = 1.0f, System.Action playEndCallback = null)
		{
			Control.PlaySE(iId, parentGameObject, playEndCallback, fVolume);
		}

		/// <summary>
		/// ジングル再生.
		/// </summary>
		/// <param name="iId">SEデータインデックス.</param>
		/// <param name="playEndCallback">再生終了時のコールバック.</param>
		/// <returns>再生している管理番号 : 失敗時"-1".</returns>
		protected int playJingle(int iId, System.Action playEndCallback = null)
		{
			return Control.PlayJingle(iId, playEndCallback);
		}

		/// <summary>
		/// ジングル再生停止.
		/// </summary>
		/// <param name="iKey">SE管理番号.</param>
		protected void deleteJingle(int iKey)
		{
			Control.DeleteJingle(iKey);
		}

		/// <summary>
		/// ボイス再生.
		/// </summary>
		protected int playVoice(AudioClip audioClip, System.Action playEndCallback = null)
		{
			return Control.PlayVoice(audioClip, playEndCallback);
		}

		/// <summary>
		/// ボイス再生.
		/// </summary>
		/// <param name="iId">SEデータインデックス.</param>
		/// <param name="playEndCallback">再生終了時のコールバック.</param>
		/// <returns>再生している管理番号 : 失敗時"-1".</returns>
		protected int playVoice(int iId, System.Action playEndCallback = null)
		{
			return Control.PlayVoice(iId, playEndCallback);
		}

		/// <summary>
		/// ボイス再生停止.
		/// </summary>
		/// <param name="iKey">SE管理番号.</param>
		protected void deleteVoice(int iKey)
		{
			Control.DeleteVoice(iKey);
		}

		/// <summary>
		/// キーを押したか？.
		/// </summary>
		/// <returns>押したか？.</returns>
		protected bool isPushKey(EInputKey key)
		{
			return Control.IsPushKey(key);
		}

		/// <summary>
		/// キーを押しているか？.
		/// </summary>
		/// <returns>押しているか？.</returns>
		protected bool isPressKey(EInputKey key)
		{
			return Control.IsPressKey(key);
		}

		/// <summary>
		/// キーを押すのをやめたか？.
		/// </summary>
		/// <returns>押すのをやめたか？.</returns>
		protected bool isReleaseKey(EInputKey key)
		{
			return Control.IsReleaseKey(key);
		}

		/// <summary>
		/// ローカル位置の取得.
		/// </summary>
		/// <returns>ローカル位置</returns>
		protected Vector2 getPushLocalPosition()
		{
			return screenPositionToLocalPosition(getGameObject(), AppSystem.Control.GetPushPosition());
		}

		/// <summary>
		/// 押下ワールド座標を取得.
		/// </summary>
		/// <returns>押下ワールド座標.</returns>
		protected Vector2 getPushWorldPosition()
		{
			return screenPositionToWorldPosition(getGameObject(), AppSystem.Control.GetPushPosition());
		}

		/// <summary>
		/// ローカル位置の取得.
		/// </summary>
		/// <returns>ローカル位置</returns>
		protected Vector2 getTouchLocalPosition()
		{
			return screenPositionToLocalPosition(getGameObject(), AppSystem.Control.GetTouchPosition());
		}

		/// <summary>
		/// タッチしているワールド座標を取得.
		/// </summary>
		/// <returns>タッチしているワールド座標.</returns>
		protected Vector2 getTouchWorldPosition()
		{
			return screenPositionToWorldPosition(getGameObject(), AppSystem.Control.GetTouchPosition());
		}

		/// <summary>
		/// メッセージデータの取得.
		/// </summary>
		/// <param name="iId">ID.</param>
		/// <returns>取得したメッセージデータ.</returns>
		protected string getMessage(int iMessageIndex)
		{
			return Control.GetMessage(iMessageIndex);
		}

		/// <summary>
		/// メッセージデータの取得.
		/// </summary>
		/// <param name="iId">ID.</param>
		/// <returns>取得したメッセージデータ.</returns>
		protected string getDBMessage(int iIndex, long lMessageId)
		{
			return Control.GetDBMessage(iIndex, lMessageId);
		}

		/// <summary>
		/// GameObjectのScreen空間->Local空間に変換するMatrixを算出.
		/// </summary>
		/// <param name="gameObject">GameObject.</param>
		/// <returns>Matrix.</returns>
		protected Matrix4x4 worldToLocalMatrix(GameObject gameObject)
		{
			// The product matrix, applied to a point, runs it first through the object's
			// worldToLocalMatrix and then through the camera parent's localToWorldMatrix;
			// createMaskVert uses it on the mask object.
			Matrix4x4 mult =
					getCamera(gameObject).transform.parent.localToWorldMatrix *
					gameObject.transform.worldToLocalMatrix;

			return mult;
		}

		/// <summary>
		/// 取得.
		/// </summary>
		/// <param name="iAnimationIndex">アニメーションインデックス.</param>
		/// <returns>ContentTask.</returns>
		protected new MenuPartTask getContentTask(int iAnimationIndex)
		{
			// Hides the base accessor with a cast, which holds because createContentTask below
			// builds MenuPartTask instances.
			return (MenuPartTask)(base.getContentTask(iAnimationIndex));
		}

		/// <summary>
		/// ContentTask.
		/// </summary>
		/// <param name="iAnimationIndex">アニメーションインデックス.</param>
		/// <returns>ContentTask.</returns>
		protected override ContentTask createContentTask(int iAnimationIndex)
		{
			// Every content part built for this menu is a plain MenuPartTask; the animation index
			// is not used.
			return new MenuPartTask();
		}

		//============================================================
		//	メソッド(protected).
		//============================================================
		/// <summary>
		/// 起動.
		/// </summary>
		protected virtual void startUp()
		{
		}

		/// <summary>
		/// 準備できているか.
		/// </summary>
		/// <returns></returns>
		protected virtual bool isReady()
		{
			return false;
		}

		/// <summary>
		/// 表示.
		/// </summary>
		/// <param name="bFlag">真のとき表示.</param>
		protected virtual void show(bool bFlag)
		{
		}

		/// <summary>
		/// メニューパーツタスク.
		/// </summary>
		protected class MenuPartTask : ContentTask
		{
			/// <summary>
			/// フレームのアニメーション番号.
			/// </summary>
			public enum EType
			{
				/// <summary>
				/// FRAME_IN is 0, and FRAME_OUT and CONTINUE follow as 1 and 2.
				/// </summary>
				FRAME_IN = 0,
				FRAME_OUT,
				CONTINUE,
			}

			//============================================================
			//	変数(private).
			//============================================================
			/// <summary>
			/// 登録したテキストパラメータのリスト.
			/// </summary>
			private List<SpriteStudioData.OutputTextParameter> m_TextParamList = new List<SpriteStudioData.OutputTextParameter>();

			//============================================================
			//	メソッド(public).
			//============================================================
			/// <summary>
			/// コピー.
			/// </summary>
			/// <param name="src">コピー元.</param>
			/// <param name="iLayer">レイヤー(-1のときコピー元のレイヤー).</param>
			/// <param name="textManager">テキストマネージャ(nullのときレイヤーから取得).</param>
			public void Copy(MenuPartTask src, int iLayer, SpriteStudio.TextManager textManager)
			{
				// Rebuilds this part from a template: a new sprite object from the source
				// animation, the source's draw priority, and placeDrawPriority so the copy's depth
				// follows that priority.
				SetObjData(new SpriteStudio.Obj(src.getSsAnimation()));
				SetPriority(src.getPriority());
				placeDrawPriority();

				GameObject targetGameObject = getGameObject();
				// Collected with includeInactive set to true, so hidden children, and the root
				// itself since GetComponentsInChildren includes it, all move to the new layer.
				Transform[] aTransform = targetGameObject.GetComponentsInChildren<Transform>(true);
				// -1 means keep the source's layer; any other value is applied as given.
				if(iLayer == -1)
				{
					iLayer = src.GetGameObject().layer;
				}

				targetGameObject.layer = iLayer;
				foreach(Transform transform in aTransform)
				{
					transform.gameObject.layer = iLayer;
				}

				// Animation frame ranges are appended in the source's order, so animation index i
				// on the copy covers the same frames as index i on the source.
				int iNumAnimation = src.getNumAnimation();
				for(int i = 0; i < iNumAnimation; i++)
				{
					setAnimationData(src.getAnimationStartFrame(i), src.getAnimationEndFrame(i));
				}

				// A null manager falls back to the text manager for the target layer, so copied
				// text draws on the same layer as the copied sprite.
				if(textManager == null)
				{
					copyText(src, iLayer, Scene.SpriteStudioControl.GetTextManager(iLayer));
				}
				else
				{
					copyText(src, iLayer, textManager);
				}
			}

			/// <summary>
			/// コピー.
			/// </summary>
			/// <param name="src">コピー元.</param>
			public void Copy(MenuPartTask src)
			{
				// The shorter overloads chain into the three-argument Copy with iLayer -1 and a
				// null text manager as defaults.
				Copy(src, -1);
			}

			/// <summary>
			/// コピー.
			/// </summary>
			/// <param name="src">コピー元.</param>
			/// <param name="iLayer">レイヤー.</param>
			public void Copy(MenuPartTask src, int iLayer)
			{
				Copy(src, iLayer, null);
			}

			/// <summary>
			/// 描画順の位置の取得.
			/// </summary>
			/// <returns>描画順の位置.</returns>
			public float GetPriorityPosition()
			{
				// Turns the integer priority into a depth offset: priority 3 gives 3 ×
				// ObjectSpace.
				return getPriority() * SpriteStudio.Define.ObjectSpace;
			}

			/// <summary>
			/// タップしているか.
			/// </summary>
			public bool IsTapBoundingBox()
			{
				if(!isPushKey(EInputKey.TAP))
				{
					return false;
				}

				// Whole-part tap test: the part's overall bounds go through getCameraWorldBounds
				// and the push point through screenPositionToWorldPosition before the quad test.
				return isContainsPoint(MenuObj.getCameraWorldBounds(getGameObject(), getBounds()), getPushWorldPosition());
			}

			/// <summary>
			/// 押しているか.
			/// </summary>
			public bool IsTouchBoundingBox()
			{
				if(!isPressKey(EInputKey.TOUCH))
				{
					return false;
				}

				return isContainsPoint(MenuObj.getCameraWorldBounds(getGameObject(), getBounds()), getTouchWorldPosition());
			}

			/// <summary>
			/// 長押ししているか.
			/// </summary>
			public bool IsLongTouchBoundingBox()
			{
				// Reads Control.IsPressKey directly, while the other tests go through this class's
				// isPressKey wrapper; both read the same Control state.
				if(!Control.IsPressKey(EInputKey.LONG_TOUCH))
				{
					return false;
				}

				if(!getLongTouchValid())
				{
					return false;
				}

				return isContainsPoint(MenuObj.getCameraWorldBounds(getGameObject(), getBounds()), getTouchWorldPosition());
			}

			/// <summary>
			/// パーツをタップしているか.
			/// </summary>
			/// <param name="iIndex">パーツインデックス.</param>
			public bool IsTapPart(int iIndex)
			{
				if(!isPushKey(EInputKey.TAP))
				{
					return false;
				}

				// Part tests use GetWorldBounds(iIndex) for one sprite part, so a button can react
				// only inside that part rather than its whole animation.
				return isContainsPoint(GetWorldBounds(iIndex), getPushWorldPosition());
			}

			/// <summary>
			/// パーツを長押しタップしているか.
			/// </summary>
			/// <param name="iIndex">パーツインデックス.</param>
			public bool IsLongTapPart(int iIndex)
			{
				if(!isPushKey(EInputKey.LONG_TAP))
				{
					return false;
				}

				if(!getLongTouchValid())
				{
					return false;
				}

				return isContainsPoint(GetWorldBounds(iIndex), getPushWorldPosition());
			}

			/// <summary>
			/// パーツを押しているか.
			/// </summary>
			/// <param name="iIndex">パーツインデックス.</param>
			public bool IsTouchPart(int iIndex)
			{
				if(!isPressKey(EInputKey.TOUCH))
				{
					return false;
				}

				return isContainsPoint(GetWorldBounds(iIndex), getTouchWorldPosition());
			}

			/// <summary>
			/// パーツを長押ししているか.
			/// </summary>
			/// <param name="iIndex">パーツインデックス.</param>
			public bool IsLongTouchPart(int iIndex)
			{
				if(!isPressKey(EInputKey.LONG_TOUCH))
				{
					return false;
				}

				if(!getLongTouchValid())
				{
					return false;
				}

				return isContainsPoint(GetWorldBounds(iIndex), getTouchWorldPosition());
			}

			/// <summary>
			/// ローカル座標の矩形の取得.
			/// </summary>
			/// <returns>矩形.</returns>
			public Vector2[] GetBounds()
			{
				// Rewrites the array from getBounds() in place with this object's
				// worldToLocalMatrix, storing Vector2 results.
				Matrix4x4 m = getGameObject().transform.worldToLocalMatrix;
				Vector2[] avBounds = getBounds();
				int iCount = avBounds.Length;
				for(int i = 0; i < iCount; i++)
				{
					avBounds[i] = m.MultiplyPoint3x4(avBounds[i]);
				}

				return avBounds;
			}

			/// <summary>
			/// パーツの矩形の取得.
			/// </summary>
			/// <param name="iIndex">パーツインデックス.</param>
			/// <returns>矩形.</returns>
			public Vector3[] GetBounds(int iIndex)
			{
				return getBounds(iIndex);
			}

			/// <summary>
			/// パーツのカメラ基準の矩形の取得.
			/// </summary>
			/// <param name="iIndex">パーツインデックス.</param>
			/// <returns>矩形.</returns>
			public Vector3[] GetWorldBounds(int iIndex)
			{
				Vector3[] avWorldBounds = getBounds(iIndex);

				// Maps part bounds from object local space through world space into the camera
				// parent's local space; ButtonBaseTask and the scroll window compare touch points
				// against this.
				Matrix4x4 m = getCamera(getGameObject()).transform.parent.localToWorldMatrix.inverse * getGameObject().transform.localToWorldMatrix;
				for(int i = 0; i < avWorldBounds.Length; i++)
				{
					avWorldBounds[i] = m.MultiplyPoint3x4(avWorldBounds[i]);
				}

				return avWorldBounds;
			}

			/// <summary>
			/// 表示.
			/// </summary>
			/// <param name="bFlag">真のとき表示.</param>
			public new void Show(bool bFlag)
			{
				// Declared with new, so this version, which also calls the virtual show hook, runs
				// only through a MenuPartTask-typed reference, as MenuBaseTask.Show and Hide use.
				base.Show(bFlag);
				show(bFlag);
			}

			/// <summary>
			/// テキストの登録.
			/// </summary>
			/// <param name="textManager">テキストマネージャ.</param>
			/// <param name="textParam">テキストパラメータ.</param>
			public override void EntryText(SpriteStudio.TextManager textManager, SpriteStudioData.OutputTextParameter textParam)
			{
				base.EntryText(textManager, textParam);
				// Each registered text parameter is kept so copyText can replay the same texts
				// onto a copy.
				m_TextParamList.Add(textParam);
			}

			/// <summary>
			/// フレームイン.
			/// </summary>
			public virtual void FrameIn()
			{
			}

			/// <summary>
			/// フレームアウト.
			/// </summary>
			public virtual void FrameOut()
			{
			}

			/// <summary>
			/// フレームインしているか.
			/// </summary>
			public virtual bool IsFrameIn()
			{
				return false;
			}

			/// <summary>
			/// フレームアウトしているか.
			/// </summary>
			public virtual bool IsFrameOut()
			{
				return false;
			}

			/// <summary>
			/// 起動処理.
			/// </summary>
			public virtual void StartUp()
			{
			}

			//============================================================
			//	メソッド(protected).
			//============================================================
			/// <summary>
			/// SE再生.
			/// </summary>
			protected void playSE(int iId, GameObject parentGameObject = null, float fVolume = 1.0f, System.Action playEndCallback = null)
			{
				Control.PlaySE(iId, parentGameObject, playEndCallback, fVolume);
			}

			/// <summary>
			/// ジングル再生.
			/// </summary>
			/// <param name="iId">SEデータインデックス.</param>
			/// <param name="playEndCallback">再生終了時のコールバック.</param>
			/// <returns>再生している管理番号 : 失敗時"-1".</returns>
			protected int playJingle(int iId, System.Action playEndCallback = null)
			{
				return Control.PlayJingle(iId, playEndCallback);
			}

			/// <summary>
			/// ジングル再生停止.
			/// </summary>
			/// <param name="iKey">SE管理番号.</param>
			protected void deleteJingle(int iKey)
			{
				Control.DeleteJingle(iKey);
			}

			/// <summary>
			/// ボイス再生.
			/// </summary>
			/// <param name="iId">SEデータインデックス.</param>
			/// <param name="playEndCallback">再生終了時のコールバック.</param>
			/// <returns>再生している管理番号 : 失敗時"-1".</returns>
			protected int playVoice(int iId, System.Action playEndCallback = null)
			{
				return Control.PlayVoice(iId, playEndCallback);
			}

			/// <summary>
			/// ボイス再生停止.
			/// </summary>
			/// <param name="iKey">SE管理番号.</param>
			protected void deleteVoice(int iKey)
			{
				Control.DeleteVoice(iKey);
			}

			/// <summary>
			/// 押下ローカル座標を取得.
			/// </summary>
			/// <returns>押下ローカル座標.</returns>
			protected Vector2 getPushLocalPosition()
			{
				return screenPositionToLocalPosition(getGameObject(), AppSystem.Control.GetPushPosition());
			}

			/// <summary>
			/// タッチしているローカル座標を取得.
			/// </summary>
			/// <returns>タッチしているローカル座標.</returns>
			protected Vector2 getTouchLocalPosition()
			{
				return screenPositionToLocalPosition(getGameObject(), AppSystem.Control.GetTouchPosition());
			}

			/// <summary>
			/// 押下ワールド座標を取得.
			/// </summary>
			/// <returns>押下ワールド座標.</returns>
			protected Vector2 getPushWorldPosition()
			{
				return screenPositionToWorldPosition(getGameObject(), AppSystem.Control.GetPushPosition());
			}

			/// <summary>
			/// タッチしているワールド座標を取得.
			/// </summary>
			/// <returns>タッチしているワールド座標.</returns>
			protected Vector2 getTouchWorldPosition()
			{
				return screenPositionToWorldPosition(getGameObject(), AppSystem.Control.GetTouchPosition());
			}

			/// <summary>
			/// キーを押したか？.
			/// </summary>
			/// <returns>押したか？.</returns>
			protected bool isPushKey(EInputKey key)
			{
				return Control.IsPushKey(key);
			}

			/// <summary>
			/// キーを押しているか？.
			/// </summary>
			/// <returns>押しているか？.</returns>
			protected bool isPressKey(EInputKey key)
			{
				return Control.IsPressKey(key);
			}

			/// <summary>
			/// キーを押すのをやめたか？.
			/// </summary>
			/// <returns>押すのをやめたか？.</returns>
			protected bool isReleaseKey(EInputKey key)
			{
				return Control.IsReleaseKey(key);
			}

			/// <summary>
			/// GameObjectのScreen空間->Local空間に変換するMatrixを算出.
			/// </summary>
			/// <param name="gameObject">GameObject.</param>
			/// <returns>Matrix.</returns>
			protected Matrix4x4 worldToLocalMatrix(GameObject gameObject)
			{
				return getCamera(gameObject).transform.parent.localToWorldMatrix * gameObject.transform.worldToLocalMatrix;
			}

			/// <summary>
			/// メッセージデータの取得.
			/// </summary>
			/// <param name="iMessageIndex">メッセージインデックス.</param>
			/// <returns>取得したメッセージデータ.</returns>
			protected string getMessage(int iMessageIndex)
			{
				return Control.GetMessage(iMessageIndex);
			}

			/// <summary>
			/// DBメッセージデータの取得.
			/// </summary>
			/// <param name="iIndex">インデックス.</param>
			/// <param name="lMessageId">メッセージID.</param>
			/// <returns>取得したメッセージデータ.</returns>
			protected string getDBMessage(int iIndex, long lMessageId)
			{
				return Control.GetDBMessage(iIndex, lMessageId);
			}

			/// <summary>
			/// 4点配置の四角形内に、ほかの点があるかを判定.
			/// </summary>
			/// <param name="avPoint">頂点情報.</param>
			/// <param name="vPoint">点の位置.</param>
			/// <returns>真のとき四角形内.</returns>
			protected bool isContainsPoint(Vector3[] avPoint, Vector3 vPoint)
			{
				// Same quad test as MenuObj.isContainsPoint, except that vertex z is not zeroed: z
				// differences count in the degenerate check, and the caller's array is left as it
				// was.
				Vector3[] avPointToCheck =
				{
					avPoint[0] - vPoint,
					avPoint[1] - vPoint,
					avPoint[2] - vPoint,
					avPoint[3] - vPoint,
				};

				//頂点情報の入力チェック.
				for(int i = 1; i < 4; i++)
				{
					Vector3 vPointSub = avPoint[i] - avPoint[0];
					if(Mathf.Abs(vPointSub.sqrMagnitude) <= 0.001f)
					{
						return false;
					}
				}

				if(Vector3.Cross(avPointToCheck[0], avPointToCheck[1]).z > 0.0f)
				{
					return false;
				}

				if(Vector3.Cross(avPointToCheck[1], avPointToCheck[2]).z > 0.0f)
				{
					return false;
				}

				if(Vector3.Cross(avPointToCheck[2], avPointToCheck[3]).z > 0.0f)
				{
					return false;
				}

				if(Vector3.Cross(avPointToCheck[3], avPointToCheck[0]).z > 0.0f)
				{
					return false;
				}

				return true;
			}

			/// <summary>
			/// 初期化.
			/// </summary>
			protected override void initialize()
			{
				// Parts start paused with looping off, so an animation runs only when
				// playAnimation or play is called, as the button and window classes do.
				pause();
				setLoop(false);
			}

			/// <summary>
			/// 表示.
			/// </summary>
			/// <param name="bFlag">真のとき表示.</param>
			protected virtual void show(bool bFlag)
			{
			}

			//============================================================
			//	メソッド(private).
			//============================================================
			/// <summary>
			/// テキストのコピー.
			/// </summary>
			/// <param name="src">コピー元.</param>
			/// <param name="iLayer">レイヤー.</param>
			private void copyText(MenuPartTask src, int iLayer)
			{
				copyText(src, iLayer, Scene.SpriteStudioControl.GetTextManager(iLayer));
			}

			/// <summary>
			/// テキストのコピー.
			/// </summary>
			/// <param name="src">コピー元.</param>
			/// <param name="iLayer">レイヤー.</param>
			/// <param name="textManager">テキストマネージャ.</param>
			private void copyText(MenuPartTask src, int iLayer, SpriteStudio.TextManager textManager)
			{
				// The list is cleared before replay because EntryText adds every parameter back
				// into it while registering it with the given text manager.
				m_TextParamList.Clear();

				foreach(var textParam in src.m_TextParamList)
				{
					EntryText(textManager, textParam);
				}
			}
		}

		/// <summary>
		/// ボタン基底クラス.
		/// </summary>
		abstract protected class ButtonBaseTask : MenuPartTask, IButton
		{
			//============================================================
			//	定数(private).
			//============================================================
			/// <summary>
			/// ステップ種別.
			/// </summary>
			private enum EStep
			{
				/// <summary>
				/// ACTIVE is 0 and the constructor sets it too, so a new button takes input at
				/// once. Paths: ACTIVE→TOUCH→WAIT→TAP for press-and-release buttons,
				/// ACTIVE→WAIT→TAP for tap buttons, TOUCH→RELEASE_WAIT→ACTIVE or TOUCH→ACTIVE when
				/// the finger leaves the part; IDLE is set only by Disable.
				/// </summary>
				ACTIVE,			//< アクティブ.
				IDLE,			//< 無効.
				WAIT,			//< アニメーション待ち.
				TAP,			//< タップ.
				TOUCH,			//< タッチ中.
				RELEASE_WAIT,	//< 離し待ち.
			}

			//============================================================
			//	変数(private).
			//============================================================
			/// <summary>
			/// ステップ.
			/// </summary>
			private EStep m_Step;

			//============================================================
			//	メソッド(protected).
			//============================================================
			/// <summary>
			/// アニメーションが行われるパーツ番号.
			/// </summary>
			protected abstract int getButtonPartNo();

			//============================================================
			//	メソッド(public).
			//============================================================
			/// <summary>
			/// コンストラクタ.
			/// </summary>
			public ButtonBaseTask()
			{
				m_Step = EStep.ACTIVE;
			}

			/// <summary>
			/// リセット.
			/// </summary>
			public void Reset()
			{
				// Reset and Enable both restart the loop animation when there is one and return to
				// ACTIVE, which also clears a pending TAP; they differ only in the hook called,
				// reset() or enable().
				if(isPlayLoopAnimation())
				{
					playAnimation(getLoopAnimation());
					setLoop(true);
				}

				m_Step = EStep.ACTIVE;
				reset();
			}

			/// <summary>
			/// 有効にする.
			/// </summary>
			public void Enable()
			{
				if(isPlayLoopAnimation())
				{
					playAnimation(getLoopAnimation());
					setLoop(true);
				}

				m_Step = EStep.ACTIVE;
				enable();
			}

			/// <summary>
			/// 無効にする.
			/// </summary>
			public void Disable()
			{
				// IDLE makes exec ignore all input until Enable or Reset; the animation is left
				// wherever it is.
				m_Step = EStep.IDLE;
				disable();
			}

			/// <summary>
			/// タップのアニメーション中か.
			/// </summary>
			public bool IsTapAnimation()
			{
				// True while the press or release animation is still playing, before the tap is
				// reported through IsTap.
				return (m_Step == EStep.WAIT) ? true : false;
			}

			/// <summary>
			/// GameObjectの表示設定.
			/// </summary>
			public override void SetActiveGameObject(bool bFlag)
			{
				// Visibility and input change together: showing re-enables the button and hiding
				// disables it, before the game object itself is switched.
				if(bFlag)
				{
					Enable();
				}
				else
				{
					Disable();
				}

				// getGameObject() is used without a null check, so the game object has to exist
				// when this is called.
				getGameObject().SetActive(bFlag);
			}

			/// <summary>
			/// フレームインしているか.
			/// </summary>
			public override bool IsFrameIn()
			{
				return isPlaying();
			}

			/// <summary>
			/// フレームアウトしているか.
			/// </summary>
			public override bool IsFrameOut()
			{
				// A held button counts as still framing out, so an owner waiting while IsFrameOut
				// is true keeps waiting until the finger lifts; otherwise the current animation's
				// playback decides.
				if(m_Step == EStep.TOUCH)
				{
					return true;
				}

				return isPlaying();
			}

			/// <summary>
			/// 起動処理.
			/// </summary>
			public override void StartUp()
			{
				// Reset comes first so the loop animation is started, pause then freezes it, and
				// startUp lets the subclass adjust that frozen state.
				Reset();
				pause();
				startUp();
			}

			/// <summary>
			/// タップしたか.
			/// </summary>
			public virtual bool IsTap()
			{
				// TAP has no case in exec, so once reached IsTap stays true every frame until
				// Reset, Enable or Disable moves the step on.
				return (m_Step == EStep.TAP) ? true : false;
			}

			/// <summary>
			/// タッチしているか.
			/// </summary>
			public virtual bool IsTouch()
			{
				return (m_Step == EStep.TOUCH) ? true : false;
			}

			//============================================================
			//	メソッド(protected).
			//============================================================
			/// <summary>
			/// 有効か.
			/// </summary>
			protected bool isEnable()
			{
				return (m_Step == EStep.ACTIVE) ? true : false;
			}

			/// <summary>
			/// 更新処理.
			/// </summary>
			protected override void exec()
			{
				switch(m_Step)
				{
					case EStep.ACTIVE:
						// A button whose game object is inactive in the hierarchy ignores input
						// but stays ACTIVE.
						if(!getGameObject().activeInHierarchy)
						{
							break;
						}

						// The push and release animation indexes pick the interaction style. When
						// they differ, as CommonButtonTask's 0 and 1 do, a touch on the button
						// part plays the push animation and waits in TOUCH for release. When
						// equal, the default, only a tap counts, and the push animation plays
						// straight to WAIT with the sound.
						if(getPushAnimation() != getReleaseAnimation())
						{
							// The press begins on isPushKey for TOUCH; from then on the TOUCH step
							// follows the held state through isPressKey and the current touch
							// position.
							if(isPushKey(EInputKey.TOUCH) && isTouchPart(getButtonPartNo()))
							{
								press();
								playAnimation(getPushAnimation());
								setLoop(false);
								m_Step = EStep.TOUCH;
							}
						}
						else if(isTapPart(getButtonPartNo()))
						{
							press();
							playAnimation(getPushAnimation());
							setLoop(false);
							playSE(getSEIndex());
							m_Step = EStep.WAIT;
						}
						break;
					case EStep.TOUCH:
						// While held, the touch point is checked against the button part every
						// frame; sliding off cancels the press animation even if the finger stays
						// down.
						if(!isContainsPoint(GetWorldBounds(getButtonPartNo()), getTouchWorldPosition()))
						{
							cancelTouchAnimation();
							if(!isPressKey(EInputKey.TOUCH))
							{
								m_Step = EStep.ACTIVE;
							}
							else
							{
								// With the finger still down outside, RELEASE_WAIT keeps the
								// button from starting a new press until the finger lifts.
								m_Step = EStep.RELEASE_WAIT;
							}
						}
						else if(!isPressKey(EInputKey.TOUCH))
						{
							// Releasing inside extends the playback end to the release animation's
							// last frame and resumes playing; WAIT reports the tap once that
							// playback stops.
							setEndFrame(getAnimationEndFrame(getReleaseAnimation()));
							playSE(getSEIndex());
							play();
							m_Step = EStep.WAIT;
						}
						break;
					case EStep.WAIT:
						// tap() and the TAP step both wait for the animation to finish, so the
						// button's reaction is fully shown before owners see IsTap.
						if(isPlaying())
						{
							break;
						}

						tap();
						m_Step = EStep.TAP;
						break;
					case EStep.RELEASE_WAIT:
						if(!isPressKey(EInputKey.TOUCH))
						{
							m_Step = EStep.ACTIVE;
						}
						break;
				}
			}

			/// <summary>
			/// パーツを押しているか.
			/// </summary>
			protected virtual bool isTouchPart(int iIndex)
			{
				return IsTouchPart(iIndex);
			}

			/// <summary>
			/// パーツをタップしたか.
			/// </summary>
			protected virtual bool isTapPart(int iIndex)
			{
				return IsTapPart(iIndex);
			}

			/// <summary>
			/// タッチ中のアニメーションの取り消し.
			/// </summary>
			protected virtual void cancelTouchAnimation()
			{
				// With a loop animation the button goes back to its loop; otherwise it jumps to
				// the release animation's last frame and sets that as the end frame, showing the
				// released pose without playing it.
				if(isPlayLoopAnimation())
				{
					playAnimation(getLoopAnimation());
					setLoop(true);
				}
				else
				{
					setEndFrame(getAnimationEndFrame(getReleaseAnimation()));
					setFrame(getAnimationEndFrame(getReleaseAnimation()));
				}
			}

			/// <summary>
			/// 押下時の処理.
			/// </summary>
			protected virtual void press()
			{
			}

			/// <summary>
			/// タップ時の処理.
			/// </summary>
			protected virtual void tap()
			{
			}

			/// <summary>
			/// ループアニメーションのような演出がある場合.
			/// </summary>
			protected virtual bool isPlayLoopAnimation()
			{
				// Off by default; CommonLoopAnimationButtonTask turns it on and uses animation 2.
				return false;
			}

			/// <summary>
			/// ループアニメーションインデックス.
			/// </summary>
			protected virtual int getLoopAnimation()
			{
				return 0;
			}

			/// <summary>
			/// 押下アニメーションインデックス.
			/// </summary>
			protected virtual int getPushAnimation()
			{
				return 0;
			}

			/// <summary>
			/// 離しアニメーションインデックス.
			/// </summary>
			protected virtual int getReleaseAnimation()
			{
				// With release defaulting to push, a plain subclass is a tap-style button;
				// returning a different index switches exec to the press-and-release path.
				return getPushAnimation();
			}

			/// <summary>
			/// 押下時のSEインデックス.
			/// </summary>
			protected virtual int getSEIndex()
			{
				// Sound id passed to playSE on a press; BackButtonBaseTask returns its own id.
				return 101;
			}

			/// <summary>
			/// 起動.
			/// </summary>
			protected virtual void startUp()
			{
			}

			/// <summary>
			/// リセット.
			/// </summary>
			protected virtual void reset()
			{
			}

			/// <summary>
			/// 有効時の処理.
			/// </summary>
			protected virtual void enable()
			{
			}

			/// <summary>
			/// 無効時の処理.
			/// </summary>
			protected virtual void disable()
			{
			}
		}

		/// <summary>
		/// 戻るボタン基底クラス.
		/// </summary>
		abstract protected class BackButtonBaseTask : ButtonBaseTask
		{
			//============================================================
			//	変数(private).
			//============================================================
			/// <summary>
			/// 戻るキーが押されたか.
			/// </summary>
			private bool m_bBack;

			//============================================================
			//	メソッド(public).
			//============================================================
			/// <summary>
			/// タップしたか.
			/// </summary>
			public override bool IsTap()
			{
				// A BACK key press counts as a tap until Reset clears m_bBack; Enable and Disable
				// leave it set.
				if(m_bBack)
				{
					return true;
				}

				return base.IsTap();
			}

			//============================================================
			//	メソッド(protected).
			//============================================================
			/// <summary>
			/// 更新処理.
			/// </summary>
			protected override void exec()
			{
				// Checked before the BACK key, so a button inactive in the hierarchy ignores both
				// BACK and touches.
				if(!getGameObject().activeInHierarchy)
				{
					return;
				}

				// BACK counts only while the button is enabled and only once; on that frame the
				// touch handling in base.exec is skipped.
				if(isEnable() && !m_bBack && isPushKey(EInputKey.BACK))
				{
					m_bBack = true;
					playSE(getSEIndex());
					return;
				}

				base.exec();
			}

			/// <summary>
			/// 押下時のSEインデックス.
			/// </summary>
			protected override int getSEIndex()
			{
				return 102;
			}

			/// <summary>
			/// リセット.
			/// </summary>
			protected override void reset()
			{
				// Only this hook clears the flag, and it runs from Reset(), which StartUp also
				// calls.
				m_bBack = false;
			}
		}

		/// <summary>
		/// コピー元のパーツタスク.
		/// </summary>
		protected class OriginalPartTask : MenuPartTask
		{
			/// <summary>
			/// 描画順の取得.
			/// </summary>
			public int GetPriority()
			{
				return getPriority();
			}

			/// <summary>
			/// アニメーション数の取得.
			/// </summary>
			public int GetNumAnimation()
			{
				return getNumAnimation();
			}

			/// <summary>
			/// 初期化.
			/// </summary>
			protected override void initialize()
			{
				// The template is hidden and put to sleep as soon as it is initialized, and its
				// initialize replaces MenuPartTask's pause and no-loop setup; the scroll window
				// only copies from it.
				getGameObject().SetActive(false);
				Sleep();
			}
		}

		/// <summary>
		/// スクロールを行うウィンドウの基底クラス.
		/// </summary>
		abstract protected class ScrollWindowBaseTask : MenuPartTask
		{
			//============================================================
			//	定数(private).
			//============================================================
			/// <summary>
			/// マスクで使用するシェーダー.
			/// </summary>
			private const string c_m_ShaderName = "Custom/mask";

			/// <summary>
			/// マスクの描画順.
			/// </summary>
			private const int c_m_iMaskRenderQueue = 3100;

			/// <summary>
			/// マスク対象の描画順.
			/// </summary>
			private const int c_m_iMaskTargetRenderQueue = 3110;

			/// <summary>
			/// マスクを描画する範囲のZ値移動.
			/// </summary>
			private const float c_m_fMaskDrawAreaPosition = 2.0f;

			/// <summary>
			/// テキストを表示するZ値.
			/// </summary>
			private const float c_m_fTextPosition = -5.0f;

			/// <summary>
			/// マスクを描画する範囲の移動.
			/// </summary>
			private static readonly float s_m_fMaskPosition = 5.0f * SpriteStudio.Define.ObjectSpace;

			//============================================================
			//	変数(private).
			//============================================================
			/// <summary>
			/// スクロールバーのパーツ.
			/// </summary>
			private MenuPartTask m_ScrollBarTask;

			/// <summary>
			/// スクロール領域.
			/// </summary>
			private ScrollArea m_ScrollArea;

			/// <summary>
			/// マスクのゲームオブジェクト.
			/// </summary>
			private GameObject m_MaskGameObject;

			/// <summary>
			/// ステップ.
			/// </summary>
			private EStep m_Step;

			/// <summary>
			/// リストのスクロール下限.
			/// </summary>
			private float m_fListBottom;

			/// <summary>
			/// スクロールバーの移動下限.
			/// </summary>
			private float m_fScrollBottom;

			/// <summary>
			/// マスクのメッシュ.
			/// </summary>
			private Mesh m_Mesh;

			/// <summary>
			/// マスクの頂点.
			/// </summary>
			private Vector3[] m_avVert;

			/// <summary>
			/// パネルのマテリアル.
			/// </summary>
			private Material[] m_aMaterial;

			/// <summary>
			/// パネルのリスト.
			/// </summary>
			private List<PanelBaseTask> m_PanelList;

			/// <summary>
			/// アニメーション終了時の処理関数.
			/// </summary>
			private System.Action m_Function;

			/// <summary>
			/// テキストマネージャ.
			/// </summary>
			private TextManager m_TextManager;

			/// <summary>
			/// 開いているか.
			/// </summary>
			private bool m_bOpen;

			/// <summary>
			/// 更新画像反映.
			/// </summary>
			private bool m_bUpdateFrame;

			/// <summary>
			/// コピー元のパネル.
			/// </summary>
			private OriginalPartTask m_OriginalPanelTask;

			/// <summary>
			/// 領域外を押下したか.
			/// </summary>
			private bool m_bOutArea;

			//============================================================
			//	メソッド(protected).
			//============================================================
			/// <summary>
			/// マスクの表示エリアに関するパーツの添字.
			/// </summary>
			/// <returns>添字値.</returns>
			protected abstract int getActiveAnimationNo();

			/// <summary>
			/// パネルの位置合わせに関するパーツの添字.
			/// </summary>
			/// <returns>添字値.</returns>
			protected abstract int getPanelPositioinPartIndex();

			/// <summary>
			/// パネルの作成個数.
			/// </summary>
			/// <returns>添字値.</returns>
			protected abstract int getNumPanel();

			/// <summary>
			/// パネルの高さ.
			/// </summary>
			/// <returns>高さ.</returns>
			protected abstract float getPanelHeight();

			/// <summary>
			/// パネルのタッチ領域に関するパーツの添字.
			/// </summary>
			/// <returns>添字値.</returns>
			protected abstract int getPanelAreaPartIndex();

			/// <summary>
			/// スクロールバーの位置に関するパーツの添字.
			/// </summary>
			/// <returns>添字値.</returns>
			protected abstract int getScrollBarPositionPartIndex();

			/// <summary>
			/// スクロールバーの領域に関するパーツの添字.
			/// </summary>
			/// <returns>添字値.</returns>
			protected abstract int getScrollBarAreaPartIndex();

			/// <summary>
			/// フレームインのアニメーション.
			/// </summary>
			/// <returns>添字値.</returns>
			protected abstract int getFrameInAnimationNo();

			/// <summary>
			/// フレームアウトのアニメーション.
			/// </summary>
			/// <returns>添字値.</returns>
			protected abstract int getFrameOutAnimationNo();

			/// <summary>
			/// パネル生成.
			/// </summary>
			/// <param name="iPanelNo">パネルの管理番号.</param>
			/// <returns>パネル.</returns>
			protected abstract PanelBaseTask createPanelTask(int iPanelNo);

			/// <summary>
			/// パネルをタップしたときのコールバック.
			/// </summary>
			/// <param name="iPanelNo">パネルの管理番号.</param>
			/// <returns>リストパネルタスク.</returns>
			protected abstract void tapPanelCallback(int iPanelNo);

			/// <summary>
			/// パーツのセット.
			/// </summary>
			/// <param name="panelTask">パネルのパーツ.</param>
			/// <param name="scrollbarTask">スクロールバーのパーツ.</param>
			public void SetParts(OriginalPartTask panelTask, OriginalPartTask scrollbarTask)
			{
				// The panel template is only stored here, and copies are made later in setPanel. A
				// given scroll bar is copied once now, added as a child task, initialized and
				// parented to the scroll-bar position part; a null one leaves m_ScrollBarTask
				// null, which the scroll code checks for.
				m_OriginalPanelTask = panelTask;
				if(scrollbarTask != null)
				{
					m_ScrollBarTask = new MenuPartTask();
					m_ScrollBarTask.Copy(scrollbarTask);
					addTask<MenuPartTask>(m_ScrollBarTask);
					m_ScrollBarTask.Initialize();
					m_ScrollBarTask.SetParentGameObject(getPartGameObject(getScrollBarPositionPartIndex()));

				}
			}

			/// <summary>
			/// リセット.
			/// </summary>
			public void Reset()
			{
				// Resetting each panel returns every button to ACTIVE and clears any TAP; idle()
				// then re-decides which panels are inside the window and returns the window to
				// IDLE.
				foreach(var panel in m_PanelList)
				{
					panel.Reset();
				}

				idle();
			}

			/// <summary>
			/// 開いているか.
			/// </summary>
			/// <returns>開いているか.</returns>
			public bool IsOpen()
			{
				return m_bOpen;
			}

			/// <summary>
			/// タップしているか.
			/// </summary>
			/// <returns>真のときタップしている.</returns>
			public bool IsTap()
			{
				// TAP lasts until Reset; while in TAP neither exec nor lateExec acts, so the list
				// stays frozen on the tapped panel.
				return (m_Step == EStep.TAP) ? true : false;
			}

			//============================================================
			//	メソッド(public).
			//============================================================
			/// <summary>
			/// パネルの起動処理
			/// </summary>
			public void StartUpPanel()
			{
				// The active animation is played and forced first so the part bounds read by
				// setPanel match that pose; then the frame-in animation's starting pose is forced
				// and the scroll area goes back to its start.
				playAnimation(getActiveAnimationNo());
				forceUpdate();

				setPanel();

				playAnimation(getFrameInAnimationNo());
				forceUpdate();

				m_ScrollArea.Reset();
			}

			/// <summary>
			/// 更新画像反映.
			/// </summary>
			/// <param name="bFlag">更新画像反映.</param>
			public void SetUpdateFrame(bool bFlag)
			{
				// Stored so panels created later by setPanel get the same setting.
				m_bUpdateFrame = bFlag;

				setUpdateFrame(m_bUpdateFrame);
				if(m_ScrollBarTask != null)
				{
					// パネルに合わせて動かすのでパネルの更新フォームを反映させれば・・・.
					m_ScrollBarTask.SetUpdateFrame(bFlag);
				}
			}

			/// <summary>
			/// 起動処理.
			/// </summary>
			public new void StartUp()
			{
				// Rebuilds the panels from the template and leaves the window closed in IDLE; it
				// stays hidden from initialize until FrameIn shows it.
				StartUpPanel();
				m_bOpen = false;
				m_bOutArea = false;
				m_Step = EStep.IDLE;
			}

			/// <summary>
			/// フレームイン.
			/// </summary>
			public override void FrameIn()
			{
				// Panels are disabled during the animation and come back through idle(), the
				// callback lateExec runs once the frame-in animation stops.
				playAnimation(getFrameInAnimationNo());
				disablePanel();
				SetActiveGameObject(true);
				m_Step = EStep.WAIT;
				m_Function = idle;
				m_bOpen = true;
			}

			/// <summary>
			/// フレームアウト.
			/// </summary>
			public override void FrameOut()
			{
				// Ignored unless open; when the frame-out animation stops, lateExec calls end(),
				// which hides the window and sets END.
				if(!m_bOpen)
				{
					return;
				}

				playAnimation(getFrameOutAnimationNo());
				disablePanel();
				m_Step = EStep.WAIT;
				m_Function = end;
			}
			
			/// <summary>
			/// 終了しているか.
			/// </summary>
			public bool IsEnd()
			{
				// END is set only by end(), after a frame-out animation completes.
				return (m_Step == EStep.END) ? true : false;
			}

			/// <summary>
			/// テキストマネージャ取得.
			/// </summary>
			/// <returns>テキストマネージャ.</returns>
			protected TextManager getTextManager()
			{
				return m_TextManager;
			}

			/// <summary>
			/// 初期化.
			/// </summary>
			protected sealed override void initialize()
			{
				// base.initialize pauses the part with looping off; the panel list has to exist
				// before createPanelTopGameObject and before any Reset or StartUp walks it.
				base.initialize();

				m_bUpdateFrame = false;

				m_PanelList = new List<PanelBaseTask>();

				createPanelTopGameObject();

				// The window starts hidden, and FrameIn is what shows it.
				SetActiveGameObject(false);

				init();
			}

			/// <summary>
			/// 更新処理.
			/// </summary>
			protected sealed override void exec()
			{
				// exec handles taps in IDLE and scrolling in MOVE; WAIT, TAP and END do nothing
				// here, so panels cannot be tapped during animations or after a tap.
				switch(m_Step)
				{
					case EStep.IDLE:
						// The scroll area gets its per-frame update while idle so it can detect a
						// drag, which lateExec turns into MOVE.
						m_ScrollArea.Update();

						// 初回押下時にパネルの範囲外だったらパネルを無効にしてキャンセル.
						if(isPressKey(EInputKey.TOUCH) && !IsTouchPart(getPanelAreaPartIndex()))
						{
							// A press outside the panel area disables every panel so a touch begun
							// there cannot press one; m_bOutArea makes lateExec re-enable the
							// visible ones through checkPanelInWindow.
							foreach(var panel in m_PanelList)
							{
								panel.Disable();
							}

							m_bOutArea = true;
							break;
						}

						{
							int iCount = m_PanelList.Count;
							for(int i = 0; i < iCount; i++)
							{
								// Only the first tapped panel in list order counts; its index goes
								// to tapPanelCallback, and the window stays in TAP until Reset.
								if(m_PanelList[i].IsTap())
								{
									m_Step = EStep.TAP;
									tapPanelCallback(i);
									break;
								}
							}
						}
						break;
					case EStep.MOVE:
						move();
						break;
				}
			}

			/// <summary>
			/// 後更新処理.
			/// </summary>
			protected sealed override void lateExec()
			{
				switch(m_Step)
				{
					case EStep.IDLE:
						// Starting a scroll disables all panels, and PanelBaseTask.Disable cancels
						// a press in progress, so no panel reacts while the list moves.
						if(m_ScrollArea.IsMove())
						{
							disablePanel();
							m_Step = EStep.MOVE;
							break;
						}

						// リストが領域内に来たときに透過度の変更.
						if(m_bOutArea)
						{
							checkPanelInWindow();
							m_bOutArea = false;
						}

						// タップ外をタップするとキャンセル出来る設定があり、タップ外をタップしたらキャンセル.
						if(isCloseTapOutside() && isPushKey(EInputKey.TAP) && !IsTapBoundingBox())
						{
							// The tap test uses the whole window's bounds, so only a tap outside
							// the entire window closes it.
							FrameOut();
						}
						break;
					case EStep.WAIT:
						// While animating, the mask is rebuilt every frame to follow the window;
						// once playback stops, forceUpdate applies the final pose, the mask is
						// rebuilt from it, and the stored callback runs: idle after FrameIn, end
						// after FrameOut.
						if(!isPlaying())
						{
							forceUpdate();
						}
						createMaskVert();
						if(!isPlaying())
						{
							m_Function();
						}
						break;
				}

			}

			/// <summary>
			/// 片付け.
			/// </summary>
			protected sealed override void cleanUp()
			{
				// The panel tasks are removed along with the window; PanelBaseTask's own cleanUp
				// destroys each panel's game object.
				removePanel();
			}

			/// <summary>
			/// ウィンドウをタップしたらクローズするか.
			/// </summary>
			/// <returns>開いたときのタップを判定してクローズさせる.</returns>
			protected virtual bool isCloseTapOutside()
			{
				return false;
			}

			/// <summary>
			/// 初期化.
			/// </summary>
			protected virtual void init()
			{
			}

			//============================================================
			//	メソッド(private).
			//============================================================
			/// <summary>
			/// パネル作成に使用する親オブジェクトを作成.
			/// </summary>
			private void createPanelTopGameObject()
			{
				// The mask object sits under the panel-position part, on its layer, at its origin
				// with unit scale, so the vertices createMaskVert computes are in that object's
				// local space.
				GameObject parentGameObject = getPartGameObject(getPanelPositioinPartIndex());

				m_MaskGameObject = new GameObject("mask");
				m_MaskGameObject.transform.parent = parentGameObject.transform;
				m_MaskGameObject.layer = parentGameObject.layer;
				Vector3 vPosition = Vector3.zero;
				m_MaskGameObject.transform.localPosition = vPosition;
				m_MaskGameObject.transform.localScale = Vector3.one;

				//マスク.
				MeshRenderer meshRenderer = m_MaskGameObject.AddComponent<MeshRenderer>();
				{
					// Two materials for the two submeshes, both with the mask shader and render
					// queue 3100, below the 3110 given to panel materials and list text, so the
					// mask draws before the list content.
					Material[] aMaterial = new Material[2];
					{
						Shader shader = Shader.Find(c_m_ShaderName);
						aMaterial[0] = new Material(shader);
						aMaterial[0].mainTexture = null;
						aMaterial[0].renderQueue = c_m_iMaskRenderQueue;

						aMaterial[1] = new Material(shader);
						aMaterial[1].mainTexture = null;
						aMaterial[1].renderQueue = c_m_iMaskRenderQueue;
					}
					meshRenderer.sharedMaterials = aMaterial;
				}
				meshRenderer.castShadows = false;
				meshRenderer.receiveShadows = false;
				
				MeshFilter meshFilter = m_MaskGameObject.AddComponent<MeshFilter>();
				{
					//形の作成.
					m_Mesh = new Mesh();
					m_Mesh.Clear();

					// Eight placeholder vertices, four per submesh; createMaskVert overwrites them
					// with real positions.
					m_avVert = new Vector3[]
					{
						Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero,
						Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero,
					};
					m_Mesh.vertices = m_avVert;
					m_Mesh.uv = null;
					m_Mesh.colors = null;

					m_Mesh.subMeshCount = 2;

					for(int iSubMesh = 0; iSubMesh < m_Mesh.subMeshCount; iSubMesh++)
					{
						// Each submesh uses four consecutive vertices in row order: i and i+1 on
						// the top edge, i+2 and i+3 on the bottom. Triangles (i, i+1, i+2) and
						// (i+1, i+3, i+2) cover the rectangle; submesh 0 uses vertices 0 to 3,
						// submesh 1 uses 4 to 7.
						int iIndex = iSubMesh * 4;
						int[] aiTriangle =
						{
							iIndex + 0, iIndex + 1, iIndex + 2,
							iIndex + 1, iIndex + 3, iIndex + 2,
						};

						m_Mesh.SetTriangles(aiTriangle, iSubMesh);
					}

					m_Mesh.RecalculateBounds();
					m_Mesh.RecalculateNormals();

					meshFilter.mesh = m_Mesh;
				}

				// The scroll area is built on the mask object; setPanel later parents the panels
				// to the scroll area's game object and reads its layer.
				m_ScrollArea = new ScrollArea(m_MaskGameObject);

				//TextのFont登録.
				{
					// One font, read from the FONT category starting at PREFAB000; a larger
					// iNumFont would read consecutive font indexes.
					int iNumFont = 1;
					Object[] aFontData = new Object[iNumFont];

					for(int i = 0; i < iNumFont; i++)
					{
						aFontData[i] = AppSystem.Control.GetResource(ResourceDefine.ECategory.FONT, (int)ResourceDefine.EIndexFont.PREFAB000 + i);
					}

					// TextManagerクラス.
					m_TextManager = new TextManager(aFontData, c_m_iMaskTargetRenderQueue);
					// The text manager uses render queue 3110, so list text draws after the mask
					// like the panels; it is set to the mask's layer at z -5 and parented to the
					// window.
					m_TextManager.CreateBehaviour();
					m_TextManager.SetLayer(m_MaskGameObject.layer, c_m_fTextPosition);
					m_TextManager.SetParentGameObject(getGameObject());
				}
			}

			/// <summary>
			/// マスク用の四角ビルド.
			/// </summary>
			private void createMaskVert()
			{
				// Raw bounds of the panel area part, converted below with the same matrix as the
				// outer rectangle.
				var avBounds = GetBounds(getPanelAreaPartIndex());

				// The outer quad spans the base screen size: for a base of 640 by 960 the corners
				// would be (±320, ±480). Vertices 0 to 3 go top-left, top-right, bottom-left,
				// bottom-right, the row order the triangles expect.
				var vHalfScreen = new Vector3(AppSystem.Define.ScreenBaseWidth * 0.5f, AppSystem.Define.ScreenBaseHeight * 0.5f, 0.0f);
				var m = worldToLocalMatrix(m_MaskGameObject);
				// Panel area corners go in as 0, 1, 3, 2; with bounds listed around the rectangle,
				// as isContainsPoint needs, this swaps the last two into the row order used by the
				// triangles.
				m_avVert = new Vector3[]{
					m.MultiplyPoint3x4(new Vector3(vHalfScreen.x * -1.0f, vHalfScreen.y        , vHalfScreen.z)),
					m.MultiplyPoint3x4(new Vector3(vHalfScreen.x        , vHalfScreen.y        , vHalfScreen.z)),
					m.MultiplyPoint3x4(new Vector3(vHalfScreen.x * -1.0f, vHalfScreen.y * -1.0f, vHalfScreen.z)),
					m.MultiplyPoint3x4(new Vector3(vHalfScreen.x        , vHalfScreen.y * -1.0f, vHalfScreen.z)),
					m.MultiplyPoint3x4(avBounds[0]),
					m.MultiplyPoint3x4(avBounds[1]),
					m.MultiplyPoint3x4(avBounds[3]),
					m.MultiplyPoint3x4(avBounds[2]),
				};
				// The outer rectangle is placed at 5 × ObjectSpace and the inner one at 2.0,
				// giving the two submeshes different depths.
				for(int i = 0; i < 4; i++)
				{
					m_avVert[i].z = s_m_fMaskPosition;
				}
				for(int i = 4; i < 8; i++)
				{
					m_avVert[i].z = c_m_fMaskDrawAreaPosition;
				}
				// Assigning a new array replaces the mesh's vertices; mesh bounds are not
				// recalculated here.
				m_Mesh.vertices = m_avVert;
			}

			/// <summary>
			/// パネルのセット.
			/// </summary>
			private void setPanel()
			{
				Vector3 vPosition = Vector3.zero;
				int iNumPanel = getNumPanel();


				// The template's renderer supplies the materials; reading meshRenderer.materials
				// gives per-renderer copies, so raising their render queue to 3110 leaves the
				// template's shared materials unchanged.
				MeshRenderer meshRenderer = m_OriginalPanelTask.GetGameObject().GetComponent<MeshRenderer>();
				{
					// 描画順だけ変えたいので設定する.
					int iNumMaterial = meshRenderer.sharedMaterials.Length;

					m_aMaterial = meshRenderer.materials;
					for(int i = 0; i < iNumMaterial; i++)
					{
						if(m_aMaterial[i] != null)
						{
							m_aMaterial[i].renderQueue = c_m_iMaskTargetRenderQueue;
						}
					}
				}

				// Old panels are removed before new ones are built, so a repeated StartUpPanel
				// rebuilds the list instead of adding to it.
				removePanel();

				for(int iPanelNo = 0; iPanelNo < iNumPanel; iPanelNo++)
				{
					// パネルをコピーして設定.
					PanelBaseTask panel = createPanelTask(iPanelNo);
					// Each copy takes the scroll area's layer and this window's text manager, so
					// its text draws with the masked render queue.
					panel.Copy(m_OriginalPanelTask, m_ScrollArea.GetGameObject().layer, m_TextManager);
					m_PanelList.Add(this.addTask<PanelBaseTask>(panel));

					panel.Initialize();

					// Panels stack downward from y 0 by the panel height: with a height of 120,
					// three panels sit at 0, −120 and −240.
					panel.SetPosition(vPosition);
					vPosition.y -= getPanelHeight();

					panel.SetParentGameObject(m_ScrollArea.GetGameObject());
					panel.SetUpdateFrame(m_bUpdateFrame);

					// 描画順だけ変えたいので設定する.
					meshRenderer = panel.GetGameObject().GetComponent<MeshRenderer>();
					// Every panel shares the one material array with the raised render queue.
					meshRenderer.sharedMaterials = m_aMaterial;
				}


				//スクロールに合わせてスクロールバーの配置とスクロール範囲を設定.
				float fScrollAreaRate = 1.0f;

				var vWorldBounds = GetWorldBounds(getPanelAreaPartIndex());
				// スクロールの下限位置の算出.
				float fListAreaRange = Mathf.Abs(vWorldBounds[3].y - vWorldBounds[0].y);
				// The scroll range is list height minus visible height, clamped at 0. Example: 8
				// panels of 100 make 800, a visible area of 500 gives m_fListBottom 300 and a bar
				// rate of 500 / 800 = 0.625; with 4 panels the list of 400 fits, the bottom clamps
				// to 0 and the rate stays 1.
				float fListRange = getPanelHeight() * iNumPanel;
				m_fListBottom = fListRange - fListAreaRange;
				if(m_fListBottom < 0.0f)
				{
					m_fListBottom = 0.0f;
				}
				else
				{
					fScrollAreaRate = fListAreaRange / fListRange;
				}

				// The scroll area may move its object vertically between 0 and m_fListBottom.
				m_ScrollArea.SetScrollArea(new Vector2[]{ new Vector2(0.0f, 0.0f), new Vector2(0.0f, m_fListBottom) });
				m_ScrollArea.SetTouchArea(getBounds(getPanelAreaPartIndex()));

				if(m_ScrollBarTask != null)
				{
					// スクロールバーを先頭に置いて長さを割り合いから合わせる.
					m_ScrollBarTask.SetPosition(Vector3.zero);
					{
						// The bar's y scale is the visible fraction, so the bar is full length
						// when the whole list fits.
						Vector3 vScale = new Vector3(1.0f, fScrollAreaRate, 1.0f);
						m_ScrollBarTask.SetScale(vScale);
					}

					vWorldBounds = GetWorldBounds(getScrollBarAreaPartIndex());
					float fRange = Mathf.Abs(vWorldBounds[3].y - vWorldBounds[0].y);
					// The bar's travel is the bar area length times (1 − rate); a 400-long area
					// with rate 0.625 gives 400 − 250 = 150.
					m_fScrollBottom = fRange - fRange * fScrollAreaRate;

					m_ScrollArea.Reset();
				}
			}

			/// <summary>
			/// 待機状態.
			/// </summary>
			private void idle()
			{
				// Runs after frame-in, after a scroll stops and from Reset: panels are enabled or
				// disabled by visibility, and the window takes taps again in IDLE.
				checkPanelInWindow();
				m_bOutArea = false;

				m_Step = EStep.IDLE;
			}

			/// <summary>
			/// 移動中.
			/// </summary>
			private void move()
			{
				m_ScrollArea.Update();

				// Skipped when the list fits, since m_fListBottom is then 0 and would be divided
				// by. The bar's y is the scroll fraction times its travel, negated to move down:
				// the list at 150 of 300 with a travel of 150 puts the bar at −75.
				if(m_fListBottom > 0.0f && m_ScrollBarTask != null)
				{
					var v = (Vector2)m_ScrollBarTask.GetPosition();
					v.y = m_fScrollBottom * (m_ScrollArea.GetGameObject().transform.localPosition.y / m_fListBottom) * -1.0f;
					m_ScrollBarTask.SetPosition(v);
				}

				// Back to IDLE once the scroll area stops moving; idle() re-enables the visible
				// panels.
				if(!m_ScrollArea.IsMove())
				{
					idle();
					return;
				}
			}

			/// <summary>
			/// 終了.
			/// </summary>
			private void end()
			{
				// Hides the window and marks it closed and ended, which IsEnd then reports.
				SetActiveGameObject(false);
				m_bOpen = false;
				m_Step = EStep.END;
			}

			/// <summary>
			/// パネルの削除.
			/// </summary>
			private void removePanel()
			{
				// Each panel task is removed before the list is cleared, so no removed panel stays
				// reachable through m_PanelList.
				foreach(var panel in m_PanelList)
				{
					removeTask(panel);
				}

				m_PanelList.Clear();
			}

			/// <summary>
			/// パネルの有効化.
			/// </summary>
			private void enablePanel()
			{
				foreach(var panel in m_PanelList)
				{
					panel.Enable();
				}
			}

			/// <summary>
			/// パネルの無効.
			/// </summary>
			private void disablePanel()
			{
				foreach(var panel in m_PanelList)
				{
					panel.Disable();
				}
			}

			/// <summary>
			/// パネルが領域内に来たのか判定.
			/// </summary>
			private void checkPanelInWindow()
			{
				//初期の枠位置を取得.
				Vector3[] avBounds = GetBounds(getPanelAreaPartIndex());

				foreach(var panel in m_PanelList)
				{
					//パネルの枠位置を取得.
					Vector2[] avPanelBounds = panel.GetBounds();
					//少し大きめに取得して、スイッチのボタンを押せないようにする.
					float fBoundsMargin = Mathf.Abs(avPanelBounds[2].y - avPanelBounds[0].y) * 0.6f;
					//オーバーしている場合.
					bool bIsInWindow = false;
					// A panel is enabled only when at least 60% of its height is inside the area,
					// judged on y alone. Example: height 100 gives a margin of 60; with the area
					// from 0 down to −500, a panel from 30 to −70 passes since −70 + 60 = −10 ≤ 0,
					// while one from 50 to −50 fails both checks.
					if(avPanelBounds[2].y + fBoundsMargin <= avBounds[0].y && avPanelBounds[2].y >= avBounds[2].y)
					{
						//下辺しか表示されていない(こちらを優先して配置)
						bIsInWindow = true;
					}
					else if(avPanelBounds[0].y <= avBounds[0].y && avPanelBounds[0].y - fBoundsMargin >= avBounds[2].y)
					{
						//上辺しか表示されていない
						bIsInWindow = true;
					}
	
					if(bIsInWindow)
					{
						panel.Enable();
					}
					else
					{
						panel.Disable();
					}
				}
			}

			/// <summary>
			/// IDLE is 0, so before StartUp runs the window is already in IDLE; END is reached only
			/// through end().
			/// </summary>
			private enum EStep
			{
				IDLE,	///< 遊び.
				MOVE,	///< 移動.
				WAIT,	///< 待機.
				TAP,	///< タップ.
				END,	///< 終了.
			}

			/// <summary>
			/// リストで使用するウィンドウ.
			/// </summary>
			abstract protected class PanelBaseTask : ButtonBaseTask
			{
				#region ButtonBaseTask:オーバーライド
				/// <summary>
				/// 無効にする.
				/// </summary>
				public new void Disable()
				{
					// Declared with new, so only calls through a PanelBaseTask reference, as the
					// window's panel list makes, cancel a press animation before disabling.
					if(IsTouch())
					{
						cancelTouchAnimation();
					}

					base.Disable();
				}
				#endregion

				//============================================================
				//	メソッド(public).
				//============================================================
				/// <summary>
				/// 座標の取得.
				/// </summary>
				/// <returns>座標.</returns>
				public Vector2[] GetBounds()
				{
					return getBounds();
				}

				/// <summary>
				/// Render順の整合.
				/// </summary>
				/// <param name="meshRenderer">整合するメッシュレンダラー.</param>
				protected void setRenderQueue(MeshRenderer meshRenderer)
				{
					// 描画順だけ変えたいので設定する.
					int iNumMaterial = meshRenderer.sharedMaterials.Length;

					// Same per-renderer copy and render queue 3110 as in setPanel, written back as
					// the renderer's shared materials.
					Material[] aMaterial = meshRenderer.materials;
					for(int i = 0; i < iNumMaterial; i++)
					{
						if(aMaterial[i] != null)
						{
							aMaterial[i].renderQueue = c_m_iMaskTargetRenderQueue;
						}
					}

					meshRenderer.sharedMaterials = aMaterial;
				}

				//============================================================
				//	メソッド(protected).
				//============================================================
				/// <summary>
				/// 片付け.
				/// </summary>
				protected sealed override void cleanUp()
				{
					// Destroys the panel's game object when the task is cleaned up, since every
					// panel is a copy made for its window.
					GameObject.Destroy(getGameObject());
				}
			}

			/// <summary>
			/// テキストマネージャ.
			/// </summary>
			protected class TextManager : SpriteStudio.TextManager
			{
				public TextManager(Object[] aFontData, int iRenderQueue) : base(aFontData, iRenderQueue)
				{
				}

				public GameObject GetGameObject()
				{
					return getGameObject();
				}

				protected override void createBehaviour()
				{
					base.createBehaviour();

					// SendMessage calls Start on the manager's game object at once, and the START
					// callback is then set to null, so the start-up runs as the window builds its
					// text manager.
					getGameObject().SendMessage("Start");
					setCallback(BehaviourObj.ECallbackType.START, null);
				}
			}
		}

		/// <summary>
		/// シンプル押下部品タスク.
		/// </summary>
		protected class CommonButtonTask : ButtonBaseTask
		{
			//============================================================
			//	定数(private).
			//============================================================
			/// <summary>
			/// 押下アニメーションインデックス.
			/// </summary>
			private const int c_m_iPushAnimationNo = 0;

			/// <summary>
			/// 離し時のアニメーションインデックス
			/// </summary>
			private const int c_m_iReleaseAnimationNo = 1;

			/// <summary>
			/// 押下が有効になっているパーツ.
			/// </summary>
			private const int c_m_iButtonPartNo = 0;

			/// <summary>
			/// テキストのインデックス.
			/// </summary>
			private const int c_m_iTextIndex = 1;

			//============================================================
			//	メソッド(public).
			//============================================================
			/// <summary>
			/// テキストの設定.
			/// </summary>
			public virtual void SetText(string str)
			{
				// Writes text slot 1 of this part; CommonSortButtonTask moves the label to slot 2.
				setText(c_m_iTextIndex, str, 0);
			}

			//============================================================
			//	メソッド(protected).
			//============================================================
			/// <summary>
			/// 押下アニメーションインデックス.
			/// </summary>
			protected override int getPushAnimation()
			{
				return c_m_iPushAnimationNo;
			}

			/// <summary>
			/// 離しアニメーションインデックス.
			/// </summary>
			protected override int getReleaseAnimation()
			{
				return c_m_iReleaseAnimationNo;
			}

			/// <summary>
			/// アニメーションが行われるパーツ番号.
			/// </summary>
			protected override int getButtonPartNo()
			{
				return c_m_iButtonPartNo;
			}
		}

		/// <summary>
		/// シンプル押下部品タスク.
		/// </summary>
		protected class CommonSortButtonTask : CommonButtonTask
		{
			//============================================================
			//	メソッド(public).
			//============================================================
			public override void SetText(string str)
			{
				// The label moves to slot 2 because slot 1 holds the sort text set by SetSortText.
				setText(2, str, 0);
			}
			/// <summary>
			/// ソートテキストをセットする
			/// </summary>
			public void SetSortText(string str)
			{
				setText(1, str, 0);
			}

			#region CommonButtonTask:オーバーライド
			/// <summary>
			/// 初期化.
			/// </summary>
			protected override void initialize()
			{
				base.initialize();

				// Slot 3 is cleared when the button is initialized.
				setText(3, string.Empty, 0);
			}
			#endregion
		}

		/// <summary>
		/// シンプル押下部品タスク.
		/// </summary>
		protected class CommonLoopAnimationButtonTask : CommonButtonTask
		{
			//============================================================
			//	メソッド(protected).
			//============================================================
			/// <summary>
			/// ループアニメーションのような演出がある場合.
			/// </summary>
			protected override bool isPlayLoopAnimation()
			{
				// Turns the loop on with animation 2, which Reset, Enable and cancelTouchAnimation
				// return to.
				return true;
			}

			/// <summary>
			/// ループアニメーションインデックス.
			/// </summary>
			protected override int getLoopAnimation()
			{
				return 2;
			}
		}

		/// <summary>
		/// 戻るボタン.
		/// </summary>
		protected class CommonBackButtonTask : BackButtonBaseTask
		{
			//============================================================
			//	定数(private).
			//============================================================
			/// <summary>
			/// 押下アニメーションインデックス.
			/// </summary>
			private const int c_m_iPushAnimationNo = 0;

			/// <summary>
			/// 離し時のアニメーションインデックス
			/// </summary>
			private const int c_m_iReleaseAnimationNo = 1;

			/// <summary>
			/// 押下が有効になっているパーツ.
			/// </summary>
			private const int c_m_iButtonPartNo = 0;

			/// <summary>
			/// テキストのインデックス.
			/// </summary>
			private const int c_m_iTextIndex = 1;

			//============================================================
			//	メソッド(public).
			//============================================================
			/// <summary>
			/// テキストの設定.
			/// </summary>
			public virtual void SetText(string str)
			{
				setText(c_m_iTextIndex, str, 0);
			}

			//============================================================
			//	メソッド(protected).
			//============================================================
			/// <summary>
			/// 押下アニメーションインデックス.
			/// </summary>
			protected override int getPushAnimation()
			{
				return c_m_iPushAnimationNo;
			}

			/// <summary>
			/// 離しアニメーションインデックス.
			/// </summary>
			protected override int getReleaseAnimation()
			{
				return c_m_iReleaseAnimationNo;
			}

			/// <summary>
			/// アニメーションが行われるパーツ番号.
			/// </summary>
			protected override int getButtonPartNo()
			{
				return c_m_iButtonPartNo;
			}
		}

		/// <summary>
		/// ポチる画面タスク.
		/// </summary>
		protected class CommonPurchaseFrameTask : Task
		{
			//============================================================
			//	定数(private).
			//============================================================
			/// <summary>
			/// ステップ種別.
			/// </summary>
			private enum EStep
			{
				/// <summary>
				/// FRAME_IN is 0, but initialize sets IDLE, and only FrameIn moves to FRAME_IN.
				/// </summary>
				FRAME_IN,	//< フレームイン.
				ACTIVE,		//< アクティブ.
				CLOSE,		//< クローズ.
				IDLE,		//< 保留.
			}

			//============================================================
			//	変数(private).
			//============================================================
			/// <summary>
			/// ゲームオブジェクト.
			/// </summary>
			private GameObject m_GameObject;

			/// <summary>
			/// NULLパーツタスク.
			/// </summary>
			private MenuPartTask m_NullTask;

			/// <summary>
			/// SCT押下ボタンタスク.
			/// </summary>
			private CommonButtonTask m_SCTButtonTask;
			
			/// <summary>
			/// 閉じる押下ボタンタスク.
			/// </summary>
			private CommonButtonTask m_CloseButtonTask;

			/// <summary>
			/// ステップ.
			/// </summary>
			private EStep m_Step;

			//============================================================
			//	メソッド(public).
			//============================================================
			/// <summary>
			/// コンストラクタ.
			/// </summary>
			/// <param name="parentGameObject">ウィンドウを作成したい親のゲームオブジェクト.</param>
			/// <param name="nullTask">NULLパーツタスク.</param>
			/// <param name="sctButtonTask">SCT押下ボタンタスク.</param>
			/// <param name="closeButtonTask">閉じる押下ボタンタスク.</param>
			public CommonPurchaseFrameTask(GameObject parentGameObject, MenuPartTask nullTask, CommonButtonTask sctButtonTask, CommonButtonTask closeButtonTask)
			{
				// The holder object exists from construction, so initialize can parent the parts
				// to it; cleanUp destroys it.
				m_GameObject = new GameObject("PurchaseFrame");
				m_GameObject.transform.parent = parentGameObject.transform;
				m_NullTask = nullTask;
				m_SCTButtonTask = sctButtonTask;
				m_CloseButtonTask = closeButtonTask;
			}

			/// <summary>
			/// フレームイン.
			/// </summary>
			public void FrameIn()
			{
				// Animations play on the null part, whose IsPlaying both this task and
				// PurchaseTask wait on.
				m_NullTask.PlayAnimation((int)PCRE.EAnimation00.FRAMEIN);
				m_Step = EStep.FRAME_IN;
			}

			/// <summary>
			/// フレームアウト.
			/// </summary>
			public void FrameOut()
			{
				// Plays the animation only; the step is not changed, so a CLOSE result stays
				// readable.
				m_NullTask.PlayAnimation((int)PCRE.EAnimation00.FRAMEOUT);
			}

			/// <summary>
			/// アニメーションが再生中か.
			/// </summary>
			/// <returns>再生中か.</returns>
			public bool IsPlaying()
			{
				return m_NullTask.IsPlaying();
			}

			/// <summary>
			/// 閉じるボタンが押下されたか.
			/// </summary>
			/// <returns>真のとき閉じるボタンが押下.</returns>
			public bool IsTapCloseButton()
			{
				// CLOSE lasts until the next FrameIn moves the step to FRAME_IN.
				return (m_Step == EStep.CLOSE) ? true : false;
			}

			/// <summary>
			/// SCT表示ボタンが押下されたか.
			/// </summary>
			/// <returns>真のときSCT表示ボタンが押下.</returns>
			public bool IsTapSCTView()
			{
				// Read directly from the button, true while that button sits in its TAP step.
				return m_SCTButtonTask.IsTap();
			}

			public void ShowSCTButton(bool bFlag)
			{
				// Goes through ButtonBaseTask.SetActiveGameObject, so hiding also disables the
				// button and showing enables it.
				m_SCTButtonTask.SetActiveGameObject(bFlag);
			}

			//============================================================
			//	メソッド(protected).
			//============================================================
			#region Task:オーバーライド
			/// <summary>
			/// 片付け.
			/// </summary>
			protected override void cleanUp()
			{
				GameObject.Destroy(m_GameObject);
			}

			/// <summary>
			/// 初期化.
			/// </summary>
			protected override void initialize()
			{

				// Each part is added, initialized and set to update before being reparented, so
				// its game object exists when SetParentGameObject runs.
				addTask(m_NullTask);
				m_NullTask.Initialize();
				m_NullTask.SetUpdateFrame(true);

				addTask(m_SCTButtonTask);
				m_SCTButtonTask.Initialize();
				m_SCTButtonTask.SetUpdateFrame(true);

				addTask(m_CloseButtonTask);
				m_CloseButtonTask.Initialize();
				m_CloseButtonTask.SetUpdateFrame(true);

				// The holder takes the null part's position and scale, and the null part is then
				// placed at the holder's origin, so the frame keeps its placement under the new
				// holder.
				m_GameObject.transform.localPosition = m_NullTask.GetPosition();
				m_GameObject.transform.localScale = m_NullTask.GetScale();
				m_NullTask.SetParentGameObject(m_GameObject, Vector3.zero);
				m_SCTButtonTask.SetParentGameObject(m_NullTask.GetPartGameObject((int)PCRE.IDPART02.DECISIONTEXT_SCT), Vector3.zero);
				m_CloseButtonTask.SetParentGameObject(m_NullTask.GetPartGameObject((int)PCRE.IDPART02.BT2), Vector3.zero);
				m_CloseButtonTask.SetText(AppSystem.Control.GetMessage((int)PCSC.ETextMessage.BACK));

				// Both buttons start disabled; exec enables them only after the frame-in animation
				// ends.
				m_SCTButtonTask.Disable();
				m_CloseButtonTask.Disable();

				m_Step = EStep.IDLE;
			}

			/// <summary>
			/// 更新処理.
			/// </summary>
			protected override void exec()
			{
				switch(m_Step)
				{
					case EStep.FRAME_IN:
						if(m_NullTask.IsPlaying())
						{
							break;
						}

						// Enabling after the frame-in ends ignores taps during the animation, and
						// Enable also clears any TAP left from earlier.
						m_SCTButtonTask.Enable();
						m_CloseButtonTask.Enable();

						m_Step = EStep.ACTIVE;
						break;
					case EStep.ACTIVE: 
						// The first button tapped disables the other, so one result comes out: an
						// SCT tap leaves the step at IDLE and is read through IsTapSCTView, while
						// close moves to CLOSE.
						if(m_SCTButtonTask.IsTap())
						{
							m_CloseButtonTask.Disable();
							m_Step = EStep.IDLE;
						}
						else if(m_CloseButtonTask.IsTap())
						{
							m_SCTButtonTask.Disable();
							m_Step = EStep.CLOSE;
						}
						break;
				}
			}
			#endregion
		}

		/// <summary>
		/// アイテム購入タスク.
		/// </summary>
		abstract protected class ProductListWindowBaseTask : ScrollWindowBaseTask
		{
			private int m_iTapPanelNo;

			public int GetTapPanel()
			{
				return m_iTapPanelNo;
			}
			/// <summary>
			/// 初期化.
			/// </summary>
			protected override void init()
			{
				// -1 means no panel has been tapped yet.
				m_iTapPanelNo = -1;

				// Panels created later by setPanel take this setting; init runs at the end of the
				// sealed initialize.
				SetUpdateFrame(true);

				// Calls the initialize declared in this class, not the sealed base override.
				initialize();
			}

			/// <summary>
			/// タップしたときのコールバック関数設定.
			/// </summary>
			/// <param name="iPanelNo"></param>
			protected sealed override void tapPanelCallback(int iPanelNo)
			{
				// Only records the index; PurchaseTask reads it through GetTapPanel in
				// confirmFunction.
				m_iTapPanelNo = iPanelNo;
			}

			protected virtual void initialize()
			{
			}
		}

		/// <summary>
		/// 購入タスク基底クラス.
		/// </summary>
		abstract protected class PurchaseTask : Task
		{
			//============================================================
			//	定数(private).
			//============================================================
			/// <summary>
			/// ステップ種別.
			/// </summary>
			private enum EStep
			{
				/// <summary>
				/// STARTUP_COMMUNICATION is 0 and is set explicitly only when a startup request is
				/// sent; otherwise start() moves straight to FRAME_IN.
				/// </summary>
				STARTUP_COMMUNICATION,	//< 起動通信.
				FRAME_IN,				//< フレームイン.
				SELECT,					//< 選択.
				CONFIRM,				//< 確認.
				RESTART_COMMUNICATION,	//< 再起動通信.
				COMMUNICATION,			//< 通信.
				FRAME_OUT,				//< フレームアウト.
				WEBVIEW,				//< WEBビュー.
				IDLE,					//< 待機.
				END,					//< 終了.
			}

			//============================================================
			//	変数(private).
			//============================================================
			/// <summary>
			/// 親ゲームオブジェクト.
			/// </summary>
			private GameObject m_ParentGameObject;

			/// <summary>
			/// フレームパーツタスク.
			/// </summary>
			private CommonPurchaseFrameTask m_FrameTask;

			/// <summary>
			/// 商品リストウィンドウ.
			/// </summary>
			private ProductListWindowBaseTask m_ProductListWindow;

			/// <summary>
			/// ステップ.
			/// </summary>
			private EStep m_Step;

			/// <summary>
			/// 通信.
			/// </summary>
			private App.Network.Obj m_NetworkObj;

			/// <summary>
			/// フェードを行ったかのフラッグ.
			/// </summary>
			private bool m_bFade = false;

			/// <summary>
			/// 終了時の処理関数.
			/// </summary>
			private System.Action m_Function;

			/// <summary>
			/// ウェブビュータスク.
			/// </summary>
			private Task m_Task;

			//============================================================
			//	メソッド(protected).
			//============================================================
			/// <summary>
			/// 商品リストウィンドウの取得.
			/// </summary>
			/// <returns>商品リストウィンドウ.</returns>
			abstract protected ProductListWindowBaseTask getProductListWindow();

			/// <summary>
			/// 確認メッセージ内容設定.
			/// </summary>
			/// <param name="iTapPanelNo">タップしたパネルの管理番号.</param>
			abstract protected void confirm(int iTapPanelNo);


			/// <summary>
			/// 購入実行するか判定.
			/// </summary>
			/// <returns>真のとき購入実行.</returns>
			abstract protected bool isPurchase();

			/// <summary>
			/// キャンセルするか判定.
			/// </summary>
			/// <returns>真のときキャンセル.</returns>
			abstract protected bool isCancel();

			/// <summary>
			/// 起動通信生成.
			/// </summary>
			/// <returns>起動通信.</returns>
			abstract protected App.Network.Obj createStartUpCommunication();

			/// <summary>
			/// 通信生成.
			/// </summary>
			/// <returns>通信.</returns>
			abstract protected App.Network.Obj createCommunication();

			//============================================================
			//	メソッド(public).
			//============================================================
			/// <summary>
			/// 購入処理参照.
			/// </summary>
			/// <param name="parentGameObject">親ゲームオブジェクト.</param>
			public PurchaseTask(GameObject parentGameObject)
			{
				m_ParentGameObject = parentGameObject;
			}

			/// <summary>
			/// 終了しているか.
			/// </summary>
			/// <returns>真のとき終了している.</returns>
			public override bool IsEnd()
			{
				// END comes from endFunction after the close path or from end() after an error or
				// success.
				return (m_Step == EStep.END) ? true : false;
			}

			//============================================================
			//	メソッド(protected).
			//============================================================
			/// <summary>
			/// 期限切れ.
			/// </summary>
			protected void expiration()
			{
				string title = Control.GetCommonMessage((int)PCSC.ECommonMessage.TITLE_EXPIRED);
				string body = Control.GetCommonMessage((int)PCSC.ECommonMessage.BODY_EXPIRED);
				// The window opens with expirationEnd as its close callback, and IDLE keeps exec
				// inactive until then; after the dialog, the startup request is sent again and the
				// flow resumes at RESTART_COMMUNICATION.
				MenuCommonControl.OpenWindow(title, body, expirationEnd);
				m_Step = EStep.IDLE;
			}

			/// <summary>
			/// 成功後 終了処理.
			/// </summary>
			protected void successEnd()
			{
				// The subclass applies the purchase result before end restores the fade and sets
				// END.
				reflection();
				end();
			}

			/// <summary>
			/// 初期化.
			/// </summary>
			protected sealed override void initialize()
			{
				m_NetworkObj = createStartUpCommunication();
				// A null startup request means no startup communication, and the purchase screen
				// starts at once. Otherwise the request actually sent comes from a second
				// createStartUpCommunication call; the first result only decides the path.
				if(m_NetworkObj == null)
				{
					start();
				}
				else
				{
					m_NetworkObj = requestNetwork(createStartUpCommunication());
					m_Step = EStep.STARTUP_COMMUNICATION;
				}
			}

			/// <summary>
			/// 更新処理.
			/// </summary>
			protected sealed override void exec()
			{
				switch(m_Step)
				{
					case EStep.STARTUP_COMMUNICATION: // 起動通信待機.
						// Waits for the startup request to end, then start() runs whether or not
						// it ended with an error.
						if(!m_NetworkObj.IsEnd())
						{
							break;
						}

						start();
						break;
					case EStep.FRAME_IN:
						if(m_FrameTask.IsPlaying())
						{
							break;
						}
						m_Step = EStep.SELECT;
						break;
					case EStep.SELECT:
					{
						// The SCT button is checked first; close and the product list are only
						// looked at when it was not tapped.
						if(m_FrameTask.IsTapSCTView())
						{
							menuFrameOut();
							m_Function = webView;
							break;
						}

						if(m_FrameTask.IsTapCloseButton())
						{
							// Only the close path fades back, through menuFadeFrameOut; the
							// confirm and web view paths use the plain frame-out.
							menuFadeFrameOut();
							m_Function = endFunction;
						}
						else if(m_ProductListWindow.IsTap())
						{
							menuFrameOut();
							m_Function = confirmFunction;
						}
						break;
					}
					case EStep.CONFIRM:
						// isPurchase and isCancel are polled every frame while the confirmation
						// set up by confirm() is shown; a purchase sends a new network request.
						if(isPurchase())
						{
							//通信開始.
							m_NetworkObj = requestNetwork(createCommunication());
							m_Step = EStep.COMMUNICATION;
						}
						else if(isCancel())
						{
							cancel();
						}
						break;
					case EStep.RESTART_COMMUNICATION:
						if(!m_NetworkObj.IsEnd())
						{
							break;
						}

						restart();
						break;
					case EStep.COMMUNICATION:
						if(m_NetworkObj.IsEnd())
						{
							// An error ends the task without the success dialog; success opens
							// successStart's dialog and waits in IDLE.
							if(m_NetworkObj.IsError())
							{
								end();
							}
							else
							{
								success();
							}
						}
						break;
					case EStep.FRAME_OUT:
						if(m_FrameTask.IsPlaying())
						{
							break;
						}
						// After the frame's own animation stops, the stored callback, webView,
						// endFunction or confirmFunction, moves the flow on.
						m_Function();
						break;
					case EStep.WEBVIEW:
						if(!m_Task.IsEnd())
						{
							break;
						}
						// Returning from the web view plays the frame-in again without a new fade.
						menuFrameIn();
						break;
				}
			}

			/// <summary>
			/// 起動処理(オーバーライド脳.
			/// </summary>
			protected virtual void startUp()
			{
			}
			
			/// <summary>
			/// フレームイン(オーバーライド脳.
			/// </summary>
			protected virtual void frameIn()
			{
			}
			
			/// <summary>
			/// フレームアウト(オーバーライド脳.
			/// </summary>
			protected virtual void frameOut()
			{
			}

			/// <summary>
			/// リセット(オーバーライド脳.
			/// </summary>
			protected virtual void reset()
			{
			}

			/// <summary>
			/// 反映(オーバーライド脳.
			/// </summary>
			protected virtual void reflection()
			{
			}

			/// <summary>
			/// SCTボタンを表示するか(オーバーライド脳.
			/// </summary>
			protected virtual bool isShowSCTButton()
			{
				return true;
			}

			/// <summary>
			/// 成功時の表示のタイトル.
			/// </summary>
			/// <returns>タイトル.</returns>
			protected virtual string successWindowTitle()
			{
				return string.Empty;
			}

			/// <summary>
			/// 成功時の表示の本文.
			/// </summary>
			/// <returns>本文.</returns>
			protected virtual string successWindowBody()
			{
				return string.Empty;
			}

			/// <summary>
			/// 成功時の表示開始(オーバーライド脳.
			/// </summary>
			protected virtual void successStart()
			{
				// successEnd runs when the dialog closes.
				MenuCommonControl.OpenWindow(successWindowTitle(), successWindowBody(), successEnd);
			}
			//============================================================
			//	メソッド(private).
			//============================================================
			/// <summary>
			/// 起動.
			/// </summary>
			private void start()
			{
				// The frame parts come from MenuCommonControl and are added as a child task; the
				// product list window comes from the subclass and is started before the subclass's
				// startUp hook.
				m_FrameTask = (CommonPurchaseFrameTask)addTask(MenuCommonControl.GetPurchaseFrame(m_ParentGameObject));
				m_FrameTask.ShowSCTButton(isShowSCTButton());
				m_ProductListWindow = getProductListWindow();
				m_ProductListWindow.StartUp();

				startUp(); // 起動処理.

				menuFadeFrameIn();
			}

			/// <summary>
			/// フェードを入れて、メニューを入れる.
			/// </summary>
			private void menuFadeFrameIn()
			{
				// フェードしているかをチェックして、フェードを開始していなかったら開始する.
				m_bFade = Control.IsFadeDraw();
				// A fade starts only when none is drawing, and m_bFade records that, so
				// menuFadeFrameOut and end() fade back in only if this task faded out. Opened over
				// an already faded screen, m_bFade is true and closing leaves that fade alone.
				if(!m_bFade)
				{
					Control.SetFadeData(SpriteStudio.Define.TopLayer, -2.0f * SpriteStudio.Define.ObjectSpace, 0.6f, false);
					Control.FadeOut(Color.black, 0.2f);
				}

				menuFrameIn();
			}

			/// <summary>
			/// 終了時の演出を行う.
			/// </summary>
			private void menuFadeFrameOut()
			{
				// フェードされた状態から開始していない場合はフェードを止める.
				if(!m_bFade)
				{
					Control.FadeIn(Color.black, 0.2f);
				}

				menuFrameOut();
			}

			/// <summary>
			/// メニューを入れる.
			/// </summary>
			private void menuFrameIn()
			{
				// Frame and product list play in together, then the subclass hook runs, and
				// FRAME_IN waits on the frame's animation.
				m_FrameTask.FrameIn(); // フレームイン.
				m_ProductListWindow.FrameIn(); // フレームイン.

				//追加処理があれば記述.
				frameIn();

				m_Step = EStep.FRAME_IN;
			}

			/// <summary>
			/// メニューを出す.
			/// </summary>
			private void menuFrameOut()
			{
				// Frame and product list play out together; FRAME_OUT then waits for the frame's
				// animation before running the stored callback.
				m_FrameTask.FrameOut(); // フレームアウト.
				m_ProductListWindow.FrameOut(); // フレームアウト.

				//追加処理があれば記述.
				frameOut();

				m_Step = EStep.FRAME_OUT;
			}

			/// <summary>
			/// 決定処理.
			/// </summary>
			private void confirmFunction()
			{
				// confirm receives the tapped panel index, which stays -1 if no tap was recorded.
				confirm(m_ProductListWindow.GetTapPanel()); // 確認.
				m_Step = EStep.CONFIRM;
			}

			/// <summary>
			/// 終了処理.
			/// </summary>
			private void endFunction()
			{
				// Only sets END; the close path has already faded back in menuFadeFrameOut.
				m_Step = EStep.END;
			}

			/// <summary>
			/// キャンセルされたときの処理.
			/// </summary>
			private void cancel()
			{
				// Resetting the list returns its panels and the window to IDLE so another product
				// can be picked after the frame plays in again.
				m_ProductListWindow.Reset();
				menuFrameIn();
				reset();
			}

			/// <summary>
			/// WEBビューに飛ぶ.
			/// </summary>
			private void webView()
			{
				// The query carries the user id twice: as is, and as Base64 of its UTF-8 bytes.
				// Replacing '+' with '-' and '/' with '_' gives the URL-safe Base64 alphabet; '='
				// padding is kept.
				string uri = "?u=" + Data.GetUserData().UserId + "&e=" + System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(Data.GetUserData().UserId));
				uri = uri.Replace("+", "-");
				uri = uri.Replace("/", "_");

				// The web view task is added as a child, and WEBVIEW waits for its IsEnd.
				m_Task = addTask(MenuCommonControl.CreateWebViewTask(Define.GetWebViewURI("WebviewHelp/agreement") + uri, null));
				m_Step = EStep.WEBVIEW;
			}

			/// <summary>
			/// 期限切れ時の終了コールバック.
			/// </summary>
			private void expirationEnd()
			{
				//起動時は最初から通信.
				m_NetworkObj = requestNetwork(createStartUpCommunication());
				// RESTART_COMMUNICATION leads to restart() once this request ends, whether or not
				// it failed.
				m_Step = EStep.RESTART_COMMUNICATION;
			}

			/// <summary>
			/// 再起動開始.
			/// </summary>
			private void restart()
			{
				m_FrameTask.FrameIn();
				// StartUpPanel rebuilds the panels from the template and getNumPanel again, so a
				// changed product count is picked up after the restart.
				m_ProductListWindow.StartUpPanel();
				m_ProductListWindow.FrameIn();

				//追加処理があれば記述.
				frameIn();

				m_Step = EStep.FRAME_IN;
			}

			/// <summary>
			/// 成功時の呼出関数.
			/// </summary>
			private void success()
			{
				// Waits in IDLE until the dialog closes; successEnd then runs reflection and end.
				successStart();
				m_Step = EStep.IDLE;
			}

			/// <summary>
			/// 終了の処理.
			/// </summary>
			private void end()
			{
				// フェードを開け.
				if(!m_bFade)
				{
					// Same fade rule as menuFadeFrameOut: the fade is undone only if this task
					// started it.
					Control.FadeIn(Color.black, 0.2f);
				}
				m_Step = EStep.END;
			}
		}
	}
}
}
