/*
 * Static entry point for the rest of the app. Init builds one Manager and its behaviour, and
 * almost every other method passes its arguments unchanged to that Manager. The methods are
 * grouped into IO queueing, input, sound, network, resources, scene direction and download. Only
 * GetScreenRate copes with a missing Manager. The time and prefs helpers skip the Manager and call
 * Unity's Time and PlayerPrefs directly. Init must run before any forwarding call, and a repeated
 * Init call is ignored.
 */
using System;
using UnityEngine;
using System.Text;


namespace AppSystem
{
    public static class Control
    {
        /// <summary>
        /// The one Manager behind all forwarding calls. It stays null until Init, so calling any
        /// forwarding method except GetScreenRate before then throws NullReferenceException.
        /// </summary>
        private static Manager s_m_Manager = null;
        /// <summary>
        /// Set only after the Manager and its behaviour are both built. If either step throws, the
        /// flag stays false and a later Init tries again.
        /// </summary>
        private static bool s_m_bInit = false;

        /// <summary>
        /// Empty on purpose: nothing is set up on first access to the class, only in Init.
        /// </summary>
        static Control()
        {
        }

        /// <summary>
        /// Returns at once once initialised, so a second call never builds a second Manager or
        /// behaviour object.
        /// </summary>
        public static void Init()
        {
            if (s_m_bInit)
            {
                return;
            }

            s_m_Manager = new Manager();
            s_m_Manager.CreateBehaviour();

            s_m_bInit = true;
        }

		#region IO

        /// <summary>
        /// Queues an asynchronous scene load. The result arrives through exactly one of the two
        /// callbacks, not through a return value.
        /// </summary>
        public static void EnQueueLoadSceneObj(string name, IOSuccessCallback successCallback, IOErrorCallback errorCallback)
        {
            s_m_Manager.EnQueueLoadSceneObj(name, successCallback, errorCallback);
        }

        /// <summary>
        /// Unlike EnQueueLoadSceneObj, this takes no error callback. Director uses it for scene
        /// transitions, with a success callback that sends it back to its START step.
        /// </summary>
        public static void EnQueueLoadSyncSceneObj(string name, IOSuccessCallback successCallback)
        {
            s_m_Manager.EnQueueLoadSyncSceneObj(name, successCallback);
        }

        /// <summary>
        /// Queues writing aBuf under name. The outcome is reported only through the callbacks.
        /// </summary>
        public static void EnQueueWriteObj(byte[] aBuf, string name, IOSuccessCallback successCallback, IOErrorCallback errorCallback)
        {
            s_m_Manager.EnQueueWriteObj(aBuf, name, successCallback, errorCallback);
        }

        public static void EnQueueLoadResourceObj(string name, IOSuccessCallback successCallback, IOErrorCallback errorCallback)
        {
            s_m_Manager.EnQueueLoadResourceObj(name, successCallback, errorCallback);
        }

        /// <summary>
        /// Takes a path rather than a name, unlike the scene and resource queue methods above.
        /// </summary>
        public static void EnQueueLoadObj(string path, IOSuccessCallback successCallback, IOErrorCallback errorCallback)
        {
            s_m_Manager.EnQueueLoadObj(path, successCallback, errorCallback);
        }

        public static void EnQueueAssetBundleLoadObj(string path, IOSuccessCallback successCallback, IOErrorCallback errorCallback)
        {
            s_m_Manager.EnQueueAssetBundleLoadObj(path, successCallback, errorCallback);
        }

        /// <summary>
        /// Queues a download of name to be stored as outputName. The data-check callback is passed
        /// to the Manager together with the success and error callbacks.
        /// </summary>
        public static void EnQueueDownLoadObj(string name, string outputName, IOSuccessCallback successCallback, IOErrorCallback errorCallback, IODataCheckCallback dataCheckCallback)
        {
            s_m_Manager.EnQueueDownLoadObj(name, outputName, successCallback, errorCallback, dataCheckCallback);
        }

        #endregion

		//------------------------------------------

        #region Input

        public static Vector2 GetPushPosition()
        {
            // This position, the touch position and the touch delta each come from separate
            // Manager queries, so none is derived from another here.
            return s_m_Manager.GetPushPosition();
        }

        public static Vector2 GetTouchPosition()
        {
            return s_m_Manager.GetTouchPosition();
        }

        public static Vector2 GetTouchDeltaPosition()
        {
            return s_m_Manager.GetTouchDeltaPosition();
        }

        public static float GetTouchTotalMove()
        {
            return s_m_Manager.GetTouchTotalMove();
        }

        /// <summary>
        /// IsPushKey, IsPressKey and IsReleaseKey take the same InputManager.ECode and differ only
        /// in which Manager method answers.
        /// </summary>
        public static bool IsPushKey(InputManager.ECode code)
        {
            return s_m_Manager.IsPushKey(code);
        }

        public static bool IsPressKey(InputManager.ECode code)
        {
            return s_m_Manager.IsPressKey(code);
        }

        public static bool IsReleaseKey(InputManager.ECode code)
        {
            return s_m_Manager.IsReleaseKey(code);
        }

        #endregion

		//------------------------------------------

		#region Sound

		public static int PlayBGM(int iIndex, GameObject parentGameObject)
		{
			// parentGameObject may be null, as the one-argument overload below passes it.
			return s_m_Manager.PlayBGM(iIndex, parentGameObject);
		}

		public static void PlayBGM(int iIndex)
		{
			// Drops the int returned by the two-argument overload and attaches no parent object.
			PlayBGM(iIndex, null);
		}

		public static void PlayBGM()
		{
			// The parameterless form calls the Manager's own no-argument PlayBGM, not the index
			// overloads here.
			s_m_Manager.PlayBGM();
		}

		public static int UnLoopPlayBGM(int iIndex)
		{
			// Always passes a null parent, so callers of this wrapper cannot attach the sound to
			// an object.
			return s_m_Manager.UnLoopPlayBGM(iIndex, null);
		}

		public static void StopBGM()
		{
			// StopBGM has three forms: no arguments, a stop time only, or an id plus a stop time.
			// Each maps to the Manager overload of the same shape.
			s_m_Manager.StopBGM();
		}

		public static void StopBGM(float fStopTime)
		{
			s_m_Manager.StopBGM(fStopTime);
		}

		public static void StopBGM(int iId, float fStopTime)
		{
			s_m_Manager.StopBGM(iId, fStopTime);
		}

		public static void DeleteBGM()
		{
			// Director calls this during a transition when the next scene's BGM id is NONE.
			s_m_Manager.DeleteBGM();
		}

		public static void LoadBGM(int iIndex)
		{
			// Director calls this during a scene transition whenever the next scene names a BGM id
			// other than NONE.
			s_m_Manager.LoadBGM(iIndex);
		}

		public static bool IsPlayBGM()
		{
			return s_m_Manager.IsPlayBGM();
		}

		// <BGMBase>

		public static void SetBaseBGMVolume(float fBaseVolume)
		{
			// Director sets this once at startup from the saved user BGM volume.
			s_m_Manager.SetBaseBGMVolume(fBaseVolume);
		}

		public static void SetBGMVolume(float fVolume)
		{
			s_m_Manager.SetBGMVolume(fVolume);
		}

		/// <summary>
		/// Same as the one-argument form, but also passes an id so the Manager can target one
		/// track.
		/// </summary>
		public static void SetBGMVolume(float fVolume, int iId)
		{
			s_m_Manager.SetBGMVolume(fVolume, iId);
		}

		// <SE>

		public static void PlaySE(AudioClip audioClip, GameObject parentGameObject, Action playEndCallback, float fVolume)
		{
			// Takes a clip directly, where the overload below takes an index. Neither returns a
			// value.
			s_m_Manager.PlaySE(audioClip, parentGameObject, playEndCallback, fVolume);
		}

		public static void PlaySE(int iIndex, GameObject parentGameObject, Action playEndCallback, float fVolume)
		{
			s_m_Manager.PlaySE(iIndex, parentGameObject, playEndCallback, fVolume);
		}

		// <SEBase>

		public static void SetBaseSEVolume(float fBaseVolume)
		{
			s_m_Manager.SetBaseSEVolume(fBaseVolume);
		}

		public static int PlayLoopSE(int iIndex, GameObject parentGameObject, float fVolume)
		{
			// Unlike PlaySE, this returns an int. DeleteLoopSE and SetLoopSEVolume take an int key
			// or id.
			return s_m_Manager.PlayLoopSE(iIndex, parentGameObject, fVolume);
		}

		public static void DeleteLoopSE(int iKey)
		{
			s_m_Manager.DeleteLoopSE(iKey);
		}

		public static void SetLoopSEVolume(float fVolume, int iId)
		{
			s_m_Manager.SetLoopSEVolume(fVolume, iId);
		}

		// <Jingle>

		public static int PlayJingle(AudioClip audioClip, GameObject parentGameObject, Action playEndCallback)
		{
			// The two overloads that do not take a key return an int from the Manager.
			return s_m_Manager.PlayJingle(audioClip, parentGameObject, playEndCallback);
		}

		public static int PlayJingle(int iIndex, GameObject parentGameObject, Action playEndCallback) 
		{
			return s_m_Manager.PlayJingle(iIndex, parentGameObject, playEndCallback);
		}

		public static void PlayJingle(AudioClip audioClip, GameObject parentGameObject, Action playEndCallback, int iKey)
		{
			// Here the key comes from the caller instead of being returned. ReserveJingleKey
			// returns an int of the matching type.
			s_m_Manager.PlayJingle(audioClip, parentGameObject, playEndCallback, iKey);
		}

		public static int ReserveJingleKey()
		{
			return s_m_Manager.ReserveJingleKey();
		}

		public static void DeleteJingle(int iKey)
		{
			s_m_Manager.DeleteJingle(iKey);
		}

		// <JingleBase>

		public static void SetBaseJingleVolume(float fBaseVolume)
		{
			// Director sets this at startup from the user's SE volume, not from a separate jingle
			// setting.
			s_m_Manager.SetBaseJingleVolume(fBaseVolume);
		}

		// <Voice>

		public static int PlayVoice(AudioClip audioClip, GameObject parentGameObject, Action playEndCallback)
		{
			return s_m_Manager.PlayVoice(audioClip, parentGameObject, playEndCallback);
		}

		public static int PlayVoice(int iIndex, GameObject parentGameObject, Action playEndCallback) 
		{
			return s_m_Manager.PlayVoice(iIndex, parentGameObject, playEndCallback);
		}

		public static void PlayVoice(AudioClip audioClip, GameObject parentGameObject, Action playEndCallback, int iKey)
		{
			// Mirrors the keyed PlayJingle: the caller supplies iKey and nothing is returned.
			// ReserveVoiceKey yields an int of that type.
			s_m_Manager.PlayVoice(audioClip, parentGameObject, playEndCallback, iKey);
		}

		public static int ReserveVoiceKey()
		{
			return s_m_Manager.ReserveVoiceKey();
		}

		public static void DeleteVoice(int iKey)
		{
			s_m_Manager.DeleteVoice(iKey);
		}
		// <VoiceBase>

		public static void SetBaseVoiceVolume(float fBaseVolume)
		{
			s_m_Manager.SetBaseVoiceVolume(fBaseVolume);
		}

		#endregion

        //------------------------------------------

        #region NetWork

        public static void EnQueueNetworkRequest(Network.ObjBase obj)
        {
            // Queues the request. NetworkRequest below hands the same kind of object to the
            // Manager's direct call instead.
            s_m_Manager.EnQueueNetworkRequest(obj);
        }

        public static void NetworkRequest(Network.ObjBase obj)
        {
            s_m_Manager.NetworkRequest(obj);
        }

        #endregion

		//------------------------------------------

        #region Resource

		public static void LoadResource(ResourceLoadSuccessCallback successCallback, ResourceDefine.ECategory category, int iIndex) 
		{
			// Category and index form with no return value. Director passes a null callback and
			// detects completion through GetNumQue.
			s_m_Manager.LoadResource(successCallback, category, iIndex);
		}

		public static int LoadResource(ResourceLoadSuccessCallback successCallback, string dataPath, bool bAssetBundle)
		{
			// Path form that returns an int from the Manager and forwards bAssetBundle unchanged.
			return s_m_Manager.LoadResource(successCallback, dataPath, bAssetBundle);
		}

		public static UnityEngine.Object GetResource(ResourceDefine.ECategory category, int iIndex) 
		{
			return s_m_Manager.GetResource(category, iIndex);
		}

		public static bool IsExistsResourceInfo(ResourceDefine.ECategory category, int iIndex) 
		{
			// Asks about resource info for the category and index. This is a separate Manager
			// query from IsExistsResource below.
			return s_m_Manager.IsExistsResourceInfo(category, iIndex);
		}

		public static bool IsExistsResource(ResourceDefine.ECategory category, int iIndex)
		{
			return s_m_Manager.IsExistsResource(category, iIndex);
		}

		public static bool IsExistsResource(string dataPath)
		{
			return s_m_Manager.IsExistsResource(dataPath);
		}

		public static void ReleaseResource(ResourceDefine.ECategory category, int iKey)
		{
			// Director releases each message and menu resource right after copying what it needs
			// from it.
			s_m_Manager.ReleaseResource(category, iKey);
		}

		public static void ReleaseResource(int iKey) 
		{
			// Key-only form with no category, for keys such as the int the path-based LoadResource
			// returns.
			s_m_Manager.ReleaseResource(iKey);
		}

		public static int GetTotalLoadedResources()
		{
			return s_m_Manager.GetTotalLoadedResources();
		}

		public static void LoadResourceInfo(Action successCallback, Action errorCallback)
		{
			s_m_Manager.LoadResourceInfo(successCallback, errorCallback);
		}

		public static void DownLoadResource(string path, ResourceDownLoadSuccessCallback successCallback, ResourceDownLoadErrorCallback errorCallback, bool bForce)
		{
			s_m_Manager.DownLoadResource(path, successCallback, errorCallback, bForce);
		}


		public static bool FileExists(string filePath)
		{
			return s_m_Manager.FileExists(filePath);
		}

		public static int GetNumQue()
		{
			// Director polls this each LateUpdate while starting up and moves on only when it
			// reaches zero.
			return s_m_Manager.GetNumQue();
		}

		#endregion

		//------------------------------------------

		#region Director

		public static void SetSceneDirector(Scene.Base director)
		{
			s_m_Manager.SetSceneDirector(director);
		}

		public static string GetMessage(int iIndex) 
		{
			return s_m_Manager.GetMessage(iIndex);
		}

		public static Vector2 GetScreenRate()
		{
			// The only forwarding method with a null guard: before Init it reports a scale of one
			// on both axes instead of throwing.
			if (s_m_Manager == null)
			{
				return Vector2.one;
			}

			return s_m_Manager.GetScreenRate();
		}

		public static void FadeIn(Color color, float fTime)
		{
			s_m_Manager.FadeIn(color, fTime);
		}

		public static void FadeOut(Color color, float fTime)
		{
			s_m_Manager.FadeOut(color, fTime);
		}

		public static bool IsFade()
		{
			return s_m_Manager.IsFade();
		}

		public static bool IsFadeDraw()
		{
			return s_m_Manager.IsFadeDraw();
		}

		public static UnityEngine.Camera GetCamera()
		{
			return s_m_Manager.GetCamera();
		}

		public static void EnableLoadIcon()
		{
			s_m_Manager.EnableLoadIcon();
		}

		public static void DisableLoadIcon()
		{
			s_m_Manager.DisableLoadIcon();
		}

		#endregion

        //------------------------------------------

        #region Download

        public static void DownLoadStart(bool bForce, int iMask)
        {
            // bForce and iMask are forwarded untouched; nothing here interprets the mask bits.
            s_m_Manager.DownLoadStart(bForce, iMask);
        }

        public static void DownLoadFileStart(bool bWriteList, ResourceDownLoadErrorCallback errorCallback)
        {
            s_m_Manager.DownLoadFileStart(bWriteList, errorCallback);
        }

        public static bool IsDownLoad()
        {
            return s_m_Manager.IsDownLoad();
        }

        public static int GetNumDownLoadFile()
        {
            return s_m_Manager.GetNumDownLoadFile();
        }

        public static int GetNumDownLoadedFile()
        {
            return s_m_Manager.GetNumDownLoadedFile();
        }

        #endregion

		//------------------------------------------

		#region Time

		public static void TimeStart() 
		{
			// A timeScale of 1 restores normal speed for time-scaled updates and animation.
			Time.timeScale = 1.0f;
		}

		public static void TimeStop()
		{
			// At 0, Time.deltaTime becomes 0 and scaled motion freezes, though Update still runs
			// each frame.
			Time.timeScale = 0.0f;
		}

		#endregion

		//------------------------------------------

		#region Prefs

		public static int GetPrefs(string key, int iDefaultValue)
		{
			// The prefs getters return the supplied default when the key is absent.
			return PlayerPrefs.GetInt(key, iDefaultValue);
		}

		public static string GetPrefs(string key, string defaultValue)
		{
			return PlayerPrefs.GetString(key, defaultValue);
		}

		public static float GetPrefs(string key, float fDefaultValue)
		{
			return PlayerPrefs.GetFloat(key, fDefaultValue);
		}

		public static void SetPrefs(string key, int iValue)
		{
			// Set writes are held by PlayerPrefs until SavePrefs or application quit flushes them
			// to storage.
			PlayerPrefs.SetInt(key, iValue);
		}

		public static void SetPrefs(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
		}

		public static void SetPrefs(string key, float fValue)
		{
			PlayerPrefs.SetFloat(key, fValue);
		}

		public static void SavePrefs()
		{
			PlayerPrefs.Save();
		}

		#endregion
	}
}
