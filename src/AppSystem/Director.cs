/*
 * Runs the app's startup and scene changes as a small step machine driven by Unity's Start, Update
 * and LateUpdate callbacks. Startup first covers the screen in black. It then chains resource
 * loading, system setup and resident-data creation through m_Callback, running each link only once
 * Control's load queue is empty. After that it activates the current scene director, polls it
 * until it ends, fades out, tears it down and queues the next scene. That scene's load callback
 * restarts the cycle. The class also owns the camera, fade overlay and message manager, and
 * answers fade, message and screen-scale queries.
 */
using System;
using System.Collections;
using UnityEngine;
using Common;
using ECallbackType = BehaviourObj.ECallbackType;

namespace AppSystem
{
    public class Director : Base
    {
        /// <summary>
        /// START is handled in Update, and every other step changes in LateUpdate or in callbacks.
        /// </summary>
        private enum EStep
        {
            WAKEUP = 0,
            LOAD_WAIT,
            START,
            ACTIVE,
            TRANSITION_SCENE,
        }

		private const float c_m_fFadeTime = 0.2f;
        private const string c_m_AppSettingsFile = "AppSettings";

		/// <summary>
		/// Null between the teardown in transitionScene and the next SetSceneDirector. Every use in
		/// this class checks for that.
		/// </summary>
		private Scene.Base m_SceneDirector;
        private EStep m_Step;
        /// <summary>
        /// The next startup stage. The LOAD_WAIT step runs it once the load queue is empty.
        /// </summary>
        private System.Action m_Callback;
		private Message.Manager m_MessageManager;
		private App.Fade m_Fade;
		private Camera m_Camera;

        public Director()
        {
			m_SceneDirector = null;
        }

        /// <summary>
        /// The new director starts inactive and is switched on by update's START step. It is
        /// dereferenced at once, so it must not be null.
        /// </summary>
        public void SetSceneDirector(Scene.Base director)
        {
            m_SceneDirector = director;
            m_SceneDirector.CreateBehaviour();
            m_SceneDirector.SetActive(false);
			m_SceneDirector.SetParentGameObject(getGameObject());

			setCoroutine(fadeInCoroutine());
		}

		/// <summary>
		/// Empty until systemInit creates the message manager during startup.
		/// </summary>
		public string GetMessage(int iIndex)
		{
			if (m_MessageManager == null)
			{
				return string.Empty;
			}

			return m_MessageManager.GetMessage(iIndex);
		}

        public Vector2 GetScreenRate()
        {
			// lossyScale includes the letterbox x-scale set in screenSettings, multiplied by any
			// parent scales.
			return getGameObject().transform.lossyScale;
        }

        //------------------------------------------

        protected override void createBehaviour()
        {
            setCallback(ECallbackType.START, start);
            setCallback(ECallbackType.UPDATE, update);
            setCallback(ECallbackType.LATE_UPDATE, lateUpdate);
        }

        protected override string getObjName()
        {
            return ("SystemDirector");
        }

        private void start()
        {
			settings();
            screenSettings();
            // The tick count is a long, and the int cast keeps only its low 32 bits.
            UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks;
            m_Step = EStep.WAKEUP;
        }

        private void update()
        {
			switch (m_Step)
			{
				case EStep.START:
					// With no director yet, the step still moves to ACTIVE, which then does
					// nothing until one is set.
					if (m_SceneDirector != null)
					{
			            m_SceneDirector.SetActive(true);
                        setCoroutine(playBgmCoroutine());
					}

					m_Step = EStep.ACTIVE;
					break;
				case EStep.ACTIVE:
					break;
			}
        }

        private void lateUpdate()
        {
            switch (m_Step)
            {
                case EStep.WAKEUP:
                    // A zero-length fade-out blacks the screen immediately, before any loading
                    // starts.
                    FadeOut(Color.black, 0.0f);
                    m_Callback = residentDataInit;
                    m_Step = EStep.LOAD_WAIT;
                    break;
                case EStep.LOAD_WAIT:
                    // Any queued load keeps the step here. The callback runs on the first
                    // LateUpdate that sees an empty queue.
                    if (Control.GetNumQue() > 0)
                        break;

                    m_Callback();
                    break;
                case EStep.ACTIVE:
			        if (m_SceneDirector != null)
                    {
						if (m_SceneDirector.IsEnd())
						{
		                    FadeOut(Color.black, c_m_fFadeTime);
							m_Step = EStep.TRANSITION_SCENE;
						}
					}
                    break;
                case EStep.TRANSITION_SCENE:
					// 遷移演出中
					if (IsFade())
					{
						break;
					}

					// After the first call the director is null, so later frames here return at
					// once until the scene-load callback sets START.
					transitionScene();
                    break;
            }
        }

        private void residentDataInit()
        {
			// <常駐データーの読込処理>
            loadResidentData();

            // The step stays LOAD_WAIT, so init waits for the fonts, messages, SE and menu queued
            // above, which systemInit reads.
            m_Callback = init;
            m_Step = EStep.LOAD_WAIT;
        }

        private void init()
        {
            systemInit();
            FadeIn(Color.black, c_m_fFadeTime);
            // m_Step is left at LOAD_WAIT, so residentData runs on a later frame once the queue is
            // empty again.
            m_Callback = residentData;
        }

        private void residentData()
        {
			// <常駐データーの生成処理>
			initResidentData();

            m_Callback = residentDataEnd;
            m_Step = EStep.LOAD_WAIT;
        }

        private void residentDataEnd()
        {
            m_Step = EStep.START;
        }

        private void transitionScene()
        {
			if (m_SceneDirector == null)
			{
				return;
			}
            string scenePath;
            int bgmId;
            // Transition data is read before CleanUp, and the field is cleared before the next
            // scene is queued, so no step touches the old director.
            m_SceneDirector.GetTransitionSceneData(out scenePath, out bgmId);
            m_SceneDirector.CleanUp();
            m_SceneDirector = null;
            Control.EnQueueLoadSyncSceneObj( scenePath, transitionSceneSuccess );

			// An id of NONE discards the current BGM, and any other id is loaded ahead of the next
			// scene.
			if (bgmId != (int)SoundDefine.EBgmType.NONE)
			{
		        Control.LoadBGM(bgmId);
			}
			else
			{
		        Control.DeleteBGM();
			}

			// Runs after the old director is dropped, so assets only it referenced can be
			// unloaded.
			Resources.UnloadUnusedAssets();
		}

        private void transitionSceneSuccess(params object[] aArg)
        {
            m_Step = EStep.START;
        }

        private void screenSettings()
        {
            // 画面比率を調べて UIDesigner の仮想座標サイズを補正する
            float fScreenAspect = (float)Screen.width / Screen.height;
            // Example: on a 1536x2048 screen the aspect is 0.75, so 1136 × 0.75 = 852 and the
            // x-scale is 852 / 640 ≈ 1.33. At exactly 640x1136 the scale is 1.
            float heightSize = Define.ScreenBaseHeight * fScreenAspect;
            Vector3 m_vScreenRate = new Vector3(heightSize / Define.ScreenBaseWidth, 1.0f, 1.0f);

            // レターボックス対応
            getGameObject().transform.localScale = m_vScreenRate;
        }

        private IEnumerator playBgmCoroutine()
        {
            while (true)
            {
				if (m_SceneDirector == null)
				{
					break;
				}

                // Polls once per frame until the director asks for BGM, plays it unless the id is
                // NONE, then ends. It also ends if the director is cleared first.
                if (m_SceneDirector.IsPlayBGM())
                {
                    if (m_SceneDirector.GetBGMId() != (int)SoundDefine.EBgmType.NONE)
                    {
                        Control.PlayBGM(m_SceneDirector.GetBGMId(), getGameObject());
                    }

                    break;
                }

                yield return null;
            }
        }

		private IEnumerator fadeInCoroutine()
		{
			// Yields one frame at a time while a director is set and its IsReady reports true. As
			// soon as either condition fails, it fades in.
			while(m_SceneDirector != null && m_SceneDirector.IsReady())
			{
				// 待つ
				yield return null;
			}

            FadeIn(Color.black, c_m_fFadeTime);
		}

		public void FadeIn(Color color, float fTime)
		{
			// m_Fade is created in settings during start, so these fade methods dereference null
			// if called before that.
			m_Fade.FadeIn(color, fTime);
		}

		public void FadeOut(Color color, float fTime)
		{
			m_Fade.FadeOut(color, fTime);
		}

		public bool IsFade()
		{
			return m_Fade.IsFade();
		}

		public bool IsFadeDraw()
		{
			return m_Fade.IsDraw();
		}

		public void EnableLoadIcon()
		{
			m_Fade.EnableLoadIcon();
		}

		public void DisableLoadIcon()
		{
			m_Fade.DisableLoadIcon();
		}

        public UnityEngine.Camera GetCamera()
        {
			return m_Camera.GetCamera();
        }

#region Setting

		private void settings()
		{
            Application.targetFrameRate = Define.FPS;
            Application.runInBackground = true;
            Input.multiTouchEnabled = false;
            Input.gyro.enabled = false;

			m_Camera = new Camera();
            m_Camera.CreateBehaviour();
            m_Camera.SetParentGameObject(getGameObject());

		    m_Fade = new App.Fade();
            m_Fade.CreateBehaviour();
            m_Fade.SetParentGameObject(getGameObject());
			
			Control.SetBaseBGMVolume( App.Data.GetUserData().BGMVolume );
			Control.SetBaseSEVolume( App.Data.GetUserData().SEVolume );
			// The jingle base volume is taken from the user's SE volume.
			Control.SetBaseJingleVolume( App.Data.GetUserData().SEVolume );
			Control.SetBaseVoiceVolume( App.Data.GetUserData().VoiceVolume );

			AndroidBinding.SetSoftInputAdjustNothingEnable(true);

			// Stays false when the settings asset is missing, which skips remote notification
			// registration.
			bool bOBVEVIO = false;
			AppSettings setting = Resources.Load(c_m_AppSettingsFile) as AppSettings;

			// Without the asset, the version, FQDN and path keep whatever values they already had.
			if (setting != null)
			{
				App.Define.Version			= setting.GetItem(AppSettings.EItem.VERSION);
				App.Network.Define.FQDN		= setting.GetItem(AppSettings.EItem.FQDN);
				App.Network.Define.Path		= setting.GetItem(AppSettings.EItem.NETWORK_PATH);
				// bool.Parse throws FormatException unless the item is "True" or "False", ignoring
				// case and surrounding whitespace.
				bOBVEVIO						= bool.Parse(setting.GetItem(AppSettings.EItem.REMOTENOTIFICATION));
			}

			// Copied after the if, so these follow App.Network.Define whether or not the asset
			// loaded.
			OBVEVIO.Define.FQDN			= App.Network.Define.FQDN;
			OBVEVIO.Define.NetworkPath	= App.Network.Define.Path;

			App.Define.WebViewFQDN	= App.Network.Define.FQDN;
			App.Define.WebViewPath	= App.Network.Define.Path;

			// RNF開始 オフラインの場合は何もしない
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				if (bOBVEVIO)
				{
					global::Network.RemotoNotification.Register(Define.RemotNotificationSenderID);
				}
			}

			Partytrack.start(0, "YOUR_PARTYTRACK_APP_KEY");
		}

		private void loadResidentData()
		{
			// フォント読込
			Control.LoadResource(null, ResourceDefine.ECategory.FONT, 0);

			// メッセージ読込
			Control.LoadResource(null, ResourceDefine.ECategory.MESSAGE, 0);

			// SE 
			Control.LoadResource(null, ResourceDefine.ECategory.SE, (int)App.SoundSEDefine.EType.MAP_MOVE);
			Control.LoadResource(null, ResourceDefine.ECategory.SE, (int)App.SoundSEDefine.EType.MAP_KEY_GET);

			// メニュー
			Control.LoadResource(null, ResourceDefine.ECategory.MENU, 1);

			// フェード
			m_Fade.WipeLoad();
		}

		private void systemInit()
		{
			// メッセージマネージャ生成
            m_MessageManager = new Message.Manager();
            m_MessageManager.CreateBehaviour();
            m_MessageManager.SetParentGameObject(getGameObject());
			UnityEngine.Object obj = Control.GetResource(ResourceDefine.ECategory.MESSAGE, 0);
			m_MessageManager.SetMessageData(obj);
			// Released right after SetMessageData has been given the object.
			Control.ReleaseResource(ResourceDefine.ECategory.MESSAGE, 0);

			// メニュー生成
			obj = Control.GetResource(ResourceDefine.ECategory.MENU, 1);
			// The as cast yields null if the resource is not a GameObject, and GetComponent on the
			// next line then throws.
			GameObject objMenuCommon = obj as GameObject;
			SpriteStudioData spriteData = objMenuCommon.GetComponent<SpriteStudioData>();
            App.MenuCommonCreater menuCommon = new App.MenuCommonCreater(spriteData);
            menuCommon.CreateBehaviour();
            menuCommon.SetParentGameObject(getGameObject());
            Control.ReleaseResource(ResourceDefine.ECategory.MENU, 1);
		}

		private void initResidentData()
		{
			// 常駐データーの初期化
            App.ResidentDataManager residentDataManager = new App.ResidentDataManager();
            residentDataManager.CreateBehaviour();
            residentDataManager.SetParentGameObject(getGameObject());
		}
#endregion
	}
}
