/*
 * Abstract base for scenes. It resolves its scene kind from the loaded level name, sets up scene
 * messages, DB messages and a fade layer, and drives subclass hooks through a small step machine.
 * The engine-side getReady, isReady, init, update and lateUpdate are sealed and forward to the
 * virtual preparation, isPreparation, initialize, startUp, exec and lateExec. Sound requests load
 * a missing clip first and play it from a load callback. OutputData and inputData save and restore
 * one RC4-encrypted serialized object, checked against a state code kept in prefs.
 */
using System;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;
using Scene;
using SpriteStudio;
using Common;
using Message;
using AppSystem;
using Camera = UnityEngine.Camera;

namespace App
{
	public abstract class SceneBase : Scene.BaseWithSpriteStudio
	{
		private enum EStep
		{
			WAIT = 0,							// 待機
			STARTUP,							// 起動
			ACTIVE,								// メイン
		};

		private const string c_m_PrefsOutputDataKey = "qwvrwvFcvc";
		private const string c_m_OutputDataPath = "pvuqvuEbub";
		/// <summary>
		/// The same key encrypts in OutputData and decrypts in loadSuccess, so changing it makes
		/// files written earlier fail to restore.
		/// </summary>
		private static readonly byte[] c_m_aRc4Key = Encoding.UTF8.GetBytes("RC4_KEY_PLACEHOLDER");

		private Define.ESceneKind m_Kind;
		private Message.Manager m_MessageManager;
		private DBMessageManager m_DBMessageManager;
		private EStep m_Step;
		private GameObject m_ParentGameObject;
		/// <summary>
		/// Pending SE and jingle plays keep their parameters in these single fields until the load
		/// callback fires, so the latest uncached request's values are the ones used.
		/// </summary>
		private Action m_PlayEndCallback;
		private Action m_JinglePlayEndCallback;
		private int m_iJingleKey;
		private float m_fSeVolume;
		private Common.Fade m_Fade;
		/// <summary>
		/// Held between OpenURL and closeOpenUrlWindow, which reads them when the select window
		/// closes.
		/// </summary>
		private string m_OpenUrl;
		private Action<bool> m_OpenUrlCallback;
		/// <summary>
		/// Set by inputData and read by loadSuccess and loadError, so they must be assigned before
		/// the load is queued.
		/// </summary>
		private Action<OutputBase> m_InputCallback;
		private Action m_InputErrorCallback;

		public SceneBase()
		{
			string scene_name = Application.loadedLevelName;
			m_Kind = Define.ESceneKind.TITLE;
			// Walks kinds from TITLE up to the value 8. A later match overwrites an earlier one,
			// and TITLE stays when no scene name matches.
			for (Define.ESceneKind kind = Define.ESceneKind.TITLE; (int)kind < 9; kind++)
			{
				if (Define.GetSceneName(kind) == scene_name)
				{
					m_Kind = kind;
				}
			}
		}
		// 遷移先シーン取得
		protected abstract Define.ESceneKind getTransitionScene();

		// 一時データ作成
		protected abstract TemporaryData createTemporaryData();

		// メッセージ取得
		public string GetMessage(int iIndex)
		{
			if (m_MessageManager == null)
			{
				return string.Empty;
			}
			return m_MessageManager.GetMessage(iIndex);
		}

		// DBメッセージ取得
		public string GetDBMessage(int iIndex, long lMessageId)
		{
			if (m_DBMessageManager == null)
			{
				return string.Empty;
			}
			return m_DBMessageManager.GetMessage(iIndex, lMessageId);
		}

		// SE再生
		public void PlaySE(int iIndex, GameObject parentGameObject, Action playEndCallback, float fVolume)
		{
			if (getResource(ResourceDefine.ECategory.SE, iIndex) == null)
			{
				m_ParentGameObject = parentGameObject;
				m_PlayEndCallback = playEndCallback;
				m_fSeVolume = fVolume;
				// The arguments are cached because the load callback receives only the loaded
				// object, and seLoadSuccess reads them back from the fields.
				loadSE(new ResourceLoadSuccessCallback(seLoadSuccess), iIndex);
			}
			else
			{
				playSE(iIndex, parentGameObject, playEndCallback, fVolume);
			}
		}

		// ジングル再生
		public int PlayJingle(int iIndex, Action playEndCallback)
		{
			if (getResource(ResourceDefine.ECategory.JINGLE, iIndex) == null)
			{
				m_JinglePlayEndCallback = playEndCallback;
				// The key is reserved before loading so the caller can already pass it to
				// DeleteJingle while the clip loads; jingleLoadSuccess plays under that same key.
				m_iJingleKey = reserveJingleKey();
				loadJingle(new ResourceLoadSuccessCallback(jingleLoadSuccess), iIndex);
				return m_iJingleKey;
			}
			return playJingle(iIndex, null, playEndCallback);
		}

		// ジングル削除
		public void DeleteJingle(int iKey)
		{
			deleteJingle(iKey);
		}

		// ボイス再生
		public int PlayVoice(AudioClip audioClip, Action playEndCallback)
		{
			return playVoice(audioClip, null, playEndCallback);
		}

		// ボイス再生
		public int PlayVoiceFromIndex(int iIndex, Action playEndCallback)
		{
			if (getResource(ResourceDefine.ECategory.VOICE, iIndex) == null)
			{
				int key = reserveVoiceKey();
				// Unlike SE and jingle, each voice request gets its own task holding its key and
				// callback, so overlapping voice loads share no fields.
				PlayVoiceTask task = addTask(new PlayVoiceTask(key, playVoice, playEndCallback));
				loadVoice(new ResourceLoadSuccessCallback(task.LoadSuccess), iIndex);
				return key;
			}
			return playVoice(iIndex, null, playEndCallback);
		}

		// ボイス削除
		public void DeleteVoice(int iKey)
		{
			deleteVoice(iKey);
		}

		// カメラ取得
		public Camera GetCamera()
		{
			return getCamera();
		}

		// 可変リソースロード
		public int LoadFlexibleResource(ResourceLoadSuccessCallback successCallback, string dataPath, bool bAssetBundle)
		{
			return LoadResource(successCallback, dataPath, bAssetBundle);
		}

		// DBメッセージリソースロード
		public void LoadDBMessageResource(int iIndex)
		{
			if (m_DBMessageManager != null)
			{
				m_DBMessageManager.Load(iIndex);
			}
		}

		// リソース取得
		public UnityEngine.Object GetResource(ResourceDefine.ECategory category, int iIndex)
		{
			return getResource(category, iIndex);
		}

		// ロード中
		public bool IsLoading(ResourceDefine.ECategory category)
		{
			return isLoading(category);
		}

		// DBメッセージロード中
		public bool IsLoadingDBMessage()
		{
			if (m_DBMessageManager == null)
			{
				return false;
			}
			return m_DBMessageManager.IsLoading();
		}

		// リソース解放
		public void ReleaseResource(ResourceDefine.ECategory category, int iIndex)
		{
			releaseResource(category, iIndex);
		}

		// 可変リソース解放
		public void ReleaseFlexibleResource(int iKey)
		{
			releaseResource(iKey);
		}

		// フェード情報設定
		public void SetFadeData(int iLayer, float fOffsetZ, float fAlpha, bool bFrameUpdate)
		{
			m_Fade.GetGameObject().layer = iLayer;
			// Places the fade at the chosen layer's base depth plus fOffsetZ. Any other layer puts
			// it at the parent's origin and ignores the offset.
			if (iLayer == SpriteStudio.Define.TopLayer)
			{
				m_Fade.GetGameObject().transform.localPosition = new Vector3(0.0f, 0.0f, SpriteStudio.Define.TopLayerPositionZ + fOffsetZ);
			}
			else if (iLayer == SpriteStudio.Define.NearLayer)
			{
				m_Fade.GetGameObject().transform.localPosition = new Vector3(0.0f, 0.0f, SpriteStudio.Define.NearLayerPositionZ + fOffsetZ);
			}
			else if (iLayer == SpriteStudio.Define.MidLayer)
			{
				m_Fade.GetGameObject().transform.localPosition = new Vector3(0.0f, 0.0f, SpriteStudio.Define.MidLayerPositionZ + fOffsetZ);
			}
			else if (iLayer == SpriteStudio.Define.FarLayer)
			{
				m_Fade.GetGameObject().transform.localPosition = new Vector3(0.0f, 0.0f, SpriteStudio.Define.FarLayerPositionZ + fOffsetZ);
			}
			else
			{
				m_Fade.GetGameObject().transform.localPosition = Vector3.zero;
			}
			m_Fade.SetAlpha(fAlpha);
			m_Fade.SetUpdateFrame(bFrameUpdate);
		}

		// フェードイン
		public void FadeIn(Color color, float fTime)
		{
			m_Fade.FadeIn(color, fTime);
		}

		// フェードアウト
		public void FadeOut(Color color, float fTime)
		{
			m_Fade.FadeOut(color, fTime);
		}

		// フェード中
		public bool IsFade()
		{
			return m_Fade.IsFade();
		}

		// フェード描画中
		public bool IsFadeDraw()
		{
			return m_Fade.IsDraw();
		}

		// urlを開く
		public void OpenURL(string url, Action<bool> closeCallback)
		{
			m_OpenUrl = url;
			m_OpenUrlCallback = closeCallback;
			string title = AppSystem.Control.GetMessage(32);
			string message = AppSystem.Control.GetMessage(33);
			// The user's choice arrives in closeOpenUrlWindow, and the fade below dims the screen
			// behind the window in the meantime.
			MenuCommonControl.OpenSelectWindow(title, message, closeOpenUrlWindow);
			// フェード情報設定
			Control.SetFadeData(SpriteStudio.Define.TopLayer, -2.0f * SpriteStudio.Define.ObjectSpace, 0.6f, false);
			// フェードアウト
			Control.FadeOut(Color.black, 0.2f);
		}
		// データ出力
		public void OutputData(OutputBase data)
		{
			// Ticks are truncated to int, so the key can be any int value, including a negative
			// one. The addition below wraps without error.
			int key = (int)DateTime.Now.Ticks;
			int code = (int)data.GetCode() + key;
			// 値をチェック
			if (code == 0)
			{
				// A stored 0 means no saved state, so a sum of zero is avoided by using key 1.
				// Example: code 5 with key -5 gives 0, so the key becomes 1 and the stored code
				// becomes 6.
				key = 1;
				code = (int)data.GetCode() + key;
			}

			// The key travels inside the file while the code goes to prefs, and loadSuccess
			// subtracts one from the other. Example: code 3 with key 100 stores 103, and 103 - 100
			// gives back 3.
			data.Key = key;
			MemoryStream stream = new MemoryStream();
			BinaryFormatter formatter;

			try
			{
				formatter = new BinaryFormatter();
				formatter.Serialize(stream, data);
				// The encrypted bytes are handed to the write queue, with outputError declining
				// any retry.
				AppSystem.Control.EnQueueWriteObj(RC4.Encrypt(stream.GetBuffer(), c_m_aRc4Key), c_m_OutputDataPath, null, outputError);
				// 状態コード登録
				Control.SetPrefs(c_m_PrefsOutputDataKey, code);
				Control.SavePrefs();
			}
			catch (Exception e)
			{
				// Serialization errors are only logged. Because SetPrefs comes after the failing
				// call, prefs keep their previous code.
				DebugLog.PrintError("game data serialize error " + e.Message, DebugLog.ECategory.ALL);
			}
			finally
			{
				stream.Dispose();
			}
		}

		//!< BGM取得
		public override int GetBGMId()
		{
			return Define.GetSceneBgmId(m_Kind);
		}

		//!< 遷移先シーン
		public override void GetTransitionSceneData(out string sceneName, out int BGMId)
		{	
			Define.ESceneKind kind = getTransitionScene();
			sceneName = Define.GetSceneName(kind);
			BGMId = Define.GetSceneBgmId(kind);
		}

		//!< 準備完了
		public override bool IsReady()
		{
			return m_Step == EStep.ACTIVE ? false : true;
		}

		#region protected
		protected void downLoadStart(bool bForce, int iMask)
		{
			AppSystem.Control.DownLoadStart(bForce, iMask);
		}
		protected void downLoadFileStart(bool bWriteList, ResourceDownLoadErrorCallback errorCallback)
		{
			AppSystem.Control.DownLoadFileStart(bWriteList, errorCallback);
		}
		protected bool isDownLoad()
		{
			return AppSystem.Control.IsDownLoad();
		}
		protected int getNumDownLoadFile()
		{
			return AppSystem.Control.GetNumDownLoadFile();
		}
		protected int getNumDownLoadedFile()
		{
			return AppSystem.Control.GetNumDownLoadedFile();
		}
		// 保存状態コードが存在するか
		protected bool isExistSaveStateCode()
		{
			// A stored 0, which is also the default passed to GetPrefs, counts as no saved state.
			if (Control.GetPrefs(c_m_PrefsOutputDataKey, 0) == 0)
			{
				return false;
			}
			return true;
		}
		// 保存状態コードをクリア
		protected void clearSaveStateCode()
		{
			Control.SetPrefs(c_m_PrefsOutputDataKey, 0);
			Control.SavePrefs();
		}
		protected void inputData(Action<OutputBase> successCallback, Action errorCallback)
		{
			m_InputCallback = successCallback;
			m_InputErrorCallback = errorCallback;
			// ファイルが存在するか
			if (AppSystem.Control.FileExists(c_m_OutputDataPath) == true)
			{
				AppSystem.Control.EnQueueAssetBundleLoadObj(c_m_OutputDataPath, loadSuccess, loadError);
			}
			else
			{
				// A missing file reports failure at once and clears the code, so
				// isExistSaveStateCode turns false.
				m_InputErrorCallback();
				clearSaveStateCode();
			}
		}
		// ロードアイコンを有効にする
		protected void enableLoadIcon()
		{
			AppSystem.Control.EnableLoadIcon();
		}
		// ロードアイコンを無効にする
		protected void disableLoadIcon()
		{
			AppSystem.Control.DisableLoadIcon();
		}
		protected sealed override void getReady()
		{
			// 一時データ作成
			TemporaryData temporaryData = createTemporaryData();
			// Null temporary data is still passed to ReplaceSceneTemporaryData; only the
			// scene-kind tag is skipped.
			if (temporaryData != null)
			{
				temporaryData.SetSceneKind(m_Kind);
			}
			Data.ReplaceSceneTemporaryData(temporaryData);

			// メッセージデータロード
			int iMessageId = Define.GetSceneMessageId(m_Kind);
			// A message id of -1 skips the load, and GetMessage then keeps returning an empty
			// string.
			if (iMessageId != -1)
			{
				loadResource(new ResourceLoadSuccessCallback(messageLoadSuccess), ResourceDefine.ECategory.MESSAGE, iMessageId);
			}

			// 各シーン別情報取得
			m_DBMessageManager = new DBMessageManager();
			m_DBMessageManager.CreateBehaviour();
			m_DBMessageManager.SetParentGameObject(getGameObject());

			// preparation runs last, so overrides can already use the DB message manager and the
			// queued message load.
			preparation();
		}

		protected sealed override bool isReady()
		{
			// Either the common menu being ready or the subclass's isPreparation is enough;
			// isPreparation defaults to false.
			if (MenuCommonControl.IsReady() == true)
			{
				return true;
			}
			
			if (isPreparation() == true)
			{
				return true;
			}
			return false;
		}

		protected sealed override void init()
		{
			// フェード生成
			m_Fade = new Common.Fade();
			m_Fade.CreateBehaviour();
			m_Fade.SetParentGameObject(getGameObject());

			initialize();
			// Starting in WAIT keeps exec from running until lateUpdate has checked the root menu.
			m_Step = EStep.WAIT;
		}

		protected sealed override void update()
		{
			switch (m_Step)
			{
			case EStep.WAIT:
				break;
			// The scene stays in STARTUP for one update, and the same frame's lateUpdate moves it
			// to ACTIVE. As a result, startUp and the root menu's StartUp run once.
			case EStep.STARTUP:
				startUp();
				MenuObj rootMenu = (MenuObj)getRootMenu();
				if (rootMenu != null)
				{
					rootMenu.StartUp();
				}
				break;
			// ACTIVE is handled by default, so exec runs every frame after startup.
			default:
				exec();
				break;
			}
		}

		protected sealed override void lateUpdate()
		{
			switch (m_Step)
			{
			// WAIT ends when there is no root menu, or when the root menu's IsReady reports false.
			case EStep.WAIT:
				MenuObj rootMenu = (MenuObj)getRootMenu();
				if (rootMenu != null)
				{
					if (rootMenu.IsReady() == false)
					{
						m_Step = EStep.STARTUP;
					}
				}
				else
				{
					m_Step = EStep.STARTUP;
				}
				break;
			case EStep.STARTUP:
				m_Step = EStep.ACTIVE;
				break;
			default:
				lateExec();
				break;
			}
		}

		protected override UnityEngine.Object[] getFontData()
		{
			// Only font index 0 is fetched; raising iNum fetches consecutive indices from 0.
			int iNum = 1;
			UnityEngine.Object[] fontData = new UnityEngine.Object[iNum];
			for (int i = 0; i < iNum; i++)
			{
				fontData[i] = getResource(ResourceDefine.ECategory.FONT, 0 + i);
			}
			return fontData;
		}


		// 準備
		protected virtual void preparation()
		{
		}

		// 準備完了か
		protected virtual bool isPreparation()
		{
			return false;
		}

		// 初期化
		protected virtual void initialize()
		{
		}

		// 起動
		protected virtual void startUp()
		{
		}

		// 実行
		protected virtual void exec()
		{
		}

		// 実行後
		protected virtual void lateExec()
		{
		}
		#endregion		//protected
		#region private
		private void messageLoadSuccess(UnityEngine.Object obj)
		{
			m_MessageManager = new Message.Manager();
			m_MessageManager.CreateBehaviour();
			m_MessageManager.SetParentGameObject(getGameObject());
			m_MessageManager.SetMessageData(obj);
		}
		private void seLoadSuccess(UnityEngine.Object obj)
		{
			playSE(obj as AudioClip, m_ParentGameObject, m_PlayEndCallback, m_fSeVolume);
		}
		private void jingleLoadSuccess(UnityEngine.Object obj)
		{
			// Plays under the key PlayJingle already returned to its caller.
			playJingle(obj as AudioClip, null, m_JinglePlayEndCallback, m_iJingleKey);
		}
		// closeOpenUrlWindow
		private void closeOpenUrlWindow(bool bSelect)
		{
			// フェードイン
			Control.FadeIn(Color.black, 0.2f);
			// The caller's callback runs before the browser opens and receives the same choice.
			if (m_OpenUrlCallback != null)
			{
				m_OpenUrlCallback(bSelect);
			}
			// 選択した
			if (bSelect == true)
			{
				Application.OpenURL(m_OpenUrl);
			}
		}
		private bool outputError(ref bool bRetry, EIOErrorCode errorCode)
		{
			// Write errors are never retried.
			bRetry = false;
			return false;
		}
		private void loadSuccess(params object[] aArg)
		{
			using (MemoryStream tempStream = new MemoryStream())
			{
				// The first argument is a WWW whose bytes hold the encrypted file written by
				// OutputData.
				WWW www = aArg[0] as WWW;
				byte[] decryptData = RC4.Decrypt(www.bytes, c_m_aRc4Key);
				tempStream.Write(decryptData, 0, decryptData.Length);
				tempStream.Position = 0;

				BinaryFormatter formatter = new BinaryFormatter();
				try
				{
					OutputBase data = (OutputBase)formatter.Deserialize(tempStream);
					int iStateCode = Control.GetPrefs(c_m_PrefsOutputDataKey, 0);
					// Reverses OutputData: the stored code minus the file's key gives the expected
					// code. A file from a different save leaves a mismatched value and is
					// rejected.
					Define.EStateCode stateCode = (Define.EStateCode)(iStateCode - data.Key);
					// 状態コード同値か
					if (data.GetCode() == stateCode)
					{
						// デリゲート登録
						m_InputCallback(data);
					}
					else
					{
						// A mismatch, like a deserialization error, reports failure and clears the
						// stored code, so isExistSaveStateCode reports no saved state.
						m_InputErrorCallback();
						clearSaveStateCode();
					}
				}
				catch (Exception e)
				{
					DebugLog.PrintError("game data deserialize error " + e.Message, DebugLog.ECategory.ALL);
					m_InputErrorCallback();
					clearSaveStateCode();
				}
			}
		}
		private bool loadError(ref bool bRetry, EIOErrorCode errorCode)
		{
			// A load error is handled like a missing file and is not retried.
			m_InputErrorCallback();
			clearSaveStateCode();
			bRetry = false;
			return false;
		}
		#endregion		// private

		#region クラス
		/// <summary>
		/// Holds one voice request's key and end callback until its clip loads. IsEnd turns true
		/// once LoadSuccess has started playback.
		/// </summary>
		public class PlayVoiceTask : App.Task
		{
			private int m_iKey = 0;
			private Action<AudioClip, GameObject, Action, int> m_PlayFunction;
			private Action m_PlayEndCallback;
			private bool m_bEnd;
			public PlayVoiceTask(int iKey, Action<AudioClip, GameObject, Action, int> playFunction, Action playEndCallback)
			{
				m_iKey = iKey;
				m_PlayFunction = playFunction;
				m_PlayEndCallback = playEndCallback;
				m_bEnd = false;
			}

			public void LoadSuccess(UnityEngine.Object obj)
			{
				// Plays under the key reserved in PlayVoiceFromIndex, so DeleteVoice with that
				// returned key refers to this playback.
				m_PlayFunction(obj as AudioClip, null, m_PlayEndCallback, m_iKey);
				m_bEnd = true;
			}
			
			public override bool IsEnd()
			{
				return m_bEnd;
			}
		}
		#endregion
	}
}
